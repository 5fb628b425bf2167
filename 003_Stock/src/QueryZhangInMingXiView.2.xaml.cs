using Frame.ItemSources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryZhangInMingXiView : Frame.BaseContentPage
    {
        /// <summary>
        /// The search row starts at zero height, which hides the search panel.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new RelativeLayout();

            BackLayout = new Grid();
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            BackLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

            // Date range and time unit selection
            var dateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 0)
            };
            Grid.SetRow(dateLayout, 0);

            dp_开始日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_开始日期.SetBinding(DatePicker.DateProperty, "开始日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_开始日期);

            var toLabel = new Label
            {
                Text = "至",
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dateLayout.Children.Add(toLabel);

            dp_结束日期 = new DatePicker
            {
                WidthRequest = 90,
                FontSize = 13,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            dp_结束日期.SetBinding(DatePicker.DateProperty, "结束日期", BindingMode.TwoWay);
            dateLayout.Children.Add(dp_结束日期);

            var unitLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            Picker_时间单位 = new Picker
            {
                FontSize = 14,
                WidthRequest = 70
            };
            Picker_时间单位.SetBinding(Picker.ItemsSourceProperty, "DateUnits");
            Picker_时间单位.SetBinding(Picker.SelectedItemProperty, "DateUnit_Now");
            unitLayout.Children.Add(Picker_时间单位);

            var dropDownImage = new Image
            {
                Source = ImageSource.FromFile("xialablue.png"),
                HeightRequest = 25,
                WidthRequest = 25
            };
            var dropDownTap = new TapGestureRecognizer();
            dropDownTap.Tapped += Picker_时间单位选择;
            dropDownImage.GestureRecognizers.Add(dropDownTap);
            unitLayout.Children.Add(dropDownImage);

            dateLayout.Children.Add(unitLayout);
            BackLayout.Children.Add(dateLayout);

            // Result list
            ZhangInListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ZhangInListView.SetBinding(ListView.RowHeightProperty, "rowHeight");
            Grid.SetRow(ZhangInListView, 1);
            ZhangInListView.ItemSelected += listViewTest_ItemSelected;
            ZhangInListView.ItemAppearing += ListView_ItemAppearing;
            ZhangInListView.SetBinding(ListView.ItemsSourceProperty, "ZhangInQueries");

            var footerLayout = new StackLayout { HeightRequest = 30 };
            var loadAllLabel = new Label
            {
                Text = "已经加载全部",
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            loadAllLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadAll");
            footerLayout.Children.Add(loadAllLabel);
            ZhangInListView.Footer = footerLayout;

            var templateLoader = new io
            {
                root = this
            };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, ZhangInListView, BackLayout, rootLayout, this };
            ZhangInListView.ItemTemplate = itemTemplate;
            BackLayout.Children.Add(ZhangInListView);

            // Search panel
            SearchLayout = new RelativeLayout
            {
                BackgroundColor = (Color)FindStaticResource("TransparentBackColor")
            };
            Grid.SetRow(SearchLayout, 2);
            var closeSearchTap = new TapGestureRecognizer();
            closeSearchTap.Tapped += CloseSearchLayout;
            SearchLayout.GestureRecognizers.Add(closeSearchTap);

            var searchPanel = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Spacing = 1
            };
            var searchPanelTap = new TapGestureRecognizer();
            searchPanelTap.Tapped += TapGestureRecognizer_Tapped;
            searchPanel.GestureRecognizers.Add(searchPanelTap);

            StackLayout CreateSearchRow(string title, string path)
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HeightRequest = 40,
                    BackgroundColor = Color.White
                };
                row.Children.Add(new Label
                {
                    WidthRequest = 80,
                    FontSize = 14,
                    Text = title,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(15, 0, 0, 0)
                });
                var entry = new Entry
                {
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
                row.Children.Add(entry);
                return row;
            }

            searchPanel.Children.Add(CreateSearchRow("供应商", "供应商名称"));
            searchPanel.Children.Add(CreateSearchRow("拼音码", "拼音码"));
            searchPanel.Children.Add(CreateSearchRow("品名", "品名"));

            var buttonLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 44,
                BackgroundColor = Color.White
            };
            var queryButton = new Button
            {
                HeightRequest = 40,
                Text = "查询",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(40, 2, 40, 2),
                Style = (Style)FindStaticResource("BlackFontColorBtn")
            };
            queryButton.Clicked += Button_Clicked;
            buttonLayout.Children.Add(queryButton);
            searchPanel.Children.Add(buttonLayout);

            SearchLayout.Children.Add(searchPanel,
                xConstraint: Constraint.RelativeToParent(parent => parent.Width - 300),
                widthConstraint: Constraint.RelativeToParent(parent => 300));
            BackLayout.Children.Add(SearchLayout);

            rootLayout.Children.Add(BackLayout,
                yConstraint: Constraint.RelativeToParent(parent => 40),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height - 40));

            // Title bar
            TopTitleBtnView = new Frame.TopTitleButtonView();
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var dialogTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            dialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(dialogTrigger);

            var queryTrigger = new Trigger(typeof(Frame.TopTitleButtonView))
            {
                Property = Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            queryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(queryTrigger);

            rootLayout.Children.Add(TopTitleBtnView,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => 40));

            Content = rootLayout;
        }

        private object FindStaticResource(string key)
        {
            // Page resources override application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
