/*
 * Defines the entry modes and ties each mode change to the view's toolbar. Assigning Entry_Mode1
 * stores the mode and immediately calls SetBtnisVisible. Only 送货单 changes anything: it hides
 * stack_工具栏. Every other mode leaves the toolbar's visibility as it was, so a later change away
 * from 送货单 does not show the toolbar again.
 */
using System;
using Xamarin.Forms;

namespace Stock
{
    public enum Entry_Mode
    {
        送货单,
        销售单,
        采购单,
        收款单,
        供应商请求,
        客户请求
    }
    public partial class EditTalretecLaiView : ContentView
    {
        /// <summary>
        /// Backing field that should be written only through Entry_Mode1, so the toolbar stays in
        /// step with it.
        /// </summary>
        private Entry_Mode entry_Mode;
        public Entry_Mode Entry_Mode1
        {
            get
            {
                return entry_Mode;
            }
            set
            {
                entry_Mode = value;
                SetBtnisVisible();
            }
        }



        /// <summary>
        /// 控制按钮，复制/删除/断开
        /// </summary>
        public void SetBtnisVisible()
        {        
            // Any exception raised while toggling the toolbar is swallowed, and the stored mode
            // stays in place.
            try
            {
                switch (entry_Mode)
                {
                    case Entry_Mode.送货单:
                        stack_工具栏.IsVisible = false;
                        break;
                    case Entry_Mode.采购单:
                        break;
                    case Entry_Mode.销售单:
                        break;
                    case Entry_Mode.收款单:
                        break;
                    case Entry_Mode.供应商请求:
                        break;
                    case Entry_Mode.客户请求:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }


        }
    }
}
