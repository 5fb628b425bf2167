/*
 * Base view model for pages, built on BindableObject so that its title, menu and visibility
 * properties notify bindings. Each ICommand property forwards to a virtual OnEvent_ hook, which
 * subclasses override to react. The two close commands first ask a hook whether the close may go
 * ahead, then call Service_界面跳转. The scan hook checks camera permission through IDevice, opens a
 * CustomScanPage and sends its results to ScanPage_MyOnScanResult. The protected dialog helpers
 * pass their calls to Service_对话框.
 */
using Acr.UserDialogs;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
namespace Frame
{
    using static ToolHepler;

    public abstract class ViewModelBase : BindableObject
    {
        /// <summary>
        /// This flag starts as true so the title shows by default, while every other visibility
        /// flag starts as false.
        /// </summary>
        bool _isShowTitle = true;
        /// <summary>
        /// Each scan command puts a new page in this field, so it only holds the most recently
        /// opened scanner.
        /// </summary>
        private CustomScanPage scanPage;
        #region 命令

        #region 关闭页面
        /// <summary>
        /// The property is expression-bodied, so each read builds a new Command. Execute runs the
        /// async lambda without waiting, so the caller does not wait for the page to close.
        /// </summary>
        public ICommand ClosingWindows_Command => new Command<object>(async (obj) => {
            await ClosingWindowsAsync(obj);
        });

        /// <summary>
        /// obj is ignored. Whether the page closes depends only on the hook's return value.
        /// </summary>
        private async Task ClosingWindowsAsync(object obj)
        {
            //可能是点击了返回按钮
            if (OnEvent_关闭页())
                await Service_界面跳转.CloseWindows();
        }
        /// <summary>
        /// An override can return false to stop the page from closing. The default is true, which
        /// lets it close.
        /// </summary>
        public virtual bool OnEvent_关闭页()
        {
            return true;
        }
        /// <summary>
        /// This works like OnEvent_关闭页, but for ClosingDialog_Command and Service_界面跳转.CloseDialog.
        /// </summary>
        public virtual bool OnEvent_关闭弹窗()
        {
            return true;
        }
        #endregion

        #region 关闭弹窗
        public ICommand ClosingDialog_Command => new Command<object>(async (obj) => {
            await ClosingDialogAsync(obj);
        });

        private async Task ClosingDialogAsync(object obj)
        {
            //可能是点击了返回按钮
            if (OnEvent_关闭弹窗())
                await Service_界面跳转.CloseDialog();
        }
        #endregion
        #region 弹出菜单
        public ICommand PopUpMenu_Command => new Command<object>(async (obj) => {
            await PopUpMenuAsync(obj);
        });

        /// <summary>
        /// The hook is void, and awaiting an already-finished Task.FromResult means this method
        /// finishes synchronously. The same pattern repeats for the query, scan, create, text and
        /// edit commands.
        /// </summary>
        private async Task PopUpMenuAsync(object obj)
        {
            OnEvent_请求弹出菜单列表();

            await Task.FromResult(true);
        }
        #endregion
        #region 查询
        public ICommand QueryMenu_Command => new Command<object>(async (obj) => {
            await QueryMenuAsync(obj);
        });

        private async Task QueryMenuAsync(object obj)
        {
            OnEvent_执行查询命令();

            await Task.FromResult(true);
        }
        #endregion
        #region 扫描
        public ICommand ScanMenu_Command => new Command<object>(async (obj) => {
            await ScanMenuAsync(obj);
        });

        private async Task ScanMenuAsync(object obj)
        {
            // OnEvent_执行扫描命令 is async void, so this call returns at its first await, before the
            // scan page has been shown.
            OnEvent_执行扫描命令();

            await Task.FromResult(true);
        }
        #endregion
        #region 新增
        public ICommand CreateMenu_Command => new Command<object>(async (obj) => {
            await CreateMenuAsync(obj);
        });

        private async Task CreateMenuAsync(object obj)
        {
            OnEvent_执行新增命令();

            await Task.FromResult(true);
        }
        #endregion
        #region 文字菜单
        public ICommand TextMenu_Command => new Command<object>(async (obj) => {
            await TextMenuAsync(obj);
        });

        private async Task TextMenuAsync(object obj)
        {

            OnEvent_执行文字命令();

            await Task.FromResult(true);
        }
        #endregion
        #region 编辑
        public ICommand EditMenu_Command => new Command<object>(async (obj) => {
            await EditMenuAsync(obj);
        });

        private async Task EditMenuAsync(object obj)
        {
            OnEvent_执行编辑命令();

            await Task.FromResult(true);
        }
        #endregion
        //弹出菜单
        public virtual void OnEvent_请求弹出菜单列表()
        {
        }
        //查询
        public virtual void OnEvent_执行查询命令()
        {
        }
        //扫描
        public async virtual void OnEvent_执行扫描命令()
        {
            // If no IDevice instance is returned, the permission check is skipped and the scanner
            // still opens.
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            if (device != null && !device.GrantedCamera())
            {
                Service_对话框.Toast("缺少摄像头权限，请打开权限");
                return;
            }
            // A new page is made on every scan. The handler stays attached to any earlier page,
            // not just the new one.
            scanPage = new CustomScanPage();
            // The handler is subscribed before the page is shown, so every result from it reaches
            // the overridable handler.
            scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
            await Service_界面跳转.ShowWindows(scanPage);
        }

