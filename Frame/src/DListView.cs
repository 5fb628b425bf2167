/*
 * Lets each row size to its own content instead of sharing one fixed RowHeight.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 明细列表：行高随内容。
    /// </summary>
    public class DListView : ListView
    {
        public DListView()
        {
            HasUnevenRows = true;
        }
    }
}
