using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.Condition;
using ElteRio.RiskControl;
using ElteRio.TradeApi;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>
    /// The tests that talk to the trade server stand-in share its state (and KnDataCenter's), so
    /// they run one after another.
    /// </summary>
    [CollectionDefinition("TradeServer")]
    public class TradeServerCollection
    {
    }

    /// <summary>
    /// Starts the data threads and the trade API the way Program.Main does, logs in the way the
    /// login windows do, and feeds quotes the way the market-data server's callback does.
    /// </summary>
    static class TradeSession
    {
        public const string Account = "10001";

        static readonly object gate = new object();
        static bool opened;
        static KNTTradeLoginField login;

        /// <summary>The answer to the mistyped password the session began with.</summary>
        public static KNTRspInfoField Refusal;
        public static bool LoggedInAfterRefusal;

        /// <summary>
        /// The one trade session of this process: a user who first mistypes the password, then
        /// logs in as 10001. It logs in only once: the stand-in and KnDataCenter keep that session
        /// for the whole process.
        /// </summary>
        public static KNTTradeLoginField Open()
        {
            lock (gate)
            {
                if (opened) return login;
                // Program.Main runs from the exe's folder; the stand-in reads ./StubData from there.
                Environment.CurrentDirectory = Path.GetDirectoryName(typeof(KnTradeApi).Assembly.Location);

                KnMsCallback.tSyncData = new Thread(KnMsCallback.SyncMdServerData) { IsBackground = true };
                KnMsCallback.tSyncData.Start();
                KnTradeCallBack.tSyncData = new Thread(KnTradeCallBack.SyncTradeServerData) { IsBackground = true };
                KnTradeCallBack.tSyncData.Start();
                KnTradeCallBack.tSyncStatusData = new Thread(KnTradeCallBack.SyncStatusSendData) { IsBackground = true };
                KnTradeCallBack.tSyncStatusData.Start();

                KnTradeApi.InitTradeApi();

                KnRiskControlCenter.BindRiskCenterEvent();
                KnConditionCenter.BindConditionCenterEvent();
                KnConditionCenter.StartConditionCenter();

                // KnClient starts these once the main window has loaded
                KnRiskControlCenter.StartRiskControlCenter();
                KnRiskControlCenter.SetRiskCenterRuning(true);

                KNTTradeLoginField refused;
                Refusal = Login(Account, "654321", out refused);
                LoggedInAfterRefusal = KnDataCenter.GetTradeLoginSuccessed();
                KNTRspInfoField rsp = Login(Account, "123456", out login);
                Assert.True(rsp.ErrorID == 0, "login refused: " + rsp.ErrorMsg);
                opened = true;
                return login;
            }
        }

        /// <summary>
        /// Logs in and waits for the login response; on success also for the load to complete and
        /// the account info to be applied.
        /// </summary>
        static KNTRspInfoField Login(string account, string password, out KNTTradeLoginField login)
        {
            var answered = new ManualResetEventSlim();
            var loaded = new ManualResetEventSlim();
            var named = new ManualResetEventSlim();
            KNTTradeLoginField gotLogin = new KNTTradeLoginField();
            KNTRspInfoField gotRsp = new KNTRspInfoField();
            KnReceiveData.ReceiveTradeLogin onLogin = (l, r) =>
            {
                if (l.subAccountID != account) return;
                gotLogin = l; gotRsp = r; answered.Set();
            };
            KnReceiveData.ReceiveTradeLoginStatus onStatus = (done, percent, text) =>
            {
                if (done && answered.IsSet) loaded.Set();
            };
            KnReceiveData.ReceiveSubAccountInfo onInfo = info =>
            {
                if (info.subAccountID == account) named.Set();
            };
            KnReceiveData.OnReceiveTradeLogin += onLogin;
            KnReceiveData.OnReceiveTradeLoginStatus += onStatus;
            KnReceiveData.OnReceiveSubAccountInfo += onInfo;
            try
            {
                Assert.True(KnTradeApi.KNTradeLogin("127.0.0.1:9200", account, password), "Login was not sent");
                Assert.True(answered.Wait(5000), "no login response for " + account);
                if (gotRsp.ErrorID == 0)
                {
                    Assert.True(loaded.Wait(5000), "login load did not complete for " + account);
                    Assert.True(named.Wait(5000), "no account info for " + account);
                }
            }
            finally
            {
                KnReceiveData.OnReceiveTradeLogin -= onLogin;
                KnReceiveData.OnReceiveTradeLoginStatus -= onStatus;
                KnReceiveData.OnReceiveSubAccountInfo -= onInfo;
            }
            login = gotLogin;
            return gotRsp;
        }

        /// <summary>
        /// The account's funds as the server holds them now (the fund query's answer).
        /// </summary>
        public static KNTTradingAccountField QueryFund()
        {
            var answered = new ManualResetEventSlim();
            KNTTradingAccountField fund = new KNTTradingAccountField();
            KnReceiveData.ReceiveRspSubAccountFund onFund = f => { fund = f; answered.Set(); };
            KnReceiveData.OnReceiveRspSubAccountFund += onFund;
            try
            {
                Assert.True(KnTradeApi.KNReqQrySubAccountFund(), "fund query was not sent");
                Assert.True(answered.Wait(5000), "no answer to the fund query");
            }
            finally
            {
                KnReceiveData.OnReceiveRspSubAccountFund -= onFund;
            }
            return fund;
        }

        /// <summary>
        /// The instrument as the market-data server's instrument answer stores it.
        /// </summary>
        public static void Instrument(string exchange, string product, string instrumentID, double tick)
        {
            KnDataCenter.AppendInstrumentInfo(new[]
            {
                // a marshalled answer holds empty strings, never null, where it has no value
                new KNInstrumentField { szExchangeID = exchange, szProductID = product, szInstrumentID = instrumentID, szInstrumentName = "", szOpenCloseTime = "", dbPriceTick = tick, fieldType = KNInstrumentFieldType.Normal }
            });
        }

        /// <summary>
        /// A live quote pushed by the market-data server: from there the program hands it to the
        /// condition and risk centres and to the trade server.
        /// </summary>
        public static void Quote(string exchange, string instrumentID, double last, long time = 0, int volume = 0)
        {
            var md = new KNDtSrvMarketDataField
            {
                szExchangeID = exchange, szInstrumentID = instrumentID, szUpdateTime = time != 0 ? time : DateTimeOffset.Now.ToUnixTimeSeconds(),
                nLastPrice = last, BidPrice1 = last - 1, AskPrice1 = last + 1, BidVolume1 = 10, AskVolume1 = 10, Volume = volume
            };
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(md));
            try
            {
                Marshal.StructureToPtr(md, ptr, false);
                KnMsCallback.FOnRtnMarketData(IntPtr.Zero, ptr, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static void WaitUntil(Func<bool> condition, string what, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    Assert.Fail("timed out waiting for " + what);
                }
                Thread.Sleep(10);
            }
        }

        public static string PositionKey(string account, string instrumentID, KNTSide side)
        {
            return KnDataCenter.GetPositionFieldKey(new KNTPositionTotalField { subAccountID = account, instrumentID = instrumentID, side = side, hedgeFlag = KNTHedgeFlag.Speculation });
        }

        public static KNTPositionTotalField Position(string account, string instrumentID, KNTSide side)
        {
            var p = new KNTPositionTotalField();
            return KnDataCenter.GetPositionField(PositionKey(account, instrumentID, side), ref p) ? p : new KNTPositionTotalField();
        }

        public static bool HasPosition(string account, string instrumentID, KNTSide side)
        {
            var p = new KNTPositionTotalField();
            return KnDataCenter.GetPositionField(PositionKey(account, instrumentID, side), ref p);
        }

        public static KNTOrderField Order(KNTTradeLoginField login, int requestID)
        {
            var o = new KNTOrderField();
            KnDataCenter.GetOrder(KnDataCenter.GetOrderFieldKey(new KNTOrderField { frontID = login.frontID, sessionID = login.sessionID, requestID = requestID }), ref o);
            return o;
        }

        public static KNTTradingAccountField Fund(string account)
        {
            var f = new KNTTradingAccountField();
            KnDataCenter.GetSubAccountFund(account, ref f);
            return f;
        }
    }
}
