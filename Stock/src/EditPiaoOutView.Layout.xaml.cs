/*
 * Builds the sales ticket page in code: a header form, a goods list, a totals panel and a top
 * title bar, all bound to the view model. Triggers on Btn_审核.IsVisible, which follows Is草稿票, hide
 * the payment and payee rows on a draft so the audit button spans those rows.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    public partial class EditPiaoOutView : BaseContentPage
    {
        private Picker BuyerPicker;
        private Image ImageBuyer;
        private Picker LibPicker;
        private Image ImageLib;
        private Entry RemarksEntry;
        private ListView listview_Zhang;
        private Button Btn_审核;
        private TopTitleButtonView TopTitleBtnView;

        /// <summary>
        /// Btn_审核 is created before the triggers that bind to its IsVisible.
        /// </summary>
        private void InitializeComponent()
        {
            BuyerPicker = new Picker();
            ImageBuyer = new Image();
            LibPicker = new Picker();
            ImageLib = new Image();
            RemarksEntry = new Entry();
            listview_Zhang = new ListView();
            Btn_审核 = new Button();
            TopTitleBtnView = new TopTitleButtonView();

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

            var zhangListViewCell = CreateGoodsLineTemplate();
            resources.Add("ZhangListViewCell", zhangListViewCell);

            this.SetBinding(HeightRequestProperty, "ContentHeight");
            Resources = resources;

            var blackFontColorBtn = (Style)Application.Current.Resources["BlackFontColorBtn"];

            var rootLayout = new RelativeLayout();

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(90) }
                }
            };
            RelativeLayout.SetYConstraint(mainGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height - 40));

            var contentStack = new StackLayout();

            var formGrid = new Grid
            {
                BackgroundColor = Color.LightGray,
                RowSpacing = 1,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(46) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(50) }
                }
            };

            // 顾客
            var customerGrid = new Grid
            {
                BackgroundColor = Color.White,
                HeightRequest = 48,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.16, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            customerGrid.SetBinding(IsEnabledProperty, "Is草稿票");
            var chooseCustomerTap = new TapGestureRecognizer();
            chooseCustomerTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseCustomer_Command");
            customerGrid.GestureRecognizers.Add(chooseCustomerTap);
            customerGrid.Children.Add(new Label { Text = "顾客名称", FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            var customerNameLabel = new Label { FontSize = 13, HorizontalOptions = LayoutOptions.FillAndExpand };
            customerNameLabel.SetBinding(Label.TextProperty, "Customer.顾客名称");
            customerGrid.Children.Add(customerNameLabel, 1, 0);
            var moreLabel = new Label { Text = "···", Margin = new Thickness(0, 0, 10, 0), FontSize = 22, HorizontalOptions = LayoutOptions.End };
            moreLabel.SetBinding(IsVisibleProperty, "Is草稿票");
            customerGrid.Children.Add(moreLabel, 2, 0);
            formGrid.Children.Add(customerGrid, 0, 0);

            // 业务员
            var buyerGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            buyerGrid.Children.Add(new Label { Text = "业务员", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            BuyerPicker.Title = "请选择业务员";
            BuyerPicker.SetBinding(IsEnabledProperty, "Is草稿票");
            BuyerPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            BuyerPicker.FontSize = 13;
            BuyerPicker.ItemDisplayBinding = new Binding("姓名");
            BuyerPicker.SetBinding(Picker.ItemsSourceProperty, "Employes");
            BuyerPicker.SetBinding(Picker.SelectedItemProperty, "EmployeNow", BindingMode.TwoWay);
            buyerGrid.Children.Add(BuyerPicker, 1, 0);
            ImageBuyer.Source = "dropdown.png";
            ImageBuyer.HeightRequest = 34;
            ImageBuyer.WidthRequest = 34;
            ImageBuyer.SetBinding(IsEnabledProperty, "Is草稿票");
            var buyerImageTap = new TapGestureRecognizer();
            buyerImageTap.Tapped += Onclick_BuyerImage;
            ImageBuyer.GestureRecognizers.Add(buyerImageTap);
            buyerGrid.Children.Add(ImageBuyer, 2, 0);
            formGrid.Children.Add(buyerGrid, 0, 1);

            // 仓库
            var libGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            libGrid.Children.Add(new Label { Text = "仓库", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            LibPicker.Title = "请选择仓库";
            LibPicker.SetBinding(IsEnabledProperty, "IsEnabled仓库");
            LibPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            LibPicker.FontSize = 13;
            LibPicker.ItemDisplayBinding = new Binding("仓库名称");
            LibPicker.SetBinding(Picker.ItemsSourceProperty, "Libs");
            LibPicker.SetBinding(Picker.SelectedItemProperty, "LibNow", BindingMode.TwoWay);
            libGrid.Children.Add(LibPicker, 1, 0);
            ImageLib.Source = "dropdown.png";
            ImageLib.HeightRequest = 34;
            ImageLib.WidthRequest = 34;
            ImageLib.SetBinding(IsEnabledProperty, "IsEnabled仓库");
            var libImageTap = new TapGestureRecognizer();
            libImageTap.Tapped += Onclick_LibImage;
            ImageLib.GestureRecognizers.Add(libImageTap);
            libGrid.Children.Add(ImageLib, 2, 0);
            formGrid.Children.Add(libGrid, 0, 2);

            // 日期
            GridLength dateLabelWidth;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    dateLabelWidth = new GridLength(0.14, GridUnitType.Star);
                    break;
                case Device.Android:
                    dateLabelWidth = new GridLength(0.145, GridUnitType.Star);
                    break;
                default:
                    dateLabelWidth = default(GridLength);
                    break;
            }
            var dateGrid = new Grid
            {
                Padding = new Thickness(0, 2, 5, 0),
                HeightRequest = 48,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = dateLabelWidth },
                    new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) }
                }
            };
            dateGrid.Children.Add(new Label { Text = "日期", FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            var piaoDatePicker = new DatePicker
            {
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                FontSize = 13
            };
            piaoDatePicker.SetBinding(IsEnabledProperty, "IsEnabled日期");
            piaoDatePicker.SetBinding(DatePicker.DateProperty, "PiaoDate");
            dateGrid.Children.Add(piaoDatePicker, 1, 0);
            formGrid.Children.Add(dateGrid, 0, 3);

            // 单据号
            var numberGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 2),
                HeightRequest = 48,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            numberGrid.Children.Add(new Label { Text = "单据号", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            var numberEntry = new Entry { VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13 };
            numberEntry.SetBinding(Entry.TextProperty, "单据号", BindingMode.TwoWay);
            numberEntry.SetBinding(IsEnabledProperty, "Is草稿票");
            numberGrid.Children.Add(numberEntry, 1, 0);
            formGrid.Children.Add(numberGrid, 0, 4);

            // 备注
            var remarksGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 2),
                HeightRequest = 48,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            remarksGrid.Children.Add(new Label { Text = "备注", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) }, 0, 0);
            RemarksEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            RemarksEntry.FontSize = 13;
            RemarksEntry.SetBinding(Entry.TextProperty, "备注", BindingMode.TwoWay);
            RemarksEntry.SetBinding(IsEnabledProperty, "Is草稿票");
            remarksGrid.Children.Add(RemarksEntry, 1, 0);
            formGrid.Children.Add(remarksGrid, 0, 5);

            // 添加商品
            var addGoodsLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var addGoodsButton = new Button
            {
                Text = "添加商品",
                FontSize = 16,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = blackFontColorBtn,
                Margin = new Thickness(20, 5, 3, 5)
            };
            addGoodsButton.SetBinding(IsVisibleProperty, "Is草稿票");
            addGoodsButton.SetBinding(Button.CommandProperty, "AddGoods_Command");
            addGoodsLayout.Children.Add(addGoodsButton);
            var addBySerialButton = new Button
            {
                Text = "序列号添加",
                FontSize = 13,
                HorizontalOptions = LayoutOptions.End,
                Style = blackFontColorBtn,
                Margin = new Thickness(3, 5, 20, 5),
                WidthRequest = 100
            };
            addBySerialButton.SetBinding(IsVisibleProperty, "Is草稿票");
            addBySerialButton.SetBinding(Button.CommandProperty, "AddGoods_ByXlh_Command");
            addGoodsLayout.Children.Add(addBySerialButton);
            formGrid.Children.Add(addGoodsLayout, 0, 6);

            contentStack.Children.Add(formGrid);

            var goodsHeaderLayout = new StackLayout { BackgroundColor = Color.LightGray, HorizontalOptions = LayoutOptions.Fill };
            goodsHeaderLayout.Children.Add(new Label { Text = "商品信息", BackgroundColor = Color.LightGray, HorizontalOptions = LayoutOptions.CenterAndExpand, FontSize = 13 });
            contentStack.Children.Add(goodsHeaderLayout);

            listview_Zhang.RowHeight = 50;
            listview_Zhang.Margin = new Thickness(10);
            listview_Zhang.VerticalOptions = LayoutOptions.FillAndExpand;
            listview_Zhang.BackgroundColor = Color.White;
            listview_Zhang.ItemTemplate = zhangListViewCell;
            listview_Zhang.ItemSelected += listview_Zhang_ItemSelected;
            listview_Zhang.SetBinding(ListView.ItemsSourceProperty, "OutZhangInfos");
            contentStack.Children.Add(listview_Zhang);

            mainGrid.Children.Add(contentStack, 0, 0);

            // 合计
            var totalGrid = new Grid
            {
                BackgroundColor = Color.LightGray,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };

            var countLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var kindCountLabel = new Label { BackgroundColor = Color.LightGray };
            kindCountLabel.SetBinding(Label.TextProperty, new Binding("品种数", stringFormat: "品种数：{0:0.##}"));
            countLayout.Children.Add(kindCountLabel);
            var amountLabel = new Label { BackgroundColor = Color.LightGray };
            amountLabel.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: "金额：{0:0.##}"));
            countLayout.Children.Add(amountLabel);
            var totalQuantityLabel = new Label { BackgroundColor = Color.LightGray };
            totalQuantityLabel.SetBinding(Label.TextProperty, new Binding("总数量", stringFormat: "总数量：{0:0.##}"));
            countLayout.Children.Add(totalQuantityLabel);
            totalGrid.Children.Add(countLayout, 0, 0);

            var paymentLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var paymentTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = true
            };
            paymentTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            paymentLayout.Triggers.Add(paymentTrigger);
            var receivedLabel = new Label { BackgroundColor = Color.LightGray };
            receivedLabel.SetBinding(Label.TextProperty, new Binding("outpiao.收款额", stringFormat: "收款额：{0:0.##}"));
            paymentLayout.Children.Add(receivedLabel);
            var discountLabel = new Label { BackgroundColor = Color.LightGray };
            discountLabel.SetBinding(Label.TextProperty, new Binding("outpiao.优惠额", stringFormat: "优惠额：{0:0.##}"));
            paymentLayout.Children.Add(discountLabel);
            var owedLabel = new Label { BackgroundColor = Color.LightGray };
            owedLabel.SetBinding(Label.TextProperty, new Binding("outpiao.欠款额", stringFormat: "欠款额：{0:0.##}"));
            paymentLayout.Children.Add(owedLabel);
            totalGrid.Children.Add(paymentLayout, 0, 1);

            var payerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Style = totalLayoutStyle
            };
            var payeeLabel = new Label { BackgroundColor = Color.LightGray };
            payeeLabel.SetBinding(Label.TextProperty, new Binding("outpiao.收款人", stringFormat: "收款人：{0}"));
            payerLayout.Children.Add(payeeLabel);
            var payerLabel = new Label { BackgroundColor = Color.LightGray };
            payerLabel.SetBinding(Label.TextProperty, new Binding("outpiao.付款人", stringFormat: "付款人：{0}"));
            payerLayout.Children.Add(payerLabel);
            totalGrid.Children.Add(payerLayout, 0, 2);

            Btn_审核.Text = "审核";
            Btn_审核.FontSize = 15;
            Btn_审核.Style = blackFontColorBtn;
            Btn_审核.SetBinding(Button.CommandProperty, "AuditPiao_Command");
            Btn_审核.SetBinding(IsVisibleProperty, "Is草稿票");
            Btn_审核.Margin = new Thickness(20, 5, 20, 5);
            Grid.SetRowSpan(Btn_审核, 2);
            totalGrid.Children.Add(Btn_审核, 0, 1);

            mainGrid.Children.Add(totalGrid, 0, 1);

            ((ICollection<View>)rootLayout.Children).Add(mainGrid);

            // 顶部标题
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
            showDialogTrigger.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) });
            TopTitleBtnView.Triggers.Add(showDialogTrigger);
            var showQueryTrigger = new Trigger(typeof(TopTitleButtonView))
            {
                Property = TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            showQueryTrigger.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height) });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);
            ((ICollection<View>)rootLayout.Children).Add(TopTitleBtnView);

            Content = rootLayout;
        }
    }
}
