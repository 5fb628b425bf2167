namespace Business
{
    /// <summary>
    /// Busy marks kept on the server: which terminal (本机号) has a slip, customer or supplier open,
    /// so two terminals do not edit the same one.
    /// </summary>
    public class Biz_忙状态
    {
        //设置票忙状态（本机正在编辑这张票）
        public BizResult<bool> Set_票(BusyStatePiaoType 业务类型, int 本机号, int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("票ID错误"); }
            return myNetwork.request_BizResult<bool>("set_BusyState_Piao", "type,bjh,piaoID", new object[] { 业务类型.ToString(), 本机号, 票ID });
        }
        //清除票忙状态
        public BizResult<bool> Clear_票(BusyStatePiaoType 业务类型, int 本机号, int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("票ID错误"); }
            return myNetwork.request_BizResult<bool>("clear_BusyState_Piao", "type,bjh,piaoID", new object[] { 业务类型.ToString(), 本机号, 票ID });
        }
        /// <summary>
        /// True when no other terminal has the slip open; false means it is already open elsewhere.
        /// </summary>
        public BizResult<bool> Set_票是否被打开(BusyStatePiaoType 业务类型, int 本机号, int 票ID)
        {
            if (票ID == 0) { return new BizResult<bool>("票ID错误"); }
            return myNetwork.request_BizResult<bool>("set_BusyState_Piao_IsOpen", "type,bjh,piaoID", new object[] { 业务类型.ToString(), 本机号, 票ID });
        }
        //设置顾客忙状态
        public BizResult<bool> Set_顾客忙状态(BusyStateCustomerSupplierType 业务类型, int 本机号, int 顾客ID)
        {
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID错误"); }
            return myNetwork.request_BizResult<bool>("set_BusyState_Customer", "type,bjh,customerID", new object[] { 业务类型.ToString(), 本机号, 顾客ID });
        }
        //清除本机的顾客忙状态
        public BizResult<bool> Clear_顾客忙状态(BusyStateCustomerSupplierType 业务类型, int 本机号)
        {
            return myNetwork.request_BizResult<bool>("clear_BusyState_Customer", "type,bjh", new object[] { 业务类型.ToString(), 本机号 });
        }
        //设置供应商忙状态
        public BizResult<bool> Set_供应商忙状态(BusyStateCustomerSupplierType 业务类型, int 本机号, int 供应商ID)
        {
            if (供应商ID == 0) { return new BizResult<bool>("供应商ID错误"); }
            return myNetwork.request_BizResult<bool>("set_BusyState_Supplier", "type,bjh,supplierID", new object[] { 业务类型.ToString(), 本机号, 供应商ID });
        }
        //清除本机的供应商忙状态
        public BizResult<bool> Clear_供应商忙状态(BusyStateCustomerSupplierType 业务类型, int 本机号)
        {
            return myNetwork.request_BizResult<bool>("clear_BusyState_Supplier", "type,bjh", new object[] { 业务类型.ToString(), 本机号 });
        }
    }
}
