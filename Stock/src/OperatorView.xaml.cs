/*
 * Code-behind for an operator page that draws one square button per operator, sorting each into an
 * active or a disabled layout. The view model drives it through MessagingCenter. A
 * "RefreshOperatorActivity" message carries the operator collection into RefreshButton, and an
 * "Operatorsearch" message toggles the search panel. Tapping a button opens the edit window for
 * that operator. The Button_Clicked handler re-runs the refresh command and closes the panel.
 */
using System;
using System.Collections.Generic;
using Frame;
using Business;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorView : BaseContentPage
    {
        /// <summary>
        /// Tracks whether the search panel is shown; both the toggle and the close handler keep it
        /// in step with SearchLayout.IsVisible.
        /// </summary>
        private bool isShow = false;
        public OperatorView()
        {
            InitializeComponent();

            this.thisLayout.HeightRequest = App.ScreenHeight - 40;

            // The chained assignment gives all three layouts the same width, the screen width
            // minus 40.
            OperatorLayout.WidthRequest = UnuseOperatorLayout.WidthRequest = thisLayout.WidthRequest = App.ScreenWidth - 40;

            do_注销消息();
            do_注册消息();
        }
        protected override void OnAppearing()
        {
            (this.BindingContext as OperatorViewModel).TitleView = this.TopTitleBtnView;
        }

        /// <summary>
        /// Builds the buttons first and only touches the layouts inside BeginInvokeOnMainThread, so
        /// the message handler can run from any thread.
        /// </summary>
        private void RefreshButton(ObservableCollection<Operator> operators)
        {
            IList<Menubutton> AddList = new List<Menubutton>();
            double w = OperatorLayout.WidthRequest;
            for (int i = 0; i < operators.Count; i++)
            {
                // Buttons are square with side (w - 10) / 3; for w = 340 each side is 110. The
                // Operator is stored in Tag for sorting and for the click handler.
                var Btn = new Menubutton { ImageSource = operators[i].头像图片, WidthRequest = (w - 10) / 3, HeightRequest = (w - 10) / 3, Title = operators[i].姓名 ,Tag=operators[i]};
                Btn.click += Btn_click;
                AddList.Add(Btn);
            }
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Both layouts are emptied first, so a refresh replaces the old buttons rather
                // than appending to them.
                this.OperatorLayout.Children.Clear();
                this.UnuseOperatorLayout.Children.Clear();
                foreach (var v in AddList)
                {
                    // Only an exact "是" sends an operator to the disabled layout; any other value
                    // counts as active.
                    if(((Operator)v.Tag).是否停用.Equals("是"))
                    {
                        this.UnuseOperatorLayout.Children.Add(v);
                    }
                    else
                    {
                        this.OperatorLayout.Children.Add(v);
                    }
                    
                }
            });
        }

        private async void Btn_click(object Sender)
        {
            if (Sender == null) return;
            // This is an exact type check, so a subclass of Menubutton is ignored too.
            if(Sender.GetType()!=typeof(Menubutton)) return;
            var obj = (Menubutton)Sender;
            if (obj.Tag == null) return;
            var oper = (Operator)obj.Tag;
            await Frame.Service_界面跳转.ShowWindows(typeof(EditOperatorViewModel), oper, false, "操作员编辑");
        }

        private void CloseSearchLayout(object sender, EventArgs e)
        {
            // The panel moves to row 1 when hidden and row 0 when shown.
            Grid.SetRow(SearchLayout, 1);
            SearchLayout.IsVisible = false;
            isShow = false;
        }

        private void OpenOrCloseSearchLayout()
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 1);
                SearchLayout.IsVisible = false;
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 0);
                SearchLayout.IsVisible = true;
                isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            ((OperatorViewModel)BindingContext).RefreshOperator_Command.Execute(null);
            // The refreshed list arrives later through the "RefreshOperatorActivity" message, not
            // from this call.
            CloseSearchLayout(null, null);
        }

        private void Picker_是否停用Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list from a tap on the surrounding element.
            Picker_是否停用.Focus();
        }

        public void do_注销消息()
        {
            // Drops any subscriptions this page holds for both messages, so the subscriptions that
            // follow are not added twice.
            MessagingCenter.Unsubscribe<OperatorViewModel>(this, "Operatorsearch");
            MessagingCenter.Unsubscribe<OperatorViewModel, ObservableCollection<Operator>>(this, "RefreshOperatorActivity");
        }

        public void do_注册消息()
        {
            MessagingCenter.Subscribe<OperatorViewModel, ObservableCollection<Operator>>(this, "RefreshOperatorActivity",
                async (sender, arg) =>
                {
                    RefreshButton(arg);
                });

            MessagingCenter.Subscribe<OperatorViewModel>(this, "Operatorsearch",
               async (sender) =>
               {
                   OpenOrCloseSearchLayout();
               });
        }
    }
}
