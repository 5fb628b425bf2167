/*
 * Loads one month of daily sales statistics and turns them into three chart shapes.
 * RefreshData_Command queries from the first to the last day of the month of 日期, grouped by day,
 * and hands the rows to the static 图, which the monthly view model reuses with its own labels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using SkiaSharp;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 日销售报表: for each day of the month of 日期, the approved sales amount, profit (with
    /// 进价利润查看权) and customer count (sales slips), drawn by the ChartBarView.
    /// </summary>
    public class CharBarDayViewModel : ViewModelBase
    {
        DateTime _日期 = DateTime.Now.Date;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged("日期"); } }

        /// <summary>
        /// Read once when the view model is created; without this right every profit bar is zero.
        /// </summary>
        public bool is进价利润查看权 { get; } = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();

        Data_Shape _DataShape_日销售额, _DataShape_日利润额, _DataShape_日来客量;
        public Data_Shape DataShape_日销售额 { get { return _DataShape_日销售额; } set { _DataShape_日销售额 = value; OnPropertyChanged("DataShape_日销售额"); } }
        public Data_Shape DataShape_日利润额 { get { return _DataShape_日利润额; } set { _DataShape_日利润额 = value; OnPropertyChanged("DataShape_日利润额"); } }
        public Data_Shape DataShape_日来客量 { get { return _DataShape_日来客量; } set { _DataShape_日来客量 = value; OnPropertyChanged("DataShape_日来客量"); } }

        /// <summary>The three charts of the rows: sales, profit (only with the right) and customers, each bar labelled as 刻度 says.</summary>
        internal static (Data_Shape 销售额, Data_Shape 利润额, Data_Shape 来客量) 图(string 期间, IList<XiaoShouTongJi_Query> rows, Func<DateTime, string> 刻度, bool 看利润)
        {
            // Each chart gets one column per row, labelled by 刻度 applied to the row's 时间, with the
            // decimal value cast to float for drawing.
            Data_Shape 图1(string 标题, SKColor 颜色, Func<XiaoShouTongJi_Query, decimal> 值) => new Data_Shape
            {
                MyTitle = 期间 + 标题, ShapColor = 颜色,
                Shaps = new ObservableCollection<Shap_Column>(rows.Select(r => new Shap_Column { ScaleValue_x = 刻度(r.时间), Value = (float)值(r) })),
            };
            return (图1("销售额", SKColors.SteelBlue, r => r.销售金额), 图1("利润额", SKColors.SeaGreen, r => 看利润 ? r.利润 : 0), 图1("来客量", SKColors.Orange, r => r.来客量));
        }

        public ICommand RefreshData_Command => new Command<object>(obj =>
        {
            // For any date in February, 月初 is February 1 and the end is March 1 minus a day, the
            // last day of February whether the month has 28 or 29 days.
            var 月初 = new DateTime(日期.Year, 日期.Month, 1);
            var result = Biz_所有业务.query_综合查询.销售统计_查询(月初, 月初.AddMonths(1).AddDays(-1), "日");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The period text is the year and month in the format yyyy年M月 followed by 每日, and each
            // bar is labelled with its day number.
            var (销售额, 利润额, 来客量) = 图(日期.ToString("yyyy年M月") + "每日", result.Result_Data, d => d.Day.ToString(), is进价利润查看权);
            DataShape_日销售额 = 销售额;
            DataShape_日利润额 = 利润额;
            DataShape_日来客量 = 来客量;
        });

        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            RefreshData_Command.Execute(null);
        }
    }
}
