/*
 * Wraps the supplier calls to the server. Each method either returns a BizResult built from a
 * message when its input fails a local check, or passes its arguments to
 * myNetwork.request_BizResult under an action name, with a comma-separated name list matched by
 * position to the value array. The last method makes no request and copies a chosen supplier into
 * a purchase slip's supplier.
 */
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// Suppliers: server queries, saving and deleting, and the conversion of a chosen supplier for a purchase slip.
    /// </summary>
    public class Biz_供应商
    {
        //开单时选择供应商
        public BizResult<IList<SupplierChoose>> Query_开单选择供应商(string 拼音码)
        {
            return myNetwork.request_BizResult<IList<SupplierChoose>>("query_Supplier_Choose", "pinYinMa", new object[] { 拼音码 });
        }
        public BizResult<SupplierChoose> Query_默认供应商()
        {
            // An empty name list and an empty array send the action with no arguments.
            return myNetwork.request_BizResult<SupplierChoose>("query_Supplier_MoRen", "", new object[] { });
        }
        public BizResult<SupplierAndType> Query_Supplier_byID(int 供应商ID)
        {
            // Only ID 0 is rejected before any request; every other value, negative too, goes to
            // the server.
            if (供应商ID == 0) { return new BizResult<SupplierAndType>("供应商ID错误"); }
            return myNetwork.request_BizResult<SupplierAndType>("query_Supplier_ByID", "supplierID", new object[] { 供应商ID });
        }
        //供应商资料管理：按关键字分页
        public BizResult<IList<SupplierChoose>> querySupplier_仅用于供应商管理(string 关键字, int 页号)
        {
            // The page length is not a parameter; it comes from global_Set.Instance.页长, so
            // changing that setting changes the page size here and in 供应商管理查询.
            return myNetwork.request_BizResult<IList<SupplierChoose>>("query_Supplier", "searchKeywords,pn,ps", new object[] { 关键字, 页号, Frame.global_Set.Instance.页长 });
        }
        /// <summary>
        /// 应付/预付管理的供应商列表；查询条件 is the option chosen on the screen ("" = all).
        /// </summary>
        public BizResult<IList<SupplierChoose>> 供应商管理查询(string 关键字, int 页号, string 查询条件)
        {
            return myNetwork.request_BizResult<IList<SupplierChoose>>("query_Supplier_GuanLi", "searchKeywords,pn,ps,condition", new object[] { 关键字, 页号, Frame.global_Set.Instance.页长, 查询条件 });
        }
        public BizResult<bool> Save_供应商(SupplierChoose supplier)
        {
            if (supplier == null) { return new BizResult<bool>("供应商为空"); }
            // A name of only spaces passes this check.
            if (string.IsNullOrEmpty(supplier.名称)) { return new BizResult<bool>("供应商名称为空"); }
            return myNetwork.request_BizResult<bool>("save_Supplier", "supplier", new object[] { supplier });
        }
        public BizResult<bool> Delete_供应商(int 供应商ID)
        {
            if (供应商ID == 0) { return new BizResult<bool>("供应商ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_Supplier", "supplierID", new object[] { 供应商ID });
        }
        /// <summary>
        /// The supplier a purchase slip shows, built from a chosen supplier; null gives null.
        /// </summary>
        public SupplierQuery ConvertToSupplierQuery(SupplierChoose choose)
        {
            if (choose == null) return null;
            // Only these three fields are copied; any other member of SupplierQuery keeps its
            // default.
            return new SupplierQuery { 供应商ID = choose.供应商ID, 名称 = choose.名称, 预付款 = choose.预付款 };
        }
    }
}
