/*
 * A tappable check box drawn as a single Label showing ☑ or ☐. A tap flips the Checked bindable
 * property. Its propertyChanged callback then updates the glyph and raises CheckedChanged. Because
 * the property is TwoWay, a tap also writes the new value back to a bound source.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 勾选框：点击切换 Checked（☑/☐），每次变化发出 CheckedChanged。
    /// </summary>
    public class CheckBox : ContentView
    {
        /// <summary>
        /// BindableObject calls propertyChanged only when the value actually changes. Setting
        /// Checked to its current value therefore neither redraws nor raises CheckedChanged.
        /// </summary>
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create("Checked", typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldvalue, newvalue) => ((CheckBox)bindable).OnCheckedChanged((bool)newvalue));

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        /// <summary>
        /// Raised with the new value after the glyph has been updated, both for taps and for
        /// changes coming from a binding.
        /// </summary>
        public event EventHandler<bool> CheckedChanged;

        /// <summary>
        /// Starts as ☐ because propertyChanged does not run for the default false; without this
        /// initial text the box would be blank until the first change. It is protected so
        /// subclasses such as BlueCheckBox can restyle it.
        /// </summary>
        protected readonly Label box = new Label
        {
            Text = "☐",
            FontSize = 22,
            TextColor = Color.Gray,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };

        public CheckBox()
        {
            Content = box;
            // The whole view, not only the label, receives the tap. Toggling goes through the
            // Checked setter so that the callback, the event and the two-way binding all see the
            // change.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Checked = !Checked) });
        }

        void OnCheckedChanged(bool value)
        {
            box.Text = value ? "☑" : "☐";
            CheckedChanged?.Invoke(this, value);
        }
    }
}
