/*
 * Binding converter that turns a null source value into DateTime.MinValue and passes other values
 * through. ConvertBack returns the view value unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Frame
{
     public  class DateTimeNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object oTemp = value;
            if (oTemp == null)
            {
                oTemp = DateTime.MinValue;
            }
            else if((DateTime)oTemp == DateTime.MinValue)
            {
                oTemp = DateTime.MinValue;
            }
            return oTemp;
        }
  
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
