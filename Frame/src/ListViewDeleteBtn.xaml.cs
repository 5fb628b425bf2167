/*
 * A tappable view that carries a bindable string Guid; when its tap gesture fires, it raises click
 * with itself as sender and the current Guid, so a row's handler can tell which item was tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewDeleteBtn : ContentView
    {
        public string Guid
        {
            get { return (string)GetValue(GuidProperty); }
            set { SetValue(GuidProperty, value); }
        }

        public ListViewDeleteBtn()
        {
            InitializeComponent();
        }
        public delegate void ClickEventHandler(object Sender,string Guid);
        public event ClickEventHandler click;
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // With no subscriber the tap does nothing.
            if (click != null)
            {
                click.Invoke(this, this.Guid);
            }
        }
        public static readonly BindableProperty GuidProperty = BindableProperty.Create("Guid", typeof(string), typeof(ListViewDeleteBtn), defaultValue: "");
    }
}
