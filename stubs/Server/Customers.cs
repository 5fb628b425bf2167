// Stands in for the server's customer file: customers, customer types, customer classes and the
// default (walk-in) customer 默认顾客.
using System;
using System.Linq;
using Business;

namespace Server
{
    static class Customers
    {
        static Customer 找(Store s, int id) => s.顾客.FirstOrDefault(c => c.顾客ID == id) ?? throw new Refuse("顾客不存在");

        // Balances: the opening amounts as the slips and payments moved them (Ledger.cs).
        static decimal 应收额(Store s, Customer c) => s.余额(往来科目.应收, c.顾客ID);

        static decimal 预收款(Store s, Customer c) => s.余额(往来科目.预收, c.顾客ID);

        static CustomerQuery ToQuery(Store s, Customer c) => new CustomerQuery
        {
            顾客ID = c.顾客ID, 顾客名称 = c.顾客名称, 条码 = c.条码, 拼音码 = c.拼音码, 联系电话 = c.联系电话, 联系人 = c.联系人,
            顾客地址 = c.顾客地址, 所属区域 = c.所属区域, 顾客备注 = c.顾客备注,
            默认业务员 = s.员工.FirstOrDefault(e => e.员工ID == c.默认业务员ID)?.姓名 ?? "",
            分类 = s.顾客分类.FirstOrDefault(t => t.分类编号 == c.分类编号)?.名称 ?? "",
            顾客类型 = s.顾客类型.FirstOrDefault(t => t.顾客类型ID == c.顾客类型ID)?.类型名称 ?? "",
            预收款 = 预收款(s, c), 应收额 = 应收额(s, c), 积分 = s.积分余额(c.顾客ID), 期初应收额 = c.期初应收额, 期初预收额 = c.期初预收额,
            是否允许欠款 = c.是否允许欠款, 已停用 = c.已停用,
        };

        /// <summary>
        /// query_Customer(searchKeywords,pn,ps,isTingYong,yuETiaoJian,isMoRen,customerTypeID,quYu,jiFenMin,jiFenMax):
        /// customers by name/pinyin/barcode/phone, stopped ones only with isTingYong, the default one
        /// only with isMoRen; yuETiaoJian 显示有应收额 / 显示有预收额 keeps those with such a balance.
        /// </summary>
        public static object QueryCustomer(Store s, Req r)
        {
            string 关键字 = r.S("searchKeywords"), 余额 = r.S("yuETiaoJian"), 区域 = r.S("quYu");
            bool 停用 = r.B("isTingYong"), 默认 = r.B("isMoRen");
            int 类型 = r.I("customerTypeID");
            double 积分下限 = r.D("jiFenMin"), 积分上限 = r.D("jiFenMax");
            var rows = s.顾客.Where(c => 查询.含(关键字, c.顾客名称, c.拼音码, c.条码, c.联系电话)
                    && (停用 || c.已停用 != 1) && (默认 || c.是否默认顾客 != 1)
                    && (类型 == 0 || c.顾客类型ID == 类型) && (区域 == "" || c.所属区域 == 区域)
                    && (余额 != "显示有应收额" || 应收额(s, c) > 0) && (余额 != "显示有预收额" || 预收款(s, c) > 0))
                .OrderBy(c => c.顾客ID).Select(c => ToQuery(s, c))
                .Where(q => (积分下限 == 0 || (double)q.积分 >= 积分下限) && (积分上限 == 0 || (double)q.积分 <= 积分上限));
            return 查询.分页(rows, r.I("pn"), r.I("ps"));
        }

        /// <summary>query_Customer_MoRen(): the default customer.</summary>
        public static object QueryDefault(Store s, Req r)
        {
            return ToQuery(s, s.顾客.FirstOrDefault(c => c.是否默认顾客 == 1) ?? throw new Refuse("没有默认顾客"));
        }

