using System;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// The back button of the 客户资质 page (customBackButton): a button that raises OnClicked when tapped.
    /// </summary>
    public class CustomBackButton : Button
    {
        public event EventHandler OnClicked;

        public CustomBackButton()
        {
            Clicked += (sender, e) => OnClicked?.Invoke(this, e);
        }
    }
}
