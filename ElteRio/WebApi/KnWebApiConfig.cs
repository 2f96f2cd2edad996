/*
 * Serializable holders for config-server data: ConnectConfigServer fills webApiHostList from a
 * JSON array of WebApiHostResult, GetPayHostResult returns one WebPayHostResult, and
 * ConfigServerWithTradeAddress keys ConfigServerResult objects by string.
 */
using System;
using System.Collections.Generic;

namespace ElteRio.WebApi
{
    [Serializable]
    public class ConfigServerWithTradeAddress
    {
        public Dictionary<string,ConfigServerResult> configServer = new Dictionary<string, ConfigServerResult>();
    }
    [Serializable]
    public class ConfigServerResult
    {
        public List<WebApiHostResult> webApiHostList = new List<WebApiHostResult>();
    }


    [Serializable]
    public class WebApiHostResult
    {
        public string mobileGateway;
        public string apiHost;
        public string secretKey;
    }

    [Serializable]
    public class WebPayHostResult
    {
        public string payHost;
        public string withDrawHost;
        public int isDefault;
    }

}
