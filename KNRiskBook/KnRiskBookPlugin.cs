/*
 * Shows the risk disclosure as a non-modal window owned by the main form and uses the adapter's
 * set and reset calls to mark when the reader is done. The adapter's style event supplies both the
 * style and the owner form, so it must arrive before a show request can display anything. The show
 * handler resets first, then sets again either at once, when there is no usable owner, or when the
 * window closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using KNPlugin;
using TorriBex.KnFrameForm;

namespace KNRiskBook
{
    /// <summary>
    /// 风险提示书插件: on SHOWRISKBOOK (sent by the main window's login worker after the
    /// settlement step) it shows the risk disclosure; closing it signals the adapter's wait handle
    /// so the worker goes on to start the risk centre.
    /// </summary>
    public class KnRiskBookPlugin : KnIPlugin
    {
        private KnRiskBookAdapter adapter = new KnRiskBookAdapter();

        private KnRiskBookStyle style = new KnRiskBookStyle();

        /// <summary>
        /// Null until the adapter's style event supplies it.
        /// </summary>
        private Form mainForm;

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShowRiskBook += adapter_EventShowRiskBook;
            adapter.OnSetStyle += adapter_OnSetStyle;
            adapter.Start();
        }

        private void adapter_OnSetStyle(KnRiskBookStyle style, Form ownerForm)
        {
            this.style = style;
            mainForm = ownerForm;
        }

        private void adapter_EventShowRiskBook()
        {
            adapter.SetAutoReset();
            // BeginInvoke needs a created window handle, so without one the book is skipped and
            // the set is done at once, as closing the form would do.
            if (mainForm == null || !mainForm.IsHandleCreated)
            {
                adapter.SetAutoSet();
                return;
            }
            // BeginInvoke returns immediately, so this handler ends before the form exists; the
            // form is built and shown on the main form's UI thread.
            mainForm.BeginInvoke(new Action(() =>
            {
                KnRiskBookForm form = new KnRiskBookForm();
                form.SetStyle(style);
                // FormClosed fires whichever way the window closes, so each book that is shown
                // leads to one set.
                form.FormClosed += (s, e) => adapter.SetAutoSet();
                form.Show(mainForm);
            }));
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "RiskBook";
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.RiskControl;
        }
    }

    /// <summary>
    /// 风险提示书窗体
    /// </summary>
    public class KnRiskBookForm : KnFrameForm
    {
        private RichTextBox txtBook;
        private TorriBex.KnButton.KnButton btnAgree;

        public KnRiskBookForm()
        {
            txtBook = new RichTextBox();
            btnAgree = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            SuspendLayout();
            txtBook.BorderStyle = BorderStyle.FixedSingle;
            txtBook.ReadOnly = true;
            txtBook.Location = new Point(4, 4);
            // The text box spans x 4 to 556 and the button spans 456 to 556, so their right edges
            // line up inside the 560-wide client area.
            txtBook.Size = new Size(552, 300);
            txtBook.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            txtBook.Text = "风险提示：期货交易采用保证金交易方式，可能产生超过保证金的损失。本软件的止损止盈、条件单等功能在客户端运行，"
                + "客户端关闭、断线或行情异常时不会触发。请确认您已了解上述风险后再进行交易。";
            btnAgree.ButtonText = "我已阅读";
            btnAgree.Location = new Point(456, 312);
            btnAgree.Size = new Size(100, 28);
            btnAgree.OnButtonMouseClick += (s, e) => Close();
            pnlMain.Controls.Add(txtBook);
            pnlMain.Controls.Add(btnAgree);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(560, 380);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "风险提示书";
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void SetStyle(KnRiskBookStyle style)
        {
            // Only the button's text colour is styled; the frame and the text box colours come
            // from the same style object.
            SetFrameStyle(style.frameStyle);
            txtBook.BackColor = style.TextBackColor;
            txtBook.ForeColor = style.TextForeColor;
            btnAgree.ForeColor = style.ButtonForeColor;
        }
    }
}
