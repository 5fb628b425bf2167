namespace Business
{
    /// <summary>
    /// 保存票的时机。Biz 只区分两种：提交（新票保存后设忙状态）和退出（退出已有的票时清除忙状态）；
    /// 各页面对这两种的叫法都列在这里，同值的名字是同一种。
    /// </summary>
    public enum Enum_SaveType
    {
        保存销售单 = 1,
        暂存 = 保存销售单,
        提交保存 = 保存销售单,
        审核 = 保存销售单,
        审核票 = 保存销售单,
        审核销售 = 保存销售单,
        审核直接入库 = 保存销售单,
        草稿 = 保存销售单,
        Save全部并查询 = 保存销售单,

        退出保存 = 2,
        保存退出 = 退出保存,
        退出后保存 = 退出保存,
        退出 = 退出保存,
        保存 = 退出保存,
        保存草稿 = 退出保存,
        保存草稿票 = 退出保存,
        SaveOnly = 退出保存,
    }

    /// <summary>
    /// 入库票（报损报溢）的状态，按名字发给服务和比较；全部 发空串
    /// </summary>
    public enum Enum_PiaoInState
    {
        全部 = 0,
        新建 = 1,
        已保存 = 2,
        作废 = 3,
    }

    /// <summary>
    /// 入库方式，按名字保存和查询；同值的名字在两个页面指同一种入库票。
    /// </summary>
    public enum Enum_PiaoIn入库方式
    {
        全部 = 0,
        采购入库 = 1,
        采购进货 = 2,
        Stock_客户送货 = 采购进货,
        报损 = 3,
        报损单 = 报损,
        报溢 = 4,
    }

    /// <summary>
    /// 入库票的票状态（与 票状态 字符串比较）
    /// </summary>
    public enum Enum_PiaoZhuangTai
    {
        草稿 = 1,
    }

    /// <summary>
    /// 同 Enum_PiaoZhuangTai
    /// </summary>
    public enum Enum_票状态
    {
        草稿 = (int)Enum_PiaoZhuangTai.草稿,
    }

    /// <summary>
    /// 销售订单状态，按名字发给服务和比较；全部 发空串
    /// </summary>
    public enum PiaoOutOrderState
    {
        全部 = 0,
        草稿 = 1,
        已审核 = 2,
        审核 = 已审核,
    }

    /// <summary>
    /// 销售方式；全部 发空串
    /// </summary>
    public enum PiaoOut_XiaoShouFangShi
    {
        全部 = 0,
        销售退货 = 1,
        销售退货单 = 销售退货,
    }

    /// <summary>
    /// 销售票状态，按名字发给服务和比较；全部 发空串
    /// </summary>
    public enum PiaoOut_ZhuangTai
    {
        全部 = 0,
        草稿 = 1,
        已保存 = 2,
        复核 = 3,
        已收款 = 4,
    }
}
