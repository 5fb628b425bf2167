/*
 * About page sized to the screen height minus 60, where holding a button long enough runs the view
 * model's debug-log command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Stock
{


	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class AboutView :Frame.BaseContentPage
	{
        DateTime date开始时间;


        public AboutView()
		{
			InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }

        void Button_Pressed(object sender, EventArgs e)
        {
            // Press time, compared on release.
            this.date开始时间 = System.DateTime.Now;
        }

        void Button_Released(object sender, EventArgs e)
        {
            // Uses the elapsed span's Seconds component, so a 3.5 s hold gives 3 and runs the
            // command.
            if ((System.DateTime.Now - this.date开始时间).Seconds > 2)
            {
                ( this.BindingContext as AboutViewModel).ShowDebugLog_Command.Execute(null);
            }
        }





    }
}
