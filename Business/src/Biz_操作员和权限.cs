/*
 * Keeps operator-related state and converts the home-screen button choice to and from a stored
 * string. Set_ShouYe_MenubuttonRight joins button IDs into ShouYe_MenubuttonRightIDS, and that
 * property writes to the global settings store. Get_ShouYe_MenuButtonRight reads the string back
 * and resolves each ID against AllMenuButtonRight, the catalog of navigation buttons and business
 * rights. OperatorPasses and the home-screen string live in Base_GlobalSet._instant, which is
 * reached through its type, so every object of this class reads and writes the same two values.
 * Until a string containing a comma has been stored, Get_ShouYe_MenuButtonRight returns the
 * default buttons instead of a saved choice.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Holds the operator list, the current operator, their rights, and the full set of menu
    /// buttons and business rights they can be given.
    /// </summary>
    public class Biz_操作员和权限
    {
        /// <summary>
        /// No member of this class assigns this field, so it stays null until code outside the
        /// class sets it.
        /// </summary>
        public IList<Operator> operators;

        /// <summary>
        /// Nothing in this class reads this field or ties it to operatorRightList or
        /// OperatorPasses. Assigning a new operator does not change either of those on its own.
        /// </summary>
        public Operator nowOperator;

        /// <summary>
        /// The home-screen button choice, kept in global settings as comma-joined
        /// MenubuttonRightIDs, for example "1,6,9". It reads as "" when nothing is stored.
        /// </summary>
        public string ShouYe_MenubuttonRightIDS
        {
            // The same lambda is passed to GetValue here and to AddOrUpdate in the setter, so the
            // getter and setter address one entry in the store. The getter never calls the lambda
            // itself.
            get
            {
                // Get_ShouYe_MenuButtonRight reads this "" as "nothing chosen" and returns the
                // default buttons instead of an empty list.
                return Base_GlobalSet._instant.GetValue(()=> ShouYe_MenubuttonRightIDS,"");
            }

            // The setter does no checking of its own and stores the value as given. For example,
            // assigning "6" directly is read back by Get_ShouYe_MenuButtonRight as no choice,
            // because it has no comma.
            set
            {
                // Each write goes straight to the shared store, so the change is seen by every
                // later read, through this object or any other object of this class.
                Base_GlobalSet._instant.AddOrUpdate(()=> ShouYe_MenubuttonRightIDS, value);
            }
        }

        /// <summary>
        /// 当前操作员的相应操作的清单 大致如：4级权限
        /// </summary>
        public IList<OperatorRight> operatorRightList { get; set; }

        /// <summary>
        /// 操作员权限 把值写入缓存
        /// </summary>
        public ObservableCollection<OperatorPass> OperatorPasses
        {
            // The pass list is stored as an object in global settings, so every read and write
            // goes through that store rather than a field.
            get
            {
                // The element type comes from the lambda's property type,
                // ObservableCollection<OperatorPass>. Unlike the string getter above, no default
                // value is passed here.
                return Base_GlobalSet._instant.GetObjectValue(() => OperatorPasses);
            }

            // Setting the property hands the whole collection to the store and replaces what was
            // held before. Nothing is merged with the old passes.
            set
            {
                 // The object variant AddObjectOrUpdate is used here, while the string setting
                 // above uses AddOrUpdate.
                 Base_GlobalSet._instant.AddObjectOrUpdate(() => OperatorPasses, value);
            }
        }

        /// <summary>
        /// Writes the chosen buttons in the order given. With IDs 1, 6 and 9 it stores "1,6,9". An
        /// empty list stores "". A null list throws.
        /// </summary>
        public void Set_ShouYe_MenubuttonRight(IList<MenuButtonRight> menubuttonRights)
        {
            // The text is built by appending, starting from "". With IDs 1, 6 and 9 it grows "1,"
            // then "1,6," then "1,6,9,". With no items the loop never runs and the result is "".
            string str = "";
            // Items are written in the order the list yields them, and no duplicates are removed.
            // Passing button 6 twice stores "6,6", which Get_ShouYe_MenuButtonRight turns back
            // into two copies of that button.
            foreach (var item in menubuttonRights)
            {
                // Only MenubuttonRightID is stored, so the title, image and view model are looked
                // up again from AllMenuButtonRight on every read. A null item in the list throws
                // here.
                str += item.MenubuttonRightID.ToString() + ",";
            }
            // Removes the trailing comma so the stored string splits cleanly.
            ShouYe_MenubuttonRightIDS = str.TrimEnd(',');
        }

        /// <summary>
        /// Turns the stored ID string back into buttons, keeping the saved order.
        /// </summary>
        public IList<MenuButtonRight> Get_ShouYe_MenuButtonRight()
        {
            // The list starts empty. If a saved string contains a comma but none of its IDs match,
            // as with "98,99", the method returns this empty list rather than the defaults.
            IList< MenuButtonRight> list = new List<MenuButtonRight>();
              
            // The property is read once into a local, so the store is queried only once for each
            // call.
            var value =  ShouYe_MenubuttonRightIDS;
            // An empty value, or one with no comma, falls back to the default set. This includes a
            // single saved button such as "6", so a choice of one button is not kept.
            if (string.IsNullOrEmpty(value)||!value.Contains(","))
            {
                // The defaults are picked by Title and come back in AllMenuButtonRight order, not
                // in the order of this array: IDs 1, 2, 3, 4, 6, 9, 40.
                list = AllMenuButtonRight.Where(p => new string[] {"商品管理", "顾客资料", "供应商资料", "仓库资料",
                        "采购入库", "资金账户", "销售出库", "更多功能" }.Contains(p.Title)).ToList();
            }
            else
            {
                // Split keeps empty pieces: "1,,6" gives "1", "" and "6", and a trailing comma as
                // in "1,6," leaves a last "" that the check below skips.
                string[] ids = value.Split(',');
                // Walking the pieces by index keeps the saved order. "9,1" returns button 9 before
                // button 1, while the default branch follows catalog order.
                for (int i = 0; i < ids.Length; i++)
                {
                    // The piece is held in a local declared inside the loop, so the lambda below
                    // compares against this piece only.
                    var idStr = ids[i];
                    // Empty pieces, as from "1,,6", are skipped.
                    if (!String.IsNullOrEmpty(idStr))
                    {
                        // IDs with no matching button are dropped without notice. A repeated ID
                        // adds the same button twice.
                        var menu = AllMenuButtonRight.Where(c => c.MenubuttonRightID == idStr.int_from_obj()).FirstOrDefault();
                        // FirstOrDefault returns null when no catalog entry has this ID. For
                        // example, "1,99,6" yields two buttons, 1 and then 6.
                        if (menu != null)
                        {
                            // A piece that matches is added right away. The result length
                            // therefore equals the number of matched pieces, counting repeats.
                            list.Add(menu);
                        }
                    }
                }
            }

            // The result is never null. The default branch gives seven buttons, and the saved-ID
            // branch gives anywhere from none to one button for each matched piece.
            return list;
        }

        /// <summary>
        /// The master list. MenubuttonRightID is what gets stored for the home screen, so changing
        /// an existing ID breaks saved choices. Entry order decides the order of the default home
        /// screen. ServiceRightID is the right checked for the button; several buttons share one,
        /// for example 246 for 资金管理, 记收入 and 记支出. ServiceRightID 0 is used by entries such as 打印设置,
        /// 关于 and 更多功能.
        /// </summary>
        public readonly IList<MenuButtonRight> AllMenuButtonRight = new List<MenuButtonRight>
        {
            //资料

            new MenuButtonRight
            {
                // The IDs are not consecutive. 8, 23 and 24 are absent, and 17 is listed before 15
                // and 16.
                MenubuttonRightID = 1,
                ServiceRightID = 267,//商品管理
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="商品管理",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "goods.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.GoodsManagerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 2,
                ServiceRightID = 262,//顾客资料
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "顾客资料",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "customer.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.CustomerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 3,
                ServiceRightID = 259,//供应商资料
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "供应商资料",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "supplier.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.SupplierViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 4,
                ServiceRightID = 273,//仓库资料
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="仓库资料",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "lib.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.LibManagerViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 5,
                ServiceRightID = 275,//银行设置
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="银行设置",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "yinhangshezhi.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.BankManagerViewModel"
            },




            //开单

            new MenuButtonRight
            {
                MenubuttonRightID = 6,
                ServiceRightID = 184,//采购入库
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "采购入库",
                ButtonType2 = MenuButtonType2.采购,
                ImageSource = "caigouruku.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.InLibViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 7,
                ServiceRightID = 244,//采购退货
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "采购退货",
                ButtonType2 = MenuButtonType2.采购,
                ImageSource = "caigoutuihuo.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.InLibTuiHuoViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 9,
                ServiceRightID = 242,//销售出库
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售出库",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshouchuku.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.PiaoOutViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 10,
                ServiceRightID = 185,//销售退货
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售退货",
                ButtonType2 = MenuButtonType2.销售,
               ImageSource = "xiaoshoutuihuo.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.PiaoOutTuiHuoViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 11,
                ServiceRightID = 323,//销售订单
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售订单",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshoudingdan.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.PiaoOutOrderViewModel"
            },
            //这个库存单拆为3个
            new MenuButtonRight
            {
                MenubuttonRightID = 12,
                ServiceRightID = 189,//库存盘点
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "库存盘点",
                ButtonType2 = MenuButtonType2.库存,
                ImageSource = "pandian.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.PanDianMangerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 13,
                ServiceRightID = 249,//报损单
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "报损单",
                ButtonType2 = MenuButtonType2.库存,
                ImageSource = "baosun.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.ReportLossViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 14,
                ServiceRightID = 230,//报溢单
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "报溢单",
                ButtonType2 = MenuButtonType2.库存,
                ImageSource = "baoyi.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.ReportSpilloverViewModel"
            },
            //财务
             new MenuButtonRight
            {
                MenubuttonRightID = 17,//收付款
                ServiceRightID = 246,//资金管理
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "资金管理",
                ButtonType2 = MenuButtonType2.财务,
                ImageSource = "zijinguanli.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.ZiJinGuanLiViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 15,//收付款
                ServiceRightID = 246,//记收入
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "记收入",
                ButtonType2 = MenuButtonType2.财务,
                ImageSource = "jishouru.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.JingYingFenLeiListViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 16,//收付款
                ServiceRightID = 246,//记支出
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "记支出",
                ButtonType2 = MenuButtonType2.财务,
                ImageSource = "jizhichu.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.JingYingFenLeiListViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 18,//预收预付
                ServiceRightID = 296,//应收管理
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="应收管理",
                ButtonType2 = MenuButtonType2.财务,
                ImageSource = "yingshouguanli.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.YingShou_GuKeManagerViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 19,//预收预付应付管理
                ServiceRightID = 314,//应付管理
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="应付管理",
                ButtonType2 = MenuButtonType2.财务,
                ImageSource = "yingfuguanli.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.YingFu_SupplierManagerViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 20,//积分兑换设置
                ServiceRightID = 182,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "积分兑换设置",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "jifentiaozheng.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.SetJiFenDuiXianViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 21,//积分兑换管理
                ServiceRightID = 258,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "积分兑换管理",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "jifenduihuan.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.JiFenGuanLiViewModel"
            },


             new MenuButtonRight
            {
                MenubuttonRightID = 22,//预收预付
                ServiceRightID = 313,//预收管理
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="预收管理",
                ButtonType2 = MenuButtonType2.财务,
                ImageSource = "yushouguanli.png",
                ButtonType = MenuButtonType.开单,
                ViewModel = "Stock.YuShou_GukeManagerViewModel"
            },



            //查询

            new MenuButtonRight
            {
                MenubuttonRightID = 25,
                ServiceRightID = 252,//采购单查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "采购单查询",
                ButtonType2 = MenuButtonType2.采购,
                ImageSource = "caigoudanchaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryPiaoInViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 26,
                ServiceRightID = 252,//采购明细查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "采购明细查询",
                ButtonType2 = MenuButtonType2.采购,
               ImageSource = "caigoumingxichaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryZhangInMingXiViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 27,
                ServiceRightID = 252,//采购商品查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "采购商品查询",
                ButtonType2 = MenuButtonType2.采购,
                ImageSource = "caigoumingxichaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryZhangInViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 28,
                ServiceRightID = 254,//销售单查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售单查询",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshoudanchaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryPiaoOutViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 29,
                ServiceRightID = 332,//销售订单查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售订单查询",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshoudingdanchaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryPiaoOutOrderViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 30,
                ServiceRightID = 332,//销售订单查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售订单明细查询",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshoudingdanchaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryZhangOutOrderViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 31,
                ServiceRightID = 254,//销售明细查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售明细查询",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshoumingxichaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryZhangOutMingXiViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 32,
                ServiceRightID = 254,//销售商品查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "销售商品查询",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "xiaoshoumingxichaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryZhangOutViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 33,
                ServiceRightID = 283,//库存查询
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="库存查询",
                ButtonType2 = MenuButtonType2.库存,
                ImageSource = "kucunchaxun.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.QueryNowLibViewModel"
            },



            //设置


            new MenuButtonRight
            {
                MenubuttonRightID = 34,
                ServiceRightID = 6,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                ButtonType2 = MenuButtonType2.其他,
                Title = "操作员管理",
                ImageSource = "caozuoyuanguanli.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.OperatorViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 35,
                ServiceRightID = 5,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                ButtonType2 = MenuButtonType2.其他,
                Title = "系统设置",
                ImageSource = "xitongshezhi.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.SystemSetupViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 36,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="打印设置",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "dayinshezhi.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.PrintSetupViewModel"
            },


            //帮助
            new MenuButtonRight
            {
                MenubuttonRightID = 37,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "购买软件",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "goumairuanjian.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.GouMaiRuanJianViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 38,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "联系客服",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "lianxikefu.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.LianXiKeFuViewModel"
            },

            new MenuButtonRight
            {
                MenubuttonRightID = 39,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "关于",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "guanyu.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.AboutViewModel"
            },



            //功能
            new MenuButtonRight
            {
                MenubuttonRightID = 40,
                ServiceRightID = 0,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "更多功能",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "gengduogongneng.png",
                ButtonType = MenuButtonType.其他,
                ViewModel = "Stock.CustomerMenuViewModel"
            },



            new MenuButtonRight
            {
                MenubuttonRightID = 41,
                ServiceRightID = 276,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="经营分类",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "jingyingfenlei.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.JingYingFenLeiViewModel"
            },
            new MenuButtonRight
            {
                MenubuttonRightID = 42,
                ServiceRightID = 271,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="顾客类型",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "gukeleixing.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.CustomerTypeViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 43,
                ServiceRightID = 278,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title = "员工资料",
                ButtonType2 = MenuButtonType2.资料,
                ImageSource = "yuangongziliao.png",
                ButtonType = MenuButtonType.资料,
                ViewModel = "Stock.EmployeeManagerViewModel"
            },

            //设置
            new MenuButtonRight
            {
                MenubuttonRightID = 44,
                ServiceRightID = 220,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="修改操作员密码",
                ButtonType2 = MenuButtonType2.其他,
                ImageSource = "caozuoyuanguanli.png",
                ButtonType = MenuButtonType.设置,
                ViewModel = "Stock.SetPassViewModel"
            },



            //统计

             new MenuButtonRight
            {
                MenubuttonRightID = 45,
                ServiceRightID = 303,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="进销存统计",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "jinxiaocuntongji.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.JinXiaoCunViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 46,
                ServiceRightID = 215,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="日销售统计",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "ritongji.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.CharBarDayViewModel"
            },
             new MenuButtonRight
            {
                MenubuttonRightID = 47,
                ServiceRightID = 215,
                MenuButton_菜单或业务 = MenuButton_菜单或业务.导航菜单,
                Title ="月销售统计",
                ButtonType2 = MenuButtonType2.销售,
                ImageSource = "yuetongji.png",
                ButtonType = MenuButtonType.查询,
                ViewModel = "Stock.CharBarMonthViewModel"
            },





            //业务部分

              new MenuButtonRight
            {
                ServiceRightID = 15,//修改销售价权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="修改销售价权"
            },
              new MenuButtonRight
            {
                ServiceRightID = 304,//进价利润查看权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="进价利润查看权"
            },
              new MenuButtonRight
            {
                ServiceRightID = 261,//低于进价销售权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="低于进价销售权"
            },
              new MenuButtonRight
            {
                ServiceRightID = 319,//低于普通限价销售权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="低于普通限价销售权"
            },
              new MenuButtonRight
            {
                ServiceRightID = 298,//赠品销售权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="赠品销售权"
            },
              new MenuButtonRight
            {
                ServiceRightID = 292,//财务记录作废权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="财务记录作废权"
            },
               new MenuButtonRight
            {
                ServiceRightID = 235,//日期修改权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="日期修改权"
            },
               new MenuButtonRight
            {
                ServiceRightID = 321,//全仓库查询权(连锁)
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="全仓库查询权(连锁)"
            },
             new MenuButtonRight
            {
                ServiceRightID = 333,//单据审核权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="单据审核权"
            },
             new MenuButtonRight
            {
                ServiceRightID = 325,//单据反审核权
                MenuButton_菜单或业务 = MenuButton_菜单或业务.业务,
                Title ="单据反审核权"
            },
        };

        /// <summary>
        /// A shared instance. The lists and fields are per instance, so a separately constructed
        /// object does not share operators or rights with this one.
        /// </summary>
        public static Biz_操作员和权限 Instance { get; } = new Biz_操作员和权限();
    }
   
}
