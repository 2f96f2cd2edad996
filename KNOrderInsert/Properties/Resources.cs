namespace KNOrderInsert.Properties
{
    /// <summary>
    /// The order panel's resource strings. The product-params file is the one the product-params
    /// window (KNProductParam) saves and the positions panel (KNPosition) reads.
    /// </summary>
    internal static class Resources
    {
        internal static string pluginId
        {
            get { return "KnOrderInsert"; }
        }

        /// <summary>Per-product order parameters (KnProductParams).</summary>
        internal static string ProductParamsFilePath
        {
            get { return ".\\DataConfig\\ProductParams.dat"; }
        }
    }
}
