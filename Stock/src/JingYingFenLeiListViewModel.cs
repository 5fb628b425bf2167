/*
 * Lists the operating categories of one kind, income or expense, fixed by the navigation data.
 * Picking an item opens IncomeOrPayView with that category. Adding opens EditJingYingFenLeiView
 * with the kind, and when that dialog closes, 刷新 reloads the whole list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 请选择收入项 / 请选择支出项（JingYingFenLeiListView）：记收入、记支出给的那一类经营分类；点一项在
    /// IncomeOrPayView 弹窗中记一笔，"编辑收入项/编辑支出项" 在 EditJingYingFenLeiView 弹窗中新增一项。
    /// </summary>
    public class JingYingFenLeiListViewModel : ViewModelBase
    {
        JingYingFenLeiType 类型;

        public ICommand SelectJYFL_Command => new Command<object>(obj =>
        {
            // The dialog title reads “记收入” or “记支出”, taken from JYFLtype.
            Service_界面跳转.ShowDialog(TitleView, typeof(IncomeOrPayViewModel), obj, "记" + JYFLtype);
        });

        public ICommand EditJingYingFenLei_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(EditJingYingFenLeiViewModel), 类型, "新增经营分类").Event_CloseWindow += obj => 刷新();
        });

        private ObservableCollection<JingYingFenLei> _JingYingFenLeis;
        public ObservableCollection<JingYingFenLei> JingYingFenLeis
        {
            get { return _JingYingFenLeis; }
            set { _JingYingFenLeis = value; OnPropertyChanged("JingYingFenLeis"); }
        }

        /// <summary>
        /// 收入 或 支出
        /// </summary>
        private string _JYFLtype;
        public string JYFLtype
        {
            get { return _JYFLtype; }
            set { _JYFLtype = value; OnPropertyChanged("JYFLtype"); }
        }

        /// <summary>
        /// 参数是 JingYingFenLeiType.收入 或 支出。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            // The cast requires a JingYingFenLeiType. This method must run before either command,
            // since both read 类型.
            类型 = (JingYingFenLeiType)navigationData;
            // Any value other than 支出 is shown as 收入.
            JYFLtype = 类型 == JingYingFenLeiType.支出 ? "支出" : "收入";
            刷新();
        }

        /// <summary>
        /// On success the list is replaced with a new collection; on error the previous list stays
        /// and a toast is shown.
        /// </summary>
        void 刷新()
        {
            var r = Biz_所有业务.finance_资金管理.Query_经营分类(类型);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            JingYingFenLeis = new ObservableCollection<JingYingFenLei>(r.Result_Data);
        }
    }
}
