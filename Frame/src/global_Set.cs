/*
 * Holds app-wide settings on one shared object, Instance, which a static initializer creates, so
 * every caller reads and writes the same values. Most properties pass both accessors through the
 * inherited GetValue/AddOrUpdate pair. Each call gets a lambda naming the property itself, and the
 * getter also gets a default to return when nothing is saved. LastLoginTime and printerConfig use
 * GetObjectValue/AddObjectOrUpdate instead. Public fields and auto-properties, such as ServiceUrl,
 * AccessToken and the screen and navigation sizes, live only in memory and start empty or zero on
 * each launch.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq.Expressions;

namespace Frame
{
    /// <summary>
    /// App-wide settings singleton; properties with lambda getters persist on the device, plain
    /// fields and auto-properties last only for this run.
    /// </summary>
    public class global_Set: Base_GlobalSet
    {
        /// <summary>
        /// 软件标志：机动车管家：jdc   傻瓜记账：sg
        /// </summary>
        public const string softFlag = "sg";

        /// <summary>
        /// As a const, this value is copied into every assembly that references it at compile time,
        /// so changing it means rebuilding those callers as well.
        /// </summary>
        public const string softVerion = "3.74";

        /// <summary>
        /// Being a const false, any if that tests it is settled at compile time, and its true
        /// branch never runs in this build.
        /// </summary>
        public const bool is_新海内部测试 = false;


        /// <summary>
        /// The static instance is built when global_Set is first used, before any setting is read.
        /// </summary>
        public static global_Set Instance { get; } = new global_Set();

        /// <summary>
        /// Public field with no initializer: it stays null until something assigns it during this
        /// run, and nothing here saves it.
        /// </summary>
        public string ServiceUrl;

        /// <summary>
        /// Same lifetime as ServiceUrl: null at each launch until set, and not written to the
        /// settings store.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// HardwareNumber and 本机编码 read and write the same backing member, _hardwareNumber, so a
        /// write through either name changes what both return; neither is saved.
        /// </summary>
        public string HardwareNumber
        {
            get
            {
                return _hardwareNumber;
            }
            set {
                // Forwards straight to the private auto-property with no checks, so null or empty
                // values are accepted as given.
                _hardwareNumber = value;
            }
        }

        /// <summary>
        /// 登录页面的UUID  //直接读取uuid    全局需要使用自己的机器码UUID
        /// </summary>
        string _hardwareNumber { get; set; }



        /// <summary>
        /// 本机位置1
        /// </summary>
        public int benJiHao { get; set; }

        /// <summary>
        /// 本机编码：即本机的机器码 HardwareNumber
        /// </summary>
        public string 本机编码 { get => HardwareNumber; set => HardwareNumber = value; }



        /// <summary>
        /// 微信小程序需要的不同登录账号，比如CardID+"_"+Account
        /// </summary>
        public string NowUserCardID
        {
            // Key is "Frame.global_Set_NowUserCardID"; renaming the property loses the stored
            // value.
            get => GetValue(() => NowUserCardID, "");
           
            set => AddOrUpdate(() => NowUserCardID, value);
        }



        #region  单位相关
        /// <summary>
        /// Reads false when nothing is stored; each set goes through AddOrUpdate, which is how the
        /// choice is kept for later launches.
        /// </summary>
        public bool IsHistoryPrice
        {
            get => GetValue(() => IsHistoryPrice, false);

            set => AddOrUpdate(() => IsHistoryPrice, value);
        }

        /// <summary>
        /// Returns 0 when nothing is stored, so a caller cannot tell an unset value from a stored
        /// 0.
        /// </summary>
        public int ChainModeLibID
        {
            get => GetValue(() => ChainModeLibID, 0);

            set => AddOrUpdate(() => ChainModeLibID, value);
        }
        #endregion
        /// <summary>
        /// 数据库的密码1
        /// </summary>
        public string NowUserPassWord
        {
            // Kept as plain text in the app properties store.
            get => GetValue(()=> NowUserPassWord, "");
           
            set => AddOrUpdate(() => NowUserPassWord, value);
        }
        

        /// <summary>
        /// 现在选中的数据库
        /// </summary>
        public string NowDatabaseName
        {
            // An empty string comes back both when nothing is saved and when "" was saved, and
            // callers see the two cases the same way.
            get => GetValue(()=> NowDatabaseName, "");
         
            set => AddOrUpdate(() => NowDatabaseName, value);
        }




        /// <summary>
        /// 上一次记住的密码  保存在登录页面
        /// </summary>
        public string LastPassWord
        {
            get => GetValue(()=> LastPassWord, "");
            
            set => AddOrUpdate(() => LastPassWord, value);
        }
        public bool IsFristLogin
        {
            // Defaults to true, so a new install counts as a first login until it is set false.
            get => GetValue(()=> IsFristLogin, true);
            
            set => AddOrUpdate(() => IsFristLogin, value);
        }
        /// <summary>
        /// Starts false on a fresh install; once set to true through AddOrUpdate, later launches
        /// read true until it is set false again.
        /// </summary>
        public bool IsAgree
        {
            get => GetValue(()=> IsAgree, false);

            set => AddOrUpdate(() => IsAgree, value);
        }


        /// <summary>
        /// 最后一次登录的经营ID
        /// </summary>
        public string LastLoginOperatorID
        {
            get => GetValue(()=> LastLoginOperatorID, "");
           
            set => AddOrUpdate(() => LastLoginOperatorID, value);
        }


        /// <summary>
        /// 测试账号
        /// </summary>
        public string TestCardName
        {
            get => GetValue(()=> TestCardName, "");
            
            set => AddOrUpdate(() => TestCardName, value);
        }

        /// <summary>
        /// 测试账号密码
        /// </summary>
        public string TestPassWord
        {
            get => GetValue(()=> TestPassWord, "");
           
            set => AddOrUpdate(() => TestPassWord, value);
        }

        /// <summary>
        /// 上一次登录帐号名称
        /// </summary>
        public string LastCardName
        {
            get => GetValue(()=> LastCardName, "");

            set => AddOrUpdate(() => LastCardName, value);
        }

        /// <summary>
        /// 上一次登录密码
        /// </summary>
        public string LastCardPass
        {
            get => GetValue(()=> LastCardPass, "");
           
            set => AddOrUpdate(() => LastCardPass, value);
        }


        /// <summary>
        /// 上次登录时间
        /// </summary>
        public DateTime LastLoginTime
        {
            // Stored as JSON; an unset value reads back as DateTime.MinValue.
            get => GetObjectValue(() => LastLoginTime);
           
            // Goes through the object pair rather than GetValue, the path this class uses for
            // types other than string, bool and int, here DateTime.
            set => AddObjectOrUpdate(() => LastLoginTime, value);
        }

        /// <summary>
        /// 账号授权是否提醒过
        /// </summary>
        public bool IsReminded
        {
            get => GetValue(()=> IsReminded, false);

            set => AddOrUpdate(() => IsReminded, value);
        }



        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool IsRemenberPass
        {
            get => GetValue(()=> IsRemenberPass, false);
           
            set => AddOrUpdate(() => IsRemenberPass, value);
        }


        /// <summary>
        /// 入库价格输入方式
        /// </summary>
        public string 入库价格输入方式_Now
        {
            // When nothing is stored, this text is the default mode.
            get => GetValue(()=> 入库价格输入方式_Now, "默认进价(商品资料)");
           
            set => AddOrUpdate(() => 入库价格输入方式_Now, value);
        }

        #region 第2轮


        /// <summary>
        /// Unlike the GetValue properties, the getter passes no default to GetObjectValue, and that
        /// is why an unset read gives null here.
        /// </summary>
        public PrinterConfig printerConfig
        {
            // Returns null if nothing has been saved; setting null does not clear the stored
            // config.
            get => GetObjectValue(() => printerConfig);
            set => AddObjectOrUpdate(() => printerConfig, value);
        }

        #endregion

        /// <summary>
        /// Held in memory only: reads 0 until assigned in this run, so code that reads it earlier
        /// gets a zero size.
        /// </summary>
        public double ScreenHeight { get; set; }

        /// <summary>
        /// Same as ScreenHeight: 0 until set, and not persisted.
        /// </summary>
        public double ScreenWidth { get; set; }




        /// <summary>
        /// 查询到的系统设置文件
        /// </summary>
        public Global_Set seriviceGlobalSet { get; set; }

        /// <summary>
        /// In-memory value that reads 0 until assigned.
        /// </summary>
        public double kNavigationHeight { get; set; }

        /// <summary>
        /// A default Thickness has all four sides at 0, so this margin is empty until something
        /// sets it.
        /// </summary>
        public Thickness kNavigationBottomMargin { get; set; }

        /// <summary>
        /// 5个备注栏
        /// </summary>
        public IList<string> goodsFileds { get; set; }

        /// <summary>
        /// Public field with no initializer, so it is null until assigned, unlike InterNetNotes,
        /// which starts as an empty list.
        /// </summary>
        public IList<string> shouJiaXuanXiang;







        /// <summary>
        /// This flag, isQiYongGuKeJiFenZiDingYi and printset are not persisted; each reads false at
        /// launch until set.
        /// </summary>
        public bool isQiYongYuShouFuKuan { get; set; }
        public bool isQiYongGuKeJiFenZiDingYi { get; set; }
        /// <summary>
        /// A plain field rather than a property, so it raises no change notice and holds its value
        /// only for this run.
        /// </summary>
        public bool printset;



        /// <summary>
        /// First-run hint flags: false means the hint has not yet been dismissed for that page.
        /// </summary>
        public bool NoFirstOpenPiaoInDetail
        {
            // Each hint flag uses its own property name through the lambda, so every page's flag
            // is stored apart; a new page needs a new property in this pattern.
            get => GetValue(()=> NoFirstOpenPiaoInDetail, false);

            set => AddOrUpdate(() => NoFirstOpenPiaoInDetail, value);
        }
        /// <summary>
        /// Same pattern: false by default, and only a set to true changes what later launches read.
        /// </summary>
        public bool NoFirstOpenPiaoIn
        {
            get => GetValue(()=> NoFirstOpenPiaoIn, false);

            set => AddOrUpdate(() => NoFirstOpenPiaoIn, value);
        }
        public bool NoFirstOpenZhangIn
        {
            get => GetValue(()=> NoFirstOpenZhangIn, false);
           
            set => AddOrUpdate(() => NoFirstOpenZhangIn, value);
        }
        public bool NoFirstOpenZhangInDetail
        {
            get => GetValue(()=> NoFirstOpenZhangInDetail, false);
           
            set => AddOrUpdate(() => NoFirstOpenZhangInDetail, value);
        }
        public bool NoFirstOpenZhangOut
        {
            get => GetValue(()=> NoFirstOpenZhangOut, false);
           
            set => AddOrUpdate(() => NoFirstOpenZhangOut, value);
        }
        public bool NoFirstOpenZhangOutOrder
        {
            get => GetValue(()=> NoFirstOpenZhangOutOrder, false);
         
            set => AddOrUpdate(() => NoFirstOpenZhangOutOrder, value);
        }
        public bool NoFirstOpenQueryNowLib
        {
            get => GetValue(()=> NoFirstOpenQueryNowLib, false);
          
            set => AddOrUpdate(() => NoFirstOpenQueryNowLib, value);
        }


        /// <summary>
        /// Kept apart from NoFirstOpenQueryNowLib, so dismissing one hint leaves the other one
        /// showing.
        /// </summary>
        public bool NoFirstOpenQueryNowLibDetail
        {
            get => GetValue(()=> NoFirstOpenQueryNowLibDetail, false);
         
            set => AddOrUpdate(() => NoFirstOpenQueryNowLibDetail, value);
        }

        public bool NoFirstOpenZhangOutDetail
        {
            get => GetValue(()=> NoFirstOpenZhangOutDetail, false);
           
            set => AddOrUpdate(() => NoFirstOpenZhangOutDetail, value);
        }
        public bool NoFirstOpenZhangOutOrderDetail
        {
            get => GetValue(()=> NoFirstOpenZhangOutOrderDetail, false);
            
            set => AddOrUpdate(() => NoFirstOpenZhangOutOrderDetail, value);
        }
        public bool NoFirstOpenPiaoOut
        {
            get => GetValue(()=> NoFirstOpenPiaoOut, false);
            
            set => AddOrUpdate(() => NoFirstOpenPiaoOut, value);
        }
        public bool NoFirstOpenPiaoOutOrder
        {
            get => GetValue(()=> NoFirstOpenPiaoOutOrder, false);
          
            set => AddOrUpdate(() => NoFirstOpenPiaoOutOrder, value);
        }
        /// <summary>
        /// Stored apart from NoFirstOpenPiaoOut, so the list hint and the detail hint each have
        /// their own flag.
        /// </summary>
        public bool NoFirstOpenPiaoOutDetail
        {
            get => GetValue(()=> NoFirstOpenPiaoOutDetail, false);
         
            set => AddOrUpdate(() => NoFirstOpenPiaoOutDetail, value);
        }
        public bool NoFirstOpenPiaoOutOrderDetail
        {
            get => GetValue(()=> NoFirstOpenPiaoOutOrderDetail, false);
           
            set => AddOrUpdate(() => NoFirstOpenPiaoOutOrderDetail, value);
        }
        public bool NoFirstOpenGoods
        {
            get => GetValue(()=> NoFirstOpenGoods, false);
          
            set => AddOrUpdate(() => NoFirstOpenGoods, value);
        }
        public bool NoFirstOpenCustomer
        {
            get => GetValue(()=> NoFirstOpenCustomer, false);
          
            set => AddOrUpdate(() => NoFirstOpenCustomer, value);
        }
        public bool NoFirstOpenSupplier
        {
            get => GetValue(()=> NoFirstOpenSupplier, false);
         
            set => AddOrUpdate(() => NoFirstOpenSupplier, value);
        }
        public bool NoFirstOpenEmployeeManager
        {
            get => GetValue(()=> NoFirstOpenEmployeeManager, false);
         
            set => AddOrUpdate(() => NoFirstOpenEmployeeManager, value);
        }

        /// <summary>
        /// Defaults to false like the other hint flags; an unset value and one set back to false
        /// read the same.
        /// </summary>
        public bool NoFirstOpenZhangInMingXiQuery
        {
            get => GetValue(()=> NoFirstOpenZhangInMingXiQuery, false);
           
            set => AddOrUpdate(() => NoFirstOpenZhangInMingXiQuery, value);
        }
        public bool NoFirstOpenQueryZhangMingXi
        {
            get => GetValue(()=> NoFirstOpenQueryZhangMingXi, false);
          
            // Assigning true here is what keeps this page's hint from reappearing on later
            // launches.
            set => AddOrUpdate(() => NoFirstOpenQueryZhangMingXi, value);
        }
        
        /// <summary>
        /// The string becomes an ImageSource through the implicit conversion in Xamarin.Forms,
        /// which treats a name that is not an absolute URI as a file name; every reader of this
        /// field shares the one instance.
        /// </summary>
        public ImageSource 暂无图片 = "zanwutupian.png";

        /// <summary>
        /// A public, writable field set once per run; any assignment changes the text that all
        /// later readers see, and the change is lost at the next launch.
        /// </summary>
        public string PageTitle = "傻瓜进销存";

        

        /// <summary>
        /// Kept in memory only and starts empty on each launch.
        /// </summary>
        public IList<InterNetNote> InterNetNotes { get; set; } = new List<InterNetNote>();



        /// <summary>
        /// 页长目前不可调整
        /// </summary>
        public int 页长 { get; } = 20;
    }
}
