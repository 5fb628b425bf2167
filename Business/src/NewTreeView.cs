using System.Linq;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// One goods class in the goods pickers' class panel: the class as a button (click), and its
    /// child classes listed under it, shown and hidden by tapping the class; tapping a child checks
    /// it alone and raises itemClick with that child. IsChecked marks the class chosen;
    /// ItemChecked = false clears its children's checks.
    /// </summary>
    public class NewTreeView : ContentView
    {
        public delegate void ClickEventHandler(object Sender);
        public delegate void ItemSelectEventHandler(object Sender, SelectedItemChangedEventArgs e);
        public event ClickEventHandler click;
        public event ItemSelectEventHandler itemClick;

        private readonly Button button = new Button { FontSize = 13, BorderRadius = 0 };
        private readonly ListView list = new ListView { IsVisible = false, RowHeight = 36 };
        private GoodsType上级 _itemSource;
        private bool _isChecked;

        public NewTreeView()
        {
            var cell = new DataTemplate(typeof(TextCell));
            cell.SetBinding(TextCell.TextProperty, "名称");
            list.ItemTemplate = cell;
            button.Clicked += (s, e) =>
            {
                list.IsVisible = !list.IsVisible && _itemSource?.子级分类?.Count > 0;
                click?.Invoke(this);
            };
            list.ItemSelected += (s, e) =>
            {
                if (!(e.SelectedItem is GoodsTypeQuery item))
                {
                    return;
                }
                ItemChecked = false;
                item.IsCheck = true;
                itemClick?.Invoke(this, e);
                list.SelectedItem = null;
            };
            Content = new StackLayout { Spacing = 0, Children = { button, list } };
            IsChecked = false;
        }

        public GoodsType上级 ItemSource
        {
            get { return _itemSource; }
            set
            {
                _itemSource = value;
                button.Text = value?.父级分类?.名称;
                list.ItemsSource = value?.子级分类;
                list.HeightRequest = (value?.子级分类?.Count ?? 0) * list.RowHeight;
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                button.BackgroundColor = value ? Color.White : Color.LightGray;
                button.TextColor = value ? Color.DodgerBlue : Color.Black;
            }
        }

        /// <summary>Whether one of the children is checked; setting false unchecks them all.</summary>
        public bool ItemChecked
        {
            get { return _itemSource?.子级分类?.Any(c => c.IsCheck) ?? false; }
            set
            {
                if (value)
                {
                    return;
                }
                foreach (GoodsTypeQuery c in _itemSource?.子级分类 ?? Enumerable.Empty<GoodsTypeQuery>())
                {
                    c.IsCheck = false;
                }
            }
        }
    }
}
