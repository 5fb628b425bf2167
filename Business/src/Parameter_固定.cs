/*
 * Supplies comparison operator strings, starting with "<>", of the kind passed as 数量关系 to the
 * stock queries.
 */
using System.Collections.Generic;

namespace Business
{
    public class Parameter_固定
    {
        /// <summary>
        /// 获取数字关系运算符
        /// </summary>
        /// <returns></returns>
        public IList<string> Get_数字关系运算符()
        {
            // Each call builds a new list in a fixed display order.
            List<string> list = new List<string>();
            list.Add("<>");
            list.Add(">");
            list.Add("=");
            list.Add("<");
            list.Add(">=");
            list.Add("<=");
            return list;
        }
    }
}
