/*
 * DateTimeLabel is a XAML-compiled content view that exposes its settings as bindable properties
 * so that markup and bindings can set them. Each CLR property is a thin wrapper that reads and
 * writes its registered BindableProperty through GetValue and SetValue, so the view holds no state
 * of its own outside the bindable store. The properties are independent, and none of them reacts
 * to changes in another.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DateTimeLabel : ContentView
	{
        /// <summary>
        /// Mode is a string that defaults to "Constructor" when nothing is bound or set.
        /// </summary>
        public static readonly BindableProperty ModeProperty =
        BindableProperty.Create("Mode", typeof(string), typeof(DateTimeLabel), "Constructor");

        /// <summary>
        /// The name passed to Create must match this property name so that XAML and binding paths
        /// find it.
        /// </summary>
        public string Mode
        {
            get { return (string)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }


        /// <summary>
        /// ManufactureDate defaults to 1 January 2000 rather than DateTime.MinValue.
        /// </summary>
        public static readonly BindableProperty ManufactureDateProperty =
        BindableProperty.Create("ManufactureDate", typeof(DateTime), typeof(DateTimeLabel), new DateTime(2000, 1, 1));

        public DateTime ManufactureDate
        {
            get { return (DateTime)GetValue(ManufactureDateProperty); }
            set { SetValue(ManufactureDateProperty, value); }
        }

        /// <summary>
        /// The ShowPlaintPeriod, ShowPeriod and ShowDate flags all default to false, so a flag is
        /// off until it is set.
        /// </summary>
        public static readonly BindableProperty ShowPlaintPeriodProperty =
        BindableProperty.Create("ShowPlaintPeriod", typeof(bool), typeof(DateTimeLabel), false);

        public bool ShowPlaintPeriod
        {
            get { return (bool)GetValue(ShowPlaintPeriodProperty); }
            set { SetValue(ShowPlaintPeriodProperty, value); }
        }

        public static readonly BindableProperty ShowPeriodProperty =
        BindableProperty.Create("ShowPeriod", typeof(bool), typeof(DateTimeLabel), false);

        public bool ShowPeriod
        {
            get { return (bool)GetValue(ShowPeriodProperty); }
            set { SetValue(ShowPeriodProperty, value); }
        }

        /// <summary>
        /// No default value is given, so Barcode reads as null until it is assigned.
        /// </summary>
        public static readonly BindableProperty BarcodeProperty =
        BindableProperty.Create("Barcode", typeof(string), typeof(DateTimeLabel));

        public string Barcode
        {
            get { return (string)GetValue(BarcodeProperty); }
            set { SetValue(BarcodeProperty, value); }
        }

        public static readonly BindableProperty ShowDateProperty =
        BindableProperty.Create("ShowDate", typeof(bool), typeof(DateTimeLabel), false);

        public bool ShowDate
        {
            get { return (bool)GetValue(ShowDateProperty); }
            set { SetValue(ShowDateProperty, value); }
        }
        

        public DateTimeLabel()
		{
		}


        /// <summary>
        /// IsValid has no explicit default, so it reads as the bool default, false.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
        BindableProperty.Create("IsValid", typeof(bool), typeof(DateTimeLabel));

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }
}
