/*
 * Lists the unfinished stocktake slips and drives creating or continuing one through dialogs and
 * MessagingCenter replies. The type dialog's "CreatePanDianType" reply creates a slip, reloads the
 * list and opens the warehouse dialog with the new slip's id. The warehouse dialog's
 * "ChoosePanDianLib" reply opens the editor window with that result, and the editor's
 * "RefreshPanDian" reloads the list. The three subscriptions are made in InitializeAsync and
 * removed on close.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 库存盘点（PanDianMangerView）：未完成的盘点单。新增：盘点方式（ChoosePanDianCreateType）→ 建立盘点单 →
    /// 选择仓库（ChoosePanDianLibView，本单未盘的仓库）→ 盘点（PianDianEditorView）；点一张盘点单则选仓库继续盘点。
    /// </summary>
    public class PanDianMangerViewModel : ViewModelBase
    {
        ObservableCollection<PanDian> _PanDians;
        public ObservableCollection<PanDian> PanDians
        {
            get { return _PanDians; }
            set { _PanDians = value; OnPropertyChanged("PanDians"); }
        }

        /// <summary>
        /// On an error the previous list stays and only a toast is shown. A null Result_Data gives
        /// an empty list instead of a null one.
        /// </summary>
        void 刷新盘点单()
        {
            var r = Biz_所有业务.nowLib_盘点.Query_未完成盘点单();
            if (!string.IsNullOrEmpty(r.ErrorMessage))
            {
                Toast(r.ErrorMessage);
                return;
            }
            PanDians = new ObservableCollection<PanDian>(r.Result_Data ?? new PanDian[0]);
        }

        #region 命令
        public ICommand AddPanDian_Command => new Command(() =>
        {
            Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianCreateTypeModel), null, "", false);
        });

        /// <summary>
        /// 继续盘点一张未完成的盘点单：选择仓库。
        /// </summary>
        public ICommand EditPiao_Command => new Command<object>(obj =>
        {
            // The command parameter is the tapped item. Anything that is not a PanDian is ignored.
            if (obj is PanDian panDian)
            {
                Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianLibViewModel), panDian.盘点ID, "", false);
            }
        });
        #endregion

        public override void InitializeAsync(object navigationData)
        {
            // Subscribing comes before the first load, so replies from the dialogs opened later
            // are always caught.
            do_注册消息订阅();
            刷新盘点单();
        }

        public override bool OnEvent_关闭页()
        {
            do_注销消息订阅();
            return base.OnEvent_关闭页();
        }

        void do_注册消息订阅()
        {
            MessagingCenter.Subscribe<ChoosePanDianCreateTypeModel, ChoosePanDianCreateTypeModel.Result>(this, "CreatePanDianType", (sender, arg) =>
            {
                // The 是否区分供应商 and 是否区分批号 choices come from the type dialog's Result and are fixed
                // into the new slip.
                var r = Biz_所有业务.nowLib_盘点.Create_盘点单(arg.是否区分供应商, arg.是否区分批号);
                if (!string.IsNullOrEmpty(r.ErrorMessage))
                {
                    Toast(r.ErrorMessage);
                    return;
                }
                // The list is reloaded before the warehouse dialog opens, so the new slip already
                // shows if the user backs out of that dialog.
                刷新盘点单();
                Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianLibViewModel), r.Result_Data, "", false);
            });
            MessagingCenter.Subscribe<ChoosePanDianLibViewModel, ChoosePanDianLibViewModel.Result>(this, "ChoosePanDianLib", async (sender, arg) =>
            {
                await Service_界面跳转.ShowWindows(typeof(PianDianEditorViewModel), arg, false, "盘点");
            });
            MessagingCenter.Subscribe<PianDianEditorViewModel>(this, "RefreshPanDian", sender =>
            {
                刷新盘点单();
            });
        }

        /// <summary>
        /// Each Unsubscribe must use the same sender type, argument type and message key as its
        /// Subscribe, or the subscription stays.
        /// </summary>
        void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<ChoosePanDianCreateTypeModel, ChoosePanDianCreateTypeModel.Result>(this, "CreatePanDianType");
            MessagingCenter.Unsubscribe<ChoosePanDianLibViewModel, ChoosePanDianLibViewModel.Result>(this, "ChoosePanDianLib");
            MessagingCenter.Unsubscribe<PianDianEditorViewModel>(this, "RefreshPanDian");
        }
    }
}
