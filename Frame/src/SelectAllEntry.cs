/*
 * An Entry subclass that adds no behavior; its constructor is empty.
 */
using Xamarin.Forms;

namespace Frame
{
    public class SelectAllEntry : Entry
    {
        public SelectAllEntry()
        { }
    }
}
