/*
 * Builds in code a ViewCell that shows one record, laid out as a two-row grid: a title row with
 * name and spec labels, and a WrapLayout of labelled detail fields. Each label binds to a property
 * of the cell's binding context and is registered in a NameScope private to the cell, with StyleId
 * defaulting to the same key. The wrap layout carries a DgvColumnSetBehavior that is given
 * QueryZhangOutMingXiViewModel.SelectedColumnNames. Styles and converters are looked up in the
 * elements in parentValues first and then in the application's resources, so parentValues should
 * be set before LoadDataTemplate runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stock {
    public partial class QueryZhangOutMingXiView : global::Frame.BaseContentPage {
        private sealed partial class ZhangOutMingXiItemTemplate {
            /// <summary>
            /// Searched in array order by FindTemplateResource; entries that are not VisualElements
            /// are skipped, and when the array is null only application resources are searched.
            /// </summary>
            internal object[] parentValues;
            internal QueryZhangOutMingXiView root;

            /// <summary>
            /// Each call builds a new cell with its own name scope, so the same keys can be
            /// registered again in every cell without colliding.
            /// </summary>
            internal object LoadDataTemplate() {
                var viewCell = new ViewCell();
                var nameScope = new NameScope();
                NameScope.SetNameScope(viewCell, nameScope);

                var grid = new Grid {
                    Padding = new Thickness(6d),
                    RowSpacing = 0d
                };
                // Row 0 is a fixed 32-unit title strip; row 1 is star-sized and takes whatever
                // height the wrapped details need.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32d) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var titleLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                Grid.SetRow(titleLayout, 0);

                var nameLabel = new Label {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                RegisterName(nameScope, "品名", nameLabel);
                nameLabel.SetBinding(Label.TextProperty, "品名");
                // The as-cast yields null when TitleStyle is found nowhere, which leaves the label
                // with its default style rather than throwing.
                nameLabel.Style = FindTemplateResource("TitleStyle") as Style;
                nameLabel.Margin = new Thickness(10d, 0d, 0d, 0d);
                titleLayout.Children.Add(nameLabel);

                var specLabel = new Label {
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                RegisterName(nameScope, "规格", specLabel);
                // If this converter key is not found, the Binding gets a null converter and the
                // raw 规格 value is shown.
                var specConverter = FindTemplateResource("converter_规格斜杠") as IValueConverter;
                specLabel.SetBinding(Label.TextProperty, new Binding("规格", converter: specConverter, converterParameter: "规格"));
                specLabel.Style = FindTemplateResource("TitleStyle") as Style;
                titleLayout.Children.Add(specLabel);

                grid.Children.Add(titleLayout);

                var wrapLayout = new global::Frame.WrapLayout {
                    VerticalOptions = LayoutOptions.Start
                };
                RegisterName(nameScope, "wrapLayout", wrapLayout);
                Grid.SetRow(wrapLayout, 1);
                var columnSetBehavior = new global::Frame.DgvColumnSetBehavior();
                // The view model's SelectedColumnNames is passed in as the behavior's property
                // value, so every cell receives the same value.
                columnSetBehavior.SetValue(global::Frame.DgvColumnSetBehavior.SelectedColumnNamesProperty, QueryZhangOutMingXiViewModel.SelectedColumnNames);
                wrapLayout.Behaviors.Add(columnSetBehavior);

                // Each detail pairs a unique scope key with a binding path and a format string;
                // for example, a 利润 value of 3.14159 with "{0:0.###}" renders as "利润：3.142", and
                // 12 renders as "利润：12".
                AddDetail(wrapLayout, nameScope, "日期", new Label(), "日期", "日期：{0:yyyy-MM-dd}");
                AddDetail(wrapLayout, nameScope, "时间", new Label(), "时间", "时间：{0:yyyy-MM-dd}");
                AddDetail(wrapLayout, nameScope, "票号", new Label(), "票号", "票号：{0}");
                AddDetail(wrapLayout, nameScope, "利润", new Label(), "利润", "利润：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "商家编码", new Label(), "商家编码", "商家编码：{0}");
                AddDetail(wrapLayout, nameScope, "单位", new Label(), "单位", "单位：{0}");
                AddDetail(wrapLayout, nameScope, "数量", new Label(), "数量", "数量：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "卖价", new Label(), "卖价", "卖价：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "进价", new Label(), "进价", "进价：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "成本金额", new Label(), "成本金额", "成本金额：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "货位", new Label(), "货位", "货位：{0}");
                AddDetail(wrapLayout, nameScope, "折扣", new Label(), "折扣", "折扣：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "顾客分类", new Label(), "顾客分类", "顾客分类：{0}");
                AddDetail(wrapLayout, nameScope, "销售金额", new Label(), "销售金额", "销售金额：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "顾客名称", new Label(), "顾客名称", "顾客名称：{0}");
                AddDetail(wrapLayout, nameScope, "顾客地址", new Label(), "顾客地址", "顾客地址：{0}");
                AddDetail(wrapLayout, nameScope, "联系电话", new Label(), "联系电话", "联系电话：{0}");
                AddDetail(wrapLayout, nameScope, "品牌", new Label(), "品牌", "品牌：{0}");
                AddDetail(wrapLayout, nameScope, "批号", new Label(), "批号", "批号：{0}");
                AddDetail(wrapLayout, nameScope, "收银", new Label(), "收银", "收银：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "业务员", new Label(), "业务员", "业务员：{0}");
                AddDetail(wrapLayout, nameScope, "收款员", new Label(), "收款员", "收款员：{0}");
                AddDetail(wrapLayout, nameScope, "仓库名称", new Label(), "仓库名称", "仓库名称：{0}");
                AddDetail(wrapLayout, nameScope, "付款方式", new Label(), "付款方式", "付款方式：{0}");
                // DetailLabel is passed where a Label is expected, so it must derive from Label;
                // only 序列号 and 帐备注 use it.
                AddDetail(wrapLayout, nameScope, "序列号", new global::Frame.DetailLabel(), "序列号", "序列号：{0}");
                AddDetail(wrapLayout, nameScope, "销售方式", new Label(), "销售方式", "销售方式：{0}");
                AddDetail(wrapLayout, nameScope, "供应商名称", new Label(), "供应商名称", "供应商名称：{0}");
                AddDetail(wrapLayout, nameScope, "有效期", new Label(), "有效期", "有效期：{0}");
                AddDetail(wrapLayout, nameScope, "帐备注", new global::Frame.DetailLabel(), "帐备注", "帐备注：{0}");
                // The key 顾客分类2 differs from its binding path because 顾客分类 is already registered
                // above, and a NameScope rejects a second registration under the same name.
                AddDetail(wrapLayout, nameScope, "顾客分类2", new Label(), "顾客分类", "顾客分类：{0}");
                AddDetail(wrapLayout, nameScope, "商品分类名称", new Label(), "商品分类名称", "商品分类名称：{0}");
                AddDetail(wrapLayout, nameScope, "单据号", new Label(), "单据号", "单据号：{0}");
                AddDetail(wrapLayout, nameScope, "售价", new Label(), "售价", "售价：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "条码", new Label(), "条码", "条码：{0}");
                AddDetail(wrapLayout, nameScope, "销售量", new Label(), "销售量", "销售量：{0:0.###}");
                AddDetail(wrapLayout, nameScope, "基本单位", new Label(), "基本单位", "基本单位：{0}");
                AddDetail(wrapLayout, nameScope, "门店", new Label(), "门店", "门店：{0}");
                // With no numeric format, this value appears as whatever its default string
                // conversion produces.
                AddDetail(wrapLayout, nameScope, "含税金额", new Label(), "含税金额", "含税金额：{0}");

                // The four custom fields start hidden; their captions come from
                // GoodsCustomFiledsBinding, and their values bind to properties named after the
                // keys.
                AddCustomField(wrapLayout, nameScope, "自定义1", global::Frame.GoodsCustomFiledsBinding.自定义1);
                AddCustomField(wrapLayout, nameScope, "自定义2", global::Frame.GoodsCustomFiledsBinding.自定义2);
                AddCustomField(wrapLayout, nameScope, "自定义3", global::Frame.GoodsCustomFiledsBinding.自定义3);
                AddCustomField(wrapLayout, nameScope, "自定义4", global::Frame.GoodsCustomFiledsBinding.自定义4);

                grid.Children.Add(wrapLayout);
                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Registering a name that already exists in the scope throws, so every key used in one
            /// cell must be unique. StyleId is only filled when empty, so an existing StyleId is
            /// kept.
            /// </summary>
            private static void RegisterName(INameScope nameScope, string name, Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            /// <summary>
            /// Shared setup for the plain detail fields: register, bind Text with the format
            /// string, then apply the common font size and a margin of 10 left and 3 top and
            /// bottom.
            /// </summary>
            private static void AddDetail(Layout<View> wrapLayout, INameScope nameScope, string name, Label label, string path, string stringFormat) {
                RegisterName(nameScope, name, label);
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                label.FontSize = 13d;
                label.Margin = new Thickness(10d, 3d, 0d, 3d);
                wrapLayout.Children.Add(label);
            }

            /// <summary>
            /// Unlike AddDetail, the text is built from spans: with caption X and a bound value v,
            /// the label reads "X:v". It uses an ASCII colon where the details use a full-width
            /// one.
            /// </summary>
            private static void AddCustomField(Layout<View> wrapLayout, INameScope nameScope, string name, string caption) {
                var label = new Label {
                    Margin = new Thickness(10d, 3d, 0d, 3d),
                    FontSize = 13d,
                    IsVisible = false
                };
                RegisterName(nameScope, name, label);
                var formattedText = new FormattedString();
                formattedText.Spans.Add(new Span { Text = caption });
                formattedText.Spans.Add(new Span { Text = ":" });
                var valueSpan = new Span();
                // The value span binds to a property whose name is the same as the scope key, for
                // example 自定义1.
                valueSpan.SetBinding(Span.TextProperty, name);
                formattedText.Spans.Add(valueSpan);
                label.FormattedText = formattedText;
                wrapLayout.Children.Add(label);
            }

            /// <summary>
            /// The first match wins: each parent's own Resources is tried in order, then the
            /// application's, and null comes back when the key is found in neither.
            /// </summary>
            private object FindTemplateResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // The null-conditional guards the case where no Application is running, for
                // example when the template is built outside a started app.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
