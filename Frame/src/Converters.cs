/*
 * Value converters for XAML bindings. Most share IsTrue, which treats a bool as itself and any
 * other value as true only when its text is "1" or "true" in any case. Many ConvertBack methods
 * return the value unchanged, so those converters only work in one direction.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
    // App.xaml 的 myFrame: 转换器。Flags from the server are often int (1 = 是), so a bool or 1
    // counts as true.

    static class ConverterValue
    {
        /// <summary>
        /// null gives null text and so false. Only the exact text "1" counts. For example, the int
        /// 1 gives "1" and is true, but a decimal 1.00 renders as "1.00" and is false, as is 2.
        /// </summary>
        public static bool IsTrue(object value)
        {
            if (value is bool b)
                return b;
            string text = value?.ToString();
            return text == "1" || string.Equals(text, "True", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Grid.Row from Is草稿票: a draft keeps row 0 (the 审核 button takes rows 1–2), otherwise row 1.
    /// </summary>
    public class BoolTo10Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // true becomes 0 and anything else becomes 1.
            return ConverterValue.IsTrue(value) ? 0 : 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse mapping: whatever int_from_obj returns for the value is compared with 0,
            // so 0 gives true and 1 gives false, which round-trips Convert.
            return new Business.DataType().int_from_obj(value) == 0;
        }
    }

    /// <summary>
    /// 1/0 (or bool) ↔ bool, for IsVisible and CheckBox.Checked; back to int when the source is int.
    /// </summary>
    public class BoolTo12Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConverterValue.IsTrue(value);
        }

        /// <summary>
        /// The target type decides the shape. For an int source, true becomes 1 and false becomes
        /// 0; for any other type, the bool itself is returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool b = ConverterValue.IsTrue(value);
            if (targetType == typeof(int))
                return b ? 1 : 0;
            return b;
        }
    }

    /// <summary>
    /// 重复的记录（InterNetNote.Is重复）标出底色。
    /// </summary>
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value IsTrue rejects, including null, gets white.
            return ConverterValue.IsTrue(value) ? Color.FromHex("#FFE0E0") : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hands the color back unchanged, so this converter is meant only for one-way
            // bindings.
            return value;
        }
    }

    public class BoolTostringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Shows 是 for true and 否 otherwise.
            return ConverterValue.IsTrue(value) ? "是" : "否";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact text 是 gives true. Null, 否 or any other text gives false.
            return value?.ToString() == "是";
        }
    }

    /// <summary>
    /// 折扣 is kept as a percentage and shown as it is ("折扣:{0:0.##}%").
    /// </summary>
    public class Converter_折扣显示 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The identity in both directions. No multiplying or dividing by 100 happens here, so
            // the stored number must already be the percentage.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// 规格 → "/规格", nothing when empty.
    /// </summary>
    public class Converter_规格斜杠 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // null or "" gives "". For example, "500ml" becomes "/500ml".
            string text = value?.ToString();
            return string.IsNullOrEmpty(text) ? "" : "/" + text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // TrimStart removes every leading slash. So "/500ml" returns "500ml", a 规格 that itself
            // began with "/" loses that slash on the way back, and null stays null.
            return value?.ToString().TrimStart('/');
        }
    }

    /// <summary>
    /// 商品数 → IsVisible of the "尚无添加商品" hint: visible when there are none.
    /// </summary>
    public class BoolToCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True exactly when int_from_obj gives 0 for the count. Any nonzero count hides the
            // hint.
            return new Business.DataType().int_from_obj(value) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// 选中时橙色（CheckedOrangeColor），否则灰色。
    /// </summary>
    public class Converter_CheckColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True gets orange and anything else gets gray. CheckBox paints its own glyph, so this
            // color applies only where it is bound.
            return ConverterValue.IsTrue(value) ? Color.FromHex("#F17A00") : Color.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// 有日期（不是 DateTime.MinValue）为 true。
    /// </summary>
    public class DateTimeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // null, a string or any other type gives false, as does an unset DateTime.
            return value is DateTime date && date != DateTime.MinValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// 非空文字为 true。
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only null or "" is false. Text made of spaces still counts as true.
            return !string.IsNullOrEmpty(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// 售价方案为"折扣计算"时为 true。
    /// </summary>
    public class Converter_Is折扣计算 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An exact, case-sensitive comparison with the text 折扣计算. Any other plan or null gives
            // false.
            return value?.ToString() == "折扣计算";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    /// <summary>
    /// 售价方案为"选定价格"时为 true。
    /// </summary>
    public class Converter_Is选定价格 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An exact comparison with the text 选定价格. It is true for a different plan than
            // Converter_Is折扣计算, so at most one of the two is true for the same value.
            return value?.ToString() == "选定价格";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
