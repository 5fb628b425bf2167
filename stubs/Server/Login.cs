// Stands in for the vendor's sign-in service: the card check (the product's paid licence, which
// only the vendor's server can confirm, so this stand-in always refuses) and the operators.
using System.Linq;
using Business;

namespace Server
{
    static class Login
    {
        public const string 卡号拒绝 = "这是后端的替身服务器，不能确认卡号：卡号只有软件商的服务器能确认。";

        /// <summary>get_AccountCache(card,pass,dbName,version,hardwareNumber): always refused.</summary>
        public static object GetAccountCache(Store s, Req r) => throw new Refuse(卡号拒绝);

        /// <summary>get_BenJiHao(deviceCode): the device's terminal number; a new device gets the next free one.</summary>
        public static object GetBenJiHao(Store s, Req r)
        {
            string 本机编码 = r.S("deviceCode");
            if (本机编码 == "") throw new Refuse("本机编码为空");
            if (!s.本机号.TryGetValue(本机编码, out int 号))
                s.本机号[本机编码] = 号 = s.本机号.Values.DefaultIfEmpty(0).Max() + 1;
            return 号;
        }

        /// <summary>query_Operator(): the account set's operators.</summary>
        public static object QueryOperator(Store s, Req r) => s.操作员;

        /// <summary>login_Operator(operatorID,password): checks the password, answers the rights.</summary>
        public static object LoginOperator(Store s, Req r)
        {
            var op = s.操作员.FirstOrDefault(o => o.操作员ID == r.I("operatorID")) ?? throw new Refuse("操作员不存在");
            if (op.是否停用 == "是") throw new Refuse("该操作员已停用");
            if (s.操作员密码[op.操作员ID] != r.S("password")) throw new Refuse("密码错误");
            return s.操作员权限[op.操作员ID].Select(id => new OperatorRight { ServiceRightID = id }).ToList();
        }
    }
}
