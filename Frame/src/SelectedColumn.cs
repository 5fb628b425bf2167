/*
 * Builds a dialog that lists one checkbox row per column name and, on OK, reports the ticked names
 * through MessagingCenter before closing; Cancel only closes. The constructor does all the work:
 * it splits both comma lists, ticks each name found in the selected list, and keeps name and
 * checkbox pairs in columns, which the OK handler reads back in their original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 自定义列弹窗：每列一个勾选框；确定时把选中的列名（逗号分隔，按全部列名的顺序）以
    /// MessageKeys.SelectDgvColumn 发出并关闭。订阅者用 parentWindowType 判断是否是自己打开的。
    /// </summary>
    public class SelectedColumn : ContentView
    {
        public Type parentWindowType { get; set; }

        readonly List<KeyValuePair<string, CheckBox>> columns = new List<KeyValuePair<string, CheckBox>>();

        public SelectedColumn(string allColumnNames, string selectedColumnNames, Type parentWindowType)
        {
            this.parentWindowType = parentWindowType;
            // A null selected list counts as empty, and names are compared exactly, so a space
            // after a comma leaves that column unticked.
            string[] selected = (selectedColumnNames ?? "").Split(',');
            StackLayout list = new StackLayout { Spacing = 1, BackgroundColor = Color.LightGray };
            // Blank or whitespace-only names are skipped, but kept names are not trimmed, and a
            // name listed twice gets two rows.
            foreach (string name in (allColumnNames ?? "").Split(',').Where(n => n.Trim() != ""))
            {
                CheckBox check = new CheckBox { Checked = selected.Contains(name), WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.CenterAndExpand };
                columns.Add(new KeyValuePair<string, CheckBox>(name, check));
                list.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(10, 2, 10, 2),
                    Children = { check, new Label { Text = name, FontSize = 14, VerticalOptions = LayoutOptions.CenterAndExpand } },
                });
            }
            Button ok = new Button { Text = "确定", FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand };
            ok.Clicked += async (s, e) =>
            {
                // With all names "A,B,C" and B and C ticked, csv is "B,C"; with nothing ticked it
                // is an empty string.
                string csv = string.Join(",", columns.Where(c => c.Value.Checked).Select(c => c.Key));
                // Sent before the dialog closes, so subscribers receive the new list while this
                // view is still open.
                MessagingCenter.Send(this, MessageKeys.SelectDgvColumn, csv);
                await Service_界面跳转.CloseDialog();
            };
            Button cancel = new Button { Text = "取消", FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand };
            cancel.Clicked += async (s, e) => await Service_界面跳转.CloseDialog();
            Content = new StackLayout
            {
                Children =
                {
                    new Label { Text = "自定义列", FontSize = 15, TextColor = Color.Black, HorizontalOptions = LayoutOptions.CenterAndExpand, Margin = new Thickness(0, 8, 0, 0) },
                    new ScrollView { Content = list, VerticalOptions = LayoutOptions.FillAndExpand },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0, 10, 5), Children = { cancel, ok } },
                }
            };
        }
    }
}
