/*
 * Enums whose alias members share values, so any of a value's names can set or clear the same busy
 * state.
 */
namespace Business
{
    /// <summary>
    /// 忙状态的票类型。同一种票在各页面有不同的叫法，同值的名字指同一种票，
    /// 所以一个页面设置的忙状态，另一个页面用别的名字也能清除。
    /// </summary>
    public enum BusyStatePiaoType
    {
        销售出库 = 1,
        /// <summary>
        /// Aliases compare equal, and a switch may list only one name per value. ToString on the
        /// value 1 may print any of its names.
        /// </summary>
        销售票 = 销售出库,
        销售 = 销售出库,
        销售退货 = 销售出库,
        销售退货票 = 销售出库,

        销售订单 = 2,
        销售草稿票 = 销售订单,

        采购入库 = 3,
        采购 = 采购入库,
        采 = 采购入库,
        单据入库单 = 采购入库,

        报损 = 4,
        报溢 = 报损,
        报损报溢 = 报损,
        报损报溢入库票 = 报损,
        溢报损单 = 报损,
    }

    /// <summary>
    /// 票类型；值与 BusyStatePiaoType 相同，可以直接转换。
    /// </summary>
    public enum Enum_PiaoType
    {
        /// <summary>
        /// 报溢 is an alias of 报损, so this member's value is 4.
        /// </summary>
        报溢single = (int)BusyStatePiaoType.报溢,
    }

    /// <summary>
    /// 顾客、供应商的忙状态类型
    /// </summary>
    public enum BusyStateCustomerSupplierType
    {
        会员 = 1,
        应收款管理_顾客 = 2,
        供应商资金管理 = 3,
        供应商付款中 = 4,
    }
}
