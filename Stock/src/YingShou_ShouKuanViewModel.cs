/*
 * Collects money from a customer for the ticked sales tickets into one account. InitializeAsync
 * copies the tickets with 收款额 preset to 欠款额, fills in the totals and loads the accounts. The page
 * calls refreshHeJi after each edit. ShouKuan_Command turns those totals and the per-ticket
 * amounts into one 审核收付款, submits it through 顾客应收_审核, broadcasts RefreshCustomer and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 应收收款（YingShou_ShouKuanView）：勾选的销售票，每张的收款额（默认欠款额）和优惠额，收入一个账户；
    /// 收款后发 "RefreshCustomer"，应收管理与应收票管理重新查询。
    /// </summary>
    public class YingShou_ShouKuanViewModel : ViewModelBase
    {
        CustomerQuery customer;

        public ICommand ShouKuan_Command => new Command(async () =>
        {
            if (付款方式_Now == null)
            {
                Toast("请选择付款方式");
                return;
            }
            // This compares the totals refreshHeJi last computed, and only a sum of exactly 0
            // fails. So 0 with 0 is refused, and so is 30 collected with a discount of -30.
            if (收款金额 + 优惠金额 == 0)
            {
                Toast("收款金额不能为零");
                return;
            }
            if (!await ShowConfirmAsync("确定收款吗?", "提示", "确定", "取消"))
            {
                return;
            }
            // Rows with both 收款额 and 优惠额 at 0 are left out of 票付款明细: with four tickets of which
            // one was zeroed, three details are sent. Each detail's 付款额 carries that ticket's 收款额.
            var 收款 = new 审核收付款
            {
                顾客或供应商ID = customer.顾客ID, 顾客或供应商 = customer.顾客名称, 资产分类ID = 付款方式_Now.资产分类ID, 付款方式 = 付款方式_Now.名称,
                金额 = 收款金额, 优惠额 = 优惠金额, 付款人 = 付款人, 收款人 = 收款人, 日期 = DateTime.Today,
                票付款明细 = piaoOuts.Where(p => p.收款额 != 0 || p.优惠额 != 0).Select(p => new 单票付款信息 { 票ID = p.销售票ID, 付款额 = p.收款额, 优惠额 = p.优惠额 }).ToArray(),
            };
            var r = Biz_所有业务.finance_应收应付.顾客应收_审核(Biz_操作员和权限.Instance.nowOperator.操作员ID, 收款);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // A failed audit returns after the toast with the window still open. The message goes
            // out only on success, before the window closes.
            MessagingCenter.Send(this, MessageKeys.RefreshCustomer);
            await Service_界面跳转.CloseWindows();
        });

        /// <summary>
        /// 每张票：收款额、优惠额是这次收的（可改），欠款额是收前的。
        /// </summary>
        private ObservableCollection<PiaoOutQuery> _piaoOuts;
        public ObservableCollection<PiaoOutQuery> piaoOuts
        {
            get { return _piaoOuts; }
            set { _piaoOuts = value; OnPropertyChanged("piaoOuts"); }
        }

        private decimal _应收金额;
        public decimal 应收金额
        {
            get { return _应收金额; }
            set { _应收金额 = value; OnPropertyChanged("应收金额"); }
        }

        private decimal _收款金额;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; OnPropertyChanged("收款金额"); }
        }

        private decimal _剩余应收;
        public decimal 剩余应收
        {
            get { return _剩余应收; }
            set { _剩余应收 = value; OnPropertyChanged("剩余应收"); }
        }

        private decimal _优惠金额;
        public decimal 优惠金额
        {
            get { return _优惠金额; }
            set { _优惠金额 = value; OnPropertyChanged("优惠金额"); }
        }

        private ObservableCollection<FinanceZiChan> _付款方式s;
        public ObservableCollection<FinanceZiChan> 付款方式s
        {
            get { return _付款方式s; }
            set { _付款方式s = value; OnPropertyChanged("付款方式s"); }
        }

        private FinanceZiChan _付款方式_Now;
        public FinanceZiChan 付款方式_Now
        {
            get { return _付款方式_Now; }
            set { _付款方式_Now = value; OnPropertyChanged("付款方式_Now"); }
        }

        private string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }

        private string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }

        /// <summary>
        /// 收款额、优惠额改动时（页面的 TextChanged）重算合计。
        /// </summary>
        public void refreshHeJi()
        {
            if (piaoOuts == null) return;
            // Example: tickets owing 200 and 60, collecting 150 and 60 with discounts 20 and 0,
            // give 应收金额 260, 收款金额 210, 优惠金额 20 and 剩余应收 30.
            应收金额 = piaoOuts.Sum(p => p.欠款额);
            收款金额 = piaoOuts.Sum(p => p.收款额);
            优惠金额 = piaoOuts.Sum(p => p.优惠额);
            剩余应收 = 应收金额 - 收款金额 - 优惠金额;
        }

        /// <summary>
        /// 参数是（顾客，勾选的票）；票复制一份，收款额默认收清欠款；收款方式是在用的账户，默认第一个。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // The cast needs exactly Tuple<CustomerQuery, IList<PiaoOutQuery>> and throws
            // otherwise. Only the listed fields are copied, so editing here leaves the manager
            // page's rows untouched. With each 收款额 equal to its 欠款额, 剩余应收 starts at 0.
            var 参数 = (Tuple<CustomerQuery, IList<PiaoOutQuery>>)navigationData;
            customer = 参数.Item1;
            piaoOuts = new ObservableCollection<PiaoOutQuery>(参数.Item2.Select(p => new PiaoOutQuery
            {
                销售票ID = p.销售票ID, 票号 = p.票号, 日期 = p.日期, 品种数 = p.品种数, 销售金额 = p.销售金额, 欠款额 = p.欠款额, 收款额 = p.欠款额,
            }));
            refreshHeJi();
            // If this query fails, 付款方式s stays null and ShouKuan_Command stops at 请选择付款方式.
            var r = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产分类, customer.顾客ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            付款方式s = new ObservableCollection<FinanceZiChan>(r.Result_Data);
            // An empty account list leaves 付款方式_Now null.
            if (付款方式s.Count > 0) 付款方式_Now = 付款方式s[0];
        }
    }
}
