/*
 * Backs the system-settings screen: InitializeAsync fills the option lists and the cached
 * warehouse list, then loads each setting from a settings read and from global_Set.Instance.
 * Save_SystemSetup copies the edited values into a Global_Set and saves it with the machine's
 * benJiHao. Only after a save with no error does it write the same values back into
 * global_Set.Instance.seriviceGlobalSet and the local instance settings, and then close the page.
 * The option strings in the lists double as the stored values, so the save and load mappings
 * depend on matching those exact strings.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// Every bound property raises PropertyChanged with its own name as a literal string, so
    /// renaming a property means changing that string too.
    /// </summary>
    public class SystemSetupViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of this getter builds a new Command, so the binding gets a fresh instance
        /// every time it asks.
        /// </summary>
        public ICommand Save_SystemSetup
        {
            get
            {
                // Order matters: validate, save remotely, and only on success update the in-memory
                // globals, so a failed save leaves the global state as it was.
                return new Command<object>(async obj =>
                    {
                        //如果启用了连锁，要选择一个仓库
                        if (is连锁模式 && Lib_Now == null)
                        {
                            // The check uses the view model's is连锁模式 flag, and returning here
                            // skips both the save and every global update.
                            Service_对话框.Toast("启用连锁模式时，必须选择一个仓库");
                            return;
                        }

                        //修改保存
                        Global_Set model = new Global_Set();
                        model.is启用商品有效期 = is启用有效期;
                        model.消费多少元获得1积分 = int消费金额;
                        // The three display strings map to 0, 1 or 2 places; any string other than
                        // the first two, including "保留两位小数", maps to 2.
                        if (积分小数位数_Now.Equals("保留整数"))
                        {
                            model.积分小数位数 = 0;
                        }
                        else
                        {
                            model.积分小数位数 = 积分小数位数_Now.Equals("保留一位小数") ? 1 : 2;
                        }

                        model.积分折现金 = int积分折现金;
                        model.企业名称 = 企业名称;
                        model.售价方案 = 售价方案_Now;
                        model.单品折扣与会员折扣 = 折扣计算_Now;
                        model.is特价商品计算会员积分 = is计算会员积分;
                        model.售完X天删除库存 = int删除库存天数;
                        model.售完X天不退货 = int不能退货天数;
                        model.成本核算方式 = 成本核算方式_Now;
                        model.is启用库存区分供应商 = is启用库存区分供应商;
                        model.is允许销售产生负库存 = is允许负库存;

                        // The model sent here has no field for is历史价优先 or 入库价格输入方式_Now, so those
                        // two settings are kept only in the local instance further down.
                        BizResult<bool> rst = Biz_所有业务.sys_系统设置.Save_系统设置(model, global_Set.Instance.benJiHao);
                        // Any non-empty ErrorMessage counts as failure; a null or empty one counts
                        // as success.
                        if (!string.IsNullOrEmpty(rst.ErrorMessage))
                        {
                            this.Toast(rst.ErrorMessage);

                            // Returning here keeps the page open so the user can correct the input
                            // and save again.
                            return;
                        }

                        //重新设置服务器全局变量
                        global_Set.Instance.seriviceGlobalSet.积分小数位数 = 0;
                        // This uses the same string-to-places mapping as the model above, for
                        // example "保留一位小数" gives 1, so the saved value and the global value match.
                        if (!积分小数位数_Now.Equals("保留整数"))
                        {
                            global_Set.Instance.seriviceGlobalSet.积分小数位数 = 积分小数位数_Now.Equals("保留一位小数") ? 1 : 2;
                        }
                        global_Set.Instance.seriviceGlobalSet.is启用商品有效期 = is启用有效期;
                        global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分 = int消费金额;
                        global_Set.Instance.seriviceGlobalSet.积分折现金 = int积分折现金;
                        global_Set.Instance.seriviceGlobalSet.企业名称 = 企业名称;
                        global_Set.Instance.seriviceGlobalSet.售价方案 = 售价方案_Now;
                        global_Set.Instance.seriviceGlobalSet.单品折扣与会员折扣 = 折扣计算_Now;
                        global_Set.Instance.seriviceGlobalSet.is特价商品计算会员积分 = is计算会员积分;
                        global_Set.Instance.seriviceGlobalSet.售完X天删除库存 = int删除库存天数;
                        global_Set.Instance.seriviceGlobalSet.售完X天不退货 = int不能退货天数;
                        global_Set.Instance.seriviceGlobalSet.成本核算方式 = 成本核算方式_Now;
                        global_Set.Instance.seriviceGlobalSet.is启用库存区分供应商 = is启用库存区分供应商;
                        global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存 = is允许负库存;


                        //重新初始化历史价优先
                        global_Set.Instance.IsHistoryPrice = is历史价优先;
                        //重新初始化入库输入方式
                        global_Set.Instance.入库价格输入方式_Now = 入库价格输入方式_Now;

                        //保存
                        if (global_Set.Instance.seriviceGlobalSet.is连锁模式)
                        {
                            // The branch reads is连锁模式 from the server global set, not from the
                            // view model, and in chain mode it stores the selected warehouse's
                            // 仓库ID.
                            global_Set.Instance.ChainModeLibID = Lib_Now.仓库ID;
                        }
                        else
                        {
                            // Zero means no chain warehouse, and InitializeAsync relies on that
                            // when it skips the lookup for 0.
                            global_Set.Instance.ChainModeLibID = 0;
                        }

                        // The success toast is shown before the page closes, and the close is
                        // awaited as the last step.
                        this.Toast("保存成功!");


                        await Service_界面跳转.CloseWindows();

                    }
                );
            }
        }

        private String _企业名称;

        public String 企业名称
        {
            get { return _企业名称; }
            set
            {
                this._企业名称 = value;
                this.OnPropertyChanged("企业名称");
            }
        }



        /// <summary>
        /// Bound integer inputs; their values are copied as they are into the model on save, with
        /// no range check in this class.
        /// </summary>
        private int _int消费金额;

        public int int消费金额
        {
            get { return _int消费金额; }
            set
            {
                _int消费金额 = value;
                this.OnPropertyChanged("int消费金额");
            }
        }

        private int _int积分折现金;

        public int int积分折现金
        {
            get { return _int积分折现金; }
            set
            {
                _int积分折现金 = value;
                this.OnPropertyChanged("int积分折现金");
            }
        }

        /// <summary>
        /// Unlike the other numeric fields, this one has an upper limit.
        /// </summary>
        private int _int删除库存天数;

        public int int删除库存天数
        {
            get { return _int删除库存天数; }
            set
            {
                _int删除库存天数 = value;
                this.OnPropertyChanged("int删除库存天数");
                // A value over 9999 makes the setter call itself once with 9999, which raises
                // PropertyChanged a second time. For example, 12000 is stored, announced, then
                // replaced by 9999 and announced again.
                if (int删除库存天数 > 9999)
                {
                    int删除库存天数 = 9999;
                }
            }
        }

        private int _int不能退货天数;

        public int int不能退货天数
        {
            get { return _int不能退货天数; }
            set
            {
                _int不能退货天数 = value;
                this.OnPropertyChanged("int不能退货天数");
            }
        }

        private bool _is启用有效期;

        public bool is启用有效期
        {
            get { return _is启用有效期; }
            set
            {
                _is启用有效期 = value;
                this.OnPropertyChanged("is启用有效期");
            }
        }

        private bool _is启用库存区分供应商;

        public bool is启用库存区分供应商
        {
            get { return _is启用库存区分供应商; }
            set
            {
                _is启用库存区分供应商 = value;
                this.OnPropertyChanged("is启用库存区分供应商");
            }
        }


        private bool _is允许负库存;

        public bool is允许负库存
        {
            get { return _is允许负库存; }
            set
            {
                _is允许负库存 = value;
                this.OnPropertyChanged("is允许负库存");
            }
        }


        private bool _is计算会员积分;

        public bool is计算会员积分
        {
            get { return _is计算会员积分; }
            set
            {
                _is计算会员积分 = value;
                this.OnPropertyChanged("is计算会员积分");
            }
        }

        private bool _is历史价优先;

        public bool is历史价优先
        {
            get { return _is历史价优先; }
            set
            {
                _is历史价优先 = value;
                this.OnPropertyChanged("is历史价优先");
            }
        }

        /// <summary>
        /// Controls whether a warehouse must be chosen before saving.
        /// </summary>
        private bool _is连锁模式;

        public bool is连锁模式
        {
            get { return _is连锁模式; }
            set
            {
                _is连锁模式 = value;
                this.OnPropertyChanged("is连锁模式");
            }
        }

        /// <summary>
        /// Set from App.ScreenWidth rounded to the nearest whole number; for example, 411.43
        /// becomes 411.
        /// </summary>
        private int _xWidth;

        public int xWidth
        {
            get { return _xWidth; }
            set
            {
                _xWidth = value;
                this.OnPropertyChanged("xWidth");
            }
        }

        /// <summary>
        /// Filled in InitializeAsync from the cached warehouse list; it is the collection searched
        /// to restore Lib_Now.
        /// </summary>
        private ObservableCollection<Lib> _Libs;

        public ObservableCollection<Lib> Libs
        {
            set
            {
                this._Libs = value;
                this.OnPropertyChanged("Libs");
            }
            get { return this._Libs; }
        }

        /// <summary>
        /// Stays null unless a non-zero ChainModeLibID is found at load or the user picks a
        /// warehouse; a null value blocks saving in chain mode.
        /// </summary>
        private Lib _Lib_Now;

        public Lib Lib_Now
        {
            set
            {
                _Lib_Now = value;
                OnPropertyChanged("Lib_Now");
            }

            get { return _Lib_Now; }
        }


        #region 入库输入方式

        private ObservableCollection<String> _入库价格输入方式s;

        public ObservableCollection<String> 入库价格输入方式s
        {
            get { return _入库价格输入方式s; }
            set
            {
                _入库价格输入方式s = value;
                this.OnPropertyChanged("入库价格输入方式s");
            }
        }

        /// <summary>
        /// The default here matches the first entry of 入库价格输入方式s, which is also the value used when
        /// the stored setting is empty.
        /// </summary>
        private String _入库价格输入方式_Now = "手工输入";

        public String 入库价格输入方式_Now
        {
            get { return _入库价格输入方式_Now; }
            set
            {
                _入库价格输入方式_Now = value;
                this.OnPropertyChanged("入库价格输入方式_Now");
            }
        }

        #endregion

        #region 售价方案

        private ObservableCollection<String> _售价方案s;

        public ObservableCollection<String> 售价方案s
        {
            get { return _售价方案s; }
            set
            {
                _售价方案s = value;
                this.OnPropertyChanged("售价方案s");
            }
        }

        private String _售价方案_Now;

        public String 售价方案_Now
        {
            get { return _售价方案_Now; }
            set
            {
                _售价方案_Now = value;
                this.OnPropertyChanged("售价方案_Now");
            }
        }

        #endregion

        #region 折扣计算

        private ObservableCollection<String> _折扣计算s;

        public ObservableCollection<String> 折扣计算s
        {
            get { return _折扣计算s; }
            set
            {
                _折扣计算s = value;
                this.OnPropertyChanged("折扣计算s");
            }
        }

        private String _折扣计算_Now;

        public String 折扣计算_Now
        {
            get { return _折扣计算_Now; }
            set
            {
                _折扣计算_Now = value;
                this.OnPropertyChanged("折扣计算_Now");
            }
        }

        #endregion

        #region 成本核算方式

        private ObservableCollection<String> _成本核算方式s;

        public ObservableCollection<String> 成本核算方式s
        {
            get { return _成本核算方式s; }
            set
            {
                _成本核算方式s = value;
                this.OnPropertyChanged("成本核算方式s");
            }
        }


        private String _成本核算方式_Now;

        public String 成本核算方式_Now
        {
            get { return _成本核算方式_Now; }
            set
            {
                _成本核算方式_Now = value;
                this.OnPropertyChanged("成本核算方式_Now");
            }
        }

        #endregion

        #region 积分小数位数

        private ObservableCollection<String> _积分小数位数s;

        public ObservableCollection<String> 积分小数位数s
        {
            get { return _积分小数位数s; }
            set
            {
                _积分小数位数s = value;
                this.OnPropertyChanged("积分小数位数s");
            }
        }

        /// <summary>
        /// Used only until InitializeAsync replaces it with the value derived from the global
        /// 积分小数位数.
        /// </summary>
        private String _积分小数位数_Now = "保留两位小数";

        public String 积分小数位数_Now
        {
            get { return _积分小数位数_Now; }
            set
            {
                _积分小数位数_Now = value;
                this.OnPropertyChanged("积分小数位数_Now");
            }
        }

        #endregion		
        //ViewModel实例化结束后运行
        public override void InitializeAsync(object obj)
        {
            //width
            xWidth = (int)Math.Round(App.ScreenWidth, 0);

            // The list is created before anything is added to it, and it must be filled before the
            // Lib_Now lookup below, which searches this collection.
            Libs = new ObservableCollection<Lib>();

            // These strings are the values shown, saved and compared, so the exact text must match
            // the text in Save_SystemSetup and any stored settings.
            折扣计算s = new ObservableCollection<string>() { "单商品折扣优先", "会员折扣优先", "取两者的低折扣" };
            成本核算方式s = new ObservableCollection<string>() { "个别计价法", "移动加权平均法" };
            售价方案s = new ObservableCollection<string>() { "折扣计算", "选定价格" };
            入库价格输入方式s = new ObservableCollection<string>() { "手工输入", "默认进价(商品资料)", "最新进价" };
            积分小数位数s = new ObservableCollection<string>() { "保留整数", "保留一位小数", "保留两位小数" };


            ToolHepler.AddRange(Libs, Biz_缓存资料.libList);


            // The settings read is keyed by both 本机编码 and benJiHao.
            var model_销售设置 = Biz_所有业务.sys_系统设置.Rw_全局设置(global_Set.Instance.本机编码, global_Set.Instance.benJiHao);
            // An error is only shown as a toast, and loading goes on to read RetModel afterward.
            if (!model_销售设置.ErrorMessage.Equals(""))
            {
                this.Toast(model_销售设置.ErrorMessage);
            }


            //读取勾选项
            if (!model_销售设置.RetModel.系统设置.折扣计算方式.Equals(""))
            {
                // A non-empty value from the settings read takes priority; an empty string falls
                // back to the server global set.
                折扣计算_Now = model_销售设置.RetModel.系统设置.折扣计算方式;
            }
            else
            {
                折扣计算_Now = global_Set.Instance.seriviceGlobalSet.单品折扣与会员折扣;
            }

            if (!model_销售设置.RetModel.系统设置.成本核算方式.Equals(""))
            {
                // Uses the same priority rule as 折扣计算方式: the value from the read first, then the
                // global value.
                成本核算方式_Now = model_销售设置.RetModel.系统设置.成本核算方式;
            }
            else
            {
                成本核算方式_Now = global_Set.Instance.seriviceGlobalSet.成本核算方式;
            }

            // This reverses the save mapping: 0 gives "保留整数", 1 gives "保留一位小数", and any other
            // number gives "保留两位小数".
            if (global_Set.Instance.seriviceGlobalSet.积分小数位数 == 0)
            {
                积分小数位数_Now = "保留整数";
            }
            else
            {
                积分小数位数_Now = global_Set.Instance.seriviceGlobalSet.积分小数位数 == 1 ? "保留一位小数" : "保留两位小数";
            }

            售价方案_Now = global_Set.Instance.seriviceGlobalSet.售价方案;

            //入库价格输入方式
            入库价格输入方式_Now = global_Set.Instance.入库价格输入方式_Now.Equals("") ? (入库价格输入方式s[0]) : global_Set.Instance.入库价格输入方式_Now;

            企业名称 = global_Set.Instance.seriviceGlobalSet.企业名称;


            // These two flags come from the local instance and not from seriviceGlobalSet,
            // matching where Save_SystemSetup writes them.
            is历史价优先 = global_Set.Instance.IsHistoryPrice;
            is连锁模式 = global_Set.Instance.seriviceGlobalSet.is连锁模式;
            is启用有效期 = global_Set.Instance.seriviceGlobalSet.is启用商品有效期;
            is允许负库存 = global_Set.Instance.seriviceGlobalSet.is允许销售产生负库存;
            is启用库存区分供应商 = global_Set.Instance.seriviceGlobalSet.is启用库存区分供应商;
            is计算会员积分 = global_Set.Instance.seriviceGlobalSet.is特价商品计算会员积分;
            // Zero means no chain warehouse is stored, so Lib_Now stays null and the user must
            // pick one before saving in chain mode.
            if (global_Set.Instance.ChainModeLibID != 0)
            {
                // The search runs over the Libs list filled above, so a stored ID with no matching
                // cached warehouse gives whatever the lookup returns for a miss.
                Lib_Now = Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Libs, global_Set.Instance.ChainModeLibID);
            }

            // Setting int删除库存天数 goes through its setter, so a stored value above 9999 is shown as
            // 9999.
            int不能退货天数 = global_Set.Instance.seriviceGlobalSet.售完X天不退货;
            int删除库存天数 = global_Set.Instance.seriviceGlobalSet.售完X天删除库存;
            int消费金额 = global_Set.Instance.seriviceGlobalSet.消费多少元获得1积分;
            int积分折现金 = global_Set.Instance.seriviceGlobalSet.积分折现金;

        }


    }
}
