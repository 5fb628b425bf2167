/*
 * Wraps the customer and customer-type remote calls. Query methods pass their filters straight
 * through. Edit methods first reject a null object, an empty name or a zero ID with a message-only
 * BizResult. One local helper looks up a type in a list that was already fetched. Every remote
 * call goes through myNetwork.request_BizResult with a method name, a comma-separated
 * parameter-name list, and a value array in the same order as the names.
 */
using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Customers, customer types and customer classes.
    /// </summary>
    public class Biz_顾客
    {
        #region 查询
        /// <summary>
        /// 顾客列表（应收、预收管理）. 余额条件 "显示有应收额" / "显示有预收额" keeps only customers
        /// with such a balance, "" keeps all.
        /// </summary>
        public BizResult<IList<CustomerQuery>> Query_顾客查询(string 搜索关键字, int 页号, int 页长, bool is显示停用, string 余额条件,
            bool is显示默认顾客, int 顾客类型ID, string 所属区域, double 积分下限, double 积分上限)
        {
            // No argument is checked here. Paging values and the point bounds go out as given, and
            // 余额条件 takes the strings listed above.
            return myNetwork.request_BizResult<IList<CustomerQuery>>("query_Customer",
                "searchKeywords,pn,ps,isTingYong,yuETiaoJian,isMoRen,customerTypeID,quYu,jiFenMin,jiFenMax",
                new object[] { 搜索关键字, 页号, 页长, is显示停用, 余额条件, is显示默认顾客, 顾客类型ID, 所属区域, 积分下限, 积分上限 });
        }
        public BizResult<CustomerQuery> Query_默认顾客()
        {
            // This call takes no parameters, so the name list is an empty string and the value
            // array has no items.
            return myNetwork.request_BizResult<CustomerQuery>("query_Customer_MoRen", "", new object[] { });
        }
        public BizResult<CustomerAndCustomerType> Query_顾客(int 顾客ID)
        {
            if (顾客ID == 0) { return new BizResult<CustomerAndCustomerType>("顾客ID错误"); }
            return myNetwork.request_BizResult<CustomerAndCustomerType>("query_Customer_ByID", "customerID", new object[] { 顾客ID });
        }
        public BizResult<IList<CustomerType>> Query_CustomerType(string 拼音码)
        {
            return myNetwork.request_BizResult<IList<CustomerType>>("query_CustomerType", "pinYinMa", new object[] { 拼音码 });
        }
        public BizResult<IList<CustomerTree>> Query_CustomerTree(string 拼音码)
        {
            return myNetwork.request_BizResult<IList<CustomerTree>>("query_CustomerTree", "pinYinMa", new object[] { 拼音码 });
        }
        #endregion
        #region 编辑
        public BizResult<bool> Save_顾客(Customer_Save customer)
        {
            if (customer == null) { return new BizResult<bool>("顾客为空"); }
            // IsNullOrEmpty lets through a name made only of spaces.
            if (string.IsNullOrEmpty(customer.顾客名称)) { return new BizResult<bool>("顾客名称为空"); }
            return myNetwork.request_BizResult<bool>("save_Customer", "customer", new object[] { customer });
        }
        public BizResult<bool> Delete_顾客(int 顾客ID)
        {
            if (顾客ID == 0) { return new BizResult<bool>("顾客ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_Customer", "customerID", new object[] { 顾客ID });
        }
        public BizResult<bool> Save_顾客类型(CustomerType customerType)
        {
            if (customerType == null) { return new BizResult<bool>("顾客类型为空"); }
            if (string.IsNullOrEmpty(customerType.类型名称)) { return new BizResult<bool>("类型名称为空"); }
            return myNetwork.request_BizResult<bool>("save_CustomerType", "customerType", new object[] { customerType });
        }
        public BizResult<bool> Delete_顾客类型(int 顾客类型ID)
        {
            if (顾客类型ID == 0) { return new BizResult<bool>("顾客类型ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_CustomerType", "customerTypeID", new object[] { 顾客类型ID });
        }
        #endregion
        #region 本地数据处理
        /// <summary>
        /// The customer type with this ID in the list, or null.
        /// </summary>
        public CustomerType Query_顾客分类(IList<CustomerType> list, int 顾客类型ID)
        {
            // A null or empty list gives null, the same result as an ID that is not found.
            if (list == null || list.Count == 0) return null;
            // If IDs repeat, the first match in list order wins. Nothing here rejects 顾客类型ID 0.
            return list.Where(item => item.顾客类型ID == 顾客类型ID).FirstOrDefault();
        }
        #endregion
    }
}
