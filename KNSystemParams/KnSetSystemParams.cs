/*
 * Hosts the system-parameter dialog, which edits working copies of the data center's system and
 * individual configs across five tab controls and publishes them only when confirmed. Callers may
 * pass a style through SetSystemParamsStyle, then must call IniView before showing the form,
 * because IniView reads that style and loads the configs. Four tabs share the one systemParams
 * object, so their edits build up in it, while the system tab edits individualConfig. Confirm
 * writes both objects to their files, stores them in the data center and messages the other
 * adapters. Cancel only closes, so the data center keeps its previous objects.
 */
using DorriVik.BravaTor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorriBex.KnButton;
using DorriVik;

namespace KNSystemParams
{
    public class KnSetSystemParams : TorriBex.KnFrameForm.KnFrameForm
    {
        private System.ComponentModel.IContainer components = null;
        private TorriBex.KnTabUserControl.KnTabUserControl TabUserControl;
        private TorriBex.KnButton.KnButton btnConfirm;
        private TorriBex.KnButton.KnButton btnCancle;
        private System.Windows.Forms.Panel pnlShow;

        /// <summary>
        /// Replaced in IniView by the data center copy, so anything set here before IniView is
        /// overwritten.
        /// </summary>
        public KnSystemParams systemParams = new KnSystemParams();
        public KnIndividualConfig individualConfig = new KnIndividualConfig();
        /// <summary>
        /// Used by IniView for the frame, tabs, buttons and file paths, so SetSystemParamsStyle
        /// must be called before IniView to take effect.
        /// </summary>
        KnSetSystemParamsStyle configStyle = new KnSetSystemParamsStyle();
        KnOrderConfig orderConfig = new KnOrderConfig();
        KnListOperate listOperate = new KnListOperate();
        KnSetShortcut setShortcut = new KnSetShortcut();
        KnMessageTips messageTips = new KnMessageTips();
        KnSystem systemTips= new KnSystem();

