namespace KNBottomStatus.Properties
{
    /// <summary>
    /// The status bar's resource strings.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The id the main window asks for (KnPlugins.GetPlugin("KnBottomStatus")).</summary>
        internal static string pluginId
        {
            get { return "KnBottomStatus"; }
        }
    }
}
