using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// 窗口的传参
    /// </summary>
    public class 收付款_窗口传参
    {
        /// <summary>
        /// 此供应商全部欠款（含所有的预付款）
        /// </summary>
        public decimal 总应收付金额 { get; set; }
        /// <summary>
        /// 此供应商的预收付款的
        /// </summary>
        public decimal 预收付金额 { get; set; }
        /// <summary>
        /// 关联单位ID
        /// </summary>
        public int 关联单位ID { get; set; }
        /// <summary>
        /// 关联单位名称
        /// </summary>
        public string 单位名称 { get; set; }
        /// <summary>
        /// 发票列表，当有值时，就不是针对总额，而是针对票
        /// </summary>
        public IList<收付款_采购销售票> 票列表 { get; set; }          

        /// <summary>
        /// 添加票,可能是多张
        /// </summary>
        /// <param name="票"></param>
        public void Add票(收付款_采购销售票 票) 
        {
            // The list is created lazily, so it stays null until the first invoice is added;
            // callers must treat null as "no invoices".
            if (票列表 == null)
            {
                票列表 = new List<收付款_采购销售票>();
            }
            票列表.Add(票);
        }
        /// <summary>
        /// 多少张票
        /// </summary>
        /// <returns></returns>
        public int Get_票数量() 
        {
            // A null list counts as zero invoices, which means the payment applies to the total
            // rather than to single invoices.
            if (票列表 == null)
            {
                return 0;
            }
            return 票列表.Count;        
        }
    }

    /// <summary>
    /// 收付款的发票信息（销售与采购同理）
    /// </summary>
    public class 收付款_采购销售票 
    {
        /// <summary>
        /// Identifies the invoice this amount is paid against.
        /// </summary>
        public int 票ID { get; set; }
        /// <summary>
        /// 此张票的收付金额
        /// </summary>
        public decimal 收付款金额 { get; set; }
    }


    /// <summary>
    /// 收付款的保存对象
    /// </summary>
    public class 审核收付款
    {
        /// <summary>
        /// 单位Id
        /// </summary>
        public int 顾客或供应商ID { get; set; }
        /// <summary>
        /// 资金账户ID
        /// </summary>
        public int 资产分类ID { get; set; }
        /// <summary>
        /// 应付款方式
        /// </summary>
        public string 付款方式 { get; set; }
        /// <summary>
        /// 是否使用预付款
        /// </summary>
        public bool 使用预付款 { get; set; }
        /// <summary>
        /// 顾客或供应商的名称
        /// </summary>
        public string 顾客或供应商 { get; set; }
        /// <summary>
        /// 付款额
        /// </summary>
        public decimal 金额 { get; set; }
        /// <summary>
        /// 优惠额
        /// </summary>
        public decimal 优惠额 { get; set; }
        /// <summary>
        /// 付款人
        /// </summary>
        public string 付款人 { get; set; }
        /// <summary>
        /// 收款人
        /// </summary>
        public string 收款人 { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string 备注 { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime 日期 { get; set; }
        /// <summary>
        /// 票付款明细
        /// </summary>
        public 单票付款信息[] 票付款明细 { get; set; }
    }

    /// <summary>
    /// One invoice line of a payment; 付款额 and 优惠额 here are per invoice, while 审核收付款 holds the
    /// overall figures.
    /// </summary>
    public class 单票付款信息
    { 
        public int 票ID { get; set; }
        /// <summary>
        /// 付款额
        /// </summary>
        public decimal 付款额 { get; set; }
        /// <summary>
        /// 优惠额
        /// </summary>
        public decimal 优惠额 { get; set; }
    }
}
