namespace KNClient.Properties
{
    /// <summary>
    /// The main window's resource strings: its icon, the saved layout, and the skin files. A skin
    /// file name is the given prefix plus the skin number and ".xml" (skin 1: .\Skin\Skin1.xml).
    /// </summary>
    internal static class Resources
    {
        /// <summary>Window and tray icon; used only when the file exists.</summary>
        internal static string IconFilePath
        {
            get { return ".\\Oem\\logo.ico"; }
        }

        /// <summary>Window size and position (KnLayoutInfo), saved on close.</summary>
        internal static string LayoutFilePath
        {
            get { return ".\\DataConfig\\Layout.dat"; }
        }

        /// <summary>Folder of the default skins, the styles the "restore defaults" actions return to.</summary>
        internal static string DefaultSkinFilePath
        {
            get { return ".\\Skin"; }
        }

        internal static string DefaultSkinFileName
        {
            get { return "DefaultSkin"; }
        }

        /// <summary>Path prefix of the runtime skins, loaded at start and saved on close.</summary>
        internal static string SkinFileName
        {
            get { return ".\\Skin\\Skin"; }
        }
    }
}
