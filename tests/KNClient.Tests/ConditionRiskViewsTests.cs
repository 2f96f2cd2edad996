/*
 * Drives the condition-order and stop-loss plug-ins end to end. Each test sends the adapter
 * messages a caller would and waits for the dialog that opens on the shared UI thread. It then
 * fills and presses that dialog's controls through Views, and checks the trade session, the
 * condition or risk centre and the sheet grid. Views builds one host window on a background STA
 * thread the first time a test class instance is made, and keeps it for every later test. All
 * control access is marshalled through Ui, and every modal dialog is started with OpenModal, which
 * queues the opening call and polls the open forms for the one wanted. Tests that change shared
 * settings, config files or folders save the old value first and put it back in finally blocks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.Condition;
using ElteRio.RiskControl;
using ElteRio.TradeApi;
using KNPlugin;
using TorriBex.KnTabUserControl;
using Xunit;
using static KNClient.Tests.Reflect;

namespace KNClient.Tests
{
    /// <summary>
    /// Condition orders and stop-loss/take-profit, through their plug-ins and dialogs:
    /// the condition dialog the order panel's 条件单 button opens, the 我的条件单 sheet, the
    /// parameter and point forms of the 设置 menu, the per-position stop dialog of the positions
    /// grid and the one-time risk tip. Each dialog is opened by the adapter message its caller
    /// sends, over a window of a UI thread of its own, and answered through its controls.
    /// </summary>
    [Collection("TradeServer")]
    public class ConditionRiskViewsTests
    {
        /// <summary>
        /// Every order, position lookup and condition here uses this one account of the shared
        /// trade session.
        /// </summary>
        const string Account = TradeSession.Account;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test; Views.Open
        /// returns at once after the first call, leaving one host window for the whole run, and the
        /// TradeServer collection keeps these tests from running in parallel with others in it.
        /// </summary>
        public ConditionRiskViewsTests()
        {
            TradeSession.Open();
            Views.Open();
        }

        [Fact]
        public void PriceConditionSetInItsDialogFiresWhenTheLastPriceCrossesAndTheSheetShowsItDone()
        {
            // The last argument works as the tick, 1 here, so 4000, 4005 and 4010 are whole ticks;
            // the opening quote of 4000 is below the trigger, so the condition starts out waiting.
            TradeSession.Instrument("SHFE", "rb", "rb2905", 1);
            TradeSession.Quote("SHFE", "rb2905", 4000);

            // buy 1 lot when the last price is >= 4010, once
            KnCondition condition = Views.SetCondition("rb2905", 1, form =>
            {
                Views.Set(form, "cbDirection", "买入");
                Views.Set(form, "cbOpenClose", "开仓");
                Views.Number(form, "nudVolume", "1");
                Views.Number(form, "nudPO_CPrice", "4010");
            });
            // The dialog turns the filled price box into a price trigger comparing the last price
            // with >=, so 4010 itself is enough to fire it.
            Assert.Equal(KnTrigger.Price, condition.conditionTrigger);
            Assert.Equal(CompareResult1.GTEQUALITY, condition.ti_Judge);
            Assert.Equal(KNTMarketPrice.LastPrice, condition.ti_mPriceType);
            // SheetCell returns null until the row exists, so this also waits for the sheet to
            // receive the new condition.
            TradeSession.WaitUntil(() => Views.SheetCell(condition.conditionID, "status") == "未触发", "the sheet row of the waiting condition");

            // a condition added after it fires on the tick at 4005, once the first is judged
            var marker = new KnCondition
            {
                conditionID = "test-marker-" + Guid.NewGuid().ToString("N"), conditionTrigger = KnTrigger.Price, conditionStatus = KnConditionStatus.WaitComplete,
                ai_SubAccountID = Account, ai_InstrumentID = "rb2905", ai_Direction = KNTDirection.Buy, ai_Offset = KNTOffset.Open, ai_HedgeFlag = KNTHedgeFlag.Speculation,
                ai_PriceType = KNTPriceType.LimitPrice, ai_Volume = 0, ti_mPriceType = KNTMarketPrice.LastPrice, ti_Judge = CompareResult1.EQUALITY, ti_Value = 4005, ti_Continuous = 1
            };
            // The marker is built directly with volume 0 and an EQUALITY test on 4005, and goes
            // straight into the centre without the dialog.
            KnConditionCenter.AddCondition(marker);
            TradeSession.Quote("SHFE", "rb2905", 4005);
            // Once the marker leaves the waiting status the 4005 tick has been judged, so the
            // check below cannot pass merely because the tick had not yet arrived; 4005 is below
            // 4010, so the first condition must still wait.
            TradeSession.WaitUntil(() => Views.SheetCell(marker.conditionID, "status") != "未触发", "the marker condition");
            Assert.Equal("未触发", Views.SheetCell(condition.conditionID, "status"));

            // 4010 meets >= 4010: the condition buys one lot, so the long's today position reaches
            // 1 and the row then turns to 已完成.
            TradeSession.Quote("SHFE", "rb2905", 4010);
            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2905", KNTSide.Bull).tdPosition == 1, "the bought lot");
            TradeSession.WaitUntil(() => Views.SheetCell(condition.conditionID, "status") == "已完成", "the sheet to show the condition done");
        }

        [Fact]
        public void TimeConditionSetInItsDialogFiresAtItsTime()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2906", 1);
            TradeSession.Quote("SHFE", "rb2906", 4000);
            // Two seconds ahead leaves time for the dialog to be filled and confirmed before the
            // trigger moment.
            DateTime at = DateTime.Now.AddSeconds(2);
            var fired = new ConcurrentDictionary<string, DateTime>();
            // The handler keeps only the first firing time per condition ID, since TryAdd leaves
            // an existing entry alone.
            KnConditionCenter.ReceiveTriggerCondition onFire = c => fired.TryAdd(c.conditionID, DateTime.Now);
            KnConditionCenter.OnReceiveTriggerCondition += onFire;
            try
            {
                KnCondition condition = Views.SetCondition("rb2906", 1, form =>
                {
                    Views.Set(form, "cbDirection", "买入");
                    Views.Set(form, "cbOpenClose", "开仓");
                    Views.Number(form, "nudVolume", "1");
                    ((TorriBex.KnRadioButton.KnRadioButton)Reflect.Field(form, "rbPO_CTypeTime")).Checked = true;
                    ((TorriBex.KnUserTimeEdit.KnDateEdit)Reflect.Field(form, "dateEdit")).TimeValue = at;
                });
                // Checking the time radio button in the fill makes the dialog build a time trigger
                // instead of a price one.
                Assert.Equal(KnTrigger.Time, condition.conditionTrigger);

                // A 6000 ms limit leaves about four seconds past the two-second target for the
                // trigger to arrive.
                TradeSession.WaitUntil(() => fired.ContainsKey(condition.conditionID), "the time condition", 6000);
                // The firing time may be up to 999 ms earlier than at and still pass; anything
                // earlier fails as premature.
                Assert.True(fired[condition.conditionID] >= at.AddMilliseconds(-999), "fired before its time");
                TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2906", KNTSide.Bull).tdPosition == 1, "the bought lot");
            }
            finally
            {
                // Unsubscribing in finally keeps this handler from outliving the test on the
                // static event, even when an assertion throws.
                KnConditionCenter.OnReceiveTriggerCondition -= onFire;
            }
        }

        [Fact]
        public void SheetSendsTheSelectedConditionNowDeletesOneDeletesAllAndExports()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2907", 1);
            TradeSession.Quote("SHFE", "rb2907", 4000);
            // The by-hand radio button makes a manual condition, which waits until it is sent from
            // the sheet.
            KnCondition manual = Views.SetCondition("rb2907", 1, form =>
            {
                Views.Set(form, "cbDirection", "买入");
                Views.Set(form, "cbOpenClose", "开仓");
                Views.Number(form, "nudVolume", "1");
                ((TorriBex.KnRadioButton.KnRadioButton)Reflect.Field(form, "rbPO_CTypeByHand")).Checked = true;
            });
            Assert.Equal(KnTrigger.Manual, manual.conditionTrigger);
            var far = new List<KnCondition>();
            // Three conditions with a 9000 trigger against a 4000 quote stay waiting and serve as
            // rows to delete.
            for (int i = 0; i < 3; i++)
            {
                far.Add(Views.SetCondition("rb2907", 1, form => Views.Number(form, "nudPO_CPrice", "9000")));
            }
            TradeSession.WaitUntil(() => far.All(c => Views.SheetCell(c.conditionID, "status") == "未触发"), "the sheet rows");
            // The tiggerType column, spelled as the grid names it, shows how the manual condition
            // is to be fired.
            Assert.Equal("预埋，手动发出", Views.SheetCell(manual.conditionID, "tiggerType"));

            // 发送 on the manual row sends it now
            Views.SheetMenu(manual.conditionID, "btnSend");
            // Sending the manual row fills its one-lot buy, so the today position of the long
            // reaches 1.
            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2907", KNTSide.Bull).tdPosition == 1, "the bought lot");
            TradeSession.WaitUntil(() => Views.SheetCell(manual.conditionID, "status") == "已完成", "the sent condition done");

            // 删除 removes only the selected one, 全删 the waiting rest
            Views.SheetMenu(far[0].conditionID, "btnDelete");
            TradeSession.WaitUntil(() => Views.SheetCell(far[0].conditionID, "status") == "已删除", "the deleted row");
            // Only far[0] changed; far[1] still waiting shows that 删除 touched only the clicked
            // row.
            Assert.Equal("未触发", Views.SheetCell(far[1].conditionID, "status"));
            // 全删 is picked from the menu on far[1], yet all three far rows end deleted, while the
            // manual row that already finished keeps 已完成.
            Views.SheetMenu(far[1].conditionID, "btnAllDelete");
            TradeSession.WaitUntil(() => far.All(c => Views.SheetCell(c.conditionID, "status") == "已删除"), "all rows deleted");
            Assert.Equal("已完成", Views.SheetCell(manual.conditionID, "status"));

            // 导出表格数据 writes the rows to the export folder
            string dir = Path.Combine(Path.GetTempPath(), "kn-export-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // ImportPath is the folder the export writes into; it is swapped for a fresh temp
            // folder here and put back in finally, so other tests and the saved config see the old
            // one.
            string before = KnDataCenter.IndividualConfig.ImportPath;
            KnDataCenter.IndividualConfig.ImportPath = dir;
            try
            {
                // The export runs on the UI thread and ends in a KnMessageBox, which OpenModal
                // waits for; its text is read from the showText field.
                Form box = Views.OpenModal(() => ((ToolStripItem)Reflect.Field(Views.Sheet, "btnExportData")).PerformClick(), f => f.GetType().Name == "KnMessageBox");
                Assert.Equal("导出表格数据成功！", Views.Ui(() => (string)Reflect.Field(box, "showText")));
                // Setting DialogResult closes the modal box, so the queued export call can return.
                Views.Ui(() => box.DialogResult = DialogResult.OK);
                // one file per encoding, its name led by the encoding's
                string csv = File.ReadAllText(Directory.GetFiles(dir, "(utf-8)条件单数据.csv").Single());
                Assert.Contains(manual.conditionID, csv);
                Assert.Contains(far[2].conditionID, csv);
            }
            finally
            {
                KnDataCenter.IndividualConfig.ImportPath = before;
                // Deletes the temp folder together with everything the export wrote.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ASheetUnloadedAsTheProgramClosesTakesNoMoreConditions()
        {
            // a second 我的条件单 sheet on a strip of its own window, loaded, then unloaded and closed
            Form window = null;
            Control other = null;
            KnIPlugin plugin = null;
            // The second sheet is built and shown on the host's UI thread, as its controls must
            // belong to that thread.
            Views.Ui(() =>
            {
                plugin = KnPlugins.GetNewPlugin("KnConditionSheet");
                other = (Control)plugin.GetControl();
                var tabs = new KnTabUserControl { Dock = DockStyle.Fill };
                window = new Form();
                window.Controls.Add(tabs);
                tabs.AddTabButton(tabs.NewTabButton("Condition", "我的条件单", other, true));
                window.Show();
            });
            // A non-null grid field is taken as the sign that the second sheet has loaded; the
            // read also goes through Ui.
            TradeSession.WaitUntil(() => Views.Ui(() => Field(other, "grid") != null), "the second sheet to load");
            // UnInitialize comes before Close, as when the program shuts down.
            Views.Ui(() => { plugin.UnInitialize(); window.Close(); });

            TradeSession.Instrument("SHFE", "rb", "rb2908", 1);
            var condition = new KnCondition
            {
                conditionID = "test-late-" + Guid.NewGuid().ToString("N"), conditionTrigger = KnTrigger.Manual, conditionStatus = KnConditionStatus.WaitComplete,
                ai_SubAccountID = Account, ai_InstrumentID = "rb2908", ai_Direction = KNTDirection.Buy, ai_Offset = KNTOffset.Open, ai_HedgeFlag = KNTHedgeFlag.Speculation,
                ai_PriceType = KNTPriceType.LimitPrice, ai_Volume = 1
            };
            // A manual condition never fires on a quote, so it stays waiting and its row stays on
            // the open sheet.
            KnConditionCenter.AddCondition(condition);
            // Waiting for the main sheet's row gives the added condition time to reach the sheets
            // before the closed one is checked.
            TradeSession.WaitUntil(() => Views.SheetCell(condition.conditionID, "status") == "未触发", "the row on the open sheet");
            // The unloaded sheet's grid is still read through its field; a row with this ID there
            // would mean the sheet kept taking conditions.
            Assert.False(Views.Ui(() => Views.HasRow((Control)Field(other, "grid"), condition.conditionID)), "the closed sheet took the condition");
        }

        [Fact]
        public void ParamsAndPointsSavedFromTheirFormsSurviveARestartOfTheCentreAndPointsStopANewFill()
        {
            TradeSession.Instrument("DCE", "i", "i2909", 0.5);
            TradeSession.Quote("DCE", "i2909", 800);
            // Whether each of these config files already existed is recorded, so the finally block
            // deletes only files this test created.
            string[] files = { ".\\DataConfig\\RiskParams.xml", ".\\DataConfig\\AutoRiskList.xml", ".\\DataConfig\\RiskControls.xml" };
            bool[] existed = files.Select(File.Exists).ToArray();
            // The current parameters are kept to be set back in finally.
            KnRiskControlParams before = KnRiskControlCenter.GetRiskParams();
            try
            {
                // 止损止盈参数: a stop after 3 ticks in a row, kept until triggered
                Form param = Views.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSS, KnOperMessage.STOPLOSSPARAMSET), f => f.GetType().Name == "KnRiskControlParam");
                Views.Ui(() =>
                {
                    Views.Number(param, "upDownStop", "3");
                    Views.Set(param, "comValidity", "触发前永久有效");
                    Views.Press(Reflect.Field(param, "btnOK"));
                });
                // The form closing after OK is the sign the values were taken; the centre is then
                // read to confirm the count of 3.
                TradeSession.WaitUntil(() => Views.Ui(() => !param.Visible), "the parameter form to close");
                Assert.Equal(3, KnRiskControlCenter.GetRiskParams().LossContinuousCount);

                // 预警点设置: a long of i2909 stops 4 ticks below and takes profit 6 ticks above its fill
                Form points = Views.OpenModal(() => KnAdapters.SendMessage(KnAdapter.ADAPTERPOINTSET, KnOperMessage.STOPLOSSPOINNTSET), f => f.GetType().Name == "KnRiskControlSet");
                Views.Ui(() =>
                {
                    // The instrument is picked by the dropdown text i2909(), as the form lists it.
                    Views.Set(points, "comInstrument", "i2909()");
                    Views.Set(points, "comDirection", "买");
                    Views.Number(points, "upDownStop", "4");
                    Views.Number(points, "upDownPorfit", "6");
                    Views.Set(points, "comFlag", "生效");
                    // btnSubmit is pressed before btnOk; the point is then read back from the
                    // centre after the restart below.
                    Views.Press(Reflect.Field(points, "btnSubmit"));
                    Views.Press(Reflect.Field(points, "btnOk"));
                });
                TradeSession.WaitUntil(() => Views.Ui(() => !points.Visible), "the point form to close");

                // the program's exit saves them and its start loads them back
                KnRiskControlCenter.DestoryRiskControlCenter();
                // Blank parameters and an empty point list replace the ones in memory, so the
                // values asserted next can only come from what the restart reads back.
                KnRiskControlCenter.SetRiskParams(new KnRiskControlParams());
                KnRiskControlCenter.SetAutoRiskList(new KnAutoRiskControlList());
                // Events are bound, the centre is started and marked running, in that order, so
                // the fill below is watched by the restarted centre.
                KnRiskControlCenter.BindRiskCenterEvent();
                KnRiskControlCenter.StartRiskControlCenter();
                KnRiskControlCenter.SetRiskCenterRuning(true);
                KnRiskControlParams loaded = KnRiskControlCenter.GetRiskParams();
                Assert.Equal(3, loaded.LossContinuousCount);
                Assert.Equal(KnRiskValidity.Forever, loaded.RiskDefaultValidity);
                // Single also proves that exactly one point for i2909 came back.
                KnAutoRiskControl point = KnRiskControlCenter.GetAutoRiskList(null).autoRiskControlList.Single(p => p.InstrumentID == "i2909");
                Assert.Equal(KNTDirection.Buy, point.Direction);
                Assert.Equal(4, point.LossPoint);
                Assert.Equal(6, point.ProfitPoint);

                // a new fill gets its stop from the points and its validity from the parameters
                List<int> ids;
                // A limit buy at 800 against a quote of 800 opens one lot, and the centre turns
                // that fill into a stop.
                KnTradeApi.KNReqOrderInsert("i2909", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 1, KNTPriceType.LimitPrice, 800, 0, out ids);
                // The group key comes from a throwaway KnRiskControl with the long's account,
                // instrument, side and hedge flag, to look up the stops held for that position.
                string group = new KnRiskControl { AccountID = Account, InstrumentID = "i2909", Side = KNTSide.Bull, HedgeFlag = KNTHedgeFlag.Speculation }.GetGroupKey();
                TradeSession.WaitUntil(() => KnRiskControlCenter.GetRiskControlList(group).Count == 1, "the fill's stop");
                KnRiskControl stop = KnRiskControlCenter.GetRiskControlList(group).Values.Single();
                // With a 0.5 tick, 800 − 4 × 0.5 = 798 gives the loss price and 800 + 6 × 0.5 =
                // 803 the profit price.
                Assert.Equal(798, stop.LossPrice);
                Assert.Equal(803, stop.ProfitPrice);
                Assert.Equal(KnRiskValidity.Forever, stop.RiskValidity);
                // The stop is removed so it cannot close the lot in a later test.
                KnRiskControlCenter.RemoveRiskList(stop);
            }
            finally
            {
                KnRiskControlCenter.SetRiskParams(before);
                // Point entries for i2909 are removed from the live list, keeping any others, and
                // the list is set back.
                KnAutoRiskControlList list = KnRiskControlCenter.GetAutoRiskList(null);
                list.autoRiskControlList.RemoveAll(p => p.InstrumentID == "i2909");
                KnRiskControlCenter.SetAutoRiskList(list);
                // Files that existed before keep their new content; only files created here are
                // deleted.
                for (int i = 0; i < files.Length; i++)
                {
                    if (!existed[i]) File.Delete(files[i]);
                }
            }
        }

        [Fact]
        public void StopAddedInThePositionsDialogClosesTheLotWhenTheLastPriceFallsBelowIt()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2908", 1);
            TradeSession.Quote("SHFE", "rb2908", 4100);
            List<int> ids;
            // Two lots are bought so that the one-lot stop leaves one open and its firing shows as
            // a drop from 2 to 1.
            KnTradeApi.KNReqOrderInsert("rb2908", KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, 2, KNTPriceType.LimitPrice, 4100, 0, out ids);
            TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2908", KNTSide.Bull).tdPosition == 2, "the long");
            KnRiskControlParams before = KnRiskControlCenter.GetRiskParams();
            // One tick in a row at the last price triggers a stop, which closes at any price, so
            // the single 4089 quote below is enough.
            KnRiskControlCenter.SetRiskParams(new KnRiskControlParams { LossContinuousCount = 1, LossMarketPriceType = KnRiskMarketPriceType.LastPrice, LossPriceType = KnRiskInsertOrderType.AnyPrice });
            string group = new KnRiskControl { AccountID = Account, InstrumentID = "rb2908", Side = KNTSide.Bull, HedgeFlag = KNTHedgeFlag.Speculation }.GetGroupKey();
            try
            {
                // as the positions grid opens it from the 止损 cell of the long
                Form dialog = Views.OpenModal(() =>
                {
                    // POSITIONINFO first tells the dialog which position to show, then RISKSET
                    // opens it; both are sent in one queued call on the UI thread.
                    KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.POSITIONINFO, new object[] { Account, "rb2908", KNTSide.Bull, KNTHedgeFlag.Speculation });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.RISKSET, new object[] { });
                }, f => f.GetType().Name == "KnRiskSet");
                // The label reads 持仓：2手 only once the dialog has loaded the two-lot long.
                TradeSession.WaitUntil(() => Views.Ui(() => ((Label)Reflect.Field(dialog, "lblPosition")).Text) == "持仓：2手", "the position in the dialog");
                Views.Ui(() =>
                {
                    Views.Number(dialog, "nudVolume", "1");
                    Views.Number(dialog, "nudLoss", "4090");
                    Views.Press(Reflect.Field(dialog, "btnAdd"));
                });
                // btnAdd puts the stop straight into the centre, so Single finds exactly one for
                // the group without waiting.
                KnRiskControl stop = KnRiskControlCenter.GetRiskControlList(group).Values.Single();
                Assert.Equal(4090, stop.LossPrice);
                Assert.Equal(1, stop.Volume);
                var grid = (Control)Reflect.Field(dialog, "grid");
                // The dialog's grid is keyed by the stop's RiskControlID and shows the loss price
                // as 4090.
                Assert.Equal("4090", Views.Ui(() => Views.Cell(grid, stop.RiskControlID, "LossPrice")));

                // 4089 is one tick under 4090, and with LossContinuousCount 1 a single tick is
                // enough to fire the stop.
                TradeSession.Quote("SHFE", "rb2908", 4089);
                TradeSession.WaitUntil(() => TradeSession.Position(Account, "rb2908", KNTSide.Bull).tdPosition == 1, "the stopped lot to close");
                TradeSession.WaitUntil(() => !Views.Ui(() => Views.HasRow(grid, stop.RiskControlID)), "the stop to leave the dialog");
                // Once the stop has fired, the centre holds no stop for the group.
                Assert.Empty(KnRiskControlCenter.GetRiskControlList(group));
                Views.Ui(() => Views.Press(Reflect.Field(dialog, "btnClose")));
                TradeSession.WaitUntil(() => Views.Ui(() => !dialog.Visible), "the dialog to close");
            }
            finally
            {
                KnRiskControlCenter.SetRiskParams(before);
                // Any stop left after a failed assertion is removed, so it cannot act on a later
                // quote.
                foreach (KnRiskControl left in KnRiskControlCenter.GetRiskControlList(group).Values) KnRiskControlCenter.RemoveRiskList(left);
            }
        }

        [Fact]
        public void RiskTipReturnsTheTradersAnswerAndAgreeingWithNoMoreTipsStopsAsking()
        {
            // The no-more-tips flag is saved and cleared so the tip shows; finally restores it.
            bool before = KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind;
            KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind = false;
            try
            {
                // answer starts true, so the wait for false below passes only once the declined
                // answer has been stored.
                bool answer = true;
                Form tip = Views.OpenModal(() =>
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, new object[] { true });
                    // The result is fetched right after the open message in the same queued call,
                    // so it is assigned once the tip has been answered.
                    answer = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT, new object[0]);
                }, f => f.GetType().Name == "KnRiskConditionTipForm");
                Views.Ui(() => Views.Press(Reflect.Field(tip, "btnDisagree")));
                TradeSession.WaitUntil(() => Views.Ui(() => !answer), "the declined answer");
                // Declining leaves the flag clear, so the tip would show again.
                Assert.False(KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind);

                tip = Views.OpenModal(() =>
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, new object[] { true });
                    answer = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT, new object[0]);
                }, f => f.GetType().Name == "KnRiskConditionTipForm");
                Views.Ui(() =>
                {
                    ((TorriBex.KnUserCheckBox.KnUserCheckBox)Reflect.Field(tip, "chkNoMind")).Checked = true;
                    // With chkNoMind checked, agreeing returns true and also sets the flag that
                    // stops later tips.
                    Views.Press(Reflect.Field(tip, "btnAgree"));
                });
                // answer is still false from the first round, so this wait passes only when the
                // agreed answer arrives.
                TradeSession.WaitUntil(() => Views.Ui(() => answer), "the agreed answer");
                Assert.True(KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind);
            }
            finally
            {
                KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind = before;
            }
        }

        [Fact]
        public void ConditionDialogKeepsABadLimitPriceOpenAndACancelledDialogAddsNothing()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2910", 1);
            TradeSession.Quote("SHFE", "rb2910", 4000);
            bool done = false;
            // result starts true, so the false asserted after cancelling can only come from the
            // dialog.
            bool result = true;
            Form form = Views.OpenModal(() =>
            {
                result = Views.RunConditionDialog("rb2910", 1, KNTPriceType.LimitPrice, 4000);
                done = true;
            }, f => f.GetType().Name == "KnSetCondition");

            // a limit price that is no number is refused with a message; the dialog stays open
            Views.Ui(() => ((TorriBex.KnUserDropDown.KnUserDropDown)Reflect.Field(form, "cbMessagePriceType")).Text = "abc");
            // Pressing 确定 with a price that is no number opens a KnMessageBox instead of closing
            // the dialog.
            Form box = Views.OpenModal(() => Views.Press(Reflect.Field(form, "btnConfirm")), f => f.GetType().Name == "KnMessageBox");
            Assert.Equal("下单价格输入错误", Views.Ui(() => (string)Reflect.Field(box, "showText")));
            Views.Ui(() => box.DialogResult = DialogResult.OK);
            TradeSession.WaitUntil(() => Views.Ui(() => !box.Visible), "the message to close");
            // The dialog is still visible after the message closes, so the bad input did not end
            // it.
            Assert.True(Views.Ui(() => form.Visible));

            // Cancelling makes RunConditionDialog return false, and it then adds nothing.
            Views.Ui(() => Views.Press(Reflect.Field(form, "btnCancle")));
            TradeSession.WaitUntil(() => Views.Ui(() => done), "the dialog to close");
            Assert.False(result);
            var waiting = new List<KnCondition>();
            // The lookup for rb2910 is expected to return false, as no condition was added for it.
            Assert.False(KnConditionCenter.GetConditionByInstrument("rb2910", ref waiting));
        }

        [Fact]
        public void FullWidthDigitTypedIntoTheConditionTimeIsIgnored()
        {
            TradeSession.Instrument("SHFE", "rb", "rb2914", 1);
            TradeSession.Quote("SHFE", "rb2914", 4000);
            bool done = false;
            Form form = Views.OpenModal(() =>
            {
                Views.RunConditionDialog("rb2914", 1, KNTPriceType.LimitPrice, 4000);
                done = true;
            }, f => f.GetType().Name == "KnSetCondition");
            var dateEdit = (TorriBex.KnUserTimeEdit.KnDateEdit)Reflect.Field(form, "dateEdit");
            // The shown time is read before the key is sent, for comparison afterwards.
            DateTime shown = Views.Ui(() => dateEdit.TimeValue);

            // a Chinese input method in full-width mode types '５' into the time box
            Views.Ui(() => Reflect.Call(dateEdit, "KnDateEdit_KeyPress", dateEdit, new KeyPressEventArgs('５')));
            // An unchanged time value shows the character was dropped.
            Assert.Equal(shown, Views.Ui(() => dateEdit.TimeValue));

            // Cancel closes the dialog so its queued call finishes.
            Views.Ui(() => Views.Press(Reflect.Field(form, "btnCancle")));
            TradeSession.WaitUntil(() => Views.Ui(() => done), "the dialog to close");
        }

        [Fact]
        public void TriggerPriceAndVolumeTypedKeyByKeyIntoTheConditionDialogAreKept()
        {
            TradeSession.Instrument("DCE", "i", "i2915", 0.5);
            bool done = false;
            bool added = false;
            Form form = Views.OpenModal(() =>
            {
                // Passing 0.5 as the tick allows a half-tick price; the price argument is 0, with
                // the rival price type.
                added = Views.RunConditionDialog("i2915", 1, KNTPriceType.CompetitorsPrice, 0, 0.5);
                done = true;
            }, f => f.GetType().Name == "KnSetCondition");

            // the trader clears each box and types a price of a half tick and a volume into it
            Views.Ui(() =>
            {
                // 770.5 is 1541 half ticks, so it is a whole number of ticks for this instrument.
                Views.Type(form, "nudPO_CPrice", "770.5");
                Views.Type(form, "nudVolume", "3");
                Views.Press(Reflect.Field(form, "btnConfirm"));
            });
            TradeSession.WaitUntil(() => Views.Ui(() => done), "the condition dialog to close");
            Assert.True(added, "the dialog returned no condition");
            // The condition is read back from the dialog's adapter after it closed, not from the
            // centre.
            KnCondition condition = (KnCondition)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.GETSETCONDITIONDATA, new object[0]);
            Assert.Equal(770.5, condition.ti_Value);
            Assert.Equal(3, condition.ai_Volume);
        }

        /// <summary>
        /// A window of its own UI thread that holds the 我的条件单 sheet on a tab strip, as the main
        /// window does, with the condition and risk plug-ins started the way KnClient starts them.
        /// </summary>
        static class Views
        {
            /// <summary>
            /// The host form lives on the UI thread and is the target of every Invoke and
            /// BeginInvoke; once it is non-null the views count as started.
            /// </summary>
            static Form host;
            /// <summary>
            /// The 我的条件单 sheet control in the host's tab strip, read by SheetCell and SheetMenu.
            /// </summary>
            public static Control Sheet;

            /// <summary>
            /// Builds the host on a new thread and blocks until the host has been shown or has
            /// failed; later calls return at once.
            /// </summary>
            public static void Open()
            {
                if (host != null) return;
                var ready = new ManualResetEventSlim();
                Exception failure = null;
                var ui = new Thread(() =>
                {
                    try
                    {
                        // Plug-ins are loaded and started on the UI thread, so the forms they
                        // create belong to it.
                        KnPlugins.LoadPlugins();
                        host = new Form { Size = new Size(1000, 400), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
                        // These five dialog plug-ins are initialized so they answer the adapter
                        // messages the tests send.
                        foreach (string id in new[] { "KnSetCondition", "KnRiskConditionTip", "KnRiskParamSet", "KnRiskPointSet", "KnRiskSet" })
                        {
                            KnPlugins.GetPlugin(id).Initialize();
                        }
                        KnIPlugin sheet = KnPlugins.GetPlugin("KnConditionSheet");
                        sheet.Initialize();
                        Sheet = (Control)sheet.GetControl();
                        var tabs = new KnTabUserControl { Dock = DockStyle.Fill };
                        host.Controls.Add(tabs);
                        tabs.AddTabButton(tabs.NewTabButton("Condition", "我的条件单", Sheet, true));
                        // ready is set only when the host is shown, after the sheet is in its tab.
                        host.Shown += (s, e) => ready.Set();
                        // Application.Run keeps the message loop going for the rest of the
                        // process; the thread is a background one, so it does not hold the run
                        // open.
                        Application.Run(host);
                    }
                    catch (Exception ex)
                    {
                        // A setup failure is stored and still signals ready, so Open reports it
                        // instead of waiting out the timeout.
                        failure = ex;
                        ready.Set();
                    }
                }) { IsBackground = true };
                // WinForms controls need a single-threaded apartment.
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // Up to 20 s is allowed for the host to show.
                Assert.True(ready.Wait(20000), "the host window did not open");
                Assert.Null(failure);
            }

            /// <summary>
            /// What the order panel's 条件单 button does once the risk tip is agreed: opens the
            /// dialog for the instrument at the rival price and adds what it returns.
            /// </summary>
            public static bool RunConditionDialog(string instrumentID, int volume, KNTPriceType priceType, double price, double tick = 1.0)
            {
                // The style message goes first, then the data: account, instrument, a sell to
                // close, the hedge flag, the price type, the price, 0, the volume and the tick.
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.SENDSETCONDITIONSTYLE, new object[] { new KnSetConditionStyle() });
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.SENDSETCONDITIONDATA, new object[] { Account, instrumentID, KNTDirection.Sell, KNTOffset.Close, KNTHedgeFlag.Speculation, priceType, price, 0, volume, tick });
                // A false result, as after cancelling, stops here without adding anything.
                if (!(bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.GETSETCONDITIONRESULT, new object[0])) return false;
                KnCondition condition = (KnCondition)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.GETSETCONDITIONDATA, new object[0]);
                // A true result with no condition also adds nothing.
                if (condition == null) return false;
                KnConditionCenter.AddCondition(condition);
                return true;
            }

            /// <summary>Opens the condition dialog, fills it, presses 确定 and returns the added condition.</summary>
            public static KnCondition SetCondition(string instrumentID, int volume, Action<Form> fill)
            {
                // done and added are written by the queued call on the UI thread and read back
                // through Ui.
                bool done = false;
                bool added = false;
                Form form = OpenModal(() =>
                {
                    // The rival price type with price 0 is the starting point that each fill then
                    // edits.
                    added = RunConditionDialog(instrumentID, volume, KNTPriceType.CompetitorsPrice, 0);
                    done = true;
                }, f => f.GetType().Name == "KnSetCondition");
                Ui(() =>
                {
                    // fill and the confirm press run in one UI call, so the form is never seen
                    // half filled.
                    fill(form);
                    Press(Field(form, "btnConfirm"));
                });
                TradeSession.WaitUntil(() => Ui(() => done), "the condition dialog to close");
                Assert.True(added, "the dialog returned no condition");
                // The returned condition is fetched from the adapter again: the one the dialog
                // produced last.
                return (KnCondition)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.GETSETCONDITIONDATA, new object[0]);
            }

            public static string SheetCell(string conditionID, string column)
            {
                // Reads on the UI thread; a missing row gives null instead of an error, which lets
                // waits poll before the row arrives.
                return Ui(() =>
                {
                    Control grid = (Control)Field(Sheet, "grid");
                    return HasRow(grid, conditionID) ? Cell(grid, conditionID, column) : null;
                });
            }

            /// <summary>Selects the row with a click and picks the context menu's item.</summary>
            public static void SheetMenu(string conditionID, string item)
            {
                Ui(() =>
                {
                    Control grid = (Control)Field(Sheet, "grid");
                    // The row is looked up by condition ID in the grid's row dictionary.
                    object row = ((System.Collections.IDictionary)Field(grid, "DictionaryGridRows"))[conditionID];
                    // The rectangle of the instrumentID cell gives a point inside the row to
                    // click.
                    Rectangle r = (Rectangle)Property(Call(row, "SearchFromColumnNameList", "instrumentID"), "RowColumnRange");
                    var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
                    // Down then up at the centre of that cell selects the row as a left click
                    // would, before the menu item acts on the selection.
                    Call(grid, "OnMouseDown", e);
                    Call(grid, "OnMouseUp", e);
                    ((ToolStripItem)Field(Sheet, item)).PerformClick();
                });
            }

            public static bool HasRow(Control grid, string key)
            {
                // A row counts as present when its key is in the grid's DictionaryGridRows.
                return ((System.Collections.IDictionary)Field(grid, "DictionaryGridRows")).Contains(key);
            }

            public static string Cell(Control grid, string key, string column)
            {
                // GetRowCellText takes the column name first and the row key second; a null cell
                // gives null.
                object text = Call(grid, "GetRowCellText", column, key);
                return text == null ? null : text.ToString();
            }

            /// <summary>
            /// Sets a dropdown by its text, the way the choice appears to the trader.
            /// </summary>
            public static void Set(Form form, string name, string text)
            {
                ((TorriBex.KnUserDropDown.KnUserDropDown)Field(form, name)).Text = text;
            }

            /// <summary>
            /// Sets an up-down box through its ValueText string in one step, unlike Type, which
            /// enters it key by key.
            /// </summary>
            public static void Number(Form form, string name, string text)
            {
                ((TorriBex.KnNumberUpDown.KnNumberUpDown)Field(form, name)).ValueText = text;
            }

            /// <summary>Clears the box and types the text into it key by key, the box holding the focus.</summary>
            public static void Type(Form form, string name, string text)
            {
                // The up-down's inner txtShow text box is the one that takes the keys.
                var box = (TextBox)Field(Field(form, name), "txtShow");
                box.Focus();
                // SelectAll makes the first key replace the old text; each later key replaces the
                // empty selection at the caret, so typing 3 leaves exactly 3.
                box.SelectAll();
                foreach (char key in text) box.SelectedText = key.ToString();
            }

            /// <summary>A mouse click on a button: it raises Click and MouseClick.</summary>
            public static void Press(object button)
            {
                // Both handlers are raised, so a button wired to either event reacts.
                Call(button, "OnClick", EventArgs.Empty);
                Call(button, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            }

            public static Form OpenModal(Action action, Func<Form, bool> which)
            {
                // BeginInvoke queues the action without waiting, since an action that shows a
                // modal dialog does not return until the dialog closes.
                host.BeginInvoke(action);
                Form found = null;
                // Application.OpenForms is scanned on the UI thread for the first visible form
                // that matches, again and again until one appears.
                TradeSession.WaitUntil(() => (found = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && which(f)))) != null, "the window to open");
                return found;
            }

            public static void Ui(Action action)
            {
                // Invoke blocks the calling test thread until the action has run on the UI thread.
                host.Invoke(action);
            }

            public static T Ui<T>(Func<T> func)
            {
                // The object Invoke returns is cast back to T.
                return (T)host.Invoke(func);
            }
        }
    }
}
