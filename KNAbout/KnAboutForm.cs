/*
 * Builds the about dialog entirely in code: a coloured banner holding the name, the version and a
 * fixed caption, plus an OK button that closes the form. The caller passes the texts to the
 * constructor and calls SetStyle afterwards for the frame, the label colours and the button look,
 * since the constructor sets no label colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using TorriBex.KnFrameForm;

namespace KNAbout
{
    /// <summary>
    /// 关于窗体: the program's name and version on a dark banner (the style's text colour is
    /// white by default), and a button that closes it.
    /// </summary>
    public class KnAboutForm : KnFrameForm
    {
        private Panel pnlBanner;
        private Label lblName;
        private Label lblVersion;
        private Label lblCopyright;
        private TorriBex.KnButton.KnButton btnOk;

        public KnAboutForm(string softName, string version)
        {
            pnlBanner = new Panel();
            lblName = new Label();
            lblVersion = new Label();
            lblCopyright = new Label();
            btnOk = new TorriBex.KnButton.KnButton();
            // Layout is suspended on both the inner panel and the form while the children are
            // added, then resumed at the end without forcing a layout pass.
            pnlMain.SuspendLayout();
            SuspendLayout();
            // The banner colour is fixed here and SetStyle never changes it, so only the text on
            // the banner follows the style.
            pnlBanner.BackColor = Color.FromArgb(45, 83, 130);
            pnlBanner.Location = new Point(0, 0);
            pnlBanner.Size = new Size(354, 130);
            lblName.AutoSize = false;
            lblName.BackColor = Color.Transparent;
            // The size is given in pixels, and with AutoScaleMode.None set below, the layout is
            // not rescaled for other screen DPI settings.
            lblName.Font = new Font("宋体", 20F, FontStyle.Bold, GraphicsUnit.Pixel);
            lblName.Location = new Point(20, 25);
            lblName.Size = new Size(314, 30);
            lblName.Text = softName;
            lblVersion.AutoSize = false;
            lblVersion.BackColor = Color.Transparent;
            lblVersion.Location = new Point(20, 65);
            lblVersion.Size = new Size(314, 18);
            lblVersion.Text = "版本: " + version;
            lblCopyright.AutoSize = false;
            lblCopyright.BackColor = Color.Transparent;
            lblCopyright.Location = new Point(20, 92);
            lblCopyright.Size = new Size(314, 18);
            lblCopyright.Text = "期货交易客户端";
            pnlBanner.Controls.AddRange(new Control[] { lblName, lblVersion, lblCopyright });
            btnOk.ButtonText = "确定";
            // Roughly centred: 137 plus half of 80 is 177, against a client width of 360.
            btnOk.Location = new Point(137, 142);
            btnOk.Size = new Size(80, 25);
            btnOk.OnButtonMouseClick += (s, e) => Close();
            pnlMain.Controls.Add(pnlBanner);
            pnlMain.Controls.Add(btnOk);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(360, 208);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "关于";
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void SetStyle(KnAboutStyle style)
        {
            SetFrameStyle(style.aboutFrameStyle);
            lblName.ForeColor = style.FontColor;
            lblVersion.ForeColor = style.FontColor;
            lblCopyright.ForeColor = style.FontColor;
            btnOk.SetButtonStyle(style.buttonStyle);
        }
    }
}
