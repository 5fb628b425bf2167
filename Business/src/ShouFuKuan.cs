/*
 * Models a receipt or payment. The abstract ShouFuKuan carries the total, discount, date, parties
 * and note, and collects ShouFuKuan_MingXi lines; each line gives an asset category, payment
 * method, amount, discount and whether prepayment is used.
 */
using System;
using System.Collections.Generic;


namespace Business
{
    /// <summary>
    /// 收款或付款
    /// </summary>
    public abstract class ShouFuKuan
    {
        public decimal 总金额 { get; set; }

        public decimal 优惠额 { get; set; } = 0;

        /// <summary>
        /// 收款或付款 明细
        /// </summary>
        public IList<ShouFuKuan_MingXi> 收款明细 { get; set; }


        public string 备注 { get; set; }

        public DateTime 日期 { get; set; }

        public string 收款人 { get; set; }

        public string 付款人 { get; set; }

        #region 收款明细 操作

        public void Add_收付款明细(ShouFuKuan_MingXi mingXi)
        {
            if (mingXi == null)
            {
                return;
            }

            // The list starts null, so it is created on the first non-null add; null entries are
            // dropped silently above.
            if (收款明细 == null)
            {
                收款明细 = new List<ShouFuKuan_MingXi>();
            }
            收款明细.Add(mingXi);
        }

        #endregion
    }

    public class ShouFuKuan_MingXi
    {
        public int 资产分类ID { get; set; }

        public string 付款方式 { get; set; }


        /// <summary>
        /// 金额
        /// </summary>
        public decimal 金额 { get; set; }

        /// <summary>
        /// 使用预付款
        /// </summary>
        public bool 使用预付款 { get; set; } = false;

        public decimal 优惠额 { get; set; } = 0;
    }
}
