using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckDatePicker : ContentView
	{
		/// <summary>
		/// Date picker with a checkbox; DateTime.MinValue means "no date", which unchecks the box
		/// and hides the picker.
		/// </summary>
		public CheckDatePicker ()
		{
			InitializeComponent ();
            // Runs before any binding is applied, so the property still holds its MinValue default
            // here and the picker starts hidden.
            if (BindingDateTime == DateTime.MinValue)
            {
                MyDatePicker.IsVisible = false;
            }
            else
            {
                MyDatePicker.IsVisible = true;
            }
		}

        public static readonly BindableProperty BindingDateTimeProperty =
            BindableProperty.Create(
                propertyName: "BindingDateTime",
                returnType: typeof(DateTime),
                declaringType: typeof(CheckDatePicker),
                defaultValue: DateTime.MinValue,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnBindingDateTimeChanged);

        /// <summary>
        /// Runs for a binding's value as for the setter's. Setting Checked raises CheckedChanged,
        /// which may write this property again; MinValue maps to unchecked, any other date to
        /// checked, so the two stay in step.
        /// </summary>
        private static void OnBindingDateTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (CheckDatePicker)bindable;
            picker.MyCheck.Checked = (DateTime)newValue != DateTime.MinValue;
        }
        /// <summary>
        /// 当前绑定值
        /// </summary>
		public DateTime BindingDateTime
        {
            get { return (DateTime)GetValue(CheckDatePicker.BindingDateTimeProperty); }
            set { SetValue(BindingDateTimeProperty, value); }
        }
        /// <summary>
        /// 观察到数值变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyCheck_CheckedChanged(object sender, bool e)
        {
            if (MyCheck.Checked)
            {
                MyDatePicker.IsVisible = true;
                // Checking the box keeps an existing date and only fills in the current time when
                // no date was set.
                if (BindingDateTime == DateTime.MinValue)
                {
                    BindingDateTime = DateTime.Now;
                }
            }
            else
            {
                MyDatePicker.IsVisible = false;
                // Unchecking clears the value to MinValue, so the bound source receives "no date"
                // through the two-way binding.
                BindingDateTime = DateTime.MinValue;
            }
        }

    }
}
