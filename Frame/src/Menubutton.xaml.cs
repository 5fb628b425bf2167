/*
 * A content view used as a menu button. It shows an image and a caption set through ImageSource
 * and Title, and on click it briefly flashes its background before raising its own click event
 * with itself as sender. Tag, IsShowMain and ViewModel are only stored here for callers to read
 * back.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menubutton : ContentView
    {
        private Object _Tag;
        private string imageSource;
        private string title;
        public Menubutton()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets the requested size after the XAML loads, so the named controls already exist.
        /// </summary>
        public Menubutton(double height, double width)
        {
            InitializeComponent();
            this.HeightRequest = height;
            this.WidthRequest = width;
        }
        public delegate void ClickEventHandler(object Sender);
        public event ClickEventHandler click;

        public static readonly BindableProperty ImagePaddingProperty = BindableProperty.Create("ImagePadding", typeof(Thickness), typeof(Menubutton), defaultValue: new Thickness(10));
        public Thickness ImagePadding
        {
            get { return (Thickness)GetValue(ImagePaddingProperty); }
            set { SetValue(ImagePaddingProperty, value); }
        }
        public object Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
            }
        }
        public string ImageSource
        {
            get
            {
                return imageSource;
            }
            set
            {
                imageSource = value;
                // The string converts implicitly to an image source for the image control, while
                // the backing field keeps the raw string for the getter.
                image.Source = value;
            }
        }
        public bool IsShowMain
        {
            get;
            set;

        }
        public string ViewModel
        {
            get;
            set;
        }
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                lb.Text = value;
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // With no subscriber there is no visual feedback either.
            if (click != null)
            {
                Menu_btn.BackgroundColor = Color.LightSkyBlue;
                // The highlight holds for about 50 ms, then after another 10 ms the handler runs,
                // roughly 60 ms after the click.
                await Task.Delay(50);
                Menu_btn.BackgroundColor = Color.Transparent;
                await Task.Delay(10);
                click(this);
            }
        }
    }
}
