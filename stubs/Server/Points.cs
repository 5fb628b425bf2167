// Stands in for the server's loyalty points: the redemption rules (what a number of points buys),
// redeeming a rule for a customer, adjusting a customer's points, and the history of its points.
// The points are one store, s.积分 (积分记录, Sales.cs): approved sales add them, redemptions and
// adjustments are rows of it too; 积分余额 sums it.
using System;
using System.Linq;
using Business;

namespace Server
{
    /// <summary>A redemption: the points a rule's goods took (积分 is negative).</summary>
    public class 积分兑现记录 : 积分记录
    {
        public string 兑现商品 = "";
    }

    static class Points
    {
        const string 积分兑现 = "积分兑现", 积分调整 = "积分调整";

        static Customer 找顾客(Store s, int id) => s.顾客.FirstOrDefault(c => c.顾客ID == id) ?? throw new Refuse("顾客不存在");

        static JiFenDuiXian_Query 找设置(Store s, int id) => s.积分兑现设置.FirstOrDefault(j => j.设置ID == id) ?? throw new Refuse("积分兑现设置不存在");

        /// <summary>query_SetJiFen(goods): the rules whose 兑现商品 holds the text.</summary>
        public static object QuerySetJiFen(Store s, Req r)
        {
            return s.积分兑现设置.Where(j => 查询.含(r.S("goods"), j.兑现商品)).OrderBy(j => j.设置ID).ToList();
        }

        /// <summary>save_SetJiFen(setJiFen): 设置ID 0 adds (new id), otherwise updates; a rule takes some points.</summary>
        public static object SaveSetJiFen(Store s, Req r)
        {
            var j = r.O<JiFenDuiXian_Query>("setJiFen") ?? throw new Refuse("积分兑现设置为空");
            if (string.IsNullOrEmpty(j.兑现商品)) throw new Refuse("兑现商品为空");
            if (j.消耗积分 <= 0) throw new Refuse("消耗积分必须大于零");
            if (j.设置ID == 0)
            {
                j.设置ID = Store.新ID(s.积分兑现设置, x => x.设置ID);
                s.积分兑现设置.Add(j);
                return true;
            }
            var old = 找设置(s, j.设置ID);
            s.积分兑现设置[s.积分兑现设置.IndexOf(old)] = j;
            return true;
        }

        /// <summary>delete_SetJiFen(setID): removes the rule; what was redeemed by it stays in the history.</summary>
        public static object DeleteSetJiFen(Store s, Req r)
        {
            s.积分兑现设置.Remove(找设置(s, r.I("setID")));
            return true;
        }

        /// <summary>
        /// setJiFen_ShenHe(customerID,setID,shuLiang,beiZhu,operatorName): the customer redeems the rule
        /// shuLiang times, taking 消耗积分 × shuLiang points; refused when it has fewer.
        /// </summary>
        public static object ShenHeDuiXian(Store s, Req r)
        {
            var c = 找顾客(s, r.I("customerID"));
            var j = 找设置(s, r.I("setID"));
            decimal 数量 = (decimal)r.D("shuLiang");
            if (数量 <= 0) throw new Refuse("兑现数量必须大于零");
            decimal 积分 = j.消耗积分 * 数量, 余额 = s.积分余额(c.顾客ID);
            if (积分 > 余额) throw new Refuse("积分不足：需要" + 积分.ToString("0.##") + "，顾客只有" + 余额.ToString("0.##"));
            s.积分.Add(new 积分兑现记录
            {
                顾客ID = c.顾客ID, 票类型 = 积分兑现, 日期 = DateTime.Now, 积分 = -积分, 兑现商品 = j.兑现商品 + " × " + 数量.ToString("0.##"),
                操作员 = r.S("operatorName"), 备注 = r.S("beiZhu"),
            });
            return true;
        }

        /// <summary>setJiFen_TiaoZheng(customerID,tiaoZhengJiFen,beiZhu,operatorName): adds (or, negative, takes) points.</summary>
        public static object ShenHeTiaoZheng(Store s, Req r)
        {
            var c = 找顾客(s, r.I("customerID"));
            decimal 积分 = (decimal)r.D("tiaoZhengJiFen");
            if (积分 == 0) throw new Refuse("调整积分为零");
            s.积分.Add(new 积分记录 { 顾客ID = c.顾客ID, 票类型 = 积分调整, 日期 = DateTime.Now, 积分 = 积分, 操作员 = r.S("operatorName"), 备注 = r.S("beiZhu") });
            return true;
        }

        /// <summary>
        /// query_JiFenBianHua(customerID,pn,ps,startTime,endTime): each change of the customer's points
        /// (sales, redemptions, adjustments; voided ones left out) with the balance after it, the newest
        /// first, between the days (an empty or 0001-01-01 bound is open); paged.
        /// </summary>
        public static object QueryJiFenBianHua(Store s, Req r)
        {
            var c = 找顾客(s, r.I("customerID"));
            DateTime 开始 = r.Dt("startTime").Date, 结束 = r.Dt("endTime").Date;
            decimal 余额 = 0;
            var rows = s.积分.Where(j => j.顾客ID == c.顾客ID && !j.作废).Select(j => new JiFenBianHua_Query
            {
                日期 = j.日期, 积分余额 = 余额 += j.积分, 操作员 = j.操作员,
                积分调整 = j is 积分兑现记录 ? 0 : j.积分, 积分兑现 = j is 积分兑现记录 ? -j.积分 : 0,
                兑现商品 = (j as 积分兑现记录)?.兑现商品 ?? "",
                备注 = j.票类型 == 积分兑现 || j.票类型 == 积分调整 ? j.备注 : j.票类型 + " " + j.备注,
            }).ToList();
            rows.Reverse();
            return 查询.分页(rows.Where(b => (开始 == DateTime.MinValue || b.日期.Date >= 开始) && (结束 == DateTime.MinValue || b.日期.Date <= 结束)), r.I("pn"), r.I("ps"));
        }
    }
}
