/*
 * Opens one shared WinForms host on its own STA thread and drives its market views through adapter
 * messages, reflected mouse handlers and private fields. The host holds the quote board, the
 * optional list, the order book, the status bar and the search pop-up, wired the way KnClient
 * wires them. Data comes in through AddInstrument (instrument tables in KnDataCenter),
 * TradeSession.Quote and Depth, which marshals a depth struct into the market-depth callback. The
 * tests then poll with Charts.Wait. Every UI read or write goes through Ui or On, which run the
 * call on the owning thread while the calling thread keeps pumping messages. All tests share the
 * one view set and process-wide state, so each test uses its own instrument codes and restores any
 * file or control it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using KNPlugin;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// The quote board and the optional list (KnMarketGrid), the instrument search
    /// (KnSearchEngine, fed by the status bar's box) and the order book (DrateBex), started and
    /// styled the way KnClient starts them and driven through the messages and clicks that reach
    /// them in the program.
    /// </summary>
    [Collection("TradeServer")]
    public class MarketViewsTests
    {
        /// <summary>
        /// Checks that the board shows only the chosen exchange and follows rb2906 from 3600 to
        /// 3612. The change must queue a flash, and m2906 from DCE must stay off the board. A
        /// double-click then hands rb2906 to the order book and selects the "Tick" tab.
        /// </summary>
        [Fact]
        public void QuoteBoardShowsTheChosenExchangesLiveQuotesFlashesChangesAndDoubleClickOpensTheIntradayView()
        {
            // Open returns the shared instance, so rows and selections left by earlier tests may
            // still exist; the codes used here appear in no other test.
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2906", "螺纹钢2906");
            MarketViews.AddInstrument("DCE", "m", "m2906", "豆粕2906");
            TradeSession.Quote("SHFE", "rb2906", 3600);
            TradeSession.Quote("DCE", "m2906", 3000);

            // the sizer's exchange button
            v.ShowExchange("SHFE");
            // Cell returns null until the row exists, so this wait also covers the row being
            // created after ShowExchange.
            Charts.Wait(() => v.Cell(v.Board, "rb2906", "lastPrice") == "3600", "rb2906 on the board");
            // The DCE update arrives while SHFE is shown; the assertion below checks it does not
            // put m2906 on the board.
            TradeSession.Quote("DCE", "m2906", 3001);
            TradeSession.Quote("SHFE", "rb2906", 3612);
            Charts.Wait(() => v.Cell(v.Board, "rb2906", "lastPrice") == "3612", "the new price");
            // A non-empty CheckChangeDataLists is taken as the sign that a changed cell is queued
            // to flash. The count is read on the UI thread inside lock(l) on the list itself.
            Charts.Wait(() => v.Ui(() => { var l = (IList)Reflect.Field(v.Board, "CheckChangeDataLists"); lock (l) return l.Count > 0; }), "the changed cell to flash");
            Assert.False(v.Ui(() => v.BoardGrid.ContainRow("m2906")), "another exchange's instrument on the board");

            // With twice=true, ClickRow sends down and up and then a double-click event, the path
            // that opens the intraday view.
            v.Ui(() => v.ClickRow(v.BoardGrid, "rb2906", true));
            // GETINSTRUMENT reads the order book's current instrument; the `as string` cast yields
            // null rather than throwing while it holds anything else.
            Charts.Wait(() => (KnAdapters.GetAssignData(KnAdapter.ADAPTERHANDICAP, KnOperMessage.GETINSTRUMENT) as string) == "rb2906", "the order book to take rb2906");
            Assert.Equal("Tick", KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB));
        }

        /// <summary>
        /// Adds rb2907 through the board's row menu and checks it reaches both the file and the
        /// optional grid. A fresh KnMarketGrid must read it back. Removing it through the optional
        /// list's menu must take it out of both.
        /// </summary>
        [Fact]
        public void InstrumentAddedToTheOptionalListIsInItsFileForTheNextStartAndRemovedFromIt()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2907", "螺纹钢2907");
            TradeSession.Quote("SHFE", "rb2907", 3500);
            v.ShowExchange("SHFE");
            Charts.Wait(() => v.Cell(v.Board, "rb2907", "lastPrice") == "3500", "rb2907 on the board");

            // 加入自选 on the board's row menu
            v.Ui(() => v.ClickRow(v.BoardGrid, "rb2907", false));
            // PerformClick runs the menu item's handler directly; the single left click before it
            // selects the row the handler acts on.
            v.Ui(() => ((ToolStripItem)Reflect.Field(v.Board, "btnIntoOptional")).PerformClick());
            // The file is read right after the click without waiting, so the write has to be done
            // by the time PerformClick returns.
            Assert.Contains("rb2907", MarketViews.OptionalFile());
            // The optional list may have been made by another test class on another thread, so it
            // is found through its default adapter rather than a MarketViews field.
            var optional = (KNMarketGrid.KnMarketGrid)KnAdapters.GetPluginFromAdapter(KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL));
            var optionalGrid = (TorriBex.KNGrid.KnGrid)Reflect.Field(optional, "grid");
            // On runs the check on the optional grid's own thread, which need not be the views'
            // thread.
            Charts.Wait(() => v.On(optional, () => optionalGrid.ContainRow("rb2907")), "the row in the optional list");

            // the next start reads the list from its file
            var next = new KNMarketGrid.KnMarketGrid();
            // A new, unparented instance stands for the next program start; only its file reading
            // is used.
            next.ReadInstrumentsFromTxt();
            Assert.Contains("rb2907", (List<string>)Reflect.Field(next, "OptionalInstruments"));

            // 删除自选 on the optional list's row menu
            v.On(optional, () =>
            {
                // Selection and removal run in one On call on the optional grid's thread, so the
                // menu handler sees the row just selected.
                v.ClickRow(optionalGrid, "rb2907", false);
                ((ToolStripItem)Reflect.Field(optional, "btnRemoveOptional")).PerformClick();
                // The value only satisfies On<T>'s return type.
                return true;
            });
            Assert.DoesNotContain("rb2907", MarketViews.OptionalFile());
            Assert.False(v.On(optional, () => optionalGrid.ContainRow("rb2907")));
        }

        /// <summary>
        /// Covers the keyboard path into the search. A key from the main window goes to the status
        /// bar box, and the pop-up lists matching codes placed against the bar. Down and Enter then
        /// send the chosen instrument to the order book and the "Tick" tab.
        /// </summary>
        [Fact]
        public void KeysTypedInTheMainWindowOpenTheSearchAndUpDownEnterSwitchTheViewsToTheChosenInstrument()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "hc", "hc2908", "热卷2908");
            MarketViews.AddInstrument("SHFE", "hc", "hc2909", "热卷2909");
            TradeSession.Quote("SHFE", "hc2909", 3400);
            // The Market tab is selected first, the state the main window is in when keys are
            // typed there.
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Market", true));

            // a digit key is the digit (Keys.D2 is "2"), and digits alone search the codes
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)Keys.D2));
            // ShowText is the box's visible text; the D2 key code arrives as the single character
            // "2".
            Assert.Equal("2", v.Ui(() => v.SearchBox.ShowText));
            Assert.Contains("hc2908", v.SearchList());
            // the pop-up meets the bar (at the foot of the form): under its bottom edge, or over its top where the screen ends
            Rectangle[] placed = v.Ui(() => new[] { v.SearchBox.Parent.Parent.RectangleToScreen(v.SearchBox.Parent.Parent.ClientRectangle), Application.OpenForms.OfType<KNSearchEngine.KnContractFrom>().Single().Bounds });
            // Either touching edge passes, and the message prints both rectangles so a
            // misplacement can be read off directly.
            Assert.True(placed[1].Top == placed[0].Bottom || placed[1].Bottom == placed[0].Top, "bar " + placed[0] + ", pop-up " + placed[1]);
            // Enter and then KEYBOARDCLOSE end this first search, so the "r" below starts a new
            // one instead of extending "2".
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)Keys.Enter));
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARDCLOSE));

            // "r" from the main window, then "j" typed in the box: the pinyin initials of 热卷
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)Keys.R));
            // Setting the inner TextBox's Text appends "j" as typing would, going through the
            // box's text handling rather than a key message.
            v.Ui(() => ((TextBox)Reflect.Field(v.SearchBox, "txtBoxShow")).Text = v.SearchBox.ShowText + "j");
            // GETKEYBOARDFLAG reports whether the search pop-up is open.
            Assert.True((bool)v.Ui(() => KnAdapters.GetAssignData(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.GETKEYBOARDFLAG)), "the search did not open");
            // Both hc codes match "rj" and must be listed in this order, so the first KEYDOWN
            // below lands on hc2909.
            Assert.Equal(new[] { "hc2908", "hc2909" }, v.SearchList());

            // Down then Enter picks the next one
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYDOWN));
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYENTER));
            Charts.Wait(() => (KnAdapters.GetAssignData(KnAdapter.ADAPTERHANDICAP, KnOperMessage.GETINSTRUMENT) as string) == "hc2909", "the order book to take hc2909");
            Assert.Equal("Tick", KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB));
            // Closing the pop-up here keeps it from being open when the next test types.
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARDCLOSE));
        }

        /// <summary>
        /// Checks that the search pop-up keeps its scroll offset when repainted after Down has been
        /// pressed to its last entry.
        /// </summary>
        [Fact]
        public void SearchListScrolledDownToItsLastEntryStaysThereWhenThePopupIsRepainted()
        {
            var v = MarketViews.Open();
            // Twelve codes, ss2901 to ss2912 (i formatted as two digits), give the list more
            // entries than it shows; the scroll assertion relies on that.
            for (int i = 1; i <= 12; i++)
                MarketViews.AddInstrument("CZCE", "ss", "ss29" + i.ToString("00"), "不锈钢29" + i.ToString("00"));
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Market", true));
            // "S" from the main window, then "s" typed in the box, makes the search text "ss".
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)Keys.S));
            v.Ui(() => ((TextBox)Reflect.Field(v.SearchBox, "txtBoxShow")).Text = v.SearchBox.ShowText + "s");
            // The finally block closes the pop-up even when an assertion fails, so later tests do
            // not start with it open.
            try
            {
                // count can exceed 12 when other matching instruments already exist; the loop
                // below walks all of them.
                int count = v.SearchList().Count;
                Assert.True(count >= 12, "the search did not list the ss instruments");
                // The pop-up and its list are looked up afresh on each call, inside the Ui call
                // that uses them.
                Func<Control> list = () => (Control)Field(Application.OpenForms.Cast<Form>().First(f => f is KNSearchEngine.KnContractFrom), "knListInstruments");

                // Down to the last entry scrolls the list; then the popup is uncovered and painted again
                for (int i = 1; i < count; i++)
                    v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYDOWN));
                // count-1 KEYDOWNs from the first entry reach the last one. offsetY is the list's
                // vertical scroll offset as a float, so above zero means it scrolled.
                float scrolled = v.Ui(() => (float)Field(list(), "offsetY"));
                Assert.True(scrolled > 0, "the list did not scroll");
                // Refresh paints pnlShow at once, the same paint that runs when the pop-up is
                // uncovered.
                v.Ui(() => ((Control)Field(list(), "pnlShow")).Refresh());
                // The offset after the paint must equal the one taken before it, with no reset to
                // the top.
                Assert.Equal(scrolled, v.Ui(() => (float)Field(list(), "offsetY")));
            }
            finally
            {
                // The same Enter and KEYBOARDCLOSE pair that ended the first search in the
                // previous test.
                v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)Keys.Enter));
                v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYBOARDCLOSE));
            }
        }

        /// <summary>
        /// Checks that the order book takes rb2910's pushed depth and shows one level at first. The
        /// ▼ menu's second entry must then switch it to five.
        /// </summary>
        [Fact]
        public void OrderBookShowsTheChosenInstrumentsDepthAtOneLevelThenFiveFromItsMenu()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2910", "螺纹钢2910");
            TradeSession.Quote("SHFE", "rb2910", 3700);
            // Ten levels, one tick apart: bids 3699 down to 3690, asks 3701 up to 3710.
            MarketViews.Depth("SHFE", "rb2910", 3699, 3701, 10);
            // CUTINSTRUMENT points the order book at rb2910 so it accepts that instrument's depth.
            v.Ui(() => KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, "rb2910"));

            // handicapFactory holds the book's drawing layers; Single() requires exactly one
            // KnLevelsLayer among them.
            object factory = Reflect.Field(v.Book, "handicapFactory");
            object levels = ((IList)Reflect.Field(factory, "layers")).Cast<object>().Single(l => l is DrateBex.KnLevelsLayer);
            // depth is a function, so each poll reads whatever depthField the layer holds at that
            // moment.
            Func<KNMarketDepthField> depth = () => (KNMarketDepthField)Reflect.Field(levels, "depthField");
            Charts.Wait(() => depth().contractId == "rb2910", "rb2910's depth in the order book");
            // "leves" is the number of levels the layer shows; it starts at 1.
            Assert.Equal(1, (int)Reflect.Field(levels, "leves"));
            // bid[4] is the fifth level, 3699 - 4 = 3695. The full depth is kept even while one
            // level is drawn.
            Assert.Equal(3695f, depth().bid[4].price);

            // ▼ opens the menu, 五档行情 is its second entry
            Rectangle oper = KnDataCenter.KnFormSkin.handicapStyle.hadicaButtoonStyle.OperRect;
            v.Ui(() => Reflect.Call(v.Book, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, oper.X + oper.Width / 2, oper.Y + oper.Height / 2, 0)));
            // This press goes straight to OnMouseDown at a fixed point, so it depends on where the
            // opened menu lays out its entries.
            v.Ui(() => Reflect.Call(v.Book, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 181, 59, 0)));
            // The switch may take effect after the call returns, hence a wait rather than an
            // assert.
            Charts.Wait(() => (int)Reflect.Field(levels, "leves") == 5, "five levels");
        }

        /// <summary>
        /// Checks that a live skin switch from skin 2 to skin 1 leaves the order book drawing with
        /// skin 1's colours.
        /// </summary>
        [Fact]
        public void OrderBookSwitchedLiveFromSkinTwoToSkinOneDrawsInSkinOnesColours()
        {
            var v = MarketViews.Open();
            object factory = Reflect.Field(v.Book, "handicapFactory");
            // Skin 2 first, then 1, so the final state is a real switch away from another skin.
            foreach (int flag in new[] { 2, 1 })
            {
                // as the skin menu's switch hands every order book a copy of the new skin
                KnDataCenter.GetFormSkin(".\\Skin\\Skin" + flag + ".xml");
                // Copy gives the book its own instance, as the menu does; the wait below checks
                // for this exact object.
                DrateBexfactorStyle sent = KnDataCenter.KnFormSkin.handicapStyle.Copy();
                // Every order-book adapter gets the style, not just the default one.
                v.Ui(() => { foreach (KnIAdapter a in KnAdapters.GetAdapters(KnAdapter.ADAPTERHANDICAP)) a.SendMessage(KnOperMessage.SETHANDICAPSTYLE, sent); });
                // == on object compares references, so this waits until the factory holds the very
                // copy that was sent.
                Charts.Wait(() => Reflect.Field(factory, "style") == sent, "skin " + flag + " in the order book");
            }
            // skin is the loaded skin 1 style and drawn the copy in the book; the brushes and pens
            // built in the copy must carry the skin's colours.
            DrateBexfactorStyle skin = KnDataCenter.KnFormSkin.handicapStyle, drawn = (DrateBexfactorStyle)Reflect.Field(factory, "style");
            Assert.Equal(skin.handicapStyle.VolumeFontColor, ((SolidBrush)drawn.handicapStyle.volumeFontBrush).Color);
            Assert.Equal(skin.BackgroundFrameColor, drawn.BackgroundFramePen.Color);
            // GetULBrush(GT) is the brush for a value above its reference and LT the one below.
            Assert.Equal(skin.UpperColor, ((SolidBrush)drawn.GetULBrush(CompareResult.GT)).Color);
            Assert.Equal(skin.LowerColor, ((SolidBrush)drawn.GetULBrush(CompareResult.LT)).Color);
        }

        /// <summary>
        /// Checks that a header click sorts the board by that column and a second click reverses
        /// the order.
        /// </summary>
        [Fact]
        public void HeaderClickSortsTheQuoteBoardByThatColumnAndAgainTheOtherWay()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2911", "螺纹钢2911");
            MarketViews.AddInstrument("SHFE", "au", "au2911", "黄金2911");
            TradeSession.Quote("SHFE", "rb2911", 3300);
            TradeSession.Quote("SHFE", "au2911", 3500);
            v.ShowExchange("SHFE");
            Charts.Wait(() => v.Cell(v.Board, "rb2911", "lastPrice") == "3300" && v.Cell(v.Board, "au2911", "lastPrice") == "3500", "both on the board");
            // order reads the row dictionary's keys filtered to this test's 2911 rows. The
            // assertions take that key order as the display order.
            Func<List<string>> order = () => v.Ui(() => ((IDictionary)Field(v.BoardGrid, "DictionaryGridRows")).Keys.Cast<string>().Where(k => k.EndsWith("2911")).ToList());

            // a click on the 最新价 header, then another
            object column = v.Ui(() => Call(v.BoardGrid, "SearchColumnByName", "lastPrice"));
            var e = new MouseEventArgs(MouseButtons.Left, 1, (int)Property(column, "X") + (int)Property(column, "ColumnWidth") / 2, 5, 0);
            // Down and up at the same point, with no move between them, count as a click rather
            // than a drag.
            Action click = () => v.Ui(() => { Call(v.BoardGrid, "OnMouseDown", e); Call(v.BoardGrid, "OnMouseUp", e); });
            click();
            // First click: au2911 at 3500 before rb2911 at 3300, so descending by last price.
            Assert.Equal(new[] { "au2911", "rb2911" }, order());
            click();
            // The second click reverses it to ascending.
            Assert.Equal(new[] { "rb2911", "au2911" }, order());
        }

        /// <summary>
        /// Checks that dragging a header edge narrows the column without being taken as a click
        /// that re-sorts the board.
        /// </summary>
        [Fact]
        public void HeaderEdgeDraggedNarrowsTheColumnAndLeavesTheQuoteBoardUnsorted()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2912", "螺纹钢2912");
            MarketViews.AddInstrument("SHFE", "au", "au2912", "黄金2912");
            TradeSession.Quote("SHFE", "rb2912", 3300);
            TradeSession.Quote("SHFE", "au2912", 3500);
            v.ShowExchange("SHFE");
            Charts.Wait(() => v.Cell(v.Board, "rb2912", "lastPrice") == "3300" && v.Cell(v.Board, "au2912", "lastPrice") == "3500", "both on the board");
            Func<string> order = () => v.Ui(() => string.Join(",", ((IDictionary)Field(v.BoardGrid, "DictionaryGridRows")).Keys.Cast<string>().Where(k => k.EndsWith("2912"))));
            object column = v.Ui(() => Call(v.BoardGrid, "SearchColumnByName", "lastPrice"));
            // Row order and the column's sort type are joined into one string, so both are
            // compared at once after the drag.
            string before = order() + Property(column, "ColumnSortType");
            int width = (int)Property(column, "ColumnWidth");
            // the resize strip just inside the 最新价 header's right edge, dragged left past the column's least width and let go there
            int x = (int)Property(column, "X") + width - v.BoardGrid.UserGridStyle.ChangeWidthMargin - 1;
            Func<int, MouseEventArgs> at = px => new MouseEventArgs(MouseButtons.Left, 1, px, 5, 0);
            // The board keeps column widths in this file. Its bytes are kept here and put back in
            // finally, so the narrowed width does not outlive the test.
            string file = (string)Field(v.Board, "gridColumnsFilePath");
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                // The first move tells the grid the cursor is over the edge before the press. The
                // drag then ends at x - width + 10; with the numbers above that is 105, five
                // pixels into the column.
                v.Ui(() => { Call(v.BoardGrid, "OnMouseMove", at(x)); Call(v.BoardGrid, "OnMouseDown", at(x)); Call(v.BoardGrid, "OnMouseMove", at(x - width + 10)); Call(v.BoardGrid, "OnMouseUp", at(x - width + 10)); });
                Assert.True((int)Property(column, "ColumnWidth") < width, "the column narrowed");
                // Unchanged order and sort type show the mouse-up after the drag did not act as a
                // header click.
                Assert.Equal(before, order() + Property(column, "ColumnSortType"));
            }
            finally
            {
                // null means there was no file before, so the one the drag created is deleted.
                if (saved == null) File.Delete(file);
                else File.WriteAllBytes(file, saved);
            }
        }

        /// <summary>
        /// Checks that a column frozen to the right through the column dialog's settings is still
        /// drawn.
        /// </summary>
        [Fact]
        public void ColumnFrozenRightInTheColumnDialogIsStillDrawnOnTheQuoteBoard()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2915", "螺纹钢2915");
            TradeSession.Quote("SHFE", "rb2915", 3300);
            v.ShowExchange("SHFE");
            Charts.Wait(() => v.Cell(v.Board, "rb2915", "lastPrice") == "3300", "rb2915 on the board");
            var drawn = new HashSet<string>();
            // seen records each column whose cell goes through custom drawing; the cell comes by
            // ref along with a colour.
            TorriBex.KNGrid.KnGrid.CustomColumnDrawCell seen = (ref TorriBex.KNGrid.KnRowContainColumnName cell, Color color) => drawn.Add(cell.ColumnName);
            // apply repeats the board's steps for a dialog answer: reset columns, widths, sort by
            // index, row ranges. It ends with a Refresh that paints at once, so drawn is filled
            // when apply returns.
            Action<Dictionary<string, KnGridColumnStyle>> apply = styles => v.Ui(() =>
            {
                // what the board does with the column dialog's answer
                v.BoardGrid.ResetColumns(styles);
                v.BoardGrid.SetColumnWidth();
                v.BoardGrid.UpdateColumnSortByIndex();
                v.BoardGrid.UpdateRowsRanges();
                v.BoardGrid.Refresh();
            });
            // before is kept to put the board back in finally; frozen is taken by a second call
            // and edited.
            var before = v.Ui(() => v.BoardGrid.GetGridColumnsStyle());
            var frozen = v.Ui(() => v.BoardGrid.GetGridColumnsStyle());
            // Only bidPrice is frozen right; every other column keeps its style.
            frozen["bidPrice"].FixedType = GridColumnFixed.FixedRight;   // 冻结方式 右冻结
            // The handler is added on the UI thread and removed in finally, so no later paint
            // keeps filling drawn.
            v.Ui(() => v.BoardGrid.OnCustomColumnDrawCell += seen);
            try
            {
                apply(frozen);
                Assert.Contains("bidPrice", drawn);
            }
            finally
            {
                v.Ui(() => v.BoardGrid.OnCustomColumnDrawCell -= seen);
                apply(before);
            }
        }

        /// <summary>
        /// Checks that the first click on a product tab after the sizer starts narrows the board to
        /// that product.
        /// </summary>
        [Fact]
        public void FirstClickOnAProductTabAfterTheStartKeepsThatProductOnTheQuoteBoard()
        {
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2913", "螺纹钢2913");
            MarketViews.AddInstrument("SHFE", "cu", "cu2913", "铜2913");
            // the market-data server's exchange and product answers, there before the sizer starts
            KnDataCenter.AppendExchangeInfo(new[] { new KNDtSrvExchangeField { szExchangeID = "SHFE", szExchangeName = "上海期货交易所", tag = "" } });
            KnDataCenter.AppendProductInfo(new[]
            {
                new KNDtSrvProductField { szExchangeID = "SHFE", szProductID = "rb", szProductName = "螺纹钢", tag = "" },
                new KNDtSrvProductField { szExchangeID = "SHFE", szProductID = "cu", szProductName = "铜", tag = "" }
            });

            // the sizer joined under the tab strip as KnClient joins it; its start shows the first exchange
            var row = v.Ui(() =>
            {
                // The sizer is initialized, filled into its slot and styled, then appended as
                // control 1 of the tab strip, as KnClient joins it.
                KnIPlugin sizer = KnPlugins.GetPlugin("KnSizerTool");
                sizer.Initialize();
                var control = (Control)sizer.GetControl();
                control.Dock = DockStyle.Fill;
                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSTYLE, KnDataCenter.KnFormSkin.sizerToolStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 1, control, "");
                // productSizer is the row of product tabs the click below goes to.
                return (TorriBex.KNSizer.KnProductSizer)Field(sizer, "productSizer");
            });
            // The sizer's start selects the first exchange, which brings both SHFE rows onto the
            // board.
            Charts.Wait(() => v.Ui(() => v.BoardGrid.ContainRow("rb2913") && v.BoardGrid.ContainRow("cu2913")), "SHFE on the board");

            // the first click after the start, on 螺纹钢 where the row draws it
            v.Ui(() =>
            {
                // The tab is found by its text; its Rect gives the x where the row draws it.
                var button = ((Dictionary<string, TorriBex.KNSizer.KnProductButton>)Field(row, "productButtons")).Values.First(b => b.Text == "螺纹钢");
                // The press lands at the tab's horizontal centre and the row's vertical middle.
                var e = new MouseEventArgs(MouseButtons.Left, 1, button.Rect.X + button.Rect.Width / 2, row.Height / 2, 0);
                Call(row, "OnMouseDown", e);
                Call(row, "OnMouseUp", e);
            });
            // cu2913 leaving the board is what shows the click took effect.
            Charts.Wait(() => v.Ui(() => !v.BoardGrid.ContainRow("cu2913")), "the board to keep 螺纹钢 only");
            Assert.True(v.Ui(() => v.BoardGrid.ContainRow("rb2913")));
        }

        /// <summary>
        /// Checks that asking for the last selected exchange tab after that tab was removed while
        /// selected throws nothing.
        /// </summary>
        [Fact]
        public void ExchangeTabRemovedWhileSelectedIsNotSelectedAgainAsTheLastOne()
        {
            var v = MarketViews.Open();
            // Any exception is caught on the UI thread and returned, so it reaches Assert.Null
            // instead of escaping the UI call.
            Exception thrown = v.Ui(() =>
            {
                // The strip goes on the views' form so it has a parent and a handle like a real
                // one.
                var strip = new TorriBex.KNSizer.KnExchangeSizer { Height = 27, Width = 400 };
                v.Board.FindForm().Controls.Add(strip);
                try
                {
                    // GetAppendWidth gives the x where the next button starts.
                    strip.AppendButton("SHFE", "上海期货交易所", new Point(strip.GetAppendWidth(), 0), KnDataCenter.KnFormSkin.sizerToolStyle.SizerButtonFont);
                    strip.ChangeButtonSelected("SHFE", true);
                    strip.RemoveButton("SHFE");
                    // SETSIZERSELECTED with no name selects the last selected tab
                    strip.ChangeButtonSelected(string.Empty, true);
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
                finally
                {
                    // The strip is removed and disposed in finally, whether or not the calls
                    // threw.
                    strip.Parent.Controls.Remove(strip);
                    strip.Dispose();
                }
            });
            Assert.Null(thrown);
        }

        /// <summary>
        /// Checks that selecting a product tab from a worker thread does not hold the tab lock
        /// while the worker waits for the UI thread.
        /// </summary>
        [Fact]
        public void ProductTabSelectedFromAnotherThreadLeavesTheTabsFreeForThePaintOnTheUiThread()
        {
            var v = MarketViews.Open();
            var row = v.Ui(() =>
            {
                var r = new TorriBex.KNSizer.KnProductSizer();
                v.Board.FindForm().Controls.Add(r);
                r.AppendSizerButton("Product:rb", "SHFE", "螺纹钢", 27, ProductSizerType.Product);
                return r;
            });
            // productButtons is the object the UI thread tries to lock below, standing for the
            // lock a paint takes on the tabs.
            object buttons = Field(row, "productButtons");
            // The worker calls ChangeButtonSelectedByName off the UI thread.
            var worker = new Thread(() => row.ChangeButtonSelectedByName("Product:rb", true)) { IsBackground = true };
            // the worker selects while the UI thread is busy, then the UI thread waits for the tabs as its paint does
            bool free = v.Ui(() =>
            {
                // The worker is started from inside the UI call, so the UI thread is already busy
                // when the worker runs.
                worker.Start();
                // The second's sleep gives the worker time to reach any point where it needs the
                // UI thread.
                Thread.Sleep(1000);
                // If the worker holds the lock while it waits for the UI thread, TryEnter gives up
                // after 3 s and returns false. Otherwise the lock is released at once.
                if (!Monitor.TryEnter(buttons, 3000)) return false;
                Monitor.Exit(buttons);
                return true;
            });
            // Once the UI call has returned, the worker can finish; 10 s bounds the wait.
            Assert.True(worker.Join(10000), "the worker did not finish");
            v.Ui(() =>
            {
                row.Parent.Controls.Remove(row);
                row.Dispose();
            });
            // free is asserted after the row is disposed, so a failure still leaves the form
            // clean.
            Assert.True(free, "the worker held the tabs while it waited for the UI thread");
        }

        /// <summary>
        /// Checks that exchange tabs scrolled with the right arrow stay scrolled through a repaint.
        /// </summary>
        [Fact]
        public void ExchangeTabsScrolledByTheArrowStayScrolledWhenTheStripIsRepainted()
        {
            var v = MarketViews.Open();
            KnSizerToolStyle style = KnDataCenter.KnFormSkin.sizerToolStyle;
            int[] offsets = v.Ui(() =>
            {
                // Three long names on a 150-pixel strip overflow it, so the arrows appear.
                var strip = new TorriBex.KNSizer.KnExchangeSizer { Height = 27, Width = 150 };
                v.Board.FindForm().Controls.Add(strip);
                strip.SetSizerStyle(style);
                foreach (string name in new[] { "上海期货交易所", "大连商品交易所", "郑州商品交易所" })
                {
                    strip.AppendButton(name, name, new Point(strip.GetAppendWidth(), 0), style.SizerButtonFont);
                }
                // The first Refresh lays out and paints the buttons before the arrow press.
                strip.Refresh();
                // a press on the right arrow, then a repaint as when the window is uncovered
                Call(strip, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, strip.Width - 5, 10, 0));
                // offsetX is read after the press and again after a second Refresh; a scroll must
                // bring it below style.OperateWidth.
                int scrolled = (int)Field(strip, "offsetX");
                strip.Refresh();
                int repainted = (int)Field(strip, "offsetX");
                strip.Parent.Controls.Remove(strip);
                strip.Dispose();
                return new[] { scrolled, repainted };
            });
            Assert.True(offsets[0] < style.OperateWidth, "the arrow did not scroll the tabs");
            Assert.Equal(offsets[0], offsets[1]);
        }

        /// <summary>
        /// Checks that tabs that fit the row at its first size do not scroll when the right end is
        /// pressed.
        /// </summary>
        [Fact]
        public void ProductTabsThatFitTheRowAtItsFirstSizeDoNotScrollOutOfView()
        {
            var v = MarketViews.Open();
            int offset = v.Ui(() =>
            {
                // the row at its designer size, 855 x 27, never resized
                var row = new TorriBex.KNSizer.KnProductSizer();
                v.Board.FindForm().Controls.Add(row);
                row.SetStyle(KnDataCenter.KnFormSkin.sizerToolStyle.productSizerStyle);
                row.AppendSizerButton("Product:rb", "SHFE", "螺纹钢", 27, ProductSizerType.Product);
                row.AppendSizerButton("Product:cu", "SHFE", "铜", 27, ProductSizerType.Product);
                row.Refresh();
                // a press at the right end, where the arrow is while the tabs overflow
                Call(row, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, row.Width - 5, 10, 0));
                int scrolled = (int)Field(row, "offsetX");
                row.Parent.Controls.Remove(row);
                row.Dispose();
                return scrolled;
            });
            // 0 means the tabs stayed where they were drawn.
            Assert.Equal(0, offset);
        }

        /// <summary>
        /// Checks that an up-down price cell pushed the same value twice is not marked as changed.
        /// </summary>
        [Fact]
        public void UpDownPriceCellPushedAgainUnchangedAfterAnUpdateIsNotMarkedChanged()
        {
            var v = MarketViews.Open();
            // a grid with one up-down price column of tick 0.01 (the kind the line-tool ratios use), on the views' form
            bool changed = v.Ui(() =>
            {
                // The board's lastPrice style is the template; it is turned into an up-down number
                // column with tick 0.01.
                var columns = v.BoardGrid.GetGridColumnsStyle();
                KnGridColumnStyle price = columns["lastPrice"];
                price.ColumnDataType = GridColumnDataType.NumberUpDown;
                price.NumberUpDownTick = 0.01;
                // A separate grid, docked left and 200 wide on the views' form, holds only this
                // one column.
                var grid = new TorriBex.KNGrid.KnGrid { Dock = DockStyle.Left, Width = 200 };
                grid.SetGridUserStyle(KnDataCenter.KnFormSkin.marketGridStyle);
                grid.InitilazeColumns(new Dictionary<string, KnGridColumnStyle> { { "lastPrice", price } });
                grid.SetColumnWidth();
                grid.UpdateColumnSort();
                v.Board.FindForm().Controls.Add(grid);
                var table = new System.Data.DataTable();
                table.Columns.Add("lastPrice");
                // 3600, then 3601 (a change), then 3601 again. IsTextChange after the last push
                // must be false.
                foreach (string p in new[] { "3600", "3601", "3601" })
                {
                    var row = table.NewRow();
                    row["lastPrice"] = p;
                    grid.PushData("rb", row);
                }
                // SearchGridRowByKey("rb") finds the row, and
                // SearchFromColumnNameList("lastPrice") its cell.
                bool result = grid.SearchGridRowByKey("rb").SearchFromColumnNameList("lastPrice").IsTextChange;
                grid.Parent.Controls.Remove(grid);
                grid.Dispose();
                return result;
            });
            Assert.False(changed, "the unchanged price counted as a change");
        }

        /// <summary>
        /// Checks that a grid with no form or handle keeps the latest pushed price.
        /// </summary>
        [Fact]
        public void PriceUpdatedBeforeTheGridIsShownIsTheOneItHolds()
        {
            var v = MarketViews.Open();
            // a board grid on no form yet (its tab never opened) takes a row, then the row's next price
            string text = v.Ui(() =>
            {
                // This grid is never added to a form, like a board whose tab has not been opened.
                var grid = new TorriBex.KNGrid.KnGrid();
                grid.SetGridUserStyle(KnDataCenter.KnFormSkin.marketGridStyle);
                grid.InitilazeColumns(new Dictionary<string, KnGridColumnStyle> { { "lastPrice", v.BoardGrid.GetGridColumnsStyle()["lastPrice"] } });
                var table = new System.Data.DataTable();
                table.Columns.Add("lastPrice");
                // Two pushes for the same key "rb"; the cell must hold the second, 3601.
                foreach (string p in new[] { "3600", "3601" })
                {
                    var row = table.NewRow();
                    row["lastPrice"] = p;
                    grid.PushData("rb", row);
                }
                object result = grid.GetRowCellText("lastPrice", "rb");
                grid.Dispose();
                return result.ToString();
            });
            Assert.Equal("3601", text);
        }
    }

    /// <summary>
    /// The market views of the main window on one form and UI thread, opened once for the process.
    /// Shared plug-ins another test class has started already (the tab strip, the optional list)
    /// are used as they are.
    /// </summary>
    class MarketViews
    {
        /// <summary>
        /// The path is relative to the working directory, as Build's
        /// Directory.CreateDirectory("DataConfig") is.
        /// </summary>
        public const string OptionalFilePath = ".\\DataConfig\\OptionalInstruments.txt";

        /// <summary>
        /// opened caches the one instance for the process. Tests in the "TradeServer" collection
        /// run one at a time under xUnit, so Open is not entered twice at once.
        /// </summary>
        static MarketViews opened;
        /// <summary>
        /// host is the form whose thread every Ui call runs on.
        /// </summary>
        Form host;
        public KNMarketGrid.KnMarketGrid Board;
        public DrateBex.DrateBexMap Book;
        public TorriBex.KnUserTextBox.KnUserTextBox SearchBox;

        /// <summary>
        /// The board's private grid is read on each access, so it is null until the board has made
        /// it; Open waits for that.
        /// </summary>
        public TorriBex.KNGrid.KnGrid BoardGrid { get { return (TorriBex.KNGrid.KnGrid)Field(Board, "grid"); } }

        /// <summary>The sizer's exchange button: the board shows that exchange's instruments.</summary>
        public void ShowExchange(string exchangeID)
        {
            // The instrument list is cleared before CHANGEEXCHANGE, then the board loads the new
            // exchange's instruments.
            Ui(() =>
            {
                KnDataCenter.ClearMarketInstrument();
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGEEXCHANGE, exchangeID, true);
            });
        }

        /// <summary>
        /// Builds the views on their own UI thread the first time and returns the cached instance
        /// afterwards.
        /// </summary>
        public static MarketViews Open()
        {
            if (opened != null) return opened;
            // The trade session is opened before any view is built.
            TradeSession.Open();
            var views = new MarketViews();
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            // The form is built and run on a background STA thread, as WinForms needs, leaving the
            // test thread free.
            var ui = new Thread(() =>
            {
                try
                {
                    views.host = views.Build();
                    // ready is set on Shown, so the wait below returns once the form is on screen.
                    views.host.Shown += (s, e) => ready.Set();
                    Application.Run(views.host);
                }
                catch (Exception ex)
                {
                    // Setting ready here as well means a failure in Build is reported at once
                    // instead of after the 20-second wait.
                    failure = ex;
                    ready.Set();
                }
            }) { IsBackground = true };
            // The apartment state has to be set before Start.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ready.Wait(20000), "the market views did not open");
            Assert.Null(failure);
            // Shown can come before the board's grid exists or the book's handle is created, so
            // Open also waits for both.
            Charts.Wait(() => views.Ui(() => Field(views.Board, "grid") != null && views.Book.IsHandleCreated), "the views to load");
            return opened = views;
        }

        /// <summary>
        /// Runs on the UI thread. It loads config and skin, then starts each plug-in and sends it
        /// its style. Each control is docked onto one form, and the status bar's search box is kept
        /// as SearchBox.
        /// </summary>
        Form Build()
        {
            // DataConfig is created so the optional list's file can be written.
            Directory.CreateDirectory("DataConfig");
            KnDataCenter.AppConfig = KnFileHelper.XmlDeserializeFromFile<KnAppConfig>(".\\Config\\AppConfig.xml");
            // A skin is loaded only when none is, so a skin already set in the process stays in
            // use.
            if (KnDataCenter.KnFormSkin == null) KnDataCenter.GetFormSkin(".\\Skin\\Skin1.xml");
            KnFormStyle skin = KnDataCenter.KnFormSkin;
            KnPlugins.LoadPlugins();
            var form = new Form { Size = new Size(1200, 700), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };

            // The tab control is started only when no other test class has already made one.
            if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTAB) == null)
            {
                KnPlugins.GetPlugin("KnTabControl").Initialize();
            }
            KnIPlugin search = KnPlugins.GetPlugin("KnSearchEngine");
            search.Initialize();
            // The search pop-up gets the host form along with the skin's search style.
            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.SETKEYBOARDSTYLE, form, skin.serchEnginStyle);

            KnIPlugin board = KnPlugins.GetPlugin("KnMarketGrid");
            Board = (KNMarketGrid.KnMarketGrid)board.GetControl();
            // SetParam binds this instance to the board adapter; the optional instance below is
            // bound to ADAPTEROPTIONAL.
            board.SetParam(KnAdapter.ADAPTERMARKETGRID);
            board.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMARKETGRIDSTYLE, skin.marketGridStyle);
            Board.Dock = DockStyle.Fill;
            form.Controls.Add(Board);

            // GetNewPlugin gives a second KnMarketGrid instance, made only when no optional list
            // exists yet in the process.
            if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL) == null)
            {
                KnIPlugin optional = KnPlugins.GetNewPlugin("KnMarketGrid");
                var optionalControl = (Control)optional.GetControl();
                optional.SetParam(KnAdapter.ADAPTEROPTIONAL);
                optional.Initialize();
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SETMARKETGRIDSTYLE, skin.optionalGridStyle);
                optionalControl.Dock = DockStyle.Bottom;
                form.Controls.Add(optionalControl);
            }

            KnIPlugin book = KnPlugins.GetPlugin("DrateBex");
            Book = (DrateBex.DrateBexMap)book.GetControl();
            book.Initialize();
            // The style is sent after Initialize, through the adapter the book registered.
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.SETHANDICAPSTYLE, skin.handicapStyle);
            Book.Dock = DockStyle.Right;
            Book.Width = 260;
            form.Controls.Add(Book);

            KnIPlugin bottom = KnPlugins.GetPlugin("KnBottomStatus");
            bottom.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETBOTTOMSTATUSSTYLE, skin.bottomStatusStyle);
            var bar = (Control)bottom.GetControl();
            bar.Dock = DockStyle.Bottom;
            bar.Height = 30;
            form.Controls.Add(bar);
            // txtKeyBoard is the status bar's search box, which the key messages fill.
            SearchBox = (TorriBex.KnUserTextBox.KnUserTextBox)Field(bar, "txtKeyBoard");
            return form;
        }

        /// <summary>The instrument as the market-data server's instrument answer stores it, with its name.</summary>
        public static void AddInstrument(string exchange, string product, string instrumentID, string name, string sessions = null)
        {
            KnDataCenter.AppendInstrumentInfo(new[]
            {
                new KNInstrumentField { szExchangeID = exchange, szProductID = product, szInstrumentID = instrumentID, szInstrumentName = name, szOpenCloseTime = sessions ?? "21:00-23:00,09:00-10:15,10:30-11:30,13:30-15:00", dbPriceTick = 1, fieldType = KNInstrumentFieldType.Normal }
            });
        }

        /// <summary>Depth pushed by the market-data server: levels one tick apart from bid/ask 1.</summary>
        public static void Depth(string exchange, string instrumentID, double bid1, double ask1, int count)
        {
            // The level arrays are allocated at 64 entries; those past count stay at their default
            // values.
            var depth = new KNMarketDepthField
            {
                exchangeId = exchange, contractId = instrumentID, updateTime = DateTimeOffset.Now.ToUnixTimeSeconds(), bidDepth = count, askDepth = count,
                bid = new MarketDepthLevel[64], ask = new MarketDepthLevel[64]
            };
            // For bid1 3699, ask1 3701 and count 10: bids 3699..3690 with volumes 10..19, asks
            // 3701..3710 with volumes 20..29.
            for (int i = 0; i < count; i++)
            {
                depth.bid[i] = new MarketDepthLevel { price = (float)(bid1 - i), volume = 10 + i };
                depth.ask[i] = new MarketDepthLevel { price = (float)(ask1 + i), volume = 20 + i };
            }
            // The struct is copied into unmanaged memory and passed to FOnRtnMarketDepth, with a
            // zero first argument.
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(depth));
            try
            {
                Marshal.StructureToPtr(depth, ptr, false);
                KnMsCallback.FOnRtnMarketDepth(IntPtr.Zero, ptr);
            }
            finally
            {
                // The memory is freed in finally once the callback has returned.
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static string[] OptionalFile()
        {
            // A missing file gives an empty array, so Contains and DoesNotContain need no extra
            // check.
            return File.Exists(OptionalFilePath) ? File.ReadAllLines(OptionalFilePath) : new string[0];
        }

        /// <summary>The codes the search pop-up lists, top to bottom.</summary>
        public List<string> SearchList()
        {
            return Ui(() =>
            {
                // With no pop-up open, the result is an empty list.
                var popup = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is KNSearchEngine.KnContractFrom);
                // Each key's text before the first '|', trimmed, is taken as the instrument code.
                return popup == null ? new List<string>() : ((IDictionary)Reflect.Field(popup, "keyValuePairs")).Keys.Cast<object>()
                    .Select(k => k.ToString().Split('|')[0].Trim()).ToList();
            });
        }

        public string Cell(Control grid, string key, string column)
        {
            return Ui(() =>
            {
                // Either a KnGrid itself or a control holding one in a "grid" field, such as the
                // board, is accepted.
                var g = grid is TorriBex.KNGrid.KnGrid ? (TorriBex.KNGrid.KnGrid)grid : (TorriBex.KNGrid.KnGrid)Field(grid, "grid");
                // Null for a missing grid or row, which the Charts.Wait conditions treat as not
                // yet there.
                if (g == null || !g.ContainRow(key)) return null;
                object text = g.GetRowCellText(column, key);
                return text == null ? null : text.ToString().Trim();
            });
        }

        /// <summary>A left click on the row's name, as a double click when asked.</summary>
        public void ClickRow(TorriBex.KNGrid.KnGrid grid, string key, bool twice)
        {
            // The row's RowRange is read by reflection; the dictionary lookup assumes the key
            // exists.
            object row = ((IDictionary)Field(grid, "DictionaryGridRows"))[key];
            Rectangle r = (Rectangle)row.GetType().GetProperty("RowRange").GetValue(row, null);
            // The click goes five pixels inside the row's left edge, at its vertical middle, where
            // the name is drawn.
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + r.Height / 2, 0);
            Call(grid, "OnMouseDown", e);
            Call(grid, "OnMouseUp", e);
            // The double-click event carries a click count of 2 at the same point.
            if (twice) Call(grid, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, e.X, e.Y, 0));
        }

        /// <summary>
        /// Runs on the views' thread while this thread keeps pumping: a window another test class
        /// made on this thread may be called back (Invoke) from there.
        /// </summary>
        public void Ui(Action action)
        {
            // The action is wrapped as a Func so both overloads share one marshalling loop.
            Ui<bool>(() => { action(); return true; });
        }

        public T Ui<T>(Func<T> func)
        {
            // BeginInvoke queues func on the host's thread. This thread pumps its own messages
            // every 2 ms until the call completes, so callbacks into windows made on this thread
            // can still run.
            IAsyncResult done = host.BeginInvoke(func);
            while (!done.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(2);
            }
            // EndInvoke returns func's result, or rethrows its exception on this thread.
            return (T)host.EndInvoke(done);
        }

        /// <summary>Runs on the control's own thread, wherever that is.</summary>
        public T On<T>(Control control, Func<T> func)
        {
            // Already on the control's thread, func runs directly; BeginInvoke would wait for this
            // same thread.
            if (!control.InvokeRequired) return func();
            IAsyncResult done = control.BeginInvoke(func);
            while (!done.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(2);
            }
            return (T)control.EndInvoke(done);
        }
    }
}
