namespace Business
{
    /// <summary>
    /// 采购付款
    /// </summary>
    public class Buy_ShouFuKuan : ShouFuKuan { }

    /// <summary>
    /// 顾客预收款或供应商预付款
    /// </summary>
    public class YuShouFuKuan : ShouFuKuan { }
}
