/*
 * Builds the page in code: form rows, a goods list and a totals footer, all bound to
 * binding-context properties, under a 40-unit title bar.
 */
using Xamarin.Forms;

namespace Stock {
    public partial class EditPiaoOutTuiHuoView : global::Frame.BaseContentPage {
        private Picker BuyerPicker, LibPicker;
        private Image ImageBuyer, ImageLib;
        private Entry RemarksEntry;
        private ListView listview_Zhang;
        /// <summary>
        /// Visible only for drafts (Is草稿票); the footer's DataTriggers watch this visibility.
        /// </summary>
        private Button Btn_审核;

        /// <summary>
        /// Payment and payer rows appear only while the approve button is hidden.
        /// </summary>
        private void InitializeComponent() {
            BuyerPicker = new Picker();
            ImageBuyer = new Image();
            LibPicker = new Picker();
            ImageLib = new Image();
            RemarksEntry = new Entry();
            listview_Zhang = new ListView();
            Btn_审核 = new Button();
            TopTitleBtnView = new global::Frame.TopTitleButtonView();

            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            void RegisterName(string name, Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
            RegisterName("BuyerPicker", BuyerPicker);
            RegisterName("ImageBuyer", ImageBuyer);
            RegisterName("LibPicker", LibPicker);
            RegisterName("ImageLib", ImageLib);
            RegisterName("RemarksEntry", RemarksEntry);
            RegisterName("listview_Zhang", listview_Zhang);
            RegisterName("Btn_审核", Btn_审核);
            RegisterName("TopTitleBtnView", TopTitleBtnView);

            // Page resources
            Resources = new ResourceDictionary();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            Resources.Add(labelStyle);

            var totalLayoutStyle = new Style(typeof(StackLayout));
            var auditVisibleTrigger = new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = true
            };
            auditVisibleTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            totalLayoutStyle.Triggers.Add(auditVisibleTrigger);
            var auditHiddenTrigger = new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("IsVisible", source: Btn_审核),
                Value = false
            };
            auditHiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            totalLayoutStyle.Triggers.Add(auditHiddenTrigger);
            Resources.Add("Total_LayoutStyle", totalLayoutStyle);

            var zhangCellTemplate = LoadDataTemplate();
            Resources.Add("ZhangListViewCell", zhangCellTemplate);

