using System;

namespace Business
{
    /// <summary>
    /// 保存销售票实体
    /// </summary>
    public class SavePiaoOut
    {
        /// <summary>
        /// 销售票ID
        /// </summary>
        public int 销售票ID { get; set; }

        /// <summary>
        /// 顾客ID
        /// </summary>
        public int 顾客ID { get; set; }

        /// <summary>
        /// 强制仓库ID
        /// </summary>
        public int 强制仓库ID { get; set; }

        /// <summary>
        /// 销售方式
        /// </summary>
        public string 销售方式 { get; set; }

        /// <summary>
        /// 系统当前日期
        /// </summary>
        public DateTime 日期 { get; set; }

        /// <summary>
        /// 操作员
        /// </summary>
        public string 操作员 { get; set; }

        /// <summary>
        /// 业务员
        /// </summary>
        public string 业务员 { get; set; }

        /// <summary>
        /// 品种数量
        /// </summary>
        public int 品种数 { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal 销售金额 { get; set; }

        /// <summary>
        /// 成本金额
        /// </summary>
        public decimal 成本金额 { get; set; }

        /// <summary>
        /// 利润
        /// </summary>
        public decimal 利润 { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string 备注 { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string 单据号 { get; set; }

        /// <summary>
        /// 退入仓库ID
        /// </summary>
        public int 退入仓库ID { get; set; }

        /// <summary>
        /// 仓库id
        /// </summary>
        public int 仓库ID { get; set; }
    }
}
