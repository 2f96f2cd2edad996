/*
 * Runs the modal trade-login dialog: it restyles its controls, restores the remembered server and
 * account from a binary file, and lists servers read from an XML config. A login click or Enter
 * checks the input, locks the controls and sends the login request. It then saves the account
 * settings and leaves the result to the caller. The caller first applies a style through
 * SetLoginStyle, then reports progress through SetStatusShow and SetControlsEnable. Load depends
 * on ReadMainAccount running before the server combo is filled, because the combo's preselection
 * reads the loaded account.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using TorriBex.KnFrameForm;
using TorriBex.KnMessageBox;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using KNTradeLogin.Properties;
using DorriVik;

namespace KNTradeLogin
{
    public partial class KnTradeLogin : KnFrameForm
    {
        /// <summary>
        /// Default style, replaced by SetLoginStyle; Load re-applies whatever is held here, so a
        /// style set before the form is shown also survives Load.
        /// </summary>
        KnTradeLoginStyle loginStyle = new KnTradeLoginStyle();

        public MainAccounts mainAccounts = new MainAccounts();

        /// <summary>
        /// Keyed by server name; filled once in DealServersFile, then used both to list the combo
        /// items and to look up the trade address for the chosen name.
        /// </summary>
        Dictionary<string, KnServers> DictionaryServers = new Dictionary<string, KnServers>();

        public KnTradeLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies every style part to the frame and controls; text box, button and check box
        /// styles get their own Copy, while the divider and drop-down share the style's instances.
        /// </summary>
        public void SetLoginStyle(KnTradeLoginStyle style)
        {
            loginStyle = style;

            SetFrameStyle(style.tradeLoginFrameStyle);

            txtTradeId.SetTextBoxStyle(loginStyle.KnUserTextBoxStyle.Copy());
            txtTradePassword.SetTextBoxStyle(loginStyle.KnUserTextBoxStyle.Copy());
            btnTradeLogin.SetButtonStyle(loginStyle.KnButtonStyle.Copy());
            cbRemerber.SetCheckBoxStyle(loginStyle.KnUserCheckBoxStyle.Copy());
            devideLine.SetStyle(loginStyle.KnUserDevideLineStyle);
            cmbTradingFunds.SetStyle(loginStyle.KnUserDropDownStyle);

            pnlMain.BackColor = loginStyle.PnlBackColor;
            pnlMain.ForeColor = loginStyle.PnlForeColor;
            lblTradeNet.ForeColor = loginStyle.PnlForeColor;
            lblTradeId.ForeColor = loginStyle.PnlForeColor;
            lblTradePassword.ForeColor = loginStyle.PnlForeColor;
            lblStatus.ForeColor = loginStyle.StatusTextColor;
            lblStatus.BackColor = loginStyle.StatusBackColor;

            SetImageShow();
        }

        public void SetControlsEnable(bool enabled)
        {
            // Control.Invoke needs a window handle, so calls made before the form is created are
            // dropped rather than applied later.
            if(!this.IsHandleCreated)
            {
                return;
            }

            // Marshals the change to the UI thread, because this is called from login callbacks as
            // well as from the click handler.
            pnlMain.Invoke(new Action(() =>
            {
                cmbTradingFunds.Enabled = enabled;
                txtTradeId.Enabled = enabled;
                txtTradePassword.Enabled = enabled;
                cbRemerber.Enabled = enabled;
                btnTradeLogin.Enabled = enabled;
            }));
        }

        public void SetStatusShow(string status)
        {
            this.Invoke(new Action(() =>
            {
                lblStatus.Text = status;
            }));
        }

        private void KnTradeLogin_Load(object sender, EventArgs e)
        {
            txtTradeId.SetTextBoxStyle(loginStyle.KnUserTextBoxStyle.Copy());
            txtTradePassword.SetTextBoxStyle(loginStyle.KnUserTextBoxStyle.Copy());
            btnTradeLogin.SetButtonStyle(loginStyle.KnButtonStyle.Copy());
            cbRemerber.SetCheckBoxStyle(loginStyle.KnUserCheckBoxStyle.Copy());

            pnlMain.BackColor = loginStyle.PnlBackColor;
            pnlMain.ForeColor = loginStyle.PnlForeColor;

            ReadMainAccount();

            // The flag must be exactly "TRUE", the form WriteMainAccount writes (true.ToString()
            // is "True", upper-cased to "TRUE"); otherwise the account box starts empty.
            txtTradeId.ShowText = mainAccounts.isTradeRemember == "TRUE" ? mainAccounts.TradeAccount : "";
            txtTradePassword.ShowText = "";
            cbRemerber.Checked = mainAccounts.isTradeRemember == "TRUE";

            // Servers must be loaded before IniFundsComboxs, which builds the list and the
            // preselection from DictionaryServers.
            DealServersFile();

            IniFundsComboxs();

            btnTradeLogin.MouseClick += new MouseEventHandler(btnTradeLogin_MouseClick);

            this.KeyDown += new KeyEventHandler(KnTradeLogin_KeyDown);

            // The frame's function-button event; only the "Close" flag is handled, and setting
            // DialogResult on a modal form closes it.
            OnClickFuncButton += new ClickFuncButton(KnTradeLogin_OnClickFuncButton);

            lblStatus.VisibleChanged += new EventHandler(lblStatus_VisibleChanged);
        }

        private void SetImageShow()
        {
            // Image keys are a fixed prefix plus the current skin flag, so each skin needs both
            // "tradelogin1…" and "tradelogin2…" entries in ImageMap.
            pnlImage1.BackgroundImage = KnDataCenter.ImageMap["tradelogin1" + KnDataCenter.IndividualConfig.SkinFlag];
            pnlImage2.BackgroundImage = KnDataCenter.ImageMap["tradelogin2" + KnDataCenter.IndividualConfig.SkinFlag];
        }

        private void KnTradeLogin_OnClickFuncButton(object sender, string flag)
        {
            switch (flag)
            { 
                case "Close":
                    DialogResult = DialogResult.Cancel;
                    break;
            }
        }

        void tradeLogin_OnClickCloseButton(object sender)
        {
        }

        private void KnTradeLogin_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode != Keys.Return)
            {
                return;
            }

            // The button is disabled while a login is in progress, so Enter cannot send a second
            // request; the click handler ignores its arguments, so nulls are passed.
            if (!this.btnTradeLogin.Enabled)
            {
                return;
            }

            btnTradeLogin_MouseClick(null, null);
        }

        private void btnTradeLogin_MouseClick(object sender, MouseEventArgs e)
        {
            // Checks run in order: a server is chosen, the name is a known key, then account and
            // password are non-blank after trimming; the first failure shows a message and stops.
            if (this.cmbTradingFunds.Text == string.Empty)
            {
                KnMessageShow.ShowDialog("请选择交易服务器！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
                return;
            }

            if (!DictionaryServers.ContainsKey(this.cmbTradingFunds.Text))
            {
                KnMessageShow.ShowDialog("无效的交易服务器地址！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
                return;
            }

            if (txtTradeId.ShowText.Trim() == string.Empty)
            {
                KnMessageShow.ShowDialog("请输入交易账号！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
                return;
            }

            if (txtTradePassword.ShowText.Trim() == string.Empty)
            {
                KnMessageShow.ShowDialog("请输入交易密码！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
                return;
            }

            SetControlsEnable(false);

            lblStatus.Visible = true;
            IxveZa.IxveZa.InitIxveZa(this.txtTradeId.ShowText, false);
            lblStatus.Text = string.Format("交易登陆： {0}", "开始登陆交易。");
            // The address comes from the server entry looked up by the displayed name; the account
            // and password are sent trimmed.
            KnTradeApi.KNTradeLogin(DictionaryServers[this.cmbTradingFunds.Text].TradeAddress, txtTradeId.ShowText.Trim(), txtTradePassword.ShowText.Trim());

            // Runs for every attempt that passes validation, so the chosen server and the remember
            // choice are saved even if the login later fails.
            WriteMainAccount();

        }

        private void DealServersFile()
        {
            if (!KnFileHelper.VerifyFilePath(Resources.ServerFilePath))
            {
                return;
            }

            List<KnServers> serverList = KnFileHelper.XmlDeserializeFromFile<KnServerList>(Resources.ServerFilePath).serverList;

            foreach (var item in serverList)
            {
                // Server names must be unique, since Dictionary.Add throws on a repeated key.
                DictionaryServers.Add(item.ServerName, item);
            }
        }

        private void IniFundsComboxs()
        {
            cmbTradingFunds.DropDownStyle = DropDownStyle.DropDownList;

            foreach (var item in DictionaryServers)
            {
                cmbTradingFunds.AddItem(item.Value.ServerName);
            }

            // The saved server is preselected only if it still exists in the config and
            // remembering is on.
            if (DictionaryServers.ContainsKey(mainAccounts.TradeServerName) && (mainAccounts.isTradeRemember == "TRUE"))
            {
                cmbTradingFunds.ShowText = mainAccounts.TradeServerName;
            }

            if (cmbTradingFunds.ShowText == "")
            {
                // If nothing was preselected, the first server in the list is chosen.
                cmbTradingFunds.SelectIndex = 0;
            }
        }

        private void WriteMainAccount()
        {
            if (!KnFileHelper.VerifyFilePath(Resources.MainAccountPath))
            {
                // Creates an empty file first so the save writes to an existing path.
                File.Create(Resources.MainAccountPath).Close();
            }

            mainAccounts.TradeServerName = this.cmbTradingFunds.Text;
            if (DictionaryServers.ContainsKey(mainAccounts.TradeServerName))
            {
                mainAccounts.TradeAddress = DictionaryServers[mainAccounts.TradeServerName].TradeAddress;
            }
            else
            {
                mainAccounts.TradeAddress = "";
            }
            mainAccounts.TradeAccount = cbRemerber.Checked ? txtTradeId.ShowText : "";
            // The password is always blanked before saving; the account is kept only when the
            // check box is ticked.
            mainAccounts.TradePassword = "";
            mainAccounts.isTradeRemember = cbRemerber.Checked.ToString().ToUpper();

            KnDealBinaryFile.SaveBinaryFile<MainAccounts>(mainAccounts, Resources.MainAccountPath);
        }

        private void ReadMainAccount()
        {
            if (!KnFileHelper.VerifyFilePath(Resources.MainAccountPath))
            {
                return;
            }

            // If the file is missing, mainAccounts keeps its fresh default instance.
            mainAccounts = KnDealBinaryFile.LoadBinaryFile<MainAccounts>(Resources.MainAccountPath);
        }

        private void lblStatus_VisibleChanged(object sender, EventArgs e)
        {
            // Height is 325 while the status label shows and 323 otherwise.
            pnlMain.Height = lblStatus.Visible ? 322 + 3 : 322 + 1;
        }
    }
}
