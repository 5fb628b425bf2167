/*
 * A content view whose two tap handlers each move input focus to a different control declared in
 * the XAML, Pikcer_从 or Pikcer_到.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiLiuZhuanView : ContentView
    {

        public JiLiuZhuanView()
        {
            // Creates the XAML-declared controls that both tap handlers focus, so it must run
            // before any tap arrives.
            InitializeComponent();
        }

        //点击图片事件
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            Pikcer_从.Focus();
        }
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            Pikcer_到.Focus();
        }
    }
}
