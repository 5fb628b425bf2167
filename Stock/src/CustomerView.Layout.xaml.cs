/*
 * Builds the customer page in code: a search bar and filter icon above the bound customer list, a
 * type and region filter panel in a zero-height second grid row, and a top title bar.
 */
using Acr.UserDialogs;

using Frame;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class CustomerView : BaseContentPage
    {
        private Frame.BaseContentPage thisPage;
        private Entry SearchEntry;
        private Image btn_dele;
        private ListView Customer_listView;
        private RelativeLayout SearchLayout;
        private StackLayout SearchGrid;
        private Picker picker_顾客类型, picker_所属区域;

        /// <summary>
        /// Grid starts 40 below the top; the title bar, added last, overlays it.
        /// </summary>
        private void InitializeComponent()
        {
            thisPage = this;
            Resources = new ResourceDictionary
            {
                { "FalseValue", false }
            };

            var rootLayout = new RelativeLayout();

            var mainGrid = new Grid();
            mainGrid.SetValue(RelativeLayout.YConstraintProperty, Constraint.RelativeToParent(parent => 40d));
            mainGrid.SetValue(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(parent => parent.Height - 40d));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            var listLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listLayout, 0);

            var searchBorder = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Padding = new Thickness(1),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var searchBar = new StackLayout
            {
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.White
            };

            var searchBox = new StackLayout
            {
                BackgroundColor = Color.White,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5)
            };

            var queryImage = new Image
            {
                Source = "shensequery.png",
                HeightRequest = 30,
                WidthRequest = 30,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var queryTap = new TapGestureRecognizer
            {
                CommandParameter = false
            };
            queryTap.SetBinding(TapGestureRecognizer.CommandProperty, "RefreshCustomers_Command");
            queryImage.GestureRecognizers.Add(queryTap);
            searchBox.Children.Add(queryImage);

            var entryLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            SearchEntry = new Entry
            {
                Placeholder = "拼音码/条码/名称/电话",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 42,
                FontSize = 13,
                ReturnType = ReturnType.Search
            };
            SearchEntry.SetBinding(Entry.TextProperty, "搜索关键词");
            SearchEntry.TextChanged += SearchEntry_TextChanged;
            SearchEntry.Completed += SearCh_Completed;
            entryLayout.Children.Add(SearchEntry);

            btn_dele = new Image
            {
                IsVisible = false,
                Source = "dele.png",
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(btn_dele, 1);
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += DeleteEntryText_Click;
            btn_dele.GestureRecognizers.Add(deleteTap);
            entryLayout.Children.Add(btn_dele);

            searchBox.Children.Add(entryLayout);
            searchBar.Children.Add(searchBox);

            searchBar.Children.Add(new BoxView
            {
                Color = Color.LightGray,
                HeightRequest = 50,
                WidthRequest = 1
            });

            var filterImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "shaixuan.png",
                HeightRequest = 36,
                WidthRequest = 36,
                Margin = new Thickness(0, 5, 5, 5)
            };
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += TapGestureRecognizer_Tapped_1;
            filterImage.GestureRecognizers.Add(filterTap);
            searchBar.Children.Add(filterImage);

            searchBorder.Children.Add(searchBar);
            listLayout.Children.Add(searchBorder);

            Customer_listView = new ListView();
            Customer_listView.ItemSelected += Customer_listView_ItemSelected;
            Customer_listView.SetBinding(ListView.ItemsSourceProperty, "CustomersQueries");
            Customer_listView.SetBinding(ListView.RowHeightProperty, "rowHeight");

            var footer = new StackLayout
            {
                HeightRequest = 30
            };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footer.Children.Add(loadAllLabel);
            Customer_listView.Footer = footer;

            Customer_listView.ItemTemplate = new DataTemplate(new CustomerCellTemplate().LoadDataTemplate);
            listLayout.Children.Add(Customer_listView);

            mainGrid.Children.Add(listLayout);

            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["TransparentBackColor"]
            };
            Grid.SetRow(SearchLayout, 1);

            SearchGrid = new StackLayout
            {
                Padding = new Thickness(0, 1, 0, 1),
                BackgroundColor = Color.White,
                HeightRequest = 130,
                Spacing = 1
            };
            SearchGrid.SetValue(RelativeLayout.XConstraintProperty, Constraint.RelativeToParent(parent => parent.Width - 300d));
            SearchGrid.SetValue(RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent(parent => 300d));

            var typeRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            typeRow.Children.Add(new Label
            {
                WidthRequest = 90,
                FontSize = 13,
                Text = "顾客类型",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });

            picker_顾客类型 = new Picker
            {
                Title = "请选择顾客类型",
                ItemDisplayBinding = new Binding("类型名称"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 13
            };
            picker_顾客类型.SetBinding(Picker.SelectedItemProperty, "顾客类型_Now");
            picker_顾客类型.SetBinding(Picker.ItemsSourceProperty, "顾客类型s");
            typeRow.Children.Add(picker_顾客类型);

            var typeDropdown = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var typeTap = new TapGestureRecognizer();
            typeTap.Tapped += Picker_顾客类型Tapped;
            typeDropdown.GestureRecognizers.Add(typeTap);
            typeRow.Children.Add(typeDropdown);

            SearchGrid.Children.Add(typeRow);

            var regionRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 40,
                BackgroundColor = Color.White
            };
            regionRow.Children.Add(new Label
            {
                WidthRequest = 90,
                FontSize = 13,
                Text = "所属区域",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            });

            picker_所属区域 = new Picker
            {
                Title = "请选择所属区域",
                ItemDisplayBinding = new Binding("名称"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 13
            };
            picker_所属区域.SetBinding(Picker.SelectedItemProperty, "所属区域_Now");
            picker_所属区域.SetBinding(Picker.ItemsSourceProperty, "所属区域s");
            regionRow.Children.Add(picker_所属区域);

            var regionDropdown = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "dropdown.png",
                HeightRequest = 34,
                WidthRequest = 34,
                Margin = new Thickness(5, 2, 5, 2)
            };
            var regionTap = new TapGestureRecognizer();
            regionTap.Tapped += Picker_所属区域Tapped;
            regionDropdown.GestureRecognizers.Add(regionTap);
            regionRow.Children.Add(regionDropdown);

            SearchGrid.Children.Add(regionRow);

            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var confirmButton = new Button
            {
                HeightRequest = 40,
                Text = "确定",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)Application.Current.Resources["BlackFontColorBtn"]
            };
            confirmButton.Clicked += Button_Clicked;
            buttonRow.Children.Add(confirmButton);

            SearchGrid.Children.Add(buttonRow);

            ((System.Collections.Generic.ICollection<View>)SearchLayout.Children).Add(SearchGrid);
            mainGrid.Children.Add(SearchLayout);
            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);

            TopTitleBtnView = new TopTitleButtonView();
            TopTitleBtnView.SetValue(RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent(parent => parent.Width));
            TopTitleBtnView.SetValue(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(parent => 40d));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

            Content = rootLayout;
        }
    }
}
