using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using KNPlugin;
using KNMultiTab;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// The tool bar and the tab strip beside the main view, joined the way KnClient
    /// joins them: both plug-ins from KnPlugins, initialised, on one form, with the watchlist page
    /// handed to the tab strip through its adapter.
    /// </summary>
    [Collection("TradeServer")]
    public class WorkspaceToolsTests
    {
        [Fact]
        public void SelectMenuHidesAToolButtonAndTheBarKeepsItInItsFile()
        {
            var desk = Desk.Open();
            desk.Ui(() =>
            {
                KNTools.KnTools tools = desk.Tools;
                Assert.True(tools.DictionaryToolBtns["ZoomIn"].Visible);

                // 选择 opens the drop-down; clicking an entry there toggles that button
                Desk.Press(tools, (KnToolBtn)Field(tools, "selectBtn"));
                var menu = (ContextMenuStrip)Field(tools, "menuStrip");
                ToolStripItem item = menu.Items.Cast<ToolStripItem>().First(x => (string)x.Tag == "ZoomIn");
                menu.Close();
                Call(tools, "menuStrip_ItemClicked", menu, new ToolStripItemClickedEventArgs(item));
                try
                {
                    Assert.False(tools.DictionaryToolBtns["ZoomIn"].Visible);
                    var saved = KnDealBinaryFile.LoadBinaryFile<System.Collections.Generic.Dictionary<string, KnToolBtn>>(Desk.ToolBtnsFile);
                    Assert.False(saved["ZoomIn"].Visible);
                    Assert.True(saved["ZoomOut"].Visible);
                }
                finally
                {
                    Call(tools, "menuStrip_ItemClicked", menu, new ToolStripItemClickedEventArgs(item));
                }
                Assert.True(tools.DictionaryToolBtns["ZoomIn"].Visible);
            });
        }

        [Fact]
        public void HidingAButtonOnAFloatingWindowsBarLeavesTheMainBarsFileAsItWas()
        {
            var desk = Desk.Open();
            desk.Ui(() =>
            {
                // a tab dragged out to a window of its own, whose bar hides the shared file's navigation buttons
                var window = new KNTabContentWindow();
                window.Show();
                Application.DoEvents();
                try
                {
                    var tools = (KNTools.KnTools)Field(window, "knTool1");
                    Assert.False(tools.DictionaryToolBtns["Market"].Visible);
                    Desk.Press(tools, (KnToolBtn)Field(tools, "selectBtn"));
                    var menu = (ContextMenuStrip)Field(tools, "menuStrip");
                    ToolStripItem item = menu.Items.Cast<ToolStripItem>().First(x => (string)x.Tag == "ZoomIn");
                    menu.Close();
                    Call(tools, "menuStrip_ItemClicked", menu, new ToolStripItemClickedEventArgs(item));
                    Assert.False(tools.DictionaryToolBtns["ZoomIn"].Visible);
                }
                finally
                {
                    window.Close();
                }
                var saved = KnDealBinaryFile.LoadBinaryFile<System.Collections.Generic.Dictionary<string, KnToolBtn>>(Desk.ToolBtnsFile);
                Assert.True(saved["Market"].Visible);
                Assert.True(saved["ZoomIn"].Visible);
            });
        }

        [Fact]
        public void TabStripSwitchesTheMainViewAndLeavingTheWatchlistEnablesTheChartButtonsAgain()
        {
            var desk = Desk.Open();
            desk.Ui(() =>
            {
                var tab = desk.Tab;
                KNTabPageManager.SetSelectedTabIndex(0);

                // the watchlist narrows the bar to its own group: no zooming there
                desk.Click(tab, "Optional");
                Assert.Equal("Optional", KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB));
                Assert.False(desk.Tools.DictionaryToolBtns["ZoomIn"].IsEnabled);

                // K线 (as the tool bar's K线 button and the keys select it) shows the chart's panel
                // only, and the chart buttons work on it again
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Candlestick", true);
                Application.DoEvents();
                Assert.Equal("Candlestick", KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB));
                Assert.True(desk.Views["Candlestick"].Visible);
                Assert.False(desk.Views["Market"].Visible);
                Assert.True(desk.Tools.DictionaryToolBtns["ZoomIn"].IsEnabled);
                Assert.True(desk.Tools.DictionaryToolBtns["Day"].IsEnabled);

                // back on the watchlist the bar takes the watchlist's group again
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Optional", true);
                Application.DoEvents();
                Assert.False(desk.Tools.DictionaryToolBtns["Day"].IsEnabled);
                Assert.True(desk.Tools.DictionaryToolBtns["Market"].IsEnabled);
            });
        }

        [Fact]
        public void OptionalTabAfterARestartListsTheSavedInstrumentsOfEveryExchangeWithTheirPrices()
        {
            var desk = Desk.Open();
            MarketViews.AddInstrument("SHFE", "rb", "rb2912", "螺纹钢2912");
            MarketViews.AddInstrument("DCE", "i", "i2912", "铁矿石2912");
            var optional = (KNMarketGrid.KnMarketGrid)desk.Views["Optional"];
            var grid = (TorriBex.KNGrid.KnGrid)Field(optional, "grid");
            Func<string, string> price = key =>
            {
                string text = null;
                desk.Ui(() => text = grid.ContainRow(key) ? grid.GetRowCellText("lastPrice", key)?.ToString().Trim() : null);
                return text;
            };
            string[] saved = MarketViews.OptionalFile();
            try
            {
                // the list the last run saved, read as the watchlist starts
                File.WriteAllLines(MarketViews.OptionalFilePath, new[] { "rb2912", "i2912" });
                desk.Ui(() =>
                {
                    optional.ReadInstrumentsFromTxt();
                    ((ElteRio.MarketAdapter.KnMarketAdapter)Field(optional, "adapter")).SetOptionalInstruments((System.Collections.Generic.List<string>)Field(optional, "OptionalInstruments"));
                });
                TradeSession.Quote("SHFE", "rb2912", 3310);
                TradeSession.Quote("DCE", "i2912", 810);
                TradeSession.WaitUntil(() => price("i2912") == "810", "the quote");
                // nothing shown yet, as right after the start
                desk.Ui(() => grid.ClearRowDatas());

                desk.Ui(() => desk.Click(desk.Tab, "Optional"));
                TradeSession.WaitUntil(() => price("rb2912") == "3310" && price("i2912") == "810", "both saved instruments");
            }
            finally
            {
                File.WriteAllLines(MarketViews.OptionalFilePath, saved);
            }
        }

        [Fact]
        public void AWorkspaceTabAddedAndRenamedIsKeptInItsFile()
        {
            var desk = Desk.Open();
            desk.Ui(() =>
            {
                var multi = desk.MultiTab;
                int before = multi.Tabs.Length;

                // the + button: a new page at the end, which the manager builds and saves
                Call(multi, "ClickAddBtn");
                Application.DoEvents();
                Assert.Equal(before + 1, multi.Tabs.Length);
                var added = multi.Tabs.OrderBy(x => x.DisplayIndex).Last();
                var config = added.AimControl.Tag as TabPageConfiguration;
                Assert.NotNull(config);
                Assert.Equal("新标签页", config.Text);

                // a rename ends in the tab strip's edit box
                Call(multi, "editText_OnEditTabTitle", added.DisplayIndex, "RB");
                var saved = KnFileHelper.XmlDeserializeFromFile<TabPageConfiguration[]>(Desk.TabPagesFile);
                var page = saved.Single(x => x.Guid == config.Guid);
                Assert.Equal("RB", page.Text);
                Assert.Equal(config.RootLayoutInfoGuid, page.RootLayoutInfoGuid);
                KNTabPageManager.SetSelectedTabIndex(0);
            });
        }

        [Fact]
        public void DeletingATabAsksFirstAndALaterDragKeepsTheStripOrderInItsFile()
        {
            var desk = Desk.Open();
            desk.Ui(() =>
            {
                var multi = desk.MultiTab;
                for (int i = 0; i < 3; i++) Call(multi, "ClickAddBtn");
                Application.DoEvents();
                Func<int, TorriBex.KnMultiTabControl.KnMultiTab> at = k => multi.Tabs.OrderBy(x => x.DisplayIndex).ElementAt(k);
                int n = multi.Tabs.Length;
                var middle = (TabPageConfiguration)at(n - 2).AimControl.Tag;
                Func<TabPageConfiguration[]> saved = () => KnFileHelper.XmlDeserializeFromFile<TabPageConfiguration[]>(Desk.TabPagesFile);

                // the tab's cross asks first: Cancel keeps the tab, OK removes it from the strip and the file
                desk.Press(at(n - 2).RectCloseBtnRange, "button1_OnButtonMouseClick");
                Assert.Equal(n, multi.Tabs.Length);
                Assert.Contains(saved(), x => x.Guid == middle.Guid);
                desk.Press(at(n - 2).RectCloseBtnRange, "button2_OnButtonMouseClick");
                Assert.Equal(n - 1, multi.Tabs.Length);
                Assert.DoesNotContain(saved(), x => x.Guid == middle.Guid);

                // the last tab dragged left over the one before it: the file follows the strip
                object moved = at(n - 2).AimControl.Tag;
                var strip = (Panel)Field(multi, "pnlTab");
                int offset = (int)Field(multi, "offsetX");
                Rectangle last = at(n - 2).RectRange, before = at(n - 3).RectRange;
                int y = last.Y + last.Height / 2;
                Call(multi, "pnlTab_MouseDown", strip, new MouseEventArgs(MouseButtons.Left, 1, last.X + 20 + offset, y, 0));
                Call(multi, "pnlTab_MouseMove", strip, new MouseEventArgs(MouseButtons.Left, 1, before.X + 20 + offset, y, 0));
                Call(multi, "pnlTab_MouseUp", strip, new MouseEventArgs(MouseButtons.Left, 1, before.X + 20 + offset, y, 0));
                Assert.Same(moved, at(n - 3).AimControl.Tag);
                var order = multi.Tabs.Skip(1).OrderBy(x => x.DisplayIndex).Select(x => ((TabPageConfiguration)x.AimControl.Tag).Guid);
                Assert.Equal(order, saved().OrderBy(x => x.DisplayIndex).Select(x => x.Guid));
                KNTabPageManager.SetSelectedTabIndex(0);
            });
        }

        [Fact]
        public void ContentPutIntoATabThatIsNotSelectedStaysHiddenUnderTheSelectedTab()
        {
            var desk = Desk.Open();
            desk.Ui(() =>
            {
                var multi = desk.MultiTab;
                desk.Click(desk.Tab, "Optional");
                KNTabPageManager.SetSelectedTabIndex(0);
                var tab = multi.AddTab(null, DockStyle.Fill, "RB");
                var page = new Panel();
                try
                {
                    Assert.True(multi.AddControlAt(page, DockStyle.Fill, tab.DisplayIndex));
                    Assert.True(multi.Visible);
                    Assert.False(page.Visible);
                }
                finally
                {
                    Call(multi, "RemoveTab", tab, false);
                }
            });
        }

        [Fact]
        public void TheSplitViewToolBarGetsTheSelectAllAndTheItemSentBeforeItStarted()
        {
            // KnMultiViewTools attaches to its adapter and starts it in OnLoad, after such requests
            var adapter = new ElteRio.FuncAdapter.KnMultiViewToolsAdapter();
            adapter.SendMessage(KnOperMessage.SETTOOLITEMSELECTED, "OneMinutes", true);
            adapter.SendMessage(KnOperMessage.SETALLTOOLITEMSELECTED, false);
            var all = new System.Collections.Generic.List<bool>();
            var items = new System.Collections.Generic.List<string>();
            adapter.OnSetAllToolsSelected += selected => all.Add(selected);
            adapter.OnSetToolsSelected += (name, selected) => items.Add(name + " " + selected);
            adapter.Start();
            Assert.Equal(new[] { false }, all);
            Assert.Equal(new[] { "OneMinutes True" }, items);
        }
    }

    /// <summary>
    /// The tool bar and the tab strip on one form and its own UI thread, opened once for the
    /// process. A tab strip another test class has started already is used as it is.
    /// </summary>
    class Desk
    {
        public const string ToolBtnsFile = ".\\DataConfig\\ToolBtns.dat";
        public const string TabPagesFile = ".\\DataConfig\\TabPageConfiguration.xml";

        static Desk opened;
        static Exception failure;

        public Form Form;
        public KNTools.KnTools Tools;
        public KNTabControl.KnTabControl Tab;
        public TorriBex.KnMultiTabControl.KnMultiTabControl MultiTab;
        public readonly System.Collections.Generic.Dictionary<string, Control> Views = new System.Collections.Generic.Dictionary<string, Control>();

        public static Desk Open()
        {
            if (opened != null) return opened;
            if (failure != null) throw new InvalidOperationException("the desk did not open", failure);
            TradeSession.Open();
            Desk desk = null;
            var ready = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                try
                {
                    desk = Build();
                    ready.Set();
                    Application.Run(desk.Form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    ready.Set();
                }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            if (!ready.Wait(20000)) failure = new TimeoutException("the desk did not open");
            if (failure != null) throw new InvalidOperationException("the desk did not open", failure);
            return opened = desk;
        }

        static Desk Build()
        {
            Directory.CreateDirectory("DataConfig");
            File.Delete(ToolBtnsFile);
            File.Delete(TabPagesFile);
            // the main window's skin, which its windows read their colours from
            KnDataCenter.GetFormSkin(".\\Skin\\Skin1.xml");
            KnPlugins.LoadPlugins();

            var desk = new Desk();
            desk.Form = new Form { Width = 1200, Height = 700 };
            // the intraday chart's adapter is told to drop its drawing when the strip leaves it
            KnPlugins.GetPlugin("KnTick").Initialize();
            desk.Tools = (KNTools.KnTools)KnPlugins.GetPlugin("KnTools");
            desk.Tools.Initialize();
            desk.Tools.Dock = DockStyle.Top;
            desk.Tab = (KNTabControl.KnTabControl)KnPlugins.GetPlugin("KnTabControl");
            if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTAB) == null)
            {
                desk.Tab.Initialize();
            }
            desk.Tab.Dock = DockStyle.Fill;
            desk.Form.Controls.Add(desk.Tab);
            desk.Form.Controls.Add(desk.Tools);
            desk.Form.Show();
            Application.DoEvents();

            // the watchlist is a quote grid of its own kind, as KnClient makes it
            KnIPlugin optional = KnPlugins.GetNewPlugin("KnMarketGrid");
            optional.SetParam(KnAdapter.ADAPTEROPTIONAL);
            optional.Initialize();
            foreach (string name in new[] { "Market", "Optional", "Candlestick", "Tick" })
            {
                var view = name == "Optional" ? (Control)optional.GetControl() : new Panel();
                view.Dock = DockStyle.Fill;
                desk.Views[name] = view;
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 0, view, name);
            }
            Control up = desk.Views["Optional"];
            while (!(up is TorriBex.KnMultiTabControl.KnMultiTabControl)) up = up.Parent;
            desk.MultiTab = (TorriBex.KnMultiTabControl.KnMultiTabControl)up;
            Application.DoEvents();
            return desk;
        }

        /// <summary>
        /// Runs on the desk's thread; a desk that stops answering fails. This thread doesn't pump
        /// meanwhile: it holds no window, and pumping here races the desk's thread in Mono's X11
        /// driver.
        /// </summary>
        public void Ui(Action action)
        {
            Exception thrown = null;
            IAsyncResult done = Form.BeginInvoke(new Action(() =>
            {
                try { action(); }
                catch (Exception ex) { thrown = ex; }
            }));
            if (!done.AsyncWaitHandle.WaitOne(20000)) throw new TimeoutException("the desk stopped answering");
            Form.EndInvoke(done);
            if (thrown != null) ExceptionDispatchInfo.Capture(thrown).Throw();
        }

        /// <summary>A click on the tab strip's button of that name, where the user clicks it.</summary>
        public void Click(KNTabControl.KnTabControl tab, string name)
        {
            var buttons = (System.Collections.IDictionary)Field(tab, "TabBtns");
            var button = buttons[name];
            int x = (int)Property(button, "X");
            int y = (int)Property(button, "Y");
            var strip = (Panel)Field(tab, "pnlTab");
            Call(tab, "pnlTab_MouseClick", strip, new MouseEventArgs(MouseButtons.Left, 1, x + 5, y + 5, 0));
            Application.DoEvents();
        }

        /// <summary>
        /// A press on the tab strip at that rectangle, answering the confirmation it opens with
        /// that button of the message box.
        /// </summary>
        public void Press(Rectangle at, string answer)
        {
            var multi = MultiTab;
            Action reply = null;
            int tries = 500;
            reply = () =>
            {
                var box = Application.OpenForms.OfType<TorriBex.KnMessageBox.KnMessageBox>().FirstOrDefault();
                if (box != null) Call(box, answer, box, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                else if (--tries > 0) Form.BeginInvoke(reply);
            };
            Form.BeginInvoke(reply);
            int x = at.X + at.Width / 2 + (int)Field(multi, "offsetX"), y = at.Y + at.Height / 2;
            Call(multi, "pnlTab_MouseDown", (Panel)Field(multi, "pnlTab"), new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Application.DoEvents();
        }

        /// <summary>A press on a tool-bar button, where the user presses it.</summary>
        public static void Press(KNTools.KnTools tools, KnToolBtn button)
        {
            Call(tools, "KnTools_MouseDown", tools, new MouseEventArgs(MouseButtons.Left, 1, button.X + 2, button.Y + 2, 0));
            Application.DoEvents();
        }
    }
}
