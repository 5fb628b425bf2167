/*
 * Presents goods categories as a two-level picker inside a dialog and sends the chosen category
 * back to whoever opened it. InitializeAsync stores the message key, builds empty lists, loads all
 * categories through RefreshGoodsClass_Command and subscribes to "RefreshGoodsType" so that edits
 * reload the tree. The refresh groups categories by code length into parent entries, each holding
 * its children. Selecting a parent fills Items_下级分类 and clears the child selection.
 * Determine_Command sends the child if one is selected, or else the parent, through
 * MessagingCenter under messagekey, then closes the dialog.
 */
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class SelectGoodsClassViewModel : ViewModelBase
    {
        /// <summary>
		/// 获取设置商品类型数据
		/// </summary>
		private ObservableCollection<ObservableCollection<GoodsTypeQuery>> _GoodsTypeDatas;
        /// <summary>
        /// Bound collection of category groups; it raises change notification only when the whole
        /// collection is replaced.
        /// </summary>
        public ObservableCollection<ObservableCollection<GoodsTypeQuery>> GoodsTypeDatas
        {
            get { return _GoodsTypeDatas; }
            set
            {
                _GoodsTypeDatas = value;
                this.OnPropertyChanged("GoodsTypeDatas");
            }
        }

        /// <summary>
		/// 获取设置上级分类
		/// </summary>
		private ObservableCollection<GoodsType上级> _Items_上级分类;
        /// <summary>
        /// Parent groups built by RefreshGoodsClass_Command; each entry holds its parent category
        /// and its child list.
        /// </summary>
        public ObservableCollection<GoodsType上级> Items_上级分类
        {
            get { return _Items_上级分类; }
            set
            {
                _Items_上级分类 = value;
                this.OnPropertyChanged("Items_上级分类");
            }
        }

        /// <summary>
		/// 获取设置当前下级分类
		/// </summary>
		private ObservableCollection<GoodsTypeQuery> _Items_下级分类;
        /// <summary>
        /// Children of the currently selected parent, copied from that group's 子级分类 by
        /// SelectedSuperior_Command.
        /// </summary>
        public ObservableCollection<GoodsTypeQuery> Items_下级分类
        {
            get { return _Items_下级分类; }
            set
            {
                _Items_下级分类 = value;
                this.OnPropertyChanged("Items_下级分类");
            }
        }

        /// <summary>
		/// 获取设置当前查看的上级分类
		/// </summary>
		private GoodsType上级 _SelectNow_上级分类;
        public GoodsType上级 SelectNow_上级分类
        {
            get { return _SelectNow_上级分类; }
            set
            {
                _SelectNow_上级分类 = value;
                this.OnPropertyChanged("SelectNow_上级分类");
            }
        }


        /// <summary>
		/// 获取设置当前查看的下级分类
		/// </summary>
		private GoodsTypeQuery _SelectNow_下级分类;
        /// <summary>
        /// When set, it takes priority over the parent selection in both editing and confirmation.
        /// </summary>
        public GoodsTypeQuery SelectNow_下级分类
        {
            get { return _SelectNow_下级分类; }
            set
            {
                _SelectNow_下级分类 = value;
                this.OnPropertyChanged("SelectNow_下级分类");
            }
        }

        /// <summary>
		/// 获取设置注册订阅的key
		/// </summary>
		private string _messagekey;
        /// <summary>
        /// Message name passed to MessagingCenter.Send in Determine_Command, so the opener must
        /// subscribe with the same string to receive the result.
        /// </summary>
        public string messagekey
        {
            get { return _messagekey; }
            set
            {
                _messagekey = value;
                this.OnPropertyChanged("messagekey");
            }
        }

        /// <summary>
		/// 新增商品分类命令
		/// </summary>
		public ICommand AddGoodsClass_Command
        {
            // Each read of this property builds a new Command instance.
            get
            {
                return new Command(async (obj) =>
                {
                    // With no parent selected, the editor opens with null data; otherwise it
                    // receives the selected parent's 分类ID.
                    if (this.SelectNow_上级分类 == null)
                    { await Service_导航.ShowDialog(typeof(EditGoodsClassViewModel), null, "新增商品分类"); }
                    else
                    { Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), this.SelectNow_上级分类.父级分类.分类ID, "新增商品分类", false); }

                });
            }
        }

        /// <summary>
		/// 选中编辑命令
		/// </summary>
		public ICommand EditGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The child selection wins, and the parent group is the fallback; if neither
                    // is set, the user gets a toast and no dialog opens.
                    if (this.SelectNow_下级分类 != null)
                    { Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), this.SelectNow_下级分类, "编辑商品分类", false); }
                    else
                    {
                        if (this.SelectNow_上级分类 == null)
                        { this.Toast("请选择要编辑的商品分类！"); return; }

                        Service_界面跳转.ShowDialog(this.TitleView, typeof(EditGoodsClassViewModel), this.SelectNow_上级分类, "编辑商品分类", false);
                    }
                });
            }
        }

        /// <summary>
		/// 刷新商品分类命令
		/// </summary>
		public ICommand RefreshGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Setting the child list to null drops the previous children;
                    // SelectedSuperior_Command recreates the list on the next selection.
                    Items_下级分类 = null;
                    if (this.Items_上级分类 == null)
                    { this.Items_上级分类 = new ObservableCollection<GoodsType上级>(); }
                    this.Items_上级分类.Clear();


                    // An empty filter string is passed to the category query. An error message or
                    // an empty result stops the refresh and leaves the parent list empty.
                    BizResult<IList<GoodsTypeQuery>> biz_result = Biz_所有业务.doc_商品.Query_商品分类("");
                    if (!string.IsNullOrEmpty(biz_result.ErrorMessage))
                    {
                        this.Toast(biz_result.ErrorMessage);
                        return;
                    }
                    if (biz_result.Result_Data == null || biz_result.Result_Data.Count < 1)
                    {
                        this.Toast("未能搜索到该商品分类。");
                        return;
                    }


                    // The first pass collects the parents, and the second attaches the children.
                    // Children are placed only after all parents exist, so the order of the query
                    // results does not matter.
                    var _allCalss = new ObservableCollection<GoodsTypeQuery>();
                    _allCalss.AddRange(biz_result.Result_Data);

                    //获取上级分类
                    foreach (var item in _allCalss)
                    {
                        // A code length of 3 marks a parent category. Codes of any length other
                        // than 3 or 6 appear in neither level.
                        if (item.分类编号.Length == 3)
                        {
                            var up_ = new GoodsType上级();
                            up_.父级分类 = item;
                            up_.子级分类 = new ObservableCollection<GoodsTypeQuery>();
                            this.Items_上级分类.Add(up_);
                        }
                    }


                    //获取下级分类
                    foreach (var items in _allCalss)
                    {
                        if (items.分类编号.Length == 6)
                        {
                            foreach (var set in this.Items_上级分类)
                            {
                                // A child is matched on its first three characters; for example,
                                // code "001002" is added under the parent whose code is "001". If
                                // two parents share a code, the child is added to both, and a
                                // child with no matching parent is dropped.
                                string str3 = items.分类编号.Substring(0, 3);
                                if (set.父级分类.分类编号.Equals(str3))
                                { set.子级分类.Add(items); }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
		/// 选中上级分类命令
		/// </summary>
		public ICommand SelectedSuperior_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The list is recreated here because RefreshGoodsClass_Command sets it to
                    // null.
                    if (this.Items_下级分类 == null)
                    { this.Items_下级分类 = new ObservableCollection<GoodsTypeQuery>(); }
                    this.Items_下级分类.Clear();

                    // The child selection is cleared so that a child of a different parent cannot
                    // stay selected.
                    this.SelectNow_下级分类 = null;

                    // obj must be a GoodsType上级, and the cast throws otherwise.
                    this.SelectNow_上级分类 = (GoodsType上级)obj;
                    this.Items_下级分类.AddRange(this.SelectNow_上级分类.子级分类);
                });
            }
        }

        /// <summary>
		/// 选中子类命令
		/// </summary>
		public ICommand SelectedChildren_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    this.SelectNow_下级分类 = (GoodsTypeQuery)obj;
                });
            }
        }

        /// <summary>
		/// 确定命令
		/// </summary>
		public ICommand Determine_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The result is always a GoodsTypeQuery: either the selected child or the
                    // selected parent's own 父级分类 record. The dialog closes only after the message
                    // is sent.
                    if (this.SelectNow_下级分类 != null)
                    {
                        MessagingCenter.Send<SelectGoodsClassViewModel, GoodsTypeQuery>(this, this.messagekey, this.SelectNow_下级分类);
                        await Service_界面跳转.CloseDialog();
                    }
                    else
                    {
                        if (this.SelectNow_上级分类 == null)
                        { this.Toast("请选择商品分类！"); return; }
                        else
                        {
                            MessagingCenter.Send<SelectGoodsClassViewModel, GoodsTypeQuery>(this, this.messagekey, this.SelectNow_上级分类.父级分类);
                            await Service_界面跳转.CloseDialog();
                        }
                    }
                });
            }
        }


        public override void InitializeAsync(object navigationData)
        {
            base.InitializeAsync(navigationData);

            // navigationData must not be null, because ToString is called on it; its text becomes
            // the reply key.
            this.messagekey = navigationData.ToString();

            this.IsShowCreate = true;
            this.IsShowEdit = true;

            // Both lists are created before the refresh runs, so the bindings have collections
            // even if the query fails.
            this.Items_上级分类 = new ObservableCollection<GoodsType上级>();
            this.Items_下级分类 = new ObservableCollection<GoodsTypeQuery>();

            RefreshGoodsClass_Command.Execute(null);
            // The subscription is registered after the first load; each later "RefreshGoodsType"
            // message from EditGoodsClassViewModel reloads the whole tree.
            do_注册消息订阅();
        }

        public SelectGoodsClassViewModel()
        {
            // The toolbar buttons reuse the same commands as the add and edit events below.
            this.MenubtnLists.Add(new Menubtn("jiahao.png", true, this.AddGoodsClass_Command));
            this.MenubtnLists.Add(new Menubtn("pencil.png", true, this.EditGoodsClass_Command));
        }


        /// <summary>
        /// Removes the "RefreshGoodsType" subscription that do_注册消息订阅 registered for this instance.
        /// </summary>
        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType");
        }

        private void do_注册消息订阅()
        {
            MessagingCenter.Subscribe<EditGoodsClassViewModel>(this, "RefreshGoodsType", (sender) =>
            {
                RefreshGoodsClass_Command.Execute(null);
            });
        }

        /// <summary>
        /// Base-class hooks for add and edit are routed to the same commands the toolbar buttons
        /// use, so both paths behave identically.
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            this.AddGoodsClass_Command.Execute(null);
        }
        public override void OnEvent_执行编辑命令()
        {
            this.EditGoodsClass_Command.Execute(null);
        }

    }
}
