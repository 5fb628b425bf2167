using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 采购商品编辑: one purchase line. Given an AddInitParameter (from the goods picker) it makes
    /// a new line and sends it to the cart ("SaveZhangInToChooseGoods", "AddGoodsToCar"); given a
    /// Query_ZhangIn (from the slip) it edits that line and sends "SaveZhangIn" or "DeleteZhangIn".
    /// </summary>
    public class EditZhangInViewModel : ViewModelBase
    {
        public class AddInitParameter
        {
            public Save_Goods goods { get; set; }
            public SupplierQuery supplier { get; set; }
            /// <summary>The goods' picture in the list, flown to the cart.</summary>
            public ImageSource 图片 { get; set; }
        }

        private Query_ZhangIn _InZhangInfo;
        private bool _IsModification;
        private ImageSource _图片;

        public Query_ZhangIn InZhangInfo { get { return _InZhangInfo; } set { _InZhangInfo = value; OnPropertyChanged("InZhangInfo"); } }
        /// <summary>Editing a line already on the slip (it can be deleted).</summary>
        public bool IsModification { get { return _IsModification; } set { _IsModification = value; OnPropertyChanged("IsModification"); } }
        public bool is启用商品有效期 => global_Set.Instance.seriviceGlobalSet.is启用商品有效期;

        public ICommand SaveZhangIn_Command => new Command(async () => await SaveZhangInAsync());
        public ICommand DeleteZhangIn_Command => new Command(async () =>
        {
            MessagingCenter.Send<EditZhangInViewModel, Query_ZhangIn>(this, "DeleteZhangIn", InZhangInfo);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            if (navigationData is Query_ZhangIn zhang)
            {
                IsModification = true;
                InZhangInfo = zhang;
            }
            else if (navigationData is AddInitParameter add)
            {
                _图片 = add.图片;
                InZhangInfo = new Query_ZhangIn
                {
                    商品ID = add.goods.商品ID, 品名 = add.goods.品名, 规格 = add.goods.规格, 单位 = add.goods.单位, 品牌 = add.goods.品牌,
                    条码 = add.goods.条码, 商品备注 = add.goods.商品备注, 进价 = add.goods.默认进价, 数量 = 1, 有效期 = new DateTime(9999, 1, 1),
                    帐供应商ID = add.supplier == null ? 0 : add.supplier.供应商ID, 供应商 = add.supplier == null ? "" : add.supplier.名称,
                };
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
                MessagingCenter.Send<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangIn", InZhangInfo);
            }
            else
            {
                MessagingCenter.Send<EditZhangInViewModel, Query_ZhangIn>(this, "SaveZhangInToChooseGoods", InZhangInfo);
                MessagingCenter.Send<EditZhangInViewModel, ImageSource>(this, "AddGoodsToCar", _图片);
            }
            await Service_界面跳转.CloseDialog();
        }
    }
}
