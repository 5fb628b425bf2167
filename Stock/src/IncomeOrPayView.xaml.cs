/*
 * Code-behind for a view that cleans up the amount typed into its entry on each text change and
 * copies it into the bound IncomeOrPayViewModel, with the sign set by that model's type. The two
 * tap handlers move focus to the name picker and the date picker.
 */
using Business;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomeOrPayView : ContentView
    {
        
        public IncomeOrPayView()
        {
            this.InitializeComponent();
        }
        //输入改变后的处理方法
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                //获取邻近日期记录后会触发当前方法所以判断null
                if (BindingContext == null || this == null)
                {
                    return;
                }
                // A value ending in "." is left as typed so the user can go on entering decimals,
                // e.g. "12." stays.
                if (!string.IsNullOrEmpty(Entry_金额.Text) && Entry_金额.Text.ToString().Substring(Entry_金额.Text.ToString().Count() - 1).Equals("."))
                {
                    return;
                }
                //解决ios自动弹出定义为numeric小数点问题,
                if (Entry_金额.Text.Length < 1 || Entry_金额.Text.Equals("") || Entry_金额.Text == null || Entry_金额.Text.Equals("-"))
                {
                    // Setting Text raises TextChanged again, which then parses "0".
                    Entry_金额.Text = "0";
                    return;
                }
                decimal dec金额 = Frame.DataTypeParse.decimal_from_obj(Entry_金额.Text.ToString());

                //decimal类型，是可以以点开头的小数点
                if (Entry_金额.Text.Contains(".") && (Entry_金额.Text.Length - Entry_金额.Text.IndexOf('.') - 1) > 2)
                {
                    // Keeps at most two decimals by cutting, not rounding: "3.14159" has its dot
                    // at index 1, 7-1-1=5 > 2, so it becomes "3.14" and the handler runs again on
                    // that text.
                    string valuenew = Entry_金额.Text.Substring(0, Entry_金额.Text.IndexOf('.') + 2 + 1);
                    decimal dValue = new Business.DataType().decimal_from_obj(valuenew);
                    Entry_金额.Text = dValue.ToString();
                    return;
                }



                IncomeOrPayViewModel IncomeOrPay = (IncomeOrPayViewModel)BindingContext;
                if (IncomeOrPay.str类型 == null)
                {
                    return;
                }
                // "收入" forces a positive amount and "支出" a negative one, e.g. 25 under "支出"
                // becomes -25.
                if (
                    (IncomeOrPay.str类型.Equals("收入") && dec金额 < 0)
                    || (IncomeOrPay.str类型.Equals("支出") && dec金额 > 0)
                    )
                {
                    dec金额 = dec金额 * -1;
                }
                IncomeOrPay.dec金额 = dec金额;                
                Entry_金额.Text = IncomeOrPay.dec金额.ToString();
            }
            catch (Exception ex)
            {

            }            
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            namepicker.Focus();
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            datepicker.Focus();
        }
    }
}
