using TorriBex.KNGrid;

namespace KNMarketGrid
{
    partial class KnSetMarketGridStyle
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRowHeight = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.btnContentFont = new TorriBex.KnButton.KnButton();
            this.ContentBackcolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.ContentForecolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtHeaderHeight = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.btnHeaderFont = new TorriBex.KnButton.KnButton();
            this.label1 = new System.Windows.Forms.Label();
            this.HeaderForecolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.HeaderBackcolorEdit = new TorriBex.KnColorDialog.KnColorDialog();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.editChangeColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editEqualityColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editDownColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.label13 = new System.Windows.Forms.Label();
            this.editUpColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.pnlGridShow = new System.Windows.Forms.Panel();
            this.gbTitle = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.checkOddEven = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.editOddRowColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editEvenRowColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.label8 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cbFocuseRectangleColor = new TorriBex.KnRadioButton.KnRadioButton();
            this.cbFocuseBackColor = new TorriBex.KnRadioButton.KnRadioButton();
            this.editFocuseRowRectangleColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.editFocuseRowBackColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.checkUseReseau = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.editTitleLineColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.checkUseTitleLine = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.editReseauColor = new TorriBex.KnColorDialog.KnColorDialog();
            this.label14 = new System.Windows.Forms.Label();
            this.btnCancel = new TorriBex.KnButton.KnButton();
            this.btnConfirm = new TorriBex.KnButton.KnButton();
            this.btnRecover = new TorriBex.KnButton.KnButton();
            this.devideLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.gbContent = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.gbOddEven = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.gbFocuse = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.gbChange = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.gbReseau = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.pnlMain.SuspendLayout();
            this.gbTitle.SuspendLayout();
            this.gbContent.SuspendLayout();
            this.gbOddEven.SuspendLayout();
            this.gbFocuse.SuspendLayout();
            this.gbChange.SuspendLayout();
            this.gbReseau.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.gbContent);
            this.pnlMain.Controls.Add(this.gbOddEven);
            this.pnlMain.Controls.Add(this.gbChange);
            this.pnlMain.Controls.Add(this.gbTitle);
            this.pnlMain.Controls.Add(this.gbFocuse);
            this.pnlMain.Controls.Add(this.gbReseau);
            this.pnlMain.Controls.Add(this.devideLine);
            this.pnlMain.Controls.Add(this.btnRecover);
            this.pnlMain.Controls.Add(this.pnlGridShow);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Size = new System.Drawing.Size(603, 533);
            // 
            // txtRowHeight
            // 
            this.txtRowHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtRowHeight.ForeColor = System.Drawing.Color.Black;
            this.txtRowHeight.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtRowHeight.IsFouse = false;
            this.txtRowHeight.IsShowBorder = true;
            this.txtRowHeight.Location = new System.Drawing.Point(72, 117);
            this.txtRowHeight.Name = "txtRowHeight";
            this.txtRowHeight.PassWordChar = '\0';
            this.txtRowHeight.ReadOnly = false;
            this.txtRowHeight.ShowText = "";
            this.txtRowHeight.Size = new System.Drawing.Size(50, 24);
            this.txtRowHeight.TabIndex = 38;
            this.txtRowHeight.WaterText = "";
            this.txtRowHeight.WaterTextShow = false;
            // 
            // btnContentFont
            // 
            this.btnContentFont.AutoHeight = false;
            this.btnContentFont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnContentFont.ButtonText = "字体";
            this.btnContentFont.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnContentFont.Location = new System.Drawing.Point(7, 20);
            this.btnContentFont.Name = "btnContentFont";
            this.btnContentFont.Size = new System.Drawing.Size(124, 35);
            this.btnContentFont.TabIndex = 37;
            // 
            // ContentBackcolorEdit
            // 
            this.ContentBackcolorEdit.BackColor = System.Drawing.Color.White;
            this.ContentBackcolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ContentBackcolorEdit.Location = new System.Drawing.Point(72, 61);
            this.ContentBackcolorEdit.Name = "ContentBackcolorEdit";
            this.ContentBackcolorEdit.SelectColor = System.Drawing.Color.White;
            this.ContentBackcolorEdit.Size = new System.Drawing.Size(50, 20);
            this.ContentBackcolorEdit.TabIndex = 15;
            // 
            // ContentForecolorEdit
            // 
            this.ContentForecolorEdit.BackColor = System.Drawing.Color.White;
            this.ContentForecolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ContentForecolorEdit.Location = new System.Drawing.Point(72, 89);
            this.ContentForecolorEdit.Name = "ContentForecolorEdit";
            this.ContentForecolorEdit.SelectColor = System.Drawing.Color.White;
            this.ContentForecolorEdit.Size = new System.Drawing.Size(50, 20);
            this.ContentForecolorEdit.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 124);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 9;
            this.label6.Text = "单行高度";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "背景颜色";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 94);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "字体颜色";
            // 
            // txtHeaderHeight
            // 
            this.txtHeaderHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtHeaderHeight.ForeColor = System.Drawing.Color.Black;
            this.txtHeaderHeight.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtHeaderHeight.IsFouse = false;
            this.txtHeaderHeight.IsShowBorder = true;
            this.txtHeaderHeight.Location = new System.Drawing.Point(75, 117);
            this.txtHeaderHeight.Name = "txtHeaderHeight";
            this.txtHeaderHeight.PassWordChar = '\0';
            this.txtHeaderHeight.ReadOnly = false;
            this.txtHeaderHeight.ShowText = "";
            this.txtHeaderHeight.Size = new System.Drawing.Size(50, 24);
            this.txtHeaderHeight.TabIndex = 37;
            this.txtHeaderHeight.WaterText = "";
            this.txtHeaderHeight.WaterTextShow = false;
            // 
            // btnHeaderFont
            // 
            this.btnHeaderFont.AutoHeight = false;
            this.btnHeaderFont.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnHeaderFont.ButtonText = "字体";
            this.btnHeaderFont.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnHeaderFont.Location = new System.Drawing.Point(6, 20);
            this.btnHeaderFont.Name = "btnHeaderFont";
            this.btnHeaderFont.Size = new System.Drawing.Size(124, 35);
            this.btnHeaderFont.TabIndex = 36;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 124);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "列头高度";
            // 
            // HeaderForecolorEdit
            // 
            this.HeaderForecolorEdit.BackColor = System.Drawing.Color.White;
            this.HeaderForecolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.HeaderForecolorEdit.Location = new System.Drawing.Point(75, 89);
            this.HeaderForecolorEdit.Name = "HeaderForecolorEdit";
            this.HeaderForecolorEdit.SelectColor = System.Drawing.Color.White;
            this.HeaderForecolorEdit.Size = new System.Drawing.Size(50, 20);
            this.HeaderForecolorEdit.TabIndex = 12;
            // 
            // HeaderBackcolorEdit
            // 
            this.HeaderBackcolorEdit.BackColor = System.Drawing.Color.White;
            this.HeaderBackcolorEdit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.HeaderBackcolorEdit.Location = new System.Drawing.Point(75, 61);
            this.HeaderBackcolorEdit.Name = "HeaderBackcolorEdit";
            this.HeaderBackcolorEdit.SelectColor = System.Drawing.Color.White;
            this.HeaderBackcolorEdit.Size = new System.Drawing.Size(50, 20);
            this.HeaderBackcolorEdit.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "背景颜色";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "字体颜色";
            // 
            // editChangeColor
            // 
            this.editChangeColor.BackColor = System.Drawing.Color.White;
            this.editChangeColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editChangeColor.Location = new System.Drawing.Point(71, 89);
            this.editChangeColor.Name = "editChangeColor";
            this.editChangeColor.SelectColor = System.Drawing.Color.White;
            this.editChangeColor.Size = new System.Drawing.Size(50, 20);
            this.editChangeColor.TabIndex = 22;
            // 
            // editEqualityColor
            // 
            this.editEqualityColor.BackColor = System.Drawing.Color.White;
            this.editEqualityColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editEqualityColor.Location = new System.Drawing.Point(71, 63);
            this.editEqualityColor.Name = "editEqualityColor";
            this.editEqualityColor.SelectColor = System.Drawing.Color.White;
            this.editEqualityColor.Size = new System.Drawing.Size(50, 20);
            this.editEqualityColor.TabIndex = 23;
            // 
            // editDownColor
            // 
            this.editDownColor.BackColor = System.Drawing.Color.White;
            this.editDownColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editDownColor.Location = new System.Drawing.Point(71, 38);
            this.editDownColor.Name = "editDownColor";
            this.editDownColor.SelectColor = System.Drawing.Color.White;
            this.editDownColor.Size = new System.Drawing.Size(50, 20);
            this.editDownColor.TabIndex = 16;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(9, 67);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(41, 12);
            this.label13.TabIndex = 9;
            this.label13.Text = "相等色";
            // 
            // editUpColor
            // 
            this.editUpColor.BackColor = System.Drawing.Color.White;
            this.editUpColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editUpColor.Location = new System.Drawing.Point(71, 13);
            this.editUpColor.Name = "editUpColor";
            this.editUpColor.SelectColor = System.Drawing.Color.White;
            this.editUpColor.Size = new System.Drawing.Size(50, 20);
            this.editUpColor.TabIndex = 14;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(9, 92);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 2;
            this.label9.Text = "变动色";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(9, 43);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 1;
            this.label10.Text = "下跌色";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(9, 19);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "上涨色";
            // 
            // pnlGridShow
            // 
            this.pnlGridShow.Location = new System.Drawing.Point(10, 12);
            this.pnlGridShow.Name = "pnlGridShow";
            this.pnlGridShow.Size = new System.Drawing.Size(295, 450);
            this.pnlGridShow.TabIndex = 21;
            // 
            // gbTitle
            // 
            this.gbTitle.Controls.Add(this.txtHeaderHeight);
            this.gbTitle.Controls.Add(this.btnHeaderFont);
            this.gbTitle.Controls.Add(this.label2);
            this.gbTitle.Controls.Add(this.label1);
            this.gbTitle.Controls.Add(this.label3);
            this.gbTitle.Controls.Add(this.HeaderForecolorEdit);
            this.gbTitle.Controls.Add(this.HeaderBackcolorEdit);
            this.gbTitle.GroupName = "标题设定";
            this.gbTitle.IsBorderDrawDoubleLine = false;
            this.gbTitle.IsRounderRegion = false;
            this.gbTitle.Location = new System.Drawing.Point(315, 12);
            this.gbTitle.Name = "gbTitle";
            this.gbTitle.Size = new System.Drawing.Size(136, 150);
            this.gbTitle.TabIndex = 37;
            // 
            // checkOddEven
            // 
            this.checkOddEven.AutoSize = true;
            this.checkOddEven.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.checkOddEven.Checked = false;
            this.checkOddEven.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.checkOddEven.Location = new System.Drawing.Point(11, 23);
            this.checkOddEven.Name = "checkOddEven";
            this.checkOddEven.ShowText = "启用奇偶行变色";
            this.checkOddEven.Size = new System.Drawing.Size(114, 20);
            this.checkOddEven.TabIndex = 3;
            // 
            // editOddRowColor
            // 
            this.editOddRowColor.BackColor = System.Drawing.Color.White;
            this.editOddRowColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editOddRowColor.Location = new System.Drawing.Point(76, 54);
            this.editOddRowColor.Name = "editOddRowColor";
            this.editOddRowColor.SelectColor = System.Drawing.Color.White;
            this.editOddRowColor.Size = new System.Drawing.Size(50, 20);
            this.editOddRowColor.TabIndex = 18;
            // 
            // editEvenRowColor
            // 
            this.editEvenRowColor.BackColor = System.Drawing.Color.White;
            this.editEvenRowColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editEvenRowColor.Location = new System.Drawing.Point(76, 84);
            this.editEvenRowColor.Name = "editEvenRowColor";
            this.editEvenRowColor.SelectColor = System.Drawing.Color.White;
            this.editEvenRowColor.Size = new System.Drawing.Size(50, 20);
            this.editEvenRowColor.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 88);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "偶行背景色";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(9, 58);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 0;
            this.label12.Text = "奇行背景色";
            // 
            // cbFocuseRectangleColor
            // 
            this.cbFocuseRectangleColor.AutoSize = true;
            this.cbFocuseRectangleColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbFocuseRectangleColor.ButtonText = "焦点行方框颜色";
            this.cbFocuseRectangleColor.Checked = false;
            this.cbFocuseRectangleColor.IsFocus = false;
            this.cbFocuseRectangleColor.Location = new System.Drawing.Point(11, 45);
            this.cbFocuseRectangleColor.Name = "cbFocuseRectangleColor";
            this.cbFocuseRectangleColor.Size = new System.Drawing.Size(118, 20);
            this.cbFocuseRectangleColor.TabIndex = 26;
            // 
            // cbFocuseBackColor
            // 
            this.cbFocuseBackColor.AutoSize = true;
            this.cbFocuseBackColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbFocuseBackColor.ButtonText = "焦点行背景色";
            this.cbFocuseBackColor.Checked = false;
            this.cbFocuseBackColor.IsFocus = false;
            this.cbFocuseBackColor.Location = new System.Drawing.Point(11, 19);
            this.cbFocuseBackColor.Name = "cbFocuseBackColor";
            this.cbFocuseBackColor.Size = new System.Drawing.Size(106, 20);
            this.cbFocuseBackColor.TabIndex = 25;
            // 
            // editFocuseRowRectangleColor
            // 
            this.editFocuseRowRectangleColor.BackColor = System.Drawing.Color.White;
            this.editFocuseRowRectangleColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editFocuseRowRectangleColor.Location = new System.Drawing.Point(132, 45);
            this.editFocuseRowRectangleColor.Name = "editFocuseRowRectangleColor";
            this.editFocuseRowRectangleColor.SelectColor = System.Drawing.Color.White;
            this.editFocuseRowRectangleColor.Size = new System.Drawing.Size(50, 20);
            this.editFocuseRowRectangleColor.TabIndex = 20;
            // 
            // editFocuseRowBackColor
            // 
            this.editFocuseRowBackColor.BackColor = System.Drawing.Color.White;
            this.editFocuseRowBackColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editFocuseRowBackColor.Location = new System.Drawing.Point(132, 18);
            this.editFocuseRowBackColor.Name = "editFocuseRowBackColor";
            this.editFocuseRowBackColor.SelectColor = System.Drawing.Color.White;
            this.editFocuseRowBackColor.Size = new System.Drawing.Size(50, 20);
            this.editFocuseRowBackColor.TabIndex = 21;
            // 
            // checkUseReseau
            // 
            this.checkUseReseau.AutoSize = true;
            this.checkUseReseau.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.checkUseReseau.Checked = false;
            this.checkUseReseau.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.checkUseReseau.Location = new System.Drawing.Point(17, 21);
            this.checkUseReseau.Name = "checkUseReseau";
            this.checkUseReseau.ShowText = "启用网格";
            this.checkUseReseau.Size = new System.Drawing.Size(77, 20);
            this.checkUseReseau.TabIndex = 4;
            // 
            // editTitleLineColor
            // 
            this.editTitleLineColor.BackColor = System.Drawing.Color.White;
            this.editTitleLineColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editTitleLineColor.Location = new System.Drawing.Point(213, 46);
            this.editTitleLineColor.Name = "editTitleLineColor";
            this.editTitleLineColor.SelectColor = System.Drawing.Color.White;
            this.editTitleLineColor.Size = new System.Drawing.Size(50, 20);
            this.editTitleLineColor.TabIndex = 29;
            // 
            // checkUseTitleLine
            // 
            this.checkUseTitleLine.AutoSize = true;
            this.checkUseTitleLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.checkUseTitleLine.Checked = false;
            this.checkUseTitleLine.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.checkUseTitleLine.Location = new System.Drawing.Point(154, 19);
            this.checkUseTitleLine.Name = "checkUseTitleLine";
            this.checkUseTitleLine.ShowText = "启用标题下横线";
            this.checkUseTitleLine.Size = new System.Drawing.Size(114, 20);
            this.checkUseTitleLine.TabIndex = 5;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(154, 50);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 12);
            this.label16.TabIndex = 28;
            this.label16.Text = "横线颜色";
            // 
            // editReseauColor
            // 
            this.editReseauColor.BackColor = System.Drawing.Color.White;
            this.editReseauColor.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.editReseauColor.Location = new System.Drawing.Point(78, 46);
            this.editReseauColor.Name = "editReseauColor";
            this.editReseauColor.SelectColor = System.Drawing.Color.White;
            this.editReseauColor.Size = new System.Drawing.Size(50, 20);
            this.editReseauColor.TabIndex = 19;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(14, 51);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 10;
            this.label14.Text = "网格颜色";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancel.ButtonText = "取消";
            this.btnCancel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(491, 492);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 25);
            this.btnCancel.TabIndex = 36;
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnConfirm.Location = new System.Drawing.Point(388, 492);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(88, 25);
            this.btnConfirm.TabIndex = 35;
            // 
            // btnRecover
            // 
            this.btnRecover.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRecover.ButtonText = "恢复初始设置";
            this.btnRecover.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnRecover.Location = new System.Drawing.Point(19, 492);
            this.btnRecover.Name = "btnRecover";
            this.btnRecover.Size = new System.Drawing.Size(108, 25);
            this.btnRecover.TabIndex = 37;
            // 
            // devideLine
            // 
            this.devideLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.devideLine.IsDoubleLine = true;
            this.devideLine.IsHorizon = true;
            this.devideLine.Location = new System.Drawing.Point(3, 478);
            this.devideLine.Name = "devideLine";
            this.devideLine.Size = new System.Drawing.Size(603, 2);
            this.devideLine.TabIndex = 38;
            // 
            // gbContent
            // 
            this.gbContent.Controls.Add(this.txtRowHeight);
            this.gbContent.Controls.Add(this.btnContentFont);
            this.gbContent.Controls.Add(this.label5);
            this.gbContent.Controls.Add(this.ContentBackcolorEdit);
            this.gbContent.Controls.Add(this.label4);
            this.gbContent.Controls.Add(this.ContentForecolorEdit);
            this.gbContent.Controls.Add(this.label6);
            this.gbContent.GroupName = "内容设定";
            this.gbContent.IsBorderDrawDoubleLine = false;
            this.gbContent.IsRounderRegion = false;
            this.gbContent.Location = new System.Drawing.Point(457, 12);
            this.gbContent.Name = "gbContent";
            this.gbContent.Size = new System.Drawing.Size(136, 150);
            this.gbContent.TabIndex = 0;
            // 
            // gbOddEven
            // 
            this.gbOddEven.Controls.Add(this.checkOddEven);
            this.gbOddEven.Controls.Add(this.editOddRowColor);
            this.gbOddEven.Controls.Add(this.label12);
            this.gbOddEven.Controls.Add(this.editEvenRowColor);
            this.gbOddEven.Controls.Add(this.label8);
            this.gbOddEven.GroupName = "奇偶行设定";
            this.gbOddEven.IsBorderDrawDoubleLine = false;
            this.gbOddEven.IsRounderRegion = false;
            this.gbOddEven.Location = new System.Drawing.Point(315, 172);
            this.gbOddEven.Name = "gbOddEven";
            this.gbOddEven.Size = new System.Drawing.Size(136, 120);
            this.gbOddEven.TabIndex = 1;
            // 
            // gbFocuse
            // 
            this.gbFocuse.Controls.Add(this.cbFocuseRectangleColor);
            this.gbFocuse.Controls.Add(this.cbFocuseBackColor);
            this.gbFocuse.Controls.Add(this.editFocuseRowBackColor);
            this.gbFocuse.Controls.Add(this.editFocuseRowRectangleColor);
            this.gbFocuse.GroupName = "焦点行样式选择";
            this.gbFocuse.IsBorderDrawDoubleLine = false;
            this.gbFocuse.IsRounderRegion = false;
            this.gbFocuse.Location = new System.Drawing.Point(315, 299);
            this.gbFocuse.Name = "gbFocuse";
            this.gbFocuse.Size = new System.Drawing.Size(278, 76);
            this.gbFocuse.TabIndex = 1;
            // 
            // gbChange
            // 
            this.gbChange.Controls.Add(this.editChangeColor);
            this.gbChange.Controls.Add(this.label11);
            this.gbChange.Controls.Add(this.editEqualityColor);
            this.gbChange.Controls.Add(this.label10);
            this.gbChange.Controls.Add(this.editDownColor);
            this.gbChange.Controls.Add(this.label9);
            this.gbChange.Controls.Add(this.label13);
            this.gbChange.Controls.Add(this.editUpColor);
            this.gbChange.GroupName = "变动色";
            this.gbChange.IsBorderDrawDoubleLine = false;
            this.gbChange.IsRounderRegion = false;
            this.gbChange.Location = new System.Drawing.Point(457, 172);
            this.gbChange.Name = "gbChange";
            this.gbChange.Size = new System.Drawing.Size(136, 120);
            this.gbChange.TabIndex = 1;
            // 
            // gbReseau
            // 
            this.gbReseau.Controls.Add(this.checkUseReseau);
            this.gbReseau.Controls.Add(this.editTitleLineColor);
            this.gbReseau.Controls.Add(this.label14);
            this.gbReseau.Controls.Add(this.checkUseTitleLine);
            this.gbReseau.Controls.Add(this.editReseauColor);
            this.gbReseau.Controls.Add(this.label16);
            this.gbReseau.GroupName = "网格设定";
            this.gbReseau.IsBorderDrawDoubleLine = false;
            this.gbReseau.IsRounderRegion = false;
            this.gbReseau.Location = new System.Drawing.Point(315, 384);
            this.gbReseau.Name = "gbReseau";
            this.gbReseau.Size = new System.Drawing.Size(278, 78);
            this.gbReseau.TabIndex = 1;
            // 
            // KnSetMarketGridStyle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(609, 560);
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(609, 560);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(609, 560);
            this.Name = "KnSetMarketGridStyle";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.KnSetMarketGridStyle_Load);
            this.pnlMain.ResumeLayout(false);
            this.gbTitle.ResumeLayout(false);
            this.gbTitle.PerformLayout();
            this.gbContent.ResumeLayout(false);
            this.gbContent.PerformLayout();
            this.gbOddEven.ResumeLayout(false);
            this.gbOddEven.PerformLayout();
            this.gbFocuse.ResumeLayout(false);
            this.gbFocuse.PerformLayout();
            this.gbChange.ResumeLayout(false);
            this.gbChange.PerformLayout();
            this.gbReseau.ResumeLayout(false);
            this.gbReseau.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private TorriBex.KnColorDialog.KnColorDialog HeaderForecolorEdit;
        private TorriBex.KnColorDialog.KnColorDialog HeaderBackcolorEdit;
        private TorriBex.KnColorDialog.KnColorDialog ContentBackcolorEdit;
        private TorriBex.KnColorDialog.KnColorDialog editUpColor;
        private TorriBex.KnColorDialog.KnColorDialog ContentForecolorEdit;
        private TorriBex.KnColorDialog.KnColorDialog editReseauColor;
        private TorriBex.KnColorDialog.KnColorDialog editOddRowColor;
        private TorriBex.KnColorDialog.KnColorDialog editDownColor;
        private TorriBex.KnColorDialog.KnColorDialog editEvenRowColor;
        private TorriBex.KnColorDialog.KnColorDialog editChangeColor;
        private TorriBex.KnColorDialog.KnColorDialog editEqualityColor;
        private TorriBex.KnColorDialog.KnColorDialog editFocuseRowBackColor;
        private TorriBex.KnColorDialog.KnColorDialog editFocuseRowRectangleColor;
        private TorriBex.KnColorDialog.KnColorDialog editTitleLineColor;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel pnlGridShow;
        private TorriBex.KnRadioButton.KnRadioButton cbFocuseRectangleColor;
        private TorriBex.KnRadioButton.KnRadioButton cbFocuseBackColor;
        private TorriBex.KnButton.KnButton btnCancel;
        private TorriBex.KnButton.KnButton btnConfirm;
        private TorriBex.KnUserCheckBox.KnUserCheckBox checkOddEven;
        private TorriBex.KnUserCheckBox.KnUserCheckBox checkUseReseau;
        private TorriBex.KnUserCheckBox.KnUserCheckBox checkUseTitleLine;
        private TorriBex.KnButton.KnButton btnHeaderFont;
        private TorriBex.KnButton.KnButton btnContentFont;
        private TorriBex.KnButton.KnButton btnRecover;
        private System.Windows.Forms.Label label16;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLine;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHeaderHeight;
        private TorriBex.KnUserTextBox.KnUserTextBox txtRowHeight;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbTitle;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbReseau;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbChange;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbFocuse;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbOddEven;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbContent;
    }
}
