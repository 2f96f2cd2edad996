/*
 * Runs the client's login and its version updater as they would run for a user, each in a fresh
 * application domain over a temporary copy of the program's folder, and checks what they show,
 * write and start. ProgramCopy makes the folder copies and runs a body in a new domain with that
 * folder as the current directory, and the body passes its results back as string entries in the
 * domain's data. Script plays clicks and message-box answers from a WinForms timer inside the
 * modal window's message loop. UpdateServer starts a python3 HTTP server on a free loopback port,
 * and its URL is written into the copied AppConfig.xml before the program runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.CacheFile;
using ElteRio.Condition;
using ElteRio.RiskControl;
using ElteRio.TradeApi;
using KNPlugin;
using KnVersion;
using Xunit;

namespace KNClient.Tests
{
    /// <summary>
    /// The program's start and its version check and updater. The login and
    /// the updater each run as a program of their own: in an application domain of their own,
    /// over their own copy of the program's folder (so the stand-in libraries they load keep
    /// their state apart from the trade session the other tests share), with that folder as the
    /// current directory, as Program.Main and the updater's Main set it.
    /// </summary>
    [Collection("TradeServer")]
    public class StartAndUpdateTests : IDisposable
    {
        /// <summary>
        /// The newest version the update server's stub root lists: the version check must find it
        /// last in the answer's data, and the updater must list it and install or ignore it.
        /// </summary>
        const string Served = "2.4.0.0";

        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so every folder a
        /// test copied is deleted once that test ends.
        /// </summary>
        public void Dispose()
        {
            ProgramCopy.RemoveAll();
        }

        [Fact]
        public void LoginRefusesAWrongPasswordOnTheFormThenLogsInAndReturnsOK()
        {
            // FreePort hands back a port that nothing listens on once it returns, so this login
            // starts with no update server answering its version check.
            string dir = ProgramCopy.Make("start", "http://127.0.0.1:" + ProgramCopy.FreePort() + "/");
            // Both the domain's base folder and the current directory are the copy, so the login
            // loads the copy's libraries and reads the copy's config through its relative paths.
            var result = ProgramCopy.Run(dir, dir, LoginDomain.StartPath);

            Assert.True(result.Get("failure") == null, result.Get("failure"));
            // A refused login must leave the form shown with DialogResult still None, so
            // ShowDialog has not returned yet.
            Assert.Equal("交易登陆： 账号或密码错误", result.Get("refusedStatus"));
            Assert.Equal("True", result.Get("refusedVisible"));
            Assert.Equal("None", result.Get("refusedResult"));
            // Only the second attempt, with the right password, ends the dialog with OK, and after
            // that the main plug-ins must have been loaded.
            Assert.Equal("OK", result.Get("dialogResult"));
            Assert.Equal("True", result.Get("mainPluginsLoaded"));
        }

        [Fact]
        public void VersionCheckFindsTheServedVersionAndStartsTheUpdater()
        {
            using (var server = UpdateServer.Start(UpdateServer.StubRoot))
            {
                // The check reads its config at ".\Config\AppConfig.xml", a path relative to the
                // current directory, so the process-wide current directory points at the copy for
                // the call and is restored afterwards even if the call throws.
                string dir = ProgramCopy.Make("check", server.Url);
                KnVersionResult found = null;
                string previous = Environment.CurrentDirectory;
                Environment.CurrentDirectory = dir;
                try
                {
                    // as KnLogin's background thread runs it
                    KnVersionRequest.KnVerifyVersion(".\\Config\\AppConfig.xml", ref found, true);
                }
                finally
                {
                    Environment.CurrentDirectory = previous;
                }
                // The check records the updater it started in the copy's updatepid.config;
                // UpdaterStarted gives null when that file or its "update:" line is missing, and
                // the assert below then fails.
                Process updater = ProgramCopy.UpdaterStarted(dir);
                try
                {
                    // The answer must carry status "201", the served version as the last entry of
                    // its data, and an empty minVersion, and it must also be saved to
                    // update.config.
                    Assert.Equal("201", found.status);
                    Assert.Equal(Served, found.data.Last().version);
                    Assert.Equal(string.Empty, found.minVersion);
                    Assert.Contains(Served, File.ReadAllText(Path.Combine(dir, "update.config")));
                    Assert.NotNull(updater);
                    // The updater's command line is read from /proc, so this check needs Linux,
                    // and it passes only once the process runs KnVersionUpdate.exe.
                    TradeSession.WaitUntil(() => File.ReadAllText("/proc/" + updater.Id + "/cmdline").Contains("KnVersionUpdate.exe"), "the updater program");
                }
                finally
                {
                    // The updater is killed whatever the asserts found, so it never outlives the
                    // test and its folder.
                    if (updater != null && !updater.HasExited) updater.Kill();
                }
            }
        }

        [Fact]
        public void UpgradeListsTheServedVersionAndReplacesTheFilesItNames()
        {
            using (var server = UpdateServer.Start(UpdateServer.StubRoot))
            {
                string dir = ProgramCopy.Make("upgrade", server.Url);
                // The old notes let the test see that the upgrade overwrote this file with the
                // served copy.
                File.WriteAllText(Path.Combine(dir, "ReleaseNotes.txt"), "old notes");
                server.WriteAnswer(dir, "2.3.0.0");

                // The base folder is the test output, where KnVersionUpdate.exe is loaded from,
                // while the current directory is the copy, the folder the updater rewrites.
                var result = ProgramCopy.Run(ProgramCopy.TestDir, dir, UpdaterDomain.Upgrade);

                Assert.True(result.Get("failure") == null, result.Get("failure"));
                Assert.Equal(Served, result.Get("listed"));
                // This is the text of the box shown after a successful upgrade; the script answers
                // it Cancel, so the updater is left to close without anything else being started.
                Assert.Equal("升级成功，启动登陆？", result.Get("asked"));
                // The notes must now match, byte for byte as text, the file the server holds under
                // files/2.4.0.0.
                Assert.Equal(File.ReadAllText(Path.Combine(UpdateServer.StubRoot, "files", Served, "ReleaseNotes.txt")), File.ReadAllText(Path.Combine(dir, "ReleaseNotes.txt")));
                Assert.Equal(Served, ProgramCopy.Config(dir, "Version"));
                // After an upgrade the saved answer and the download folder must both be gone.
                Assert.False(File.Exists(Path.Combine(dir, "update.config")));
                Assert.False(Directory.Exists(Path.Combine(dir, "update")));
            }
        }

        [Fact]
        public void IgnoreRecordsTheIgnoredVersionAndReplacesNothing()
        {
            using (var server = UpdateServer.Start(UpdateServer.StubRoot))
            {
                string dir = ProgramCopy.Make("ignore", server.Url);
                // The same saved answer as in the upgrade test, so the only difference is the
                // button the script presses.
                server.WriteAnswer(dir, "2.3.0.0");

                var result = ProgramCopy.Run(ProgramCopy.TestDir, dir, UpdaterDomain.Ignore);

                Assert.True(result.Get("failure") == null, result.Get("failure"));
                Assert.Equal("是否确定执行忽略操作？", result.Get("asked"));
                Assert.Equal(Served, ProgramCopy.Config(dir, "IgnoreVersion"));
                Assert.Equal("2.3.0.0", ProgramCopy.Config(dir, "Version"));
                Assert.False(File.Exists(Path.Combine(dir, "ReleaseNotes.txt")));
                Assert.False(File.Exists(Path.Combine(dir, "update.config")));
            }
        }

        [Fact]
        public void TheUpdatersMessageBoxButtonIsFilledInItsStylesColour()
        {
            // No folder copy is made: the message box reads nothing from the current directory, so
            // the test output serves as both the base folder and the current directory.
            var result = ProgramCopy.Run(ProgramCopy.TestDir, ProgramCopy.TestDir, UpdaterDomain.ButtonFill);

            Assert.True(result.Get("failure") == null, result.Get("failure"));
            // Both values are ARGB integers as text, so the pixel painted inside the button must
            // have exactly the colour of its style's ButtonBackColor.
            Assert.Equal(result.Get("style"), result.Get("fill"));
        }

        [Fact]
        public void AnOpenedRowDrawsItsNotesAsWideAsTheirText()
        {
            using (var server = UpdateServer.Start(UpdateServer.StubRoot))
            {
                string dir = ProgramCopy.Make("notes", server.Url);
                server.WriteAnswer(dir, "2.3.0.0");

                // Notes compares the ink width of the longest note line as the row draws it with
                // the width of that line drawn in one DrawString call.
                var result = ProgramCopy.Run(ProgramCopy.TestDir, dir, UpdaterDomain.Notes);

                Assert.True(result.Get("failure") == null, result.Get("failure"));
                // At least three lines are needed, so the longest line sits below other lines and
                // the row offsets in Notes are put to use.
                Assert.True(result.Get("notes").Split('\n').Length > 2, result.Get("notes"));
                // characters drawn on top of each other make the line narrower than the text drawn whole
                Assert.True(int.Parse(result.Get("drawn")) >= 0.9 * int.Parse(result.Get("whole")), result.Get("drawn") + " < " + result.Get("whole"));
            }
        }

        [Fact]
        public void ProgressRedrawsOfARowKeepNoDrawingObjectsBehind()
        {
            using (var server = UpdateServer.Start(UpdateServer.StubRoot))
            {
                string dir = ProgramCopy.Make("progress", server.Url);
                server.WriteAnswer(dir, "2.3.0.0");

                // Progress measures how much the resident memory grows over 2000 progress redraws
                // of one row.
                var result = ProgramCopy.Run(ProgramCopy.TestDir, dir, UpdaterDomain.Progress);

                Assert.True(result.Get("failure") == null, result.Get("failure"));
                // each redraw that kept its screen graphics, brushes and pen held about 3.5 kB
                Assert.True(int.Parse(result.Get("grown")) < 4000, "2000 progress redraws kept " + result.Get("grown") + " kB");
            }
        }

        [Fact]
        public void AMinVersionInTheAnswerBlocksLoginEvenWhenTheVersionIsIgnored()
        {
            // The stub root is copied so that the manifest can be rewritten without touching the
            // repository's files.
            string root = ProgramCopy.NewDir("manifest");
            ProgramCopy.CopyDir(UpdateServer.StubRoot, root);
            string manifest = Path.Combine(root, "manifest.json");
            // The regular expression sets whatever minVersion value the manifest holds to the
            // served version, so the client's own version falls below the minimum the server
            // requires.
            File.WriteAllText(manifest, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(manifest), "\"minVersion\":\\s*\"[^\"]*\"", "\"minVersion\": \"" + Served + "\""));
            using (var server = UpdateServer.Start(root))
            {
                string dir = ProgramCopy.Make("minversion", server.Url);
                // With the served version ignored, only the minVersion rule can still stop the
                // login.
                ProgramCopy.SetConfig(dir, "IgnoreVersion", Served);

                var result = ProgramCopy.Run(dir, dir, LoginDomain.BlockedByMinVersion);

                Assert.True(result.Get("failure") == null, result.Get("failure"));
                Assert.Equal(Served, result.Get("minVersion"));
                Assert.Equal("当前程序版本小于程序启动最低要求，请完成升级程序后再登陆！", result.Get("shown"));
                // "False" means no trade-login reply arrived and the status never showed the
                // start-of-login text within the script's 300 ms wait.
                Assert.Equal("False", result.Get("loginSent"));
                // A blocked login must not save the server's answer for the updater.
                Assert.False(File.Exists(Path.Combine(dir, "update.config")));
            }
        }

        [Fact]
        public void MarketLoginReachesFullProgressWithTheLastInstrumentReplyEvenWhenThatProductHasNone()
        {
            // the market server's answers as its callbacks pass them on: the instruments of a
            // product come in two replies (product classes 1 and 3) under the product's request ID
            var adapter = new ElteRio.MarketAdapter.KnLoginAdapter();
            // Each login status the adapter reports is kept, so the test can see whether 100 has
            // arrived yet and which value came last.
            var statuses = new List<double>();
            adapter.OnReceiveLoginStatus += (status, message) => statuses.Add(status);
            // The adapter is disposed in the finally block even when an assert fails.
            adapter.Start();
            try
            {
                // The exchange list arrives under request 0; the products the adapter asks for
                // next are keyed by the request IDs it keeps in reqExchange and reqProduct.
                KnReceiveData.PushExchangeInfo(new[] { new KNDtSrvExchangeField { szExchangeID = "SHFE", tag = "" } }, 0);
                // Single() also requires that exactly one exchange request is open.
                int exchangeRequest = ((Dictionary<int, string>)Reflect.Field(adapter, "reqExchange")).Keys.Single();
                KnReceiveData.PushProductInfo(new[]
                {
                    new KNDtSrvProductField { szExchangeID = "SHFE", szProductID = "rb", tag = "" },
                    new KNDtSrvProductField { szExchangeID = "SHFE", szProductID = "wr", tag = "" }
                }, exchangeRequest);
                // The dictionary is inverted from request ID to product into product to request
                // ID, so each instrument reply can be sent under its product's request.
                var products = ((Dictionary<int, string>)Reflect.Field(adapter, "reqProduct")).ToDictionary(p => p.Value, p => p.Key);
                // rb gets its two replies: one with rb2910 and one empty.
                KnReceiveData.PushInstrumentInfo(new[] { new KNInstrumentField { szExchangeID = "SHFE", szProductID = "rb", szInstrumentID = "rb2910" } }, products["rb"]);
                KnReceiveData.PushInstrumentInfo(new KNInstrumentField[0], products["rb"]);
                // wr has had only one of its two replies, so the status must stay below 100 here.
                KnReceiveData.PushInstrumentInfo(new KNInstrumentField[0], products["wr"]);
                Assert.DoesNotContain(100.0, statuses);

                // wr, the last product asked, has no instruments
                KnReceiveData.PushInstrumentInfo(new KNInstrumentField[0], products["wr"]);
                // The empty second reply of wr, the last product asked, must still lift the status
                // to 100.
                Assert.Equal(100.0, statuses.Last());
            }
            finally
            {
                adapter.Dispose();
            }
        }
    }

    /// <summary>The login, in its own domain: Program.Main's start, then the login plug-in.</summary>
    static class LoginDomain
    {
        /// <summary>
        /// Waits until the server list is filled in, logs in with a wrong password, keeps how the
        /// form looks while refused, waits for the login button to come back, then logs in with the
        /// right one; the script gives up after 20 s.
        /// </summary>
        public static void StartPath()
        {
            Form login = Start();
            var script = new Script(login, 20000);
            // The funds lists are only filled in after the login has read the server hosts, so
            // typing earlier could find nothing to log in to.
            script.Wait("the server lists", () => Field<ComboBox>(login, "cmbTradingFunds").Text == "LocalTrade" && Field<ComboBox>(login, "cmbMarketFunds").Items.Count > 0)
                .Do(() => Type(login, "10001", "654321"))
                .Wait("the refusal", () => Field<Label>(login, "lblStatus").Text.Contains("错误"))
                .Do(() =>
                {
                    Script.Put("refusedStatus", Field<Label>(login, "lblStatus").Text);
                    Script.Put("refusedVisible", login.Visible.ToString());
                    Script.Put("refusedResult", login.DialogResult.ToString());
                })
                .Wait("the form to take input again", () => Field<Control>(login, "btnTradingLogin").Enabled)
                .Do(() => Type(login, "10001", "123456"));
            // ShowDialog returns only when the login form closes itself after a successful login
            // or a Fail aborts it.
            Script.Put("dialogResult", script.ShowDialog().ToString());
            // A null plug-in means the successful login did not load the main window's plug-ins.
            Script.Put("mainPluginsLoaded", (KnPlugins.GetPlugin("KnMarketGrid") != null).ToString());
        }

        public static void BlockedByMinVersion()
        {
            // The login goes on to be refused by the minimum version: the script waits for the
            // version answer, clicks login, answers the box OK, then records what happened and
            // closes the form.
            Form login = Start();
            bool sent = false;
            // This handler runs on any trade-login reply; sent stays false if the blocked login
            // never reached the server.
            KnReceiveData.OnReceiveTradeLogin += (l, r) => sent = true;
            var script = new Script(login, 10000);
            // KnDataCenter.version is set when the background version check has an answer, and the
            // click has to come after it so that the check can take effect.
            script.Wait("the version check", () => KnDataCenter.version != null && Field<ComboBox>(login, "cmbTradingFunds").Text == "LocalTrade")
                .Do(() => Type(login, "10001", "123456"))
                .Answer("shown", DialogResult.OK)
                .Do(() => Thread.Sleep(300))
                .Do(() =>
                {
                    Script.Put("minVersion", KnDataCenter.version.minVersion);
                    Script.Put("loginSent", (sent || Field<Label>(login, "lblStatus").Text.Contains("开始登陆")).ToString());
                    login.Close();
                });
            script.ShowDialog();
        }

        /// <summary>Program.Main up to the login window.</summary>
        static Form Start()
        {
            // This reads the config through a relative path, so Start works only with the current
            // directory set to a program copy, as ProgramCopy.Run sets it.
            KnDataCenter.AppConfig = KnFileHelper.XmlDeserializeFromFile<KnAppConfig>(".\\Config\\AppConfig.xml");
            KnDataCenter.IndividualConfig = new KnIndividualConfig();
            KnDataCenter.sysConfig = new KnSystemParams();
            // The data threads are background threads, so they do not keep the domain's process
            // alive when a test ends.
            KnMsCallback.tSyncData = new Thread(KnMsCallback.SyncMdServerData) { IsBackground = true };
            KnMsCallback.tSyncData.Start();
            KnTradeCallBack.tSyncData = new Thread(KnTradeCallBack.SyncTradeServerData) { IsBackground = true };
            KnTradeCallBack.tSyncData.Start();
            KnTradeCallBack.tSyncStatusData = new Thread(KnTradeCallBack.SyncStatusSendData) { IsBackground = true };
            KnTradeCallBack.tSyncStatusData.Start();
            KnMsApi.InitHandle();
            KnTradeApi.InitTradeApi();
            KnRiskControlCenter.BindRiskCenterEvent();
            KnConditionCenter.BindConditionCenterEvent();
            KnConditionCenter.StartConditionCenter();
            KnCacheCenter.StartCacheCenter();
            KnDataCenter.LoadJsonHostBuffer();

            // The KnLogin plug-in must be loaded and initialised before GetControl, and that
            // control is the login window the scripts drive.
            KnPlugins.LoadLoginPlugins();
            KnIPlugin plugin = KnPlugins.GetPlugin("KnLogin");
            plugin.Initialize();
            return (Form)plugin.GetControl();
        }

        /// <summary>Types the account and password and clicks the trading login button.</summary>
        static void Type(Form login, string account, string password)
        {
            // The text is set straight on the fields, and the click then goes through OnMouseClick
            // the way a real click arrives.
            Field<Control>(login, "txtTradingId").Text = account;
            Field<Control>(login, "txtTradingPassword").Text = password;
            Script.Click(Field<Control>(login, "btnTradingLogin"));
        }

        static T Field<T>(object owner, string name) where T : class
        {
            // GetField returns null for a name the form does not have, and GetValue on it then
            // throws, which ends the script with a failure.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }

    /// <summary>The updater program KnVersionUpdate.exe, in its own domain.</summary>
    static class UpdaterDomain
    {
        /// <summary>
        /// After the version list appears, this records its keys, clicks Upgrade and answers the
        /// box asked after the upgrade with Cancel.
        /// </summary>
        public static void Upgrade()
        {
            Form window = Open();
            new Script(window, 10000)
                .Wait("the version list", () => Listed(window) != null)
                .Do(() => Script.Put("listed", Listed(window)))
                .Do(() => Script.Click(Field(window, "btnUpgrade")))
                .Answer("asked", DialogResult.Cancel)
                .ShowDialog();
        }

        public static void Ignore()
        {
            // Clicks Ignore once the list is shown and confirms the box that asks with OK.
            Form window = Open();
            new Script(window, 10000)
                .Wait("the version list", () => Listed(window) != null)
                .Do(() => Script.Click(Field(window, "btnIgnore")))
                .Answer("asked", DialogResult.OK)
                .ShowDialog();
        }

        /// <summary>The OK button of the message box the updater asks with, as it paints, beside its style's fill.</summary>
        public static void ButtonFill()
        {
            // The exe is loaded from the domain's base folder, the test output in these tests, not
            // from the current directory.
            Assembly updater = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KnVersionUpdate.exe"));
            var box = (Form)Activator.CreateInstance(updater.GetType("KnVersionUpdate.KnVersionMessageBox.KnMessageBox"));
            // IniView sets up the box's text, title, buttons and icon; button1 is the button it
            // shows.
            Reflect.Call(box, "IniView", "text", "title", MessageBoxButtons.OK, MessageBoxIcon.Question);
            var button = (Control)Reflect.Field(box, "button1");
            Script.Put("style", ((Color)Reflect.Property(Reflect.Field(button, "buttonStyle"), "ButtonBackColor")).ToArgb().ToString());
            using (var bitmap = new Bitmap(button.Width, button.Height))
            {
                // The button's own Draw paints onto a bitmap the size of the button, so no window
                // is needed.
                using (Graphics g = Graphics.FromImage(bitmap)) Reflect.Call(button, "Draw", g);
                // The pixel is taken 4 px in from the left and halfway down, inside the button's
                // edge and clear of its text.
                Script.Put("fill", bitmap.GetPixel(4, button.Height / 2).ToArgb().ToString());
            }
            box.Dispose();
        }

        /// <summary>
        /// Opens the first row as its header's click does, draws its notes, and keeps the ink width
        /// of the longest line beside that of the line drawn whole in the notes' font and colours.
        /// </summary>
        public static void Notes()
        {
            Form window = Open();
            new Script(window, 10000)
                .Wait("the version list", () => Listed(window) != null)
                .Do(() =>
                {
                    // SetContentShow opens the row as a click on its header would, so that
                    // pnlContent has its size and DrawContent draws the notes.
                    object row = Rows(window).Values.Cast<object>().First();
                    Reflect.Call(row, "SetContentShow");
                    object style = Reflect.Field(row, "style");
                    int rowHeight = (int)Reflect.Property(style, "ContentRowHeight");
                    string notes = (string)Reflect.Field(Reflect.Field(row, "versionItem"), "content");
                    string[] lines = notes.Split('\n');
                    // This is the index of the first line with the greatest length; for lines "a",
                    // "bcd", "ef" it is 1.
                    int longest = Array.IndexOf(lines, lines.OrderByDescending(l => l.Length).First());
                    var panel = (Control)Reflect.Field(row, "pnlContent");
                    using (var drawn = new Bitmap(panel.Width, panel.Height))
                    using (var whole = new Bitmap(panel.Width, panel.Height))
                    {
                        // The row draws its notes the way it paints them; the second bitmap gets
                        // only the longest line, drawn in one call with the same font and colours.
                        using (Graphics g = Graphics.FromImage(drawn)) Reflect.Call(row, "DrawContent", g);
                        using (Graphics g = Graphics.FromImage(whole))
                        {
                            g.Clear((Color)Reflect.Property(style, "ContentBackColor"));
                            g.DrawString(lines[longest], (Font)Reflect.Property(style, "ContentFont"), new SolidBrush((Color)Reflect.Property(style, "ContentForeColor")), 1, 1);
                        }
                        Script.Put("notes", notes);
                        // In the row's drawing, line k sits between y = 5 + k × rowHeight and 5 +
                        // (k + 1) × rowHeight; for a height of 20 and k = 2 that is rows 45 to 65.
                        Script.Put("drawn", Ink(drawn, 5 + longest * rowHeight, 5 + (longest + 1) * rowHeight));
                        // The line drawn at y = 1 lies between rows 1 and rowHeight + 1.
                        Script.Put("whole", Ink(whole, 1, rowHeight + 1));
                    }
                })
                .Do(() => window.Close())
                .Answer("closing", DialogResult.OK)
                .ShowDialog();
        }

        /// <summary>Redraws the first row's header for 2000 progress steps, as a download reports them, and keeps the memory the process grew by.</summary>
        public static void Progress()
        {
            Form window = Open();
            new Script(window, 10000)
                .Wait("the version list", () => Listed(window) != null)
                .Do(() =>
                {
                    object row = Rows(window).Values.Cast<object>().First();
                    // 200 redraws run before the first reading, so memory the first redraws set up
                    // once is not counted as growth.
                    for (int i = 0; i < 200; i++) Reflect.Call(row, "SetProgress", (double)(i % 100));
                    long before = ResidentKB();
                    for (int i = 0; i < 2000; i++) Reflect.Call(row, "SetProgress", (double)(i % 100));
                    // ResidentKB counts in kB, so 2000 redraws keeping 3.5 kB each would show as
                    // about 7000, against the bound of 4000 in the test.
                    Script.Put("grown", (ResidentKB() - before).ToString());
                })
                .Do(() => window.Close())
                .Answer("closing", DialogResult.OK)
                .ShowDialog();
        }

        /// <summary>The process's resident memory: the drawing objects lie outside the managed heap.</summary>
        static long ResidentKB()
        {
            // The VmRSS line reads like "VmRSS:   123456 kB": the second token is the number and
            // the unit is always kB, and the line exists only on Linux.
            string line = File.ReadLines("/proc/self/status").First(l => l.StartsWith("VmRSS:"));
            return long.Parse(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        }

        /// <summary>The width of the dark pixels between rows top and bottom, inside the border.</summary>
        static string Ink(Bitmap bitmap, int top, int bottom)
        {
            // If no pixel is dark, left stays int.MaxValue and right stays -1, so the width comes
            // out as -2147483647 and the test's lower bound fails.
            int left = int.MaxValue, right = -1;
            // The last row and column are left out, and so is column 0, so a border drawn at the
            // bitmap's edge does not count as ink.
            for (int y = top; y < Math.Min(bottom, bitmap.Height - 1); y++)
            {
                for (int x = 1; x < bitmap.Width - 1; x++)
                {
                    // Any pixel whose red channel is 200 or more counts as background; everything
                    // darker counts as ink.
                    if (bitmap.GetPixel(x, y).R >= 200) continue;
                    left = Math.Min(left, x);
                    right = Math.Max(right, x);
                }
            }
            return (right - left + 1).ToString();
        }

        static Form Open()
        {
            Assembly updater = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KnVersionUpdate.exe"));
            // Creating KnNewVersion starts the updater's window, which fills its grid from
            // update.config in the current directory.
            return (Form)Activator.CreateInstance(updater.GetType("KnVersionUpdate.KnNewVersion"));
        }

        static System.Collections.IDictionary Rows(Form window)
        {
            object grid = Field(window, "knVersionGrid1");
            // The grid keeps its rows in versionGridItems, keyed by version strings, as Listed
            // reads them.
            return (System.Collections.IDictionary)grid.GetType().GetField("versionGridItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid);
        }

        static string Listed(Form window)
        {
            var rows = Rows(window);
            // While no rows exist this gives null, which keeps the scripts' "version list" waits
            // going.
            return rows.Count == 0 ? null : string.Join(",", rows.Keys.Cast<string>());
        }

        static Control Field(Form window, string name)
        {
            return (Control)window.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }
    }

    /// <summary>
    /// Plays a user's steps on a modal window from inside its message loop (a timer), the way the
    /// user's clicks arrive, and answers the message boxes it opens. Results go to the domain's data.
    /// </summary>
    class Script
    {
        /// <summary>
        /// The window the script runs ShowDialog on; every step runs inside its message loop or
        /// inside that of a box it opens.
        /// </summary>
        readonly Form form;
        readonly int milliseconds;
        /// <summary>
        /// steps and names stay the same length: a Wait step has a name and returns its condition,
        /// while a Do step has a null name and always returns true.
        /// </summary>
        readonly List<Func<bool>> steps = new List<Func<bool>>();
        readonly List<string> names = new List<string>();
        /// <summary>
        /// The index of the next step to run; Fail sets it to steps.Count so that no later tick
        /// runs anything.
        /// </summary>
        int at;
        /// <summary>
        /// Set once ShowDialog has returned, so Schedule makes no more timers.
        /// </summary>
        bool finished;
        Stopwatch watch;

        public Script(Form form, int milliseconds)
        {
            this.form = form;
            this.milliseconds = milliseconds;
        }

        public static void Put(string key, string value)
        {
            // The values go to the current domain's data, where the test reads them after
            // DoCallBack through ProgramCopy.Get.
            AppDomain.CurrentDomain.SetData(key, value);
        }

        public static void Click(Control control)
        {
            // OnMouseClick is protected, so it is called by reflection with a left click at the
            // control's centre; this raises MouseClick, not Click.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, control.Width / 2, control.Height / 2, 0) });
        }

        public Script Wait(string what, Func<bool> condition)
        {
            names.Add(what);
            steps.Add(condition);
            return this;
        }

        public Script Do(Action action)
        {
            names.Add(null);
            // The action is wrapped as a step that always succeeds, so a Do step never holds the
            // script back.
            steps.Add(() => { action(); return true; });
            return this;
        }

        /// <summary>Waits for the program's message box, keeps its text under key and answers it.</summary>
        public Script Answer(string key, DialogResult answer)
        {
            Form box = null;
            // The box is found among the open forms by its type name and must be visible; the
            // matching form is kept for the next step.
            Wait("a message box", () => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "KnMessageBox" && f.Visible)) != null);
            return Do(() =>
            {
                // The text is read from the box's showText field and kept under key; setting
                // DialogResult then closes the modal box.
                Put(key, (string)box.GetType().GetField("showText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = answer;
            });
        }

        public DialogResult ShowDialog()
        {
            watch = Stopwatch.StartNew();
            // Exceptions thrown on the UI thread while the dialog runs are recorded as the failure
            // instead of ending the domain.
            Application.ThreadException += (s, e) => Fail(e.Exception.ToString());
            // The first timer has to be set before ShowDialog, because ShowDialog does not return
            // until the window closes.
            Schedule();
            DialogResult result = form.ShowDialog();
            finished = true;
            // A window that closed with steps still left counts as a failure unless one is already
            // recorded, and a nameless Do step is reported by its index.
            if (at < steps.Count && AppDomain.CurrentDomain.GetData("failure") == null)
            {
                Put("failure", "the window closed before " + (names[at] ?? "step " + at));
            }
            return result;
        }

        /// <summary>
        /// Each tick is a timer of its own, set before the step runs: a step that opens a modal box
        /// (or pumps messages) gets the next tick inside that box's loop, and it goes on from the
        /// next step, so the index moves before an action runs.
        /// </summary>
        void Schedule()
        {
            if (finished) return;
            // A new timer is made for each tick, so the timer that comes next belongs to whichever
            // message loop is running when it is set.
            var timer = new System.Windows.Forms.Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                // The next tick is set before the steps run, so a step that opens a modal box
                // still gets ticks while that box is open.
                Schedule();
                try
                {
                    while (at < steps.Count)
                    {
                        int i = at;
                        // A Do step moves the index before it runs: if it opens a box, the next
                        // tick carries on from the step after it instead of running it again.
                        if (names[i] == null) at++;
                        // A Wait whose condition is false stops this tick, and the condition is
                        // tried again on the next tick 20 ms later.
                        if (!steps[i]()) break;
                        if (names[i] != null) at++;
                    }
                    // Time counts from ShowDialog, so the limit covers the whole script, not each
                    // step.
                    if (at < steps.Count && watch.ElapsedMilliseconds > milliseconds)
                    {
                        Fail("timed out waiting for " + names[at]);
                    }
                }
                catch (Exception ex)
                {
                    Fail(ex.ToString());
                }
            };
            timer.Start();
        }

        void Fail(string why)
        {
            // Only the first failure is kept, so errors that follow from it do not hide its cause.
            if (AppDomain.CurrentDomain.GetData("failure") == null) Put("failure", why);
            at = steps.Count;
            // Modal forms are aborted from the last opened back, so a message box closes before
            // the window under it.
            foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList())
            {
                if (open.Modal) open.DialogResult = DialogResult.Abort;
            }
        }
    }

    /// <summary>A copy of the program's folder (the test output holds it) to run one program in.</summary>
    static class ProgramCopy
    {
        public static string TestDir
        {
            // The test output folder, which holds the program's files and is copied for each run.
            get { return Path.GetDirectoryName(typeof(ProgramCopy).Assembly.Location); }
        }

        /// <summary>
        /// The folders made so far by any test, kept until RemoveAll deletes them.
        /// </summary>
        static readonly List<string> made = new List<string>();

        public static string NewDir(string tag)
        {
            // A random name under the temp folder, so that tests sharing a tag still get folders
            // of their own.
            string dir = Path.Combine(Path.GetTempPath(), "kn-" + tag + "-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            made.Add(dir);
            return dir;
        }

        public static void RemoveAll()
        {
            foreach (string dir in made)
            {
                // Only IOException is swallowed, so a folder still in use stays behind without
                // failing the test.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
            made.Clear();
        }

        /// <summary>The program's folder with its update server set to updateServer.</summary>
        public static string Make(string tag, string updateServer)
        {
            string dir = NewDir(tag);
            CopyDir(TestDir, dir);
            // the build makes these folders beside the exe; the test output gets only files
            Directory.CreateDirectory(Path.Combine(dir, "DataConfig"));
            Directory.CreateDirectory(Path.Combine(dir, "本地配置", "系统账户"));
            // AppConfig.xml in the copy must already have an UpdateServer node, or SetConfig
            // throws.
            SetConfig(dir, "UpdateServer", updateServer);
            return dir;
        }

        public static void CopyDir(string from, string to)
        {
            foreach (string sub in Directory.GetDirectories(from))
            {
                string name = Path.GetFileName(sub);
                // Logs, downloads, cache data and the saved update state are not copied, so each
                // copy starts without an earlier run's answer or updater.
                if (name == "Log" || name == "update" || name == "CacheData") continue;
                Directory.CreateDirectory(Path.Combine(to, name));
                CopyDir(sub, Path.Combine(to, name));
            }
            foreach (string file in Directory.GetFiles(from))
            {
                string name = Path.GetFileName(file);
                if (name == "update.config" || name == "updatepid.config") continue;
                File.Copy(file, Path.Combine(to, name), true);
            }
        }

        public static void SetConfig(string dir, string node, string value)
        {
            string path = Path.Combine(dir, "Config", "AppConfig.xml");
            var doc = new XmlDocument();
            doc.Load(path);
            // The node is looked up directly under the KnAppConfig root; a missing node makes
            // SelectSingleNode return null and the assignment throw.
            doc.SelectSingleNode("KnAppConfig/" + node).InnerText = value;
            doc.Save(path);
        }

        public static string Config(string dir, string node)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "Config", "AppConfig.xml"));
            // The value is trimmed, so whitespace around it in the XML does not affect the
            // comparisons.
            return doc.SelectSingleNode("KnAppConfig/" + node).InnerText.Trim();
        }

        public static int FreePort()
        {
            // Port 0 asks the system for any free loopback port; the listener is stopped again so
            // that the program or the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The updater process the version check started, from its updatepid.config.</summary>
        public static Process UpdaterStarted(string dir)
        {
            string pids = Path.Combine(dir, "updatepid.config");
            if (!File.Exists(pids)) return null;
            // The file holds lines of the form "update:<pid>"; only the first such line is used.
            string line = File.ReadAllLines(pids).FirstOrDefault(l => l.StartsWith("update:"));
            return line == null ? null : Process.GetProcessById(int.Parse(line.Substring("update:".Length)));
        }

        /// <summary>
        /// Runs body in a new domain whose base folder is appBase, with workDir as the current
        /// directory, and hands back what it put in the domain's data.
        /// </summary>
        public static AppDomain Run(string appBase, string workDir, CrossAppDomainDelegate body)
        {
            // The domain is named after the copy, and it reads the test assembly's .config file
            // from appBase as its own configuration.
            AppDomain domain = AppDomain.CreateDomain(Path.GetFileName(workDir), null, new AppDomainSetup
            {
                ApplicationBase = appBase,
                ConfigurationFile = Path.Combine(appBase, Path.GetFileName(typeof(ProgramCopy).Assembly.Location) + ".config")
            });
            string previous = Environment.CurrentDirectory;
            // The current directory belongs to the whole process, so it is set only while the body
            // runs and is put back afterwards.
            Environment.CurrentDirectory = workDir;
            try
            {
                domain.DoCallBack(body);
            }
            catch (Exception ex)
            {
                // An exception out of the body is stored as the failure, so tests read it like any
                // other result.
                domain.SetData("failure", ex.ToString());
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
            // The domain is not unloaded: the test still reads its data through Get afterwards.
            return domain;
        }

        public static string Get(this AppDomain domain, string key)
        {
            return (string)domain.GetData(key);
        }
    }

    /// <summary>The update-server stand-in (stubs/update_server.py) on a free loopback port.</summary>
    sealed class UpdateServer : IDisposable
    {
        public static string StubRoot
        {
            get
            {
                // the repository's stubs/, above the test output (tests/KNClient.Tests/bin/Debug)
                string dir = ProgramCopy.TestDir;
                while (dir != null && !File.Exists(Path.Combine(dir, "stubs", "update_server.py"))) dir = Path.GetDirectoryName(dir);
                // If no folder above the test output has stubs/update_server.py, the path falls
                // back to one relative to the current directory.
                return Path.Combine(dir ?? ".", "stubs", "update");
            }
        }

        readonly Process process;
        public readonly string Url;

        UpdateServer(Process process, int port)
        {
            this.process = process;
            // The URL ends in a slash, so service paths are appended to it directly.
            Url = "http://127.0.0.1:" + port + "/";
        }

        public static UpdateServer Start(string root)
        {
            int port = ProgramCopy.FreePort();
            // The script sits in stubs, beside the update folder that StubRoot names.
            string script = Path.Combine(StubRoot, "..", "update_server.py");
            // Output is redirected and UseShellExecute is off, so python3 runs directly with the
            // port and root folder as its arguments.
            var process = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" --port " + port + " --root \"" + root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            var server = new UpdateServer(process, port);
            var watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    // A successful connect means the server is listening, so the caller can send
                    // requests right away.
                    using (var client = new TcpClient()) client.Connect(IPAddress.Loopback, port);
                    return server;
                }
                catch (SocketException)
                {
                    // The wait stops early if python3 has already exited, and otherwise gives up
                    // after 5 s, killing the process before it throws.
                    if (process.HasExited || watch.ElapsedMilliseconds > 5000)
                    {
                        server.Dispose();
                        throw new InvalidOperationException("the update server did not start on port " + port);
                    }
                    // Connection attempts repeat every 20 ms until the server is up.
                    Thread.Sleep(20);
                }
            }
        }

        /// <summary>Writes the server's answer to a client at version as .\update.config, as the version check does.</summary>
        public void WriteAnswer(string dir, string version)
        {
            using (var client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                // The body names the product and the client version, and the answer is the version
                // list for a client at that version.
                string answer = client.UploadString(Url + "UpgradeService.asmx/VerifyVersion", "{'product':'KNClient','version':'" + version + "'}");
                // The answer is saved as UTF-8 text in update.config, the file the updater reads
                // its list from.
                File.WriteAllText(Path.Combine(dir, "update.config"), answer, System.Text.Encoding.UTF8);
            }
        }

        public void Dispose()
        {
            // The server is killed only if it still runs, and its Process object is released
            // either way.
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }
    }
}
