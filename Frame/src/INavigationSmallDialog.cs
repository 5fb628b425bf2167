/*
 * Shows or closes a ContentView as a small dialog, and reports whether it is visible.
 */
using Xamarin.Forms;

namespace Frame
{
    public interface INavigationSmallDialog
    {
        void ShowSmallDialog(ContentView contentView);
        void CloseSmallDialog();
        bool IsVisibleDialog();
    }
}
