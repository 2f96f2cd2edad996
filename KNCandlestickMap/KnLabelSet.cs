/*
 * Shows a small dialog where the user types label text, ticks whether to add a frame and picks a
 * font, then returns those values in one of two ways. Which way is used depends on the IniView
 * overload called before showing the form. The KnCustomDraw overload loads that object's text,
 * frame flag and font, and OK later writes the edited values back into it and raises
 * OnSetLineToolAttribute. The other overload only seeds the frame flag and font and leaves line
 * null, so OK raises OnSetLabel instead. Button click handlers are attached in the Load handler,
 * so clicks have no effect until the form has loaded.
 */
using System;
using DorriVik;
using System.ComponentModel;
using System.Windows.Forms;
using KNCandlestickMap.LineTools;
using DorriVik.BravaTor;
using TorriBex.KnButton;
using TorriBex.KnUserTextBox;
using System.Drawing;
using TorriBex.KnFrameForm;
using TorriBex.KnUserCheckBox;

namespace KNCandlestickMap
{
    /// <summary>
    /// 描述：设置标签的信息
    /// </summary>
    public class KnLabelSet : KnFrameForm
    {
        private KnUserTextBox txtContent;
        private KnUserCheckBox cbUseFrame;
        private KnButton btnOK;
        private KnButton btnCancle;
        private KnButton btnFont;

        /// <summary>
        /// 设置标签委托
        /// </summary>
        public delegate void SetLabel(string text, bool useFrame, Font usefont);
        /// <summary>
        /// 设置标签事件
        /// </summary>
        public event SetLabel OnSetLabel;

        /// <summary>
        /// 划线工具委托
        /// </summary>
        public delegate void SetLineToolAttribute(KnCustomDraw customDraw);
        /// <summary>
        /// 设置划线工具的属性
        /// </summary>
        public event SetLineToolAttribute OnSetLineToolAttribute;

        /// <summary>
        /// Null means OK reports through OnSetLabel; non-null means OK edits this object in place.
        /// </summary>
        KnCustomDraw line = null;

