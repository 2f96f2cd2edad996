/*
 * Drives the settings and account dialogs through their private controls and checks what each one
 * leaves in the live parameters, the saved files and the server's answers. The constructor logs in
 * and starts the host window through Dialogs.Open. It also records the live parameter objects and
 * the bytes of three config files. Dispose puts all of these back and deletes any file that did
 * not exist before. Dialogs opens a dialog by posting or invoking its message on the host thread,
 * then polls Application.OpenForms for a visible form that matches a predicate. All control access
 * runs on that thread through Dialogs.Ui.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// The settings dialogs and the account dialogs of the main menu: system
    /// parameters, grid columns, product parameters, settlement, history settlement, password and
    /// about, each opened by the message its menu entry or grid menu sends, and driven through the
    /// clicks that reach its controls, against the trade server stand-in.
    /// </summary>
    [Collection("TradeServer")]
    public class SettingsDialogsTests : IDisposable
    {
        /// <summary>
        /// The paths are relative to the process's working directory, the same files the dialogs
        /// save to.
        /// </summary>
        const string SystemParamsFile = ".\\DataConfig\\SystemParams.dat";
        const string IndividualFile = ".\\DataConfig\\IndividualConfig.dat";
        const string ProductParamsFile = ".\\DataConfig\\ProductParams.dat";

        readonly KnSystemParams sysConfig;
        readonly KnIndividualConfig individualConfig;
        /// <summary>
        /// Maps each config path to its bytes at the start of a test, or to null when the file did
        /// not exist.
        /// </summary>
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public SettingsDialogsTests()
        {
            TradeSession.Open();
            Dialogs.Open();
            sysConfig = KnDataCenter.sysConfig;
            individualConfig = KnDataCenter.IndividualConfig;
            // the dialogs write the user's files: each test leaves them as it found them
            foreach (string file in new[] { SystemParamsFile, IndividualFile, ProductParamsFile })
            {
                files[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
        }

        public void Dispose()
        {
            // The tests replace KnDataCenter.sysConfig with new objects, so restoring the
            // references undoes those replacements.
            KnDataCenter.sysConfig = sysConfig;
            KnDataCenter.IndividualConfig = individualConfig;
            foreach (var file in files)
            {
                // A null snapshot means the file was absent, so whatever a dialog created is
                // deleted.
                if (file.Value == null) File.Delete(file.Key);
                else File.WriteAllBytes(file.Key, file.Value);
            }
        }

        [Fact]
        public void EachMenuEntryOpensItsDialog()
        {
            // Each key is the menu item name passed to menu_OnMenuStripSelectItem, and each value
            // is the window title the dialog must show.
            var entries = new Dictionary<string, string>
            {
                { "SystemParams", "系统参数设置" }, { "ProductParams", "品种参数设置" }, { "TodaySettlement", "结算单" },
                { "HisSettlement", "历史结算单" }, { "ModifyPwd", "修改密码" }, { "About", "关于" }
            };
            foreach (var entry in entries)
            {
                // The entry is handled through OpenModal, so the dialog's own modal loop can run
                // on the host thread while the test thread waits for the window.
                Form dialog = Dialogs.OpenModal(() => Reflect.Call(Dialogs.Menu, "menu_OnMenuStripSelectItem", entry.Key), f => f.Text == entry.Value);
                Dialogs.Ui(() => dialog.Close());
                // The loop goes on only after the dialog is hidden, so the next entry's dialog is
                // not matched alongside the one still closing.
                TradeSession.WaitUntil(() => Dialogs.Ui(() => !dialog.Visible), entry.Value + " to close");
            }
        }

        [Fact]
        public void SystemParamsConfirmSavesBothFilesPublishesAndHoldsAfterRestart()
        {
            // A fresh KnSystemParams starts with lDoubleClickCancel set, as the assert confirms,
            // so the untick below has a known starting value.
            KnDataCenter.sysConfig = new KnSystemParams();
            Assert.True(KnDataCenter.sysConfig.lDoubleClickCancel);
            Form dialog = Dialogs.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERSYSTEMPARAMS, KnOperMessage.SHOWSYSTEMPARAMS), f => f.Text == "系统参数设置");
            var tabs = (TorriBex.KnTabUserControl.KnTabUserControl)Reflect.Field(dialog, "TabUserControl");
            Dialogs.Ui(() => tabs.SetSelectTab("listOperate"));

            // 列表操作: untick 双击挂单撤单, then 确定
            object listOperate = Reflect.Field(dialog, "listOperate");
            // The checkbox gets a left-button mouse-down at (5, 5) through its private
            // OnMouseDown, the same event a user's click raises.
            Dialogs.Ui(() => Reflect.Call(Reflect.Field(listOperate, "cbDoubleClickCancelOrder"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            Assert.True(KnDataCenter.sysConfig.lDoubleClickCancel, "the dialog edits a copy until 确定");
            Dialogs.Ui(() => Reflect.Call(Reflect.Field(dialog, "btnConfirm"), "OnClick", EventArgs.Empty));
            TradeSession.WaitUntil(() => Dialogs.Ui(() => !dialog.Visible), "the dialog to close");

            // the orders grid reads the live parameters; the next start reads the files
            Assert.False(KnDataCenter.sysConfig.lDoubleClickCancel);
            // The value is read back from the file on disk, not from memory, as a restart would
            // read it.
            Assert.False(KnDealBinaryFile.LoadBinaryFile<KnSystemParams>(SystemParamsFile).lDoubleClickCancel);
            Assert.NotNull(KnDealBinaryFile.LoadBinaryFile<KnIndividualConfig>(IndividualFile));
        }

        [Fact]
        public void SystemParamsCancelLeavesTheLiveParametersAlone()
        {
            KnDataCenter.sysConfig = new KnSystemParams();
            Form dialog = Dialogs.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERSYSTEMPARAMS, KnOperMessage.SHOWSYSTEMPARAMS), f => f.Text == "系统参数设置");
            var tabs = (TorriBex.KnTabUserControl.KnTabUserControl)Reflect.Field(dialog, "TabUserControl");
            Dialogs.Ui(() => tabs.SetSelectTab("listOperate"));
            object listOperate = Reflect.Field(dialog, "listOperate");
            Dialogs.Ui(() => Reflect.Call(Reflect.Field(listOperate, "cbDoubleClickCancelOrder"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            Dialogs.Ui(() => Reflect.Call(Reflect.Field(dialog, "btnCancle"), "OnClick", EventArgs.Empty));
            TradeSession.WaitUntil(() => Dialogs.Ui(() => !dialog.Visible), "the dialog to close");

            // After cancel the live value is still the default true, even though the copy in the
            // dialog was unticked.
            Assert.True(KnDataCenter.sysConfig.lDoubleClickCancel);
        }

        [Fact]
        public void GridColumnHiddenInTheColumnDialogComesBackHiddenAndStaysSoInTheSavedLayout()
        {
            // Both columns start visible. Only bidVolume1 is toggled, so instrumentID is the
            // control that must stay visible.
            var columns = new Dictionary<string, KnGridColumnStyle>
            {
                { "instrumentID", new KnGridColumnStyle { Name = "instrumentID", Caption = "合约", Visible = true, IsShowInSet = true, ColumnIndex = 0 } },
                { "bidVolume1", new KnGridColumnStyle { Name = "bidVolume1", Caption = "买一量", Visible = true, IsShowInSet = true, ColumnIndex = 1 } }
            };
            bool confirmed = false;
            // These are written by the posted action on the host thread, only after the modal
            // dialog closes and SendMessage returns.
            Dictionary<string, KnGridColumnStyle> result = null;
            // as a grid's 表格列设置 entry sends it and reads the answer
            Form dialog = Dialogs.OpenModal(() =>
            {
                // The second argument shows up in brackets in the title that the predicate
                // matches.
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM, columns, "测试");
                confirmed = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);
                result = (Dictionary<string, KnGridColumnStyle>)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDCOLUMNSTYLES);
            }, f => f.Text == "列表头设置[测试]");
            Control grid = (Control)Reflect.Field(dialog, "grid");
            // the check cell takes its state from its text as it is drawn
            TradeSession.WaitUntil(() => Dialogs.Ui(() => (bool)Reflect.Property(Dialogs.Cell(grid, "bidVolume1", "显示"), "IsChecked")), "the column rows drawn");

            Dialogs.Ui(() => Dialogs.ClickCell(grid, "bidVolume1", "显示"));
            Dialogs.Ui(() => Dialogs.Click(Reflect.Field(dialog, "btnConfirm")));
            // result becomes non-null only once the dialog has returned and the answer has been
            // read, so this wait also covers the dialog closing.
            TradeSession.WaitUntil(() => result != null, "the dialog's answer");

            Assert.True(confirmed);
            Assert.False(result["bidVolume1"].Visible);
            Assert.True(result["instrumentID"].Visible);
            // the grid saves the answer as its column layout, which the next start loads
            string layout = Path.Combine(Path.GetTempPath(), "GridColumns-" + Path.GetRandomFileName() + ".dat");
            KnDealBinaryFile.SaveBinaryFile(result, layout);
            var loaded = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(layout);
            File.Delete(layout);
            Assert.False(loaded["bidVolume1"].Visible);
        }

        [Fact]
        public void GridColumnDialogCancelIsReportedAsNotConfirmed()
        {
            var columns = new Dictionary<string, KnGridColumnStyle>
            {
                { "bidVolume1", new KnGridColumnStyle { Name = "bidVolume1", Caption = "买一量", Visible = true, IsShowInSet = true } }
            };
            // A nullable bool tells "no answer yet" (null) apart from an answer of false.
            bool? confirmed = null;
            Form dialog = Dialogs.OpenModal(() =>
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM, columns, "测试");
                confirmed = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);
            }, f => f.Text == "列表头设置[测试]");
            Dialogs.Ui(() => Dialogs.Click(Reflect.Field(dialog, "btnClose")));
            TradeSession.WaitUntil(() => confirmed != null, "the dialog's answer");

            Assert.False(confirmed.Value);
        }

        [Fact]
        public void ProductDefaultVolumeIsSavedAndTheOrderPanelOpensWithItAfterRestart()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2909", 1);
            Form dialog = Dialogs.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERPRODUCTPARAM, KnOperMessage.OPENFORM), f => f.Text == "品种参数设置");
            Dialogs.Ui(() =>
            {
                ((TorriBex.KnUserDropDown.KnUserDropDown)Reflect.Field(dialog, "cbProductID")).Value = "rb2909";
                ((TorriBex.KnNumberUpDown.KnNumberUpDown)Reflect.Field(dialog, "upDownDefaultVolume")).ValueText = "7";
                // btnCommit is clicked before btnSave, in the same UI call. The file is then read
                // only after the dialog hides, so the 7 must be on disk by then.
                Dialogs.Click(Reflect.Field(dialog, "btnCommit"));
                Dialogs.Click(Reflect.Field(dialog, "btnSave"));
            });
            TradeSession.WaitUntil(() => Dialogs.Ui(() => !dialog.Visible), "the dialog to close");

            // productParamItems is keyed by instrument ID, so this reads the entry for rb2909 that
            // the dialog stored.
            Assert.Equal(7, KnDealBinaryFile.LoadBinaryFile<KnProductParams>(ProductParamsFile).productParamItems["rb2909"].defaultVolume);
            // the order panel reads the file as it starts
            int volume = Dialogs.Ui(() =>
            {
                var orderInsert = new KNOrderInsert.KnOrderInsert();
                // The order panel is built on the host thread, and its private
                // ReadProductParamsFile is called as its start-up calls it. The panel is disposed
                // before the volume is returned.
                Reflect.Call(orderInsert, "ReadProductParamsFile");
                var channel = (KNOrderInsert.KnOrderChannel)Reflect.Field(orderInsert, "orderChannel");
                int v = channel.GetOpenDefaultVolume("rb2909");
                orderInsert.Dispose();
                return v;
            });
            Assert.Equal(7, volume);
        }

        [Fact]
        public void WrongOldPasswordIsRefusedAndTheRightOneChangesIt()
        {
            Form dialog = Dialogs.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERMODIFYPWS, KnOperMessage.MODIFYPWD), f => f.Text == "修改密码");
            Assert.Equal("修改密码失败：原密码错误", Dialogs.Answer(dialog, "000000", "654321"));
            // After the refusal the test goes on with the same window, so the second Answer types
            // into it again.
            Assert.True(Dialogs.Ui(() => dialog.Visible), "the window stays open after a refusal");

            try
            {
                Assert.Equal("密码修改成功！", Dialogs.Answer(dialog, "123456", "654321"));
                TradeSession.WaitUntil(() => Dialogs.Ui(() => !dialog.Visible), "the window to close");
            }
            finally
            {
                // the session's other tests know the account by its first password
                var back = new ManualResetEventSlim();
                // The handler sets the event only on ErrorID 0, so a refused change-back leaves
                // the wait to run for its full 5000 ms.
                KnReceiveData.ReceiveModifyPassword onBack = (d, r) => { if (r.ErrorID == 0) back.Set(); };
                KnReceiveData.OnReceiveModifyPassword += onBack;
                KnTradeApi.KNReqModifyPassword("654321", "123456");
                back.Wait(5000);
                // Unsubscribing keeps this handler from firing on later tests' password answers.
                KnReceiveData.OnReceiveModifyPassword -= onBack;
            }
        }

        [Fact]
        public void SettlementShowsTheStatementAndConfirmsIt()
        {
            // The flag is cleared first, so the wait below can only pass on the confirmation this
            // click produces.
            KnDataCenter.RspSettlementConfirm = false;
            // OpenModeless invokes the message synchronously, because the settlement window is not
            // shown modally and the call returns.
            Form dialog = Dialogs.OpenModeless(() => KnAdapters.SendMessage(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.SETTLEMENT), f => f.Text == "结算单");
            var content = (RichTextBox)Reflect.Field(dialog, "ritchBoxData");
            TradeSession.WaitUntil(() => Dialogs.Ui(() => content.Text).Contains("账户: " + TradeSession.Account), "the statement");
            Assert.Equal("确认", Dialogs.Ui(() => ((TorriBex.KnButton.KnButton)Reflect.Field(dialog, "btnOk")).ButtonText));

            Dialogs.Ui(() => Dialogs.Click(Reflect.Field(dialog, "btnOk")));

            TradeSession.WaitUntil(() => KnDataCenter.RspSettlementConfirm, "the confirmation");
            Assert.False(Dialogs.Ui(() => dialog.Visible));
        }

        [Fact]
        public void HistorySettlementQueriesTheChosenDay()
        {
            Form dialog = Dialogs.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERHISSETTLEMENT, KnOperMessage.HISSETTLEMENT), f => f.Text == "历史结算单");
            var content = (RichTextBox)Reflect.Field(dialog, "ritchBoxData");
            // Before a query the box holds only the prompt text, and btnQuery then fills it with
            // the statement.
            Assert.Equal("请选择日期后点击查询。", Dialogs.Ui(() => content.Text));

            Dialogs.Ui(() => Dialogs.Click(Reflect.Field(dialog, "btnQuery")));

            TradeSession.WaitUntil(() => Dialogs.Ui(() => content.Text).Contains("账户: " + TradeSession.Account), "the statement");
            Dialogs.Ui(() => dialog.Close());
        }

        /// <summary>
        /// A window of its own thread that the plug-ins show their dialogs over, as the main
        /// window does, with the plug-ins of this issue started and styled the way KnClient
        /// starts them.
        /// </summary>
        internal static class Dialogs
        {
            /// <summary>
            /// Created once on the UI thread; later calls to Open return at once, so the tests in
            /// this class share one host.
            /// </summary>
            static Form host;
            /// <summary>
            /// Filled on the UI thread before ready is set, so it is readable once Open returns.
            /// </summary>
            public static KnIPlugin Menu;

            public static void Open()
            {
                if (host != null) return;
                var ready = new ManualResetEventSlim();
                Exception failure = null;
                // Plug-in loading, creation of the host, initialisation and styling all run on
                // this thread, which owns every window the dialogs create.
                var ui = new Thread(() =>
                {
                    try
                    {
                        KnPlugins.LoadPlugins();
                        host = new Form { Size = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
                        foreach (string id in new[] { "KnMenu", "KnSystemParams", "KnSetGrid", "KnProductParams", "KnSettlement", "KnHisSettlement", "ModifyPwd", "About" })
                        {
                            KnPlugins.GetPlugin(id).Initialize();
                        }
                        Menu = KnPlugins.GetPlugin("KnMenu");
                        // Both style messages are sent after the plug-ins are initialised. The
                        // settlement style also passes host, as the draw-line box receives its
                        // owning window.
                        KnAdapters.SendMessage(KnAdapter.ADAPTERSYSTEMPARAMS, KnOperMessage.SETSYSTEMPARAMSSTYLE, new KnSetSystemParamsStyle());
                        KnAdapters.SendMessage(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.SETSETTLEMENTSTYLE, new KnSettlementStyle(), host);
                        // ready is set on Shown, once the host has a handle, so the Invoke and
                        // BeginInvoke calls made later have a window to marshal to.
                        host.Shown += (s, e) => ready.Set();
                        // Application.Run blocks this thread as the message loop until the host
                        // closes; the thread is a background thread, so it does not keep the
                        // process alive.
                        Application.Run(host);
                    }
                    catch (Exception ex)
                    {
                        // The exception is recorded and ready is set, so Open fails at once
                        // through Assert.Null rather than waiting out the 20 seconds.
                        failure = ex;
                        ready.Set();
                    }
                }) { IsBackground = true };
                // Windows Forms controls need a single-threaded apartment thread.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(ready.Wait(20000), "the host window did not open");
                Assert.Null(failure);
            }

            /// <summary>Types the passwords, clicks 确定 and returns what the answer box says, closing it.</summary>
            public static string Answer(Form dialog, string oldPassword, string newPassword)
            {
                Ui(() =>
                {
                    ((TorriBex.KnUserTextBox.KnUserTextBox)Field(dialog, "txtOldPwd")).ShowText = oldPassword;
                    ((TorriBex.KnUserTextBox.KnUserTextBox)Field(dialog, "txtNewPwd")).ShowText = newPassword;
                    ((TorriBex.KnUserTextBox.KnUserTextBox)Field(dialog, "txtConfirmPwd")).ShowText = newPassword;
                    Click(Field(dialog, "btnConfirm"));
                });
                // The answer box is found by its type name among the open forms, so any visible
                // KnMessageBox would match.
                Form box = Wait(f => f.GetType().Name == "KnMessageBox");
                string text = Ui(() => (string)Field(box, "showText"));
                // Setting DialogResult on a form shown with ShowDialog ends its modal loop, which
                // hides it.
                Ui(() => box.DialogResult = DialogResult.OK);
                TradeSession.WaitUntil(() => Ui(() => !box.Visible), "the answer box to close");
                return text;
            }

            public static void Click(object button)
            {
                // Buttons are clicked through their private OnMouseClick with the left button at
                // (5, 5), not through OnClick.
                Call(button, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            }

            public static object Cell(Control grid, string key, string column)
            {
                // Rows are keyed by their row key in DictionaryGridRows, and the cell is then
                // looked up by column name.
                object row = ((IDictionary)Field(grid, "DictionaryGridRows"))[key];
                return Call(row, "SearchFromColumnNameList", column);
            }

            public static void ClickCell(Control grid, string key, string column)
            {
                // The press lands at the cell's centre: a range at X 100 and width 40 gives X 120.
                Rectangle r = (Rectangle)Property(Cell(grid, key, column), "RowColumnRange");
                var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
                // Mouse-down and mouse-up are sent with the same arguments, as one click at one
                // point.
                Call(grid, "OnMouseDown", e);
                Call(grid, "OnMouseUp", e);
            }

            public static Form OpenModal(Action action, Func<Form, bool> which)
            {
                // BeginInvoke posts the action and returns, so the test thread is not held while
                // the dialog's modal loop runs on the host thread.
                host.BeginInvoke(action);
                return Wait(which);
            }

            public static Form OpenModeless(Action action, Func<Form, bool> which)
            {
                Ui(action);
                return Wait(which);
            }

            static Form Wait(Func<Form, bool> which)
            {
                Form found = null;
                // The search runs on the host thread, because Application.OpenForms and Visible
                // belong to it. The first visible match is kept through the assignment inside the
                // predicate.
                TradeSession.WaitUntil(() => (found = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f)))) != null, "the window to open");
                return found;
            }

            public static void Ui(Action action)
            {
                // Invoke blocks until the action has run on the host thread and rethrows its
                // exception on the caller's thread.
                host.Invoke(action);
            }

            public static T Ui<T>(Func<T> func)
            {
                return (T)host.Invoke(func);
            }
        }
    }
}
