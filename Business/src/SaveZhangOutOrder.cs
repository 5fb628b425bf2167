/*
 * Plain data holder with two int IDs, three decimal values and one string, without any validation.
 */
using System;

namespace Business
{
    public class SaveZhangOutOrder
    {
        public int 订单帐ID { get; set; }

        public int 商品ID { get; set; }

        public decimal 数量 { get; set; }

        public decimal 售价 { get; set; }

        public String 帐备注 { get; set; }

        public decimal 折扣 { get; set; }

        


    }
}
