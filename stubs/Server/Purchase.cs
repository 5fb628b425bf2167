// Stands in for the server's purchase slips (采购入库 and 采购退货, both 入库票): drafts saved and
// listed, approval that moves the goods and the money through the ledger (Ledger.cs), deletion of
// drafts. A return's lines, amount and payment are negative: the same rules move them back.
using System;
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    /// <summary>A stored purchase slip: its head (PiaoIn), what the head's model lacks, and its lines.</summary>
    public class 采购票
    {
        public PiaoIn 票;
        public int 供应商ID, 品种数;
        public string 入库方式 = "", 操作员 = "", 付款方式 = "";
        public List<SaveZhangIn> 帐 = new List<SaveZhangIn>();
    }

    static class Purchase
    {
        const string 草稿 = "草稿", 已入库 = "已入库";

        static 采购票 找(Store s, int id) => s.采购票.FirstOrDefault(p => p.票.入库票ID == id) ?? throw new Refuse("采购票不存在");

        static Enum_PiaoIn入库方式 方式(string 名字) =>
            Enum.TryParse(名字, out Enum_PiaoIn入库方式 v) && v != Enum_PiaoIn入库方式.全部 ? v : throw new Refuse("不认识的入库方式：" + 名字);

        internal static bool 是退货(采购票 p) => 方式(p.入库方式) == Enum_PiaoIn入库方式.采购进货;

        /// <summary>save_PiaoIn(piao,zhangs,bjh): a new draft (入库票ID 0) or the lines and head of a draft; gives its ID.</summary>
        public static object SavePiaoIn(Store s, Req r)
        {
            var piao = r.O<SavePiaoIn>("piao") ?? throw new Refuse("采购票为空");
            var zhangs = r.O<List<SaveZhangIn>>("zhangs");
            if (zhangs == null || zhangs.Count == 0) throw new Refuse("采购明细为空");
            if (!s.供应商.Any(p => p.供应商ID == piao.供应商ID)) throw new Refuse("供应商不存在");
            if (!s.仓库.Any(l => l.仓库ID == piao.仓库ID)) throw new Refuse("仓库不存在");
            if (zhangs.Any(z => !s.商品.Any(g => g.商品ID == z.商品ID))) throw new Refuse("商品不存在");
            方式(piao.入库方式);
            采购票 slip;
            if (piao.入库票ID == 0)
            {
                slip = new 采购票 { 票 = new PiaoIn { 入库票ID = Store.新ID(s.采购票, p => p.票.入库票ID), 票状态 = 草稿 } };
                s.采购票.Add(slip);
            }
            else
            {
                slip = 找(s, piao.入库票ID);
                if (slip.票.票状态 != 草稿) throw new Refuse("已审核的票不能修改");
            }
            int 帐ID = s.采购票.SelectMany(p => p.帐).Select(z => z.入库帐ID).DefaultIfEmpty(0).Max();
            foreach (var z in zhangs.Where(z => z.入库帐ID == 0)) z.入库帐ID = ++帐ID;
            slip.帐 = zhangs;
            slip.供应商ID = piao.供应商ID;
            slip.入库方式 = piao.入库方式;
            slip.操作员 = piao.操作员;
            slip.品种数 = zhangs.Count;
            var 票 = slip.票;
            票.日期 = piao.日期.Date;
            票.单据号 = piao.单据号;
            票.仓库ID = piao.仓库ID;
            票.采购员 = piao.采购员;
            票.入库金额 = zhangs.Sum(z => z.金额);
            return 票.入库票ID;
        }

        internal static Query_PiaoIn 行(Store s, 采购票 p)
        {
            var sup = s.供应商.FirstOrDefault(x => x.供应商ID == p.供应商ID);
            return new Query_PiaoIn
            {
                入库票ID = p.票.入库票ID, 票号 = p.票.入库票ID.ToString(), 单据号 = p.票.单据号, 日期 = p.票.日期, 票状态 = p.票.票状态,
                名称 = sup?.名称 ?? "", 地址 = sup?.地址 ?? "", 仓库名称 = s.仓库.FirstOrDefault(l => l.仓库ID == p.票.仓库ID)?.仓库名称 ?? "",
                采购员 = p.票.采购员, 操作员 = p.操作员, 付款方式 = p.付款方式, 品种数 = p.品种数,
                入库金额 = p.票.入库金额, 付款额 = p.票.付款额, 优惠额 = p.票.优惠额, 欠款额 = p.票.欠款额,
            };
        }

        /// <summary>
        /// The slips a query names (query_PiaoIn and the purchase queries): of that state (草稿 /
        /// 已入库, "" all) and kind ("" all) in the warehouse (0 all), dated within the days (MinValue
        /// open), whose supplier's name holds gongYingShangMingCheng; the newest first.
        /// </summary>
        public static IEnumerable<采购票> 采购票筛选(Store s, Req r)
        {
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime");
            string 状态 = r.S("type"), 供应商 = r.S("gongYingShangMingCheng");
            var 入库方式 = r.E<Enum_PiaoIn入库方式>("ruKuFangShi");
            int 仓库ID = r.I("libID");
            return s.采购票.Where(p => (状态 == "" || p.票.票状态 == 状态) && (入库方式 == null || 方式(p.入库方式) == 入库方式)
                    && (仓库ID == 0 || p.票.仓库ID == 仓库ID) && p.票.日期 >= 开始 && (结束 == DateTime.MinValue || p.票.日期 <= 结束.Date)
                    && 查询.含(供应商, s.供应商.FirstOrDefault(x => x.供应商ID == p.供应商ID)?.名称))
                .OrderByDescending(p => p.票.日期).ThenByDescending(p => p.票.入库票ID);
        }

        /// <summary>query_PiaoIn(startTime,endTime,type,ruKuFangShi,libID,gongYingShangMingCheng,pn,ps): the slips 采购票筛选 keeps, paged.</summary>
        public static object QueryPiaoIn(Store s, Req r) => 查询.分页(采购票筛选(s, r).Select(p => 行(s, p)), r.I("pn"), r.I("ps"));

        /// <summary>query_PiaoIn_ByID(piaoInID): the slip, its supplier (with the prepayment it holds) and its lines.</summary>
        public static object QueryPiaoInByID(Store s, Req r)
        {
            var p = 找(s, r.I("piaoInID"));
            var sup = s.供应商余额(s.供应商.First(x => x.供应商ID == p.供应商ID));
            string 仓库 = s.仓库.FirstOrDefault(l => l.仓库ID == p.票.仓库ID)?.仓库名称 ?? "";
            return new Query_PiaoIn_ByID
            {
                piao = p.票,
                supplier = new SupplierQuery { 供应商ID = sup.供应商ID, 名称 = sup.名称, 预付款 = sup.预付款 },
                zhang = p.帐.Select(z =>
                {
                    var g = s.商品.FirstOrDefault(x => x.商品ID == z.商品ID) ?? new Save_Goods();
                    return new Query_ZhangIn
                    {
                        入库帐ID = z.入库帐ID, 商品ID = z.商品ID, 品名 = g.品名, 规格 = g.规格, 单位 = g.单位, 品牌 = g.品牌, 条码 = g.条码,
                        商品备注 = g.商品备注, 数量 = z.数量, 进价 = z.进价, 金额 = z.金额, 批号 = z.批号, 有效期 = z.有效期 ?? Ledger.无有效期,
                        帐备注 = z.帐备注, 帐供应商ID = z.帐供应商ID, 供应商 = s.供应商.FirstOrDefault(x => x.供应商ID == z.帐供应商ID)?.名称 ?? "",
                        仓库名称 = 仓库, 日期 = p.票.日期, 票号 = p.票.入库票ID.ToString(),
                    };
                }).ToList(),
            };
        }

        /// <summary>delete_PiaoIn(piaoID): deletes a draft and its busy marks; an approved slip is refused.</summary>
        public static object DeletePiaoIn(Store s, Req r)
        {
            var p = 找(s, r.I("piaoID"));
            if (p.票.票状态 != 草稿) throw new Refuse("已审核的票不能删除");
            s.采购票.Remove(p);
            foreach (var key in s.忙状态.Keys.Where(k => k.组 == "票" && k.类型 == (int)BusyStatePiaoType.采购入库 && k.ID == p.票.入库票ID).ToList())
                s.忙状态.Remove(key);
            return true;
        }

        /// <summary>
        /// shenHe_PiaoIn(piaoID,fuKuanCanShu,bjh): approves a draft. Each line moves its goods into
        /// (a return: out of) the slip's warehouse, with its supplier, batch and expiry; the supplier
        /// is owed the amount less the discount; each payment line is paid out of its account (a flow
        /// that settles that much of the debt), or out of the supplier's prepayment (使用预付款), or
        /// not at all (全额欠款). All or nothing.
        /// </summary>
        public static object ShenHePiaoIn(Store s, Req r)
        {
            var p = 找(s, r.I("piaoID"));
            var 付款 = r.O<Buy_ShouFuKuan>("fuKuanCanShu") ?? throw new Refuse("付款参数为空");
            if (p.票.票状态 != 草稿) throw new Refuse("这张票已经审核过了");
            var 明细 = 付款.收款明细 ?? new List<ShouFuKuan_MingXi>();
            bool 退货 = 是退货(p);
            string 票类型 = 退货 ? "采购退货" : "采购入库", 经营分类 = 退货 ? "采购退货付款" : "采购付款";
            int 票ID = p.票.入库票ID, 供应商ID = p.供应商ID;
            DateTime 日期 = 付款.日期 == DateTime.MinValue ? p.票.日期 : 付款.日期;
            s.整单(() =>
            {
                foreach (var z in p.帐)
                {
                    if (z.数量 >= 0) s.入库(z.商品ID, p.票.仓库ID, 退货 ? z.帐供应商ID : 供应商ID, z.批号, z.有效期, z.数量, z.进价);
                    else s.出库(z.商品ID, p.票.仓库ID, z.帐供应商ID, z.批号, z.有效期, -z.数量);
                }
                s.记往来(往来科目.应付, 供应商ID, p.票.入库金额 - 付款.优惠额, 票类型, 票ID, 日期);
                foreach (var m in 明细.Where(m => m.金额 != 0))
                {
                    if (m.使用预付款)
                    {
                        if (s.余额(往来科目.预付, 供应商ID) < m.金额) throw new Refuse("供应商预付款金额不足");
                        s.记往来(往来科目.预付, 供应商ID, -m.金额, 票类型, 票ID, 日期);
                        s.记往来(往来科目.应付, 供应商ID, -m.金额, 票类型, 票ID, 日期);
                    }
                    else if (m.资产分类ID != Finance.全额欠款ID)
                    {
                        var f = s.记流水(new 资金流水
                        {
                            资产分类ID = m.资产分类ID, 金额 = -m.金额, 经营分类 = 经营分类, 票类型 = 票类型, 票ID = 票ID, 供应商ID = 供应商ID,
                            日期 = 日期, 操作员 = p.操作员, 备注 = 付款.备注 ?? "",
                        });
                        s.记往来(往来科目.应付, 供应商ID, -m.金额, 票类型, 票ID, 日期, f.流水ID);
                    }
                }
            });
            var 票 = p.票;
            票.票状态 = 已入库;
            票.付款额 = 明细.Sum(m => m.金额);
            票.优惠额 = 付款.优惠额;
            票.欠款额 = 票.入库金额 - 票.付款额 - 票.优惠额;
            票.付款人 = 付款.付款人;
            票.收款人 = 付款.收款人;
            p.付款方式 = string.Join(",", 明细.Select(m => m.付款方式));
            if (!退货) s.供应商.First(x => x.供应商ID == 供应商ID).最近采购日期 = p.票.日期;
            return true;
        }
    }
}
