/*
 * A Button subtype that adds no members or behaviour of its own.
 */
using Xamarin.Forms;

namespace Frame
{
    public class LongPressButton : Button
    {
    }
}
