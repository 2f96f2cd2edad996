/*
 * Drives the K-line and intraday chart plug-ins through the Charts helper, which starts, once per
 * process, a WinForms loop on a background STA thread and runs every view call there. Each test
 * opens a chart in its own form and waits for the history query the chart files with its adapter.
 * It answers that query by calling the market-data callbacks with marshalled structs. It then
 * polls the chart's private state by reflection until a condition holds or five seconds pass. The
 * thread, the root form, the layout file and the drawings file are shared by every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using ElteRio;
using ElteRio.CacheFile;
using ElteRio.ChartApi;
using KNPlugin;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// The K-line chart (KnCandlestick) and the intraday chart (KnTick), made by the
    /// plug-in layer as KnClient makes them, styled from the skin, told the instrument through
    /// their adapters and fed the market-data server's answers through its callbacks, with the
    /// stand-in's own 1-minute bars (StubData/bars/rb2701.csv).
    /// </summary>
    [Collection("TradeServer")]
    public class ChartViewsTests
    {
        [Fact]
        public void KLineShowsTheBarsWithMaOnTheMainChartMacdAndVolBelowAndFiveMinutesReaggregatesThem()
        {
            var c = Charts.OpenKLine("rb2791");
            double[][] bars = Charts.StubBars(40);
            c.Answer(bars);
            // Forty rows give indices 0 to 39.
            Charts.Wait(() => c.LastIndex() == 39, "forty 1-minute bars");

            // The main layer's first two indicators and the two sub-charts are the default layout
            // the chart writes when it finds no layout file.
            Assert.Equal("KnIndicatorCandlestick,KnIndicatorMA", string.Join(",", c.Indicators(LayerMapType.KnMainlayer).Take(2)));
            Assert.Equal("KnIndicatorVOL,KnIndicatorMACD", string.Join(",", c.SubIndicators()));
            // Mean of closes 35 to 39; the title is waited on, not asserted, because it may be
            // refreshed only after the bars arrive.
            double ma5 = bars.Skip(35).Average(b => b[3]);
            Charts.Wait(() => c.Text(IndicatorEnum.KnIndicatorMA, "ma1") == "MA5:" + ma5.ToString("f4"), "MA5 of the last five closes");
            // The volume title holds a label, then a closing parenthesis, then the value, so the
            // text after the first ')' is the last bar's volume in four decimals.
            Assert.Equal(bars[39][4].ToString("f4"), c.Text(IndicatorEnum.KnIndicatorVOL, "volTitle").Split(')')[1]);
            Assert.StartsWith("DIFF:", c.Text(IndicatorEnum.KnIndicatorMACD, "diff"));

            // 周期设置 → 5分钟
            c.Ui(() => c.MenuItem("FiveMinuteMenuItem").PerformClick());
            // The period switch files a new history query; the same forty 1-minute rows answer it,
            // and 40 / 5 = 8 five-minute bars give last index 7.
            c.Answer(bars);
            Charts.Wait(() => c.LastIndex() == 7, "eight 5-minute bars");
            KNCandlestickData first = c.Bar(0);
            var five = bars.Take(5).ToArray();
            // The first 5-minute bar must have the open of minute 0, the highest high and lowest
            // low of minutes 0 to 4, the close of minute 4 and their summed volume.
            Assert.Equal(new[] { five[0][0], five.Max(b => b[1]), five.Min(b => b[2]), five[4][3], five.Sum(b => b[4]) },
                new[] { first.value.open, first.value.high, first.value.low, first.value.close, first.value.volume });
            c.Close();
        }

        [Fact]
        public void InsertAddsASubChartThatTakesKdjFromTheSearchAndDeleteRemovesIt()
        {
            var c = Charts.OpenKLine("rb2792");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");

            // Insert, then KDJ typed in the search
            c.Key(Keys.Insert);
            // Starting from the two default sub-charts, Insert makes a third; the search's pick
            // then arrives as a CUTINDICATOR message naming the indicator.
            Charts.Wait(() => c.SubIndicators().Count == 3, "a third sub-chart");
            c.Send(KnOperMessage.CUTINDICATOR, "KnIndicatorKDJ");
            Charts.Wait(() => c.SubIndicators().Last() == IndicatorEnum.KnIndicatorKDJ, "KDJ in the new sub-chart");
            // "K:0" is shown before the value is computed from the bars, so the wait needs both
            // the prefix and a nonzero value.
            Charts.Wait(() => c.Text(IndicatorEnum.KnIndicatorKDJ, "k").StartsWith("K:") && c.Text(IndicatorEnum.KnIndicatorKDJ, "k") != "K:0", "the K value");
            // The new sub-chart goes below VOL, which stays first from the top.
            Assert.Equal(IndicatorEnum.KnIndicatorVOL, c.SubIndicators()[0]);

            // Delete takes the selected sub-chart, else the newest: the KDJ one
            c.Key(Keys.Delete);
            Charts.Wait(() => c.SubIndicators().Count == 2, "the sub-chart removed");
            Assert.DoesNotContain(IndicatorEnum.KnIndicatorKDJ, c.SubIndicators());
            c.Close();
        }

        [Fact]
        public void TrendLineDrawnOnTheMainChartStaysOnItAndIsSavedWhenThePluginIsUnloaded()
        {
            var c = Charts.OpenKLine("rb2793");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            // Rectangle 1 of the main layer is the area prices map into. The first point is a
            // quarter across and three quarters down; the second is half across and a quarter
            // down, so the line rises to the right.
            Rectangle main = c.Ui(() => c.Layer(LayerMapType.KnMainlayer).GetRelativeRectangle(1));
            Point from = new Point(main.X + main.Width / 4, main.Y + main.Height * 3 / 4);
            Point to = new Point(main.X + main.Width / 2, main.Y + main.Height / 4);

            // the draw-line tools' trend button, then two clicks on the main chart
            c.Send(KnOperMessage.RECEIVEDRAWLINETYPE, KnCustomDrawType.Trend);
            c.Click(from);
            c.Click(to);
            Charts.Wait(() => c.Lines().Count == 1, "the trend line stored");
            var line = c.Lines()[0];
            Assert.Equal("KnIndicatorCandlestick", line.cdIndicatorName);
            // Screen y grows downward, so the first, lower point must carry the smaller price. Its
            // price is checked against the axis value at its own pixel row, within 3.
            double low = c.Ui(() => c.Layer(LayerMapType.KnMainlayer).CoordinateAxisGetValueByPx(main.Y + main.Height * 3 / 4));
            Assert.True(line.cdData[0].yValue < line.cdData[1].yValue && Math.Abs(line.cdData[0].yValue - low) < 3, "the line's prices are not where it was drawn");

            // closing the program unloads the plug-in: the drawings are written to their file
            File.Delete(Charts.LinesFile);
            c.Ui(() => c.Plugin.UnInitialize());
            Assert.True(File.Exists(Charts.LinesFile), "the drawings were not saved");
            // Lines of every instrument share the file, so Single picks this instrument's line and
            // fails if there are none or several.
            var saved = KnDealBinaryFile.LoadBinaryFile<List<KNCandlestickMap.LineTools.CustomDrawSerializeObject>>(Charts.LinesFile, new KNCandlestickMap.LineTools.CustomDrawSerializeObjectBinder());
            var again = saved.SelectMany(s => s.CustomDraws).Single(d => d.cdInstrumentID == "rb2793");
            // The reloaded prices must match the ones drawn, point for point.
            Assert.Equal(line.cdData.Select(d => d.yValue), again.cdData.Select(d => d.yValue));
            Assert.Equal("KnIndicatorCandlestick", again.cdIndicatorName);
            c.Close();
        }

        [Fact]
        public void ASecondInsertedSubChartGetsNoIndicatorAndTakesKdjFromTheSearch()
        {
            var c = Charts.OpenKLine("rb2784");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");

            // the first Insert takes BIAS; the second comes to BBI, a main-chart indicator, and stays empty
            c.Key(Keys.Insert);
            c.Key(Keys.Insert);
            // Layer four exists only once two sub-charts have been added to the default two; Read
            // retries while the layer table is being changed.
            Charts.Wait(() => c.Read(() => c.Layer(LayerMapType.KnLayerFour) != null), "a fourth sub-chart");
            // The second added pane must hold no indicator at all.
            Assert.Empty(c.Indicators(LayerMapType.KnLayerFour));
            c.Send(KnOperMessage.CUTINDICATOR, "KnIndicatorKDJ");
            Charts.Wait(() => c.Indicators(LayerMapType.KnLayerFour).SequenceEqual(new[] { IndicatorEnum.KnIndicatorKDJ }), "KDJ in the empty sub-chart");

            // the K-line layout is shared: back to its two sub-charts
            c.Key(Keys.Delete);
            c.Key(Keys.Delete);
            // Layer three gone means both Deletes took effect, the newest pane, layer four, going
            // first.
            Charts.Wait(() => c.Read(() => c.Layer(LayerMapType.KnLayerThree) == null), "the two sub-charts removed");
            c.Close();
        }

        [Fact]
        public void ALineWhoseSubChartTakesAnotherIndicatorIsHiddenBesideAnEmptySubChart()
        {
            var c = Charts.OpenKLine("rb2789");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            // two Inserts: a BIAS sub-chart, then an empty one
            c.Key(Keys.Insert);
            c.Key(Keys.Insert);
            Charts.Wait(() => c.Read(() => c.Layer(LayerMapType.KnLayerFour) != null), "a fourth sub-chart");
            // Layer three is the BIAS pane, the first one Insert adds; its drawing area gives the
            // points for the line.
            Rectangle bias = c.Ui(() => c.Layer(LayerMapType.KnLayerThree).GetRelativeRectangle(1));

            // a trend line on BIAS, then that sub-chart picked and switched to KDJ
            c.Send(KnOperMessage.RECEIVEDRAWLINETYPE, KnCustomDrawType.Trend);
            c.Click(new Point(bias.X + bias.Width / 4, bias.Y + bias.Height * 3 / 4));
            c.Click(new Point(bias.X + bias.Width / 2, bias.Y + bias.Height / 4));
            Charts.Wait(() => c.Lines().Count == 1, "the trend line stored");
            // A line drawn inside a sub-chart is stored under that pane's indicator.
            Assert.Equal("KnIndicatorBIAS", c.Lines()[0].cdIndicatorName);
            // A click at three quarters across and down, past the line's end, chooses the BIAS
            // pane, so the next CUTINDICATOR replaces BIAS there.
            c.Click(new Point(bias.X + bias.Width * 3 / 4, bias.Y + bias.Height * 3 / 4));
            c.Send(KnOperMessage.CUTINDICATOR, "KnIndicatorKDJ");
            Charts.Wait(() => c.Indicators(LayerMapType.KnLayerThree).SequenceEqual(new[] { IndicatorEnum.KnIndicatorKDJ }), "KDJ in place of BIAS");

            // the line has no sub-chart to stand on: it is hidden and the chart goes on drawing
            Charts.Wait(() => c.Read(() => !c.Lines()[0].valid), "the line hidden");
            c.Key(Keys.Delete);
            c.Key(Keys.Delete);
            Charts.Wait(() => c.Read(() => c.Layer(LayerMapType.KnLayerThree) == null), "the two sub-charts removed");
            c.Close();
        }

        [Fact]
        public void AChannelWhoseFirstTwoPointsShareABarIsKeptAndThePointerPicksItAtItsFirstPoint()
        {
            var c = Charts.OpenKLine("rb2785");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            Rectangle main = c.Ui(() => c.Layer(LayerMapType.KnMainlayer).GetRelativeRectangle(1));
            // One x for the first two clicks puts both points on the same bar.
            int x = main.X + main.Width / 4;

            // the draw-line tools' channel button, two clicks on one bar, then the third point
            c.Send(KnOperMessage.RECEIVEDRAWLINETYPE, KnCustomDrawType.PassWay);
            c.Click(new Point(x, main.Y + main.Height * 3 / 4));
            c.Click(new Point(x, main.Y + main.Height / 4));
            // The third click completes the channel, which is then stored.
            c.Click(new Point(main.X + main.Width / 2, main.Y + main.Height / 2));
            Charts.Wait(() => c.Lines().Count == 1, "the channel stored");
            // The stored pixel of the first point, the spot the pointer later rests on.
            Point first = c.Read(() => c.Lines()[0].cdData[0].virtualPoint);

            // the pointer crosses empty chart, then rests on the channel's first point
            c.Move(new Point(main.X + main.Width * 3 / 4, main.Y + 10));
            c.Move(first);
            // Selection must come from the pointer alone, with no click, at a first point that
            // shares its bar with the second.
            Charts.Wait(() => c.Read(() => c.Lines()[0].selected), "the channel picked at its first point");
            c.Close();
        }

        [Fact]
        public void IntradayChartShowsTheDaysMinutePriceAverageVolumeAndOpenInterest()
        {
            var t = Charts.OpenTick("rb2794");
            double[][] bars = Charts.StubBars(30);
            // AnswerTicks sends running volume totals and a running average price, one minute per
            // callback.
            t.AnswerTicks(bars);
            // Thirty minutes from 09:00 must all carry data.
            Charts.Wait(() => t.TickCount() == 30, "thirty minutes on the intraday chart");
            KNTimeAxisField last = t.Tick(29);
            Assert.Equal(bars[29][3], last.price);
            // The chart receives running totals, so this passes only if it turns them back into
            // the minute's own volume.
            Assert.Equal((int)bars[29][4], last.volume);
            Assert.Equal((int)bars[29][5], last.openInterest);
            // Minute 29 is today's 09:29 in Unix seconds.
            Assert.Equal(Charts.Minute(29), last.time);
            t.Close();
        }

        [Fact]
        public void QuotesPastMidnightOfANightSessionStayOnTheIntradayChartsTradingDay()
        {
            // This session list runs the night session past midnight to 02:30.
            var t = Charts.OpenTick("rb2781", "21:00-02:30,09:00-10:15,10:30-11:30,13:30-15:00");
            long night = new DateTimeOffset(DateTime.Today.AddHours(21)).ToUnixTimeSeconds();
            // the chart takes the 21:00 quote as its own before its history comes
            TradeSession.Quote("SHFE", "rb2781", 3500, night, 100);
            var md = new KNDtSrvMarketDataField();
            // The wait ends once the data centre holds this quote with the 21:00 update time.
            Charts.Wait(() => KnDataCenter.GetMarketDataInfo("rb2781", ref md) && md.szUpdateTime == night, "the 21:00 quote");
            t.Send(KnOperMessage.CUTINSTRUMENT, "rb2781");
            // An empty history leaves the live quotes below as the only source of minutes.
            t.AnswerTicks(new double[0][]);

            // 21:00, then 00:01 and 00:02 of the same night
            TradeSession.Quote("SHFE", "rb2781", 3500, night, 100);
            // 21:00 plus 3 hours and 60 s is 00:01; plus 120 s is 00:02. The volumes 100, 150 and
            // 160 rise as running totals.
            TradeSession.Quote("SHFE", "rb2781", 3501, night + 3 * 3600 + 60, 150);
            TradeSession.Quote("SHFE", "rb2781", 3502, night + 3 * 3600 + 120, 160);
            int volume = 0;
            bool drawn = false;
            // Judging by the waits, the minute argument counts from midnight: 2 is 00:02 and 21 *
            // 60 = 1260 is 21:00.
            Charts.Wait(() => KnDataCenter.GetTickPerch("rb2781", 2, out volume, out drawn) && drawn, "the 00:02 minute on the chart");
            // The 21:00 minute still holds volume 100, so the quotes after midnight were kept on
            // the same trading day.
            Assert.True(KnDataCenter.GetTickPerch("rb2781", 21 * 60, out volume, out drawn) && drawn && volume == 100, "the night's 21:00 minute was cleared");
            t.Close();
        }

        [Fact]
        public void TheIntradaySplitLineDraggedDownStaysWhereTheMouseLetsGo()
        {
            var t = Charts.OpenTick("rb2788");
            object factory = Field(t.View, "tickFactory");
            // mainHeight is the height of the price part, which sits below the title row.
            Func<int> split = () => t.Read(() => (int)Field(factory, "mainHeight"));
            Charts.Wait(() => split() > 0, "the intraday chart's layout");
            int before = split();
            // The split row is the title height plus mainHeight; for example, a 20-pixel title and
            // a 300-pixel price part put it at y 320.
            int y = t.Read(() => ((KnTickStyle)Field(factory, "style")).titleStyle.rectangle.Height) + before;
            t.Ui(() =>
            {
                // Press on the split and release 40 pixels lower with no move event in between, so
                // the drop must be taken from the release alone.
                Call(t.View, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, y, 0));
                Call(t.View, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 300, y + 40, 0));
            });
            Charts.Wait(() => split() != before, "the split to move");
            // Allows one pixel less than the 40-pixel drag.
            Assert.InRange(split(), before + 39, before + 40);
            t.Close();
        }

        [Fact]
        public void WheelOverTheKLineZoomsInAndOutAsTheUpAndDownKeysDo()
        {
            var c = Charts.OpenKLine("rb2795");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            // The bar width is read from the native x axis of the chart's factory.
            Func<int> barSize = () => c.Ui(() => KnIChart.KNCoordinateAxisGetBarSize((IntPtr)Field(Field(c.View, "candlestickFactory"), "xAxisHandle")));
            // The pointer is at half the width and a third of the height, over the main chart; 120
            // is one wheel notch.
            Action<int> wheel = delta => c.Ui(() => Call(c.View, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, c.View.Width / 2, c.View.Height / 3, delta)));
            int before = barSize();

            wheel(120);
            // One notch up widens the bars by 5.
            Charts.Wait(() => barSize() == before + 5, "the wheel up to widen the bars");
            wheel(-120);
            // Two notches down after one up give before + 5 - 10 = before - 5.
            wheel(-120);
            Charts.Wait(() => barSize() == before - 5, "the wheel down to narrow them");
            c.Close();
        }

        [Fact]
        public void BackFromTheDayChartTheMinuteChartHasNoneOfTheDaysLiveBars()
        {
            var c = Charts.OpenKLine("rb2796");
            double[][] bars = Charts.StubBars(40);
            c.Answer(bars);
            Charts.Wait(() => c.LastIndex() == 39, "forty 1-minute bars");

            // 周期设置 → 日, and the server's live day bar, stamped at the day's start
            c.Ui(() => c.MenuItem("DayMenuItem").PerformClick());
            // The same rows answer the day chart's own history query.
            c.Answer(bars);
            c.Answer(new double[0][]); // the chart's call for older days: none
            // Today's midnight in Unix seconds, used for both the trade day and the update time.
            long day = new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
            // High 3999 marks this bar so it can be found among the others.
            var live = new KNDtSrvCandlestickDataField { instrumentId = "rb2796", tradeDay = day, updateTime = day, unit = (byte)KNPeriodUnit.KN_PERIOD_DAY, open = 3500, high = 3999, low = 3400, close = 3550, volume = 999999 };
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(live));
            Marshal.StructureToPtr(live, ptr, false);
            // The block is freed right after the callback returns.
            KnMsCallback.FOnRtnCandlestickData(IntPtr.Zero, ptr);
            Marshal.FreeHGlobal(ptr);
            // Every bar is scanned, since the live bar's index is not known.
            Charts.Wait(() => Enumerable.Range(0, c.LastIndex() + 1).Any(i => c.Bar(i).value.high == 3999), "the live day bar on the day chart");

            // 周期设置 → 1分钟: the forty minutes, nothing of the day's bar
            c.Ui(() => c.MenuItem("OneMinuteMenuItem").PerformClick());
            c.Answer(bars);
            // Waiting for at least 39 and then asserting exactly 39 makes an extra appended bar
            // fail the test rather than time out.
            Charts.Wait(() => c.LastIndex() >= 39, "the minute bars again");
            Assert.Equal(39, c.LastIndex());
            Assert.DoesNotContain(Enumerable.Range(0, 40), i => c.Bar(i).value.high == 3999);
            c.Close();
        }

        [Fact]
        public void AfterTheSearchPickTheKLineSubscribesToTheLiveBarsOnceAndTheRefreshButtonKeepsThat()
        {
            // The subscription table is a private static dictionary, read by reflection.
            var subs = (IDictionary)typeof(ElteRio.ISM.KnInstrumentSubcriptionManager).GetField("subcriptions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Zero when the key is absent; otherwise the entry's RefCount, read under the table's
            // lock.
            Func<int> users = () => { lock (subs) return subs.Contains("CandlestickData:rb2799:1") ? (int)Field(subs["CandlestickData:rb2799:1"], "RefCount") : 0; };
            // the search pick: the instrument (OpenKLine), then the chart's REFRESH, before any answer
            var c = Charts.OpenKLine("rb2799");
            // REFRESH comes straight after the instrument switch, before any answer.
            c.Send(KnOperMessage.REFRESH);
            var pending = (IDictionary)Field(Field(c.Plugin, "adapter"), "candlestickQueryField");
            // the server answers every query, the switch's own if it got out before the refresh
            Charts.Wait(() => { if (pending.Count > 0) c.Answer(Charts.StubBars(40)); return users() == 1; }, "the live-bar subscription");
            Charts.Wait(() => c.LastIndex() == 39, "the bars");

            // 刷新 later: the bars again, the subscription not counted twice
            c.Send(KnOperMessage.REFRESH);
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars again");
            // The second REFRESH must leave the count at one.
            Assert.Equal(1, users());
            c.Close();
        }

        [Fact]
        public void UpArrowOfTheIntervalStatisticsStartTimeTakesInOneMoreBar()
        {
            var c = Charts.OpenKLine("rb2785");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            var statics = DragStatistics(c);
            Func<string> count = () => c.Ui(() => ((Label)Field(statics, "labCount")).Text);
            // The label wraps the count in a leading and a trailing character, which Trim strips
            // before parsing.
            int bars = int.Parse(count().Trim('共', '个'));

            // the up triangle of the start time
            var start = (Control)Field(statics, "timeShowStart");
            // A press 4 pixels from the right edge and 4 from the top of the start-time control
            // hits its up triangle.
            c.Ui(() => Call(start, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.Width - 4, 4, 0)));
            Charts.Wait(() => count() != "共" + bars + "个", "the span to change");
            // The span must grow by exactly one bar.
            Assert.Equal("共" + (bars + 1) + "个", count());
            c.Close();
        }

        [Fact]
        public void AfterTheRefreshButtonAnIntervalStatisticsIsHandedOnOnce()
        {
            var c = Charts.OpenKLine("rb2790");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            c.Send(KnOperMessage.REFRESH);
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars again");
            int shown = 0;
            // Subscribed after the refresh; Interlocked keeps the count exact if the handler runs
            // on another thread.
            c.Ui(() => ((KNCandlestickMap.KnCandlestickFactory)Field(c.View, "candlestickFactory")).EventStatics += data => Interlocked.Increment(ref shown));
            DragStatistics(c);
            // One finished drag must raise the event exactly once.
            Assert.Equal(1, shown);
            c.Close();
        }

        /// <summary>区间统计 started, then dragged over the chart from a quarter to a half of its width; returns its shown window.</summary>
        static KNCandlestickMap.KnIntervalStatistics DragStatistics(Charts c)
        {
            Rectangle main = c.Ui(() => c.Layer(LayerMapType.KnMainlayer).GetRelativeRectangle(1));
            int y = main.Y + main.Height / 2;
            // The private handler, with true, switches statistics mode on.
            c.Ui(() => Call(c.View, "DealStartOrCloseStatistics", true));
            c.Ui(() =>
            {
                // Press at a quarter across, move with the left button held, release at half
                // across, all at mid-height.
                Call(c.View, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, main.X + main.Width / 4, y, 0));
                Call(c.View, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, main.X + main.Width / 2, y, 0));
                Call(c.View, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, main.X + main.Width / 2, y, 0));
            });
            var statics = (KNCandlestickMap.KnIntervalStatistics)Field(c.View, "statics");
            // isShow is read on the UI thread until the window reports itself shown.
            Charts.Wait(() => c.Ui(() => statics.isShow), "the statistics window");
            return statics;
        }

        [Fact]
        public void TheCrosshairPanelOfABarAboveThePreviousCloseShowsItsRiseAndPercentInTheRiseColour()
        {
            var prev = new KNCandlestickData();
            prev.value.close = 3000;
            var bar = new KNCandlestickData();
            // Close 3520 and every other price lie above the previous close of 3000.
            bar.value = new KNCandlestickChartField { open = 3510, high = 3530, low = 3505, close = 3520, volume = 10, updateTime = 1796000000 };
            var cross = new KNCandlestickMap.KnCorssData();
            var style = new KnCandlestickStyle();
            // The chart area starts at x 120, leaving the strip to its left for the crosshair
            // panel.
            cross.SetRelativeRectangle(new Rectangle(120, 0, 400, 380), 400);
            cross.SetPriceTick("f0");
            // The hovered bar comes first in the array and its previous bar second; 3515 is the
            // price at the pointer.
            cross.MouseMove(new[] { bar, prev }, 3515, KNPeriodUnit.KN_PERIOD_MIN, new Point(300, 100));
            cross.CallCross();
            using (var shot = new Bitmap(520, 400))
            {
                using (var g = Graphics.FromImage(shot))
                    cross.CallCross(g, style);
                Color fall = style.CrossStyle.FallBrush.Color;
                // every value of the panel is above the previous close: nothing in the fall colour
                Assert.DoesNotContain(Enumerable.Range(0, 120 * 400), i => shot.GetPixel(i % 120, i / 120).ToArgb() == fall.ToArgb());
                // the percent, last of the panel's 17 rows, is the rise over the previous close: 520 / 3000
                var cs = style.CrossStyle;
                // Row index 16 is the 17th row, where the percent's value sits; its label is in
                // the row above.
                int row = 16 * cs.RowHeight;
                using (var want = new Bitmap(520, 400))
                {
                    using (var g = Graphics.FromImage(want))
                    {
                        g.FillRectangle(style.BackgroundStyle.BackgroundBrush, 0, 0, 520, 400);
                        g.DrawString(cs.RangeText, cs.TextFont, cs.DefautleBrush, 0, row - cs.RowHeight + cs.TextTopGap);
                        // 520 / 3000 = 0.173333, which gives 17.33 with two decimals.
                        g.DrawString("17.33%", cs.ValueFont, cs.RiseBrush, 0, row + cs.ValueTopGap);
                    }
                    // A strip 110 pixels wide and one row high is compared from x 1, pixel for
                    // pixel.
                    Assert.True(Enumerable.Range(0, 110 * cs.RowHeight).All(i => want.GetPixel(1 + i % 110, row + i / 110) == shot.GetPixel(1 + i % 110, row + i / 110)), "the percent is not 17.33%");
                }
            }
        }

        [Fact]
        public void AChartWindowSwitchedToAnotherContractAndBackSavesTheContractItShows()
        {
            // The contract switched to below must be known first.
            MarketViews.AddInstrument("SHFE", "rb", "rb2783", "螺纹钢2783");
            foreach (Type chart in new[] { typeof(KNTickMap.KnTickMap), typeof(KNCandlestickMap.KnCandlestickMap) })
            {
                // a window restored with its saved contract; a linked quote window picks another row, then the first again
                var c = Charts.OpenWindow(chart, "rb2782");
                c.Send(KnOperMessage.CUTINSTRUMENT, "rb2783");
                c.Send(KnOperMessage.CUTINSTRUMENT, "rb2782");
                // After switching away and back, the saved parameter must name the contract shown.
                Assert.Equal("rb2782", ((KNMultiWindow.IKNWindow)c.View).Parameters["InstrumentId"]);
                c.Close();
            }
        }

        [Fact]
        public void TheSubChartWarningOfTheIndicatorBarIsClosedOnItsOwnThreadWhenTheChartScrolls()
        {
            var c = Charts.OpenKLine("rb2787");
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            var buttons = (KNCandlestickMap.KnIndicatorButton)Field(Field(c.View, "candlestickFactory"), "indicatorButton");
            Rectangle bar = c.Ui(() => buttons.GetButtonRect());
            // The MACD rectangle is relative to the button bar, so the click adds both offsets.
            Rectangle macd = c.Ui(() => ((KNCandlestickMap.KnIndicatorButton.IndicatorButton)((IDictionary)Field(buttons, "iButton"))["MACD"]).Rect);

            // MACD clicked while the main chart is the chosen pane: the warning box
            c.Click(new Point(bar.X + macd.X + macd.Width / 2, bar.Y + macd.Y + macd.Height / 2));
            // Choosing a sub-chart indicator while the main chart is the chosen pane sets the
            // popup field.
            Charts.Wait(() => c.Ui(() => Field(buttons, "popup") != null), "the sub-chart warning");
            var box = c.Ui(() => (Form)Field(buttons, "popup"));

            // ← scrolls the chart and closes the warning, with WinForms' check of the thread a window is used from on
            bool check = Control.CheckForIllegalCrossThreadCalls;
            // With the check on, WinForms throws InvalidOperationException when a control is used
            // from a thread other than its own. The flag is process-wide, so finally restores it.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                c.Key(Keys.Left);
                // Both the field cleared and the form hidden are required.
                Charts.Wait(() => c.Ui(() => Field(buttons, "popup") == null && !box.Visible), "the warning to close");
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = check;
            }
            c.Close();
        }

        [Fact]
        public void RisingCandlesAreDrawnInTheRiseColourAsTheVolumeBarsAre()
        {
            var c = Charts.OpenKLine("rb2786");
            // every bar closes above its open
            c.Answer(Enumerable.Range(0, 40).Select(i => new double[] { 3500 + i, 3512 + i, 3498 + i, 3510 + i, 100, 1000 }).ToArray());
            Charts.Wait(() => c.LastIndex() == 39, "forty rising bars");
            var style = (KnCandlestickStyle)Field(c.View, "candlestickStyle");
            var seen = new HashSet<int>();
            using (var shot = new Bitmap(c.View.Width, c.View.Height))
            {
                // Read needs a return value, hence the 0; drawing inside it is retried if the
                // chart changes the indicator list meanwhile.
                c.Read(() =>
                {
                    KNCandlestickMap.KnMapLayer main = c.Layer(LayerMapType.KnMainlayer);
                    using (var g = Graphics.FromImage(shot))
                        ((KNCandlestickMap.KnIndicator)((IDictionary)Field(main, "indicatorList"))[IndicatorEnum.KnIndicatorCandlestick]).ExecuteDraw(g, style, main.GetRelativeRectangle(1));
                    return 0;
                });
                for (int i = 0; i < shot.Width * shot.Height; i++) seen.Add(shot.GetPixel(i % shot.Width, i / shot.Width).ToArgb());
            }
            // The rise outline must appear, and neither fall colour may appear.
            Assert.Contains(style.CandlestickStyle.RectangleUpPen.Color.ToArgb(), seen);
            Assert.DoesNotContain(style.CandlestickStyle.RectangleLowBrush.Color.ToArgb(), seen);
            Assert.DoesNotContain(style.CandlestickStyle.LineLowPen.Color.ToArgb(), seen);
            c.Close();
        }
    }

    /// <summary>A chart plug-in in a window of its own on the charts' UI thread.</summary>
    class Charts
    {
        /// <summary>
        /// File the chart writes its drawings to on unload, in the working directory.
        /// </summary>
        public const string LinesFile = "自定义画线";
        /// <summary>
        /// Same file name as the layout file the chart writes, deleted before the first chart
        /// opens.
        /// </summary>
        const string LayoutFile = "指标公式";
        /// <summary>
        /// Thread running the WinForms loop every chart lives on.
        /// </summary>
        static Thread ui;
        /// <summary>
        /// Created on the UI thread; BeginInvoke on it runs work there.
        /// </summary>
        static Form root;
        /// <summary>
        /// Set only after the UI thread is up, so Start does its work once per process.
        /// </summary>
        static bool started;

        public KnIPlugin Plugin;
        public Control View;
        Form host;
        /// <summary>
        /// The chart's contract; Answer reports it to the callback, and Lines filters by it.
        /// </summary>
        string instrument;

        /// <summary>The K-line chart for a new instrument, as KnClient starts it.</summary>
        public static Charts OpenKLine(string instrumentID)
        {
            // Styles from the skin are sent before the view is shown and told its instrument, as
            // in the application.
            return Open("KnCandlestick", instrumentID, skin =>
            {
                var c = new Charts();
                c.Plugin = KnPlugins.GetNewPlugin("KnCandlestick");
                c.Plugin.Initialize();
                c.Send(KnOperMessage.SETCANDLESTICKSTYLE, skin.candlestickStyle);
                c.Send(KnOperMessage.SETPOSITIONLINESTYLE, skin.positionLineStyle.Copy());
                c.Send(KnOperMessage.SETCONDITIONLINESTYLE, skin.conditionLineStyle.Copy());
                return c;
            });
        }

        /// <summary>The intraday chart for a new instrument, as KnClient starts it.</summary>
        public static Charts OpenTick(string instrumentID, string sessions = null)
        {
            return Open("KnTick", instrumentID, skin =>
            {
                var c = new Charts();
                c.Plugin = KnPlugins.GetNewPlugin("KnTick");
                c.Plugin.Initialize();
                c.Send(KnOperMessage.SETTICKSTYLE, skin.tickStyle);
                c.Send(KnOperMessage.SETPOSITIONLINESTYLE, skin.positionLineStyle.Copy());
                c.Send(KnOperMessage.SETCONDITIONLINESTYLE, skin.conditionLineStyle.Copy());
                return c;
            }, sessions);
        }

        /// <summary>A chart in a window of the desktop, made as the desktop makes it for a saved contract.</summary>
        public static Charts OpenWindow(Type chart, string instrumentID)
        {
            var parameters = new[] { new KeyValuePair<string, object>("InstrumentId", instrumentID) };
            // The chart type's static CreateInstance is invoked by reflection with the root form
            // and the saved parameters.
            return Open(chart.Name, instrumentID, skin => new Charts { Plugin = (KnIPlugin)chart.GetMethod("CreateInstance").Invoke(null, new object[] { root, parameters }) });
        }

        static Charts Open(string id, string instrumentID, Func<KnFormStyle, Charts> make, string sessions = null)
        {
            Start();
            // The display name takes the instrument ID from its third character on; for example,
            // "rb2791" adds "2791".
            MarketViews.AddInstrument("SHFE", "rb", instrumentID, "螺纹钢" + instrumentID.Substring(2), sessions);
            // today's quote: the intraday chart takes its trading day from it
            TradeSession.Quote("SHFE", instrumentID, 3500);
            Charts c = null;
            Invoke(() =>
            {
                // The plug-in, its control and the host form are all made on the UI thread, so
                // they belong to it.
                c = make(KnDataCenter.KnFormSkin);
                c.instrument = instrumentID;
                c.View = (Control)c.Plugin.GetControl();
                c.View.Dock = DockStyle.Fill;
                c.host = new Form { Size = new Size(1000, 600), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
                c.host.Controls.Add(c.View);
                c.host.Show();
            });
            // CUTINSTRUMENT is sent only once the control's handle exists.
            Wait(() => c.Ui(() => c.View.IsHandleCreated), "the chart to load");
            c.Send(KnOperMessage.CUTINSTRUMENT, instrumentID);
            return c;
        }

        static void Start()
        {
            if (started) return;
            // The trade server is opened before any chart asks it for data.
            TradeSession.Open();
            // the per-user files of earlier runs: the chart starts with its default panes
            File.Delete(LayoutFile);
            File.Delete(LinesFile);
            // The recursive delete clears cached bars of earlier runs.
            if (Directory.Exists("CacheData")) Directory.Delete("CacheData", true);
            Directory.CreateDirectory("DataConfig");
            KnDataCenter.AppConfig = KnFileHelper.XmlDeserializeFromFile<KnAppConfig>(".\\Config\\AppConfig.xml");
            // The skin is loaded only once per process.
            if (KnDataCenter.KnFormSkin == null) KnDataCenter.GetFormSkin(".\\Skin\\Skin1.xml");
            // Program.Main starts the candlestick cache before the login
            KnCacheCenter.StartCacheCenter();
            KnPlugins.LoadPlugins();
            var ready = new ManualResetEventSlim();
            // IsBackground lets the process end with the loop still running; STA is the apartment
            // WinForms needs.
            ui = new Thread(() =>
            {
                root = new Form();
                // The Load event fires once the loop is running, so the test thread waits for it.
                root.Load += (s, e) => ready.Set();
                Application.Run(root);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Fails after ten seconds if the loop never starts.
            Assert.True(ready.Wait(10000), "the charts' thread did not start");
            started = true;
        }

        static void Invoke(Action action)
        {
            // The calling thread pumps its own messages while the UI thread runs the action;
            // EndInvoke rethrows any exception the action raised.
            IAsyncResult done = root.BeginInvoke(action);
            while (!done.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(2);
            }
            root.EndInvoke(done);
        }

        public T Ui<T>(Func<T> func)
        {
            T result = default(T);
            // The result is captured by the closure, which runs on the UI thread.
            Invoke(() => result = func());
            return result;
        }

        public void Ui(Action action)
        {
            Invoke(action);
        }

        /// <summary>
        /// A look at the chart's state, which its render thread may be changing meanwhile (Mono's
        /// EndInvoke hands the UI thread's exception on inside a TargetInvocationException).
        /// </summary>
        public T Read<T>(Func<T> func)
        {
            // Up to 50 retries, 10 ms apart, only on InvalidOperationException, direct or wrapped;
            // the 51st failure or any other exception propagates.
            for (int i = 0; ; i++)
            {
                try
                {
                    return Ui(func);
                }
                catch (Exception ex) when (i < 50 && (ex is InvalidOperationException || ex.InnerException is InvalidOperationException))
                {
                    Thread.Sleep(10);
                }
            }
        }

        public void Close()
        {
            Ui(() => host.Close());
        }

        public static void Wait(Func<bool> condition, string what)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // The condition runs on the calling thread, polled every 10 ms; after 5000 ms the
            // assertion fails with the reason given.
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>A message to this chart's adapter, as KnAdapters.SendMessage hands it on.</summary>
        public void Send(KnOperMessage message, params object[] args)
        {
            // The adapter is a private field of the plug-in; the message is handled on the UI
            // thread.
            var adapter = (KnIAdapter)Field(Plugin, "adapter");
            Invoke(() => adapter.SendMessage(message, args));
        }

        /// <summary>
        /// The first rows of the stand-in's day session for rb2701 (09:00 on): open, high, low,
        /// close, volume, open interest. The tests play them as today's.
        /// </summary>
        public static double[][] StubBars(int count)
        {
            // Skips the header row and keeps one trading day's rows from 09:00, chosen by the
            // first field. Ordinal comparison works on zero-padded HH:mm. The first two fields are
            // dropped, and the rest are parsed with the invariant culture.
            return File.ReadAllLines(Path.Combine("StubData", "bars", "rb2701.csv")).Skip(1)
                .Select(l => l.Split(','))
                .Where(f => f[0] == "20250303" && string.CompareOrdinal(f[1], "09:00") >= 0)
                .Take(count)
                .Select(f => f.Skip(2).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToArray();
        }

        public static long Minute(int i)
        {
            // Today's 09:00 local time plus i minutes, in Unix seconds.
            return new DateTimeOffset(DateTime.Today.AddHours(9)).ToUnixTimeSeconds() + 60 * i;
        }

        /// <summary>Answers every history query the chart has pending, as the market-data server does.</summary>
        public void Answer(double[][] bars)
        {
            var adapter = Field(Plugin, "adapter");
            var pending = (IDictionary)Field(adapter, "candlestickQueryField");
            // Waits for the chart to file at least one query, then snapshots the ids under the
            // lock so later queries are left alone.
            Wait(() => { lock (pending) return pending.Count > 0; }, "the chart's history query");
            int[] ids;
            lock (pending) ids = pending.Keys.Cast<int>().ToArray();
            long day = new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
            // Row i is stamped at Minute(i) with today's date as its trade day and unit 1,
            // whatever period the chart asked for.
            var rows = bars.Select((b, i) => new KNDtSrvRspCandlestickDataField
            {
                tradeDay = day, updateTime = Minute(i), unit = 1, open = b[0], high = b[1], low = b[2], close = b[3], volume = (int)b[4], position = (int)b[5]
            }).ToArray();
            int size = Marshal.SizeOf(typeof(KNDtSrvRspCandlestickDataField));
            IntPtr ptr = Marshal.AllocHGlobal(size * rows.Length);
            try
            {
                // Rows are marshalled back to back, and every pending id receives the same block.
                for (int i = 0; i < rows.Length; i++) Marshal.StructureToPtr(rows[i], ptr + size * i, false);
                foreach (int id in ids) KnMsCallback.FOnRspSubCandlestickData(IntPtr.Zero, instrument, ptr, rows.Length, id);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            // Every answered id must leave the pending table before the block is gone and the
            // method returns.
            Wait(() => { lock (pending) return !ids.Any(id => pending.Contains(id)); }, "the answers to reach the chart");
        }

        /// <summary>Answers the intraday chart's history query minute by minute, as the market-data server does.</summary>
        public void AnswerTicks(double[][] bars)
        {
            var adapter = Field(Plugin, "adapter");
            var pending = (IDictionary)Field(adapter, "tickQueryField");
            Wait(() => { lock (pending) return pending.Count > 0; }, "the chart's history query");
            int id;
            // Only the last key of the pending table is answered.
            lock (pending) id = pending.Keys.Cast<int>().Last();
            int size = Marshal.SizeOf(typeof(KNDtSrvRspHistoryDataField));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                double amount = 0, volume = 0;
                for (int i = 0; i < bars.Length; i++)
                {
                    // AvgPrice is the volume-weighted running mean: closes 3500 and 3510 with
                    // volumes 10 and 30 give 140300 / 40 = 3507.5. It is NaN while the running
                    // volume is zero.
                    amount += bars[i][3] * bars[i][4];
                    volume += bars[i][4];
                    // the server counts the day's volume up to that minute
                    var tick = new KNDtSrvRspHistoryDataField { dtpTime = Minute(i), NewPrice = bars[i][3], AvgPrice = amount / volume, Volume = (int)volume, Holdings = (int)bars[i][5] };
                    // One block is reused, so each minute must be read by its callback before the
                    // next overwrites it.
                    Marshal.StructureToPtr(tick, ptr, false);
                    KnMsCallback.FOnRspHistoryData(IntPtr.Zero, ptr, id);
                }
                // The closing call passes a null pointer with the same id after the last minute.
                KnMsCallback.FOnRspHistoryData(IntPtr.Zero, IntPtr.Zero, id);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// The factory field's name depends on the kind of view.
        /// </summary>
        object Factory { get { return Field(View, View is KNCandlestickMap.KnCandlestickMap ? "candlestickFactory" : "tickFactory"); } }

        public KNCandlestickMap.KnMapLayer Layer(LayerMapType type)
        {
            var layers = (IDictionary)Field(Factory, "layers");
            // Null when the layer is absent; the tests use that to see panes added or removed.
            return layers.Contains(type) ? (KNCandlestickMap.KnMapLayer)layers[type] : null;
        }

        public List<IndicatorEnum> Indicators(LayerMapType type)
        {
            // A missing layer throws NullReferenceException, which Read does not retry.
            return Read(() => Layer(type).GetUseIndicator());
        }

        /// <summary>The first indicator of each sub-chart, top to bottom.</summary>
        public List<IndicatorEnum> SubIndicators()
        {
            // Panes are ordered by the top of rectangle 0. First throws on a pane without
            // indicators, so such panes are read with Indicators instead.
            return Read(() => ((IDictionary)Field(Factory, "layers")).Values.Cast<KNCandlestickMap.KnMapLayer>()
                .Where(l => l.layerType != LayerMapType.KnMainlayer)
                .OrderBy(l => l.GetRelativeRectangle(0).Y)
                .Select(l => l.GetUseIndicator().First()).ToList());
        }

        /// <summary>A value shown in an indicator's title row.</summary>
        public string Text(IndicatorEnum indicator, string element)
        {
            // Searches every layer for the indicator and returns the element's tempText, or an
            // empty string if no layer holds it.
            return Read(() =>
            {
                foreach (KNCandlestickMap.KnMapLayer layer in ((IDictionary)Field(Factory, "layers")).Values)
                {
                    var list = (IDictionary)Field(layer, "indicatorList");
                    if (list.Contains(indicator)) return ((KNCandlestickMap.KnTextElement)Field(list[indicator], element)).tempText;
                }
                return "";
            });
        }

        public int LastIndex()
        {
            return Ui(() =>
            {
                int index = -1;
                var factory = (KNCandlestickMap.KnCandlestickFactory)Factory;
                // Gives -1 when the native factory is not yet made or holds no bars.
                return factory.GetFactorHandel() != IntPtr.Zero && factory.GetLastCandlestickDataIndex(ref index) ? index : -1;
            });
        }

        public KNCandlestickData Bar(int index)
        {
            return Ui(() =>
            {
                var bar = new KNCandlestickData();
                // Fails the test when the index has no bar.
                Assert.True(((KNCandlestickMap.KnCandlestickFactory)Factory).GetCandlestickDataByIndex(index, ref bar));
                return bar;
            });
        }

        public ToolStripMenuItem MenuItem(string name)
        {
            return (ToolStripMenuItem)Field(View, name);
        }

        /// <summary>A key let go over the chart, as the main window hands it to the chart's adapter.</summary>
        public void Key(Keys key)
        {
            // Passes the key as a KeyEventArgs followed by false.
            Send(KnOperMessage.KEYBOARDEVENT, new KeyEventArgs(key), false);
        }

        /// <summary>A left click at a point of the chart, where the user clicks.</summary>
        public void Click(Point p)
        {
            Ui(() =>
            {
                // A move comes first so the chart knows where the pointer is before the press and
                // release; the pause lets it act on the click before the next step.
                Call(View, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                Call(View, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                Call(View, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            });
            Thread.Sleep(100);
        }

        /// <summary>The pointer moved to a point of the chart.</summary>
        public void Move(Point p)
        {
            Ui(() => Call(View, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0)));
            Thread.Sleep(100);
        }

        /// <summary>The drawings the chart shows.</summary>
        public List<KNCandlestickMap.LineTools.KnCustomDraw> Lines()
        {
            // The drawing factory's complete drawings, kept only for this chart's instrument.
            return Read(() => ((IDictionary)Field(Field(View, "knCustomDrawFactory"), "completeCustom")).Values
                .Cast<KNCandlestickMap.LineTools.KnCustomDraw>().Where(l => l.cdInstrumentID == instrument).ToList());
        }

        public int TickCount()
        {
            return Ui(() =>
            {
                // the minutes with data, from the first one
                IntPtr handle = (IntPtr)Field(Factory, "factoryHandle");
                int count = 0;
                while (handle != IntPtr.Zero && KnIChart.KNGetTimeAxisData(handle, count) != IntPtr.Zero) count++;
                return count;
            });
        }

        public KNTimeAxisField Tick(int index)
        {
            // Reads the time-axis entry at the index straight from the native factory.
            return Ui(() => (KNTimeAxisField)Marshal.PtrToStructure(KnIChart.KNGetTimeAxisData((IntPtr)Field(Factory, "factoryHandle"), index), typeof(KNTimeAxisField)));
        }
    }
}
