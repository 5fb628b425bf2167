using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// What the query pages share (the present twin is QueryZhangOutOrderDetailViewModel): rows of
    /// type T loaded a page at a time (RefreshPiao_Command: false starts over, true appends the
    /// next page), the date range with its quick units (as on 进销存统计), the warehouses (locked to
    /// the terminal's chain warehouse without 全仓库查询权, as on 库存查询), the custom columns kept
    /// per page type (cost and profit columns cut without 进价利润查看权), and the title bar: 查询
    /// opens or closes the page's search panel, the list button offers 合计信息 and 自定义列.
    /// The page sets the dates when it first appears (开始日期 1900-01-01 until then); the first
    /// page of rows loads right after that.
    /// </summary>
    public abstract class QueryViewModelBase<T> : ListViewModelBase
    {
        /// <summary>All the row's column names, those shown until the operator chooses, and those only 进价利润查看权 shows.</summary>
        protected abstract string 全部列 { get; }
        protected abstract string 默认列 { get; }
        protected virtual string 成本列 => "";
        /// <summary>The page type's static SelectedColumnNames, which its row template reads.</summary>
        protected abstract string 选中列 { set; }
        /// <summary>The name the page binds the rows under.</summary>
        protected abstract string 行名 { get; }
        /// <summary>One page of rows as the filters stand.</summary>
        protected abstract BizResult<IList<T>> 查询(int 页号, int 页长);
        /// <summary>The lines of 合计信息 (null when the query failed and was told); null when the page has none.</summary>
        protected virtual Func<IEnumerable<string>> 合计 => null;
        /// <summary>Sends the page its message to open or close the search panel; null when it has none.</summary>
        protected virtual Action 开关查询面板 => null;

        DateTime _开始日期 = new DateTime(1900, 1, 1), _结束日期 = DateTime.Now.Date;
        public DateTime 开始日期 { get { return _开始日期; } set { _开始日期 = value; OnPropertyChanged("开始日期"); } }
        public DateTime 结束日期 { get { return _结束日期; } set { _结束日期 = value; OnPropertyChanged("结束日期"); } }

        public ObservableCollection<string> DateUnits { get; } = new ObservableCollection<string> { "今天", "昨天", "最近7天", "本月", "上月" };
        string _DateUnit_Now;
        public string DateUnit_Now { get { return _DateUnit_Now; } set { _DateUnit_Now = value; OnPropertyChanged("DateUnit_Now"); } }

        bool _IsLoadAll, _IsEnabled仓库 = true;
        public bool IsLoadAll { get { return _IsLoadAll; } set { _IsLoadAll = value; OnPropertyChanged("IsLoadAll"); } }
        public bool IsEnabled仓库 { get { return _IsEnabled仓库; } set { _IsEnabled仓库 = value; OnPropertyChanged("IsEnabled仓库"); } }

        public int 页号 { get; set; } = 1;

        ObservableCollection<T> _行 = new ObservableCollection<T>();
        protected ObservableCollection<T> 行 { get { return _行; } set { _行 = value; OnPropertyChanged(行名); } }

        /// <summary>"全部" (仓库ID 0) and the cached warehouses.</summary>
        protected ObservableCollection<Lib> 仓库列表()
        {
            var libs = new ObservableCollection<Lib> { new Lib { 仓库名称 = "全部", 仓库ID = 0 } };
            ToolHepler.AddRange(libs, Biz_缓存资料.libList ?? new List<Lib>());
            return libs;
        }

        /// <summary>The warehouse chosen at first: 全部, or the chain warehouse (fixed) without 全仓库查询权.</summary>
        protected Lib 起始仓库(ObservableCollection<Lib> libs)
        {
            if (!Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() && global_Set.Instance.ChainModeLibID != 0)
            {
                IsEnabled仓库 = false;
                return Biz_所有业务.doc_仓库.Query_仓库_By仓库ID(libs, global_Set.Instance.ChainModeLibID);
            }
            return libs[0];
        }

        public ICommand RefreshPiao_Command => new Command<bool>(is追加数据 =>
        {
            if (!is追加数据)
            {
                页号 = 1;
                IsLoadAll = false;
                行 = new ObservableCollection<T>();
            }
            else if (IsLoadAll)
                return;
            var result = 查询(页号, global_Set.Instance.页长);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            var rows = result.Result_Data ?? new List<T>();
            ToolHepler.AddRange(行, rows);
            页号++;
            IsLoadAll = rows.Count < global_Set.Instance.页长;
        });

        public ICommand Switch时间单位_Command => new Command<object>(obj =>
        {
            DateTime 今天 = DateTime.Now.Date, 本月 = new DateTime(今天.Year, 今天.Month, 1);
            switch (DateUnit_Now)
            {
                case "今天": 开始日期 = 今天; 结束日期 = 今天; break;
                case "昨天": 开始日期 = 今天.AddDays(-1); 结束日期 = 今天.AddDays(-1); break;
                case "最近7天": 开始日期 = 今天.AddDays(-7); 结束日期 = 今天; break;
                case "本月": 开始日期 = 本月; 结束日期 = 今天; break;
                case "上月": 开始日期 = 本月.AddMonths(-1); 结束日期 = 本月.AddDays(-1); break;
            }
            RefreshPiao_Command.Execute(false);
        });

        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async obj =>
        {
            await Service_界面跳转.ShowdgvDialog(TitleView, new SelectedColumn(BaseAllColumnNames, BaseSelectedColumnNames, GetType()));
        });

        /// <summary>The page's own 自定义列 item.</summary>
        public ICommand RefreshCustomColumn_Command => OpenDialog_SetDgv_Command;

        public ICommand Menu_Command => new Command<object>(obj =>
        {
            var options = new List<ActionSheetOption>();
            if (合计 != null)
                options.Add(new ActionSheetOption("合计信息", () =>
                {
                    var lines = 合计();
                    if (lines != null)
                        ActionSheet(TitleView, "合计信息", lines.Select(l => new ActionSheetOption(l)).ToArray());
                }));
            options.Add(new ActionSheetOption("自定义列", () => OpenDialog_SetDgv_Command.Execute(null)));
            Service_对话框.ActionSheetNew(TitleView, GetType(), "", options.ToArray());
        });

        string 可见(string 列)
        {
            if (Biz_所有业务.sys_操作员.isHaveRight_业务_进价利润查看权())
                return 列;
            var 成本 = 成本列.Split(',');
            return string.Join(",", 列.Split(',').Where(c => !成本.Contains(c)));
        }

        void 设列(string 列)
        {
            BaseSelectedColumnNames = 可见(列);
            选中列 = BaseSelectedColumnNames;
            SetListViewRowHeight();
        }

        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);
            if (开关查询面板 != null)
                MenubtnLists.Add(new Menubtn("whitequery.png", true, new Command(开关查询面板)));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));
            IsShowMenu = true;
            DateUnit_Now = DateUnits[0];
            BaseAllColumnNames = 可见(全部列);
            设列(Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), 默认列));
            MessagingCenter.Subscribe<SelectedColumn, string>(this, MessageKeys.SelectDgvColumn, (sender, arg) =>
            {
                // Every column dialog sends this; only the one this page opened is taken.
                if (sender.parentWindowType != GetType())
                    return;
                Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
                设列(arg);
                RefreshPiao_Command.Execute(false);
            });
            // After the page has appeared and set its dates.
            Device.BeginInvokeOnMainThread(() => RefreshPiao_Command.Execute(false));
        }

        public override void OnEvent_请求弹出菜单列表()
        {
            Menu_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<SelectedColumn, string>(this, MessageKeys.SelectDgvColumn);
            return base.OnEvent_关闭页();
        }
    }
}
