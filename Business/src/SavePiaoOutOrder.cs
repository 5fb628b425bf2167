/*
 * Plain data holder of settable fields: integer IDs, two DateTime values, a decimal amount and
 * several strings, with no validation or change notification.
 */
using System;

namespace Business
{
    public class SavePiaoOutOrder
    {
        public int 订单票ID { get; set; }

        public int 顾客ID { get; set; }

        public DateTime 交货日期 { get; set; }

        public DateTime 录入日期 { get; set; }

        public string 经办人 { get; set; }

        public int 强制仓库ID { get; set; }

        public int 品种数 { get; set; }

        /// <summary>
        /// Decimal keeps the amount exact in base ten.
        /// </summary>
        public decimal 订单金额 { get; set; }
        public string 操作员 { get; set; }

        public string 备注 { get; set; }

        public string 单据号 { get; set; }



    }
}