            // Page grid below the title bar
            var pageGrid = new Grid { RowSpacing = 0, BackgroundColor = Color.White };
            RelativeLayout.SetYConstraint(pageGrid, Constraint.RelativeToParent(parent => 40));
            RelativeLayout.SetHeightConstraint(pageGrid, Constraint.RelativeToParent(parent => parent.Height - 40));
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90) });

            var contentStack = new StackLayout();
            Grid.SetRow(contentStack, 0);

            var formGrid = new Grid { RowSpacing = 1, ColumnSpacing = 0, BackgroundColor = Color.LightGray };
            Grid.SetRow(formGrid, 0);
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            // Customer
            var customerGrid = new Grid { BackgroundColor = Color.White, HeightRequest = 48 };
            Grid.SetRow(customerGrid, 0);
            customerGrid.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            customerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });
            var customerTap = new TapGestureRecognizer();
            customerTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChooseCustomer_Command");
            customerGrid.GestureRecognizers.Add(customerTap);

            var customerCaption = new Label { Text = "顾客名称", FontSize = 13, Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(customerCaption, 0);
            customerGrid.Children.Add(customerCaption);

            var customerName = new Label { FontSize = 13, HorizontalOptions = LayoutOptions.FillAndExpand };
            customerName.SetBinding(Label.TextProperty, "Customer.顾客名称");
            Grid.SetColumn(customerName, 1);
            customerGrid.Children.Add(customerName);

            var customerMore = new Label { Text = "···", Margin = new Thickness(0, 0, 10, 0), FontSize = 22, HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(customerMore, 2);
            customerMore.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            customerGrid.Children.Add(customerMore);
            formGrid.Children.Add(customerGrid);

            // Salesperson
            var buyerGrid = new Grid { Padding = new Thickness(0, 0, 5, 0), HeightRequest = 48, BackgroundColor = Color.White };
            Grid.SetRow(buyerGrid, 1);
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            buyerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var buyerCaption = new Label { Text = "业务员", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(buyerCaption, 0);
            buyerGrid.Children.Add(buyerCaption);

            BuyerPicker.Title = "请选择业务员";
            BuyerPicker.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            BuyerPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(BuyerPicker, 1);
            BuyerPicker.FontSize = 13;
            BuyerPicker.ItemDisplayBinding = new Binding("姓名");
            BuyerPicker.SetBinding(Picker.ItemsSourceProperty, "Employes");
            BuyerPicker.SetBinding(Picker.SelectedItemProperty, "EmployeNow", BindingMode.TwoWay);
            buyerGrid.Children.Add(BuyerPicker);

            ImageBuyer.Source = ImageSource.FromFile("dropdown.png");
            ImageBuyer.HeightRequest = 34;
            ImageBuyer.WidthRequest = 34;
            ImageBuyer.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            Grid.SetColumn(ImageBuyer, 2);
            var buyerImageTap = new TapGestureRecognizer();
            buyerImageTap.Tapped += Onclick_BuyerImage;
            ImageBuyer.GestureRecognizers.Add(buyerImageTap);
            buyerGrid.Children.Add(ImageBuyer);
            formGrid.Children.Add(buyerGrid);

            // Warehouse
            var libGrid = new Grid { Padding = new Thickness(0, 0, 5, 0), HeightRequest = 48, BackgroundColor = Color.White };
            Grid.SetRow(libGrid, 2);
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            libGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var libCaption = new Label { Text = "仓库", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(libCaption, 0);
            libGrid.Children.Add(libCaption);

            LibPicker.Title = "请选择仓库";
            LibPicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            LibPicker.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(LibPicker, 1);
            LibPicker.FontSize = 13;
            LibPicker.ItemDisplayBinding = new Binding("仓库名称");
            LibPicker.SetBinding(Picker.ItemsSourceProperty, "Libs");
            LibPicker.SetBinding(Picker.SelectedItemProperty, "LibNow", BindingMode.TwoWay);
            libGrid.Children.Add(LibPicker);

            ImageLib.Source = ImageSource.FromFile("dropdown.png");
            ImageLib.HeightRequest = 34;
            ImageLib.WidthRequest = 34;
            ImageLib.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled仓库");
            Grid.SetColumn(ImageLib, 2);
            var libImageTap = new TapGestureRecognizer();
            libImageTap.Tapped += Onclick_LibImage;
            ImageLib.GestureRecognizers.Add(libImageTap);
            libGrid.Children.Add(ImageLib);
            formGrid.Children.Add(libGrid);

            // Date
            var dateGrid = new Grid { Padding = new Thickness(0, 2, 5, 0), HeightRequest = 48, BackgroundColor = Color.White };
            Grid.SetRow(dateGrid, 3);
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.14, GridUnitType.Star) });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });

            var dateCaption = new Label { Text = "日期", FontSize = 13, Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(dateCaption, 0);
            dateGrid.Children.Add(dateCaption);

            var datepicker = new DatePicker { Margin = new Thickness(2) };
            Grid.SetColumn(datepicker, 1);
            datepicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled日期");
            datepicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            datepicker.BackgroundColor = Color.White;
            datepicker.FontSize = 13;
            datepicker.SetBinding(DatePicker.DateProperty, "PiaoDate");
            dateGrid.Children.Add(datepicker);
            formGrid.Children.Add(dateGrid);

            // Remarks
            var remarksGrid = new Grid { Padding = new Thickness(0, 0, 5, 2), HeightRequest = 48, BackgroundColor = Color.White };
            Grid.SetRow(remarksGrid, 4);
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            remarksGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) });

            var remarksCaption = new Label { Text = "备注", VerticalOptions = LayoutOptions.CenterAndExpand, FontSize = 13, Margin = new Thickness(10, 0, 0, 0) };
            Grid.SetColumn(remarksCaption, 0);
            remarksGrid.Children.Add(remarksCaption);

            RemarksEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetColumn(RemarksEntry, 1);
            RemarksEntry.SetBinding(Entry.TextProperty, "备注", BindingMode.TwoWay);
            RemarksEntry.FontSize = 13;
            RemarksEntry.SetBinding(VisualElement.IsEnabledProperty, "Is草稿票");
            remarksGrid.Children.Add(RemarksEntry);
            formGrid.Children.Add(remarksGrid);

            // Add goods
            var addGoodsStack = new StackLayout { BackgroundColor = Color.White };
            Grid.SetRow(addGoodsStack, 5);
            var AddGoods = new Button { Text = "添加商品", FontSize = 15 };
            AddGoods.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            AddGoods.Style = (Style)Application.Current.Resources["BlackFontColorBtn"];
            AddGoods.SetBinding(Button.CommandProperty, "AddGoods_Command");
            AddGoods.Margin = new Thickness(20, 5, 20, 5);
            addGoodsStack.Children.Add(AddGoods);
            formGrid.Children.Add(addGoodsStack);
            contentStack.Children.Add(formGrid);

            // Goods list
            var goodsHeaderStack = new StackLayout { BackgroundColor = Color.LightGray, HorizontalOptions = LayoutOptions.Fill };
            var goodsHeader = new Label { Text = "商品信息", BackgroundColor = Color.LightGray, HorizontalOptions = LayoutOptions.CenterAndExpand, FontSize = 13 };
            goodsHeaderStack.Children.Add(goodsHeader);
            contentStack.Children.Add(goodsHeaderStack);

            listview_Zhang.RowHeight = 50;
            listview_Zhang.Margin = new Thickness(10);
            listview_Zhang.VerticalOptions = LayoutOptions.FillAndExpand;
            listview_Zhang.BackgroundColor = Color.White;
            listview_Zhang.ItemTemplate = zhangCellTemplate;
            listview_Zhang.ItemSelected += listview_Zhang_ItemSelected;
            listview_Zhang.SetBinding(ListView.ItemsSourceProperty, "OutZhangInfos");
            contentStack.Children.Add(listview_Zhang);
            pageGrid.Children.Add(contentStack);

            // Totals and approval
            var footerGrid = new Grid { BackgroundColor = Color.LightGray };
            Grid.SetRow(footerGrid, 1);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var countStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(countStack, 0);
            var kindCountLabel = new Label { BackgroundColor = Color.LightGray };
            kindCountLabel.SetBinding(Label.TextProperty, new Binding("品种数", stringFormat: "品种数：{0:0.##}"));
            countStack.Children.Add(kindCountLabel);
            var amountLabel = new Label { BackgroundColor = Color.LightGray };
            amountLabel.SetBinding(Label.TextProperty, new Binding("金额", stringFormat: "金额：{0:0.##}"));
            countStack.Children.Add(amountLabel);
            var quantityLabel = new Label { BackgroundColor = Color.LightGray };
            quantityLabel.SetBinding(Label.TextProperty, new Binding("总数量", stringFormat: "总数量：{0:0.##}"));
            countStack.Children.Add(quantityLabel);
            footerGrid.Children.Add(countStack);

            var paymentStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            paymentStack.Style = totalLayoutStyle;
            Grid.SetRow(paymentStack, 1);
            var receivedLabel = new Label { BackgroundColor = Color.LightGray };
            receivedLabel.SetBinding(Label.TextProperty, new Binding("outpiao.收款额", stringFormat: "收款额：{0:0.##}"));
            paymentStack.Children.Add(receivedLabel);
            var discountLabel = new Label { BackgroundColor = Color.LightGray };
            discountLabel.SetBinding(Label.TextProperty, new Binding("outpiao.优惠额", stringFormat: "优惠额：{0:0.##}"));
            paymentStack.Children.Add(discountLabel);
            var owedLabel = new Label { BackgroundColor = Color.LightGray };
            owedLabel.SetBinding(Label.TextProperty, new Binding("outpiao.欠款额", stringFormat: "欠款额：{0:0.##}"));
            paymentStack.Children.Add(owedLabel);
            footerGrid.Children.Add(paymentStack);

            var personStack = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(personStack, 2);
            personStack.Style = totalLayoutStyle;
            var payeeLabel = new Label { BackgroundColor = Color.LightGray };
            payeeLabel.SetBinding(Label.TextProperty, new Binding("outpiao.收款人", stringFormat: "收款人：{0}"));
            personStack.Children.Add(payeeLabel);
            var payerLabel = new Label { BackgroundColor = Color.LightGray };
            payerLabel.SetBinding(Label.TextProperty, new Binding("outpiao.付款人", stringFormat: "付款人：{0}"));
            personStack.Children.Add(payerLabel);
            footerGrid.Children.Add(personStack);

            Btn_审核.Text = "审核";
            Grid.SetRow(Btn_审核, 1);
            Grid.SetRowSpan(Btn_审核, 2);
            Btn_审核.FontSize = 15;
            Btn_审核.Style = (Style)Application.Current.Resources["BlackFontColorBtn"];
            Btn_审核.SetBinding(Button.CommandProperty, "AuditPiao_Command");
            Btn_审核.SetBinding(VisualElement.IsVisibleProperty, "Is草稿票");
            Btn_审核.Margin = new Thickness(20, 5, 20, 5);
            footerGrid.Children.Add(Btn_审核);
            pageGrid.Children.Add(footerGrid);

            var relativelayout1 = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)relativelayout1.Children).Add(pageGrid);

            // Title bar
            RelativeLayout.SetWidthConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(TopTitleBtnView, Constraint.RelativeToParent(parent => 40));
            Grid.SetRow(TopTitleBtnView, 0);
            TopTitleBtnView.SetValue(global::Frame.TopTitleButtonView.IsShowDialogProperty, false);
            TopTitleBtnView.SetBinding(global::Frame.TopTitleButtonView.TitleProperty, "Title");
            TopTitleBtnView.SetBinding(global::Frame.TopTitleButtonView.ItemsSourceProperty, "MenubtnLists");

            var showDialogTrigger = new Trigger(typeof(global::Frame.TopTitleButtonView)) {
                Property = global::Frame.TopTitleButtonView.IsShowDialogProperty,
                Value = true
            };
            showDialogTrigger.Setters.Add(new Setter {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showDialogTrigger);

            var showQueryTrigger = new Trigger(typeof(global::Frame.TopTitleButtonView)) {
                Property = global::Frame.TopTitleButtonView.IsShowQueryProperty,
                Value = true
            };
            showQueryTrigger.Setters.Add(new Setter {
                Property = RelativeLayout.HeightConstraintProperty,
                Value = Constraint.RelativeToParent(parent => parent.Height)
            });
            TopTitleBtnView.Triggers.Add(showQueryTrigger);
            ((System.Collections.Generic.ICollection<View>)relativelayout1.Children).Add(TopTitleBtnView);

            Content = relativelayout1;
        }
    }
}
