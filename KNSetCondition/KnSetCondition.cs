/*
 * Builds and edits a conditional pre-placed order, then stores it in the public condition field
 * for the caller. The constructor fills the lookup dictionaries and drop-downs. The caller then
 * calls IniView, which shows the account and instrument, seeds prices and creates condition. Load
 * tightens the numeric ranges, applies the style and attaches all event handlers. The checkbox
 * handlers form an enable chain (cancel, then reorder, then point limit, then point value), and
 * unchecking any level clears everything below it. btnConfirm_Click copies every control into
 * condition and ends the modal dialog with OK, so IniView must have run before the user can
 * confirm.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.Condition;
using ElteRio.TradeApi;
using TorriBex;
using TorriBex.KnMessageBox;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TorriBex.KnUserDropDown;
using TorriBex.KnRadioButton;
using TorriBex.KnNumberUpDown;
using TorriBex.KnUserCheckBox;
using TorriBex.KnButton;
using TorriBex.KnUserGroupBox;
using TorriBex.KnUserTimeEdit;
using TorriBex.KnTextBox;

namespace KNSetCondition
{
    public partial class KnSetCondition : TorriBex.KnFrameForm.KnFrameForm
    {
        /// <summary>
        /// Starts as a default style; SetStyle replaces it, and IniShow reads from it both in Load
        /// and after SetStyle.
        /// </summary>
        private KnSetConditionStyle style = new KnSetConditionStyle();
        /// <summary>
        /// Maps display text to order price types; InitCombobox fills it with one entry or five,
        /// depending on the account type.
        /// </summary>
        Dictionary<string, KNTPriceType> priceTypes = new Dictionary<string, KNTPriceType>();
        Dictionary<string, KNTMarketPrice> marketPrices = new Dictionary<string, KNTMarketPrice>();
        /// <summary>
        /// btnConfirm_Click looks up the comparison by the drop-down's Text, so these keys must
        /// match the displayed items exactly.
        /// </summary>
        Dictionary<string, CompareResult1> compares = new Dictionary<string, CompareResult1>();
        /// <summary>
        /// Null until IniView creates it; btnConfirm_Click fills it, and the caller reads it after
        /// DialogResult.OK.
        /// </summary>
        public KnCondition condition;
        public delegate void ShowRiskConditionTip();
        /// <summary>
        /// Backing delegate for OnShowRiskConditionTip; lblShowTip_MouseClick invokes it only when
        /// something has subscribed.
        /// </summary>
        private ShowRiskConditionTip onShowRiskConditionTip;
        public event ShowRiskConditionTip OnShowRiskConditionTip
        {
            add { onShowRiskConditionTip += value; }
            remove { onShowRiskConditionTip -= value; }
        }

        /// <summary>
        /// InitializeComponent must run first because InitCombobox fills drop-downs that it
        /// creates.
        /// </summary>
        public KnSetCondition()
        {
            InitializeComponent();
            InitCombobox();
        }


        /// <summary>
        /// 初始化下拉框
        /// </summary>
        private void InitCombobox()
        {
            // If the first trade login is found and is a Mirror account, only AnyPrice is offered
            // and the list style blocks typing a price. If the lookup fails, or the account is
            // another type, the else branch offers five types and the designer's editable style
            // allows a typed limit price.
            KNTTradeLoginField tradeLoginField = new KNTTradeLoginField();
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref tradeLoginField) && tradeLoginField.accountType == KNTAccountType.Mirror)
            {
                this.cbMessagePriceType.DropDownStyle = DropDownStyle.DropDownList;
                this.priceTypes.Add("快速价", KNTPriceType.AnyPrice);
                this.cbMessagePriceType.AddItems(this.priceTypes.ToDictionary(p => p.Key, p => (object)p.Value));
            }
            else
            {
                this.priceTypes.Add("限价", KNTPriceType.LimitPrice);
                this.priceTypes.Add("最新价", KNTPriceType.LastPrice);
                this.priceTypes.Add("挂单价", KNTPriceType.ListPrice);
                this.priceTypes.Add("快速价", KNTPriceType.AnyPrice);
                this.priceTypes.Add("对手价", KNTPriceType.CompetitorsPrice);
                this.cbMessagePriceType.AddItems(this.priceTypes.ToDictionary(p => p.Key, p => (object)p.Value));
            } 

            this.marketPrices.Add("最新价", KNTMarketPrice.LastPrice);
            this.marketPrices.Add("买一价", KNTMarketPrice.BidPrice);
            this.marketPrices.Add("卖一价", KNTMarketPrice.AskPrice);
            this.cbPO_CPriceType.AddItems(this.marketPrices.ToDictionary(p => p.Key, p => (object)p.Value));
            // A default selection matters because btnConfirm_Click casts this Value directly, and
            // a null Value would fail that cast.
            this.cbPO_CPriceType.SelectIndex = 0;
            this.compares.Add(">=", CompareResult1.GTEQUALITY);
            this.compares.Add("=", CompareResult1.EQUALITY);
            this.compares.Add("<=", CompareResult1.LTEQUALITY);

            this.cbPO_CComparType.AddItems(this.compares.ToDictionary(p => p.Key, p => (object)p.Value));
            // Defaults to the first comparison, so the dictionary lookup in btnConfirm_Click finds
            // a key even if the user never opens this list.
            this.cbPO_CComparType.SelectIndex = 0;

            // Direction and offset are plain strings. btnConfirm_Click maps them back by comparing
            // Text with the first item, so any other text becomes Sell or Close.
            List<string> directions = new List<string>();
            directions.Add("买入");
            directions.Add("卖出");
            this.cbDirection.AddItems(directions);
            List<string> openclose = new List<string>();
            openclose.Add("开仓");
            openclose.Add("平仓");
            this.cbOpenClose.AddItems(openclose);
        }

        /// <summary>
        /// Stores the style and reapplies it at once; Load also calls IniShow, so the style takes
        /// effect whether SetStyle runs before or after the form loads.
        /// </summary>
        public void SetStyle(DorriVik.BravaTor.KnSetConditionStyle style)
        {
            this.style = style;

            IniShow();
        }



        /// <summary>
        /// Pushes the stored style onto the frame, panel, group boxes and every input control; it
        /// changes no values or enable states.
        /// </summary>
        private void IniShow()
        {

            base.SetFrameStyle(this.style.setConditionFrameStyle);
            this.pnlMain.BackColor = this.style.PnlBackColor;
            this.pnlMain.ForeColor = this.style.PnlForeColor;

            this.lbl2.ForeColor = this.style.PnlForeColor;

            this.gbInfomation.SetStyle(this.style.KnUserGroupBoxStyle);
            this.gbCondition.SetStyle(this.style.KnUserGroupBoxStyle);

            this.nudOverPoint.SetNumberUpDownStyle(this.style.KnNumberUpDownStyle);
            this.nudVolume.SetNumberUpDownStyle(this.style.KnNumberUpDownStyle);

            this.nudPO_CContinuous.SetNumberUpDownStyle(this.style.KnNumberUpDownStyle);
            this.nudPO_CPrice.SetNumberUpDownStyle(this.style.KnNumberUpDownStyle);
            this.nudPO_CancelTime.SetNumberUpDownStyle(this.style.KnNumberUpDownStyle);
            this.nudPO_AgainPoint.SetNumberUpDownStyle(this.style.KnNumberUpDownStyle);

            this.rbPO_CTypeContinuous.SetRadioButtonStyle(this.style.KnRadioButtonStyle);
            this.rbPO_CTypeTime.SetRadioButtonStyle(this.style.KnRadioButtonStyle);
            this.rbPO_CTypeByHand.SetRadioButtonStyle(this.style.KnRadioButtonStyle);
            this.rbPO_CTypeOpenExchange.SetRadioButtonStyle(this.style.KnRadioButtonStyle);
            this.rbPO_CTypeCallAuction.SetRadioButtonStyle(this.style.KnRadioButtonStyle);

            this.cbPO_EnabledCancel.SetCheckBoxStyle(this.style.KnUserCheckBoxStyle);
            this.cbPO_AgainInsert.SetCheckBoxStyle(this.style.KnUserCheckBoxStyle);
            this.cbPO_EnabledAP.SetCheckBoxStyle(this.style.KnUserCheckBoxStyle);


            this.btnConfirm.SetButtonStyle(this.style.KnOrderButtonStyle);
            this.btnCancle.SetButtonStyle(this.style.KnOrderButtonStyle);

            this.cbDirection.SetStyle(this.style.KnUserDropDownStyle);
            this.cbOpenClose.SetStyle(this.style.KnUserDropDownStyle);
            this.cbMessagePriceType.SetStyle(this.style.KnUserDropDownStyle);

            this.cbPO_CPriceType.SetStyle(this.style.KnUserDropDownStyle);
            this.cbPO_CComparType.SetStyle(this.style.KnUserDropDownStyle);
            this.dateEdit.SetStyle(this.style.KnUserTimeEditStyle);

            // Turns text validation on again for the continuous-count spinner after its style is
            // replaced.
            this.nudPO_CContinuous.TextChangeValidate = true;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="user"></param>
        /// <param name="instrument"></param>
        /// <param name="direction"></param>
        /// <param name="offset"></param>
        /// <param name="hedeg"></param>
        /// <param name="priceType"></param>
        /// <param name="price"></param>
        /// <param name="overPrice"></param>
        /// <param name="volume"></param>
        /// <param name="minTick"></param>
        public void IniView(string user, string instrument, KNTDirection direction, KNTOffset offset, KNTHedgeFlag hedeg, KNTPriceType priceType,double price, int overPrice, int volume, double minTick)
        {
            this.lblUserID.Text ="账户：" +  user;
            
            this.lblInstrument.Text = "合约：" + instrument;
            // The measured width of the account text sets the instrument label's x position: under
            // 70 px it moves to 144, otherwise it stays at 170 (for example, a 60 px name gives x
            // = 144).
            SizeF sizeF = KnFontHelper.CalculateTextSize(this.CreateGraphics(), user, this.lblUserID.Font);
            this.lblInstrument.Location = new Point(sizeF.Width < 70 ? 144 : 170, 25);

            this.cbDirection.Text = direction == KNTDirection.Buy ? "买入" : "卖出";
            this.cbOpenClose.Text = offset == KNTOffset.Open ? "开仓" : "平仓";

            this.nudVolume.ValueText = volume.ToString();
            // The condition-price step follows the instrument's minimum tick, and
            // cbMessagePriceType_SelectedIndexChanged later uses the same tick to format prices.
            this.nudPO_CPrice.Tick = minTick;
            this.nudPO_CContinuous.ValueText = "1";

            // For a limit price the drop-down shows the numeric price formatted to tick precision
            // instead of selecting an item. btnConfirm_Click later tells the two cases apart by
            // whether Value is null.
            if (priceType == KNTPriceType.LimitPrice)
            {
                this.cbMessagePriceType.Text = price.ToString(KnFuncHelp.GetPriceFormat(minTick));
            }
            else
            {
                this.cbMessagePriceType.Value = (object)priceType;
            }

            // Handlers are not attached until Load, so IniView sets these enable states itself for
            // the price types that allow cancel-and-reorder.
            if (priceType == KNTPriceType.LimitPrice || priceType == KNTPriceType.LastPrice || priceType == KNTPriceType.CompetitorsPrice)
            {
                this.cbPO_EnabledCancel.Enabled = true;
                this.lbl1.Enabled = this.cbPO_EnabledCancel.Enabled;
                this.nudOverPoint.Enabled = true;
            }
            KNDtSrvMarketDataField marketFiled = new KNDtSrvMarketDataField();
            // Seeds the trigger price with the instrument's last price; if no market data is
            // found, the spinner keeps its previous text.
            if (KnDataCenter.GetMarketDataInfo(instrument, ref marketFiled))
            {
                this.nudPO_CPrice.ValueText = marketFiled.nLastPrice.ToString();
            }

            // A new condition is created on each call, in waiting status. The account comes from
            // the first trade login key, not from the user argument, which is only displayed.
            this.condition = new KnCondition();
            this.condition.conditionStatus = KnConditionStatus.WaitComplete;
            this.condition.conditionStatusMessage = string.Empty;
            this.condition.ai_SubAccountID = KnDataCenter.GetFirstTradeLoginInfoKey();
            this.condition.ai_InstrumentID = instrument;
        }

        /// <summary>
        /// Switches four drop-downs to list style so the user cannot type into them, and replaces
        /// the designer ranges (for example, volume 0–99999 becomes 1–10000 and the continuous
        /// count becomes 1–6). It then attaches every handler.
        /// </summary>
        private void KnSetCondition_Load(object sender, EventArgs e)
        {
            this.cbDirection.DropDownStyle = DropDownStyle.DropDownList;
            this.cbOpenClose.DropDownStyle = DropDownStyle.DropDownList;
            this.cbPO_CPriceType.DropDownStyle = DropDownStyle.DropDownList;
            this.cbPO_CComparType.DropDownStyle = DropDownStyle.DropDownList;
            IniShow();
            // The time trigger defaults to the moment the form loads.
            this.dateEdit.TimeValue = DateTime.Now;

            this.nudOverPoint.MaxValue = 100;
            this.nudOverPoint.MinValue = 0;
            this.nudVolume.MaxValue = 10000;
            this.nudVolume.MinValue = 1;
            this.nudPO_CContinuous.MaxValue = 6;
            this.nudPO_CContinuous.MinValue = 1;
            this.nudPO_CancelTime.MaxValue = 100;
            this.nudPO_CancelTime.MinValue = 1;
            this.nudPO_AgainPoint.MaxValue = 100;
            this.nudPO_AgainPoint.MinValue = 1;


            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            this.btnCancle.Click += new EventHandler(this.btnCancel_Click);
            this.labelTime.Click += new EventHandler(labelTime_Click);
            this.labelHand.Click += new EventHandler(labelHand_Click);
            this.rbPO_CTypeTime.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(this.rbPO_CTypeTime_CheckedChanged);
            this.rbPO_CTypeByHand.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(this.rbPO_CTypeByHand_CheckedChanged);
            this.rbPO_CTypeContinuous.CheckedChanged += new TorriBex.KnRadioButton.KnRadioButton.CheckedStatusChanged(this.rbPO_CTypeContinuous_CheckedChanged);

            this.cbPO_EnabledCancel.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(this.cbPO_EnabledCancel_CheckedChanged);
            this.cbPO_AgainInsert.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(this.cbPO_AgainInsert_CheckedChanged);
            this.cbPO_EnabledAP.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(this.cbPO_EnabledAP_CheckedChanged);
            this.lblShowTip.MouseClick += new MouseEventHandler(lblShowTip_MouseClick);
            this.cbMessagePriceType.SelectedIndexChanged += new TorriBex.KnUserDropDown.KnUserDropDown.SelectedIndexChange(cbMessagePriceType_SelectedIndexChanged);
        }

        private void lblShowTip_MouseClick(object sender, MouseEventArgs e)
        {
            if (onShowRiskConditionTip == null)
            {
                return;
            }

            onShowRiskConditionTip();
        }

        /// <summary>
        /// 手动下单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelHand_Click(object sender, EventArgs e)
        {
            // Calls the handler directly after setting Checked, so the enable states update
            // whether or not the control raises CheckedChanged; the handler ignores its arguments
            // and only reads Checked.
            this.rbPO_CTypeByHand.Checked = true;
            this.rbPO_CTypeByHand_CheckedChanged(null, null);
        }

        /// <summary>
        /// 按时间到达触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labelTime_Click(object sender, EventArgs e)
        {
            this.rbPO_CTypeTime.Checked = true;
            this.rbPO_CTypeTime_CheckedChanged(null, null);
        }

        /// <summary>
        /// Three outcomes are possible. Last, list and competitor's price enable the over-point and
        /// cancel options and return. LimitPrice writes the last price, or 0 when there is no
        /// market data, as tick-formatted text and then disables the follow-up options. Any other
        /// type, or a null Value, disables them.
        /// </summary>
        void cbMessagePriceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbMessagePriceType.Value != null && this.cbMessagePriceType.Value is KNTPriceType)
            {
                if ((KNTPriceType)this.cbMessagePriceType.Value == KNTPriceType.CompetitorsPrice ||
                     (KNTPriceType)this.cbMessagePriceType.Value == KNTPriceType.ListPrice ||
                     (KNTPriceType)this.cbMessagePriceType.Value == KNTPriceType.LastPrice)
                 {
                     this.nudOverPoint.Enabled = true;
                     this.cbPO_EnabledCancel.Enabled = true;
                     return;
                 }
            }
          
            if (this.cbMessagePriceType.Value != null && this.cbMessagePriceType.Value is KNTPriceType && (KNTPriceType)this.cbMessagePriceType.Value == KNTPriceType.LimitPrice)
            {
                double inputValue = 0;
                KNDtSrvMarketDataField marketFiled = new KNDtSrvMarketDataField();
                // Recovers the instrument by removing the label prefix that IniView added.
                if (KnDataCenter.GetMarketDataInfo(lblInstrument.Text.Replace("合约：", string.Empty), ref marketFiled))
                {
                    this.cbMessagePriceType.Text = marketFiled.nLastPrice.ToString(KnFuncHelp.GetPriceFormat(nudPO_CPrice.Tick));
                }
                else
                {
                    this.cbMessagePriceType.Text = inputValue.ToString(KnFuncHelp.GetPriceFormat(nudPO_CPrice.Tick));
                }
                LoseEfficacy();
                return;
            }

          
            LoseEfficacy();
        }

        /// <summary>
        /// Resets the whole follow-up chain to disabled defaults: over-point 0, reorder point 1 and
        /// cancel time 1, with every checkbox cleared.
        /// </summary>
        private void LoseEfficacy()
        {
            this.nudOverPoint.Enabled = false;
            this.cbPO_EnabledCancel.Enabled = false;
            this.cbPO_EnabledCancel.Checked = false;
            this.lbl1.Enabled = false;
            this.lbl2.Enabled = false;
            this.cbPO_AgainInsert.Enabled = false;
            this.cbPO_AgainInsert.Checked = false;
            this.cbPO_EnabledAP.Enabled = false;
            this.cbPO_EnabledAP.Checked = false;
            this.nudOverPoint.ValueText = "0";
            this.nudPO_AgainPoint.ValueText = "1";
            this.nudPO_CancelTime.Enabled = false;
            this.nudPO_CancelTime.ValueText = "1";
        }

        /// <summary>
        /// Lowest level of the chain: the point-limit checkbox controls the point spinner and its
        /// label, and unchecking it resets the spinner to 1.
        /// </summary>
        private void cbPO_EnabledAP_CheckedChanged(object sender, EventArgs e)
        {
            this.nudPO_AgainPoint.Enabled = this.cbPO_EnabledAP.Checked;
            this.lbl2.Enabled = this.cbPO_EnabledAP.Checked;

            if (!this.cbPO_EnabledAP.Checked)
            {
                this.nudPO_AgainPoint.ValueText = "1";
                this.nudPO_AgainPoint.Enabled = false;
                this.lbl2.Enabled = false;
            }
        }

        /// <summary>
        /// Middle level: reorder enables the point-limit checkbox, and unchecking it clears and
        /// disables that level and the point value.
        /// </summary>
        private void cbPO_AgainInsert_CheckedChanged(object sender, EventArgs e)
        {
            this.cbPO_EnabledAP.Enabled = this.cbPO_AgainInsert.Checked;
            if (!this.cbPO_AgainInsert.Checked)
            {
                this.nudPO_AgainPoint.ValueText = "1";
                this.cbPO_EnabledAP.Checked = false;
                this.nudPO_AgainPoint.Enabled = false;
                this.cbPO_EnabledAP.Enabled = false;
                this.lbl2.Enabled = false;
            }
        }

        /// <summary>
        /// Top level: cancel-on-timeout enables the timeout spinner and the reorder option;
        /// unchecking it resets every lower level to defaults.
        /// </summary>
        private void cbPO_EnabledCancel_CheckedChanged(object sender, EventArgs e)
        {
            this.cbPO_AgainInsert.Enabled = this.cbPO_EnabledCancel.Checked;
            this.nudPO_CancelTime.Enabled = this.cbPO_EnabledCancel.Checked;
            this.lbl1.Enabled = this.cbPO_EnabledCancel.Checked;
            if (!this.cbPO_EnabledCancel.Checked)
            {
                this.nudPO_CancelTime.ValueText = "1";
                this.nudPO_AgainPoint.ValueText = "1";
                this.cbPO_EnabledAP.Checked = false;
                this.cbPO_AgainInsert.Checked = false;
                this.nudPO_CancelTime.Enabled = false;
                this.nudPO_AgainPoint.Enabled = false;
                this.cbPO_EnabledAP.Enabled = false;
                this.cbPO_AgainInsert.Enabled = false;
                this.lbl1.Enabled = false;
                this.lbl2.Enabled = false;
            }
        }
        /// <summary>
        /// 手动发出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbPO_CTypeByHand_CheckedChanged(object sender, EventArgs e)
        {
            // Handles only the button that became checked, because the newly checked sibling's
            // handler sets the shared states. The manual trigger disables every price and time
            // input.
            if (!this.rbPO_CTypeByHand.Checked)
            {
                return;
            }
            this.cbPO_CPriceType.Enabled = false;
            this.nudPO_CContinuous.Enabled = false;
            this.cbPO_CComparType.Enabled = false;
            this.nudPO_CPrice.Enabled = false;
            this.dateEdit.Enabled = false;
         
        }

        /// <summary>
        /// 根据连续触发判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbPO_CTypeContinuous_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbPO_CTypeContinuous.Checked)
            {
                return;
            }
            // After the early return Checked is true, so the price-condition inputs are enabled
            // and the time editor is disabled.
            this.cbPO_CPriceType.Enabled = this.rbPO_CTypeContinuous.Checked;
            this.nudPO_CContinuous.Enabled = this.rbPO_CTypeContinuous.Checked;
            this.cbPO_CComparType.Enabled = this.rbPO_CTypeContinuous.Checked;
            this.nudPO_CPrice.Enabled = this.rbPO_CTypeContinuous.Checked;
            this.dateEdit.Enabled = !this.rbPO_CTypeContinuous.Checked;
        }

        private void rbPO_CTypeTime_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbPO_CTypeTime.Checked)
            {
                return;
            }
            // Here Checked is also true, so this is the reverse of the continuous case: only the
            // time editor stays enabled.
            this.cbPO_CPriceType.Enabled = !this.rbPO_CTypeTime.Checked;
            this.nudPO_CContinuous.Enabled = !this.rbPO_CTypeTime.Checked;
            this.cbPO_CComparType.Enabled = !this.rbPO_CTypeTime.Checked;
            this.nudPO_CPrice.Enabled = !this.rbPO_CTypeTime.Checked;
            this.dateEdit.Enabled = this.rbPO_CTypeTime.Checked;
        }

        /// <summary>
        /// The trigger defaults to Price, which covers the continuous radio; Time and then Manual
        /// override it when checked.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            KnTrigger trigger = KnTrigger.Price;

            if (this.rbPO_CTypeTime.Checked)
            {
                trigger = KnTrigger.Time;
            }
            if (this.rbPO_CTypeByHand.Checked)
            {
                trigger = KnTrigger.Manual;
            }
            this.condition.conditionTrigger = trigger;
            this.condition.conditionTime = DateTime.Now;
            this.condition.conditionTradeDay = KnDataCenter.tradDay;
            this.condition.ai_Direction = this.cbDirection.Text == "买入" ? KNTDirection.Buy : KNTDirection.Sell;
            this.condition.ai_Offset = this.cbOpenClose.Text == "开仓" ? KNTOffset.Open : KNTOffset.Close;
            this.condition.ai_HedgeFlag = KNTHedgeFlag.Speculation;
            // A non-null Value means a named price type was chosen, so the price is stored as 0.
            // Otherwise the typed text must parse as a double, or a message is shown and the
            // dialog stays open with the fields above already written.
            if (this.cbMessagePriceType.Value != null)
            {
                this.condition.ai_Price = 0;
                this.condition.ai_PriceType = (KNTPriceType)this.cbMessagePriceType.Value;
            }
            else
            {
                double t;
                if (!double.TryParse(this.cbMessagePriceType.Text.Trim(), out t))
                {
                    KnMessageShow.ShowDialog("下单价格输入错误", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand, null);
                    return;
                }

                this.condition.ai_Price = t;
                this.condition.ai_PriceType = KNTPriceType.LimitPrice;
            }
            // The spinner texts are converted with Convert.ToInt32, so they must hold integer
            // strings; for example, "3" becomes 3.
            this.condition.ai_OverPrice = Convert.ToInt32(this.nudOverPoint.ValueText);
            this.condition.ai_Volume = Convert.ToInt32(this.nudVolume.ValueText);
            // Every trigger and follow-up field is written whatever trigger was chosen; a time
            // trigger still carries the price-condition values.
            this.condition.ti_mPriceType = (KNTMarketPrice)this.cbPO_CPriceType.Value;
            this.condition.ti_Continuous = Convert.ToInt32(this.nudPO_CContinuous.ValueText);
            // Indexing by display text throws if the Text is not one of the three keys; the
            // default selection in InitCombobox supplies a valid key.
            this.condition.ti_Judge = this.compares[this.cbPO_CComparType.Text];
            this.condition.ti_Value = Convert.ToDouble(this.nudPO_CPrice.ValueText);
            this.condition.ti_Time = this.dateEdit.TimeValue;
            this.condition.fu_Cancel = this.cbPO_EnabledCancel.Checked;
            this.condition.fu_CancelTime = Convert.ToInt32(this.nudPO_CancelTime.ValueText);
            this.condition.fu_AnewOrder = this.cbPO_AgainInsert.Checked;
            this.condition.fu_PointImpose = this.cbPO_EnabledAP.Checked;
            this.condition.fu_ImposeValue = Convert.ToInt32(this.nudPO_AgainPoint.ValueText);

            // Setting DialogResult to OK closes a modal dialog and signals the caller to read
            // condition.
            this.DialogResult = DialogResult.OK;


        }


        /// <summary>
        /// Closes without setting a result, so a modal caller receives Cancel and should ignore
        /// condition.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Marks every key press as handled, which suppresses typed characters in any control this
        /// handler is attached to.
        /// </summary>
        private void cb_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }
    }
}
