namespace KNTools.Properties
{
    /// <summary>
    /// The tool bar's resource strings: its plug-in id (the main window asks for "KnTools") and
    /// the file that keeps the buttons and their visibility across restarts.
    /// </summary>
    internal static class Resources
    {
        internal static string pluginId
        {
            get { return "KnTools"; }
        }

        internal static string ToolBtnsFilePath
        {
            get { return ".\\DataConfig\\ToolBtns.dat"; }
        }
    }
}
