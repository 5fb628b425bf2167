// Stands in for the server's warehouse file: warehouses (the default one 默认仓库) and those a
// stocktaking has not counted yet.
using System.Linq;
using Business;

namespace Server
{
    static class Libs
    {
        /// <summary>query_Lib(state,pinYinMa): Valid gives the warehouses not stopped; the name holds the text.</summary>
        public static object QueryLib(Store s, Req r)
        {
            var 状态 = r.E<Lib_State>("state");
            return s.仓库.Where(l => (状态 != Lib_State.Valid || l.已停用 != 1) && 查询.含(r.S("pinYinMa"), l.仓库名称)).OrderBy(l => l.仓库ID).ToList();
        }

        /// <summary>query_PanDian_Lib(panDianID): the warehouses not stopped that the stocktaking has not counted, nor another open one is counting.</summary>
        public static object QueryPanDianLib(Store s, Req r)
        {
            if (!s.盘点单已盘仓库.TryGetValue(r.I("panDianID"), out var 已盘)) throw new Refuse("盘点单不存在");
            return s.仓库.Where(l => l.已停用 != 1 && !已盘.Contains(l.仓库ID) && !Stocktaking.盘点中(s, l.仓库ID, r.I("panDianID"))).OrderBy(l => l.仓库ID).ToList();
        }
    }
}
