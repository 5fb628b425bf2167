/*
 * A search box that pairs a text entry (Entry_search) with a clear button (btn_dele), both
 * declared in the XAML part of this class. Three bindable properties, all two-way by default,
 * expose placeholder text, text and a search command. Each entry text change shows the clear
 * button only when text is non-empty, then re-raises the change through this control's own
 * TextChanged event. Completing input runs SearchCommand.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchView : ContentView
    {
        /// <summary>
        /// The default placeholder is a fixed literal string, used until a binding or setter
        /// replaces it.
        /// </summary>
        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(SearchView), "请输入查询的内容", BindingMode.TwoWay);
        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create(nameof(TextValue), typeof(string), typeof(SearchView), "", BindingMode.TwoWay);
        public string TextValue
        {
            get { return (string)GetValue(TextValueProperty); }
            set { SetValue(TextValueProperty, value); }
        }
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(Command), typeof(SearchView), null, BindingMode.TwoWay);
        public Command SearchCommand
        {
            get { return (Command)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }
        public SearchView()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Sets an empty string rather than null, so the text-changed handler sees empty text
            // and hides the clear button.
            Entry_search.Text = "";
        }

        public delegate void ItemSelectEventHandler(object Sender, TextChangedEventArgs e);

        public event ItemSelectEventHandler TextChanged;

        private void Entry_search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Null and empty text both hide the clear button, so it appears only when there is
            // something to clear.
            if (Entry_search.Text != null)
            {
                if (Entry_search.Text.Equals("") || Entry_search.Text.Count() == 0)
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
            // Runs after the visibility update; subscribers receive this control as sender rather
            // than the inner entry.
            if (TextChanged != null)
            {
                this.TextChanged(this, e);
            }
        }

        private void Search_Completed(object sender, EventArgs e)
        {
            // Does nothing when no command is bound; the command always receives a null parameter.
            SearchCommand?.Execute(null);
        }
    }
}
