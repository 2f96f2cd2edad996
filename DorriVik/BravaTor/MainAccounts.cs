/*
 * Holds market and trade server names, addresses, accounts, passwords and remember flags as public
 * string fields, which XmlSerializer writes as elements.
 */
using System;
using System.Xml.Serialization;


namespace DorriVik.BravaTor
{
    /// <summary>
    /// 主界面帐号信息 
    /// </summary>
    [System.Serializable]
    public class MainAccounts
    {
        public string Descriptions = "MainAccounts";
        public string MarketServerName = "";      
        public string TradeServerName = "";
        public string MarketAddress = "";
        public string TradeAddress = "";
        public string MarketAccount = "888888";
        public string MarketPassword = "888888";
        public string TradeAccount = "";
        public string TradePassword = "";
        /// <summary>
        /// The remember flags are strings defaulting to "FALSE" rather than bools, so readers have
        /// to compare text.
        /// </summary>
        public string isTradeRemember = "FALSE";
        public string isMarketRemember = "FALSE";

        

    }
}
