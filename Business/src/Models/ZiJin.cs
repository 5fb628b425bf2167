/*
 * Bindable finance models: an asset category with its balance and an int 停用 flag, a three-figure
 * overview, a totals summary and one cash-flow entry. Setters store the value and raise
 * PropertyChanged on every assignment. No figure is calculated from another here, so every total
 * shows exactly what was assigned.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 资产分类（现金、银行等收付款方式）
    /// </summary>
    public class FinanceZiChan : BindableObject
    {
        private int _资产分类ID;
        public int 资产分类ID { get { return _资产分类ID; } set { _资产分类ID = value; OnPropertyChanged(nameof(资产分类ID)); } }

        private string _名称;
        public string 名称 { get { return _名称; } set { _名称 = value; OnPropertyChanged(nameof(名称)); } }

        /// <summary>
        /// A balance stored as given, with no sign or rounding applied.
        /// </summary>
        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }

        /// <summary>
        /// An int flag rather than a bool, the 1/0 form the converters' IsTrue accepts.
        /// </summary>
        private int _停用;
        public int 停用 { get { return _停用; } set { _停用 = value; OnPropertyChanged(nameof(停用)); } }
    }

    /// <summary>
    /// 资金概述
    /// </summary>
    public class ZiJinGaiShu : BindableObject
    {
        /// <summary>
        /// Three separate amounts; no combined total is kept in this class.
        /// </summary>
        private decimal _现金;
        public decimal 现金 { get { return _现金; } set { _现金 = value; OnPropertyChanged(nameof(现金)); } }

        private decimal _银行;
        public decimal 银行 { get { return _银行; } set { _银行 = value; OnPropertyChanged(nameof(银行)); } }

        private decimal _固定资产;
        public decimal 固定资产 { get { return _固定资产; } set { _固定资产 = value; OnPropertyChanged(nameof(固定资产)); } }
    }

    /// <summary>
    /// 资金明细
    /// </summary>
    public class ZiJinMingXi : BindableObject
    {
        /// <summary>
        /// Not summed from the other five figures. Each is independent, and 总资产 shows only what was
        /// assigned.
        /// </summary>
        private decimal _总资产;
        public decimal 总资产 { get { return _总资产; } set { _总资产 = value; OnPropertyChanged(nameof(总资产)); } }

        private decimal _库存商品;
        public decimal 库存商品 { get { return _库存商品; } set { _库存商品 = value; OnPropertyChanged(nameof(库存商品)); } }

        private decimal _总应收款;
        public decimal 总应收款 { get { return _总应收款; } set { _总应收款 = value; OnPropertyChanged(nameof(总应收款)); } }

        private decimal _总应付款;
        public decimal 总应付款 { get { return _总应付款; } set { _总应付款 = value; OnPropertyChanged(nameof(总应付款)); } }

        private decimal _总预收款;
        public decimal 总预收款 { get { return _总预收款; } set { _总预收款 = value; OnPropertyChanged(nameof(总预收款)); } }

        private decimal _总预付款;
        public decimal 总预付款 { get { return _总预付款; } set { _总预付款 = value; OnPropertyChanged(nameof(总预付款)); } }
    }

    /// <summary>
    /// 一条资金流水
    /// </summary>
    public class ZiJinLiuShui : BindableObject
    {
        /// <summary>
        /// An int key that stays 0 until assigned.
        /// </summary>
        private int _费用记录ID;
        public int 费用记录ID { get { return _费用记录ID; } set { _费用记录ID = value; OnPropertyChanged(nameof(费用记录ID)); } }

        private string _经营分类;
        public string 经营分类 { get { return _经营分类; } set { _经营分类 = value; OnPropertyChanged(nameof(经营分类)); } }

        private string _资产分类;
        public string 资产分类 { get { return _资产分类; } set { _资产分类 = value; OnPropertyChanged(nameof(资产分类)); } }

        /// <summary>
        /// The direction is carried as text. 金额 is not negated or checked against it, so the sign
        /// of 金额 and this text can disagree.
        /// </summary>
        private string _收入或支出;
        public string 收入或支出 { get { return _收入或支出; } set { _收入或支出 = value; OnPropertyChanged(nameof(收入或支出)); } }

        private decimal _金额;
        public decimal 金额 { get { return _金额; } set { _金额 = value; OnPropertyChanged(nameof(金额)); } }

        private string _备注;
        public string 备注 { get { return _备注; } set { _备注 = value; OnPropertyChanged(nameof(备注)); } }
    }
}
