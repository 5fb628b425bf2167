/*
 * Works out a sales collection from the amount due (收付款窗口传参.总应收付金额), the discount and the amount
 * handed over. refresh_找零或欠款 recomputes the change-or-debt label and amount after every change to
 * any of these or to the payment method. InitializeAsync registers the discount reply and, when
 * given a 收付款_窗口传参 covering exactly one slip, loads the payment methods and defaults.
 * AuditPiao_Command re-validates and builds a Sale_ShouKuan with one detail line. It checks that
 * with CheckMoney, sends it, and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 销售收款界面：one sales slip's collection (its near twin is PayOutLibTuiHuoViewModel). The
    /// amount collected, the account or 全额欠款 or the customer's 预收款, a discount; what is left
    /// over is the change (找零), what is short is owed (欠款). The collection goes back to the slip
    /// page as "AuditPiaoOut" with a Sale_ShouKuan, and the slip page approves.
    /// </summary>
    public class PayOutLibViewModel : ViewModelBase
    {
        /// <summary>
        /// 审核命令
        /// </summary>
        public ICommand AuditPiao_Command => new Command<object>(async (object info) =>
        {
            // The label and amount are recomputed first, so the change used below matches the
            // current inputs.
            refresh_找零或欠款();
            if (收款金额 < decimal.Zero)
            {
                Toast("收款金额不允许为负数");
                return;
            }
            if (Now付款方式 == null)
            {
                Toast("请选择收款方式");
                return;
            }
            // These are the same bounds the ConfirmYouHui handler enforces. With 100 due, a
            // discount from 0 to 100 is accepted.
            if (优惠额 < decimal.Zero || 优惠额 > 收付款窗口传参.总应收付金额)
            {
                Toast("优惠额不能大于应收金额");
                return;
            }
            bool is预收款 = Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式);
            // What stays collected is the amount handed over less the change.
            decimal 找零 = lb_找零或欠款额 == "找零" ? 找零或欠款额 : 0;
            var result_顾客 = Biz_所有业务.doc_顾客.Query_顾客(收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(result_顾客.ErrorMessage))
            {
                Toast(result_顾客.ErrorMessage);
                return;
            }
            // The default customer (是否默认顾客 == 1) has no prepaid balance to draw on, so 预收款 is
            // refused for it.
            if (result_顾客.Result_Data.customer.是否默认顾客 == 1 && is预收款)
            {
                Toast("默认顾客不允许使用预收款");
                return;
            }
            // Only the net amount is drawn from the balance. For example, 120 handed over with 20
            // change draws 100, which is refused when the balance is 90.
            if (is预收款 && 收款金额 - 找零 > result_顾客.Result_Data.customer.预收款)
            {
                Toast("顾客预收款余额不足");
                return;
            }
            if (!await ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
            {
                return;
            }
            // Only one of 欠款额 and 找零 is non-zero, chosen by the label. 收银 keeps the gross amount
            // handed over, while the detail line and 总金额 carry the net amount.
            var 目标收付款单 = new Sale_ShouKuan
            {
                欠款额 = lb_找零或欠款额 == "欠款" ? 找零或欠款额 : 0,
                找零 = 找零,
                付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人,
                备注 = string.IsNullOrEmpty(备注) ? "" : 备注,
                收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人,
                优惠额 = 优惠额,
                收银 = 收款金额,
                应收金额 = 收付款窗口传参.总应收付金额,
                日期 = DateTime.Now.Date,
            };
            目标收付款单.Add_收付款明细(new ShouFuKuan_MingXi
            {
                使用预付款 = is预收款,
                资产分类ID = Now付款方式.资产分类ID,
                付款方式 = Now付款方式.名称,
                优惠额 = 优惠额,
                金额 = 收款金额 - 找零,
            });
            目标收付款单.总金额 = 收款金额 - 找零;
            // Any error CheckMoney reports stops the audit before anything is sent or closed.
            var result = 目标收付款单.CheckMoney(PiaoOut_XiaoShouFangShi.全部);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The message is sent before the window closes, so the slip page receives the
            // collection while this view model is still alive.
            MessagingCenter.Send(this, "AuditPiaoOut", 目标收付款单);
            await Service_界面跳转.CloseWindows();
        });

        /// <summary>
        /// The discount is typed in a dialog and comes back through "ConfirmYouHui".
        /// </summary>
        public ICommand ChangeYouHui_Command => new Command<object>(async (object info) =>
        {
            // The dialog's value arrives later, through the ConfirmYouHui subscription, not as a
            // result of this await.
            await Service_界面跳转.ShowDialog(TitleView, new DiaLogEntry("ConfirmYouHui", "销售收款"));
        });

        /// <summary>
        /// Bound to edits of the amount field, so the change or debt follows each edit.
        /// </summary>
        public ICommand 收款金额_TextChanged_Command => new Command<object>((object obj) =>
        {
            refresh_找零或欠款();
        });

        private 收付款_窗口传参 _收付款窗口传参;
        public 收付款_窗口传参 收付款窗口传参
        {
            get { return _收付款窗口传参; }
            set { _收付款窗口传参 = value; OnPropertyChanged("收付款窗口传参"); }
        }
        private decimal _收款金额;
        public decimal 收款金额
        {
            get { return _收款金额; }
            set { _收款金额 = value; OnPropertyChanged("收款金额"); }
        }
        private decimal _优惠额;
        public decimal 优惠额
        {
            get { return _优惠额; }
            set { _优惠额 = value; OnPropertyChanged("优惠额"); }
        }
        private ObservableCollection<FinanceZiChan> _付款方式;
        public ObservableCollection<FinanceZiChan> 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }
        private FinanceZiChan _Now付款方式;
        /// <summary>
        /// 全额欠款 collects nothing: the amount is 0 and locked, and the whole remainder is owed.
        /// </summary>
        public FinanceZiChan Now付款方式
        {
            get { return _Now付款方式; }
            set
            {
                _Now付款方式 = value;
                // For example, with 100 due, a discount of 10 and 全额欠款, the amount collected
                // becomes 0 and the label reads 欠款 90.
                付款金额_IsEnabled = !Biz_所有业务.finance_资金管理.is全额欠款(value);
                if (!付款金额_IsEnabled)
                {
                    收款金额 = 0;
                }
                // refresh_找零或欠款 reads 收付款窗口传参, so it is skipped when a method is set before that
                // parameter exists.
                if (收付款窗口传参 != null)
                {
                    refresh_找零或欠款();
                }
                OnPropertyChanged("Now付款方式");
            }
        }
        private bool _付款金额_IsEnabled;
        public bool 付款金额_IsEnabled
        {
            get { return _付款金额_IsEnabled; }
            set { _付款金额_IsEnabled = value; OnPropertyChanged("付款金额_IsEnabled"); }
        }
        private string _lb_找零或欠款额;
        public string lb_找零或欠款额
        {
            get { return _lb_找零或欠款额; }
            set { _lb_找零或欠款额 = value; OnPropertyChanged("lb_找零或欠款额"); }
        }
        private decimal _找零或欠款额;
        public decimal 找零或欠款额
        {
            get { return _找零或欠款额; }
            set { _找零或欠款额 = value; OnPropertyChanged("找零或欠款额"); }
        }
        private string _收款人;
        public string 收款人
        {
            get { return _收款人; }
            set { _收款人 = value; OnPropertyChanged("收款人"); }
        }
        private string _付款人;
        public string 付款人
        {
            get { return _付款人; }
            set { _付款人 = value; OnPropertyChanged("付款人"); }
        }
        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set { _备注 = value; OnPropertyChanged("备注"); }
        }
        private string _ErrorMessage;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            // These defaults hold until the data loads; without valid navigationData the page
            // stays on them.
            lb_找零或欠款额 = "欠款";
            付款金额_IsEnabled = true;
            收款人 = "";
            付款人 = "";
            备注 = "";
            注册事件();
            // The exact type is required: a null or any other object leaves the page without
            // payment methods.
            if (navigationData != null && navigationData.GetType() == typeof(收付款_窗口传参))
            {
                收付款窗口传参 = (收付款_窗口传参)navigationData;
                // Get_票数量 must be exactly 1. Otherwise nothing is loaded, and Now付款方式 stays null,
                // so the audit is refused.
                if (收付款窗口传参.Get_票数量() == 1)
                {
                    Initia_Data();
                }
                else
                {
                    Toast("传入参数错误");
                }
            }
        }

        private void Initia_Data()
        {
            var result = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.销售, 收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(result.Result_Data));
            // The whole amount is collected unless the user changes it.
            收款金额 = 收付款窗口传参.总应收付金额;
            // With no methods, Now付款方式 stays null and AuditPiao_Command refuses with "请选择收款方式".
            if (付款方式.Count != 0)
            {
                // This comes after the full amount is filled in, so a first method that is 全额欠款
                // still zeroes the amount.
                Now付款方式 = 付款方式[0];
            }
            refresh_找零或欠款();
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<DiaLogEntry, string>(this, "ConfirmYouHui");
            return base.OnEvent_关闭页();
        }

        private void 注册事件()
        {
            MessagingCenter.Subscribe<DiaLogEntry, string>(this, "ConfirmYouHui", (sender, arg) =>
            {
                // A bad value only sets ErrorMessage. 优惠额 and the amounts stay as they were.
                if (string.IsNullOrEmpty(arg) || !Biz_所有业务.util_基本数据.IsNumber(arg))
                {
                    ErrorMessage = "请传入正确的数字";
                    return;
                }
                decimal 优惠 = Biz_所有业务.util_基本数据.decimal_from_obj(arg);
                if (优惠 < 0 || 优惠 > 收付款窗口传参.总应收付金额)
                {
                    ErrorMessage = $"优惠额{优惠}错误,不能大于应收金额";
                    return;
                }
                ErrorMessage = "";
                优惠额 = 优惠;
                // The rest is collected, unless nothing is (全额欠款).
                if (付款金额_IsEnabled)
                {
                    // For example, with 100 due and a discount of 15, the amount collected becomes
                    // 85 and the remainder is 欠款 0.
                    收款金额 = 收付款窗口传参.总应收付金额 - 优惠;
                }
                refresh_找零或欠款();
            });
        }

        /// <summary>
        /// 应收 − (优惠 + 收款): what is left is owed; a negative rest is the change handed back.
        /// </summary>
        private void refresh_找零或欠款()
        {
            // For example, with 100 due, a discount of 10 and 50 collected, the result is 40,
            // shown as 欠款 40. With 100 collected it is −10, shown as 找零 10. A zero result shows 欠款
            // 0.
            decimal 差额 = 收付款窗口传参.总应收付金额 - (优惠额 + 收款金额);
            lb_找零或欠款额 = 差额 < 0 ? "找零" : "欠款";
            找零或欠款额 = Math.Abs(差额);
        }
    }
}
