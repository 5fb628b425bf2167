/*
 * A view whose button runs the bound view model's 查看进价_Command only after two taps less than 1.2
 * seconds apart; a slower second tap becomes a new first tap.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditZhangOutView : ContentView
    {
        /// <summary>
        /// DateTime.MinValue here means no tap is waiting for a second one.
        /// </summary>
        DateTime FirstCheckTime;
        DateTime SecondCheckTime;

        public EditZhangOutView()
        {
            InitializeComponent();
        }

        private void chk_赠品_CheckedChanged(object sender, bool e)
        {

        }

        private void 查看进价_Clicked(object sender, EventArgs e)
        {
            if (FirstCheckTime==DateTime.MinValue)
            {
                FirstCheckTime = DateTime.Now;
            }
            else
            {
                SecondCheckTime = DateTime.Now;

                // Taps at 0 s and 0.8 s run the command, while 0 s and 2 s restart the wait.
                // BindingContext must be an EditZhangOutViewModel.
                if ((SecondCheckTime-FirstCheckTime).TotalSeconds<1.2)
                {
                    ((EditZhangOutViewModel)this.BindingContext).查看进价_Command.Execute(null);
                    
                    // Clearing both means a third quick tap starts a new pair.
                    FirstCheckTime = SecondCheckTime = DateTime.MinValue;
                }
                else
                {
                    FirstCheckTime= DateTime.Now;
                    SecondCheckTime = DateTime.MinValue;
                }
            }
        }
    }
}
