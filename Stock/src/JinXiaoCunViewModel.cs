/*
 * Backs a stock summary page that shows eight decimal totals for a date range and a warehouse.
 * InitializeAsync fills the date-unit and warehouse lists, selects the first entry of each, and
 * runs RefreshData_Command. That command queries Biz_所有业务.query_综合查询 and copies the first result
 * row into the bound totals. Switch时间单位_Command turns the chosen unit label into a start and end
 * date and then refreshes. The header menu button and OnEvent_请求弹出菜单列表 toggle the search panel
 * through IsShowSerchLayout, and every property setter raises OnPropertyChanged under its own
 * name.
 */
using Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class JinXiaoCunViewModel : Frame.ViewModelBase
    {

        #region 属性
        /// <summary>
        /// Start of the queried range and the first argument to the query; set by InitializeAsync
        /// and Switch时间单位_Command.
        /// </summary>
        DateTime _开始日期;
        public DateTime 开始日期
        {
            get
            {
                return _开始日期;
            }

            set
            {
                _开始日期 = value;
                this.OnPropertyChanged("开始日期");
            }
        }

        DateTime _结束日期;
        public DateTime 结束日期
        {
            get
            {
                return _结束日期;
            }

            set
            {
                _结束日期 = value;
                this.OnPropertyChanged("结束日期");
            }
        }

        /// <summary>
        /// The five labels that Switch时间单位_Command matches in its switch statement; a label outside
        /// those cases leaves the dates unchanged.
        /// </summary>
        ObservableCollection<string> _DateUnits;
        public ObservableCollection<string> DateUnits
        {
            get
            {
                return _DateUnits;
            }

            set
            {
                _DateUnits = value;
                this.OnPropertyChanged("DateUnits");
            }
        }

        string _DateUnit_Now;
        public string DateUnit_Now
        {
            get
            {
                return _DateUnit_Now;
            }

            set
            {
                _DateUnit_Now = value;
                this.OnPropertyChanged("DateUnit_Now");
            }
        }

        /// <summary>
        /// Warehouse choices: InitializeAsync puts the "全部" entry with 仓库ID 0 first, followed by
        /// the cached warehouse list.
        /// </summary>
        ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs
        {
            get
            {
                return _Libs;
            }

            set
            {
                _Libs = value;
                this.OnPropertyChanged("Libs");
            }
        }

        /// <summary>
        /// The query reads 仓库ID from this selection, so it must be set before RefreshData_Command
        /// runs.
        /// </summary>
        Lib _Lib_Now;
        public Lib Lib_Now
        {
            get
            {
                return _Lib_Now;
            }

            set
            {
                _Lib_Now = value;
                this.OnPropertyChanged("Lib_Now");
            }
        }

        /// <summary>
        /// Set once in InitializeAsync from the operator's right check.
        /// </summary>
        bool _is_进价利润查看权;
        public bool Is_进价利润查看权
        {
            get
            {
                return _is_进价利润查看权;
            }

            set
            {
                _is_进价利润查看权 = value;
                this.OnPropertyChanged("Is_进价利润查看权");
            }
        }

        /// <summary>
        /// Opened and closed by CloseOrOpenLayout_Command and closed by CloseLayout_Command; a
        /// refresh closes it only when the query returns no error.
        /// </summary>
        bool _IsShowSerchLayout;
        public bool IsShowSerchLayout
        {
            get
            {
                return _IsShowSerchLayout;
            }

            set
            {
                _IsShowSerchLayout = value;
                this.OnPropertyChanged("IsShowSerchLayout");
            }
        }

        /// <summary>
        /// The eight decimal totals below are all overwritten together from a single query row.
        /// </summary>
        decimal _采购金额;
        public decimal 采购金额
        {
            get
            {
                return _采购金额;
            }

            set
            {
                _采购金额 = value;
                this.OnPropertyChanged("采购金额");
            }
        }

        decimal _成本金额;
        public decimal 成本金额
        {
            get
            {
                return _成本金额;
            }

            set
            {
                _成本金额 = value;
                this.OnPropertyChanged("成本金额");
            }
        }

        decimal _利润;
        public decimal 利润
        {
            get
            {
                return _利润;
            }

            set
            {
                _利润 = value;
                this.OnPropertyChanged("利润");
            }
        }

        decimal _销售金额;
        public decimal 销售金额
        {
            get
            {
                return _销售金额;
            }

            set
            {
                _销售金额 = value;
                this.OnPropertyChanged("销售金额");
            }
        }

        decimal _采购退货;
        public decimal 采购退货
        {
            get
            {
                return _采购退货;
            }

            set
            {
                _采购退货 = value;
                this.OnPropertyChanged("采购退货");
            }
        }

        decimal _销售退货;
        public decimal 销售退货
        {
            get
            {
                return _销售退货;
            }

            set
            {
                _销售退货 = value;
                this.OnPropertyChanged("销售退货");
            }
        }

        decimal _报损报溢;
        public decimal 报损报溢
        {
            get
            {
                return _报损报溢;
            }

            set
            {
                _报损报溢 = value;
                this.OnPropertyChanged("报损报溢");
            }
        }

        decimal _调库金额;
        public decimal 调库金额
        {
            get
            {
                return _调库金额;
            }

            set
            {
                _调库金额 = value;
                this.OnPropertyChanged("调库金额");
            }
        }
        bool _IsEnabled门店;
        public bool IsEnabled门店
        {
            get
            {
                return _IsEnabled门店;
            }

            set
            {
                _IsEnabled门店 = value;
                this.OnPropertyChanged("IsEnabled门店");
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// The getter builds a new Command on each access, so RefreshData_Command.Execute runs a
        /// fresh instance. The query call inside it is synchronous.
        /// </summary>
        public ICommand RefreshData_Command
        {
            get
            {
                Action<object> action = new Action<object>(async (obj) =>
                {
                    var result = Biz_所有业务.query_综合查询.进销存统计_查询(开始日期, 结束日期,
                        Lib_Now.仓库ID);
                    // A null or empty ErrorMessage counts as success. Any other message is
                    // toasted, and the early return keeps the previous totals and leaves the panel
                    // open.
                    if (!(result.ErrorMessage == null || result.ErrorMessage == ""))
                    {
                        Toast(result.ErrorMessage);
                        return;
                    }
                    else
                    {
                        // Only the first row of Result_Data is read.
                        JinXiaoCunTongJi_Query query = result.Result_Data[0];
                        报损报溢 = query.报损报溢;
                        调库金额 = query.调库金额;
                        采购退货 = query.采购退货;
                        采购金额 = query.采购金额;
                        销售退货 = query.销售退货;
                        销售金额 = query.销售金额;
                        成本金额 = query.成本金额;
                        利润 = query.利润;
                    }
                    IsShowSerchLayout = false;
                });
                return new Command<object>(action);
            }
        }
        public ICommand CloseLayout_Command
        {
            get
            {
                Action<object> action = new Action<object>(async (obj) =>
                {
                    IsShowSerchLayout = false;

                });
                return new Command<object>(action);
            }
        }
        public ICommand CloseOrOpenLayout_Command
        {
            get
            {
                Action<object> action = new Action<object>(async (obj) =>
                {
                    // Flips the current state, so one button both opens and closes the panel.
                    IsShowSerchLayout = !IsShowSerchLayout;

                });
                return new Command<object>(action);
            }
        }
        public ICommand Switch时间单位_Command
        {
            get
            {
                Action<object> action = new Action<object>(async (obj) =>
                {
                    // Each case sets both ends of the range before the refresh that follows the
                    // switch.
                    switch (DateUnit_Now)
                    {
                        case "今天":
                            // "今天" sets both start and end to midnight of today.
                            开始日期 = DateTime.Now.Date;
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "昨天":
                            开始日期 = DateTime.Now.AddDays(-1);
                            结束日期 = DateTime.Now.AddDays(-1);
                            break;
                        case "最近7天":
                            开始日期 = DateTime.Now.AddDays(-7);
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "本月":
                            // "本月" example: on 15 March, start is 1 March at midnight and end is
                            // 15 March at midnight.
                            开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                            结束日期 = DateTime.Now.Date;
                            break;
                        case "上月":
                            // The first day of this month minus one month gives the first day of
                            // last month; on 15 March that is 1 February.
                            开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                            // The "01" in the format string is copied literally, so parsing the
                            // string gives the first day of this month; one day earlier is the
                            // last day of last month, for example 28 or 29 February.
                            结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                            break;
                        // An unmatched label changes no dates, but the refresh below still runs.
                        default:
                            break;
                    }

                    //刷新
                    RefreshData_Command.Execute(null);
                });

                return new Command<object>(action);
            }
        }
        #endregion
        /// <summary>
        /// Order matters: the dates, Libs and Lib_Now are all set before RefreshData_Command runs,
        /// because that command reads them.
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            //添加顶部菜单按钮
            MenubtnLists.Add(new Frame.Menubtn("whitequery.png", true, CloseOrOpenLayout_Command));
            // Lets the header show the query button added above, which toggles the search panel.
            IsShowMenu = true;//允许显示顶部菜单按钮
            Is_进价利润查看权 = Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权();
            // The default range runs from midnight one month ago up to the current moment.
            开始日期 = DateTime.Now.Date.AddMonths(-1);
            结束日期 = DateTime.Now;
            //初始化门店列表
            Libs = new ObservableCollection<Lib>();
            Libs.Add(new Lib { 仓库名称 = "全部", 仓库ID = 0 });

            // DateUnit_Now starts on the first label, but setting it here does not apply it to the
            // dates; the one-month default range stays in place.
            DateUnits = new ObservableCollection<string>() { "今天", "昨天", "最近7天", "本月", "上月"  };
            DateUnit_Now = DateUnits[0];

            // The cached warehouses are appended only when the list is non-null and non-empty;
            // otherwise "全部" is the only choice.
            if (Biz_缓存资料.libList != null && Biz_缓存资料.libList.Count > 0)
            {
                Frame.ToolHepler.AddRange(Libs, Biz_缓存资料.libList);
            }

            // Selects the "全部" entry, so the first query is sent with 仓库ID 0.
            Lib_Now = Libs[0];
            //页面初始化数据
            RefreshData_Command.Execute(null);

            //设置监听事件通知view初始化
            var mes = new Task(() =>
            {
                // The background task waits two seconds off the UI thread and then publishes
                // "InitEvent" with this view model as the sender, for any subscriber.
                System.Threading.Thread.Sleep(2000);
                MessagingCenter.Send(this, "InitEvent");
            });

            mes.Start();
        }
        /// <summary>
        /// A menu-list request from the base class toggles the search panel, the same as the header
        /// button.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            CloseOrOpenLayout_Command.Execute(null);
        }
    }
}
