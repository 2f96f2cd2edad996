/*
 * These tests exercise the status bar and its connected windows: the reconnect toast, the notice
 * list and the after-trade tip. The bar sits in a real window that runs on its own STA thread,
 * built once per class by the Desk fixture. The tests drive it through trade API calls and
 * callbacks, and through handlers invoked by name via Reflect. They then read the bar's fields and
 * windows back on the thread that owns them, using Desk.Ui or Desk.On. Dispose puts back the
 * prompt settings and market server name a test may change, and closes any window a test left
 * open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using KNPlugin;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// The status bar (KnBottomStatus), the reconnect toast ("Disconect"), the notice
    /// window ("NoticeCoentnt") and the after-trade tips ("AfterwardsTip"), joined to one window
    /// the way KnClient joins them and driven by the trade server stand-in, the callbacks the
    /// servers answer through and the user's clicks.
    /// </summary>
    [Collection("TradeServer")]
    public class StatusBarTests : IClassFixture<StatusBarTests.Desk>, IDisposable
    {
        readonly Desk desk;
        /// <summary>
        /// Captured when xunit builds the class for each test, so Dispose can restore whatever a
        /// test sets; the tip tests switch these prompt modes on.
        /// </summary>
        readonly int tradeTip = KnDataCenter.sysConfig.mTradeTip;
        readonly int orderTip = KnDataCenter.sysConfig.mIOrderTip;
        readonly int cancelTip = KnDataCenter.sysConfig.mICancelTip;
        readonly string marketServerName = KnDataCenter.MarketServerName;

        /// <summary>
        /// IClassFixture hands every test in the class the same Desk, so all of them share one
        /// window and one bar.
        /// </summary>
        public StatusBarTests(Desk desk)
        {
            this.desk = desk;
        }

        public void Dispose()
        {
            KnDataCenter.sysConfig.mTradeTip = tradeTip;
            KnDataCenter.sysConfig.mIOrderTip = orderTip;
            KnDataCenter.sysConfig.mICancelTip = cancelTip;
            KnDataCenter.MarketServerName = marketServerName;
            // a failed test leaves none of its windows open for the next
            foreach (Form f in Desk.Forms().Where(f => f.IsHandleCreated && (f is KNNoticeCoentent.KnNoticeCoentnt || f is KNAfterwardsTip.KnAfterwardsTipFrom || f is KNDisconnect.KnDisconnect)))
            {
                // Each form is closed on its own thread through Desk.On, because the toast can
                // live on a thread other than the host window's.
                Desk.On(f, () => { f.Close(); return true; });
            }
        }

        [Fact]
        public void BarShowsBothConnectionsAndTheMarketServerOverTheMarketHost()
        {
            var bar = desk.Bar;
            // the trade session is up when the bar starts: its icon runs
            Assert.True(desk.Ui(() => ((System.Windows.Forms.Timer)Reflect.Field(bar, "tradeTimer")).Enabled), "the trade connection is not shown");

            // the market server answers the connect: the callback names the server, then tells the bar
            KnDataCenter.MarketServerName = "本地行情";
            // Calls the adapter's handler by name on the window thread, as a market-connect
            // callback would reach the bar.
            desk.Ui(() => Reflect.Call(Reflect.Field(bar, "adapter"), "KnReceiveData_OnReceiveMarketConnected"));
            Assert.True(desk.Ui(() => ((System.Windows.Forms.Timer)Reflect.Field(bar, "marketTimer")).Enabled), "the market connection is not shown");
            // At 150 px into the connection cell the tooltip names the market server; at 40 px the
            // test expects no tooltip at all.
            Assert.Equal("本地行情", desk.Hover(150));
            Assert.Null(desk.Hover(40));

            desk.Ui(() => Reflect.Call(Reflect.Field(bar, "adapter"), "KnReceiveData_OnReceiveMarketDisconnected"));
            Assert.False(desk.Ui(() => ((System.Windows.Forms.Timer)Reflect.Field(bar, "marketTimer")).Enabled));
            object conn = Reflect.Field(bar, "connRectangle");
            // On disconnect the cell swaps its market image for the very disconnect image
            // instance, so the test compares references.
            Assert.Same(Reflect.Field(bar, "disconnectImage"), Reflect.Field(conn, "marketImage"));
            Assert.Equal("行情已断连", desk.Hover(150));
        }

        [Fact]
        public void MessageAreaShowsTheLatestOrderAndThenItsCancel()
        {
            var bar = desk.Bar;
            object area = Reflect.Field(bar, "messageRectangle");
            TradeSession.Instrument("SHFE", "rb", "rb3101", 1);
            // Quote sets the ask at last + 1 = 3601, so the buy limit at 3500 below it rests and
            // can still be cancelled.
            TradeSession.Quote("SHFE", "rb3101", 3600);
            List<int> ids;
            Assert.True(KnTradeApi.KNReqOrderInsert("rb3101", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 1, KNTPriceType.LimitPrice, 3500, 0, out ids));
            Charts.Wait(() => desk.Ui(() => ((KNTOrderField)Reflect.Field(area, "order")).instrumentID == "rb3101"), "the order in the message area");

            int index = 0;
            // The order index arrives asynchronously; 0 means the order has not been assigned one
            // yet.
            Charts.Wait(() => (index = TradeSession.Order(TradeSession.Open(), ids[0]).orderIndex) != 0, "the order's index");
            Assert.True(KnTradeApi.KNReqCancelOrderAction(index));
            Charts.Wait(() => desk.Ui(() => ((KNTOrderField)Reflect.Field(area, "order")).orderStatus == KNTOrderStatus.Canceled), "the cancel in the message area");
            // After the cancel, the area is still in its order mode rather than showing some other
            // message.
            Assert.True(desk.Ui(() => (bool)Reflect.Field(area, "isShowOrder")));
        }

        [Fact]
        public void NoticeRollsInTheTickerAndAClickListsEveryNoticeInItsWindow()
        {
            // the stand-in sent one on login
            Assert.Contains(KnDataCenter.GetNoticeField(), n => n.noticeCentent.StartsWith("账户 " + TradeSession.Account));

            // a new one through the trade API's notice callback
            string text = "交易所通知：" + string.Concat(Enumerable.Repeat("夜盘交易时间调整", 19));
            // The buffer holds '1' at byte 0 and the UTF-8 text from byte 1. The 6-character
            // prefix plus 19 × 8 characters gives 158 CJK characters, or 474 bytes. That ends at
            // byte 474, so the zeroed tail terminates the string inside the 502 bytes.
            var bytes = new byte[502];
            bytes[0] = (byte)'1';
            Encoding.UTF8.GetBytes(text).CopyTo(bytes, 1);
            IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, ptr, bytes.Length);
                // The callback reads from unmanaged memory, so the bytes are copied there; the
                // block is freed only when the whole test has finished.
                KnTradeCallBack.ReceiveRtnNotice(ptr);
                var ticker = (TorriBex.KnRollingLabel.KnRollingLabel)Reflect.Field(desk.Bar, "noticeLabel");
                Charts.Wait(() => desk.Ui(() => ticker.Text) == text, "the notice in the ticker");

                // a click on the ticker opens the list
                var label = (Label)Reflect.Field(ticker, "lblText");
                // The click opens a modal window, which would block a synchronous invoke;
                // OpenModal posts the click and then polls until the window is visible.
                Form window = desk.OpenModal(() => Reflect.Call(label, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0)), f => f is KNNoticeCoentent.KnNoticeCoentnt);
                var shown = desk.Ui(() => (List<string>)Reflect.Field(window, "messageData"));
                // The window lists every notice the data centre holds, in the same order.
                Assert.Equal(KnDataCenter.GetNoticeField().Select(n => n.noticeCentent), shown);
                Assert.Contains(text, shown);

                // each character takes its own width: the long one wraps over the rows its text needs
                Panel panel = desk.Ui(() => (Panel)Reflect.Field(window, "pnlMain"));
                // rowCount stays 0 until the list has been laid out, so the measurement waits for
                // it.
                Charts.Wait(() => desk.Ui(() => (int)Reflect.Field(window, "rowCount")) > 0, "the list to be drawn");
                // Measures each character on its own with the window's font, matching a layout
                // that sizes characters one by one.
                float width = desk.Ui(() =>
                {
                    using (var g = panel.CreateGraphics())
                    {
                        return text.Sum(c => KnFontHelper.CalculateTextSize(g, c.ToString(), ((KnNoticeCoentntStyle)Reflect.Field(window, "style")).foreFont).Width);
                    }
                });
                int rows = desk.Ui(() => (int)Reflect.Field(window, "rowCount"));
                // Each notice is counted as two base rows; the remainder must cover the text's
                // width over the panel's width. For example, 3000 px of text in a 600 px panel
                // needs at least 5 extra rows.
                Assert.True(rows - 2 * shown.Count >= (int)(width / panel.Width), "the long notice is squeezed into " + (rows - 2 * shown.Count) + " extra rows");
                desk.Ui(() => window.Close());
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        [Fact]
        public void AnimationFramesKeepNoBitmapBehind()
        {
            // each tick redraws its panel through a bitmap of the panel's size: 500 ticks that kept
            // them would hold about 30 MB (the connection cell) to 120 MB (the rest of the bar)
            foreach (string tick in new[] { "time_Tick", "tradeTimer_Tick" })
            {
                // Resident memory is compared before and after, because bitmap pixels are not on
                // the managed heap.
                long before = ResidentKB();
                // The 500 ticks run on the window thread, with the bar passed as the sender, just
                // as its timers would fire them.
                desk.Ui(() => { for (int i = 0; i < 500; i++) Reflect.Call(desk.Bar, tick, desk.Bar, EventArgs.Empty); });
                long grown = ResidentKB() - before;
                // The limit of 10000 kB sits well below the 30 to 120 MB that 500 kept frames
                // would take.
                Assert.True(grown < 10000, tick + ": 500 frames kept " + grown + " kB");
            }
        }

        /// <summary>The process's resident memory: the bitmaps' pixels lie outside the managed heap.</summary>
        static long ResidentKB()
        {
            // Reads Linux's /proc status for the current process.
            string line = File.ReadLines("/proc/self/status").First(l => l.StartsWith("VmRSS:"));
            // A line such as "VmRSS:\t  123456 kB" splits into "VmRSS:", "123456" and "kB", so
            // index 1 is the size in kB.
            return long.Parse(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        }

        [Fact]
        public void MarketDisconnectShowsTheToastBottomRightAndItClosesItself()
        {
            // Uses the process-wide disconnect adapter that Build registered, not the bar's own,
            // and calls it from the test thread.
            object adapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERDISCONNECT);
            Reflect.Call(adapter, "KnReceiveData_OnReceiveMarketDisconnected");
            KNDisconnect.KnDisconnect toast = null;
            // The toast runs on its own thread, so its Visible flag is read there through Desk.On.
            Charts.Wait(() => (toast = Desk.Forms().OfType<KNDisconnect.KnDisconnect>().FirstOrDefault(f => f.IsHandleCreated && Desk.On(f, () => f.Visible))) != null, "the toast");

            Assert.StartsWith("行情服务器断开", Desk.On(toast, () => ((Label)Reflect.Field(toast, "labDisconnect")).Text));
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // The toast is placed flush in the bottom-right corner of the primary screen.
            Assert.Equal(new Point(screen.Width - toast.Width, screen.Height - toast.Height), Desk.On(toast, () => toast.Location));
            var timer = (System.Windows.Forms.Timer)Reflect.Field(toast, "timer");
            Assert.True(Desk.On(toast, () => timer.Enabled && timer.Interval == 5000), "the toast does not close after 5 s");
            // its own timer closes it (run short here)
            Desk.On(toast, () => timer.Interval = 50);
            Charts.Wait(() => !Desk.Forms().OfType<KNDisconnect.KnDisconnect>().Any(), "the toast to close");
        }

        [Fact]
        public void FillPopsATipAndACancelAddsItsLineWhileANewOrderOnlySounds()
        {
            KnDataCenter.sysConfig.mTradeTip = 1;     // 窗口提示
            KnDataCenter.sysConfig.mICancelTip = 1;   // 窗口提示
            KnDataCenter.sysConfig.mIOrderTip = 2;    // 声音提示: no sound file ships, so it plays nothing
            TradeSession.Instrument("SHFE", "rb", "rb3102", 1);
            TradeSession.Quote("SHFE", "rb3102", 3600);
            List<int> ids;
            // The limit of 3605 is above the ask of 3601, so the 2 lots fill at once and a fill
            // line appears in the tip.
            Assert.True(KnTradeApi.KNReqOrderInsert("rb3102", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 3605, 0, out ids));
            Form tip = desk.Wait(f => f is KNAfterwardsTip.KnAfterwardsTipFrom);
            var box = (RichTextBox)Reflect.Field(tip, "ritchBoxData");
            Charts.Wait(() => desk.Ui(() => box.Text).Contains("成交 -> 合约：rb3102，方向：买，开平：开仓"), "the fill in the tip");
            Assert.Equal("系统信息", desk.Ui(() => tip.Text));

            // This 3500 order rests below the ask, so it can be cancelled afterwards.
            Assert.True(KnTradeApi.KNReqOrderInsert("rb3102", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 1, KNTPriceType.LimitPrice, 3500, 0, out ids));
            int index = 0;
            Charts.Wait(() => (index = TradeSession.Order(TradeSession.Open(), ids[0]).orderIndex) != 0, "the resting order");
            Assert.True(KnTradeApi.KNReqCancelOrderAction(index));
            // The cancel line is appended to the tip that is already open, not to a new window.
            Charts.Wait(() => desk.Ui(() => box.Text).Contains("撤单 -> 报单编号：" + index + "，合约：rb3102"), "the cancel in the same tip");
            // New orders are set to sound prompts, so none of them adds a line to the tip.
            Assert.DoesNotContain("下单 ->", desk.Ui(() => box.Text));
            Assert.Single(Desk.Forms().OfType<KNAfterwardsTip.KnAfterwardsTipFrom>());
            desk.Ui(() => tip.Close());
        }

        [Fact]
        public void AFillArrivingOnTheTradeThreadWhileTheTipIsOpenIsAddedOnTheTipsThread()
        {
            KnDataCenter.sysConfig.mTradeTip = 1;     // 窗口提示
            // Calls the adapter directly from the test thread, bypassing the trade server.
            var adapter = (ElteRio.FuncAdapter.KnAfterwardsTipAdapter)KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERAFTERWARDSTIP);
            // the trade server's callbacks come on a thread of their own, as this test's is
            adapter.KnReceiveData_OnReceiveTradeDetail(new KNTTradeField { instrumentID = "rb3103", price = 3600, volume = 1 });
            Form tip = desk.Wait(f => f is KNAfterwardsTip.KnAfterwardsTipFrom);
            var box = (RichTextBox)Reflect.Field(tip, "ritchBoxData");
            var writers = new List<int>();
            // The handler is attached on the window thread and records the thread of every later
            // text change; the call returns the window thread's id.
            int ui = desk.Ui(() => { box.TextChanged += (s, e) => writers.Add(Thread.CurrentThread.ManagedThreadId); return Thread.CurrentThread.ManagedThreadId; });
            adapter.KnReceiveData_OnReceiveTradeDetail(new KNTTradeField { instrumentID = "rb3103", price = 3601, volume = 1 });
            Charts.Wait(() => desk.Ui(() => box.Text).Contains("价格：3601"), "the second fill in the tip");
            // Every write to the box must come from the window thread, even though the fill
            // arrived on the test thread.
            Assert.Equal(new[] { ui }, desk.Ui(() => writers.Distinct().ToArray()));
            desk.Ui(() => tip.Close());
        }

        /// <summary>
        /// One window on its own thread holding the status bar, with the toast, notice and tip
        /// plug-ins told to use it as the main window.
        /// </summary>
        public class Desk : IDisposable
        {
            /// <summary>
            /// The window that owns the bar; its thread runs Application.Run until Dispose closes
            /// it.
            /// </summary>
            Form host;
            KnIPlugin barPlugin;
            /// <summary>
            /// Assigned on the window thread inside Build, before the window is shown.
            /// </summary>
            public Control Bar;

            public Desk()
            {
                // Logs in before the bar is built, so the bar starts with the trade connection
                // already up.
                TradeSession.Open();
                var ready = new ManualResetEventSlim();
                Exception failure = null;
                // WinForms needs a single-threaded apartment, and the thread is a background
                // thread so a hung window cannot keep the process alive.
                var ui = new Thread(() =>
                {
                    try
                    {
                        host = Build();
                        host.Shown += (s, e) => ready.Set();
                        Application.Run(host);
                    }
                    catch (Exception ex)
                    {
                        // A failure in Build is stored and signalled too, so the constructor fails
                        // at once instead of waiting out the 20 s.
                        failure = ex;
                        ready.Set();
                    }
                }) { IsBackground = true };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(ready.Wait(20000), "the status bar did not open");
                Assert.Null(failure);
                // The bar creates its connection cell after it has been shown, so the constructor
                // waits for that field as well.
                Charts.Wait(() => Ui(() => Field(Bar, "connRectangle") != null), "the status bar to load");
            }

            Form Build()
            {
                Directory.CreateDirectory("DataConfig");
                // The skin is loaded once per process and reused by every later Build.
                if (KnDataCenter.KnFormSkin == null) KnDataCenter.GetFormSkin(".\\Skin\\Skin1.xml");
                KnFormStyle skin = KnDataCenter.KnFormSkin;
                // the images the login loads for the current skin once the market login completes
                string skinFlag = KnDataCenter.IndividualConfig.SkinFlag.ToString();
                KnImageLayout[] layouts = KnFileHelper.XmlDeserializeFromFile<List<KnImageLayout>>(".\\DataConfig\\ImageLayout.xml").ToArray();
                foreach (KeyValuePair<string, Image> image in KnFileHelper.GetImageBuyLocationBatch(KnFuncHelp.GetImageExpertPath(skinFlag), layouts))
                {
                    // Images are stored under their name with the skin flag appended, the same key
                    // the bar looks them up by.
                    KnDataCenter.AddImageMap(image.Key + skinFlag, image.Value);
                }
                KnPlugins.LoadPlugins();
                var form = new Form { Size = new Size(1280, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };

                // These adapters are process-wide: a plug-in is initialised only if its adapter is
                // missing. The style and this form are still sent every time, so the windows use
                // the current main window.
                if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERDISCONNECT) == null)
                {
                    KnPlugins.GetPlugin("Disconect").Initialize();
                }
                KnAdapters.SendMessage(KnAdapter.ADAPTERDISCONNECT, KnOperMessage.SETDISCONNECTSTYLE, skin.disconnectStyle, form);
                if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERNOTICECOENTNT) == null)
                {
                    KnPlugins.GetPlugin("NoticeCoentnt").Initialize();
                }
                KnAdapters.SendMessage(KnAdapter.ADAPTERNOTICECOENTNT, KnOperMessage.SETNOTICECOENTNT, skin.noticeCoentntStyle);
                if (KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERAFTERWARDSTIP) == null)
                {
                    KnPlugins.GetPlugin("AfterwardsTip").Initialize();
                }
                KnAdapters.SendMessage(KnAdapter.ADAPTERAFTERWARDSTIP, KnOperMessage.SETAFTERWARDSTIPSTYLE, skin.afterwardsTipStyle, form);

                // a bar of its own: the quote-board tests type into the shared one
                barPlugin = KnPlugins.GetNewPlugin("KnBottomStatus");
                barPlugin.Initialize();
                ((KnIAdapter)Field(barPlugin, "adapter")).SendMessage(KnOperMessage.SETBOTTOMSTATUSSTYLE, skin.bottomStatusStyle);
                Bar = (Control)barPlugin.GetControl();
                Bar.Dock = DockStyle.Bottom;
                Bar.Height = 30;
                form.Controls.Add(Bar);
                return form;
            }

            public void Dispose()
            {
                var adapter = (KnIAdapter)Field(barPlugin, "adapter");
                // Unregistering first stops callbacks from reaching a bar that is being torn down.
                KnAdapters.UnregisterAdapter(adapter);
                barPlugin.UnInitialize();
                // Closing the host ends Application.Run, which lets the window thread finish.
                host.BeginInvoke(new Action(() => host.Close()));
            }

            /// <summary>The mouse over the connection cell, that far right of its left edge: the tooltip shown, or null.</summary>
            public string Hover(int x)
            {
                return Ui(() =>
                {
                    var panel = (Panel)Field(Bar, "pnlConnect");
                    // Hovers at cell.Y + 8, a point inside the cell's height.
                    Rectangle cell = (Rectangle)Call(Field(Bar, "connRectangle"), "GetRectangle");
                    // Leaving the panel first resets the tooltip, so each move shows a fresh one
                    // rather than the previous text.
                    Call(panel, "OnMouseLeave", EventArgs.Empty);
                    Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, cell.X + x, cell.Y + 8, 0));
                    // Reads the ToolTip's internal window to see whether a tip is visible, and
                    // what text it shows.
                    var window = (Control)Field((ToolTip)Field(Bar, "toolTip"), "tooltip_window");
                    return window.Visible ? window.Text.Trim() : null;
                });
            }

            /// <summary>Runs an action that opens a modal window and returns that window.</summary>
            public Form OpenModal(Action action, Func<Form, bool> which)
            {
                // Posted with BeginInvoke so the modal loop runs on the window thread while this
                // thread goes on polling.
                host.BeginInvoke(action);
                return Wait(which);
            }

            public Form Wait(Func<Form, bool> which)
            {
                Form found = null;
                // Only visible windows count, so a form that exists but is not yet shown is not
                // returned early.
                Charts.Wait(() => (found = Ui(() => Forms().FirstOrDefault(f => f.Visible && which(f)))) != null, "the window to open");
                return found;
            }

            public void Ui(Action action)
            {
                Ui(() => { action(); return true; });
            }

            public T Ui<T>(Func<T> func)
            {
                return On(host, func);
            }

            /// <summary>Runs on the control's own thread; a thread that stops answering fails the test.</summary>
            public static T On<T>(Control control, Func<T> func)
            {
                // Runs the function directly when already on the control's thread, which avoids
                // deadlocking on itself.
                if (!control.InvokeRequired) return func();
                IAsyncResult done = control.BeginInvoke(func);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (!done.IsCompleted)
                {
                    Assert.True(watch.ElapsedMilliseconds < 10000, "the window stopped answering");
                    // Pumps this thread's own messages while it waits, so windows on the calling
                    // thread keep working. The 10 s limit turns a hung thread into a failed test.
                    Application.DoEvents();
                    Thread.Sleep(2);
                }
                // EndInvoke returns the function's result as an object, which is then cast to T.
                return (T)control.EndInvoke(done);
            }

            /// <summary>The open windows; the toast's own thread may be adding one meanwhile.</summary>
            public static Form[] Forms()
            {
                while (true)
                {
                    try
                    {
                        // Enumeration throws InvalidOperationException if another thread opens or
                        // closes a form meanwhile, so the snapshot is retried until one succeeds.
                        return Application.OpenForms.Cast<Form>().ToArray();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }
    }
}
