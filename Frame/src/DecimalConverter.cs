/*
 * Binding converter that leaves source-to-view values alone. On the way back it truncates, without
 * rounding, the text's decimal part to the number of digits given as the converter parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    public class DecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null) return value;
            //如果没有小数点，不处理。
            if (!value.ToString().Contains(".")) return value;

            int precision = 0;

            //如果转换报错，说明参数不正确
            if (!int.TryParse(parameter.ToString(), out precision)) return value;
           

            decimal number=0;
           
            // Checking that the text is numeric first means the substring step below only ever
            // cuts valid numbers.
            if (!decimal.TryParse(value.ToString(), out number)) return value;
            string str = value.ToString();
            //如果小数部分的长度大于参数
            if (str.Length - str.IndexOf('.') - 1 > precision)
            {
                string str2 = str.Substring(0, str.IndexOf('.') + precision + 1);
                return new Business.DataType().decimal_from_obj(str2);
            }

            return value;
        }
    }
}
