/*
 * Records one income or expense under a chosen operating category into a chosen account.
 * InitializeAsync takes the JingYingFenLei from the navigation data and copies its type and name
 * for display. It sets today's date, enables the date only with the date-change right, loads the
 * accounts and selects the first. Saving passes the category ID, the selected account ID (0 when
 * none is selected), amount, date, handler and note to Save_收入支出. On success it sends
 * RefreshZiJinGuanLi, shows a toast and closes; on error it shows the toast and stays open.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 记收入或记支出弹窗（IncomeOrPayView）：选中的经营分类下一笔收入记入账户，或一笔支出（金额为负）从账户付出；
    /// 保存后资金管理经 "RefreshZiJinGuanLi" 刷新。
    /// </summary>
    public class IncomeOrPayViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only in InitializeAsync from the navigation data; saving reads its 经营分类ID.
        /// </summary>
        JingYingFenLei 经营分类;

        public ICommand SaveIncomeOrPay_Command => new Command(async () =>
        {
            // Checks on amount, account and date are left to Save_收入支出. Its ErrorMessage is shown
            // and the dialog stays open for correction.
            var r = Biz_所有业务.finance_资金管理.Save_收入支出(经营分类.经营分类ID, FinanceZiChans_Now?.资产分类ID ?? 0, dec金额, date日期, str经办人, str备注);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshZiJinGuanLi);
            // Example: with str类型 “支出” the toast reads “已记支出”.
            Toast("已记" + str类型);
            await Service_界面跳转.CloseDialog();
        });

        /// <summary>
        /// 收入 或 支出
        /// </summary>
        private string _str类型;
        public string str类型
        {
            get { return _str类型; }
            set { _str类型 = value; OnPropertyChanged("str类型"); }
        }

        /// <summary>
        /// 经营分类的名称
        /// </summary>
        private string _str名称;
        public string str名称
        {
            get { return _str名称; }
            set { _str名称 = value; OnPropertyChanged("str名称"); }
        }

        private ObservableCollection<FinanceZiChan> _FinanceZiChans;
        public ObservableCollection<FinanceZiChan> FinanceZiChans
        {
            get { return _FinanceZiChans; }
            set { _FinanceZiChans = value; OnPropertyChanged("FinanceZiChans"); }
        }

        private FinanceZiChan _FinanceZiChans_Now;
        public FinanceZiChan FinanceZiChans_Now
        {
            get { return _FinanceZiChans_Now; }
            set { _FinanceZiChans_Now = value; OnPropertyChanged("FinanceZiChans_Now"); }
        }

        /// <summary>
        /// 收入为正，支出为负（金额框输入时改号）。
        /// </summary>
        private decimal _dec金额;
        public decimal dec金额
        {
            get { return _dec金额; }
            set { _dec金额 = value; OnPropertyChanged("dec金额"); }
        }

        private DateTime _date日期;
        public DateTime date日期
        {
            get { return _date日期; }
            set { _date日期 = value; OnPropertyChanged("date日期"); }
        }

        private bool _IsEnabled日期;
        public bool IsEnabled日期
        {
            get { return _IsEnabled日期; }
            set { _IsEnabled日期 = value; OnPropertyChanged("IsEnabled日期"); }
        }

        private string _str经办人;
        public string str经办人
        {
            get { return _str经办人; }
            set { _str经办人 = value; OnPropertyChanged("str经办人"); }
        }

        private string _str备注;
        public string str备注
        {
            get { return _str备注; }
            set { _str备注 = value; OnPropertyChanged("str备注"); }
        }

        /// <summary>
        /// 参数是选中的经营分类；账户默认第一个在用的账户，今天，日期修改权才能改日期。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            经营分类 = (JingYingFenLei)navigationData;
            str类型 = 经营分类.收入或支出;
            str名称 = 经营分类.名称;
            date日期 = DateTime.Today;
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            var r = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产分类, 0);
            // On a lookup error the accounts list stays null and nothing is selected, while the
            // category, date and date right set above remain in place.
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            FinanceZiChans = new ObservableCollection<FinanceZiChan>(r.Result_Data);
            // The first account is preselected only when at least one exists.
            if (FinanceZiChans.Count > 0) FinanceZiChans_Now = FinanceZiChans[0];
        }
    }
}
