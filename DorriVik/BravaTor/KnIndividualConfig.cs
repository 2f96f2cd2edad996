/*
 * Holds per-user settings as public fields with defaults, marked Serializable. Every field is a
 * value type or a string, so a copy shares no mutable state with its source.
 */
using System;

namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnIndividualConfig
    {
        public int SkinFlag = 2;
        public int UseTradingTool = 1;
        public int LockScreenTime = 0;
        public int TradingToolLayout = 0;
        public bool EnablePositionLine = true;
        public bool EnableTradingSound = true;
        public bool EnableConditionSound = true;
        public string ImportPath = string.Empty;

        /// <summary>
        /// Copy assigns each field by name; a field added to the class but not listed here keeps
        /// its default value in the copy.
        /// </summary>
        public KnIndividualConfig Copy()
        {
            KnIndividualConfig tmp = new KnIndividualConfig()
            {
                SkinFlag = this.SkinFlag,
                EnableConditionSound=this.EnableConditionSound,
                EnablePositionLine =this.EnablePositionLine,
                EnableTradingSound =this.EnableTradingSound,
                ImportPath=this.ImportPath,
                LockScreenTime=this.LockScreenTime,
                TradingToolLayout=this.TradingToolLayout,
                UseTradingTool=this.UseTradingTool
            };

            return tmp;
        }
    }
}
