/*
 * Lists window orientations; None is the default zero value.
 */
namespace KNMultiWindow
{
    public enum WindowOrientation
    {
        None,
        Horizontal,
        Vertical,
    }
}
