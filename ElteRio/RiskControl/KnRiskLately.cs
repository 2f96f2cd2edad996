using DorriVik.BravaTor;

namespace ElteRio.RiskControl
{
    /// <summary>
    /// The nearest stop-loss and take-profit of one group (account + instrument + side + hedge
    /// flag): the prices closest to triggering and the lots that stand at them. AccountID stays
    /// null while the group has no item.
    /// </summary>
    public class KnRiskLately
    {
        public string AccountID;
        public string InstrumentID;
        public KNTSide Side;
        public KNTHedgeFlag HedgeFlag;
        public double LatelyLossPrice;
        public double LatelyProfitPrice;
        public int LatelyLossVolume;
        public int LatelyProfitVolume;
    }
}
