/*
 * Backs the dialog for one warehouse. InitializeAsync builds LibData, and the save and delete
 * commands send it to Save_仓库 or Delete_仓库. On success each reloads the cache, sets the return
 * value to true and closes the dialog. On an error each toasts the message and keeps the dialog
 * open.
 */
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 仓库弹窗（EditLibView）：新增或修改（改名、备注、停用）、删除一个仓库。
    /// 保存或删除后重读开单所用的仓库缓存（Biz_缓存资料.libList），再关闭弹窗通知列表刷新。
    /// </summary>
    public class EditLibViewModel : ViewModelBase
    {
        public ICommand SaveLib_Command => new Command(async () =>
        {
            var r = Biz_所有业务.doc_仓库.Save_仓库(LibData);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            // Runs before closing, so the cache is current by the time the dialog is gone.
            刷新仓库缓存();
            SetReturnValue(true);
            await Service_界面跳转.CloseDialog();
        });

        public ICommand DeleteLib_Command => new Command(async () =>
        {
            if (!await ShowConfirmAsync("确认删除吗?", "提示", "确认", "取消")) return;
            var r = Biz_所有业务.doc_仓库.Delete_仓库(LibData.仓库ID);
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            刷新仓库缓存();
            SetReturnValue(true);
            await Service_界面跳转.CloseDialog();
        });

        private Lib _LibData;
        public Lib LibData
        {
            get { return _LibData; }
            set { _LibData = value; OnPropertyChanged("LibData"); }
        }

        /// <summary>
        /// 已有的仓库才能删除。
        /// </summary>
        private bool _IsEditable;
        public bool IsEditable
        {
            get { return _IsEditable; }
            set { _IsEditable = value; OnPropertyChanged("IsEditable"); }
        }

        /// <summary>
        /// 传入列表中的仓库时编辑它的副本（不保存时列表不变），null 时新增。
        /// </summary>
        public override void InitializeAsync(object navigationData)
        {
            var lib = navigationData as Lib;
            LibData = lib == null ? new Lib() : new Lib { 仓库ID = lib.仓库ID, 仓库名称 = lib.仓库名称, 备注 = lib.备注, 已停用 = lib.已停用 };
            // A blank Lib for a new warehouse has no 仓库ID to delete, so editing stays off.
            IsEditable = lib != null;
        }

        void 刷新仓库缓存()
        {
            // Reloads only Valid warehouses with an empty filter. If the query fails, the previous
            // cache is kept unchanged.
            var r = Biz_所有业务.doc_仓库.Query_仓库(Lib_State.Valid, "");
            if (string.IsNullOrEmpty(r.ErrorMessage))
                Biz_缓存资料.libList = r.Result_Data;
        }
    }
}
