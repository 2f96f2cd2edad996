namespace KNLogin.Properties
{
    /// <summary>
    /// The login window's resource strings. The account and trade-server files are the ones the
    /// trade login (KNTradeLogin.Properties.Resources) reads, so both windows share them.
    /// </summary>
    internal static class Resources
    {
        internal static string pluginId
        {
            get { return "KnLogin"; }
        }

        /// <summary>Window icon; used only when the file exists.</summary>
        internal static string IconFilePath
        {
            get { return ".\\Oem\\logo.ico"; }
        }

        /// <summary>Background picture; the window has none when the file is absent.</summary>
        internal static string BackImageFilePath
        {
            get { return ".\\Oem\\login_back.png"; }
        }

        /// <summary>Remembered accounts and servers (MainAccounts).</summary>
        internal static string MainAccountPath
        {
            get { return "./本地配置/系统账户/MainAccounts.bin"; }
        }

        /// <summary>Trade servers (KnServerList).</summary>
        internal static string ServerFilePath
        {
            get { return "./本地配置/交易服务器/ServersConfig.config"; }
        }

        /// <summary>Market servers last pushed by the login server, offered before it answers.</summary>
        internal static string MarketServerFilePath
        {
            get { return ".\\DataConfig\\MarketServers.bin"; }
        }
    }
}
