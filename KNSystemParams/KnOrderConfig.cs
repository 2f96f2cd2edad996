/*
 * A settings page for order entry that binds one shared KnSystemParams object to check boxes,
 * number spinners, radio-button groups and a price-type drop-down. IniView must run first: it
 * keeps the params object, applies colors and styles from a KnSetSystemParamsStyle, and builds the
 * price-type table from the first trade login. The Load handler then copies each stored value into
 * its control and only afterwards attaches that control's change handler. From then on each
 * handler writes the user's choice straight back into the same KnSystemParams instance, and
 * nothing in this class saves it anywhere else.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using TorriBex.KnNumberUpDown;
using TorriBex.KnUserCheckBox;
using TorriBex.KnUserDropDown;
using TorriBex.KnUserLabel;

namespace KNSystemParams
{
    public partial class KnOrderConfig : UserControl
    {
        /// <summary>
        /// Maps each price type the account may use to its display text. IniPriceTypes fills it and
        /// the Load handler copies it into cbDefaultPrice, so the drop-down offers exactly these
        /// keys.
        /// </summary>
        private readonly Dictionary<KNTPriceType, string> priceTypes = new Dictionary<KNTPriceType, string>();
        /// <summary>
        /// Set by IniView and read by the Load handler and every change handler. It stays null
        /// until IniView runs, so the Load event must not fire before that call.
        /// </summary>
        private KnSystemParams systemParams;

        public KnOrderConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the control and must be called once, before it is first shown. A second call
        /// would run IniPriceTypes again, and Dictionary.Add throws ArgumentException on the
        /// repeated keys.
        /// </summary>
        public void IniView(KnSystemParams systemParams, KnSetSystemParamsStyle configStyle)
        {
            this.systemParams = systemParams;
            // Docking stretches the inner panel over the whole control, replacing the designer
            // position of 25,22 and size of 746 by 534.
            pnlOrderInsert.Dock = DockStyle.Fill;
            BackColor = configStyle.PanelBackColor;
            pnlOrderInsert.BackColor = configStyle.PanelBackColor;
            ForeColor = configStyle.PanelForeColor;
            // Only direct children of pnlOrderInsert are visited. This recolors the labels but not
            // the radio buttons inside panel1 to panel6, which get their look from the
            // radio-button style below.
            foreach (Control control in pnlOrderInsert.Controls)
                if (control is KnUserLabel)
                {
                    control.BackColor = configStyle.PanelBackColor;
                    control.ForeColor = configStyle.PanelForeColor;
                }
            dudDefaultOpenOrder.Tick = 1;
            dudMaxOpenOrder.Tick = 1;
            dudDefaultOpenOrder.SetNumberUpDownStyle(configStyle.KnNumberUpDownStyle);
            dudMaxOpenOrder.SetNumberUpDownStyle(configStyle.KnNumberUpDownStyle);
            cbDefaultPrice.BackColor = configStyle.ControlBackColor;
            cbDefaultPrice.ForeColor = configStyle.ControlForeColor;
            devideLineOne.SetStyle(configStyle.KnUserDevideLineStyle);
            devideLineTwo.SetStyle(configStyle.KnUserDevideLineStyle);
            // Each check box and radio button gets its own Copy of the style. The spinners,
            // divider lines and drop-down are handed the shared style object itself.
            cbOrderAffirm_Order.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            DownCtrlUseOpposite.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            rbDefaultClosePositionNum_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbDefaultClosePositionNum_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickFocusPosition_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickFocusPosition_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickFocusPosition_3.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickFocusPosition_4.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderFocusPosition_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderFocusPosition_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderFocusPosition_3.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderFocusPosition_4.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderClear_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderClear_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderClear_3.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderClear_4.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbAfterOpenOrderClear_5.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickBusinessDirection_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickBusinessDirection_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickOffsetDirection_1.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            rbMarketClickOffsetDirection_2.SetRadioButtonStyle(configStyle.KnRadioButtonStyle.Copy());
            cbDefaultPrice.SetStyle(configStyle.KnUserDropDownStyle);
            // Runs last so the price-type table is ready before the Load handler fills the
            // drop-down from it.
            IniPriceTypes();
        }

        /// <summary>
        /// Fills priceTypes from the first stored trade login. A Mirror account gets only
        /// MarketPrice. Any other account type gets LimitPrice, LastPrice, CompetitorsPrice,
        /// ListPrice and MarketPrice. If no login field is found, the table stays empty and the
        /// drop-down later gets no items.
        /// </summary>
        private void IniPriceTypes()
        {
            var field = new KNTTradeLoginField();
            // The field is passed by ref, and its accountType is read only when the lookup reports
            // success.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref field))
            {
                if (field.accountType != KNTAccountType.Mirror)
                {
                    priceTypes.Add(KNTPriceType.LimitPrice, "限价");
                    priceTypes.Add(KNTPriceType.LastPrice, "最新价");
                    priceTypes.Add(KNTPriceType.CompetitorsPrice, "对手价");
                    priceTypes.Add(KNTPriceType.ListPrice, "挂单价");
                    priceTypes.Add(KNTPriceType.MarketPrice, "市价");
                }
                else
                {
                    priceTypes.Add(KNTPriceType.MarketPrice, "市价");
                }
            }
        }

        /// <summary>
        /// Copies each stored setting into its control, then attaches that control's change
        /// handler, so the initial assignments never write back into systemParams. Moving an
        /// assignment after its subscription would make loading itself trigger a write.
        /// </summary>
        private void KnOrderConfig_Load(object sender, EventArgs e)
        {
            cbOrderAffirm_Order.Checked = systemParams.tIOrderAffirm;
            cbOrderAffirm_Order.CheckedChanged += cbOrderAffirm_Order_CheckedChanged;
            dudDefaultOpenOrder.ValueText = systemParams.tOpenVolume.ToString();
            dudMaxOpenOrder.ValueText = systemParams.tIOrderMaxVolume.ToString();
            dudDefaultOpenOrder.OnValueChanged += dudDefaultOpenOrder_OnValueChanged;
            dudMaxOpenOrder.OnValueChanged += dudMaxOpenOrder_OnValueChanged;
            // Integer codes select buttons by position. For example, tCloseDefaultVolume 0 checks
            // the first button and 1 checks the second. A code outside a group's range leaves
            // every button in that group unchecked.
            rbDefaultClosePositionNum_1.Checked = systemParams.tCloseDefaultVolume == 0;
            rbDefaultClosePositionNum_2.Checked = systemParams.tCloseDefaultVolume == 1;
            rbDefaultClosePositionNum_1.CheckedChanged += rbDefaultClosePositionNum_1_CheckedChanged;
            rbDefaultClosePositionNum_2.CheckedChanged += rbDefaultClosePositionNum_2_CheckedChanged;
            rbMarketClickFocusPosition_1.Checked = systemParams.tInstFocusPosition == 0;
            rbMarketClickFocusPosition_2.Checked = systemParams.tInstFocusPosition == 1;
            rbMarketClickFocusPosition_3.Checked = systemParams.tInstFocusPosition == 2;
            rbMarketClickFocusPosition_4.Checked = systemParams.tInstFocusPosition == 3;
            rbMarketClickFocusPosition_1.CheckedChanged += rbMarketClickFocusPosition_1_CheckedChanged;
            rbMarketClickFocusPosition_2.CheckedChanged += rbMarketClickFocusPosition_2_CheckedChanged;
            rbMarketClickFocusPosition_3.CheckedChanged += rbMarketClickFocusPosition_3_CheckedChanged;
            rbMarketClickFocusPosition_4.CheckedChanged += rbMarketClickFocusPosition_4_CheckedChanged;
            rbAfterOpenOrderFocusPosition_1.Checked = systemParams.tIOLaterFocusPosition == 0;
            rbAfterOpenOrderFocusPosition_2.Checked = systemParams.tIOLaterFocusPosition == 1;
            rbAfterOpenOrderFocusPosition_3.Checked = systemParams.tIOLaterFocusPosition == 2;
            rbAfterOpenOrderFocusPosition_4.Checked = systemParams.tIOLaterFocusPosition == 3;
            rbAfterOpenOrderFocusPosition_1.CheckedChanged += rbAfterOpenOrderFocusPosition_1_CheckedChanged;
            rbAfterOpenOrderFocusPosition_2.CheckedChanged += rbAfterOpenOrderFocusPosition_2_CheckedChanged;
            rbAfterOpenOrderFocusPosition_3.CheckedChanged += rbAfterOpenOrderFocusPosition_3_CheckedChanged;
            rbAfterOpenOrderFocusPosition_4.CheckedChanged += rbAfterOpenOrderFocusPosition_4_CheckedChanged;
            rbAfterOpenOrderClear_1.Checked = systemParams.tIOLaterClearWay == 0;
            rbAfterOpenOrderClear_2.Checked = systemParams.tIOLaterClearWay == 1;
            rbAfterOpenOrderClear_3.Checked = systemParams.tIOLaterClearWay == 2;
            rbAfterOpenOrderClear_4.Checked = systemParams.tIOLaterClearWay == 3;
            rbAfterOpenOrderClear_5.Checked = systemParams.tIOLaterClearWay == 4;
            rbAfterOpenOrderClear_1.CheckedChanged += rbAfterOpenOrderClear_1_CheckedChanged;
            rbAfterOpenOrderClear_2.CheckedChanged += rbAfterOpenOrderClear_2_CheckedChanged;
            rbAfterOpenOrderClear_3.CheckedChanged += rbAfterOpenOrderClear_3_CheckedChanged;
            rbAfterOpenOrderClear_4.CheckedChanged += rbAfterOpenOrderClear_4_CheckedChanged;
            rbAfterOpenOrderClear_5.CheckedChanged += rbAfterOpenOrderClear_5_CheckedChanged;
            // This group is reversed relative to the suffixes. Code 0 checks button _2 (same
            // direction) and code 1 checks button _1 (opposite direction).
            rbMarketClickBusinessDirection_2.Checked = systemParams.tClickMarketDirection == 0;
            rbMarketClickBusinessDirection_1.Checked = systemParams.tClickMarketDirection == 1;
            rbMarketClickBusinessDirection_1.CheckedChanged += rbMarketClickBusinessDirection_1_CheckedChanged;
            rbMarketClickBusinessDirection_2.CheckedChanged += rbMarketClickBusinessDirection_2_CheckedChanged;
            DownCtrlUseOpposite.Checked = systemParams.tClickMarketCtlNegation;
            DownCtrlUseOpposite.CheckedChanged += cbMarketDoubleClickOpenOrderDownCtrlUseOpposite_CheckedChanged;
            // Also reversed. Code 1 checks button _1 (always open) and code 0 checks button _2
            // (automatic open or close).
            rbMarketClickOffsetDirection_1.Checked = systemParams.tCutInstrumentOffset == 1;
            rbMarketClickOffsetDirection_2.Checked = systemParams.tCutInstrumentOffset == 0;
            rbMarketClickOffsetDirection_1.CheckedChanged += rbMarketClickOffsetDirection_1_CheckedChanged;
            rbMarketClickOffsetDirection_2.CheckedChanged += rbMarketClickOffsetDirection_2_CheckedChanged;
            cbDefaultPrice.ClearItems();
            foreach (var type in priceTypes)
                cbDefaultPrice.AddItem(type.Value, type.Key);
            // A stored price type that this account does not offer falls back to market. Market is
            // present in both branches of IniPriceTypes; before a trade login the list is empty.
            if (priceTypes.ContainsKey(systemParams.tCutInstrumentPriceType))
                cbDefaultPrice.Text = priceTypes[systemParams.tCutInstrumentPriceType];
            else if (priceTypes.ContainsKey(KNTPriceType.MarketPrice))
                cbDefaultPrice.Text = priceTypes[KNTPriceType.MarketPrice];
            // Subscribed after the initial text is set, so showing the stored type, or the market
            // fallback, does not write back. A fallback to market reaches systemParams only when
            // the user then changes the selection.
            cbDefaultPrice.SelectedIndexChanged += cbDefaultPrice_SelectedIndexChanged;
            // The spinner range is narrowed from the designer's 0 to 99999 down to 1 to 10000,
            // after the stored values and handlers are in place.
            dudDefaultOpenOrder.MaxValue = 10000;
            dudDefaultOpenOrder.MinValue = 1;
            dudMaxOpenOrder.MaxValue = 10000;
            dudMaxOpenOrder.MinValue = 1;
        }

        private void cbDefaultPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast expects Value to hold one of the KNTPriceType keys passed to AddItem in the
            // Load handler.
            systemParams.tCutInstrumentPriceType = (KNTPriceType) cbDefaultPrice.Value;
        }

        /// <summary>
        /// Every radio handler in this file except the close-volume pair writes its own code only
        /// when its button becomes checked, and otherwise keeps the current value. This way the
        /// event from the button being unchecked cannot overwrite the new choice. Example: moving
        /// from _2 to _1 here, _2 unchecked leaves 0 in place and _1 checked stores 1, in either
        /// event order.
        /// </summary>
        private void rbMarketClickOffsetDirection_2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tCutInstrumentOffset =
                rbMarketClickOffsetDirection_2.Checked ? 0 : systemParams.tCutInstrumentOffset;
        }

        private void rbMarketClickOffsetDirection_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tCutInstrumentOffset =
                rbMarketClickOffsetDirection_1.Checked ? 1 : systemParams.tCutInstrumentOffset;
        }

        /// <summary>
        /// Stores the check box state in tClickMarketCtlNegation, the same flag the Load handler
        /// read it from.
        /// </summary>
        private void cbMarketDoubleClickOpenOrderDownCtrlUseOpposite_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tClickMarketCtlNegation = DownCtrlUseOpposite.Checked;
        }

        /// <summary>
        /// Button _2 stores 0 and button _1 stores 1, matching the reversed mapping in the Load
        /// handler.
        /// </summary>
        private void rbMarketClickBusinessDirection_2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tClickMarketDirection =
                rbMarketClickBusinessDirection_2.Checked ? 0 : systemParams.tClickMarketDirection;
        }

        private void rbMarketClickBusinessDirection_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tClickMarketDirection =
                rbMarketClickBusinessDirection_1.Checked ? 1 : systemParams.tClickMarketDirection;
        }

        /// <summary>
        /// Button _5 stores the highest clear-way code, 4, matching the five-way mapping read in
        /// the Load handler.
        /// </summary>
        private void rbAfterOpenOrderClear_5_CheckedChanged(object sender, MouseEventArgs e)
        {
            systemParams.tIOLaterClearWay =
                rbAfterOpenOrderClear_5.Checked ? 4 : systemParams.tIOLaterClearWay;
        }

        private void rbAfterOpenOrderClear_4_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterClearWay =
                rbAfterOpenOrderClear_4.Checked ? 3 : systemParams.tIOLaterClearWay;
        }

        private void rbAfterOpenOrderClear_3_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterClearWay =
                rbAfterOpenOrderClear_3.Checked ? 2 : systemParams.tIOLaterClearWay;
        }

        private void rbAfterOpenOrderClear_2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterClearWay =
                rbAfterOpenOrderClear_2.Checked ? 1 : systemParams.tIOLaterClearWay;
        }

        private void rbAfterOpenOrderClear_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterClearWay =
                rbAfterOpenOrderClear_1.Checked ? 0 : systemParams.tIOLaterClearWay;
        }

        /// <summary>
        /// Focus-position codes run from 0 to 3 across buttons _1 to _4. The handlers for
        /// tInstFocusPosition below use the same codes.
        /// </summary>
        private void rbAfterOpenOrderFocusPosition_4_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterFocusPosition =
                rbAfterOpenOrderFocusPosition_4.Checked ? 3 : systemParams.tIOLaterFocusPosition;
        }

        private void rbAfterOpenOrderFocusPosition_3_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterFocusPosition =
                rbAfterOpenOrderFocusPosition_3.Checked ? 2 : systemParams.tIOLaterFocusPosition;
        }

        private void rbAfterOpenOrderFocusPosition_2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterFocusPosition =
                rbAfterOpenOrderFocusPosition_2.Checked ? 1 : systemParams.tIOLaterFocusPosition;
        }

        private void rbAfterOpenOrderFocusPosition_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tIOLaterFocusPosition =
                rbAfterOpenOrderFocusPosition_1.Checked ? 0 : systemParams.tIOLaterFocusPosition;
        }

        private void rbMarketClickFocusPosition_4_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tInstFocusPosition =
                rbMarketClickFocusPosition_4.Checked ? 3 : systemParams.tInstFocusPosition;
        }

        private void rbMarketClickFocusPosition_3_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tInstFocusPosition =
                rbMarketClickFocusPosition_3.Checked ? 2 : systemParams.tInstFocusPosition;
        }

        private void rbMarketClickFocusPosition_2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tInstFocusPosition =
                rbMarketClickFocusPosition_2.Checked ? 1 : systemParams.tInstFocusPosition;
        }

        private void rbMarketClickFocusPosition_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tInstFocusPosition =
                rbMarketClickFocusPosition_1.Checked ? 0 : systemParams.tInstFocusPosition;
        }

        /// <summary>
        /// Unlike the other groups, this pair writes on both checked and unchecked events. With
        /// only two buttons the writes agree. Switching to _2 makes _1 store 1 when it is unchecked
        /// and _2 store 1 when it is checked.
        /// </summary>
        private void rbDefaultClosePositionNum_2_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tCloseDefaultVolume = rbDefaultClosePositionNum_2.Checked ? 1 : 0;
        }

        /// <summary>
        /// Mirror of the handler above: checked stores 0 and unchecked stores 1, so either event
        /// leaves the code matching the selected button.
        /// </summary>
        private void rbDefaultClosePositionNum_1_CheckedChanged(object sender, EventArgs e)
        {
            systemParams.tCloseDefaultVolume = rbDefaultClosePositionNum_1.Checked ? 0 : 1;
        }

        /// <summary>
        /// Convert.ToInt32 parses the whole text. A null text gives 0, and text that is not an
        /// integer, such as 12.5 or an empty string, throws FormatException.
        /// </summary>
        private void dudMaxOpenOrder_OnValueChanged(object sender, EventArgs e)
        {
            systemParams.tIOrderMaxVolume = Convert.ToInt32(dudMaxOpenOrder.ValueText);
        }

        /// <summary>
        /// Parsed the same way as the maximum volume. Each spinner is stored on its own, and the
        /// default volume is not compared with tIOrderMaxVolume here.
        /// </summary>
        private void dudDefaultOpenOrder_OnValueChanged(object sender, EventArgs e)
        {
            systemParams.tOpenVolume = Convert.ToInt32(dudDefaultOpenOrder.ValueText);
        }

        private void cbOrderAffirm_Order_CheckedChanged(object sender, EventArgs e)
        {
            // The Load handler set the box from tIOrderAffirm before subscribing, so that initial
            // assignment does not reach this handler.
            systemParams.tIOrderAffirm = cbOrderAffirm_Order.Checked;
        }
    }
}
