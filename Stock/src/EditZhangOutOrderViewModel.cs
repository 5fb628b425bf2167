/*
 * Edits one sales order line in a dialog and hands the result back over MessagingCenter rather
 * than returning it. InitializeAsync picks the mode from the parameter type. An AddInitParameter
 * resets the quantity to 1, looks up the customer's price and leaves IsModification false. An
 * EditZhangOutOrderParameter keeps the line as given and sets IsModification true. Saving checks
 * quantity and price, then sends SaveZhangOutOrder, or SaveZhangOutToChooseGoods followed by
 * AddGoodsToCar, according to IsModification, and closes the dialog. Deleting sends DeleteZhangOut
 * and closes.
 */
using Business;
using Frame;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 销售订单帐的编辑弹窗：数量、售价、备注。从选择商品打开（AddInitParameter：数量 1，按顾客定价）时，保存把帐放进购物车
    /// （SaveZhangOutToChooseGoods）；从订单打开（EditZhangOutOrderParameter）时，保存替换订单里的这一行
    /// （SaveZhangOutOrder），删除把它从订单里删去（DeleteZhangOut）。
    /// </summary>
    public class EditZhangOutOrderViewModel : ViewModelBase
    {
        private QueryZhangOutOrder _zhangOut_ByID;
        private bool _IsModification;

        /// <summary>
        /// 正在编辑的帐
        /// </summary>
        public QueryZhangOutOrder zhangOut_ByID
        {
            get { return _zhangOut_ByID; }
            set { _zhangOut_ByID = value; OnPropertyChanged("zhangOut_ByID"); }
        }

        /// <summary>
        /// 修改订单里已有的帐（可以删除）；false 为新选的商品
        /// </summary>
        public bool IsModification
        {
            get { return _IsModification; }
            set { _IsModification = value; OnPropertyChanged("IsModification"); }
        }

        /// <summary>
        /// Quantity must be strictly positive and price must not be negative, so a price of 0
        /// passes. On either failure the dialog stays open and nothing is sent. Each message
        /// carries the same object the bindings edited, so the receiver gets the line with every
        /// field the user changed.
        /// </summary>
        public ICommand SaveZhangOut_Command => new Command(async () =>
        {
            if (zhangOut_ByID.数量 <= 0)
            {
                Toast("数量应大于零");
                return;
            }
            if (zhangOut_ByID.售价 < 0)
            {
                Toast("售价不能小于零");
                return;
            }
            if (IsModification)
            {
                MessagingCenter.Send(this, MessageKeys.SaveZhangOutOrder, zhangOut_ByID);
            }
            else
            {
                MessagingCenter.Send(this, MessageKeys.SaveZhangOutToChooseGoods, zhangOut_ByID);
                // An order line carries no picture: the cart's animation flies its default icon.
                MessagingCenter.Send<EditZhangOutOrderViewModel, ImageSource>(this, MessageKeys.AddGoodsToCar, null);
            }
            await Service_界面跳转.CloseDialog();
        });

        /// <summary>
        /// Sends the line and closes without any check or confirmation; what is removed is decided
        /// by the subscriber.
        /// </summary>
        public ICommand DeleteZhangOut_Command => new Command(async () =>
        {
            MessagingCenter.Send(this, MessageKeys.DeleteZhangOut, zhangOut_ByID);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            // Quantity is reset to 1 before the price lookup. If the lookup reports an error, the
            // line keeps the 售价 it already carried and no toast is shown.
            if (navigationData is AddInitParameter add)
            {
                add.zhangOutOrder.数量 = 1;
                // Priced for the customer, as a sales line is.
                var 售价 = Biz_所有业务.libOut_查询.Query_售价(global_Set.Instance.IsHistoryPrice, add.顾客ID, add.zhangOutOrder.商品ID);
                if (string.IsNullOrEmpty(售价.ErrorMessage))
                {
                    add.zhangOutOrder.售价 = 售价.Result_Data;
                }
                zhangOut_ByID = add.zhangOutOrder;
            }
            else if (navigationData is EditZhangOutOrderParameter edit)
            {
                zhangOut_ByID = edit.zhangOutOrder;
                IsModification = true;
            }
        }

        /// <summary>
        /// 选择商品时新加一行
        /// </summary>
        public class AddInitParameter
        {
            public QueryZhangOutOrder zhangOutOrder { get; set; }
            public int 顾客ID { get; set; }
        }

        /// <summary>
        /// 修改订单里的一行（传入的是它的克隆，保存时按 Guid 替换）
        /// </summary>
        public class EditZhangOutOrderParameter
        {
            public QueryZhangOutOrder zhangOutOrder { get; set; }
            public int 顾客ID { get; set; }
        }
    }
}
