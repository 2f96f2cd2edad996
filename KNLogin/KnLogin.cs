/*
 * Shows a borderless login window, also exposed as a workspace plugin, that signs a user in either
 * to a market-data server alone or to a trading server followed by a market-data server. On load
 * it reads the remembered accounts and the server lists from local files, starts two login
 * adapters and connects to each login server listed in the app config. The adapters raise events
 * that the handlers marshal onto the form with Invoke. A completed trade login chains into a
 * market login that uses the market panel's fields. When the market adapter reports 100%, the
 * handler loads skin images and plugins, then ends the dialog with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.MarketAdapter;
using ElteRio.TradeAdapter;
using ElteRio.TradeApi;
using IxveZa;
using KNLogin.Properties;
using KNPlugin;
using TorriBex.KnLoginTextBox;
using KnVersion;

namespace KNLogin
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnLogin : Form, KnIPlugin
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel btnClose;

        private System.Windows.Forms.Label lblStatus;

        private System.Windows.Forms.Panel pnlTrading;

        private TorriBex.KnLoginTextBox.KnTextInput txtTradingPassword;

        private TorriBex.KnLoginTextBox.KnTextInput txtTradingId;

        private System.Windows.Forms.Panel btnTradingLogin;

        private System.Windows.Forms.ComboBox cmbTradingFunds;

        private System.Windows.Forms.CheckBox cbTradingRemerber;

        private System.Windows.Forms.Panel btnMarketSelect;

        private System.Windows.Forms.Panel btnTradingSelect;

        private System.Windows.Forms.Panel pnlMarket;

        private TorriBex.KnLoginTextBox.KnTextInput txtMarketPassword;

        private TorriBex.KnLoginTextBox.KnTextInput txtMarketId;

        private System.Windows.Forms.Panel btnMarketLogin;

        private System.Windows.Forms.ComboBox cmbMarketFunds;

        private System.Windows.Forms.CheckBox cbMarketRemerber;

        private System.Windows.Forms.Label lblVersion;

        /// <summary>
        /// Plugin version reported to the host; it is a fixed string and is not read from the
        /// assembly.
        /// </summary>
        public string Version
        {
            get
            {
                return "2.3.0.0";
            }
        }

        /// <summary>
        /// Backs GetResources, which supplies the watermark and checkbox texts set in KnLogin_Load.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnLogin));

        /// <summary>
        /// Trading servers keyed by ServerName, filled once by InitServers from the XML server
        /// file. Both the trade login and WriteMainAccount use it to check that the combo text
        /// names a known server.
        /// </summary>
        private Dictionary<string, KnServers> DictionaryServers = new Dictionary<string, KnServers>();

        /// <summary>
        /// Market server rows shown in cmbMarketFunds. KnLogin_Load adds its columns with
        /// Columns.Add(name), so every column holds strings; nPort is therefore parsed back with
        /// Convert.ToInt32 wherever it is used. It is filled from the local cache in InitServers
        /// and replaced by adapter callbacks, so every reader and writer locks on it.
        /// </summary>
        private DataTable dtMarketServer = new DataTable();

        private Dictionary<string, KNServerInfomation> ServerInfo = new Dictionary<string, KNServerInfomation>();

        /// <summary>
        /// Remembered login choices, loaded by ReadMainAccount and written back by
        /// WriteMainAccount. The remember flags are compared as the strings "TRUE" and "FALSE".
        /// </summary>
        public MainAccounts mainAccounts = new MainAccounts();

        private KnLoginAdapter adapter = new KnLoginAdapter();

        private KnTradeLoginAdapter tradeAdapter = new KnTradeLoginAdapter();

        private double scaleX = 1.0;

        private double scaleY = 1.0;

        public KnLogin()
        {
            // These three styles give double-buffered, fully owner-drawn painting, which avoids
            // flicker on the stretched background image.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        public void Initialize()
        {
            // Registers the market adapter with the host so that other plugins can reach it.
            KnAdapters.RegisterAdapter(adapter);
        }

        public void SetParam(params object[] param)
        {
            
        }

        public void UnInitialize()
        {
            // Disposes the same adapter that KnLogin_FormClosed also disposes.
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return KNLogin.Properties.Resources.pluginId;
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnWorkspace;
        }

        /// <summary>
        /// Lays out the form, wires events, restores remembered accounts and then starts the
        /// network side. The order matters: the columns of dtMarketServer must exist before
        /// InitServers fills rows, and both server lists must be in the combos before the adapters
        /// start raising events.
        /// </summary>
        private void KnLogin_Load(object sender, EventArgs e)
        {
            SuspendLayout();
            Text = KnDataCenter.AppConfig.SoftName;
            KnFuncHelp.SetFormShadow(Handle);
            scaleX = KnFuncHelp.scaleUIX;
            scaleY = KnFuncHelp.scaleUIY;
            // Sizes and positions are written in design units (a 750 by 403 window) and converted
            // by KnFuncHelp for the current UI scale.
            this.Size = KnFuncHelp.GetScaleSize(new Size(750, 403));
            pnlMarket.Location = KnFuncHelp.GetScalePoint(new Point(442, 125));
            pnlTrading.Location = KnFuncHelp.GetScalePoint(new Point(442, 125));
            btnMarketSelect.Location = KnFuncHelp.GetScalePoint(new Point(435, 72));
            btnTradingSelect.Location = KnFuncHelp.GetScalePoint(new Point(559, 72));
            btnClose.Location = KnFuncHelp.GetScalePoint(new Point(710, 0));
            pnlMarket.Visible = false;
            pnlTrading.Visible = true;
            pnlMarket.BackColor = Color.Transparent;
            pnlTrading.BackColor = Color.Transparent;
            btnMarketLogin.MouseClick += btnMarketLogin_MouseClick;
            btnTradingLogin.MouseClick += btnTradingLogin_MouseClick;
            btnClose.MouseClick += btnClose_MouseClick;
            FormClosed += KnLogin_FormClosed;
            if (File.Exists(KNLogin.Properties.Resources.IconFilePath))
            {
                Icon = new Icon(KNLogin.Properties.Resources.IconFilePath);
            }
            // Must run before the GetImageMap calls below, because it is what puts the button
            // images into the image map.
            LoadLoginImage();
            BackgroundImage = GetResourceImage(KNLogin.Properties.Resources.BackImageFilePath);
            BackgroundImageLayout = ImageLayout.Stretch;
            btnClose.BackColor = Color.Transparent;
            btnClose.BackgroundImage = KnDataCenter.GetImageMap("close_default");
            btnClose.BackgroundImageLayout = ImageLayout.Stretch;
            btnClose.MouseEnter += btnClose_MouseEnter;
            btnClose.MouseLeave += btnClose_MouseLeave;
            btnMarketSelect.BackColor = Color.Transparent;
            btnMarketSelect.BackgroundImage = KnDataCenter.GetImageMap("market_sign_unselect");
            btnMarketSelect.BackgroundImageLayout = ImageLayout.Stretch;
            btnMarketSelect.MouseClick += btnMarketSelect_MouseClick;
            btnTradingSelect.BackColor = Color.Transparent;
            btnTradingSelect.BackgroundImage = KnDataCenter.GetImageMap("trade_sign_select");
            btnTradingSelect.BackgroundImageLayout = ImageLayout.Stretch;
            btnTradingSelect.MouseClick += btnTradingSelect_MouseClick;
            btnMarketLogin.BackColor = Color.Transparent;
            btnMarketLogin.BackgroundImage = KnDataCenter.GetImageMap("login_default");
            btnMarketLogin.BackgroundImageLayout = ImageLayout.Center;
            btnMarketLogin.MouseEnter += btnMarketLogin_MouseEnter;
            btnMarketLogin.MouseLeave += btnMarketLogin_MouseLeave;
            btnTradingLogin.BackColor = Color.Transparent;
            btnTradingLogin.BackgroundImage = KnDataCenter.GetImageMap("login_default");
            btnTradingLogin.BackgroundImageLayout = ImageLayout.Center;
            btnTradingLogin.MouseEnter += btnTradingLogin_MouseEnter;
            btnTradingLogin.MouseLeave += btnTradingLogin_MouseLeave;
            txtMarketId.WaterText = GetResources("IdWaterText");
            txtTradingId.WaterText = GetResources("IdWaterText");
            txtMarketPassword.WaterText = GetResources("PasswordWaterText");
            txtTradingPassword.WaterText = GetResources("PasswordWaterText");
            this.cbMarketRemerber.Text = GetResources("RemerberText");
            this.cbTradingRemerber.Text = GetResources("RemerberText");
            this.cbMarketRemerber.Text = "记住账户";
            this.cbTradingRemerber.Text = "记住账户";
            ResumeLayout();
            dtMarketServer.Columns.Add("nPort");
            dtMarketServer.Columns.Add("szAddress");
            dtMarketServer.Columns.Add("szName");
            // A missing account file leaves the default MainAccounts in place, so neither remember
            // flag equals "TRUE" and the trading panel stays in front.
            ReadMainAccount();
            // If the market account is remembered, the form opens on the market panel instead of
            // the trading panel.
            if (mainAccounts.isMarketRemember == "TRUE")
            {
                btnTradingSelect.BackgroundImage = KnDataCenter.GetImageMap("trade_sign_unselect");
                btnMarketSelect.BackgroundImage = KnDataCenter.GetImageMap("market_sign_select");
                pnlTrading.Visible = false;
                pnlMarket.Visible = true;
            }
            txtMarketId.Text = mainAccounts.isMarketRemember == "TRUE" ? mainAccounts.MarketAccount : "Market";
            txtMarketPassword.Text = "market";
            cbMarketRemerber.Checked = mainAccounts.isMarketRemember == "TRUE";
            txtTradingId.Text = mainAccounts.isTradeRemember == "TRUE" ? mainAccounts.TradeAccount : "";
            txtTradingPassword.Text = "";
            cbTradingRemerber.Checked = mainAccounts.isTradeRemember == "TRUE";
            // The market combo is filled here from the cached file. adapter_OnReceiveMarketServer
            // replaces the list once the adapter delivers fresh servers.
            InitServers();
            ShowVersion();
            KeyUp += KnLogin_KeyUp;
            adapter.OnReceiveMarketServer += adapter_OnReceiveMarketServer;
            adapter.OnReceiveLoginStatus += adapter_OnReceiveLoginStatus;
            // The handlers are subscribed before Start, so no status or server event raised after
            // starting is missed.
            adapter.Start();
            tradeAdapter.OnReceiveLoginStatus += tradeAdapter_OnReceiveLoginStatus;
            tradeAdapter.OnReceiveTradeLogin += tradeAdapter_OnReceiveTradeLogin;
            tradeAdapter.Start();
            // Relies on adapter having been started just above.
            ConnectionLoginServer();
            // Fills KnDataCenter.version in the background. Both login handlers read that value,
            // so a click before this thread finishes sees whatever value it held at that moment.
            Thread thread = new Thread(delegate()
            {
                KnVersionRequest.KnVerifyVersion(".\\Config\\AppConfig.xml", ref KnDataCenter.version, true);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Asks the market adapter to connect to each "host:port" entry in LoginSvrAddress, which
        /// is separated by ';'. For "h1:9000;h2:9001;" it connects to h1 on 9000 and to h2 on 9001.
        /// The empty entry after the last ';' is skipped, as is any entry without exactly one ':'
        /// or with a port that is not an integer, such as "h3" or "h3:x".
        /// </summary>
        private void ConnectionLoginServer()
        {
            string[] addresses = KnDataCenter.AppConfig.LoginSvrAddress.Split(new char[]
            {
                ';'
            });
            for (int i = 0; i < addresses.Length; i++)
            {
                string address = addresses[i];
                if (!(address == string.Empty))
                {
                    string[] hostAndPort = address.Split(new char[]
                    {
                        ':'
                    });
                    if (hostAndPort.Length == 2)
                    {
                        int port = 0;
                        if (int.TryParse(hostAndPort[1], out port))
                        {
                            this.adapter.ConnectLoginServer(hostAndPort[0], port);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the login-screen images for skin "1" into the shared image map, using the layout
        /// list in LoginImageLayout.xml. If that file is missing, only an error dialog is shown and
        /// no images are added.
        /// </summary>
        private void LoadLoginImage()
        {
            if (File.Exists(".\\DataConfig\\LoginImageLayout.xml"))
            {
                List<KnImageLayout> layouts = KnFileHelper.XmlDeserializeFromFile<List<KnImageLayout>>(".\\DataConfig\\LoginImageLayout.xml");
                foreach (KeyValuePair<string, Image> image in KnFileHelper.GetImageBuyLocationBatch(KnFuncHelp.GetImageExpertPath("1"), layouts.ToArray()))
                {
                    KnDataCenter.AddImageMap(image.Key, image.Value);
                }
            }
            else
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("程序缺少文件 .\\DataConfig\\LoginImageLayout.xml 启动失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void KnLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            adapter.Dispose();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so Enter reaches this handler from any child
        /// control. It clicks the login button of whichever panel is visible, but only while that
        /// button is enabled, which means no login is in progress. Both click handlers ignore their
        /// arguments, so passing null is harmless.
        /// </summary>
        private void KnLogin_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                if (pnlMarket.Visible && btnMarketLogin.Enabled)
                {
                    btnMarketLogin_MouseClick(null, null);
                    return;
                }
                if (pnlTrading.Visible && btnTradingLogin.Enabled)
                {
                    btnTradingLogin_MouseClick(null, null);
                }
            }
        }

        /// <summary>
        /// Only failures are handled here: the inputs are enabled again and the error is shown.
        /// Success is handled through tradeAdapter_OnReceiveLoginStatus.
        /// </summary>
        private void tradeAdapter_OnReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            // Invoke needs a window handle, so events that arrive before the form has one, or
            // after it has been destroyed, are dropped.
            if (!base.IsHandleCreated)
            {
                return;
            }
            if (rspInfo.ErrorID != 0)
            {
                base.Invoke(new Action(delegate
                {
                    SetControlsEnable(true);
                    lblStatus.Text = string.Format("交易登陆： {0}", rspInfo.ErrorMsg);
                }));
            }
        }

        /// <summary>
        /// Shows trade login progress while isCompleted is false. Once the trade login completes,
        /// it starts the market login with the selected market server and the market panel's id and
        /// password, using the same lookup as btnMarketLogin_MouseClick.
        /// </summary>
        private void tradeAdapter_OnReceiveLoginStatus(bool isCompleted, double status, string message)
        {
            if (!base.IsHandleCreated)
            {
                return;
            }
            if (!isCompleted)
            {
                base.Invoke(new Action(delegate
                {
                    lblStatus.Text = string.Format("交易登陆：（{0}%） {1}", status.ToString("0"), message);
                }));
            }
            else
            {
                base.Invoke(new Action(delegate
                {
                    if (cmbMarketFunds.Text == string.Empty)
                    {
                        SetControlsEnable(true);
                        lblStatus.Text = string.Format("行情登陆： {0}", "未选择行情地址，登陆失败。");
                    }
                    else
                    {
                        // Single quotes are doubled for the DataTable filter syntax, so a name
                        // such as O'Neil becomes the filter szName = 'O''Neil'.
                        DataRow[] rows = dtMarketServer.Select("szName = '" + cmbMarketFunds.Text.Replace("'", "''") + "'");
                        if (rows.Length == 0)
                        {
                            SetControlsEnable(true);
                            lblStatus.Text = string.Format("行情登陆： {0}", "无效的行情地址，登陆失败。");
                        }
                        else
                        {
                            string serverAddress = KnFuncHelp.DoMain2ip(rows[0]["szAddress"].ToString());
                            // Passing new char[1] trims trailing '\0' characters, which the
                            // fixed-size name fields from the server can leave behind.
                            KnDataCenter.MarketServerName = cmbMarketFunds.Text.TrimEnd(new char[1]);
                            KnDataCenter.MarketServerAddress = serverAddress;
                            lblStatus.Text = string.Format("行情登陆： {0}", "开始登陆行情。");
                            adapter.LoginMarketServer(serverAddress, Convert.ToInt32(rows[0]["nPort"]), txtMarketId.Text, txtMarketPassword.Text);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Handles the market adapter's progress events. A negative status is a failure: the inputs
        /// are enabled again, the message is shown and traced, and the method returns. Values from
        /// 0 up to but not including 100 only update the label. Exactly 100 loads the skin images
        /// and plugins and closes the dialog.
        /// </summary>
        private void adapter_OnReceiveLoginStatus(double status, string message)
        {
            if (!base.IsHandleCreated)
            {
                return;
            }
            if (status < 0.0)
            {
                // SetControlsEnable does its own Invoke, so it can be called from this adapter
                // thread.
                SetControlsEnable(true);
                lblStatus.Invoke(new Action(delegate
                {
                    lblStatus.Text = string.Format("行情登陆： {0}", message);
                }));
                IxveZa.Write(IxveZaEnum.Trace, "行情登陆： 行情账号：{0}，信息：{1}", new object[]
                {
                    txtMarketId.Text,
                    message
                });
                return;
            }
            base.Invoke(new Action(delegate
            {
                lblStatus.Text = string.Format("行情登陆：（进度：{0}%） 信息：{1}", status.ToString("0"), message);
            }));
            if (status != 100.0)
            {
                return;
            }
            base.Invoke(new Action(delegate
            {
                lblStatus.Text = "正在加载资源中...";
            }));
            // The images for the current skin are loaded synchronously because the main window
            // needs them at once. Their keys carry the skin number as a suffix, so "close_default"
            // becomes "close_default1" for skin 1.
            if (File.Exists(".\\DataConfig\\ImageLayout.xml"))
            {
                List<KnImageLayout> layouts = KnFileHelper.XmlDeserializeFromFile<List<KnImageLayout>>(".\\DataConfig\\ImageLayout.xml");
                KnImageLayout[] layouts2 = layouts.ToArray();
                foreach (KeyValuePair<string, Image> image in KnFileHelper.GetImageBuyLocationBatch(KnFuncHelp.GetImageExpertPath(KnDataCenter.IndividualConfig.SkinFlag.ToString()), layouts2))
                {
                    KnDataCenter.AddImageMap(image.Key + KnDataCenter.IndividualConfig.SkinFlag.ToString(), image.Value);
                }
                // Loads the other skin's images on a background thread. A SkinFlag of 1 picks "2",
                // and any other value picks "1".
                new Thread(new ThreadStart(new Action(delegate
                {
                    string value = (KnDataCenter.IndividualConfig.SkinFlag == 1) ? "2" : "1";
                    foreach (KeyValuePair<string, Image> image2 in KnFileHelper.GetImageBuyLocationBatch(KnFuncHelp.GetImageExpertPath(value), layouts2))
                    {
                        KnDataCenter.AddImageMap(image2.Key + value, image2.Value);
                    }
                })))
                {
                    IsBackground = true
                }.Start();
            }
            else
            {
                // Without the layout file the method returns here, so plugins are not loaded, the
                // dialog stays open and the inputs stay disabled.
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("程序缺少文件 .\\DataConfig\\ImageLayout.xml 启动失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            base.Invoke(new Action(delegate
            {
                KnPlugins.LoadPlugins();
                lblStatus.Text = "资源加载：（100%） 资源加载完成。";
            }));
            // Unsubscribing prevents a second 100% event from loading the plugins twice.
            adapter.OnReceiveLoginStatus -= adapter_OnReceiveLoginStatus;
            // Setting DialogResult closes the form when it is shown modally and hands OK back to
            // the caller.
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Receives the market server list from the adapter. It first caches the list to
        /// MarketServerFilePath so that InitServers can show it on the next start, then rebuilds
        /// both KnDataCenter's list and dtMarketServer. A failed save is only logged, and the list
        /// is still applied.
        /// </summary>
        private void adapter_OnReceiveMarketServer(List<KNServerInfomation> servers)
        {
            try
            {
                KnDealBinaryFile.SaveBinaryFile<List<KNServerInfomation>>(servers, KNLogin.Properties.Resources.MarketServerFilePath);
            }
            catch (Exception ex)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "[KnLogin] 将行情服务器信息保存到本地文件时出错：{0}", new object[]
                {
                    ex
                });
            }
            lock (dtMarketServer)
            {
                dtMarketServer.Clear();
                KnDataCenter.ClearMarketServerInfos();
                foreach (KNServerInfomation current in servers)
                {
                    // Byte fields are decoded with code page 936. KnDataCenter gets trimmed
                    // strings, while the table rows keep the untrimmed decoded text, so the combo
                    // and its Select filters work on the untrimmed names.
                    KnDataCenter.AddMarketServerInfo(Encoding.GetEncoding(936).GetString(current.szAddress).TrimEnd(new char[1]), current.nPort, Encoding.GetEncoding(936).GetString(current.szName).TrimEnd(new char[1]));
                    dtMarketServer.Rows.Add(new object[]
                    {
                        current.nPort,
                        Encoding.GetEncoding(936).GetString(current.szAddress),
                        Encoding.GetEncoding(936).GetString(current.szName)
                    });
                }
            }
            base.Invoke(new Action(delegate
            {
                // Clearing DataSource first makes the combo rebind to the same, now refilled,
                // table. The first server is selected only when nothing is shown yet.
                this.cmbMarketFunds.DataSource = null;
                this.cmbMarketFunds.DisplayMember = "szName";
                this.cmbMarketFunds.DataSource = dtMarketServer;
                if (cmbMarketFunds.Text == "" && cmbMarketFunds.Items.Count > 0)
                {
                    cmbMarketFunds.SelectedIndex = 0;
                }
            }));
        }

        private string GetResources(string resourceName)
        {
            return resources.GetString(resourceName);
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = KnDataCenter.ImageMap["close_default"];
        }

        private void btnClose_MouseEnter(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = KnDataCenter.ImageMap["close_mouse"];
        }

        private void btnTradingSelect_MouseClick(object sender, MouseEventArgs e)
        {
            btnTradingSelect.BackgroundImage = KnDataCenter.ImageMap["trade_sign_select"];
            btnMarketSelect.BackgroundImage = KnDataCenter.ImageMap["market_sign_unselect"];
            pnlTrading.Visible = true;
            pnlMarket.Visible = false;
        }

        private void btnMarketSelect_MouseClick(object sender, MouseEventArgs e)
        {
            btnMarketSelect.BackgroundImage = KnDataCenter.ImageMap["market_sign_select"];
            btnTradingSelect.BackgroundImage = KnDataCenter.ImageMap["trade_sign_unselect"];
            pnlMarket.Visible = true;
            pnlTrading.Visible = false;
        }

        private void btnTradingLogin_MouseLeave(object sender, EventArgs e)
        {
            btnTradingLogin.BackgroundImage = KnDataCenter.ImageMap["login_default"];
        }

        private void btnTradingLogin_MouseEnter(object sender, EventArgs e)
        {
            btnTradingLogin.BackgroundImage = KnDataCenter.ImageMap["login_mouse"];
        }

        private void btnMarketLogin_MouseLeave(object sender, EventArgs e)
        {
            btnMarketLogin.BackgroundImage = KnDataCenter.ImageMap["login_default"];
        }

        private void btnMarketLogin_MouseEnter(object sender, EventArgs e)
        {
            btnMarketLogin.BackgroundImage = KnDataCenter.ImageMap["login_mouse"];
        }

        private void btnClose_MouseClick(object sender, MouseEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Checks, in order, that no updater marker file exists, the version requirement, a known
        /// trading server, and a non-empty account and password. Each failure shows a message and
        /// returns with the inputs still enabled. After that it disables the inputs and starts the
        /// trade login, and the adapter events decide what follows.
        /// </summary>
        private void btnTradingLogin_MouseClick(object sender, MouseEventArgs e)
        {
            if (File.Exists(".\\update.config") || File.Exists(".\\updatepid.config"))
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("升级程序正在工作，请完成升级程序后再登陆！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (KnDataCenter.version != null && KnDataCenter.version.minVersion != string.Empty)
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("当前程序版本小于程序启动最低要求，请完成升级程序后再登陆！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (cmbTradingFunds.Text == string.Empty)
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("请选择交易服务器！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!DictionaryServers.ContainsKey(cmbTradingFunds.Text))
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("无效的交易服务器地址！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (txtTradingId.Text.Trim() == string.Empty)
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("请输入交易账号！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (txtTradingPassword.Text.Trim() == string.Empty)
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("请输入交易密码！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            IxveZa.InitIxveZa(txtTradingId.Text, false);
            lblStatus.Text = string.Format("交易登陆： {0}", "开始登陆交易。");
            SetControlsEnable(false);
            // The server's TradeAddress is rewritten into resolved addresses before it is passed
            // on, and the id and password are sent trimmed.
            KnTradeApi.KNTradeLogin(ResolveTradeServerAddresses(DictionaryServers[cmbTradingFunds.Text].TradeAddress), txtTradingId.Text.Trim(), txtTradingPassword.Text.Trim());
            // Saved after the login request is sent, whatever its outcome.
            this.WriteMainAccount(false);
        }

        private string ResolveTradeServerAddresses(string addresses)
        {
            string result = string.Empty;
            string[] entries = addresses.Split(new char[]
            {
                ';'
            });
            for (int i = 0; i < entries.Length; i++)
            {
                string entry = entries[i];
                if (!(entry == string.Empty))
                {
                    string[] parts = entry.Split(new char[]
                    {
                        ':'
                    });
                    if (parts.Length == 3)
                    {
                        result = string.Concat(new string[]
                        {
                            result,
                            parts[0],
                            "://",
                            KnFuncHelp.DoMain2ip(parts[1].Replace("/", "")),
                            ":",
                            parts[2],
                            ";"
                        });
                    }
                }
            }
            // Drops the trailing ';'. If no entry had three parts, result is empty and Remove(-1)
            // throws ArgumentOutOfRangeException.
            result = result.Remove(result.Length - 1);
            return result;
        }

        /// <summary>
        /// Starts a market-only login. The update, version and selection checks match the trade
        /// login, and the table lookup under the lock rejects names that are no longer in the
        /// current server list.
        /// </summary>
        private void btnMarketLogin_MouseClick(object sender, MouseEventArgs e)
        {
            if (File.Exists(".\\update.config") || File.Exists(".\\updatepid.config"))
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("升级程序正在工作，请完成升级程序后再登陆！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (KnDataCenter.version != null && KnDataCenter.version.minVersion != string.Empty)
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("当前程序版本小于程序启动最低要求，请完成升级程序后再登陆！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (cmbMarketFunds.Text == string.Empty)
            {
                TorriBex.KnMessageBox.KnMessageShow.ShowDialog("请选择行情服务器！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // An empty string is passed because the market login has no account id at this point.
            IxveZa.InitIxveZa(string.Empty, false);
            lock (dtMarketServer)
            {
                DataRow[] rows = dtMarketServer.Select("szName = '" + cmbMarketFunds.Text.Replace("'", "''") + "'");
                if (rows.Length == 0)
                {
                    TorriBex.KnMessageBox.KnMessageShow.ShowDialog("无效的行情服务器地址！", "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                SetControlsEnable(false);
                string serverAddress = KnFuncHelp.DoMain2ip(rows[0]["szAddress"].ToString());
                KnDataCenter.MarketServerName = cmbMarketFunds.Text.TrimEnd(new char[1]);
                KnDataCenter.MarketServerAddress = serverAddress;
                this.adapter.LoginMarketServer(serverAddress, Convert.ToInt32(rows[0]["nPort"]), txtMarketId.Text, txtMarketPassword.Text);
            }
            // Called outside the lock because WriteMainAccount takes the same lock itself.
            this.WriteMainAccount(true);
        }

        /// <summary>
        /// Enables or disables all twelve inputs of both panels at once, which prevents a second
        /// login while one is running. Invoke makes this callable from adapter threads. Without a
        /// handle it does nothing.
        /// </summary>
        private void SetControlsEnable(bool enabled)
        {
            if (!base.IsHandleCreated)
            {
                return;
            }
            btnMarketLogin.Invoke(new Action(delegate
            {
                txtMarketId.Enabled = enabled;
                txtTradingId.Enabled = enabled;
                btnMarketLogin.Enabled = enabled;
                cmbMarketFunds.Enabled = enabled;
                btnTradingLogin.Enabled = enabled;
                cmbTradingFunds.Enabled = enabled;
                btnMarketSelect.Enabled = enabled;
                btnTradingSelect.Enabled = enabled;
                cbMarketRemerber.Enabled = enabled;
                cbTradingRemerber.Enabled = enabled;
                txtMarketPassword.Enabled = enabled;
                txtTradingPassword.Enabled = enabled;
            }));
        }

        /// <summary>
        /// Message 513 is rewritten to 161 with WParam 2 and LParam cleared before default
        /// processing. OnMouseDown is raised first, at the current screen cursor position, because
        /// the rewritten message no longer carries the original mouse event.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 513)
            {
                m.Msg = 161;
                m.LParam = IntPtr.Zero;
                m.WParam = new IntPtr(2);
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Control.MousePosition.X, Control.MousePosition.Y, 0));
                base.WndProc(ref m);
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns null when KnFileHelper rejects the path; otherwise the image is loaded from
        /// disk.
        /// </summary>
        private Image GetResourceImage(string resourceImgName)
        {
            if (!KnFileHelper.VerifyFilePath(resourceImgName))
            {
                return null;
            }
            Image image = Image.FromFile(resourceImgName);
            if (image == null)
            {
                return null;
            }
            return image;
        }

        /// <summary>
        /// Fills the trading combo from the XML server file and the market combo from the cached
        /// binary server list. Either step is skipped when its file fails VerifyFilePath. A
        /// duplicate ServerName in the XML makes Dictionary.Add throw.
        /// </summary>
        private void InitServers()
        {
            if (KnFileHelper.VerifyFilePath(KNLogin.Properties.Resources.ServerFilePath))
            {
                foreach (KnServers current in KnFileHelper.XmlDeserializeFromFile<KnServerList>(KNLogin.Properties.Resources.ServerFilePath).serverList)
                {
                    this.DictionaryServers.Add(current.ServerName, current);
                }
                foreach (KeyValuePair<string, KnServers> current2 in this.DictionaryServers)
                {
                    this.cmbTradingFunds.Items.Add(current2.Value.ServerName);
                }
                // Reselects the trading server saved by the last login, if it still exists.
                // Otherwise the first entry is used.
                if (DictionaryServers.ContainsKey(mainAccounts.TradeServerName))
                {
                    cmbTradingFunds.Text = mainAccounts.TradeServerName;
                }
                if (cmbTradingFunds.Text == "" && cmbTradingFunds.Items.Count > 0)
                {
                    cmbTradingFunds.SelectedIndex = 0;
                }
            }
            if (KnFileHelper.VerifyFilePath(KNLogin.Properties.Resources.MarketServerFilePath))
            {
                List<KNServerInfomation> list = KnDealBinaryFile.LoadBinaryFile<List<KNServerInfomation>>(KNLogin.Properties.Resources.MarketServerFilePath);
                lock (this.dtMarketServer)
                {
                    dtMarketServer.Clear();
                    KnDataCenter.ClearMarketServerInfos();
                    foreach (KNServerInfomation current3 in list)
                    {
                        KnDataCenter.AddMarketServerInfo(Encoding.GetEncoding(936).GetString(current3.szAddress).TrimEnd(new char[1]), current3.nPort, Encoding.GetEncoding(936).GetString(current3.szName).TrimEnd(new char[1]));
                        dtMarketServer.Rows.Add(new object[]
                        {
                            current3.nPort,
                            Encoding.GetEncoding(936).GetString(current3.szAddress),
                            Encoding.GetEncoding(936).GetString(current3.szName)
                        });
                    }
                    cmbMarketFunds.DisplayMember = "szName";
                    cmbMarketFunds.DataSource = dtMarketServer;
                }
                if (cmbMarketFunds.Text == "" && cmbMarketFunds.Items.Count > 0)
                {
                    cmbMarketFunds.SelectedIndex = 0;
                }
            }
        }

        private void ShowVersion()
        {
        }

        /// <summary>
        /// Saves the choices of the panel that just logged in. The account id is kept only when its
        /// remember box is ticked, and the password fields are always stored empty. Ticking
        /// remember on one side sets the other side's flag to "FALSE", so the next start opens on
        /// this side's panel. The flags are written through ToString().ToUpper(), so true becomes
        /// "TRUE", which is the value KnLogin_Load compares against.
        /// </summary>
        private void WriteMainAccount(bool isLoginMarket)
        {
            if (!KnFileHelper.VerifyFilePath(KNLogin.Properties.Resources.MainAccountPath))
            {
                // Creates an empty file and closes it at once before SaveBinaryFile writes to that
                // path.
                File.Create(KNLogin.Properties.Resources.MainAccountPath).Close();
            }
            if (isLoginMarket)
            {
                this.mainAccounts.MarketServerName = this.cmbMarketFunds.Text;
                lock (this.dtMarketServer)
                {
                    DataRow[] rows = this.dtMarketServer.Select("szName = '" + (this.mainAccounts.MarketServerName ?? "").Replace("'", "''") + "'");
                    if (rows.Length != 0)
                    {
                        this.mainAccounts.MarketAddress = rows[0]["szAddress"].ToString();
                    }
                    else
                    {
                        this.mainAccounts.MarketAddress = "";
                    }
                }
                this.mainAccounts.MarketAccount = (this.cbMarketRemerber.Checked ? this.txtMarketId.Text : "");
                this.mainAccounts.MarketPassword = "";
                if (this.cbMarketRemerber.Checked)
                {
                    this.mainAccounts.isTradeRemember = "FALSE";
                }
                this.mainAccounts.isMarketRemember = this.cbMarketRemerber.Checked.ToString().ToUpper();
            }
            else
            {
                this.mainAccounts.TradeServerName = this.cmbTradingFunds.Text;
                if (this.DictionaryServers.ContainsKey(this.mainAccounts.TradeServerName))
                {
                    this.mainAccounts.TradeAddress = this.DictionaryServers[this.mainAccounts.TradeServerName].TradeAddress;
                }
                else
                {
                    this.mainAccounts.TradeAddress = "";
                }
                this.mainAccounts.TradeAccount = (this.cbTradingRemerber.Checked ? this.txtTradingId.Text : "");
                this.mainAccounts.TradePassword = "";
                if (this.cbTradingRemerber.Checked)
                {
                    this.mainAccounts.isMarketRemember = "FALSE";
                }
                this.mainAccounts.isTradeRemember = this.cbTradingRemerber.Checked.ToString().ToUpper();
            }
            KnDealBinaryFile.SaveBinaryFile<MainAccounts>(this.mainAccounts, KNLogin.Properties.Resources.MainAccountPath);
        }

        /// <summary>
        /// Replaces the default mainAccounts only when the account file exists.
        /// </summary>
        private void ReadMainAccount()
        {
            if (!KnFileHelper.VerifyFilePath(KNLogin.Properties.Resources.MainAccountPath))
            {
                return;
            }
            this.mainAccounts = KnDealBinaryFile.LoadBinaryFile<MainAccounts>(KNLogin.Properties.Resources.MainAccountPath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their layout from the form's resources, nests each panel's
        /// inputs inside it, and subscribes KnLogin_Load. KeyPreview is set here, which
        /// KnLogin_KeyUp relies on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnLogin));
            this.btnClose = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.pnlTrading = new System.Windows.Forms.Panel();
            this.txtTradingPassword = new TorriBex.KnLoginTextBox.KnTextInput();
            this.txtTradingId = new TorriBex.KnLoginTextBox.KnTextInput();
            this.btnTradingLogin = new System.Windows.Forms.Panel();
            this.cmbTradingFunds = new System.Windows.Forms.ComboBox();
            this.cbTradingRemerber = new System.Windows.Forms.CheckBox();
            this.btnMarketSelect = new System.Windows.Forms.Panel();
            this.btnTradingSelect = new System.Windows.Forms.Panel();
            this.pnlMarket = new System.Windows.Forms.Panel();
            this.txtMarketPassword = new TorriBex.KnLoginTextBox.KnTextInput();
            this.txtMarketId = new TorriBex.KnLoginTextBox.KnTextInput();
            this.btnMarketLogin = new System.Windows.Forms.Panel();
            this.cmbMarketFunds = new System.Windows.Forms.ComboBox();
            this.cbMarketRemerber = new System.Windows.Forms.CheckBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.pnlTrading.SuspendLayout();
            this.pnlMarket.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(255, 230, 0);
            this.lblStatus.Name = "lblStatus";
            this.pnlTrading.BackColor = System.Drawing.Color.Transparent;
            this.pnlTrading.Controls.Add(this.txtTradingPassword);
            this.pnlTrading.Controls.Add(this.txtTradingId);
            this.pnlTrading.Controls.Add(this.btnTradingLogin);
            this.pnlTrading.Controls.Add(this.cmbTradingFunds);
            this.pnlTrading.Controls.Add(this.cbTradingRemerber);
            resources.ApplyResources(this.pnlTrading, "pnlTrading");
            this.pnlTrading.Name = "pnlTrading";
            resources.ApplyResources(this.btnTradingLogin, "btnTradingLogin");
            this.btnTradingLogin.Name = "btnTradingLogin";
            this.cmbTradingFunds.DropDownHeight = 250;
            this.cmbTradingFunds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTradingFunds, "cmbTradingFunds");
            this.cmbTradingFunds.FormattingEnabled = true;
            this.cmbTradingFunds.Name = "cmbTradingFunds";
            resources.ApplyResources(this.cbTradingRemerber, "cbTradingRemerber");
            this.cbTradingRemerber.BackColor = System.Drawing.Color.Transparent;
            this.cbTradingRemerber.ForeColor = System.Drawing.Color.White;
            this.cbTradingRemerber.Name = "cbTradingRemerber";
            this.cbTradingRemerber.UseVisualStyleBackColor = false;
            resources.ApplyResources(this.btnMarketSelect, "btnMarketSelect");
            this.btnMarketSelect.Name = "btnMarketSelect";
            resources.ApplyResources(this.btnTradingSelect, "btnTradingSelect");
            this.btnTradingSelect.Name = "btnTradingSelect";
            this.pnlMarket.BackColor = System.Drawing.Color.Transparent;
            this.pnlMarket.Controls.Add(this.txtMarketPassword);
            this.pnlMarket.Controls.Add(this.txtMarketId);
            this.pnlMarket.Controls.Add(this.btnMarketLogin);
            this.pnlMarket.Controls.Add(this.cmbMarketFunds);
            this.pnlMarket.Controls.Add(this.cbMarketRemerber);
            resources.ApplyResources(this.pnlMarket, "pnlMarket");
            this.pnlMarket.Name = "pnlMarket";
            resources.ApplyResources(this.btnMarketLogin, "btnMarketLogin");
            this.btnMarketLogin.Name = "btnMarketLogin";
            this.cmbMarketFunds.DropDownHeight = 200;
            this.cmbMarketFunds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbMarketFunds, "cmbMarketFunds");
            this.cmbMarketFunds.FormattingEnabled = true;
            this.cmbMarketFunds.Name = "cmbMarketFunds";
            resources.ApplyResources(this.cbMarketRemerber, "cbMarketRemerber");
            this.cbMarketRemerber.BackColor = System.Drawing.Color.Transparent;
            this.cbMarketRemerber.ForeColor = System.Drawing.Color.White;
            this.cbMarketRemerber.Name = "cbMarketRemerber";
            this.cbMarketRemerber.UseVisualStyleBackColor = false;
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            this.txtMarketPassword.BorderColor = System.Drawing.Color.Orange;
            this.txtMarketPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtMarketPassword, "txtMarketPassword");
            this.txtMarketPassword.Name = "txtMarketPassword";
            this.txtMarketPassword.WaterText = "";
            this.txtMarketId.BorderColor = System.Drawing.Color.Orange;
            this.txtMarketId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtMarketId, "txtMarketId");
            this.txtMarketId.Name = "txtMarketId";
            this.txtMarketId.WaterText = "";
            this.txtTradingPassword.BorderColor = System.Drawing.Color.Orange;
            this.txtTradingPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtTradingPassword, "txtTradingPassword");
            this.txtTradingPassword.Name = "txtTradingPassword";
            this.txtTradingPassword.WaterText = "";
            this.txtTradingId.BorderColor = System.Drawing.Color.Orange;
            this.txtTradingId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtTradingId, "txtTradingId");
            this.txtTradingId.Name = "txtTradingId";
            this.txtTradingId.WaterText = "";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.lblStatus);
            base.Controls.Add(this.lblVersion);
            base.Controls.Add(this.btnMarketSelect);
            base.Controls.Add(this.btnTradingSelect);
            base.Controls.Add(this.pnlMarket);
            base.Controls.Add(this.pnlTrading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "KnLogin";
            base.Load += new System.EventHandler(this.KnLogin_Load);
            this.pnlTrading.ResumeLayout(false);
            this.pnlTrading.PerformLayout();
            this.pnlMarket.ResumeLayout(false);
            this.pnlMarket.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
