/*
 * Holds a detached copy of the setting and drives save and delete through the business layer. Each
 * command stops with a toast when ErrorMessage is non-empty, so the refresh message and the dialog
 * close happen only on success.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 新增或编辑一条积分兑现设置的弹窗（EditSetJiFenDuiXianView）；导航参数是要编辑的 JiFenDuiXian_Query，
    /// null 为新增。保存、删除后发送 MessageKeys.RefreshSetJiFen 并关闭弹窗。
    /// </summary>
    public class EditSetJiFenDuiXianViewModel : ViewModelBase
    {
        private JiFenDuiXian_Query _Save_SetJifen;
        /// <summary>
        /// 编辑中的设置（列表行的副本，取消时列表不变）
        /// </summary>
        public JiFenDuiXian_Query Save_SetJifen
        {
            get { return _Save_SetJifen; }
            set { _Save_SetJifen = value; OnPropertyChanged("Save_SetJifen"); }
        }

        private bool _IsShowDelete;
        /// <summary>
        /// 只有已保存的设置可以删除
        /// </summary>
        public bool IsShowDelete
        {
            get { return _IsShowDelete; }
            set { _IsShowDelete = value; OnPropertyChanged("IsShowDelete"); }
        }

        public ICommand SaveJifen_Command => new Command(async () =>
        {
            BizResult<bool> result = Biz_所有业务.libOut_编辑.Save_JiFen(Save_SetJifen);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshSetJiFen);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteJifen_Command => new Command(async () =>
        {
            // Declining the confirmation leaves the dialog open and calls nothing in the business
            // layer.
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消"))
                return;
            // 设置ID comes from the copy that InitializeAsync builds from the navigation parameter;
            // for a new setting IsShowDelete is false.
            BizResult<bool> result = Biz_所有业务.libOut_编辑.Delete_JiFen(Save_SetJifen.设置ID);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            MessagingCenter.Send(this, MessageKeys.RefreshSetJiFen);
            await Service_界面跳转.CloseDialog();
        });

        public override void InitializeAsync(object navigationData)
        {
            JiFenDuiXian_Query jifen = navigationData as JiFenDuiXian_Query;
            IsShowDelete = jifen != null;
            // Copies only 设置ID, 兑现商品, 消耗积分 and 备注, field by field; any other member of the passed
            // row stays at its default in the copy.
            Save_SetJifen = jifen == null ? new JiFenDuiXian_Query()
                : new JiFenDuiXian_Query { 设置ID = jifen.设置ID, 兑现商品 = jifen.兑现商品, 消耗积分 = jifen.消耗积分, 备注 = jifen.备注 };
        }
    }
}
