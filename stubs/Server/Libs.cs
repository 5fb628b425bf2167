// Stands in for the server's warehouse file: warehouses (the default one 默认仓库), those a
// stocktaking has not counted yet, adding, changing, stopping and deleting one.
using System.Linq;
using Business;

namespace Server
{
    static class Libs
    {
        /// <summary>
        /// query_Lib(state,pinYinMa): Valid gives the warehouses not stopped, Disable the stopped ones,
        /// All every one; the name holds the text.
        /// </summary>
        public static object QueryLib(Store s, Req r)
        {
            var 状态 = r.E<Lib_State>("state");
            return s.仓库.Where(l => (状态 != Lib_State.Valid || l.已停用 != 1) && (状态 != Lib_State.Disable || l.已停用 == 1)
                && 查询.含(r.S("pinYinMa"), l.仓库名称)).OrderBy(l => l.仓库ID).ToList();
        }

        static Lib 找(Store s, int id) => s.仓库.FirstOrDefault(l => l.仓库ID == id) ?? throw new Refuse("仓库不存在");

        /// <summary>save_Lib(lib): 仓库ID 0 adds (new id), otherwise updates; names are unique.</summary>
        public static object SaveLib(Store s, Req r)
        {
            var lib = r.O<Lib>("lib") ?? throw new Refuse("仓库为空");
            if (string.IsNullOrEmpty(lib.仓库名称)) throw new Refuse("仓库名称为空");
            if (s.仓库.Any(l => l.仓库名称 == lib.仓库名称 && l.仓库ID != lib.仓库ID)) throw new Refuse("仓库名称已存在");
            if (lib.仓库ID == 0)
            {
                lib.仓库ID = Store.新ID(s.仓库, l => l.仓库ID);
                s.仓库.Add(lib);
            }
            else
            {
                s.仓库[s.仓库.IndexOf(找(s, lib.仓库ID))] = lib;
            }
            return true;
        }

        /// <summary>delete_Lib(libID): removes a warehouse that holds no stock.</summary>
        public static object DeleteLib(Store s, Req r)
        {
            var lib = 找(s, r.I("libID"));
            if (s.库存.Any(k => k.仓库ID == lib.仓库ID && k.数量 != 0)) throw new Refuse("该仓库还有库存，不能删除");
            s.仓库.Remove(lib);
            return true;
        }

        /// <summary>query_PanDian_Lib(panDianID): the warehouses not stopped that the stocktaking has not counted, nor another open one is counting.</summary>
        public static object QueryPanDianLib(Store s, Req r)
        {
            if (!s.盘点单已盘仓库.TryGetValue(r.I("panDianID"), out var 已盘)) throw new Refuse("盘点单不存在");
            return s.仓库.Where(l => l.已停用 != 1 && !已盘.Contains(l.仓库ID) && !Stocktaking.盘点中(s, l.仓库ID, r.I("panDianID"))).OrderBy(l => l.仓库ID).ToList();
        }
    }
}
