/*
 * Looks up goods stock by serial number and turns the chosen stock record into a one-piece sales
 * line. The customer ID comes in as navigation data. RefreshGoodsAsync fills Nowlibs from a typed
 * or scanned serial. SelectGoodsAsync loads the goods record, prices the line for that customer,
 * runs EditZhangOutViewModel.计算 on it, sends it as "EditZhangOut" and closes the dialog.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 序列号添加: a serial number, typed or scanned, finds the stock records of the goods a purchase
    /// brought in under it; the one picked becomes a sales line of one piece with that serial
    /// number, priced for the customer (the navigation data is the customer's ID), and goes to the
    /// slip as "EditZhangOut".
    /// </summary>
    public class SelectGoodsByXLHViewModel : ViewModelBase
    {
        private int 顾客ID;
        private string _XuLieHao;
        private ObservableCollection<NowLib_Query> _Nowlibs;

        public string XuLieHao { get { return _XuLieHao; } set { _XuLieHao = value; OnPropertyChanged("XuLieHao"); } }
        public ObservableCollection<NowLib_Query> Nowlibs { get { return _Nowlibs; } set { _Nowlibs = value; OnPropertyChanged("Nowlibs"); } }

        public ICommand RefreshGoods_Command => new Command<object>(async (obj) => await RefreshGoodsAsync());
        public ICommand SelectGoods_Command => new Command<object>(async (obj) => await SelectGoodsAsync(obj as NowLib_Query));

        public override void InitializeAsync(object navigationData)
        {
            // Any navigation data that is not an int gives 顾客ID 0.
            顾客ID = navigationData is int id ? id : 0;
            XuLieHao = "";
            Nowlibs = null;
        }

        public override async void ScanPage_MyOnScanResult(string code)
        {
            // A scan fills the serial field and searches at once, as if the serial had been typed.
            XuLieHao = code;
            await RefreshGoodsAsync();
        }

        private async Task RefreshGoodsAsync()
        {
            // The list is cleared first, so results from an earlier serial never remain after an
            // error or an empty search.
            Nowlibs = null;
            if (string.IsNullOrEmpty(XuLieHao))
            {
                Toast("请输入序列号");
                return;
            }
            var result = Biz_所有业务.libOut_编辑.ChooseGoods_By_Serial(XuLieHao);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            if (result.Result_Data == null || result.Result_Data.Count == 0)
            {
                Toast("没有找到这个序列号的商品");
                return;
            }
            Nowlibs = new ObservableCollection<NowLib_Query>(result.Result_Data);
            await Task.FromResult(true);
        }

        private async Task SelectGoodsAsync(NowLib_Query nowLib)
        {
            if (nowLib == null)
            {
                return;
            }
            var goods = Biz_所有业务.doc_商品.Query_商品资料(nowLib.商品ID);
            if (!string.IsNullOrEmpty(goods.ErrorMessage))
            {
                Toast(goods.ErrorMessage);
                return;
            }
            // The goods facts come from the goods record, while warehouse, supplier, batch, expiry
            // and purchase price come from the picked stock record.
            Save_Goods g = goods.Result_Data.goods;
            var zhang = new ZhangOutQuery
            {
                商品ID = g.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码, 零售价 = g.零售价,
                仓库ID = nowLib.仓库ID, 仓库名称 = nowLib.仓库名称, 帐供应商ID = nowLib.供应商ID, 供应商名称 = nowLib.供应商名称,
                批号 = nowLib.批号, 有效期 = nowLib.有效期, 进价 = nowLib.进价, 序列号 = XuLieHao, 数量 = 1, 卖价 = g.零售价,
            };
            // The line starts at the retail price. A customer price replaces it only when the
            // price query succeeds, and a failed query is ignored without a message.
            var 售价 = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, 顾客ID, g.商品ID);
            if (string.IsNullOrEmpty(售价.ErrorMessage))
            {
                zhang.卖价 = 售价.Result_Data;
            }
            // This runs after the price is settled, so it works on the final 卖价 with quantity 1.
            EditZhangOutViewModel.计算(zhang, false);
            MessagingCenter.Send(this, "EditZhangOut", zhang);
            await Service_界面跳转.CloseDialog();
        }
    }
}
