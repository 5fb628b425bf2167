using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 退货商品编辑: one sales return line, as EditZhangOutViewModel edits a sales line, with the
    /// quantity kept negative (goods coming back) and no stock limit; it answers as this type, so
    /// the return slip and the picker tell its lines from sales lines.
    /// </summary>
    public class EditZhangOutTuiHuoViewModel : EditZhangOutViewModel
    {
        public EditZhangOutTuiHuoViewModel()
        {
            is退货 = true;
        }

        /// <summary>The amount follows the quantity as it is typed.</summary>
        public ICommand Dec数量Changed_Command => new Command(() =>
        {
            if (zhangOut_ByID != null)
            {
                zhangOut_ByID.销售金额 = zhangOut_ByID.卖价 * zhangOut_ByID.数量;
            }
        });

        protected override void 发送<T>(string key, T arg)
        {
            MessagingCenter.Send<EditZhangOutTuiHuoViewModel, T>(this, key, arg);
        }
    }
}
