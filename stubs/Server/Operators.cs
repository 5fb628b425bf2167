// Stands in for the server's operators table (the settings part): operators added, edited and
// deleted with their password and rights, the rights read back, and the password change. The
// sign-in (login_Operator, in Login.cs) checks what is kept here.
using System.Collections.Generic;
using System.Linq;
using Business;

namespace Server
{
    static class Operators
    {
        static Operator 找(Store s, int 操作员ID) => s.操作员.FirstOrDefault(o => o.操作员ID == 操作员ID) ?? throw new Refuse("操作员不存在");

        /// <summary>
        /// save_Operator(operatorInfo,password,rights): 操作员ID 0 adds one; an empty password leaves
        /// an existing operator's password as it was; the sign-in picks operators by name, so names are
        /// unique. Answers the operator's ID.
        /// </summary>
        public static object SaveOperator(Store s, Req r)
        {
            var op = r.O<Operator>("operatorInfo") ?? throw new Refuse("操作员为空");
            if (s.操作员.Any(x => x.姓名 == op.姓名 && x.操作员ID != op.操作员ID)) throw new Refuse("姓名已存在");
            if (op.操作员ID == 0)
            {
                op.操作员ID = Store.新ID(s.操作员, o => o.操作员ID);
                s.操作员.Add(op);
                s.操作员密码[op.操作员ID] = r.S("password");
            }
            else
            {
                s.操作员[s.操作员.IndexOf(找(s, op.操作员ID))] = op;
                if (r.S("password") != "")
                    s.操作员密码[op.操作员ID] = r.S("password");
            }
            s.操作员权限[op.操作员ID] = r.O<List<int>>("rights") ?? new List<int>();
            return op.操作员ID;
        }

        /// <summary>delete_Operator(operatorID).</summary>
        public static object DeleteOperator(Store s, Req r)
        {
            var op = 找(s, r.I("operatorID"));
            s.操作员.Remove(op);
            s.操作员密码.Remove(op.操作员ID);
            s.操作员权限.Remove(op.操作员ID);
            return true;
        }

        /// <summary>query_OperatorRight(operatorID): the rights as login_Operator answers them.</summary>
        public static object QueryOperatorRight(Store s, Req r)
        {
            var op = 找(s, r.I("operatorID"));
            return s.操作员权限[op.操作员ID].Select(id => new OperatorRight { ServiceRightID = id }).ToList();
        }

        /// <summary>save_OperatorPassWord(operatorID,password): used from the next sign-in.</summary>
        public static object SaveOperatorPassWord(Store s, Req r)
        {
            var op = 找(s, r.I("operatorID"));
            s.操作员密码[op.操作员ID] = r.S("password");
            return true;
        }
    }
}
