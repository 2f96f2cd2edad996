namespace KNConditionSheet.Properties
{
    /// <summary>
    /// The condition sheet's resource strings: its saved column layout.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Column layout of the condition grid (KnGridColumnStyle by column name).</summary>
        internal static string ConditionGridColumnsFilePath
        {
            get { return ".\\DataConfig\\ConditionGridColumns.dat"; }
        }
    }
}
