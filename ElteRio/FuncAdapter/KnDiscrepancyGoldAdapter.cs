/*
 * Drives the funds page's bank binding and withdrawal requests through KnHttpClient. GETSERVERS
 * must run first: it loads a server description and keeps its API host and secret key, which every
 * later request uses. Each request case fills a result list and error text, and OnReceiveData then
 * reports both together with the message. DISCREPANCYGOLD instead raises OnReceiveGold and returns
 * without a data report.
 */
using System;
using System.Collections.Generic;
using ElteRio.TradeApi;
using ElteRio.WebApi;

namespace ElteRio.FuncAdapter
{
    public class KnDiscrepancyGoldAdapter : KnIAdapter
    {
        #region KnIAdapter 成员
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.WITHDRAWdEPSIT;
        }

        public event ReceiveGold OnReceiveGold;
        public delegate void ReceiveGold();

        public event ReceiveData OnReceiveData;
        public delegate void ReceiveData(List<Object> data, KnOperMessage message, ref string errorMessage);

        /// <summary>
        /// Both stay empty until a GETSERVERS call succeeds. Requests sent earlier go out with an
        /// empty host and an empty key.
        /// </summary>
        string secretKey = string.Empty;
        string url = string.Empty;

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // A fresh list and error text are made per call, so a message with no matching case
            // still reports an empty list.
            List<object> list = new List<object>();
            string errorMessage = string.Empty;
            switch (message)
            {
                case KnOperMessage.GETSERVERS:
                    {
                        // If the result is null, the stored host and key are left unchanged.
                        // Listeners then get an empty list along with the error text.
                        DisposedServer d = KnHttpClient.GetDisposedServer("http://203.0.113.10:4001/Config/pc/client-2007.json", ref errorMessage);
                        if (d == null)
                            break;
                        else
                            list.Add(d);

                        DisposedServer model = (DisposedServer)list[0];

                        secretKey = model.secretKey;
                        url = model.apiHost;

                        break;
                    }
                case KnOperMessage.DISCREPANCYGOLD://资金页面，转金提现
                    if (OnReceiveGold != null)
                    {
                        this.OnReceiveGold();
                    }
                    return;

                case KnOperMessage.BINDING:
                    // Each request passes the current time, converted by
                    // KnTimeHelper.ConvertDatatime and turned into a string, plus a fixed "1.0"
                    // string and the stored key. BINDING reads four string parameters from slots 0
                    // to 3.
                    list = KnHttpClient.BindingBank(url, sendParams[0].ToString(), sendParams[1].ToString(), sendParams[2].ToString(), sendParams[3].ToString(), DorriVik.KnTimeHelper.ConvertDatatime(DateTime.Now).ToString(), "1.0", secretKey, ref errorMessage);
                    break;
                case KnOperMessage.UNBUNDLING:
                    list = KnHttpClient.UnbundlingBank(url, sendParams[0].ToString(), sendParams[1].ToString(), DorriVik.KnTimeHelper.ConvertDatatime(DateTime.Now).ToString(), "1.0", secretKey, ref errorMessage);
                    break;
                case KnOperMessage.REQUESTGOLD:
                    list = KnHttpClient.GoldRequest(url, sendParams[0].ToString(), sendParams[1].ToString(), sendParams[2].ToString(), sendParams[3].ToString(), Convert.ToDouble(sendParams[4].ToString()), true, DorriVik.KnTimeHelper.ConvertDatatime(DateTime.Now).ToString(), "1.0", secretKey, ref errorMessage);
                    break;
                case KnOperMessage.SELECTACCOUNTBANKS:
                    list = KnHttpClient.GetAccountBanks(url, "my01", DorriVik.KnTimeHelper.ConvertDatatime(DateTime.Now).ToString(), "1.0", secretKey, ref errorMessage);
                    break;
                case KnOperMessage.SELECTAVAILABLEBANKS:
                    list = KnHttpClient.GetAvailableBanks(url, DorriVik.KnTimeHelper.ConvertDatatime(DateTime.Now).ToString(), "1.0", secretKey, ref errorMessage);
                    break;
                // The result of IntoGold is not kept, so the report that follows carries an empty
                // list and only the error text.
                case KnOperMessage.INTOGOLD:
                    KnHttpClient.IntoGold(url, "my01", DorriVik.KnTimeHelper.ConvertDatatime(DateTime.Now).ToString(), "1.0", secretKey, ref errorMessage);
                    break;
            }
            // errorMessage is passed by ref, so a subscriber can both read and replace the text
            // that the HTTP call set.
            if (OnReceiveData != null)
                OnReceiveData(list, message, ref errorMessage);
        }

        public void Start()
        {
        }

        public void Dispose()
        {
        }
        #endregion
    }
}
