/*
 * Shows one year's sales statistics month by month, from January up to a chosen month, as three
 * chart shapes built by CharBarDayViewModel.图. The year and month are strings taken from picker
 * lists; RefreshData_Command parses them, queries the statistics grouped by month and replaces all
 * three shapes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 月销售报表: for each month of 年份_Now up to 月份_Now, the approved sales amount, profit (with
    /// 进价利润查看权) and customer count (sales slips), drawn by the ChartBarView.
    /// </summary>
    public class CharBarMonthViewModel : ViewModelBase
    {
        /// <summary>
        /// Lists the current year first, then the four years before it; 月份s holds "1" to "12".
        /// </summary>
        public ObservableCollection<string> 年份s { get; } = new ObservableCollection<string>(Enumerable.Range(0, 5).Select(i => (DateTime.Now.Year - i).ToString()));
        public ObservableCollection<string> 月份s { get; } = new ObservableCollection<string>(Enumerable.Range(1, 12).Select(i => i.ToString()));
        string _年份_Now, _月份_Now;
        public string 年份_Now { get { return _年份_Now; } set { _年份_Now = value; OnPropertyChanged("年份_Now"); } }
        public string 月份_Now { get { return _月份_Now; } set { _月份_Now = value; OnPropertyChanged("月份_Now"); } }

        public bool is进价利润查看权 { get; } = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();

        Data_Shape _DataShape_月销售额, _DataShape_月利润额, _DataShape_月来客量;
        public Data_Shape DataShape_月销售额 { get { return _DataShape_月销售额; } set { _DataShape_月销售额 = value; OnPropertyChanged("DataShape_月销售额"); } }
        public Data_Shape DataShape_月利润额 { get { return _DataShape_月利润额; } set { _DataShape_月利润额 = value; OnPropertyChanged("DataShape_月利润额"); } }
        public Data_Shape DataShape_月来客量 { get { return _DataShape_月来客量; } set { _DataShape_月来客量 = value; OnPropertyChanged("DataShape_月来客量"); } }

        public ICommand RefreshData_Command => new Command<object>(obj =>
        {
            // Does nothing until both a year and a month are chosen.
            if (string.IsNullOrEmpty(年份_Now) || string.IsNullOrEmpty(月份_Now))
                return;
            var 年初 = new DateTime(int.Parse(年份_Now), 1, 1);
            // The range runs from January 1 to the last day of the chosen month: for 月份_Now "6",
            // AddMonths(6) gives July 1, and one day less gives June 30.
            var result = Biz_所有业务.query_综合查询.销售统计_查询(年初, 年初.AddMonths(int.Parse(月份_Now)).AddDays(-1), "月");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // Bars are labelled like "6月", and the titles start with the year followed by 年每月.
            var (销售额, 利润额, 来客量) = CharBarDayViewModel.图(年份_Now + "年每月", result.Result_Data, d => d.Month + "月", is进价利润查看权);
            DataShape_月销售额 = 销售额;
            DataShape_月利润额 = 利润额;
            DataShape_月来客量 = 来客量;
        });

        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            // The page refreshes when its pickers take these (the month last).
            年份_Now = 年份s[0];
            // The month defaults to the current one, so the first charts cover the year so far.
            月份_Now = DateTime.Now.Month.ToString();
        }
    }
}
