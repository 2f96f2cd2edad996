using System;
using System.Runtime.InteropServices;
using DorriVik.KnCandlestick;
using ElteRio;
using ElteRio.ChartApi;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// What the tool bar's chart buttons ask of the charts, through the charts' adapters
    /// as the tool bar sends it (左移/右移: SCROLLCHART 500 / -500; 分时: CUTINSTRUMENT).
    /// </summary>
    [Collection("TradeServer")]
    public class ToolBarTests
    {
        [Fact]
        public void ScrollLeftShowsOlderBarsAndScrollRightBringsTheNewestBack()
        {
            var c = Charts.OpenKLine("rb2798");
            c.Answer(Charts.StubBars(200));
            // the chart follows the newest bar
            Charts.Wait(() => c.LastIndex() > 150 && RightEdge(c) == c.LastIndex(), "the newest bar at the right edge");
            int newest = c.LastIndex();

            c.Send(KnOperMessage.SCROLLCHART, 500);
            Charts.Wait(() => RightEdge(c) < newest - 30, "older bars in view");

            // the newest bar is off the chart now; scrolling right must still bring it back
            c.Send(KnOperMessage.SCROLLCHART, -500);
            Charts.Wait(() => RightEdge(c) == newest, "the newest bars back in view");
            c.Close();
        }

        [Fact]
        public void TheIntradayButtonOnTheSameInstrumentAgainKeepsTheDaysMinutes()
        {
            var t = Charts.OpenTick("rb2797");
            t.AnswerTicks(Charts.StubBars(30));
            Charts.Wait(() => t.TickCount() == 30, "thirty minutes on the intraday chart");
            IntPtr before = t.Ui(() => (IntPtr)Field(Field(t.View, "tickFactory"), "factoryHandle"));

            // 分时 again (from K线): the chart is made anew and asks only for the minutes after the last one
            t.Send(KnOperMessage.CUTINSTRUMENT, "rb2797");
            Charts.Wait(() => t.Ui(() => (IntPtr)Field(Field(t.View, "tickFactory"), "factoryHandle")) != before, "the chart made anew");
            Assert.Equal(30, t.TickCount());
            t.Close();
        }

        /// <summary>The bar index in the rightmost slot of the chart's time axis.</summary>
        static int RightEdge(Charts c)
        {
            return c.Ui(() =>
            {
                var axis = (IntPtr)Field(Field(c.View, "candlestickFactory"), "xAxisHandle");
                int size = axis == IntPtr.Zero ? 0 : KnIChart.KNCoordinateAxisSize(axis);
                if (size == 0) return -1;
                return ((KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(axis, size - 1), typeof(KNCoordinateField))).index;
            });
        }
    }
}
