/*
 * Gives the CheckBox glyph a blue text color, set after the base constructor has already placed
 * the label as Content.
 */
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 蓝色的勾选框
    /// </summary>
    public class BlueCheckBox : CheckBox
    {
        public BlueCheckBox()
        {
            // OnCheckedChanged only swaps the glyph text. The color set here therefore stays blue
            // in both states.
            box.TextColor = Color.FromHex("#407AFF");
        }
    }
}
