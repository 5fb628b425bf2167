using System.Collections.Generic;
using System.Linq;

namespace Business
{
    /// <summary>
    /// Warehouses: server queries, and look-ups in a list the caller holds.
    /// </summary>
    public class Biz_仓库
    {
        public BizResult<IList<Lib>> Query_仓库(Lib_State 仓库状态, string 拼音码)
        {
            return myNetwork.request_BizResult<IList<Lib>>("query_Lib", "state,pinYinMa", new object[] { 仓库状态.ToString(), 拼音码 });
        }
        /// <summary>
        /// 仓库ID 0 adds a warehouse, otherwise renames it, changes its note or stops it (已停用).
        /// </summary>
        public BizResult<bool> Save_仓库(Lib lib)
        {
            if (lib == null) { return new BizResult<bool>("仓库为空"); }
            if (string.IsNullOrEmpty(lib.仓库名称)) { return new BizResult<bool>("仓库名称为空"); }
            return myNetwork.request_BizResult<bool>("save_Lib", "lib", new object[] { lib });
        }
        public BizResult<bool> Delete_仓库(int 仓库ID)
        {
            if (仓库ID == 0) { return new BizResult<bool>("仓库ID错误"); }
            return myNetwork.request_BizResult<bool>("delete_Lib", "libID", new object[] { 仓库ID });
        }
        //盘点单中还没有盘点的仓库
        public BizResult<IList<Lib>> Query_盘点单未盘仓库(int 盘点单ID)
        {
            if (盘点单ID == 0) { return new BizResult<IList<Lib>>("盘点单ID错误"); }
            return myNetwork.request_BizResult<IList<Lib>>("query_PanDian_Lib", "panDianID", new object[] { 盘点单ID });
        }
        /// <summary>
        /// The warehouses not stopped, as a new list; a null list gives an empty one.
        /// </summary>
        public IList<Lib> Query_非停用(IList<Lib> libs)
        {
            if (libs == null) return new List<Lib>();
            return libs.Where(item => item.已停用 != 1).ToList();
        }
        /// <summary>
        /// The warehouse with this ID in the list, or null.
        /// </summary>
        public Lib get_仓库_By_仓库ID(IList<Lib> libs, int 仓库ID)
        {
            if (libs == null || libs.Count == 0) return null;
            return libs.Where(item => item.仓库ID == 仓库ID).FirstOrDefault();
        }
        public Lib Query_仓库_By仓库ID(IList<Lib> libs, int 仓库ID)
        {
            return get_仓库_By_仓库ID(libs, 仓库ID);
        }
    }
}
