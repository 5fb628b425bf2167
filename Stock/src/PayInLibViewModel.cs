/*
 * Drives a single-ticket supplier payment screen: navigation data supplies the ticket and the
 * total owed, then the payment methods and the supplier's default method are loaded. The user
 * splits the total into a paid amount and a remainder, and setting the paid amount recomputes the
 * remainder. Choosing a full-debt method forces the whole total into debt. A flag toggled by
 * ChangeYouHui decides whether the remainder counts as a discount or as debt. On confirmation the
 * entries are checked, packed into one audit record with a one-entry ticket detail, sent under the
 * "AuditPiaoIn" message, and the window is closed.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class PayInLibViewModel : ViewModelBase
    {
        #region Fields
        private 收付款_窗口传参 _收付款窗口传参;
        private decimal _付款金额;
        private decimal _欠款或优惠金额;
        private string _收款人;
        private string _付款人;
        private string _备注;
        private ObservableCollection<FinanceZiChan> _付款方式;
        private FinanceZiChan _Now付款方式;
        private bool _is优惠;
        private string _btn_优惠欠款_Text;
        private string _lb_优惠欠款_Text;
        private bool _付款金额_IsEnabled;
        #endregion
        #region Command
        /// <summary>
        /// Each read of these properties builds a new Command that wraps the async handler.
        /// </summary>
        public ICommand AuditPiao_Command =>
            new Command<object>(async info => await AuditPiaoAsync(info));
        public ICommand ChangeYouHui_Command =>
            new Command<object>(async info => await ChangeYouHui(info));
        #endregion
        #region Property
        public 收付款_窗口传参 收付款窗口传参
        {
            get => _收付款窗口传参;
            set
            {
                _收付款窗口传参 = value;
                OnPropertyChanged(nameof(收付款窗口传参));
            }
        }
        public decimal 付款金额
        {
            get => _付款金额;
            set
            {
                _付款金额 = value;
                if (收付款窗口传参 != null)
                {
                    // The remainder is always derived from the total owed: a total of 500 with a
                    // payment of 300 gives 200. Without parameters, the remainder keeps its old
                    // value.
                    欠款或优惠金额 = 收付款窗口传参.总应收付金额 - _付款金额;
                }
                OnPropertyChanged(nameof(付款金额));
            }
        }
        public decimal 欠款或优惠金额
        {
            get => _欠款或优惠金额;
            set
            {
                _欠款或优惠金额 = value;
                OnPropertyChanged(nameof(欠款或优惠金额));
            }   
        }
        public string 收款人
        {
            get => _收款人;
            set
            {
                _收款人 = value;
                OnPropertyChanged(nameof(收款人));
            }
        }
        public string 付款人
        {
            get => _付款人;
            set
            {
                _付款人 = value;
                OnPropertyChanged(nameof(付款人));
            }
        }
        public string 备注
        {
            get => _备注;
            set
            {
                _备注 = value;
                OnPropertyChanged(nameof(备注));
            }
        }
        public ObservableCollection<FinanceZiChan> 付款方式
        {
            get => _付款方式;
            set {
                _付款方式 = value;
                OnPropertyChanged(nameof(付款方式));
            }
        }

        public FinanceZiChan Now付款方式
        {
            get => _Now付款方式;
            set
            {
                _Now付款方式 = value;
                // Input is re-enabled first, so moving away from a full-debt method unlocks the
                // amount again.
                付款金额_IsEnabled = true;
                // Unlike the amount setter, this branch reads the parameters without a null check,
                // so it relies on InitializeAsync having stored them.
                if (Biz_所有业务.finance_资金管理.is全额欠款(value))
                {
                    // Zeroing the amount already sets the remainder to the full total through the
                    // amount setter; the next line sets it again directly.
                    付款金额 = 0;
                    付款金额_IsEnabled = false;
                    欠款或优惠金额 = 收付款窗口传参.总应收付金额;

                    // A full-debt choice means the remainder is debt, so discount mode is switched
                    // off by toggling it.
                    if (is优惠)
                    {
                        ChangeYouHui(null);
                    }
                    
                }
                OnPropertyChanged(nameof(Now付款方式));
            }
        }
        public bool is优惠 { 
            get => _is优惠;
            set {
                _is优惠 = value;
                OnPropertyChanged(nameof(is优惠));
            }
        }

        public string btn_优惠欠款_Text { 
            get => _btn_优惠欠款_Text;
            set {
                _btn_优惠欠款_Text = value;
                OnPropertyChanged(nameof(btn_优惠欠款_Text));
            }
        }

        public string lb_优惠欠款_Text { 
            get => _lb_优惠欠款_Text;
            set {
                _lb_优惠欠款_Text = value;
                OnPropertyChanged(nameof(lb_优惠欠款_Text));
            }
        }

        public bool 付款金额_IsEnabled { 
            get => _付款金额_IsEnabled; 
            set {
                _付款金额_IsEnabled = value;
                OnPropertyChanged("付款金额_IsEnabled");
            } 
        }

        #endregion 
        public override void InitializeAsync(object navigationData)
        {
            // Only the exact parameter type is accepted; anything else, including null, leaves the
            // view model unset.
            if (navigationData != null && 
                navigationData.GetType() == typeof(收付款_窗口传参))
            {
                收付款窗口传参 = (收付款_窗口传参)navigationData;
                // Exactly one ticket is supported; with any other count, a toast is shown and
                // nothing is loaded.
                if (收付款窗口传参.Get_票数量() != 1)
                {
                    Toast("票信息错误");
                    return;
                }
                付款金额_IsEnabled = true;
                // Setting the flag to true and then toggling it leaves the screen in debt mode
                // with its labels filled in.
                is优惠 = true;
                ChangeYouHui();
                Initia_Data();
            }
        }
        private async void Initia_Data()
        {
            // Loads the expense-side payment methods for the related unit; an error message stops
            // loading before the list is set.
            var FindAllResult = Biz_所有业务.finance_资金管理.Query_付款方式(FuKuanType.支出, 收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(FindAllResult.ErrorMessage))
            {
                this.Toast(FindAllResult.ErrorMessage);
                return;
            }
            付款方式 = new ObservableCollection<FinanceZiChan>(new List<FinanceZiChan>(FindAllResult.Result_Data));

            var query = Biz_所有业务.doc_供应商.Query_Supplier_byID(收付款窗口传参.关联单位ID);
            if (!string.IsNullOrEmpty(query.ErrorMessage))
            {
                this.Toast(query.ErrorMessage);
                return;
            }
            // Defaults to paying the full amount, so the remainder starts at zero; a full-debt
            // method chosen below turns it all into debt.
            付款金额 = 收付款窗口传参.总应收付金额;
            欠款或优惠金额 = 0;
            // The supplier's default asset class picks the initial method from the loaded list. If
            // it isn't found, the first entry is used, and an empty list leaves no method chosen.
            // Assigning the method runs the full-debt logic in its setter.
            var result = Biz_所有业务.finance_资金管理.get_资产分类_By_资产分类ID(付款方式, query.Result_Data.supplier.默认资产分类ID);

            if (result != null) 
            {
                Now付款方式 = result;
            }
            else
            {
                if (付款方式 != null &&  付款方式.Count != 0 )
                {
                    Now付款方式 = 付款方式[0];
                }
            }
        }

        /// <summary>
        /// Switches between debt mode and discount mode, updating the label and the button caption.
        /// It contains no awaits, so it completes synchronously.
        /// </summary>
        private async Task ChangeYouHui(object obj = null) {
            if (is优惠)
            {
                
                lb_优惠欠款_Text = "欠款金额";

                is优惠 = false;
                btn_优惠欠款_Text = "切换为优惠额";
            }
            else
            {
                lb_优惠欠款_Text = "优惠";
                is优惠 = true;
                btn_优惠欠款_Text = "切换为欠款额";
            }
        }
        private async Task AuditPiaoAsync(object obj = null)
        {
            // Checks run in order, and the first failure shows a toast and stops the audit.
            if (付款金额 < 0)
            {
                Toast("付款金额应大于等于零");
                return;
            }
            if (付款金额 > 收付款窗口传参.总应收付金额)
            {
                Toast("付款金额应小于应付金额");
                return;
            }
            if (Now付款方式 == null)
            {
                Toast("请选择付款方式");
                return;
            }
            // Paying from a supplier prepayment is limited by the prepaid balance: with 300
            // prepaid, a payment of 400 is refused.
            if (Biz_所有业务.finance_资金管理.is供应商预付款(Now付款方式))
            {
                if (收付款窗口传参.预收付金额 < 付款金额)
                {
                    Toast("供应商预付款金额不足");
                    return;
                }
            }
            if (Biz_所有业务.finance_资金管理.is全额欠款(Now付款方式))
            {
                if (付款金额 != 0)
                {
                    Toast("全额欠款 付款方式下，付款金额应零");
                    return;
                }
                if (欠款或优惠金额 != 收付款窗口传参.总应收付金额)
                {
                    Toast("全额欠款 付款方式下，欠款额应等于应付金额");
                    return;
                }
            }
            // Because the remainder can also be edited directly, the sum is checked again: a total
            // of 1000 with 800 paid and a remainder of 150 gives 950 and is refused.
            if (付款金额 + 欠款或优惠金额 != 收付款窗口传参.总应收付金额)
            {
                Toast("付款金额+欠款或优惠金额应等于应付金额");
                return;
            }
            if (收付款窗口传参.Get_票数量() != 1)
            {
                Toast("票信息错误");
                return;
            }
            // Nothing is built or sent unless the user confirms.
            if (!await ShowConfirmAsync("确认过账吗?", "提示", "确认", "取消"))
            {
                return;
            }
            var data = new 审核收付款();
            data.顾客或供应商ID = 收付款窗口传参.关联单位ID;
            data.资产分类ID = Now付款方式.资产分类ID;
            data.付款方式 = Now付款方式.名称;
            data.使用预付款 = Biz_所有业务.finance_资金管理.is供应商预付款(Now付款方式);
            data.顾客或供应商 = 收付款窗口传参.单位名称;
            data.金额 = 付款金额;
            // In debt mode the remainder isn't written to the record's discount field, and the
            // per-ticket discount below is 0.
            if (is优惠)
            {
                data.优惠额 = 欠款或优惠金额;
            }
            data.付款人 = string.IsNullOrEmpty(付款人) ? "" : 付款人; ;
            data.收款人 = string.IsNullOrEmpty(收款人) ? "" : 收款人; ;
            data.备注 = string.IsNullOrEmpty(备注) ? "" : 备注; ;
            data.日期 = DateTime.Now.Date; ;

            List<单票付款信息> Data = new List<单票付款信息>();
            // The single detail entry ties the payment to the one ticket that was verified above.
            Data.Add(new 单票付款信息()
            {
                付款额 = 付款金额,
                优惠额 = is优惠 ? 欠款或优惠金额 :0,
                票ID = 收付款窗口传参.票列表[0].票ID
            });

            data.票付款明细 = Data.ToArray();
            // The record is handed off by message instead of being saved here, and the window
            // closes after it is sent.
            MessagingCenter.Send<PayInLibViewModel, 审核收付款>(this, "AuditPiaoIn", data);
            await Service_界面跳转.CloseWindows();
        }
    }
}
