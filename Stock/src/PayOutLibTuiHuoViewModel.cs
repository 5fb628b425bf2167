/*
 * Drives a screen that settles a sales-return ticket. InitializeAsync clears every field,
 * subscribes to "ConfirmYouHui" discount messages and, for a 收付款_窗口传参 carrying exactly one ticket,
 * loads the available payment methods and prefills the amount with the total due. refresh_找零或欠款
 * keeps the entered amount non-positive and recomputes the outstanding balance; it runs on text
 * change, after a discount message and at the start of auditing. AuditPiao_Command validates the
 * figures, builds a Sale_ShouKuan with one payment line, sends it on "AuditPiaoOutTuiHuo" and
 * closes the window. Closing the page removes the discount subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using Frame;
using Business;
namespace Stock
{
    /// <summary>
    /// 销售退货结算界面
    /// </summary>
    public class PayOutLibTuiHuoViewModel : Frame.ViewModelBase
    {


        /// <summary>
        /// 审核命令
        /// </summary>
        public ICommand AuditPiao_Command
        {
            get
            {
                // Each read of the property returns a new Command; the checks below run in order
                // and stop at the first failure with a toast.
                return new Xamarin.Forms.Command<object>(
                    async (object info) =>
                    {
                        // Runs first so the sign flip and the balance are current before any check
                        // reads them.
                        refresh_找零或欠款();
                        if (收款金额 > decimal.Zero)
                        {
                            this.Toast("收款金额不允许为正数");
                            return;
                        }
                        if (Now付款方式 == null)
                        {
                            this.Toast("请选择收款方式");
                            return;
                        }
                        // Magnitudes are compared because return amounts may be negative, e.g. a
                        // discount of -120 against a total of -100 is rejected.
                        if (System.Math.Abs(优惠额) > System.Math.Abs(收付款窗口传参.总应收付金额))
                        {
                            this.Toast("优惠额不能大于应付金额");
                            return;
                        }
                        // The customer record is needed both for the default-customer flag and for
                        // the prepaid balance check further down.
                        var result_顾客 = Biz_所有业务.doc_顾客.Query_顾客(收付款窗口传参.关联单位ID);
                        if (!string.IsNullOrEmpty(result_顾客.ErrorMessage))
                        {
                            this.Toast(result_顾客.ErrorMessage);
                            return;
                        }
                        // A payment method that counts as customer prepayment is refused for the
                        // default customer.
                        if (result_顾客.Result_Data.customer.是否默认顾客 == 1 && Biz_所有业务.finance_资金管理.is顾客预收款
                                                                              (Now付款方式))
                        {
                            this.Toast("默认顾客不允许使用预收款");
                            return;
                        }
                        // With a total of -100 and a discount of 0, an amount of -120 gives -100 -
                        // (-120) = 20, so it is blocked; -100 gives 0 and passes.
                        if (找零或欠款额 > 0)
                        {
                            this.Toast("收款金额和优惠额的总和不能小于应收额");
                            return;
                        }
                        // Compares the signed amount against the customer's stored prepaid balance
                        // when a prepayment method is chosen.
                        if (Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式) && 收款金额 > result_顾客.Result_Data.customer.预收款)
                        {
                            this.Toast("顾客预付款余额不足");
                            return;
                        }

                        if (await this.ShowConfirmAsync("确认审核收款吗?", "提示", "确认", "取消"))
                        {
                            // Null text fields become empty strings; 总金额 starts at zero and is
                            // summed from the detail lines below.
                            var 目标收付款单 = new Sale_ShouKuan
                            {
                                欠款额 = 找零或欠款额,
                                付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人,
                                备注 = string.IsNullOrEmpty(备注) ? "" : 备注,
                                收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人,
                                优惠额 = 优惠额,
                                收银 = 收款金额,
                                总金额 = decimal.Zero,
                                应收金额 = 收付款窗口传参.总应收付金额,
                                日期 = DateTime.Now.Date,

                            };
                            var list_收款明细 = new List<ShouFuKuan_MingXi>();


                            // Exactly one detail line is built, carrying the same amount and
                            // discount as the header.
                            var 收款明细 = new ShouFuKuan_MingXi
                            {
                                使用预付款 = Biz_所有业务.finance_资金管理.is顾客预收款(Now付款方式),
                                资产分类ID = Now付款方式.资产分类ID,
                                付款方式 = Now付款方式.名称,
                                优惠额 = 优惠额,
                                金额 = 收款金额,
                            };
                            list_收款明细.Add(收款明细);
                            目标收付款单.收款明细 = list_收款明细.ToArray();
                            // With the single line above, 总金额 ends up equal to 收款金额.
                            foreach (var item in list_收款明细)
                            {
                                目标收付款单.总金额 += item.金额;
                            }
                            // The document validates its own amounts for the sales-return type;
                            // any error message stops the audit before anything is sent.
                            var result = 目标收付款单.CheckMoney(PiaoOut_XiaoShouFangShi.销售退货单);
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                this.Toast(result.ErrorMessage);
                                return;
                            }
                            else
                            {
                                // The finished document goes out by message rather than as a
                                // return value, then the window closes.
                                MessagingCenter.Send(this, "AuditPiaoOutTuiHuo", 目标收付款单);
                                await Service_界面跳转.CloseWindows();
                            }
                        }
                        return;

                    }
                    );
            }
        }
        /// <summary>
        /// Opens the discount dialog; the entered value comes back through the "ConfirmYouHui"
        /// subscription set up in 注册事件, not through this command.
        /// </summary>
        public ICommand ChangeYouHui_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>(
                    async (object info) =>
                    {
                        await Service_界面跳转.ShowDialog(this.TitleView, new Frame.DiaLogEntry("ConfirmYouHui", "销售退货"));
                        return;
                    }
                    );
            }
        }
        public ICommand 收款金额_TextChanged_Command
        {
            get
            {
                return new Xamarin.Forms.Command<object>
                (
                        async (object obj) =>
                        {
                            // Recomputes the sign and balance whenever the amount text changes.
                            refresh_找零或欠款();
                            return;
                        }
                );
            }
        }
        /// <summary>
        /// Set from the navigation data; holds the total due and the customer ID that the loading,
        /// discount and audit logic all read.
        /// </summary>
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
        private ObservableCollection<Business.FinanceZiChan> _付款方式;
        public ObservableCollection<Business.FinanceZiChan> 付款方式
        {
            get { return _付款方式; }
            set { _付款方式 = value; OnPropertyChanged("付款方式"); }
        }
        /// <summary>
        /// Defaults to the first loaded payment method; audit refuses to run while it is null.
        /// </summary>
        private Business.FinanceZiChan _Now付款方式;
        public Business.FinanceZiChan Now付款方式
        {
            get
            {
                return _Now付款方式;
            }
            set
            {
                _Now付款方式 = value;
                OnPropertyChanged("Now付款方式");
            }
        }
        /// <summary>
        /// Display label for the balance; initialization sets it to "欠款" and nothing in this class
        /// changes it afterwards.
        /// </summary>
        private string _lb_找零或欠款额;
        public string lb_找零或欠款额
        {
            get
            {
                return _lb_找零或欠款额;
            }
            set
            {
                _lb_找零或欠款额 = value;
                OnPropertyChanged("lb_找零或欠款额");
            }

        }
        /// <summary>
        /// Computed by refresh_找零或欠款 as total due minus discount and amount; any positive value
        /// blocks the audit.
        /// </summary>
        private decimal _找零或欠款额;
        public decimal 找零或欠款额
        {
            get
            {
                return _找零或欠款额;
            }
            set
            {
                _找零或欠款额 = value;
                OnPropertyChanged("找零或欠款额");
            }

        }
        private string _收款人;
        public string 收款人
        {
            get
            {
                return _收款人;
            }
            set
            {
                _收款人 = value;
                OnPropertyChanged("收款人");
            }
        }
        private string _付款人;
        public string 付款人
        {
            get
            {
                return _付款人;
            }
            set
            {
                _付款人 = value;
                OnPropertyChanged("付款人");
            }
        }
        private string _备注;
        public string 备注
        {
            get
            {
                return _备注;
            }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }
        private string _ErrorMessage;
        public string ErrorMessage
        {
            get
            {
                return _ErrorMessage;
            }
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }
        /// <summary>
        /// The reset runs before the type check, so any other navigation data leaves an empty
        /// screen with the subscription still registered.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            收付款窗口传参 = null;
            收款金额 = 0M;
            优惠额 = 0M;
            付款方式 = null;
            Now付款方式 = null;
            lb_找零或欠款额 = "欠款";
            找零或欠款额 = 0M;
            收款人 = "";
            付款人 = "";
            备注 = "";
            // Subscribes on every initialization; the matching unsubscribe happens in OnEvent_关闭页.
            注册事件();
            if (navigationData != null && navigationData.GetType() == typeof(Business.收付款_窗口传参))
            {
                收付款窗口传参 = (Business.收付款_窗口传参)navigationData;
                // Only a single ticket is accepted; any other count shows an error and loads
                // nothing.
                if (收付款窗口传参.Get_票数量() == 1)
                {
                    Initia_Data();


                }
                else
                {
                    this.Toast($"传入参数错误");
                }
            }




        }
        /// <summary>
        /// Loads the payment methods for the related unit and prefills the amount with the full
        /// total due.
        /// </summary>
        private async void Initia_Data()
        {
            var result = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.销售, 收付款窗口传参.关联单位ID);

            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                this.Toast(result.ErrorMessage);
                return;
            }
            else
            {
                // The first method in the returned order becomes the default selection; an empty
                // result leaves it null.
                付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(result.Result_Data));
                if (付款方式 != null && 付款方式.Count != 0)
                {
                    Now付款方式 = 付款方式[0];
                }
            }
            // Runs only when the query succeeded, because the error branch returns early.
            收款金额 = 收付款窗口传参.总应收付金额;
        }
        public override bool OnEvent_关闭页()
        {
            // Removes the discount subscription so a closed page no longer receives
            // "ConfirmYouHui" messages.
            注销订阅();
            return base.OnEvent_关闭页();
        }
        private async void 注销订阅()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<Frame.DiaLogEntry, string>(this, "ConfirmYouHui");

        }
        private async void 注册事件()
        {
            // Handles the discount text sent back by the dialog; every rejection is written to
            // ErrorMessage instead of a toast.
            Xamarin.Forms.MessagingCenter.Subscribe<Frame.DiaLogEntry, string>(
                   this, "ConfirmYouHui", async (sender, arg) =>
                   {
                       if (arg == null || string.IsNullOrEmpty(arg.ToString()))
                       {
                           ErrorMessage = "请传入正确的金额";
                           return;
                       }
                       else
                       {
                           // Non-numeric text is rejected before conversion to decimal.
                           if (!Biz_所有业务.util_基本数据.IsNumber(arg.ToString()))
                           {
                               ErrorMessage = "请传入正确的数字";
                               return;
                           }
                           else
                           {
                               decimal 优惠 = Biz_所有业务.util_基本数据.decimal_from_obj(arg);

                               // Same magnitude rule as in the audit: a discount whose absolute
                               // value exceeds the absolute total is refused.
                               if (Math.Abs(优惠) > Math.Abs(收付款窗口传参.总应收付金额))
                               {
                                   ErrorMessage = $"优惠额{   优惠.ToString()}错误,不能大于应付金额";
                                   return;
                               }
                               else
                               {
                                   ErrorMessage = "";
                                   // The amount becomes the total minus the discount: with a total
                                   // of -100 and a discount of -10 it is -90, leaving a balance of
                                   // 0.
                                   收款金额 = 收付款窗口传参.总应收付金额 - 优惠;
                                   优惠额 = 优惠;
                                   refresh_找零或欠款();
                               }

                           }
                       }
                       return;
                   });
        }
        /// <summary>
        /// Shared by the text-change handler, the discount handler and the audit command.
        /// </summary>
        private void refresh_找零或欠款()
        {
            // A positive entry is turned negative, so typing 90 stores -90; zero and negative
            // values stay as they are.
            if (收款金额 > decimal.Zero)
            {
                收款金额 = 收款金额 * -1;
            }
            // With a total of -100, a discount of -10 and an amount of -80, the balance is -100 -
            // (-90) = -10.
            找零或欠款额 = 收付款窗口传参.总应收付金额 - (优惠额 + 收款金额);
        }
    }
}
