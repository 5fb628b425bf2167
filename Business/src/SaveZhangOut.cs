using System;

namespace Business
{
    /// <summary>
    /// 保存销售帐
    /// </summary>
    public class SaveZhangOut
    {
        /// <summary>
        /// 销售帐ID
        /// </summary>
        public int 销售帐ID { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public int 商品ID { get; set; }

        /// <summary>
        /// 仓库ID
        /// </summary>
        public int 仓库ID { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal 数量 { get; set; }

        /// <summary>
        /// 进价
        /// </summary>
        public decimal 进价 { get; set; }

        /// <summary>
        /// 卖价
        /// </summary>
        public decimal 卖价 { get; set; }

        /// <summary>
        /// 成本金额
        /// </summary>
        public decimal 成本金额 { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal 销售金额 { get; set; }

        /// <summary>
        /// 利润
        /// </summary>
        public decimal 利润 { get; set; }

        /// <summary>
        /// 批号
        /// </summary>
        public string 批号 { get; set; }

        /// <summary>
        /// 赠品标志
        /// </summary>
        public int 赠品标志 { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string 序列号 { get; set; }

        /// <summary>
        /// 帐备注
        /// </summary>
        public string 帐备注 { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime 有效期 { get; set; }

        /// <summary>
        /// 帐供应商ID
        /// </summary>
        public int 帐供应商ID { get; set; }

        /// <summary>
        /// 折前售价
        /// </summary>
        public decimal 折前售价 { get; set; }

        /// <summary>
        /// 退入仓库ID
        /// </summary>
        public int 退入仓库ID { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal 折扣 { get; set; }
    }
}
