/*
 * Builds a native chart through the KnIChart handle API, with no window, and checks what comes
 * back. The first test creates a factory, gives it trading sessions, two axes, the candlestick
 * indicator and a moving average, then pushes fifteen marshalled 1-minute bars. It reads back the
 * 5-minute bars and the averages through the same handles. The second test checks that
 * initialisation writes a default three-pane layout file when none exists.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DorriVik;
using DorriVik.KnCandlestick;
using ElteRio.ChartApi;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>
    /// The K-line chart's factory and MA indicator (as 005's KnCandlestickFactory and
    /// KnIndicatorManager drive them) over the chart engine stand-in.
    /// </summary>
    public class ChartEngineTests
    {
        [Fact]
        public void FactoryAggregatesMinuteBarsIntoFiveMinuteBarsAndTheMovingAverageFollowsTheirCloses()
        {
            // The factory is asked for 5-minute bars, so the 1-minute rows pushed below must be
            // merged in groups of five.
            nint factory = KnIChart.KNFactoryCreate("rbCHARTTEST", 5, KNPeriodUnit.KN_PERIOD_MIN);
            try
            {
                // The 09:00 bars fall inside the 09:00-10:15 session, so each minute counts toward
                // a bucket.
                KnIChart.KNFactorySetOpenCloseTime(factory, "21:00-23:00,09:00-10:15,10:30-11:30,13:30-15:00", "SHFE");
                nint xAxis = KnIChart.KNCoordinateAxisCreate(factory, 400);
                KnIChart.KNCoordinateAxisSetBarSize(xAxis, 8);
                nint yAxis = KnIChart.KNCoordinateAxisCreate(factory, 200);
                nint candles = KnIChart.KNIndicatorGetCandlestick(factory);
                KnIChart.KNSetIndicatorAxis(candles, xAxis, yAxis);
                // The assertions below show this average takes two closes; it shares the
                // candlestick's axes.
                nint ma = KnIChart.KNIndicatorCreateMovingAverage(factory, xAxis, yAxis, 2, 1, IntPtr.Zero);
                KnIChart.KNSetIndicatorAxis(ma, xAxis, yAxis);

                // fifteen 1-minute bars from 09:00: open, high, low, close, volume
                double[,] minutes =
                {
                    { 3500, 3504, 3498, 3502, 10 }, { 3502, 3507, 3501, 3506, 12 }, { 3506, 3506, 3495, 3497, 8 }, { 3497, 3500, 3496, 3499, 5 }, { 3499, 3503, 3498, 3501, 15 },
                    { 3501, 3510, 3500, 3509, 20 }, { 3509, 3512, 3508, 3511, 10 }, { 3511, 3511, 3503, 3504, 7 }, { 3504, 3506, 3502, 3505, 9 }, { 3505, 3508, 3504, 3507, 4 },
                    { 3507, 3509, 3490, 3492, 30 }, { 3492, 3495, 3491, 3494, 6 }, { 3494, 3497, 3493, 3496, 3 }, { 3496, 3498, 3489, 3490, 11 }, { 3490, 3493, 3488, 3491, 2 },
                };
                // Local 09:00 in Unix seconds; each bar adds 60 s, so bar 14 is 09:14 and the
                // fifteen bars fill exactly three 5-minute buckets.
                long nine = new DateTimeOffset(new DateTime(2026, 1, 5, 9, 0, 0, DateTimeKind.Local)).ToUnixTimeSeconds();
                int size = Marshal.SizeOf(typeof(KNCandlestickChartField));
                // One block holds all fifteen structs back to back, each at offset size * i.
                IntPtr ptr = Marshal.AllocHGlobal(size * 15);
                try
                {
                    for (int i = 0; i < 15; i++)
                    {
                        var bar = new KNCandlestickChartField
                        {
                            open = minutes[i, 0], high = minutes[i, 1], low = minutes[i, 2], close = minutes[i, 3], volume = (int)minutes[i, 4],
                            updateTime = nine + 60 * i, tradingDay = 20260105
                        };
                        Marshal.Copy(KnMemHelper.StructToBytes(bar, size), 0, ptr + size * i, size);
                    }
                    // The block is freed as soon as this call returns, so the bars must be read
                    // during the call.
                    KnIChart.KNFactoryUpdateMarketData(factory, ptr, 15, (int)KNPeriodUnit.KN_PERIOD_MIN);
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }

                // Last index 2 means three bars, 0 to 2.
                Assert.Equal(2, KnIChart.KNIndicatorGetLastIndex(candles));
                // First bucket: open 3500 of minute 0, highest high 3507, lowest low 3495, close
                // 3501 of minute 4, volume 10+12+8+5+15 = 50.
                double[,] expected = { { 3500, 3507, 3495, 3501, 50 }, { 3501, 3512, 3500, 3507, 50 }, { 3507, 3509, 3488, 3491, 52 } };
                for (int i = 0; i < 3; i++)
                {
                    var bar = (KNCandlestickData)Marshal.PtrToStructure(KnIChart.KNIndicatorGetCandlestickData(candles, i), typeof(KNCandlestickData));
                    Assert.Equal(new[] { expected[i, 0], expected[i, 1], expected[i, 2], expected[i, 3], expected[i, 4] },
                        new[] { bar.value.open, bar.value.high, bar.value.low, bar.value.close, bar.value.volume });
                }

                // MA2 of the 5-minute closes: none for the first bar
                Assert.Equal(IntPtr.Zero, (IntPtr)KnIChart.KNIndicatorGetMovingAverage(ma, 0));
                // Index 1 averages closes 3501 and 3507 to 3504, compared to six decimal places.
                Assert.Equal((3501 + 3507) / 2.0, ((KNMovingAverageData)Marshal.PtrToStructure(KnIChart.KNIndicatorGetMovingAverage(ma, 1), typeof(KNMovingAverageData))).value, 6);
                Assert.Equal((3507 + 3491) / 2.0, ((KNMovingAverageData)Marshal.PtrToStructure(KnIChart.KNIndicatorGetMovingAverage(ma, 2), typeof(KNMovingAverageData))).value, 6);
            }
            finally
            {
                // Runs even when an assertion fails, so the native factory is released.
                KnIChart.KNFactoryDestory(factory);
            }
        }

        [Fact]
        public void WithNoLayoutFileTheChartLayoutStartsWithTheThreeDefaultPanesAndSavesThem()
        {
            // File.Delete does not throw when the file is absent; without it the initialisation
            // has to write the default layout.
            File.Delete("指标公式");
            var init = new KNCandlestickMap.KnInitialization();
            init.InitIndicatorInfo();
            var saved = KnDealBinaryFile.LoadBinaryFile<KNCandlestickConfigObject>("指标公式");
            // Exactly one saved config is expected; Single fails on none or several.
            Assert.Equal("KnMainlayer,KnLayerOne,KnLayerTwo", string.Join(",", saved.Configs.Single().layerList.Select(l => l.layerNma)));
            // Removed again so other code that reads this file starts without it.
            File.Delete("指标公式");
        }
    }
}
