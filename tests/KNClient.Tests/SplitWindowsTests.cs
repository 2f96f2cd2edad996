using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using KNMultiTab;
using KNMultiWindow;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// Split windows in a workspace tab of the tab strip, made by KNWindowManager as the
    /// panes' "…" menu and 新增 buttons call it, on the desk of WorkspaceToolsTests.
    /// </summary>
    [Collection("TradeServer")]
    public class SplitWindowsTests
    {
        static readonly KeyValuePair<string, object>[] Rb = { new KeyValuePair<string, object>("InstrumentId", "rb2701") };

        [Fact]
        public void AKLineAndOrderBookSplitIsKeptAndComesBackAfterARestart()
        {
            var desk = Open();
            desk.Ui(() =>
            {
                TabPageConfiguration page;
                KNWindowControl kline = NewPage(desk, out page), book = Split(kline);
                // the windows' instruments reach the file on the manager's next save round
                Charts.Wait(() => kline.WindowConfiguration.Parameters != null && book.WindowConfiguration.Parameters != null, "the instruments in the configurations");

                // a restart: the manager starts empty, reads TabPageWindows.dat, and the page's
                // layout is loaded when its tab is first selected
                foreach (string list in new[] { "windowConfigurations", "windowLayoutInfos" })
                {
                    ((IList)typeof(KNWindowManager).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
                }
                KNWindowManager.LoadConfig();
                var root = new Control { Dock = DockStyle.Fill };
                desk.Form.Controls.Add(root);
                try
                {
                    Assert.True(KNWindowManager.LoadTabPageWindows(page.Guid, root, page.RootLayoutInfoGuid));
                    var split = Assert.IsType<KNSplitContainer>(root.Controls.Cast<Control>().Single());
                    Assert.Equal(Orientation.Vertical, split.Orientation);
                    var left = (KNWindowControl)split.Panel1.Controls[0];
                    var right = (KNWindowControl)split.Panel2.Controls[0];
                    Assert.IsType<KNCandlestickMap.KnCandlestickMap>(left.Window);
                    Assert.IsType<DrateBex.DrateBexMap>(right.Window);
                    Assert.Equal("rb2701", left.Window.Parameters["InstrumentId"]);
                    Assert.Equal("rb2701", right.Window.Parameters["InstrumentId"]);
                }
                finally
                {
                    desk.Form.Controls.Remove(root);
                }
            });
        }

        [Fact]
        public void ADropWhereTheHitTestFindsTheDraggedPaneItselfPutsThePaneBack()
        {
            var desk = Open();
            desk.Ui(() =>
            {
                TabPageConfiguration page;
                KNWindowControl kline = NewPage(desk, out page);
                Split(kline);
                Control home = kline.Parent;
                var title = (Label)Field(kline, "LblTitlebar");

                // the title is pressed and moved: the pane is lifted into a floating form
                Point cursor = desk.Tools.PointToScreen(new Point(40, 10));
                Cursor.Position = cursor;
                Charts.Wait(() => Control.MousePosition == cursor, "the cursor on the title");
                Call(kline, "LblTitlebar_MouseDown", title, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Call(kline, "LblTitlebar_MouseMove", title, new MouseEventArgs(MouseButtons.Left, 0, 20, 8, 0));
                var floating = (Form)kline.Parent;

                // the floating form still covers the point the hit test probes (as where the
                // window system has not moved it yet)
                floating.Location = new Point(cursor.X - 50, cursor.Y - 50);
                Charts.Wait(() => floating.Bounds.Contains(cursor), "the floating form over the cursor");
                MethodInfo windowFromPoint = typeof(KNWindowControl).GetMethod("WindowFromPoint", BindingFlags.NonPublic | BindingFlags.Static);
                Charts.Wait(() => Control.FromHandle((IntPtr)windowFromPoint.Invoke(null, new object[] { new Point(cursor.X - 5, cursor.Y - 5) }))?.FindForm() == floating, "the hit test to find the floating form");
                Call(kline, "Form_LocationChanged", floating, EventArgs.Empty);

                Call(kline, "LblTitlebar_MouseUp", title, new MouseEventArgs(MouseButtons.Left, 1, 20, 8, 0));
                Assert.Same(home, kline.Parent);
                Assert.Equal(0, kline.WindowConfiguration.LayoutInfo.GetValueIndex(kline.WindowConfiguration));
                Assert.True(floating.IsDisposed);
            });
        }

        [Fact]
        public void ClosingTheOnlyPaneOfATabLeavesTheTabNoActiveWindow()
        {
            var desk = Open();
            desk.Ui(() =>
            {
                TabPageConfiguration page;
                KNWindowControl kline = NewPage(desk, out page);
                Assert.NotNull(page.ActiveAdapter);

                // the pane's close button, confirmed
                KNWindowManager.DeleteWindow(kline);
                Assert.Empty(KNWindowManager.GetTabWindows(page.Guid));
                Assert.Null(page.ActiveAdapter);
                Assert.Null(ElteRio.UI.InputManager.GetActiveAdapter(desk.Form));
            });
        }

        /// <summary>
        /// The desk, with rb2701 known to the market data and the skin's images loaded as the login
        /// loads them (the panes' title buttons paint them).
        /// </summary>
        static Desk Open()
        {
            var desk = Desk.Open();
            TradeSession.Instrument("SHFE", "rb", "rb2701", 1);
            string skinFlag = KnDataCenter.IndividualConfig.SkinFlag.ToString();
            var layouts = KnFileHelper.XmlDeserializeFromFile<List<KnImageLayout>>(".\\DataConfig\\ImageLayout.xml").ToArray();
            foreach (KeyValuePair<string, Image> image in KnFileHelper.GetImageBuyLocationBatch(KnFuncHelp.GetImageExpertPath(skinFlag), layouts))
            {
                KnDataCenter.AddImageMap(image.Key + skinFlag, image.Value);
            }
            return desk;
        }

        /// <summary>A new workspace tab (the + button) whose empty pane gets an rb2701 K-line (新增K线).</summary>
        static KNWindowControl NewPage(Desk desk, out TabPageConfiguration page)
        {
            Call(desk.MultiTab, "ClickAddBtn");
            Application.DoEvents();
            Control tab = desk.MultiTab.Tabs.OrderBy(x => x.DisplayIndex).Last().AimControl;
            page = (TabPageConfiguration)tab.Tag;
            var pane = (KNWindowControl)tab.Controls[0];
            KNWindowManager.SetContent(page.Guid, pane, typeof(KNCandlestickMap.KnCandlestickMap), Rb);
            return pane;
        }

        /// <summary>
        /// A pane inserted on the right (as "在右侧插入" inserts it) holding an rb2701 order book, as
        /// the order book's instrument dialog fills it.
        /// </summary>
        static KNWindowControl Split(KNWindowControl pane)
        {
            KNWindowControl added = KNWindowManager.AddWindow(pane, null, KNWindowPosition.Right, null);
            KNWindowManager.SetContent(pane.WindowConfiguration.TabGuid, added, typeof(DrateBex.DrateBexMap), Rb);
            return added;
        }
    }
}
