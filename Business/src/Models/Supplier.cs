/*
 * Bindable supplier models. SupplierChoose is the full row, with contacts, defaults, an int 已停用
 * flag and opening balances. SupplierQuery holds only the three fields needed when a ticket is
 * opened. SupplierAndType wraps one SupplierChoose. No type converts to another, and no amount is
 * derived from another. Each setter raises PropertyChanged on every assignment.
 */
using System;
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 供应商（选择和管理列表的行）
    /// </summary>
    public class SupplierChoose : BindableObject
    {
        private int _供应商ID;
        public int 供应商ID { get { return _供应商ID; } set { _供应商ID = value; OnPropertyChanged(nameof(供应商ID)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private string _供应商分类;
        public string 供应商分类 { get { return _供应商分类; } set { _供应商分类 = value; OnPropertyChanged(nameof(供应商分类)); } }

        private string _联系人;
        public string 联系人 { get { return _联系人; } set { _联系人 = value; OnPropertyChanged(nameof(联系人)); } }

        private string _联系电话;
        public string 联系电话 { get { return _联系电话; } set { _联系电话 = value; OnPropertyChanged(nameof(联系电话)); } }

        private string _联系电话2;
        public string 联系电话2 { get { return _联系电话2; } set { _联系电话2 = value; OnPropertyChanged(nameof(联系电话2)); } }

        private string _地址;
        public string 地址 { get { return _地址; } set { _地址 = value; OnPropertyChanged(nameof(地址)); } }

        private string _税号;
        public string 税号 { get { return _税号; } set { _税号 = value; OnPropertyChanged(nameof(税号)); } }

        private string _账号;
        public string 账号 { get { return _账号; } set { _账号 = value; OnPropertyChanged(nameof(账号)); } }

        private string _供应商备注;
        public string 供应商备注 { get { return _供应商备注; } set { _供应商备注 = value; OnPropertyChanged(nameof(供应商备注)); } }

        private string _默认付款方式;
        public string 默认付款方式 { get { return _默认付款方式; } set { _默认付款方式 = value; OnPropertyChanged(nameof(默认付款方式)); } }

        /// <summary>
        /// An int id of an asset category; 0 when unset.
        /// </summary>
        private int _默认资产分类ID;
        public int 默认资产分类ID { get { return _默认资产分类ID; } set { _默认资产分类ID = value; OnPropertyChanged(nameof(默认资产分类ID)); } }

        /// <summary>
        /// Kept as an int flag rather than a bool.
        /// </summary>
        private int _默认供应商;
        public int 默认供应商 { get { return _默认供应商; } set { _默认供应商 = value; OnPropertyChanged(nameof(默认供应商)); } }

        /// <summary>
        /// Kept as an int. BoolTo12Converter reads 1 as true and returns 1/0 when the binding's
        /// target type is int.
        /// </summary>
        private int _已停用;
        public int 已停用 { get { return _已停用; } set { _已停用 = value; OnPropertyChanged(nameof(已停用)); } }

        /// <summary>
        /// Stays DateTime.MinValue for a supplier that has never been set a date;
        /// DateTimeToBoolConverter maps that to false.
        /// </summary>
        private DateTime _最近采购日期;
        public DateTime 最近采购日期 { get { return _最近采购日期; } set { _最近采购日期 = value; OnPropertyChanged(nameof(最近采购日期)); } }

        /// <summary>
        /// 应付额 and 预付款 are independent values. Neither is offset against the other here.
        /// </summary>
        private decimal _应付额;
        public decimal 应付额 { get { return _应付额; } set { _应付额 = value; OnPropertyChanged(nameof(应付额)); } }

        private decimal _预付款;
        public decimal 预付款 { get { return _预付款; } set { _预付款 = value; OnPropertyChanged(nameof(预付款)); } }

        private decimal _期初应付额;
        public decimal 期初应付额 { get { return _期初应付额; } set { _期初应付额 = value; OnPropertyChanged(nameof(期初应付额)); } }

        private decimal _期初已付额;
        public decimal 期初已付额 { get { return _期初已付额; } set { _期初已付额 = value; OnPropertyChanged(nameof(期初已付额)); } }

        private decimal _期初优惠额;
        public decimal 期初优惠额 { get { return _期初优惠额; } set { _期初优惠额 = value; OnPropertyChanged(nameof(期初优惠额)); } }

        /// <summary>
        /// 期初欠款额 is stored as given. It is not computed from 期初应付额, 期初已付额 and 期初优惠额 anywhere in
        /// this class.
        /// </summary>
        private decimal _期初欠款额;
        public decimal 期初欠款额 { get { return _期初欠款额; } set { _期初欠款额 = value; OnPropertyChanged(nameof(期初欠款额)); } }

        private decimal _期初预付额;
        public decimal 期初预付额 { get { return _期初预付额; } set { _期初预付额 = value; OnPropertyChanged(nameof(期初预付额)); } }
    }

    /// <summary>
    /// 开单用的供应商
    /// </summary>
    public class SupplierQuery : BindableObject
    {
        /// <summary>
        /// Holds its own copies of these three values. Changing a SupplierChoose with the same
        /// 供应商ID does not update this object.
        /// </summary>
        private int _供应商ID;
        public int 供应商ID { get { return _供应商ID; } set { _供应商ID = value; OnPropertyChanged(nameof(供应商ID)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        private decimal _预付款;
        public decimal 预付款 { get { return _预付款; } set { _预付款 = value; OnPropertyChanged(nameof(预付款)); } }
    }

    /// <summary>
    /// 按ID查询的供应商
    /// </summary>
    public class SupplierAndType : BindableObject
    {
        /// <summary>
        /// Replacing supplier notifies "supplier". Changes to properties inside the held
        /// SupplierChoose notify only on that inner object.
        /// </summary>
        private SupplierChoose _supplier;
        public SupplierChoose supplier { get { return _supplier; } set { _supplier = value; OnPropertyChanged(nameof(supplier)); } }
    }
}
