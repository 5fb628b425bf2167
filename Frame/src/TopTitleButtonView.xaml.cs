/*
 * Builds a header view with a title, an item source, an item template and two overlay panels, a
 * query panel and a dialog panel, each hosting one caller-supplied view at a time. The Show
 * methods toggle a panel's visibility, swap the hosted view, and size the surrounding grid from
 * that view's HeightRequest and WidthRequest. When those are unset they fall back to fixed or
 * proportional sizes. IsShowQuery and IsShowDialog are written after every visibility change here,
 * so bindings can follow the panel state. A tap runs CloseCommand, which by default awaits
 * Service_界面跳转.Close with this view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopTitleButtonView : ContentView
    {
        #region Property BindableProperty
        /// <summary>
        /// Title defaults to an empty string rather than null.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(TopTitleButtonView),"");
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(System.Collections.IEnumerable),typeof(TopTitleButtonView), null);
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        ///数据模版
        public static readonly BindableProperty ItemsDataTemlpleProperty =
          BindableProperty.Create("ItemsDataTemlple", typeof(DataTemplate), typeof(TopTitleButtonView), null);
        public DataTemplate ItemsDataTemlple
        {
            get { return (DataTemplate)GetValue(ItemsDataTemlpleProperty); }
            set { SetValue(ItemsDataTemlpleProperty, value); }
        }
        /// <summary>
        /// OpenOrCloseLayotu_Clicked inserts this view into DialogContent. The Show methods take
        /// their own argument instead and do not read it.
        /// </summary>
        public static readonly BindableProperty contentViewProperty =
          BindableProperty.Create("contentView", typeof(ContentView), typeof(TopTitleButtonView),null);
        public ContentView contentView
        {
            get { return (ContentView)GetValue(contentViewProperty); }
            set { SetValue(contentViewProperty, value); }
        }
        /// <summary>
        /// Each method here copies DialogLayout.IsVisible into this property after changing it. The
        /// property has no change callback, so setting it from outside does not show or hide the
        /// panel.
        /// </summary>
        public static readonly BindableProperty IsShowDialogProperty =
              BindableProperty.Create("IsShowDialog", typeof(Boolean), typeof(TopTitleButtonView), null);
        public Boolean IsShowDialog
        {
            get { return (Boolean)this.GetValue(IsShowDialogProperty); }
            set { this.SetValue(IsShowDialogProperty, value); }
        }
        /// <summary>
        /// Mirrors QueryLayout.IsVisible the same way IsShowDialog mirrors the dialog panel, and is
        /// likewise only an output of the methods here.
        /// </summary>
        public static readonly BindableProperty IsShowQueryProperty =
             BindableProperty.Create("IsShowQuery", typeof(Boolean), typeof(TopTitleButtonView), null);
        public Boolean IsShowQuery
        {
            get { return (Boolean)this.GetValue(IsShowQueryProperty); }
            set { this.SetValue(IsShowQueryProperty, value); }
        }
        public static readonly BindableProperty CloseCommandProperty =
          BindableProperty.Create("CloseCommand", typeof(Command), typeof(TopTitleButtonView), null);
        public Command CloseCommand
        {
            get { return (Command)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }
        #endregion

        public TopTitleButtonView()
        {
            InitializeComponent();
            // The default close action is assigned after InitializeComponent. A later set or
            // binding of CloseCommand replaces it, and the tap handler runs whichever command is
            // current.
            CloseCommand= new Command(async (obj) => {
                await Service_界面跳转.Close(this);
            });
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Executes with a null parameter; the default command does not use its argument.
            CloseCommand.Execute(null);
        }

        #region 设置内容View和按钮样式
        /// <summary>
        /// Toggles the query panel: a call while it is visible hides it and returns before touching
        /// contents or layout. The parameter shadows the contentView property, so only the passed
        /// Layout is shown.
        /// </summary>
        public void ShowQueryLayout(Layout contentView)///显示查询对话框
        {
            QueryLayout.IsVisible = !QueryLayout.IsVisible;
            this.IsShowQuery = QueryLayout.IsVisible;
            if (!this.IsShowQuery)
            {
                return;
            }
            // QueryContent is kept to one child: a single existing child is removed, then the new
            // view is added only if the panel is empty. With two or more children neither step
            // runs and the new view is not added.
            if (QueryContent.Children.Count == 1)
            {
                QueryContent.Children.Remove(QueryContent.Children[0]);
            }
            if (QueryContent.Children.Count < 1)
            {
                QueryContent.Children.Add(contentView);
            }
            // HeightRequest is -1 when unset, so only a positive height fixes the first row.
            // Otherwise that row is 240 units and the star row takes the rest; an explicit 180
            // gives a 180 row plus the remainder.
            if (contentView.HeightRequest > 0)
            {
                QueryLayout.RowDefinitions.Clear();
                QueryLayout.RowDefinitions.Add(new RowDefinition { Height = contentView.HeightRequest });
                QueryLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                QueryLayout.RowDefinitions.Clear();
                QueryLayout.RowDefinitions.Add(new RowDefinition { Height = 240 });
                QueryLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            // Columns mirror the rows: a star column first, then a fixed column of WidthRequest or
            // 300. For example, 600 wide with the width unset gives 300 and 300.
            if (contentView.WidthRequest > 0)
            {
                QueryLayout.ColumnDefinitions.Clear();
                QueryLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                QueryLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = contentView.WidthRequest });
                return;
            }
            else
            {
                QueryLayout.ColumnDefinitions.Clear();
                QueryLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                QueryLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 300 });
            }
        }
        /// <summary>
        /// Same toggle and single-child swap as ShowDialogView, but the content sits in the
        /// top-middle cell of a 3x3 grid instead of the center.
        /// </summary>
        public void ShowDialogViewTop(ContentView contentView)
        {
            DialogLayout.IsVisible = !DialogLayout.IsVisible;
            this.IsShowDialog = DialogLayout.IsVisible;
            if (!this.IsShowDialog)
            {
                return;
            }
            if (DialogContent.Children.Count == 1)
            {
                DialogContent.Children.Remove(DialogContent.Children[0]);
            }
            if (DialogContent.Children.Count < 1)
            {
                DialogContent.Children.Add(contentView);
            }
            // Grid.Children.Add takes column then row. The content goes to column 1, row 0, and
            // the eight backbtn views fill every other cell around it.
            DialogLayout.Children.Add(DialogContent, 1, 0);

            DialogLayout.Children.Add(backbtn1, 0, 0);
            DialogLayout.Children.Add(backbtn2, 2, 0);
            DialogLayout.Children.Add(backbtn3, 0, 1);
            DialogLayout.Children.Add(backbtn4, 2, 1);
            DialogLayout.Children.Add(backbtn5, 0, 2);
            DialogLayout.Children.Add(backbtn6, 1, 2);
            DialogLayout.Children.Add(backbtn7, 2, 2);
            DialogLayout.Children.Add(backbtn8, 1, 1);
            // With an explicit height, the top row is that height and the other two split the rest
            // equally. Otherwise the rows are 3:1:1, so 500 units tall gives 300, 100 and 100.
            if (contentView.HeightRequest > 0)
            {
                DialogLayout.RowDefinitions.Clear();
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = contentView.HeightRequest });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                DialogLayout.RowDefinitions.Clear();
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            // The side columns share what a fixed middle width leaves. Otherwise they are 1:10:1,
            // so 600 wide gives 50, 500 and 50.
            if (contentView.WidthRequest > 0)
            {
                DialogLayout.ColumnDefinitions.Clear();
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = contentView.WidthRequest });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                DialogLayout.ColumnDefinitions.Clear();
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }
        /// <summary>
        /// Toggles the dialog panel and centers the passed view. A call while the panel is visible
        /// hides it and returns without changing its content.
        /// </summary>
        public void ShowDialogView(ContentView contentView)///显示弹出对话框
        {
            DialogLayout.IsVisible = !DialogLayout.IsVisible;
            this.IsShowDialog = DialogLayout.IsVisible;
            if (!this.IsShowDialog)
            {
                return;
            }
            if (DialogContent.Children.Count == 1)
            {
                DialogContent.Children.Remove(DialogContent.Children[0]);
            }
            if (DialogContent.Children.Count < 1)
            {
                DialogContent.Children.Add(contentView);
            }
            // The content goes to the center cell, column 1, row 1; the backbtn views take the
            // eight surrounding cells.
            DialogLayout.Children.Add(DialogContent, 1, 1);

            DialogLayout.Children.Add(backbtn1, 0, 0);
            DialogLayout.Children.Add(backbtn2, 1, 0);
            DialogLayout.Children.Add(backbtn3, 2, 0);
            DialogLayout.Children.Add(backbtn4, 0, 1);
            DialogLayout.Children.Add(backbtn5, 2, 1);
            DialogLayout.Children.Add(backbtn6, 0, 2);
            DialogLayout.Children.Add(backbtn7, 1, 2);
            DialogLayout.Children.Add(backbtn8, 2, 2);
            // The middle row holds the content. An explicit height fixes it and the outer rows
            // split the rest; otherwise the rows are 1:3:1, so 500 tall gives 100, 300 and 100.
            if (contentView.HeightRequest > 0)
            {
                DialogLayout.RowDefinitions.Clear();
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = contentView.HeightRequest });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            else
            {
                DialogLayout.RowDefinitions.Clear();
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
                DialogLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            // The middle column is WidthRequest when set, else 10 of 12 star parts, so 600 wide
            // gives 50, 500 and 50.
            if (contentView.WidthRequest > 0)
            {
                DialogLayout.ColumnDefinitions.Clear();
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = contentView.WidthRequest });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            }
            else
            {
                DialogLayout.ColumnDefinitions.Clear();
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                DialogLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }
 
        /// <summary>
        /// Toggles the dialog without an early return, so the hosted view is swapped for the
        /// contentView property whether the panel is being shown or hidden. Grid cells and sizes
        /// stay as the last Show call left them.
        /// </summary>
        public void OpenOrCloseLayotu_Clicked(object sender, EventArgs e)
        {
            DialogLayout.IsVisible = !DialogLayout.IsVisible;
            this.IsShowDialog = DialogLayout.IsVisible;
            if (DialogContent.Children.Count == 1)
            {
                DialogContent.Children.Remove(DialogContent.Children[0]);
            }
            if (DialogContent.Children.Count < 1)
            {
                DialogContent.Children.Add(contentView);
            }
        }///响应
        /// <summary>
        /// Unlike the toggles, this always hides the dialog and empties DialogContent when it holds
        /// one child, so the next Show call starts from an empty panel.
        /// </summary>
        public void CloseLayotu_Clicked(object sender, EventArgs e)
        {
            DialogLayout.IsVisible = false;
            this.IsShowDialog = DialogLayout.IsVisible;
            if (DialogContent.Children.Count == 1)
            {
                DialogContent.Children.Remove(DialogContent.Children[0]);
            }
        }///响应
        /// <summary>
        /// Query counterpart of CloseLayotu_Clicked: forces the panel hidden, keeps IsShowQuery in
        /// step, and removes the single hosted child.
        /// </summary>
        public void CloseQueryLayout_Clicked(object sender, EventArgs e)
        {
            QueryLayout.IsVisible = false;
            this.IsShowQuery = QueryLayout.IsVisible;
            if (QueryContent.Children.Count == 1)
            {
                QueryContent.Children.Remove(QueryContent.Children[0]);
            }
        }///响应
        #endregion
    }
}
