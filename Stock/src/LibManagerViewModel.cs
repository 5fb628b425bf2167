/*
 * Queries warehouses by state and name, and queries again after each edit. RefreshLib_Command
 * turns the state text into a Lib_State, treats a null name as empty, replaces Libs and fills it.
 * It runs from InitializeAsync and from 刷新, which is attached to the close event of every
 * EditLibView dialog opened from a row or from the plus button.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 仓库资料（LibManagerView）：按是否停用与名称查询仓库；标题栏的加号新增，点一行在 EditLibView 弹窗中修改、停用或删除。
    /// </summary>
    public class LibManagerViewModel : ViewModelBase
    {
        #region 命令
        /// <summary>
        /// 查询；页面传入的 false 是“不追加”，仓库不分页，每次都重新查询。
        /// </summary>
        public ICommand RefreshLib_Command => new Command<object>(obj =>
        {
            // The list is replaced before the query, so an error leaves it empty.
            Libs = new ObservableCollection<Lib>();
            // Example: “未停用” maps to Valid, “已停用” to Disable, and “全部” or any other text to All.
            Lib_State 状态 = libState_Now == "未停用" ? Lib_State.Valid : libState_Now == "已停用" ? Lib_State.Disable : Lib_State.All;
            var r = Biz_所有业务.doc_仓库.Query_仓库(状态, 仓库名称 ?? "");
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            if (r.Result_Data != null)
                ToolHepler.AddRange(Libs, r.Result_Data);
        });

        /// <summary>
        /// 打开或关闭页面的筛选面板。
        /// </summary>
        public ICommand SearchLib_Command => new Command(() => MessagingCenter.Send(this, "LibSearch"));

        public ICommand QueryLibDetail_Command => new Command<object>(obj =>
        {
            // A null item opens nothing.
            if (obj == null) return;
            // 刷新 ignores the close result and always queries again with the current filter.
            Service_界面跳转.ShowDialog(TitleView, typeof(EditLibViewModel), obj, "编辑仓库").Event_CloseWindow += 刷新;
        });

        public ICommand AddLib_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(EditLibViewModel), null, "新增仓库").Event_CloseWindow += 刷新;
        });
        #endregion

        #region 属性
        private ObservableCollection<Lib> _Libs;
        public ObservableCollection<Lib> Libs
        {
            get { return _Libs; }
            set { _Libs = value; OnPropertyChanged("Libs"); }
        }

        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set { _仓库名称 = value; OnPropertyChanged("仓库名称"); }
        }

        public ObservableCollection<string> libStates { get; } = new ObservableCollection<string> { "全部", "未停用", "已停用" };

        /// <summary>
        /// The default “全部” makes the first load list every warehouse.
        /// </summary>
        private string _libState_Now = "全部";
        public string libState_Now
        {
            get { return _libState_Now; }
            set { _libState_Now = value; OnPropertyChanged("libState_Now"); }
        }
        #endregion

        public LibManagerViewModel()
        {
            MenubtnLists.Add(new Menubtn("jiahao.png", true, AddLib_Command));
        }

        public override void InitializeAsync(object navigationData)
        {
            RefreshLib_Command.Execute(false);
        }

        void 刷新(object obj)
        {
            RefreshLib_Command.Execute(false);
        }
    }
}
