/*
 * Checks that the draw-line order tool turns a click on a price chart into a price condition. Each
 * test opens a chart through Charts and waits for its data. It then arms the tool, either through
 * the DrawLineOrder plug-in's box or by sending DRAWLINE to the chart, and clicks inside the
 * chart's price area. Placed then polls KnConditionCenter until the instrument holds the expected
 * number of conditions. The first test matches the condition's fields against the box's inputs and
 * the chart's own pixel-to-price conversion. The second checks that the comparison follows the
 * side of the last price the line lies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using ElteRio;
using ElteRio.Condition;
using ElteRio.UI;
using KNPlugin;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// Draw-line orders: the "DrawLineOrder" box arms the chart its window shows, and a
    /// click on the K-line or intraday chart files a price condition at the clicked price.
    /// </summary>
    [Collection("TradeServer")]
    public class DrawLineOrderTests
    {
        [Fact]
        public void SellOpenOfTwoLotsInTheBoxAndAClickOnTheKLineFileAWaitingConditionAtThatPriceAndDrawItsLine()
        {
            var c = Charts.OpenKLine("rb2795");
            // Forty bars are answered, so the last index is 39, and the test goes on only once the
            // chart reports it.
            c.Answer(Charts.StubBars(40));
            Charts.Wait(() => c.LastIndex() == 39, "the bars");
            // the chart is the active pane of its window, as KNTabPageManager makes a workspace pane
            var host = (Form)Field(c, "host");
            c.Ui(() =>
            {
                InputManager.SetIsHandleMessage(host, true);
                // The active adapter is the plug-in's private adapter field, read through
                // Reflect.Field and set on the chart's UI thread.
                InputManager.SetActiveAdapter(host, (KnIAdapter)Field(c.Plugin, "adapter"));
            });

            // the tool bar's 画线下单 button: the box styled and owned by that window, then shown
            KnIPlugin plugin = KnPlugins.GetPlugin("DrawLineOrder");
            plugin.Initialize();
            var box = c.Ui(() =>
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.DRAWLINESTYLE, KnDataCenter.KnFormSkin.drawLineStyle, host);
                KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.SHOWDRAWLINE);
                // The box is read from the plug-in's drawLine field in the same UI call, after
                // both messages have run.
                return (Form)Field(plugin, "drawLine");
            });
            c.Ui(() =>
            {
                ((TorriBex.KnNumberUpDown.KnNumberUpDown)Field(box, "upDownVolume")).ValueText = "2";
                // The volume text is set before the sell-open click, so the armed chart files two
                // lots, which ai_Volume checks below.
                Call(Field(box, "btnSellOpen"), "OnClick", EventArgs.Empty);
            });

            Rectangle main = c.Ui(() => c.Layer(LayerMapType.KnMainlayer).GetRelativeRectangle(1));
            // The point sits at the horizontal middle and a quarter down the main layer's area: a
            // rectangle at Y 20 with height 400 gives Y 120.
            var at = new Point(main.X + main.Width / 2, main.Y + main.Height / 4);
            // The expected price comes from the same layer's axis at that pixel row, so the test
            // does not depend on the bars' range.
            double price = c.Ui(() => c.Layer(LayerMapType.KnMainlayer).CoordinateAxisGetValueByPx(at.Y));
            c.Click(at);
            // Single fails unless exactly one condition exists, and Placed already waits for a
            // count of one.
            KnCondition condition = Placed("rb2795", 1).Single();
            Assert.Equal(new object[] { KnTrigger.Price, KNTDirection.Sell, KNTOffset.Open, 2, KNTMarketPrice.LastPrice },
                new object[] { condition.conditionTrigger, condition.ai_Direction, condition.ai_Offset, condition.ai_Volume, condition.ti_mPriceType });
            // Six decimal places allow for rounding between the axis value and the stored value.
            Assert.Equal(price, condition.ti_Value, 6);
            Assert.Equal(KnDataCenter.GetFirstTradeLoginInfoKey(), condition.ai_SubAccountID);

            // the chart draws the waiting condition's line
            object factory = Field(c.View, "candlestickFactory");
            // conditionList is keyed by condition ID and is read on the chart's thread through
            // c.Read.
            Charts.Wait(() => c.Read(() => ((IDictionary)Field(factory, "conditionList")).Contains(condition.conditionID)), "the condition line");
            // in the style's dashed pen, also once the skin's colour is loaded
            Assert.NotEqual(System.Drawing.Drawing2D.DashStyle.Solid, c.Read(() => ((KnConditionLineStyle)Field(factory, "conditionLineStyle")).DrawLineSinglePen.DashStyle));
            c.Ui(() => box.Close());
            c.Close();
        }

        [Fact]
        public void OnBothChartsALineAboveTheLastPriceWaitsForGreaterOrEqualAndOneBelowForLessOrEqual()
        {
            // the stand-in's minutes moved to lie around the last price the charts open with (3500)
            const double last = 3500;
            double[][] bars = Charts.StubBars(30);
            double shift = last - (bars.Max(b => b[3]) + bars.Min(b => b[3])) / 2;
            // Only the first four columns of each bar are shifted; the others are kept. If column
            // 3 ranges from 3000 to 3100, the midpoint is 3050, the shift is 450, and the new
            // values centre on 3500.
            bars = bars.Select(b => b.Select((v, i) => i < 4 ? v + shift : v).ToArray()).ToArray();

            var k = Charts.OpenKLine("rb2796");
            k.Answer(bars);
            Charts.Wait(() => k.LastIndex() == 29, "the bars");
            AboveAndBelow(k, "rb2796", k.Ui(() => k.Layer(LayerMapType.KnMainlayer).GetRelativeRectangle(1)), last);
            k.Close();

            var t = Charts.OpenTick("rb2797");
            t.AnswerTicks(bars);
            Charts.Wait(() => t.TickCount() == 30, "the minutes");
            object factory = Field(t.View, "tickFactory");
            Rectangle head = t.Read(() => ((KnTickStyle)Field(factory, "style")).mainHeadStyle.rectangle);
            int mainHeight = t.Read(() => (int)Field(factory, "mainHeight"));
            // The intraday price area starts below the head rectangle and is mainHeight minus the
            // head's height tall: a head at Y 0 with height 20 and a mainHeight of 300 give Y 20
            // and height 280.
            AboveAndBelow(t, "rb2797", new Rectangle(head.X, head.Bottom, head.Width, mainHeight - head.Height), last);
            t.Close();
        }

        /// <summary>Buy-open lines placed near the top and the bottom of the chart's price area.</summary>
        static void AboveAndBelow(Charts chart, string instrumentID, Rectangle main, double last)
        {
            // Integer division puts the lines a fiftieth of the height inside the top and bottom
            // edges: with a height of 400, 8 pixels in.
            foreach (int y in new[] { main.Y + main.Height / 50, main.Bottom - main.Height / 50 })
            {
                // The chart is armed again before each click, so each of the two clicks files its
                // own condition.
                chart.Send(KnOperMessage.DRAWLINE, 1, KNTDirection.Buy, KNTOffset.Open);
                chart.Click(new Point(main.X + main.Width / 2, y));
            }
            // Sorting by ti_Value from high to low makes placed[0] the upper line and placed[1]
            // the lower.
            var placed = Placed(instrumentID, 2).OrderByDescending(x => x.ti_Value).ToArray();
            Assert.True(placed[0].ti_Value > last && placed[1].ti_Value < last, instrumentID + ": the lines are not on both sides of the last price");
            Assert.Equal(CompareResult1.GTEQUALITY, placed[0].ti_Judge);
            Assert.Equal(CompareResult1.LTEQUALITY, placed[1].ti_Judge);
        }

        /// <summary>
        /// Polls until the instrument has exactly count conditions, so a higher count fails the
        /// wait just as a lower one does.
        /// </summary>
        static List<KnCondition> Placed(string instrumentID, int count)
        {
            var list = new List<KnCondition>();
            Charts.Wait(() =>
            {
                // GetConditionByInstrument fills the list passed by ref, so the list is cleared
                // before each poll to keep results from building up.
                list.Clear();
                KnConditionCenter.GetConditionByInstrument(instrumentID, ref list);
                return list.Count == count;
            }, count + " condition(s) for " + instrumentID);
            return list;
        }
    }
}
