/*
 * Pays a supplier for the ticked purchase tickets out of one account. InitializeAsync copies the
 * tickets with each 付款额 set to its 欠款额, computes the totals and loads the accounts. The page calls
 * refreshHeJi after each edit. ShouKuan_Command builds one 审核收付款 from those totals and the
 * per-ticket amounts, submits it through 供应商应付_审核, broadcasts RefreshSupplier and closes.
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
    /// 应付付款（YingFu_ShouKuanView）：勾选的采购票，每张的付款额（默认欠款额）和优惠额，从一个账户付出；
    /// 付款后发 "RefreshSupplier"，应付管理与应付票管理重新查询。
    /// </summary>
    public class YingFu_ShouKuanViewModel : ViewModelBase
    {
        SupplierChoose supplier;

        /// <summary>
        /// The zero check uses the totals refreshHeJi last wrote, not a fresh sum, and it rejects
        /// only a total of exactly 0. So 0 paid with 0 discount is rejected, and so is 50 paid with
        /// a discount of -50.
        /// </summary>
        public ICommand ShouKuan_Command => new Command(async () =>
        {
            if (付款方式_Now == null)
            {
                Toast("请选择付款方式");
                return;
            }
            if (付款金额 + 优惠金额 == 0)
            {
                Toast("付款金额不能为零");
                return;
            }
            if (!await ShowConfirmAsync("确定付款吗?", "提示", "确定", "取消"))
            {
                return;
            }
            // Only tickets with a nonzero 付款额 or 优惠额 go into 票付款明细: of three tickets where one was
            // set to 0 and 0, two details are sent. 金额 and 优惠额 are the header totals, and the date
            // is always today.
            var 付款 = new 审核收付款
            {
                顾客或供应商ID = supplier.供应商ID, 顾客或供应商 = supplier.名称, 资产分类ID = 付款方式_Now.资产分类ID, 付款方式 = 付款方式_Now.名称,
                金额 = 付款金额, 优惠额 = 优惠金额, 付款人 = 付款人, 收款人 = 收款人, 日期 = DateTime.Today,
                票付款明细 = piaoIns.Where(p => p.付款额 != 0 || p.优惠额 != 0).Select(p => new 单票付款信息 { 票ID = p.入库票ID, 付款额 = p.付款额, 优惠额 = p.优惠额 }).ToArray(),
            };
            var r = Biz_所有业务.finance_应收应付.供应商应付_审核(Biz_操作员和权限.Instance.nowOperator.操作员ID, 付款);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // On an error the toast shows and the window stays open. RefreshSupplier goes out only
            // after a successful audit, before the window closes.
            MessagingCenter.Send(this, MessageKeys.RefreshSupplier);
            await Service_界面跳转.CloseWindows();
        });

        /// <summary>
        /// 每张票：付款额、优惠额是这次付的（可改），欠款额是付前的。
        /// </summary>
        private ObservableCollection<Query_PiaoIn> _piaoIns;
        public ObservableCollection<Query_PiaoIn> piaoIns
        {
            get { return _piaoIns; }
            set { _piaoIns = value; OnPropertyChanged("piaoIns"); }
        }

        private decimal _应付金额;
        public decimal 应付金额
        {
            get { return _应付金额; }
            set { _应付金额 = value; OnPropertyChanged("应付金额"); }
        }

        private decimal _付款金额;
        public decimal 付款金额
        {
            get { return _付款金额; }
            set { _付款金额 = value; OnPropertyChanged("付款金额"); }
        }

        private decimal _剩余应付;
        public decimal 剩余应付
        {
            get { return _剩余应付; }
            set { _剩余应付 = value; OnPropertyChanged("剩余应付"); }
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
        /// 付款额、优惠额改动时（页面的 TextChanged）重算合计。
        /// </summary>
        public void refreshHeJi()
        {
            if (piaoIns == null) return;
            // Example: tickets owing 100 and 80, paying 100 and 50 with discounts 0 and 10, give
            // 应付金额 180, 付款金额 150, 优惠金额 10 and 剩余应付 20.
            应付金额 = piaoIns.Sum(p => p.欠款额);
            付款金额 = piaoIns.Sum(p => p.付款额);
            优惠金额 = piaoIns.Sum(p => p.优惠额);
            剩余应付 = 应付金额 - 付款金额 - 优惠金额;
        }

        /// <summary>
        /// 参数是（供应商，勾选的票）；票复制一份，付款额默认付清欠款；付款方式是在用的账户，默认第一个。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // The parameter must be exactly Tuple<SupplierChoose, IList<Query_PiaoIn>>, or the
            // cast throws. The copies keep only the listed fields, so edits made here never change
            // the rows on the manager page. With every 付款额 equal to its 欠款额, 剩余应付 starts at 0.
            var 参数 = (Tuple<SupplierChoose, IList<Query_PiaoIn>>)navigationData;
            supplier = 参数.Item1;
            piaoIns = new ObservableCollection<Query_PiaoIn>(参数.Item2.Select(p => new Query_PiaoIn
            {
                入库票ID = p.入库票ID, 票号 = p.票号, 日期 = p.日期, 品种数 = p.品种数, 入库金额 = p.入库金额, 欠款额 = p.欠款额, 付款额 = p.欠款额,
            }));
            refreshHeJi();
            // On an error 付款方式s stays null and 付款方式_Now stays unset, so ShouKuan_Command later
            // stops at 请选择付款方式.
            var r = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.预付款, supplier.供应商ID);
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
