/*
 * Code-behind for a page bound to an EditLossViewModel, forwarding UI events to the view model's
 * commands. Row taps and context-menu deletes find the row and pass it to a command, and the audit
 * button runs its command at most once per second.
 */
using Frame;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLossView : BaseContentPage
    {
        private DateTime NextTime = DateTime.MinValue;
        public EditLossView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
        }
        private void listview_Zhang_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            // Clearing the selection below raises this event again with null, and this return
            // stops that second call from running the command.
            if (e.SelectedItem == null) return;
            (this.BindingContext as EditLossViewModel).EditZhangIn_Command.Execute(e.SelectedItem);
            // Resetting the selection lets the same row be tapped again.
            listview_Zhang.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as EditLossViewModel).TitleView = TopTitleBtnView;
        }
        private void Onclick_LibImage(object sender, EventArgs args)
        {
            LibPicker.Focus();
        }

        private void MenuItem_删除商品行_Clicked(object sender, EventArgs e)
        {
            // The menu item's CommandParameter holds the row's guid as text.
            string guid = ((Xamarin.Forms.MenuItem)sender).CommandParameter.ToString();

            var viewmodel = (EditLossViewModel)(this.BindingContext);
            var zhang = Business.Biz_所有业务.libIn_查询.getByGuid(new List<Business.Query_ZhangIn>(viewmodel.InZhangInfos), guid);
            // No matching row means nothing is deleted.
            if (zhang == null)
                return;
            viewmodel.DeleteZhangIn_Command.Execute(zhang);
        }
        private void Btn_审核_Clicked(object sender, EventArgs e)
        {
            var time = (DateTime.Now - NextTime).TotalMilliseconds;
            // A click 400 ms after the last run gives time 400 and is ignored, while a click at
            // 1200 ms runs. NextTime changes only when the command runs.
            if (NextTime == DateTime.MinValue || time > 1000)
            {
                (this.BindingContext as EditLossViewModel).AuditPiao_Command.Execute(null);
                NextTime = DateTime.Now;
            }
        }
    }
}
