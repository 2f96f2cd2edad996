/*
 * Lists a window position: None, or one of four edges.
 */
namespace KNMultiWindow
{
    public enum KNWindowPosition
    {
        None,
        Left,
        Top,
        Right,
        Bottom
    }
}
