// Stand-in for the Acr.UserDialogs package, which is not served here. It holds only what the
// app calls; the phone stand-in (stubs/Phone) sets Instance to its screen, which prints each
// dialog and reads the answer.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType { Black }

    public interface IProgressDialog : IDisposable { }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons);
        void Toast(string message, TimeSpan? dismissTimer = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; }
    }

    public class ActionSheetOption
    {
        public string Text { get; set; }
        public Action Action { get; set; }
        public string ItemIcon { get; set; }

        public ActionSheetOption(string text, Action action = null, string icon = null)
        {
            Text = text;
            Action = action;
            ItemIcon = icon;
        }
    }
}
