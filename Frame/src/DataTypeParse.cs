/*
 * Static conversions from object or string to decimal, int, float, double, bool, long, string and
 * DateTime, plus byte/stream helpers. Most converters catch parse errors. For null, DBNull, empty
 * or unparseable input they return a default of 0, false, "" or DateTime.MinValue.
 */
using System;
using System.IO;

namespace Frame
{
    public class DataTypeParse
    {
 
            

        public static decimal decimal_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return 0;
            }
            // Database nulls arrive as DBNull and are matched here by type name. Its ToString
            // gives "", which would fail parsing anyway.
            if (obj1.GetType().ToString() == "System.DBNull")
            {
                return 0;
            }
            try
            {
                // Parsing uses the current culture: "12.5" gives 12.5 where the decimal separator
                // is a dot, and "abc" falls into the catch and gives 0.
                return decimal.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }
        public static System.IO.Stream BytesToStream(byte[] bytes)
        {
            return new MemoryStream(bytes);
        }
        public static byte[] StreamToBytes(Stream stream)
        {
            // The buffer is sized to the stream's whole Length and filled from the current
            // position, so the stream must support Length and Seek. The rewind afterwards lets the
            // caller read it again.
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);
            
            // 设置当前流的位置为流的开始
            stream.Seek(0, SeekOrigin.Begin);
            return bytes;
        }

        public static int int_from_obj(object obj1)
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
                // Only whole numbers pass: "12" gives 12, while "12.0" or a value outside Int32
                // range throws and returns 0.
                return Int32.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }

        public static string string_from_obj(object obj1)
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
        /// Unlike the decimal and int versions there is no DBNull check. DBNull's empty text fails
        /// float.Parse and still yields 0.
        /// </summary>
        public static float float_from_obj(object obj1)
        {
            if (obj1 == null)
            {
                return 0;
            }
            try
            {
                return float.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }

        public static string decimal_format(object obj1,string strFormat)
        {
            if (obj1 == null)
            {
                return "";
            }

            try
            {
               // The value is parsed and then reformatted: "3.14159" with format "0.00" gives
               // "3.14". On failure the result is "" rather than 0.
               decimal sDecimal= decimal.Parse(obj1.ToString());
              return sDecimal.ToString(strFormat);
               
            }
            catch
            {
                return "";
            }
        }
    
      public static double strToDouble(string strSource)
       {
          // Only the empty string is short-circuited. A null argument makes double.Parse throw,
          // which is caught, so 0 is returned as well.
          if (strSource == "")
          {
            return 0;
          } 
          double strObj=0;
          try
          {
            strObj=double.Parse(strSource);
          }
          catch
          {
          }
          return strObj;
       }

       public static int strToInt(string strSource)
       {
            if (strSource == "")
            {
                return 0;
            }
            int strObj = 0;
            try
            {
                strObj = int.Parse(strSource);
            }
            catch
            {
            }
            return strObj;
       }

        public static Boolean strToBool(string strSource)
        {
             if (strSource == "")
            {
                return false;
            }
            Boolean strObj = false;
            try
            {
                // Boolean.Parse accepts "true" or "false" in any letter case; "1" or "yes" give
                // false.
                strObj = Boolean.Parse(strSource);
            }
            catch
            {
            }
            return strObj;
        }
       public static Int64 strToLong(string strSource)
       {
             if (strSource == "")
            {
                return 0;
            }
            Int64 strObj = 0;
            try
            {
                // Convert.ToInt64 returns 0 for a null string instead of throwing.
                strObj = Convert.ToInt64(strSource);
            }
            catch
            {
            }
            return strObj;
        }

       public static decimal strToDecimal(string strSource)
       {
         
           if (strSource == "")
          {
              return 0;
          } 
          decimal numMoney=0;
          try
          {
            numMoney= decimal.Parse(strSource);
          }
          catch
          {
          }
          return numMoney;
       }

      public  static string decimalFormat(string sDecimal,string sFormat)
       {
           if (sDecimal == "")
          {
            
              return "";
          } 
           decimal d1 = 0;
           try
            {
                d1 = decimal.Parse(sDecimal);
            }
            catch
            {
              return "";
            } 
           // Unlike strToDecimal, unparseable input yields "" here, not 0.
           return d1.ToString(sFormat);
       }

        /// <summary>
        /// Same result as string_from_obj but without the try, so an exception from the object's
        /// ToString propagates.
        /// </summary>
        public static string ToStr(object obj1)
        {
            if (obj1 == null)
            {
                return "";
            }
            else
            {

                return obj1.ToString();
            }
        }

        public static DateTime ToDateTime(string str_DateTime)
        {
            if (str_DateTime == "")
            {
                // MinValue is the "no date" result for both empty and unparseable text.
                return DateTime.MinValue;
            }
            try
            {
                
                 return   DateTime.Parse(str_DateTime);
             
            }
            catch
            {
                return DateTime.MinValue;   
            }
        }
    }
}
