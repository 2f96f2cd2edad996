/*
 * Builds the main window's trade panel from its plug-ins and drives it as a user would, asserting
 * on what its grids, strips and dialogs show. Desk owns the panel. Desk.Open builds the form once,
 * on a background STA thread, and keeps it for every later test. Desk.Ui marshals each read and
 * click onto that thread. The tests set up instruments, quotes and fills through TradeSession,
 * then act on the panel. They do this by calling private handlers, raising synthetic mouse events
 * or sending adapter messages, and they poll grid text with TradeSession.WaitUntil until the
 * expected state appears. The constructor and Dispose switch the shared sysConfig settings for
 * each test and back again, so tests in the "TradeServer" collection start from the same settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using KNPlugin;
using TorriBex.KnTabUserControl;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// The trade panel of the main window (order panel, funds strip, positions, orders, trades),
    /// built from the plug-ins the way KnClient joins them and driven through the clicks and
    /// adapter messages that reach them, against the trade server stand-in.
    /// </summary>
    [Collection("TradeServer")]
    public class TradingPanelTests : IDisposable
    {
        /// <summary>
        /// The trade account that every TradeSession lookup in these tests uses: positions, funds
        /// and position row keys.
        /// </summary>
        const string Account = TradeSession.Account;
        /// <summary>
        /// Field initializers run before the constructor body, so these four fields hold the
        /// settings as they were before this test changed them; Dispose writes them back.
        /// </summary>
        readonly bool orderAffirm = KnDataCenter.sysConfig.tIOrderAffirm;
        readonly bool operationalAffirm = KnDataCenter.sysConfig.lOperationalAffirm;
        readonly KNTPriceType cutPriceType = KnDataCenter.sysConfig.tCutInstrumentPriceType;
        /// <summary>
        /// Only the export test changes ImportPath, but it is restored after every test.
        /// </summary>
        readonly string importPath = KnDataCenter.IndividualConfig.ImportPath;

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before each one; after the first
        /// test, Desk.Open returns at once and the same window is reused.
        /// </summary>
        public TradingPanelTests()
        {
            TradeSession.Open();
            Desk.Open();
            // the user's settings: no confirmation dialogs, a picked instrument comes with a limit price
            KnDataCenter.sysConfig.tIOrderAffirm = false;
            KnDataCenter.sysConfig.lOperationalAffirm = false;
            KnDataCenter.sysConfig.tCutInstrumentPriceType = KNTPriceType.LimitPrice;
        }

        public void Dispose()
        {
            // Restores the values captured by the field initializers; KnDataCenter.sysConfig is
            // shared by every test and by the panel itself.
            KnDataCenter.sysConfig.tIOrderAffirm = orderAffirm;
            KnDataCenter.sysConfig.lOperationalAffirm = operationalAffirm;
            KnDataCenter.sysConfig.tCutInstrumentPriceType = cutPriceType;
            KnDataCenter.IndividualConfig.ImportPath = importPath;
            // a failed test leaves no window open for the next
            Desk.Ui(() => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Cancel));
        }

        [Fact]
        public void LimitBuyFromTheOrderPanelFillsAndShowsInOrdersTradesPositionsAndFunds()
        {
            // A quote of 3600 with a buy limit of 3605 crosses the market, so the test expects a
            // full fill ("全部成交") instead of a resting order.
            TradeSession.Instrument("SHFE", "rb", "rb2711", 1);
            TradeSession.Quote("SHFE", "rb2711", 3600);
            Desk.PickFromQuoteBoard("rb2711");
            // The NormalPlate tab of the order panel is selected before typing, so the volume and
            // price boxes and btnBuy_1 act as ordinary limit order entry.
            Desk.Ui(() => Desk.OrderTabs.SetSelectTab("NormalPlate"));

            Desk.EnterAndSend("2", "3605", "btnBuy_1");

            // RowOf reads the last row for the instrument; with one order per instrument here,
            // that row is this order.
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Orders, "rb2711", "orderStatus") == "全部成交", "the filled order in 交易委托");
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Trades, "rb2711", "volume") == "2", "the trade in 成交记录");
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2711", "tdVolume") == "2", "the position in 我的持仓");
            // The fund's margin is read once, after the fill, and compared as two-decimal text:
            // for example, 7210 becomes "7210.00". A later change of margin on the server would
            // make the funds strip never match this captured value.
            double margin = TradeSession.Fund(Account).currMargin;
            TradeSession.WaitUntil(() => Desk.FundStrip("currMargin") == margin.ToString("0.00") && TradeSession.Position(Account, "rb2711", KNTSide.Bull).useMargin > 0, "the margin on the funds strip");
        }

        [Fact]
        public void RestingOrderIsCancelledFromTheOrdersTabThenCancelAllTakesTheRest()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2712", 1);
            TradeSession.Quote("SHFE", "rb2712", 3600);
            Desk.PickFromQuoteBoard("rb2712");
            Desk.Ui(() => Desk.OrderTabs.SetSelectTab("NormalPlate"));
            // Both limits are below the 3600 quote, so the two buys rest as "未成交".
            Desk.EnterAndSend("1", "3500", "btnBuy_1");
            Desk.EnterAndSend("1", "3501", "btnBuy_1");
            TradeSession.WaitUntil(() => Desk.Keys(Desk.Orders, "rb2712", "orderStatus", "未成交").Count == 2, "two resting orders");

            // select the first row, then 撤单 on the tab strip
            string first = Desk.Keys(Desk.Orders, "rb2712", "orderStatus", "未成交")[0];
            // The Trade tab is shown before the click so that the orders grid has laid out its
            // rows; ClickRow also pumps messages for the same reason.
            Desk.Ui(() => Desk.MainTabs.SetSelectTab("Trade"));
            Desk.Ui(() => Desk.ClickRow(Desk.Orders, first));
            // Cancel on the main tab strip acts on the row selected just before it.
            Desk.Ui(() => Desk.ClickFunc(Desk.MainTabs, "Cancel"));
            TradeSession.WaitUntil(() => Desk.Cell(Desk.Orders, first, "orderStatus") == "已撤单", "the selected order cancelled");
            // Exactly one order of this instrument is still resting after the single cancel.
            Assert.Single(Desk.Keys(Desk.Orders, "rb2712", "orderStatus", "未成交"));

            // The wait counts both cancelled orders: the one from above and the one AllCancel
            // takes.
            Desk.Ui(() => Desk.ClickFunc(Desk.MainTabs, "AllCancel"));
            TradeSession.WaitUntil(() => Desk.Keys(Desk.Orders, "rb2712", "orderStatus", "已撤单").Count == 2, "cancel all");
        }

        [Fact]
        public void CancelledRestingOrderGivesTheOrderPanelItsOpenVolumeBack()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2808", 1);
            TradeSession.Quote("SHFE", "rb2808", 3600);
            // the main window's trade panel is shown
            Desk.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETTRADEVISIBLE, true));
            // The finally block sends SETTRADEVISIBLE false, so later tests see the trade panel
            // hidden again even if this one fails.
            try
            {
                // Reads the buy "can open" label on the order panel; text that is not a number,
                // such as an empty label still loading, counts as 0, so the waits below keep
                // polling.
                Func<int> canOpen = () => { int n; return int.TryParse(Desk.Ui(() => ((Control)Field(Desk.Channel, "lblBuyCanOpen")).Text), out n) ? n : 0; };
                Desk.PickFromQuoteBoard("rb2808");
                // More than 10 lots must be open before the test sends its 10-lot order, so the
                // drop after freezing is visible.
                TradeSession.WaitUntil(() => canOpen() > 10, "the open volume on the order panel");
                int before = canOpen();
                Desk.Ui(() => Desk.OrderTabs.SetSelectTab("NormalPlate"));
                // 10 lots at 3500, below the quote, rest and freeze their open volume.
                Desk.EnterAndSend("10", "3500", "btnBuy_1");
                TradeSession.WaitUntil(() => Desk.RowOf(Desk.Orders, "rb2808", "orderStatus") == "未成交" && canOpen() < before, "the resting order's frozen volume");
                // The reduced figure while the order rests; the wait after the cancel only needs
                // it to rise above this, not back to exactly the before value.
                int resting = canOpen();

                string order = Desk.Keys(Desk.Orders, "rb2808", "orderStatus", "未成交")[0];
                Desk.Ui(() => Desk.MainTabs.SetSelectTab("Trade"));
                Desk.Ui(() => Desk.ClickRow(Desk.Orders, order));
                Desk.Ui(() => Desk.ClickFunc(Desk.MainTabs, "Cancel"));
                TradeSession.WaitUntil(() => Desk.Cell(Desk.Orders, order, "orderStatus") == "已撤单", "the order cancelled");
                TradeSession.WaitUntil(() => canOpen() > resting, "the freed open volume on the order panel");
            }
            finally
            {
                Desk.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETTRADEVISIBLE, false));
            }
        }

        [Fact]
        public void PositionRowPrefillsTheOrderPanelQuickCloseClosesAndClearAllAsksFirst()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2801", 1);
            TradeSession.Quote("SHFE", "rb2801", 3600);
            List<int> ids;
            // The long is opened through the API instead of the panel; 5 lots at 3610 cross the
            // 3600 quote and fill. The out list of ids is not used.
            KnTradeApi.KNReqOrderInsert("rb2801", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 5, KNTPriceType.LimitPrice, 3610, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2801", "volume") == "5", "the position row");
            // The positions grid's row key for the long side of rb2801, used to click that row.
            string row = TradeSession.PositionKey(Account, "rb2801", KNTSide.Bull);

            Desk.Ui(() => Desk.MainTabs.SetSelectTab("Position"));
            Desk.Ui(() => Desk.ClickRow(Desk.Positions, row));
            TradeSession.WaitUntil(() => Desk.Ui(() => Desk.Channel.GetInstrument()) == "rb2801", "the order panel to take the position's instrument");
            // The rbSell radio button is read through reflection on the panel's thread.
            Assert.True(Desk.Ui(() => (bool)Reflect.Property(Reflect.Field(Desk.Channel, "rbSell"), "Checked")), "a long position prefills a sell");

            // 快速平仓 opens the close dialog; 2 of the 5 lots at the quick price
            Form dialog = Desk.OpenModal(() => Desk.ClickFunc(Desk.MainTabs, "quickClose"), f => f.GetType().Name == "KnCloseSpecificPosition");
            Desk.Ui(() => ((TorriBex.KnUserTextBox.KnUserTextBox)Reflect.Field(dialog, "texVolume")).ShowText = "2");
            // OnClick is called directly on the OK button, since the click handler is protected.
            Desk.Ui(() => Reflect.Call(Reflect.Field(dialog, "btnOk"), "OnClick", EventArgs.Empty));
            // 5 lots held minus the 2 closed leaves "3" in the volume column.
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2801", "volume") == "3", "the quick close");

            // 全部清仓: the question comes first; 取消 keeps the positions, 确定 closes them
            Form ask = Desk.OpenModal(() => Desk.ClickFunc(Desk.MainTabs, "clearPosition"), f => f.GetType().Name == "KnMessageBox");
            Assert.Equal("是否要清全部仓位?", Desk.Ui(() => (string)Reflect.Field(ask, "showText")));
            Desk.Press(ask, "button1");   // 取消
            // A fixed pause gives any close order that 取消 might have sent time to reach the server
            // before the position is checked.
            Thread.Sleep(300);
            Assert.True(TradeSession.HasPosition(Account, "rb2801", KNTSide.Bull));
            ask = Desk.OpenModal(() => Desk.ClickFunc(Desk.MainTabs, "clearPosition"), f => f.GetType().Name == "KnMessageBox");
            Desk.Press(ask, "button2");   // 确定
            // the closing orders fill on the next quote
            TradeSession.Quote("SHFE", "rb2801", 3600);
            TradeSession.WaitUntil(() => !TradeSession.HasPosition(Account, "rb2801", KNTSide.Bull), "the positions cleared");
            // RowOf returns null once no row for the instrument is left in the grid.
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2801", "volume") == null, "the rows to go");
        }

        [Fact]
        public void QuickReverseTurnsTheSelectedPositionWithoutAFailureMessageAndQuickLockOpensTheOtherSide()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2802", 1);
            TradeSession.Quote("SHFE", "rb2802", 3600);
            List<int> ids;
            // A 3-lot long at 3610 fills against the 3600 quote, giving the position to reverse.
            KnTradeApi.KNReqOrderInsert("rb2802", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 3, KNTPriceType.LimitPrice, 3610, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2802", "volume") == "3", "the long");
            Desk.Ui(() => Desk.MainTabs.SetSelectTab("Position"));

            Desk.Ui(() => Desk.ClickRow(Desk.Positions, TradeSession.PositionKey(Account, "rb2802", KNTSide.Bull)));
            // The click runs synchronously through Ui, so the check that follows sees the windows
            // open right after the handler returned.
            Desk.Ui(() => Desk.ClickFunc(Desk.MainTabs, "backHand"));
            Assert.Null(Desk.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "KnMessageBox")));
            // A reverse means a short of 3 opened today and no long left.
            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2802", KNTSide.Bear).tdPosition == 3 && !TradeSession.HasPosition(Account, "rb2802", KNTSide.Bull), "the reverse");

            // With a null column, Keys returns every row of the instrument, so the sequence check
            // also proves that the long row is gone.
            TradeSession.WaitUntil(() => Desk.Keys(Desk.Positions, "rb2802", null, null).SequenceEqual(new[] { TradeSession.PositionKey(Account, "rb2802", KNTSide.Bear) }), "the short row");
            Desk.Ui(() => Desk.ClickRow(Desk.Positions, TradeSession.PositionKey(Account, "rb2802", KNTSide.Bear)));
            // Locking the short opens a long of the same 3 lots.
            Desk.Ui(() => Desk.ClickFunc(Desk.MainTabs, "lockPosition"));
            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2802", KNTSide.Bull).tdPosition == 3, "the lock");
        }

        [Fact]
        public void QuickLockTurnedOffInTheSettingsStaysHiddenWhenThePositionsTabIsDrawnAgain()
        {
            // Copy keeps the shared sysConfig unchanged; off differs only in lLockPosition.
            KnSystemParams off = KnDataCenter.sysConfig.Copy();
            off.lLockPosition = false;
            // Reads a tab strip function's IsVisible through the FuncControls dictionary, by its
            // name.
            Func<string, bool> shown = name => ((FuncControl)((IDictionary)Field(Desk.MainTabs, "FuncControls"))[name]).IsVisible;
            try
            {
                // saved in the settings dialog, then the user goes to 成交记录 and back
                Desk.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITION, KnOperMessage.SETSYSTEMPARAMS, new object[] { off }));
                // Leaving the positions tab and coming back, then Refresh, redraws the tab strip;
                // the lock button must stay hidden after that redraw.
                Desk.Ui(() => Desk.MainTabs.SetSelectTab("Record"));
                Desk.Ui(() => Desk.MainTabs.SetSelectTab("Position"));
                Desk.Ui(() => Desk.MainTabs.Refresh());
                Assert.False(Desk.Ui(() => shown("lockPosition")));
                // Only the lock control is hidden; the reverse control on the same strip stays.
                Assert.True(Desk.Ui(() => shown("backHand")));
            }
            finally
            {
                // Sends the unchanged shared settings back, so the lock button shows again for
                // later tests.
                Desk.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITION, KnOperMessage.SETSYSTEMPARAMS, new object[] { KnDataCenter.sysConfig }));
            }
        }

        [Fact]
        public void PositionClosedAndReopenedWithinOneRefreshStaysInThePositionsList()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2806", 1);
            TradeSession.Quote("SHFE", "rb2806", 3600);
            List<int> ids;
            // A filled 2-lot long gives the position whose updates are replayed below.
            KnTradeApi.KNReqOrderInsert("rb2806", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3610, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2806", "volume") == "2", "the position row");

            // the server's updates for a position closed and opened again before the list refreshes
            KNTPositionTotalField open = TradeSession.Position(Account, "rb2806", KNTSide.Bull), closed = open;
            // With today's and yesterday's volume zeroed, closed is the update for a fully closed
            // position.
            closed.tdPosition = closed.ydPosition = 0;
            // The updates are pushed closed first, then open, as the server would send them for a
            // close and a reopen.
            KnReceiveData.PushPositionTotal(closed);
            KnReceiveData.PushPositionTotal(open);
            // A fixed wait lets the positions list act on both updates before the row is checked.
            Thread.Sleep(1200);
            Assert.Equal("2", Desk.RowOf(Desk.Positions, "rb2806", "volume"));
        }

        [Fact]
        public void HedgeFlagPickedFromItsMenuKeepsTheChosenBuy()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2807", 1);
            TradeSession.Quote("SHFE", "rb2807", 3600);
            List<int> ids;
            // The long is opened with the Hedge flag, so a 套保 long exists when the flag is picked
            // below.
            KnTradeApi.KNReqOrderInsert("rb2807", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Hedge, 1, KNTPriceType.LimitPrice, 3610, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2807", "volume") == "1", "the hedge position row");
            Desk.PickFromQuoteBoard("rb2807");
            // PickFromQuoteBoard sends Buy, so the panel starts on a buy.
            Assert.Equal(KNTDirection.Buy, Desk.Ui(() => Desk.Channel.GetDirection()));

            // 套保 from the menu under the hedge label, with a 套保 long held
            Desk.Ui(() => Call(Desk.Channel, "menuHedge_ItemClicked", Field(Desk.Channel, "menuHedge"), new ToolStripItemClickedEventArgs(new ToolStripMenuItem { Tag = (char)KNTHedgeFlag.Hedge })));
            Assert.Equal(KNTHedgeFlag.Hedge, Desk.Ui(() => Desk.Channel.GetHedgeFlag()));
            // The hedge flag change must not turn the chosen direction, even with a hedge long
            // that a sell could close.
            Assert.Equal(KNTDirection.Buy, Desk.Ui(() => Desk.Channel.GetDirection()));
        }

        [Fact]
        public void TheBuyLabelDrawsItsBorderInItsBorderColour()
        {
            var label = (TorriBex.KnUserLabel.KnUserLabel)Field(Desk.Channel, "lblBuy");
            Color top = Desk.Ui(() =>
            {
                // The label is drawn into an off-screen bitmap of its own size, so the test needs
                // no visible painting.
                using (var bitmap = new Bitmap(label.Width, label.Height))
                {
                    using (Graphics g = Graphics.FromImage(bitmap)) Call(label, "DrawLabel", g);
                    // The middle pixel of the top row lies on the border; for example, a
                    // 60-pixel-wide label is sampled at (30, 0).
                    return bitmap.GetPixel(label.Width / 2, 0);
                }
            });
            // ToArgb compares only the colour values; Color equality also compares whether a
            // colour is named, so a named border colour would not equal the pixel.
            Assert.Equal(label.DrawBorderColor.ToArgb(), top.ToArgb());
        }

        [Fact]
        public void VolumeZeroIsRefusedTheOrderPanelKeepsOneAndQuickCloseSendsNothing()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2803", 1);
            TradeSession.Quote("SHFE", "rb2803", 3600);
            Desk.PickFromQuoteBoard("rb2803");
            // The volume box is typed to 0 directly.
            Desk.Ui(() => ((TextBox)Reflect.Field(Reflect.Field(Desk.Channel, "pudVolume"), "txtShow")).Text = "0");
            // GetVolume refuses 0 and reports 1, and the next line checks that the box text was
            // rewritten to match.
            Assert.Equal(1, Desk.Ui(() => Desk.Channel.GetVolume()));
            Assert.Equal("1", Desk.Ui(() => ((TextBox)Reflect.Field(Reflect.Field(Desk.Channel, "pudVolume"), "txtShow")).Text));

            List<int> ids;
            // A 2-lot long at 3610 fills against the 3600 quote, giving the position for the quick
            // close.
            KnTradeApi.KNReqOrderInsert("rb2803", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3610, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2803", "volume") == "2" && Desk.RowOf(Desk.Orders, "rb2803", "orderStatus") == "全部成交", "the long and its filled order");
            Desk.Ui(() => Desk.MainTabs.SetSelectTab("Position"));
            Desk.Ui(() => Desk.ClickRow(Desk.Positions, TradeSession.PositionKey(Account, "rb2803", KNTSide.Bull)));
            // The sum counts rb2803 entries from GetNotOrderByInstrumentId plus the orders grid's
            // rows for rb2803; the same sum is taken after the click, so a new order counted in
            // either part raises it.
            int orders = KnDataCenter.GetNotOrderByInstrumentId("rb2803").Count + Desk.Keys(Desk.Orders, "rb2803", null, null).Count;
            Form dialog = Desk.OpenModal(() => Desk.ClickFunc(Desk.MainTabs, "quickClose"), f => f.GetType().Name == "KnCloseSpecificPosition");
            Desk.Ui(() => ((TorriBex.KnUserTextBox.KnUserTextBox)Reflect.Field(dialog, "texVolume")).ShowText = "0");
            Desk.Ui(() => Reflect.Call(Reflect.Field(dialog, "btnOk"), "OnClick", EventArgs.Empty));
            // A fixed pause gives any order that the zero-volume close might send time to show up.
            Thread.Sleep(500);
            Assert.Equal(orders, KnDataCenter.GetNotOrderByInstrumentId("rb2803").Count + Desk.Keys(Desk.Orders, "rb2803", null, null).Count);
            // The long keeps both of its lots.
            Assert.Equal(2, TradeSession.Position(Account, "rb2803", KNTSide.Bull).tdPosition);
        }

        [Fact]
        public void PositionsAndTradesExportToTheirCsvFilesInTheExportFolder()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2804", 1);
            TradeSession.Quote("SHFE", "rb2804", 3600);
            List<int> ids;
            KnTradeApi.KNReqOrderInsert("rb2804", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 1, KNTPriceType.LimitPrice, 3610, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Positions, "rb2804", "volume") == "1" && Desk.RowOf(Desk.Trades, "rb2804", "volume") == "1", "the rows to export");

            // no folder set: the code says so and writes nothing
            KnDataCenter.IndividualConfig.ImportPath = Path.Combine(Path.GetTempPath(), "kn-no-such-dir-" + Guid.NewGuid());
            // The grid menu item's PerformClick is posted through OpenModal, because it shows a
            // modal message box.
            Form box = Desk.OpenModal(() => ((ToolStripItem)Reflect.Field(Desk.PositionControl, "tsmiImputData")).PerformClick(), f => f.GetType().Name == "KnMessageBox");
            Assert.Equal("导出数据默认路径未设置，请设置后再导出数据！", Desk.Ui(() => (string)Reflect.Field(box, "showText")));
            // The box is closed before the next export opens its own box.
            Desk.Press(box, "button1");

            string folder = Path.Combine(Path.GetTempPath(), "kn-export-" + Guid.NewGuid());
            // The folder is created first; only an existing folder lets the export write and
            // report success.
            Directory.CreateDirectory(folder);
            KnDataCenter.IndividualConfig.ImportPath = folder;
            box = Desk.OpenModal(() => ((ToolStripItem)Reflect.Field(Desk.PositionControl, "tsmiImputData")).PerformClick(), f => f.GetType().Name == "KnMessageBox");
            Assert.Equal("导出表格数据成功！", Desk.Ui(() => (string)Reflect.Field(box, "showText")));
            Desk.Press(box, "button1");
            // The trades grid exports from its own button, which also ends in a message box.
            box = Desk.OpenModal(() => ((ToolStripItem)Reflect.Field(Desk.TradesControl, "btnExportData")).PerformClick(), f => f.GetType().Name == "KnMessageBox");
            Desk.Press(box, "button1");

            // the grid writes one file per encoding, named after it
            Assert.Contains("rb2804", File.ReadAllText(Path.Combine(folder, "(utf-8)持仓数据.csv")));
            // The trades file is named like the positions file, with the encoding in brackets.
            Assert.Contains("rb2804", File.ReadAllText(Path.Combine(folder, "(utf-8)成交数据.csv")));
        }

        [Fact]
        public void QuickSwitchOnMakesTheHotkeysSendOrdersOfThePickedInstrumentWithItsProductLotsOffSendsNothing()
        {
            // config is the shared instance itself, not a copy, so the key settings below take
            // effect at once and the finally block must put them back.
            KnSystemParams config = KnDataCenter.sysConfig;
            string buyOpen = config.ktBuyOpen, sellOpen = config.ktSellOpen;
            bool affirm = config.kOperationalAffirm;
            // The panel's current product parameters are read on the UI thread so the finally
            // block can send them back.
            object productParams = Desk.Ui(() => Field(Desk.Channel, "productParams"));
            try
            {
                // 设置 → 系统参数 → 快捷键操作: 买开 F2, 卖开 F3; 设置 → 品种参数: rb 4 lots, saved
                config.ktBuyOpen = "F2";
                // F3 is bound to sell-open.
                config.ktSellOpen = "F3";
                // With the affirm flag off, a hotkey order is sent without a confirmation box.
                config.kOperationalAffirm = false;
                var lots = new KnProductParams();
                // The rb product's default volume is 4, so orders sent by the hotkeys should carry
                // 4 lots.
                lots.productParamItems.Add("rb", new KnProductParamItem { productID = "rb", defaultVolume = 4 });
                // The product lots reach the order panel through its adapter, as a saved settings
                // dialog would send them.
                Desk.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETPRODUCTPARAMS, new object[] { lots }));
                TradeSession.Instrument("SHFE", "rb", "rb2805", 1);
                TradeSession.Quote("SHFE", "rb2805", 3600);
                Desk.PickFromQuoteBoard("rb2805");

                // Quick mode is still off here, so F2 must send no order.
                Desk.PressKey(Keys.F2);
                Thread.Sleep(500);
                Assert.Empty(Desk.Keys(Desk.Orders, "rb2805", null, null));

                // 快速 on the order panel's tab strip; the main window then passes keys to the panel
                Desk.Ui(() => Desk.ClickFunc(Desk.OrderTabs, "quick"));
                // The quick toggle is read back from the adapter, which shows that the click
                // reached the order panel.
                Assert.True((bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.ORDERINSERTQUICK));
                Desk.PressKey(Keys.F2);
                Desk.PressKey(Keys.F3);
                // Both hotkeys sent one order each for the picked instrument.
                TradeSession.WaitUntil(() => Desk.Keys(Desk.Orders, "rb2805", null, null).Count == 2, "the two quick orders");
                // OrderBy with the key t != "买 开仓 4" puts the buy first, because false sorts
                // before true; arrival order does not matter. For example, ["卖 开仓 4", "买 开仓 4"]
                // becomes ["买 开仓 4", "卖 开仓 4"].
                Assert.Equal(new[] { "买 开仓 4", "卖 开仓 4" }, Desk.Keys(Desk.Orders, "rb2805", null, null)
                    .Select(k => Desk.Cell(Desk.Orders, k, "direction") + " " + Desk.Cell(Desk.Orders, k, "offsetFlag") + " " + Desk.Cell(Desk.Orders, k, "volumeTotalOriginal")).OrderBy(t => t != "买 开仓 4"));
            }
            finally
            {
                // Clicking "quick" flips the mode, so it is clicked only if the mode is still on.
                Desk.Ui(() => { if ((bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.ORDERINSERTQUICK)) Desk.ClickFunc(Desk.OrderTabs, "quick"); });
                // Restores the product parameters captured before the test.
                Desk.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETPRODUCTPARAMS, new object[] { productParams }));
                // The key bindings and the affirm flag go back to their captured values on the
                // shared settings.
                config.ktBuyOpen = buyOpen;
                config.ktSellOpen = sellOpen;
                config.kOperationalAffirm = affirm;
            }
        }

        [Fact]
        public void PositionsColumnChangeCancelledInTheColumnDialogStaysUndoneInTheSavedLayout()
        {
            // The column and style dialogs need the grid styled and the KnSetGrid plug-in loaded.
            StylePositions();
            // A relative path, resolved against the working directory, where the grid keeps its
            // saved column layout.
            const string PositionColumnsFile = ".\\DataConfig\\PositionGridColumns.dat";
            // The current file is kept as bytes, or null if there is none, so the finally block
            // can put it back exactly as it was.
            byte[] saved = File.Exists(PositionColumnsFile) ? File.ReadAllBytes(PositionColumnsFile) : null;
            // 表格列头配置: untick 买卖, then 取消
            Form dialog = Desk.OpenModal(() => ((ToolStripItem)Field(Desk.PositionControl, "tsmiColumeSet")).PerformClick(), f => f.Text == "列表头设置[持仓信息]");
            // The dialog's private grid of column rows.
            Control grid = (Control)Field(dialog, "grid");
            // The wait needs the side row's 显示 box drawn and ticked before the test unticks it.
            TradeSession.WaitUntil(() => Desk.Ui(() => (bool)Property(SettingsDialogsTests.Dialogs.Cell(grid, "side", "显示"), "IsChecked")), "the column rows drawn");
            Desk.Ui(() => SettingsDialogsTests.Dialogs.ClickCell(grid, "side", "显示"));
            // The close button discards the change that was just made.
            Desk.Ui(() => SettingsDialogsTests.Dialogs.Click(Field(dialog, "btnClose")));
            // The dialog must be gone before the style dialog is opened.
            TradeSession.WaitUntil(() => Desk.Ui(() => !dialog.Visible), "the dialog to close");

            // the next 确定 in 表格样式配置 saves the grid's columns for the next start
            Form style = Desk.OpenModal(() => ((ToolStripItem)Field(Desk.PositionControl, "tsmiStyleSet")).PerformClick(), f => f.Text == "表格样式设置[持仓信息]");
            // Confirming the style dialog writes the grid's current columns to the layout file.
            Desk.Ui(() => SettingsDialogsTests.Dialogs.Click(Field(style, "btnConfirm")));
            TradeSession.WaitUntil(() => Desk.Ui(() => !style.Visible), "the style dialog to close");
            // The file is checked inside try so the finally block restores it even if the assert
            // fails.
            try
            {
                // The side column is still visible in the saved layout, since its change was
                // cancelled.
                Assert.True(KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(PositionColumnsFile)["side"].Visible);
            }
            finally
            {
                // If there was no file before, the one this test wrote is deleted; otherwise the
                // old bytes are written back.
                if (saved == null) File.Delete(PositionColumnsFile);
                else File.WriteAllBytes(PositionColumnsFile, saved);
            }
        }

        [Fact]
        public void PositionsFilterOpensFromTheColumnHeaderFiltersTheRowsAndShowAllDataShowsThemAgain()
        {
            // The filter lives in the styled positions grid, so the skin style is applied first.
            StylePositions();
            Control grid = Desk.Positions;
            // Lists the instrument of each visible row, one entry per row, so an instrument held
            // on both sides appears twice.
            Func<List<string>> shown = () => Desk.Ui(() => ((IDictionary)Field(grid, "DictionaryGridRows")).Values.Cast<object>()
                .Where(r => (bool)Property(r, "Visible")).Select(r => Desk.Cell(grid, (string)Property(r, "RowKeyValue"), "instrumentID")).ToList());
            // At least two instruments are needed, so a filter on one of them has rows to hide.
            TradeSession.WaitUntil(() => shown().Distinct().Count() >= 2, "the positions");
            // The visible row count before filtering, which "show all" must restore.
            int all = shown().Count;

            // the filter mark at the right end of the 合约代码 header, pointed at and clicked
            object column = Desk.Ui(() => Call(grid, "SearchColumnByName", "instrumentID"));
            // The point is 3 pixels inside the header's right end and 5 pixels down; for example,
            // a column at X 100 with width 80 gives (177, 5).
            var e = new MouseEventArgs(MouseButtons.Left, 1, (int)Property(column, "X") + (int)Property(column, "ColumnWidth") - 3, 5, 0);
            // The move comes before the press, so the grid sees the pointer over the filter mark
            // when the button goes down.
            Desk.Ui(() => { Call(grid, "OnMouseMove", e); Call(grid, "OnMouseDown", e); });
            // the pop-up is a tool strip, which Mono's ToolStripManager keeps a reference to
            var list = Desk.Ui(() => ((IEnumerable)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
                .Cast<WeakReference>().Select(w => w.Target).OfType<TorriBex.KNGrid.KnFiterDropDown>().Single(d => d.Visible));
            // The tick and the confirm run in one UI call, on the drop-down that was found
            // visible.
            Desk.Ui(() =>
            {
                ((TorriBex.KnUserCheckBox.KnUserCheckBox)((IDictionary)Field(list, "rbFiters"))["rb2701"]).Checked = true;
                // Confirming applies the filter with only the ticked instrument.
                SettingsDialogsTests.Dialogs.Click(Field(list, "btnConfirm"));
            });
            // After the filter, every visible row belongs to rb2701.
            Assert.Equal(new[] { "rb2701" }, shown().Distinct());

            // 显示所有数据 on the grid's menu
            Desk.Ui(() => ((ToolStripItem)Field(Desk.PositionControl, "tsmiShowAllData")).PerformClick());
            // The grid's menu item brings back every row counted before filtering.
            Assert.Equal(all, shown().Count);
        }

        /// <summary>
        /// The positions grid styled from the skin as KnClient styles it, with the column and style
        /// dialogs' plug-in.
        /// </summary>
        static void StylePositions()
        {
            // Open returns at once when the panel is already up.
            Desk.Open();
            // The skin file is read only once; its positionStyle is sent below.
            if (KnDataCenter.KnFormSkin == null) KnDataCenter.GetFormSkin(".\\Skin\\Skin1.xml");
            Desk.Ui(() =>
            {
                // KnSetGrid is initialized only if no set-grid adapter exists yet, so repeated
                // calls do not load it twice.
                if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERSETGRID) == null) KnPlugins.GetPlugin("KnSetGrid").Initialize();
                // The style goes to the positions adapter, as the main window sends it.
                KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITION, KnOperMessage.SETPOSITIONSTYLE, KnDataCenter.KnFormSkin.positionStyle);
            });
        }

        [Fact]
        public void UpOnTheTopOrderKeepsItFocused()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2806", 1);
            TradeSession.Quote("SHFE", "rb2806", 3600);
            List<int> ids;
            // One lot at 3500 rests below the 3600 quote, giving the orders grid a row to focus.
            KnTradeApi.KNReqOrderInsert("rb2806", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 1, KNTPriceType.LimitPrice, 3500, 0, out ids);
            TradeSession.WaitUntil(() => Desk.RowOf(Desk.Orders, "rb2806", "orderStatus") == "未成交", "the resting order");

            // the user clicks the top row of 交易委托 and presses Up
            Desk.Ui(() => Desk.MainTabs.SetSelectTab("Trade"));
            // View index 0 is the top row as drawn; it is mapped to its data index and then to the
            // row object.
            object top = Desk.Ui(() => Call(Desk.Orders, "GetDataGridRow", Call(Desk.Orders, "GetDataIndexByViewIndex", 0)));
            Desk.Ui(() => Desk.ClickRow(Desk.Orders, (string)Property(top, "RowKeyValue")));
            // VerticalScrollEvent(false) is the grid's step-up call, standing for the Up key.
            Desk.Ui(() => ((TorriBex.KnUserGrid.KnUserGrid)Desk.Orders).VerticalScrollEvent(false));
            // IsFocuseRow is read on the row object taken before the key, so the assert shows
            // whether that same row still holds the focus.
            Assert.True(Desk.Ui(() => (bool)Property(top, "IsFocuseRow")), "the top order lost the focus");
        }

        [Fact]
        public void NumberSetIntoADoubleCellOfTheOrdersGridIsItsNewValueAndText()
        {
            // a grid with the orders view's columns, 冻结保证金 as a Double column, on the panel's form
            object[] cell = Desk.Ui(() =>
            {
                // The new grid copies this grid's column set and style, so it has the same columns
                // as the orders view.
                var orders = (TorriBex.KnUserGrid.KnUserGrid)Desk.Orders;
                var columns = orders.GetGridColumnsStyle();
                // Only frozenMargin is switched to a number column; the rest keep their types.
                columns["frozenMargin"].ColumnDataType = GridColumnDataType.Number;
                // The new grid shares the orders view's style and is 300 pixels wide, docked left.
                var grid = new TorriBex.KnUserGrid.KnUserGrid { Dock = DockStyle.Left, Width = 300, UserGridStyle = orders.UserGridStyle };
                // Columns come first; the widths and the sort set-up that follow work on those
                // columns.
                grid.InitilazeColumns(columns);
                grid.SetColumnWidth();
                grid.UpdateColumnSort();
                // Adding the grid to the panel's form gives it a parent and a window handle, as it
                // has in use.
                Desk.OrdersControl.FindForm().Controls.Add(grid);
                var table = new System.Data.DataTable();
                // One text column per grid column, so NewRow gives a row that PushData can fill by
                // name.
                foreach (string name in columns.Keys) table.Columns.Add(name);
                var row = table.NewRow();
                row["frozenMargin"] = "100";
                // The row is pushed with key "1" and the text "100", then set to a double.
                grid.PushData("1", row);
                grid.SetRowCellValue("frozenMargin", "1", 1250.5);
                var result = new[] { grid.GetRowCellValue("frozenMargin", "1"), grid.GetRowCellText("frozenMargin", "1") };
                // The grid is removed and disposed inside the same UI call, so the shared form is
                // left as it was.
                grid.Parent.Controls.Remove(grid);
                grid.Dispose();
                return result;
            });
            // The value comes back as a double, and its text is "1250.5" with no padding.
            Assert.Equal(1250.5, (double)cell[0]);
            Assert.Equal("1250.5", cell[1]);
        }

        [Fact]
        public void ServerFundButtonOpensTheServersFundsWindow()
        {
            // OpenModeless runs the click synchronously; the funds window is not modal, so the
            // click returns.
            Form window = Desk.OpenModeless(() =>
            {
                var buttons = (IDictionary)Reflect.Field(Desk.Funds, "ButtonsDictionary");
                // The ServerFund button's rectangle on the strip, which it draws itself.
                Rectangle rect = (Rectangle)Reflect.Property(buttons["ServerFund"], "ButtonRect");
                // The click lands 5 pixels inside the button's top-left corner.
                Reflect.Call(Desk.Funds, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, rect.X + 5, rect.Y + 5, 0));
            }, f => f.GetType().Name == "KnIrregularGridFrom" && f.Visible);
            // The window is closed so it does not stay open into later tests.
            Desk.Ui(() => window.Close());
        }

        [Fact]
        public void LoginWhoseFundHasNotComeYetLeavesTheFundsStripAsItIs()
        {
            // The first account's fund has reached the strip before the second login arrives.
            TradeSession.WaitUntil(() => Desk.FundStrip("subAccountName") == "张三", "10001's fund on the funds strip");
            // The strip's adapter, whose receive handlers are called directly below, off the UI
            // thread.
            var adapter = (ElteRio.TradeAdapter.KnFundDetailAdapter)Field(Desk.Funds, "adapter");

            // 10002's login answer and account info, as the trade callback pushes them ahead of its fund
            adapter.KnReceiveData_OnReceiveTradeLogin(new KNTTradeLoginField { subAccountID = "10002", subAccountName = "李四" }, new KNTRspInfoField());
            // The second account's info arrives with no fund record yet.
            adapter.KnReceiveData_OnReceiveSubAccountInfo(new KNTSubAccountInfoChangedField { subAccountID = "10002", subAccountName = "李四" });
            // The strip still shows the first account's name.
            Assert.Equal("张三", Desk.FundStrip("subAccountName"));
        }

        /// <summary>
        /// The trade panel as KnClient builds it, on its own UI thread: pnlOrder with the order
        /// panel, pnlFunds with the funds strip, and the tab control with 我的持仓 (positions over
        /// the second orders view), 成交记录 and 交易委托.
        /// </summary>
        internal static class Desk
        {
            /// <summary>
            /// The panel's form; it is also the marker Open checks, and the target of every Invoke
            /// in Ui.
            /// </summary>
            static Form host;
            /// <summary>
            /// MainTabs is the positions, trades and orders tab strip; OrderTabs is the order
            /// panel's own strip.
            /// </summary>
            public static KnTabUserControl MainTabs, OrderTabs;
            /// <summary>
            /// The plug-in controls, kept so that tests can reach their private fields and grids.
            /// </summary>
            public static Control Funds, PositionControl, OrdersControl, TradesControl;
            // each grid is made when its control loads
            public static Control Positions { get { return (Control)Field(PositionControl, "grid"); } }
            /// <summary>
            /// The orders grid under the 交易委托 tab; the second orders view under positions is not
            /// exposed here.
            /// </summary>
            public static Control Orders { get { return (Control)Field(OrdersControl, "grid"); } }
            public static Control Trades { get { return (Control)Field(TradesControl, "grid"); } }
            /// <summary>
            /// The order panel's channel, taken from a private field of the order insert control.
            /// </summary>
            public static KNOrderInsert.KnOrderChannel Channel;

            /// <summary>
            /// The first call builds the form on its own STA thread and blocks until the form is
            /// shown or building fails; later calls return at once.
            /// </summary>
            public static void Open()
            {
                if (host != null) return;
                // Set by the Shown event, or by the catch block when building fails.
                var ready = new ManualResetEventSlim();
                // An exception from the UI thread is carried back and asserted null on the calling
                // thread.
                Exception failure = null;
                var ui = new Thread(() =>
                {
                    try
                    {
                        // The form is built on the thread that will run its message loop, so every
                        // control belongs to that thread.
                        host = Build();
                        // Shown fires after the Load handler has opened each tab once.
                        host.Shown += (s, e) => ready.Set();
                        // Run keeps this thread in the form's message loop for the rest of the
                        // test run.
                        Application.Run(host);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                        // The event is also set on failure, so Open reports the exception without
                        // waiting out its 20 seconds.
                        ready.Set();
                    }
                }) { IsBackground = true };
                // Windows Forms requires a single-threaded apartment for its UI thread.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // The form must show within 20 seconds, or Open fails the test.
                Assert.True(ready.Wait(20000), "the trade panel did not open");
                Assert.Null(failure);
            }

            static Form Build()
            {
                // The plug-ins are loaded before any GetPlugin lookup below.
                KnPlugins.LoadPlugins();
                // The form is placed at the screen's origin with a fixed 1280 by 720 size.
                var form = new Form { Size = new Size(1280, 720), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };

                // the tab strip's adapter, which the position grid asks on a row click
                if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTAB) == null)
                {
                    // The tab plug-in is initialized only if no tab adapter exists yet.
                    KnPlugins.GetPlugin("KnTabControl").Initialize();
                }
                KnIPlugin funds = KnPlugins.GetPlugin("KnFundDetail");
                // Each plug-in is initialized before its GetControl call below.
                funds.Initialize();
                KnIPlugin orderInsert = KnPlugins.GetPlugin("KnOrderInsert");
                orderInsert.Initialize();
                KnIPlugin position = KnPlugins.GetPlugin("KnPosition");
                position.Initialize();
                KnIPlugin trades = KnPlugins.GetPlugin("KnTradeDetail");
                trades.Initialize();
                KnIPlugin orders = KnPlugins.GetPlugin("KnOrderDetail");
                // SetParam picks the adapter this orders view registers under, and it comes before
                // Initialize.
                orders.SetParam(KnAdapter.ADAPTERORDERDETAIL);
                orders.Initialize();
                // GetNewPlugin makes a second order detail instance, registered under the position
                // orders adapter, for the view below the positions.
                KnIPlugin positionOrders = KnPlugins.GetNewPlugin("KnOrderDetail");
                positionOrders.SetParam(KnAdapter.ADAPTERPOSITIONORDERDETAIL);
                positionOrders.Initialize();

                // The funds strip is a 30-pixel band across the top.
                var pnlFunds = new Panel { Dock = DockStyle.Top, Height = 30 };
                Funds = (Control)funds.GetControl();
                pnlFunds.Controls.Add(Funds);
                Funds.Dock = DockStyle.Fill;
                // The order panel is a 391-pixel column on the left.
                var pnlOrder = new Panel { Dock = DockStyle.Left, Width = 391 };
                var orderControl = (Control)orderInsert.GetControl();
                pnlOrder.Controls.Add(orderControl);
                orderControl.Dock = DockStyle.Fill;
                // The order panel's tab strip and channel are both private fields of its control.
                OrderTabs = (KnTabUserControl)Field(orderControl, "TabUserControl");
                Channel = (KNOrderInsert.KnOrderChannel)Field(orderControl, "orderChannel");

                MainTabs = new KnTabUserControl { Dock = DockStyle.Fill };
                // Docking takes the last added control first: pnlFunds takes the top across the
                // whole width, pnlOrder the left below it, and MainTabs fills what is left.
                form.Controls.Add(MainTabs);
                form.Controls.Add(pnlOrder);
                form.Controls.Add(pnlFunds);

                var myPosition = new Panel();
                // The positions grid takes a 200-pixel band at the top of the positions tab.
                var pnlPosition = new Panel { Dock = DockStyle.Top, Height = 200 };
                var pnlDelegate = new Panel { Dock = DockStyle.Fill };
                MainTabs.AddTabButton(MainTabs.NewTabButton("Position", "我的持仓", myPosition, true));
                myPosition.Controls.Add(pnlPosition);
                myPosition.Controls.Add(pnlDelegate);
                // BringToFront makes the fill panel dock last, so it takes the space below the
                // positions band instead of covering it.
                pnlDelegate.BringToFront();
                // Each grid is found through its control's private field, as the Positions, Orders
                // and Trades properties do.
                var positionControl = PositionControl = (Control)position.GetControl();
                pnlPosition.Controls.Add(positionControl);
                positionControl.Dock = DockStyle.Fill;
                var positionOrdersControl = (Control)positionOrders.GetControl();
                pnlDelegate.Controls.Add(positionOrdersControl);
                positionOrdersControl.Dock = DockStyle.Fill;
                var tradesControl = TradesControl = (Control)trades.GetControl();
                var ordersControl = OrdersControl = (Control)orders.GetControl();
                // The trades and orders views each get a tab of their own.
                MainTabs.AddTabButton(MainTabs.NewTabButton("Record", "成交记录", tradesControl, false));
                MainTabs.AddTabButton(MainTabs.NewTabButton("Trade", "交易委托", ordersControl, false));

                // Selecting each tab once while the form loads makes its control load and create
                // its grid.
                form.Load += (s, e) =>
                {
                    // the hidden tabs load as the user first opens them
                    MainTabs.SetSelectTab("Record");
                    // The orders tab is opened once at load, after the trades tab.
                    MainTabs.SetSelectTab("Trade");
                    // Position is selected last, so it is the tab shown when the form opens.
                    MainTabs.SetSelectTab("Position");
                };
                return form;
            }

            /// <summary>As the quote board does when the user clicks a row.</summary>
            public static void PickFromQuoteBoard(string instrumentID)
            {
                // The argument array follows the layout of the CUTINSTRUMENTTOSETORDERINSERT
                // message; the direction in it is Buy, which the hedge-flag test relies on.
                Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT,
                    new object[] { instrumentID, false, true, false, false, KNTOffset.Open, KNTDirection.Buy, KNTHedgeFlag.Speculation, 0, "Market" }));
                // The pick is complete once the channel reports the instrument.
                TradeSession.WaitUntil(() => Ui(() => Channel.GetInstrument()) == instrumentID, "the order panel to take " + instrumentID);
            }

            /// <summary>Types the volume and price into their boxes and clicks the button.</summary>
            public static void EnterAndSend(string volume, string price, string button)
            {
                // Both boxes are typed and the button clicked in one UI call, so no message runs
                // in between.
                Ui(() =>
                {
                    ((TextBox)Field(Field(Channel, "pudVolume"), "txtShow")).Text = volume;
                    ((TextBox)Field(Field(Channel, "pudPrice"), "txtShow")).Text = price;
                    // OnClick is protected, so it is invoked through reflection on the button
                    // field named by the caller.
                    Call(Field(Channel, button), "OnClick", EventArgs.Empty);
                });
            }

            /// <summary>As the main window passes a released key to the order panel.</summary>
            public static void PressKey(Keys key)
            {
                // The key is sent as a "KeyUp" with the host as sender, as the main window passes
                // a released key to the order panel.
                Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SHORTCUTTOSETORDERINSERT, "KeyUp", host, new KeyEventArgs(key)));
            }

            /// <summary>Clicks a button of the program's message box.</summary>
            public static void Press(Form box, string button)
            {
                // The handler's name is the button name plus "_OnButtonMouseClick"; for example,
                // "button1" calls button1_OnButtonMouseClick.
                Ui(() => Call(box, button + "_OnButtonMouseClick", box, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)));
            }

            public static void ClickFunc(KnTabUserControl tabs, string name)
            {
                // FuncControls maps each function name to the control drawn on the strip.
                var func = (FuncControl)((IDictionary)Field(tabs, "FuncControls"))[name];
                // a check box is clicked on its tick box
                Rectangle r = func.ControlType == ControlType.CheckBox ? func.ControlCheckRectangle : func.ControlRectangle;
                // The click goes to the centre of the rectangle; for example, a rectangle (200, 4,
                // 60, 20) is clicked at (230, 14).
                Call(tabs, "pnlTab_MouseClick", Field(tabs, "pnlTab"), new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
            }

            public static void ClickRow(Control grid, string key)
            {
                // a tab just opened lays its grid out before the click lands
                Application.DoEvents();
                // the orders and trades grid draws its rows into views; the positions grid keeps their ranges
                MethodInfo view = grid.GetType().GetMethod("GetGridViewByRowKey", BindingFlags.Instance | BindingFlags.NonPublic);
                // GetGridViewByRowKey exists only on the grids that draw rows into views; the
                // other grid is found by its RowRange.
                Rectangle r = view != null ? (Rectangle)Property(view.Invoke(grid, new object[] { key }), "ViewRange")
                                           : (Rectangle)Property(((IDictionary)Field(grid, "DictionaryGridRows"))[key], "RowRange");
                // A press and release 5 pixels in from the row's left edge, at half its height.
                Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + r.Height / 2, 0));
                Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + r.Height / 2, 0));
            }

            public static List<string> Keys(Control grid, string instrumentID, string column, string text)
            {
                // A null column means no cell filter; otherwise a row must also show exactly the
                // given text in that column, compared after trimming.
                return Ui(() => ((IDictionary)Field(grid, "DictionaryGridRows")).Keys.Cast<string>()
                    .Where(k => Cell(grid, k, "instrumentID") == instrumentID && (column == null || Cell(grid, k, column) == text)).ToList());
            }

            public static string RowOf(Control grid, string instrumentID, string column)
            {
                List<string> keys = Keys(grid, instrumentID, null, null);
                // The last key in the grid's row dictionary; with one row per instrument, that is
                // the only one.
                return keys.Count == 0 ? null : Cell(grid, keys.Last(), column);
            }

            public static string Cell(Control grid, string key, string column)
            {
                // The cell text is trimmed; a missing value stays null instead of becoming an
                // empty string.
                return Ui(() => { object v = Call(grid, "GetRowCellText", column, key); return v == null ? null : v.ToString().Trim(); });
            }

            public static string FundStrip(string name)
            {
                // Reads the FundData text of the named entry on the funds strip.
                return Ui(() => (string)Field(((IDictionary)Field(Funds, "FundsDictionary"))[name], "FundData"));
            }

            /// <summary>Runs an action that opens a modal window and returns that window.</summary>
            public static Form OpenModal(Action action, Func<Form, bool> which)
            {
                // BeginInvoke returns at once; the dialog's nested loop still answers the Ui calls
                // that Wait makes.
                host.BeginInvoke(action);
                return Wait(which);
            }

            public static Form OpenModeless(Action action, Func<Form, bool> which)
            {
                // Ui returns once the action is done, and Wait then looks for the window.
                Ui(action);
                return Wait(which);
            }

            static Form Wait(Func<Form, bool> which)
            {
                Form found = null;
                // The found form is kept from inside the predicate, so the window matched by the
                // last poll is the one returned.
                TradeSession.WaitUntil(() => (found = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f)))) != null, "the window to open");
                return found;
            }

            public static void Ui(Action action)
            {
                // The action runs through the value-returning overload, with null as the result.
                Ui<object>(() => { action(); return null; });
            }

            /// <summary>Runs on the panel's thread; a panel that stops answering fails the test.</summary>
            public static T Ui<T>(Func<T> func)
            {
                // On the UI thread itself the function runs directly, so a nested Ui call does not
                // invoke into its own thread and wait.
                if (!host.InvokeRequired) return func();
                // The calling thread waits up to 10 seconds for the UI thread to run the function.
                IAsyncResult call = host.BeginInvoke(func);
                Assert.True(call.AsyncWaitHandle.WaitOne(10000), "the trade panel stopped answering");
                // EndInvoke returns the function's result, and rethrows here if the function
                // threw.
                return (T)host.EndInvoke(call);
            }
        }
    }
}
