/*
 * Shows one message as read-only text in a fixed-size framed window. The constructor stores the
 * text and a style, and the Load handler applies the frame style and panel colours before filling
 * the rich text box, so the style takes effect only once the form loads.
 */
using DorriVik;
using DorriVik.BravaTor;
using TorriBex;
using System;
using System.Windows.Forms;
using TorriBex.KnFrameForm;

namespace KNNoticeCoentent
{
    public partial class KnMessageDetails : KnFrameForm
    {
        #region 重写窗口动作
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private string message = string.Empty;
        private KnMessageDetail style = new KnMessageDetail();

        public KnMessageDetails(string message, KnMessageDetail style)
        {
            InitializeComponent();
            this.message = message;
            // Replaces the default style made at the field; the Load handler reads its members, so
            // a null style would fail there.
            this.style = style;
        }

        private void KnMessageDetails_Load(object sender, EventArgs e)
        {
            SetFrameStyle(style.fromStyle);
            tTextMessage.BackColor = style.PanelBackColor;
            tTextMessage.ForeColor = style.ForeColor;

            tTextMessage.Text = message;


        }
    }
}
