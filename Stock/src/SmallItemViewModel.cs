/*
 * Lists the SmallItems of one SmallItemsType and reloads the whole list from the business layer
 * after every change. Adding and editing both go through 打开编辑. It opens an EditSmallItemViewModel
 * dialog on a fresh SmallItems object, and when that dialog closes it reloads and broadcasts
 * SaveSmallItem. Deleting calls the business layer directly, then reloads and broadcasts
 * DeleteSmallItem. InitializeAsync must run first, because it sets 类型, which every query and every
 * new item uses.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 一类小资料（商品品牌、商品单位、所属区域）的列表页（SmallItemView）；导航参数是 SmallItemsType。
    /// 新增和编辑在 EditSmallItemView 弹窗中保存。保存、删除后发送 "SaveSmallItem"、"DeleteSmallItem"，
    /// 订阅者按 EditSmallItemViewModel 收听，所以列表页也是一个 EditSmallItemViewModel。
    /// </summary>
    public class SmallItemViewModel : EditSmallItemViewModel
    {
        SmallItemsType 类型;

        private ObservableCollection<SmallItems> _ItemData;
        public ObservableCollection<SmallItems> ItemData
        {
            get { return _ItemData; }
            set { _ItemData = value; OnPropertyChanged("ItemData"); }
        }

        /// <summary>
        /// Each read of a command property builds a new Command, so calling Execute on it from code
        /// simply runs this body. A failed query keeps the old ItemData and only shows a toast.
        /// </summary>
        public ICommand RefreshSmallItem_Command => new Command(() =>
        {
            BizResult<System.Collections.Generic.IList<SmallItems>> result = Biz_所有业务.doc_小资料.Query_小资料(类型, "");
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            ItemData = new ObservableCollection<SmallItems>(result.Result_Data);
        });

        public ICommand CreateNewSmallItem_Command => new Command(() =>
        {
            // The new item is numbered one past the current row count: with 3 rows it gets 序号 4.
            打开编辑(new SmallItems("", 类型.ToString()) { 序号 = ItemData.Count + 1 }, "新增");
        });

        /// <summary>
        /// 编辑一行：弹窗改的是它的副本，不保存时列表不变。
        /// </summary>
        public ICommand QuerySmallItemDetail_Command => new Command<SmallItems>(item =>
        {
            打开编辑(new SmallItems(item.名称, item.类型) { Guid = item.Guid, 序号 = item.序号 }, "编辑");
        });

        public ICommand DeleteSmallItem_Command => new Command<SmallItems>(item =>
        {
            BizResult<bool> result = Biz_所有业务.doc_小资料.Delete_小资料(item.Guid);
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                Toast(result.ErrorMessage);
                return;
            }
            RefreshSmallItem_Command.Execute(null);
            MessagingCenter.Send<EditSmallItemViewModel>(this, "DeleteSmallItem");
        });

        /// <summary>
        /// The dialog caption is 操作 followed by Title with 编辑 removed; a Title of 品牌编辑 opened with
        /// 新增 gives 新增品牌. The close handler is attached to the view model that ShowDialog returns.
        /// </summary>
        void 打开编辑(SmallItems item, string 操作)
        {
            ViewModelBase vm = Service_界面跳转.ShowDialog(TitleView, typeof(EditSmallItemViewModel), item, 操作 + Title?.Replace("编辑", ""), false);
            // EditSmallItemViewModel 保存成功后以 SetReturnValue 关闭
            vm.Event_CloseWindow += obj =>
            {
                RefreshSmallItem_Command.Execute(null);
                MessagingCenter.Send<EditSmallItemViewModel>(this, "SaveSmallItem");
            };
        }

        public override void InitializeAsync(object navigationData)
        {
            // The parameter must be a SmallItemsType; any other type throws on the cast.
            类型 = (SmallItemsType)navigationData;
            RefreshSmallItem_Command.Execute(null);
        }
    }
}
