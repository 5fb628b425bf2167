/*
 * RoundIconButtonRef is a XAML-compiled content view that carries a reference code and an optional
 * task type as bindable properties for its markup to bind to.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoundIconButtonRef : ContentView
    {
        /// <summary>
        /// RefCode defaults to an empty string, not null.
        /// </summary>
        public static readonly BindableProperty RefCodeProperty =
        BindableProperty.Create("RefCode", typeof(string), typeof(RoundIconButtonRef),"");

        public string RefCode
        {
            get { return (string)GetValue(RefCodeProperty); } 
            set { SetValue(RefCodeProperty, value); }
        }


        /// <summary>
        /// Type is registered as a nullable TaskBase.Type with no default, so it reads as null
        /// until a value is set.
        /// </summary>
        public static readonly BindableProperty TypeProperty =
        BindableProperty.Create("Type", typeof(TaskBase.Type?), typeof(RoundIconButtonRef));

        public TaskBase.Type? Type
        {
            get { return (TaskBase.Type?)GetValue(TypeProperty); } 
            set { SetValue(TypeProperty, value); }
        }

        
        public RoundIconButtonRef()
        {
        }
    }
}
