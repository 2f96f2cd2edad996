/*
 * Provides the system tab, which edits the KnIndividualConfig object that the parent dialog hands
 * in. IniView stores that object and applies the style. The Load handler then fills the controls
 * from it and wires handlers that write each change straight back into the same object. Because
 * Load reads individualConfig, IniView has to run before the control loads. The parent form saves
 * the object only on confirm.
 */
using DorriVik.BravaTor;
using System;
using System.Windows.Forms;

namespace KNSystemParams
{
    public partial class KnSystem : UserControl
    {
        public KnSystem()
        {
            InitializeComponent();
        }
        KnIndividualConfig individualConfig;
        public void IniView(KnIndividualConfig individualConfig, KnSetSystemParamsStyle configStyle)
        {
            this.individualConfig = individualConfig;
            pnlCondition.Dock = DockStyle.Fill;
            this.BackColor = configStyle.FormBackColor;
            this.ForeColor = configStyle.PanelForeColor;
            pnlCondition.BackColor = configStyle.PanelBackColor;

            rbDockLeft.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbDockRight.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            cbShowPositionLine.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            txtImputPath.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
        }

        private void KnSystem_Load(object sender, EventArgs e)
        {
            // The handlers are attached before the controls are filled from the config in the
            // lines below.
            txtImputPath.OnMouseClick += new TorriBex.KnUserTextBox.KnUserTextBox.UserMouseClick(txtImputPath_OnMouseClick);
            rbDockLeft.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(rbDockLeft_CheckedChanged);
            rbDockRight.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(rbDockRight_CheckedChanged);
            cbShowPositionLine.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(cbShowPositionLine_CheckedChanged);
            txtImputPath.OnTextValueChanged += new TorriBex.KnUserTextBox.KnUserTextBox.TextValueChanged(txtImputPath_OnTextValueChanged);
            txtImputPath.ShowText = individualConfig.ImportPath;
            // TradingToolLayout 0 checks left and 1 checks right. Any other value leaves both
            // buttons unchecked until the user picks one.
            rbDockLeft.Checked = individualConfig.TradingToolLayout == 0;
            rbDockRight.Checked = individualConfig.TradingToolLayout == 1;
            cbShowPositionLine.Checked = individualConfig.EnablePositionLine;
        }

        void txtImputPath_OnTextValueChanged(object sender, EventArgs e)
        {
            individualConfig.ImportPath = txtImputPath.ShowText;
        }

        /// <summary>
        /// Derives the layout from the other button. If rbDockLeft is still checked the result is
        /// 0, otherwise it is 1.
        /// </summary>
        void rbDockRight_CheckedChanged(object sender, MouseEventArgs e)
        {
            individualConfig.TradingToolLayout = rbDockLeft.Checked ? 0 : 1;
        }

        /// <summary>
        /// Mirrors rbDockRight_CheckedChanged. If rbDockRight is checked the result is 1, otherwise
        /// it is 0.
        /// </summary>
        void rbDockLeft_CheckedChanged(object sender, MouseEventArgs e)
        {
            individualConfig.TradingToolLayout = rbDockRight.Checked ? 1 : 0;
        }

        void cbShowPositionLine_CheckedChanged(object sender, EventArgs e)
        {
            individualConfig.EnablePositionLine = cbShowPositionLine.Checked;
        }

        /// <summary>
        /// Clicking the path box opens a folder picker. Only an OK result replaces the shown path,
        /// so a cancelled dialog leaves it unchanged.
        /// </summary>
        void txtImputPath_OnMouseClick(object sender, MouseEventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
                txtImputPath.ShowText = folderBrowserDialog1.SelectedPath;
        }
    }
}
