namespace KNSetCondition
{
    partial class KnSetCondition
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbInfomation = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.nudVolume = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.txtVolume = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.nudOverPoint = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.cbMessagePriceType = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbOpenClose = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbDirection = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.lblInstrument = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblUserID = new System.Windows.Forms.Label();
            this.gbCondition = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.nudPO_CPrice = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.dateEdit = new TorriBex.KnUserTimeEdit.KnDateEdit();
            this.cbPO_CComparType = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbPO_CTypeByHand = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbPO_CTypeContinuous = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbPO_CTypeTime = new TorriBex.KnRadioButton.KnRadioButton();
            this.cbPO_CPriceType = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudPO_AgainPoint = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.txtAgainPoint = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.label11 = new System.Windows.Forms.Label();
            this.nudPO_CancelTime = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.txtCancelTime = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.labelTime = new System.Windows.Forms.Label();
            this.nudPO_CContinuous = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.txtContinuous = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.labelHand = new System.Windows.Forms.Label();
            this.cbPO_EnabledAP = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.lbl1 = new System.Windows.Forms.Label();
            this.cbPO_EnabledCancel = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.lbl2 = new System.Windows.Forms.Label();
            this.rbPO_CTypeOpenExchange = new TorriBex.KnRadioButton.KnRadioButton();
            this.cbPO_AgainInsert = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.rbPO_CTypeCallAuction = new TorriBex.KnRadioButton.KnRadioButton();
            this.label17 = new System.Windows.Forms.Label();
            this.btnCancle = new TorriBex.KnButton.KnButton();
            this.btnConfirm = new TorriBex.KnButton.KnButton();
            this.lblShowTip = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.gbInfomation.SuspendLayout();
            this.nudVolume.SuspendLayout();
            this.gbCondition.SuspendLayout();
            this.panel1.SuspendLayout();
            this.nudPO_AgainPoint.SuspendLayout();
            this.nudPO_CancelTime.SuspendLayout();
            this.nudPO_CContinuous.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.lblShowTip);
            this.pnlMain.Controls.Add(this.label17);
            this.pnlMain.Controls.Add(this.btnCancle);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Controls.Add(this.gbCondition);
            this.pnlMain.Controls.Add(this.gbInfomation);
            this.pnlMain.Size = new System.Drawing.Size(548, 412);
            // 
            // gbInfomation
            // 
            this.gbInfomation.Controls.Add(this.nudVolume);
            this.gbInfomation.Controls.Add(this.nudOverPoint);
            this.gbInfomation.Controls.Add(this.cbMessagePriceType);
            this.gbInfomation.Controls.Add(this.cbOpenClose);
            this.gbInfomation.Controls.Add(this.cbDirection);
            this.gbInfomation.Controls.Add(this.lblInstrument);
            this.gbInfomation.Controls.Add(this.label15);
            this.gbInfomation.Controls.Add(this.label5);
            this.gbInfomation.Controls.Add(this.label6);
            this.gbInfomation.Controls.Add(this.label7);
            this.gbInfomation.Controls.Add(this.label8);
            this.gbInfomation.Controls.Add(this.label9);
            this.gbInfomation.Controls.Add(this.lblUserID);
            this.gbInfomation.GroupName = "信息";
            this.gbInfomation.IsBorderDrawDoubleLine = false;
            this.gbInfomation.IsRounderRegion = false;
            this.gbInfomation.Location = new System.Drawing.Point(21, 15);
            this.gbInfomation.Name = "gbInfomation";
            this.gbInfomation.Size = new System.Drawing.Size(502, 94);
            this.gbInfomation.TabIndex = 42;
            // 
            // nudVolume
            // 
            this.nudVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nudVolume.Controls.Add(this.txtVolume);
            this.nudVolume.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.nudVolume.Location = new System.Drawing.Point(402, 54);
            this.nudVolume.MaxValue = 99999D;
            this.nudVolume.MinValue = 0D;
            this.nudVolume.Name = "nudVolume";
            this.nudVolume.Size = new System.Drawing.Size(81, 25);
            this.nudVolume.TabIndex = 62;
            this.nudVolume.TextChangeValidate = true;
            this.nudVolume.Tick = 1D;
            this.nudVolume.ValueText = "0";
            // 
            // txtVolume
            // 
            this.txtVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtVolume.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtVolume.Font = new System.Drawing.Font("宋体", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtVolume.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtVolume.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtVolume.Location = new System.Drawing.Point(5, 4);
            this.txtVolume.Name = "txtVolume";
            this.txtVolume.Size = new System.Drawing.Size(0, 16);
            this.txtVolume.TabIndex = 0;
            this.txtVolume.Text = "0";
            this.txtVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudOverPoint
            // 
            this.nudOverPoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nudOverPoint.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.nudOverPoint.Location = new System.Drawing.Point(200, 54);
            this.nudOverPoint.MaxValue = 99999D;
            this.nudOverPoint.MinValue = 0D;
            this.nudOverPoint.Name = "nudOverPoint";
            this.nudOverPoint.Size = new System.Drawing.Size(80, 25);
            this.nudOverPoint.TabIndex = 61;
            this.nudOverPoint.TextChangeValidate = true;
            this.nudOverPoint.Tick = 1D;
            this.nudOverPoint.ValueText = "0";
            // 
            // cbMessagePriceType
            // 
            this.cbMessagePriceType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbMessagePriceType.DataSource = null;
            this.cbMessagePriceType.DisplayMember = "";
            this.cbMessagePriceType.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDown;
            this.cbMessagePriceType.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbMessagePriceType.IsFouse = false;
            this.cbMessagePriceType.Location = new System.Drawing.Point(63, 54);
            this.cbMessagePriceType.Name = "cbMessagePriceType";
            this.cbMessagePriceType.SelectIndex = -1;
            this.cbMessagePriceType.ShowText = "";
            this.cbMessagePriceType.Size = new System.Drawing.Size(90, 25);
            this.cbMessagePriceType.TabIndex = 56;
            this.cbMessagePriceType.Value = null;
            this.cbMessagePriceType.ValueMember = "";
            // 
            // cbOpenClose
            // 
            this.cbOpenClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbOpenClose.DataSource = null;
            this.cbOpenClose.DisplayMember = "";
            this.cbOpenClose.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbOpenClose.IsFouse = false;
            this.cbOpenClose.Location = new System.Drawing.Point(418, 21);
            this.cbOpenClose.Name = "cbOpenClose";
            this.cbOpenClose.SelectIndex = -1;
            this.cbOpenClose.ShowText = "";
            this.cbOpenClose.Size = new System.Drawing.Size(65, 24);
            this.cbOpenClose.TabIndex = 55;
            this.cbOpenClose.Value = null;
            this.cbOpenClose.ValueMember = "";
            // 
            // cbDirection
            // 
            this.cbDirection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbDirection.DataSource = null;
            this.cbDirection.DisplayMember = "";
            this.cbDirection.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbDirection.IsFouse = false;
            this.cbDirection.Location = new System.Drawing.Point(307, 21);
            this.cbDirection.Name = "cbDirection";
            this.cbDirection.SelectIndex = -1;
            this.cbDirection.ShowText = "";
            this.cbDirection.Size = new System.Drawing.Size(65, 24);
            this.cbDirection.TabIndex = 54;
            this.cbDirection.Value = null;
            this.cbDirection.ValueMember = "";
            // 
            // lblInstrument
            // 
            this.lblInstrument.AutoSize = true;
            this.lblInstrument.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblInstrument.Location = new System.Drawing.Point(171, 25);
            this.lblInstrument.Name = "lblInstrument";
            this.lblInstrument.Size = new System.Drawing.Size(44, 17);
            this.lblInstrument.TabIndex = 2;
            this.lblInstrument.Text = "合约：";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label15.Location = new System.Drawing.Point(378, 25);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(44, 17);
            this.label15.TabIndex = 11;
            this.label15.Text = "开平：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(266, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(44, 17);
            this.label5.TabIndex = 10;
            this.label5.Text = "方向：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 59);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 3;
            this.label6.Text = "价格：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(175, 59);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "超";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(287, 59);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 6;
            this.label8.Text = "个点位";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(358, 59);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 7;
            this.label9.Text = "数量：";
            // 
            // lblUserID
            // 
            this.lblUserID.AutoSize = true;
            this.lblUserID.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblUserID.Location = new System.Drawing.Point(20, 25);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(44, 17);
            this.lblUserID.TabIndex = 1;
            this.lblUserID.Text = "账户：";
            // 
            // gbCondition
            // 
            this.gbCondition.Controls.Add(this.nudPO_CPrice);
            this.gbCondition.Controls.Add(this.dateEdit);
            this.gbCondition.Controls.Add(this.cbPO_CComparType);
            this.gbCondition.Controls.Add(this.panel1);
            this.gbCondition.Controls.Add(this.cbPO_CPriceType);
            this.gbCondition.Controls.Add(this.label12);
            this.gbCondition.Controls.Add(this.nudPO_AgainPoint);
            this.gbCondition.Controls.Add(this.label11);
            this.gbCondition.Controls.Add(this.nudPO_CancelTime);
            this.gbCondition.Controls.Add(this.labelTime);
            this.gbCondition.Controls.Add(this.nudPO_CContinuous);
            this.gbCondition.Controls.Add(this.labelHand);
            this.gbCondition.Controls.Add(this.cbPO_EnabledAP);
            this.gbCondition.Controls.Add(this.lbl1);
            this.gbCondition.Controls.Add(this.cbPO_EnabledCancel);
            this.gbCondition.Controls.Add(this.lbl2);
            this.gbCondition.Controls.Add(this.rbPO_CTypeOpenExchange);
            this.gbCondition.Controls.Add(this.cbPO_AgainInsert);
            this.gbCondition.Controls.Add(this.rbPO_CTypeCallAuction);
            this.gbCondition.GroupName = "条件";
            this.gbCondition.IsBorderDrawDoubleLine = false;
            this.gbCondition.IsRounderRegion = false;
            this.gbCondition.Location = new System.Drawing.Point(21, 125);
            this.gbCondition.Name = "gbCondition";
            this.gbCondition.Size = new System.Drawing.Size(502, 205);
            this.gbCondition.TabIndex = 60;
            // 
            // nudPO_CPrice
            // 
            this.nudPO_CPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nudPO_CPrice.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.nudPO_CPrice.Location = new System.Drawing.Point(374, 24);
            this.nudPO_CPrice.MaxValue = 999999D;
            this.nudPO_CPrice.MinValue = 0D;
            this.nudPO_CPrice.Name = "nudPO_CPrice";
            this.nudPO_CPrice.Size = new System.Drawing.Size(108, 25);
            this.nudPO_CPrice.TabIndex = 60;
            this.nudPO_CPrice.TextChangeValidate = true;
            this.nudPO_CPrice.Tick = 1D;
            this.nudPO_CPrice.ValueText = "0";
            // 
            // dateEdit
            // 
            this.dateEdit.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(170)))));
            this.dateEdit.DateTimeFormat = DorriVik.BravaTor.DateTimeEditFormat.Time;
            this.dateEdit.Enabled = false;
            this.dateEdit.Location = new System.Drawing.Point(111, 62);
            this.dateEdit.Name = "dateEdit";
            this.dateEdit.Size = new System.Drawing.Size(108, 25);
            this.dateEdit.TabIndex = 59;
            this.dateEdit.TimeValue = new System.DateTime(2018, 1, 18, 15, 0, 59, 0);
            // 
            // cbPO_CComparType
            // 
            this.cbPO_CComparType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPO_CComparType.DataSource = null;
            this.cbPO_CComparType.DisplayMember = "";
            this.cbPO_CComparType.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbPO_CComparType.IsFouse = false;
            this.cbPO_CComparType.Location = new System.Drawing.Point(283, 24);
            this.cbPO_CComparType.Name = "cbPO_CComparType";
            this.cbPO_CComparType.SelectIndex = -1;
            this.cbPO_CComparType.ShowText = "";
            this.cbPO_CComparType.Size = new System.Drawing.Size(69, 25);
            this.cbPO_CComparType.TabIndex = 58;
            this.cbPO_CComparType.Value = null;
            this.cbPO_CComparType.ValueMember = "";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbPO_CTypeByHand);
            this.panel1.Controls.Add(this.rbPO_CTypeContinuous);
            this.panel1.Controls.Add(this.rbPO_CTypeTime);
            this.panel1.Location = new System.Drawing.Point(10, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(32, 121);
            this.panel1.TabIndex = 17;
            // 
            // rbPO_CTypeByHand
            // 
            this.rbPO_CTypeByHand.AutoSize = true;
            this.rbPO_CTypeByHand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.rbPO_CTypeByHand.ButtonText = "";
            this.rbPO_CTypeByHand.Checked = false;
            this.rbPO_CTypeByHand.IsFocus = false;
            this.rbPO_CTypeByHand.Location = new System.Drawing.Point(6, 86);
            this.rbPO_CTypeByHand.Name = "rbPO_CTypeByHand";
            this.rbPO_CTypeByHand.Size = new System.Drawing.Size(27, 20);
            this.rbPO_CTypeByHand.TabIndex = 51;
            // 
            // rbPO_CTypeContinuous
            // 
            this.rbPO_CTypeContinuous.AutoSize = true;
            this.rbPO_CTypeContinuous.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.rbPO_CTypeContinuous.ButtonText = "";
            this.rbPO_CTypeContinuous.Checked = true;
            this.rbPO_CTypeContinuous.IsFocus = false;
            this.rbPO_CTypeContinuous.Location = new System.Drawing.Point(6, 8);
            this.rbPO_CTypeContinuous.Name = "rbPO_CTypeContinuous";
            this.rbPO_CTypeContinuous.Size = new System.Drawing.Size(27, 20);
            this.rbPO_CTypeContinuous.TabIndex = 49;
            // 
            // rbPO_CTypeTime
            // 
            this.rbPO_CTypeTime.AutoSize = true;
            this.rbPO_CTypeTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.rbPO_CTypeTime.ButtonText = "";
            this.rbPO_CTypeTime.Checked = false;
            this.rbPO_CTypeTime.IsFocus = false;
            this.rbPO_CTypeTime.Location = new System.Drawing.Point(6, 46);
            this.rbPO_CTypeTime.Name = "rbPO_CTypeTime";
            this.rbPO_CTypeTime.Size = new System.Drawing.Size(27, 20);
            this.rbPO_CTypeTime.TabIndex = 50;
            // 
            // cbPO_CPriceType
            // 
            this.cbPO_CPriceType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPO_CPriceType.DataSource = null;
            this.cbPO_CPriceType.DisplayMember = "";
            this.cbPO_CPriceType.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbPO_CPriceType.IsFouse = false;
            this.cbPO_CPriceType.Location = new System.Drawing.Point(52, 24);
            this.cbPO_CPriceType.Name = "cbPO_CPriceType";
            this.cbPO_CPriceType.SelectIndex = -1;
            this.cbPO_CPriceType.ShowText = "";
            this.cbPO_CPriceType.Size = new System.Drawing.Size(90, 25);
            this.cbPO_CPriceType.TabIndex = 57;
            this.cbPO_CPriceType.Value = null;
            this.cbPO_CPriceType.ValueMember = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(149, 30);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(29, 12);
            this.label12.TabIndex = 11;
            this.label12.Text = "连续";
            // 
            // nudPO_AgainPoint
            // 
            this.nudPO_AgainPoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nudPO_AgainPoint.Controls.Add(this.txtAgainPoint);
            this.nudPO_AgainPoint.Enabled = false;
            this.nudPO_AgainPoint.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.nudPO_AgainPoint.Location = new System.Drawing.Point(251, 186);
            this.nudPO_AgainPoint.MaxValue = 99999D;
            this.nudPO_AgainPoint.MinValue = 1D;
            this.nudPO_AgainPoint.Name = "nudPO_AgainPoint";
            this.nudPO_AgainPoint.Size = new System.Drawing.Size(80, 25);
            this.nudPO_AgainPoint.TabIndex = 53;
            this.nudPO_AgainPoint.TextChangeValidate = true;
            this.nudPO_AgainPoint.Tick = 1D;
            this.nudPO_AgainPoint.ValueText = "1";
            this.nudPO_AgainPoint.Visible = false;
            // 
            // txtAgainPoint
            // 
            this.txtAgainPoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAgainPoint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtAgainPoint.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAgainPoint.Font = new System.Drawing.Font("宋体", 12F);
            this.txtAgainPoint.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtAgainPoint.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtAgainPoint.Location = new System.Drawing.Point(5, 3);
            this.txtAgainPoint.Name = "txtAgainPoint";
            this.txtAgainPoint.Size = new System.Drawing.Size(0, 19);
            this.txtAgainPoint.TabIndex = 0;
            this.txtAgainPoint.Text = "1";
            this.txtAgainPoint.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(260, 30);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(17, 12);
            this.label11.TabIndex = 13;
            this.label11.Text = "笔";
            // 
            // nudPO_CancelTime
            // 
            this.nudPO_CancelTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nudPO_CancelTime.Controls.Add(this.txtCancelTime);
            this.nudPO_CancelTime.Enabled = false;
            this.nudPO_CancelTime.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.nudPO_CancelTime.Location = new System.Drawing.Point(75, 155);
            this.nudPO_CancelTime.MaxValue = 99999D;
            this.nudPO_CancelTime.MinValue = 1D;
            this.nudPO_CancelTime.Name = "nudPO_CancelTime";
            this.nudPO_CancelTime.Size = new System.Drawing.Size(80, 25);
            this.nudPO_CancelTime.TabIndex = 52;
            this.nudPO_CancelTime.TextChangeValidate = true;
            this.nudPO_CancelTime.Tick = 1D;
            this.nudPO_CancelTime.ValueText = "1";
            // 
            // txtCancelTime
            // 
            this.txtCancelTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCancelTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtCancelTime.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCancelTime.Font = new System.Drawing.Font("宋体", 12F);
            this.txtCancelTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtCancelTime.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtCancelTime.Location = new System.Drawing.Point(5, 3);
            this.txtCancelTime.Name = "txtCancelTime";
            this.txtCancelTime.Size = new System.Drawing.Size(0, 19);
            this.txtCancelTime.TabIndex = 0;
            this.txtCancelTime.Text = "1";
            this.txtCancelTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.Location = new System.Drawing.Point(50, 68);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(53, 12);
            this.labelTime.TabIndex = 20;
            this.labelTime.Text = "时间到达";
            // 
            // nudPO_CContinuous
            // 
            this.nudPO_CContinuous.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.nudPO_CContinuous.Controls.Add(this.txtContinuous);
            this.nudPO_CContinuous.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.nudPO_CContinuous.Location = new System.Drawing.Point(184, 24);
            this.nudPO_CContinuous.MaxValue = 999999D;
            this.nudPO_CContinuous.MinValue = 1D;
            this.nudPO_CContinuous.Name = "nudPO_CContinuous";
            this.nudPO_CContinuous.Size = new System.Drawing.Size(67, 25);
            this.nudPO_CContinuous.TabIndex = 50;
            this.nudPO_CContinuous.TextChangeValidate = true;
            this.nudPO_CContinuous.Tick = 1D;
            this.nudPO_CContinuous.ValueText = "1";
            // 
            // txtContinuous
            // 
            this.txtContinuous.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtContinuous.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.txtContinuous.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtContinuous.Font = new System.Drawing.Font("宋体", 12F);
            this.txtContinuous.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.txtContinuous.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtContinuous.Location = new System.Drawing.Point(5, 3);
            this.txtContinuous.Name = "txtContinuous";
            this.txtContinuous.Size = new System.Drawing.Size(0, 19);
            this.txtContinuous.TabIndex = 0;
            this.txtContinuous.Text = "1";
            this.txtContinuous.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelHand
            // 
            this.labelHand.AutoSize = true;
            this.labelHand.Location = new System.Drawing.Point(50, 109);
            this.labelHand.Name = "labelHand";
            this.labelHand.Size = new System.Drawing.Size(89, 12);
            this.labelHand.TabIndex = 22;
            this.labelHand.Text = "预埋，手动发出";
            // 
            // cbPO_EnabledAP
            // 
            this.cbPO_EnabledAP.AutoSize = true;
            this.cbPO_EnabledAP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPO_EnabledAP.Checked = false;
            this.cbPO_EnabledAP.Enabled = false;
            this.cbPO_EnabledAP.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.cbPO_EnabledAP.Location = new System.Drawing.Point(21, 188);
            this.cbPO_EnabledAP.Name = "cbPO_EnabledAP";
            this.cbPO_EnabledAP.ShowText = "重新下单价格与首次下单价格不得超过";
            this.cbPO_EnabledAP.Size = new System.Drawing.Size(238, 20);
            this.cbPO_EnabledAP.TabIndex = 45;
            this.cbPO_EnabledAP.Visible = false;
            // 
            // lbl1
            // 
            this.lbl1.AutoSize = true;
            this.lbl1.Enabled = false;
            this.lbl1.Location = new System.Drawing.Point(165, 161);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(101, 12);
            this.lbl1.TabIndex = 25;
            this.lbl1.Text = "秒内未成交则撤单";
            // 
            // cbPO_EnabledCancel
            // 
            this.cbPO_EnabledCancel.AutoSize = true;
            this.cbPO_EnabledCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPO_EnabledCancel.Checked = false;
            this.cbPO_EnabledCancel.Enabled = false;
            this.cbPO_EnabledCancel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.cbPO_EnabledCancel.Location = new System.Drawing.Point(21, 156);
            this.cbPO_EnabledCancel.Name = "cbPO_EnabledCancel";
            this.cbPO_EnabledCancel.ShowText = "如果";
            this.cbPO_EnabledCancel.Size = new System.Drawing.Size(52, 20);
            this.cbPO_EnabledCancel.TabIndex = 46;
            // 
            // lbl2
            // 
            this.lbl2.AutoSize = true;
            this.lbl2.Enabled = false;
            this.lbl2.Location = new System.Drawing.Point(337, 192);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(41, 12);
            this.lbl2.TabIndex = 29;
            this.lbl2.Text = "个点位";
            this.lbl2.Visible = false;
            // 
            // rbPO_CTypeOpenExchange
            // 
            this.rbPO_CTypeOpenExchange.AutoSize = true;
            this.rbPO_CTypeOpenExchange.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.rbPO_CTypeOpenExchange.ButtonText = "交易所开盘时（白盘，夜盘第一次进入连续交易状态时）";
            this.rbPO_CTypeOpenExchange.Checked = true;
            this.rbPO_CTypeOpenExchange.IsFocus = false;
            this.rbPO_CTypeOpenExchange.Location = new System.Drawing.Point(270, 68);
            this.rbPO_CTypeOpenExchange.Name = "rbPO_CTypeOpenExchange";
            this.rbPO_CTypeOpenExchange.Size = new System.Drawing.Size(340, 20);
            this.rbPO_CTypeOpenExchange.TabIndex = 44;
            this.rbPO_CTypeOpenExchange.Visible = false;
            // 
            // cbPO_AgainInsert
            // 
            this.cbPO_AgainInsert.AutoSize = true;
            this.cbPO_AgainInsert.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPO_AgainInsert.Checked = false;
            this.cbPO_AgainInsert.Enabled = false;
            this.cbPO_AgainInsert.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.cbPO_AgainInsert.Location = new System.Drawing.Point(290, 157);
            this.cbPO_AgainInsert.Name = "cbPO_AgainInsert";
            this.cbPO_AgainInsert.ShowText = "并重新下单";
            this.cbPO_AgainInsert.Size = new System.Drawing.Size(89, 20);
            this.cbPO_AgainInsert.TabIndex = 42;
            // 
            // rbPO_CTypeCallAuction
            // 
            this.rbPO_CTypeCallAuction.AutoSize = true;
            this.rbPO_CTypeCallAuction.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.rbPO_CTypeCallAuction.ButtonText = "集合竞价时";
            this.rbPO_CTypeCallAuction.Checked = true;
            this.rbPO_CTypeCallAuction.IsFocus = false;
            this.rbPO_CTypeCallAuction.Location = new System.Drawing.Point(270, 105);
            this.rbPO_CTypeCallAuction.Name = "rbPO_CTypeCallAuction";
            this.rbPO_CTypeCallAuction.Size = new System.Drawing.Size(93, 20);
            this.rbPO_CTypeCallAuction.TabIndex = 43;
            this.rbPO_CTypeCallAuction.Visible = false;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label17.ForeColor = System.Drawing.Color.Red;
            this.label17.Location = new System.Drawing.Point(27, 380);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(260, 17);
            this.label17.TabIndex = 61;
            this.label17.Text = "重启和断连后，本地未触发的条件预埋单会失效";
            // 
            // btnCancle
            // 
            this.btnCancle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancle.ButtonText = "取消";
            this.btnCancle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancle.Location = new System.Drawing.Point(345, 364);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(79, 25);
            this.btnCancle.TabIndex = 63;
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnConfirm.Location = new System.Drawing.Point(437, 363);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(79, 25);
            this.btnConfirm.TabIndex = 62;
            // 
            // lblShowTip
            // 
            this.lblShowTip.AutoSize = true;
            this.lblShowTip.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblShowTip.Font = new System.Drawing.Font("微软雅黑", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.lblShowTip.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.lblShowTip.Location = new System.Drawing.Point(27, 352);
            this.lblShowTip.Name = "lblShowTip";
            this.lblShowTip.Size = new System.Drawing.Size(104, 17);
            this.lblShowTip.TabIndex = 64;
            this.lblShowTip.Text = "止损止盈风险提示";
            // 
            // KnSetCondition
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(555, 440);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(555, 440);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(555, 440);
            this.Name = "KnSetCondition";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "条件预埋单设置";
            this.Load += new System.EventHandler(this.KnSetCondition_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.gbInfomation.ResumeLayout(false);
            this.gbInfomation.PerformLayout();
            this.nudVolume.ResumeLayout(false);
            this.nudVolume.PerformLayout();
            this.gbCondition.ResumeLayout(false);
            this.gbCondition.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.nudPO_AgainPoint.ResumeLayout(false);
            this.nudPO_AgainPoint.PerformLayout();
            this.nudPO_CancelTime.ResumeLayout(false);
            this.nudPO_CancelTime.PerformLayout();
            this.nudPO_CContinuous.ResumeLayout(false);
            this.nudPO_CContinuous.PerformLayout();
            this.ResumeLayout(false);

        }

        private TorriBex.KnUserGroupBox.KnUserGroupBox gbInfomation;
        private TorriBex.KnUserDropDown.KnUserDropDown cbMessagePriceType;
        private TorriBex.KnUserDropDown.KnUserDropDown cbOpenClose;
        private TorriBex.KnUserDropDown.KnUserDropDown cbDirection;
        private System.Windows.Forms.Label lblInstrument;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblUserID;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbCondition;
        private TorriBex.KnUserTimeEdit.KnDateEdit dateEdit;
        private TorriBex.KnUserDropDown.KnUserDropDown cbPO_CComparType;
        private System.Windows.Forms.Panel panel1;
        private TorriBex.KnRadioButton.KnRadioButton rbPO_CTypeByHand;
        private TorriBex.KnRadioButton.KnRadioButton rbPO_CTypeContinuous;
        private TorriBex.KnRadioButton.KnRadioButton rbPO_CTypeTime;
        private TorriBex.KnUserDropDown.KnUserDropDown cbPO_CPriceType;
        private System.Windows.Forms.Label label12;
        private TorriBex.KnNumberUpDown.KnNumberUpDown nudPO_AgainPoint;
        private TorriBex.KnTextBox.KnOriginalText txtAgainPoint;
        private System.Windows.Forms.Label label11;
        private TorriBex.KnNumberUpDown.KnNumberUpDown nudPO_CancelTime;
        private TorriBex.KnTextBox.KnOriginalText txtCancelTime;
        private System.Windows.Forms.Label labelTime;
        private TorriBex.KnNumberUpDown.KnNumberUpDown nudPO_CContinuous;
        private TorriBex.KnTextBox.KnOriginalText txtContinuous;
        private System.Windows.Forms.Label labelHand;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbPO_EnabledAP;
        private System.Windows.Forms.Label lbl1;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbPO_EnabledCancel;
        private System.Windows.Forms.Label lbl2;
        private TorriBex.KnRadioButton.KnRadioButton rbPO_CTypeOpenExchange;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbPO_AgainInsert;
        private TorriBex.KnRadioButton.KnRadioButton rbPO_CTypeCallAuction;
        private System.Windows.Forms.Label label17;
        private TorriBex.KnButton.KnButton btnCancle;
        private TorriBex.KnButton.KnButton btnConfirm;
        private System.Windows.Forms.Label lblShowTip;
        private TorriBex.KnNumberUpDown.KnNumberUpDown nudPO_CPrice;
        private TorriBex.KnNumberUpDown.KnNumberUpDown nudOverPoint;
        private TorriBex.KnNumberUpDown.KnNumberUpDown nudVolume;
        private TorriBex.KnTextBox.KnOriginalText txtVolume;
    }
}
