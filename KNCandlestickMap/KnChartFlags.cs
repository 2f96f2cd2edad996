namespace KNCandlestickMap
{
    /// <summary>
    /// Which area KnMapLayer.GetRelativeRectangle returns: the whole layer, or the data area below
    /// the 20-pixel title row and left of the reserved width.
    /// </summary>
    public static class RectangleFlag
    {
        public const int Normal = 0;
        public const int Relative = 1;
    }

    /// <summary>
    /// Axis picked by KnMapLayer.GetAxisHandle; callers pass 1 for the value (Y) axis.
    /// </summary>
    public enum AxisType
    {
        XAxisType = 0,
        YAxisType = 1,
    }

    /// <summary>
    /// Bits of KnCustomDraw.cdSpeciality that KnLineToolsAttribute reads to show a drawing's
    /// options: 0x01 line style, 0x04 auto extend, 0x08 fill, 0x10 reversal, 0x20 first period
    /// index. The other tools set the plain numbers.
    /// </summary>
    public enum DrawSpecialityEnum
    {
        /// <summary>
        /// 量度目标线: only auto extend applies.
        /// </summary>
        目标线段 = 0x04,
    }
}
