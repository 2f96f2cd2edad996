namespace ElteRio
{
    /// <summary>
    /// Kinds of market data. The candlestick cache passes its unit as a byte holding the
    /// KNPeriodUnit number (1 minute, 7 hour), so the minute and hour bars carry those numbers; the
    /// kinds without a period unit follow after them.
    /// </summary>
    public static class KNDataType
    {
        public const byte KN_DATA_1_MINUTE_KLINE = 1;
        public const byte KN_DATA_1_HOUR_KLINE = 7;
        public const byte KN_DATA_TICK = 8;
        public const byte KN_DATA_5_SECOND_KLINE = 9;
        public const byte KN_DATA_5_MINUTE_KLINE = 10;
        public const byte KN_DATA_15_MINUTE_KLINE = 11;
        public const byte KN_DATA_30_MINUTE_KLINE = 12;
        public const byte KN_DATA_BASEMARKET = 13;

        /// <summary>
        /// Which page the candlestick chart loads when it shows another instrument.
        /// </summary>
        public enum LoadOtherType
        {
            Candlestick_PrePage,
            Candlestick_NextPage
        }
    }
}
