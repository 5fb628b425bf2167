/*
 * Models for a stocktake: the open stocktake header PanDian, the row PanDianSave, and the bindable
 * detail row QueryPanDianDetail. A detail row carries 商品ID, 供应商ID and 批号, the same three keys as
 * PanDianSave. In both, 盘点数量 is nullable, so an uncounted line stays distinct from a count of
 * zero. Clone is a shallow MemberwiseClone. Every field is a value type or string, so editing the
 * copy's properties later does not change the original row.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 未完成的盘点单
    /// </summary>
    public class PanDian : BindableObject
    {
        private int _盘点ID;
        public int 盘点ID { get { return _盘点ID; } set { _盘点ID = value; OnPropertyChanged(nameof(盘点ID)); } }

        private DateTime _开始日期;
        public DateTime 开始日期 { get { return _开始日期; } set { _开始日期 = value; OnPropertyChanged(nameof(开始日期)); } }

        private decimal _差异数量;
        public decimal 差异数量 { get { return _差异数量; } set { _差异数量 = value; OnPropertyChanged(nameof(差异数量)); } }

        private decimal _差异金额;
        public decimal 差异金额 { get { return _差异金额; } set { _差异金额 = value; OnPropertyChanged(nameof(差异金额)); } }
    }

    /// <summary>
    /// 保存一行盘点数量
    /// </summary>
    public class PanDianSave
    {
        public int 商品ID { get; set; }

        public int 供应商ID { get; set; }

        public string 批号 { get; set; }

        /// <summary>
        /// Null means no count was entered, while 0 is a real count of zero; the two must not be
        /// merged when saving.
        /// </summary>
        public decimal? 盘点数量 { get; set; }
    }

    /// <summary>
    /// 盘点明细行；盘点数量没盘过时为空
    /// </summary>
    public class QueryPanDianDetail : BindableObject
    {
        /// <summary>
        /// 克隆（盘点数量的弹窗发出的是带着输入数量的副本）
        /// </summary>
        public object Clone() { return base.MemberwiseClone(); }

        private int _商品ID;
        public int 商品ID { get { return _商品ID; } set { _商品ID = value; OnPropertyChanged(nameof(商品ID)); } }

        private string _品名;
        public string 品名 { get { return _品名; } set { _品名 = value; OnPropertyChanged(nameof(品名)); } }

        private string _规格;
        public string 规格 { get { return _规格; } set { _规格 = value; OnPropertyChanged(nameof(规格)); } }

        private string _品牌;
        public string 品牌 { get { return _品牌; } set { _品牌 = value; OnPropertyChanged(nameof(品牌)); } }

        private string _分类;
        public string 分类 { get { return _分类; } set { _分类 = value; OnPropertyChanged(nameof(分类)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _商家编码;
        public string 商家编码 { get { return _商家编码; } set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); } }

        private decimal _零售价;
        public decimal 零售价 { get { return _零售价; } set { _零售价 = value; OnPropertyChanged(nameof(零售价)); } }

        private int _供应商ID;
        public int 供应商ID { get { return _供应商ID; } set { _供应商ID = value; OnPropertyChanged(nameof(供应商ID)); } }

        private string _供应商名称;
        public string 供应商名称 { get { return _供应商名称; } set { _供应商名称 = value; OnPropertyChanged(nameof(供应商名称)); } }

        private string _批号;
        public string 批号 { get { return _批号; } set { _批号 = value; OnPropertyChanged(nameof(批号)); } }

        /// <summary>
        /// 是否区分供应商 and 是否区分批号 are ints, not bools. Nothing in this class reads them, so 供应商ID and
        /// 批号 keep whatever values were set.
        /// </summary>
        private int _是否区分供应商;
        public int 是否区分供应商 { get { return _是否区分供应商; } set { _是否区分供应商 = value; OnPropertyChanged(nameof(是否区分供应商)); } }

        private int _是否区分批号;
        public int 是否区分批号 { get { return _是否区分批号; } set { _是否区分批号 = value; OnPropertyChanged(nameof(是否区分批号)); } }

        private decimal _库存数量;
        public decimal 库存数量 { get { return _库存数量; } set { _库存数量 = value; OnPropertyChanged(nameof(库存数量)); } }

        /// <summary>
        /// 盘点数量 stays null until a count is assigned; a row counted as 0 holds 0, not null.
        /// </summary>
        private decimal? _盘点数量;
        public decimal? 盘点数量 { get { return _盘点数量; } set { _盘点数量 = value; OnPropertyChanged(nameof(盘点数量)); } }

        /// <summary>
        /// 上次盘点数量 is also nullable and stored on its own; setting 盘点数量 does not move the previous
        /// value into it.
        /// </summary>
        private decimal? _上次盘点数量;
        public decimal? 上次盘点数量 { get { return _上次盘点数量; } set { _上次盘点数量 = value; OnPropertyChanged(nameof(上次盘点数量)); } }

        /// <summary>
        /// 差异数量 is not recomputed when 盘点数量 or 库存数量 change. With 库存数量 10 and 盘点数量 set to 8, 差异数量
        /// keeps its old value until it is assigned.
        /// </summary>
        private decimal _差异数量;
        public decimal 差异数量 { get { return _差异数量; } set { _差异数量 = value; OnPropertyChanged(nameof(差异数量)); } }
    }
}
