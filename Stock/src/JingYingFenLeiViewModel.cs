/*
 * Shows income and expense categories on two tabs and keeps 当前类型 as the kind last loaded.
 * Refresh收入_Command loads the kind it is given and records it. The edit command opens the editor
 * with the clicked item, or with 当前类型 when called with null, and 刷新 reloads after the dialog
 * closes. For the expense tab that reload is left to the page, through the ShowZhiChu message.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 经营分类（JingYingFenLeiView）：收入与支出两页的分类；标题栏的加号在当前一页新增，点一行在
    /// EditJingYingFenLeiView 弹窗中修改或删除。弹窗关闭后刷新当前一页，支出页经 "ShowZhiChu" 由页面切换并刷新。
    /// </summary>
    public class JingYingFenLeiViewModel : ViewModelBase
    {
        JingYingFenLeiType 当前类型 = JingYingFenLeiType.收入;

        /// <summary>
        /// 参数是要显示的一页：收入（ShouRu）或支出（ZhiCu）。
        /// </summary>
        public ICommand Refresh收入_Command => new Command<JingYingFenLeiType>(类型 =>
        {
            // 当前类型 is recorded before the query, so even after a failed load it decides which kind
            // the plus button creates.
            当前类型 = 类型;
            JYFLitemlist = new ObservableCollection<JingYingFenLei>();
            var r = Biz_所有业务.finance_资金管理.Query_经营分类(类型);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            if (r.Result_Data != null)
                ToolHepler.AddRange(JYFLitemlist, r.Result_Data);
        });

        /// <summary>
        /// 参数是要修改的分类；null（标题栏的加号）在当前一页新增。
        /// </summary>
        public ICommand Edit经营分类_Command => new Command<object>(obj =>
        {
            // The plus button in MenubtnLists runs this command without a parameter, so obj is
            // null and the current kind is passed in place of an item.
            Service_界面跳转.ShowDialog(TitleView, typeof(EditJingYingFenLeiViewModel), obj ?? 当前类型, obj == null ? "新增经营分类" : "编辑经营分类").Event_CloseWindow += 刷新;
        });

        private ObservableCollection<JingYingFenLei> _JYFLitemlist;
        public ObservableCollection<JingYingFenLei> JYFLitemlist
        {
            get { return _JYFLitemlist; }
            set { _JYFLitemlist = value; OnPropertyChanged("JYFLitemlist"); }
        }

        /// <summary>
        /// 收入、支出两页都可切换。
        /// </summary>
        private bool _IsShouRu = true;
        public bool IsShouRu
        {
            get { return _IsShouRu; }
            set { _IsShouRu = value; OnPropertyChanged("IsShouRu"); }
        }

        private bool _IsZhiChu = true;
        public bool IsZhiChu
        {
            get { return _IsZhiChu; }
            set { _IsZhiChu = value; OnPropertyChanged("IsZhiChu"); }
        }

        public JingYingFenLeiViewModel()
        {
            MenubtnLists.Add(new Menubtn("jiahao.png", true, Edit经营分类_Command));
        }

        /// <summary>
        /// 页面打开时是收入一页。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            Refresh收入_Command.Execute(JingYingFenLeiType.收入);
        }

        void 刷新(object obj)
        {
            // Example: after editing on the expense tab, the page receives ShowZhiChu and does the
            // switch and reload itself. Otherwise the income tab is reloaded here directly.
            if (当前类型 == JingYingFenLeiType.支出)
                MessagingCenter.Send(this, "ShowZhiChu");
            else
                Refresh收入_Command.Execute(JingYingFenLeiType.收入);
        }
    }
}
