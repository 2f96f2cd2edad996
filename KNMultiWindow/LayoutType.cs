/*
 * Lists the five layout kinds; OneControl is the default zero value.
 */
namespace KNMultiWindow
{
    public enum LayoutType
    {
        OneControl,
        Control1Control2,
        Split1Control2,
        Control1Split2,
        Split1Split2
    }
}
