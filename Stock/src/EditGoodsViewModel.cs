/*
 * Backs a page for adding or editing one goods record through data binding. InitializeAsync must
 * run first: it creates the brand and unit lists, subscribes to messages and then either leaves
 * the form blank for a new item (obj null) or copies a GoodsAndGoodsType into the bound
 * properties. Commands change those properties from the scanner, the photo picker, the class
 * selector and the small-item editor, whose results come back through events or MessagingCenter
 * messages. SaveGoods_Command copies every property into a Save_Goods for the business layer, and
 * both save and delete send "RefreshGoods" and close the page on success. OnEvent_关闭页 removes the
 * three subscriptions that do_注册消息 made.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 编辑商品资料
    /// </summary>
    public partial class EditGoodsView : BaseContentPage
    {
    }

    /// <summary>
    /// Each bound property raises OnPropertyChanged with its own name as a string literal, so
    /// renaming a property also means changing that literal or bindings stop updating.
    /// </summary>
    public class EditGoodsViewModel : Frame.ViewModelBase
    {
        /// <summary>
        /// Set by InputScan_Command each time it runs; a fresh page is created and its result event
        /// is wired to ScanPage_MyOnScanResult, which writes the scanned code into 条码.
        /// </summary>
        private CustomScanPage scanPage;

        #region 变量 

        /// <summary>
        /// 单位集合
        /// </summary>
        private ObservableCollection<SmallItems> _单位List;
        /// <summary>
        /// 品牌集合
        /// </summary>
        private ObservableCollection<SmallItems> _品牌List;
        /// <summary>
        /// 当前品牌
        /// </summary>
        private SmallItems _品牌_Now;
        /// <summary>
        /// 图片
        /// </summary>
        private ImageSource _商品图片;
        /// <summary>
        /// 图片数组
        /// </summary>
        private byte[] _商品图片byte;
        /// <summary>
        /// 单位
        /// </summary>
        private SmallItems _单位_Now;
        /// <summary>
        /// 品名
        /// </summary>
        private string _品名;
        /// <summary>
        /// 条码
        /// </summary>
        private string _条码;
        /// <summary>
        /// 规格
        /// </summary>
        private string _规格;
        /// <summary>
        /// 参考价2
        /// </summary>
        private decimal _参考价2;
        /// <summary>
        /// 参考价3
        /// </summary>
        private decimal _参考价3;
        /// <summary>
        /// 零售价
        /// </summary>
        private decimal _零售价;
        /// <summary>
        /// 参考售价
        /// </summary>
        private decimal _参考售价;
        /// <summary>
        /// 特价
        /// </summary>
        private decimal _特价;
        /// <summary>
        /// 库存预警线
        /// </summary>
        private decimal _预警下限;
        /// <summary>
        /// 是否特价商品
        /// </summary>
        private int _是否特价商品;
        /// <summary>
        /// 已停用
        /// </summary>
        private int _已停用;
        /// <summary>
        /// 商品分类
        /// </summary>
        private GoodsType _商品分类;
        /// <summary>
        /// 商品备注
        /// </summary>
        private string _商品备注;
        /// <summary>
        /// 拼音助记
        /// </summary>
        private string _拼音码;
        /// <summary>
        /// 商家编码
        /// </summary>
        private string _商家编码;
        /// <summary>
        /// 普通限价
        /// </summary>
        private decimal _普通限价;
        /// <summary>
        /// 最低限价
        /// </summary>
        private decimal _最低限价;
        /// <summary>
        /// 默认进价
        /// </summary>
        private decimal _默认进价;
        /// <summary>
        /// 商品折扣
        /// </summary>
        private decimal _商品折扣;
        /// <summary>
        /// 积分金额
        /// </summary>
        private decimal _积分金额;
        /// <summary>
        /// 不计算库存
        /// </summary>
        private int _不计算库存;
        /// <summary>
        /// 商品Id
        /// </summary>
        private int _商品Id;
        /// <summary>
        /// 是否编辑小资料权限
        /// </summary>
        private bool _is_Have小资料编辑权;

        #endregion



        #region 属性

        /// <summary>
        /// 照片
        /// </summary>
        public ICommand SelectPicture_Command
        {
            get
            {
                // Like every command property here, the getter builds a new Command on each read;
                // the returned task is discarded, and Do_SelectPicture swallows its own
                // exceptions.
                return new Command((obj) =>
                {
                    _ = Do_SelectPicture();
                });
            }
        }
        /// <summary>
        /// 扫描
        /// </summary>
        public ICommand InputScan_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The camera permission is only checked when a device service instance is
                    // resolved; if none is found, the scanner opens without the check.
                    IDevice _idevice = ToolHepler.Get_接口对应的实例<IDevice>();
                    if (_idevice != null && !_idevice.GrantedCamera())
                    {
                        Service_对话框.Toast("缺少摄像头权限，请打开权限");
                        return;
                    }
                    scanPage = new CustomScanPage();
                    // The scanned code is not returned by ShowWindows; it arrives later through
                    // this event.
                    scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
                    await Service_界面跳转.ShowWindows(scanPage);
                });
            }
        }
        /// <summary>
        /// 选择商品分类
        /// </summary>
        public ICommand SelectGoodsClass_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The chosen class does not come back from this call; it arrives as the
                    // "SelectGoodsClassInEdit" message handled in do_注册消息, so that message name
                    // must match the one passed here.
                    Service_界面跳转.ShowDialog(TitleView, typeof(SelectGoodsClassViewModel), "SelectGoodsClassInEdit", "选择商品分类", false);
                });
            }
        }
        /// <summary>
        /// 创建拼音码
        /// </summary>
        public ICommand CreatePYM_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // With an empty name the existing 拼音码 is left unchanged rather than cleared.
                    if (string.IsNullOrEmpty(品名))
                    {
                        return;
                    }
                    拼音码 = ToolHepler.Get_拼音码(品名);
                });
            }
        }
        /// <summary>
        /// 小资料编辑品牌
        /// </summary>
        public ICommand EditGoods品牌_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    SmallItemsType _80小资料类别 = SmallItemsType.商品品牌;
                    // Edits made in that window reach this page through the "SaveSmallItem" and
                    // "DeleteSmallItem" messages, which trigger both refresh commands.
                    await Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), _80小资料类别, false, "编辑商品品牌");
                });
            }
        }
        /// <summary>
        /// 刷新品牌
        /// </summary>
        public ICommand Refresh品牌_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // The current selection is remembered before the list is emptied so it can be
                    // chosen again afterwards, matched by 名称 rather than by object reference.
                    SmallItems _oldSelected = this.品牌_Now;
                    this.品牌List.Clear();
                    BizResult<IList<SmallItems>> _小资料List = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品品牌, "");
                    // On a query error the list stays empty and 品牌_Now keeps the old object, which
                    // is then no longer one of the list items.
                    if (!string.IsNullOrEmpty(_小资料List.ErrorMessage))
                    {
                        this.Toast(_小资料List.ErrorMessage);
                        return;
                    }
                    else
                    {
                        this.品牌List.AddRange(_小资料List.Result_Data);
                    }
                    if (_oldSelected != null)
                    {
                        // There is no break, so if several brands share the remembered name the
                        // last one wins; if none match, 品牌_Now is left as the old object.
                        for (int i = 0; i < 品牌List.Count; i++)
                        {
                            if (this.品牌List[i].名称.Equals(_oldSelected.名称))
                            {
                                品牌_Now = this.品牌List[i];
                            }
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 小资料编辑单位
        /// </summary>
        public ICommand EditGoods单位_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    SmallItemsType _80小资料类别 = SmallItemsType.商品单位;
                    await Service_界面跳转.ShowWindows(typeof(SmallItemViewModel), _80小资料类别, false, "编辑商品单位");
                });
            }
        }
        /// <summary>
        /// 刷新单位
        /// </summary>
        public ICommand Refresh单位_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Same restore-by-name pattern as Refresh品牌_Command: remember the selection,
                    // reload the list, then pick the last item whose 名称 equals the old one.
                    SmallItems _oldSelected = this.单位_Now;
                    this.单位List.Clear();
                    BizResult<IList<SmallItems>> _小资料List = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品单位, "");
                    if (!string.IsNullOrEmpty(_小资料List.ErrorMessage))
                    {
                        this.Toast(_小资料List.ErrorMessage);
                        return;
                    }
                    else
                    {
                        this.单位List.AddRange(_小资料List.Result_Data);
                    }
                    if (_oldSelected != null)
                    {
                        for (int i = 0; i < 单位List.Count; i++)
                        {
                            if (this.单位List[i].名称.Equals(_oldSelected.名称))
                            {
                                单位_Now = this.单位List[i];
                            }
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 保存修改
        /// </summary>
        public ICommand SaveGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // 品名 is the only field required before saving; every other field may be empty
                    // or zero.
                    if (string.IsNullOrEmpty(品名))
                    {
                        this.Toast("请输入品名");
                        return;
                    }
                    // A blank mnemonic is generated from 品名 at save time, so a record is never
                    // sent with an empty 拼音码 when 品名 is set.
                    if (string.IsNullOrEmpty(拼音码))
                    {
                        拼音码 = ToolHepler.Get_拼音码(品名);
                    }

                    Save_Goods _save = new Save_Goods();
                    // When no unit or brand is selected, the matching Save_Goods field is simply
                    // not assigned.
                    if (this.单位_Now != null)
                    {
                        _save.单位 = this.单位_Now.名称;
                    }
                    if (this.品牌_Now != null)
                    {
                        _save.品牌 = this.品牌_Now.名称;
                    }
                    _save.默认进价 = this.默认进价;
                    _save.预警下限 = this.预警下限;
                    _save.零售价 = this.零售价;
                    _save.规格 = this.规格;
                    _save.积分金额 = this.积分金额;
                    _save.特价 = this.特价;
                    _save.条码 = this.条码;
                    _save.最低限价 = this.最低限价;
                    _save.拼音码 = this.拼音码;
                    _save.普通限价 = this.普通限价;
                    _save.是否特价商品 = this.是否特价商品;
                    _save.已停用 = this.已停用;
                    _save.商家编码 = this.商家编码;
                    _save.商品折扣 = this.商品折扣;
                    _save.商品备注 = this.商品备注;
                    // For a new item InitializeAsync never sets 商品Id, so the default 0 is sent
                    // here.
                    _save.商品ID = this.商品Id;
                    _save.品名 = this.品名;
                    // Only the class number is sent; with no class chosen, 分类编号 is left
                    // unassigned.
                    if (this.商品分类 != null)
                    {
                        _save.分类编号 = this.商品分类.分类编号;
                    }
                    _save.参考售价 = this.参考售价;
                    _save.参考价3 = this.参考价3;
                    _save.参考价2 = this.参考价2;
                    _save.不计算库存 = this.不计算库存;
                    IDevice _device = ToolHepler.Get_接口对应的实例<IDevice>();
                    // The picture is sent only when bytes exist; because InitializeAsync also
                    // fills 商品图片byte from the stored picture, an unchanged existing picture is
                    // compressed and resent on every save.
                    if (商品图片byte != null && 商品图片byte.Count() != 0)
                    {
                        _save.图片 = Convert.ToBase64String(_device.CompressImage(商品图片byte));//图片压缩下
                    }
                    BizResult<bool> _保存商品 = Biz_所有业务.doc_商品.Save_商品(_save);
                    if (!string.IsNullOrEmpty(_保存商品.ErrorMessage))
                    {
                        this.Toast(_保存商品.ErrorMessage);
                        return;
                    }
                    else
                    {
                        // If the call reports no error but returns false, no message is shown and
                        // the page stays open.
                        if (_保存商品.Result_Data)
                        {
                            this.Toast("保存成功!");
                            // The message is sent before the window closes so the subscribers
                            // listening for "RefreshGoods" can reload the list.
                            MessagingCenter.Send(this, "RefreshGoods");
                            await Service_界面跳转.CloseWindows();
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 删除资料
        /// </summary>
        public ICommand DeleteGoods_Command
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Deletes by 商品Id alone; the page fields are not consulted.
                    BizResult<bool> _assemble = Biz_所有业务.doc_商品.Delete_商品资料(商品Id);
                    if (!string.IsNullOrEmpty(_assemble.ErrorMessage))
                    {
                        this.Toast(_assemble.ErrorMessage);
                        return;
                    }
                    // Success mirrors saving: notify "RefreshGoods" and close; a false result
                    // without an error message gets its own toast.
                    if (_assemble.Result_Data)
                    {
                        MessagingCenter.Send(this, "RefreshGoods");
                        await Service_界面跳转.CloseWindows();
                    }
                    else
                    {
                        this.Toast("商品删除失败");
                    }
                });
            }
        }
        /// <summary>
        /// 单位集合
        /// </summary>
        public ObservableCollection<SmallItems> 单位List
        {
            get
            {
                return _单位List;
            }
            set
            {
                _单位List = value;
                this.OnPropertyChanged("单位List");
            }
        }
        /// <summary>
        ///品牌集合
        /// </summary>
        public ObservableCollection<SmallItems> 品牌List
        {
            get
            {
                return _品牌List;
            }
            set
            {
                _品牌List = value;
                this.OnPropertyChanged("品牌List");
            }
        }
        /// <summary>
        /// 当前品牌
        /// </summary>
        public SmallItems 品牌_Now
        {
            get
            {
                return _品牌_Now;
            }
            set
            {
                _品牌_Now = value;
                OnPropertyChanged("品牌_Now");
            }
        }
        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource 商品图片
        {
            // Display-only image; the bytes that are saved live separately in 商品图片byte and must be
            // kept in step with it.
            get { return _商品图片; }
            set
            {
                _商品图片 = value;
                OnPropertyChanged("商品图片");
            }
        }
        /// <summary>
        /// 图片数组
        /// </summary>
        public byte[] 商品图片byte
        {
            // Raw image bytes used by SaveGoods_Command; null or empty means no picture is
            // uploaded.
            set
            {
                _商品图片byte = value;
                OnPropertyChanged("商品图片byte");
            }
            get { return _商品图片byte; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public SmallItems 单位_Now
        {
            get
            {
                return _单位_Now;
            }
            set
            {
                _单位_Now = value;
                OnPropertyChanged("单位_Now");
            }
        }
        /// <summary>
        /// 品名
        /// </summary>
        public string 品名
        {
            get
            {
                return _品名;
            }
            set
            {
                _品名 = value;
                OnPropertyChanged("品名");
            }
        }
        /// <summary>
        /// 条码
        /// </summary>
        public string 条码
        {
            get
            {
                return _条码;
            }
            set
            {
                _条码 = value;
                OnPropertyChanged("条码");
            }
        }
        /// <summary>
        /// 规格
        /// </summary>
        public string 规格
        {
            get
            {
                return _规格;
            }
            set
            {
                _规格 = value;
                OnPropertyChanged("规格");
            }
        }
        /// <summary>
        /// 参考价2
        /// </summary>
        public decimal 参考价2
        {
            get
            {
                return _参考价2;
            }
            set
            {
                _参考价2 = value;
                OnPropertyChanged("参考价2");
            }
        }
        /// <summary>
        /// 参考价3
        /// </summary>
        public decimal 参考价3
        {
            get
            {
                return _参考价3;
            }
            set
            {
                _参考价3 = value;
                OnPropertyChanged("参考价3");
            }
        }
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal 零售价
        {
            get
            {
                return _零售价;
            }
            set
            {
                _零售价 = value;
                OnPropertyChanged("零售价");
            }
        }
        /// <summary>
        /// 参考售价
        /// </summary>
        public decimal 参考售价
        {
            get
            {
                return _参考售价;
            }
            set
            {
                _参考售价 = value;
                OnPropertyChanged("参考售价");
            }
        }
        /// <summary>
        /// 特价
        /// </summary>
        public decimal 特价
        {
            set
            {
                _特价 = value;
                OnPropertyChanged("特价");
            }
            get { return _特价; }
        }
        /// <summary>
        /// 库存预警线
        /// </summary>
        public decimal 预警下限
        {
            set
            {
                _预警下限 = value;
                OnPropertyChanged("预警下限");
            }
            get
            {
                return _预警下限;
            }
        }
        /// <summary>
        /// 是否特价商品
        /// </summary>
        public int 是否特价商品
        {
            // Kept as an int flag and passed through to Save_Goods unchanged, like 已停用 and 不计算库存.
            set
            {
                _是否特价商品 = value;
                OnPropertyChanged("是否特价商品");
            }
            get
            {
                return _是否特价商品;
            }
        }
        /// <summary>
        /// 已停用
        /// </summary>
        public int 已停用
        {
            set
            {
                _已停用 = value;
                OnPropertyChanged("已停用");
            }
            get
            {
                return _已停用;
            }
        }
        /// <summary>
        /// 商品分类
        /// </summary>
        public GoodsType 商品分类
        {
            set
            {
                _商品分类 = value;
                OnPropertyChanged("商品分类");
            }
            get
            {
                return _商品分类;
            }
        }
        /// <summary>
        /// 商品备注
        /// </summary>
        public string 商品备注
        {
            set
            {
                _商品备注 = value;
                OnPropertyChanged("商品备注");
            }
            get { return _商品备注; }
        }
        /// <summary>
        /// 拼音助记
        /// </summary>
        public string 拼音码
        {
            get
            {
                return _拼音码;
            }
            set
            {
                _拼音码 = value;
                OnPropertyChanged("拼音码");
            }
        }
        /// <summary>
        /// 商家编码
        /// </summary>
        public string 商家编码
        {
            get
            {
                return _商家编码;
            }
            set
            {
                _商家编码 = value;
                OnPropertyChanged("商家编码");
            }
        }
        /// <summary>
        /// 普通限价
        /// </summary>
        public decimal 普通限价
        {
            get
            {
                return _普通限价;
            }
            set
            {
                _普通限价 = value;
                OnPropertyChanged("普通限价");
            }
        }
        /// <summary>
        /// 最低限价
        /// </summary>
        public decimal 最低限价
        {
            set
            {
                _最低限价 = value;
                OnPropertyChanged("最低限价");
            }
            get
            {
                return _最低限价;
            }
        }
        /// <summary>
        /// 默认进价
        /// </summary>
        public decimal 默认进价
        {
            set
            {
                _默认进价 = value;
                OnPropertyChanged("默认进价");
            }
            get
            {
                return _默认进价;
            }
        }
        /// <summary>
        /// 商品折扣
        /// </summary>
        public decimal 商品折扣
        {
            set
            {
                _商品折扣 = value;
                OnPropertyChanged("商品折扣");
            }
            get
            {
                return _商品折扣;
            }
        }
        /// <summary>
        /// 积分金额
        /// </summary>
        public decimal 积分金额
        {
            set
            {
                _积分金额 = value;
                OnPropertyChanged("积分金额");
            }
            get
            {
                return _积分金额;
            }
        }
        /// <summary>
        /// 不计算库存
        /// </summary>
        public int 不计算库存
        {
            set
            {
                _不计算库存 = value;
                OnPropertyChanged("不计算库存");
            }
            get
            {
                return _不计算库存;
            }
        }
        /// <summary>
        /// 商品Id
        /// </summary>
        public int 商品Id
        {
            set
            {
                _商品Id = value;
                OnPropertyChanged("商品Id");
            }
            get
            {
                return _商品Id;
            }
        }
        /// <summary>
        /// 是否编辑小资料权限
        /// </summary>
        public bool is_Have小资料编辑权
        {
            // Filled from the operator's rights in InitializeAsync.
            get { return _is_Have小资料编辑权; }
            set
            {
                _is_Have小资料编辑权 = value;
                OnPropertyChanged("is_Have小资料编辑权");
            }
        }

        /// <summary>
        /// isZheKou and isXuanDing are set from the global 售价方案 in InitializeAsync; at most one of
        /// them is true, and both stay false for any other scheme value.
        /// </summary>
        private bool _isZheKou;
        public bool isZheKou
        {
            get { return _isZheKou; }
            set
            {
                _isZheKou = value;
                OnPropertyChanged("isZheKou");
            }
        }
        private bool _isXuanDing;
        public bool isXuanDing
        {
            get { return _isXuanDing; }
            set
            {
                _isXuanDing = value;
                OnPropertyChanged("isXuanDing");
            }
        }
        #endregion
        /// <summary>
        /// Runs once per page with obj null for a new item, or a GoodsAndGoodsType for editing; the
        /// lists must exist before any refresh or save command runs, because those commands use
        /// them.
        /// </summary>
        public override void InitializeAsync(object obj)
        {
            // Adds the delete button to the page menu; in new mode it is hidden again further
            // down.
            this.MenubtnLists.Add(new Menubtn("whitedelete.png", true, DeleteGoods_Command));
            isZheKou = false;
            isXuanDing = false;
            // Uses Xamarin.Forms' implicit conversion from a file name string to ImageSource,
            // showing a placeholder until a real picture is loaded or chosen.
            商品图片 = "zanwutupian.png";
            // Only the two exact strings "选定价格" and "折扣计算" switch a flag on.
            if (global_Set.Instance.seriviceGlobalSet.售价方案== "选定价格")
            {
                isXuanDing = true;
            }
            else if (global_Set.Instance.seriviceGlobalSet.售价方案== "折扣计算")
            {
                isZheKou = true;
            }

            #region 编辑用到的
            // Subscriptions are made before any early return, so even when loading fails they
            // exist and must be removed by OnEvent_关闭页.
            do_注册消息();
            is_Have小资料编辑权 = Biz_所有业务.sys_操作员.isHaveRight_菜单_基本资料();
            品牌List = new ObservableCollection<SmallItems>();
            单位List = new ObservableCollection<SmallItems>();
            // A brand query error returns at once, so units are not loaded and an existing item's
            // fields are not filled in.
            BizResult<IList<SmallItems>> _品牌 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品品牌, "");
            if (!string.IsNullOrEmpty(_品牌.ErrorMessage))
            {
                this.Toast(_品牌.ErrorMessage);
                return;
            }
            else
            {
                if (_品牌.Result_Data != null && _品牌.Result_Data.Count > 0)
                {
                    this.品牌List.AddRange(_品牌.Result_Data);
                }
            }
            // Same as the brand load; an error here also stops the method before the record's
            // values are copied into the properties.
            BizResult<IList<SmallItems>> _单位 = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.商品单位, "");
            if (!string.IsNullOrEmpty(_单位.ErrorMessage))
            {
                this.Toast(_单位.ErrorMessage);
                return;
            }
            else
            {
                if (_单位.Result_Data != null && _单位.Result_Data.Count > 0)
                {
                    this.单位List.AddRange(_单位.Result_Data);
                }
            }

            #endregion


            // New-item mode hides every menu button, including delete, and asks the view to focus
            // the name entry.
            if (obj == null) //新增
            {
                foreach (var item in this.MenubtnLists)
                {
                    item.Is_是否显示 = false;
                }
                MessagingCenter.Send(this, "focusGoodsName");
                return;
            }
            // The cast throws if obj is anything other than a GoodsAndGoodsType.
            GoodsAndGoodsType goodsType = (GoodsAndGoodsType)obj;
            this.不计算库存 = goodsType.goods.不计算库存;
            this.参考价2 = goodsType.goods.参考价2;
            this.参考价3 = goodsType.goods.参考价3;
            this.参考售价 = goodsType.goods.参考售价;
            this.品名 = goodsType.goods.品名;
            this.商品Id = goodsType.goods.商品ID;
            this.商品备注 = goodsType.goods.商品备注;
            this.商品折扣 = goodsType.goods.商品折扣;
            this.商家编码 = goodsType.goods.商家编码;
            this.已停用 = goodsType.goods.已停用;
            this.是否特价商品 = goodsType.goods.是否特价商品;
            this.普通限价 = goodsType.goods.普通限价;
            this.最低限价 = goodsType.goods.最低限价;
            this.条码 = goodsType.goods.条码;
            this.拼音码 = goodsType.goods.拼音码;
            this.特价 = goodsType.goods.特价;
            this.积分金额 = goodsType.goods.积分金额;
            this.规格 = goodsType.goods.规格;
            this.零售价 = goodsType.goods.零售价;
            this.预警下限 = goodsType.goods.预警下限;
            this.默认进价 = goodsType.goods.默认进价;

            this.商品分类 = goodsType.goodsType;
            if (!string.IsNullOrEmpty(goodsType.picture))
            {
                // The stored picture is a Base64 string; the decoded bytes are kept so saving
                // resends them.
                商品图片byte = Convert.FromBase64String(goodsType.picture);
                var image = DataTypeParse.BytesToStream(商品图片byte);
                // The lambda returns the same stream instance on every call instead of creating a
                // new one.
                商品图片 = ImageSource.FromStream(() => { return image; });
            }
            // Selects the brand whose 名称 equals the record's 品牌; the last match wins, and with no
            // match 品牌_Now stays null.
            for (int i = 0; i < 品牌List.Count; i++)
            {
                if (品牌List[i].名称.Equals(goodsType.goods.品牌))
                {
                    品牌_Now = 品牌List[i];
                }
            }
            // Same name matching for the unit; an unknown unit name leaves 单位_Now null.
            for (int i = 0; i < 单位List.Count; i++)
            {
                if (单位List[i].名称.Equals(goodsType.goods.单位))
                {
                    单位_Now = 单位List[i];
                }
            }
        }

        /// <summary>
        /// 注消消息
        /// </summary>
        private void do_注销消息()
        {
            // The type arguments and message names must match those in do_注册消息 exactly, otherwise
            // MessagingCenter leaves that subscription in place.
            MessagingCenter.Unsubscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInEdit");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "DeleteSmallItem");
            MessagingCenter.Unsubscribe<EditSmallItemViewModel>(this, "SaveSmallItem");
        }
        /// <summary>
        /// 注册消息
        /// </summary>
        private void do_注册消息()
        {
            // The selector's GoodsTypeQuery is copied field by field into a new GoodsType; saving
            // later reads only 分类编号 from it.
            MessagingCenter.Subscribe<SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInEdit", async (sender, arg) =>
            {
                this.商品分类 = new GoodsType();
                this.商品分类.上级ID = arg.上级ID;
                this.商品分类.分类ID = arg.分类ID;
                this.商品分类.分类编号 = arg.分类编号;
                this.商品分类.名称 = arg.名称;
                this.商品分类.序号 = arg.序号;
            });
            // The message does not say whether a brand or a unit changed, so both lists are
            // reloaded with their selections kept by name.
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "DeleteSmallItem", async (sender) =>
            {
                Refresh品牌_Command.Execute(null);
                Refresh单位_Command.Execute(null);
            });
            MessagingCenter.Subscribe<EditSmallItemViewModel>(this, "SaveSmallItem", async (sender) =>
            {
                Refresh品牌_Command.Execute(null);
                Refresh单位_Command.Execute(null);
            });
        }

        /// <summary>
        /// Called by the scan page's event; it overwrites any barcode the user typed.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            条码 = code;
        }

        /// <summary>
        /// Removes the message subscriptions so a closed page no longer reacts to class selection
        /// or small-item edits.
        /// </summary>
        public override bool OnEvent_关闭页()
        {
            this.do_注销消息();
            return true;
        }

        /// <summary>
        /// 弹出菜单列表
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            // The popup offers a single "删除" option that runs the same DeleteGoods_Command as the
            // menu button.
            Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption("删除", () =>
            {
                this.DeleteGoods_Command.Execute(null);
            }
                ));
        }

        /// <summary>
        /// 选择图片
        /// </summary>
        /// <returns></returns>
        private async Task Do_SelectPicture()
        {
            // Any exception raised here is swallowed with no message to the user.
            try
            {
                Service_对话框.ActionSheet(this.GetType(), "", new ActionSheetOption("拍照", async () =>
                {
                    // Both camera availability and photo-taking support are needed; otherwise the
                    // user only gets a toast.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        this.Toast("未找到可用摄像头");
                        return;
                    }
                    // Medium size lowers resolution before the later compression in
                    // SaveGoods_Command; the photo is stored under a fixed directory and file
                    // name.
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium,
                        Directory = "SjBIdrPics",
                        Name = "SjBIdr.jpg"
                    }
                      );
                    if (file == null)
                        return;
                    var Stream = file.GetStream();
                    if (Stream == null)
                    {
                        return;
                    }
                    // The bytes are read before the media file is disposed, and the same stream
                    // object is then handed to the display image.
                    商品图片byte = DataTypeParse.StreamToBytes(Stream);
                    file.Dispose();
                    商品图片 = ImageSource.FromStream(() => { return Stream; });
                }),
                new ActionSheetOption("相册选取", async () =>
                {
                    // Same flow as taking a photo: read the bytes into 商品图片byte for saving, then
                    // show the same stream in 商品图片.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        this.Toast("未获得权限读取相册");
                        return;
                    }
                    var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                    {
                        PhotoSize = PhotoSize.Medium
                    });
                    if (file == null)
                        return;
                    var Stream = file.GetStream();
                    if (Stream == null)
                    {
                        return;
                    }
                    商品图片byte = DataTypeParse.StreamToBytes(Stream);
                    file.Dispose();
                    商品图片 = ImageSource.FromStream(() => { return Stream; });
                }));
            }
            catch (System.Exception)
            {
            }
        }
    }
}
