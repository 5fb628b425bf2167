/*
 * Bindable 入库帐 lines, plus the per-product purchase summary and its totals. Query_ZhangIn gives
 * each line a Guid string at construction, exposed through a private setter and kept separate from
 * 入库帐ID. Clone is a MemberwiseClone, so a copy skips the constructor and keeps that Guid, which
 * lets an edited copy be matched back to its line. ZhangInQueryHuiZong and its totals class hold
 * only stored values set from outside.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 代表入库帐（采购、报损、报溢的一行商品）
    /// </summary>
    public class Query_ZhangIn : BindableObject
    {
        public Query_ZhangIn()
        {
            // This is the only place a Guid is generated. Every constructed line gets a distinct
            // value, while clones never pass through here.
            Guid = System.Guid.NewGuid().ToString();
        }

        private string _Guid;
        /// <summary>
        /// 唯一标识：只在构造时生成，克隆保留同一个值
        /// </summary>
        public string Guid { get { return _Guid; } private set { _Guid = value; OnPropertyChanged(nameof(Guid)); } }

        /// <summary>
        /// 克隆
        /// </summary>
        public object Clone() { return base.MemberwiseClone(); }

        /// <summary>
        /// 入库帐ID stays 0 until assigned, so lines that share 入库帐ID 0 are told apart only by Guid.
        /// </summary>
        private int _入库帐ID;
        public int 入库帐ID { get { return _入库帐ID; } set { _入库帐ID = value; OnPropertyChanged(nameof(入库帐ID)); } }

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

        private string _商品备注;
        public string 商品备注 { get { return _商品备注; } set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); } }

        /// <summary>
        /// 数量, 进价 and 金额 are stored separately. Setting 数量 to 4 with 进价 2.5 does not make 金额 10
        /// unless 金额 is assigned.
        /// </summary>
        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        private decimal _进价;
        public decimal 进价 { get { return _进价; } set { _进价 = value; OnPropertyChanged(nameof(进价)); } }

        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }

        private string _批号;
        public string 批号 { get { return _批号; } set { _批号 = value; OnPropertyChanged(nameof(批号)); } }

        /// <summary>
        /// 有效期 cannot be null, so an unset value reads as DateTime.MinValue.
        /// </summary>
        private DateTime _有效期;
        public DateTime 有效期 { get { return _有效期; } set { _有效期 = value; OnPropertyChanged(nameof(有效期)); } }

        /// <summary>
        /// 序列号 is a single string per line, not a list.
        /// </summary>
        private string _序列号;
        public string 序列号 { get { return _序列号; } set { _序列号 = value; OnPropertyChanged(nameof(序列号)); } }

        private string _帐备注;
        public string 帐备注 { get { return _帐备注; } set { _帐备注 = value; OnPropertyChanged(nameof(帐备注)); } }

        /// <summary>
        /// 帐供应商ID and 供应商 are kept side by side, and nothing here keeps the name in step with the
        /// ID.
        /// </summary>
        private int _帐供应商ID;
        public int 帐供应商ID { get { return _帐供应商ID; } set { _帐供应商ID = value; OnPropertyChanged(nameof(帐供应商ID)); } }

        private string _供应商;
        public string 供应商 { get { return _供应商; } set { _供应商 = value; OnPropertyChanged(nameof(供应商)); } }

        private string _仓库名称;
        public string 仓库名称 { get { return _仓库名称; } set { _仓库名称 = value; OnPropertyChanged(nameof(仓库名称)); } }

        /// <summary>
        /// 日期, 票号 and 仓库名称 are separate fields on each line, so changing them on one line does not
        /// change any other line.
        /// </summary>
        private DateTime _日期;
        public DateTime 日期 { get { return _日期; } set { _日期 = value; OnPropertyChanged(nameof(日期)); } }

        private string _票号;
        public string 票号 { get { return _票号; } set { _票号 = value; OnPropertyChanged(nameof(票号)); } }
    }

    /// <summary>
    /// 采购商品汇总的行（一种商品）
    /// </summary>
    public class ZhangInQueryHuiZong : BindableObject
    {
        /// <summary>
        /// One row per 商品ID. 数量 and 金额 are stored totals, and there is no price field against which
        /// 金额 could be checked.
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

        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }
    }

    /// <summary>
    /// 采购商品汇总的合计
    /// </summary>
    public class ZhangInQueryHuiZong_HeJi : BindableObject
    {
        /// <summary>
        /// 总数量 and 总金额 are set from outside; this class does not sum ZhangInQueryHuiZong rows.
        /// </summary>
        private decimal _总数量;
        public decimal 总数量 { get { return _总数量; } set { _总数量 = value; OnPropertyChanged(nameof(总数量)); } }

        private decimal _总金额;
        public decimal 总金额 { get { return _总金额; } set { _总金额 = value; OnPropertyChanged(nameof(总金额)); } }
    }
}
