namespace TorriBex.KnUserTimeEdit
{
    /// <summary>
    /// Which part of the date the calendar drop-down reports as picked.
    /// </summary>
    public enum SelectDateType
    {
        Year,
        Month,
        Day
    }

    /// <summary>
    /// Which page the calendar drop-down shows: years, months or the days of a month.
    /// </summary>
    public enum ShowDateLevel
    {
        Year,
        Month,
        Day
    }
}
