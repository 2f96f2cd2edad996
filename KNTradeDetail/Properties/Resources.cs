namespace KNTradeDetail.Properties
{
    /// <summary>
    /// The trade grid's resource strings.
    /// </summary>
    internal static class Resources
    {
        internal static string pluginId
        {
            get { return "KnTradeDetail"; }
        }

        /// <summary>Column layout of the trade grid (KnGridColumnStyle by column name).</summary>
        internal static string RecordGridColumnsFilePath
        {
            get { return ".\\DataConfig\\RecordGridColumns.dat"; }
        }
    }
}
