/*
 * Holds a position's sub-account, instrument, side and hedge flag as public fields.
 */
using DorriVik.BravaTor;

public class PositionInfo
{
    public string subAccount;
    public string instrumentID;
    public KNTSide direction;
    public KNTHedgeFlag hedgeFlag;
}
