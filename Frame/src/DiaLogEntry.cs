/*
 * A small dialog holding a title, an entry and cancel/ok buttons. Pressing ok publishes the
 * entered text through MessagingCenter under messageKey and then closes the dialog; cancel closes
 * without publishing. Listeners must subscribe with sender type DiaLogEntry and a string argument,
 * because Send infers those types from this call.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 输入弹窗：确定时把输入的文字以 messageKey 发出（发送者是本弹窗）并关闭。
    /// </summary>
    public class DiaLogEntry : ContentView
    {
        public DiaLogEntry(string messageKey, string title)
        {
            // A fixed height for the title, the entry and the button row.
            HeightRequest = 150;
            Entry entry = new Entry { FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand };
            Button ok = new Button { Text = "确定", FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand };
            ok.Clicked += async (s, e) =>
            {
                // Sent before the dialog closes, and MessagingCenter delivers synchronously, so
                // subscribers handle the text while the dialog is still open. The text is sent as
                // the entry holds it, without trimming or empty checks.
                MessagingCenter.Send(this, messageKey, entry.Text);
                await Service_界面跳转.CloseDialog();
            };
            Button cancel = new Button { Text = "取消", FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand };
            // Closes without sending, so subscribers receive nothing on cancel.
            cancel.Clicked += async (s, e) => await Service_界面跳转.CloseDialog();
            Content = new StackLayout
            {
                Padding = new Thickness(10, 8, 10, 5),
                Children =
                {
                    new Label { Text = title, FontSize = 15, TextColor = Color.Black, HorizontalOptions = LayoutOptions.CenterAndExpand },
                    entry,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cancel, ok } },
                }
            };
        }
    }
}
