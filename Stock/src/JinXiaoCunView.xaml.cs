/*
 * Code-behind for a Xamarin.Forms page that passes its UI events to the JinXiaoCunViewModel in its
 * binding context. The time-unit picker's change handler is attached only after the view model
 * sends "InitEvent", so earlier selection changes do not run Switch时间单位_Command.
 */
using Frame;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JinXiaoCunView : BaseContentPage
    {
        public JinXiaoCunView()
        {
            // Page height is the screen height less 60, set before the XAML is loaded.
            this.HeightRequest = App.ScreenHeight - 60;
            InitializeComponent();

            MessagingCenter.Unsubscribe<JinXiaoCunViewModel>(this, "InitEvent");
            MessagingCenter.Subscribe<JinXiaoCunViewModel>(this, "InitEvent", (sender) =>
            {
                // Each "InitEvent" adds this handler again, so two messages would run the command
                // twice per change.
                this.Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            });
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as JinXiaoCunViewModel).TitleView = TopTitleBtnView;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
          
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            (this.BindingContext as JinXiaoCunViewModel).RefreshData_Command.Execute(false);
        }

        void Picker_仓库选择Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list from a tap elsewhere.
            Picker_仓库选择.Focus();
        }

        void Picker_时间单位选择(object sender, EventArgs e)
        {
            Picker_时间单位.Focus();
        }

        void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            (this.BindingContext as JinXiaoCunViewModel).Switch时间单位_Command.Execute(false);
        }
    }
}
