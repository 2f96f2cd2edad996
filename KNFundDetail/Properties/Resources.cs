namespace KNFundDetail.Properties
{
    /// <summary>
    /// The funds strip's resource strings.
    /// </summary>
    internal static class Resources
    {
        internal static string pluginId
        {
            get { return "KnFundDetail"; }
        }
    }
}
