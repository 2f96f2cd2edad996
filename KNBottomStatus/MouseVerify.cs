namespace KNBottomStatus
{
    /// <summary>
    /// Which half of the connection cell the mouse is over, as KnConnRectangle.VerifyMousePosition
    /// returns it (0 when over neither).
    /// </summary>
    public enum MouseVerify
    {
        TradeRectangle = 1,
        MarketRectangle = 2
    }
}
