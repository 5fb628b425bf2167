/*
 * Enums for goods choice on documents, list filters, and category kinds. Members that share a
 * value are aliases and count as the same member.
 */
namespace Business
{
    /// <summary>
    /// 开单选择商品的用途；同值的名字是同一种（报损页传 报损，选择页按 报损商品 判断）。
    /// </summary>
    public enum Choose_GoodsState
    {
        采购商品 = 1,
        采购退货 = 2,
        /// <summary>
        /// 进货类 is 2, the same as 采购退货, not 采购商品.
        /// </summary>
        进货类 = 采购退货,
        销售 = 3,
        销售退货 = 4,
        销售订单 = 5,
        报损商品 = 6,
        报损 = 报损商品,
        报溢商品 = 7,
        /// <summary>
        /// 分记录 is 7, so it equals 报溢商品.
        /// </summary>
        分记录 = 报溢商品,
        上架中321123 = 8,
    }

    /// <summary>
    /// 商品管理的筛选
    /// </summary>
    public enum GoodsState
    {
        /// <summary>
        /// All is 0, so an unset GoodsState field already means All.
        /// </summary>
        All = 0,
        Disable = 1,
        NoDisable = 2,
        Promotion = 3,
        NoPromotion = 4,
    }

    /// <summary>
    /// 仓库状态：全部、未停用、已停用
    /// </summary>
    public enum Lib_State
    {
        /// <summary>
        /// As with GoodsState, 0 is All, which is also the default value.
        /// </summary>
        All = 0,
        Valid = 1,
        Disable = 2,
    }

    /// <summary>
    /// 员工类别；同值的名字是同一种
    /// </summary>
    public enum EmployeeType
    {
        员工 = 1,
        /// <summary>
        /// Both names in each pair give the same value. 业务员和采购员 has its own value 4 and is not 2
        /// combined with 3.
        /// </summary>
        普通员工 = 员工,
        业务员 = 2,
        业务人员 = 业务员,
        采购员 = 3,
        业务员和采购员 = 4,
        库管员 = 5,
    }

    /// <summary>
    /// 小资料类别
    /// </summary>
    public enum SmallItemsType
    {
        商品单位 = 1,
        商品品牌 = 2,
        Pinpai = 商品品牌,
        所属区域 = 3,
        供应商分类 = 4,
    }

    /// <summary>
    /// 付款方式的用途
    /// </summary>
    public enum FuKuanType
    {
        支出 = 1,
        退货 = 2,
        预付款 = 3,
    }

    /// <summary>
    /// 收款方式的用途
    /// </summary>
    public enum ShouKuanType
    {
        销售 = 1,
        资产分类 = 2,
    }

    /// <summary>
    /// 经营分类：收入或支出
    /// </summary>
    public enum JingYingFenLeiType
    {
        收入 = 1,
        ShouRu = 收入,
        支出 = 2,
        ZhiCu = 支出,
    }
}
