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
    /// Account 10002 (李四, 200000, no positions) is used only here.
    /// </summary>
    [Collection("TradeServer")]
    public class TradeServerTests
    {
        const string Account = "10002";

        [Fact]
        public void LimitOrderFillsWhenTheQuoteCrossesItAndShowsInOrderPositionAndFund()
        {
            KNTTradeLoginField login = TradeSession.LoginOk(Account);
            Assert.Equal("李四", login.subAccountName);
            TradeSession.Instrument("SHFE", "rb", "rb2705", 1);

            List<int> ids;
            KnTradeApi.KNReqOrderInsert("rb2705", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3460, 0, out ids);
            int request = Assert.Single(ids);

            // no quote yet: the order waits, its margin (3460 x 2 x 10 x 0.1) and commission frozen
            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.NoTradeQueueing, "the order to queue");
            TradeSession.WaitUntil(() => TradeSession.Fund(Account).frozenMargin == 6920, "the frozen margin");
            Assert.Equal(200000 - 6920 - 6, TradeSession.Fund(Account).available, 6);

            TradeSession.Quote("SHFE", "rb2705", 3458);

            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.AllTraded, "the fill");
            KNTOrderField order = TradeSession.Order(login, request);
            Assert.Equal(2, order.volumeTraded);
            Assert.Equal("全部成交", order.orderStatusMsg);

            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2705", KNTSide.Bull).tdPosition == 2, "the position");
            KNTPositionTotalField position = TradeSession.Position(Account, "rb2705", KNTSide.Bull);
            Assert.Equal(0, position.ydPosition);
            Assert.Equal(3460, position.openAvgPrice, 6);
            Assert.Equal(6920, position.useMargin, 6);
            Assert.Equal((3458 - 3460) * 2 * 10, position.positionProfit, 6);
            Assert.Equal("李四", position.subAccountName);

            // dynamic equity 200000 - 40 - 6, less the margin
            TradeSession.WaitUntil(() => TradeSession.Fund(Account).commission == 6, "the fund after the fill");
            KNTTradingAccountField fund = TradeSession.Fund(Account);
            Assert.Equal(0, fund.frozenMargin, 6);
            Assert.Equal(6920, fund.currMargin, 6);
            Assert.Equal(199954 - 6920, fund.available, 6);

            // closing the whole position the way the order panel does removes its record
            KnTradeApi.KNReqOrderInsertAuto("rb2705", KNTDirection.Sell, KNTOffset.Close, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3455, 0, out ids);
            request = Assert.Single(ids);
            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.AllTraded, "the closing fill");
            Assert.Equal(KNTOffset.Close, TradeSession.Order(login, request).offsetFlag);
            TradeSession.WaitUntil(() => !TradeSession.HasPosition(Account, "rb2705", KNTSide.Bull), "the position to go");
            TradeSession.WaitUntil(() => TradeSession.Fund(Account).commission == 12, "the fund after the close");
            fund = TradeSession.Fund(Account);
            Assert.Equal(-40, fund.closeProfit, 6);
            Assert.Equal(0, fund.currMargin, 6);
            Assert.Equal(200000 - 40 - 12, fund.available, 6);
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheErrorInTheLoginResponse()
        {
            KNTTradeLoginField login;
            KNTRspInfoField rsp = TradeSession.Login(Account, "654321", out login);

            Assert.NotEqual(0, rsp.ErrorID);
            Assert.Equal("账号或密码错误", rsp.ErrorMsg);
            Assert.False(KnDataCenter.GetTradeLoginSuccessed());
        }

        [Fact]
        public void OrderTheAccountCannotAffordIsStoredAsAnErrorWithTheServersMessage()
        {
            KNTTradeLoginField login = TradeSession.LoginOk(Account);
            TradeSession.Instrument("SHFE", "rb", "rb2709", 1);

            // 100 lots need 346000 of margin; the account holds 200000
            List<int> ids;
            KnTradeApi.KNReqOrderInsert("rb2709", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 100, KNTPriceType.LimitPrice, 3460, 0, out ids);
            int request = Assert.Single(ids);

            TradeSession.WaitUntil(() => TradeSession.Order(login, request).orderStatus == KNTOrderStatus.Error, "the refusal");
            KNTOrderField order = TradeSession.Order(login, request);
            Assert.Equal("可用资金不足", order.orderStatusMsg);
            Assert.Equal(0, order.volumeTraded);
        }
    }
}
