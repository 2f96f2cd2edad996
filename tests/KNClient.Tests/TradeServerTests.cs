using System.Collections.Generic;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>
    /// KnTradeApi against the trade server stand-in (stubs/KNTradeApi.c, accounts in
    /// stubs/data): what the server answers reaches KnDataCenter through the trade callbacks.
    /// </summary>
    [Collection("TradeServer")]
    public class TradeServerTests
    {
        const string Account = TradeSession.Account;

        [Fact]
        public void LimitOrderFillsWhenTheQuoteCrossesItAndShowsInOrderPositionAndFund()
        {
            KNTTradeLoginField login = TradeSession.Open();
            Assert.Equal("张三", login.subAccountName);
            // yesterday's short of stubs/data/positions.csv came with the login
            TradeSession.WaitUntil(() => TradeSession.Position(Account, "m2701", KNTSide.Bear).ydPosition == 10, "the opening short");

            TradeSession.Instrument("SHFE", "rb", "rb2705", 1);
            // Snapshot taken before the order; every later fund assertion is an offset from it.
            KNTTradingAccountField before = TradeSession.QueryFund();

            List<int> ids;
            KnTradeApi.KNReqOrderInsert("rb2705", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3460, 0, out ids);
            // Exactly one request id is expected, since the order is not split into several.
            int request = Assert.Single(ids);

            // no quote yet: the order waits, its margin (3460 x 2 x 10 x 0.1) and commission frozen
            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.NoTradeQueueing, "the order to queue");
            TradeSession.WaitUntil(() => TradeSession.Fund(Account).frozenMargin == before.frozenMargin + 6920, "the frozen margin");
            // Available drops by the frozen margin and the frozen commission: before - 6920 - 6.
            Assert.Equal(before.available - 6920 - 6, TradeSession.Fund(Account).available, 4);

            // Quote sets the ask to last + 1 = 3459, which is at or below the 3460 buy limit, so
            // the order can fill.
            TradeSession.Quote("SHFE", "rb2705", 3458);

            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.AllTraded, "the fill");
            KNTOrderField order = TradeSession.Order(login, request);
            Assert.Equal(2, order.volumeTraded);
            Assert.Equal("全部成交", order.orderStatusMsg);

            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2705", KNTSide.Bull).tdPosition == 2, "the position");
            KNTPositionTotalField position = TradeSession.Position(Account, "rb2705", KNTSide.Bull);
            Assert.Equal(0, position.ydPosition);
            Assert.Equal(3460, position.openAvgPrice, 4);
            Assert.Equal(6920, position.useMargin, 4);
            // Marked against the last price: (3458 - 3460) x 2 x 10 = -40.
            Assert.Equal((3458 - 3460) * 2 * 10, position.positionProfit, 4);
            Assert.Equal("张三", position.subAccountName);

            // equity falls by the mark (-40) and the commission (6); the margin is held
            TradeSession.WaitUntil(() => TradeSession.Fund(Account).commission == before.commission + 6, "the fund after the fill");
            KNTTradingAccountField fund = TradeSession.Fund(Account);
            // The frozen margin is released on the fill and counted in currMargin instead.
            Assert.Equal(before.frozenMargin, fund.frozenMargin, 4);
            Assert.Equal(before.currMargin + 6920, fund.currMargin, 4);
            // Available is before - 40 - 6 - 6920: the mark, the commission and the margin now
            // held.
            Assert.Equal(before.available - 40 - 6 - 6920, fund.available, 4);

            // closing the whole position the way the order panel does removes its record
            KnTradeApi.KNReqOrderInsertAuto("rb2705", KNTDirection.Sell, KNTOffset.Close, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3455, 0, out ids);
            request = Assert.Single(ids);
            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.AllTraded, "the closing fill");
            Assert.Equal(KNTOffset.Close, TradeSession.Order(login, request).offsetFlag);
            TradeSession.WaitUntil(() => !TradeSession.HasPosition(Account, "rb2705", KNTSide.Bull), "the position to go");
            // A second commission of 6 brings the total to 12.
            TradeSession.WaitUntil(() => TradeSession.Fund(Account).commission == before.commission + 12, "the fund after the close");
            fund = TradeSession.Fund(Account);
            // The close books the same -40 loss that the mark showed.
            Assert.Equal(before.closeProfit - 40, fund.closeProfit, 4);
            Assert.Equal(before.currMargin, fund.currMargin, 4);
            // The 6920 margin is released; only the loss and both commissions stay off available.
            Assert.Equal(before.available - 40 - 12, fund.available, 4);
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheErrorInTheLoginResponse()
        {
            // Open returns the cached session, so the refusal was recorded by whichever test
            // opened it first.
            TradeSession.Open();

            Assert.NotEqual(0, TradeSession.Refusal.ErrorID);
            Assert.Equal("账号或密码错误", TradeSession.Refusal.ErrorMsg);
            // Read just after the mistyped login, before the correct one succeeded.
            Assert.False(TradeSession.LoggedInAfterRefusal);
        }

        [Fact]
        public void OrderTheAccountCannotAffordIsStoredAsAnErrorWithTheServersMessage()
        {
            KNTTradeLoginField login = TradeSession.Open();
            TradeSession.Instrument("SHFE", "rb", "rb2709", 1);

            // 500 lots need 1730000 of margin; the account holds 1000000
            List<int> ids;
            KnTradeApi.KNReqOrderInsert("rb2709", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 500, KNTPriceType.LimitPrice, 3460, 0, out ids);
            int request = Assert.Single(ids);

            // The refused order is still stored, with Error status, not left out.
            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.Error, "the refusal");
            KNTOrderField order = TradeSession.Order(login, request);
            Assert.Equal("可用资金不足", order.orderStatusMsg);
            Assert.Equal(0, order.volumeTraded);
        }
    }
}
