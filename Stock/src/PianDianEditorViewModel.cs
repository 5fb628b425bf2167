/*
 * Drives the page for entering counts on one stock-count sheet (盘点单) for one warehouse.
 * InitializeAsync loads every detail row of the sheet into PanDianDeails and puts the
 * already-counted rows into PandianList; both lists hold the same row objects. Searching or
 * scanning looks rows up in PanDianDeails and opens an edit or chooser dialog. Those dialogs send
 * messages back that change counts in PandianList and recompute the totals. Save_盘点单 sends only
 * the changes since the last load or save, and runs before moving to the audit page or when
 * closing while is允许盘点 is true.
 */
using System;
using System.Windows.Input;
using Frame;
using Xamarin.Forms;
using Plugin.Media;
using System.Collections.Generic;
using Plugin.Media.Abstractions;
using System.Linq;
using Business;
using System.Collections.ObjectModel;

namespace Stock
{
    public class PianDianEditorViewModel : ViewModelBase
    {
        #region 搜索框
        /// <summary>
        /// 搜索内容
        /// </summary>
        private string _searchWords;
        /// <summary>
        /// Bound to the search box; a scan result is also written here, so the box shows the
        /// scanned code.
        /// </summary>
        public string searchWords
        {
            get { return _searchWords; }
            set
            {
                _searchWords = value;
                OnPropertyChanged(nameof(searchWords));
            }

        }
        /// <summary>
        /// 搜索框输入信息
        /// </summary>
        public ICommand QueryGoods_Command => new Xamarin.Forms.Command<string>(async (string msg) =>
        {
            // The search uses the bound searchWords text, not the command parameter.
            ChooseGoods(searchWords);
        });
        /// <summary>
        /// 扫描商品
        /// </summary>
        public ICommand ScanGoods_Command => new Xamarin.Forms.Command<string>(async (string msg) =>
        {
            // When no IDevice instance is registered, the camera permission check is skipped and
            // the scan page still opens.
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            if (device != null)
            {
                if (!device.GrantedCamera())
                {
                    Service_对话框.Toast(string.Format("缺少摄像头权限，请打开权限"));
                    return;
                }

            }
            var scanPage = new CustomScanPage();
            // The scan result comes back through ScanPage_MyOnScanResult, which runs the same
            // lookup as a typed search.
            scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
            await Service_界面跳转.ShowWindows(scanPage);
        });
        /// <summary>
        /// 包含扫描商品的方法
        /// </summary>
        /// <param name="code"></param>
        private async void ScanPage_MyOnScanResult(string code)
        {
            Service_对话框.Toast("扫码返回值:" + code);
            // Stored before the lookup so a later search command repeats the scanned code.
            searchWords = code;
            ChooseGoods(searchWords);
        }

        /// <summary>
        /// 搜索框选择商品
        /// </summary>
        /// <param name="searchWords"></param>
        private async void ChooseGoods(string searchWords)
        {
            // A null search is turned into an empty string before the query.
            if (searchWords == null)
            {
                searchWords = "";
            }
            // Searches PanDianDeails, which holds every loaded row, including ones not yet
            // counted. A null result ends the search with no message.
            var list = Business.Biz_所有业务.nowLib_盘点.Query_盘点明细(PanDianDeails, searchWords);
            if (list == null)
            {
                return;
            }
            if (list.Count > 0)
            {
                if (list.Count == 1)
                {
                    // Exactly one match opens the edit dialog in 新增 mode for that row.
                    Service_界面跳转.ShowDialog(TitleView, typeof(EditPandianGoodsViewModel), new EditPandianGoodsViewModel.EditGoodsTypeData(list[0], EditPandianGoodsViewModel.EditGoodsType.新增),"",false);
                }
                else
                {
                    // Several matches are passed as a list to the chooser dialog.
                    Service_界面跳转.ShowDialog(TitleView, typeof(ChoosePanDianDetailViewModel), list, "", false);
                }


            }
            else
            {
                // Zero matches only show a toast; nothing opens.
                Toast("没有搜索到关于" + searchWords + "的商品");
            }

        }


        #endregion






        #region


        /// <summary>
        /// Set from the incoming Result in InitializeAsync and used as the sheet key for loading,
        /// saving, deleting and the audit page.
        /// </summary>
        private int _盘点单ID;
        public int 盘点单ID
        {
            get { return _盘点单ID; }
            set
            {
                _盘点单ID = value;
                OnPropertyChanged(nameof(盘点单ID));
            }
        }


