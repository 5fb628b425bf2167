/*
 * Handles clicks for GongZiConfigView: one handler passes a button's ClassId to the bound view
 * model's search command, another runs its delete command, and the rest only recolor buttons and
 * toggle a helper layout. These handlers cast BindingContext to GongZiConfigViewModel, so it must
 * be bound to that type before such clicks.
 */
using System;



using Xamarin.Forms;
namespace Stock
{
    public partial class GongZiConfigView : ContentView
    {
        public GongZiConfigView()
        {
            InitializeComponent();
        }




        /// <summary>
        /// The clicked button's ClassId becomes the command parameter, so one handler can serve
        /// several buttons that differ only by ClassId.
        /// </summary>
        void SelectLvBtn_Clicked(object sender, EventArgs e)
        {


            ((GongZiConfigViewModel)this.BindingContext).Command_SearchTe.Execute(((Button)sender).ClassId);
        }




        /// <summary>
        /// The three filter buttons act as one choice: the clicked one turns red (#ea4343) with
        /// white text, the other two white with gray text.
        /// </summary>
        void AllBtn_Clicked(object sender, EventArgs e)
        {

            Btn_all.BackgroundColor = Color.FromHex("#ea4343");
            Btn_all.TextColor = Color.White;

            Btn_jixiao.BackgroundColor = Color.White;
            Btn_jixiao.TextColor = Color.Gray;

            Btn_dingxin.BackgroundColor = Color.White;
            Btn_dingxin.TextColor = Color.Gray;
        }

        void JiXiaoBtn_Clicked(object sender, EventArgs e)
        {
            Btn_all.BackgroundColor = Color.White;
            Btn_all.TextColor = Color.Gray;

            Btn_jixiao.BackgroundColor = Color.FromHex("#ea4343");
            Btn_jixiao.TextColor = Color.White;

            Btn_dingxin.BackgroundColor = Color.White;
            Btn_dingxin.TextColor = Color.Gray;


        }
        void DingXinBtn_Clicked(object sender, EventArgs e)
        {
            Btn_all.BackgroundColor = Color.White;
            Btn_all.TextColor = Color.Gray;

            Btn_jixiao.BackgroundColor = Color.White;
            Btn_jixiao.TextColor = Color.Gray;

            Btn_dingxin.BackgroundColor = Color.FromHex("#ea4343");
            Btn_dingxin.TextColor = Color.White;

        }



        /// <summary>
        /// Showing Helper_StackLayout goes with this button's state; SearchJiSuan_Clicked hides it
        /// and swaps the two buttons' colors back.
        /// </summary>
        void SearchGongZi_Clicked(object sender, EventArgs e)
        {
            Helper_StackLayout.IsVisible = true;

            Btn_SearchGongZi.BackgroundColor = Color.FromHex("#ea4343");
            Btn_SearchGongZi.TextColor = Color.White;

            Btn_SearchJiSuan.BackgroundColor = Color.White;
            Btn_SearchJiSuan.TextColor = Color.Gray;
        }


        void SearchJiSuan_Clicked(object sender, EventArgs e)
        {
            Helper_StackLayout.IsVisible = false;

            Btn_SearchGongZi.BackgroundColor = Color.White;
            Btn_SearchGongZi.TextColor = Color.Gray;


            Btn_SearchJiSuan.BackgroundColor = Color.FromHex("#ea4343");
            Btn_SearchJiSuan.TextColor = Color.White;
        }


        void DeleteSearchTxt_Clicked(object sender, EventArgs e)
        {
            // Delete is skipped unless 保存次数ing is true.
            if (((GongZiConfigViewModel)BindingContext).保存次数ing==false)
            {
                return;
            }

            ((GongZiConfigViewModel)this.BindingContext).Command_DeleteSearchTxt.Execute(null);
        }






    }
}
