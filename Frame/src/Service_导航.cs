/*
 * Forwards to Service_界面跳转, passing no title view.
 */
using System;
using System.Threading.Tasks;

namespace Frame
{
    /// <summary>
    /// 旧名称：与 Service_界面跳转 是同一个服务。
    /// </summary>
    public static class Service_导航
    {
        /// <summary>
        /// 在当前页面打开弹窗。
        /// </summary>
        public static Task ShowDialog(Type vmType, object data, string title)
        {
            // The dialog's handle is dropped and an already finished task is returned, so awaiting
            // ShowDialog does not wait for the dialog to close.
            Service_界面跳转.ShowDialog(null, vmType, data, title);
            return Task.CompletedTask;
        }

        public static bool is_已弹出小窗口()
        {
            return Service_界面跳转.is_已弹出小窗口();
        }
    }
}
