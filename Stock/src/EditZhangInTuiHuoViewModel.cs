using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购退货商品编辑: one purchase-return line, taken from one stock record (its batch, expiry
    /// and supplier). A return line's quantity and amount are negative. Given an
    /// AddZhangInInitParameter (from the goods picker or the stock-record chooser) it sends the new
    /// line to the cart ("SaveZhangInToChooseGoods", "AddGoodsToCar"); given a Query_ZhangIn (from
    /// the slip) it sends "SaveZhangIn" or "DeleteZhangIn".
    /// </summary>
    public class EditZhangInTuiHuoViewModel : ViewModelBase
    {
        public class AddZhangInInitParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            /// <summary>The stock record the goods go back from (an empty one when there is none).</summary>
            public NowLib_Query nowLib { get; set; }
            public SupplierQuery supplier { get; set; }
        }

        private Query_ZhangIn _InZhangInfo;
        private bool _IsModification;

        public Query_ZhangIn InZhangInfo { get { return _InZhangInfo; } set { _InZhangInfo = value; OnPropertyChanged("InZhangInfo"); } }
        public bool IsModification { get { return _IsModification; } set { _IsModification = value; OnPropertyChanged("IsModification"); } }
        public bool is启用商品有效期 => global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

        /// <summary>A quantity typed in is a quantity returned: it turns negative, and the amount follows.</summary>
        public ICommand Dec数量Changed_Command => new Command(() =>
        {
            if (InZhangInfo == null)
            {
                return;
            }
            if (InZhangInfo.数量 > 0)
            {
                InZhangInfo.数量 = -InZhangInfo.数量;
            }
            InZhangInfo.金额 = InZhangInfo.数量 * InZhangInfo.进价;
        });
        public ICommand SaveZhangIn_Command => new Command(async () => await SaveZhangInAsync());
        public ICommand DeleteZhangIn_Command => new Command(async () =>
        {
            MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "DeleteZhangIn", InZhangInfo);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            if (navigationData is Query_ZhangIn zhang)
            {
                IsModification = true;
                InZhangInfo = zhang;
            }
            else if (navigationData is AddZhangInInitParameter add)
            {
                InZhangInfo = add.zhangIn;
                // An empty record (no stock yet) leaves the line's own batch and expiry.
                if (add.nowLib != null && add.nowLib.有效期 != default)
                {
                    InZhangInfo.批号 = add.nowLib.批号;
                    InZhangInfo.有效期 = add.nowLib.有效期;
                    InZhangInfo.帐供应商ID = add.nowLib.供应商ID;
                    InZhangInfo.供应商 = add.nowLib.供应商名称;
                    InZhangInfo.仓库名称 = add.nowLib.仓库名称;
                }
            }
        }

        private async Task SaveZhangInAsync()
        {
            Dec数量Changed_Command.Execute(null);
            if (InZhangInfo.数量 == 0)
            {
                Toast("数量不能为零");
                return;
            }
            if (InZhangInfo.进价 < 0)
            {
                Toast("进价不能小于零");
                return;
            }
            if (IsModification)
            {
                MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangIn", InZhangInfo);
            }
            else
            {
                MessagingCenter.Send<EditZhangInTuiHuoViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", InZhangInfo);
                MessagingCenter.Send<EditZhangInTuiHuoViewModel, ImageSource>(this, "AddGoodsToCar", null);
            }
            await Service_界面跳转.CloseDialog();
        }
    }
}
