/*
 * Moves an amount from one account to another. InitializeAsync loads the accounts once and
 * preselects the first as source and the second as target. Saving sends both account IDs, using 0
 * for a side with nothing selected, plus amount, date, handler and note to Save_资金流转. On success
 * it sends RefreshZiJinGuanLi and closes; on error it shows a toast and leaves the dialog open.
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
    /// 记流转弹窗（JiLiuZhuanView）：一笔钱从一个账户转到另一个账户；保存后资金管理经 "RefreshZiJinGuanLi" 刷新。
    /// </summary>
    public class JiLiuZhuanViewModel : ViewModelBase
    {
        public ICommand SaveJiLiuZhuan_Command => new Command(async () =>
        {
            // At this point source and target may be the same account and the amount may be 0.
            // Save_资金流转 decides whether to accept them and reports any refusal through
            // ErrorMessage.
            var r = Biz_所有业务.finance_资金管理.Save_资金流转(From_FinanceZiChans_Now?.资产分类ID ?? 0, To_FinanceZiChans_Now?.资产分类ID ?? 0, dec金额, date日期, str经办人, str备注);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshZiJinGuanLi);
            await Service_界面跳转.CloseDialog();
        });

        private ObservableCollection<FinanceZiChan> _From_FinanceZiChans;
        public ObservableCollection<FinanceZiChan> From_FinanceZiChans
        {
            get { return _From_FinanceZiChans; }
            set { _From_FinanceZiChans = value; OnPropertyChanged("From_FinanceZiChans"); }
        }

        private FinanceZiChan _From_FinanceZiChans_Now;
        public FinanceZiChan From_FinanceZiChans_Now
        {
            get { return _From_FinanceZiChans_Now; }
            set { _From_FinanceZiChans_Now = value; OnPropertyChanged("From_FinanceZiChans_Now"); }
        }

        private ObservableCollection<FinanceZiChan> _To_FinanceZiChans;
        public ObservableCollection<FinanceZiChan> To_FinanceZiChans
        {
            get { return _To_FinanceZiChans; }
            set { _To_FinanceZiChans = value; OnPropertyChanged("To_FinanceZiChans"); }
        }

        private FinanceZiChan _To_FinanceZiChans_Now;
        public FinanceZiChan To_FinanceZiChans_Now
        {
            get { return _To_FinanceZiChans_Now; }
            set { _To_FinanceZiChans_Now = value; OnPropertyChanged("To_FinanceZiChans_Now"); }
        }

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
        /// 两个选择都是在用的账户：从第一个转到第二个，今天，日期修改权才能改日期。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // Date and its enable flag are set before the lookup, so they hold even when the
            // account query fails.
            date日期 = DateTime.Today;
            IsEnabled日期 = Biz_所有业务.sys_操作员.isHaveRight_业务_日期修改权();
            var r = Biz_所有业务.finance_资金管理.Query_收款方式(ShouKuanType.资产分类, 0);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // Two collections are built from the one result, so the pickers do not share a list
            // instance; both hold the same account objects.
            From_FinanceZiChans = new ObservableCollection<FinanceZiChan>(r.Result_Data);
            To_FinanceZiChans = new ObservableCollection<FinanceZiChan>(r.Result_Data);
            if (From_FinanceZiChans.Count > 0) From_FinanceZiChans_Now = From_FinanceZiChans[0];
            // Example: accounts A, B and C give source A and target B. With only one account the
            // target stays unselected and saving passes 0 for it; with none, neither side is
            // selected.
            if (To_FinanceZiChans.Count > 1) To_FinanceZiChans_Now = To_FinanceZiChans[1];
        }
    }
}
