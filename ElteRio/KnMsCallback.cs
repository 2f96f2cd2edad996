/*
 * Native market-data callbacks feed a single queue that one thread drains and dispatches. Each
 * callback copies its native struct into managed memory, and multi-record replies are gathered in
 * per-kind static lists until a null pointer or a whole batch arrives. The result is wrapped in a
 * ServerData and appended to syncData under a lock on that list. SyncMdServerData loops forever,
 * draining the queue and passing each item to AnalysisServerData, which updates KnDataCenter and
 * pushes to KnReceiveData by message type. Real instruments tied to synthetic dominant-contract
 * records through GetNonNormalInstruments are pushed a second time under the synthetic ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using DorriVik;
using IxveZa;

namespace ElteRio
{
    using IxveZa = global::IxveZa.IxveZa;
  /// <summary>
  /// The static delegate fields below keep each callback instance reachable for the life of the
  /// type, and the nested structs group those delegates in the field order the native side reads.
  /// </summary>
  public static class KnMsCallback
  {
    public static Thread tSyncData = null;   
    /// <summary>
    /// The hand-off queue between the native callbacks, which append, and the dispatch loop, which
    /// drains and clears. Every access in this class locks on the list itself.
    /// </summary>
    private static List<ServerData> syncData = new List<ServerData>();
     /// <summary>
     /// Synthetic dominant-contract records built from PRODUCT messages and later bound to a real
     /// instrument by INSTRUMENT messages. Only AnalysisServerData touches it, so only the dispatch
     /// thread uses it. It is appended to on every PRODUCT message.
     /// </summary>
     static List<KNInstrumentField> kNInstrumentFields = new List<KNInstrumentField>();
    /// <summary>
    /// 同步数据
    /// </summary>
    public static void SyncMdServerData()
    {
      // The loop never exits, so the caller blocks for good and this must run on a thread of its
      // own.
      while (true)
      {
        // Records whether this pass took any items. That decides below whether the loop sleeps
        // before polling again.
        bool complate = false;
        List<ServerData> tempData = new List<ServerData>();
        // Copies and clears the queue while holding the lock, then dispatches with the lock
        // released. Callbacks that append during a slow dispatch then wait only for the copy, not
        // for the analysis.
        lock (syncData)
        {
          complate = (syncData.Count > 0);
          syncData.ForEach(i =>
          {
            tempData.Add(i.Copy());
          });
          syncData.Clear();
        }
        foreach (var data in tempData)
        {
          AnalysisServerData(data);
        }
        // Sleeps only when the queue was empty. With 0 items the loop waits 20 ms. With 5 items it
        // dispatches them and re-checks at once, so a backlog drains without pauses.
        if (!complate)
          Thread.Sleep(20);
      }
    }
    /// <summary>
    /// 解析返回的数据
    /// </summary>
    /// <param name="data"></param>
    private static void AnalysisServerData(ServerData data)
    {
      // Chooses a branch by message type. A message that matches no branch is dropped without
      // notice.
      if (data.message == KnDataMessage.MARKETSERVER)
      {
        KnReceiveData.PushMarketServerInfo(data.data as KNServerInfomation[]);
      }
      else if (data.message == KnDataMessage.MDDISCONNECT)
      {
        // Clears instrument and candlestick subscriptions before it marks the market link down and
        // notifies listeners.
        ElteRio.ISM.KnInstrumentSubcriptionManager.SetUnsubAll();
        ElteRio.ISM.KnInstrumentSubcriptionManager.ClearCandlestickSubcription();
        KnDataCenter.MarketConnectStatus = false;
        KnReceiveData.PushMarketDisconnected();
      }
      else if (data.message == KnDataMessage.MDCONNECTED)
      {
        KnDataCenter.MarketConnectStatus = true;
        // The payload is the two-item list built by FOnConnected. If it is missing or has fewer
        // than two items, MarketServerName keeps its previous value.
        var obj = data.data as List<object>;
        if (obj != null && obj.Count >= 2)
        {
          var ip = obj[0].ToString();
          int port;
          // FOnConnected stores the port as a boxed int, so its text parses back. If parsing
          // fails, the server name is set to empty instead of being looked up.
          if (int.TryParse(obj[1].ToString(), out port))
          {
            KnDataCenter.MarketServerName = KnDataCenter.GetMarketServerName(ip, port);
          }
          else
          {
            KnDataCenter.MarketServerName = string.Empty;
          }
        }
        // Runs after the connect flag and server name are set, and before the connected
        // notification goes out.
        KnDataCenter.ResultSubscriptionNoRef();
        KnReceiveData.PushMarketConnected();
      }
      else if (data.message == KnDataMessage.EXCHANGE)
      {
        // The as-cast yields null if the payload is not an exchange array, and that null is passed
        // on unchanged.
        var exchange = data.data as KNDtSrvExchangeField[];
        KnDataCenter.AppendExchangeInfo(exchange);
        KnReceiveData.PushExchangeInfo(exchange, data.requestID);
      }
      else if (data.message == KnDataMessage.PRODUCT)
      {
        var products = data.data as KNDtSrvProductField[];
        // Each product yields one synthetic record. For exchange "X" and product "ab", the record
        // gets ID "MC_X_ab", the product name plus "主力" as its name, tag "主力连续" and type Dominant,
        // and copies the product's volume limits, tick and currency.
        foreach (var p in products)
        {
          KNInstrumentField kf = new KNInstrumentField();
          kf.szProductID = p.szProductID;
          kf.szExchangeID = p.szExchangeID;
          kf.szProductName = p.szProductName;
          kf.szInstrumentName = p.szProductName + "主力";
          kf.szInstrumentID = "MC_" + p.szExchangeID + "_" + p.szProductID;
          kf.szOpenCloseTime = p.szOpenCloseTime;
          kf.tag = "主力连续";
          kf.nMaxMarketOrderVolume = p.nMaxMarketOrderVolume;
          kf.nMinMarketOrderVolume = p.nMinMarketOrderVolume;
          kf.nMaxLimitOrderVolume = p.nMaxLimitOrderVolume;
          kf.nMinLimitOrderVolume = p.nMinLimitOrderVolume;
          kf.nVolumeMultiple = p.nVolumeMultiple;
          kf.nProductClass = p.nProductClass;
          kf.cTradeCurrencyID = p.cTradeCurrencyID;
          kf.dbPriceTick = p.dbPriceTick;
          kf.fieldType = KNInstrumentFieldType.Dominant;
          // The record is only kept in the local list here. KnDataCenter receives it later, once
          // an INSTRUMENT message binds it.
          kNInstrumentFields.Add(kf);
        }
        // Storing the products here is what lets FOnRspInstrument find a product for each
        // instrument. Instrument records that arrive before this branch has run for their product
        // are dropped there.
        KnDataCenter.AppendProductInfo(products);
        KnReceiveData.PushProductInfo(products, data.requestID);
      }
      else if (data.message == KnDataMessage.INSTRUMENT)
      {
        var instrument = data.data as KNInstrumentField[];
        // This is the shared list itself, not a copy, so binding changes made through item apply
        // to the records kept in kNInstrumentFields.
        List<KNInstrumentField> fields = kNInstrumentFields;
        var reInstruments = KnMsApi.GetNonNormalInstruments();
        // Scans the synthetic records in list order. For each one it looks for a received
        // instrument with the same product and exchange whose tag contains "主力".
        for (int i = 0; i < fields.Count; i++)
        {
          var item = fields[i];
          var field = instrument.FirstOrDefault(x =>
            x.szProductID == item.szProductID && x.tag.Contains("主力") && x.szExchangeID == item.szExchangeID);
          // A missing match is detected by a null szInstrumentID on the FirstOrDefault result.
          if (field.szInstrumentID != null)
          {
            item.bindingInstrumentField = field.szInstrumentID;
            KnDataCenter.SetInstrumentInfo(item);

            // Maps the real instrument ID to the synthetic record, replacing any earlier record
            // bound to the same real ID. The tick, candlestick, trade-detail and depth branches
            // look up this map.
            if (!reInstruments.ContainsKey(item.bindingInstrumentField))
            {
              reInstruments.Add(item.bindingInstrumentField, item);
            }
            else
            {
              reInstruments[item.bindingInstrumentField] = item;
            }

            // Builds an array one slot longer, with the synthetic record at index 0. For 3
            // received instruments r0, r1, r2 the result is [synthetic, r0, r1, r2].
            KNInstrumentField[] instruments = new KNInstrumentField[instrument.Length + 1];
            for (int j = 1; j < instruments.Length; j++)
            {
              instruments[j] = instrument[j - 1];
            }

            instruments[0] = item;
            instrument = instruments;
            // Stops after the first synthetic record that finds a match. Each INSTRUMENT message
            // therefore binds and prepends at most one synthetic record, even when several would
            // match.
            break;
          }
        }
        // Stores and pushes the array, which holds the prepended synthetic record only when a
        // match was found.
        KnDataCenter.AppendInstrumentInfo(instrument);
        KnReceiveData.PushInstrumentInfo(instrument, data.requestID);
      }
      else if (data.message == KnDataMessage.RTIMEMARKET)
      {
        // The tick is first pushed to listeners and to the trade API under its own instrument ID.
        var marketData = (KNDtSrvMarketDataField)data.data;
        KnReceiveData.PushMarketInfo(marketData);
        TradeApi.KnTradeApi.KNPushDepthMarketData(marketData);

        // If this real instrument is bound to a synthetic record on the same exchange, the tick is
        // pushed again renamed to the synthetic ID. For real "R1" bound to "MC_X_ab", listeners
        // receive the tick as R1 and then as MC_X_ab.
        var reInstruments = KnMsApi.GetNonNormalInstruments();
        if (reInstruments.ContainsKey(marketData.szInstrumentID))
        {
          var field = reInstruments[marketData.szInstrumentID];
          if (marketData.szExchangeID == field.szExchangeID)
          {
            marketData.szInstrumentID = field.szInstrumentID;
            KnReceiveData.PushMarketInfo(marketData);
            TradeApi.KnTradeApi.KNPushDepthMarketData(marketData);
          }
        }
      }
      else if (data.message == KnDataMessage.TICKHISTORYDATA)
      {
        KnReceiveData.PushHistoryTickData(data.data as KNDtSrvRspHistoryDataField[], data.requestID);
      }
      else if (data.message == KnDataMessage.CANDLESTICKDATA)
      {
        // Follows the same re-push pattern as live ticks. The exchange is taken from the
        // instrument info stored in KnDataCenter, and nothing is re-pushed if that lookup fails.
        var candlestickData = (KNDtSrvCandlestickDataField) data.data;
        KnReceiveData.PushRtnCandlestickData(candlestickData);

        var reInstruments = KnMsApi.GetNonNormalInstruments();
        var instrumentId = candlestickData.instrumentId;
        if (reInstruments.ContainsKey(instrumentId))
        {
          var field = reInstruments[instrumentId];
          KNInstrumentField instrumentField = new KNInstrumentField();
          if (KnDataCenter.GetInstrumentInfo(instrumentId, ref instrumentField))
          {
            if (instrumentField.szExchangeID == field.szExchangeID)
            {
              candlestickData.instrumentId = field.szInstrumentID;
              KnReceiveData.PushRtnCandlestickData(candlestickData);
            }
          }
        }
      }
      else if (data.message == KnDataMessage.CANDLESTICKHISTORYDATA)
      {
        // Keeps every history reply keyed by request ID. Dictionary.Add throws ArgumentException
        // if the same request ID is processed twice, and then the push below does not run.
        responseList.Add(data.requestID, data.data as KNDtSrvRspCandlestickDataField[]);
        KnReceiveData.PushRspCandlestickData(data.data as KNDtSrvRspCandlestickDataField[], data.requestID);
      }
      else if (data.message == KnDataMessage.MARKETTRADEDETAIL)
      {
        var candlestickData = (KNDtSrvRtnTradeDetailField)data.data;
        // Pushed once under the original ID. The lookup that follows may push it again under the
        // synthetic ID, as for ticks and candlesticks.
        KnReceiveData.PushRtnTradeDetailField((KNDtSrvRtnTradeDetailField)data.data);

        var reInstruments = KnMsApi.GetNonNormalInstruments();
        var instrumentId = candlestickData.szInstrumentID;
        if (reInstruments.ContainsKey(instrumentId))
        {
          var field = reInstruments[instrumentId];
          KNInstrumentField instrumentField = new KNInstrumentField();
          if (KnDataCenter.GetInstrumentInfo(instrumentId, ref instrumentField))
          {
            if (instrumentField.szExchangeID == field.szExchangeID)
            {
              candlestickData.szInstrumentID = field.szInstrumentID;
              KnReceiveData.PushRtnTradeDetailField(candlestickData);
            }
          }
        }
      }
      else if (data.message == KnDataMessage.MARKETTRADEHISTORYDETAIL)
      {
        KnReceiveData.PushHandicapTradeDetailField(data.data as KNDtSrvRtnTradeDetailField[], data.requestID);
      }
      else if (data.message == KnDataMessage.DEPTHMARKET)
      {
        var candlestickData = (KNMarketDepthField)data.data;
        // Pushed once under the original ID. The lookup that follows may push it again under the
        // synthetic ID, as for the other live feeds.
        KnReceiveData.PushMarketDepthField((KNMarketDepthField)data.data);

        var reInstruments = KnMsApi.GetNonNormalInstruments();
        var instrumentId = candlestickData.contractId;
        if (reInstruments.ContainsKey(instrumentId))
        {
          var field = reInstruments[instrumentId];
          KNInstrumentField instrumentField = new KNInstrumentField();
          if (KnDataCenter.GetInstrumentInfo(instrumentId, ref instrumentField))
          {
            if (instrumentField.szExchangeID == field.szExchangeID)
            {
              candlestickData.contractId = field.szInstrumentID;
              KnReceiveData.PushMarketDepthField(candlestickData);
            }
          }
        }
      }
      else if (data.message == KnDataMessage.BASEMARKET)
      {
        // Pushed as is, with no synthetic-ID re-push.
        KnReceiveData.PushMarketDataField((KNMarketDataField)data.data);
      }
    }

    #region 回调处理

    /// <summary>
    /// Cdecl matches the calling convention the native side uses when it calls through these
    /// delegates.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnLoginConnected(IntPtr handle, IntPtr pResponse);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnLoginDisconnected(IntPtr handle);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnMarketServerInfo(IntPtr handle, IntPtr pInfomation);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnTradeServerInfo(IntPtr handle, IntPtr pInfomation);


    /// <summary>
    /// C# structs default to sequential layout, so the declared field order is the order used when
    /// this struct is marshaled.
    /// </summary>
    public struct KNApiLoginCallback
    {
      public OnLoginDisconnected onDisconnected;
      public OnLoginConnected onConnected;
      public OnRtnMarketServerInfo onRtnMarketServerInfo;
      public OnRtnTradeServerInfo onRtnTradeServerInfo;
      public OnInitCompleted onInitCompleted;
    }

    //登陆服务器断开连接
    public static OnLoginDisconnected onLoginDisconnected = FOnLoginDisconnected;

    public static void FOnLoginDisconnected(IntPtr handle)
    {
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "登陆服务器断开连接");
    }

    //登陆服务器连接成功
    public static OnLoginConnected onLoginConnected = FOnLoginConnected;

    public static void FOnLoginConnected(IntPtr handle, IntPtr pResponse)
    {
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "登陆服务器连接成功");
    }

    /// <summary>
    /// 查询行情信息
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="pInfomation"></param>
    public static OnRtnMarketServerInfo onRtnMarketServerInfo = FOnRtnMarketServerInfo;
    /// <summary>
    /// Collects server records one callback at a time until the null-pointer terminator arrives.
    /// </summary>
    private static List<KNServerInfomation> mServers = new List<KNServerInfomation>();

    public static void FOnRtnMarketServerInfo(IntPtr handle, IntPtr pInfomation)
    {
      // A null pointer ends the list. The gathered servers are queued as a single MARKETSERVER
      // message.
      if (pInfomation == IntPtr.Zero)
      {
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = mServers.ToArray();
          data.message = KnDataMessage.MARKETSERVER;
          syncData.Add(data);
        }
        // ToArray already copied the list into the queued payload, so clearing it here leaves the
        // queued message intact and readies the list for the next round.
        mServers.Clear();
        // Disconnects the login handle once the full server list has arrived.
        KnMsApi.KNLgSrvApiDisconnect(handle);
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "登陆服务器响应行情服务器列表结束");
        return;
      }
      // PtrToStructure copies the native memory into a new managed value, so the record does not
      // depend on the pointer after this call.
      var serverInfo = (KNServerInfomation)Marshal.PtrToStructure(pInfomation, typeof(KNServerInfomation));
      mServers.Add(serverInfo);
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "登陆服务器响应行情服务器信息，address:{0}, port:{1}, name:{2}", serverInfo.szAddress, serverInfo.nPort, serverInfo.szName);
    }

    public static OnRtnTradeServerInfo onRtnTradeServerInfo = FOnRtnTradeServerInfo;

    public static void FOnRtnTradeServerInfo(IntPtr handle, IntPtr pInfomation)
    {
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnDisconnected(IntPtr handle);

    public static OnDisconnected onDisConnected = FOnDisconnected;

    public static void FOnDisconnected(IntPtr handle)
    {
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "行情服务器断开连接！");
      lock (syncData)
      {
        ServerData data = new ServerData();
        data.message = KnDataMessage.MDDISCONNECT;
        syncData.Add(data);
      }
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnConnected(IntPtr handle, int error, string host, int port);

    public static OnConnected onConnected = FOnConnected;

    public static void FOnConnected(IntPtr handle, int error, string host, int port)
    {
      // A nonzero error neither logs nor queues anything, so the dispatcher never sees a failed
      // connection attempt.
      if (error != 0)
        return;
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "行情服务器连接成功，host:{0},port:{1}", host, port);
      lock (syncData)
      {
        ServerData data = new ServerData();
        // Host and port are boxed into a list. The MDCONNECTED branch reads them back as items 0
        // and 1.
        data.data = new List<object>() { host, port };
        data.message = KnDataMessage.MDCONNECTED;
        syncData.Add(data);
      }
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnInitCompleted(IntPtr handle, int errorID);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspExchange(IntPtr handle, IntPtr exchangeField, int nReqID);

    public static OnInitCompleted onInitCompleted = FOnInitCompleted;

    public static void FOnInitCompleted(IntPtr handle, int error)
    {
      // Zero means success and is not logged. Any other code is written at ERROR level.
      if (error == 0)
        return;
      IxveZa.Write(IxveZaEnum.ERROR, KnFuncHelp.GetLogPrefix("MsApi") + "lsvgerApi 初始化失败 error:{0}", error);
    }

    public static OnRspExchange onRspExchange = FOnRspExchange;
    /// <summary>
    /// Accumulates exchange records for the current reply until the null terminator.
    /// </summary>
    private static List<KNDtSrvExchangeField> allExchange = new List<KNDtSrvExchangeField>();

    public static void FOnRspExchange(IntPtr handle, IntPtr exchangeField, int nReqID)
    {
      // The terminator queues the batch with its request ID, so listeners can match the reply to
      // their query.
      if (exchangeField == IntPtr.Zero)
      {
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = allExchange.ToArray();
          data.requestID = nReqID;
          data.message = KnDataMessage.EXCHANGE;
          syncData.Add(data);
        }
        allExchange.Clear();
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "交易所查询响应完成 ,{0}", nReqID);
        return;
      }
      var exchange = (KNDtSrvExchangeField)Marshal.PtrToStructure(exchangeField, typeof(KNDtSrvExchangeField));
      // Both text fields are decoded again from the raw native memory through
      // KnMemHelper.ByteChangeToUtf8, replacing the values PtrToStructure produced.
      exchange.szExchangeName = KnMemHelper.ByteChangeToUtf8(32, 32, exchangeField);
      exchange.tag = KnMemHelper.ByteChangeToUtf8(128, 64, exchangeField);
      allExchange.Add(exchange);
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "交易所查询响应信息，exchangeID:{0}, exchangeName:{1}, time:{2}, tag:{3}, nReqID:{4}",
        exchange.szExchangeID, exchange.szExchangeName, KnTimeHelper.StampToDateTime(exchange.time), exchange.tag, nReqID);
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnAuthenticate(IntPtr handle, int retCode);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnError(IntPtr handle, int error, IntPtr message);

    public static OnAuthenticate onAuthenticate = FOnAuthenticate;

    public static void FOnAuthenticate(IntPtr handle, int retCode)
    {
    }

    public static OnError onError = FOnError;

    public static void FOnError(IntPtr handle, int error, IntPtr message)
    {
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspProduct(IntPtr handle, IntPtr productField, int nReqID);

    public static OnRspProduct onRspProduct = FOnRspProduct;
    private static List<KNDtSrvProductField> allProduct = new List<KNDtSrvProductField>();

    public static void FOnRspProduct(IntPtr handle, IntPtr productField, int nReqID)
    {
      if (productField == IntPtr.Zero)
      {
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = allProduct.ToArray();
          data.requestID = nReqID;
          data.message = KnDataMessage.PRODUCT;
          syncData.Add(data);
        }
        allProduct.Clear();
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "品种查询响应完成 ,{0}", nReqID);
        return;
      }
      var product = (KNDtSrvProductField)Marshal.PtrToStructure(productField, typeof(KNDtSrvProductField));
      product.szProductName = KnMemHelper.ByteChangeToUtf8(32, 64, productField);
      product.tag = KnMemHelper.ByteChangeToUtf8(128, 96, productField);
      allProduct.Add(product);
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "品种查询响应信息 ,productID:{0}, productName:{1}, productClass:{2}, volumeMultiple:{3}, priceTick:{4}, maxMarketOrderVolume:{5}, minMarketOrderVolume:{6}, maxLimitOrderVolume:{7}, minLimitOrderVolume:{8}, currencyID:{9}, openCloseTime:{10}, tag:{11}, nReqID:{12}",
          product.szProductID, product.szProductName, product.nProductClass, product.nVolumeMultiple, product.dbPriceTick, product.nMaxMarketOrderVolume,
          product.nMinMarketOrderVolume, product.nMaxLimitOrderVolume, product.nMinLimitOrderVolume, product.cTradeCurrencyID, product.szOpenCloseTime, product.tag, nReqID);
    }
    #region 交易所查询
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspExchangeL1(IntPtr handle, IntPtr exchange, int nReqID);

    /// <summary>
    /// The L1 exchange callback reuses FOnRspExchange, whose signature matches. Records from either
    /// source go into the same allExchange list.
    /// </summary>
    public static OnRspExchangeL1 onRspExchangeL1 = FOnRspExchange;
    #endregion
    #region 品种查询
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspProductL1(IntPtr handle, IntPtr product, int nReqID);

    /// <summary>
    /// The L1 product callback reuses FOnRspProduct and shares its allProduct list.
    /// </summary>
    public static OnRspProductL1 onRspProductL1 = FOnRspProduct;
    #endregion
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspInstrument(IntPtr handle, IntPtr instrumentField, int nReqID);

    public static OnRspInstrument onRspInstrument = FOnRspInstrument;
    /// <summary>
    /// Accumulates converted instrument records for the current reply until the null terminator.
    /// </summary>
    private static List<KNInstrumentField> allInstrument = new List<KNInstrumentField>();

    public static void FOnRspInstrument(IntPtr handle, IntPtr instrumentField, int nReqID)
    {
      if (instrumentField == IntPtr.Zero)
      {
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = allInstrument.ToArray();
          data.requestID = nReqID;
          data.message = KnDataMessage.INSTRUMENT;
          syncData.Add(data);
        }
        allInstrument.Clear();
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "合约查询响应完成 ,{0}", nReqID);
        return;
      }
      var instrument = (KNDtSrvInstrumentField)Marshal.PtrToStructure(instrumentField, typeof(KNDtSrvInstrumentField));
      // As with exchanges, the name and tag are decoded again from the raw native memory.
      instrument.szInstrumentName = KnMemHelper.ByteChangeToUtf8(32, 224, instrumentField);
      instrument.tag = KnMemHelper.ByteChangeToUtf8(128, 96, instrumentField);
      // Records with an empty or null ID are skipped with a warning. The terminator still flushes
      // the records already gathered.
      if (instrument.szInstrumentID == "")
      {
        IxveZa.Write(IxveZaEnum.WARNING, KnFuncHelp.GetLogPrefix("MsApi") + "合约查询响应时合约ID为空！");
        return;
      }

      if (instrument.szInstrumentID == null)
      {
        IxveZa.Write(IxveZaEnum.WARNING, KnFuncHelp.GetLogPrefix("MsApi") + "合约查询响应时合约ID为null！");
        return;
      }
      KNDtSrvProductField productField = new KNDtSrvProductField();
      // Looks up the product under the exchange ID joined directly to the product ID, so "X" and
      // "ab" give "Xab". If no product is found, the instrument is dropped.
      bool result = KnDataCenter.GetProductInfo(instrument.szExchangeID + instrument.szProductID, ref productField);
      if (!result)
      {
        IxveZa.Write(IxveZaEnum.WARNING, KnFuncHelp.GetLogPrefix("MsApi") + "合约查询响应时合约未找到对应品种！");
        return;
      }
      KNInstrumentField field = new KNInstrumentField();
      field.cTradeCurrencyID = productField.cTradeCurrencyID;
      field.dbPriceTick = productField.dbPriceTick;
      field.nMaxLimitOrderVolume = productField.nMaxLimitOrderVolume;
      field.nMinLimitOrderVolume = productField.nMinLimitOrderVolume;
      field.nMaxMarketOrderVolume = productField.nMaxMarketOrderVolume;
      field.nMinMarketOrderVolume = productField.nMinMarketOrderVolume;
      field.nProductClass = productField.nProductClass;
      field.nVolumeMultiple = productField.nVolumeMultiple;
      field.szExchangeID = instrument.szExchangeID;
      field.szInstrumentID = instrument.szInstrumentID;
      field.szInstrumentName = instrument.szInstrumentName;
      field.szOpenCloseTime = productField.szOpenCloseTime;
      field.szProductID = instrument.szProductID;
      field.szProductName = productField.szProductName;
      field.tag = instrument.tag;
      // Product class 3 marks a combination contract. Every other value, including 0, yields
      // Continuous.
      field.fieldType = instrument.productClass == 3
        ? KNInstrumentFieldType.Combination
        : KNInstrumentFieldType.Continuous;
      allInstrument.Add(field);
      IxveZa.Write(IxveZaEnum.INFO,
        KnFuncHelp.GetLogPrefix("MsApi") +
        "合约查询响应信息 合约ID:{0} 合约名称:{1} 交易所ID:{2}, 品种ID:{3} 类型:{4} tag:{5}, nReqID:{6}",
        instrument.szInstrumentID, instrument.szInstrumentName, instrument.szExchangeID, instrument.szProductID,
        instrument.productClass, instrument.tag, nReqID);
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspInstrumentL1(IntPtr handle, IntPtr instrument, int nReqID);

    /// <summary>
    /// The L1 instrument callback reuses FOnRspInstrument and shares its allInstrument list.
    /// </summary>
    public static OnRspInstrumentL1 onRspInstrumentL1 = FOnRspInstrument;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnMarketData(IntPtr handle, IntPtr marketField, int nReqID);

    public static OnRtnMarketData onRtnMarketData = FOnRtnMarketData;

    public static void FOnRtnMarketData(IntPtr handle, IntPtr marketField, int nReqID)
    {
      if (marketField == IntPtr.Zero)
        return;
      var originalMarket = (KNDtSrvMarketDataField)Marshal.PtrToStructure(marketField, typeof(KNDtSrvMarketDataField));
      // A tick is queued only when its ID is non-empty and already known to
      // KnDataCenter.InstrumentInfo. Ticks that arrive before the instrument list is stored are
      // discarded.
      if (originalMarket.szInstrumentID == null || originalMarket.szInstrumentID == string.Empty ||
        !KnDataCenter.InstrumentInfo.ContainsKey(originalMarket.szInstrumentID))
        return;
      
      lock (syncData)
      {
        ServerData data = new ServerData();
        data.data = originalMarket;
        data.message = KnDataMessage.RTIMEMARKET;
        syncData.Add(data);
      }

      IxveZa.Write(IxveZaEnum.Trace, KnFuncHelp.GetLogPrefix("MsApi") + "实时行情推送 ,instrument:{0}, exchangeID:{1}, updateTime:{2}, lastPrice:{3}, preSettlemet:{4}, preClose:{5}, preOpen:{6}, openPrice:{7}, settlementPrice:{8}, highest:{9}, lowest:{10}, average:{11}, volume:{12}, open:{13}, upper:{14}, lower:{15}, bidVolume:{16}, bidPrice:{17}, askVolume:{18}, askPrice:{19}",
          originalMarket.szInstrumentID, originalMarket.szExchangeID, KnTimeHelper.StampToDateTime(originalMarket.szUpdateTime),
          originalMarket.nLastPrice , originalMarket.nPreSettlementPrice , originalMarket.nPreClosePrice , originalMarket.nPreOpenInterest , originalMarket.nOpenPrice ,
          originalMarket.nSettlementPrice , originalMarket.nHighestPrice , originalMarket.nLowestPrice , originalMarket.AveragePrice , originalMarket.Volume , originalMarket.OpenInterest,
          originalMarket.UpperLimitPrice , originalMarket.LowerLimitPrice , originalMarket.BidVolume1 , originalMarket.BidPrice1 , originalMarket.AskVolume1 , originalMarket.AskPrice1);
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onRspServerInfo(IntPtr handle, IntPtr InfomationBody);

    public static onRspServerInfo onRspServerinfo = FOnRspServerInfo;

    public static void FOnRspServerInfo(IntPtr handle, IntPtr InfomationBody)
    {
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspHistoryData(IntPtr handle, IntPtr historyMarketField, int nReqID);

    public static OnRspHistoryData onRspHistoryData = FOnRspHistoryData;
    /// <summary>
    /// Accumulates tick history records until the null terminator, then is emptied once they are
    /// queued.
    /// </summary>
    private static List<KNDtSrvRspHistoryDataField> tickDataMap = new List<KNDtSrvRspHistoryDataField>();

    public static void FOnRspHistoryData(IntPtr handle, IntPtr historyMarketField, int nReqID)
    {
      if (historyMarketField == IntPtr.Zero)
      {
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "历史分时数据响应完成 ,nReqID:{0}, count:{1}", nReqID, tickDataMap.Count);
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = tickDataMap.ToArray();
          data.message = KnDataMessage.TICKHISTORYDATA;
          data.requestID = nReqID;
          syncData.Add(data);
        }
        tickDataMap.Clear();
        return;
      }
      KNDtSrvRspHistoryDataField tick =
        (KNDtSrvRspHistoryDataField)
          Marshal.PtrToStructure(historyMarketField, typeof(KNDtSrvRspHistoryDataField));
      tickDataMap.Add(tick);
      IxveZa.Write(IxveZaEnum.RspTickHistory, KnFuncHelp.GetLogPrefix("MsApi") + "tick查询响应 ,dtpTime:{0}, NewPrice:{1}, AvgPrice:{2}, Volume:{3}, Holdings:{4},requestID:{5}",
        KnTimeHelper.StampToDateTime(tick.dtpTime), tick.NewPrice, tick.AvgPrice, tick.Volume, tick.Holdings, nReqID);
    }

    /// <summary>
    /// 实时蜡烛数据
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnCandlestickData(IntPtr handle, IntPtr candlestickField);

    public static OnRtnCandlestickData subCandlestickData = FOnRtnCandlestickData;

    public static void FOnRtnCandlestickData(IntPtr handle, IntPtr candlestickField)
    {
      // A null pointer is ignored. Live candlesticks arrive one per call, so there is no
      // terminator to handle.
      if (candlestickField == IntPtr.Zero)
        return;
      KNDtSrvCandlestickDataField data = (KNDtSrvCandlestickDataField)Marshal.PtrToStructure(candlestickField, typeof(KNDtSrvCandlestickDataField));
      lock (syncData)
      {
        ServerData d = new ServerData();
        d.data = data;
        d.message = KnDataMessage.CANDLESTICKDATA;
        syncData.Add(d);
      }
      IxveZa.Write(IxveZaEnum.RtnCandlestickData, KnFuncHelp.GetLogPrefix("MsApi") + "实时蜡烛数据推送 ,instrument:{0}, tradeDay:{1}, updateTime:{2}, unit:{3}, open:{4}, close:{5}, high:{6}, low:{7}, uplimit:{8}, downlimit:{9}, volume:{10}, position:{11}",
        data.instrumentId, KnTimeHelper.StampToDateTime(data.tradeDay), KnTimeHelper.StampToDateTime(data.updateTime), data.unit, data.open, data.close, data.high, data.low, data.uplimit, data.downlimit,
        data.volume, data.position);
    }

    /// <summary>
    /// 判断是否有请求
    /// </summary>
    /// <param name="requestId"></param>
    /// <returns></returns>
    public static bool HasRequest(int requestId)
    {
      // True once a candlestick history reply for this ID has arrived. Entries are never removed
      // in this class, so the answer stays true afterwards.
      return repliesByRequestId.ContainsKey(requestId);
    }

    /// <summary>
    /// Records the raw native pointer and record count of each candlestick history reply, keyed by
    /// request ID in repliesByRequestId.
    /// </summary>
    public class CandlestickReply
    {
      public IntPtr Handle;
      public int Size;
    }

    /// <summary>
    /// 蜡烛历史数据回调
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="instrumentID"></param>
    /// <param name="candlestickField"></param>
    /// <param name="size"></param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspCandlestickData(IntPtr handle, string instrumentID, IntPtr candlestickField, int size,
      int nReqID);

    public static Dictionary<int, CandlestickReply> repliesByRequestId = new Dictionary<int, CandlestickReply>();
    /// <summary>
    /// Unlike the streamed replies, a candlestick history reply arrives as one contiguous native
    /// array together with its length.
    /// </summary>
    public static OnRspCandlestickData rspCandlestickData = FOnRspSubCandlestickData;
    private static List<KNDtSrvRspCandlestickDataField> candlestickDataMap = new List<KNDtSrvRspCandlestickDataField>();

    public static void FOnRspSubCandlestickData(IntPtr handle, string instrumentID, IntPtr candlestickField,
      int size, int nReqID)
    {
      // The reply is registered before any data is read. A repeated request ID makes
      // Dictionary.Add throw, and in that case nothing is queued.
      lock (repliesByRequestId)
      {
        repliesByRequestId.Add(nReqID, new CandlestickReply { Handle = candlestickField, Size = size });
      }
      // An empty reply queues the shared zero-length array, so listeners still receive a
      // completion for the request ID.
      if (size == 0 || candlestickField == IntPtr.Zero)
      {
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "蜡烛数据响应完成 ,nReqID:{0}, count:{1}", nReqID, 0);
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = emptyArray;
          data.message = KnDataMessage.CANDLESTICKHISTORYDATA;
          data.requestID = nReqID;
          syncData.Add(data);
        }
        return;
      }
      // Steps through the native array one struct size at a time. For size 3 and a 40-byte struct,
      // the records are read at offsets 0, 40 and 80.
      int Structsize = Marshal.SizeOf(typeof(KNDtSrvRspCandlestickDataField));
      for (int i = 0; i < size; i++)
      {
        KNDtSrvRspCandlestickDataField date = new KNDtSrvRspCandlestickDataField();
        date = (KNDtSrvRspCandlestickDataField)Marshal.PtrToStructure(candlestickField + (i * Structsize), typeof(KNDtSrvRspCandlestickDataField));
        candlestickDataMap.Add(date);
      }
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "蜡烛数据响应完成 ,nReqID:{0}, count:{1}", nReqID, candlestickDataMap.Count);
      lock (syncData)
      {
        ServerData data = new ServerData();
        data.data = candlestickDataMap.ToArray();
        data.message = KnDataMessage.CANDLESTICKHISTORYDATA;
        data.requestID = nReqID;
        syncData.Add(data);
      }
      // The whole batch arrives in one call, so the list is emptied after every reply rather than
      // on a terminator.
      candlestickDataMap.Clear();
    }

    /// <summary>
    /// 快照蜡烛数据回调
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="contractId"></param>
    /// <param name="pData"></param>
    /// <param name="size"></param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspCandlestickDataL1(IntPtr handle, IntPtr contractId, IntPtr pData, int size, int reqId);

    public static OnRspCandlestickDataL1 rspCandlestickDataL1 = FOnRspSubCandlestickDataL1;

    public static void FOnRspSubCandlestickDataL1(IntPtr handle, IntPtr contractId, IntPtr pData,
      int size, int reqId)
    {
    }
    /// <summary>
    /// A single shared zero-length instance used as the payload for every empty candlestick reply.
    /// </summary>
    private static KNDtSrvRspCandlestickDataField[] emptyArray = new KNDtSrvRspCandlestickDataField[0];
    /// <summary>
    /// Filled only by the dispatch thread's CANDLESTICKHISTORYDATA branch. It keeps every reply,
    /// keyed by request ID.
    /// </summary>
    public static Dictionary<int, KNDtSrvRspCandlestickDataField[]> responseList =
      new Dictionary<int, KNDtSrvRspCandlestickDataField[]>();

    #region 盘口成交明细
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnTradeDetail(IntPtr handle, IntPtr tradeDetailField);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspHistoryTradeDetail(IntPtr handle, IntPtr historyTradeDetailField, int nReqID);
    public static OnRtnTradeDetail onRtnTradeDetail = FOnRtnTradeDetail;
    public static OnRspHistoryTradeDetail onRspHistoryTradeDetail = FOnRspHistoryTradeDetail;

    public static void FOnRtnTradeDetail(IntPtr handle, IntPtr tradeDetail)
    {
      if (tradeDetail == IntPtr.Zero)
        return;
      KNDtSrvRtnTradeDetailField data = (KNDtSrvRtnTradeDetailField)Marshal.PtrToStructure(tradeDetail, typeof(KNDtSrvRtnTradeDetailField));
      // Keeps the latest trades per instrument in KnDataCenter.SrvTradeDetails, locked on that
      // dictionary. When an 11th entry is added, the oldest is removed, so at most 10 remain. The
      // first trade for an instrument starts a new list of one.
      lock (KnDataCenter.SrvTradeDetails)
      {
        if (KnDataCenter.SrvTradeDetails.ContainsKey(data.szInstrumentID))
        {
          KnDataCenter.SrvTradeDetails[data.szInstrumentID].Add(data);
          if (KnDataCenter.SrvTradeDetails[data.szInstrumentID].Count > 10)
          {
            KnDataCenter.SrvTradeDetails[data.szInstrumentID].RemoveAt(0);
          }
        }
        else
        {
          KnDataCenter.SrvTradeDetails.Add(data.szInstrumentID, new List<KNDtSrvRtnTradeDetailField>() { data });
        }
      }
      // The trade is also queued for dispatch. The cache above is updated on the callback thread
      // before the dispatcher sees it.
      lock (syncData)
      {
        ServerData d = new ServerData();
        d.data = data;
        d.message = KnDataMessage.MARKETTRADEDETAIL;
        syncData.Add(d);
      }
      IxveZa.Write(IxveZaEnum.RtnMarketTradeDetail, KnFuncHelp.GetLogPrefix("MsApi") + "盘口成交明细数据推送 ,instrument:{0}, time:{1}, price:{2}, volume:{3}, position:{4}, flag:{5}",
        data.szInstrumentID, KnTimeHelper.StampToDateTime(data.lTime), data.dbPrice, data.nVolume, data.nAddPosition, data.cFlag);
    }
    /// <summary>
    /// Accumulates historical trade details until the null terminator, then is emptied once they
    /// are queued.
    /// </summary>
    public static List<KNDtSrvRtnTradeDetailField> tradeDetailMap = new List<KNDtSrvRtnTradeDetailField>();

    public static void FOnRspHistoryTradeDetail(IntPtr handle, IntPtr historyTradeDetail, int nReqID)
    {
      if (historyTradeDetail == IntPtr.Zero)
      {
        IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "盘口成交明细数据响应完成 ,nReqID:{0}, count:{1}", nReqID, tradeDetailMap.Count);
        lock (syncData)
        {
          ServerData data = new ServerData();
          data.data = tradeDetailMap.ToArray();
          data.message = KnDataMessage.MARKETTRADEHISTORYDETAIL;
          data.requestID = nReqID;
          syncData.Add(data);
        }
        tradeDetailMap.Clear();
        return;
      }
      KNDtSrvRtnTradeDetailField tick = (KNDtSrvRtnTradeDetailField)Marshal.PtrToStructure(historyTradeDetail, typeof(KNDtSrvRtnTradeDetailField));
      tradeDetailMap.Add(tick);
      IxveZa.Write(IxveZaEnum.RspMarketTradeDetail, KnFuncHelp.GetLogPrefix("MsApi") + "查询成交明细数据响应 ,instrument:{0}, time:{1}, price:{2}, volume:{3}, position:{4}, flag:{5}, requestID:{6}",
        tick.szInstrumentID, KnTimeHelper.StampToDateTime(tick.lTime), tick.dbPrice, tick.nVolume, tick.nAddPosition, tick.cFlag, nReqID);
    }
    #endregion

    #region 深度行情
    ///订阅深度行情回调
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspSubMarketDepth(IntPtr handle, IntPtr exchangeID, IntPtr instrumentID, int errorID, IntPtr message, int reqID);

    public static OnRspSubMarketDepth onRspSubMarketDepth = FOnRspSubMarketDepth;

    public static void FOnRspSubMarketDepth(IntPtr handle, IntPtr exchangeID, IntPtr instrumentID, int errorID, IntPtr message, int reqID)
    {
      // A zero handle returns before anything is logged.
      if (handle == IntPtr.Zero)
      {
        return;
      }
      // Each native text pointer is read as an ANSI string for the log line only. Nothing is
      // queued for the dispatcher.
      IxveZa.Write(IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("MsApi") + "订阅深度行情响应 ,exchangeID :{0} instrumentID:{1},errorID:{2},message:{3} reqID:{4}",
          Marshal.PtrToStringAnsi(exchangeID), Marshal.PtrToStringAnsi(instrumentID), errorID, Marshal.PtrToStringAnsi(message), reqID);
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnMarketDepth(IntPtr handle, IntPtr depth);
    public static OnRtnMarketDepth onRtnMarketDepth = FOnRtnMarketDepth;

    public static void FOnRtnMarketDepth(IntPtr handle, IntPtr depth)
    {
      if (depth == IntPtr.Zero)
        return;
      // The copied depth record is queued as a DEPTHMARKET message, and its first bid and ask
      // entries are logged.
      KNMarketDepthField field = (KNMarketDepthField)Marshal.PtrToStructure(depth, typeof(KNMarketDepthField));
      lock (syncData)
      {
        ServerData data = new ServerData();
        data.data = field;
        data.message = KnDataMessage.DEPTHMARKET;
        syncData.Add(data);
      }
      IxveZa.Write(IxveZaEnum.RtnMarketDepthPrice, KnFuncHelp.GetLogPrefix("MsApi") + "深度行情价格响应 ,contractId:{0}, updateTime:{1}, bidDepth:{2}, askDepth:{3}, bid1:{4}, ask1:{5}",
     field.contractId, KnTimeHelper.StampToDateTime(field.updateTime), field.bidDepth, field.askDepth, field.bid[0], field.ask[0]);
    }

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRtnMarketDataL1(IntPtr handle, IntPtr depth);
    public static OnRtnMarketDataL1 onRtnMarketDataL1 = FOnRtnMarketDataL1;

    public static void FOnRtnMarketDataL1(IntPtr handle, IntPtr data)
    {
      if (data == IntPtr.Zero)
        return;
      // The copied record is queued as a BASEMARKET message, which the dispatcher pushes without
      // the synthetic-ID re-push.
      KNMarketDataField field = (KNMarketDataField)Marshal.PtrToStructure(data, typeof(KNMarketDataField));
      lock (syncData)
      {
        ServerData d = new ServerData();
        d.data = field;
        d.message = KnDataMessage.BASEMARKET;
        syncData.Add(d);
      }
      IxveZa.Write(IxveZaEnum.RtnMarketDepth, KnFuncHelp.GetLogPrefix("MsApi") + "深度行情响应 ,contractId:{0}, updateTime:{1}, tradeTime:{2}, dbOpenPrice:{3}, dbHighestPrice:{4}, dbLowestPrice:{5},dbPreSettlementPrice:{6},dbPreClosePrice:{7},dbStatementPrice:{8},dbUpperLimitPrice:{9},dbLowerLimitPrice:{10},PreOpenInterest:{11}",
     field.contractId, field.updateTime, field.tradeTime, field.dbOpenPrice, field.dbHighestPrice, field.dbLowestPrice, field.dbPreSettlementPrice, field.dbPreClosePrice, field.dbStatementPrice, field.dbUpperLimitPrice, field.dbLowerLimitPrice, field.PreOpenInterest);
    }
    #endregion
    #region  结构体
    /// <summary>
    /// Sequential layout makes the field order below the order the native side sees, so adding,
    /// removing or reordering fields changes which callback sits in each slot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KNDtSrvApiCallback
    {
      public OnDisconnected onDisconnected;
      public OnConnected onConnected;
      public OnRspHistoryData onRspHistoryData;
      public OnRtnCandlestickData onRtnCandlestickData;
      public OnRtnMarketData onRtnMarketData;
      public OnRspCandlestickData onRspCandlestickData;
      public OnRspHistoryTradeDetail onRspHistoryTradeDetail;
      public OnRtnTradeDetail onRtnTradeDetail;
      public OnRtnMarketDepth onRtnMarketDepth;
      public OnRtnMarketDataL1 onRtnMarketDataL1;
      //订阅深度行情
      public OnRspSubMarketDepth onRspSubMarketDepth;

      public onRspServerInfo onRspServerInfo;
      public OnRspExchange onRspExchange;
      public OnAuthenticate onAuthenticate;
      public OnError onError;
      public OnRspProduct onRspProduct;
      public OnRspInstrument onRspInstrument;
    }
    #endregion

    #region 快照数据回调
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void OnRspServerInfoL1(IntPtr handle, IntPtr serverInfo);

    /// <summary>
    /// The L1 server-info callback reuses FOnRspServerInfo, which has an empty body.
    /// </summary>
    public static OnRspServerInfoL1 onRspServerInfoL1 = FOnRspServerInfo;
    #endregion

    #endregion
  }
}
