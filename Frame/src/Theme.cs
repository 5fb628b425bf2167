/*
 * Light and dark operating system themes, as returned by IEnvironment.
 */
namespace Frame
{
    public enum Theme
    {
        Light,
        Dark,
    }
}
