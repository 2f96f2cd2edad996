/*
 * A TextBox that keeps its own background colour and writes it back into BackColor whenever a
 * paint message arrives. Because of this, the colour given to SetBackColor wins over any other
 * BackColor assignment once the control repaints. The parameterless constructor also turns on
 * double-buffered painting done entirely in WM_PAINT.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorriBex.KnTextBox
{
    public class KnOriginalText : TextBox
    {
        /// <summary>
        /// This colour is copied into BackColor on each paint. It is white until SetBackColor
        /// replaces it.
        /// </summary>
        private Color backColor = Color.White;
        private IContainer components = null;

        public KnOriginalText()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// Stores the colour and invalidates the control, which queues a paint. WndProc then
        /// applies the colour on that paint, so the change shows on the next repaint.
        /// </summary>
        public void SetBackColor(Color backColor)
        {
            this.backColor = backColor;
            this.Invalidate();
        }

        [DllImport("user32")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        public KnOriginalText(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // 0x000F is WM_PAINT. BackColor is reassigned before the base class paints, so a
                // value set directly on BackColor lasts only until the next paint.
                case 0x000F:
                    this.BackColor = backColor;
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KnOriginalText
            // 
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.ResumeLayout(false);
        }

        #endregion
    }
}
