namespace TorriBex.KnTabUserControl
{
    /// <summary>
    /// Kind of function control shown at the right of the tab strip.
    /// </summary>
    public enum ControlType
    {
        Button,
        CheckBox
    }
}
