/*
 * Builds, in code, the row template for this page's list: a two-row grid whose top row shows the
 * item's name and whose bottom row is a wrap layout of captioned labels. Each label is bound to a
 * property of the row's data item. FindStyle looks up the named styles, checking the page's
 * resources before the application's. A column behavior on the wrap layout is given the view
 * model's SelectedColumnNames. Each label's StyleId is set to its own variable name through
 * nameof.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace Stock
{
	public partial class QueryPiaoInView : Frame.BaseContentPage
	{
		/// <summary>
		/// Page resources are tried first, so a page-level style overrides an application-level
		/// style with the same key. If neither dictionary holds the key, the application indexer
		/// throws. The cast also throws if the value found is not a Style.
		/// </summary>
		private Style FindStyle (string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (Style)value;
			return (Style)Application.Current.Resources[key];
		}

		private ViewCell LoadItemTemplate ()
		{
			Grid layout = new Grid
			{
				Padding = new Thickness(6),
				RowSpacing = 0
			};
			// Row 0 is a fixed 32 units high for the title. Row 1 is star-sized and takes the rest
			// of the cell's height.
			layout.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("32") });
			layout.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

			StackLayout stack = new StackLayout();
			// The stack sits in row 0. The wrap layout is placed in row 1 further down.
			stack.SetValue(Grid.RowProperty, 0);

			Label 供应商名称 = new Label();
			供应商名称.StyleId = nameof (供应商名称);
			供应商名称.VerticalOptions = LayoutOptions.EndAndExpand;
			// The path resolves against the cell's BindingContext, which is the list item this row
			// displays.
			供应商名称.SetBinding(Label.TextProperty, new Binding("名称"));
			供应商名称.Style = FindStyle("TitleStyle");
			供应商名称.Margin = new Thickness(10, 0, 0, 0);

			stack.Children.Add(供应商名称);
			layout.Children.Add(stack);

			var wrapLayout=new Frame.WrapLayout ();
			wrapLayout.StyleId = nameof (wrapLayout);
			wrapLayout.VerticalOptions = LayoutOptions.Start;
			wrapLayout.SetValue(Grid.RowProperty, 1);
			// Every cell built here receives the same SelectedColumnNames reference, read from the
			// view model type.
			Frame.DgvColumnSetBehavior dgvColumnSetBehavior = new Frame.DgvColumnSetBehavior
			{
				SelectedColumnNames = QueryPiaoInViewModel.SelectedColumnNames
			};
			wrapLayout.Behaviors.Add(dgvColumnSetBehavior);

			Label 日期 = new Label();
			日期.StyleId = nameof (日期);
			日期.Style = FindStyle("LabelEnd");
			// The yyyy-MM-dd pattern shows only the date part, so any time of day is dropped.
			日期.SetBinding(Label.TextProperty, new Binding("日期", stringFormat: "日期：{0:yyyy-MM-dd}"));
			日期.FontSize = 13;
			日期.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(日期);

			Label 票号 = new Label();
			票号.StyleId = nameof (票号);
			票号.Style = FindStyle("LabelEnd");
			票号.SetBinding(Label.TextProperty, new Binding("票号", stringFormat: "票号：{0}"));
			票号.FontSize = 13;
			票号.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(票号);

			Label 地址 = new Label();
			地址.StyleId = nameof (地址);
			地址.Style = FindStyle("LabelEnd");
			地址.SetBinding(Label.TextProperty, new Binding("地址", stringFormat: "地址：{0}"));
			地址.FontSize = 13;
			地址.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(地址);

			Label 仓库 = new Label();
			仓库.StyleId = nameof (仓库);
			仓库.Style = FindStyle("LabelEnd");
			// The binding path (仓库名称) differs from the StyleId (仓库), because the StyleId comes
			// from the variable name.
			仓库.SetBinding(Label.TextProperty, new Binding("仓库名称", stringFormat: "仓库：{0}"));
			仓库.FontSize = 13;
			仓库.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(仓库);

			Label 品种数 = new Label();
			品种数.StyleId = nameof (品种数);
			品种数.Style = FindStyle("LabelEnd");
			品种数.SetBinding(Label.TextProperty, new Binding("品种数", stringFormat: "品种数：{0}"));
			品种数.FontSize = 13;
			品种数.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(品种数);

			Label 付款额 = new Label();
			付款额.StyleId = nameof (付款额);
			付款额.Style = FindStyle("LabelEnd");
			// The 0.## pattern keeps at most two decimals and drops trailing zeros. For example,
			// 12.50 shows as 12.5, 3.456 shows as 3.46, and 7 shows as 7.
			付款额.SetBinding(Label.TextProperty, new Binding("付款额", stringFormat: "付款额：{0:0.##}"));
			付款额.FontSize = 13;
			付款额.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(付款额);

			Label 优惠额 = new Label();
			优惠额.StyleId = nameof (优惠额);
			优惠额.Style = FindStyle("LabelEnd");
			优惠额.SetBinding(Label.TextProperty, new Binding("优惠额", stringFormat: "优惠额：{0:0.##}"));
			优惠额.FontSize = 13;
			优惠额.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(优惠额);

			Label 欠款额 = new Label();
			欠款额.StyleId = nameof (欠款额);
			欠款额.Style = FindStyle("LabelEnd");
			欠款额.SetBinding(Label.TextProperty, new Binding("欠款额", stringFormat: "欠款额：{0:0.##}"));
			欠款额.FontSize = 13;
			欠款额.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(欠款额);

			Label 操作员 = new Label();
			操作员.StyleId = nameof (操作员);
			操作员.Style = FindStyle("LabelEnd");
			操作员.SetBinding(Label.TextProperty, new Binding("操作员", stringFormat: "操作员：{0}"));
			操作员.FontSize = 13;
			操作员.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(操作员);

			Label 入库额 = new Label();
			入库额.StyleId = nameof (入库额);
			入库额.Style = FindStyle("LabelEnd");
			// As with 仓库, the StyleId is 入库额 while the bound property is 入库金额.
			入库额.SetBinding(Label.TextProperty, new Binding("入库金额", stringFormat: "入库金额：{0:0.##}"));
			入库额.FontSize = 13;
			入库额.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(入库额);

			Label 付款方式 = new Label();
			付款方式.StyleId = nameof (付款方式);
			付款方式.Style = FindStyle("LabelEnd");
			付款方式.SetBinding(Label.TextProperty, new Binding("付款方式", stringFormat: "付款方式：{0}"));
			付款方式.FontSize = 13;
			付款方式.Margin = new Thickness(10, 3, 0, 3);
			wrapLayout.Children.Add(付款方式);

			layout.Children.Add(wrapLayout);

			// Each call builds a new, unshared view tree, so every cell gets its own controls.
			ViewCell viewCell = new ViewCell
			{
				View = layout
			};

			return viewCell;
		}

	}
}
