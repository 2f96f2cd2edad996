using System;
using System.Linq;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.RiskControl;
using ElteRio.TradeApi;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>
    /// The risk control centre stops a long out when a quote goes below its stop price, with a
    /// close order through KnTradeApi.
    /// </summary>
    [Collection("TradeServer")]
    public class RiskControlCenterTests
    {
        [Fact]
        public void LongIsStoppedOnlyBelowItsStopPriceAndClosedFromYesterdaysPosition()
        {
            TradeSession.Open();
            TradeSession.Instrument("SHFE", "rb", "rb2701", 1);
            // yesterday's long of stubs/data/positions.csv
            TradeSession.WaitUntil(() => TradeSession.Position("10001", "rb2701", KNTSide.Bull).ydPosition == 5, "the opening long");

            KnRiskControlCenter.SetRiskParams(new KnRiskControlParams { LossContinuousCount = 1, LossMarketPriceType = KnRiskMarketPriceType.LastPrice, LossPriceType = KnRiskInsertOrderType.AnyPrice });
            var stop = new KnRiskControl
            {
                RiskControlID = "test-stop-" + Guid.NewGuid().ToString("N"), AccountID = "10001", InstrumentID = "rb2701", Side = KNTSide.Bull, HedgeFlag = KNTHedgeFlag.Speculation,
                Volume = 1, LossPrice = 3400, RiskStatus = KnRiskStatus.Available, RiskValidity = KnRiskValidity.Intraday
            };
            // a stop one tick higher, judged after the first on each quote; it closes nothing
            var marker = new KnRiskControl
            {
                RiskControlID = "test-marker-" + Guid.NewGuid().ToString("N"), AccountID = "10001", InstrumentID = "rb2701", Side = KNTSide.Bull, HedgeFlag = KNTHedgeFlag.Speculation,
                Volume = 0, LossPrice = 3401, RiskStatus = KnRiskStatus.Available, RiskValidity = KnRiskValidity.Intraday
            };
            KnRiskControlCenter.SetRiskList(stop);
            KnRiskControlCenter.SetRiskList(marker);
            string group = stop.GetGroupKey();

            // at the stop price itself the long is not stopped
            TradeSession.Quote("SHFE", "rb2701", 3400);
            TradeSession.WaitUntil(() => !KnRiskControlCenter.GetRiskControlList(group).ContainsKey(marker.RiskControlID), "the marker stop");
            Assert.True(KnRiskControlCenter.GetRiskControlList(group).ContainsKey(stop.RiskControlID));

            TradeSession.Quote("SHFE", "rb2701", 3390);
            TradeSession.WaitUntil(() => !KnRiskControlCenter.GetRiskControlList(group).ContainsKey(stop.RiskControlID), "the stop");

            // one lot of yesterday's long is sold out
            TradeSession.WaitUntil(() => TradeSession.Position("10001", "rb2701", KNTSide.Bull).ydPosition == 4, "the closed lot");
            KNTOrderField close;
            lock (KnDataCenter.OrderField)
            {
                close = KnDataCenter.OrderField.Values.Single(o => o.subAccountID == "10001" && o.instrumentID == "rb2701" && o.direction == KNTDirection.Sell);
            }
            Assert.Equal(KNTOffset.CloseYesterday, close.offsetFlag);
            Assert.Equal(1, close.volumeTotalOriginal);
            Assert.Equal(KNTOrderStatus.AllTraded, close.orderStatus);
        }

        [Fact]
        public void StopThatFiresLeavesTheOtherStopTrimmedToThePositionLeft()
        {
            TradeSession.Open();
            TradeSession.Instrument("DCE", "m", "m2701", 1);
            // yesterday's short of stubs/data/positions.csv
            TradeSession.WaitUntil(() => TradeSession.Position("10001", "m2701", KNTSide.Bear).ydPosition == 10, "the opening short");

            // a fired stop waits a second before it cancels what its order left
            KnRiskControlCenter.SetRiskParams(new KnRiskControlParams { LossContinuousCount = 1, LossMarketPriceType = KnRiskMarketPriceType.LastPrice, LossPriceType = KnRiskInsertOrderType.AnyPrice, NeedCancelOrder = true, CancelTime = 1 });
            var whole = new KnRiskControl
            {
                RiskControlID = "test-whole-" + Guid.NewGuid().ToString("N"), AccountID = "10001", InstrumentID = "m2701", Side = KNTSide.Bear, HedgeFlag = KNTHedgeFlag.Speculation,
                Volume = 10, LossPrice = 3200, RiskStatus = KnRiskStatus.Available, RiskValidity = KnRiskValidity.Intraday
            };
            var near = new KnRiskControl
            {
                RiskControlID = "test-near-" + Guid.NewGuid().ToString("N"), AccountID = "10001", InstrumentID = "m2701", Side = KNTSide.Bear, HedgeFlag = KNTHedgeFlag.Speculation,
                Volume = 1, LossPrice = 3000, RiskStatus = KnRiskStatus.Available, RiskValidity = KnRiskValidity.Intraday
            };
            KnRiskControlCenter.SetRiskList(whole);
            KnRiskControlCenter.SetRiskList(near);

            // the near stop buys one lot back; the other stop then covers more than the 9 lots left
            TradeSession.Quote("DCE", "m2701", 3050);
            TradeSession.WaitUntil(() => TradeSession.Position("10001", "m2701", KNTSide.Bear).ydPosition == 9, "the closed lot");
            TradeSession.WaitUntil(() => KnRiskControlCenter.GetRiskControlList(whole.GetGroupKey())[whole.RiskControlID].Volume == 9, "the other stop trimmed to 9 lots");
        }

        [Fact]
        public void ReloginDropsEveryDayItemOfAGroupFromAnEarlierTradingDay()
        {
            KNTTradeLoginField login = TradeSession.Open();
            string group = null;
            foreach (int price in new[] { 3900, 3910 })
            {
                var item = new KnRiskControl
                {
                    RiskControlID = "test-old-" + Guid.NewGuid().ToString("N"), AccountID = "10001", InstrumentID = "rb2707", Side = KNTSide.Bear, HedgeFlag = KNTHedgeFlag.Speculation,
                    Volume = 1, LossPrice = price, RiskStatus = KnRiskStatus.Available, RiskValidity = KnRiskValidity.Intraday, TradingDay = "20000101"
                };
                KnRiskControlCenter.SetRiskList(item);
                group = item.GetGroupKey();
            }
            Assert.Equal(2, KnRiskControlCenter.GetRiskControlList(group).Count);

            // the same account logs in again, its answer pushed as the trade callback pushes it
            KnReceiveData.PushTradeLogin(login, new KNTRspInfoField());
            Assert.Empty(KnRiskControlCenter.GetRiskControlList(group));
        }
    }
}
