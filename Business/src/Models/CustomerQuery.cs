/*
 * Bindable rows returned by the customer queries, plus the customer class and type models they
 * refer to. Each property is a backing field that raises a change notice on every set. Where
 * Customer_Save carries codes and IDs, CustomerQuery carries display strings for 分类, 顾客类型 and
 * 默认业务员. CustomerType is the model that Biz_顾客.Query_顾客分类 searches by 顾客类型ID.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 顾客查询结果（列表行、开单时选中的顾客）
    /// </summary>
    public class CustomerQuery : BindableObject
    {
        private int _顾客ID;
        public int 顾客ID { get { return _顾客ID; } set { _顾客ID = value; OnPropertyChanged(nameof(顾客ID)); } }

        private string _顾客名称;
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _联系人;
        public string 联系人 { get { return _联系人; } set { _联系人 = value; OnPropertyChanged(nameof(联系人)); } }

        private string _顾客地址;
        public string 顾客地址 { get { return _顾客地址; } set { _顾客地址 = value; OnPropertyChanged(nameof(顾客地址)); } }

        /// <summary>
        /// 默认业务员, 分类 and 顾客类型 are names for display and come with no IDs. The IDs are on the
        /// Customer returned by Query_顾客.
        /// </summary>
        private string _默认业务员;
        public string 默认业务员 { get { return _默认业务员; } set { _默认业务员 = value; OnPropertyChanged(nameof(默认业务员)); } }

        private string _分类;
        public string 分类 { get { return _分类; } set { _分类 = value; OnPropertyChanged(nameof(分类)); } }

        private string _顾客类型;
        public string 顾客类型 { get { return _顾客类型; } set { _顾客类型 = value; OnPropertyChanged(nameof(顾客类型)); } }

        private string _所属区域;
        public string 所属区域 { get { return _所属区域; } set { _所属区域 = value; OnPropertyChanged(nameof(所属区域)); } }

        private string _顾客备注;
        public string 顾客备注 { get { return _顾客备注; } set { _顾客备注 = value; OnPropertyChanged(nameof(顾客备注)); } }

        private decimal _预收款;
        public decimal 预收款 { get { return _预收款; } set { _预收款 = value; OnPropertyChanged(nameof(预收款)); } }

        /// <summary>
        /// 应收额 and 预收款 are the balances named by the 余额条件 filter of Query_顾客查询.
        /// </summary>
        private decimal _应收额;
        public decimal 应收额 { get { return _应收额; } set { _应收额 = value; OnPropertyChanged(nameof(应收额)); } }

        /// <summary>
        /// 积分 is decimal here, while Query_顾客查询 takes its point bounds as double.
        /// </summary>
        private decimal _积分;
        public decimal 积分 { get { return _积分; } set { _积分 = value; OnPropertyChanged(nameof(积分)); } }

        private decimal _期初应收额;
        public decimal 期初应收额 { get { return _期初应收额; } set { _期初应收额 = value; OnPropertyChanged(nameof(期初应收额)); } }

        private decimal _期初预收额;
        public decimal 期初预收额 { get { return _期初预收额; } set { _期初预收额 = value; OnPropertyChanged(nameof(期初预收额)); } }

        /// <summary>
        /// These flags are int, matching the same fields of Customer_Save.
        /// </summary>
        private int _是否允许欠款;
        public int 是否允许欠款 { get { return _是否允许欠款; } set { _是否允许欠款 = value; OnPropertyChanged(nameof(是否允许欠款)); } }

        private int _已停用;
        public int 已停用 { get { return _已停用; } set { _已停用 = value; OnPropertyChanged(nameof(已停用)); } }
    }

    /// <summary>
    /// 顾客分类（树形：分类编号按级加长）
    /// </summary>
    public class CustomerTree : BindableObject
    {
        /// <summary>
        /// A child class's code begins with its parent's code and is longer. 上级分类名称 holds the
        /// parent's name as text, not its code.
        /// </summary>
        private string _分类编号;
        public string 分类编号 { get { return _分类编号; } set { _分类编号 = value; OnPropertyChanged(nameof(分类编号)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private string _上级分类名称;
        public string 上级分类名称 { get { return _上级分类名称; } set { _上级分类名称 = value; OnPropertyChanged(nameof(上级分类名称)); } }

        private int _序号;
        public int 序号 { get { return _序号; } set { _序号 = value; OnPropertyChanged(nameof(序号)); } }
    }

    /// <summary>
    /// 顾客类型
    /// </summary>
    public class CustomerType : BindableObject
    {
        private int _顾客类型ID;
        public int 顾客类型ID { get { return _顾客类型ID; } set { _顾客类型ID = value; OnPropertyChanged(nameof(顾客类型ID)); } }

        /// <summary>
        /// Save_顾客类型 rejects a null or empty 类型名称. 顾客类型ID is the key that Query_顾客分类 matches.
        /// </summary>
        private string _类型名称;
        public string 类型名称 { get { return _类型名称; } set { _类型名称 = value; OnPropertyChanged(nameof(类型名称)); } }

        /// <summary>
        /// 折扣 is a plain decimal, and this class does not fix its scale or range.
        /// </summary>
        private decimal _折扣;
        public decimal 折扣 { get { return _折扣; } set { _折扣 = value; OnPropertyChanged(nameof(折扣)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }
    }
}
