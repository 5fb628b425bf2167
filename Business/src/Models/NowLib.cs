/*
 * Bindable row and total types for stock queries: records by warehouse, supplier and batch,
 * per-product summaries with an image, and below-threshold warnings, each with its own totals
 * class. Every setter stores its field and then calls OnPropertyChanged with the property name, so
 * bound views refresh. There is no equality check, so assigning the same value twice raises the
 * event twice. The types compute nothing: amounts and totals arrive already filled in, and no row
 * class adds itself into a totals class.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 一条库存记录（仓库、供应商、批号）
    /// </summary>
    public class NowLib_Query : BindableObject
    {
        /// <summary>
        /// 仓库名称 and 供应商名称 sit beside 仓库ID and 供应商ID as separate fields, and nothing here keeps each
        /// name in step with its ID.
        /// </summary>
        private int _商品ID;
        public int 商品ID { get { return _商品ID; } set { _商品ID = value; OnPropertyChanged(nameof(商品ID)); } }

        private int _仓库ID;
        public int 仓库ID { get { return _仓库ID; } set { _仓库ID = value; OnPropertyChanged(nameof(仓库ID)); } }

        private string _仓库名称;
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); } }

        private int _供应商ID;
        public int 供应商ID { get { return _供应商ID; } set { _供应商ID = value; OnPropertyChanged(nameof(供应商ID)); } }

        private string _供应商名称;
        public string 供应商名称 { get { return _供应商名称; } set { _供应商名称 = value; OnPropertyChanged(nameof(供应商名称)); } }

        private string _批号;
        public string 批号 { get { return _批号; } set { _批号 = value; OnPropertyChanged(nameof(批号)); } }

        /// <summary>
        /// A DateTime field cannot be null, so an unset 有效期 reads as DateTime.MinValue, and readers
        /// cannot tell a missing date from that value.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期 { get { return _有效期; } set { _有效期 = value; OnPropertyChanged(nameof(有效期)); } }

        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        private decimal _进价;
        public decimal 进价 { get { return _进价; } set { _进价 = value; OnPropertyChanged(nameof(进价)); } }

        /// <summary>
        /// 金额 is stored as given and is not recomputed from 数量 and 进价. For example, if 金额 is 30,
        /// setting 数量 to 3 leaves 金额 at 30.
        /// </summary>
        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }
    }

    /// <summary>
    /// 库存查询的合计
    /// </summary>
    public class NowLib_Query_HeJi : BindableObject { }

    /// <summary>
    /// 库存按商品汇总的行
    /// </summary>
    public class NowLib_Query_HuiZong : BindableObject
    {
        /// <summary>
        /// One summary row per 商品ID. 数量, 金额 and 零售金额 are stored totals, and 零售金额 is not derived
        /// here from 数量 times 零售价.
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

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _商家编码;
        public string 商家编码 { get { return _商家编码; } set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); } }

        private string _商品备注;
        public string 商品备注 { get { return _商品备注; } set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); } }

        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        private decimal _零售价;
        public decimal 零售价 { get { return _零售价; } set { _零售价 = value; OnPropertyChanged(nameof(零售价)); } }

        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }

        private decimal _零售金额;
        public decimal 零售金额 { get { return _零售金额; } set { _零售金额 = value; OnPropertyChanged(nameof(零售金额)); } }

        /// <summary>
        /// 图片ID and 图片长度 are plain integers kept apart from 图片. Setting them does not load or
        /// change the ImageSource, which stays null until it is assigned separately.
        /// </summary>
        private int _图片ID;
        public int 图片ID { get { return _图片ID; } set { _图片ID = value; OnPropertyChanged(nameof(图片ID)); } }

        private int _图片长度;
        public int 图片长度 { get { return _图片长度; } set { _图片长度 = value; OnPropertyChanged(nameof(图片长度)); } }

        private ImageSource _图片;
        public ImageSource 图片 { get { return _图片; } set { _图片 = value; OnPropertyChanged(nameof(图片)); } }
    }

    /// <summary>
    /// 库存汇总的合计
    /// </summary>
    public class NowLib_Query_HuiZong_HeJi : BindableObject
    {
        /// <summary>
        /// 总数量, 进价总金额 and 零售总金额 start at 0 and are set from outside; this class does not sum
        /// NowLib_Query_HuiZong rows.
        /// </summary>
        private decimal _总数量;
        public decimal 总数量 { get { return _总数量; } set { _总数量 = value; OnPropertyChanged(nameof(总数量)); } }

        private decimal _进价总金额;
        public decimal 进价总金额 { get { return _进价总金额; } set { _进价总金额 = value; OnPropertyChanged(nameof(进价总金额)); } }

        private decimal _零售总金额;
        public decimal 零售总金额 { get { return _零售总金额; } set { _零售总金额 = value; OnPropertyChanged(nameof(零售总金额)); } }
    }

    /// <summary>
    /// 低于预警下限的商品
    /// </summary>
    public class NowLibYuJing : BindableObject
    {
        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged(nameof(品名)); } }

        private string _规格;
        public string 规格 { get { return _规格; } set { _规格 = value; OnPropertyChanged(nameof(规格)); } }

        private string _单位;
        public string 单位 { get { return _单位; } set { _单位 = value; OnPropertyChanged(nameof(单位)); } }

        private string _品牌;
        public string 品牌 { get { return _品牌; } set { _品牌 = value; OnPropertyChanged(nameof(品牌)); } }

        private string _分类;
        public string 分类 { get { return _分类; } set { _分类 = value; OnPropertyChanged(nameof(分类)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _商品备注;
        public string 商品备注 { get { return _商品备注; } set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); } }

        /// <summary>
        /// 库存数量 and 预警下限 are both decimals, so fractional stock compares directly against the
        /// limit. This class does not itself check that 库存数量 is below 预警下限.
        /// </summary>
        private decimal _库存数量;
        public decimal 库存数量 { get { return _库存数量; } set { _库存数量 = value; OnPropertyChanged(nameof(库存数量)); } }

        private decimal _预警下限;
        public decimal 预警下限 { get { return _预警下限; } set { _预警下限 = value; OnPropertyChanged(nameof(预警下限)); } }
    }

    /// <summary>
    /// 库存预警的合计
    /// </summary>
    public class NowLibYuJing_HeJi : BindableObject
    {
        /// <summary>
        /// 总条数 counts rows as an int, while 库存数量 here is a decimal total; both are assigned from
        /// outside.
        /// </summary>
        private int _总条数;
        public int 总条数 { get { return _总条数; } set { _总条数 = value; OnPropertyChanged(nameof(总条数)); } }

        private decimal _库存数量;
        public decimal 库存数量 { get { return _库存数量; } set { _库存数量 = value; OnPropertyChanged(nameof(库存数量)); } }
    }
}
