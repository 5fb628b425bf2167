using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 销售商品编辑: one sales line. Given an AddInitParameter (from the goods picker: the new line
    /// and the stock record it sells from) it prices the line for the customer and sends it to the
    /// cart ("SaveZhangOutToChooseGoods", "AddGoodsToCar"); given an EditZhangOutParameter (from the
    /// slip) it edits that line and sends "EditZhangOut" or "DeleteZhangOut". The cost shows only
    /// with 进价利润查看权.
    /// </summary>
    public class EditZhangOutViewModel : ViewModelBase
    {
        public class AddInitParameter
        {
            public ZhangOutQuery zhang { get; set; }
            /// <summary>The stock record sold from; an empty one (仓库ID 0) when stock is not counted.</summary>
            public NowLib_Query nowLib { get; set; }
            public int 顾客ID { get; set; }
        }

        public class EditZhangOutParameter
        {
            public ZhangOutQuery zhangOut { get; set; }
            public int 顾客ID { get; set; }
        }

        private ZhangOutQuery _zhangOut_ByID;
        private HistoryPrice _上次销售;
        private bool _isShow_进价;
        private bool _is赠品;
        private bool _IsModification;
        private NowLib_Query nowLib;
        /// <summary>A return line (EditZhangOutTuiHuoViewModel): its quantity is kept negative and no stock limit applies.</summary>
        protected bool is退货;

        public ZhangOutQuery zhangOut_ByID { get { return _zhangOut_ByID; } set { _zhangOut_ByID = value; OnPropertyChanged("zhangOut_ByID"); } }
        /// <summary>The customer's last purchase of these goods.</summary>
        public HistoryPrice 上次销售 { get { return _上次销售; } set { _上次销售 = value; OnPropertyChanged("上次销售"); } }
        public decimal dec进价 => zhangOut_ByID == null ? 0 : zhangOut_ByID.进价;
        public bool isShow_进价 { get { return _isShow_进价; } set { _isShow_进价 = value; OnPropertyChanged("isShow_进价"); } }
        /// <summary>A gift is given at no price.</summary>
        public bool is赠品 { get { return _is赠品; } set { _is赠品 = value; OnPropertyChanged("is赠品"); OnPropertyChanged("售价IsEnabled"); } }
        public bool is赠品Visible => true;
        public bool 售价IsEnabled => !is赠品;
        /// <summary>Editing a line already on the slip (it can be deleted).</summary>
        public bool IsModification { get { return _IsModification; } set { _IsModification = value; OnPropertyChanged("IsModification"); } }

        public ICommand 查看进价_Command => new Command(() =>
        {
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
            {
                Toast("没有进价利润查看权");
                return;
            }
            isShow_进价 = !isShow_进价;
        });
        public ICommand SaveZhangOut_Command => new Command(async () => await SaveZhangOutAsync());
        public ICommand DeleteZhangOut_Command => new Command(async () =>
        {
            发送("DeleteZhangOut", zhangOut_ByID);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            int 顾客ID = 0;
            if (navigationData is EditZhangOutParameter edit)
            {
                IsModification = true;
                zhangOut_ByID = edit.zhangOut;
                顾客ID = edit.顾客ID;
            }
            else if (navigationData is AddInitParameter add)
            {
                nowLib = add.nowLib;
                顾客ID = add.顾客ID;
                ZhangOutQuery zhang = add.zhang;
                zhang.数量 = 1;
                // The line sells from the chosen stock record, at its cost.
                if (nowLib != null && nowLib.仓库ID != 0)
                {
                    zhang.仓库ID = nowLib.仓库ID;
                    zhang.仓库名称 = nowLib.仓库名称;
                    zhang.帐供应商ID = nowLib.供应商ID;
                    zhang.供应商名称 = nowLib.供应商名称;
                    zhang.批号 = nowLib.批号;
                    zhang.有效期 = nowLib.有效期;
                    zhang.进价 = nowLib.进价;
                }
                var 售价 = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, 顾客ID, zhang.商品ID);
                if (string.IsNullOrEmpty(售价.ErrorMessage))
                {
                    zhang.卖价 = 售价.Result_Data;
                }
                zhangOut_ByID = zhang;
            }
            if (zhangOut_ByID == null)
            {
                return;
            }
            is赠品 = zhangOut_ByID.赠品标志 == 1;
            OnPropertyChanged("dec进价");
            var 历史价 = Biz_所有业务.libOut_查询.get_历史价(zhangOut_ByID.商品ID, 顾客ID);
            if (string.IsNullOrEmpty(历史价.ErrorMessage))
            {
                上次销售 = 历史价.Result_Data;
            }
        }

        private async Task SaveZhangOutAsync()
        {
            ZhangOutQuery zhang = zhangOut_ByID;
            if (zhang.数量 <= 0 && !(is退货 && zhang.数量 < 0))
            {
                Toast("数量应大于零");
                return;
            }
            if (zhang.卖价 < 0)
            {
                Toast("售价不能小于零");
                return;
            }
            // Without negative stock, a line cannot take more than its stock record holds.
            if (!is退货 && nowLib != null && nowLib.仓库ID != 0 && !global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存 && zhang.数量 > nowLib.数量)
            {
                Toast("库存不足，只有" + nowLib.数量.ToString("0.##"));
                return;
            }
            if (is退货)
            {
                zhang.数量 = -System.Math.Abs(zhang.数量);
            }
            计算(zhang, is赠品);
            if (IsModification)
            {
                发送("EditZhangOut", zhang);
            }
            else
            {
                发送("SaveZhangOutToChooseGoods", zhang);
                发送("AddGoodsToCar", zhang.图片);
            }
            await Service_界面跳转.CloseDialog();
        }

        /// <summary>The slip pages and the picker listen by sender type.</summary>
        protected virtual void 发送<T>(string key, T arg)
        {
            MessagingCenter.Send<EditZhangOutViewModel, T>(this, key, arg);
        }

        /// <summary>
        /// The line's amounts: a gift sells at 0; 折扣 is the price against the retail price, in percent.
        /// </summary>
        internal static void 计算(ZhangOutQuery zhang, bool is赠品)
        {
            zhang.赠品标志 = is赠品 ? 1 : 0;
            if (is赠品)
            {
                zhang.卖价 = 0;
            }
            zhang.折扣 = zhang.零售价 == 0 ? 100 : Math.Round(zhang.卖价 / zhang.零售价 * 100, 2);
            zhang.销售金额 = zhang.卖价 * zhang.数量;
            zhang.成本金额 = zhang.进价 * zhang.数量;
            zhang.利润 = zhang.销售金额 - zhang.成本金额;
        }
    }
}
