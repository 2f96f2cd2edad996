/*
 * Implements a frame window that shows one tab page on its own, with a tools-plugin control docked
 * in a top toolbar panel and the page's control in a content panel below. The constructor builds
 * the tool plugin, marks it as a tab-window tool, initializes it, sends it the current skin's tool
 * style and then skins the frame. Attach and Detach move a page control in and out of the content
 * panel. Key events go through InputManager before the base form handles them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TorriBex.KnFrameForm;
using TorriBex.KnCommon;
using KNPlugin;
using ElteRio;
using ElteRio.UI;
using DorriVik.BravaTor;

namespace KNMultiTab
{
    /// <summary>
    /// 选项卡模式下，单独一页的窗口
    /// </summary>
    public partial class KNTabContentWindow : KnFrameForm, ITagObject
    {
        public KNTabContentWindow()
        {
            InitializeComponent();

            KnIPlugin toolsPlugin = KnPlugins.GetNewPlugin("KNTools", "KnTools");

            this.knTool1 = toolsPlugin as Control;

            // The plugin's IsTabContentWindowTool property is set by reflection before Initialize
            // runs.
            this.knTool1.GetType().GetProperty("IsTabContentWindowTool").SetValue(this.knTool1, true, null);
            toolsPlugin.Initialize();

            KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin(toolsPlugin);

            adapter.SendMessage(KnOperMessage.SETTOOLSTYLE, new object[] { KnDataCenter.KnFormSkin.toolStyle});
            this.panelToolBar.Controls.Add(this.knTool1);
            this.knTool1.Dock = DockStyle.Fill;

            SetClientSkin();
        }

        private Control knTool1 = null;
        /// <summary>
        /// The adapter is looked up from the tool plugin on each read rather than stored.
        /// </summary>
        public KnIAdapter ToolAdapter
        {
            get
            {
                return KnAdapters.GetAdapterFromPlugin(knTool1 as KnIPlugin);
            }
        }
        /// <summary>
        /// Backing field for ShowToolBar; the toolbar panel's visibility changes only when the
        /// setter is used.
        /// </summary>
        private bool _showToolBar = false;

        public bool IsWindowToTabHandled { get; set; }

        private void SetClientSkin()
        {
            KnFormStyle formStyle = KnDataCenter.KnFormSkin;

            this.SetFrameStyle(formStyle.clientStyle.clientFrameStyle);
        }

        public void Attach(Control control)
        {
            panelContent.Controls.Add(control);
        }

        /// <summary>
        /// Returns null when nothing is attached.
        /// </summary>
        public Control Detach()
        {
            if (panelContent.Controls.Count == 0)
                return null;

            // Only the first child is removed, so if several controls were attached, HasContent
            // stays true after one Detach.
            Control ctrl = panelContent.Controls[0];
            panelContent.Controls.Remove(ctrl);

            return ctrl;
        }

        public bool HasContent()
        {
            return panelContent.Controls.Count > 0;
        }

        /// <summary>
        /// Setting this also enables or disables the toolbar panel, not just shows or hides it.
        /// </summary>
        public bool ShowToolBar
        {
            set
            {
                this._showToolBar = value;

                panelToolBar.Visible = value;
                panelToolBar.Enabled = value;
            }
            get
            {
                return this._showToolBar;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool bHandled = false;
            // Key-down is reported with true and key-up with false; base handling runs either way.
            InputManager.HandleKeyEvents(this, e, true, ref bHandled);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            bool bHandled = false;
            InputManager.HandleKeyEvents(this, e, false, ref bHandled);
            base.OnKeyUp(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ITagObject 成员

        /// <summary>
        /// The interface view exposes the form's own Tag, read-only.
        /// </summary>
        object ITagObject.Tag
        {
            get { return base.Tag; }
        }

        #endregion
    }
}
