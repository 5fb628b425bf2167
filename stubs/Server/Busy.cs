// Stands in for the server's busy marks: which terminal (本机号 bjh) has a slip, customer or
// supplier open. A mark held by one terminal is refused to another until the holder clears it.
// Types arrive by name (with aliases) and are compared by value; customers and suppliers share
// one group, as the callers set a supplier mark and may clear it as a customer mark.
using System.Linq;
using Business;

namespace Server
{
    static class Busy
    {
        const string 票 = "票", 往来 = "顾客供应商";

        static bool Set(Store s, string 组, int 类型, int bjh, int id)
        {
            if (id == 0) throw new Refuse("ID错误");
            var key = (组, 类型, id);
            if (s.忙状态.TryGetValue(key, out int 持有) && 持有 != bjh) return false;
            s.忙状态[key] = bjh;
            return true;
        }

        static int 票类型(Req r) => (int)(r.E<BusyStatePiaoType>("type") ?? throw new Refuse("票类型为空"));

        static int 往来类型(Req r) => (int)(r.E<BusyStateCustomerSupplierType>("type") ?? throw new Refuse("类型为空"));

        /// <summary>set_BusyState_Piao / set_BusyState_Piao_IsOpen(type,bjh,piaoID): false when another terminal holds it.</summary>
        public static object SetPiao(Store s, Req r) => Set(s, 票, 票类型(r), r.I("bjh"), r.I("piaoID"));

        /// <summary>clear_BusyState_Piao(type,bjh,piaoID): the holder frees it; another terminal is refused (false).</summary>
        public static object ClearPiao(Store s, Req r)
        {
            var key = (票, 票类型(r), r.I("piaoID"));
            if (s.忙状态.TryGetValue(key, out int 持有) && 持有 != r.I("bjh")) return false;
            s.忙状态.Remove(key);
            return true;
        }

        /// <summary>set_BusyState_Customer(type,bjh,customerID)</summary>
        public static object SetCustomer(Store s, Req r) => Set(s, 往来, 往来类型(r), r.I("bjh"), r.I("customerID"));

        /// <summary>set_BusyState_Supplier(type,bjh,supplierID)</summary>
        public static object SetSupplier(Store s, Req r) => Set(s, 往来, 往来类型(r), r.I("bjh"), r.I("supplierID"));

        /// <summary>clear_BusyState_Customer / clear_BusyState_Supplier(type,bjh): frees every mark of that type this terminal holds.</summary>
        public static object ClearCustomerSupplier(Store s, Req r)
        {
            int 类型 = 往来类型(r), bjh = r.I("bjh");
            foreach (var key in s.忙状态.Where(m => m.Key.组 == 往来 && m.Key.类型 == 类型 && m.Value == bjh).Select(m => m.Key).ToList())
                s.忙状态.Remove(key);
            return true;
        }
    }
}
