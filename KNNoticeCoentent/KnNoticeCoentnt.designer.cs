using System;
using System.ComponentModel;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using System.Windows.Forms;
using ElteRio.TradeApi;
using TorriBex;
using TorriBex.KnFrameForm;

namespace KNNoticeCoentent
{
    partial class KnNoticeCoentnt
    {
        private System.ComponentModel.IContainer components = null;
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Size = new System.Drawing.Size(912, 477);
            this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
            // 
            // KnNoticeCoentnt
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(918, 505);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(918, 505);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(918, 505);
            this.Name = "KnNoticeCoentnt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查询用户通知";
            this.Load += new System.EventHandler(this.KnNoticeCoentnt_Load);
            this.ResumeLayout(false);

        }

   

        #endregion
    }
}
