/*
 * Turns native trading callbacks into queued work. Each Receive handler copies its pointers into
 * managed structs, logs them and, under that list's lock, appends a ServerData item to one of two
 * lists. SyncTradeServerData drains syncData into AnalysisServerData, and SyncStatusSendData
 * drains syncStatusData into AnalysisServerStatusData; these mostly store a record in KnDataCenter
 * and then push it through KnReceiveData. Connection markers, fund pushes, account info, notices
 * and monitor lines use the status list, and the other callbacks use the trade list. The Cdecl
 * delegate types and the callback struct give native code its entry points, and static delegate
 * fields keep them alive.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.CacheFile;
using IxveZa;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace ElteRio.TradeApi
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// Every member is static, so all callbacks and both drain loops share a single pair of queues.
    /// </summary>
    public static class KnTradeCallBack
    {
        /// <summary>
        /// Public references for the threads that run the two drain loops. Each loop never returns,
        /// so it needs a dedicated thread.
        /// </summary>
        public static Thread tSyncData = null;
        public static Thread tSyncStatusData = null;

        /// <summary>
        /// Queue for login, order, trade, position and query results. Callbacks append under
        /// lock(syncData), and SyncTradeServerData takes the contents and clears the list. The list
        /// doubles as the lock object, so the field must keep pointing at the same list.
        /// </summary>
        private static List<ServerData> syncData = new List<ServerData>();
        /// <summary>
        /// Queue for connection markers, fund pushes, account info, notices and monitor lines. It
        /// is locked on itself and has its own drain loop, so these items are not handled behind a
        /// backlog of trade items.
        /// </summary>
        private static List<ServerData> syncStatusData = new List<ServerData>();

        /// <summary>
        /// Each field holds a delegate bound to its Receive handler. Static fields keep the
        /// delegates reachable, so the garbage collector does not reclaim one that native code may
        /// still call through.
        /// </summary>
        public static KnTradeCallBack.Disconnected OnDisconnected = new KnTradeCallBack.Disconnected(ReceiveDisConnected);
        public static KnTradeCallBack.Connected OnConnected = new KnTradeCallBack.Connected(ReceiveConnected);
        public static KnTradeCallBack.RspLogin OnRspLogin = new KnTradeCallBack.RspLogin(ReceiveRspLogin);
        public static KnTradeCallBack.RspLogout OnRspLogout = new KnTradeCallBack.RspLogout(ReceiveRspLogout);
        public static KnTradeCallBack.RtnLoadStatus OnRtnLoadStatus = new KnTradeCallBack.RtnLoadStatus(ReceiveRtnLoadStatus);
        public static KnTradeCallBack.RtnOrder OnRtnOrder = new KnTradeCallBack.RtnOrder(ReceiveRtnOrder);
        public static KnTradeCallBack.RtnTrade OnRtnTrade = new KnTradeCallBack.RtnTrade(ReceiveRtnTrade);
        public static KnTradeCallBack.RtnTradeTotal OnRtnTradeTotal = new KnTradeCallBack.RtnTradeTotal(ReceiveRtnTradeTotal);
        public static KnTradeCallBack.RtnPositionTotal OnRtnPositionTotal = new KnTradeCallBack.RtnPositionTotal(ReceiveRtnPositionTotal);
        public static KnTradeCallBack.RtnSubaccountFund OnRtnSubaccountFund = new KnTradeCallBack.RtnSubaccountFund(ReceiveRtnSubaccountFund);
        public static KnTradeCallBack.RtnAccountInfo OnRtnAccountInfo = new KnTradeCallBack.RtnAccountInfo(ReceiveRtnAccountInfo);
        public static KnTradeCallBack.RtnNotice OnRtnNotice = new KnTradeCallBack.RtnNotice(ReceiveRtnNotice);
        public static KnTradeCallBack.RtnMonitorLine OnRtnMonitorLine = new KnTradeCallBack.RtnMonitorLine(ReceiveRtnMonitorLine);
        public static KnTradeCallBack.RspOrderInsert OnRspOrderInsert = new KnTradeCallBack.RspOrderInsert(ReceiveRspOrderInsert);
        public static KnTradeCallBack.RspOrderAction OnRspOrderAction = new KnTradeCallBack.RspOrderAction(ReceiveRspOrderAction);
        public static KnTradeCallBack.RspModifyPassword OnRspModifyPassword = new KnTradeCallBack.RspModifyPassword(ReceiveRspModifyPassword);
        public static KnTradeCallBack.RspAvailableOpenVolume OnRspAvailableOpenVolume = new KnTradeCallBack.RspAvailableOpenVolume(ReceiveRspAvailableOpenVolume);
        /// <summary>
        /// Bound to ReceiveRspConfirmSettlement, which handles the reply to the
        /// settlement-confirmation status query and may then send the confirmation request.
        /// </summary>
        public static KnTradeCallBack.RspQryConfirmSettlementInfo OnRspQryConfirmSettlementInfo = new KnTradeCallBack.RspQryConfirmSettlementInfo(ReceiveRspConfirmSettlement);
        public static KnTradeCallBack.RspSettlementInfo OnRspSettlementInfo = new KnTradeCallBack.RspSettlementInfo(ReceiveRspSettlementInfo);
        /// <summary>
        /// Bound to ReceiveRspConfirmSettlementInfo, which receives the reply to the confirmation
        /// request.
        /// </summary>
        public static KnTradeCallBack.RspConfirmSettlementInfo OnRspConfirmSettlementInfo = new KnTradeCallBack.RspConfirmSettlementInfo(ReceiveRspConfirmSettlementInfo);
        public static KnTradeCallBack.RspSubAccountFund OnRspSubAccountFund = new KnTradeCallBack.RspSubAccountFund(ReceiveRspSubAccountFund);
        public static KnTradeCallBack.RspExchangeRate OnRspExchangeRate = new KnTradeCallBack.RspExchangeRate(ReceiveRspExchangeRate);
        /// <summary>
        /// Although its name has a Rsp prefix, this field is bound to the push handler
        /// ReceiveRtnExchangeStatus.
        /// </summary>
        public static KnTradeCallBack.RtnExchangeStatus OnRspRtnExchangeStatus = new KnTradeCallBack.RtnExchangeStatus(ReceiveRtnExchangeStatus);

        /// <summary>
        /// Endless drain loop for syncData. Each pass sleeps briefly, takes whatever has been
        /// queued and analyses it in arrival order. No exception is caught here, so one thrown from
        /// AnalysisServerData ends the loop and its thread.
        /// </summary>
        public static void SyncTradeServerData()
        {
            while (true)
            {
                // The one-millisecond sleep stops an empty queue from spinning the CPU. The real
                // pause can stretch to a system timer tick, which limits how fast new items are
                // seen.
                Thread.Sleep(1);
                List<ServerData> tempData = new List<ServerData>();
                // The snapshot and the Clear happen inside one lock, so no callback can slip an
                // item in between and have it lost. Analysis then runs outside the lock, so a
                // callback waits only for the copy.
                lock (syncData)
                {
                    syncData.ForEach(i => tempData.Add(i.Copy()));
                    syncData.Clear();
                }

                // Items are applied strictly in queue order. For instance, an order update queued
                // before a trade is stored and pushed first.
                foreach (ServerData sData in tempData)
                {
                    AnalysisServerData(sData);
                }
            }
        }

        /// <summary>
        /// Runs the same snapshot-and-clear drain over syncStatusData, feeding
        /// AnalysisServerStatusData. This loop also never returns, and an exception inside it ends
        /// it in the same way.
        /// </summary>
        public static void SyncStatusSendData()
        {
            while (true)
            {
                Thread.Sleep(1);
                List<ServerData> tempData = new List<ServerData>();
                lock (syncStatusData)
                {
                    syncStatusData.ForEach(i => tempData.Add(i.Copy()));
                    syncStatusData.Clear();
                }

                foreach (ServerData sData in tempData)
                {
                    AnalysisServerStatusData(sData);
                }
            }
        }

        #region 解析推送的数据

        /// <summary>
        /// Applies one trade-queue item according to its message kind. Most kinds store the record
        /// in KnDataCenter under a key computed from it, then push it through KnReceiveData.
        /// Storing first means a listener that reads KnDataCenter on notification already finds the
        /// new record. A kind with no branch has no effect.
        /// </summary>
        private static void AnalysisServerData(ServerData data)
        {
            // Connection markers are queued on syncStatusData and handled in
            // AnalysisServerStatusData, so this branch just returns.
            if (data.message == KnDataMessage.DISCONNECT)
            {
                return;
            }
            else if (data.message == KnDataMessage.CONNECTED)
            {
                return;
            }
            else if (data.message == KnDataMessage.SUBLOGIN)
            {
                // These casts mirror what ReceiveRspLogin queued: the login record in data and the
                // response in errorData. Both are always present, as default structs when their
                // pointers were null.
                KNTTradeLoginField info = (KNTTradeLoginField)data.data;
                KNTRspInfoField rsp = (KNTRspInfoField)data.errorData;
                string AccKey = KnDataCenter.GetFirstTradeLoginInfoKey();
                // Success means ErrorID 0. A reply lacking pRspInfo carries a default response
                // with ErrorID 0, so a login record on its own is treated as a successful login.
                if (rsp.ErrorID == 0)
                {
                    KnDataCenter.SetTradeLoginSuccessed(true);
                    // The login record is stored under its subAccountID.
                    KnDataCenter.SetTradeLoginField(info.subAccountID, info);
                    //20170905 套利/投机账户特殊处理
                    if (info.accountType == KNTAccountType.KN_FP_SIMULATE_ARBITRAGE)
                    {
                        // For KNTAccountType.KN_FP_SIMULATE_ARBITRAGE accounts, all eight
                        // price-type settings in sysConfig are set to ASK_BID_SYNTHESIS, and other
                        // types leave sysConfig unchanged. An account-info change on the status
                        // queue applies the same override again.
                        KnDataCenter.sysConfig.tCutInstrumentPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.lClosePriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.lRPositionPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.lLPositionPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktBuyOpenPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktSellOpenPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktBuyClosePriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktSellClosePriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                    }
                    //20170915 套利/投机账户特殊处理 end
                }
                else
                {
                    KnDataCenter.SetTradeLoginSuccessed(false);
                }
                // Listeners are told on both outcomes: first the login record with its response,
                // then the response by itself.
                KnReceiveData.PushTradeLogin(info, rsp);
                KnReceiveData.PushRspInfoField(rsp);
            }
            else if (data.message == KnDataMessage.INVESTOR)
            {
                return;
            }
            else if (data.message == KnDataMessage.SUBLOGINSTATUS)
            {
                // Reads back the array built in ReceiveRtnLoadStatus, in its fixed order of
                // completed flag, percent, status text. For example, {true, 100.0, "ok"} pushes
                // the progress, marks the first login's account connected and reports the link as
                // connected.
                object[] reData = (object[])data.data;
                KnReceiveData.PushTradeLoginStatus(Convert.ToBoolean(reData[0]), Convert.ToDouble(reData[1]), reData[2].ToString());
                if (Convert.ToBoolean(reData[0]))
                {
                    // Only a completed load marks an account connected, and only the key from
                    // GetFirstTradeLoginInfoKey. A report like {false, 40.0, ...} just pushes
                    // progress.
                    KnDataCenter.SetAccountConnectStatus(KnDataCenter.GetFirstTradeLoginInfoKey(), true);
                    KnReceiveData.PushTradeConnected();

                    // Each completed load sends the settlement-confirmation query, but only while
                    // the query is enabled and no confirmation has been recorded.
                    // ReceiveRspConfirmSettlement handles the answer.
                    if (KnDataCenter.isQrySettlementConfirm && !KnDataCenter.RspSettlementConfirm)
                    {
                        KnTradeApi.KNRspQryConfirmSelementInfo();
                    }
                }
            }
            else if (data.message == KnDataMessage.ORDERDETAIL)
            {
                // Order records arrive both as order pushes and as order-insert replies. Both
                // kinds are stored under the key from GetOrderFieldKey and then pushed.
                KNTOrderField info = (KNTOrderField)data.data;
                KnDataCenter.SetOrderField(KnDataCenter.GetOrderFieldKey(info), info);
                KnReceiveData.PushOrder(info);
                if (info.orderStatus == KNTOrderStatus.KN_CANCEL)//如果状态是全部撤单，则要发撤单回报
                {
                    // The cancel report is built from the order itself: ErrorID 0, an empty
                    // message, the order's account and index, and its requestID. Only the
                    // KN_CANCEL status produces it; orders in other statuses are only stored and
                    // pushed.
                    KNTRspInfoField rsp = new KNTRspInfoField() { ErrorID = 0, ErrorMsg = "" };
                    KNTCancelOrderRespField cfield = new KNTCancelOrderRespField() { subAccountID = info.subAccountID, orderIndex = info.orderIndex };
                    KnReceiveData.PushCancelOrderAction(cfield, rsp, info.requestID);
                }
            }
            else if (data.message == KnDataMessage.ORDERACTION)
            {
                return;
            }
            else if (data.message == KnDataMessage.TRADEDETAIL)
            {
                // Trade details are stored under GetTradeDetailFieldKey and then pushed. The
                // instrument weights for a trade were already changed in ReceiveRtnTrade.
                KNTTradeField info = (KNTTradeField)data.data;
                KnDataCenter.SetTradeDetailField(KnDataCenter.GetTradeDetailFieldKey(info), info);
                KnReceiveData.PushTradeDetail(info);
            }
            else if (data.message == KnDataMessage.TRADETOTAL)
            {
                // Trade totals use the same store-then-push order, keyed by GetTradeTotalFieldKey.
                KNTTradeTotalField info = (KNTTradeTotalField)data.data;
                KnDataCenter.SetTradeTotalField(KnDataCenter.GetTradeTotalFieldKey(info), info);
                KnReceiveData.PushTradeTotal(info);
            }
            else if (data.message == KnDataMessage.POSITIONTOTAL)
            {
                // Position totals are stored under the key from GetPositionFieldKey before
                // listeners are told.
                KNTPositionTotalField info = (KNTPositionTotalField)data.data;
                string key = KnDataCenter.GetPositionFieldKey(info);
                KnDataCenter.SetPositionField(key, info);
                KnReceiveData.PushPositionTotal(info);
            }
            else if (data.message == KnDataMessage.SUBFUNDDETAIL)
            {
                // Fund pushes, account-info changes and notices are queued on syncStatusData by
                // their callbacks, so this branch and the next two just return.
                return;
            }
            else if (data.message == KnDataMessage.SUBACOUNTINFOCHANGE)
            {
                return;
            }
            else if (data.message == KnDataMessage.NOTICE)
            {
                return;
            }
            else if (data.message == KnDataMessage.MONITORLINE)
            {
                KNTMonitorLineField info = (KNTMonitorLineField)data.data;
                KnDataCenter.SetMonitorLineField(KnDataCenter.GetMonitorLineFieldKey(info), info);
                KnReceiveData.PushMonitorLine(info);
            }
            else if (data.message == KnDataMessage.EDITSUBPASSWORD)//修改密码
            {
                // Password-change results go straight to listeners and are not stored in
                // KnDataCenter. errorData carries the outcome.
                KnReceiveData.PushModifyPassword((KNTUserPasswordUpdateField)data.data, (KNTRspInfoField)data.errorData);
            }
            else if (data.message == KnDataMessage.AVAILABLEOPENVOLUME)//可开手数
            {
                // Available-volume results are also passed on unstored, together with their
                // response.
                KnReceiveData.PushAvailableOpenVolume((KNTAvailableOpenVolume)data.data, (KNTRspInfoField)data.errorData);
            }
            else if (data.message == KnDataMessage.CONFIRMSETTLEMENTINFO)//查询结算单确认情况
            {
                // This branch and the next two pass settlement replies to listeners. Where a reply
                // affects RspSettlementConfirm, its callback has already updated the flag before
                // queueing.
                KNTQryConfirmSettlementInfoRespField rspInfoData = (KNTQryConfirmSettlementInfoRespField)data.data;
                KnReceiveData.PushQryConfirmSettlementInfo(rspInfoData, (KNTRspInfoField)data.errorData);
            }
            else if (data.message == KnDataMessage.SETTLEMENTCONFIRM)//查询结算单信息
            {
                KNTQrySettlementInfoRespField rspInfoData = (KNTQrySettlementInfoRespField)data.data;
                KnReceiveData.PushSettlementInfo(rspInfoData, (KNTRspInfoField)data.errorData);
            }
            else if (data.message == KnDataMessage.CONFIRMSETTLEMENT)//确认结算单
            {
                KNTConfirmSettlementInfoRespField rspInfoData = (KNTConfirmSettlementInfoRespField)data.data;
                KnReceiveData.PushConfirmSettlementInfo(rspInfoData, (KNTRspInfoField)data.errorData);
            }
            else if (data.message == KnDataMessage.RSPSUBACCOUNTFUDN)//查询子账户资金
            {
                // Fund query results are only pushed. The SUBFUNDDETAIL push, by contrast, is also
                // stored through SetSubAccountFund on the status queue.
                KnReceiveData.PushRspSubAccountFund((KNTTradingAccountField)data.data);
            }
            else if (data.message == KnDataMessage.EXCHANGERATE)//查询汇率
            {
                // Exchange rates are stored under GetExchangeRateFieldKey, then pushed with their
                // response.
                var info = (KNTExchangeRateField)data.data;
                KnDataCenter.SetExchangeRateField(KnDataCenter.GetExchangeRateFieldKey(info), info);
                KnReceiveData.PushExchangeRate((KNTExchangeRateField)data.data, (KNTRspInfoField)data.errorData);
            }
            else if (data.message == KnDataMessage.EXCHANGESTATUS)//交易所实时状态
            {
                // Exchange status records are stored under GetExchangeStatusFieldKey before the
                // push, and the item carries no response.
                var info = (KNTExchangeStatusField)data.data;
                KnDataCenter.SetExchangeStatusField(KnDataCenter.GetExchangeStatusFieldKey(info), info);
                KnReceiveData.PushExchangeStatus((KNTExchangeStatusField)data.data);
            }
        }

        /// <summary>
        /// Applies one status-queue item. Disconnect and connect change every account's connected
        /// flag together. Fund, account-info, notice and monitor-line records are stored in
        /// KnDataCenter before being pushed. A kind without a case is ignored.
        /// </summary>
        private static void AnalysisServerStatusData(ServerData data)
        {
            switch (data.message)
            {
                case KnDataMessage.DISCONNECT:
                    // A disconnect first clears stored notices, then marks every account
                    // disconnected, and only then pushes the event, so listeners see the updated
                    // state.
                    KnDataCenter.ClearNotice();
                    KnDataCenter.SetAllAccountConnectStatus(false);
                    KnReceiveData.PushTradeDisConnected();
                    break;
                case KnDataMessage.CONNECTED:
                    // A reconnect marks all accounts connected, whereas a completed login load
                    // marks only the first login key.
                    KnDataCenter.SetAllAccountConnectStatus(true);
                    KnReceiveData.PushTradeConnected();
                    break;
                case KnDataMessage.SUBFUNDDETAIL:
                    // Pushed fund records are kept in KnDataCenter under GetSubAccountFundKey
                    // before listeners hear of them.
                    KNTTradingAccountField info = (KNTTradingAccountField)data.data;
                    KnDataCenter.SetSubAccountFund(KnDataCenter.GetSubAccountFundKey(info), info);
                    KnReceiveData.PushSubFund(info);
                    break;
                case KnDataMessage.SUBACOUNTINFOCHANGE:
                    // An account-info change may apply the KN_FP_SIMULATE_ARBITRAGE override. It
                    // then records the type through SetFirstTradeAccountType and the name for the
                    // subAccountID, and finally pushes the record.
                    KNTSubAccountInfoChangedField aInfo = (KNTSubAccountInfoChangedField)data.data;
                    //20170905 套利/投机账户特殊处理
                    if (aInfo.accountType == KNTAccountType.KN_FP_SIMULATE_ARBITRAGE)
                    {
                        // These are the same eight settings and the same ASK_BID_SYNTHESIS value
                        // as at login. Only this account type touches sysConfig, and nothing in
                        // this case resets the settings for other types.
                        KnDataCenter.sysConfig.tCutInstrumentPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.lClosePriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.lRPositionPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.lLPositionPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktBuyOpenPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktSellOpenPriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktBuyClosePriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                        KnDataCenter.sysConfig.ktSellClosePriceType = KNTPriceType.ASK_BID_SYNTHESIS;
                    }
                    //20170905 套利/投机账户特殊处理 end
                    KnDataCenter.SetFirstTradeAccountType(aInfo.accountType);
                    KnDataCenter.SetTradingSubAccountName(aInfo.subAccountID, aInfo.subAccountName);
                    KnReceiveData.PushSubAccountInfo((KNTSubAccountInfoChangedField)data.data);
                    break;
                case KnDataMessage.NOTICE:
                    // Notices are added through SetNoticeField, and the DISCONNECT case clears
                    // them with ClearNotice.
                    KNTNoticeField nInfo = (KNTNoticeField)data.data;
                    KnDataCenter.SetNoticeField(nInfo);
                    KnReceiveData.PushNotice(nInfo);
                    break;
                case KnDataMessage.MONITORLINE:
                    // Monitor lines come to this queue from ReceiveRtnMonitorLine and are stored
                    // under GetMonitorLineFieldKey before the push.
                    KNTMonitorLineField info1 = (KNTMonitorLineField)data.data;
                    KnDataCenter.SetMonitorLineField(KnDataCenter.GetMonitorLineFieldKey(info1), info1);
                    KnReceiveData.PushMonitorLine(info1);
                    break;
            }
        }

        #endregion

        #region 处理回调数据

        /// <summary>
        /// 前置断开
        /// </summary>
        public static void ReceiveDisConnected()
        {
            // Only queues a payload-free DISCONNECT marker; the account state changes later on the
            // status worker. The log is written after the lock is released.
            lock (syncStatusData)
            {
                ServerData data = new ServerData();
                data.message = KnDataMessage.DISCONNECT;
                syncStatusData.Add(data);
            }
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "前置断开");
        }

        /// <summary>
        /// 前置连接
        /// </summary>
        public static void ReceiveConnected()
        {
            // Queues a CONNECTED marker for the status worker, in the same way ReceiveDisConnected
            // queues its marker.
            lock (syncStatusData)
            {
                ServerData data = new ServerData();
                data.message = KnDataMessage.CONNECTED;
                syncStatusData.Add(data);
            }
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "前置连接");
        }
        
        /// <summary>
        /// Handles the login reply. Each pointer is optional, a missing part becomes a default
        /// struct, and only a call with neither pointer is dropped. Both parts travel as one
        /// SUBLOGIN item, so AnalysisServerData can judge success from the response.
        /// </summary>
        public static void ReceiveRspLogin(IntPtr loginInfo, IntPtr pRspInfo, int nRequestID, bool bIsLast)
        {
            if (pRspInfo == IntPtr.Zero && loginInfo == IntPtr.Zero)
            {
                return;
            }

            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                // Marshal.PtrToStructure copies the native block into a managed struct, so nothing
                // queued depends on the native buffer after the callback returns. ErrorMsg is then
                // re-read through KnMemHelper.ByteChangeToUtf8, overwriting the marshalled string.
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "登陆响应 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            KNTTradeLoginField loginField = new KNTTradeLoginField();
            if (loginInfo != IntPtr.Zero)
            {
                loginField = (KNTTradeLoginField)Marshal.PtrToStructure(loginInfo, typeof(KNTTradeLoginField));
                // The account name is also re-read through ByteChangeToUtf8, while the other
                // string fields keep what the marshaller decoded.
                loginField.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 45, loginInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "登陆响应：服务时间:{0},登陆时间:{1},brokerID:{2},账号:{3},账号名称:{4},账号类型:{5},前置编号:{6},会话编号:{7}",
                            loginField.tradeDay, loginField.loginTime, loginField.brokerID, loginField.subAccountID, loginField.subAccountName,
                            KnEnumReflection.ReflectionAccountType(loginField.accountType), loginField.frontID, loginField.sessionID);
            }

            // The queued item always has both data and errorData set, which the SUBLOGIN branch
            // casts back.
            lock (syncData)
            {
                ServerData data = new ServerData();
                data.data = loginField;
                data.errorData = rspField;
                data.message = KnDataMessage.SUBLOGIN;
                syncData.Add(data);
            }
        }

        /// <summary>
        /// Handles the logout reply, which is queued as SUBLOGOUT even without pRspInfo; a default
        /// response is queued in that case.
        /// </summary>
        public static void ReceiveRspLogout(IntPtr pRspInfo, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "登出响应 rsp：错误编号:{0},错误信息:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            lock (syncData)
            {
                ServerData data = new ServerData();
                data.errorData = rspField;
                data.message = KnDataMessage.SUBLOGOUT;
                syncData.Add(data);
            }
        }

        /// <summary>
        /// Handles login load progress. The status text comes from the one-argument
        /// ByteChangeToUtf8 overload and stays empty for a null statusInfo. The three values are
        /// boxed in an order the SUBLOGINSTATUS branch reads by index, so that order must be kept.
        /// </summary>
        public static void ReceiveRtnLoadStatus(bool isCompleted, double percent, IntPtr statusInfo)
        {
            string errMsg = string.Empty;
            if (statusInfo != IntPtr.Zero)
            {
                errMsg = KnMemHelper.ByteChangeToUtf8(statusInfo);
            }
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "登陆进度 是否完成:{0},完成进度:{1},状态信息:{2}", isCompleted, percent, errMsg);

            lock (syncData)
            {
                ServerData data = new ServerData();
                data.data = new object[] { isCompleted, percent, errMsg };
                data.message = KnDataMessage.SUBLOGINSTATUS;
                syncData.Add(data);
            }
        }

        /// <summary>
        /// Handles an order push, and a null pointer is ignored. Otherwise the order is copied, its
        /// account name, exchange name and status text are re-read through ByteChangeToUtf8, and it
        /// is queued as ORDERDETAIL without a response.
        /// </summary>
        public static void ReceiveRtnOrder(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTOrderField info = (KNTOrderField)Marshal.PtrToStructure(data, typeof(KNTOrderField));

            info.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 17, data);
            info.exchangeName = KnMemHelper.ByteChangeToUtf8(32, 49, data);
            info.orderStatusMsg = KnMemHelper.ByteChangeToUtf8(81, 146, data);
            // An empty insertTime is filled from the local clock as HH:mm:ss, such as 14:05:30, so
            // the stored order always shows a time.
            if (info.insertTime == string.Empty)
            {
                info.insertTime = DateTime.Now.ToString("HH:mm:ss");
            }
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "委托回报 报单编号:{0},账户代码:{1},账户名称:{2},交易所名称:{3},合约代码:{4},操作员代码:{5},报单价格条件:{6},方向:{7},开平:{8},投保:{9},限价价格:{10},数量:{11},成交量类型:{12},报单状态:{13},状态信息:{14},滑点:{15},成交均价:{16},冻结手续费:{17},冻结保证金:{18},用户强平标志:{19},报单类型:{20},今成交数量:{21},剩余数量:{22},报单日期:{23},委托时间:{24},前置id:{25},会话id:{26},请求id:{27}",
                info.orderIndex, info.subAccountID, info.subAccountName, info.exchangeName, info.instrumentID, info.operatorID, KnEnumReflection.ReflectionRspOrderPriceType(info.orderPriceType),
                KnEnumReflection.ReflectionDirection(info.direction), KnEnumReflection.ReflectionOffset(info.offsetFlag), KnEnumReflection.ReflectionHedgeFlag(info.hedgeFlag),
                info.limitPrice, info.volumeTotalOriginal, info.volumeCondition, KnEnumReflection.ReflectionOrderStatus(info.orderStatus), info.orderStatusMsg, info.priceDiffer, info.tradeAvgPrice,
                info.frozenCommission, info.frozenMargin, info.userForceClose, info.orderType, info.volumeTraded, info.volumeTotal, info.insertDate, info.insertTime, info.frontID, info.sessionID, info.requestID);

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.ORDERDETAIL;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles a trade push. The trade is copied, logged and queued as TRADEDETAIL, and then
        /// instrument weights in KnCacheCenter are adjusted right here in the callback rather than
        /// on the worker.
        /// </summary>
        public static void ReceiveRtnTrade(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTTradeField info = (KNTTradeField)Marshal.PtrToStructure(data, typeof(KNTTradeField));

            info.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 17, data);
            info.exchangeName = KnMemHelper.ByteChangeToUtf8(32, 49, data);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "成交回报 报单编号:{0},账户代码:{1},账户名称:{2},交易所名称:{3},合约代码:{4},操作员代码:{5},成交编号:{6},方向:{7},开平:{8},投保:{9},价格:{10},手数:{11},成交日期:{12},成交时间:{13},成交类型:{14},手续费:{15},序列号:{16},用户强平标志:{17},请求id:{18}",
                info.orderIndex, info.subAccountID, info.subAccountName, info.exchangeName, info.instrumentID, info.operatorID, info.tradeID,
                KnEnumReflection.ReflectionDirection(info.direction), KnEnumReflection.ReflectionOffset(info.offsetFlag), KnEnumReflection.ReflectionHedgeFlag(info.hedgeFlag),
                info.price, info.volume, info.tradeDate, info.tradeTime, KnEnumReflection.ReflectionTradeType(info.tradeType), info.commission,
                info.sequenceNo, info.userForceClose, info.requestID);

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.TRADEDETAIL;
                syncData.Add(sData);
            }
            // Weights change only while the trade's subAccountID is marked connected and
            // GetInstrumentInfo fills inData. A trade seen before the connect status is processed,
            // or one for an unknown instrument, changes nothing.
            if (KnDataCenter.GetAccountConnectStatus(info.subAccountID))
            {
                KNInstrumentField inData = new KNInstrumentField();
                if (KnDataCenter.GetInstrumentInfo(info.instrumentID, ref inData))
                {

                    // Adds 1 to the instrument's weight under six codes, in the order 1, 7, 2, 3,
                    // 4, 6. The IDs passed come from the looked-up instrument, not from the trade
                    // record.
                    KnCacheCenter.WeightAdjust(inData.szExchangeID, inData.szProductID, inData.szInstrumentID, 1, 1);
                    KnCacheCenter.WeightAdjust(inData.szExchangeID, inData.szProductID, inData.szInstrumentID, 7, 1);
                    KnCacheCenter.WeightAdjust(inData.szExchangeID, inData.szProductID, inData.szInstrumentID, 2, 1);
                    KnCacheCenter.WeightAdjust(inData.szExchangeID, inData.szProductID, inData.szInstrumentID, 3, 1);
                    KnCacheCenter.WeightAdjust(inData.szExchangeID, inData.szProductID, inData.szInstrumentID, 4, 1);
                    KnCacheCenter.WeightAdjust(inData.szExchangeID, inData.szProductID, inData.szInstrumentID, 6, 1);
                }
            }
        }

        /// <summary>
        /// Handles a trade-total push: it is copied, logged and queued as TRADETOTAL. No strings
        /// are re-read, so all fields keep the marshaller's decoding.
        /// </summary>
        public static void ReceiveRtnTradeTotal(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTTradeTotalField info = (KNTTradeTotalField)Marshal.PtrToStructure(data, typeof(KNTTradeTotalField));
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "成交汇总 账户代码:{0},交易所代码:{1},品种代码:{2},合约代码:{3},方向:{4},开平:{5},投保:{6},价格:{7},手数:{8},手续费:{9}",
                info.subAccountID, info.exchangeID, info.productID, info.instrumentID,
                KnEnumReflection.ReflectionDirection(info.direction), KnEnumReflection.ReflectionOffset(info.offsetFlag), KnEnumReflection.ReflectionHedgeFlag(info.hedgeFlag),
                info.avgPrice, info.volume, info.Commission);
            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.TRADETOTAL;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles a position-total push. The name fields are re-read and the record is logged
        /// under the RtnPosition category rather than INFO, then queued as POSITIONTOTAL.
        /// </summary>
        public static void ReceiveRtnPositionTotal(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTPositionTotalField info = (KNTPositionTotalField)Marshal.PtrToStructure(data, typeof(KNTPositionTotalField));
            info.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 13, data);
            info.exchangeName = KnMemHelper.ByteChangeToUtf8(32, 45, data);
            IxveZa.Write(IxveZaEnum.RtnPosition, KnFuncHelp.GetLogPrefix("TradeApi") + "持仓汇总 账户代码:{0},账户名称:{1},交易所名称:{2},品种代码:{3},合约代码:{4},持仓多空方向:{5},投保:{6},昨持仓:{7},今持仓:{8},占用保证金:{9},逐日盈亏:{10},逐笔盈亏:{11},可平量:{12},最新价:{13},开仓均价:{14},持仓均价:{15},今可平量:{16},昨可平量:{17}",
                info.subAccountID, info.subAccountName, info.exchangeName, info.productID, info.instrumentID, KnEnumReflection.ReflectionSide(info.side), KnEnumReflection.ReflectionHedgeFlag(info.hedgeFlag),
                info.ydPosition, info.tdPosition, info.useMargin, info.positionProfit, info.traitProfit, info.closableVolume, info.lastPrice, info.openAvgPrice, info.avgPrice, info.tdClosableVolume, info.ydClosableVolume);

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.POSITIONTOTAL;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles a fund push, which goes unlogged to syncStatusData as SUBFUNDDETAIL. The status
        /// worker stores it and then pushes it.
        /// </summary>
        public static void ReceiveRtnSubaccountFund(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTTradingAccountField info = (KNTTradingAccountField)Marshal.PtrToStructure(data, typeof(KNTTradingAccountField));
            info.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 13, data);
            lock (syncStatusData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.SUBFUNDDETAIL;
                syncStatusData.Add(sData);
            }
        }

        /// <summary>
        /// Handles an account-info push. The name is re-read, the type is logged by its reflected
        /// label, and the record is queued on syncStatusData, where it may change the sysConfig
        /// price types.
        /// </summary>
        public static void ReceiveRtnAccountInfo(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTSubAccountInfoChangedField info = (KNTSubAccountInfoChangedField)Marshal.PtrToStructure(data, typeof(KNTSubAccountInfoChangedField));
            info.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 27, data);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "账户信息推送 账户代码:{0},账户名称:{1},账户类型 :{2}",
                info.subAccountID, info.subAccountName, KnEnumReflection.ReflectionAccountType(info.accountType));
            lock (syncStatusData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.SUBACOUNTINFOCHANGE;
                syncStatusData.Add(sData);
            }
        }

        /// <summary>
        /// Handles a notice push. noticeCentent is re-read through ByteChangeToUtf8 before the
        /// notice is logged and queued on syncStatusData.
        /// </summary>
        public static void ReceiveRtnNotice(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTNoticeField info = (KNTNoticeField)Marshal.PtrToStructure(data, typeof(KNTNoticeField));
            info.noticeCentent = KnMemHelper.ByteChangeToUtf8(501, 1, data);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "消息通知 通知消息类型:{0},消息内容:{1}", info.noticeType, info.noticeCentent);
            lock (syncStatusData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.NOTICE;
                syncStatusData.Add(sData);
            }
        }

        /// <summary>
        /// Handles a monitor-line push. Its adjustPosition and forbidOpen values are logged by
        /// their reflected labels, then the record is queued on syncStatusData as MONITORLINE.
        /// </summary>
        public static void ReceiveRtnMonitorLine(IntPtr data)
        {
            if (data == IntPtr.Zero)
                return;
            KNTMonitorLineField info = (KNTMonitorLineField)Marshal.PtrToStructure(data, typeof(KNTMonitorLineField));

            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "风控线通知 账户代码:{0},风控线:{1},调整仓位方式:{2},禁止开仓标识:{3}", info.subAccountID, info.monitorLine, KnEnumReflection.ReflectionAdjustPosition(info.adjustPosition), KnEnumReflection.ReflectionMonitorTradeRight(info.forbidOpen));

            lock (syncStatusData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.message = KnDataMessage.MONITORLINE;
                syncStatusData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the order-insert reply. Order and response are each optional. A call with
        /// neither is dropped, as is an order with zero volumeTotalOriginal or an empty
        /// subAccountID. What remains is queued as ORDERDETAIL like an order push, so it is stored
        /// and pushed as an order.
        /// </summary>
        public static void ReceiveRspOrderInsert(IntPtr order, IntPtr pRspInfo, int nRequestID, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "委托回报 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            KNTOrderField info = new KNTOrderField();
            if (order != IntPtr.Zero)
            {
                info = (KNTOrderField)Marshal.PtrToStructure(order, typeof(KNTOrderField));
                info.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 17, order);
                info.exchangeName = KnMemHelper.ByteChangeToUtf8(32, 49, order);
                info.orderStatusMsg = KnMemHelper.ByteChangeToUtf8(81, 146, order);
                if (info.insertTime == string.Empty)
                {
                    info.insertTime = DateTime.Now.ToString("HH:mm:ss");
                }
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "委托回报 报单编号:{0},账户代码:{1},账户名称:{2},交易所名称:{3},合约代码:{4},操作员代码:{5},报单价格类型:{6},方向:{7},开平:{8},投保:{9},限价价格:{10},数量:{11},成交量类型:{12},报单状态:{13},状态信息:{14},滑点:{15},成交均价:{16},冻结手续费:{17},冻结保证金:{18},用户强平标志:{19},报单类型:{20},今成交数量:{21},剩余数量:{22},报单日期:{23},委托时间:{24},请求id:{25}",
                info.orderIndex, info.subAccountID, info.subAccountName, info.exchangeName, info.instrumentID, info.operatorID, KnEnumReflection.ReflectionRspOrderPriceType(info.orderPriceType),
                KnEnumReflection.ReflectionDirection(info.direction), KnEnumReflection.ReflectionOffset(info.offsetFlag), KnEnumReflection.ReflectionHedgeFlag(info.hedgeFlag),
                info.limitPrice, info.volumeTotalOriginal, info.volumeCondition, KnEnumReflection.ReflectionOrderStatus(info.orderStatus), info.orderStatusMsg, info.priceDiffer, info.tradeAvgPrice,
                info.frozenCommission, info.frozenMargin, info.userForceClose, info.orderType, info.volumeTraded, info.volumeTotal, info.insertDate, info.insertTime, info.requestID);
            }
            // An order rejected by the next check has already been logged here, whereas a call
            // with neither pointer logs nothing.
            if (pRspInfo == IntPtr.Zero && order == IntPtr.Zero)
            {
                return;
            }

            // A reply without an order gets a default order and bypasses this check. For instance,
            // a rejection with ErrorID 5 and no order is still queued, with a blank order and the
            // error.
            if (order != IntPtr.Zero && (info.volumeTotalOriginal == 0 || info.subAccountID == string.Empty))
            {
                return;
            }

            // The queued status text is replaced by the response's ErrorMsg. When pRspInfo is
            // missing, the default response's message is used.
            info.orderStatusMsg = rspField.ErrorMsg;
            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = info;
                sData.errorData = rspField;
                sData.message = KnDataMessage.ORDERDETAIL;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the cancel reply, queued as ORDERACTION with the response. It is the only
        /// handler that copies nRequestID onto its queued item. If both pointers are null, default
        /// structs are queued.
        /// </summary>
        public static void ReceiveRspOrderAction(IntPtr pCancelInfo, IntPtr pRspInfo, int nRequestID, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "撤单回报 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            KNTCancelOrderRespField cancelInfo = new KNTCancelOrderRespField();

            if (pCancelInfo != IntPtr.Zero)
            {
                cancelInfo = (KNTCancelOrderRespField)Marshal.PtrToStructure(pCancelInfo, typeof(KNTCancelOrderRespField));
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = cancelInfo;
                sData.requestID = nRequestID;
                sData.errorData = rspField;
                sData.message = KnDataMessage.ORDERACTION;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the password-change reply. It logs only the account code, then queues
        /// EDITSUBPASSWORD unless both pointers are null.
        /// </summary>
        public static void ReceiveRspModifyPassword(IntPtr pUserPasswordUpdate, IntPtr pRspInfo, int nRequestID, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "修改密码 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }
            KNTUserPasswordUpdateField rspInfoSubAccount = new KNTUserPasswordUpdateField();
            if (pUserPasswordUpdate != IntPtr.Zero)
            {
                rspInfoSubAccount = (KNTUserPasswordUpdateField)Marshal.PtrToStructure(pUserPasswordUpdate, typeof(KNTUserPasswordUpdateField));
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "修改密码 账户代码:{0}", rspInfoSubAccount.subAccountID);
            }
            if (pRspInfo == IntPtr.Zero && pUserPasswordUpdate == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspInfoSubAccount;
                sData.errorData = rspField;
                sData.message = KnDataMessage.EDITSUBPASSWORD;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the available-open-volume reply. A missing part becomes a default struct, and a
        /// call with neither pointer is dropped.
        /// </summary>
        public static void ReceiveRspAvailableOpenVolume(IntPtr availableOpenVolume, IntPtr pRspInfo, int nRequestID, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                // The response is logged only for a non-zero ErrorID, so a successful check logs
                // only the volume line below.
                if (rspField.ErrorID != 0)
                {
                    IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "可开手数 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
                }
            }

            KNTAvailableOpenVolume volume = new KNTAvailableOpenVolume();
            if (availableOpenVolume != IntPtr.Zero)
            {
                volume = (KNTAvailableOpenVolume)Marshal.PtrToStructure(availableOpenVolume, typeof(KNTAvailableOpenVolume));
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "可开手数 合约代码:{0},投保:{1},买可开:{2},卖可开:{3}", volume.instrumentID, KnEnumReflection.ReflectionHedgeFlag(volume.hedgeFlag), volume.buyOpenVolume, volume.sellOpenVolume);
            }
            if (pRspInfo == IntPtr.Zero && availableOpenVolume == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = volume;
                sData.errorData = rspField;
                sData.message = KnDataMessage.AVAILABLEOPENVOLUME;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the reply to the settlement-confirmation status query. Its decision runs in the
        /// callback, ahead of the null check. isConfirm '1' records the day as confirmed. Any other
        /// value sends the confirmation request when isConfirmSettlement is set, including the
        /// default char left by a null settlementPtr.
        /// </summary>
        public static void ReceiveRspConfirmSettlement(IntPtr settlementPtr, IntPtr pRspInfo, bool isLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询结算单确认信息响应 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            KNTQryConfirmSettlementInfoRespField rspInfo = new KNTQryConfirmSettlementInfoRespField();
            if (settlementPtr != IntPtr.Zero)
            {
                rspInfo = (KNTQryConfirmSettlementInfoRespField)Marshal.PtrToStructure(settlementPtr, typeof(KNTQryConfirmSettlementInfoRespField));
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询结算单确认信息响应 是否确认过:{0},交易日:{1},账户代码:{2}", rspInfo.isConfirm, rspInfo.confirmDay, rspInfo.subAccountID);
            }

            // For example, isConfirm '0' with isConfirmSettlement true calls
            // KNReqConfirmSettlementInfo. Its reply reaches ReceiveRspConfirmSettlementInfo, which
            // then sets RspSettlementConfirm.
            if (rspInfo.isConfirm == '1')
            {
                KnDataCenter.RspSettlementConfirm = true;
            }else
            {
                if (KnDataCenter.isConfirmSettlement)
                {
                    KnTradeApi.KNReqConfirmSettlementInfo();
                }
            }

            // The confirmation request may already have been sent above even though both pointers
            // are null and nothing is queued.
            if (pRspInfo == IntPtr.Zero && settlementPtr == IntPtr.Zero)
            {
                return;
            }



            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspInfo;
                sData.errorData = rspField;
                sData.message = KnDataMessage.CONFIRMSETTLEMENTINFO;
                syncData.Add(sData);
            }

        }

        /// <summary>
        /// Handles the settlement info reply. It is queued under the kind SETTLEMENTCONFIRM, which
        /// AnalysisServerData sends to PushSettlementInfo.
        /// </summary>
        public static void ReceiveRspSettlementInfo(IntPtr settlement, IntPtr pRspInfo, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询结算单信息响应 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            KNTQrySettlementInfoRespField rspInfo = new KNTQrySettlementInfoRespField();
            if (settlement != IntPtr.Zero)
            {
                rspInfo = (KNTQrySettlementInfoRespField)Marshal.PtrToStructure(settlement, typeof(KNTQrySettlementInfoRespField));
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询结算单信息响应 交易日:{0},账户代码:{1},序号:{2},结算单长度:{3}", rspInfo.tradingDay, rspInfo.subAccountID, rspInfo.sequenceNo, rspInfo.contentLength);
            }

            if (pRspInfo == IntPtr.Zero && settlement == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspInfo;
                sData.errorData = rspField;
                sData.message = KnDataMessage.SETTLEMENTCONFIRM;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the reply to the confirmation request. A present confirmInfo sets
        /// RspSettlementConfirm straight away, before queueing and whatever the ErrorID, so later
        /// completed loads stop sending the query.
        /// </summary>
        public static void ReceiveRspConfirmSettlementInfo(IntPtr confirmInfo, IntPtr pRspInfo, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "确认结算单响应 rsp：ErrorID:{0},ErrorMsg:{1}", rspField.ErrorID, rspField.ErrorMsg);
            }

            KNTConfirmSettlementInfoRespField rspInfo = new KNTConfirmSettlementInfoRespField();
            if (confirmInfo != IntPtr.Zero)
            {
                rspInfo = (KNTConfirmSettlementInfoRespField)Marshal.PtrToStructure(confirmInfo, typeof(KNTConfirmSettlementInfoRespField));
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "确认结算单响应 确认日期:{0},账户代码:{1}", rspInfo.confirmDay, rspInfo.subAccountID);
                KnDataCenter.RspSettlementConfirm = true;
            }
            if (pRspInfo == IntPtr.Zero && confirmInfo == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspInfo;
                sData.errorData = rspField;
                sData.message = KnDataMessage.CONFIRMSETTLEMENT;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the fund query reply, which has no response info. A null pointer queues nothing.
        /// Otherwise the record is logged in full and queued as RSPSUBACCOUNTFUDN, which is pushed
        /// but never stored.
        /// </summary>
        public static void ReceiveRspSubAccountFund(IntPtr rspSubAccountFund)
        {
            KNTTradingAccountField rspField = new KNTTradingAccountField();
            if (rspSubAccountFund != IntPtr.Zero)
            {
                rspField = (KNTTradingAccountField)Marshal.PtrToStructure(rspSubAccountFund, typeof(KNTTradingAccountField));
                rspField.subAccountName = KnMemHelper.ByteChangeToUtf8(32, 13, rspSubAccountFund);
                IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("TradeApi") + "查询资金响应 账户代码:{0},账户名称:{1},入金金额:{2},出金金额:{3},冻结保证金:{4},冻结手续费:{5},当前保证金总额:{6},手续费:{7},平仓盈亏:{8},持仓盈亏:{9},可用资金:{10},可取资金:{11},静态权益:{12},动态权益:{13},风险度:{14},交易状态:{15},币种代码:{16},昨日准备金:{17},昨信用资金:{18},信用资金:{19}",
                    rspField.subAccountID, rspField.subAccountName, rspField.deposit, rspField.withdraw, rspField.frozenMargin, rspField.frozenCommission, rspField.currMargin, rspField.commission,
                    rspField.closeProfit, rspField.positionProfit, rspField.available, rspField.withdrawQuota, rspField.totayStaticFund, rspField.totayDynamicFund, rspField.riskRate,
                    rspField.tradeRight, rspField.currencyID, rspField.preBalance, rspField.preCredit, rspField.credit);
            }

            if (rspSubAccountFund == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspField;
                sData.message = KnDataMessage.RSPSUBACCOUNTFUDN;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles the exchange rate reply, and this handler writes no log line. A missing part
        /// becomes a default struct, and a call with neither pointer is dropped.
        /// </summary>
        public static void ReceiveRspExchangeRate(IntPtr exchangeRate, IntPtr pRspInfo, bool bIsLast)
        {
            KNTRspInfoField rspField = new KNTRspInfoField();
            if (pRspInfo != IntPtr.Zero)
            {
                rspField = (KNTRspInfoField)Marshal.PtrToStructure(pRspInfo, typeof(KNTRspInfoField));
                rspField.ErrorMsg = KnMemHelper.ByteChangeToUtf8(81, 4, pRspInfo);
            }
            KNTExchangeRateField rspInfo = new KNTExchangeRateField();
            if (exchangeRate != IntPtr.Zero)
            {
                rspInfo = (KNTExchangeRateField)Marshal.PtrToStructure(exchangeRate, typeof(KNTExchangeRateField));
            }

            if (pRspInfo == IntPtr.Zero && exchangeRate == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspInfo;
                sData.errorData = rspField;
                sData.message = KnDataMessage.EXCHANGERATE;
                syncData.Add(sData);
            }
        }

        /// <summary>
        /// Handles an exchange status push. productID and instrumentID are re-read through
        /// ByteChangeToUtf8, and a null pointer queues nothing.
        /// </summary>
        public static void ReceiveRtnExchangeStatus(IntPtr exchangeStatus)
        {

            KNTExchangeStatusField rspInfo = new KNTExchangeStatusField();
            if (exchangeStatus != IntPtr.Zero)
            {
                rspInfo = (KNTExchangeStatusField)Marshal.PtrToStructure(exchangeStatus, typeof(KNTExchangeStatusField));
                rspInfo.productID = KnMemHelper.ByteChangeToUtf8(31, 9, exchangeStatus);
                rspInfo.instrumentID = KnMemHelper.ByteChangeToUtf8(31, 49, exchangeStatus);
            }

            if (exchangeStatus == IntPtr.Zero)
            {
                return;
            }

            lock (syncData)
            {
                ServerData sData = new ServerData();
                sData.data = rspInfo;
                sData.message = KnDataMessage.EXCHANGESTATUS;
                syncData.Add(sData);
            }
        }
        #endregion

        #region 回调参数结构体

        /// <summary>
        /// With the default sequential layout, each delegate field marshals to a function pointer
        /// in declaration order. Reordering, inserting or removing a field therefore changes which
        /// native slot reaches which handler. Delegates placed here must also be kept reachable
        /// elsewhere, as the static On fields are, while native code may call them.
        /// </summary>
        public struct KnTradeApiCallback
        {
            public KnTradeCallBack.Connected onConnected;
            public KnTradeCallBack.Disconnected onDisconnected;
            public KnTradeCallBack.RspLogin onRspLogin;
            public KnTradeCallBack.RspLogout onRspLogout;
            /// <summary>
            /// This slot takes the RspQryConfirmSettlementInfo type, whose static instance
            /// OnRspQryConfirmSettlementInfo is bound to ReceiveRspConfirmSettlement.
            /// </summary>
            public KnTradeCallBack.RspQryConfirmSettlementInfo onQryRspConfirmSettlementInfo;
            public KnTradeCallBack.RspSettlementInfo onRspSettlementInfo;
            public KnTradeCallBack.RspConfirmSettlementInfo onRspConfirmSettlementInfo;
            public KnTradeCallBack.RspModifyPassword onRspModifyPassword;
            public KnTradeCallBack.RtnLoadStatus onRtnLoadStatus;
            public KnTradeCallBack.RtnMonitorLine onRtnMonitorLine;
            public KnTradeCallBack.RtnOrder onRtnOrder;
            public KnTradeCallBack.RtnTrade onRtnTrade;
            public KnTradeCallBack.RtnPositionTotal onRtnPositionTotal;
            public KnTradeCallBack.RtnSubaccountFund onRtnSubaccountFund;
            public KnTradeCallBack.RtnNotice onRtnNotice;
            public KnTradeCallBack.RtnAccountInfo onRtnAccountInfo;
            public KnTradeCallBack.RspSubAccountFund onRspSubAccountFund;
            public KnTradeCallBack.RspOrderInsert onRspOrderInsert;
            public KnTradeCallBack.RspOrderAction onRspOrderAction;
            public KnTradeCallBack.RspExchangeRate onRspExchangeRate;
            public KnTradeCallBack.RtnExchangeStatus onRtnExchangeStatus;
            public KnTradeCallBack.RspAvailableOpenVolume onRspAvailableOpenVolume;
        }
        #endregion

        #region 委托

        /// <summary>
        /// Each delegate type is marked Cdecl, so native code must call it with that convention.
        /// Its parameters must match the native callback exactly, or the arguments are read from
        /// the wrong places.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void Connected();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void Disconnected();

        /// <summary>
        /// Without a MarshalAs attribute, bool parameters in these signatures marshal as the
        /// default four-byte Win32 BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspAvailableOpenVolume(IntPtr availableOpenVolume, IntPtr pRspInfo, int nRequestID, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspConfirmSettlementInfo(IntPtr confirmInfo, IntPtr pRspInfo, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspExchangeRate(IntPtr exchangeRate, IntPtr pRspInfo, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspLogin(IntPtr loginInfo, IntPtr pRspInfo, int nRequestID, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspLogout(IntPtr pRspInfo, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspModifyPassword(IntPtr pUserPasswordUpdate, IntPtr pRspInfo, int nRequestID, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspOrderAction(IntPtr pCancelInfo, IntPtr pRspInfo, int nRequestID, bool bIsLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspOrderInsert(IntPtr order, IntPtr pRspInfo, int nRequestID, bool bIsLast);

        /// <summary>
        /// Its second parameter is named data, yet ReceiveRspConfirmSettlement receives it as
        /// pRspInfo and reads a response struct from it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspQryConfirmSettlementInfo(IntPtr settlementPtr, IntPtr data, bool isLast);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspSettlementInfo(IntPtr settlement, IntPtr pRspInfo, bool bIsLast);

        /// <summary>
        /// The fund query reply passes only the record pointer, with no response info and no last
        /// flag.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RspSubAccountFund(System.IntPtr rspSubAccountFund);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnAccountInfo(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnExchangeStatus(IntPtr exchangeStatus);

        /// <summary>
        /// The completion flag and percent come by value and the status text as a pointer, which
        /// ReceiveRtnLoadStatus decodes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnLoadStatus(bool isCompleted, double percent, IntPtr statusInfo);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnMonitorLine(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnNotice(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnOrder(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnPositionTotal(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnSubaccountFund(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnTrade(IntPtr data);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void RtnTradeTotal(IntPtr data);

        #endregion
    }
}
