namespace KNOrderInsert
{
    partial class KnOrderChannel
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLock = new System.Windows.Forms.Panel();
            this.pnlBuySell = new System.Windows.Forms.Panel();
            this.rbSell = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbBuy = new TorriBex.KnRadioButton.KnRadioButton();
            this.pnlOffset = new System.Windows.Forms.Panel();
            this.rbCloseToday = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbClose = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbOpen = new TorriBex.KnRadioButton.KnRadioButton();
            this.pnlInstrument = new System.Windows.Forms.Panel();
            this.lblHedgeFlag = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblInstrument = new TorriBex.KnUserLabel.KnUserLabel();
            this.txtInstrument = new TorriBex.KnInstrumentDropBox.KnInstrumentDropBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlPriceDeclare = new System.Windows.Forms.Panel();
            this.knUserLabel2 = new TorriBex.KnUserLabel.KnUserLabel();
            this.knUserLabel1 = new TorriBex.KnUserLabel.KnUserLabel();
            this.pnlOperButton = new System.Windows.Forms.Panel();
            this.btnResult = new TorriBex.KnButton.KnButton();
            this.btnCandition = new TorriBex.KnButton.KnButton();
            this.pnlBuySellLable = new System.Windows.Forms.Panel();
            this.lblSellCanClose = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblSellCanOpen = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblBuyCanClose = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblBuyCanOpen = new TorriBex.KnUserLabel.KnUserLabel();
            this.knUserLabel6 = new TorriBex.KnUserLabel.KnUserLabel();
            this.knUserLabel5 = new TorriBex.KnUserLabel.KnUserLabel();
            this.knUserLabel4 = new TorriBex.KnUserLabel.KnUserLabel();
            this.knUserLabel3 = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblBuy = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblSell = new TorriBex.KnUserLabel.KnUserLabel();
            this.pudPrice = new TorriBex.KnNumberUpDown.KnPriceUpDown();
            this.pudVolume = new TorriBex.KnNumberUpDown.KnPriceUpDown();
            this.udlSplit = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.pnl2 = new System.Windows.Forms.Panel();
            this.btnBuy_2 = new TorriBex.KnOrderInsertButton.KnOrderInsertButton();
            this.btnSell_2 = new TorriBex.KnOrderInsertButton.KnOrderInsertButton();
            this.btnBuy_1 = new TorriBex.KnOrderInsertButton.KnOrderInsertButton();
            this.pnl3 = new System.Windows.Forms.Panel();
            this.lblCanClose_3 = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblSellCanOpen_3 = new TorriBex.KnUserLabel.KnUserLabel();
            this.lblBuyCanOpen_3 = new TorriBex.KnUserLabel.KnUserLabel();
            this.btnBuy_3 = new TorriBex.KnOrderInsertButton.KnOrderInsertButton();
            this.btnSell_3 = new TorriBex.KnOrderInsertButton.KnOrderInsertButton();
            this.btnClose_3 = new TorriBex.KnOrderInsertButton.KnOrderInsertButton();
            this.pnlDirectionOffset = new System.Windows.Forms.Panel();
            this.menuHedge = new System.Windows.Forms.ContextMenuStrip();
            this.toolTip = new System.Windows.Forms.ToolTip();
            this.pnlBuySell.SuspendLayout();
            this.pnlOffset.SuspendLayout();
            this.pnlInstrument.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlOperButton.SuspendLayout();
            this.pnlBuySellLable.SuspendLayout();
            this.pnl2.SuspendLayout();
            this.pnl3.SuspendLayout();
            this.pnlDirectionOffset.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnLock
            // 
            this.btnLock.Location = new System.Drawing.Point(253, 8);
            this.btnLock.Name = "btnLock";
            this.btnLock.Size = new System.Drawing.Size(24, 23);
            this.btnLock.TabIndex = 94;
            this.btnLock.Tag = "false";
            this.btnLock.Paint += new System.Windows.Forms.PaintEventHandler(this.btnLock_Paint);
            this.btnLock.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnLock_MouseClick);
            this.btnLock.MouseLeave += new System.EventHandler(this.btnLock_MouseLeave);
            this.btnLock.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnLock_MouseMove);
            // 
            // pnlBuySell
            // 
            this.pnlBuySell.Controls.Add(this.rbSell);
            this.pnlBuySell.Controls.Add(this.rbBuy);
            this.pnlBuySell.Location = new System.Drawing.Point(245, 4);
            this.pnlBuySell.Name = "pnlBuySell";
            this.pnlBuySell.Size = new System.Drawing.Size(125, 25);
            this.pnlBuySell.TabIndex = 118;
            // 
            // rbSell
            // 
            this.rbSell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.rbSell.ButtonText = "卖出";
            this.rbSell.Checked = false;
            this.rbSell.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rbSell.IsFocus = false;
            this.rbSell.Location = new System.Drawing.Point(58, 3);
            this.rbSell.Name = "rbSell";
            this.rbSell.Size = new System.Drawing.Size(56, 20);
            this.rbSell.TabIndex = 115;
            // 
            // rbBuy
            // 
            this.rbBuy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.rbBuy.ButtonText = "买入";
            this.rbBuy.Checked = true;
            this.rbBuy.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rbBuy.IsFocus = false;
            this.rbBuy.Location = new System.Drawing.Point(3, 3);
            this.rbBuy.Name = "rbBuy";
            this.rbBuy.Size = new System.Drawing.Size(56, 20);
            this.rbBuy.TabIndex = 116;
            // 
            // pnlOffset
            // 
            this.pnlOffset.Controls.Add(this.rbCloseToday);
            this.pnlOffset.Controls.Add(this.rbClose);
            this.pnlOffset.Controls.Add(this.rbOpen);
            this.pnlOffset.Location = new System.Drawing.Point(53, 4);
            this.pnlOffset.Name = "pnlOffset";
            this.pnlOffset.Size = new System.Drawing.Size(178, 25);
            this.pnlOffset.TabIndex = 117;
            // 
            // rbCloseToday
            // 
            this.rbCloseToday.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.rbCloseToday.ButtonText = "平今";
            this.rbCloseToday.Checked = false;
            this.rbCloseToday.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rbCloseToday.IsFocus = false;
            this.rbCloseToday.Location = new System.Drawing.Point(113, 3);
            this.rbCloseToday.Name = "rbCloseToday";
            this.rbCloseToday.Size = new System.Drawing.Size(56, 20);
            this.rbCloseToday.TabIndex = 115;
            // 
            // rbClose
            // 
            this.rbClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.rbClose.ButtonText = "平仓";
            this.rbClose.Checked = false;
            this.rbClose.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rbClose.IsFocus = false;
            this.rbClose.Location = new System.Drawing.Point(58, 3);
            this.rbClose.Name = "rbClose";
            this.rbClose.Size = new System.Drawing.Size(56, 20);
            this.rbClose.TabIndex = 110;
            // 
            // rbOpen
            // 
            this.rbOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.rbOpen.ButtonText = "开仓";
            this.rbOpen.Checked = true;
            this.rbOpen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rbOpen.IsFocus = false;
            this.rbOpen.Location = new System.Drawing.Point(3, 3);
            this.rbOpen.Name = "rbOpen";
            this.rbOpen.Size = new System.Drawing.Size(56, 20);
            this.rbOpen.TabIndex = 114;
            // 
            // pnlInstrument
            // 
            this.pnlInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlInstrument.Controls.Add(this.lblHedgeFlag);
            this.pnlInstrument.Controls.Add(this.lblInstrument);
            this.pnlInstrument.Controls.Add(this.txtInstrument);
            this.pnlInstrument.Controls.Add(this.pnlMain);
            this.pnlInstrument.Controls.Add(this.pnlDirectionOffset);
            this.pnlInstrument.Controls.Add(this.btnLock);
            this.pnlInstrument.Location = new System.Drawing.Point(0, 0);
            this.pnlInstrument.Name = "pnlInstrument";
            this.pnlInstrument.Size = new System.Drawing.Size(393, 244);
            this.pnlInstrument.TabIndex = 133;
            // 
            // lblHedgeFlag
            // 
            this.lblHedgeFlag.AutoSize = true;
            this.lblHedgeFlag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblHedgeFlag.DrawBorder = false;
            this.lblHedgeFlag.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblHedgeFlag.DrawUnderLine = true;
            this.lblHedgeFlag.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblHedgeFlag.IsLinkLabel = true;
            this.lblHedgeFlag.IsRoundRegion = false;
            this.lblHedgeFlag.LinkColor = System.Drawing.Color.Red;
            this.lblHedgeFlag.Location = new System.Drawing.Point(280, 11);
            this.lblHedgeFlag.Name = "lblHedgeFlag";
            this.lblHedgeFlag.RoundRadius = 2;
            this.lblHedgeFlag.ShowText = "投机";
            this.lblHedgeFlag.Size = new System.Drawing.Size(32, 20);
            this.lblHedgeFlag.TabIndex = 141;
            this.lblHedgeFlag.TextCenter = false;
            // 
            // lblInstrument
            // 
            this.lblInstrument.AutoSize = true;
            this.lblInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblInstrument.DrawBorder = false;
            this.lblInstrument.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblInstrument.DrawUnderLine = false;
            this.lblInstrument.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblInstrument.IsLinkLabel = false;
            this.lblInstrument.IsRoundRegion = false;
            this.lblInstrument.LinkColor = System.Drawing.Color.Red;
            this.lblInstrument.Location = new System.Drawing.Point(14, 10);
            this.lblInstrument.Name = "lblInstrument";
            this.lblInstrument.RoundRadius = 2;
            this.lblInstrument.ShowText = "合 约";
            this.lblInstrument.Size = new System.Drawing.Size(38, 20);
            this.lblInstrument.TabIndex = 140;
            this.lblInstrument.TextCenter = false;
            // 
            // txtInstrument
            // 
            this.txtInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtInstrument.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.txtInstrument.Imemode = System.Windows.Forms.ImeMode.Off;
            this.txtInstrument.InsturmentField = null;
            this.txtInstrument.IsFocus = false;
            this.txtInstrument.Location = new System.Drawing.Point(59, 7);
            this.txtInstrument.Name = "txtInstrument";
            this.txtInstrument.ShowText = "";
            this.txtInstrument.Size = new System.Drawing.Size(176, 25);
            this.txtInstrument.TabIndex = 139;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlMain.Controls.Add(this.pnlPriceDeclare);
            this.pnlMain.Controls.Add(this.knUserLabel2);
            this.pnlMain.Controls.Add(this.knUserLabel1);
            this.pnlMain.Controls.Add(this.pnlOperButton);
            this.pnlMain.Controls.Add(this.pnlBuySellLable);
            this.pnlMain.Controls.Add(this.pudPrice);
            this.pnlMain.Controls.Add(this.pudVolume);
            this.pnlMain.Controls.Add(this.udlSplit);
            this.pnlMain.Controls.Add(this.pnl2);
            this.pnlMain.Controls.Add(this.btnBuy_1);
            this.pnlMain.Controls.Add(this.pnl3);
            this.pnlMain.Location = new System.Drawing.Point(0, 64);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(393, 178);
            this.pnlMain.TabIndex = 135;
            // 
            // pnlPriceDeclare
            // 
            this.pnlPriceDeclare.Location = new System.Drawing.Point(201, 47);
            this.pnlPriceDeclare.Name = "pnlPriceDeclare";
            this.pnlPriceDeclare.Size = new System.Drawing.Size(16, 25);
            this.pnlPriceDeclare.TabIndex = 143;
            this.pnlPriceDeclare.Tag = "false";
            this.pnlPriceDeclare.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPriceDeclare_Paint);
            this.pnlPriceDeclare.MouseEnter += new System.EventHandler(this.pnlPriceDeclare_MouseEnter);
            this.pnlPriceDeclare.MouseLeave += new System.EventHandler(this.pnlPriceDeclare_MouseLeave);
            // 
            // knUserLabel2
            // 
            this.knUserLabel2.AutoSize = true;
            this.knUserLabel2.BackColor = System.Drawing.Color.Transparent;
            this.knUserLabel2.DrawBorder = false;
            this.knUserLabel2.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel2.DrawUnderLine = false;
            this.knUserLabel2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel2.IsLinkLabel = false;
            this.knUserLabel2.IsRoundRegion = false;
            this.knUserLabel2.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel2.Location = new System.Drawing.Point(14, 50);
            this.knUserLabel2.Name = "knUserLabel2";
            this.knUserLabel2.RoundRadius = 2;
            this.knUserLabel2.ShowText = "价 格";
            this.knUserLabel2.Size = new System.Drawing.Size(38, 20);
            this.knUserLabel2.TabIndex = 142;
            this.knUserLabel2.TextCenter = false;
            // 
            // knUserLabel1
            // 
            this.knUserLabel1.AutoSize = true;
            this.knUserLabel1.BackColor = System.Drawing.Color.Transparent;
            this.knUserLabel1.DrawBorder = false;
            this.knUserLabel1.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel1.DrawUnderLine = false;
            this.knUserLabel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel1.IsLinkLabel = false;
            this.knUserLabel1.IsRoundRegion = false;
            this.knUserLabel1.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel1.Location = new System.Drawing.Point(14, 13);
            this.knUserLabel1.Name = "knUserLabel1";
            this.knUserLabel1.RoundRadius = 2;
            this.knUserLabel1.ShowText = "手 数";
            this.knUserLabel1.Size = new System.Drawing.Size(38, 20);
            this.knUserLabel1.TabIndex = 141;
            this.knUserLabel1.TextCenter = false;
            // 
            // pnlOperButton
            // 
            this.pnlOperButton.Controls.Add(this.btnResult);
            this.pnlOperButton.Controls.Add(this.btnCandition);
            this.pnlOperButton.Location = new System.Drawing.Point(252, 78);
            this.pnlOperButton.Name = "pnlOperButton";
            this.pnlOperButton.Size = new System.Drawing.Size(100, 59);
            this.pnlOperButton.TabIndex = 137;
            // 
            // btnResult
            // 
            this.btnResult.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.btnResult.ButtonText = "复 位";
            this.btnResult.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnResult.Location = new System.Drawing.Point(2, 3);
            this.btnResult.Name = "btnResult";
            this.btnResult.Size = new System.Drawing.Size(96, 25);
            this.btnResult.TabIndex = 120;
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            // 
            // btnCandition
            // 
            this.btnCandition.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.btnCandition.ButtonText = "条件单";
            this.btnCandition.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCandition.Location = new System.Drawing.Point(2, 32);
            this.btnCandition.Name = "btnCandition";
            this.btnCandition.Size = new System.Drawing.Size(96, 25);
            this.btnCandition.TabIndex = 121;
            this.btnCandition.Click += new System.EventHandler(this.btnCandition_Click);
            // 
            // pnlBuySellLable
            // 
            this.pnlBuySellLable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlBuySellLable.Controls.Add(this.lblSellCanClose);
            this.pnlBuySellLable.Controls.Add(this.lblSellCanOpen);
            this.pnlBuySellLable.Controls.Add(this.lblBuyCanClose);
            this.pnlBuySellLable.Controls.Add(this.lblBuyCanOpen);
            this.pnlBuySellLable.Controls.Add(this.knUserLabel6);
            this.pnlBuySellLable.Controls.Add(this.knUserLabel5);
            this.pnlBuySellLable.Controls.Add(this.knUserLabel4);
            this.pnlBuySellLable.Controls.Add(this.knUserLabel3);
            this.pnlBuySellLable.Controls.Add(this.lblBuy);
            this.pnlBuySellLable.Controls.Add(this.lblSell);
            this.pnlBuySellLable.Location = new System.Drawing.Point(252, 7);
            this.pnlBuySellLable.Name = "pnlBuySellLable";
            this.pnlBuySellLable.Size = new System.Drawing.Size(128, 70);
            this.pnlBuySellLable.TabIndex = 137;
            // 
            // lblSellCanClose
            // 
            this.lblSellCanClose.AutoSize = true;
            this.lblSellCanClose.BackColor = System.Drawing.Color.Transparent;
            this.lblSellCanClose.DrawBorder = false;
            this.lblSellCanClose.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblSellCanClose.DrawUnderLine = false;
            this.lblSellCanClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblSellCanClose.IsLinkLabel = false;
            this.lblSellCanClose.IsRoundRegion = false;
            this.lblSellCanClose.LinkColor = System.Drawing.Color.Red;
            this.lblSellCanClose.Location = new System.Drawing.Point(91, 53);
            this.lblSellCanClose.Name = "lblSellCanClose";
            this.lblSellCanClose.RoundRadius = 2;
            this.lblSellCanClose.ShowText = "0";
            this.lblSellCanClose.Size = new System.Drawing.Size(12, 18);
            this.lblSellCanClose.TabIndex = 150;
            this.lblSellCanClose.TextCenter = false;
            // 
            // lblSellCanOpen
            // 
            this.lblSellCanOpen.AutoSize = true;
            this.lblSellCanOpen.BackColor = System.Drawing.Color.Transparent;
            this.lblSellCanOpen.DrawBorder = false;
            this.lblSellCanOpen.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblSellCanOpen.DrawUnderLine = false;
            this.lblSellCanOpen.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblSellCanOpen.IsLinkLabel = false;
            this.lblSellCanOpen.IsRoundRegion = false;
            this.lblSellCanOpen.LinkColor = System.Drawing.Color.Red;
            this.lblSellCanOpen.Location = new System.Drawing.Point(91, 35);
            this.lblSellCanOpen.Name = "lblSellCanOpen";
            this.lblSellCanOpen.RoundRadius = 2;
            this.lblSellCanOpen.ShowText = "0";
            this.lblSellCanOpen.Size = new System.Drawing.Size(12, 18);
            this.lblSellCanOpen.TabIndex = 149;
            this.lblSellCanOpen.TextCenter = false;
            // 
            // lblBuyCanClose
            // 
            this.lblBuyCanClose.AutoSize = true;
            this.lblBuyCanClose.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyCanClose.DrawBorder = false;
            this.lblBuyCanClose.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblBuyCanClose.DrawUnderLine = false;
            this.lblBuyCanClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblBuyCanClose.IsLinkLabel = false;
            this.lblBuyCanClose.IsRoundRegion = false;
            this.lblBuyCanClose.LinkColor = System.Drawing.Color.Red;
            this.lblBuyCanClose.Location = new System.Drawing.Point(91, 16);
            this.lblBuyCanClose.Name = "lblBuyCanClose";
            this.lblBuyCanClose.RoundRadius = 2;
            this.lblBuyCanClose.ShowText = "0";
            this.lblBuyCanClose.Size = new System.Drawing.Size(12, 18);
            this.lblBuyCanClose.TabIndex = 148;
            this.lblBuyCanClose.TextCenter = false;
            // 
            // lblBuyCanOpen
            // 
            this.lblBuyCanOpen.AutoSize = true;
            this.lblBuyCanOpen.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyCanOpen.DrawBorder = false;
            this.lblBuyCanOpen.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblBuyCanOpen.DrawUnderLine = false;
            this.lblBuyCanOpen.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblBuyCanOpen.IsLinkLabel = false;
            this.lblBuyCanOpen.IsRoundRegion = false;
            this.lblBuyCanOpen.LinkColor = System.Drawing.Color.Red;
            this.lblBuyCanOpen.Location = new System.Drawing.Point(91, -2);
            this.lblBuyCanOpen.Name = "lblBuyCanOpen";
            this.lblBuyCanOpen.RoundRadius = 2;
            this.lblBuyCanOpen.ShowText = "0";
            this.lblBuyCanOpen.Size = new System.Drawing.Size(12, 18);
            this.lblBuyCanOpen.TabIndex = 147;
            this.lblBuyCanOpen.TextCenter = false;
            // 
            // knUserLabel6
            // 
            this.knUserLabel6.AutoSize = true;
            this.knUserLabel6.BackColor = System.Drawing.Color.Transparent;
            this.knUserLabel6.DrawBorder = false;
            this.knUserLabel6.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel6.DrawUnderLine = false;
            this.knUserLabel6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel6.IsLinkLabel = false;
            this.knUserLabel6.IsRoundRegion = false;
            this.knUserLabel6.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel6.Location = new System.Drawing.Point(34, 53);
            this.knUserLabel6.Name = "knUserLabel6";
            this.knUserLabel6.RoundRadius = 2;
            this.knUserLabel6.ShowText = "可 平≤";
            this.knUserLabel6.Size = new System.Drawing.Size(52, 20);
            this.knUserLabel6.TabIndex = 146;
            this.knUserLabel6.TextCenter = false;
            // 
            // knUserLabel5
            // 
            this.knUserLabel5.AutoSize = true;
            this.knUserLabel5.BackColor = System.Drawing.Color.Transparent;
            this.knUserLabel5.DrawBorder = false;
            this.knUserLabel5.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel5.DrawUnderLine = false;
            this.knUserLabel5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel5.IsLinkLabel = false;
            this.knUserLabel5.IsRoundRegion = false;
            this.knUserLabel5.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel5.Location = new System.Drawing.Point(34, 35);
            this.knUserLabel5.Name = "knUserLabel5";
            this.knUserLabel5.RoundRadius = 2;
            this.knUserLabel5.ShowText = "可 开≤";
            this.knUserLabel5.Size = new System.Drawing.Size(52, 20);
            this.knUserLabel5.TabIndex = 145;
            this.knUserLabel5.TextCenter = false;
            // 
            // knUserLabel4
            // 
            this.knUserLabel4.AutoSize = true;
            this.knUserLabel4.BackColor = System.Drawing.Color.Transparent;
            this.knUserLabel4.DrawBorder = false;
            this.knUserLabel4.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel4.DrawUnderLine = false;
            this.knUserLabel4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel4.IsLinkLabel = false;
            this.knUserLabel4.IsRoundRegion = false;
            this.knUserLabel4.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel4.Location = new System.Drawing.Point(34, 16);
            this.knUserLabel4.Name = "knUserLabel4";
            this.knUserLabel4.RoundRadius = 2;
            this.knUserLabel4.ShowText = "可 平≤";
            this.knUserLabel4.Size = new System.Drawing.Size(52, 20);
            this.knUserLabel4.TabIndex = 144;
            this.knUserLabel4.TextCenter = false;
            // 
            // knUserLabel3
            // 
            this.knUserLabel3.AutoSize = true;
            this.knUserLabel3.BackColor = System.Drawing.Color.Transparent;
            this.knUserLabel3.DrawBorder = false;
            this.knUserLabel3.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel3.DrawUnderLine = false;
            this.knUserLabel3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel3.IsLinkLabel = false;
            this.knUserLabel3.IsRoundRegion = false;
            this.knUserLabel3.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel3.Location = new System.Drawing.Point(33, -2);
            this.knUserLabel3.Name = "knUserLabel3";
            this.knUserLabel3.RoundRadius = 2;
            this.knUserLabel3.ShowText = "可 开≤";
            this.knUserLabel3.Size = new System.Drawing.Size(52, 20);
            this.knUserLabel3.TabIndex = 143;
            this.knUserLabel3.TextCenter = false;
            // 
            // lblBuy
            // 
            this.lblBuy.BackColor = System.Drawing.Color.Transparent;
            this.lblBuy.DrawBorder = true;
            this.lblBuy.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(85)))), ((int)(((byte)(70)))));
            this.lblBuy.DrawUnderLine = false;
            this.lblBuy.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBuy.IsLinkLabel = false;
            this.lblBuy.IsRoundRegion = true;
            this.lblBuy.LinkColor = System.Drawing.Color.Red;
            this.lblBuy.Location = new System.Drawing.Point(2, 3);
            this.lblBuy.Name = "lblBuy";
            this.lblBuy.RoundRadius = 3;
            this.lblBuy.ShowText = "买";
            this.lblBuy.Size = new System.Drawing.Size(25, 25);
            this.lblBuy.TabIndex = 122;
            this.lblBuy.TextCenter = true;
            // 
            // lblSell
            // 
            this.lblSell.BackColor = System.Drawing.Color.Transparent;
            this.lblSell.DrawBorder = true;
            this.lblSell.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(166)))), ((int)(((byte)(14)))));
            this.lblSell.DrawUnderLine = false;
            this.lblSell.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblSell.IsLinkLabel = false;
            this.lblSell.IsRoundRegion = true;
            this.lblSell.LinkColor = System.Drawing.Color.Red;
            this.lblSell.Location = new System.Drawing.Point(2, 40);
            this.lblSell.Name = "lblSell";
            this.lblSell.RoundRadius = 3;
            this.lblSell.ShowText = "卖";
            this.lblSell.Size = new System.Drawing.Size(25, 25);
            this.lblSell.TabIndex = 123;
            this.lblSell.TextCenter = true;
            // 
            // pudPrice
            // 
            this.pudPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pudPrice.IsFocus = false;
            this.pudPrice.Location = new System.Drawing.Point(60, 47);
            this.pudPrice.MaxValue = 999999;
            this.pudPrice.MinValue = 0;
            this.pudPrice.Name = "pudPrice";
            this.pudPrice.ShowSelect = true;
            this.pudPrice.Size = new System.Drawing.Size(136, 25);
            this.pudPrice.TabIndex = 114;
            this.pudPrice.TabStop = false;
            this.pudPrice.Tick = 1D;
            // 
            // pudVolume
            // 
            this.pudVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pudVolume.IsFocus = false;
            this.pudVolume.Location = new System.Drawing.Point(60, 9);
            this.pudVolume.MaxValue = 99999;
            this.pudVolume.MinValue = 1;
            this.pudVolume.Name = "pudVolume";
            this.pudVolume.ShowSelect = true;
            this.pudVolume.Size = new System.Drawing.Size(158, 25);
            this.pudVolume.TabIndex = 119;
            this.pudVolume.Tick = 1D;
            // 
            // udlSplit
            // 
            this.udlSplit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.udlSplit.IsDoubleLine = true;
            this.udlSplit.IsHorizon = false;
            this.udlSplit.Location = new System.Drawing.Point(235, 8);
            this.udlSplit.Name = "udlSplit";
            this.udlSplit.Size = new System.Drawing.Size(2, 130);
            this.udlSplit.TabIndex = 113;
            // 
            // pnl2
            // 
            this.pnl2.Controls.Add(this.btnBuy_2);
            this.pnl2.Controls.Add(this.btnSell_2);
            this.pnl2.Location = new System.Drawing.Point(3, 82);
            this.pnl2.Name = "pnl2";
            this.pnl2.Size = new System.Drawing.Size(222, 61);
            this.pnl2.TabIndex = 138;
            this.pnl2.Visible = false;
            // 
            // btnBuy_2
            // 
            this.btnBuy_2.ButtonStyle = DorriVik.BravaTor.EnumButtonStyle.Buy;
            this.btnBuy_2.ButtonText = "买 入";
            this.btnBuy_2.ButtonWithPrice = true;
            this.btnBuy_2.Location = new System.Drawing.Point(11, 3);
            this.btnBuy_2.Name = "btnBuy_2";
            this.btnBuy_2.PriceText = "0";
            this.btnBuy_2.Size = new System.Drawing.Size(94, 52);
            this.btnBuy_2.TabIndex = 115;
            this.btnBuy_2.Tick = 1D;
            this.btnBuy_2.Click += new System.EventHandler(this.btnBuy_2_Click);
            // 
            // btnSell_2
            // 
            this.btnSell_2.ButtonStyle = DorriVik.BravaTor.EnumButtonStyle.Sell;
            this.btnSell_2.ButtonText = "卖 出";
            this.btnSell_2.ButtonWithPrice = true;
            this.btnSell_2.Location = new System.Drawing.Point(122, 3);
            this.btnSell_2.Name = "btnSell_2";
            this.btnSell_2.PriceText = "0";
            this.btnSell_2.Size = new System.Drawing.Size(94, 52);
            this.btnSell_2.TabIndex = 116;
            this.btnSell_2.Tick = 1D;
            this.btnSell_2.Click += new System.EventHandler(this.btnSell_2_Click);
            // 
            // btnBuy_1
            // 
            this.btnBuy_1.ButtonStyle = DorriVik.BravaTor.EnumButtonStyle.Buy;
            this.btnBuy_1.ButtonText = "买 入";
            this.btnBuy_1.ButtonWithPrice = false;
            this.btnBuy_1.Location = new System.Drawing.Point(14, 87);
            this.btnBuy_1.Name = "btnBuy_1";
            this.btnBuy_1.PriceText = "0";
            this.btnBuy_1.Size = new System.Drawing.Size(204, 50);
            this.btnBuy_1.TabIndex = 132;
            this.btnBuy_1.Tick = 1D;
            this.btnBuy_1.Click += new System.EventHandler(this.btnBuy_1_Click);
            // 
            // pnl3
            // 
            this.pnl3.Controls.Add(this.lblCanClose_3);
            this.pnl3.Controls.Add(this.lblSellCanOpen_3);
            this.pnl3.Controls.Add(this.lblBuyCanOpen_3);
            this.pnl3.Controls.Add(this.btnBuy_3);
            this.pnl3.Controls.Add(this.btnSell_3);
            this.pnl3.Controls.Add(this.btnClose_3);
            this.pnl3.Location = new System.Drawing.Point(3, 81);
            this.pnl3.Name = "pnl3";
            this.pnl3.Size = new System.Drawing.Size(371, 88);
            this.pnl3.TabIndex = 136;
            this.pnl3.Visible = false;
            // 
            // lblCanClose_3
            // 
            this.lblCanClose_3.AutoSize = true;
            this.lblCanClose_3.BackColor = System.Drawing.Color.Transparent;
            this.lblCanClose_3.DrawBorder = false;
            this.lblCanClose_3.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblCanClose_3.DrawUnderLine = false;
            this.lblCanClose_3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblCanClose_3.IsLinkLabel = false;
            this.lblCanClose_3.IsRoundRegion = false;
            this.lblCanClose_3.LinkColor = System.Drawing.Color.Red;
            this.lblCanClose_3.Location = new System.Drawing.Point(270, 7);
            this.lblCanClose_3.Name = "lblCanClose_3";
            this.lblCanClose_3.RoundRadius = 2;
            this.lblCanClose_3.ShowText = "可平≤ 0";
            this.lblCanClose_3.Size = new System.Drawing.Size(58, 20);
            this.lblCanClose_3.TabIndex = 152;
            this.lblCanClose_3.TextCenter = false;
            // 
            // lblSellCanOpen_3
            // 
            this.lblSellCanOpen_3.AutoSize = true;
            this.lblSellCanOpen_3.BackColor = System.Drawing.Color.Transparent;
            this.lblSellCanOpen_3.DrawBorder = false;
            this.lblSellCanOpen_3.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblSellCanOpen_3.DrawUnderLine = false;
            this.lblSellCanOpen_3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblSellCanOpen_3.IsLinkLabel = false;
            this.lblSellCanOpen_3.IsRoundRegion = false;
            this.lblSellCanOpen_3.LinkColor = System.Drawing.Color.Red;
            this.lblSellCanOpen_3.Location = new System.Drawing.Point(149, 7);
            this.lblSellCanOpen_3.Name = "lblSellCanOpen_3";
            this.lblSellCanOpen_3.RoundRadius = 2;
            this.lblSellCanOpen_3.ShowText = "卖可开≤ 0";
            this.lblSellCanOpen_3.Size = new System.Drawing.Size(72, 20);
            this.lblSellCanOpen_3.TabIndex = 151;
            this.lblSellCanOpen_3.TextCenter = false;
            // 
            // lblBuyCanOpen_3
            // 
            this.lblBuyCanOpen_3.AutoSize = true;
            this.lblBuyCanOpen_3.BackColor = System.Drawing.Color.Transparent;
            this.lblBuyCanOpen_3.DrawBorder = false;
            this.lblBuyCanOpen_3.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lblBuyCanOpen_3.DrawUnderLine = false;
            this.lblBuyCanOpen_3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblBuyCanOpen_3.IsLinkLabel = false;
            this.lblBuyCanOpen_3.IsRoundRegion = false;
            this.lblBuyCanOpen_3.LinkColor = System.Drawing.Color.Red;
            this.lblBuyCanOpen_3.Location = new System.Drawing.Point(27, 7);
            this.lblBuyCanOpen_3.Name = "lblBuyCanOpen_3";
            this.lblBuyCanOpen_3.RoundRadius = 2;
            this.lblBuyCanOpen_3.ShowText = "买可开≤ 0";
            this.lblBuyCanOpen_3.Size = new System.Drawing.Size(72, 20);
            this.lblBuyCanOpen_3.TabIndex = 151;
            this.lblBuyCanOpen_3.TextCenter = false;
            // 
            // btnBuy_3
            // 
            this.btnBuy_3.ButtonStyle = DorriVik.BravaTor.EnumButtonStyle.Buy;
            this.btnBuy_3.ButtonText = "买 入";
            this.btnBuy_3.ButtonWithPrice = true;
            this.btnBuy_3.Location = new System.Drawing.Point(11, 31);
            this.btnBuy_3.Name = "btnBuy_3";
            this.btnBuy_3.PriceText = "0";
            this.btnBuy_3.Size = new System.Drawing.Size(105, 52);
            this.btnBuy_3.TabIndex = 131;
            this.btnBuy_3.Tick = 1D;
            this.btnBuy_3.Click += new System.EventHandler(this.btnBuy_3_Click);
            // 
            // btnSell_3
            // 
            this.btnSell_3.ButtonStyle = DorriVik.BravaTor.EnumButtonStyle.Sell;
            this.btnSell_3.ButtonText = "卖 出";
            this.btnSell_3.ButtonWithPrice = true;
            this.btnSell_3.Location = new System.Drawing.Point(133, 31);
            this.btnSell_3.Name = "btnSell_3";
            this.btnSell_3.PriceText = "0";
            this.btnSell_3.Size = new System.Drawing.Size(105, 52);
            this.btnSell_3.TabIndex = 130;
            this.btnSell_3.Tick = 1D;
            this.btnSell_3.Click += new System.EventHandler(this.btnSell_3_Click);
            // 
            // btnClose_3
            // 
            this.btnClose_3.ButtonStyle = DorriVik.BravaTor.EnumButtonStyle.Close;
            this.btnClose_3.ButtonText = "无 仓";
            this.btnClose_3.ButtonWithPrice = true;
            this.btnClose_3.Location = new System.Drawing.Point(254, 31);
            this.btnClose_3.Name = "btnClose_3";
            this.btnClose_3.PriceText = "0";
            this.btnClose_3.Size = new System.Drawing.Size(105, 52);
            this.btnClose_3.TabIndex = 129;
            this.btnClose_3.Tick = 1D;
            this.btnClose_3.Click += new System.EventHandler(this.btnClose_3_Click);
            // 
            // pnlDirectionOffset
            // 
            this.pnlDirectionOffset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlDirectionOffset.Controls.Add(this.pnlOffset);
            this.pnlDirectionOffset.Controls.Add(this.pnlBuySell);
            this.pnlDirectionOffset.Location = new System.Drawing.Point(0, 34);
            this.pnlDirectionOffset.Name = "pnlDirectionOffset";
            this.pnlDirectionOffset.Size = new System.Drawing.Size(393, 31);
            this.pnlDirectionOffset.TabIndex = 134;
            // 
            // menuHedge
            // 
            this.menuHedge.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.menuHedge.Name = "MenuShow";
            this.menuHedge.Size = new System.Drawing.Size(61, 4);
            this.menuHedge.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuHedge_ItemClicked);
            // 
            // toolTip
            // 
            // 
            // KnOrderChannel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlInstrument);
            this.Name = "KnOrderChannel";
            this.Size = new System.Drawing.Size(395, 246);
            this.Load += new System.EventHandler(this.KnOrderChannel_Load);
            this.pnlBuySell.ResumeLayout(false);
            this.pnlOffset.ResumeLayout(false);
            this.pnlInstrument.ResumeLayout(false);
            this.pnlInstrument.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlOperButton.ResumeLayout(false);
            this.pnlBuySellLable.ResumeLayout(false);
            this.pnlBuySellLable.PerformLayout();
            this.pnl2.ResumeLayout(false);
            this.pnl3.ResumeLayout(false);
            this.pnl3.PerformLayout();
            this.pnlDirectionOffset.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel btnLock;
        private TorriBex.KnUserDevideLine.KnUserDevideLine udlSplit;
        private TorriBex.KnUserLabel.KnUserLabel lblSell;
        private TorriBex.KnUserLabel.KnUserLabel lblBuy;
        private TorriBex.KnButton.KnButton btnCandition;
        private TorriBex.KnButton.KnButton btnResult;
        private TorriBex.KnNumberUpDown.KnPriceUpDown pudVolume;
        private TorriBex.KnOrderInsertButton.KnOrderInsertButton btnBuy_2;
        private TorriBex.KnOrderInsertButton.KnOrderInsertButton btnSell_2;
        private TorriBex.KnNumberUpDown.KnPriceUpDown pudPrice;
        private System.Windows.Forms.Panel pnlBuySell;
        private TorriBex.KnRadioButton.KnRadioButton rbSell;
        private TorriBex.KnRadioButton.KnRadioButton rbBuy;
        private System.Windows.Forms.Panel pnlOffset;
        private TorriBex.KnRadioButton.KnRadioButton rbClose;
        private TorriBex.KnRadioButton.KnRadioButton rbOpen;
        private TorriBex.KnOrderInsertButton.KnOrderInsertButton btnClose_3;
        private TorriBex.KnOrderInsertButton.KnOrderInsertButton btnSell_3;
        private TorriBex.KnOrderInsertButton.KnOrderInsertButton btnBuy_3;
        private TorriBex.KnOrderInsertButton.KnOrderInsertButton btnBuy_1;
        private System.Windows.Forms.Panel pnlInstrument;
        private System.Windows.Forms.Panel pnlDirectionOffset;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnl3;
        private System.Windows.Forms.Panel pnlOperButton;
        private System.Windows.Forms.Panel pnlBuySellLable;
        private System.Windows.Forms.Panel pnl2;
        private TorriBex.KnRadioButton.KnRadioButton rbCloseToday;
        private System.Windows.Forms.ContextMenuStrip menuHedge;
        private TorriBex.KnInstrumentDropBox.KnInstrumentDropBox txtInstrument;
        private TorriBex.KnUserLabel.KnUserLabel lblInstrument;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel1;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel2;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel3;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel5;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel4;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel6;
        private TorriBex.KnUserLabel.KnUserLabel lblBuyCanOpen;
        private TorriBex.KnUserLabel.KnUserLabel lblSellCanClose;
        private TorriBex.KnUserLabel.KnUserLabel lblSellCanOpen;
        private TorriBex.KnUserLabel.KnUserLabel lblBuyCanClose;
        private TorriBex.KnUserLabel.KnUserLabel lblHedgeFlag;
        private TorriBex.KnUserLabel.KnUserLabel lblBuyCanOpen_3;
        private TorriBex.KnUserLabel.KnUserLabel lblSellCanOpen_3;
        private TorriBex.KnUserLabel.KnUserLabel lblCanClose_3;
        private System.Windows.Forms.Panel pnlPriceDeclare;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
