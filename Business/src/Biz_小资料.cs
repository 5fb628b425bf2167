using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Small look-up lists (areas, brands, units, ...), one list per SmallItemsType.
    /// </summary>
    public class Biz_小资料
    {
        public BizResult<IList<SmallItems>> Query_小资料(SmallItemsType 类型, string 拼音码)
        {
            return myNetwork.request_BizResult<IList<SmallItems>>("query_SmallItems", "type,pinYinMa", new object[] { 类型.ToString(), 拼音码 });
        }
        public BizResult<bool> Save_小资料(SmallItems smallItems)
        {
            if (smallItems == null) { return new BizResult<bool>("保存的数据为空"); }
            if (string.IsNullOrEmpty(smallItems.名称)) { return new BizResult<bool>("名称为空"); }
            return myNetwork.request_BizResult<bool>("save_SmallItems", "smallItems", new object[] { smallItems });
        }
        public BizResult<bool> Delete_小资料(string guid)
        {
            if (string.IsNullOrEmpty(guid)) { return new BizResult<bool>("小资料Guid错误"); }
            return myNetwork.request_BizResult<bool>("delete_SmallItems", "guid", new object[] { guid });
        }
        /// <summary>
        /// The item with this name in the list, or null.
        /// </summary>
        public SmallItems Query_小资料(IList<SmallItems> list, string 名称)
        {
            if (list == null || list.Count == 0) return null;
            return list.Where(item => item.名称 == 名称).FirstOrDefault();
        }
        /// <summary>
        /// The item with this Guid in the list, or null.
        /// </summary>
        public SmallItems get_By_GUID(IList<SmallItems> list, string guid)
        {
            if (list == null || list.Count == 0) return null;
            return list.Where(item => item.Guid == guid).FirstOrDefault();
        }
    }
}
