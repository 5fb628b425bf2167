/*
 * Navigation contract with a modal and a stack variant of push and pop. Each takes a flag, true by
 * default, that turns page animation on or off.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    public interface INavigationModal
    {
        /// <summary>
        /// 跳转非主页面
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true);
        Task PushAsync(ContentPage page, bool is_执行页面动画 = true);

        /// <summary>
        /// 关闭非主页面
        /// </summary>
        Task PopModalAsync(bool is_执行页面动画 = true);
        Task PopAsync(bool is_执行页面动画 = true);

    }
}
