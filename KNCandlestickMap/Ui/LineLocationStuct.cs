/*
 * Bundles, without behavior, a chart, its factory, a line ID, and one of that line's points
 * together with its index and a price format string.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using KNCandlestickMap.LineTools;
using System.Windows.Forms;

namespace KNCandlestickMap.Ui
{
    public struct LineLocationStuct
    {
        public KnCandlestickMap candlestickMap;

        public KnCandlestickFactory candlestickFactory;

        public string lineID;

        public KnCustomData data;

        public int pointIndex;

        public string priceFormat;
    }
}