        public KnSetSystemParams()
        {
            InitializeComponent();
        }
        public void SetSystemParamsStyle(KnSetSystemParamsStyle style)
        {
            configStyle = style;
        }
        public void IniView()
        {
            Size = new Size(870, 630);
            TabUserControl.Dock=DockStyle.Fill;
            SetFrameStyle(configStyle.systemParamsFramaStyle);
            TabUserControl.SetTabStyle(configStyle.systemParamsTabStyle);
            btnCancle.SetButtonStyle(configStyle.KnButtonStyle);
            btnConfirm.SetButtonStyle(configStyle.KnButtonStyle);
            // The tabs edit the object returned by Copy() rather than sysConfig itself; it is only
            // assigned back to the data center in btnConfirm_Click.
            systemParams = ElteRio.KnDataCenter.sysConfig.Copy();
            ElteRio.TradeApi.KNTTradeLoginField field = new ElteRio.TradeApi.KNTTradeLoginField();
            // When the first trade login is a SimulateArbitrage account, all eight price types in
            // the working copy are forced to CompetitorsPrice. If no login field is found, the
            // loaded values stay as they were. The forced values reach the file only if Confirm is
            // pressed.
            if (ElteRio.KnDataCenter.GetTradeLoginField(ElteRio.KnDataCenter.GetFirstTradeLoginInfoKey(), ref field))
            {
                if (field.accountType == DorriVik.BravaTor.KNTAccountType.SimulateArbitrage)
                {
                    systemParams.tCutInstrumentPriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.lClosePriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.lRPositionPriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.lLPositionPriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.ktBuyOpenPriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.ktSellOpenPriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.ktBuyClosePriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;
                    systemParams.ktSellClosePriceType = DorriVik.BravaTor.KNTPriceType.CompetitorsPrice;

                }
                
            }
            individualConfig = ElteRio.KnDataCenter.IndividualConfig.Copy();
            // Tabs are registered before their IniView calls, and orderConfig is selected at the
            // end, so it is the tab shown first.
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("orderConfig", "下单板设置", orderConfig, true));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("listOperate", "列表操作", listOperate, true));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("setShortcut", "快捷键操作", setShortcut, true));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("messageTips", "消息提示", messageTips, true));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("systemTips", "系统设置", systemTips, true));
            orderConfig.IniView(systemParams, configStyle);
            listOperate.IniView(systemParams, configStyle);
            setShortcut.IniView(systemParams, configStyle);
            messageTips.IniView(systemParams, configStyle);
            systemTips.IniView(individualConfig,configStyle);
            //默认是选项卡一
            TabUserControl.SetSelectTab("orderConfig");
        }

        /// <summary>
        /// Click handlers are attached when the form loads rather than in InitializeComponent.
        /// </summary>
        private void KnOrderConfig_Load(object sender, EventArgs e)
        {
             btnConfirm.Click += new EventHandler(btnConfirm_Click);
           btnCancle.Click += new EventHandler(btnCancle_Click);
        }
        /// <summary>
        /// Each object is written to its file before it is stored in the data center and broadcast.
        /// The adapters then receive the same objects that the data center now holds. Setting
        /// DialogResult to OK before Close lets the caller tell a confirm from a cancel.
        /// </summary>
        void btnConfirm_Click(object sender, EventArgs e)
        {
            DorriVik.KnDealBinaryFile.SaveBinaryFile(systemParams, configStyle.SystemParamsFilePath);
            ElteRio.KnDataCenter.sysConfig = systemParams;
            DorriVik.KnDealBinaryFile.SaveBinaryFile(individualConfig, configStyle.IndividualFilePath);
            ElteRio.KnDataCenter.IndividualConfig = individualConfig;
            // Each listener gets the new config in the message; the intraday and candlestick
            // charts re-read it from the data center.
            ElteRio.KnAdapters.SendMessage(ElteRio.KnAdapter.ADAPTERTICKMAP, ElteRio.KnOperMessage.INDIVIDUALCONFIGCHANGE, new object[] { individualConfig });
            ElteRio.KnAdapters.SendMessage(ElteRio.KnAdapter.ADAPTERMARKETGRID, ElteRio.KnOperMessage.SETMARKETSYSTEMPARAMS, new object[] { systemParams });
            ElteRio.KnAdapters.SendMessage(ElteRio.KnAdapter.ADAPTERCHART, ElteRio.KnOperMessage.INDIVIDUALCONFIGCHANGE, new object[] { systemParams });
            ElteRio.KnAdapters.SendMessage(ElteRio.KnAdapter.ADAPTERORDERINSERT, ElteRio.KnOperMessage.SETSYSTEMPARAMS, new object[] { systemParams });
            ElteRio.KnAdapters.SendMessage(ElteRio.KnAdapter.ADAPTERPOSITION, ElteRio.KnOperMessage.SETSYSTEMPARAMS, new object[] { systemParams });
            ElteRio.KnAdapters.SendMessage(ElteRio.KnAdapter.ADAPTERMAINFORM, ElteRio.KnOperMessage.INDIVIDUALCONFIGCHANGE, new object[] { individualConfig });
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Closes without writing files, touching the data center or setting DialogResult, so edits
        /// to the working copies are dropped.
        /// </summary>
        void btnCancle_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void TabUserControl_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlMain comes from the base frame form and holds the tab panel and both buttons. The
        /// minimum and maximum sizes are both 870 by 600, so the user cannot resize the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.TabUserControl = new TorriBex.KnTabUserControl.KnTabUserControl();
            this.btnCancle = new TorriBex.KnButton.KnButton();
            this.btnConfirm = new TorriBex.KnButton.KnButton();
            this.pnlShow = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.pnlShow.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Controls.Add(this.btnCancle);
            this.pnlMain.Size = new System.Drawing.Size(864, 573);
            // 
            // TabUserControl
            // 
            this.TabUserControl.Location = new System.Drawing.Point(45, 22);
            this.TabUserControl.Name = "TabUserControl";
            this.TabUserControl.Size = new System.Drawing.Size(343, 285);
            this.TabUserControl.TabIndex = 0;
            // 
            // btnCancle
            // 
            this.btnCancle.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnCancle.ButtonText = "取消";
            this.btnCancle.Location = new System.Drawing.Point(342, 541);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(80, 25);
            this.btnCancle.TabIndex = 235;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnConfirm.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Location = new System.Drawing.Point(458, 541);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(80, 25);
            this.btnConfirm.TabIndex = 236;
            // 
            // pnlShow
            // 
            this.pnlShow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlShow.Controls.Add(this.TabUserControl);
            this.pnlShow.Location = new System.Drawing.Point(0, 0);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new System.Drawing.Size(864, 535);
            this.pnlShow.TabIndex = 237;
            // 
            // KnSetSystemParams
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(870, 600);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(870, 600);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(870, 600);
            this.Name = "KnSetSystemParams";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统参数设置";
            this.Load += new System.EventHandler(this.KnOrderConfig_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlShow.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
