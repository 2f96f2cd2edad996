namespace KNPosition.Properties
{
    /// <summary>
    /// The position grid's resource strings: its saved column layout and the product parameters
    /// (KnProductParams) that the product-parameter window (KNProductParam) saves and the order
    /// panel reads, so all three share one file.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Column layout of the position grid (KnGridColumnStyle by column name).</summary>
        internal static string PositionGridColumnsFilePath
        {
            get { return ".\\DataConfig\\PositionGridColumns.dat"; }
        }

        /// <summary>Per-product and per-instrument parameters, e.g. the default order volume.</summary>
        internal static string ProductParamsFilePath
        {
            get { return ".\\DataConfig\\ProductParams.dat"; }
        }
    }
}
