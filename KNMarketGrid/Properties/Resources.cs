namespace KNMarketGrid.Properties
{
    /// <summary>
    /// The quote board's resource strings: its plug-in id and the files it keeps beside the other
    /// settings under .\DataConfig\ (grid style, column layout, and the optional list, one
    /// instrument id a line). A missing file is created on first save.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Plug-in id the main window asks for (KnPlugins.GetPlugin("KnMarketGrid")).</summary>
        internal static string pluginId
        {
            get { return "KnMarketGrid"; }
        }

        internal static string marketGridStyleFilePath
        {
            get { return ".\\DataConfig\\MarketGridStyle.dat"; }
        }

        /// <summary>Column layout of the quote board (Dictionary of KnGridColumnStyle).</summary>
        internal static string marketGridColumnsFilePath
        {
            get { return ".\\DataConfig\\MarketGridColumns.dat"; }
        }

        internal static string optionalGridStyleFilePath
        {
            get { return ".\\DataConfig\\OptionalGridStyle.dat"; }
        }

        /// <summary>Column layout of the optional list (Dictionary of KnGridColumnStyle).</summary>
        internal static string optionalGridColumnsFilePath
        {
            get { return ".\\DataConfig\\OptionalGridColumns.dat"; }
        }

        /// <summary>Optional list ("自选"), one instrument id a line.</summary>
        internal static string optionalInstrumentFilePath
        {
            get { return ".\\DataConfig\\OptionalInstruments.txt"; }
        }
    }
}
