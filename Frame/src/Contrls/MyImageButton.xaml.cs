/*
 * A tappable image button with a title. Image height and width default to 45, and Title and Src
 * default to an empty string. All four are bindable properties. A tap briefly flashes the button's
 * background and then raises click with the current Title.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame.Contrls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyImageButton : ContentView
    {
        /// <summary>
        /// Handlers receive the button's Title string, not the sender.
        /// </summary>
        public delegate void ClickEventHandler(string msg);

        public event ClickEventHandler click;


        /// <summary>
        /// The default is cast to double because BindableProperty needs a default that matches
        /// typeof(double); a bare int would not match.
        /// </summary>
        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create("ImageHeight", typeof(double), typeof(MyImageButton), (double)45, propertyChanging: null);
        public double ImageHeight
        {
            set { SetValue(ImageHeightProperty, value); }
            get { return (double)GetValue(ImageHeightProperty); }
        }

        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create("ImageWidth", typeof(double), typeof(MyImageButton), (double)45, propertyChanging: null);
        public double ImageWidth
        {
            set { SetValue(ImageWidthProperty, value); }
            get { return (double)GetValue(ImageWidthProperty); }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(MyImageButton), "", propertyChanging: null);
        public string Title
        {
            set { SetValue(TitleProperty, value); }
            get { return (string)GetValue(TitleProperty); }
        }

        public static readonly BindableProperty SrcProperty = BindableProperty.Create("Src", typeof(string), typeof(MyImageButton), "", propertyChanging: null);
        public string Src
        {
            set { SetValue(SrcProperty, value); }
            get { return (string)GetValue(SrcProperty); }
        }

        public MyImageButton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Title and Src are set after InitializeComponent, through the bindable properties.
        /// </summary>
        public MyImageButton(string title, string src)
        {
            InitializeComponent();
            this.Title = title;
            this.Src = src;
        }


        /// <summary>
        /// If nothing is subscribed to click, a tap does nothing, not even the highlight. Otherwise
        /// the background turns LightSkyBlue for about 50 ms and goes back to White. After a
        /// further 10 ms, click is raised with Title.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (click != null)
            {
                this.myStackLayout_Button.BackgroundColor = Color.LightSkyBlue;
                await Task.Delay(50);
                this.myStackLayout_Button.BackgroundColor = Color.White;

                await Task.Delay(10);
                click(this.Title);
            }

        }
    }

}
