/*
 * Builds chart indicators from an IndicatorEnum value and hands out line colours from one shared
 * palette. CreateIndicator constructs the matching indicator with its own KnIndicatorManager and
 * the shared KnTextManagement, then applies the leading entries of parm. It then initialises the
 * indicator with the native handles and gives it a colour range. DistributionColor recolours an
 * existing indicator using the same per-type line counts. useColorCount is the running offset into
 * the palette: each assignment advances it and DestroyIndicator resets it to zero, so colours
 * depend on the order of these calls.
 */
using DorriVik.KnCandlestick;
using System;
using System.Collections.Generic;

namespace KNCandlestickMap
{
    public class KnManagement
    {
        #region Indicator
        /// <summary>
        /// Palette shared by every indicator this instance colours; SetLineStyle reads from it
        /// starting at useColorCount.
        /// </summary>
        DorriVik.BravaTor.KnColorStyle colorStyle = new DorriVik.BravaTor.KnColorStyle();
        /// <summary>
        /// Next free palette slot: the sum of the line counts handed out since construction or the
        /// last DestroyIndicator.
        /// </summary>
        int useColorCount = 0;
        /// <summary>
        /// parm must hold at least as many entries as the chosen case reads, or the List indexer
        /// throws; that is two for CCI and WR, up to six for MA, and none for Candlestick and OBV.
        /// </summary>
        public KnIndicator CreateIndicator(KnTextManagement textManagement, IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle, IndicatorEnum indicatorType, List<int> parm)
        {
            KnIndicator item = null;
            int lineCount = 0;
            switch (indicatorType)
            {
                case IndicatorEnum.KnIndicatorMA:
                    item = new KnIndicatorMA(new KnIndicatorManager(), textManagement);
                    // MA reads six parameters but reserves five colours, so lineCount is not the
                    // parameter count.
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3], parm[4], parm[5]);
                    lineCount = 5;
                    break;
                case IndicatorEnum.KnIndicatorEMA:
                    item = new KnIndicatorEMA(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3], parm[4]);
                    lineCount = 4;
                    break;
                case IndicatorEnum.KnIndicatorBIAS:
                    item = new KnIndciatorBIAS(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3]);
                    lineCount = 3;
                    break;
                case IndicatorEnum.KnIndicatorBBI:
                    item = new KnIndicatorBBI(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3], parm[4]);
                    lineCount = 1;
                    break;
                case IndicatorEnum.KnIndicatorBOLL:
                    item = new KnIndicatorBOLL(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3]);
                    lineCount = 3;
                    break;
                // lineCount stays 0, so the candlestick series takes no palette slots and the
                // offset does not move.
                case IndicatorEnum.KnIndicatorCandlestick:
                    item = new KnIndicatorCandlestick(new KnIndicatorManager(), textManagement);
                    break;
                case IndicatorEnum.KnIndicatorCCI:
                    item = new KnIndicatorCCI(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1]);
                    lineCount = 1;
                    break;
                case IndicatorEnum.KnIndicatorCR:
                    item = new KnIndicatorCR(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3], parm[4]);
                    lineCount = 4;
                    break;
                case IndicatorEnum.KnIndicatorDMA:
                    item = new KnIndicatorDMA(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3]);
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorKDJ:
                    item = new KnIndicatorKDJ(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2]);
                    lineCount = 3;
                    break;
                case IndicatorEnum.KnIndicatorMACD:
                    item = new KnIndicatorMACD(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2], parm[3]);
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorOBV:
                    item = new KnIndicatorOBV(new KnIndicatorManager(), textManagement);
                    lineCount = 1;
                    break;
                case IndicatorEnum.KnIndicatorPSY:
                    item = new KnIndicatorPSY(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2]);
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorRSI:
                    item = new KnIndicatorRSI(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2]);
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorVOL:
                    item = new KnIndicatorVolume(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1], parm[2]);
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorWR:
                    item = new KnIndicatorWR(new KnIndicatorManager(), textManagement);
                    item.SetIndicatorParam(parm[0], parm[1]);
                    lineCount = 1;
                    break;
                default:
                    break;
            }
            // Parameters are set before InitIndicator receives the factory, axis and candlestick
            // handles, and colours are assigned last.
            item.InitIndicator(factoryHandle, xAxisHandle, yAxisHandle, candlestickHandle);
            item.SetLineStyle(colorStyle, useColorCount, lineCount);
            // Colours stack across calls: an MA created first gets slots 0 to 4, a MACD created
            // next gets 5 and 6, and the following indicator starts at 7.
            useColorCount += lineCount;
            return item;
        }

        /// <summary>
        /// The colour offset goes back to 0 whichever indicator is removed, so the next indicator
        /// created or recoloured starts again at the first palette slot.
        /// </summary>
        public void DestroyIndicator(KnIndicator indicator)
        {
            int result = indicator.Destroy();
            useColorCount = 0;
        }

        /// <summary>
        /// Uses the same per-type line counts as CreateIndicator. A value changed in one method
        /// needs the same change in the other, or a recoloured indicator gets a different number of
        /// slots than it had when created.
        /// </summary>
        public void DistributionColor(KnIndicator indicator, IndicatorEnum indicatorType)
        {
            int lineCount = 0;
            switch (indicatorType)
            {
                case IndicatorEnum.KnIndicatorMA:
                    lineCount = 5;
                    break;
                case IndicatorEnum.KnIndicatorEMA:
                    lineCount = 4;
                    break;
                case IndicatorEnum.KnIndicatorBIAS:
                    lineCount = 3;
                    break;
                case IndicatorEnum.KnIndicatorBBI:
                    lineCount = 1;
                    break;
                case IndicatorEnum.KnIndicatorBOLL:
                    lineCount = 3;
                    break;
                case IndicatorEnum.KnIndicatorCandlestick:
                    lineCount = 0;
                    break;
                case IndicatorEnum.KnIndicatorCCI:
                    lineCount = 1;
                    break;
                case IndicatorEnum.KnIndicatorCR:
                    lineCount = 4;
                    break;
                case IndicatorEnum.KnIndicatorDMA:
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorKDJ:
                    lineCount = 3;
                    break;
                case IndicatorEnum.KnIndicatorMACD:
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorOBV:
                    lineCount = 1;
                    break;
                case IndicatorEnum.KnIndicatorPSY:
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorRSI:
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorVOL:
                    lineCount = 2;
                    break;
                case IndicatorEnum.KnIndicatorWR:
                    lineCount = 1;
                    break;
                default:
                    break;
            }
            // Assigns colours from the current offset and then advances it, so recolouring
            // indicators after a DestroyIndicator reset lays them out from slot 0 in the order of
            // these calls.
            indicator.SetLineStyle(colorStyle, useColorCount, lineCount);
            useColorCount += lineCount;
        }
        #endregion
    }
}
