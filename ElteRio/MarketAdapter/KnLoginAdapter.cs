/*
 * Drives market login and turns its callbacks into a progress number for OnReceiveLoginStatus.
 * ConnectLoginServer connects to the login server, whose server list is stored in mServers;
 * LoginMarketServer then registers the given server plus the stored ones and connects. After
 * connecting, the code requests exchanges; each exchange reply requests products, and each product
 * reply requests instruments, with request IDs mapped in reqExchange and reqProduct. Progress goes
 * 1, 2, 3, then 20, plus 30 split across exchanges and 50 across products, and is set to 100 on
 * the last instrument reply. Most handlers return at once when OnReceiveLoginStatus has no
 * subscriber, so without one no product or instrument requests are sent.
 */
using DorriVik;
using ElteRio.CacheFile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElteRio.MarketAdapter
{
    public class KnLoginAdapter : KnIAdapter
    {
        /// <summary>
        /// 接收行情服务器
        /// </summary>
        /// <param name="servers">行情服务器列表</param>
        public delegate void ReceiveMarketServer(List<KNServerInfomation> servers);
        /// <summary>
        /// 接收行情服务器
        /// </summary>
        public event ReceiveMarketServer OnReceiveMarketServer;

        /// <summary>
        /// 接收登录服务器状态
        /// </summary>
        /// <param name="status">连接行情服务器的状态 , 返回-1 表示失败...</param>
        /// <param name="message">返回行情服务器登录状态的信息</param>
        public delegate void ReceiveLoginStatus(double status, string message);
        /// <summary>
        /// 接收登录服务器状态
        /// </summary>
        public event ReceiveLoginStatus OnReceiveLoginStatus;


        /// <summary>
        /// Fixed type; unlike the handicap adapter, this adapter keeps no state for GetAssignData
        /// or SendMessage.
        /// </summary>
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERLOGIN;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            
        }

        public void Start()
        {
            // Handlers are kept in fields so Dispose removes the same instances.
            receiveMarketServerInfo = new KnReceiveData.ReceiveMarketServerInfo(KnReceiveData_OnReceiveMarketServerInfo);
            receiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(KnReceiveData_OnReceiveMarketConnected);
            receiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(KnReceiveData_OnReceiveMarketDisconnected);
            receiveExchangeInfo = new KnReceiveData.ReceiveExchangeInfo(KnReceiveData_OnReceiveExchangeInfo);
            receiveProductInfo = new KnReceiveData.ReceiveProductInfo(KnReceiveData_OnReceiveProductInfo);
            receiveInstrumentInfo = new KnReceiveData.ReceiveInstrumentInfo(KnReceiveData_OnReceiveInstrumentInfo);

            KnReceiveData.OnReceiveMarketServerInfo += receiveMarketServerInfo;
            KnReceiveData.OnReceiveMarketConnected += receiveMarketConnected;
            KnReceiveData.OnReceiveMarketDisconnected += receiveMarketDisconnected;
            KnReceiveData.OnReceiveExchangeInfo += receiveExchangeInfo;
            KnReceiveData.OnReceiveProductInfo += receiveProductInfo;
            KnReceiveData.OnReceiveInstrumentInfo += receiveInstrumentInfo;
        }

        /// <summary>
        /// reqProduct maps instrument request IDs to product IDs and reqExchange maps product
        /// request IDs to exchange IDs; nothing shown clears them, and Dictionary.Add throws if a
        /// request ID repeats.
        /// </summary>
        private Dictionary<int, string> reqProduct = new Dictionary<int, string>();
        private Dictionary<int, string> reqExchange = new Dictionary<int, string>();
        /// <summary>
        /// Replies received so far; compared with the dictionary sizes to find the last instrument
        /// reply.
        /// </summary>
        private int productReplyCount = 0;
        private int instrumentReplyCount = 0;

        void KnReceiveData_OnReceiveInstrumentInfo(KNInstrumentField[] data, int requestID)
        {
            if (OnReceiveLoginStatus == null) return;

            // The last reply is the one that arrives once every product reply is in and every
            // instrument request has been answered. KnMsApi.KNReqInstrument sends two queries
            // (product classes 1 and 3) under one request ID, so each request gets two replies.
            instrumentReplyCount++;
            // E.g. 2 exchanges whose product replies are both in and 3 products: the sixth
            // instrument reply is the last.
            bool lastReply = productReplyCount == reqExchange.Count && instrumentReplyCount == 2 * reqProduct.Count;

            // An empty instrument reply adds no progress unless it answers the last request.
            if (data.Count() == 0 && !lastReply) return;

            // Integer division before widening to double: with 3 products each counted reply adds
            // 16.
            status += 50 / reqProduct.Count;

            // The last reply prunes past instrument weights and forces progress to 100 whatever
            // the sum reached.
            if (lastReply)
            {
                KnCacheCenter.RemovePastInstrumentWeight();
                status = 100;
            }

            OnReceiveLoginStatus(status, reqProduct[requestID] + " 合约信息查询完成...");
        }

        void KnReceiveData_OnReceiveProductInfo(KNDtSrvProductField[] data, int requestID)
        {
            if (OnReceiveLoginStatus == null) return;
            // Integer share of 30, e.g. 4 exchanges add 7 each; the status is reported before this
            // reply's instrument requests go out.
            status += 30 / reqExchange.Count;
            OnReceiveLoginStatus(status, reqExchange[requestID] + " 品种信息查询完成...");
            
            foreach (KNDtSrvProductField field in data)
            {
                // The request ID returned for each product's instrument query keys the product
                // name used in progress messages.
                reqProduct.Add(KnMsApi.KNReqInstrument(reqExchange[requestID], field.szProductID), field.szProductID);
            }
            // Counted only after this reply's instrument requests are recorded, so the last-reply
            // check sees the full product set.
            productReplyCount++;
        }

        void KnReceiveData_OnReceiveExchangeInfo(KNDtSrvExchangeField[] data, int requestID)
        {
            if (OnReceiveLoginStatus == null) return;
            // Progress restarts at 20 whenever the exchange list arrives. The requests of an
            // earlier round that a dropped connection cut short count as answered.
            status = 20;
            productReplyCount = reqExchange.Count;
            instrumentReplyCount = 2 * reqProduct.Count;
            OnReceiveLoginStatus(status, "交易所查询完成...");
            foreach (KNDtSrvExchangeField field in data)
            {
                // Each exchange gets a product query whose request ID maps back to the exchange
                // name.
                reqExchange.Add(KnMsApi.KNReqQryProduct(field.szExchangeID), field.szExchangeID);
            }
        }

        void KnReceiveData_OnReceiveMarketDisconnected()
        {
            if (OnReceiveLoginStatus == null) return;

            // -1 is the failure value subscribers receive.
            status = -1;
            OnReceiveLoginStatus(status, "行情服务器连接失败...");
        }

        void KnReceiveData_OnReceiveMarketConnected()
        {
            if (OnReceiveLoginStatus == null) return;

            // Status 2 is reported before the exchange request and 3 after it.
            status = 2;
            OnReceiveLoginStatus(status, "行情服务器连接成功...");

            KnMsApi.KNReqExchange();

            status = 3;
            OnReceiveLoginStatus(status, "开始查询交易所...");
        }

        /// <summary>
        /// Last server list received; stays null if no list arrived while OnReceiveMarketServer had
        /// a subscriber.
        /// </summary>
        private KNServerInfomation[] mServers = null;

        /// <summary>
        /// 接收行情服务器
        /// </summary>
        /// <param name="data">返回行情服务器地址</param>
        void KnReceiveData_OnReceiveMarketServerInfo(KNServerInfomation[] data)
        {
            if (OnReceiveMarketServer == null) return;

            mServers = data;
            OnReceiveMarketServer(data.ToList());
        }

        public void Dispose()
        {
            KnReceiveData.OnReceiveMarketServerInfo -= receiveMarketServerInfo;
            KnReceiveData.OnReceiveMarketConnected -= receiveMarketConnected;
            KnReceiveData.OnReceiveMarketDisconnected -= receiveMarketDisconnected;
            KnReceiveData.OnReceiveExchangeInfo -= receiveExchangeInfo;
            KnReceiveData.OnReceiveProductInfo -= receiveProductInfo;
            KnReceiveData.OnReceiveInstrumentInfo -= receiveInstrumentInfo;
        }

        /// <summary>
        /// 连接到登录服务器
        /// </summary>
        /// <param name="loginAddress">登录服务器地址</param>
        /// <param name="loginPort">登录服务器端口</param>
        public void ConnectLoginServer(string loginAddress, int loginPort)
        {
            // The address passes through KnFuncHelp.DoMain2ip before the connection call.
            KnMsApi.KNConnectionLogin(KnFuncHelp.DoMain2ip(loginAddress), loginPort);
        }

        /// <summary>
        /// 登录行情服务器
        /// </summary>
        /// <param name="address">行情服务器地址</param>
        /// <param name="port">行情服务器端口</param>
        /// <param name="account">行情账户</param>
        /// <param name="password">行情密码</param>
        public void LoginMarketServer(string address, int port, string account, string password)
        {
            // The given server is added first, then each stored server, whose address bytes are
            // decoded with code page 936.
            KnMsApi.KNDtSrvApiAdd(address, port);

            if (mServers != null)
            {
                foreach (KNServerInfomation server in mServers)
                {
                    KnMsApi.KNDtSrvApiAdd(Encoding.GetEncoding(936).GetString(server.szAddress), server.nPort);
                }
            }

            KnMsApi.KNConnectionMD();

            // The connection is requested even with no status subscriber; only the status 1 report
            // is skipped.
            if (OnReceiveLoginStatus == null) return;
            status = 1;
            OnReceiveLoginStatus(status, "开始登录行情服务器...");
        }

        /// <summary>
        /// Progress shared by every handler; reset to 20 by each exchange list and set to -1 on
        /// disconnect.
        /// </summary>
        private double status = 0;
        private KnReceiveData.ReceiveMarketServerInfo receiveMarketServerInfo = null;
        private KnReceiveData.ReceiveMarketConnected receiveMarketConnected = null;
        private KnReceiveData.ReceiveMarketDisconnected receiveMarketDisconnected = null;
        private KnReceiveData.ReceiveExchangeInfo receiveExchangeInfo = null;
        private KnReceiveData.ReceiveProductInfo receiveProductInfo = null;
        private KnReceiveData.ReceiveInstrumentInfo receiveInstrumentInfo = null;
    }
}
