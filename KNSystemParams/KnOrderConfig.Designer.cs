using TorriBex.KnUserCheckBox;
using TorriBex.KnUserDropDown;
using TorriBex.KnUserLabel;
using TorriBex.KnRadioButton;

namespace KNSystemParams
{
    partial class KnOrderConfig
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
            this.pnlOrderInsert = new System.Windows.Forms.Panel();
            this.cbDefaultPrice = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.devideLineTwo = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.devideLineOne = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.dudMaxOpenOrder = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.dudDefaultOpenOrder = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.cbOrderAffirm_Order = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.label44 = new TorriBex.KnUserLabel.KnUserLabel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.DownCtrlUseOpposite = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.rbMarketClickBusinessDirection_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbMarketClickBusinessDirection_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbMarketClickFocusPosition_4 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbMarketClickFocusPosition_3 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbMarketClickFocusPosition_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbMarketClickFocusPosition_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbAfterOpenOrderClear_5 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderClear_4 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderClear_3 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderClear_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderClear_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.rbMarketClickOffsetDirection_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbMarketClickOffsetDirection_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbAfterOpenOrderFocusPosition_4 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderFocusPosition_3 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderFocusPosition_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbAfterOpenOrderFocusPosition_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbDefaultClosePositionNum_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbDefaultClosePositionNum_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.label7 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label6 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label5 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label4 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label3 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label1 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label8 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label2 = new TorriBex.KnUserLabel.KnUserLabel();
            this.lbl3 = new TorriBex.KnUserLabel.KnUserLabel();
            this.pnlOrderInsert.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOrderInsert
            // 
            this.pnlOrderInsert.Controls.Add(this.cbDefaultPrice);
            this.pnlOrderInsert.Controls.Add(this.devideLineTwo);
            this.pnlOrderInsert.Controls.Add(this.devideLineOne);
            this.pnlOrderInsert.Controls.Add(this.dudMaxOpenOrder);
            this.pnlOrderInsert.Controls.Add(this.dudDefaultOpenOrder);
            this.pnlOrderInsert.Controls.Add(this.cbOrderAffirm_Order);
            this.pnlOrderInsert.Controls.Add(this.label44);
            this.pnlOrderInsert.Controls.Add(this.panel6);
            this.pnlOrderInsert.Controls.Add(this.panel3);
            this.pnlOrderInsert.Controls.Add(this.panel4);
            this.pnlOrderInsert.Controls.Add(this.panel5);
            this.pnlOrderInsert.Controls.Add(this.panel2);
            this.pnlOrderInsert.Controls.Add(this.panel1);
            this.pnlOrderInsert.Controls.Add(this.label7);
            this.pnlOrderInsert.Controls.Add(this.label6);
            this.pnlOrderInsert.Controls.Add(this.label5);
            this.pnlOrderInsert.Controls.Add(this.label4);
            this.pnlOrderInsert.Controls.Add(this.label3);
            this.pnlOrderInsert.Controls.Add(this.label1);
            this.pnlOrderInsert.Controls.Add(this.label8);
            this.pnlOrderInsert.Controls.Add(this.label2);
            this.pnlOrderInsert.Controls.Add(this.lbl3);
            this.pnlOrderInsert.Location = new System.Drawing.Point(25, 22);
            this.pnlOrderInsert.Name = "pnlOrderInsert";
            this.pnlOrderInsert.Size = new System.Drawing.Size(746, 534);
            this.pnlOrderInsert.TabIndex = 209;
            // 
            // cbDefaultPrice
            // 
            this.cbDefaultPrice.BackColor = System.Drawing.SystemColors.Control;
            // 
            // 
            // 
            this.cbDefaultPrice.DataSource = null;
            this.cbDefaultPrice.DisplayMember = "";
            this.cbDefaultPrice.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.cbDefaultPrice.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.cbDefaultPrice.IsFouse = false;
            this.cbDefaultPrice.Location = new System.Drawing.Point(249, 450);
            this.cbDefaultPrice.Name = "cbDefaultPrice";
            this.cbDefaultPrice.SelectIndex = -1;
            this.cbDefaultPrice.ShowText = "";
            this.cbDefaultPrice.Size = new System.Drawing.Size(106, 25);
            this.cbDefaultPrice.TabIndex = 238;
            this.cbDefaultPrice.Value = null;
            this.cbDefaultPrice.ValueMember = "";
            // 
            // devideLineTwo
            // 
            this.devideLineTwo.BackColor = System.Drawing.SystemColors.Control;
            this.devideLineTwo.IsDoubleLine = true;
            this.devideLineTwo.IsHorizon = true;
            this.devideLineTwo.Location = new System.Drawing.Point(38, 260);
            this.devideLineTwo.Name = "devideLineTwo";
            this.devideLineTwo.Size = new System.Drawing.Size(700, 2);
            this.devideLineTwo.TabIndex = 237;
            // 
            // devideLineOne
            // 
            this.devideLineOne.BackColor = System.Drawing.SystemColors.Control;
            this.devideLineOne.IsDoubleLine = true;
            this.devideLineOne.IsHorizon = true;
            this.devideLineOne.Location = new System.Drawing.Point(38, 122);
            this.devideLineOne.Name = "devideLineOne";
            this.devideLineOne.Size = new System.Drawing.Size(700, 2);
            this.devideLineOne.TabIndex = 236;
            // 
            // dudMaxOpenOrder
            // 
            this.dudMaxOpenOrder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.dudMaxOpenOrder.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.dudMaxOpenOrder.Location = new System.Drawing.Point(565, 46);
            this.dudMaxOpenOrder.MaxValue = 99999D;
            this.dudMaxOpenOrder.MinValue = 0D;
            this.dudMaxOpenOrder.Name = "dudMaxOpenOrder";
            this.dudMaxOpenOrder.Size = new System.Drawing.Size(115, 25);
            this.dudMaxOpenOrder.TabIndex = 235;
            this.dudMaxOpenOrder.TextChangeValidate = true;
            this.dudMaxOpenOrder.Tick = 1D;
            this.dudMaxOpenOrder.ValueText = "1000";
            // 
            // dudDefaultOpenOrder
            // 
            this.dudDefaultOpenOrder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.dudDefaultOpenOrder.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.dudDefaultOpenOrder.Location = new System.Drawing.Point(303, 46);
            this.dudDefaultOpenOrder.MaxValue = 99999D;
            this.dudDefaultOpenOrder.MinValue = 0D;
            this.dudDefaultOpenOrder.Name = "dudDefaultOpenOrder";
            this.dudDefaultOpenOrder.Size = new System.Drawing.Size(115, 25);
            this.dudDefaultOpenOrder.TabIndex = 234;
            this.dudDefaultOpenOrder.TextChangeValidate = true;
            this.dudDefaultOpenOrder.Tick = 1D;
            this.dudDefaultOpenOrder.ValueText = "1";
            // 
            // cbOrderAffirm_Order
            // 
            this.cbOrderAffirm_Order.AutoSize = true;
            this.cbOrderAffirm_Order.BackColor = System.Drawing.SystemColors.Control;
            this.cbOrderAffirm_Order.Checked = false;
            this.cbOrderAffirm_Order.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbOrderAffirm_Order.Location = new System.Drawing.Point(38, 14);
            this.cbOrderAffirm_Order.Name = "cbOrderAffirm_Order";
            this.cbOrderAffirm_Order.ShowText = "下单前确认";
            this.cbOrderAffirm_Order.Size = new System.Drawing.Size(89, 20);
            this.cbOrderAffirm_Order.TabIndex = 233;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.DrawBorder = false;
            this.label44.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label44.DrawUnderLine = false;
            this.label44.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label44.IsLinkLabel = false;
            this.label44.IsRoundRegion = false;
            this.label44.LinkColor = System.Drawing.Color.Red;
            this.label44.Location = new System.Drawing.Point(37, 455);
            this.label44.Name = "label44";
            this.label44.RoundRadius = 2;
            this.label44.ShowText = "合约切换下单价格类型：";
            this.label44.Size = new System.Drawing.Size(152, 20);
            this.label44.TabIndex = 229;
            this.label44.TextCenter = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.DownCtrlUseOpposite);
            this.panel6.Controls.Add(this.rbMarketClickBusinessDirection_2);
            this.panel6.Controls.Add(this.rbMarketClickBusinessDirection_1);
            this.panel6.Location = new System.Drawing.Point(183, 269);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(510, 120);
            this.panel6.TabIndex = 225;
            // 
            // DownCtrlUseOpposite
            // 
            this.DownCtrlUseOpposite.AutoSize = true;
            this.DownCtrlUseOpposite.BackColor = System.Drawing.SystemColors.Control;
            this.DownCtrlUseOpposite.Checked = false;
            this.DownCtrlUseOpposite.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.DownCtrlUseOpposite.Location = new System.Drawing.Point(15, 82);
            this.DownCtrlUseOpposite.Name = "DownCtrlUseOpposite";
            this.DownCtrlUseOpposite.ShowText = "按Ctrl临时取反";
            this.DownCtrlUseOpposite.Size = new System.Drawing.Size(114, 20);
            this.DownCtrlUseOpposite.TabIndex = 234;
            // 
            // rbMarketClickBusinessDirection_2
            // 
            this.rbMarketClickBusinessDirection_2.AutoSize = true;
            this.rbMarketClickBusinessDirection_2.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickBusinessDirection_2.ButtonText = "同向：点买价/买量下买单  点卖价/卖量下卖单";
            this.rbMarketClickBusinessDirection_2.Checked = false;
            this.rbMarketClickBusinessDirection_2.IsFocus = false;
            this.rbMarketClickBusinessDirection_2.Location = new System.Drawing.Point(11, 45);
            this.rbMarketClickBusinessDirection_2.Name = "rbMarketClickBusinessDirection_2";
            this.rbMarketClickBusinessDirection_2.Size = new System.Drawing.Size(291, 20);
            this.rbMarketClickBusinessDirection_2.TabIndex = 26;
            // 
            // rbMarketClickBusinessDirection_1
            // 
            this.rbMarketClickBusinessDirection_1.AutoSize = true;
            this.rbMarketClickBusinessDirection_1.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickBusinessDirection_1.ButtonText = "反向：点买价/买量下卖单  点卖价/卖量下买单";
            this.rbMarketClickBusinessDirection_1.Checked = false;
            this.rbMarketClickBusinessDirection_1.IsFocus = false;
            this.rbMarketClickBusinessDirection_1.Location = new System.Drawing.Point(11, 10);
            this.rbMarketClickBusinessDirection_1.Name = "rbMarketClickBusinessDirection_1";
            this.rbMarketClickBusinessDirection_1.Size = new System.Drawing.Size(291, 20);
            this.rbMarketClickBusinessDirection_1.TabIndex = 25;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.rbMarketClickFocusPosition_4);
            this.panel3.Controls.Add(this.rbMarketClickFocusPosition_3);
            this.panel3.Controls.Add(this.rbMarketClickFocusPosition_2);
            this.panel3.Controls.Add(this.rbMarketClickFocusPosition_1);
            this.panel3.Location = new System.Drawing.Point(183, 130);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(510, 34);
            this.panel3.TabIndex = 224;
            // 
            // rbMarketClickFocusPosition_4
            // 
            this.rbMarketClickFocusPosition_4.AutoSize = true;
            this.rbMarketClickFocusPosition_4.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickFocusPosition_4.ButtonText = "不处理";
            this.rbMarketClickFocusPosition_4.Checked = false;
            this.rbMarketClickFocusPosition_4.IsFocus = false;
            this.rbMarketClickFocusPosition_4.Location = new System.Drawing.Point(288, 7);
            this.rbMarketClickFocusPosition_4.Name = "rbMarketClickFocusPosition_4";
            this.rbMarketClickFocusPosition_4.Size = new System.Drawing.Size(69, 20);
            this.rbMarketClickFocusPosition_4.TabIndex = 13;
            // 
            // rbMarketClickFocusPosition_3
            // 
            this.rbMarketClickFocusPosition_3.AutoSize = true;
            this.rbMarketClickFocusPosition_3.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickFocusPosition_3.ButtonText = "手数";
            this.rbMarketClickFocusPosition_3.Checked = false;
            this.rbMarketClickFocusPosition_3.IsFocus = false;
            this.rbMarketClickFocusPosition_3.Location = new System.Drawing.Point(195, 7);
            this.rbMarketClickFocusPosition_3.Name = "rbMarketClickFocusPosition_3";
            this.rbMarketClickFocusPosition_3.Size = new System.Drawing.Size(56, 20);
            this.rbMarketClickFocusPosition_3.TabIndex = 12;
            // 
            // rbMarketClickFocusPosition_2
            // 
            this.rbMarketClickFocusPosition_2.AutoSize = true;
            this.rbMarketClickFocusPosition_2.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickFocusPosition_2.ButtonText = "价格";
            this.rbMarketClickFocusPosition_2.Checked = false;
            this.rbMarketClickFocusPosition_2.IsFocus = false;
            this.rbMarketClickFocusPosition_2.Location = new System.Drawing.Point(103, 7);
            this.rbMarketClickFocusPosition_2.Name = "rbMarketClickFocusPosition_2";
            this.rbMarketClickFocusPosition_2.Size = new System.Drawing.Size(56, 20);
            this.rbMarketClickFocusPosition_2.TabIndex = 11;
            // 
            // rbMarketClickFocusPosition_1
            // 
            this.rbMarketClickFocusPosition_1.AutoSize = true;
            this.rbMarketClickFocusPosition_1.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickFocusPosition_1.ButtonText = "合约";
            this.rbMarketClickFocusPosition_1.Checked = false;
            this.rbMarketClickFocusPosition_1.IsFocus = false;
            this.rbMarketClickFocusPosition_1.Location = new System.Drawing.Point(11, 7);
            this.rbMarketClickFocusPosition_1.Name = "rbMarketClickFocusPosition_1";
            this.rbMarketClickFocusPosition_1.Size = new System.Drawing.Size(56, 20);
            this.rbMarketClickFocusPosition_1.TabIndex = 10;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.rbAfterOpenOrderClear_5);
            this.panel4.Controls.Add(this.rbAfterOpenOrderClear_4);
            this.panel4.Controls.Add(this.rbAfterOpenOrderClear_3);
            this.panel4.Controls.Add(this.rbAfterOpenOrderClear_2);
            this.panel4.Controls.Add(this.rbAfterOpenOrderClear_1);
            this.panel4.Location = new System.Drawing.Point(183, 217);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(510, 34);
            this.panel4.TabIndex = 223;
            // 
            // rbAfterOpenOrderClear_5
            // 
            this.rbAfterOpenOrderClear_5.AutoSize = true;
            this.rbAfterOpenOrderClear_5.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderClear_5.ButtonText = "不清空";
            this.rbAfterOpenOrderClear_5.Checked = false;
            this.rbAfterOpenOrderClear_5.IsFocus = false;
            this.rbAfterOpenOrderClear_5.Location = new System.Drawing.Point(417, 7);
            this.rbAfterOpenOrderClear_5.Name = "rbAfterOpenOrderClear_5";
            this.rbAfterOpenOrderClear_5.Size = new System.Drawing.Size(69, 20);
            this.rbAfterOpenOrderClear_5.TabIndex = 26;
            // 
            // rbAfterOpenOrderClear_4
            // 
            this.rbAfterOpenOrderClear_4.AutoSize = true;
            this.rbAfterOpenOrderClear_4.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderClear_4.ButtonText = "清空价格和手数";
            this.rbAfterOpenOrderClear_4.Checked = false;
            this.rbAfterOpenOrderClear_4.IsFocus = false;
            this.rbAfterOpenOrderClear_4.Location = new System.Drawing.Point(288, 7);
            this.rbAfterOpenOrderClear_4.Name = "rbAfterOpenOrderClear_4";
            this.rbAfterOpenOrderClear_4.Size = new System.Drawing.Size(118, 20);
            this.rbAfterOpenOrderClear_4.TabIndex = 25;
            // 
            // rbAfterOpenOrderClear_3
            // 
            this.rbAfterOpenOrderClear_3.AutoSize = true;
            this.rbAfterOpenOrderClear_3.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderClear_3.ButtonText = "清空手数";
            this.rbAfterOpenOrderClear_3.Checked = false;
            this.rbAfterOpenOrderClear_3.IsFocus = false;
            this.rbAfterOpenOrderClear_3.Location = new System.Drawing.Point(195, 7);
            this.rbAfterOpenOrderClear_3.Name = "rbAfterOpenOrderClear_3";
            this.rbAfterOpenOrderClear_3.Size = new System.Drawing.Size(81, 20);
            this.rbAfterOpenOrderClear_3.TabIndex = 24;
            // 
            // rbAfterOpenOrderClear_2
            // 
            this.rbAfterOpenOrderClear_2.AutoSize = true;
            this.rbAfterOpenOrderClear_2.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderClear_2.ButtonText = "清空价格";
            this.rbAfterOpenOrderClear_2.Checked = false;
            this.rbAfterOpenOrderClear_2.IsFocus = false;
            this.rbAfterOpenOrderClear_2.Location = new System.Drawing.Point(103, 7);
            this.rbAfterOpenOrderClear_2.Name = "rbAfterOpenOrderClear_2";
            this.rbAfterOpenOrderClear_2.Size = new System.Drawing.Size(81, 20);
            this.rbAfterOpenOrderClear_2.TabIndex = 23;
            // 
            // rbAfterOpenOrderClear_1
            // 
            this.rbAfterOpenOrderClear_1.AutoSize = true;
            this.rbAfterOpenOrderClear_1.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderClear_1.ButtonText = "清空所有";
            this.rbAfterOpenOrderClear_1.Checked = false;
            this.rbAfterOpenOrderClear_1.IsFocus = false;
            this.rbAfterOpenOrderClear_1.Location = new System.Drawing.Point(11, 7);
            this.rbAfterOpenOrderClear_1.Name = "rbAfterOpenOrderClear_1";
            this.rbAfterOpenOrderClear_1.Size = new System.Drawing.Size(81, 20);
            this.rbAfterOpenOrderClear_1.TabIndex = 22;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.rbMarketClickOffsetDirection_2);
            this.panel5.Controls.Add(this.rbMarketClickOffsetDirection_1);
            this.panel5.Location = new System.Drawing.Point(183, 391);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(510, 39);
            this.panel5.TabIndex = 222;
            // 
            // rbMarketClickOffsetDirection_2
            // 
            this.rbMarketClickOffsetDirection_2.AutoSize = true;
            this.rbMarketClickOffsetDirection_2.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickOffsetDirection_2.ButtonText = "自动开平";
            this.rbMarketClickOffsetDirection_2.Checked = false;
            this.rbMarketClickOffsetDirection_2.IsFocus = false;
            this.rbMarketClickOffsetDirection_2.Location = new System.Drawing.Point(103, 10);
            this.rbMarketClickOffsetDirection_2.Name = "rbMarketClickOffsetDirection_2";
            this.rbMarketClickOffsetDirection_2.Size = new System.Drawing.Size(81, 20);
            this.rbMarketClickOffsetDirection_2.TabIndex = 25;
            // 
            // rbMarketClickOffsetDirection_1
            // 
            this.rbMarketClickOffsetDirection_1.AutoSize = true;
            this.rbMarketClickOffsetDirection_1.BackColor = System.Drawing.SystemColors.Control;
            this.rbMarketClickOffsetDirection_1.ButtonText = "总是开仓";
            this.rbMarketClickOffsetDirection_1.Checked = false;
            this.rbMarketClickOffsetDirection_1.IsFocus = false;
            this.rbMarketClickOffsetDirection_1.Location = new System.Drawing.Point(11, 10);
            this.rbMarketClickOffsetDirection_1.Name = "rbMarketClickOffsetDirection_1";
            this.rbMarketClickOffsetDirection_1.Size = new System.Drawing.Size(81, 20);
            this.rbMarketClickOffsetDirection_1.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rbAfterOpenOrderFocusPosition_4);
            this.panel2.Controls.Add(this.rbAfterOpenOrderFocusPosition_3);
            this.panel2.Controls.Add(this.rbAfterOpenOrderFocusPosition_2);
            this.panel2.Controls.Add(this.rbAfterOpenOrderFocusPosition_1);
            this.panel2.Location = new System.Drawing.Point(183, 175);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(510, 34);
            this.panel2.TabIndex = 221;
            // 
            // rbAfterOpenOrderFocusPosition_4
            // 
            this.rbAfterOpenOrderFocusPosition_4.AutoSize = true;
            this.rbAfterOpenOrderFocusPosition_4.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderFocusPosition_4.ButtonText = "不处理";
            this.rbAfterOpenOrderFocusPosition_4.Checked = false;
            this.rbAfterOpenOrderFocusPosition_4.IsFocus = false;
            this.rbAfterOpenOrderFocusPosition_4.Location = new System.Drawing.Point(288, 6);
            this.rbAfterOpenOrderFocusPosition_4.Name = "rbAfterOpenOrderFocusPosition_4";
            this.rbAfterOpenOrderFocusPosition_4.Size = new System.Drawing.Size(69, 20);
            this.rbAfterOpenOrderFocusPosition_4.TabIndex = 17;
            // 
            // rbAfterOpenOrderFocusPosition_3
            // 
            this.rbAfterOpenOrderFocusPosition_3.AutoSize = true;
            this.rbAfterOpenOrderFocusPosition_3.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderFocusPosition_3.ButtonText = "手数";
            this.rbAfterOpenOrderFocusPosition_3.Checked = false;
            this.rbAfterOpenOrderFocusPosition_3.IsFocus = false;
            this.rbAfterOpenOrderFocusPosition_3.Location = new System.Drawing.Point(195, 6);
            this.rbAfterOpenOrderFocusPosition_3.Name = "rbAfterOpenOrderFocusPosition_3";
            this.rbAfterOpenOrderFocusPosition_3.Size = new System.Drawing.Size(56, 20);
            this.rbAfterOpenOrderFocusPosition_3.TabIndex = 16;
            // 
            // rbAfterOpenOrderFocusPosition_2
            // 
            this.rbAfterOpenOrderFocusPosition_2.AutoSize = true;
            this.rbAfterOpenOrderFocusPosition_2.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderFocusPosition_2.ButtonText = "价格";
            this.rbAfterOpenOrderFocusPosition_2.Checked = false;
            this.rbAfterOpenOrderFocusPosition_2.IsFocus = false;
            this.rbAfterOpenOrderFocusPosition_2.Location = new System.Drawing.Point(103, 6);
            this.rbAfterOpenOrderFocusPosition_2.Name = "rbAfterOpenOrderFocusPosition_2";
            this.rbAfterOpenOrderFocusPosition_2.Size = new System.Drawing.Size(56, 20);
            this.rbAfterOpenOrderFocusPosition_2.TabIndex = 15;
            // 
            // rbAfterOpenOrderFocusPosition_1
            // 
            this.rbAfterOpenOrderFocusPosition_1.AutoSize = true;
            this.rbAfterOpenOrderFocusPosition_1.BackColor = System.Drawing.SystemColors.Control;
            this.rbAfterOpenOrderFocusPosition_1.ButtonText = "合约";
            this.rbAfterOpenOrderFocusPosition_1.Checked = false;
            this.rbAfterOpenOrderFocusPosition_1.IsFocus = false;
            this.rbAfterOpenOrderFocusPosition_1.Location = new System.Drawing.Point(11, 6);
            this.rbAfterOpenOrderFocusPosition_1.Name = "rbAfterOpenOrderFocusPosition_1";
            this.rbAfterOpenOrderFocusPosition_1.Size = new System.Drawing.Size(56, 20);
            this.rbAfterOpenOrderFocusPosition_1.TabIndex = 14;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbDefaultClosePositionNum_2);
            this.panel1.Controls.Add(this.rbDefaultClosePositionNum_1);
            this.panel1.Location = new System.Drawing.Point(183, 83);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(510, 34);
            this.panel1.TabIndex = 220;
            // 
            // rbDefaultClosePositionNum_2
            // 
            this.rbDefaultClosePositionNum_2.AutoSize = true;
            this.rbDefaultClosePositionNum_2.BackColor = System.Drawing.SystemColors.Control;
            this.rbDefaultClosePositionNum_2.ButtonText = "开仓默认量";
            this.rbDefaultClosePositionNum_2.Checked = false;
            this.rbDefaultClosePositionNum_2.IsFocus = false;
            this.rbDefaultClosePositionNum_2.Location = new System.Drawing.Point(103, 7);
            this.rbDefaultClosePositionNum_2.Name = "rbDefaultClosePositionNum_2";
            this.rbDefaultClosePositionNum_2.Size = new System.Drawing.Size(93, 20);
            this.rbDefaultClosePositionNum_2.TabIndex = 7;
            // 
            // rbDefaultClosePositionNum_1
            // 
            this.rbDefaultClosePositionNum_1.AutoSize = true;
            this.rbDefaultClosePositionNum_1.BackColor = System.Drawing.SystemColors.Control;
            this.rbDefaultClosePositionNum_1.ButtonText = "可平持仓量";
            this.rbDefaultClosePositionNum_1.Checked = false;
            this.rbDefaultClosePositionNum_1.IsFocus = false;
            this.rbDefaultClosePositionNum_1.Location = new System.Drawing.Point(11, 7);
            this.rbDefaultClosePositionNum_1.Name = "rbDefaultClosePositionNum_1";
            this.rbDefaultClosePositionNum_1.Size = new System.Drawing.Size(93, 20);
            this.rbDefaultClosePositionNum_1.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.DrawBorder = false;
            this.label7.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label7.DrawUnderLine = false;
            this.label7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label7.IsLinkLabel = false;
            this.label7.IsRoundRegion = false;
            this.label7.LinkColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(36, 403);
            this.label7.Name = "label7";
            this.label7.RoundRadius = 2;
            this.label7.ShowText = "合约切换开平方向：";
            this.label7.Size = new System.Drawing.Size(125, 20);
            this.label7.TabIndex = 219;
            this.label7.TextCenter = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.DrawBorder = false;
            this.label6.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label6.DrawUnderLine = false;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label6.IsLinkLabel = false;
            this.label6.IsRoundRegion = false;
            this.label6.LinkColor = System.Drawing.Color.Red;
            this.label6.Location = new System.Drawing.Point(37, 280);
            this.label6.Name = "label6";
            this.label6.RoundRadius = 2;
            this.label6.ShowText = "单击行情买卖方向：";
            this.label6.Size = new System.Drawing.Size(125, 20);
            this.label6.TabIndex = 218;
            this.label6.TextCenter = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.DrawBorder = false;
            this.label5.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label5.DrawUnderLine = false;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label5.IsLinkLabel = false;
            this.label5.IsRoundRegion = false;
            this.label5.LinkColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(37, 222);
            this.label5.Name = "label5";
            this.label5.RoundRadius = 2;
            this.label5.ShowText = "下单后清空：";
            this.label5.Size = new System.Drawing.Size(85, 20);
            this.label5.TabIndex = 217;
            this.label5.TextCenter = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.DrawBorder = false;
            this.label4.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label4.DrawUnderLine = false;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label4.IsLinkLabel = false;
            this.label4.IsRoundRegion = false;
            this.label4.LinkColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(37, 181);
            this.label4.Name = "label4";
            this.label4.RoundRadius = 2;
            this.label4.ShowText = "下单后焦点位置：";
            this.label4.Size = new System.Drawing.Size(112, 20);
            this.label4.TabIndex = 216;
            this.label4.TextCenter = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.DrawBorder = false;
            this.label3.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label3.DrawUnderLine = false;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label3.IsLinkLabel = false;
            this.label3.IsRoundRegion = false;
            this.label3.LinkColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(37, 140);
            this.label3.Name = "label3";
            this.label3.RoundRadius = 2;
            this.label3.ShowText = "选择合约焦点位置：";
            this.label3.Size = new System.Drawing.Size(125, 20);
            this.label3.TabIndex = 215;
            this.label3.TextCenter = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.DrawBorder = false;
            this.label1.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label1.DrawUnderLine = false;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.IsLinkLabel = false;
            this.label1.IsRoundRegion = false;
            this.label1.LinkColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(37, 92);
            this.label1.Name = "label1";
            this.label1.RoundRadius = 2;
            this.label1.ShowText = "平仓默认数量：";
            this.label1.Size = new System.Drawing.Size(99, 20);
            this.label1.TabIndex = 214;
            this.label1.TextCenter = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.DrawBorder = false;
            this.label8.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label8.DrawUnderLine = false;
            this.label8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label8.IsLinkLabel = false;
            this.label8.IsRoundRegion = false;
            this.label8.LinkColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(450, 50);
            this.label8.Name = "label8";
            this.label8.RoundRadius = 2;
            this.label8.ShowText = "报单最大手数：";
            this.label8.Size = new System.Drawing.Size(99, 20);
            this.label8.TabIndex = 213;
            this.label8.TextCenter = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.DrawBorder = false;
            this.label2.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label2.DrawUnderLine = false;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.IsLinkLabel = false;
            this.label2.IsRoundRegion = false;
            this.label2.LinkColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(184, 50);
            this.label2.Name = "label2";
            this.label2.RoundRadius = 2;
            this.label2.ShowText = "开仓默认手数：";
            this.label2.Size = new System.Drawing.Size(99, 20);
            this.label2.TabIndex = 212;
            this.label2.TextCenter = false;
            // 
            // lbl3
            // 
            this.lbl3.AutoSize = true;
            this.lbl3.DrawBorder = false;
            this.lbl3.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.lbl3.DrawUnderLine = false;
            this.lbl3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lbl3.IsLinkLabel = false;
            this.lbl3.IsRoundRegion = false;
            this.lbl3.LinkColor = System.Drawing.Color.Red;
            this.lbl3.Location = new System.Drawing.Point(36, 50);
            this.lbl3.Name = "lbl3";
            this.lbl3.RoundRadius = 2;
            this.lbl3.ShowText = "开仓手数：";
            this.lbl3.Size = new System.Drawing.Size(72, 20);
            this.lbl3.TabIndex = 211;
            this.lbl3.TextCenter = false;
            // 
            // KnOrderConfig
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlOrderInsert);
            this.Name = "KnOrderConfig";
            this.Size = new System.Drawing.Size(798, 556);
            this.Load += new System.EventHandler(this.KnOrderConfig_Load);
            this.pnlOrderInsert.ResumeLayout(false);
            this.pnlOrderInsert.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        private System.Windows.Forms.Panel pnlOrderInsert;
        private KnUserLabel label44;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        public KnUserLabel label7;
        public KnUserLabel label6;
        public KnUserLabel label5;
        public KnUserLabel label4;
        public KnUserLabel label3;
        public KnUserLabel label1;
        public KnUserLabel label8;
        public KnUserLabel label2;
        public KnUserLabel lbl3;
        private KnUserCheckBox cbOrderAffirm_Order;
        private KnRadioButton rbDefaultClosePositionNum_1;
        private KnRadioButton rbDefaultClosePositionNum_2;
        private KnRadioButton rbMarketClickFocusPosition_4;
        private KnRadioButton rbMarketClickFocusPosition_3;
        private KnRadioButton rbMarketClickFocusPosition_2;
        private KnRadioButton rbMarketClickFocusPosition_1;
        private KnRadioButton rbAfterOpenOrderFocusPosition_2;
        private KnRadioButton rbAfterOpenOrderFocusPosition_1;
        private KnRadioButton rbAfterOpenOrderFocusPosition_4;
        private KnRadioButton rbAfterOpenOrderFocusPosition_3;
        private KnRadioButton rbAfterOpenOrderClear_5;
        private KnRadioButton rbAfterOpenOrderClear_4;
        private KnRadioButton rbAfterOpenOrderClear_3;
        private KnRadioButton rbAfterOpenOrderClear_2;
        private KnRadioButton rbAfterOpenOrderClear_1;
        private KnRadioButton rbMarketClickBusinessDirection_2;
        private KnRadioButton rbMarketClickBusinessDirection_1;
        private KnUserCheckBox DownCtrlUseOpposite;
        private KnRadioButton rbMarketClickOffsetDirection_2;
        private KnRadioButton rbMarketClickOffsetDirection_1;
        private TorriBex.KnNumberUpDown.KnNumberUpDown dudDefaultOpenOrder;
        private TorriBex.KnNumberUpDown.KnNumberUpDown dudMaxOpenOrder;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLineTwo;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLineOne;
        private KnUserDropDown cbDefaultPrice;
    }
}
