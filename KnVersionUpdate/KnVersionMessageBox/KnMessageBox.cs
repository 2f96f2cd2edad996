/*
 * A fixed-size modal message box built on KnFrameForm, with a panel that paints an icon and the
 * message text, and up to three custom buttons. KnMessageShow constructs it and calls IniView to
 * set the style, text, title, button set and icon, then calls ShowDialog. The Load handler then
 * sizes the window from the measured text, centres the visible buttons, and wires the click and
 * paint handlers, so IniView must come before the form is shown. Buttons count from the right:
 * button1 is rightmost and button3 leftmost. Each click handler turns its button and the current
 * button set into a DialogResult and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace KnVersionUpdate.KnVersionMessageBox
{
    public class KnMessageBox : KnFrameForm
    {
        private Panel pnlShow;
        private KnVersionButton button1;
        private KnVersionButton button2;
        private KnVersionButton button3;

        public KnMessageBox()
        {
            this.InitializeComponent();

            // Near and Center place the text left-aligned and vertically centred inside the
            // rectangle that DrawImage gives it.
            this.stringFormat.Alignment = StringAlignment.Near;
            this.stringFormat.LineAlignment = StringAlignment.Center;
        }

        #region 样式/新增方法

        private KnMessageBoxStyle style = new KnMessageBoxStyle();
        private string showText = string.Empty;
        private MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
        /// <summary>
        /// Pixel gap between adjacent buttons, used by SetButtonLocation.
        /// </summary>
        private int buttonMargin = 6;
        private MessageBoxIcon icon = MessageBoxIcon.Asterisk;
        private StringFormat stringFormat = new StringFormat();

        public void IniView(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Styling runs first, so frame, panel and button styles are in place before the labels
            // and visibility are set.
            this.SetStyle();

            this.showText = text;
            this.Text = title;
            this.buttons = buttons;
            this.icon = icon;
            this.SetButtonShow();
        }

        #endregion

        #region 事件及初始设置

        private void KnMessageBox_Load(object sender, EventArgs e)
        {
            // Sizing comes before SetButtonLocation because the centring reads pnlMain.Width.
            this.SetClientSize();
            this.SetButtonLocation();

            this.button1.OnButtonMouseClick += new KnVersionButton.ButtonMouseClick(this.button1_OnButtonMouseClick);
            this.button2.OnButtonMouseClick += new KnVersionButton.ButtonMouseClick(this.button2_OnButtonMouseClick);
            this.button3.OnButtonMouseClick += new KnVersionButton.ButtonMouseClick(this.button3_OnButtonMouseClick);

            // The panel paints no icon or text until this handler is attached.
            this.pnlShow.Paint += new PaintEventHandler(pnlShow_Paint);
        }


        private void SetStyle()
        {
            this.SetFrameStyle(this.style.frameStyle);
            this.pnlShow.BackColor = this.style.PanelBackColor;

            this.button3.SetButtonStyle(this.style.buttonStyle);
            this.button2.SetButtonStyle(this.style.buttonStyle);
            this.button1.SetButtonStyle(this.style.buttonStyle);
        }

        /// <summary>
        /// 设置按钮显示
        /// </summary>
        private void SetButtonShow()
        {
            // With two buttons, button1 (rightmost) gets the negative or cancel label and button2
            // the positive one. A value not listed here leaves the designer's visibility and
            // labels.
            switch (this.buttons)
            {
                case MessageBoxButtons.OKCancel:
                    this.SetButtonVisible(true, true, false);
                    this.SetButtonText("取消", "确定", "");
                    break;

                case MessageBoxButtons.OK:
                    this.SetButtonVisible(true, false, false);
                    this.SetButtonText("确定", "", "");
                    break;

                case MessageBoxButtons.YesNo:
                    this.SetButtonVisible(true, true, false);
                    this.SetButtonText("否", "是", "");
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.SetButtonVisible(true, true, true);
                    this.SetButtonText("取消", "否", "是");
                    break;
                case MessageBoxButtons.RetryCancel:
                    this.SetButtonVisible(true, true, false);
                    this.SetButtonText("取消", "重试", "");
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    this.SetButtonVisible(true, true, true);
                    this.SetButtonText("忽略", "重试", "中止");
                    break;
            }
        }

        private void SetButtonVisible(bool visible1, bool visible2, bool visible3)
        {
            this.button1.Visible = visible1;
            this.button2.Visible = visible2;
            this.button3.Visible = visible3;
        }

        private void SetButtonLocation()
        {
            // Buttons are centred as a group inside pnlMain, and all widths are taken from
            // button1.Width. Only these three visibility patterns are handled; any other pattern
            // keeps the current positions.
            if (this.button3.Visible && this.button2.Visible && this.button1.Visible)
            {
                // Example with a pnlMain width of 343, buttons 58 wide and a margin of 6: the
                // start is (343 - 174 - 12) / 2 = 78, so button3 sits at x 78, button2 at 142 and
                // button1 at 206.
                this.button1.Location = new Point((this.pnlMain.Width - this.button1.Width * 3 - this.buttonMargin * 2) / 2 + this.button2.Width + this.buttonMargin + this.button3.Width + this.buttonMargin, this.button1.Location.Y);
                this.button2.Location = new Point((this.pnlMain.Width - this.button1.Width * 3 - this.buttonMargin * 2) / 2 + this.button2.Width + this.buttonMargin, this.button1.Location.Y);
                this.button3.Location = new Point((this.pnlMain.Width - this.button1.Width * 3 - this.buttonMargin * 2) / 2, this.button1.Location.Y);
            }
            else if (!this.button3.Visible && this.button2.Visible && this.button1.Visible)
            {
                // Same width example: (343 - 116 - 6) / 2 = 110, so button2 sits at x 110 and
                // button1 at 174.
                this.button1.Location = new Point((this.pnlMain.Width - this.button1.Width * 2 - this.buttonMargin) / 2 + this.button2.Width + this.buttonMargin, this.button1.Location.Y);
                this.button2.Location = new Point((this.pnlMain.Width - this.button1.Width * 2 - this.buttonMargin) / 2, this.button1.Location.Y);
            }
            else if (!this.button3.Visible && !this.button2.Visible && this.button1.Visible)
            {
                // A lone button sits at (343 - 58) / 2 = 142 in the same example.
                this.button1.Location = new Point((this.pnlMain.Width - this.button1.Width) / 2, this.button1.Location.Y);
            }
        }

        private void SetButtonText(string text1, string text2, string text3)
        {
            this.button1.ButtonText = text1;
            this.button2.ButtonText = text2;
            this.button3.ButtonText = text3;
        }

        private void SetClientSize()
        {
            Graphics graphics = this.CreateGraphics();
            bool isOver = false;
            // MeasureString without a layout width gives the text's single-line width. Setting
            // Maximum, Minimum and Size to the same value then stops the user from resizing the
            // box.
            int width = this.GetClientWidth((int)graphics.MeasureString(this.showText, this.style.MessageFont).Width, ref isOver);

            this.MaximumSize = new Size(width, isOver ? 200 : 180);
            this.MinimumSize = new Size(width, isOver ? 200 : 180);
            this.Size = new Size(width, isOver ? 200 : 180);
        }

        /// <summary>
        /// 计算大小
        /// </summary>
        private int GetClientWidth(int textWidth, ref bool isOverWidth)
        {
            // With the defaults (Margin 15, image 40), a text width of 250 gives 335, which is in
            // range, so the result is 351. A width of 100 gives 185, below 284, so the result is
            // 300. A width of 600 gives 685, so the result is 600. The result always lies between
            // MinWidth and MaxWidth.
            int width = textWidth + this.style.Margin * 3 + this.style.ImageRectangle.Width;
            if (width < this.style.MinWidth - 16)
            {
                return this.style.MinWidth;
            }
            else if (width > this.style.MaxWidth - 16)
            {
                return this.style.MaxWidth;
            }
            else
            {
                return width + 16;
            }
        }

        #endregion

        #region 画布

        private void pnlShow_Paint(object sender, PaintEventArgs e)
        {
            this.DrawImage(e.Graphics);
        }

        private void DrawImage(Graphics graphics)
        {
            // The Bitmap constructor throws ArgumentException on a zero dimension, so a collapsed
            // panel paints nothing.
            if (this.pnlShow.Width == 0 || this.pnlShow.Height == 0)
            {
                return;
            }

            // Everything is drawn off-screen and copied to the panel in one DrawImage call.
            Bitmap bitmap = new Bitmap(this.pnlShow.Width, this.pnlShow.Height);
            Graphics g = Graphics.FromImage(bitmap);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.Clear(this.style.PanelBackColor);

            // Width-1 and Height-1 keep the right and bottom border lines inside the bitmap.
            g.DrawRectangle(new Pen(this.style.PanelBorderColor), 0, 0, this.pnlShow.Width - 1, this.pnlShow.Height - 1);

            this.DrawIcon(g);

            SizeF sizeF = g.MeasureString(this.showText, this.style.MessageFont);

            // The text box starts at 2*Margin + image width (70 by default) and ends one Margin
            // short of the right edge. Text longer than the box wraps onto further lines and stays
            // vertically centred.
            g.DrawString(this.showText,
                         this.style.MessageFont,
                         new SolidBrush(this.style.PanelForeColor),
                         new Rectangle(
                             this.style.Margin + this.style.Margin + this.style.ImageRectangle.Width, 0,
                             this.pnlShow.Width - 2 * this.style.Margin - this.style.Margin - this.style.ImageRectangle.Width, this.pnlShow.Height),
                         this.stringFormat);

            graphics.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }

        private void DrawIcon(Graphics graphics)
        {
            // "information" also covers None and any value not listed. Error/Stop, Information and
            // Warning are the same enum values as Hand, Asterisk and Exclamation, so they map here
            // too.
            string imageName = "information";
            switch (this.icon)
            {
                case MessageBoxIcon.Hand:
                    imageName = "error";
                    break;

                case MessageBoxIcon.Asterisk:
                    imageName = "information";
                    break;

                case MessageBoxIcon.Question:
                    imageName = "question";
                    break;

                case MessageBoxIcon.Exclamation:
                    imageName = "warning";
                    break;
            }

            // The icon is drawn at its own size, with ImageRectangle used only to centre it
            // vertically. With the designer panel height of 111, y = (111 - 40 - 5) / 2 = 33.
            graphics.DrawImage(this.GetImage(imageName),
                this.style.Margin,
                (this.pnlShow.Height - this.style.ImageRectangle.Height - 5) / 2);
        }

        #endregion

        #region 图型信息方法

        private Image GetImage(string imageName)
        {
            return KnVersionImage.GetImage(imageName);
        }

        #endregion

        #region 点击事件

        /// <summary>
        /// button3 is visible only for YesNoCancel (Yes) and AbortRetryIgnore (Abort); the other
        /// branches belong to button sets where it is hidden.
        /// </summary>
        private void button3_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            switch (this.buttons)
            {
                case MessageBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.No;
                    break;

                case MessageBoxButtons.OK:
                    this.DialogResult = DialogResult.No;
                    break;

                case MessageBoxButtons.YesNo:
                    this.DialogResult = DialogResult.No;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.Yes;
                    break;
                // 重试取消
                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.No;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Abort;
                    break;

                default:
                    this.DialogResult = DialogResult.No;
                    break;
            }

            // The DialogResult set above is what ShowDialog returns to the caller.
            this.Close();
        }

        /// <summary>
        /// The middle button gives the positive choice: OK, Yes or Retry. Under YesNoCancel it is
        /// the "no" button.
        /// </summary>
        private void button2_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            switch (this.buttons)
            {
                case MessageBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.OK;
                    break;

                case MessageBoxButtons.OK:
                    this.DialogResult = DialogResult.No;
                    break;

                case MessageBoxButtons.YesNo:
                    this.DialogResult = DialogResult.Yes;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.No;
                    break;

                // 重试取消
                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.Retry;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Retry;
                    break;

                default:
                    this.DialogResult = DialogResult.No;
                    break;
            }

            this.Close();
        }

        /// <summary>
        /// The rightmost button is the one shown for every listed button set. It yields OK when
        /// alone, and otherwise Cancel, No or Ignore, matching the labels from SetButtonShow.
        /// </summary>
        private void button1_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            switch (this.buttons)
            {
                case MessageBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;

                case MessageBoxButtons.OK:
                    this.DialogResult = DialogResult.OK;
                    break;

                case MessageBoxButtons.YesNo:
                    this.DialogResult = DialogResult.No;
                    break;

                case MessageBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;

                //重试取消
                case MessageBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;

                case MessageBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Ignore;
                    break;

                default:
                    this.DialogResult = DialogResult.No;
                    break;
            }

            this.Close();
        }
        #endregion

        #region 设计器生成代码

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
            this.pnlShow = new Panel();
            this.button1 = new KnVersionButton();
            this.button2 = new KnVersionButton();
            this.button3 = new KnVersionButton();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.button3);
            this.pnlMain.Controls.Add(this.button1);
            this.pnlMain.Controls.Add(this.button2);
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Size = new System.Drawing.Size(343, 153);
            // 
            // pnlFunc
            // 
            this.pnlFunc.Location = new System.Drawing.Point(376, 0);
            this.pnlFunc.Size = new System.Drawing.Size(114, 25);
            // 
            // pnlShow
            // 
            this.pnlShow.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.pnlShow.Location = new System.Drawing.Point(5, 5);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new System.Drawing.Size(333, 111);
            this.pnlShow.TabIndex = 5;
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.button1.ButtonText = "取消";
            this.button1.Location = new System.Drawing.Point(219, 122);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(58, 25);
            this.button1.TabIndex = 7;
            // 
            // button2
            // 
            this.button2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button2.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.button2.ButtonText = "确认";
            this.button2.Location = new System.Drawing.Point(153, 122);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(58, 25);
            this.button2.TabIndex = 6;
            // 
            // button3
            // 
            this.button3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button3.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.button3.ButtonText = "确认";
            this.button3.Location = new System.Drawing.Point(87, 122);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(58, 25);
            this.button3.TabIndex = 8;
            // 
            // KnMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            // SetClientSize fixes the box at 180 px high, unscaled (as TorriBex's message box
            // is): a font scale would push the buttons below its edge.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(350, 180);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(350, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 180);
            this.Name = "KnMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "提示信息";
            this.Load += new EventHandler(this.KnMessageBox_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        #endregion
    }
}
