/*
 * Edits the stop-loss/take-profit items of one position. The owner first calls
 * adapter_EventReceivePositionInfo to fix account, instrument, side and hedge flag, then feeds in
 * position snapshots and market ticks. Every item lives in KnRiskControlCenter under a group key
 * built from those four values, and the grid is only a view that RefreshList rebuilds after each
 * add, delete, position change and tick. Adding checks the volume against the last shown holding
 * and requires a loss or profit price; a floating spread additionally requires a loss price.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.RiskControl;
using ElteRio.TradeApi;
using TorriBex.KNGrid;
using TorriBex.KnMessageBox;
using TorriBex.KnNumberUpDown;
using TorriBex.KnUserGroupBox;

namespace KNRiskSet
{
    /// <summary>
    /// 止损止盈设置窗体: the stop-loss/take-profit items of one position (account, instrument,
    /// side, hedge flag), opened from the positions grid through KnPluginClass. Items are added to
    /// and removed from KnRiskControlCenter, which closes the position when the market hits one.
    /// </summary>
    public class KnRiskSet : TorriBex.KnFrameForm.KnFrameForm
    {
        /// <summary>
        /// Ticks are passed on only while a dialog is shown (set on Load, cleared on closing), so
        /// no tick reaches a window without a handle or one that is going away.
        /// </summary>
        public static bool canReceiveMarket = false;

        public delegate void ShowRiskConditionTip();
        private ShowRiskConditionTip onShowRiskConditionTip;
        /// <summary>
        /// Raised when the 止损止盈风险提示 link is clicked; the dialog shows nothing itself and only calls
        /// the subscriber.
        /// </summary>
        public event ShowRiskConditionTip OnShowRiskConditionTip
        {
            add { onShowRiskConditionTip += value; }
            remove { onShowRiskConditionTip -= value; }
        }

        private KnRiskSetStyle style = new KnRiskSetStyle();
        private string subAccount = string.Empty;
        private string instrumentID = string.Empty;
        private KNTSide side;
        private KNTHedgeFlag hedgeFlag;
        /// <summary>
        /// Last snapshot shown. Its today-plus-yesterday volume caps new items, so before the first
        /// snapshot the cap is 0 and every add is refused.
        /// </summary>
        private KNTPositionTotalField position = new KNTPositionTotalField();
        /// <summary>
        /// Price of the latest tick, stored as FloatingBasePrice on new items; 0 if no tick has
        /// arrived.
        /// </summary>
        private double lastPrice = 0;
        /// <summary>
        /// Format for every displayed price; stays "0" (whole numbers) unless the instrument is
        /// known with a positive tick, in which case KnFuncHelp derives it from the tick.
        /// </summary>
        private string priceFormat = "0";
        /// <summary>Row template with the grid's columns (set in IniGrid).</summary>
        private DataTable structTable = new DataTable();
        /// <summary>
        /// Created in IniGrid on Load; null before that, which RefreshList and btnDelete_Click
        /// test.
        /// </summary>
        private KnGrid grid;

        private Panel pnlTop;
        private Label lblInstrument;
        private Label lblPosition;
        private Label lblLastPrice;
        private KnUserGroupBox gbSet;
        private Label lblVolume;
        private Label lblLoss;
        private Label lblProfit;
        private Label lblFloating;
        private KnNumberUpDown nudVolume;
        private KnNumberUpDown nudLoss;
        private KnNumberUpDown nudProfit;
        private KnNumberUpDown nudFloating;
        private TorriBex.KnButton.KnButton btnAdd;
        private Panel pnlGrid;
        private Panel pnlBottom;
        private Label lblShowTip;
        private TorriBex.KnButton.KnButton btnDelete;
        private TorriBex.KnButton.KnButton btnDeleteAll;
        private TorriBex.KnButton.KnButton btnClose;

        public KnRiskSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lays out every control at fixed pixel positions in a 660x460 client area with
        /// auto-scaling off; the delete, delete-all and close buttons are placed directly on
        /// pnlMain beside pnlBottom.
        /// </summary>
        private void InitializeComponent()
        {
            pnlTop = new Panel();
            lblInstrument = new Label();
            lblPosition = new Label();
            lblLastPrice = new Label();
            gbSet = new KnUserGroupBox();
            lblVolume = new Label();
            lblLoss = new Label();
            lblProfit = new Label();
            lblFloating = new Label();
            nudVolume = new KnNumberUpDown();
            nudLoss = new KnNumberUpDown();
            nudProfit = new KnNumberUpDown();
            nudFloating = new KnNumberUpDown();
            btnAdd = new TorriBex.KnButton.KnButton();
            pnlGrid = new Panel();
            pnlBottom = new Panel();
            lblShowTip = new Label();
            btnDelete = new TorriBex.KnButton.KnButton();
            btnDeleteAll = new TorriBex.KnButton.KnButton();
            btnClose = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            pnlTop.SuspendLayout();
            gbSet.SuspendLayout();
            pnlBottom.SuspendLayout();
            SuspendLayout();

            pnlTop.Location = new Point(0, 0);
            pnlTop.Size = new Size(640, 44);
            lblInstrument.AutoSize = true;
            lblInstrument.Location = new Point(10, 12);
            lblPosition.AutoSize = true;
            lblPosition.Location = new Point(300, 15);
            lblLastPrice.AutoSize = true;
            lblLastPrice.Location = new Point(470, 15);
            pnlTop.Controls.Add(lblInstrument);
            pnlTop.Controls.Add(lblPosition);
            pnlTop.Controls.Add(lblLastPrice);

            gbSet.GroupName = "设置止损止盈";
            gbSet.IsBorderDrawDoubleLine = false;
            gbSet.IsRounderRegion = false;
            gbSet.Location = new Point(6, 50);
            gbSet.Size = new Size(628, 96);
            AddEditor(lblVolume, "手数", nudVolume, 12, 24);
            AddEditor(lblLoss, "止损价", nudLoss, 160, 24);
            AddEditor(lblProfit, "止盈价", nudProfit, 308, 24);
            AddEditor(lblFloating, "浮动价差", nudFloating, 456, 24);
            btnAdd.ButtonText = "添加";
            btnAdd.Location = new Point(528, 60);
            btnAdd.Size = new Size(90, 26);
            btnAdd.OnButtonMouseClick += btnAdd_Click;
            gbSet.Controls.Add(btnAdd);

            pnlGrid.Location = new Point(6, 152);
            pnlGrid.Size = new Size(628, 220);

            // the bar holds the tip link; the buttons sit beside it on pnlMain, whose light back
            // colour their text is drawn on (a KnButton is filled with its parent's colour)
            pnlBottom.Location = new Point(0, 378);
            pnlBottom.Size = new Size(326, 40);
            lblShowTip.AutoSize = true;
            lblShowTip.Cursor = Cursors.Hand;
            lblShowTip.Font = new Font(Font, FontStyle.Underline);
            lblShowTip.Location = new Point(10, 14);
            lblShowTip.Text = "止损止盈风险提示";
            lblShowTip.MouseClick += lblShowTip_MouseClick;
            btnDelete.ButtonText = "删除";
            btnDelete.Location = new Point(336, 385);
            btnDelete.Size = new Size(90, 26);
            btnDelete.OnButtonMouseClick += btnDelete_Click;
            btnDeleteAll.ButtonText = "全部删除";
            btnDeleteAll.Location = new Point(436, 385);
            btnDeleteAll.Size = new Size(90, 26);
            btnDeleteAll.OnButtonMouseClick += btnDeleteAll_Click;
            btnClose.ButtonText = "关闭";
            btnClose.Location = new Point(536, 385);
            btnClose.Size = new Size(90, 26);
            btnClose.OnButtonMouseClick += (s, e) => Close();
            pnlBottom.Controls.Add(lblShowTip);

            pnlMain.Controls.Add(pnlTop);
            pnlMain.Controls.Add(gbSet);
            pnlMain.Controls.Add(pnlGrid);
            pnlMain.Controls.Add(pnlBottom);
            pnlMain.Controls.Add(btnDelete);
            pnlMain.Controls.Add(btnDeleteAll);
            pnlMain.Controls.Add(btnClose);

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(660, 460);
            Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "止损止盈设置";
            Load += KnRiskSet_Load;
            pnlBottom.ResumeLayout(false);
            gbSet.ResumeLayout(false);
            pnlTop.ResumeLayout(false);
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Places a caption and its number box in the settings group. The label sits 5 pixels lower
        /// so it lines up with the box text, and the box starts 56 pixels to the right; e.g. x=160,
        /// y=24 put the label at (160,29) and the box at (216,24). Each box starts at 0 with range
        /// 0..9999999, and ShowPosition later narrows the volume box.
        /// </summary>
        private void AddEditor(Label label, string text, KnNumberUpDown editor, int x, int y)
        {
            label.AutoSize = true;
            label.Location = new Point(x, y + 5);
            label.Text = text;
            editor.Location = new Point(x + 56, y);
            editor.Size = new Size(84, 25);
            editor.MinValue = 0;
            editor.MaxValue = 9999999;
            editor.TextChangeValidate = true;
            editor.ValueText = "0";
            gbSet.Controls.Add(label);
            gbSet.Controls.Add(editor);
        }

        /// <summary>
        /// A null style is ignored and the previous one kept. The style is stored because
        /// ShowMarket and IniGrid read from it later, and since IniGrid runs on Load, the style in
        /// effect at Load becomes the grid's style.
        /// </summary>
        public void SetStyle(KnRiskSetStyle style)
        {
            if (style == null)
            {
                return;
            }
            this.style = style;
            SetFrameStyle(style.fromStyle);
            pnlTop.BackColor = style.TopColor;
            pnlBottom.BackColor = style.DownColor;
            lblInstrument.Font = style.InstrumentFont;
            lblInstrument.ForeColor = style.InstrumentColor;
            foreach (Label label in new[] { lblPosition, lblLastPrice, lblVolume, lblLoss, lblProfit, lblFloating, lblShowTip })
            {
                // The tip link keeps its underline through a new underlined copy of the style
                // font.
                label.Font = label == lblShowTip ? new Font(style.RiskeSetFont, FontStyle.Underline) : style.RiskeSetFont;
                label.ForeColor = style.RiskeSetColor;
            }
            gbSet.SetStyle(style.groupBoxStyle);
            foreach (TorriBex.KnButton.KnButton button in new[] { btnAdd, btnDelete, btnDeleteAll, btnClose })
            {
                button.SetButtonStyle(style.btnStyle);
            }
        }

        /// <summary>
        /// The position this dialog works on; the prices step by the instrument's tick.
        /// </summary>
        public void adapter_EventReceivePositionInfo(string subAccount, string instrumentID, KNTSide direction, KNTHedgeFlag headFlag)
        {
            this.subAccount = subAccount;
            this.instrumentID = instrumentID;
            this.side = direction;
            this.hedgeFlag = headFlag;

            KNInstrumentField instrument = new KNInstrumentField();
            if (KnDataCenter.GetInstrumentInfo(instrumentID, ref instrument) && instrument.dbPriceTick > 0)
            {
                priceFormat = KnFuncHelp.GetPriceFormat(instrument.dbPriceTick);
                nudLoss.Tick = instrument.dbPriceTick;
                nudProfit.Tick = instrument.dbPriceTick;
                nudFloating.Tick = instrument.dbPriceTick;
            }
            lblInstrument.Text = string.Format("{0}  {1}  {2}", instrumentID, KnEnumReflection.ReflectionSide(direction), KnEnumReflection.ReflectionHedgeFlag(headFlag));

            KNDtSrvMarketDataField market = new KNDtSrvMarketDataField();
            if (KnDataCenter.GetMarketDataInfo(instrumentID, ref market))
            {
                ShowMarket(market);
            }
        }

        /// <summary>
        /// Position snapshot (from the adapter's Start, on the caller's thread) and later volume
        /// changes (from the trade thread).
        /// </summary>
        public void adapter_EventPositionChange(KNTPositionTotalField data)
        {
            // Marshals only when a handle exists and the call is off the UI thread; before the
            // handle exists it updates the controls directly on the calling thread.
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(() => ShowPosition(data)));
                return;
            }
            ShowPosition(data);
        }

        /// <summary>
        /// Market ticks for the instrument, from the market thread.
        /// </summary>
        public void adapter_EventMarketTick(KNDtSrvMarketDataField marketData)
        {
            // Ticks that arrive before the handle exists or after disposal are dropped, because
            // BeginInvoke needs a live handle.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            BeginInvoke(new Action(() =>
            {
                ShowMarket(marketData);
                // A hit item leaves the centre and a trailing stop moves with the market.
                RefreshList();
            }));
        }

        private void ShowPosition(KNTPositionTotalField data)
        {
            position = data;
            // The holding is today's plus yesterday's volume.
            int volume = data.tdPosition + data.ydPosition;
            lblPosition.Text = string.Format("持仓：{0}手", volume);
            nudVolume.MaxValue = volume;
            // The volume box is capped at the holding and reset to the whole holding when it is 0
            // or above the new cap; e.g. box 5 with the holding down to 3 becomes 3, while box 2
            // with a holding of 3 stays 2.
            if (Convert.ToInt32(nudVolume.ValueText) == 0 || Convert.ToInt32(nudVolume.ValueText) > volume)
            {
                nudVolume.ValueText = volume.ToString();
            }
            // The centre trims items when the position shrinks.
            RefreshList();
        }

        private void ShowMarket(KNDtSrvMarketDataField data)
        {
            lastPrice = data.nLastPrice;
            lblLastPrice.Text = "最新价：" + lastPrice.ToString(priceFormat);
            // The last price is compared with the previous settlement: above gives RiseColor,
            // below gives FallColor, and equal (as judged by CompareDouble) gives the normal label
            // colour.
            CompareResult compare = KnFuncHelp.CompareDouble(data.nLastPrice, data.nPreSettlementPrice);
            lblLastPrice.ForeColor = compare == CompareResult.GT ? style.RiseColor : compare == CompareResult.LT ? style.FallColor : style.RiskeSetColor;
        }

        /// <summary>
        /// IniGrid reads style.gridStyle, so the grid is built here rather than in the constructor.
        /// The list is filled once before ticks are let through canReceiveMarket.
        /// </summary>
        private void KnRiskSet_Load(object sender, EventArgs e)
        {
            IniGrid();
            RefreshList();
            canReceiveMarket = true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cleared before the base closing handlers run, so ticks stop as soon as closing
            // starts. Because the flag is static, it reflects whichever dialog last loaded or
            // began closing.
            canReceiveMarket = false;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Plain concatenation with no separator; e.g. account "A" and instrument "X1" give "AX1"
        /// followed by the enum names of the side and the hedge flag.
        /// </summary>
        private string GetGroupKey()
        {
            // The same key as KnRiskControl.GetGroupKey.
            return subAccount + instrumentID + side.ToString() + hedgeFlag.ToString();
        }

        private void IniGrid()
        {
            grid = new KnGrid();
            grid.Name = "RiskSet";
            grid.SetGridUserStyle(style.gridStyle);
            // Each entry holds a column key, a caption and a width in pixels; the keys must match
            // the DataRow fields written in RefreshList.
            string[,] columns = { { "RiskControlID", "编号", "130" }, { "Volume", "手数", "60" }, { "LossPrice", "止损价", "80" }, { "ProfitPrice", "止盈价", "80" },
                { "FloatingPrice", "浮动价差", "80" }, { "RiskValidity", "有效期", "100" }, { "UpdateTime", "设置时间", "80" } };
            int x = 0;
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                int width = Convert.ToInt32(columns[i, 2]);
                KnGridColumnField field = new KnGridColumnField
                {
                    dataType = GridColumnDataType.String,
                    fixType = GridColumnFixed.NoFixed,
                    name = columns[i, 0],
                    caption = columns[i, 1],
                    visible = true,
                    columnFont = style.RiskeSetFont,
                    backColor = style.gridStyle.GridBackColor,
                    foreColor = style.gridStyle.GridForeColor,
                    x = x,
                    columnWidth = width,
                    widthRatio = 1f,
                    minColumnWidth = 40,
                    columnIndex = i,
                    dropList = new List<string>(),
                    footerType = FooterType.Number,
                    footerFormat = "0",
                    columnAlignment = i == 0 ? GridColumnAlignment.Left : GridColumnAlignment.Right,
                    headerAlignment = GridColumnAlignment.Middle,
                };
                KnUserGridColumn column = new KnUserGridColumn();
                column.IniUserGridColumn(field);
                grid.AddColumn(column);
                // x accumulates the widths so each column starts where the previous one ends: 0,
                // 130, 190, 270, 350, 430, 530.
                x += width;
            }
            grid.SetHScrollBar();
            grid.SetHScrollBarVisible(false);
            grid.SetFinishReceiveCacheData(true);
            grid.SetColumnWidth();
            // structTable takes the grid's column schema, so RefreshList can fill rows by column
            // name.
            structTable = grid.GetColumnsTable();
            pnlGrid.Controls.Add(grid);
            grid.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Shows the position's available items as the centre holds them.
        /// </summary>
        private void RefreshList()
        {
            // Before Load there is no grid, and the call does nothing.
            if (grid == null)
            {
                return;
            }
            Dictionary<string, KnRiskControl> items = KnRiskControlCenter.GetRiskControlList(GetGroupKey());
            // Rows whose key is no longer among the centre's items for this position (hit, deleted
            // or trimmed) are removed first; the remaining and new items are then pushed under
            // their RiskControlID.
            List<string> gone = grid.GetRowKeys().FindAll(key => !items.ContainsKey(key));
            if (gone.Count > 0)
            {
                grid.RemoveRows(gone);
            }
            foreach (KnRiskControl item in items.Values)
            {
                // The single-row template is cleared and refilled for each item and handed to
                // PushData each time.
                structTable.Rows.Clear();
                structTable.Rows.Add(new object[] { "" });
                DataRow row = structTable.Rows[0];
                row["RiskControlID"] = item.RiskControlID;
                row["Volume"] = item.Volume.ToString();
                row["LossPrice"] = item.LossPrice.ToString(priceFormat);
                row["ProfitPrice"] = item.ProfitPrice.ToString(priceFormat);
                row["FloatingPrice"] = item.FloatingPrice.ToString(priceFormat);
                // Any validity other than Forever is shown as valid for the current trading day.
                row["RiskValidity"] = item.RiskValidity == KnRiskValidity.Forever ? "触发前永久有效" : "本交易日有效";
                row["UpdateTime"] = item.UpdateTime.ToString("HH:mm:ss");
                grid.PushData(item.RiskControlID, row);
            }
        }

        /// <summary>
        /// Checks run in order and the first failure is shown, with nothing added: volume must be
        /// 1..holding, then at least one of loss/profit must be nonzero, then a nonzero floating
        /// spread needs a loss price. E.g. holding 3 and volume 4 give "手数须在1到3之间！"; loss 0, profit
        /// 0 gives the price prompt.
        /// </summary>
        private void btnAdd_Click(object sender, MouseEventArgs e)
        {
            int volume = Convert.ToInt32(nudVolume.ValueText);
            double lossPrice = Convert.ToDouble(nudLoss.ValueText);
            double profitPrice = Convert.ToDouble(nudProfit.ValueText);
            double floatingPrice = Convert.ToDouble(nudFloating.ValueText);
            int positionVolume = position.tdPosition + position.ydPosition;

            string error = null;
            if (volume <= 0 || volume > positionVolume)
            {
                error = string.Format("手数须在1到{0}之间！", positionVolume);
            }
            else if (KnFuncHelp.CheckDoubleZero(lossPrice) && KnFuncHelp.CheckDoubleZero(profitPrice))
            {
                error = "请设置止损价或止盈价！";
            }
            else if (!KnFuncHelp.CheckDoubleZero(floatingPrice) && KnFuncHelp.CheckDoubleZero(lossPrice))
            {
                error = "浮动价差只调整止损价，请先设置止损价！";
            }
            if (error != null)
            {
                KnMessageShow.ShowDialog(error, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            KnRiskControl riskControl = new KnRiskControl();
            riskControl.RiskControlID = string.Empty;
            riskControl.AccountID = subAccount;
            riskControl.InstrumentID = instrumentID;
            riskControl.Side = side;
            riskControl.HedgeFlag = hedgeFlag;
            riskControl.Volume = volume;
            riskControl.LossPrice = lossPrice;
            riskControl.ProfitPrice = profitPrice;
            riskControl.FloatingPrice = floatingPrice;
            // The tick price at add time becomes the starting point of the floating spread; 0 if
            // no tick has been received.
            riskControl.FloatingBasePrice = lastPrice;
            // Validity comes from the centre's parameters, not from this dialog.
            riskControl.RiskValidity = KnRiskControlCenter.GetRiskParams().RiskDefaultValidity;
            riskControl.RiskStatus = KnRiskStatus.Available;
            riskControl.UpdateTime = DateTime.Now;
            KnRiskControlCenter.SetRiskList(riskControl);
            RefreshList();
        }

        private void btnDelete_Click(object sender, MouseEventArgs e)
        {
            KnRiskControl item;
            // A selection counts only while its key is still among this position's items in the
            // centre; a row that was already hit or removed triggers the prompt.
            if (grid == null || grid.SelectRowKey == null || !KnRiskControlCenter.GetRiskControlList(GetGroupKey()).TryGetValue(grid.SelectRowKey, out item))
            {
                KnMessageShow.ShowDialog("请选择一条止损止盈！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            KnRiskControlCenter.RemoveRiskList(item);
            RefreshList();
        }

        private void btnDeleteAll_Click(object sender, MouseEventArgs e)
        {
            // Removes every item in this position's group, then rebuilds the grid from the centre.
            foreach (KnRiskControl item in KnRiskControlCenter.GetRiskControlList(GetGroupKey()).Values)
            {
                KnRiskControlCenter.RemoveRiskList(item);
            }
            RefreshList();
        }

        private void lblShowTip_MouseClick(object sender, MouseEventArgs e)
        {
            // With no subscriber, the click does nothing.
            if (onShowRiskConditionTip == null)
            {
                return;
            }
            onShowRiskConditionTip();
        }
    }
}
