/*
 * A bindable sales order line that carries its own Guid string as an identity separate from 订单帐ID.
 * The constructor assigns a fresh Guid once, and the private setter keeps other code from changing
 * it. Clone uses MemberwiseClone, which runs no constructor, so a copy keeps the original's Guid
 * and can be matched back to it.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 代表销售订单帐
    /// </summary>
    public class QueryZhangOutOrder : BindableObject
    {
        public QueryZhangOutOrder()
        {
            // The value goes through the private setter, so PropertyChanged fires during
            // construction, before any handler can be attached.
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
        /// 订单帐ID stays 0 until assigned, so lines that all have 订单帐ID 0 are told apart by Guid
        /// alone.
        /// </summary>
        private int _订单帐ID;
        public int 订单帐ID { get { return _订单帐ID; } set { _订单帐ID = value; OnPropertyChanged(nameof(订单帐ID)); } }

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

        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        private decimal _售价;
        public decimal 售价 { get { return _售价; } set { _售价 = value; OnPropertyChanged(nameof(售价)); } }

        private decimal _折扣;
        public decimal 折扣 { get { return _折扣; } set { _折扣 = value; OnPropertyChanged(nameof(折扣)); } }

        /// <summary>
        /// 金额 and 订单金额 are stored as given, and changing 数量, 售价 or 折扣 does not recompute them. For
        /// example, 数量 2 at 售价 10 leaves 金额 at its old value.
        /// </summary>
        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }

        private decimal _订单金额;
        public decimal 订单金额 { get { return _订单金额; } set { _订单金额 = value; OnPropertyChanged(nameof(订单金额)); } }

        private string _帐备注;
        public string 帐备注 { get { return _帐备注; } set { _帐备注 = value; OnPropertyChanged(nameof(帐备注)); } }

        private string _状态;
        public string 状态 { get { return _状态; } set { _状态 = value; OnPropertyChanged(nameof(状态)); } }
    }
}
