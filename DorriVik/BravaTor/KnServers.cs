/*
 * Maps a server list to XML under the root element lyServers, each entry holding a name and a
 * trade address.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 服务器列表配置实体
    /// </summary>
    [Serializable, XmlRoot("lyServers")]
    public class KnServerList
    {
        /// <summary>
        /// XmlElement on the list writes each item as a repeated Server element directly under the
        /// root, with no wrapping list element.
        /// </summary>
        [XmlElement("Server")]
        public List<KnServers> serverList = new List<KnServers>();
    }

    /// <summary>
    /// 服务器配置实体
    /// </summary>
     [Serializable]
    public class KnServers
    {
        private string serverName;
         /// <summary>
         /// Written as an attribute of each Server element, while TradeAddress becomes a child
         /// element.
         /// </summary>
         [XmlAttributeAttribute]
        public string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        private string tradeAddress;
        public string TradeAddress
        {
            get { return tradeAddress; }
            set { tradeAddress = value; }
        }
    }
}
