// Stands in for the server's money master data: the accounts (资产分类: 现金, banks ...) with their
// balances, and the income and expense categories (经营分类).
using System.Linq;
using Business;

namespace Server
{
    static class Accounts
    {
        /// <summary>The account's balance: its opening amount and its flows (the ledger).</summary>
        static decimal 余额(Store s, FinanceZiChan z) => s.账户余额(z.资产分类ID);

        static FinanceZiChan 找账户(Store s, int id) => s.资产分类.FirstOrDefault(z => z.资产分类ID == id) ?? throw new Refuse("账户不存在");

        /// <summary>query_FinanceZiChan(): every account, stopped ones too, 金额 being its balance.</summary>
        public static object QueryZiChan(Store s, Req r)
        {
            return s.资产分类.OrderBy(z => z.资产分类ID).Select(z => new FinanceZiChan
            {
                资产分类ID = z.资产分类ID, 名称 = z.名称, 备注 = z.备注, 停用 = z.停用, 金额 = 余额(s, z),
            }).ToList();
        }

        /// <summary>
        /// save_FinanceZiChan(ziChan): 资产分类ID 0 adds (new id) with the amount sent as its opening
        /// amount; otherwise updates name, note and 停用, the opening amount staying. Names are unique.
        /// </summary>
        public static object SaveZiChan(Store s, Req r)
        {
            var z = r.O<FinanceZiChan>("ziChan") ?? throw new Refuse("账户为空");
            if (string.IsNullOrEmpty(z.名称)) throw new Refuse("名称为空");
            if (s.资产分类.Any(x => x.名称 == z.名称 && x.资产分类ID != z.资产分类ID)) throw new Refuse("名称已存在");
            if (z.资产分类ID == 0)
            {
                z.资产分类ID = Store.新ID(s.资产分类, x => x.资产分类ID);
                s.资产分类.Add(z);
                return true;
            }
            var old = 找账户(s, z.资产分类ID);
            z.金额 = old.金额;
            s.资产分类[s.资产分类.IndexOf(old)] = z;
            return true;
        }

        /// <summary>delete_FinanceZiChan(ziChanID): removes an account with no balance and no flows.</summary>
        public static object DeleteZiChan(Store s, Req r)
        {
            var z = 找账户(s, r.I("ziChanID"));
            if (余额(s, z) != 0) throw new Refuse("该账户还有余额，不能删除");
            if (s.资金流水.Any(f => f.资产分类ID == z.资产分类ID)) throw new Refuse("该账户已有资金流水，不能删除");
            s.资产分类.Remove(z);
            return true;
        }

        static string 收支(JingYingFenLeiType 类型) => 类型 == JingYingFenLeiType.支出 ? "支出" : "收入";

        static JingYingFenLei 找分类(Store s, int id) => s.经营分类.FirstOrDefault(f => f.经营分类ID == id) ?? throw new Refuse("经营分类不存在");

        /// <summary>query_JingYingFenLei(type): the income (收入) or expense (支出) categories.</summary>
        public static object QueryJingYingFenLei(Store s, Req r)
        {
            string 类型 = 收支(r.E<JingYingFenLeiType>("type") ?? throw new Refuse("收入或支出为空"));
            return s.经营分类.Where(f => f.收入或支出 == 类型).OrderBy(f => f.经营分类ID).ToList();
        }

        /// <summary>
        /// save_JingYingFenLei(jingYingFenLei): 经营分类ID 0 adds (new id), otherwise updates; a name
        /// is unique among the categories of its kind.
        /// </summary>
        public static object SaveJingYingFenLei(Store s, Req r)
        {
            var f = r.O<JingYingFenLei>("jingYingFenLei") ?? throw new Refuse("经营分类为空");
            if (string.IsNullOrEmpty(f.名称)) throw new Refuse("名称为空");
            if (f.收入或支出 != "收入" && f.收入或支出 != "支出") throw new Refuse("收入或支出错误");
            if (s.经营分类.Any(x => x.名称 == f.名称 && x.收入或支出 == f.收入或支出 && x.经营分类ID != f.经营分类ID)) throw new Refuse("名称已存在");
            if (f.经营分类ID == 0)
            {
                f.经营分类ID = Store.新ID(s.经营分类, x => x.经营分类ID);
                s.经营分类.Add(f);
            }
            else
            {
                s.经营分类[s.经营分类.IndexOf(找分类(s, f.经营分类ID))] = f;
            }
            return true;
        }

        /// <summary>delete_JingYingFenLei(jingYingFenLeiID): removes the category.</summary>
        public static object DeleteJingYingFenLei(Store s, Req r)
        {
            s.经营分类.Remove(找分类(s, r.I("jingYingFenLeiID")));
            return true;
        }
    }
}
