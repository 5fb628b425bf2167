/*
 * Holds one sales-ledger row for display in Xamarin.Forms. Each value sits in a private field
 * behind a property whose setter stores the value and then raises PropertyChanged with that
 * property's name, so bound views refresh. The constructor stamps every instance with a new GUID
 * string, which outside code can read but only the class can set. Nothing here computes or
 * validates values, so amounts, IDs and names are exactly what callers assign. Clone returns a
 * shallow MemberwiseClone typed as object, so callers cast it back, and the copy shares the
 * original's Guid string and any reference values such as the image source.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 代表销售帐
    /// </summary>
    public class ZhangOutQuery : BindableObject
    {
        /// <summary>
        /// Any instance built through this parameterless constructor starts with its own random
        /// identifier in the standard hyphenated 36-character form.
        /// </summary>
        public ZhangOutQuery()
        {
            Guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// This field is written only through the private setter, and after the constructor runs no
        /// code shown here reassigns it. Clone copies the string unchanged, so a copy and its
        /// original report the same Guid.
        /// </summary>
        private string _Guid;
        /// <summary>
        /// 唯一标识
        /// </summary>        
        public string Guid
        {
            get { return _Guid; }
            // The constructor's assignment raises PropertyChanged before any outside handler could
            // have subscribed, so bindings never see that notification.
            private set
            {
                _Guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }


        /// <summary>
        /// Date and time are kept as two separate DateTime values. Nothing here combines them or
        /// keeps them in step, and an unset one holds DateTime.MinValue.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期
        {
            get { return _日期; }
            // No equality check precedes the notification, so assigning the same value again still
            // raises PropertyChanged. Every setter in this class follows that pattern.
            set
            {
                _日期 = value;
                OnPropertyChanged(nameof(日期));
            }
        }

        private DateTime _时间;
        public DateTime 时间
        {
            get { return _时间; }
            set
            {
                _时间 = value;
                OnPropertyChanged(nameof(时间));
            }
        }

        /// <summary>
        /// 票号 and 单据号 further down are separate strings; setting one never changes the other, and
        /// both stay null until assigned.
        /// </summary>
        private string _票号;
        public string 票号
        {
            get { return _票号; }
            set
            {
                _票号 = value;
                OnPropertyChanged(nameof(票号));
            }
        }

        /// <summary>
        /// 利润 is stored, not derived. Setting 销售金额 to 100 and 成本金额 to 70 leaves 利润 at its last
        /// assigned value rather than 30, and negative or zero values are accepted as given.
        /// </summary>
        private decimal _利润;
        public decimal 利润
        {
            get { return _利润; }
            set
            {
                _利润 = value;
                OnPropertyChanged(nameof(利润));
            }
        }


        private string _商家编码;
        public string 商家编码
        {
            get { return _商家编码; }
            set
            {
                _商家编码 = value;
                OnPropertyChanged(nameof(商家编码));
            }
        }

        private string _品名;
        public string 品名
        {
            get { return _品名; }
            set
            {
                _品名 = value;
                OnPropertyChanged(nameof(品名));
            }
        }

        private string _规格;
        public string 规格
        {
            get { return _规格; }
            set
            {
                _规格 = value;
                OnPropertyChanged(nameof(规格));
            }
        }

        private string _单位;
        public string 单位
        {
            get { return _单位; }
            set
            {
                _单位 = value;
                OnPropertyChanged(nameof(单位));
            }
        }

        /// <summary>
        /// Quantities and prices are decimal, so values like 0.1 are stored exactly. Zero and
        /// negative values are accepted, and no setter multiplies 数量 by 卖价 into 销售金额.
        /// </summary>
        private decimal _数量;
        public decimal 数量
        {
            get { return _数量; }
            set
            {
                _数量 = value;
                OnPropertyChanged(nameof(数量));
            }
        }

        private decimal _卖价;
        public decimal 卖价
        {
            get { return _卖价; }
            set
            {
                _卖价 = value;
                OnPropertyChanged(nameof(卖价));
            }
        }

        /// <summary>
        /// 进价 and 成本金额 are likewise independent; 成本金额 is not kept equal to 数量 times 进价.
        /// </summary>
        private decimal _进价;
        public decimal 进价
        {
            get { return _进价; }
            set
            {
                _进价 = value;
                OnPropertyChanged(nameof(进价));
            }
        }

        private decimal _成本金额;
        public decimal 成本金额
        {
            get { return _成本金额; }
            set
            {
                _成本金额 = value;
                OnPropertyChanged(nameof(成本金额));
            }
        }

        /// <summary>
        /// 折扣 is stored as a raw decimal. No scale such as percent or fraction is applied or
        /// checked here, and 卖价 is not adjusted when 折扣 changes.
        /// </summary>
        private decimal _折扣;
        public decimal 折扣
        {
            get { return _折扣; }
            set
            {
                _折扣 = value;
                OnPropertyChanged(nameof(折扣));
            }
        }

        private string _顾客分类;
        public string 顾客分类
        {
            get { return _顾客分类; }
            set
            {
                _顾客分类 = value;
                OnPropertyChanged(nameof(顾客分类));
            }
        }

        private string _顾客所属区域;
        public string 顾客所属区域
        {
            get { return _顾客所属区域; }
            set
            {
                _顾客所属区域 = value;
                OnPropertyChanged(nameof(顾客所属区域));
            }
        }

        /// <summary>
        /// An unset ID stays 0, and the class does not tell 0 apart from a real identifier.
        /// </summary>
        private int _商品ID;
        public int 商品ID
        {
            get { return _商品ID; }
            set
            {
                _商品ID = value;
                OnPropertyChanged(nameof(商品ID));
            }
        }

        /// <summary>
        /// This flag is kept as an int rather than a bool, so any integer is accepted; the class
        /// gives no meaning to particular values.
        /// </summary>
        private int _启用序列号;
        public int 启用序列号
        {
            get { return _启用序列号; }
            set
            {
                _启用序列号 = value;
                OnPropertyChanged(nameof(启用序列号));
            }
        }

        private decimal _销售金额;
        public decimal 销售金额
        {
            get { return _销售金额; }
            set
            {
                _销售金额 = value;
                OnPropertyChanged(nameof(销售金额));
            }
        }

        private string _顾客名称;
        public string 顾客名称
        {
            get { return _顾客名称; }
            set
            {
                _顾客名称 = value;
                OnPropertyChanged(nameof(顾客名称));
            }
        }

        private string _顾客地址;
        public string 顾客地址
        {
            get { return _顾客地址; }
            set
            {
                _顾客地址 = value;
                OnPropertyChanged(nameof(顾客地址));
            }
        }

        private string _联系电话;
        public string 联系电话
        {
            get { return _联系电话; }
            set
            {
                _联系电话 = value;
                OnPropertyChanged(nameof(联系电话));
            }
        }

        private string _品牌;
        public string 品牌
        {
            get { return _品牌; }
            set
            {
                _品牌 = value;
                OnPropertyChanged(nameof(品牌));
            }
        }

        private string _批号;
        /// <summary>
        /// 批号 and the later 序列号 are plain strings with no format checks, and 启用序列号 neither requires
        /// nor clears 序列号.
        /// </summary>
        public string 批号
        {
            get { return _批号; }
            set
            {
                _批号 = value;
                OnPropertyChanged(nameof(批号));
            }
        }

        /// <summary>
        /// 收银 and 付款方式 describe payment on the row itself and are not checked against any amount in
        /// this class.
        /// </summary>
        private decimal _收银;
        public decimal 收银
        {
            get { return _收银; }
            set
            {
                _收银 = value;
                OnPropertyChanged(nameof(收银));
            }
        }

        private string _业务员;
        public string 业务员
        {
            get { return _业务员; }
            set
            {
                _业务员 = value;
                OnPropertyChanged(nameof(业务员));
            }
        }

        private string _收款员;
        public string 收款员
        {
            get { return _收款员; }
            set
            {
                _收款员 = value;
                OnPropertyChanged(nameof(收款员));
            }
        }

        private string _付款方式;
        public string 付款方式
        {
            get { return _付款方式; }
            set
            {
                _付款方式 = value;
                OnPropertyChanged(nameof(付款方式));
            }
        }

        private string _序列号;
        public string 序列号
        {
            get { return _序列号; }
            set
            {
                _序列号 = value;
                OnPropertyChanged(nameof(序列号));
            }
        }

        private string _销售方式;
        public string 销售方式
        {
            get { return _销售方式; }
            set
            {
                _销售方式 = value;
                OnPropertyChanged(nameof(销售方式));
            }
        }

        private string _备注;
        public string 备注
        {
            get { return _备注; }
            set
            {
                _备注 = value;
                OnPropertyChanged(nameof(备注));
            }
        }

        /// <summary>
        /// The secondary quantity and unit are independent of 数量 and 单位, and no conversion ratio is
        /// applied in either direction.
        /// </summary>
        private decimal _副数量;
        public decimal 副数量
        {
            get { return _副数量; }
            set
            {
                _副数量 = value;
                OnPropertyChanged(nameof(副数量));
            }
        }

        private string _副单位;
        public string 副单位
        {
            get { return _副单位; }
            set
            {
                _副单位 = value;
                OnPropertyChanged(nameof(副单位));
            }
        }

        private string _条码;
        public string 条码
        {
            get { return _条码; }
            set
            {
                _条码 = value;
                OnPropertyChanged(nameof(条码));
            }
        }

        private string _分类编号;
        public string 分类编号
        {
            get { return _分类编号; }
            set
            {
                _分类编号 = value;
                OnPropertyChanged(nameof(分类编号));
            }
        }

        private decimal _零售价;
        public decimal 零售价
        {
            get { return _零售价; }
            set
            {
                _零售价 = value;
                OnPropertyChanged(nameof(零售价));
            }
        }

        private string _供应商名称;
        public string 供应商名称
        {
            get { return _供应商名称; }
            set
            {
                _供应商名称 = value;
                OnPropertyChanged(nameof(供应商名称));
            }
        }

        /// <summary>
        /// 有效期 defaults to DateTime.MinValue when never set, and a view bound to it would show that
        /// date rather than an empty value.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期
        {
            get { return _有效期; }
            set
            {
                _有效期 = value;
                OnPropertyChanged(nameof(有效期));
            }
        }

        private string _帐备注;
        public string 帐备注
        {
            get { return _帐备注; }
            set
            {
                _帐备注 = value;
                OnPropertyChanged(nameof(帐备注));
            }
        }

        /// <summary>
        /// Only the ImageSource reference is stored, so a copy made by Clone shares the same source
        /// object with its original.
        /// </summary>
        private Xamarin.Forms.ImageSource _图片;
        public Xamarin.Forms.ImageSource 图片
        {
            get { return _图片; }
            set
            {
                _图片 = value;
                OnPropertyChanged(nameof(图片));
            }
        }

        private string _商品分类名称;
        public string 商品分类名称
        {
            get { return _商品分类名称; }
            set
            {
                _商品分类名称 = value;
                OnPropertyChanged(nameof(商品分类名称));
            }
        }

        private string _关联订单;
        public string 关联订单
        {
            get { return _关联订单; }
            set
            {
                _关联订单 = value;
                OnPropertyChanged(nameof(关联订单));
            }
        }

        private string _单据号;
        public string 单据号
        {
            get { return _单据号; }
            set
            {
                _单据号 = value;
                OnPropertyChanged(nameof(单据号));
            }
        }

        /// <summary>
        /// This is a second phone string alongside 联系电话; neither one falls back to the other when
        /// null.
        /// </summary>
        private string _联系电话1;
        public string 联系电话1
        {
            get { return _联系电话1; }
            set
            {
                _联系电话1 = value;
                OnPropertyChanged(nameof(联系电话1));
            }
        }

        private string _传真号;
        public string 传真号
        {
            get { return _传真号; }
            set
            {
                _传真号 = value;
                OnPropertyChanged(nameof(传真号));
            }
        }

        private string _顾客备注;
        public string 顾客备注
        {
            get { return _顾客备注; }
            set
            {
                _顾客备注 = value;
                OnPropertyChanged(nameof(顾客备注));
            }
        }

        private string _商品备注;
        public string 商品备注
        {
            get { return _商品备注; }
            set
            {
                _商品备注 = value;
                OnPropertyChanged(nameof(商品备注));
            }
        }

        private string _操作员;
        public string 操作员
        {
            get { return _操作员; }
            set
            {
                _操作员 = value;
                OnPropertyChanged(nameof(操作员));
            }
        }

        /// <summary>
        /// 仓库名称 and 仓库ID are set separately, so nothing keeps the name matching the ID.
        /// </summary>
        private string _仓库名称;
        public string 仓库名称
        {
            get { return _仓库名称; }
            set
            {
                _仓库名称 = value;
                OnPropertyChanged(nameof(仓库名称));
            }
        }

        /// <summary>
        /// Like 启用序列号, this is an int flag with no value range enforced.
        /// </summary>
        private int _赠品标志;
        public int 赠品标志
        {
            get { return _赠品标志; }
            set
            {
                _赠品标志 = value;
                OnPropertyChanged(nameof(赠品标志));
            }
        }

        /// <summary>
        /// 销售帐ID and 销售票ID are independent ints; the class does not link a row to its ticket beyond
        /// holding both numbers.
        /// </summary>
        private int _销售帐ID;
        public int 销售帐ID
        {
            get { return _销售帐ID; }
            set
            {
                _销售帐ID = value;
                OnPropertyChanged(nameof(销售帐ID));
            }
        }

        private int _销售票ID;
        public int 销售票ID
        {
            get { return _销售票ID; }
            set
            {
                _销售票ID = value;
                OnPropertyChanged(nameof(销售票ID));
            }
        }

        /// <summary>
        /// 帐供应商ID is separate from the 供应商名称 string above and is not looked up from it.
        /// </summary>
        private int _帐供应商ID;
        public int 帐供应商ID
        {
            get { return _帐供应商ID; }
            set
            {
                _帐供应商ID = value;
                OnPropertyChanged(nameof(帐供应商ID));
            }
        }

        private int _仓库ID;
        public int 仓库ID
        {
            get { return _仓库ID; }
            set
            {
                _仓库ID = value;
                // Like every setter here, this one stores the value before notifying. Swapping the
                // two lines would let a PropertyChanged handler read the old value.
                OnPropertyChanged(nameof(仓库ID));
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone() { return base.MemberwiseClone(); }
    }
}
