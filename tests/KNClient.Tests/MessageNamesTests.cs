using System.Windows.Forms;
using ElteRio;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// Messages that were sent under names no adapter handles, pointed at the handler
    /// that does the job.
    /// </summary>
    [Collection("TradeServer")]
    public class MessageNamesTests
    {
        [Fact]
        public void TheWheelOverTheIntradayChartStepsTheQuoteBoardAndTheChartShowsTheRowNowSelected()
        {
            var t = Charts.OpenTick("rb2931");
            var v = MarketViews.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2932", "螺纹钢2932");
            TradeSession.Quote("SHFE", "rb2932", 3510);
            v.ShowExchange("SHFE");
            Charts.Wait(() => v.Cell(v.Board, "rb2931", "lastPrice") != null && v.Cell(v.Board, "rb2932", "lastPrice") != null, "both rows on the board");

            // the board's first row, double-clicked: the intraday view of it (the tab strip, on
            // loading, makes the board the list the charts step through)
            ((ElteRio.FuncAdapter.KnTabAdapter)KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTAB)).SetLastActivateGridTab("Market");
            v.Ui(() => v.BoardGrid.SetSelectIndex(0, true));
            string first = (string)KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW);
            v.Ui(() => v.ClickRow(v.BoardGrid, first, true));
            Charts.Wait(() => (KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT) as string) == first, "the intraday chart to take the first row");

            // one notch down over the chart selects the next row, and the chart shows it
            t.Ui(() => Call(t.View, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 100, -120)));
            string next = (string)KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW);
            Assert.NotEqual(first, next);
            Charts.Wait(() => (KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT) as string) == next, "the intraday chart to take the next row");
            t.Close();
        }
    }
}
