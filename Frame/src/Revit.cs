/*
 * Extension methods that each apply one setting to a bindable object and then return that same
 * object, so a cell view can be built, bound and placed in one expression.
 */
using Xamarin.Forms;

namespace Frame.Revit
{
    /// <summary>
    /// 链式写法的界面辅助：设置绑定、网格行，返回控件本身，供代码写成的单元格模板使用。
    /// </summary>
    public static class RevitExtensions
    {
        public static T Binding<T>(this T view, BindableProperty property, string path, string stringFormat = null) where T : BindableObject
        {
            view.SetBinding(property, path, stringFormat: stringFormat);
            return view;
        }

        public static T Bind<T>(this T view, BindableProperty property, string path) where T : BindableObject
        {
            view.SetBinding(property, path);
            return view;
        }

        /// <summary>
        /// Sets the Grid.Row attached value, which takes effect only once the view sits in a Grid.
        /// </summary>
        public static T Row<T>(this T view, int row) where T : BindableObject
        {
            Grid.SetRow(view, row);
            return view;
        }
    }
}
