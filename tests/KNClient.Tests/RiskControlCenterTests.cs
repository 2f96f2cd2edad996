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
            var stop = Stop("stop", "rb2701", KNTSide.Bull, 1, 3400);
            // a stop one tick higher, judged after the first on each quote; it closes nothing
            var marker = Stop("marker", "rb2701", KNTSide.Bull, 0, 3401);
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
            var whole = Stop("whole", "m2701", KNTSide.Bear, 10, 3200);
            var near = Stop("near", "m2701", KNTSide.Bear, 1, 3000);
            KnRiskControlCenter.SetRiskList(whole);
            KnRiskControlCenter.SetRiskList(near);

            // the near stop buys one lot back; the other stop then covers more than the 9 lots left
            TradeSession.Quote("DCE", "m2701", 3050);
            TradeSession.WaitUntil(() => TradeSession.Position("10001", "m2701", KNTSide.Bear).ydPosition == 9, "the closed lot");
            TradeSession.WaitUntil(() => KnRiskControlCenter.GetRiskControlList(whole.GetGroupKey())[whole.RiskControlID].Volume == 9, "the other stop trimmed to 9 lots");
        }

        [Fact]
        public void TakeProfitSetToWatchTheBidWaitsForTheBidWhileTheStopWatchesTheLastPrice()
        {
            TradeSession.Open();
            TradeSession.Instrument("SHFE", "rb", "rb2701", 1);
            KnRiskControlCenter.SetRiskParams(new KnRiskControlParams { LossContinuousCount = 1, LossMarketPriceType = KnRiskMarketPriceType.LastPrice, ProfitContinuousCount = 1, ProfitMarketPriceType = KnRiskMarketPriceType.AskBidPrice, LossPriceType = KnRiskInsertOrderType.AnyPrice, ProfitPriceType = KnRiskInsertOrderType.AnyPrice });
            var profit = Stop("profit", "rb2701", KNTSide.Bull, 0, 0);
            profit.ProfitPrice = 3600;
            // a stop above the last price, judged after the take-profit on each quote
            var marker = Stop("marker", "rb2701", KNTSide.Bull, 0, 3601);
            KnRiskControlCenter.SetRiskList(profit);
            KnRiskControlCenter.SetRiskList(marker);
            string group = profit.GetGroupKey();

            // the last price reaches 3600, the bid (3599) does not
            TradeSession.Quote("SHFE", "rb2701", 3600);
            TradeSession.WaitUntil(() => !KnRiskControlCenter.GetRiskControlList(group).ContainsKey(marker.RiskControlID), "the marker stop");
            Assert.True(KnRiskControlCenter.GetRiskControlList(group).ContainsKey(profit.RiskControlID), "the take-profit fired on the last price");

            TradeSession.Quote("SHFE", "rb2701", 3601);
            TradeSession.WaitUntil(() => !KnRiskControlCenter.GetRiskControlList(group).ContainsKey(profit.RiskControlID), "the take-profit on the bid");
        }

        [Fact]
        public void ReloginDropsEveryDayItemOfAGroupFromAnEarlierTradingDay()
        {
            KNTTradeLoginField login = TradeSession.Open();
            string group = null;
            foreach (int price in new[] { 3900, 3910 })
            {
                var item = Stop("old", "rb2707", KNTSide.Bear, 1, price);
                item.TradingDay = "20000101";
                KnRiskControlCenter.SetRiskList(item);
                group = item.GetGroupKey();
            }
            Assert.Equal(2, KnRiskControlCenter.GetRiskControlList(group).Count);

            // the same account logs in again, its answer pushed as the trade callback pushes it
            KnReceiveData.PushTradeLogin(login, new KNTRspInfoField());
            Assert.Empty(KnRiskControlCenter.GetRiskControlList(group));
        }

        /// <summary>An available intraday stop-loss item of account 10001.</summary>
        static KnRiskControl Stop(string name, string instrumentID, KNTSide side, int volume, double lossPrice)
        {
            return new KnRiskControl
            {
                RiskControlID = "test-" + name + "-" + Guid.NewGuid().ToString("N"), AccountID = "10001", InstrumentID = instrumentID, Side = side, HedgeFlag = KNTHedgeFlag.Speculation,
                Volume = volume, LossPrice = lossPrice, RiskStatus = KnRiskStatus.Available, RiskValidity = KnRiskValidity.Intraday
            };
        }
    }
}
