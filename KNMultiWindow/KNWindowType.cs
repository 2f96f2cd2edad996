/*
 * Lists the window kinds; None is the default zero value.
 */
namespace KNMultiWindow
{
    public enum KNWindowType
    {
        None,
        Chart,
        MarketGrid,
        Handicap
    }
}
