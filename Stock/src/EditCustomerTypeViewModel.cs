/*
 * Edit form for one customer type. InitializeAsync copies the passed type's fields into bound
 * properties, and the save command rebuilds a CustomerType from them. The ID kept in a private
 * field decides which record is saved or deleted.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 新增或编辑一个顾客类型的弹窗（EditCustomerTypeView）；导航参数是要编辑的 CustomerType，null 为新增。
    /// 折扣以百分数保存（100 为不打折）。保存、删除后发送 "RefreshCustomerType" 并关闭弹窗。
    /// </summary>
    public class EditCustomerTypeViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays 0 for a new type, and Save_顾客类型 receives it unchanged.
        /// </summary>
        int 顾客类型ID;

        private string _Str类型名称;
        public string Str类型名称
        {
            get { return _Str类型名称; }
            set { _Str类型名称 = value; OnPropertyChanged("Str类型名称"); }
        }

        private decimal _dec折扣;
        public decimal dec折扣
        {
            get { return _dec折扣; }
            set { _dec折扣 = value; OnPropertyChanged("dec折扣"); }
        }

        private string _Str备注;
        public string Str备注
        {
            get { return _Str备注; }
            set { _Str备注 = value; OnPropertyChanged("Str备注"); }
        }

        private bool _IsShowDelete;
        /// <summary>
        /// 只有已保存的类型可以删除
        /// </summary>
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); }
        }

        /// <summary>
        /// 折扣输入变化：超过100%按100%。
        /// </summary>
        public ICommand TextChanged_Command => new Command(() =>
        {
            // Only values above 100 are changed: entering 120 shows a toast and resets the value
            // to 100, while 85 stays as it is.
            if (dec折扣 > 100)
            {
                Toast("折扣不能大于100%");
                dec折扣 = 100;
            }
        });

        public ICommand SaveCustomerType_Command => new Command(async () =>
        {
            // A new object is built from the form fields each time, so the type passed in is never
            // modified.
            var type = new CustomerType { 顾客类型ID = 顾客类型ID, 类型名称 = Str类型名称, 折扣 = dec折扣, 备注 = Str备注 };
            BizResult<bool> result = Biz_所有业务.doc_顾客.Save_顾客类型(type);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                // On error nothing is sent and the dialog stays open.
                Toast(result.ErrorMessage);
                return;
            }
            // The refresh message is sent before the dialog closes.
            MessagingCenter.Send(this, "RefreshCustomerType");
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteCustomerType_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                return;
            // Deletes by the stored ID, but only after the user confirms.
            BizResult<bool> result = Biz_所有业务.doc_顾客.Delete_顾客类型(顾客类型ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, "RefreshCustomerType");
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            CustomerType type = navigationData as CustomerType;
            IsShowDelete = type != null;
            if (type == null)
            {
                // A new type starts at 100, meaning no discount, and its name and note stay null.
                dec折扣 = 100;
                return;
            }
            顾客类型ID = type.顾客类型ID;
            Str类型名称 = type.类型名称;
            dec折扣 = type.折扣;
            Str备注 = type.备注;
        }
    }
}
