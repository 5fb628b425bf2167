/*
 * Reruns the bound view model's JiFenChanged_Command when the goods picker or quantity entry
 * changes, and a tap handler focuses the picker. Both change handlers return while no binding
 * context is set.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JiFenDuiXianView : ContentView
    {
        public JiFenDuiXianView()
        {
            InitializeComponent();
        }

        #region ~~~~~~~~按项目使用时修改~~~~~~~~~~~~~~~

        void Picker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.BindingContext == null) { return; }//2021/7/6记bug 和专业版UI有区别

            ((JiFenDuiXianViewModel)this.BindingContext).JiFenChanged_Command.Execute(null);

            // Changing the text raises Entry_TextChanged, which runs the command again with
            // quantity 1.
            entry_兑现数量.Text = "1";
        }




        void Picker_Focus_Tapped(object sender, EventArgs e)
        {
            Picker_SelectGoods.Focus();
        }


        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.BindingContext == null) { return; }//2021/7/6记bug 和专业版UI有区别

            // The assignment re-raises TextChanged, so the command runs on both passes.
            if (entry_兑现数量.Text.Equals(""))
            { entry_兑现数量.Text = "0"; }

            ((JiFenDuiXianViewModel)this.BindingContext).JiFenChanged_Command.Execute(null);
        }



        #endregion



    }
}