        /// <summary>
        /// By default the scanned code is ignored. Subclasses override this method to use it.
        /// </summary>
        public virtual void ScanPage_MyOnScanResult(string code)
        {

        }

        //新增
        public virtual void OnEvent_执行新增命令()
        {
        }
        //文字菜单
        public virtual void OnEvent_执行文字命令()
        {
        }
        //编辑
        public virtual void OnEvent_执行编辑命令()
        {
        }
        #endregion

        /// <summary>
        /// obj defaults to null, so subscribers must handle closes that carry no return value.
        /// </summary>
        public delegate void DelegateCloseWindow(object obj = null);
        //关闭页面时会触发该事件
        public event DelegateCloseWindow Event_CloseWindow;

        /// <summary>
        /// These read global_Set.Instance on each get but raise no change notification. Bindings
        /// only see the value present when they last read it.
        /// </summary>
        public double IphoneXTopHeight => global_Set.Instance.kNavigationHeight;
        public double ContentHeight => global_Set.Instance.ScreenHeight;
        public Thickness IphoneXBottomHeight => global_Set.Instance.kNavigationBottomMargin;

        /// <summary>
        /// This is a plain auto-property, so assigning it does not notify bindings.
        /// </summary>
        public TopTitleButtonView TitleView { get; set; }


        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            // The setter raises PropertyChanged even when the value is unchanged. The same holds
            // for every property below.
            set { _isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        private bool _IsShowTextMenu;
        public bool IsShowTextMenu
        {
            get { return _IsShowTextMenu; }
            set { _IsShowTextMenu = value; OnPropertyChanged("IsShowTextMenu"); }
        }

        private bool _IsShowEdit;
        public bool IsShowEdit
        {
            get { return _IsShowEdit; }
            set { _IsShowEdit = value; OnPropertyChanged("IsShowEdit"); }
        }

        private bool _isShowMenu;
        public bool IsShowMenu
        {
            get { return _isShowMenu; }
            set { _isShowMenu = value; OnPropertyChanged("IsShowMenu"); }
        }
        private bool _isShowScan;
        public bool IsShowScan
        {
            get { return _isShowScan; }
            set { _isShowScan = value; OnPropertyChanged("IsShowScan"); }
        }

        private bool _isShowQuery;
        public bool IsShowQuery
        {
            get { return _isShowQuery; }
            set { _isShowQuery = value; OnPropertyChanged("IsShowQuery"); }
        }
        private bool _isShowCreate;
        public bool IsShowCreate
        {
            get { return _isShowCreate; }
            set { _isShowCreate = value; OnPropertyChanged("IsShowCreate"); }
        }

        public bool IsShowTitle
        {
            get { return _isShowTitle; }
            set { _isShowTitle = value; OnPropertyChanged("IsShowTitle"); }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>
        /// The collection starts out empty rather than null. Replacing it notifies through the
        /// setter, while adding or removing items notifies through ObservableCollection.
        /// </summary>
        private ObservableCollection<Menubtn> _MenubtnLists = new ObservableCollection<Menubtn>();
        public ObservableCollection<Menubtn> MenubtnLists
        {
            get { return _MenubtnLists; }
            set { _MenubtnLists = value; OnPropertyChanged("MenubtnLists"); }
        }

        private string _MenuText;
        public string MenuText
        {
            get { return _MenuText; }
            set { _MenuText = value; OnPropertyChanged("MenuText"); }
        }

        /// <summary>
        /// 在这里执行页面的主要数据绑定（当页面正式显示并开始加载数据时触发）
        /// </summary>
        public virtual void InitializeAsync(object navigationData)
        {
        }
        /// <summary>
        /// 用于页面关闭时传递参数给前一个页面
        /// </summary>
        public virtual void SetReturnValue(object obj)
        {
            // Raises Event_CloseWindow so the previous page receives obj; a window opened with
            // ShowWindows has no listener.
            Event_CloseWindow?.Invoke(obj);
        }
        /// <summary>
        /// 在这里执行UI布局
        /// </summary>
        public virtual void SetListViewRowHeight()
        {

        }
        public virtual void OnAppearing()
        {
        }
        protected Task ShowMessageAsync(string message, string title, string okText = null)
        {
            return Service_对话框.ShowAlertAsync(message, title, okText);
        }

        protected Task<bool> ShowConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return Service_对话框.ShowConfirmAsync(message, title, okText, cancelText);
        }
        protected Task<string> ActionSheetAsync(string title, string cancel, string destructive, params string[] buttons)
        {
            return Service_对话框.ActionSheetAsync(title, cancel, destructive, buttons);
        }
        /// <summary>
        /// this.GetType() passes the concrete subclass type to Service_对话框, not ViewModelBase.
        /// </summary>
        protected void ActionSheet(TopTitleButtonView titleview, string title, params ActionSheetOption[] buttons)
        {
            Service_对话框.ActionSheetNew(titleview, this.GetType(), title, buttons);
        }
        protected void Toast(string message)
        {
            Service_对话框.Toast(message);
        }
        /// <summary>
        /// The service call takes millis before color, which is the reverse of this method's
        /// parameter order.
        /// </summary>
        protected void Toast(string message, Color color, int millis = 2000)
        {
            Service_对话框.Toast(message, millis, color);
        }

    }
}
