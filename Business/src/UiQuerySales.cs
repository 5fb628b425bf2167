/*
 * Holds sales-query results as plain bindable records for a Xamarin.Forms UI, with one class for a
 * header plus its line list and customer, two for total figures, and three for row layouts. Every
 * property follows one pattern: the getter returns a private backing field, and the setter stores
 * the new value and then calls BindableObject.OnPropertyChanged with the property's own name, so
 * any view bound to that name re-reads it. None of the classes computes, validates or cross-checks
 * anything, so whoever fills them must keep related figures consistent. No call order is required:
 * properties can be set in any sequence after construction.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// Bundles three references into one bindable object so a single BindingContext can reach all
    /// of them. None of the setters checks for null, so a view bound through this object must cope
    /// with any of the three being null, which is the state right after construction.
    /// </summary>
    public class PiaoOutZhangOutCustomerQuery : BindableObject
    {
        public PiaoOut piao
        {
            get
            {
                return _piao;
            }
            set
            {
                _piao = value;
                // The literal passed here must match the property name exactly, because bindings
                // locate the changed member by this string. If the property is renamed and the
                // literal is not, the value still changes but bound views stop refreshing, with no
                // error.
                OnPropertyChanged("piao");
            }
        }
        /// <summary>
        /// Only the list reference is observed here. Replacing the whole list raises a
        /// notification, but adding, removing or editing items inside the same list raises nothing
        /// from this class. Whether the list raises its own events depends on the concrete IList
        /// passed in.
        /// </summary>
        public IList<ZhangOutQuery> zhang
        {
            get
            {
                return _zhang;
            }
            set
            {
                _zhang = value;
                // Fires even when the same list instance is assigned again. A view can be forced
                // to re-read the list by setting it to itself, though that only helps if the bound
                // control re-enumerates the list on notification.
                OnPropertyChanged("zhang");
            }
        }
        public Customer customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
                OnPropertyChanged("customer");
            }
        }

        /// <summary>
        /// Reference-type backing fields start as null, so each getter returns null until its
        /// setter has run at least once.
        /// </summary>
        PiaoOut _piao;
        IList<ZhangOutQuery> _zhang;
        Customer _customer;

    }

    /// <summary>
    /// Holds four decimal totals for a result set. The class only stores them: assigning 销售总金额 =
    /// 100 and then 成本总金额 = 60 leaves 总利润 at its default 0 until 总利润 is itself assigned. Callers
    /// must compute and set every figure they intend to show.
    /// </summary>
    public class ZhangOutQuery_HeJi : BindableObject
    {
        public decimal 总数量
        {
            get
            {
                return _总数量;
            }
            set
            {
                _总数量 = value;
                // There is no equality check before notifying, so assigning 5 over an existing 5
                // still raises PropertyChanged and makes bound views refresh.
                OnPropertyChanged("总数量");
            }
        }
        public decimal 销售总金额
        {
            get
            {
                return _销售总金额;
            }
            set
            {
                _销售总金额 = value;
                OnPropertyChanged("销售总金额");
            }
        }
        public decimal 成本总金额
        {
            get
            {
                return _成本总金额;
            }
            set
            {
                _成本总金额 = value;
                OnPropertyChanged("成本总金额");
            }
        }
        public decimal 总利润
        {
            get
            {
                return _总利润;
            }
            set
            {
                _总利润 = value;
                // Setting the four totals one after another raises four separate notifications,
                // and between them a view can briefly show a mix of new and old figures.
                OnPropertyChanged("总利润");
            }
        }


        /// <summary>
        /// Decimal fields default to 0, so a freshly constructed totals object displays zeros
        /// rather than blanks before any value is assigned.
        /// </summary>
        decimal _总数量;
        decimal _销售总金额;
        decimal _成本总金额;
        decimal _总利润;
    }

    /// <summary>
    /// Has exactly the same four members, types and notification strings as ZhangOutQuery_HeJi, yet
    /// it is a distinct type. A XAML binding path such as 总利润 works against either class, because
    /// bindings resolve names at runtime. C# code typed to one class cannot take an instance of the
    /// other.
    /// </summary>
    public class ZhangOutQueryHuiZong_HeJi : BindableObject
    {
        public decimal 总数量
        {
            get
            {
                return _总数量;
            }
            set
            {
                _总数量 = value;
                // Same rule as the other totals class: only this one field is updated. None of the
                // other three totals changes with it.
                OnPropertyChanged("总数量");
            }
        }
        public decimal 销售总金额
        {
            get
            {
                return _销售总金额;
            }
            set
            {
                _销售总金额 = value;
                OnPropertyChanged("销售总金额");
            }
        }
        public decimal 成本总金额
        {
            get
            {
                return _成本总金额;
            }
            set
            {
                _成本总金额 = value;
                OnPropertyChanged("成本总金额");
            }
        }
        public decimal 总利润
        {
            get
            {
                return _总利润;
            }
            set
            {
                _总利润 = value;
                OnPropertyChanged("总利润");
            }
        }


        /// <summary>
        /// These fields also default to 0, so an unassigned total is indistinguishable from a real
        /// total of zero.
        /// </summary>
        decimal _总数量;
        decimal _销售总金额;
        decimal _成本总金额;
        decimal _总利润;
    }

    /// <summary>
    /// Row layout that carries per-item sales figures together with per-sale context such as 票号,
    /// 顾客名称 and 操作员 in one flat object. This lets a list cell bind to every column without walking
    /// into nested objects.
    /// </summary>
    public class ZhangOutQueryHuiZong_MingXi : BindableObject
    {
        /// <summary>
        /// Int32 and int are the same type. The mixed spelling across these classes has no effect
        /// on binding or storage.
        /// </summary>
        public Int32 商品ID
        {
            get
            {
                return _商品ID;
            }
            set
            {
                _商品ID = value;
                // The notification string carries the same characters as the property name, so the
                // match that bindings need holds as long as both are edited together.
                OnPropertyChanged("商品ID");
            }

        }

        public string 品名
        {
            get
            {
                return _品名;
            }
            set
            {
                _品名 = value;
                // String properties accept null and empty values without complaint. A null 品名
                // shows as empty text in a bound Label.
                OnPropertyChanged("品名");
            }
        }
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
        public string 单位
        {
            get
            {
                return _单位;
            }
            set
            {
                _单位 = value;
                OnPropertyChanged("单位");
            }
        }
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
        public string 品牌
        {
            get
            {
                return _品牌;
            }
            set
            {
                _品牌 = value;
                OnPropertyChanged("品牌");
            }
        }
        public string 仓库名称
        {
            get
            {
                return _仓库名称;
            }
            set
            {
                _仓库名称 = value;
                OnPropertyChanged("仓库名称");
            }
        }
        public string 副单位
        {
            get
            {
                return _副单位;
            }
            set
            {
                _副单位 = value;
                OnPropertyChanged("副单位");
            }
        }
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

        public string 商品备注
        {
            get
            {
                return _商品备注;
            }
            set
            {
                _商品备注 = value;
                OnPropertyChanged("商品备注");
            }
        }

        /// <summary>
        /// 数量, 销售金额, 成本金额, 利润 and 卖价 are all independent. Setting 数量 = 3 and 卖价 = 10 does not
        /// change 销售金额, which keeps whatever it held before, 0 by default.
        /// </summary>
        public decimal 数量
        {
            get
            {
                return _数量;
            }
            set
            {
                _数量 = value;
                OnPropertyChanged("数量");
            }
        }
        public decimal 销售金额
        {
            get
            {
                return _销售金额;
            }
            set
            {
                _销售金额 = value;
                OnPropertyChanged("销售金额");
            }
        }
        public decimal 成本金额
        {
            get
            {
                return _成本金额;
            }
            set
            {
                _成本金额 = value;
                OnPropertyChanged("成本金额");
            }
        }

        public decimal 利润
        {
            get
            {
                return _利润;
            }
            set
            {
                _利润 = value;
                OnPropertyChanged("利润");
            }
        }

        public decimal 卖价
        {
            get
            {
                return _卖价;
            }
            set
            {
                _卖价 = value;
                OnPropertyChanged("卖价");
            }
        }
        /// <summary>
        /// A DateTime that is never assigned stays at default(DateTime), DateTime.MinValue, and a
        /// bound view will display that value rather than nothing.
        /// </summary>
        public DateTime 时间
        {
            get
            {
                return _时间;
            }
            set
            {
                _时间 = value;
                OnPropertyChanged("时间");
            }
        }

        /// <summary>
        /// 票号 and 单据号 are separate strings with separate backing fields. Assigning one never fills
        /// the other.
        /// </summary>
        public string 票号
        {
            get
            {
                return _票号;
            }
            set
            {
                _票号 = value;
                OnPropertyChanged("票号");
            }
        }

        public string 顾客名称
        {
            get
            {
                return _顾客名称;
            }
            set
            {
                _顾客名称 = value;
                OnPropertyChanged("顾客名称");
            }
        }
        public string 顾客地址
        {
            get
            {
                return _顾客地址;
            }
            set
            {
                _顾客地址 = value;
                OnPropertyChanged("顾客地址");
            }
        }
        public string 业务员
        {
            get
            {
                return _业务员;
            }
            set
            {
                _业务员 = value;
                OnPropertyChanged("业务员");
            }
        }
        public string 收款员
        {
            get
            {
                return _收款员;
            }
            set
            {
                _收款员 = value;
                OnPropertyChanged("收款员");
            }
        }
        public string 操作员
        {
            get
            {
                return _操作员;
            }
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
        }
        /// <summary>
        /// Stored as free text. No set of allowed values is checked here, so any string, including
        /// null, is accepted and displayed as given.
        /// </summary>
        public string 销售方式
        {
            get
            {
                return _销售方式;
            }
            set
            {
                _销售方式 = value;
                OnPropertyChanged("销售方式");
            }
        }

        public string 单据号
        {
            get
            {
                return _单据号;
            }
            set
            {
                _单据号 = value;
                OnPropertyChanged("单据号");
            }
        }

        #region 私有属性
        /// <summary>
        /// Backing fields for the properties above, one per property. Each is read and written only
        /// through its matching property, which is what keeps the notifications firing.
        /// </summary>
        Int32 _商品ID;
        string _品名;
        string _规格;
        string _单位;
        string _拼音码;
        string _条码;
        string _品牌;
        string _仓库名称;
        string _副单位;
        string _商家编码;
        string _商品备注;
        decimal _数量;
        decimal _销售金额;
        decimal _成本金额;
        decimal _利润;
        decimal _卖价;
        /// <summary>
        /// System.DateTime here and DateTime in the property are the same type, so the field and
        /// the property match exactly.
        /// </summary>
        System.DateTime _时间;
        string _票号;
        string _顾客名称;
        string _顾客地址;
        string _业务员;
        string _收款员;
        string _操作员;
        string _销售方式;

        /// <summary>
        /// Like the other fields in this region, it is touched only by its own property's getter
        /// and setter.
        /// </summary>
        string _单据号;
        #endregion
    }

    /// <summary>
    /// The widest row layout here: one flat object per line, carrying item, price, cost, tax,
    /// customer, staff, store and free-form note columns. Every property is independent storage
    /// with its own notification. Nothing is derived from anything else, so a loader must assign
    /// each column it wants to show.
    /// </summary>
    public class ZhangOut_Mingxi : BindableObject
    {
        /// <summary>
        /// 日期 and 时间 are both full DateTime values kept in separate fields. Setting one does not
        /// copy into or adjust the other, so a caller that wants them to agree must assign both.
        /// </summary>
        public System.DateTime 日期
        {
            get
            {
                return _日期;
            }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }
        public System.DateTime 时间
        {
            get
            {
                return _时间;
            }
            set
            {
                _时间 = value;
                OnPropertyChanged("时间");
            }
        }
        public string 票号
        {
            get
            {
                return _票号;
            }
            set
            {
                _票号 = value;
                OnPropertyChanged("票号");
            }
        }

        /// <summary>
        /// 利润 is stored as given. It is not recalculated when 销售金额, 成本金额, 卖价 or 进价 change.
        /// </summary>
        public decimal 利润
        {
            get
            {
                return _利润;
            }
            set
            {
                _利润 = value;
                OnPropertyChanged("利润");
            }
        }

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

        public string 单位
        {
            get
            {
                return _单位;
            }
            set
            {
                _单位 = value;
                OnPropertyChanged("单位");
            }
        }

        public decimal 数量
        {
            get
            {
                return _数量;
            }
            set
            {
                _数量 = value;
                OnPropertyChanged("数量");
            }
        }

        /// <summary>
        /// 卖价, 售价 and 含税卖价 are three independent decimals. Assigning 卖价 = 12 leaves 售价 and 含税卖价 at
        /// their previous values.
        /// </summary>
        public decimal 卖价
        {
            get
            {
                return _卖价;
            }
            set
            {
                _卖价 = value;
                OnPropertyChanged("卖价");
            }
        }

        /// <summary>
        /// 进价 and 成本金额 are not linked. Setting 进价 = 8 with 数量 = 2 does not produce 16 in 成本金额; that
        /// field changes only through its own setter.
        /// </summary>
        public decimal 进价
        {
            get
            {
                return _进价;
            }
            set
            {
                _进价 = value;
                OnPropertyChanged("进价");
            }
        }

        /// <summary>
        /// 自定义1 to 自定义4 are four plain string slots with no fixed meaning in this class. Whatever
        /// text is assigned is stored and shown unchanged.
        /// </summary>
        public string 自定义1
        {
            get
            {
                return _自定义1;
            }
            set
            {
                _自定义1 = value;
                OnPropertyChanged("自定义1");
            }
        }

        public string 自定义2
        {
            get
            {
                return _自定义2;
            }
            set
            {
                _自定义2 = value;
                OnPropertyChanged("自定义2");
            }
        }

        public string 自定义3
        {
            get
            {
                return _自定义3;
            }
            set
            {
                _自定义3 = value;
                OnPropertyChanged("自定义3");
            }
        }

        public string 自定义4
        {
            get
            {
                return _自定义4;
            }
            set
            {
                _自定义4 = value;
                OnPropertyChanged("自定义4");
            }
        }

        public decimal 成本金额
        {
            get
            {
                return _成本金额;
            }
            set
            {
                _成本金额 = value;
                OnPropertyChanged("成本金额");
            }
        }


        /// <summary>
        /// Accepts any decimal, including negatives or values above 100. No range is checked, and
        /// the value is not applied to any price or amount in this class.
        /// </summary>
        public decimal 折扣
        {
            get
            {
                return _折扣;
            }
            set
            {
                _折扣 = value;
                OnPropertyChanged("折扣");
            }
        }

        public string 货位
        {
            get
            {
                return _货位;
            }
            set
            {
                _货位 = value;
                OnPropertyChanged("货位");
            }
        }

        public string 顾客分类
        {
            get
            {
                return _顾客分类;
            }
            set
            {
                _顾客分类 = value;
                OnPropertyChanged("顾客分类");
            }
        }

        /// <summary>
        /// Here the id is declared as int, while the other row classes use Int32. They are the same
        /// type, so code copying 商品ID between the classes needs no conversion.
        /// </summary>
        public int 商品ID
        {
            get
            {
                return _商品ID;
            }
            set
            {
                _商品ID = value;
                OnPropertyChanged("商品ID");
            }
        }

        public decimal 销售金额
        {
            get
            {
                return _销售金额;
            }
            set
            {
                _销售金额 = value;
                OnPropertyChanged("销售金额");
            }
        }

        public string 顾客名称
        {
            get
            {
                return _顾客名称;
            }
            set
            {
                _顾客名称 = value;
                OnPropertyChanged("顾客名称");
            }
        }

        public string 顾客地址
        {
            get
            {
                return _顾客地址;
            }
            set
            {
                _顾客地址 = value;
                OnPropertyChanged("顾客地址");
            }
        }

        /// <summary>
        /// 联系电话 and 联系方式2 are separate free-text strings. No format is enforced on either.
        /// </summary>
        public string 联系电话
        {
            get
            {
                return _联系电话;
            }
            set
            {
                _联系电话 = value;
                OnPropertyChanged("联系电话");
            }
        }

        /// <summary>
        /// An integer id stored as given. No lookup or permission logic runs in this class when it
        /// changes.
        /// </summary>
        public int 权限组ID
        {
            get
            {
                return _权限组ID;
            }
            set
            {
                _权限组ID = value;
                OnPropertyChanged("权限组ID");
            }
        }

        public string 品牌
        {
            get
            {
                return _品牌;
            }
            set
            {
                _品牌 = value;
                OnPropertyChanged("品牌");
            }
        }

        public string 批号
        {
            get
            {
                return _批号;
            }
            set
            {
                _批号 = value;
                OnPropertyChanged("批号");
            }
        }

        /// <summary>
        /// 收银 is an independent decimal. It is not compared with or derived from 销售金额 or 含税金额.
        /// </summary>
        public decimal 收银
        {
            get
            {
                return _收银;
            }
            set
            {
                _收银 = value;
                OnPropertyChanged("收银");
            }
        }

        public string 业务员
        {
            get
            {
                return _业务员;
            }
            set
            {
                _业务员 = value;
                OnPropertyChanged("业务员");
            }
        }

        public string 收款员
        {
            get
            {
                return _收款员;
            }
            set
            {
                _收款员 = value;
                OnPropertyChanged("收款员");
            }
        }

        public string 仓库名称
        {
            get
            {
                return _仓库名称;
            }
            set
            {
                _仓库名称 = value;
                OnPropertyChanged("仓库名称");
            }
        }

        public string 付款方式
        {
            get
            {
                return _付款方式;
            }
            set
            {
                _付款方式 = value;
                OnPropertyChanged("付款方式");
            }
        }

        public string 序列号
        {
            get
            {
                return _序列号;
            }
            set
            {
                _序列号 = value;
                OnPropertyChanged("序列号");
            }
        }

        public string 销售方式
        {
            get
            {
                return _销售方式;
            }
            set
            {
                _销售方式 = value;
                OnPropertyChanged("销售方式");
            }
        }

        public string 备注
        {
            get
            {
                return _备注;
            }
            set
            {
                _备注 = value;
                OnPropertyChanged("备注");
            }
        }

        public string 供应商名称
        {
            get
            {
                return _供应商名称;
            }
            set
            {
                _供应商名称 = value;
                OnPropertyChanged("供应商名称");
            }
        }

        /// <summary>
        /// Kept as a string rather than a DateTime, so no date parsing happens. Ordering by this
        /// property compares text, not dates.
        /// </summary>
        public string 有效期
        {
            get
            {
                return _有效期;
            }
            set
            {
                _有效期 = value;
                OnPropertyChanged("有效期");
            }
        }

        public string 帐备注
        {
            get
            {
                return _帐备注;
            }
            set
            {
                _帐备注 = value;
                OnPropertyChanged("帐备注");
            }
        }

        public string 顾客分类2
        {
            get
            {
                return _顾客分类2;
            }
            set
            {
                _顾客分类2 = value;
                OnPropertyChanged("顾客分类2");
            }
        }

        public string 商品分类名称
        {
            get
            {
                return _商品分类名称;
            }
            set
            {
                _商品分类名称 = value;
                OnPropertyChanged("商品分类名称");
            }
        }


        public string 单据号
        {
            get
            {
                return _单据号;
            }
            set
            {
                _单据号 = value;
                OnPropertyChanged("单据号");
            }
        }

        /// <summary>
        /// 售价 is separate from 卖价 above. A view bound to one of them will not refresh when only the
        /// other is set.
        /// </summary>
        public decimal 售价
        {
            get
            {
                return _售价;
            }
            set
            {
                _售价 = value;
                OnPropertyChanged("售价");
            }
        }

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
        /// 销售量, 数量 and 基本单位数量 are three unrelated decimals here. No unit conversion runs between
        /// them, and 基本单位 is just a label string.
        /// </summary>
        public decimal 销售量
        {
            get
            {
                return _销售量;
            }
            set
            {
                _销售量 = value;
                OnPropertyChanged("销售量");
            }
        }

        public decimal 基本单位数量
        {
            get
            {
                return _基本单位数量;
            }
            set
            {
                _基本单位数量 = value;
                OnPropertyChanged("基本单位数量");
            }
        }

        public string 基本单位
        {
            get
            {
                return _基本单位;
            }
            set
            {
                _基本单位 = value;
                OnPropertyChanged("基本单位");
            }
        }

        /// <summary>
        /// Stored as a plain number and not used in any calculation here. Setting 帐税率百分比 = 13 with
        /// 销售金额 = 100 leaves 帐税额 and 含税金额 unchanged until each is assigned itself.
        /// </summary>
        public decimal 帐税率百分比
        {
            get
            {
                return _帐税率百分比;
            }
            set
            {
                _帐税率百分比 = value;
                OnPropertyChanged("帐税率百分比");
            }
        }

        public decimal 帐税额
        {
            get
            {
                return _帐税额;
            }
            set
            {
                _帐税额 = value;
                OnPropertyChanged("帐税额");
            }
        }

        public string 商品备注
        {
            get
            {
                return _商品备注;
            }
            set
            {
                _商品备注 = value;
                OnPropertyChanged("商品备注");
            }
        }

        /// <summary>
        /// Free-text status. Nothing in this class restricts its values or reacts to a change
        /// beyond the notification.
        /// </summary>
        public string 票状态
        {
            get
            {
                return _票状态;
            }
            set
            {
                _票状态 = value;
                OnPropertyChanged("票状态");
            }
        }

        public string 操作员
        {
            get
            {
                return _操作员;
            }
            set
            {
                _操作员 = value;
                OnPropertyChanged("操作员");
            }
        }

        public string 联系方式2
        {
            get
            {
                return _联系方式2;
            }
            set
            {
                _联系方式2 = value;
                OnPropertyChanged("联系方式2");
            }
        }

        public string 门店
        {
            get
            {
                return _门店;
            }
            set
            {
                _门店 = value;
                OnPropertyChanged("门店");
            }
        }

        /// <summary>
        /// 含税金额 is stored independently of 销售金额 and 帐税额. A caller that expects them to add up must
        /// compute the sum before assigning.
        /// </summary>
        public decimal 含税金额
        {
            get
            {
                return _含税金额;
            }
            set
            {
                _含税金额 = value;
                OnPropertyChanged("含税金额");
            }
        }

        public decimal 含税卖价
        {
            get
            {
                return _含税卖价;
            }
            set
            {
                _含税卖价 = value;
                OnPropertyChanged("含税卖价");
            }
        }

        /// <summary>
        /// 销售票ID and 销售帐ID default to 0 when never assigned, so a zero here may simply mean the
        /// value was not filled.
        /// </summary>
        public int 销售票ID
        {
            get
            {
                return _销售票ID;
            }
            set
            {
                _销售票ID = value;
                OnPropertyChanged("销售票ID");
            }
        }

        public int 销售帐ID
        {
            get
            {
                return _销售帐ID;
            }
            set
            {
                _销售帐ID = value;
                OnPropertyChanged("销售帐ID");
            }
        }

        /// <summary>
        /// 帐备注, 帐备注2, 帐备注3 and 帐备注4 are four separate note strings. None falls back to another when
        /// it is null.
        /// </summary>
        public string 帐备注2
        {
            get
            {
                return _帐备注2;
            }
            set
            {
                _帐备注2 = value;
                OnPropertyChanged("帐备注2");
            }
        }

        public string 帐备注3
        {
            get
            {
                return _帐备注3;
            }
            set
            {
                _帐备注3 = value;
                OnPropertyChanged("帐备注3");
            }
        }

        public string 帐备注4
        {
            get
            {
                return _帐备注4;
            }
            set
            {
                _帐备注4 = value;
                OnPropertyChanged("帐备注4");
            }
        }




        #region 私有属性
        /// <summary>
        /// Backing fields for ZhangOut_Mingxi, one per public property. They must be changed only
        /// through the setters, because a direct field write raises no PropertyChanged and bound
        /// views would keep the old value.
        /// </summary>
        System.DateTime _日期;
        System.DateTime _时间;
        string _票号;
        decimal _利润;
        string _品名;
        string _规格;
        string _商家编码;
        string _单位;
        decimal _数量;
        decimal _卖价;
        decimal _进价;
        string _自定义1;
        string _自定义2;
        string _自定义3;
        string _自定义4;
        decimal _成本金额;
        decimal _折扣;
        string _货位;
        string _顾客分类;
        int _商品ID;
        decimal _销售金额;
        string _顾客名称;
        string _顾客地址;
        string _联系电话;
        int _权限组ID;
        string _品牌;
        string _批号;
        decimal _收银;
        string _业务员;
        string _收款员;
        string _仓库名称;
        string _付款方式;
        string _序列号;
        string _销售方式;
        string _备注;
        string _供应商名称;
        string _有效期;
        string _帐备注;
        string _顾客分类2;
        string _商品分类名称;
        string _单据号;
        decimal _售价;
        string _条码;
        /// <summary>
        /// Each decimal field here starts at 0 and each int field at 0, so a partly filled row
        /// shows zeros in every numeric column that was never assigned.
        /// </summary>
        decimal _销售量;
        decimal _基本单位数量;
        string _基本单位;
        decimal _帐税率百分比;
        decimal _帐税额;
        string _商品备注;
        string _票状态;
        string _操作员;
        string _联系方式2;
        string _门店;
        decimal _含税金额;
        decimal _含税卖价;
        int _销售票ID;
        int _销售帐ID;
        string _帐备注2;
        string _帐备注3;
        string _帐备注4;
        #endregion
    }




    /// <summary>
    /// Row layout keyed by 商品ID. It shares most item and amount columns with
    /// ZhangOutQueryHuiZong_MingXi, but adds 序列号, 日期 and 仓库ID and leaves out the per-sale columns
    /// such as 票号 and 顾客名称. Neither class converts to the other, so values move between them only
    /// by assigning each property in turn.
    /// </summary>
    public class ZhangOutQueryHuiZong : BindableObject
    {

        public Int32 商品ID
        {
            get
            {
                return _商品ID;
            }
            set
            {
                _商品ID = value;
                // As in the other classes, notification happens after the field is written, so a
                // handler that reads 商品ID during the event sees the new value.
                OnPropertyChanged("商品ID");
            }

        }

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
        public string 单位
        {
            get
            {
                return _单位;
            }
            set
            {
                _单位 = value;
                OnPropertyChanged("单位");
            }
        }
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
        public string 品牌
        {
            get
            {
                return _品牌;
            }
            set
            {
                _品牌 = value;
                OnPropertyChanged("品牌");
            }
        }
        public string 仓库名称
        {
            get
            {
                return _仓库名称;
            }
            set
            {
                _仓库名称 = value;
                OnPropertyChanged("仓库名称");
            }
        }
        public string 副单位
        {
            get
            {
                return _副单位;
            }
            set
            {
                _副单位 = value;
                OnPropertyChanged("副单位");
            }
        }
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

        public string 商品备注
        {
            get
            {
                return _商品备注;
            }
            set
            {
                _商品备注 = value;
                OnPropertyChanged("商品备注");
            }
        }

        /// <summary>
        /// 序列号 is a single string per row. If several serial numbers need to appear, they must
        /// already be joined into that one string by whoever sets it.
        /// </summary>
        public string 序列号
        {
            get
            {
                return _序列号;
            }
            set
            {
                _序列号 = value;
                OnPropertyChanged("序列号");
            }
        }

        public decimal 数量
        {
            get
            {
                return _数量;
            }
            set
            {
                _数量 = value;
                OnPropertyChanged("数量");
            }
        }
        public decimal 销售金额
        {
            get
            {
                return _销售金额;
            }
            set
            {
                _销售金额 = value;
                OnPropertyChanged("销售金额");
            }
        }
        public decimal 成本金额
        {
            get
            {
                return _成本金额;
            }
            set
            {
                _成本金额 = value;
                OnPropertyChanged("成本金额");
            }
        }

        public decimal 利润
        {
            get
            {
                return _利润;
            }
            set
            {
                _利润 = value;
                OnPropertyChanged("利润");
            }
        }

        /// <summary>
        /// One DateTime per row. Any grouping or truncation by day has to happen before assignment,
        /// because the full value is stored as given.
        /// </summary>
        public DateTime 日期
        {
            get
            {
                return _日期;
            }
            set
            {
                _日期 = value;
                OnPropertyChanged("日期");
            }
        }

        /// <summary>
        /// 仓库ID and 仓库名称 are stored separately. Changing the id does not update the name, so the
        /// two can disagree unless both are assigned together.
        /// </summary>
        public int 仓库ID
        {
            get
            {
                return _仓库ID;
            }
            set
            {
                _仓库ID = value;
                OnPropertyChanged("仓库ID");
            }
        }

        #region 私有属性
        /// <summary>
        /// Backing fields for ZhangOutQueryHuiZong. As elsewhere, writing them directly would skip
        /// the notification raised by the matching setter.
        /// </summary>
        Int32 _商品ID;
        string _品名;
        string _规格;
        string _单位;
        string _拼音码;
        string _条码;
        string _品牌;
        string _仓库名称;
        string _副单位;
        string _商家编码;
        string _商品备注;
        string _序列号;
        decimal _数量;
        decimal _销售金额;
        decimal _成本金额;
        decimal _利润;
        DateTime _日期;
        int _仓库ID;
        #endregion

    }
}
