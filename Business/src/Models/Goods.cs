/*
 * Goods models. Save_Goods is the record that is saved and read by ID, built from plain
 * auto-properties. GoodsAndGoodsType wraps it with its class and a Base64 picture. GoodsQuery and
 * GoodsChoose are bindable rows for the goods list and the document goods picker. The row classes
 * raise a change notice on each set, but Save_Goods raises none, so a view sees a new Save_Goods
 * only when the whole object is assigned through GoodsAndGoodsType.goods.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 保存商品资料（也是按ID读出的商品）
    /// </summary>
    public class Save_Goods
    {
        /// <summary>
        /// Auto-properties raise no PropertyChanged. Changing a field of a bound Save_Goods in code
        /// leaves the view showing the old value.
        /// </summary>
        public int 商品ID { get; set; }

        public string 品名 { get; set; }

        public string 规格 { get; set; }

        public string 单位 { get; set; }

        public string 品牌 { get; set; }

        public string 条码 { get; set; }

        public string 拼音码 { get; set; }

        public string 商家编码 { get; set; }

        /// <summary>
        /// 分类编号 matches GoodsType.分类编号, which has three digits per level.
        /// </summary>
        public string 分类编号 { get; set; }

        public string 商品备注 { get; set; }

        /// <summary>
        /// Prices are decimal. This class does not check that 最低限价 or 普通限价 stays below 零售价, or any
        /// other order among the prices.
        /// </summary>
        public decimal 零售价 { get; set; }

        public decimal 默认进价 { get; set; }

        public decimal 参考售价 { get; set; }

        public decimal 参考价2 { get; set; }

        public decimal 参考价3 { get; set; }

        public decimal 特价 { get; set; }

        public decimal 最低限价 { get; set; }

        public decimal 普通限价 { get; set; }

        public decimal 商品折扣 { get; set; }

        public decimal 积分金额 { get; set; }

        public decimal 预警下限 { get; set; }

        /// <summary>
        /// Flags here are int, while GoodsQuery holds its flags as strings, so values moving
        /// between the two classes need converting.
        /// </summary>
        public int 是否特价商品 { get; set; }

        public int 已停用 { get; set; }

        public int 不计算库存 { get; set; }

        /// <summary>
        /// 图片 is a string here. GoodsAndGoodsType keeps the picture as Base64 text in picture.
        /// </summary>
        public string 图片 { get; set; }
    }

    /// <summary>
    /// 一个商品、它的分类和图片（Base64）
    /// </summary>
    public class GoodsAndGoodsType : BindableObject
    {
        private Save_Goods _goods;
        /// <summary>
        /// Assigning a new goods object notifies the view, but changing a property inside it does
        /// not.
        /// </summary>
        public Save_Goods goods { get { return _goods; } set { _goods = value; OnPropertyChanged(nameof(goods)); } }

        private GoodsType _goodsType;
        public GoodsType goodsType { get { return _goodsType; } set { _goodsType = value; OnPropertyChanged(nameof(goodsType)); } }

        /// <summary>
        /// Base64 text is 4 characters for every 3 bytes, so a 30000-byte image becomes 40000
        /// characters.
        /// </summary>
        private string _picture;
        public string picture { get { return _picture; } set { _picture = value; OnPropertyChanged(nameof(picture)); } }
    }

    /// <summary>
    /// 商品管理列表的行
    /// </summary>
    public class GoodsQuery : BindableObject
    {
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

        private string _分类;
        public string 分类 { get { return _分类; } set { _分类 = value; OnPropertyChanged(nameof(分类)); } }

        private string _分类编号;
        public string 分类编号 { get { return _分类编号; } set { _分类编号 = value; OnPropertyChanged(nameof(分类编号)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _商家编码;
        public string 商家编码 { get { return _商家编码; } set { _商家编码 = value; OnPropertyChanged(nameof(商家编码)); } }

        private string _商品备注;
        public string 商品备注 { get { return _商品备注; } set { _商品备注 = value; OnPropertyChanged(nameof(商品备注)); } }

        private decimal _零售价;
        public decimal 零售价 { get { return _零售价; } set { _零售价 = value; OnPropertyChanged(nameof(零售价)); } }

        private decimal _默认进价;
        public decimal 默认进价 { get { return _默认进价; } set { _默认进价 = value; OnPropertyChanged(nameof(默认进价)); } }

        private decimal _特价;
        public decimal 特价 { get { return _特价; } set { _特价 = value; OnPropertyChanged(nameof(特价)); } }

        private decimal _最低限价;
        public decimal 最低限价 { get { return _最低限价; } set { _最低限价 = value; OnPropertyChanged(nameof(最低限价)); } }

        private decimal _普通限价;
        public decimal 普通限价 { get { return _普通限价; } set { _普通限价 = value; OnPropertyChanged(nameof(普通限价)); } }

        private decimal _商品折扣;
        public decimal 商品折扣 { get { return _商品折扣; } set { _商品折扣 = value; OnPropertyChanged(nameof(商品折扣)); } }

        private decimal _积分金额;
        public decimal 积分金额 { get { return _积分金额; } set { _积分金额 = value; OnPropertyChanged(nameof(积分金额)); } }

        private decimal _预警下限;
        public decimal 预警下限 { get { return _预警下限; } set { _预警下限 = value; OnPropertyChanged(nameof(预警下限)); } }

        /// <summary>
        /// 数量 is decimal, so fractional stock amounts are kept.
        /// </summary>
        private decimal _数量;
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged(nameof(数量)); } }

        private string _是否已停用;
        public string 是否已停用 { get { return _是否已停用; } set { _是否已停用 = value; OnPropertyChanged(nameof(是否已停用)); } }

        private string _是否特价商品;
        public string 是否特价商品 { get { return _是否特价商品; } set { _是否特价商品 = value; OnPropertyChanged(nameof(是否特价商品)); } }

        private string _是否计算库存;
        public string 是否计算库存 { get { return _是否计算库存; } set { _是否计算库存 = value; OnPropertyChanged(nameof(是否计算库存)); } }

        private string _是否启用序列号;
        public string 是否启用序列号 { get { return _是否启用序列号; } set { _是否启用序列号 = value; OnPropertyChanged(nameof(是否启用序列号)); } }

        /// <summary>
        /// 图片ID and 图片长度 describe a picture by number. 图片 is a Xamarin.Forms ImageSource that a
        /// view binds to, and setting 图片 is what changes the shown image.
        /// </summary>
        private int _图片ID;
        public int 图片ID { get { return _图片ID; } set { _图片ID = value; OnPropertyChanged(nameof(图片ID)); } }

        private int _图片长度;
        public int 图片长度 { get { return _图片长度; } set { _图片长度 = value; OnPropertyChanged(nameof(图片长度)); } }

        private ImageSource _图片;
        public ImageSource 图片 { get { return _图片; } set { _图片 = value; OnPropertyChanged(nameof(图片)); } }

        private bool _是否加载过;
        public bool 是否加载过 { get { return _是否加载过; } set { _是否加载过 = value; OnPropertyChanged(nameof(是否加载过)); } }
    }

    /// <summary>
    /// 开单选择商品的列表行
    /// </summary>
    public class GoodsChoose : BindableObject
    {
        /// <summary>
        /// GoodsChoose keeps only what a picker row shows, plus the stock total 总数量.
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

        private decimal _零售价;
        public decimal 零售价 { get { return _零售价; } set { _零售价 = value; OnPropertyChanged(nameof(零售价)); } }

        private decimal _默认进价;
        public decimal 默认进价 { get { return _默认进价; } set { _默认进价 = value; OnPropertyChanged(nameof(默认进价)); } }

        private decimal _总数量;
        public decimal 总数量 { get { return _总数量; } set { _总数量 = value; OnPropertyChanged(nameof(总数量)); } }

        /// <summary>
        /// 不计算库存 is int here, as in Save_Goods, unlike the string flags of GoodsQuery.
        /// </summary>
        private int _不计算库存;
        public int 不计算库存 { get { return _不计算库存; } set { _不计算库存 = value; OnPropertyChanged(nameof(不计算库存)); } }

        private int _图片ID;
        public int 图片ID { get { return _图片ID; } set { _图片ID = value; OnPropertyChanged(nameof(图片ID)); } }

        private int _图片长度;
        public int 图片长度 { get { return _图片长度; } set { _图片长度 = value; OnPropertyChanged(nameof(图片长度)); } }

        private ImageSource _图片;
        public ImageSource 图片 { get { return _图片; } set { _图片 = value; OnPropertyChanged(nameof(图片)); } }
    }
}
