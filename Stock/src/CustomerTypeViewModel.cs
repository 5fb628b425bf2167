/*
 * Holds the customer-type list and keeps it current. The refresh command queries the types, shows
 * them and stores them in Biz_缓存资料. A MessagingCenter subscription made on initialization reruns
 * the refresh whenever the edit dialog reports a change.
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
    /// 顾客类型列表（CustomerTypeView）：新增或点一行打开 EditCustomerTypeView 弹窗；弹窗保存、删除后发送
    /// "RefreshCustomerType"，列表随之重新读取。
    /// </summary>
    public class CustomerTypeViewModel : ViewModelBase
    {
        private ObservableCollection<CustomerType> _CustomersTypes;
        /// <summary>
        /// 顾客类型列表
        /// </summary>
        public ObservableCollection<CustomerType> CustomersTypes
        {
            get { return _CustomersTypes; }
            set { _CustomersTypes = value; OnPropertyChanged("CustomersTypes"); }
        }

        public ICommand RefreshCustomerType_Command => new Command(() =>
        {
            BizResult<IList<CustomerType>> result = Biz_所有业务.doc_顾客.Query_CustomerType("");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            // The shared cache is updated only on success, together with the page's list, so
            // readers of customerTypeList see the same data as this page.
            CustomersTypes = new ObservableCollection<CustomerType>(result.Result_Data);
            Biz_缓存资料.customerTypeList = result.Result_Data;
        });

        public ICommand CreateCustomerType_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(EditCustomerTypeViewModel), null, "新增顾客类型");
        });

        /// <summary>
        /// 顾客类型详情：页面清除选中时也会以 null 调用，不打开弹窗。
        /// </summary>
        public ICommand QueryCustomerTypeDetail_Command => new Command<CustomerType>(type =>
        {
            if (type == null) return;
            Service_界面跳转.ShowDialog(TitleView, typeof(EditCustomerTypeViewModel), type, "编辑顾客类型");
        });

        public override void InitializeAsync(object navigationData)
        {
            // Only messages with this key sent by an EditCustomerTypeViewModel reach the handler;
            // the first load follows right after.
            MessagingCenter.Subscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType", sender =>
            {
                RefreshCustomerType_Command.Execute(null);
            });
            RefreshCustomerType_Command.Execute(null);
        }

        public override bool OnEvent_关闭页()
        {
            // Removes the subscription made in InitializeAsync when the page closes, so later
            // messages no longer reload this view model.
            MessagingCenter.Unsubscribe<EditCustomerTypeViewModel>(this, "RefreshCustomerType");
            return true;
        }
    }
}
