namespace KNTabControl.Properties
{
    /// <summary>
    /// The tab strip's resource strings.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The id the main window asks for (KnPlugins.GetPlugin("KnTabControl")).</summary>
        internal static string pluginId
        {
            get { return "KnTabControl"; }
        }
    }
}
