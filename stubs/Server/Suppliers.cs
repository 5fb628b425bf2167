// Stands in for the server's supplier file: suppliers and the default supplier 默认供应商.
using System;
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

        /// <summary>
        /// save_Supplier(supplier): 供应商ID 0 adds (new id), otherwise updates; the default flag and the
        /// last purchase date stay. The opening debt is what was payable less what was paid and taken off.
        /// </summary>
        public static object SaveSupplier(Store s, Req r)
        {
            var p = r.O<SupplierChoose>("supplier") ?? throw new Refuse("供应商为空");
            if (string.IsNullOrEmpty(p.名称)) throw new Refuse("供应商名称为空");
            p.期初欠款额 = p.期初应付额 - p.期初已付额 - p.期初优惠额;
            if (p.供应商ID == 0)
            {
                p.供应商ID = Store.新ID(s.供应商, x => x.供应商ID);
                p.默认供应商 = 0;
                p.最近采购日期 = DateTime.MinValue;
                s.供应商.Add(p);
                return true;
            }
            var old = s.供应商.FirstOrDefault(x => x.供应商ID == p.供应商ID) ?? throw new Refuse("供应商不存在");
            p.默认供应商 = old.默认供应商;
            p.最近采购日期 = old.最近采购日期;
            s.供应商[s.供应商.IndexOf(old)] = p;
            return true;
        }

        /// <summary>delete_Supplier(supplierID): removes the supplier; the default supplier stays.</summary>
        public static object DeleteSupplier(Store s, Req r)
        {
            var p = s.供应商.FirstOrDefault(x => x.供应商ID == r.I("supplierID")) ?? throw new Refuse("供应商不存在");
            if (p.默认供应商 == 1) throw new Refuse("默认供应商不能删除");
            s.供应商.Remove(p);
            return true;
        }
    }
}
