using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 报溢商品编辑: one overflow line, put into one stock record (its batch, expiry and supplier)
    /// at its cost unless another price is typed. Given an AddZhangSpilloverInitParameter (from the
    /// goods picker or the stock-record chooser) it sends the new line to the cart
    /// ("SaveZhangInToChooseGoods", "AddGoodsToCar");
    /// given a Query_ZhangIn (from the slip) it sends "SaveZhangSpillover" or "DeleteZhangSpillover".
    /// </summary>
    public class EditZhangSpilloverViewModel : ViewModelBase
    {
        public class AddZhangSpilloverInitParameter
        {
            public Query_ZhangIn zhangIn { get; set; }
            /// <summary>The stock record the goods go into (an empty one when there is none).</summary>
            public NowLib_Query nowLib { get; set; }
        }

        private Query_ZhangIn _InZhangInfo;
        private bool _IsModification;

        public Query_ZhangIn InZhangInfo { get { return _InZhangInfo; } set { _InZhangInfo = value; OnPropertyChanged("InZhangInfo"); } }
        /// <summary>Editing a line already on the slip (it can be deleted).</summary>
        public bool IsModification { get { return _IsModification; } set { _IsModification = value; OnPropertyChanged("IsModification"); } }
        public bool is启用商品有效期 => global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

        public ICommand SaveZhangIn_Command => new Command(async () => await SaveZhangInAsync());
        public ICommand DeleteZhangIn_Command => new Command(async () =>
        {
            MessagingCenter.Send<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "DeleteZhangSpillover", InZhangInfo);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            if (navigationData is Query_ZhangIn zhang)
            {
                IsModification = true;
                InZhangInfo = zhang;
            }
            else if (navigationData is AddZhangSpilloverInitParameter add)
            {
                InZhangInfo = add.zhangIn;
                InZhangInfo.数量 = 1;
                // An empty record (no stock yet) leaves the goods' own price, batch and expiry.
                if (add.nowLib != null && add.nowLib.有效期 != default)
                {
                    InZhangInfo.进价 = add.nowLib.进价;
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
            if (InZhangInfo.数量 <= 0)
            {
                Toast("数量应大于零");
                return;
            }
            if (InZhangInfo.进价 < 0)
            {
                Toast("进价不能小于零");
                return;
            }
            InZhangInfo.金额 = InZhangInfo.数量 * InZhangInfo.进价;
            if (IsModification)
            {
                MessagingCenter.Send<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangSpillover", InZhangInfo);
            }
            else
            {
                MessagingCenter.Send<EditZhangSpilloverViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", InZhangInfo);
                MessagingCenter.Send<EditZhangSpilloverViewModel, ImageSource>(this, "AddGoodsToCar", null);
            }
            await Service_界面跳转.CloseDialog();
        }
    }
}
