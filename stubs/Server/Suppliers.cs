// Stands in for the server's supplier file: suppliers and the default supplier 默认供应商.
using System.Linq;
using Business;

namespace Server
{
    static class Suppliers
    {
        static bool 含关键字(SupplierChoose p, string 关键字) => 查询.含(关键字, p.名称, p.联系人, p.联系电话, p.联系电话2);

        /// <summary>query_Supplier_Choose(pinYinMa): suppliers not stopped, for a purchase slip.</summary>
        public static object QueryChoose(Store s, Req r)
        {
            return s.供应商.Where(p => p.已停用 != 1 && 含关键字(p, r.S("pinYinMa"))).OrderBy(p => p.供应商ID).Select(s.供应商余额).ToList();
        }

        /// <summary>query_Supplier_MoRen(): the default supplier.</summary>
        public static object QueryDefault(Store s, Req r)
        {
            return s.供应商余额(s.供应商.FirstOrDefault(p => p.默认供应商 == 1) ?? throw new Refuse("没有默认供应商"));
        }

        /// <summary>query_Supplier_ByID(supplierID)</summary>
        public static object QueryByID(Store s, Req r)
        {
            return new SupplierAndType { supplier = s.供应商余额(s.供应商.FirstOrDefault(p => p.供应商ID == r.I("supplierID")) ?? throw new Refuse("供应商不存在")) };
        }

        /// <summary>query_Supplier(searchKeywords,pn,ps): the supplier file, paged.</summary>
        public static object QuerySupplier(Store s, Req r)
        {
            return 查询.分页(s.供应商.Where(p => 含关键字(p, r.S("searchKeywords"))).OrderBy(p => p.供应商ID).Select(s.供应商余额), r.I("pn"), r.I("ps"));
        }

        /// <summary>
        /// query_Supplier_GuanLi(searchKeywords,pn,ps,condition): the payable/prepaid lists;
        /// 显示有应付款的供应商 / 显示有预付款的供应商 keep those with such a balance.
        /// </summary>
        public static object QueryGuanLi(Store s, Req r)
        {
            string 条件 = r.S("condition");
            var rows = s.供应商.Select(s.供应商余额).Where(p => 含关键字(p, r.S("searchKeywords")) && p.已停用 != 1
                && (条件 != "显示有应付款的供应商" || p.应付额 > 0) && (条件 != "显示有预付款的供应商" || p.预付款 > 0)).OrderBy(p => p.供应商ID);
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }
    }
}
