/*
 * Builds, in code, the row template for the sales-order query list. Each row is a grid with the
 * customer name in a 32-high header row and a WrapLayout of labelled fields below it.
 * CreateOrderItemTemplate hands CreateOrderCell to a DataTemplate, so each call to the template's
 * factory builds a new cell. CreateOrderCell registers every control by name in the cell's own
 * scope through RegisterName, and AddField adds one bound, formatted label per field. The wrap
 * layout carries a DgvColumnSetBehavior that is given
 * QueryPiaoOutOrderViewModel.SelectedColumnNames.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public partial class QueryPiaoOutOrderView : BaseContentPage
	{
		/// <summary>
		/// The returned template does not build a cell itself; it calls CreateOrderCell each time
		/// it needs one.
		/// </summary>
		internal static DataTemplate CreateOrderItemTemplate()
		{
			return new DataTemplate(CreateOrderCell);
		}

		/// <summary>
		/// Field names passed to AddField match the column names in QueryPiaoOutOrderViewModel.全部列,
		/// plus 操作员1 and 顾客分类2, which that list does not contain.
		/// </summary>
		static object CreateOrderCell()
		{
			var cell = new ViewCell();
			// Each cell gets its own name scope so every row can register the same field names;
			// registering a name twice in one scope throws, so names passed to AddField must be
			// unique.
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(cell, nameScope);

			var grid = new Grid { Padding = new Thickness(6), RowSpacing = 0 };
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			var header = new StackLayout();
			Grid.SetRow(header, 0);
			var custName = new Label
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(10, 0, 0, 0)
			};
			RegisterName(nameScope, "顾客名称", custName);
			custName.SetBinding(Label.TextProperty, "顾客名称");
			custName.SetDynamicResource(VisualElement.StyleProperty, "TitleStyle");
			header.Children.Add(custName);
			grid.Children.Add(header);

			var wrapLayout = new WrapLayout { VerticalOptions = LayoutOptions.Start };
			RegisterName(nameScope, "wrapLayout", wrapLayout);
			Grid.SetRow(wrapLayout, 1);
			var columnSet = new DgvColumnSetBehavior();
			// Every cell shares the same static selected-column list.
			columnSet.SetValue(DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryPiaoOutOrderViewModel.SelectedColumnNames);
			wrapLayout.Behaviors.Add(columnSet);

			AddField(nameScope, wrapLayout, "票号", "票号", "票号：{0}", true);
			AddField(nameScope, wrapLayout, "备注", "备注", "备注：{0}", false);
			AddField(nameScope, wrapLayout, "品种数", "品种数", "品种数：{0}", true);
			AddField(nameScope, wrapLayout, "单据号", "单据号", "单据号：{0}", false);
			AddField(nameScope, wrapLayout, "联系人", "联系人", "联系人：{0}", true);
			AddField(nameScope, wrapLayout, "经办人", "经办人", "经办人：{0}", true);
			AddField(nameScope, wrapLayout, "操作员", "操作员", "操作员：{0}", true);
			AddField(nameScope, wrapLayout, "操作员1", "操作员1", "操作员1：{0}", false);
			// Registered under 订单总额 but bound to the 订单金额 field.
			AddField(nameScope, wrapLayout, "订单总额", "订单金额", "订单总额：{0}", true);
			// The yyyy-MM-dd format drops the time part of the bound value.
			AddField(nameScope, wrapLayout, "交货日期", "交货日期", "交货日期：{0:yyyy-MM-dd}", true);
			AddField(nameScope, wrapLayout, "录入日期", "录入日期", "录入日期：{0:yyyy-MM-dd}", true);
			AddField(nameScope, wrapLayout, "联系电话", "联系电话", "联系电话：{0}", false);
			AddField(nameScope, wrapLayout, "顾客地址", "顾客地址", "顾客地址：{0}", false);
			AddField(nameScope, wrapLayout, "顾客分类", "顾客分类", "顾客分类：{0}", false);
			AddField(nameScope, wrapLayout, "联系方式2", "联系方式2", "联系方式2：{0}", false);
			AddField(nameScope, wrapLayout, "顾客分类2", "顾客分类2", "顾客分类2：{0}", false);
			AddField(nameScope, wrapLayout, "顾客所属区域", "顾客所属区域", "顾客所属区域：{0}", false);

			grid.Children.Add(wrapLayout);
			cell.View = grid;
			return cell;
		}

		/// <summary>
		/// Name is the label's key in the cell's scope and path is its binding source; the two
		/// differ only for 订单总额.
		/// </summary>
		static void AddField(INameScope nameScope, WrapLayout wrapLayout, string name, string path, string stringFormat, bool isVisible)
		{
			var label = new Label
			{
				FontSize = 13,
				Margin = new Thickness(10, 3, 0, 3)
			};
			RegisterName(nameScope, name, label);
			label.SetDynamicResource(VisualElement.StyleProperty, "LabelEnd");
			// Only sets the initial state; false fields start hidden.
			if (!isVisible)
				label.IsVisible = false;
			// The binding formats the bound value into stringFormat, so a 品种数 of 5 shows as 品种数：5.
			label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
			wrapLayout.Children.Add(label);
		}

		/// <summary>
		/// Besides the scope registration, StyleId gets the same name, so the control carries the
		/// name it was registered under.
		/// </summary>
		static void RegisterName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// Keeps any StyleId already set.
			if (element.StyleId == null)
				element.StyleId = name;
		}
	}
}
