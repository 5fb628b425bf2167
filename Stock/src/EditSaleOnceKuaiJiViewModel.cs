using System;
using Frame;

namespace Stock
{
    /// <summary>
    /// One quick sale (EditSaleOnceKuaiJiView): price, quantity, discount (in tenths: 10 is none),
    /// the amount paid and what that leaves as discount. The page names the entry that changed
    /// in CommandName and then calls DecChanged_Command.
    /// </summary>
    public class EditSaleOnceKuaiJiViewModel : ViewModelBase
    {
        private decimal _单价;
        private decimal _数量 = 1;
        private decimal _折扣 = 10;
        private decimal _付款金额;
        private decimal _优惠额;
        private bool _is赠品;

        public decimal 单价 { get { return _单价; } set { _单价 = value; OnPropertyChanged("单价"); } }
        public decimal 数量 { get { return _数量; } set { _数量 = value; OnPropertyChanged("数量"); } }
        public decimal 折扣 { get { return _折扣; } set { _折扣 = value; OnPropertyChanged("折扣"); } }
        public decimal 付款金额 { get { return _付款金额; } set { _付款金额 = value; OnPropertyChanged("付款金额"); } }
        public decimal 优惠额 { get { return _优惠额; } set { _优惠额 = value; OnPropertyChanged("优惠额"); } }
        public bool is赠品 { get { return _is赠品; } set { _is赠品 = value; OnPropertyChanged("is赠品"); } }

        public string CommandName { get; set; }

        /// <summary>
        /// A new quantity or discount sets the amount paid (单价 × 数量 × 折扣 / 10, nothing for a gift);
        /// an amount paid typed in ("PayAmount_Customer") is kept, and the rest of 单价 × 数量 is 优惠额.
        /// </summary>
        public void DecChanged_Command(object obj)
        {
            decimal 金额 = is赠品 ? 0 : 单价 * 数量;
            if (CommandName != "PayAmount_Customer")
            {
                付款金额 = Math.Round(金额 * 折扣 / 10, 2);
            }
            优惠额 = 金额 - 付款金额;
        }
    }
}
