/*
 * Lays out the page in code: bound supplier, buyer, warehouse, date and number rows over a goods
 * list, mostly editable only when Is草稿票 is true, with totals below.
 */
using System.Collections.Generic;
using Acr.UserDialogs;
using Xamarin.Forms;
using Frame;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
namespace Stock
{
    public partial class EditPiaoView : BaseContentPage
    {
        private Picker BuyerPicker, LibPicker;
        private Image ImageBuyer, ImageLib;
        private ListView listview_Zhang;
        private Button Btn_审核;

        /// <summary>
        /// Builds the page; payment rows show only while the audit button is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            BuyerPicker = new Picker();
            ImageBuyer = new Image();
            LibPicker = new Picker();
            ImageLib = new Image();
            listview_Zhang = new ListView();
            Btn_审核 = new Button();
            TopTitleBtnView = new TopTitleButtonView();

            // Page resources
            var resources = new ResourceDictionary();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            resources.Add(labelStyle);

            var totalLayoutStyle = new Style(typeof(StackLayout));
            var hideWhenAuditVisible = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = true
            };
            hideWhenAuditVisible.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            totalLayoutStyle.Triggers.Add(hideWhenAuditVisible);
            var showWhenAuditHidden = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = false
            };
            showWhenAuditHidden.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            totalLayoutStyle.Triggers.Add(showWhenAuditHidden);
            resources.Add("Total_LayoutStyle", totalLayoutStyle);

            var zhangCellTemplate = new DataTemplate();
            var zhangCellLoader = new ProductRowTemplate();
            zhangCellLoader.parentValues = new object[] { zhangCellTemplate, resources, this };
            zhangCellLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)zhangCellTemplate).LoadTemplate = zhangCellLoader.LoadDataTemplate;
            resources.Add("ZhangListViewCell", zhangCellTemplate);

            Resources = resources;

            var blackFontColorButtonStyle = (Style)Application.Current.Resources["BlackFontColorBtn"];

            var rootLayout = new RelativeLayout();

            // Main grid below the title bar
            var mainGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var bottomRowHeight = new OnPlatform<GridLength>();
            bottomRowHeight.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new GridLength(81) });
            bottomRowHeight.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = new GridLength(90) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)bottomRowHeight });

            var bodyLayout = new StackLayout();
            Grid.SetRow(bodyLayout, 0);

            var headerGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 0,
                BackgroundColor = Color.LightGray
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(42) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // Supplier row
            var supplierGrid = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = 48
            };
            Grid.SetRow(supplierGrid, 0);
            supplierGrid.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            supplierGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            var chooseSupplierTap = new TapGestureRecognizer();
            chooseSupplierTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseSupplier_Command");
            supplierGrid.GestureRecognizers.Add(chooseSupplierTap);

            var supplierCaption = new Label
            {
                Text = "供应商",
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(supplierCaption, 0);
            supplierGrid.Children.Add(supplierCaption);

            var supplierName = new Label
            {
                TextColor = Color.Black,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            supplierName.SetBinding(Label.TextProperty, "Supplier.名称");
            Grid.SetColumn(supplierName, 1);
            supplierGrid.Children.Add(supplierName);

            var chooseSupplierLabel = new Label
            {
                Text = "选择供应商>",
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(chooseSupplierLabel, 2);
            chooseSupplierLabel.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            supplierGrid.Children.Add(chooseSupplierLabel);

            headerGrid.Children.Add(supplierGrid);

            // Buyer row
            var buyerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(buyerGrid, 1);
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            var buyerCaption = new Label
            {
                Text = "采购员",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(buyerCaption, 0);
            buyerGrid.Children.Add(buyerCaption);

            BuyerPicker.Title = "请选择采购员";
            BuyerPicker.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            BuyerPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(BuyerPicker, 1);
            BuyerPicker.FontSize = 13;
            BuyerPicker.ItemDisplayBinding = new Binding("姓名");
            BuyerPicker.SetBinding(Picker.ItemsSourceProperty, "Employes");
            BuyerPicker.SetBinding(Picker.SelectedItemProperty, "EmployeNow");
            buyerGrid.Children.Add(BuyerPicker);

            ImageBuyer.Source = ImageSource.FromFile("xialablue.png");
            ImageBuyer.HeightRequest = 26;
            ImageBuyer.WidthRequest = 26;
            ImageBuyer.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            Grid.SetColumn(ImageBuyer, 2);
            var buyerImageTap = new TapGestureRecognizer();
            buyerImageTap.Tapped += Onclick_BuyerImage;
            ImageBuyer.GestureRecognizers.Add(buyerImageTap);
            buyerGrid.Children.Add(ImageBuyer);

            headerGrid.Children.Add(buyerGrid);

            // Warehouse row
            var libGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 2),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(libGrid, 2);
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

            var libCaption = new Label
            {
                Text = "仓库",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(libCaption, 0);
            libGrid.Children.Add(libCaption);

            LibPicker.Title = "请选择仓库";
            LibPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(LibPicker, 1);
            LibPicker.FontSize = 13;
            LibPicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            LibPicker.ItemDisplayBinding = new Binding("仓库名称");
            LibPicker.SetBinding(Picker.ItemsSourceProperty, "Libs");
            LibPicker.SetBinding(Picker.SelectedItemProperty, "Lib");
            libGrid.Children.Add(LibPicker);

            ImageLib.Source = ImageSource.FromFile("xialablue.png");
            ImageLib.HeightRequest = 26;
            ImageLib.WidthRequest = 26;
            ImageLib.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            Grid.SetColumn(ImageLib, 2);
            var libImageTap = new TapGestureRecognizer();
            libImageTap.Tapped += Onclick_LibImage;
            ImageLib.GestureRecognizers.Add(libImageTap);
            libGrid.Children.Add(ImageLib);

            headerGrid.Children.Add(libGrid);

            // Date row
            var dateGrid = new Grid
            {
                Padding = new Thickness(0, 2, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(dateGrid, 3);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.51, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var dateCaption = new Label
            {
                Text = "日期",
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(dateCaption, 0);
            dateGrid.Children.Add(dateCaption);

            var piaoDatePicker = new DatePicker
            {
                Margin = new Thickness(2, 0, 2, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                FontSize = 13
            };
            Grid.SetColumn(piaoDatePicker, 1);
            piaoDatePicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled日期");
            piaoDatePicker.SetBinding(DatePicker.DateProperty, "PiaoDate");
            dateGrid.Children.Add(piaoDatePicker);

            headerGrid.Children.Add(dateGrid);

            // Document number row
            var numberGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 2),
                HeightRequest = 48,
                BackgroundColor = Color.White
            };
            Grid.SetRow(numberGrid, 4);
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            numberGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var numberCaption = new Label
            {
                Text = "单据号",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetColumn(numberCaption, 0);
            numberGrid.Children.Add(numberCaption);

            var numberEntry = new Entry
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13
            };
            Grid.SetColumn(numberEntry, 1);
            numberEntry.SetBinding(Entry.TextProperty, "单据号", BindingMode.TwoWay);
            numberEntry.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            numberGrid.Children.Add(numberEntry);

            headerGrid.Children.Add(numberGrid);

            // Add goods row
            var addGoodsLayout = new StackLayout
            {
                BackgroundColor = Color.White
            };
            Grid.SetRow(addGoodsLayout, 5);
            var addGoodsButton = new Button
            {
                Text = "添加商品",
                FontSize = 15,
                Style = blackFontColorButtonStyle,
                Margin = new Thickness(20, 5, 20, 5)
            };
            addGoodsButton.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            addGoodsButton.SetBinding(Button.CommandProperty, "AddGoods_Command");
            addGoodsLayout.Children.Add(addGoodsButton);
            headerGrid.Children.Add(addGoodsLayout);

            bodyLayout.Children.Add(headerGrid);

            var goodsCaptionLayout = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(goodsCaptionLayout, 1);
            goodsCaptionLayout.Children.Add(new Label
            {
                Text = "商品信息",
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13
            });
            bodyLayout.Children.Add(goodsCaptionLayout);

            listview_Zhang.RowHeight = 50;
            Grid.SetRow(listview_Zhang, 2);
            listview_Zhang.Margin = new Thickness(10);
            listview_Zhang.VerticalOptions = LayoutOptions.FillAndExpand;
            listview_Zhang.BackgroundColor = Color.White;
            listview_Zhang.ItemTemplate = zhangCellTemplate;
            listview_Zhang.ItemSelected += listview_Zhang_ItemSelected;
            listview_Zhang.SetBinding(ListView.ItemsSourceProperty, "InZhangInfos");
            bodyLayout.Children.Add(listview_Zhang);

            mainGrid.Children.Add(bodyLayout);

            // Totals and audit area
            var totalsGrid = new Grid
            {
                BackgroundColor = Color.LightGray,
                RowSpacing = 0
            };
            Grid.SetRow(totalsGrid, 1);
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var quantityLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(quantityLayout, 0);
            var kindCountLabel = new Label { BackgroundColor = Color.LightGray };
            kindCountLabel.SetBinding(Label.TextProperty, "品种数", stringFormat: "品种数：{0:0.##}");
            quantityLayout.Children.Add(kindCountLabel);
            var amountLabel = new Label { BackgroundColor = Color.LightGray };
            amountLabel.SetBinding(Label.TextProperty, "入库金额", stringFormat: "入库金额：{0:0.##}");
            quantityLayout.Children.Add(amountLabel);
            var totalCountLabel = new Label { BackgroundColor = Color.LightGray };
            totalCountLabel.SetBinding(Label.TextProperty, "总数量", stringFormat: "总数量：{0:0.##}");
            quantityLayout.Children.Add(totalCountLabel);
            totalsGrid.Children.Add(quantityLayout);

            var paymentLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            Grid.SetRow(paymentLayout, 1);
            var paidLabel = new Label { BackgroundColor = Color.LightGray };
            paidLabel.SetBinding(Label.TextProperty, "inPiaoInfo.付款额", stringFormat: "付款额：{0:0.##}");
            paymentLayout.Children.Add(paidLabel);
            var discountLabel = new Label { BackgroundColor = Color.LightGray };
            discountLabel.SetBinding(Label.TextProperty, "inPiaoInfo.优惠额", stringFormat: "优惠额：{0:0.##}");
            paymentLayout.Children.Add(discountLabel);
            var debtLabel = new Label { BackgroundColor = Color.LightGray };
            debtLabel.SetBinding(Label.TextProperty, "inPiaoInfo.欠款额", stringFormat: "欠款额：{0:0.##}");
            paymentLayout.Children.Add(debtLabel);
            totalsGrid.Children.Add(paymentLayout);

            var personLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            Grid.SetRow(personLayout, 2);
            var payeeLabel = new Label { BackgroundColor = Color.LightGray };
            payeeLabel.SetBinding(Label.TextProperty, "inPiaoInfo.收款人", stringFormat: "收款人：{0}");
            personLayout.Children.Add(payeeLabel);
            var payerLabel = new Label { BackgroundColor = Color.LightGray };
            payerLabel.SetBinding(Label.TextProperty, "inPiaoInfo.付款人", stringFormat: "付款人：{0}");
            personLayout.Children.Add(payerLabel);
            totalsGrid.Children.Add(personLayout);

            Btn_审核.Text = "审核";
            Grid.SetRow(Btn_审核, 1);
            Btn_审核.FontSize = 15;
            Grid.SetRowSpan(Btn_审核, 2);
            Btn_审核.Style = blackFontColorButtonStyle;
            Btn_审核.SetBinding(Button.CommandProperty, "AuditPiao_Command");
            Btn_审核.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            Btn_审核.Margin = new Thickness(20, 5, 20, 5);
            totalsGrid.Children.Add(Btn_审核);

            mainGrid.Children.Add(totalsGrid);

            ((ICollection<View>)rootLayout.Children).Add(mainGrid);

            // Title bar
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var showDialogTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            showDialogTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showDialogTrigger);

            var showQueryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            showQueryTrigger.Setters.Add(new Setter
            {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);

            ((ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

            Content = rootLayout;
        }
    }
}
