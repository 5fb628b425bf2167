/*
 * Static wrappers that show toasts, alerts, confirmations and action sheets through the
 * Acr.UserDialogs singleton and return its tasks unchanged. ActionSheet builds on
 * ActionSheetAsync: it shows the options' texts, maps the chosen text back to its option and runs
 * that option's action.
 */
using Acr.UserDialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 提示、确认与选择菜单，经 Acr.UserDialogs 显示。
    /// </summary>
    public static class Service_对话框
    {
        /// <summary>
        /// The toast has no colour of its own; color is accepted for the callers' sake.
        /// </summary>
        public static void Toast(string msg, int millis = 2000, Color color = default)
        {
            // Only the message and the duration reach the toast; the default of 2000 gives two
            // seconds.
            UserDialogs.Instance.Toast(msg, TimeSpan.FromMilliseconds(millis));
        }

        public static Task ShowAlertAsync(string message, string title, string okText)
        {
            return UserDialogs.Instance.AlertAsync(message, title, okText);
        }

        public static Task<bool> ShowConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }

        public static Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            return UserDialogs.Instance.ActionSheetAsync(title, cancel, destructive, buttons);
        }

        /// <summary>
        /// 弹出选择菜单，执行选中项的 Action（只有文字的项不执行什么）。
        /// </summary>
        public static async void ActionSheet(Type callerVmType, string title, params ActionSheetOption[] options)
        {
            string[] texts = options.Select(o => o.Text).ToArray();
            // The cancel button reads "取消" and there is no destructive button; as the method is
            // async void, its caller carries on at this await and cannot wait for the choice.
            string chosen = await ActionSheetAsync(title, "取消", null, texts);
            // A cancel gives a text that IndexOf finds only if an option shares it, so normally
            // index is -1 and nothing runs; when two options share a text, the first one's action
            // runs.
            int index = Array.IndexOf(texts, chosen);
            if (index >= 0)
                options[index].Action?.Invoke();
        }

        /// <summary>
        /// 标题栏的选择菜单：与 ActionSheet 相同。
        /// </summary>
        public static void ActionSheetNew(TopTitleButtonView titleView, Type callerVmType, string title, params ActionSheetOption[] options)
        {
            ActionSheet(callerVmType, title, options);
        }
    }
}
