/*
 * Defines value types for chart indicators. An enum names each indicator type. Most indicators get
 * a Field struct for the computed numbers and a Data struct that pairs those numbers with the
 * KNPoint, or KNRect for bars, where each line is drawn. Single-value indicators keep one double
 * and one point directly. All of these are structs, so assigning one copies its values.
 */
namespace DorriVik.KnCandlestick
{
    /// <summary>
    /// 指标类型
    /// </summary>
    public enum IndicatorEnum
    {
        /// <summary>
        /// Members carry the implicit values 0 through 16 in the order written, so reordering them
        /// changes the number that any persisted value maps to.
        /// </summary>
        KnIndicatorMA,
        KnIndicatorEMA,
        KnIndicatorBIAS,
        KnIndicatorBBI,
        KnIndicatorBOLL,
        KnIndicatorCandlestick,
        KnIndicatorCCI,
        KnIndicatorCR,
        KnIndicatorDMA,
        KnIndicatorKDJ,
        KnIndicatorMACD,
        KnIndicatorOBV,
        KnIndicatorPSY,
        KnIndicatorRSI,
        KnIndicatorVOL,
        KnIndicatorWR,
        /// <summary>
        /// The unset value, used as the default indicatorType in KnIndicatorConfig.
        /// </summary>
        KnIndicatorNull
    }

    public struct KNAverageDeviationData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNBiasData
    {
        public double value;
        public KNPoint position;
    }

    /// <summary>
    /// There is one screen point for each of the three computed lines in value.
    /// </summary>
    public struct KNBollingerBandsData
    {
        public KNBollingerBandsField value;
        public KNPoint up;
        public KNPoint mid;
        public KNPoint down;
    }

    /// <summary>
    /// Holds the upper, middle and lower band values, matching the points in KNBollingerBandsData.
    /// </summary>
    public struct KNBollingerBandsField
    {
        public double up;
        public double mid;
        public double down;
    }

    public struct KNBullAndBearIndexData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNCRData
    {
        public double value;
        public KNPoint position;
    }

    /// <summary>
    /// K线数据
    /// </summary>
    public struct KNCandlestickChartField
    {
        /// <summary>
        /// Holds the open, high, low and close prices as doubles, volume and position as ints, and
        /// times stored as long values.
        /// </summary>
        public double high;
        public double low;
        public double open;
        public double close;
        public int volume;
        public int position;
        public long updateTime;
        public long tradingDay;
        public long beginTimeOfPeriod;
        public long endTimeOfPeriod;
    }

    /// <summary>
    /// The high and low points plus a rectangle for the bar body.
    /// </summary>
    public struct KNCandlestickData
    {
        public KNCandlestickChartField value;
        public KNPoint high;
        public KNPoint low;
        public KNRect bar;
    }

    public struct KNCommodityChannelIndexData
    {
        public double value;
        public KNPoint position;
    }

    /// <summary>
    /// Pairs an int index and an int position with a double value.
    /// </summary>
    public struct KNCoordinateField
    {
        public int index;
        public int position;
        public double value;
    }

    /// <summary>
    /// Unlike the other single-value types, its value is an int.
    /// </summary>
    public struct KNCountData
    {
        public int value;
        public KNPoint position;
    }

    /// <summary>
    /// There is a point for each of the two values in KNDifferentOfMovingAverageField.
    /// </summary>
    public struct KNDifferentOfMovingAverageData
    {
        public KNDifferentOfMovingAverageField value;
        public KNPoint ddd;
        public KNPoint ama;
    }

    public struct KNDifferentOfMovingAverageField
    {
        public double ddd;
        public double ama;
    }

    /// <summary>
    /// There are four points, one per line in KNDirectionalMovementIndexField.
    /// </summary>
    public struct KNDirectionalMovementIndexData
    {
        public KNDirectionalMovementIndexField value;
        public KNPoint pdi;
        public KNPoint mdi;
        public KNPoint adx;
        public KNPoint adxr;
    }

    public struct KNDirectionalMovementIndexField
    {
        public double pdi;
        public double mdi;
        public double adx;
        public double adxr;
    }

    public struct KNExponentialMovingAverageData
    {
        public double value;
        public KNPoint position;
    }

    /// <summary>
    /// There are three points, for the k, d and j values.
    /// </summary>
    public struct KNKDJData
    {
        public KNKDJField value;
        public KNPoint k;
        public KNPoint d;
        public KNPoint j;
    }

    public struct KNKDJField
    {
        public double k;
        public double d;
        public double j;
    }

    /// <summary>
    /// It has points for the dif and dea lines plus a bar rectangle; the Field struct has no
    /// separate bar value.
    /// </summary>
    public struct KNMovingAverageConvergenceDivergenceData
    {
        public KNMovingAverageConvergenceDivergenceField value;
        public KNPoint dif;
        public KNPoint dea;
        public KNRect bar;
    }

    public struct KNMovingAverageConvergenceDivergenceField
    {
        public double dif;
        public double dea;
    }

    public struct KNMovingAverageData
    {
        public double value;
        public KNPoint position;
    }

    public struct KNOnBalanceVolumeData
    {
        public double value;
        public KNPoint position;
    }
}
