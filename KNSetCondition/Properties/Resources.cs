namespace KNSetCondition.Properties
{
    /// <summary>
    /// The condition-order dialog's resource strings: the id the main window requests the plug-in
    /// by (KnPlugins.GetPlugin("KnSetCondition")).
    /// </summary>
    internal static class Resources
    {
        internal static string PluginID
        {
            get { return "KnSetCondition"; }
        }
    }
}
