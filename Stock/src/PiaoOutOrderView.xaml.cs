/*
 * Code-behind for a page with two lists, 草稿单 and 审核单, that the user switches between with two tab
 * buttons. Tab taps and date picks run the view model's refresh commands with false, scrolling to
 * the last row runs them with true, and a row tap runs EditPiao_Command. The scroll and date
 * handlers are attached only after the view model sends "InitEvent".
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame;
using Business;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using static Xamarin.Essentials.Permissions;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PiaoOutOrderView : BaseContentPage
    {

        
        /// <summary>
        /// True while the 草稿单 list is showing. Both tab handlers check it, so tapping the tab that
        /// is already shown does nothing.
        /// </summary>
        bool isCaogao = true;



        public PiaoOutOrderView()
        {
            InitializeComponent();

            this.HeightRequest = App.ScreenHeight - 60;

            // A button's look is switched by replacing the "SelectBtnStyle" entry in its own
            // resources with one of the page's styles. This starting state matches isCaogao being
            // true.
            Btn_草稿单.Resources["SelectBtnStyle"] = base.Resources["AlreadySelectBtnStyle"];
            Btn_审核单.Resources["SelectBtnStyle"] = base.Resources["UnSelectBtnStyle"];
            
            //监听
            MessagingCenter.Unsubscribe<PiaoOutOrderViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<PiaoOutOrderViewModel>(this, "NewScrollTop");
            MessagingCenter.Unsubscribe<PiaoOutOrderViewModel>(this, "OldScrollTop");
            
            // Each message is unsubscribed before it is subscribed, so a new instance of this page
            // holds one subscription per message.
            MessagingCenter.Subscribe<PiaoOutOrderViewModel>(this, "InitEvent", (sender) =>
            {
                
                //主线程执行
                MainThread.BeginInvokeOnMainThread(delegate () 
                {
                    // Attached on the main thread because these are UI controls. The handlers stay
                    // inactive until the view model sends "InitEvent".
                    listViewNew.ItemAppearing += listViewTest_ItemAppearing;
                    listViewOld.ItemAppearing += listViewOld_ItemAppearing;
                    dp_审核单日期.DateSelected += DatePicker_DateSelected;
                });
                

            });
            
            MessagingCenter.Subscribe<PiaoOutOrderViewModel>(this, "NewScrollTop", (sender) =>
            {

                //主线程执行
                MainThread.BeginInvokeOnMainThread(delegate ()
                {

                    var vm = base.BindingContext as PiaoOutOrderViewModel;

                    if (vm.Piaoinfo_News != null)
                    {
                        var count = vm.Piaoinfo_News.Count;
                    }

                });

            });

            MessagingCenter.Subscribe<PiaoOutOrderViewModel>(this, "OldScrollTop", (sender) =>
            {
                
                //主线程执行
                MainThread.BeginInvokeOnMainThread(delegate ()
                {
                    
                    var vm = base.BindingContext as PiaoOutOrderViewModel;

                    if (vm.Piaoinfo_Olds != null)
                    {
                        var count = vm.Piaoinfo_Olds.Count;
                    }

                });

            });
            
        }


        protected override void OnAppearing()
        {

            var vm = (BindingContext as PiaoOutOrderViewModel);

            // Hands the page's title button view to the view model each time the page appears.
            vm.TitleView = this.TopTitleBtnView;
            
        }


        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {

            var vm = base.BindingContext as PiaoOutOrderViewModel;

            // Choosing a date reloads the 审核单 list, passing false, as the tab handlers also do.
            vm.RefreshPiaoOld_Command.Execute(false);
        }


        public void OnClick_草稿单(System.Object sender, System.EventArgs args)
        {
            
            // Runs only when switching from the 审核单 list. It restyles both buttons, swaps the two
            // layouts' visibility, flips the flag and then reloads the 草稿单 list.
            if(!isCaogao)
            {

                Btn_草稿单.Resources["SelectBtnStyle"] = base.Resources["AlreadySelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = base.Resources["UnSelectBtnStyle"];

                layout_草稿单.IsVisible = true;
                layout_审核单.IsVisible = false;

                isCaogao = true;

                var vm = base.BindingContext as PiaoOutOrderViewModel;

                vm.RefreshPiaoNew_Command.Execute(false);

            }
            
        }


        public void OnClick_审核单(System.Object sender, System.EventArgs args)
        {
            
            // Mirror of OnClick_草稿单: runs only when switching from the 草稿单 list and reloads the
            // 审核单 list.
            if(isCaogao)
            {

                Btn_草稿单.Resources["SelectBtnStyle"] = base.Resources["UnSelectBtnStyle"];
                Btn_审核单.Resources["SelectBtnStyle"] = base.Resources["AlreadySelectBtnStyle"];

                layout_草稿单.IsVisible = false;
                layout_审核单.IsVisible = true;

                isCaogao = false;

                var vm = base.BindingContext as PiaoOutOrderViewModel;

                vm.RefreshPiaoOld_Command.Execute(false);
          
            }
            
        }


        void listViewTest_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {

            var vm = base.BindingContext as PiaoOutOrderViewModel;

            // Loads more rows when the row coming into view is the last one in the collection. For
            // example, with 20 rows, the 20th appearing runs RefreshPiaoNew_Command with true.
            if (vm.Piaoinfo_News != null && vm.Piaoinfo_News.Last() == e.Item)
            {
                vm.RefreshPiaoNew_Command.Execute(true);
            }

        }


        void listViewOld_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            var vm = base.BindingContext as PiaoOutOrderViewModel;

            // Same last-row check for the 审核单 collection, running RefreshPiaoOld_Command with
            // true.
            if (vm.Piaoinfo_Olds != null && vm.Piaoinfo_Olds.Last() == e.Item)
            {
                vm.RefreshPiaoOld_Command.Execute(true);
            }

        }


        void listViewOld_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this return
            // ignores it. Clearing the selection lets the same row be tapped again.
            if (e.SelectedItem == null) return;

            var vm = base.BindingContext as PiaoOutOrderViewModel;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            listViewOld.SelectedItem = null;
        }


        void listViewNew_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Same pattern as the 审核单 list: ignore the null selection, open the row for editing,
            // then clear the selection.
            if (e.SelectedItem == null) return;

            var vm = base.BindingContext as PiaoOutOrderViewModel;
            vm.EditPiao_Command.Execute(e.SelectedItem);
            listViewNew.SelectedItem = null;
        }

        

    }


    
    
}
