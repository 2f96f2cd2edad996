namespace KNProductParam.Properties
{
    /// <summary>
    /// The product-parameter window's resource strings. The product-params file is the one the
    /// order panel (KNOrderInsert) and the positions panel (KNPosition) read.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Per-product order parameters (KnProductParams).</summary>
        internal static string ProductParamsFilePath
        {
            get { return ".\\DataConfig\\ProductParams.dat"; }
        }

        /// <summary>Column layout of the product-parameter grid (KnGridColumnStyle by column name).</summary>
        internal static string GridColumnsFilePath
        {
            get { return ".\\DataConfig\\ProductParamsGridColumns.dat"; }
        }
    }
}