        /// <summary>
        /// Warehouse key from the same Result; used to load rows, to find Lib_Now and in the save
        /// call.
        /// </summary>
        private int _仓库ID;

        public int 仓库ID
        {
            get { return _仓库ID; }
            set
            {
                _仓库ID = value;
                OnPropertyChanged(nameof(仓库ID));
            }
        }

        /// <summary>
        /// 当上一次有编辑或者添加的时候就不能跳转到审核界面，相反则可以
        /// </summary>
        private bool _is允许盘点 = true;
        /// <summary>
        /// Set to false when the audit page opens and back to true when a CancelDianDetailEditor
        /// message arrives. OnEvent_关闭页 saves only while it is true.
        /// </summary>
        public bool is允许盘点
        {
            get { return _is允许盘点; }
            set
            {
                _is允许盘点 = value;
                OnPropertyChanged(nameof(is允许盘点));
            }
        }



        /// <summary>
        /// 合计库存数量
        /// </summary>
        private decimal _dec库存数量;
        /// <summary>
        /// Filled only by 合计信息 from PandianList, like the two totals below.
        /// </summary>
        public decimal dec库存数量
        {
            get { return _dec库存数量; }
            set
            {
                _dec库存数量 = value;
                OnPropertyChanged(nameof(dec库存数量));
            }
        }

        /// <summary>
        /// 合计盘点数量
        /// </summary>
        private decimal _dec盘点数量;
        public decimal dec盘点数量
        {
            get { return _dec盘点数量; }
            set
            {
                _dec盘点数量 = value;
                OnPropertyChanged(nameof(dec盘点数量));
            }
        }


        /// <summary>
        /// 合计差异数量
        /// </summary>
        private decimal _dec差异数量;
        public decimal dec差异数量
        {
            get { return _dec差异数量; }
            set
            {
                _dec差异数量 = value;
                OnPropertyChanged(nameof(dec差异数量));
            }
        }

        /// <summary>
        /// Set to 115 at start and lowered to 95 when the first loaded row tracks neither batch nor
        /// supplier.
        /// </summary>
        private decimal _rowHeitght;

        //商品列表一行的高度
        public decimal rowHeitght
        {
            get { return _rowHeitght; }
            set
            {
                _rowHeitght = value;
                OnPropertyChanged(nameof(rowHeitght));
            }

        }


        /// <summary>
        /// Looked up by 仓库ID among the cached warehouses; the audit page takes its 仓库名称 from here.
        /// </summary>
        private Lib _Lib_Now;
        public Lib Lib_Now
        {
            get { return _Lib_Now; }
            set
            {
                _Lib_Now = value;
                OnPropertyChanged(nameof(Lib_Now));
            }

        }
        /// <summary>
        /// Every detail row of the sheet. It is the search source for ChooseGoods and is filled
        /// only when InitializeAsync gets a Result.
        /// </summary>
        private ObservableCollection<QueryPanDianDetail> _PanDianDeails;
        public ObservableCollection<QueryPanDianDetail> PanDianDeails
        {
            get { return _PanDianDeails; }
            set
            {
                _PanDianDeails = value;
                OnPropertyChanged(nameof(PanDianDeails));
            }

        }
        /// <summary>
        /// Only the rows that have a count. It feeds the totals and Save_盘点单, and message handlers
        /// add or change rows in it.
        /// </summary>
        private ObservableCollection<QueryPanDianDetail> _PandianList;
        public ObservableCollection<QueryPanDianDetail> PandianList
        {
            get { return _PandianList; }
            set
            {
                _PandianList = value;
                OnPropertyChanged(nameof(PandianList));
            }

        }
        #endregion

