/*
 * Converts loosely typed values, such as database cells, into decimal, int and string, and returns
 * zero or an empty string instead of throwing; it also checks whether a string is written as a
 * plain number.
 */
using System;
using System.Text.RegularExpressions;
namespace Business
{
    public class DataType
    {
        /// <summary>
        /// 验证是否为有效数字
        /// </summary>
        public bool IsNumber(string strNumber)
        {
            Regex notNumberRegex = new Regex("[^0-9.-]");    //验证非数字位      
            Regex twoDot = new Regex(@"[0-9]*[.][0-9]*[.][0-9]*");    //验证两个小数点    
            Regex twoMinus = new Regex(@"[0-9]*[-][0-9]*[-][0-9]*");//验证两个减号      
            string faultDecimal = @"^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$";  //小数    
            string faultInt = @"^[-]?[0-9]+$";  //整数    
            Regex rightRegex = new Regex("(" + faultDecimal + ")|(" + faultInt + ")");
            // A string counts as a number only if all four tests pass. It may use no characters
            // beside digits, dot and minus. It may not have two dots, or two minus signs, with
            // only digits between them. It must fit the decimal or integer pattern. "-1.5" passes,
            // "1.2.3" fails the two-dot test and "" fails the last test.
            return (!notNumberRegex.IsMatch(strNumber) && !twoDot.IsMatch(strNumber) && !twoMinus.IsMatch(strNumber) && rightRegex.IsMatch(strNumber));
        }
        /// <summary>
        /// 从obj转换decimal类型
        /// </summary>
        public decimal decimal_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return decimal.Zero;
            }
            // DBNull is matched by its type name, so database nulls give zero just as null does.
            if (obj1.GetType().ToString() == "System.DBNull")
            {
                return decimal.Zero;
            }
            try
            {
                // Parsing uses the current culture, and any text it rejects gives zero.
                return decimal.Parse(obj1.ToString());
            }
            catch
            {
                return decimal.Zero;
            }
        }

        /// <summary>
        /// 从obj转换int类型
        /// </summary>
        public int int_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return 0;
            }
            if (obj1.GetType().ToString() == "System.DBNull")
            {
                return 0;
            }
            try
            {
                if (obj1.ToString() == "")
                {
                    return 0;
                }
                return int.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 从obj转换string类型
        /// </summary>
        public string string_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return "";
            }
            try
            {
                return obj1.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 从decimal转换为string，4舍5入
        /// </summary>
        public string string_from_decimal(decimal dec)
        {
            try
            {
                // Keeps at most three decimals and drops trailing zeros, so 1.23456 gives "1.235"
                // and 3.000m gives "3".
                return dec.ToString("0.###");
            }
            catch
            {
                return "";
            }
        }
    }
}
