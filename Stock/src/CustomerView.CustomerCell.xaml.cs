/*
 * Builds the customer list cell in code instead of XAML. The cell is a ViewCell with its own name
 * scope, holding a two-row grid: the bound customer name sits on top, and a wrap layout of detail
 * labels sits below. Each detail label is registered under its binding path. The wrap layout
 * carries a DgvColumnSetBehavior that gets the selected column names from CustomerViewModel.
 */
using Xamarin.Forms;
using Frame;
using Acr.UserDialogs;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Essentials;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using static SkiaSharp.SKCanvas;
using System.Xml.XPath;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace Stock{
	public partial class CustomerView : Frame.BaseContentPage
	{
		
		private sealed partial class CustomerCellTemplate
		{
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				// The name scope belongs to each cell, so the same names can be registered again
				// in every cell this template creates.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);

				void RegisterName(string name, Element element)
				{
					nameScope.RegisterName(name, element);
					// An existing StyleId is kept, and only a missing one takes the registered
					// name.
					if (element.StyleId == null) element.StyleId = name;
				}

				var grid = new Grid();
				grid.Padding = new Thickness(6);
				grid.RowSpacing = 0;
				// Row 0 is a fixed 32 units for the title, and the star row gives the details all
				// remaining height.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				var titleLayout = new StackLayout();
				Grid.SetRow(titleLayout, 0);
				var nameLabel = new Label();
				RegisterName("顾客名称", nameLabel);
				// EndAndExpand moves the name down to the bottom of its 32-unit row.
				nameLabel.VerticalOptions = LayoutOptions.EndAndExpand;
				nameLabel.SetBinding(Label.TextProperty, new Binding("顾客名称"));
				nameLabel.SetDynamicResource(Label.StyleProperty, "TitleStyle");
				nameLabel.Margin = new Thickness(10, 0, 0, 0);
				titleLayout.Children.Add(nameLabel);
				grid.Children.Add(titleLayout);

				var detailLayout = new WrapLayout();
				Grid.SetRow(detailLayout, 1);
				detailLayout.Margin = new Thickness(0);
				var columnSetBehavior = new DgvColumnSetBehavior();
				columnSetBehavior.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, CustomerViewModel.SelectedColumnNames);
				detailLayout.Behaviors.Add(columnSetBehavior);

				void AddDetailLabel(string path, string stringFormat, bool isVisible, bool alignEnd)
				{
					var label = new Label();
					RegisterName(path, label);
					label.HeightRequest = 28;
					// Labels start visible, so only the hidden case needs setting.
					if (!isVisible) label.IsVisible = false;
					if (alignEnd) label.SetDynamicResource(Label.StyleProperty, "LabelEnd");
					// With the format "积分：{0:0.##}", a value of 12.5 shows "积分：12.5" and 3 shows
					// "积分：3".
					label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
					label.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("13"));
					label.Margin = new Thickness(10, 3, 0, 3);
					detailLayout.Children.Add(label);
				}

				// The call order sets the order of the labels in the wrap layout.
				AddDetailLabel("分类", "分类：{0}", true, false);
				AddDetailLabel("积分", "积分：{0:0.##}", true, false);
				AddDetailLabel("条码", "条码：{0}", true, true);
				AddDetailLabel("应收额", "应收额：{0:0.##}", true, false);
				AddDetailLabel("预收款", "预收款：{0:0.##}", true, false);
				AddDetailLabel("已停用", "已停用：{0}", false, false);
				AddDetailLabel("顾客类型", "顾客类型：{0}", true, true);
				AddDetailLabel("联系电话", "联系电话：{0}", true, true);
				AddDetailLabel("顾客备注", "顾客备注：{0}", false, true);
				AddDetailLabel("顾客地址", "顾客地址：{0}", true, true);
				AddDetailLabel("所属区域", "所属区域：{0}", false, true);
				AddDetailLabel("期初应收额", "期初应收额：{0:0.##}", false, false);
				AddDetailLabel("期初预收额", "期初预收额：{0:0.##}", false, false);
				AddDetailLabel("是否允许欠款", "是否允许欠款：{0}", false, false);

				grid.Children.Add(detailLayout);
				cell.View = grid;
				return cell;
			}
		}
	}
}
