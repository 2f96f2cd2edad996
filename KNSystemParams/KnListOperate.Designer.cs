namespace KNSystemParams
{
    partial class KnListOperate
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
            this.pnlListOperate = new System.Windows.Forms.Panel();
            this.pnlLockPositionPrice = new System.Windows.Forms.Panel();
            this.label10 = new TorriBex.KnUserLabel.KnUserLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.radioButton1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.radioButton2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.pnlLockPosition = new System.Windows.Forms.Panel();
            this.cbRapidLock = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.pnlBackHandSplit = new System.Windows.Forms.Panel();
            this.devideLineFour = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.pnlBackHandPrice = new System.Windows.Forms.Panel();
            this.label11 = new TorriBex.KnUserLabel.KnUserLabel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.radiocbRapidOpposite_2 = new TorriBex.KnRadioButton.KnRadioButton();
            this.radiocbRapidOpposite_1 = new TorriBex.KnRadioButton.KnRadioButton();
            this.pnlBackHand = new System.Windows.Forms.Panel();
            this.cbRapidOpposite = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.pnlDoublePositionSplit = new System.Windows.Forms.Panel();
            this.devideLineThree = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.pnlDoublePositionVolume = new System.Windows.Forms.Panel();
            this.label12 = new TorriBex.KnUserLabel.KnUserLabel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.radioButton3 = new TorriBex.KnRadioButton.KnRadioButton();
            this.radioButton4 = new TorriBex.KnRadioButton.KnRadioButton();
            this.pnlDoublePositionPrice = new System.Windows.Forms.Panel();
            this.label13 = new TorriBex.KnUserLabel.KnUserLabel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.radioButton6 = new TorriBex.KnRadioButton.KnRadioButton();
            this.radioButton5 = new TorriBex.KnRadioButton.KnRadioButton();
            this.pnlDoublePosition = new System.Windows.Forms.Panel();
            this.cbDoubleClickPositionClose = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.pnlDoubleCancel = new System.Windows.Forms.Panel();
            this.cbDoubleClickCancelOrder = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.devideLineTwo = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.pnlOperConfirm = new System.Windows.Forms.Panel();
            this.cbBeforeOpenOrderAffirm = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.devideLineOne = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.pnlListOperate.SuspendLayout();
            this.pnlLockPositionPrice.SuspendLayout();
            this.panel9.SuspendLayout();
            this.pnlLockPosition.SuspendLayout();
            this.pnlBackHandSplit.SuspendLayout();
            this.pnlBackHandPrice.SuspendLayout();
            this.panel10.SuspendLayout();
            this.pnlBackHand.SuspendLayout();
            this.pnlDoublePositionSplit.SuspendLayout();
            this.pnlDoublePositionVolume.SuspendLayout();
            this.panel11.SuspendLayout();
            this.pnlDoublePositionPrice.SuspendLayout();
            this.panel12.SuspendLayout();
            this.pnlDoublePosition.SuspendLayout();
            this.pnlDoubleCancel.SuspendLayout();
            this.pnlOperConfirm.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlListOperate
            // 
            this.pnlListOperate.Controls.Add(this.pnlLockPositionPrice);
            this.pnlListOperate.Controls.Add(this.pnlLockPosition);
            this.pnlListOperate.Controls.Add(this.pnlBackHandSplit);
            this.pnlListOperate.Controls.Add(this.pnlBackHandPrice);
            this.pnlListOperate.Controls.Add(this.pnlBackHand);
            this.pnlListOperate.Controls.Add(this.pnlDoublePositionSplit);
            this.pnlListOperate.Controls.Add(this.pnlDoublePositionVolume);
            this.pnlListOperate.Controls.Add(this.pnlDoublePositionPrice);
            this.pnlListOperate.Controls.Add(this.pnlDoublePosition);
            this.pnlListOperate.Controls.Add(this.pnlDoubleCancel);
            this.pnlListOperate.Controls.Add(this.pnlOperConfirm);
            this.pnlListOperate.Location = new System.Drawing.Point(18, 3);
            this.pnlListOperate.Name = "pnlListOperate";
            this.pnlListOperate.Size = new System.Drawing.Size(795, 460);
            this.pnlListOperate.TabIndex = 211;
            // 
            // pnlLockPositionPrice
            // 
            this.pnlLockPositionPrice.Controls.Add(this.label10);
            this.pnlLockPositionPrice.Controls.Add(this.panel9);
            this.pnlLockPositionPrice.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLockPositionPrice.Location = new System.Drawing.Point(0, 309);
            this.pnlLockPositionPrice.Name = "pnlLockPositionPrice";
            this.pnlLockPositionPrice.Size = new System.Drawing.Size(795, 32);
            this.pnlLockPositionPrice.TabIndex = 251;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.DrawBorder = false;
            this.label10.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label10.DrawUnderLine = false;
            this.label10.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label10.IsLinkLabel = false;
            this.label10.IsRoundRegion = false;
            this.label10.LinkColor = System.Drawing.Color.Red;
            this.label10.Location = new System.Drawing.Point(72, 6);
            this.label10.Name = "label10";
            this.label10.RoundRadius = 2;
            this.label10.ShowText = "下单价格：";
            this.label10.Size = new System.Drawing.Size(72, 20);
            this.label10.TabIndex = 206;
            this.label10.TextCenter = false;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.radioButton1);
            this.panel9.Controls.Add(this.radioButton2);
            this.panel9.Location = new System.Drawing.Point(166, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(329, 33);
            this.panel9.TabIndex = 208;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.BackColor = System.Drawing.SystemColors.Control;
            this.radioButton1.ButtonText = "快速成交价";
            this.radioButton1.Checked = false;
            this.radioButton1.IsFocus = false;
            this.radioButton1.Location = new System.Drawing.Point(144, 6);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(93, 20);
            this.radioButton1.TabIndex = 190;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.BackColor = System.Drawing.SystemColors.Control;
            this.radioButton2.ButtonText = "对手价";
            this.radioButton2.Checked = false;
            this.radioButton2.IsFocus = false;
            this.radioButton2.Location = new System.Drawing.Point(9, 6);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(69, 20);
            this.radioButton2.TabIndex = 189;
            // 
            // pnlLockPosition
            // 
            this.pnlLockPosition.Controls.Add(this.cbRapidLock);
            this.pnlLockPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLockPosition.Location = new System.Drawing.Point(0, 272);
            this.pnlLockPosition.Name = "pnlLockPosition";
            this.pnlLockPosition.Size = new System.Drawing.Size(795, 37);
            this.pnlLockPosition.TabIndex = 251;
            // 
            // cbRapidLock
            // 
            this.cbRapidLock.AutoSize = true;
            this.cbRapidLock.BackColor = System.Drawing.SystemColors.Control;
            this.cbRapidLock.Checked = false;
            this.cbRapidLock.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbRapidLock.Location = new System.Drawing.Point(38, 12);
            this.cbRapidLock.Name = "cbRapidLock";
            this.cbRapidLock.ShowText = "快速锁仓";
            this.cbRapidLock.Size = new System.Drawing.Size(77, 20);
            this.cbRapidLock.TabIndex = 238;
            // 
            // pnlBackHandSplit
            // 
            this.pnlBackHandSplit.Controls.Add(this.devideLineFour);
            this.pnlBackHandSplit.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBackHandSplit.Location = new System.Drawing.Point(0, 265);
            this.pnlBackHandSplit.Name = "pnlBackHandSplit";
            this.pnlBackHandSplit.Size = new System.Drawing.Size(795, 7);
            this.pnlBackHandSplit.TabIndex = 251;
            // 
            // devideLineFour
            // 
            this.devideLineFour.BackColor = System.Drawing.SystemColors.Control;
            this.devideLineFour.IsDoubleLine = true;
            this.devideLineFour.IsHorizon = true;
            this.devideLineFour.Location = new System.Drawing.Point(38, 3);
            this.devideLineFour.Name = "devideLineFour";
            this.devideLineFour.Size = new System.Drawing.Size(700, 2);
            this.devideLineFour.TabIndex = 242;
            // 
            // pnlBackHandPrice
            // 
            this.pnlBackHandPrice.Controls.Add(this.label11);
            this.pnlBackHandPrice.Controls.Add(this.panel10);
            this.pnlBackHandPrice.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBackHandPrice.Location = new System.Drawing.Point(0, 233);
            this.pnlBackHandPrice.Name = "pnlBackHandPrice";
            this.pnlBackHandPrice.Size = new System.Drawing.Size(795, 32);
            this.pnlBackHandPrice.TabIndex = 251;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.DrawBorder = false;
            this.label11.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label11.DrawUnderLine = false;
            this.label11.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label11.IsLinkLabel = false;
            this.label11.IsRoundRegion = false;
            this.label11.LinkColor = System.Drawing.Color.Red;
            this.label11.Location = new System.Drawing.Point(72, 6);
            this.label11.Name = "label11";
            this.label11.RoundRadius = 2;
            this.label11.ShowText = "下单价格：";
            this.label11.Size = new System.Drawing.Size(72, 20);
            this.label11.TabIndex = 200;
            this.label11.TextCenter = false;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.radiocbRapidOpposite_2);
            this.panel10.Controls.Add(this.radiocbRapidOpposite_1);
            this.panel10.Location = new System.Drawing.Point(166, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(329, 33);
            this.panel10.TabIndex = 205;
            // 
            // radiocbRapidOpposite_2
            // 
            this.radiocbRapidOpposite_2.AutoSize = true;
            this.radiocbRapidOpposite_2.BackColor = System.Drawing.SystemColors.Control;
            this.radiocbRapidOpposite_2.ButtonText = "快速成交价";
            this.radiocbRapidOpposite_2.Checked = false;
            this.radiocbRapidOpposite_2.IsFocus = false;
            this.radiocbRapidOpposite_2.Location = new System.Drawing.Point(144, 6);
            this.radiocbRapidOpposite_2.Name = "radiocbRapidOpposite_2";
            this.radiocbRapidOpposite_2.Size = new System.Drawing.Size(93, 20);
            this.radiocbRapidOpposite_2.TabIndex = 189;
            // 
            // radiocbRapidOpposite_1
            // 
            this.radiocbRapidOpposite_1.AutoSize = true;
            this.radiocbRapidOpposite_1.BackColor = System.Drawing.SystemColors.Control;
            this.radiocbRapidOpposite_1.ButtonText = "对手价";
            this.radiocbRapidOpposite_1.Checked = false;
            this.radiocbRapidOpposite_1.IsFocus = false;
            this.radiocbRapidOpposite_1.Location = new System.Drawing.Point(9, 6);
            this.radiocbRapidOpposite_1.Name = "radiocbRapidOpposite_1";
            this.radiocbRapidOpposite_1.Size = new System.Drawing.Size(69, 20);
            this.radiocbRapidOpposite_1.TabIndex = 188;
            // 
            // pnlBackHand
            // 
            this.pnlBackHand.Controls.Add(this.cbRapidOpposite);
            this.pnlBackHand.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBackHand.Location = new System.Drawing.Point(0, 196);
            this.pnlBackHand.Name = "pnlBackHand";
            this.pnlBackHand.Size = new System.Drawing.Size(795, 37);
            this.pnlBackHand.TabIndex = 249;
            // 
            // cbRapidOpposite
            // 
            this.cbRapidOpposite.AutoSize = true;
            this.cbRapidOpposite.BackColor = System.Drawing.SystemColors.Control;
            this.cbRapidOpposite.Checked = false;
            this.cbRapidOpposite.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbRapidOpposite.Location = new System.Drawing.Point(38, 12);
            this.cbRapidOpposite.Name = "cbRapidOpposite";
            this.cbRapidOpposite.ShowText = "快速反手";
            this.cbRapidOpposite.Size = new System.Drawing.Size(77, 20);
            this.cbRapidOpposite.TabIndex = 237;
            // 
            // pnlDoublePositionSplit
            // 
            this.pnlDoublePositionSplit.Controls.Add(this.devideLineThree);
            this.pnlDoublePositionSplit.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoublePositionSplit.Location = new System.Drawing.Point(0, 189);
            this.pnlDoublePositionSplit.Name = "pnlDoublePositionSplit";
            this.pnlDoublePositionSplit.Size = new System.Drawing.Size(795, 7);
            this.pnlDoublePositionSplit.TabIndex = 248;
            // 
            // devideLineThree
            // 
            this.devideLineThree.BackColor = System.Drawing.SystemColors.Control;
            this.devideLineThree.IsDoubleLine = true;
            this.devideLineThree.IsHorizon = true;
            this.devideLineThree.Location = new System.Drawing.Point(38, 3);
            this.devideLineThree.Name = "devideLineThree";
            this.devideLineThree.Size = new System.Drawing.Size(700, 2);
            this.devideLineThree.TabIndex = 242;
            // 
            // pnlDoublePositionVolume
            // 
            this.pnlDoublePositionVolume.Controls.Add(this.label12);
            this.pnlDoublePositionVolume.Controls.Add(this.panel11);
            this.pnlDoublePositionVolume.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoublePositionVolume.Location = new System.Drawing.Point(0, 157);
            this.pnlDoublePositionVolume.Name = "pnlDoublePositionVolume";
            this.pnlDoublePositionVolume.Size = new System.Drawing.Size(795, 32);
            this.pnlDoublePositionVolume.TabIndex = 247;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.DrawBorder = false;
            this.label12.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label12.DrawUnderLine = false;
            this.label12.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label12.IsLinkLabel = false;
            this.label12.IsRoundRegion = false;
            this.label12.LinkColor = System.Drawing.Color.Red;
            this.label12.Location = new System.Drawing.Point(72, 6);
            this.label12.Name = "label12";
            this.label12.RoundRadius = 2;
            this.label12.ShowText = "下单手数：";
            this.label12.Size = new System.Drawing.Size(72, 20);
            this.label12.TabIndex = 199;
            this.label12.TextCenter = false;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.radioButton3);
            this.panel11.Controls.Add(this.radioButton4);
            this.panel11.Location = new System.Drawing.Point(166, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(329, 33);
            this.panel11.TabIndex = 204;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.BackColor = System.Drawing.SystemColors.Control;
            this.radioButton3.ButtonText = "开仓默认量";
            this.radioButton3.Checked = false;
            this.radioButton3.IsFocus = false;
            this.radioButton3.Location = new System.Drawing.Point(144, 6);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(93, 20);
            this.radioButton3.TabIndex = 185;
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.BackColor = System.Drawing.SystemColors.Control;
            this.radioButton4.ButtonText = "可平持仓量";
            this.radioButton4.Checked = false;
            this.radioButton4.IsFocus = false;
            this.radioButton4.Location = new System.Drawing.Point(9, 6);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(93, 20);
            this.radioButton4.TabIndex = 184;
            // 
            // pnlDoublePositionPrice
            // 
            this.pnlDoublePositionPrice.Controls.Add(this.label13);
            this.pnlDoublePositionPrice.Controls.Add(this.panel12);
            this.pnlDoublePositionPrice.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoublePositionPrice.Location = new System.Drawing.Point(0, 125);
            this.pnlDoublePositionPrice.Name = "pnlDoublePositionPrice";
            this.pnlDoublePositionPrice.Size = new System.Drawing.Size(795, 32);
            this.pnlDoublePositionPrice.TabIndex = 246;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.DrawBorder = false;
            this.label13.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label13.DrawUnderLine = false;
            this.label13.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label13.IsLinkLabel = false;
            this.label13.IsRoundRegion = false;
            this.label13.LinkColor = System.Drawing.Color.Red;
            this.label13.Location = new System.Drawing.Point(72, 6);
            this.label13.Name = "label13";
            this.label13.RoundRadius = 2;
            this.label13.ShowText = "下单价格：";
            this.label13.Size = new System.Drawing.Size(72, 20);
            this.label13.TabIndex = 198;
            this.label13.TextCenter = false;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.radioButton6);
            this.panel12.Controls.Add(this.radioButton5);
            this.panel12.Location = new System.Drawing.Point(166, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(329, 33);
            this.panel12.TabIndex = 203;
            // 
            // radioButton6
            // 
            this.radioButton6.AutoSize = true;
            this.radioButton6.BackColor = System.Drawing.SystemColors.Control;
            this.radioButton6.ButtonText = "快速成交价";
            this.radioButton6.Checked = false;
            this.radioButton6.IsFocus = false;
            this.radioButton6.Location = new System.Drawing.Point(144, 6);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(93, 20);
            this.radioButton6.TabIndex = 181;
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.BackColor = System.Drawing.SystemColors.Control;
            this.radioButton5.ButtonText = "对手价";
            this.radioButton5.Checked = false;
            this.radioButton5.IsFocus = false;
            this.radioButton5.Location = new System.Drawing.Point(9, 6);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(69, 20);
            this.radioButton5.TabIndex = 180;
            // 
            // pnlDoublePosition
            // 
            this.pnlDoublePosition.Controls.Add(this.cbDoubleClickPositionClose);
            this.pnlDoublePosition.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoublePosition.Location = new System.Drawing.Point(0, 88);
            this.pnlDoublePosition.Name = "pnlDoublePosition";
            this.pnlDoublePosition.Size = new System.Drawing.Size(795, 37);
            this.pnlDoublePosition.TabIndex = 245;
            // 
            // cbDoubleClickPositionClose
            // 
            this.cbDoubleClickPositionClose.AutoSize = true;
            this.cbDoubleClickPositionClose.BackColor = System.Drawing.SystemColors.Control;
            this.cbDoubleClickPositionClose.Checked = false;
            this.cbDoubleClickPositionClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbDoubleClickPositionClose.Location = new System.Drawing.Point(38, 12);
            this.cbDoubleClickPositionClose.Name = "cbDoubleClickPositionClose";
            this.cbDoubleClickPositionClose.ShowText = "双击持仓平仓";
            this.cbDoubleClickPositionClose.Size = new System.Drawing.Size(102, 20);
            this.cbDoubleClickPositionClose.TabIndex = 236;
            // 
            // pnlDoubleCancel
            // 
            this.pnlDoubleCancel.Controls.Add(this.cbDoubleClickCancelOrder);
            this.pnlDoubleCancel.Controls.Add(this.devideLineTwo);
            this.pnlDoubleCancel.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDoubleCancel.Location = new System.Drawing.Point(0, 44);
            this.pnlDoubleCancel.Name = "pnlDoubleCancel";
            this.pnlDoubleCancel.Size = new System.Drawing.Size(795, 44);
            this.pnlDoubleCancel.TabIndex = 244;
            // 
            // cbDoubleClickCancelOrder
            // 
            this.cbDoubleClickCancelOrder.AutoSize = true;
            this.cbDoubleClickCancelOrder.BackColor = System.Drawing.SystemColors.Control;
            this.cbDoubleClickCancelOrder.Checked = false;
            this.cbDoubleClickCancelOrder.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbDoubleClickCancelOrder.Location = new System.Drawing.Point(38, 12);
            this.cbDoubleClickCancelOrder.Name = "cbDoubleClickCancelOrder";
            this.cbDoubleClickCancelOrder.ShowText = "双击挂单撤单";
            this.cbDoubleClickCancelOrder.Size = new System.Drawing.Size(102, 20);
            this.cbDoubleClickCancelOrder.TabIndex = 235;
            // 
            // devideLineTwo
            // 
            this.devideLineTwo.BackColor = System.Drawing.SystemColors.Control;
            this.devideLineTwo.IsDoubleLine = true;
            this.devideLineTwo.IsHorizon = true;
            this.devideLineTwo.Location = new System.Drawing.Point(38, 40);
            this.devideLineTwo.Name = "devideLineTwo";
            this.devideLineTwo.Size = new System.Drawing.Size(700, 2);
            this.devideLineTwo.TabIndex = 240;
            // 
            // pnlOperConfirm
            // 
            this.pnlOperConfirm.Controls.Add(this.cbBeforeOpenOrderAffirm);
            this.pnlOperConfirm.Controls.Add(this.devideLineOne);
            this.pnlOperConfirm.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOperConfirm.Location = new System.Drawing.Point(0, 0);
            this.pnlOperConfirm.Name = "pnlOperConfirm";
            this.pnlOperConfirm.Size = new System.Drawing.Size(795, 44);
            this.pnlOperConfirm.TabIndex = 243;
            // 
            // cbBeforeOpenOrderAffirm
            // 
            this.cbBeforeOpenOrderAffirm.AutoSize = true;
            this.cbBeforeOpenOrderAffirm.BackColor = System.Drawing.SystemColors.Control;
            this.cbBeforeOpenOrderAffirm.Checked = false;
            this.cbBeforeOpenOrderAffirm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbBeforeOpenOrderAffirm.Location = new System.Drawing.Point(38, 12);
            this.cbBeforeOpenOrderAffirm.Name = "cbBeforeOpenOrderAffirm";
            this.cbBeforeOpenOrderAffirm.ShowText = "列表操作前确认";
            this.cbBeforeOpenOrderAffirm.Size = new System.Drawing.Size(114, 20);
            this.cbBeforeOpenOrderAffirm.TabIndex = 234;
            // 
            // devideLineOne
            // 
            this.devideLineOne.BackColor = System.Drawing.SystemColors.Control;
            this.devideLineOne.IsDoubleLine = true;
            this.devideLineOne.IsHorizon = true;
            this.devideLineOne.Location = new System.Drawing.Point(38, 40);
            this.devideLineOne.Name = "devideLineOne";
            this.devideLineOne.Size = new System.Drawing.Size(700, 2);
            this.devideLineOne.TabIndex = 239;
            // 
            // KnListOperate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlListOperate);
            this.Name = "KnListOperate";
            this.Size = new System.Drawing.Size(816, 516);
            this.Load += new System.EventHandler(this.KnListOperate_Load);
            this.pnlListOperate.ResumeLayout(false);
            this.pnlLockPositionPrice.ResumeLayout(false);
            this.pnlLockPositionPrice.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.pnlLockPosition.ResumeLayout(false);
            this.pnlLockPosition.PerformLayout();
            this.pnlBackHandSplit.ResumeLayout(false);
            this.pnlBackHandPrice.ResumeLayout(false);
            this.pnlBackHandPrice.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.pnlBackHand.ResumeLayout(false);
            this.pnlBackHand.PerformLayout();
            this.pnlDoublePositionSplit.ResumeLayout(false);
            this.pnlDoublePositionVolume.ResumeLayout(false);
            this.pnlDoublePositionVolume.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.pnlDoublePositionPrice.ResumeLayout(false);
            this.pnlDoublePositionPrice.PerformLayout();
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.pnlDoublePosition.ResumeLayout(false);
            this.pnlDoublePosition.PerformLayout();
            this.pnlDoubleCancel.ResumeLayout(false);
            this.pnlDoubleCancel.PerformLayout();
            this.pnlOperConfirm.ResumeLayout(false);
            this.pnlOperConfirm.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public TorriBex.KnUserLabel.KnUserLabel label10;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel pnlLockPositionPrice;
        private System.Windows.Forms.Panel pnlBackHand;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbRapidLock;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbRapidOpposite;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbDoubleClickPositionClose;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbDoubleClickCancelOrder;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbBeforeOpenOrderAffirm;
        private TorriBex.KnRadioButton.KnRadioButton radioButton5;
        private TorriBex.KnRadioButton.KnRadioButton radioButton3;
        private TorriBex.KnRadioButton.KnRadioButton radioButton4;
        private TorriBex.KnRadioButton.KnRadioButton radioButton6;
        private TorriBex.KnRadioButton.KnRadioButton radiocbRapidOpposite_2;
        private TorriBex.KnRadioButton.KnRadioButton radiocbRapidOpposite_1;
        public TorriBex.KnUserLabel.KnUserLabel label11;
        private System.Windows.Forms.Panel panel10;
        public TorriBex.KnUserLabel.KnUserLabel label12;
        private System.Windows.Forms.Panel panel11;
        public TorriBex.KnUserLabel.KnUserLabel label13;
        private System.Windows.Forms.Panel panel12;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLineOne;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLineFour;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLineTwo;
        private System.Windows.Forms.Panel pnlOperConfirm;
        private System.Windows.Forms.Panel pnlDoubleCancel;
        private System.Windows.Forms.Panel pnlDoublePosition;
        private System.Windows.Forms.Panel pnlDoublePositionVolume;
        private System.Windows.Forms.Panel pnlDoublePositionPrice;
        private System.Windows.Forms.Panel pnlDoublePositionSplit;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLineThree;
        private System.Windows.Forms.Panel pnlBackHandSplit;
        private System.Windows.Forms.Panel pnlBackHandPrice;
        private System.Windows.Forms.Panel pnlLockPosition;
        private System.Windows.Forms.Panel pnlListOperate;
        private TorriBex.KnRadioButton.KnRadioButton radioButton1;
        private TorriBex.KnRadioButton.KnRadioButton radioButton2;
    }
}
