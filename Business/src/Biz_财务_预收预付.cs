namespace Business
{
    /// <summary>
    /// Prepayments received from customers and paid to suppliers.
    /// </summary>
    public class Biz_财务_预收预付
    {
        /// <summary>
        /// 审核预收付款：books a prepayment for a customer or supplier under the given operator.
        /// </summary>
        public BizResult<bool> 顾客预收_审核(int 操作员ID, int 顾客或供应商ID, YuShouFuKuan 预收付款)
        {
            if (操作员ID == 0) { return new BizResult<bool>("操作员ID错误"); }
            if (顾客或供应商ID == 0) { return new BizResult<bool>("顾客或供应商ID错误"); }
            if (预收付款 == null) { return new BizResult<bool>("收款参数为空"); }
            return myNetwork.request_BizResult<bool>("shenHe_YuShouFuKuan", "operatorID,danWeiID,shouFuKuanCanShu", new object[] { 操作员ID, 顾客或供应商ID, 预收付款 });
        }
    }
}