        /// <summary>query_Customer_ByID(customerID): the customer (with 预收款) and its class.</summary>
        public static object QueryByID(Store s, Req r)
        {
            var c = 找(s, r.I("customerID"));
            c.预收款 = 预收款(s, c);
            return new CustomerAndCustomerType { customer = c, CustomerTree = s.顾客分类.FirstOrDefault(t => t.分类编号 == c.分类编号) };
        }

        /// <summary>query_CustomerType(pinYinMa): customer types whose name holds the text.</summary>
        public static object QueryCustomerType(Store s, Req r)
        {
            return s.顾客类型.Where(t => 查询.含(r.S("pinYinMa"), t.类型名称)).OrderBy(t => t.顾客类型ID).ToList();
        }

        /// <summary>query_CustomerTree(pinYinMa): customer classes whose name or number holds the text.</summary>
        public static object QueryCustomerTree(Store s, Req r)
        {
            return s.顾客分类.Where(t => 查询.含(r.S("pinYinMa"), t.名称, t.分类编号)).OrderBy(t => t.分类编号).ToList();
        }

        /// <summary>save_Customer(customer): 顾客ID 0 adds (new id), otherwise updates; the default flag stays.</summary>
        public static object SaveCustomer(Store s, Req r)
        {
            var c = r.O<Customer>("customer") ?? throw new Refuse("顾客为空");
            if (string.IsNullOrEmpty(c.顾客名称)) throw new Refuse("顾客名称为空");
            if (c.顾客类型ID != 0 && !s.顾客类型.Any(t => t.顾客类型ID == c.顾客类型ID)) throw new Refuse("顾客类型不存在");
            if (c.顾客ID == 0)
            {
                c.顾客ID = Store.新ID(s.顾客, x => x.顾客ID);
                c.是否默认顾客 = 0;
                if (c.开户日期 == DateTime.MinValue) c.开户日期 = DateTime.Today;
                s.顾客.Add(c);
            }
            else
            {
                var old = 找(s, c.顾客ID);
                c.是否默认顾客 = old.是否默认顾客;
                s.顾客[s.顾客.IndexOf(old)] = c;
            }
            return true;
        }

        /// <summary>delete_Customer(customerID): removes the customer; the default customer stays.</summary>
        public static object DeleteCustomer(Store s, Req r)
        {
            var c = 找(s, r.I("customerID"));
            if (c.是否默认顾客 == 1) throw new Refuse("默认顾客不能删除");
            s.顾客.Remove(c);
            return true;
        }

        /// <summary>save_CustomerType(customerType): 顾客类型ID 0 adds (new id), otherwise updates; names are unique.</summary>
        public static object SaveCustomerType(Store s, Req r)
        {
            var t = r.O<CustomerType>("customerType") ?? throw new Refuse("顾客类型为空");
            if (string.IsNullOrEmpty(t.类型名称)) throw new Refuse("类型名称为空");
            if (s.顾客类型.Any(x => x.类型名称 == t.类型名称 && x.顾客类型ID != t.顾客类型ID)) throw new Refuse("类型名称已存在");
            if (t.顾客类型ID == 0)
            {
                t.顾客类型ID = Store.新ID(s.顾客类型, x => x.顾客类型ID);
                s.顾客类型.Add(t);
                return true;
            }
            int at = s.顾客类型.FindIndex(x => x.顾客类型ID == t.顾客类型ID);
            if (at < 0) throw new Refuse("顾客类型不存在");
            s.顾客类型[at] = t;
            return true;
        }

        /// <summary>delete_CustomerType(customerTypeID): refused while customers hold the type.</summary>
        public static object DeleteCustomerType(Store s, Req r)
        {
            var t = s.顾客类型.FirstOrDefault(x => x.顾客类型ID == r.I("customerTypeID")) ?? throw new Refuse("顾客类型不存在");
            if (s.顾客.Any(c => c.顾客类型ID == t.顾客类型ID)) throw new Refuse("该类型下还有顾客，不能删除");
            s.顾客类型.Remove(t);
            return true;
        }
    }
}
