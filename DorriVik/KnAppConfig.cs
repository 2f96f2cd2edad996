using System;
using DorriVik.BravaTor;

namespace DorriVik
{
    /// <summary>
    /// Program settings from Config/AppConfig.xml (root element KnAppConfig), loaded by
    /// Program.Main with KnFileHelper.XmlDeserializeFromFile. The version check reads and updates
    /// the same elements by path ("KnAppConfig.Version", ...).
    /// </summary>
    [Serializable]
    public class KnAppConfig
    {
        public string SoftName = string.Empty;
        /// <summary>
        /// ';'-separated host:port list of login servers.
        /// </summary>
        public string LoginSvrAddress = string.Empty;
        public string ConfigServerAddress = string.Empty;
        public bool UseDepthMarket;
        public string UpdateServer = string.Empty;
        public string ProductID = string.Empty;
        public KnMarketType MarketType = KnMarketType.ChinaMarket;
        public string Version = string.Empty;
        public string IgnoreVersion = string.Empty;
        public string WebSite = string.Empty;
        public string UpdateExeVersion = string.Empty;
    }
}