        public override async void InitializeAsync(object obj)
        {
            try
            {
                #region


                // Adds the delete button to the menu; its command is Delete_Command.
                MenubtnLists.Add(new Menubtn("whitedelete.png", true, Delete_Command));

                is允许盘点 = true;
                IsShowTextMenu = true;
                MenuText = "删除";
                // Subscriptions are registered before any data loads, so they exist even when
                // loading fails or the argument has another type.
                do_注册消息订阅();
                PandianList = new ObservableCollection<Business.QueryPanDianDetail>();
                rowHeitght =115;
                //判断传入类型
                if (null != obj && obj.GetType() == typeof(ChoosePanDianLibViewModel.Result))
                {
                    ChoosePanDianLibViewModel.Result o = (ChoosePanDianLibViewModel.Result)obj;
                    盘点单ID = o.盘点单ID;
                    仓库ID = o.仓库ID;
                    Lib_Now = Business.Biz_所有业务.doc_仓库.get_仓库_By_仓库ID(Business.Biz_缓存资料.libList, 仓库ID);
                    PanDianDeails = new ObservableCollection<Business.QueryPanDianDetail>();
                    var detailList = Business.Biz_所有业务.nowLib_盘点.Query_盘点明细(盘点单ID, 仓库ID, false);
                    // A service error is shown and loading stops; the finally block still clears
                    // IsBusy.
                    if (!string.IsNullOrEmpty(detailList.ErrorMessage))
                    {
                        Toast(detailList.ErrorMessage);
                        return;
                    }

                    var detaillist = detailList.Result_Data;
                    if (detaillist == null || detaillist.Count == 0)
                    {
                        // An empty sheet stops loading with a toast, so no rows or totals are
                        // shown.
                        Toast("当前仓库没有仓库，请选择有商品的仓库");
                        return;
                    }
                    //当区分批号和区分供应商为false，调整商品item高度
                    if (detaillist[0].是否区分批号==0&&detaillist[0].是否区分供应商==0)
                    {
                        rowHeitght = 95;
                    }
                    if (detaillist != null)
                    {
                        //为保存添加盘点单信息
                        foreach (var item in detaillist)
                        {
                            // Rows without a count stay out of PandianList. For counted rows,
                            // 上次盘点数量 is set to the loaded count, so an unchanged row is not sent
                            // again on save.
                            if (item.盘点数量.HasValue)
                            {
                                item.上次盘点数量 = item.盘点数量;//记录上次盘点信息
                                PandianList.Add(item);
                            }
                        }
                        // All rows, counted or not, go into the search list; counted ones are the
                        // same objects that sit in PandianList.
                        Frame.ToolHepler.AddRange(PanDianDeails, detailList.Result_Data);

                    }
                    //统计信息
                    合计信息();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Toast(ex.Message);

            }
            finally
            {
                // Runs on success, on early return and on error.
                IsBusy = false;
            }
        }

        
        /// <summary>
        /// 统计盘点单信息
        /// </summary>
        private void 合计信息()
        {
            // The totals are reset first, so an empty PandianList shows zeros.
            dec差异数量 = decimal.Zero;
            dec库存数量 = decimal.Zero;
            dec盘点数量 = decimal.Zero;
            if (PandianList != null && PandianList != null && PandianList.Count != 0)
            {

                // Each total is the sum over PandianList; for example differences of -2 and 3 give
                // 1.
                dec差异数量 = Frame.DataTypeParse.decimal_from_obj(PandianList.Select(o => o.差异数量).Sum());
                dec库存数量 = Frame.DataTypeParse.decimal_from_obj(PandianList.Select(o => o.库存数量).Sum());
                dec盘点数量 = Frame.DataTypeParse.decimal_from_obj(PandianList.Select(o => o.盘点数量).Sum());
            }

        }

        /// <summary>
        /// The text menu command has no action here.
        /// </summary>
        public override async void OnEvent_执行文字命令()
        {
        }




        /// <summary>
        /// 保存盘点信息
        /// </summary>
        /// <returns></returns>
        private bool Save_盘点单()
        {
            // Collects one save entry for each row whose count changed.
            IList<Business.PanDianSave> 保存盘点单列表 = new ObservableCollection<Business.PanDianSave>();
            foreach (var item in PandianList)
            {
                // Only rows whose count differs from 上次盘点数量 (loaded or last saved) are sent, and each sends
                // the change rather than the total: loaded 5, now 8 sends 3. When 上次盘点数量 is null
                // the subtraction gives null and the full count is sent, so a row added during
                // this session with 8 sends 8.
                if (item.盘点数量 != item.上次盘点数量)//数量不同，检测到编辑过此商品的盘点数量了
                {
                    保存盘点单列表.Add(new Business.PanDianSave
                    {
                        供应商ID = item.供应商ID,
                        商品ID = item.商品ID,
                        批号 = item.批号,
                        盘点数量 = item.盘点数量 - item.上次盘点数量 ?? item.盘点数量,
                    });
                }
            }
            // When nothing changed, the service is not called and true is returned, so the audit
            // page or closing goes ahead.
            if (保存盘点单列表 != null && 保存盘点单列表.Count > 0)
            {
                Toast("正在保存盘点信息...");
                // Sends the entries with the sheet, warehouse and current operator's 姓名.
                var pandianResult_Save = Biz_所有业务.nowLib_盘点.Save_盘点单(盘点单ID, 仓库ID, Business.Biz_操作员和权限.Instance.nowOperator.姓名, 保存盘点单列表);
                if (!string.IsNullOrEmpty(pandianResult_Save.ErrorMessage))
                {
                    // On error a toast is shown and false returned; the baselines stay, so the
                    // same changes are sent next time.
                    Toast(pandianResult_Save.ErrorMessage);
                    return false;
                }
                foreach (var item in PandianList)
                    item.上次盘点数量 = item.盘点数量;//已保存的数量，下次只发之后的改动
                // Baselines are already updated before this value is read, so false here still
                // counts the changes as sent; callers stop their navigation on false.
                return pandianResult_Save.Result_Data;
            }
            return true;
        }
        /// <summary>
        /// 删除盘点单
        /// </summary>
        public ICommand Delete_Command => new Xamarin.Forms.Command<string>(async (string msg) =>
        {
            //询问删除界面
            if (await ShowConfirmAsync("确认删除盘点单吗?", "提示", "确认", "取消"))
            {
                //执行删除方法
                var pandianResult_Delete = Business.Biz_所有业务.nowLib_盘点.Delete_盘点单(盘点单ID);
                //判断删除状态是否成功，不成功抛出错误信息，成功返回true
                if (!string.IsNullOrEmpty(pandianResult_Delete.ErrorMessage))
                {
                    // A failed delete shows the error and the page stays open.
                    Toast(pandianResult_Delete.ErrorMessage);
                    return;
                }
                // On success the list page is told to refresh before this page closes.
                Toast("删除盘点单成功");

                //消息盘点列表界面刷新
                MessagingCenter.Send<PianDianEditorViewModel>(this, "RefreshPanDian");
                //关闭当前界面
                await Service_界面跳转.CloseWindows();

            }
        });
        /// <summary>
        /// 编辑按钮
        /// </summary>
        public ICommand EditGoods_Command => new Xamarin.Forms.Command<object>(async (object obj) =>
        {
            // The parameter must be a QueryPanDianDetail; anything else shows an error toast.
            Business.QueryPanDianDetail querypandianDetail = obj as Business.QueryPanDianDetail;
            if (querypandianDetail == null)
            {
                Toast("选中商品出错！");
                return;
            }
            //打开编辑窗口
            Service_界面跳转.ShowDialog(TitleView, typeof(EditPandianGoodsViewModel), new EditPandianGoodsViewModel.EditGoodsTypeData(querypandianDetail, EditPandianGoodsViewModel.EditGoodsType.修改),"",false);
        });
        /// <summary>
        /// 跳转到审核界面
        /// </summary>
        public ICommand ShenHe_Command => new Xamarin.Forms.Command<string>(async (string msg) =>
        {
            //先保存盘点信息
            if (!Save_盘点单())
            {
                // A failed save leaves is允许盘点 unchanged and opens nothing.
                return;
            }
                // Turned off so that closing this page while the audit page is active does not
                // save again; CancelDianDetailEditor turns it back on.
                is允许盘点 = false;
                PanDianShenHeViewModel.InitParameter initPanDianShenHe = new PanDianShenHeViewModel.InitParameter();
            initPanDianShenHe.仓库ID = 仓库ID;
            initPanDianShenHe.盘点单ID = 盘点单ID;
            initPanDianShenHe.仓库名称 = Lib_Now.仓库名称;
            // Opens the audit page for the same sheet and warehouse.
            Service_界面跳转.ShowWindows(typeof(PanDianShenHeViewModel), initPanDianShenHe,false,"有差异的商品");

        });
        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <returns></returns>
        public override bool OnEvent_关闭页()
        {
 
                // While counting is allowed, closing first saves the pending changes.
                if (is允许盘点)
                {
                    if (!Save_盘点单())
                    {
                        // A failed save returns false without calling the base close, and skips
                        // the refresh message and unsubscribing.
                        return false;
                    }

                }
                //消息盘点列表界面刷新
                MessagingCenter.Send<PianDianEditorViewModel>(this, "RefreshPanDian");
                // Subscriptions are removed only when the page really closes.
                do_注销消息订阅();
                return base.OnEvent_关闭页();


        }


        /// <summary>
        /// Removes the ChoosePanDianDetail and CancelDianDetailEditor subscriptions made by
        /// do_注册消息订阅.
        /// </summary>
        private void do_注销消息订阅()
        {
            MessagingCenter.Unsubscribe<EditPandianGoodsViewModel, Business.QueryPanDianDetail>(this, "ChoosePanDianDetail");
            MessagingCenter.Unsubscribe<PanDianShenHeViewModel>(this, "CancelDianDetailEditor");

        }
        /// <summary>
        /// 消息订阅
        /// </summary>
        private void do_注册消息订阅()
        {
            //看什么界面传过来什么值
            MessagingCenter.Subscribe<EditPandianGoodsViewModel, Business.QueryPanDianDetail>(this, "EditPanDianDetail", async (sender, arg) =>
            {
                // Null messages are ignored.
                if (arg == null)
                    return;
                Business.QueryPanDianDetail saveitem = arg;

                // Editing replaces the count of the row with the same 商品ID, 批号 and 供应商ID. A
                // product not yet in PandianList is ignored here.
                for (int i = 0; i < PandianList.Count; i++)
                {
                    //先查询有没有存在的盘点单
                    if (saveitem.商品ID == PandianList[i].商品ID && saveitem.批号 == PandianList[i].批号 && saveitem.供应商ID == PandianList[i].供应商ID)
                    {
                        //跟新商品
                        PandianList[i].盘点数量 = saveitem.盘点数量;
                        // The difference is count minus stock: counted 8 against stock 10 gives
                        // -2.
                        PandianList[i].差异数量 = Frame.DataTypeParse.decimal_from_obj(PandianList[i].盘点数量 - PandianList[i].库存数量);
                        saveitem = null;
                        // The totals are refreshed after each changed row.
                        合计信息();
                        return;
                    }

                }

            });

            //看什么界面传过来什么值
            MessagingCenter.Subscribe<EditPandianGoodsViewModel, Business.QueryPanDianDetail>(this, "ChoosePanDianDetail", async (sender, arg) =>
            {
                // Null messages are ignored.
                if (arg == null)
                    return;


                Business.QueryPanDianDetail saveitem = arg;
                if (saveitem == null)
                    return;
                // Picking a product adds its amount to the counted row with the same 商品ID, 批号
                // and 供应商ID, so scanning one product twice accumulates. If either amount is null
                // the sum is null. A product with no counted row becomes a new row.
                for (int i = 0; i < PandianList.Count; i++)
                {
                    //先查询有没有存在的盘点单
                    if (saveitem.商品ID == PandianList[i].商品ID && saveitem.批号 == PandianList[i].批号 && saveitem.供应商ID == PandianList[i].供应商ID)
                    {
                        //跟新商品
                        PandianList[i].盘点数量 = PandianList[i].盘点数量 + saveitem.盘点数量;
                        // The difference is recomputed from the summed count: 3 already counted
                        // plus 2 picked, against stock 4, gives 1.
                        PandianList[i].差异数量 = Frame.DataTypeParse.decimal_from_obj(PandianList[i].盘点数量 - PandianList[i].库存数量);
                        saveitem = null;
                        // Clears the search box after merging into an existing row; the new-row
                        // path below leaves it as is.
                        searchWords = "";
                        合计信息();
                        return;
                    }

                }
                //没有相同的商品，添加一条新的
                saveitem.差异数量 = Frame.DataTypeParse.decimal_from_obj(saveitem.盘点数量 - saveitem.库存数量);
                PandianList.Add(saveitem);
                合计信息();

            });
            // Sent by the audit page; counting and saving on close are allowed again.
            MessagingCenter.Subscribe<PanDianShenHeViewModel>(this, "CancelDianDetailEditor", async (sender) =>
            {
                is允许盘点 = true;
            });
        }





    }
}
