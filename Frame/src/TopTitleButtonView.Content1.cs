using Xamarin.Forms;

namespace Frame
{
    public partial class TopTitleButtonView
    {
        /// <summary>
        /// 用来放置正文部分（BaseContentPage.Content1）；弹窗打开时点击它关闭弹窗。
        /// </summary>
        public RelativeLayout Content1 { get; } = new RelativeLayout();
    }
}
