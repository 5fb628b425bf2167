/*
 * Bindable customer models for the edit page and for reads. Each property keeps a private backing
 * field and raises a change notice on every set, so bound controls follow values that are copied
 * in one at a time. Customer adds query-side fields to Customer_Save, and CustomerAndCustomerType
 * pairs a Customer with its CustomerTree class.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 保存顾客资料：编辑页面绑定它，读出的顾客逐项抄进同一个对象，所以属性都发变更通知
    /// </summary>
    public class Customer_Save : BindableObject
    {
        private int _顾客ID;
        /// <summary>
        /// The notice fires even when the new value equals the old one. nameof keeps the notified
        /// name in step if the property is renamed.
        /// </summary>
        public int 顾客ID { get { return _顾客ID; } set { _顾客ID = value; OnPropertyChanged(nameof(顾客ID)); } }

        private string _顾客名称;
        public string 顾客名称 { get { return _顾客名称; } set { _顾客名称 = value; OnPropertyChanged(nameof(顾客名称)); } }

        private string _拼音码;
        public string 拼音码 { get { return _拼音码; } set { _拼音码 = value; OnPropertyChanged(nameof(拼音码)); } }

        private string _条码;
        public string 条码 { get { return _条码; } set { _条码 = value; OnPropertyChanged(nameof(条码)); } }

        private string _证件号码;
        public string 证件号码 { get { return _证件号码; } set { _证件号码 = value; OnPropertyChanged(nameof(证件号码)); } }

        private int _顾客类型ID;
        public int 顾客类型ID { get { return _顾客类型ID; } set { _顾客类型ID = value; OnPropertyChanged(nameof(顾客类型ID)); } }

        private string _分类编号;
        /// <summary>
        /// 分类编号 ties the customer to a CustomerTree entry, whose code grows longer with each level.
        /// </summary>
        public string 分类编号 { get { return _分类编号; } set { _分类编号 = value; OnPropertyChanged(nameof(分类编号)); } }

        private string _所属区域;
        public string 所属区域 { get { return _所属区域; } set { _所属区域 = value; OnPropertyChanged(nameof(所属区域)); } }

        private DateTime _开户日期;
        /// <summary>
        /// Because DateTime is a value type, this field and 生日 hold DateTime.MinValue until they
        /// are set.
        /// </summary>
        public DateTime 开户日期 { get { return _开户日期; } set { _开户日期 = value; OnPropertyChanged(nameof(开户日期)); } }

        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _联系人;
        public string 联系人 { get { return _联系人; } set { _联系人 = value; OnPropertyChanged(nameof(联系人)); } }

        private string _联系方式2;
        public string 联系方式2 { get { return _联系方式2; } set { _联系方式2 = value; OnPropertyChanged(nameof(联系方式2)); } }

        private string _传真号;
        public string 传真号 { get { return _传真号; } set { _传真号 = value; OnPropertyChanged(nameof(传真号)); } }

        private string _Email;
        public string Email { get { return _Email; } set { _Email = value; OnPropertyChanged(nameof(Email)); } }

        private string _QQ;
        public string QQ { get { return _QQ; } set { _QQ = value; OnPropertyChanged(nameof(QQ)); } }

        private string _顾客地址;
        public string 顾客地址 { get { return _顾客地址; } set { _顾客地址 = value; OnPropertyChanged(nameof(顾客地址)); } }

        private decimal _期初应收额;
        /// <summary>
        /// Money fields are decimal, so amounts add up without binary rounding errors.
        /// </summary>
        public decimal 期初应收额 { get { return _期初应收额; } set { _期初应收额 = value; OnPropertyChanged(nameof(期初应收额)); } }

        private decimal _期初预收额;
        public decimal 期初预收额 { get { return _期初预收额; } set { _期初预收额 = value; OnPropertyChanged(nameof(期初预收额)); } }

        private decimal _欠款限额;
        public decimal 欠款限额 { get { return _欠款限额; } set { _欠款限额 = value; OnPropertyChanged(nameof(欠款限额)); } }

        private string _顾客备注;
        public string 顾客备注 { get { return _顾客备注; } set { _顾客备注 = value; OnPropertyChanged(nameof(顾客备注)); } }

        private int _是否正式会员;
        /// <summary>
        /// These flags are int rather than bool, so binding them to a bool control needs a
        /// converter.
        /// </summary>
        public int 是否正式会员 { get { return _是否正式会员; } set { _是否正式会员 = value; OnPropertyChanged(nameof(是否正式会员)); } }

        private int _是否允许欠款;
        public int 是否允许欠款 { get { return _是否允许欠款; } set { _是否允许欠款 = value; OnPropertyChanged(nameof(是否允许欠款)); } }

        private int _已停用;
        public int 已停用 { get { return _已停用; } set { _已停用 = value; OnPropertyChanged(nameof(已停用)); } }

        private DateTime _生日;
        public DateTime 生日 { get { return _生日; } set { _生日 = value; OnPropertyChanged(nameof(生日)); } }

        private string _选定价格;
        public string 选定价格 { get { return _选定价格; } set { _选定价格 = value; OnPropertyChanged(nameof(选定价格)); } }

        private int _默认资产分类ID;
        public int 默认资产分类ID { get { return _默认资产分类ID; } set { _默认资产分类ID = value; OnPropertyChanged(nameof(默认资产分类ID)); } }

        private int _默认业务员ID;
        public int 默认业务员ID { get { return _默认业务员ID; } set { _默认业务员ID = value; OnPropertyChanged(nameof(默认业务员ID)); } }
    }

    /// <summary>
    /// 顾客：保存的字段加上查询时算出的预收款和默认顾客标志
    /// </summary>
    public class Customer : Customer_Save
    {
        private decimal _预收款;
        /// <summary>
        /// Customer_Save has no such field, so this value exists only on the read side.
        /// </summary>
        public decimal 预收款 { get { return _预收款; } set { _预收款 = value; OnPropertyChanged(nameof(预收款)); } }

        private int _是否默认顾客;
        public int 是否默认顾客 { get { return _是否默认顾客; } set { _是否默认顾客 = value; OnPropertyChanged(nameof(是否默认顾客)); } }
    }

    /// <summary>
    /// 一个顾客和他所在的顾客分类
    /// </summary>
    public class CustomerAndCustomerType : BindableObject
    {
        private Customer _customer;
        public Customer customer { get { return _customer; } set { _customer = value; OnPropertyChanged(nameof(customer)); } }

        /// <summary>
        /// This holds a CustomerTree class, not a CustomerType. The type is found separately by
        /// 顾客类型ID through Query_顾客分类.
        /// </summary>
        private CustomerTree _CustomerTree;
        public CustomerTree CustomerTree { get { return _CustomerTree; } set { _CustomerTree = value; OnPropertyChanged(nameof(CustomerTree)); } }
    }
}
