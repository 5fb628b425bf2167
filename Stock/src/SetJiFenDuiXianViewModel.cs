/*
 * Lists the point-redemption settings and opens the edit dialog for a new setting or a tapped one.
 * The list reloads on initialization and whenever the dialog sends MessageKeys.RefreshSetJiFen.
 * The subscription is made in InitializeAsync and removed in OnEvent_关闭页, so the page reacts to
 * dialog messages only between those two calls.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 积分兑换设置（SetJiFenDuiXianView）：兑现商品和它消耗的积分。新增或点一行打开 EditSetJiFenDuiXianView
    /// 弹窗；弹窗保存、删除后发送 MessageKeys.RefreshSetJiFen，列表随之重新读取。
    /// </summary>
    public class SetJiFenDuiXianViewModel : ViewModelBase
    {
        private ObservableCollection<JiFenDuiXian_Query> _SetJiFens;
        public ObservableCollection<JiFenDuiXian_Query> SetJiFens
        {
            get { return _SetJiFens; }
            set { _SetJiFens = value; OnPropertyChanged("SetJiFens"); }
        }

        public ICommand RefreshSetJiFen_Command => new Command(() =>
        {
            BizResult<IList<JiFenDuiXian_Query>> result = Biz_所有业务.libOut_查询.Query_JiFen("");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The whole collection is replaced rather than edited, so the setter's notification
            // refreshes the page.
            SetJiFens = new ObservableCollection<JiFenDuiXian_Query>(result.Result_Data);
        });

        public ICommand CreateJiFen_Command => new Command(() =>
        {
            // A new setting opens the dialog with null data, while an existing one opens it with
            // its row.
            Service_界面跳转.ShowDialog(TitleView, typeof(EditSetJiFenDuiXianViewModel), null, "新增积分设置");
        });

        /// <summary>
        /// 积分设置详情：页面清除选中时也会以 null 调用，不打开弹窗。
        /// </summary>
        public ICommand QueryJiFenDetail_Command => new Command<JiFenDuiXian_Query>(jifen =>
        {
            if (jifen == null) return;
            Service_界面跳转.ShowDialog(TitleView, typeof(EditSetJiFenDuiXianViewModel), jifen, "编辑积分设置");
        });

        public override void InitializeAsync(object navigationData)
        {
            // Each RefreshSetJiFen message reruns the same query as the first load just below.
            MessagingCenter.Subscribe<EditSetJiFenDuiXianViewModel>(this, MessageKeys.RefreshSetJiFen, sender => RefreshSetJiFen_Command.Execute(null));
            RefreshSetJiFen_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            // Unsubscribing on close stops a closed page from reloading on later dialog messages.
            MessagingCenter.Unsubscribe<EditSetJiFenDuiXianViewModel>(this, MessageKeys.RefreshSetJiFen);
            return true;
        }
    }
}
