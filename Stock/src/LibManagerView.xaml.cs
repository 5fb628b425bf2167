/*
 * Code-behind for a library management page that shows and hides a search panel and passes search
 * and selection actions to its LibManagerViewModel binding context. The panel's state lives only
 * in isShow and is switched by moving SearchLayout between grid rows 0 and 1. A "LibSearch"
 * message toggles the panel. The query button and the entry's Completed event both run
 * RefreshLib_Command with false, and the button also closes the panel.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LibManagerView : Frame.BaseContentPage
    {
        /// <summary>
        /// True while SearchLayout sits in row 0. Every show or hide path must update it together
        /// with the row, or the next toggle goes the wrong way.
        /// </summary>
        bool isShow = false;
        public LibManagerView()
        {
            InitializeComponent();
            this.HeightRequest = App.ScreenHeight - 60;
            //绑定搜索按钮事件
            MessagingCenter.Unsubscribe<LibManagerViewModel>(this, "LibSearch");
            // Each LibSearch message flips the panel, so the same message both opens and closes
            // it.
            MessagingCenter.Subscribe<LibManagerViewModel>(this, "LibSearch", async (sender) =>
            {
                OpenOrCloseSearchLayout();
            });
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as LibManagerViewModel).TitleView = TopTitleBtnView;
        }
        /// <summary>
        /// 隐藏查询布局
        /// </summary>
        private void CloseSearchLayout_Click(object sender, EventArgs e)
        {
            Xamarin.Forms.Grid.SetRow(SearchLayout, 1);
            isShow = false;
        }
        /// <summary>
        /// 删除查询
        /// </summary>
        private void DeleteEntryText_Click(object sender, EventArgs e)
        {
            SearchEntry.Text = "";
        }
        /// <summary>
        /// 打开关闭查询窗口
        /// </summary>
        void OpenOrCloseSearchLayout()
        {
            if (isShow)
            {
                Xamarin.Forms.Grid.SetRow(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Xamarin.Forms.Grid.SetRow(SearchLayout, 0);
                isShow = true;
            }
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            //什么都不做 防止穿透
        }
        private void SearCh_Completed(object sender, EventArgs e)
        {
            (this.BindingContext as LibManagerViewModel).RefreshLib_Command.Execute(false);
        }
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchEntry.Text != null)
            {
                if (SearchEntry.Text.Equals("") || SearchEntry.Text.Count() == 0)
                {
                    btn_dele.IsVisible = false;
                }
                else
                {
                    btn_dele.IsVisible = true;
                }
            }
            else
            {
                btn_dele.IsVisible = false;
            }
        }
        private void QueryButton_Clicked(object sender, EventArgs e)
        {
            (this.BindingContext as LibManagerViewModel).RefreshLib_Command.Execute(false);
            // The close handler ignores its arguments, so passing nulls is fine.
            CloseSearchLayout_Click(null, null);
        }
        private void Picker_是否停用Tapped(object sender, EventArgs e)
        {
            Picker_是否停用.Focus();
        }
        private void ListView_Libs_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again, and this guard stops
            // that second call from running the detail command.
            if (ListView_Libs.SelectedItem == null) return;
            (this.BindingContext as LibManagerViewModel).QueryLibDetail_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again to open its details.
            ListView_Libs.SelectedItem = null;
        }

    }
}
