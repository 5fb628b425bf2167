/*
 * Keeps the fund-account list for the bank page. RefreshBank_Command reloads the list from the
 * finance query. The new-account and edit commands both open the EditBankViewModel dialog and hook
 * its close event to 刷新, which reloads the list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 银行设置（BankManagerView）：现金与银行等资金账户及其余额；新建，点一行在 EditBankView 弹窗中修改或删除。
    /// </summary>
    public class BankManagerViewModel : ViewModelBase
    {
        public ICommand RefreshBank_Command => new Command(() =>
        {
            // The old list is replaced before the query runs, so on an error the page shows an
            // empty list along with the toast.
            FinanceZiChans = new ObservableCollection<FinanceZiChan>();
            var r = Biz_所有业务.finance_资金管理.Query_资产分类();
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            if (r.Result_Data != null)
                ToolHepler.AddRange(FinanceZiChans, r.Result_Data);
        });

        public ICommand AddBank_Command => new Command(() =>
        {
            // Subscribing to Event_CloseWindow makes the list reload after this dialog closes; 刷新
            // ignores the argument it receives.
            Service_界面跳转.ShowDialog(TitleView, typeof(EditBankViewModel), null, "新建账户").Event_CloseWindow += 刷新;
        });

        /// <summary>
        /// 页面清除选中时再以 null 调用一次，不打开弹窗。
        /// </summary>
        public ICommand QueryBankDetail_Command => new Command<object>(obj =>
        {
            if (obj == null) return;
            Service_界面跳转.ShowDialog(TitleView, typeof(EditBankViewModel), obj, "编辑账户").Event_CloseWindow += 刷新;
        });

        private ObservableCollection<FinanceZiChan> _FinanceZiChans;
        public ObservableCollection<FinanceZiChan> FinanceZiChans
        {
            get { return _FinanceZiChans; }
            set { _FinanceZiChans = value; OnPropertyChanged("FinanceZiChans"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            RefreshBank_Command.Execute(null);
        }

        void 刷新(object obj)
        {
            RefreshBank_Command.Execute(null);
        }
    }
}
