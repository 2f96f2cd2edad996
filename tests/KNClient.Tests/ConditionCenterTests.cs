/*
 * Drives the condition centre end to end against the trade server. The test opens a session,
 * registers m2705, subscribes to the centre's trigger and edit events, adds two price conditions,
 * pushes quotes one by one, and waits on what the handlers record. The collection attribute keeps
 * this class from running in parallel with other tests in the "TradeServer" collection.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using DorriVik.BravaTor;
using ElteRio.Condition;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>
    /// The condition centre watches the quotes and, when a price condition has held for
    /// ti_Continuous ticks in a row, sends its order through KnTradeApi.
    /// </summary>
    [Collection("TradeServer")]
    public class ConditionCenterTests
    {
        [Fact]
        public void PriceConditionFiresAfterItsRunOfMatchingTicksAndItsOrderIsFilled()
        {
            TradeSession.Open();
            TradeSession.Instrument("DCE", "m", "m2705", 1);

            // Concurrent collections let the handlers record from whatever thread raises the
            // events while WaitUntil polls them from the test thread.
            var fired = new ConcurrentQueue<string>();
            var edits = new ConcurrentDictionary<string, KnConditionStatus>();
            KnConditionCenter.ReceiveTriggerCondition onFire = c => fired.Enqueue(c.conditionID);
            // Only the latest status per condition is kept, because each edit overwrites the
            // earlier one.
            KnConditionCenter.ReceiveEditCondition onEdit = c => edits[c.conditionID] = c.conditionStatus;
            KnConditionCenter.OnReceiveTriggerCondition += onFire;
            KnConditionCenter.OnReceiveEditCondition += onEdit;
            try
            {
                // buy 1 lot once the last price is >= 2970 on two ticks in a row
                var buy = new KnCondition
                {
                    conditionID = "test-buy-" + Guid.NewGuid().ToString("N"), conditionTrigger = KnTrigger.Price, conditionStatus = KnConditionStatus.WaitComplete,
                    ai_SubAccountID = "10001", ai_InstrumentID = "m2705", ai_Direction = KNTDirection.Buy, ai_Offset = KNTOffset.Open, ai_HedgeFlag = KNTHedgeFlag.Speculation,
                    ai_PriceType = KNTPriceType.LimitPrice, ai_Price = 2990, ai_Volume = 1,
                    ti_mPriceType = KNTMarketPrice.LastPrice, ti_Judge = CompareResult1.GTEQUALITY, ti_Value = 2970, ti_Continuous = 2
                };
                // fires on the tick at exactly 2972, after the centre has judged that tick for the
                // first condition (added earlier, so judged earlier); it orders nothing
                var marker = new KnCondition
                {
                    conditionID = "test-marker-" + Guid.NewGuid().ToString("N"), conditionTrigger = KnTrigger.Price, conditionStatus = KnConditionStatus.WaitComplete,
                    ai_SubAccountID = "10001", ai_InstrumentID = "m2705", ai_Direction = KNTDirection.Buy, ai_Offset = KNTOffset.Open, ai_HedgeFlag = KNTHedgeFlag.Speculation,
                    ai_PriceType = KNTPriceType.LimitPrice, ai_Price = 2990, ai_Volume = 0,
                    ti_mPriceType = KNTMarketPrice.LastPrice, ti_Judge = CompareResult1.EQUALITY, ti_Value = 2972, ti_Continuous = 1
                };
                // The buy is added first so it is judged before the marker on every tick.
                KnConditionCenter.AddCondition(buy);
                KnConditionCenter.AddCondition(marker);

                TradeSession.Quote("DCE", "m2705", 2975);   // holds: 1
                TradeSession.Quote("DCE", "m2705", 2965);   // misses: back to 0
                TradeSession.Quote("DCE", "m2705", 2972);   // holds: 1
                // The marker firing on 2972 shows the buy has already judged that tick. Its run is
                // 2975 gives 1, 2965 resets it to 0, and 2972 gives 1, which is below
                // ti_Continuous 2, so the buy must not have fired yet.
                TradeSession.WaitUntil(() => fired.Contains(marker.conditionID), "the marker condition");
                Assert.DoesNotContain(buy.conditionID, fired);

                // 2980 is at least 2970, so this is the second matching tick in a row and the run
                // reaches ti_Continuous.
                TradeSession.Quote("DCE", "m2705", 2980);   // holds: 2
                TradeSession.WaitUntil(() => fired.Contains(buy.conditionID), "the buy condition");

                // Firing alone is not enough; this waits until one lot actually appears in the
                // Bull position of account 10001.
                TradeSession.WaitUntil(() => TradeSession.Position("10001", "m2705", KNTSide.Bull).tdPosition == 1, "the bought position");
                // Complete comes through the edit event after the order goes through.
                TradeSession.WaitUntil(() => edits.TryGetValue(buy.conditionID, out var s) && s == KnConditionStatus.Complete, "the condition to complete");
            }
            finally
            {
                // The events are reached through the class itself, so the handlers are removed
                // even on failure to keep them out of later tests.
                KnConditionCenter.OnReceiveTriggerCondition -= onFire;
                KnConditionCenter.OnReceiveEditCondition -= onEdit;
            }
        }
    }
}
