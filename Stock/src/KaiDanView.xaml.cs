/*
 * Builds a permission-driven grid of menu buttons each time the page appears, and opens the
 * matching screen when one is tapped. OnAppearing starts Add_MenuButton on a background task,
 * which turns the operator's rights into Menubutton objects grouped by ButtonType2. It then
 * switches to the main thread to fill the five WrapLayouts, pad each to full rows of three with
 * LineFeed, and hide any empty section. Btn_click reads the MenuButtonRight stored in a button's
 * Tag and resolves its ViewModel string to a Type for Service_界面跳转.ShowWindows.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KaiDanView : ContentPage
	{
		public KaiDanView ()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Button building runs off the UI thread, so only the final layout changes are
            // marshalled back inside Add_MenuButton; this Task is not awaited, so the permission
            // check below can run before the buttons exist.
            new Task(() => {
                Add_MenuButton();
            }
            ).Start();
            
            //sys_操作员
            if( Biz_所有业务.sys_操作员.isHaveRight_菜单_销售出库() )
            {
                // Image_kaidan is only ever made visible here, never hidden again by this page.
                Image_kaidan.IsVisible = true;
            }

        }

        void Add_MenuButton()
        {
            IList<Menubutton> 采购List = new List<Menubutton>();
            IList<Menubutton> 销售List = new List<Menubutton>();
            IList<Menubutton> 财务List = new List<Menubutton>();
            IList<Menubutton> 库存List = new List<Menubutton>();
            IList<Menubutton> 更多List = new List<Menubutton>();

            // The rights list is fetched and then passed through Get_操作员权限, and the result
            // replaces it before the loop reads it.
            IList<MenuButtonRight> arrayList_Right = Business.Biz_所有业务.sys_操作员.Get_操作员已有权限( MenuButton_菜单或业务.菜单 );

            //加载所有权限，并按照权限分类
            arrayList_Right = Business.Biz_所有业务.sys_操作员.Get_操作员权限( arrayList_Right );

            

            for ( int i = 0; i < arrayList_Right.Count; i++ )
            {
                // Only rights whose ButtonType is 菜单 become buttons; any other entry is skipped.
                if( arrayList_Right[ i ].ButtonType == MenuButtonType.菜单 )
                {
                    Menubutton oneMenubutton = new Menubutton();
                    oneMenubutton.HeightRequest = 80;
                    oneMenubutton.ImagePadding = new Thickness(20,0,20,0);
                    // Each button takes a third of the 采购 layout's width after 10 is removed, so a
                    // width of 370 gives (370 - 10) / 3 = 120. All five sections use this one
                    // width.
                    oneMenubutton.WidthRequest = ( CGwrapLayout_采购.Width - 10 ) / 3;
                    oneMenubutton.ImageSource = arrayList_Right[ i ].ImageSource;
                    oneMenubutton.Title = arrayList_Right[ i ].Title;
                    // The MenuButtonRight is kept in Tag so that Btn_click can recover its Title
                    // and ViewModel later.
                    oneMenubutton.click += Btn_click;
                    oneMenubutton.Tag = arrayList_Right[ i ];

                    switch ( arrayList_Right[ i ].ButtonType2 )
                    {
                        case MenuButtonType2.销售:
                            销售List.Add( oneMenubutton );
                            break;
                        case MenuButtonType2.采购:
                            采购List.Add( oneMenubutton );
                            break;
                        case MenuButtonType2.财务:
                            财务List.Add( oneMenubutton );
                            break;
                        case MenuButtonType2.库存:
                            库存List.Add( oneMenubutton );
                            break;
                        case MenuButtonType2.更多:
                            更多List.Add( oneMenubutton );
                            break;
                        // A ButtonType2 outside these five values gets a button that is never
                        // added to any layout.
                        default:
                            break;
                    }


                }
            }

            //在主线程刷新UI
            MainThread.BeginInvokeOnMainThread(() => {

                //清空WrapLayout
                CGwrapLayout_采购.Children.Clear();
                // Clearing first stops repeated appearances from stacking duplicate buttons.
                XSwrapLayout_销售.Children.Clear();
                CWwrapLayout_财务.Children.Clear();
                KCwrapLayout_库存.Children.Clear();
                GDwrapLayout_更多.Children.Clear();

                foreach ( Menubutton oneMenubutton in 采购List )
                {
                    CGwrapLayout_采购.Children.Add( oneMenubutton );
                }

                foreach ( Menubutton oneMenubutton in 销售List )
                {
                    XSwrapLayout_销售.Children.Add( oneMenubutton );
                }

                foreach ( Menubutton oneMenubutton in 财务List )
                {
                    CWwrapLayout_财务.Children.Add( oneMenubutton );
                }

                foreach ( Menubutton oneMenubutton in 库存List )
                {
                    KCwrapLayout_库存.Children.Add( oneMenubutton );
                }

                foreach ( Menubutton oneMenubutton in 更多List )
                {
                    GDwrapLayout_更多.Children.Add( oneMenubutton );
                }


                // Padding runs before the empty checks below; an empty layout gets no filler
                // because 0 % 3 is 0, so it still counts as empty.
                LineFeed( CGwrapLayout_采购 );
                LineFeed( XSwrapLayout_销售 );
                LineFeed( KCwrapLayout_库存 );
                LineFeed( CWwrapLayout_财务 );
                LineFeed( GDwrapLayout_更多 );

                if( CGwrapLayout_采购.Children.Count == 0 )
                {
                    // Hidden sections are not made visible again on a later appearance.
                    StackLayout_采购.IsVisible = false;
                }

                if ( XSwrapLayout_销售.Children.Count == 0 )
                {
                    StackLayout_销售.IsVisible = false;
                }

                if ( KCwrapLayout_库存.Children.Count == 0 )
                {
                    StackLayout_库存.IsVisible = false;
                }

                if ( CWwrapLayout_财务.Children.Count == 0 )
                {
                    StackLayout_财务.IsVisible = false;
                }

                if ( GDwrapLayout_更多.Children.Count == 0 )
                {
                    StackLayout_更多.IsVisible = false;
                }

            });



        }

        void LineFeed(WrapLayout layout)
        {
            // Pads the last row to three cells with blank buttons, e.g. 7 children leave mod 1, so
            // 2 fillers are added for 9. Fillers get no Tag and no click handler.
            int mod = layout.Children.Count % 3;
            if ( mod > 0 )
            {
                for ( int i = 0; i < 3 - mod; i++ )
                {
                    layout.Children.Add( new Menubutton( 80, ( layout.Width - 10 ) / 3 ) );
                }
            }
        }


        async void Btn_click(object Sender)
        {

            if ( Sender == null ) { return;}
            // The check is for the exact type, so a subclass of Menubutton is ignored.
            if( Sender.GetType() != typeof( Menubutton ) ) { return; }

            Menubutton button = (Menubutton)Sender;

            if( button.Tag == null ) { return; }

            MenuButtonRight menuButtonRight = (MenuButtonRight)button.Tag;

            // PageTitle is set before the target type is resolved, so it changes even when the
            // alert path is taken.
            global_Set.Instance.PageTitle = menuButtonRight.Title;

            try
            {
                // ViewModel holds a type name; if it cannot be resolved, the user is told the
                // feature is unavailable instead of being navigated.
                Type type = Type.GetType(menuButtonRight.ViewModel);

                if ( type != null )
                {
                    // These two titles pass a JingYingFenLeiType and a selection prompt; every
                    // other button passes null and its own title.
                    if ( button.Title.Equals( "记收入" ) )
                    {
                        await Service_界面跳转.ShowWindows( type,JingYingFenLeiType.收入,false , "请选择收入项");
                    }
                    else if ( button.Title.Equals( "记支出" ) )
                    {
                        await Service_界面跳转.ShowWindows( type, JingYingFenLeiType.支出 ,false, "请选择支出项");
                    }
                    else
                    {
                        await Service_界面跳转.ShowWindows( type,null ,false , button.Title);
                    }

                }
                else
                {
                    await DisplayAlert( "暂未实现该功能：" + menuButtonRight.Title, "提示", "确认" );
                }
            }
            catch ( Exception )
            {
            }

        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Opens EditPiaoOutViewModel directly with a fixed title and checks no rights itself.
            await Service_界面跳转.ShowWindows( typeof( EditPiaoOutViewModel ) ,null ,false , "销售出库"  );
        }
    }
}
