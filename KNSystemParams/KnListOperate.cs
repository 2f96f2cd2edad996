/*
 * Binds the list-operation settings page to a shared KnSystemParams object. IniView stores that
 * object, applies colours and styles, and hides the order-price rows for Mirror accounts. It must
 * run before the Load event, because KnListOperate_Load reads systemParams to set each checkbox
 * and radio button. Load then attaches one handler per control, and each handler writes the user's
 * choice straight back into the same object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using TorriBex.KnUserLabel;
using TorriBex.KnRadioButton;
using TorriBex.KnUserCheckBox;
using TorriBex.KnUserDevideLine;
using ElteRio;
using ElteRio.TradeApi;

namespace KNSystemParams
{
    public partial class KnListOperate : UserControl
    {
        //系统参数
        private KnSystemParams systemParams;

        public KnListOperate()
        {
            InitializeComponent();
        }


        public void IniView(KnSystemParams systemParams, KnSetSystemParamsStyle configStyle)
        {

            // Only the reference is kept, so every handler below edits the caller's object and no
            // separate save step exists on this page.
            this.systemParams = systemParams;

            // Docking to Fill lets the panel follow the control's size instead of the designer's
            // fixed 795x460.
            pnlListOperate.Dock = DockStyle.Fill;
            this.BackColor = configStyle.FormBackColor;
            this.ForeColor = configStyle.PanelForeColor;
            pnlListOperate.BackColor = configStyle.PanelBackColor;

            // Recolours only the KnUserLabel controls anywhere under the panel. Checkboxes, radio
            // buttons and divider lines get their own styles in the calls that follow.
            SetLabel(pnlListOperate, configStyle.PanelBackColor, configStyle.PanelForeColor);

            devideLineOne.SetStyle(configStyle.KnUserDevideLineStyle);
            devideLineTwo.SetStyle(configStyle.KnUserDevideLineStyle);
            devideLineThree.SetStyle(configStyle.KnUserDevideLineStyle);
            devideLineFour.SetStyle(configStyle.KnUserDevideLineStyle);

            // Each control gets the result of its own Copy() call rather than one style object
            // shared by all five checkboxes.
            cbBeforeOpenOrderAffirm.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            cbDoubleClickCancelOrder.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            cbDoubleClickPositionClose.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            cbRapidOpposite.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            cbRapidLock.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());

            // The same per-control Copy() pattern applies to all eight radio buttons across the
            // three price groups and the volume group.
            radioButton1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radioButton2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radioButton3.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radioButton4.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radioButton5.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radioButton6.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radiocbRapidOpposite_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            radiocbRapidOpposite_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());

            //屏蔽执行价格（该类账户的执行价格传空）
            KNTTradeLoginField fLoginInfo = new KNTTradeLoginField();
            // Only the first trade login key is checked. If the lookup fails or the account is not
            // Mirror, all rows stay visible. The volume row is never hidden here.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref fLoginInfo)
                && fLoginInfo.accountType == KNTAccountType.Mirror)
            {
                pnlDoublePositionPrice.Visible = false;
                pnlBackHandPrice.Visible = false;
                pnlLockPositionPrice.Visible = false;
            } 
   
        }



        /// <summary>
        /// Recursion stops at a KnUserLabel and descends into every other control. For example,
        /// pnlListOperate → pnlLockPositionPrice → label10 is recoloured, while panel9 is searched
        /// and its radio buttons are walked into as well.
        /// </summary>
        private void SetLabel(Control control, Color backColor, Color foreColor)
        {
            foreach (Control ctr in control.Controls)
            {
                //判断是否是KnUserLabel类型
                if (ctr is KnUserLabel)
                {
                    ctr.BackColor = backColor;
                    ctr.ForeColor = foreColor;
                }
                else
                {
                    SetLabel(ctr, backColor, foreColor);
                }
            }

        }

        /// <summary>
        /// Each control's initial state is set before its handler is attached, so loading the
        /// stored values does not trigger handlers that write them back.
        /// </summary>
        private void KnListOperate_Load(object sender, EventArgs e)
        {
            //列表操作前确认
            cbBeforeOpenOrderAffirm.Checked = systemParams.lOperationalAffirm;
            cbBeforeOpenOrderAffirm.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(cbBeforeOpenOrderAffirm_CheckedChanged);
            //双击撤单
            cbDoubleClickCancelOrder.Checked = systemParams.lDoubleClickCancel;
            cbDoubleClickCancelOrder.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(cbDoubleClickCancelOrder_CheckedChanged);
            //双击平仓 
            cbDoubleClickPositionClose.Checked = systemParams.lDoubleClickClose;
            cbDoubleClickPositionClose.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(cbDoubleClickPositionClose_CheckedChanged);
            //双击平仓下单价格
            radioButton5.Checked = (systemParams.lClosePriceType == KNTPriceType.CompetitorsPrice);
            // If lClosePriceType is neither CompetitorsPrice nor AnyPrice, both buttons start
            // unchecked and the stored value stays until the user picks one.
            radioButton6.Checked = (systemParams.lClosePriceType == KNTPriceType.AnyPrice);
            radioButton5.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radioButton5_CheckedChanged);
            radioButton6.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radioButton6_CheckedChanged);
            //双击平仓下单手数
            radioButton4.Checked = systemParams.lCloseDefaultVolume == 0;
            // 0 maps to 可平持仓量 (radioButton4) and 1 maps to 开仓默认量 (radioButton3). Any other stored
            // value leaves both unchecked.
            radioButton3.Checked = systemParams.lCloseDefaultVolume == 1;
            radioButton4.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radioButton4_CheckedChanged);
            radioButton3.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radioButton3_CheckedChanged);
            //快速反手
            cbRapidOpposite.Checked = systemParams.lReversePosition;
            cbRapidOpposite.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(cbRapidOpposite_CheckedChanged);

            // radiocbRapidOpposite_1 is the 对手价 button and _2 is 快速成交价, matching the handlers
            // further down.
            radiocbRapidOpposite_1.Checked = systemParams.lRPositionPriceType == KNTPriceType.CompetitorsPrice;
            radiocbRapidOpposite_2.Checked = systemParams.lRPositionPriceType == KNTPriceType.AnyPrice;
            radiocbRapidOpposite_1.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radiocbRapidOpposite_1_CheckedChanged);
            radiocbRapidOpposite_2.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radiocbRapidOpposite_2_CheckedChanged);
            //快速锁仓
            cbRapidLock.Checked = systemParams.lLockPosition;
            cbRapidLock.CheckedChanged += new KnUserCheckBox.CheckedStatusChanged(cbRapidLock_CheckedChanged);
            //快速锁仓下单价格
            radioButton2.Checked = (systemParams.lLPositionPriceType == KNTPriceType.CompetitorsPrice);
            // radioButton2 is 对手价 and radioButton1 is 快速成交价 for the lock-position price, the
            // reverse of what the numbering suggests.
            radioButton1.Checked = (systemParams.lLPositionPriceType == KNTPriceType.AnyPrice);
            radioButton2.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radioButton2_CheckedChanged);
            radioButton1.CheckedChanged += new KnRadioButton.CheckedStatusChanged(radioButton1_CheckedChanged);

        }

        //接受 快速锁仓（快速成交价） check 状态变动
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // The handler runs on both check and uncheck. Unchecking writes the current value back
            // unchanged, so only the newly checked button changes the setting, whichever event
            // fires first. Switching from radioButton2 to radioButton1 ends with AnyPrice.
            systemParams.lLPositionPriceType = radioButton1.Checked ? KNTPriceType.AnyPrice : systemParams.lLPositionPriceType;
        }
        //接受 快速锁仓（对手价） check 状态变动
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.lLPositionPriceType = radioButton2.Checked ? KNTPriceType.CompetitorsPrice : systemParams.lLPositionPriceType;
        }

        //接受 快速反手（快速成交价） check 状态变动
        private void radiocbRapidOpposite_2_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the same keep-on-uncheck rule as the lock-position buttons, applied to
            // lRPositionPriceType.
            systemParams.lRPositionPriceType = radiocbRapidOpposite_2.Checked ? KNTPriceType.AnyPrice : systemParams.lRPositionPriceType;
        }
        //接受 快速反手（对手价） check 状态变动
        private void radiocbRapidOpposite_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.lRPositionPriceType = radiocbRapidOpposite_1.Checked ? KNTPriceType.CompetitorsPrice : systemParams.lRPositionPriceType;
        }
        //接受 双击平仓默认手数（开仓默认量）check 状态变动
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            // Writes 1 to match the mapping Load uses for radioButton3. Unchecking leaves
            // lCloseDefaultVolume as it was.
            systemParams.lCloseDefaultVolume = radioButton3.Checked ? 1 : systemParams.lCloseDefaultVolume;
        }
        //接受 双击平仓默认手数（可平持仓量）check 状态变动
        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            // Writes 0 to match the mapping Load uses for radioButton4.
            systemParams.lCloseDefaultVolume = radioButton4.Checked ? 0 : systemParams.lCloseDefaultVolume;
        }

        //接受双击平仓默认价格（快速成交价）check 状态变动
        private void radioButton6_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the double-click close price only when this button becomes checked.
            systemParams.lClosePriceType = radioButton6.Checked ? KNTPriceType.AnyPrice : systemParams.lClosePriceType;
        }
        //接受双击平仓默认价格（对手价）check 状态变动
        private void radioButton5_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.lClosePriceType = radioButton5.Checked ? KNTPriceType.CompetitorsPrice : systemParams.lClosePriceType;

        }

        //接受快速锁仓 check 状态变动
        private void cbRapidLock_CheckedChanged(object sender, EventArgs e)
        {
            // Checkbox handlers copy the checked state directly, so unchecking stores false
            // instead of keeping the old value.
            systemParams.lLockPosition = cbRapidLock.Checked;
        }
        //接受快速反手 check 状态变动
        private void cbRapidOpposite_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.lReversePosition = cbRapidOpposite.Checked;
        }
        //接受双击持仓平仓 check 状态变动
        private void cbDoubleClickPositionClose_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.lDoubleClickClose = cbDoubleClickPositionClose.Checked;
        }
        //接受双击挂单撤单 check 状态变动
        private void cbDoubleClickCancelOrder_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.lDoubleClickCancel = cbDoubleClickCancelOrder.Checked;
        }
        //接受列表操作前确认 check 状态变动
        private void cbBeforeOpenOrderAffirm_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the setting behind the 列表操作前确认 box, which Load read from lOperationalAffirm.
            systemParams.lOperationalAffirm = cbBeforeOpenOrderAffirm.Checked;
        }
         
    }
}
