/*
 * Bindable rows for a sales-order summary grouped by product. Query_ZhangOutOrder_HuiZong is one
 * row per 商品ID, and Query_ZhangOutOrder_HuiZong_HeJi holds the totals line.
 * Query_ZhangOutOrder_HuiZong_MingXi holds one order line for a product. The three types do not
 * reference each other, and no totals are calculated here. Every value, including each sum, is
 * exactly what was assigned. Setters raise PropertyChanged on every assignment.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 销售订单按商品汇总的行
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong : BindableObject
    {
        /// <summary>
        /// Query_ZhangOutOrder_HuiZong_MingXi has no 商品ID property. A detail row therefore cannot
        /// be matched back to this row by its own fields.
        /// </summary>
        private int _商品ID;
        public int 商品ID { get { return _商品ID; } set { _商品ID = value; OnPropertyChanged(nameof(商品ID)); } }

        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged(nameof(品名)); } }

        private string _规格;
        public string 规格 { get { return _规格; } set { _规格 = value; OnPropertyChanged(nameof(规格)); } }

        private string _单位;
        public string 单位 { get { return _单位; } set { _单位 = value; OnPropertyChanged(nameof(单位)); } }

        private string _品牌;
        public string 品牌 { get { return _品牌; } set { _品牌 = value; OnPropertyChanged(nameof(品牌)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        /// <summary>
        /// A search code stored as text alongside 条码 and 商家编码; nothing here fills it from 品名.
        /// </summary>
        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _商家编码;
        public string 商家编码 { get { return _商家编码; } set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); } }

        private string _商品备注;
        public string 商品备注 { get { return _商品备注; } set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); } }

        /// <summary>
        /// A decimal, so fractional quantities such as 2.5 are kept as they are.
        /// </summary>
        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        /// <summary>
        /// Not derived from 数量. The row has no unit price to multiply by.
        /// </summary>
        private decimal _订单金额;
        public decimal 订单金额 { get { return _订单金额; } set { _订单金额 = value; OnPropertyChanged(nameof(订单金额)); } }
    }

    /// <summary>
    /// 销售订单汇总明细的合计
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong_HeJi : BindableObject
    {
        /// <summary>
        /// An int count of rows, kept separately from the row collection it describes. Nothing
        /// keeps it equal to that collection's count.
        /// </summary>
        private int _记录数;
        public int 记录数 { get { return _记录数; } set { _记录数 = value; OnPropertyChanged(nameof(记录数)); } }

        /// <summary>
        /// Not summed here. It matches the rows' 数量 only if the filler made it so.
        /// </summary>
        private decimal _总数量;
        public decimal 总数量 { get { return _总数量; } set { _总数量 = value; OnPropertyChanged(nameof(总数量)); } }

        private decimal _订单金额;
        public decimal 订单金额 { get { return _订单金额; } set { _订单金额 = value; OnPropertyChanged(nameof(订单金额)); } }
    }

    /// <summary>
    /// 一个商品的销售订单明细
    /// </summary>
    public class Query_ZhangOutOrder_HuiZong_MingXi : BindableObject
    {
        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged(nameof(票号)); } }

        private string _单据号;
        public string 单据号 { get { return _单据号; } set { _单据号 = value; OnPropertyChanged(nameof(单据号)); } }

        /// <summary>
        /// Either date stays DateTime.MinValue when not assigned.
        /// </summary>
        private DateTime _录入日期;
        public DateTime 录入日期 { get { return _录入日期; } set { _录入日期 = value; OnPropertyChanged(nameof(录入日期)); } }

        private DateTime _交货日期;
        public DateTime 交货日期 { get { return _交货日期; } set { _交货日期 = value; OnPropertyChanged(nameof(交货日期)); } }

        private string _仓库名称;
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); } }

        private string _顾客名称;
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); } }

        private string _顾客分类;
        public string 顾客分类 { get { return _顾客分类; } set { _顾客分类 = value; OnPropertyChanged(nameof(顾客分类)); } }

        /// <summary>
        /// A second customer category, kept separate from 顾客分类.
        /// </summary>
        private string _顾客分类2;
        public string 顾客分类2 { get { return _顾客分类2; } set { _顾客分类2 = value; OnPropertyChanged(nameof(顾客分类2)); } }

        private string _顾客所属区域;
        public string 顾客所属区域 { get { return _顾客所属区域; } set { _顾客所属区域 = value; OnPropertyChanged(nameof(顾客所属区域)); } }

        private string _顾客地址;
        public string 顾客地址 { get { return _顾客地址; } set { _顾客地址 = value; OnPropertyChanged(nameof(顾客地址)); } }

        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _联系方式2;
        public string 联系方式2 { get { return _联系方式2; } set { _联系方式2 = value; OnPropertyChanged(nameof(联系方式2)); } }

        private string _经办人;
        public string 经办人 { get { return _经办人; } set { _经办人 = value; OnPropertyChanged(nameof(经办人)); } }

        private string _操作员;
        public string 操作员 { get { return _操作员; } set { _操作员 = value; OnPropertyChanged(nameof(操作员)); } }

        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged(nameof(品名)); } }

        private string _规格;
        public string 规格 { get { return _规格; } set { _规格 = value; OnPropertyChanged(nameof(规格)); } }

        private string _单位;
        public string 单位 { get { return _单位; } set { _单位 = value; OnPropertyChanged(nameof(单位)); } }

        private string _品牌;
        public string 品牌 { get { return _品牌; } set { _品牌 = value; OnPropertyChanged(nameof(品牌)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        private string _商家编码;
        public string 商家编码 { get { return _商家编码; } set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); } }

        private string _商品备注;
        public string 商品备注 { get { return _商品备注; } set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); } }

        /// <summary>
        /// 零售价 and 售价 are stored side by side, and no discount or ratio between them is computed.
        /// </summary>
        private decimal _零售价;
        public decimal 零售价 { get { return _零售价; } set { _零售价 = value; OnPropertyChanged(nameof(零售价)); } }

        private decimal _售价;
        public decimal 售价 { get { return _售价; } set { _售价 = value; OnPropertyChanged(nameof(售价)); } }

        /// <summary>
        /// 数量, 已销售 and 未出库 are independent. For example, with 数量 10 and 已销售 4, 未出库 keeps whatever
        /// was assigned; nothing here sets it from those two.
        /// </summary>
        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        private decimal _已销售;
        public decimal 已销售 { get { return _已销售; } set { _已销售 = value; OnPropertyChanged(nameof(已销售)); } }

        private decimal _未出库;
        public decimal 未出库 { get { return _未出库; } set { _未出库 = value; OnPropertyChanged(nameof(未出库)); } }

        /// <summary>
        /// 帐备注, 备注 and 备注1 are three separate texts; none falls back to another when empty.
        /// </summary>
        private string _帐备注;
        public string 帐备注 { get { return _帐备注; } set { _帐备注 = value; OnPropertyChanged(nameof(帐备注)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        private string _备注1;
        public string 备注1 { get { return _备注1; } set { _备注1 = value; OnPropertyChanged(nameof(备注1)); } }
    }
}
