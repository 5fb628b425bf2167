using System;

namespace Business
{
    /// <summary>
    /// 收款记录: one money flow with a customer: collected (收款) or paid back (付款), the account,
    /// the discount it settled, and where it came from.
    /// </summary>
    public class CustomerYingShou
    {
        public DateTime 日期 { get; set; }
        public string 收款或付款 { get; set; }
        public decimal 金额 { get; set; }
        public decimal 优惠额 { get; set; }
        public string 收款人 { get; set; }
        public string 付款人 { get; set; }
        public string 付款方式 { get; set; }
        public string 备注 { get; set; }
        /// <summary>What kind of flow: 应收收款, 顾客预收款, a sale's collection ...</summary>
        public string 记录来源 { get; set; }
        /// <summary>The slip it was for (its type and number), if any.</summary>
        public string 来源 { get; set; }
    }
}
