/*
 * A line-appearance dialog whose three KnUserSetLine drop-downs pick color, dash pattern and
 * width. On load it fills the lists and shows the current values held in the static
 * KnCustomLineStyle fields. OK writes the selections back to those same fields and closes, while
 * Cancel closes without writing, so the shared style changes only through OK. SetStyle applies one
 * KnSetLineSizeColorStyle to the frame, both buttons, all three drop-downs and all three labels.
 */
namespace KNCandlestickMap.Ui
{
    using DorriVik.KnCandlestick;
    using DorriVik.BravaTor;
    using TorriBex.KnButton;
    using TorriBex.KnFrameForm;
    using TorriBex.KnUserLabel;
    using TorriBex.KnUserSetLine;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class KnSetLineStyle : KnFrameForm
    {
        private KnButton btnCancle;
        private KnButton btnOK;
        private KnUserSetLine cbSetColor;
        private KnUserSetLine cbSetDash;
        private KnUserSetLine cbSetWidth;
        private System.ComponentModel.IContainer components = null;
        private KnUserLabel lblColor;
        private KnUserLabel lblDash;
        private KnUserLabel lblWidth;
        private KnSetLineSizeColorStyle style = new KnSetLineSizeColorStyle();

        public KnSetLineStyle()
        {
            this.InitializeComponent();
        }

        private void btnCancle_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// These are static fields, so the new color, dash style, dash array and width are seen by
        /// every reader of KnCustomLineStyle, not just by this dialog.
        /// </summary>
        private void btnOK_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            KnCustomLineStyle.lineColor = this.cbSetColor.SelectColor;
            KnCustomLineStyle.dashStyle = this.cbSetDash.SelectDashStyle;
            KnCustomLineStyle.dashArray = this.cbSetDash.SelectDashArray;
            KnCustomLineStyle.lineWidth = this.cbSetWidth.SelectLineWidth;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblColor = new KnUserLabel();
            this.lblDash = new KnUserLabel();
            this.lblWidth = new KnUserLabel();
            this.btnOK = new KnButton();
            this.btnCancle = new KnButton();
            this.cbSetColor = new KnUserSetLine();
            this.cbSetDash = new KnUserSetLine();
            this.cbSetWidth = new KnUserSetLine();
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();
            this.pnlMain.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.pnlMain.Controls.Add(this.cbSetWidth);
            this.pnlMain.Controls.Add(this.cbSetDash);
            this.pnlMain.Controls.Add(this.cbSetColor);
            this.pnlMain.Controls.Add(this.btnCancle);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.lblWidth);
            this.pnlMain.Controls.Add(this.lblDash);
            this.pnlMain.Controls.Add(this.lblColor);
            this.pnlMain.Size = new Size(300, 0xbd);
            this.lblColor.DrawBorder = false;
            this.lblColor.DrawBorderColor = Color.FromArgb(0x3f, 0x9e, 14);
            this.lblColor.DrawUnderLine = false;
            this.lblColor.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            this.lblColor.IsLinkLabel = false;
            this.lblColor.IsRoundRegion = false;
            this.lblColor.LinkColor = Color.Red;
            this.lblColor.Location = new Point(50, 0x18);
            this.lblColor.Name = "lblColor";
            this.lblColor.RoundRadius = 2;
            this.lblColor.ShowText = "画线颜色：";
            this.lblColor.Size = new Size(0x44, 0x18);
            this.lblColor.TabIndex = 3;
            this.lblColor.TextCenter = false;
            this.lblDash.DrawBorder = false;
            this.lblDash.DrawBorderColor = Color.FromArgb(0x3f, 0x9e, 14);
            this.lblDash.DrawUnderLine = false;
            this.lblDash.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            this.lblDash.IsLinkLabel = false;
            this.lblDash.IsRoundRegion = false;
            this.lblDash.LinkColor = Color.Red;
            this.lblDash.Location = new Point(50, 0x40);
            this.lblDash.Name = "lblDash";
            this.lblDash.RoundRadius = 2;
            this.lblDash.ShowText = "画线线型：";
            this.lblDash.Size = new Size(0x44, 0x18);
            this.lblDash.TabIndex = 4;
            this.lblDash.TextCenter = false;
            this.lblWidth.DrawBorder = false;
            this.lblWidth.DrawBorderColor = Color.FromArgb(0x3f, 0x9e, 14);
            this.lblWidth.DrawUnderLine = false;
            this.lblWidth.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            this.lblWidth.IsLinkLabel = false;
            this.lblWidth.IsRoundRegion = false;
            this.lblWidth.LinkColor = Color.Red;
            this.lblWidth.Location = new Point(50, 0x68);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.RoundRadius = 2;
            this.lblWidth.ShowText = "画线粗细：";
            this.lblWidth.Size = new Size(0x44, 0x18);
            this.lblWidth.TabIndex = 5;
            this.lblWidth.TextCenter = false;
            this.btnOK.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnOK.ButtonText = "确定";
            this.btnOK.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            this.btnOK.Location = new Point(0x4a, 0x94);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(0x3f, 0x19);
            this.btnOK.TabIndex = 6;
            this.btnCancle.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnCancle.ButtonText = "取消";
            this.btnCancle.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            this.btnCancle.Location = new Point(0x9b, 0x94);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new Size(0x3f, 0x19);
            this.btnCancle.TabIndex = 7;
            this.cbSetColor.Location = new Point(0x80, 0x18);
            this.cbSetColor.Name = "cbSetColor";
            this.cbSetColor.SelectColor = Color.FromArgb(200, 200, 200);
            this.cbSetColor.SelectDashArray = new float[] { 5f, 2f };
            this.cbSetColor.SelectDashStyle = DashStyle.Solid;
            this.cbSetColor.SelectLineWidth = 1f;
            this.cbSetColor.Size = new Size(0x6f, 0x18);
            this.cbSetColor.TabIndex = 8;
            this.cbSetDash.Location = new Point(0x80, 0x40);
            this.cbSetDash.Name = "cbSetDash";
            this.cbSetDash.SelectColor = Color.FromArgb(200, 200, 200);
            this.cbSetDash.SelectDashArray = new float[] { 5f, 2f };
            this.cbSetDash.SelectDashStyle = DashStyle.Solid;
            this.cbSetDash.SelectLineWidth = 1f;
            this.cbSetDash.SetLineStyleType = SetLineType.SetLineDash;
            this.cbSetDash.Size = new Size(0x6f, 0x18);
            this.cbSetDash.TabIndex = 9;
            this.cbSetWidth.Location = new Point(0x80, 0x68);
            this.cbSetWidth.Name = "cbSetWidth";
            this.cbSetWidth.SelectColor = Color.FromArgb(200, 200, 200);
            this.cbSetWidth.SelectDashArray = new float[] { 5f, 2f };
            this.cbSetWidth.SelectDashStyle = DashStyle.Solid;
            this.cbSetWidth.SelectLineWidth = 1f;
            this.cbSetWidth.SetLineStyleType = SetLineType.SetLineWidth;
            this.cbSetWidth.Size = new Size(0x6f, 0x18);
            this.cbSetWidth.TabIndex = 10;
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(0x132, 0xd9);
            this.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            base.IsAllowMaximized = false;
            base.MaximizeBox = false;
            this.MaximumSize = new Size(0x132, 0xd9);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(0x132, 0xd9);
            base.Name = "KnSetLineStyle";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "设置线型、颜色、粗细";
            this.Load += new EventHandler(this.KnSetLineStyle_Load);
            this.pnlMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Each drop-down gets its SetLineStyleType right before IniLineItems fills it. The current
        /// KnCustomLineStyle values are applied only after all three lists are filled. The color
        /// control's type is set here because the designer code leaves it unset.
        /// </summary>
        private void KnSetLineStyle_Load(object sender, EventArgs e)
        {
            this.cbSetColor.SetLineStyleType = SetLineType.SetLineColor;
            this.cbSetColor.IniLineItems();
            this.cbSetDash.SetLineStyleType = SetLineType.SetLineDash;
            this.cbSetDash.IniLineItems();
            this.cbSetWidth.SetLineStyleType = SetLineType.SetLineWidth;
            this.cbSetWidth.IniLineItems();
            this.cbSetColor.SelectColor = KnCustomLineStyle.lineColor;
            this.cbSetDash.SelectDashStyle = KnCustomLineStyle.dashStyle;
            // Dash style and dash array both come from cbSetDash, matching how
            // btnOK_OnButtonMouseClick reads them back.
            this.cbSetDash.SelectDashArray = KnCustomLineStyle.dashArray;
            this.cbSetWidth.SelectLineWidth = KnCustomLineStyle.lineWidth;
            this.btnOK.OnButtonMouseClick += new KnButton.ButtonMouseClick(this.btnOK_OnButtonMouseClick);
            this.btnCancle.OnButtonMouseClick += new KnButton.ButtonMouseClick(this.btnCancle_OnButtonMouseClick);
        }

        public void SetStyle(KnSetLineSizeColorStyle style)
        {
            this.style = style;
            base.SetFrameStyle(style.frameStyle);
            this.btnCancle.SetButtonStyle(style.buttonStyle);
            this.btnOK.SetButtonStyle(style.buttonStyle);
            this.cbSetColor.SetStyle(style.dropDownStyle);
            this.cbSetDash.SetStyle(style.dropDownStyle);
            this.cbSetWidth.SetStyle(style.dropDownStyle);
            this.lblColor.SetStyle(style.labelStyle);
            this.lblDash.SetStyle(style.labelStyle);
            this.lblWidth.SetStyle(style.labelStyle);
        }
    }
}
