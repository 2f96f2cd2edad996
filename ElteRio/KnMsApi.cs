/*
 * Wraps two native C libraries: lgsrvapi.dll for a login server and MSApi.dll for market data.
 * InitHandle has to run first; it builds callback structs from KnMsCallback delegates, copies each
 * into unmanaged memory and creates the two handles that the wrapper methods pass to the native
 * calls. Most request wrappers draw a number from a shared counter, pack a string or struct, call
 * MSApi.dll, record the call through IxveZa.Write and return that number. Instrument IDs found in
 * a dictionary of special instruments are replaced by their bound ID before they are sent.
 * Subscription entry points go to ISM.KnInstrumentSubcriptionManager, and the Impl methods make
 * the native calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DorriVik;
using System.Runtime.InteropServices;
using IxveZa;

namespace ElteRio
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// Ms封装类，主要提供DLL导入，数据结构封装、以及错误处理
    /// </summary>
    public class KnMsApi
    {
        /// <summary>
        /// Handle returned by KNLgSrvApiCreateHandle in InitHandle. Until InitHandle runs it holds
        /// the static default IntPtr.Zero, which is what KNConnectionLogin would pass.
        /// </summary>
        public static IntPtr KNApiLoginHandle;



        /// <summary>
        /// Handle returned by KNDtSrvApiCreateHandle in InitHandle. Every market-data wrapper below
        /// passes it as the first native argument, so those wrappers depend on InitHandle having
        /// run.
        /// </summary>
        public static IntPtr KNApiMarketHandle;

        #region 接口调用

        #region 登陆服务器

        /// <summary>
        /// Imports from lgsrvapi.dll use the Cdecl convention, and any string parameters are
        /// marshalled as ANSI. The pointer passed here is the unmanaged copy of the
        /// KNApiLoginCallback struct that InitHandle builds.
        /// </summary>
        [DllImport("lgsrvapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr KNLgSrvApiCreateHandle(IntPtr pCallback);

        [DllImport("lgsrvapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNLgSrvApiRelease(IntPtr handle);

        /// <summary>
        /// Returns an int that KNConnectionLogin discards.
        /// </summary>
        [DllImport("lgsrvapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KNLgSrvApiConnect(IntPtr handle, string host, int port);

        [DllImport("lgsrvapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KNLgSrvApiDisconnect(IntPtr handle);

        [DllImport("lgsrvapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNLgSrvApiBindUserData(IntPtr handle, IntPtr data);

        [DllImport("lgsrvapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr KNLgSrvApiGetUserData(IntPtr handle);

        #endregion

        #region 订阅行情C接口

        /// <summary>
        /// Imports from MSApi.dll share the same Cdecl/ANSI setup. The pointer passed here is the
        /// unmanaged copy of the KNDtSrvApiCallback struct built in InitHandle.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr KNDtSrvApiCreateHandle(IntPtr pCallback);

        /// <summary>
        /// Although the first parameter is named pCallback, KNDtSrvApiAdd passes KNApiMarketHandle
        /// in that position.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiAddHost(IntPtr pCallback, string szHost, int port);

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiDestroyHandle(IntPtr handle);

        /// <summary>
        /// Returns an int that KNConnectionMD discards before it returns 0.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KNDtSrvApiConnect(IntPtr handle);

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int KNDtSrvApiDisconnect(IntPtr handle);

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiBindUserData(IntPtr handle, IntPtr pData);

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr KNDtSrvApiGetUserData(IntPtr handle);

        // ========================================================================
        //  查询交易所、品种、合约
        // ========================================================================
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiQryExchange(IntPtr handle, int nReqID);

        /// <summary>
        /// Called only by KNReqQryProduct, with the exchange ID passed through unchanged.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiQryProduct(IntPtr handle,string szExchagneID, int nReqID);


        /// <summary>
        /// Without a MarshalAs attribute, the bool return is marshalled as a 4-byte Win32 BOOL.
        /// KNReqInstrument ignores it.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool KNDtSrvApiQryInstrument(IntPtr handle, string ExChangeID, string productID, int productClass, int nReqID);

        // ========================================================================
        //  订阅、退订行情
        // ========================================================================

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiSubMarketData(IntPtr handle, string pInstrument, int nReqID);

        /// <summary>
        /// Takes the ID after AdjustInstrumentId has been applied, just as the subscribe call does,
        /// so an unsubscribe targets the same ID that was subscribed.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiUnsubMarketData(IntPtr handle, string pInstrument, int nReqID);

        // ========================================================================
        //  查询历史分时数据
        // ========================================================================

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiQryHistoryData(IntPtr handle, IntPtr pHistoryData, int nReqID);

        // ========================================================================
        //  订阅、查询蜡烛数据
        // ========================================================================

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiSubCandlestickData(IntPtr handle, IntPtr pData, int nReqID);

        /// <summary>
        /// Like the subscribe and query imports next to it, this takes a pointer to a request
        /// struct that the caller allocates with AllocHGlobal and frees as soon as the call
        /// returns.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiUnsubCandlestickData(IntPtr handle, IntPtr pData, int nReqID);

        /// <summary>
        /// The struct at pData carries the unit, the type flags, the count and the time range
        /// assembled in KNReqQryCandlestickData.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiQryCandlestickData(IntPtr handle, IntPtr pData, int nReqID);

        // ========================================================================
        //  查询盘口成交明细
        // ========================================================================

        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiQryHistoryTradeDetail(IntPtr handle, IntPtr pData, int nReqID);

        /// <summary>
        /// The native side takes the exchange and contract IDs as two separate strings. level1 is
        /// marshalled as a 4-byte BOOL by default.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiSubMarketDepth(IntPtr handle, string exchangeId, string contractId, int reqId, int levels, bool level1);

        /// <summary>
        /// Unlike most of the other imports, this one takes no request ID.
        /// </summary>
        [DllImport("MSApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void KNDtSrvApiUnsubMarketDepth(IntPtr handle, string exchangeId, string contractId);

        #endregion  

        #endregion

        /// <summary>
        /// Backing counter for ReqeustID. It starts at 0, so the first ID handed out is 1. Several
        /// methods declare a local named requestID that shadows this field.
        /// </summary>
        public static int requestID = 0;
        /// <summary>
        /// 获取递增的请求ID，自动线程同步
        /// </summary>
        public static int ReqeustID
        {
            // The field is incremented with Interlocked.Increment and then read back in a separate
            // step. Example: the field is 0, it becomes 1, and 1 is returned.
            get
            {
                int requestId = 0;
                Interlocked.Increment(ref requestID);
                requestId = requestID;
                return requestId;
            }
        }

        private static object requestLock = new object();
        /// <summary>
        /// 初始化句柄和回调
        /// </summary>
        public static void InitHandle()
        {
             //登陆服务器句柄回调
            {
                // The login callback struct wires four KnMsCallback handlers: connect, disconnect,
                // market-server info and trade-server info.
                KnMsCallback.KNApiLoginCallback knLoginCallback = new KnMsCallback.KNApiLoginCallback();
                knLoginCallback.onConnected = KnMsCallback.onLoginConnected;
                knLoginCallback.onDisconnected = KnMsCallback.onLoginDisconnected;
                knLoginCallback.onRtnMarketServerInfo = KnMsCallback.onRtnMarketServerInfo;
                knLoginCallback.onRtnTradeServerInfo = KnMsCallback.onRtnTradeServerInfo;

                // The struct goes through KnMemHelper.StructToBytes, and those bytes are copied
                // into an unmanaged block of Marshal.SizeOf bytes, because the native create
                // function takes a raw pointer.
                byte[] data = KnMemHelper.StructToBytes(knLoginCallback, Marshal.SizeOf(knLoginCallback));
                IntPtr loginCallbackPtr = Marshal.AllocHGlobal(Marshal.SizeOf(knLoginCallback));
                Marshal.Copy(data, 0, loginCallbackPtr, data.Length);

                KNApiLoginHandle = KNLgSrvApiCreateHandle(loginCallbackPtr);
                // The unmanaged block is released once KNLgSrvApiCreateHandle has returned.
                Marshal.FreeHGlobal(loginCallbackPtr);
            }
            //行情服务器
            {
                // Market callback struct. The candlestick slots take subCandlestickData for pushed
                // data and rspCandlestickData for query replies.
                KnMsCallback.KNDtSrvApiCallback msCallbck = new KnMsCallback.KNDtSrvApiCallback();
                msCallbck.onConnected = KnMsCallback.onConnected;
                msCallbck.onDisconnected =KnMsCallback.onDisConnected;
                msCallbck.onRspExchange =KnMsCallback.onRspExchange;
                msCallbck.onRspHistoryData =KnMsCallback.onRspHistoryData;
                msCallbck.onRspInstrument =KnMsCallback.onRspInstrument;
                msCallbck.onRspProduct =KnMsCallback.onRspProduct;


                msCallbck.onRtnMarketData = KnMsCallback.onRtnMarketData;
                msCallbck.onRtnCandlestickData = KnMsCallback.subCandlestickData;
                msCallbck.onRspCandlestickData = KnMsCallback.rspCandlestickData;
                msCallbck.onRspHistoryTradeDetail = KnMsCallback.onRspHistoryTradeDetail;
                msCallbck.onRtnTradeDetail = KnMsCallback.onRtnTradeDetail;
                msCallbck.onRtnMarketDepth = KnMsCallback.onRtnMarketDepth;

                msCallbck.onRtnMarketDataL1 = KnMsCallback.onRtnMarketDataL1;
                msCallbck.onRspSubMarketDepth = KnMsCallback.onRspSubMarketDepth;
                msCallbck.onAuthenticate = KnMsCallback.onAuthenticate;
                msCallbck.onError = KnMsCallback.onError;
                // Same path as the login block: struct to bytes, bytes into an AllocHGlobal block,
                // create the handle, then free the block.
                byte[] data = KnMemHelper.StructToBytes(msCallbck, Marshal.SizeOf(msCallbck));
                IntPtr msCallbackPtr = Marshal.AllocHGlobal(Marshal.SizeOf(msCallbck));
                Marshal.Copy(data, 0, msCallbackPtr, data.Length);

                KNApiMarketHandle = KNDtSrvApiCreateHandle(msCallbackPtr);
                Marshal.FreeHGlobal(msCallbackPtr);
            }
        }


        /// <summary>
        /// Dictionary of special instruments, keyed by string. GetNonNormalInstrument locks it and
        /// looks up by key, while the AdjustInstrumentId overloads and IsNormalInstrumentId scan
        /// its values and compare szInstrumentID without taking the lock.
        /// </summary>
        static Dictionary<string, KNInstrumentField> kNInstrumentFieldsDict = new Dictionary<string, KNInstrumentField>();

        /// <summary>
        /// 获取为全部的合约字典
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, KNInstrumentField> GetNonNormalInstruments()
        {
            // Returns the live dictionary itself rather than a copy, so callers see later changes
            // and can also modify it.
            return kNInstrumentFieldsDict;
        }

        /// <summary>
        /// 获取主力合约、连续合约、套利合约的详细信息
        /// </summary>
        /// <param name="normalInstrumentId"></param>
        /// <param name="instrumentField"></param>
        /// <returns></returns>
        public static bool GetNonNormalInstrument(string normalInstrumentId, out KNInstrumentField instrumentField)
        {
            // Locks on the dictionary object itself. Any writer that wants to coordinate with this
            // read has to lock the same object.
            lock (kNInstrumentFieldsDict)
            {
                // instrumentField is assigned before the key check so that the out parameter is
                // set on both paths. A miss gives back a freshly constructed KNInstrumentField
                // along with false.
                instrumentField = new KNInstrumentField();
                if (!kNInstrumentFieldsDict.ContainsKey(normalInstrumentId))
                {
                    return false;
                }

                instrumentField = kNInstrumentFieldsDict[normalInstrumentId];
                return true;
            }
        }

        /// <summary>
        ///  判断合约是否为主力合约、连续合约、套利合约、如果是返回对应的product，否则返回instrumentId
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public static string AdjustInstrumentId(string instrumentId, out KNInstrumentField instrumentField)
        {
            // The out value starts as a fresh struct. If KnDataCenter.GetInstrumentInfo fails, the
            // caller gets that fresh struct and the original ID back.
            instrumentField = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(instrumentId, ref instrumentField))
            {
                return instrumentId;
            }
            // After a successful lookup, instrumentField holds the data-centre record. It is
            // replaced, and the bound ID is returned, only when some dictionary value has the same
            // szInstrumentID. Otherwise the record is kept and the input ID is returned unchanged.
            foreach (var field in kNInstrumentFieldsDict.Values)
            {
                if (field.szInstrumentID == instrumentId)
                {
                    instrumentField = field;
                    return field.bindingInstrumentField;
                }
            }
            return instrumentId;
        }

        /// <summary>
        /// This overload skips the KnDataCenter check and only scans the dictionary values.
        /// Example: for a value with szInstrumentID "A" and bindingInstrumentField "B", input "A"
        /// returns "B" and any other input comes back unchanged.
        /// </summary>
        public static string AdjustInstrumentId(string instrumentId)
        {
            foreach (var field in kNInstrumentFieldsDict.Values)
            {
                if (field.szInstrumentID == instrumentId)
                {
                    return field.bindingInstrumentField;
                }
            }
            return instrumentId;
        }
        public static bool IsNormalInstrumentId(string instrumentId)
        {
            // Returns true when no dictionary value carries this szInstrumentID, so every ID
            // counts as normal while the dictionary is empty.
            return !kNInstrumentFieldsDict.Any(x => x.Value.szInstrumentID == instrumentId);
        }

        #region 外网调用接口

        #region 行情

        public static int KNConnectionMD()
        {
            // The int from the native connect is discarded, so this method returns 0 whatever the
            // outcome.
            KNDtSrvApiConnect(KNApiMarketHandle);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "连接行情服务器！");

            return 0;
        }

        public static void KNDtSrvApiAdd(string addr, int port)
        {
            // 增加服务到handle
            KNDtSrvApiAddHost(KNApiMarketHandle, addr, port);
            // TrimEnd('\0') strips trailing NUL characters from the logged text only. The native
            // call has already received addr unchanged.
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "添加行情服务器到MsApi，参数：地址：{0},端口：{1}", addr.TrimEnd('\0'), port);

        }

        public static int KNReqExchange()
        {
            // A new ID is drawn for the native call, but the log and the return value read the
            // static requestID field again after the call, rather than a local copy.
            KNDtSrvApiQryExchange(KNApiMarketHandle, ReqeustID);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询交易所，请求ID：{0}", requestID);
            return requestID;
        }

        public static int KNReqInstrument(string exchangeID, string productID)
        {
            // This local shadows the static field. One ID is shared by both queries below.
            int requestID = ReqeustID;

            // Sends two instrument queries that differ only in productClass, first 1 and then 3,
            // under the same request ID. The bool results are not checked.
            KNDtSrvApiQryInstrument(KNApiMarketHandle, exchangeID, productID, 1, requestID);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询合约，参数：交易所ID：{0}, 品种ID：{1}，品种类型：{2} 请求ID：{3}", exchangeID, productID, 1, requestID);
            KNDtSrvApiQryInstrument(KNApiMarketHandle, exchangeID, productID, 3, requestID);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询合约，参数：交易所ID：{0}, 品种ID：{1}，品种类型：{2} 请求ID：{3}", exchangeID, productID, 3, requestID);
            return requestID;
        }

        /// <summary>
        /// 合约订阅
        /// </summary>
        /// <param name="instrumentId"></param>
        public static void MarketDataSubImpl(string instrumentId)
        {
            int requestID = ReqeustID;

            // A special instrument is subscribed under its bound ID. isAdjust below records
            // whether that substitution happened, and the log prints 是 when it did and 否 when it
            // did not.
            string ret = AdjustInstrumentId(instrumentId);
            KNDtSrvApiSubMarketData(KNApiMarketHandle, ret, requestID);

            bool isAdjust = ret != instrumentId;

            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "订阅行情，参数：合约ID：{0}，主力合约：{1},请求ID：{2}", ret, isAdjust ? "是" : "否", requestID);
        }


        /// <summary>
        /// 合约退订
        /// </summary>
        /// <param name="instrumentId"></param>
        public static void MarketDataUnSubImpl(string instrumentId)
        {
            // Here the ID is adjusted before a request number is drawn, which is the reverse of
            // the order in MarketDataSubImpl. The number sent is still the freshly drawn one.
            string ret = AdjustInstrumentId(instrumentId);
            int requestID = ReqeustID;
            KNDtSrvApiUnsubMarketData(KNApiMarketHandle, ret, requestID);

            bool isAdjust = ret != instrumentId;

            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "退订行情，参数：合约ID：{0}，主力合约：{1},请求ID：{2}", ret, isAdjust ? "是" : "否", requestID);

        }



        public static int KNReqQryProduct(string exchangeID)
        {
            int requestID = ReqeustID;
            // The exchange ID is passed through as given, with no adjustment.
            KNDtSrvApiQryProduct(KNApiMarketHandle, exchangeID, requestID);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询品种，参数：交易所ID：{0}，请求ID：{1}", exchangeID, requestID);
            return requestID;
        }




        #endregion

        #region 登陆

        /// <summary>
        /// 连接到登陆服务器
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static int KNConnectionLogin(string addr, int port)
        {
            // The native return value is ignored, and this method always returns 0.
            KNLgSrvApiConnect(KNApiLoginHandle, addr, port);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "连接登陆服务器，参数：地址：{0},端口：{1}", addr, port);

            return 0;
        }

        #endregion
        #region 盘口成交明细

        public static int KNReqQryTradeDetailData(string instrumentID)
        {
            // The instrument ID goes into the struct unchanged; no AdjustInstrumentId step is
            // applied here.
            KNDtSrvQryHistoryTradeDetailField field = new KNDtSrvQryHistoryTradeDetailField();
            field.InstrumentID = instrumentID;
            byte[] data = KnMemHelper.StructToBytes(field, Marshal.SizeOf(field));
            IntPtr priceInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(field));
            Marshal.Copy(data, 0, priceInfoPtr, data.Length);

            int reqID = ReqeustID;
            // The request struct is copied into unmanaged memory before this call and freed right
            // after it returns.
            KNDtSrvApiQryHistoryTradeDetail(KNApiMarketHandle, priceInfoPtr, reqID);

            Marshal.FreeHGlobal(priceInfoPtr);

            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询盘口成交明细，参数：合约ID：{0}，请求ID：{1}", instrumentID, reqID);
            return reqID;
        }

        #endregion
        #region 历史分时数据

        public static int KNReqQryTickData(string instrumentID, long startTime, long endTime)
        {
            KNDtSrvQryHistoryDataField field = new KNDtSrvQryHistoryDataField();
            field.StartTime = startTime;
            field.EndTime = endTime;
            // The ID is adjusted, so a special instrument is queried under its bound ID. The log
            // prints this adjusted field.
            field.InstrumentID = AdjustInstrumentId(instrumentID);
            byte[] data = KnMemHelper.StructToBytes(field, Marshal.SizeOf(field));
            IntPtr priceInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(field));
            Marshal.Copy(data, 0, priceInfoPtr, data.Length);

            int requestId = ReqeustID;
            // startTime and endTime go to the native side as raw longs.
            // KnTimeHelper.StampToDateTime converts them only for the log line.
            KNDtSrvApiQryHistoryData(KNApiMarketHandle, priceInfoPtr, requestId);


            Marshal.FreeHGlobal(priceInfoPtr);


            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询历史分时数据，参数：合约ID：{0},开始时间：{1},结束时间：{2}，请求ID：{3}", field.InstrumentID, KnTimeHelper.StampToDateTime(startTime), KnTimeHelper.StampToDateTime(endTime), requestId);
            return requestId;
        }

        #endregion

        #region 蜡烛图表

        /// <summary>
        /// 订阅证券蜡烛数据
        /// </summary>
        /// <param name="instrumentID"></param>
        public static void KNReqSubCandlestickData(string instrumentID, byte unit)
        {
            // Registers the candlestick subscription with ISM.KnInstrumentSubcriptionManager
            // instead of calling MSApi.dll. The native request is built in
            // KNReqSubCandlestickDataImpl.
            ISM.KnInstrumentSubcriptionManager.Subcription(instrumentID, ISM.SubcriptionType.CandlestickData, unit);
        }
        /// <summary>
        /// Returns -1 for an empty ID without drawing a request number. A null ID is not equal to
        /// string.Empty, so it passes this check.
        /// </summary>
        public static int KNReqSubCandlestickDataImpl(string instrumentID, byte unit)
        {
            //// 调整合约ID
            if (instrumentID == string.Empty) return -1;
            string adjustInstrumentID = AdjustInstrumentId(instrumentID);
            //// 订阅数据
            KNDtSrvUnsubCandlestickDataField data = new KNDtSrvUnsubCandlestickDataField();
            data.instrumentId = adjustInstrumentID;
            data.unit = unit;
            byte[] requestPacket = KnMemHelper.StructToBytes(data, Marshal.SizeOf(data));
            IntPtr requestDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.Copy(requestPacket, 0, requestDataPtr, requestPacket.Length);

            //// 尝试请求
            int requestID = ReqeustID;
            // The unmanaged request block is freed as soon as the native call returns.
            KNDtSrvApiSubCandlestickData(KNApiMarketHandle, requestDataPtr, requestID);
            Marshal.FreeHGlobal(requestDataPtr);

            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "订阅蜡烛数据，参数：合约ID：{0},单位：{1}，请求ID：{2}", adjustInstrumentID, unit, requestID);
            return requestID;
        }

        /// <summary>
        /// 退订证券蜡烛数据
        /// </summary>
        /// <param name="instrumentID"></param>
        public static void KNUnsubCandletickData(string instrumentID, byte unit)
        {
            // Unregisters through ISM.KnInstrumentSubcriptionManager. The native unsubscribe is in
            // KNUnsubCandletickDataImpl.
            ISM.KnInstrumentSubcriptionManager.UnSubcription(instrumentID, ISM.SubcriptionType.CandlestickData, unit);
        }
        /// <summary>
        /// Mirrors KNReqSubCandlestickDataImpl: -1 on an empty ID, then the adjusted ID and unit
        /// are packed and sent to the unsubscribe import.
        /// </summary>
        public static int KNUnsubCandletickDataImpl(string instrumentID, byte unit)
        {
            //// 调整合约ID
            if (instrumentID == string.Empty) return -1;
            string instruemntION = AdjustInstrumentId(instrumentID);
            //// 订阅数据
            KNDtSrvUnsubCandlestickDataField data = new KNDtSrvUnsubCandlestickDataField();
            data.instrumentId = instruemntION;
            data.unit = unit;
            byte[] requestPacket = KnMemHelper.StructToBytes(data, Marshal.SizeOf(data));
            IntPtr requestDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.Copy(requestPacket, 0, requestDataPtr, requestPacket.Length);

            //// 尝试请求
            int requestID = ReqeustID;
            KNDtSrvApiUnsubCandlestickData(KNApiMarketHandle, requestDataPtr, requestID);
            Marshal.FreeHGlobal(requestDataPtr);

            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "退订蜡烛数据，参数：合约ID：{0},单位：{1}，请求ID：{2}", instruemntION, unit, requestID);
            return requestID;
        }

        /// <summary>
        /// 查询证券蜡烛数据
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <returns></returns>   
        public static int KNReqQryCandlestickData(string instrumentID, byte unit, byte type, int count, long startTime, long endTime)
        {
            // The instrumentId set here is overwritten further down by the adjusted ID.
            KNDtSrvQryCandlestickDataField reqField = new KNDtSrvQryCandlestickDataField();
            reqField.instrumentId = instrumentID;
            reqField.unit = unit;
            reqField.beginTime = startTime;
            reqField.endTime = endTime;
            reqField.number = count;
            KNInstrumentField instrument;
            // Uses the out overload, so that the instrument's fieldType is available for the
            // switch. If GetInstrumentInfo fails, instrument is a newly constructed
            // KNInstrumentField.
            reqField.instrumentId = AdjustInstrumentId(instrumentID, out instrument);
            // Adds a flag to the caller's type according to the instrument kind: Continuous and
            // Combination add 0x08, Dominant adds 0x10, and Normal and any other value leave it
            // unchanged. Example: type 0x01 for a Dominant instrument becomes 0x11.
            switch (instrument.fieldType)
            {
                case KNInstrumentFieldType.Normal:
                    break;
                case KNInstrumentFieldType.Continuous:
                    type += 0x08;
                    break;
                case KNInstrumentFieldType.Dominant:
                    type += 0x10;
                    break;
                case KNInstrumentFieldType.Combination:
                    type += 0x08;
                    break;
                default:
                    break;

            }
            // The byte addition is not checked for overflow, so a caller value near 0xFF wraps
            // around.
            reqField.type = type;
            byte[] requestPacket = KnMemHelper.StructToBytes(reqField, Marshal.SizeOf(reqField));
            IntPtr requestDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(reqField));
            Marshal.Copy(requestPacket, 0, requestDataPtr, requestPacket.Length);

            int requestId = ReqeustID;
            KNDtSrvApiQryCandlestickData(KNApiMarketHandle, requestDataPtr, requestId);
            Marshal.FreeHGlobal(requestDataPtr);


            // KnEnumReflection turns the unit and the adjusted type into text for the log only;
            // the raw bytes have already been sent.
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "查询蜡烛数据，参数：合约ID：{0},单位：{1},查询类型：{2},数量：{3},开始时间：{4},结束时间：{5}，请求ID：{6}", reqField.instrumentId, KnEnumReflection.ReflectionUnit(0, (DorriVik.KnCandlestick.KNPeriodUnit)unit), KnEnumReflection.ReflectionQryType(type), count, KnTimeHelper.StampToDateTime(startTime), KnTimeHelper.StampToDateTime(endTime), requestId);
            return requestId;
        }


        #endregion

        #region 盘口数据      

        public static int KNReqSubMarketDepth(string instrumentID, int levels, bool level1)
        {
            // Registers with the subscription manager and returns the static requestID field as it
            // stands, without drawing a new ID.
            ISM.KnInstrumentSubcriptionManager.Subcription(instrumentID, ISM.SubcriptionType.MarketDepth, levels, level1);
            return requestID;
        }

        public static int KNReqSubMarketDepthImpl(string instrumentID, int levels, bool level1)
        {
            // The ID is drawn before validation, so a failed instrument lookup still uses up a
            // number and the method returns -1.
            int requestId = ReqeustID;
            string exInstrumentID = AdjustInstrumentId(instrumentID);
            KNInstrumentField instrument = new KNInstrumentField();
            // The lookup uses the adjusted ID, and the exchange ID sent comes from that record's
            // szExchangeID.
            if (!KnDataCenter.GetInstrumentInfo(exInstrumentID, ref instrument))
            {
                return -1;
            }

            KNDtSrvApiSubMarketDepth(KNApiMarketHandle, instrument.szExchangeID, exInstrumentID, requestId, levels, level1);


            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "订阅深度行情信息，参数：合约ID：{0},深度层级：{1},一档推送：{2}，请求ID：{3}", exInstrumentID, levels, level1, requestId);
            return requestId;
        }

        public static int KNReqUnSubMarketDepth(string instrumentID)
        {
            // Like KNReqSubMarketDepth, this returns the static counter's current value rather
            // than a new ID.
            ISM.KnInstrumentSubcriptionManager.UnSubcription(instrumentID, ISM.SubcriptionType.MarketDepth);
            return requestID;
        }

        /// <summary>
        /// 取消订阅盘口行情
        /// </summary>
        public static void KNReqUnSubHandicapMarketDepth(string instrumentID)
        {
            // Unregisters the MarketData subscription type, not MarketDepth.
            ISM.KnInstrumentSubcriptionManager.UnSubcription (instrumentID,ISM.SubcriptionType.MarketData);
        }

        /// <summary>
        /// Returns -1 for an empty ID or when the adjusted ID has no instrument record. An ID is
        /// drawn only after both checks pass.
        /// </summary>
        internal static int KNReqUnSubMarketDepthImpl(string instrumentID, string exchangeId)
        {
            if (instrumentID == string.Empty) return -1;
            string exInstrumentID = AdjustInstrumentId(instrumentID);
            KNInstrumentField instrument = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(exInstrumentID, ref instrument))
            {
                return -1;
            }

            int requestId = ReqeustID;
            // Sends the exchangeId parameter, not the looked-up record's exchange. The drawn
            // request ID is returned but never passed to the native call.
            KNDtSrvApiUnsubMarketDepth(KNApiMarketHandle, exchangeId, exInstrumentID);
            IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "退订深度行情信息，参数：合约ID：{0}", exInstrumentID);
            return requestId;
        }

        #endregion

        #endregion

        #region 内部调用

        public static void KNDisconnect()
        {

        }

        #endregion

        /// <summary>
        /// 订阅期权的指摘行情
        /// </summary>
        public static Dictionary<string, int> SubDepthMarketInstrument = new Dictionary<string, int>();
    }


}
