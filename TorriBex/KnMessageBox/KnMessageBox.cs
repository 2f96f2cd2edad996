/*
 * Shows a modal message box that draws its message text and an icon on a panel and offers one to
 * three buttons whose labels and results depend on the chosen MessageBoxButtons.
 * KnMessageShow.ShowDialog creates the form and calls IniView, which loads the style and text,
 * before the dialog is shown. The Load handler then sizes the form to the measured text, places
 * the visible buttons and attaches the click, paint and closing handlers. Each button click sets
 * DialogResult according to the buttons value, marks that a button was pressed and closes the
 * form; any other close yields DialogResult.No.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorriVik.BravaTor;
using ElteRio;
using TorriBex.KnFrameForm;
using TorriBex.KnButton;

namespace TorriBex.KnMessageBox
{
    public class KnMessageBox : KnFrameForm.KnFrameForm
    {
        private System.Windows.Forms.Panel pnlShow;
        private KnButton.KnButton button1;
        private KnButton.KnButton button2;
        private KnButton.KnButton button3;
        /// <summary>
        /// Holds a default style only until SetStyle replaces it with the one from KnDataCenter, so
        /// IniView must run before Load or the sizing and painting use this default.
        /// </summary>
        private DorriVik.BravaTor.KnMessageBoxStyle style = new DorriVik.BravaTor.KnMessageBoxStyle();
        private string showText = string.Empty;
        private MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
        private MessageBoxIcon icon = MessageBoxIcon.Asterisk;
        /// <summary>
        /// Alignment is set in IniView to left-aligned and vertically centred; DrawImage uses it
        /// for the message text.
        /// </summary>
        private StringFormat stringFormat = new StringFormat();
        /// <summary>
        /// Set by every click handler before Close so that KnMessageBox_FormClosing keeps the
        /// result the button chose instead of forcing No.
        /// </summary>
        private bool isPressButton = false;
        /// <summary>
        /// Horizontal gap in pixels between adjacent buttons in SetButtonLocation.
        /// </summary>
        private int buttonMargin = 6;
        private System.ComponentModel.IContainer components = null;
        public KnMessageBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="text">文本</param>
        /// <param name="title">标题</param>
        /// <param name="buttons">按钮</param>
        /// <param name="icon">图标</param>
        public void IniView(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // The style is applied first because SetStyle resets the panel colour and button
            // styles, and the text fields below are read later by Load and Paint.
            SetStyle();
            showText = text;
            this.Text = title;
            this.buttons = buttons;
            this.icon = icon;
            SetButtonShow();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

        private void KnMessageBox_Load(object sender, EventArgs e)
        {
            // The form is sized before the buttons are placed, so the button positions are
            // computed from pnlMain's width at that point rather than from the designer width.
            SetClientSize();
            SetButtonLocation();
            // Handlers are attached in Load rather than in the constructor, so they are attached
            // each time Load runs.
            button1.OnButtonMouseClick += new KnButton.KnButton.ButtonMouseClick(button1_OnButtonMouseClick);
            button2.OnButtonMouseClick += new KnButton.KnButton.ButtonMouseClick(button2_OnButtonMouseClick);
            button3.OnButtonMouseClick += new KnButton.KnButton.ButtonMouseClick(button3_OnButtonMouseClick);
            pnlShow.Paint += new System.Windows.Forms.PaintEventHandler(pnlShow_Paint);
            this.FormClosing += new FormClosingEventHandler(KnMessageBox_FormClosing);
        }

        /// <summary>
        /// 设计界面样式
        /// </summary>
        private void SetStyle()
        {
            // Replaces the field's default style object with the shared one, so the frame, panel
            // and all three buttons take their look from KnDataCenter.
            style = ElteRio.KnDataCenter.GetMessageBoxStyle();
            SetFrameStyle(style.frameStyle);
            pnlShow.BackColor = style.PanelBackColor;
            button3.SetButtonStyle(style.buttonStyle);
            button2.SetButtonStyle(style.buttonStyle);
            button1.SetButtonStyle(style.buttonStyle);
        }

        /// <summary>
        /// 根据选择按钮类型显示多种按钮
        /// </summary>
        private void SetButtonShow()
        {
            // Button visibility and labels run from the rightmost button1 leftward, and each
            // pairing must match the results set in the click handlers for the same case. Any
            // value not listed leaves the designer state unchanged.
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    SetButtonVisible(true, true, false);
                    SetButtonText("取消", "确定", "");
                    break;
                case MessageBoxButtons.OK:
                    SetButtonVisible(true, false, false);
                    SetButtonText("确定", "", "");
                    break;
                case MessageBoxButtons.YesNo:
                    SetButtonVisible(true, true, false);
                    SetButtonText("否", "是", "");
                    break;
                case MessageBoxButtons.YesNoCancel:
                    SetButtonVisible(true, true, true);
                    SetButtonText("取消", "否", "是");
                    break;
                case MessageBoxButtons.RetryCancel:
                    SetButtonVisible(true, true, false);
                    SetButtonText("取消", "重试", "");
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    SetButtonVisible(true, true, true);
                    // For AbortRetryIgnore the rightmost button is labelled 忽略 and returns Ignore,
                    // so label and result must be changed together.
                    SetButtonText("忽略", "重试", "中止");
                    break;
                default:
                    break;
            }
        }

        private void SetButtonVisible(bool visible1, bool visible2, bool visible3)
        {
            button1.Visible = visible1;
            button2.Visible = visible2;
            button3.Visible = visible3;
        }

        /// <summary>
        /// Centres the visible buttons as one group in pnlMain, with button1 rightmost. Every
        /// position uses button1.Width, so it assumes equal widths. Example with the designer
        /// values (pnlMain 343, width 58, margin 6): three buttons give (343-174-12)/2 = 78, so
        /// button3 is at 78, button2 at 142 and button1 at 206. Two buttons give (343-116-6)/2 =
        /// 110, so button2 is at 110 and button1 at 174. One button gives (343-58)/2 = 142. Any
        /// other combination keeps the designer positions.
        /// </summary>
        private void SetButtonLocation()
        {
            if (button3.Visible && button2.Visible && button1.Visible)
            {
                button1.Location = new Point((pnlMain.Width - 3 * button1.Width - 2 * buttonMargin) / 2 + button2.Width + buttonMargin + button3.Width + buttonMargin, button1.Location.Y);
                button2.Location = new Point((pnlMain.Width - 3 * button1.Width - 2 * buttonMargin) / 2 + button2.Width + buttonMargin, button1.Location.Y);
                button3.Location = new Point((pnlMain.Width - 3 * button1.Width - 2 * buttonMargin) / 2, button1.Location.Y);
            }
            else if (!button3.Visible && button2.Visible && button1.Visible)
            {
                button1.Location = new Point((pnlMain.Width - 2 * button1.Width - buttonMargin) / 2 + button2.Width + buttonMargin, button1.Location.Y);
                button2.Location = new Point((pnlMain.Width - 2 * button1.Width - buttonMargin) / 2, button1.Location.Y);
            }
            else if (!button3.Visible && !button2.Visible && button1.Visible)
            {
                button1.Location = new Point((pnlMain.Width - button1.Width) / 2, button1.Location.Y);
            }

        }

        private void SetButtonText(string text1, string text2, string text3)
        {
            button1.ButtonText = text1;
            button2.ButtonText = text2;
            button3.ButtonText = text3;
        }

        /// <summary>
        /// 设置默认高度和宽度
        /// </summary>
        private void SetClientSize()
        {
            // Measures the unwrapped message width with the style's font. Minimum and maximum
            // sizes are set to the same value as Size, which fixes the form at that size.
            Graphics graphics1 = this.CreateGraphics();
            bool isOverWidth = false;
            int width = this.GetClientWidth((int)Math.Ceiling(graphics1.MeasureString(showText, style.MessageFont).Width),ref isOverWidth);
            // When GetClientWidth capped the width, the height grows from 180 to 200.
            this.MaximumSize = new Size(width , isOverWidth ? 200:180);
            this.MinimumSize = new Size(width, isOverWidth ? 200 : 180);
            this.Size = new Size(width, isOverWidth ? 200 : 180);
        }

        /// <summary>
        /// 计算宽度
        /// </summary>
        private int GetClientWidth(int textWidth, ref bool isOverWidth)
        {
            // Adds the margins, the icon width and 5 to the text width, then clamps against the
            // style's limits less 16. Example: text 200, LeftMargin 10, TextMargin 8 and icon 32
            // give 265. With MinWidth 300, 265 < 284, so the result is 300. With MinWidth 250 and
            // MaxWidth 500, the result is 265+16 = 281. Above MaxWidth-16, it returns MaxWidth and
            // sets isOverWidth.
            int clientWidth = textWidth + 2 * style.LeftMargin + style.TextMargin + style.ImageRectangle.Width + 5;
            if (clientWidth < style.MinWidth - 16)
            {
                return style.MinWidth;
            }
            else if (clientWidth > style.MaxWidth - 16)
            {
                isOverWidth = true;
                return style.MaxWidth;
            }
            else
                return clientWidth + 16;
        }

        private void pnlShow_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            DrawImage(e.Graphics);
        }

        /// <summary>
        /// 绘制界面
        /// </summary>
        private void DrawImage(Graphics graphics)
        {
            // A Bitmap cannot be created with a zero width or height, so painting is skipped while
            // the panel has no area.
            if (pnlShow.Width == 0 || pnlShow.Height == 0)
                return;
            // Everything is drawn into an off-screen bitmap that is then copied to the panel in
            // one DrawImage call.
            Bitmap bitMap = new Bitmap(pnlShow.Width, pnlShow.Height);
            Graphics g = Graphics.FromImage(bitMap);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.Clear(style.PanelBackColor);
            g.DrawRectangle(new Pen(style.PanelBorderColor), 0, 0, pnlShow.Width - 1, pnlShow.Height - 1);
            DrawIcon(g);
            SizeF messageSize = g.MeasureString(showText, style.MessageFont);
            // The text box starts right of the icon and the left margins and ends one LeftMargin
            // from the right edge. It spans the full panel height, so with LineAlignment Center
            // the text is vertically centred.
            g.DrawString(showText, style.MessageFont, new SolidBrush(style.PanelForeColor), new Rectangle(style.TextMargin + style.LeftMargin + style.ImageRectangle.Width,
                0,
                pnlShow.Width - 2 * style.LeftMargin - style.TextMargin - style.ImageRectangle.Width,
                pnlShow.Height), stringFormat);
            graphics.DrawImage(bitMap, 0, 0);
        }

        /// <summary>
        /// 绘制icon图片
        /// </summary>
        private void DrawIcon(Graphics graphics)
        {
            // Starts as information, so None and any other value not handled below use the
            // information image. Because Error and Stop share Hand's value, and Information shares
            // Asterisk's, those names also land in the matching cases.
            string imageName = "information";
            switch (icon)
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
                default:
                    break;
            }
            // The icon sits LeftMargin from the left and is vertically centred, after subtracting
            // an extra 5 from the panel height.
            graphics.DrawImage(GetImage(imageName), style.LeftMargin, (pnlShow.Height - style.ImageRectangle.Height - 5) / 2);
        }

        private Image GetImage(string imageName)
        {
            // The image key is the icon name followed by the current skin flag as a string, so
            // each skin looks up its own set of images.
            return KnDataCenter.GetImageMap(imageName+KnDataCenter.IndividualConfig.SkinFlag.ToString());
        }

        private void button3_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Set before the result and Close, so that the FormClosing handler sees it and leaves
            // the result alone.
            isPressButton = true;
            // button3 is visible only for YesNoCancel and AbortRetryIgnore, where it is the
            // leftmost button and returns Yes or Abort.
            switch (buttons)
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

            this.Close();
        }

        private void button2_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            isPressButton = true;
            // button2 is the middle button with three buttons and the left one with two, returning
            // OK, Yes, No or Retry to match the labels from SetButtonShow.
            switch (buttons)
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

        private void button1_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            isPressButton = true;
            // button1 is always visible and always rightmost, so it carries the result of
            // single-button and cancel-style choices.
            switch (buttons)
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

        /// <summary>
        /// Closing by any path other than a button click, such as the title bar close, leaves
        /// isPressButton false, so the dialog returns No.
        /// </summary>
        private void KnMessageBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isPressButton)
                return;
            this.DialogResult = DialogResult.No;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel and the three buttons inside pnlMain with the default 350x180 size and
        /// placeholder labels. SetClientSize, SetButtonShow and SetButtonLocation overwrite these
        /// at run time. The Bottom|Right anchors keep the buttons tied to pnlMain's lower right
        /// corner.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlShow = new System.Windows.Forms.Panel();
            this.button1 = new KnButton.KnButton();
            this.button2 = new KnButton.KnButton();
            this.button3 = new KnButton.KnButton();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.button3);
            this.pnlMain.Controls.Add(this.button1);
            this.pnlMain.Controls.Add(this.button2);
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Size = new Size(343, 153);
            // 
            // pnlShow
            // 
            this.pnlShow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlShow.Location = new Point(5, 5);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new Size(333, 111);
            this.pnlShow.TabIndex = 5;
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button1.BackColor = Color.FromArgb(255, 255, 255);
            this.button1.ButtonText = "取消";
            this.button1.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.button1.Location = new Point(210, 122);
            this.button1.Name = "button1";
            this.button1.Size = new Size(58, 25);
            this.button1.TabIndex = 7;
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button2.BackColor = Color.FromArgb(255, 255, 255);
            this.button2.ButtonText = "确认";
            this.button2.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.button2.Location = new Point(146, 122);
            this.button2.Name = "button2";
            this.button2.Size = new Size(58, 25);
            this.button2.TabIndex = 6;
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button3.BackColor = Color.FromArgb(255, 255, 255);
            this.button3.ButtonText = "确认";
            this.button3.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.button3.Location = new Point(82, 122);
            this.button3.Name = "button3";
            this.button3.Size = new Size(58, 25);
            this.button3.TabIndex = 8;
            // 
            // KnMessageBox
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(350, 180);
            this.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new Size(350, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(350, 180);
            this.Name = "KnMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "提示信息";
            this.Load += new EventHandler(this.KnMessageBox_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// 消息提示框
    /// </summary>
    public static class KnMessageShow
    {
        /// <summary>
        /// 消息提示框
        /// </summary>
        public static DialogResult ShowDialog(string text, string title)
        {
            // Defaults to a single OK button.
            return KnMessageShow.ShowDialog(text, title, MessageBoxButtons.OK);
        }
        /// <summary>
        /// 消息提示框
        /// </summary>
        public static DialogResult ShowDialog(string text, string title, MessageBoxButtons buttons)
        {
            // Defaults to the Asterisk icon, which DrawIcon shows as the information image.
            return KnMessageShow.ShowDialog(text, title, buttons, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 消息提示框
        /// </summary>
        public static DialogResult ShowDialog(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon,Form mdiForm=null)
        {
            // IniView has to run before ShowDialog, because the Load handler sizes the form from
            // the text and style that IniView stores.
            KnMessageBox messageBox = new KnMessageBox();
            messageBox.IniView(text, title, buttons, icon);
            if (mdiForm != null)
            {
                // Setting the owner ties the dialog to that form; with StartPosition set to
                // CenterParent, it is centred over the owner.
                messageBox.Owner = mdiForm;
            }
            return messageBox.ShowDialog();

        }
    }
}
