/*
 * Shows a fixed 640×339 window that collects text lines in a read-only rich text box and closes
 * when its single button is pressed. The caller constructs it with a title, applies colours
 * through SetStyle and then appends lines with AddData. The title passed to the constructor is
 * applied only when SetStyle runs, so until then the window shows the designer title "系统信息".
 */
using TorriBex.KnFrameForm;
using DorriVik.BravaTor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace KNAfterwardsTip
{
    /// <summary>
    /// 事后提醒窗体
    /// </summary>
    public class KnAfterwardsTipFrom : KnFrameForm
    {
        /// <summary>
        /// 显示窗体text
        /// </summary>
        private string formText = string.Empty;

        /// <summary>
        /// 消息盒子
        /// </summary>
        private RichTextBox ritchBoxData;

        /// <summary>
        /// 确定按键
        /// </summary>
        private TorriBex.KnButton.KnButton btnOk;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The title is only stored here; InitializeComponent has already set the designer title,
        /// and SetStyle replaces it later.
        /// </summary>
        public KnAfterwardsTipFrom(string formText)
        {
            InitializeComponent();

            this.formText = formText;
        }

        /// <summary>
        /// 设置窗体样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnAfterwardsTipStyle style)
        {
            // An empty title keeps the designer title, so the caller can pass string.Empty to
            // leave it unchanged.
            if (formText != string.Empty)
            {
                this.Text = formText;
            }

            // The frame, button and text box colours all come from one style object, so a null
            // style throws at this line.
            this.SetFrameStyle(style.fromStyle);
            this.btnOk.SetButtonStyle(style.KnButtonStyle);
            this.ritchBoxData.BackColor = style.RitchBackColor;
            this.ritchBoxData.ForeColor = style.FontColor;
        }

        /// <summary>
        /// 添加要显示的消息
        /// </summary>
        /// <param name="dataMessage"></param>
        public void AddData(string dataMessage)
        {
            // Each message becomes its own line: appending "A" and then "B" gives "A\r\nB\r\n", so
            // the box always ends with a line break.
            dataMessage += "\r\n";
            this.ritchBoxData.AppendText(dataMessage);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which the plugin uses to drop its reference to this
            // window.
            this.Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose and only if it was
            // created; the base form is disposed in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ritchBoxData = new System.Windows.Forms.RichTextBox();
            this.btnOk = new TorriBex.KnButton.KnButton();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.btnOk);
            this.pnlMain.Size = new System.Drawing.Size(634, 309);
            // 
            // ritchBoxData
            // 
            this.ritchBoxData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ritchBoxData.Location = new System.Drawing.Point(4, 26);
            this.ritchBoxData.Name = "ritchBoxData";
            this.ritchBoxData.ReadOnly = true;
            this.ritchBoxData.Size = new System.Drawing.Size(631, 265);
            this.ritchBoxData.TabIndex = 0;
            this.ritchBoxData.Text = "";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOk.ButtonText = "确认";
            this.btnOk.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnOk.Location = new System.Drawing.Point(539, 276);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // KnAfterwardsTipFrom
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(640, 339);
            this.Controls.Add(this.ritchBoxData);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(640, 339);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 339);
            this.Name = "KnAfterwardsTipFrom";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统信息";
            this.Controls.SetChildIndex(this.pnlMain, 0);
            this.Controls.SetChildIndex(this.ritchBoxData, 0);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
