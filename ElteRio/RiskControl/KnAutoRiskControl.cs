using System;
using System.Collections.Generic;
using System.Linq;
using DorriVik.BravaTor;

namespace ElteRio.RiskControl
{
    /// <summary>
    /// Automatic stop-loss/take-profit setting of one instrument and direction: an opening fill
    /// gets a risk item LossPoint/ProfitPoint ticks away from its price while Status is TakeEffect.
    /// The public fields are the columns of the settings grid.
    /// </summary>
    [Serializable]
    public class KnAutoRiskControl
    {
        public string InstrumentID;
        public KNTDirection Direction;
        public int LossPoint;
        public int ProfitPoint;
        public KnRiskPointSetFlag Status;

        public KnAutoRiskControl Copy()
        {
            return (KnAutoRiskControl)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The automatic settings, saved as XML (Resources.AutoRiskList).
    /// </summary>
    [Serializable]
    public class KnAutoRiskControlList
    {
        public List<KnAutoRiskControl> autoRiskControlList = new List<KnAutoRiskControl>();

        public KnAutoRiskControlList Copy()
        {
            return new KnAutoRiskControlList() { autoRiskControlList = autoRiskControlList.Select(i => i.Copy()).ToList() };
        }
    }
}
