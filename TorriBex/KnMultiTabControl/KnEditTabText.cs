/*
 * Pops up a borderless text box over a tab title so the title can be renamed, and reports the new
 * text through OnEditTabTitle with the index given to ShowDown. ShowDown resets state, sizes the
 * box and wraps its panel in a new ToolStripControlHost. It then shows the drop-down at the given
 * point. Pressing Enter with text raises the event and closes the drop-down. Any other close, such
 * as clicking elsewhere, raises the event from the Closed handler with whatever text is in the
 * box. The isPressEnter flag keeps that handler from reporting a second time after Enter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorriBex.KnUserTextBox;

namespace TorriBex.KnMultiTabControl
{
    public class KnEditTabText : ToolStripDropDown
    {
        public delegate void EditTabTitle(int index, string name);//重命名生效事件类型
        public event EditTabTitle OnEditTabTitle;//重命名生效事件

        KnUserTextBox.KnUserTextBox textTitle = new KnUserTextBox.KnUserTextBox();
        Panel pnlShow = new Panel();

        /// <summary>
        /// Stays -1 until ShowDown stores the tab position that is later passed back through
        /// OnEditTabTitle.
        /// </summary>
        int index = -1;
        /// <summary>
        /// Set once Enter is handled so that KnEditTabText_Closed skips the event; ShowDown clears
        /// it for each new edit.
        /// </summary>
        bool isPressEnter = false;

        private IContainer components = null;

        public KnEditTabText()
        {
            InitializeComponent();

            pnlShow.Controls.Add(textTitle);
            textTitle.OnTextKeyDown += new TorriBex.KnUserTextBox.KnUserTextBox.TextKeyDown(textTitle_OnTextKeyDown);
            this.Closed += new ToolStripDropDownClosedEventHandler(KnEditTabText_Closed);
        }

        public KnEditTabText(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// 展示编辑标签列的输入区域
        /// </summary>
        /// <param name="index">在第几列</param>
        /// <param name="parent">基于什么父容器</param>
        /// <param name="point">在父容器中的位置</param>
        /// <param name="width">输入控件of宽度</param>
        /// <param name="height">输入控件of高度</param>
        /// <param name="title">输入控件中原有文本</param>
        /// <param name="font">文本字体</param>
        public void ShowDown(int index, Panel parent, Point point, int width, int height, String title, Font font)
        {
            isPressEnter = false;
            this.index = index;
            textTitle.IsShowBorder = false;
            textTitle.Width = width;
            textTitle.Height = height;
            textTitle.ShowText = title;
            // Removes the host added by the previous ShowDown so that only the one built below is
            // shown.
            this.Items.Clear();

            pnlShow.Size = new Size(width, height);
            textTitle.Location = new Point(0, 0);
            ToolStripControlHost toolhost = new ToolStripControlHost(pnlShow);

            toolhost.Margin = Padding.Empty;
            toolhost.Padding = Padding.Empty;
            // With auto-size off and no margin or padding, the drop-down does not add space around
            // the panel sized above.
            toolhost.AutoSize = false;

            this.Padding = Padding.Empty;

            this.Items.Add(toolhost);
            base.Show(parent, point);
            // Focus is given after Show so that typing goes straight into the box.
            textTitle.Focus();
        }
        /// <summary>
        /// 按下键，【确认】
        /// </summary>
        void textTitle_OnTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            this.isPressEnter = true;
            // An empty title closes without raising the event here, and because isPressEnter is
            // already set, the Closed handler skips it too, so no rename is reported.
            if (textTitle.ShowText == string.Empty || textTitle.ShowText == "")
            {
                this.Close();
                return;
            }
            // With no subscriber this returns before Close, so Enter leaves the drop-down open.
            if (OnEditTabTitle == null)
                return;
            OnEditTabTitle(index, textTitle.ShowText);
            this.Close();
        }

        void KnEditTabText_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Reached for every close not caused by Enter; the current text is reported even if it
            // is empty.
            if (isPressEnter)
                return;
            if (OnEditTabTitle != null)
            {
                OnEditTabTitle(index, textTitle.ShowText);
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
