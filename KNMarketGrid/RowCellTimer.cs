namespace KNMarketGrid
{
    /// <summary>
    /// A grid cell whose "just changed" highlight is pending. TimeTick counts the milliseconds
    /// since the cell last changed; the checker thread redraws the cell normally and sets
    /// RemoveFlag once it reaches 200.
    /// </summary>
    public class RowCellTimer
    {
        public TorriBex.KNGrid.KnRowContainColumnName RowCell { get; set; }

        public int TimeTick { get; set; }

        public bool RemoveFlag { get; set; }
    }
}