        /// <summary>
        /// 字体
        /// </summary>
        private Font useFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });

        KnLabelSetStyle style = new KnLabelSetStyle();

        private IContainer components = null;

        public KnLabelSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnLabelSetStyle style)
        {
            // Controls exist from the constructor onward, so this can be called any time after
            // construction.
            this.style = style;
            this.SetFrameStyle(style.frameStyle);
            btnOK.SetButtonStyle(style.buttonStyle);
            btnFont.SetButtonStyle(style.buttonStyle);
            btnCancle.SetButtonStyle(style.buttonStyle);
            txtContent.SetTextBoxStyle(style.textBoxStyle);
            cbUseFrame.SetCheckBoxStyle(style.checkBoxStyle);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="line"></param>
        public void IniView(KnCustomDraw line)
        {
            this.line = line;
            this.cbUseFrame.Checked = line.useFrame;
            // Rebuilds the font from the object's stored name, size, bold and italic values,
            // passed as strings.
            useFont = KnFontHelper.GetFont(new string[] { line.cdFontName, line.cdFontSize.ToString(), line.cdFontBold.ToString(), line.cdFontItalic.ToString() });
            txtContent.ShowText = line.text;
            this.cbUseFrame.Checked = line.useFrame;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="useFrame"></param>
        /// <param name="usefont"></param>
        public void IniView(Boolean useFrame, Font usefont)
        {
            this.cbUseFrame.Checked = useFrame;
            // Leaves line untouched, so this overload selects OnSetLabel mode only while line is
            // still null.
            useFont = usefont;
        }

        private void KnSignSet_Load(object sender, EventArgs e)
        {
            this.Location = new Point(200,200);
            this.IsAllowMaximized = false;
            btnOK.OnButtonMouseClick += btnOK_OnButtonMouseClick;
            btnCancle.OnButtonMouseClick += btnCancle_OnButtonMouseClick;
            btnFont.OnButtonMouseClick += btnFont_OnButtonMouseClick;
        }

        private void btnFont_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = useFont;
            fd.ShowEffects = false;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // The dialog size is scaled by four thirds before rebuilding, e.g. 9 becomes
                // 12.00.
                useFont = KnFontHelper.GetFont(new string[] { fd.Font.Name, ((float)(fd.Font.Size / 3) * 4).ToString("0.00"), fd.Font.Bold.ToString(), fd.Font.Italic.ToString() });
            }
        }

        private void btnOK_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Chooses between the two reporting modes set up by IniView.
            if (line == null)
            {
                if (OnSetLabel == null)
                {
                    // With no subscriber the form stays open and nothing is delivered.
                    return;
                }
                OnSetLabel(txtContent.ShowText, cbUseFrame.Checked, useFont);
                this.Close();
            }
            else
            {
                // The object is changed before the subscriber check, so its fields are updated
                // even when the form then stays open.
                line.text = txtContent.ShowText;
                line.useFrame = cbUseFrame.Checked;
                line.cdFontName = useFont.Name;
                line.cdFontSize = useFont.Size;
                line.cdFontBold = useFont.Bold;
                line.cdFontItalic = useFont.Italic;
                if (OnSetLineToolAttribute == null)
                {
                    return;
                }
                OnSetLineToolAttribute(line);
                this.Close();
            }
        }

        private void btnCancle_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only during explicit disposal and only if the container was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the controls on the inherited pnlMain and fixes the form at 326 by 160 by making
        /// the minimum and maximum sizes equal. It also hooks the Load handler that wires up the
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtContent = new KnUserTextBox();
            this.cbUseFrame = new KnUserCheckBox();
            this.btnCancle = new KnButton();
            this.btnOK = new KnButton();
            this.btnFont = new KnButton();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.btnFont);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.btnCancle);
            this.pnlMain.Controls.Add(this.cbUseFrame);
            this.pnlMain.Controls.Add(this.txtContent);
            this.pnlMain.Size = new Size(320, 133);
            // 
            // txtContent
            // 
            this.txtContent.BackColor = Color.FromArgb(255, 255, 255);
            this.txtContent.Imemode = ImeMode.NoControl;
            this.txtContent.IsFouse = false;
            this.txtContent.Location = new Point(12, 11);
            this.txtContent.Name = "txtContent";
            this.txtContent.PassWordChar = '\0';
            this.txtContent.ReadOnly = false;
            this.txtContent.ShowText = "";
            this.txtContent.Size = new Size(302, 55);
            this.txtContent.TabIndex = 25;
            this.txtContent.WaterText = "";
            this.txtContent.WaterTextShow = false;
            // 
            // cbUseFrame
            // 
            this.cbUseFrame.BackColor = Color.FromArgb(255, 255, 255);
            this.cbUseFrame.Checked = false;
            this.cbUseFrame.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.cbUseFrame.Location = new Point(250, 72);
            this.cbUseFrame.Name = "cbUseFrame";
            this.cbUseFrame.ShowText = "加边框";
            this.cbUseFrame.Size = new Size(64, 20);
            this.cbUseFrame.TabIndex = 26;
            // 
            // btnCancle
            // 
            this.btnCancle.BackColor = Color.FromArgb(255, 255, 255);
            this.btnCancle.ButtonText = "取消";
            this.btnCancle.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancle.Location = new Point(247, 99);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new Size(67, 25);
            this.btnCancle.TabIndex = 27;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = Color.FromArgb(255, 255, 255);
            this.btnOK.ButtonText = "确定";
            this.btnOK.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.btnOK.Location = new Point(173, 99);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(67, 25);
            this.btnOK.TabIndex = 28;
            // 
            // btnFont
            // 
            this.btnFont.BackColor = Color.FromArgb(255, 255, 255);
            this.btnFont.ButtonText = "字体";
            this.btnFont.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.btnFont.Location = new Point(12, 99);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new Size(67, 25);
            this.btnFont.TabIndex = 29;
            // 
            // KnLabelSet
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(326, 160);
            this.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(326, 160);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(326, 160);
            this.Name = "KnLabelSet";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "输入";
            this.Load += new EventHandler(this.KnSignSet_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
