/*
 * A Windows Forms window that embeds the WPF subscription grid in an ElementHost filling the form.
 * It loads the subscription list from KnInstrumentSubcriptionManager once, when the window is
 * built.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;

namespace ElteRio.ISM
{
    public class SubcriptionManagerWindow : System.Windows.Forms.Form
    {
        SubcriptionDataGrid grid;
        public SubcriptionManagerWindow()
        {
            // InitializeComponent must run first because it creates elementHost1, which receives
            // the grid below.
            InitializeComponent();

            grid = new SubcriptionDataGrid();
            // The list is read only once here. Later changes appear only if the returned
            // collection raises its own change notifications to the grid.
            grid.DataSource = KnInstrumentSubcriptionManager.GetSubcriptions();
            this.elementHost1.Child = grid;
        }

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
            this.components = new System.ComponentModel.Container();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(800, 450);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // SubcriptionManagerWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.elementHost1);
            this.Name = "SubcriptionManagerWindow";
            this.Text = "SubcriptionManagerWindow";
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private System.Windows.Forms.Timer timer1;

    }
}
