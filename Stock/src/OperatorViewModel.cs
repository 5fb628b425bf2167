/*
 * Loads all operators, keeps those whose 姓名 contains the typed name and whose 是否停用 matches the
 * chosen filter, and hands the result to the page over MessagingCenter instead of through a bound
 * property. InitializeAsync adds the two title-bar buttons, seeds the filter choices, subscribes
 * so an edit page's RefreshOperatorList message reloads the list, and then loads once. OnEvent_关闭页
 * removes that subscription. The search button only sends "Operatorsearch"; whatever listens for
 * that message acts on it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 操作员管理：the operators as tiles (the page lays them out from "RefreshOperatorActivity"), found
    /// by name and 是否停用; a tile or the title bar's + opens EditOperatorViewModel.
    /// </summary>
    public class OperatorViewModel : ViewModelBase
    {
        private string _OperatorName;
        private ObservableCollection<string> _OperatorTypes;
        private string _OperatorTypes_Now;

        /// <summary>
        /// A new Command is built on every read of this property, so Execute(null) on the returned
        /// instance runs the query at once.
        /// </summary>
        public ICommand RefreshOperator_Command => new Command(() =>
        {
            var r = Biz_所有业务.sys_操作员.Query_操作员();
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // A null or empty OperatorName keeps every operator, and the match is a case-sensitive
            // substring, so "张" keeps both "张三" and "小张". OperatorTypes_Now must equal 是否停用
            // exactly: "否" keeps only "否" rows, and "全部" turns the status filter off.
            var list = r.Result_Data.Where(o => string.IsNullOrEmpty(OperatorName) || o.姓名.Contains(OperatorName))
                .Where(o => OperatorTypes_Now == "全部" || o.是否停用 == OperatorTypes_Now);
            // The page gets a fresh collection on each refresh, so the list is rebuilt from these
            // items each time.
            MessagingCenter.Send(this, "RefreshOperatorActivity", new ObservableCollection<Operator>(list));
        });

        public ICommand Search_Command => new Command(() =>
        {
            MessagingCenter.Send(this, "Operatorsearch");
        });

        public ICommand CreateOperator_Command => new Command(async () =>
        {
            await Service_界面跳转.ShowWindows(typeof(EditOperatorViewModel), null, false, "操作员编辑");
        });

        public string OperatorName
        {
            get { return _OperatorName; }
            set { _OperatorName = value; OnPropertyChanged("OperatorName"); }
        }

        /// <summary>
        /// 是否停用: 全部, 否, 是.
        /// </summary>
        public ObservableCollection<string> OperatorTypes
        {
            get { return _OperatorTypes; }
            set { _OperatorTypes = value; OnPropertyChanged("OperatorTypes"); }
        }

        public string OperatorTypes_Now
        {
            get { return _OperatorTypes_Now; }
            set { _OperatorTypes_Now = value; OnPropertyChanged("OperatorTypes_Now"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            MenubtnLists.Add(new Menubtn("whitequery.png", true, Search_Command));
            MenubtnLists.Add(new Menubtn("jiahao.png", true, CreateOperator_Command));
            OperatorTypes = new ObservableCollection<string> { "全部", "否", "是" };
            // The filter is set to "全部" before the first load at the end of this method, so that
            // first list is filtered by name only.
            OperatorTypes_Now = OperatorTypes[0];
            // This subscription is removed in OnEvent_关闭页 with the same sender type and key;
            // change both together.
            MessagingCenter.Subscribe<EditOperatorViewModel>(this, MessageKeys.RefreshOperatorList, sender => RefreshOperator_Command.Execute(null));
            RefreshOperator_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            MessagingCenter.Unsubscribe<EditOperatorViewModel>(this, MessageKeys.RefreshOperatorList);
            return base.OnEvent_关闭页();
        }
    }
}
