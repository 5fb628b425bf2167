/*
 * Validates the payment figures of a sale. CheckMoney first compares the sums of the inherited
 * 收款明细 entries with the inherited 总金额 and 优惠额. It then checks 找零 and 欠款额 against 收银, 优惠额 and 应收金额,
 * and returns a BizResult holding either the first failing message or true.
 */
namespace Business
{
    public class Sale_ShouKuan : ShouFuKuan
    {
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal 应收金额 { get; set; }

        /// <summary>
        /// 收银
        /// </summary>
        public decimal 收银 { get; set; }

        /// <summary>
        /// 欠款额
        /// </summary>
        public decimal 欠款额 { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal 找零 { get; set; }

        public BizResult<bool> CheckMoney(PiaoOut_XiaoShouFangShi xiaoshoufangshi)
        {
            //收款明细总额
            decimal ms_总额 = 0;
            decimal ms_优惠 = 0;
            // A null or empty detail list skips both sum checks, so only the change and debt rules
            // below apply.
            if (收款明细 != null && 收款明细.Count > 0)
            {
                foreach (var item in 收款明细)
                {
                    ms_总额 += item.金额;
                    ms_优惠 += item.优惠额;
                }
                if (ms_总额 != 总金额)
                {
                    return new BizResult<bool>("明细金额 与总金额不一致");
                }
                if (ms_优惠 != 优惠额)
                {
                    return new BizResult<bool>("明细优惠额 与总优惠额不一致");
                }
            }

            //找零、欠款
            if (找零 != 0 && 欠款额 != 0)
            {
                return new BizResult<bool>("找零与欠款金额不能同时存在");
            }

            //不是退货，且收银+优惠>应收
            if (xiaoshoufangshi != PiaoOut_XiaoShouFangShi.销售退货 && 收银 + 优惠额 > 应收金额)
            {
                // Overpayment on a non-return sale: with 100 due, 90 cash and a 15 discount, 找零
                // must be 5 and 总金额 must be 85.
                if (收银 + 优惠额 - 应收金额 != 找零)
                {
                    return new BizResult<bool>("找零金额不对");
                }
                if (总金额 != 应收金额 - 优惠额)
                {
                    return new BizResult<bool>("实收金额错误");
                }
            }

            // Underpayment is checked for returns too: with 100 due, 60 cash and a 10 discount,
            // 欠款额 must be 30 and 总金额 must be 60.
            if (收银 + 优惠额 < 应收金额)
            {
                if (应收金额 - 收银 - 优惠额 != 欠款额)
                {
                    return new BizResult<bool>("欠款额不对");
                }
                if (应收金额 - 欠款额 - 优惠额 != 总金额)
                {
                    return new BizResult<bool>("实收金额错误");
                }
            }
            // Exact payment, where 收银 plus 优惠额 equals 应收金额, skips both range checks and reaches
            // this line directly.
            return new BizResult<bool>(true);
        }
    }
}
