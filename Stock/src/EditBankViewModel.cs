/*
 * Edits a fund account in a dialog, working on a copy of the passed account. It saves or deletes
 * that copy through the finance business layer, and on success sets a true return value and closes
 * the dialog.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 资金账户弹窗（EditBankView）：新建或修改（名称、备注、停用）、删除一个账户；余额由收付款记录得出，这里不改。
    /// </summary>
    public class EditBankViewModel : ViewModelBase
    {
        public ICommand SaveFinance_ZiChan_Command => new Command(async () =>
        {
            var r = Biz_所有业务.finance_资金管理.Save_资产分类(Finance_ZiChanData);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                // On error the dialog stays open with the user's edits intact.
                Toast(r.ErrorMessage);
                return;
            }
            SetReturnValue(true);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteFinance_ZiChan_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消")) return;
            // Deletion asks for confirmation first and uses the ID copied from the passed account.
            var r = Biz_所有业务.finance_资金管理.Delete_资产分类(Finance_ZiChanData.资产分类ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            SetReturnValue(true);
            await Service_界面跳转.CloseDialog();
        });

        private FinanceZiChan _Finance_ZiChanData;
        public FinanceZiChan Finance_ZiChanData
        {
            get { return _Finance_ZiChanData; }
            set { _Finance_ZiChanData = value; OnPropertyChanged("Finance_ZiChanData"); }
        }

        private bool _IsShowDelete;
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); }
        }

        /// <summary>
        /// 传入列表中的账户时编辑它的副本，null 时新建。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            var z = navigationData as FinanceZiChan;
            // 金额 is copied as well, so the saved object carries the original amount.
            Finance_ZiChanData = z == null ? new FinanceZiChan() : new FinanceZiChan { 资产分类ID = z.资产分类ID, 名称 = z.名称, 备注 = z.备注, 停用 = z.停用, 金额 = z.金额 };
            // Delete is offered only when an existing account was passed.
            IsShowDelete = z != null;
        }
    }
}
