/*
 * Lets the user view and edit trading shortcut keys, the price type used by each shortcut order,
 * and two shortcut-behaviour flags. The caller first passes a settings object to IniView, which
 * applies colours and styles and builds the price-type list from the first trade login's account
 * type. When the control loads, it fills the boxes and dropdowns from those settings and only then
 * attaches the change handlers. From then on, each edit is written straight back into the settings
 * object. A new key is first checked against all six stored keys, and a duplicate is cleared with
 * an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using TorriBex.KnMessageBox;

namespace KNSystemParams
{
    public partial class KnSetShortcut : UserControl
    {
        /// <summary>
        /// Settings object that every handler below reads and writes. Changes go into it as soon as
        /// they are made; there is no separate save step in this control.
        /// </summary>
        private KnSystemParams systemParams;

        /// <summary>
        /// 价格类型键值对
        /// </summary>
        private Dictionary<KNTPriceType, string> priceTypes = new Dictionary<KNTPriceType, string>();

        /// <summary>
        /// Only builds the controls; IniView must still be called before the control loads, because
        /// the Load handler reads systemParams and priceTypes.
        /// </summary>
        public KnSetShortcut()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化设置快捷键
        /// </summary>
        /// <param name="systemParams">系统参数</param>
        public void IniView(KnSystemParams systemParams, KnSetSystemParamsStyle configStyle)
        {
            // Kept for the Load handler and the change handlers, which all dereference it.
            this.systemParams = systemParams;
            //颜色
            pnlSetShortcut.Dock = DockStyle.Fill;
            this.BackColor = configStyle.FormBackColor;
            this.ForeColor = configStyle.PanelForeColor;
            pnlSetShortcut.BackColor = configStyle.PanelBackColor;
            // Only KnUserLabel children are recoloured here; the text boxes, check boxes and
            // dropdowns get their look from the Set*Style calls below.
            foreach (Control item in pnlSetShortcut.Controls)
            {
                if (item is TorriBex.KnUserLabel.KnUserLabel)
                {
                    item.BackColor = configStyle.PanelBackColor;
                    item.ForeColor = configStyle.PanelForeColor;
                }
            }
            txtHook_BuyOpen.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
            txtHook_SellOpen.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
            txtHook_BuyClose.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
            txtHook_SellClose.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
            txtHook_Cancel.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
            txtHook_Close.SetTextBoxStyle(configStyle.KnUserTextBoxStyle);
            // Each check box gets its own copy of the style, while the text boxes and dropdowns
            // are handed the shared style object.
            cbQuickOrderLockPlate.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            cbRapidOpenOrderAffirm.SetCheckBoxStyle(configStyle.KnUserCheckBoxStyle.Copy());
            cbHook_BuyOpen.SetStyle(configStyle.KnUserDropDownStyle);
            cbHook_SellOpen.SetStyle(configStyle.KnUserDropDownStyle);
            cbHook_BuyClose.SetStyle(configStyle.KnUserDropDownStyle);
            cbHook_SellClose.SetStyle(configStyle.KnUserDropDownStyle);

            // IniPriceTypes uses Dictionary.Add, so calling IniView a second time on the same
            // instance would throw on the repeated keys.
            IniPriceTypes();
        }

        /// <summary>
        /// 初始化价格类型dic，适配期权类型
        /// </summary>
        private void IniPriceTypes()
        {
            // Filled by the call below through ref; its contents are only used if that call
            // returns true.
            KNTTradeLoginField tradeLoginField = new KNTTradeLoginField();
            // If the first login's field cannot be fetched, priceTypes stays empty and the four
            // price dropdowns get no items.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref tradeLoginField))
            {
                // Option accounts get a single choice, the market-maker price; every other account
                // type gets the four ordinary price types instead.
                if (tradeLoginField.accountType == KNTAccountType.Option)
                    priceTypes.Add(KNTPriceType.MakerPrice, "做市商价");
                else
                {
                    priceTypes.Add(KNTPriceType.LastPrice, "最新价");
                    priceTypes.Add(KNTPriceType.CompetitorsPrice, "对手价");
                    priceTypes.Add(KNTPriceType.ListPrice, "挂单价");
                    priceTypes.Add(KNTPriceType.AnyPrice, "快速价");
                }
            }
        }

        private void KnSetShortcut_Load(object sender, EventArgs e)
        {
            // Each stored value is assigned before its handler is attached, so filling the
            // controls at load neither runs the duplicate check nor writes back into systemParams.
            cbQuickOrderLockPlate.Checked = systemParams.kLockIOrderControl;
            cbQuickOrderLockPlate.CheckedChanged += cbQuickOrderLockPlate_CheckedChanged;

            cbRapidOpenOrderAffirm.Checked = systemParams.kOperationalAffirm;
            cbRapidOpenOrderAffirm.CheckedChanged += cbRapidOpenOrderAffirm_CheckedChanged;

            txtHook_BuyOpen.ShowText = systemParams.ktBuyOpen;
            txtHook_BuyOpen.OnTextValueChanged += txtHook_BuyOpen_TextChanged;
            txtHook_BuyOpen.OnTextKeyDown += txtHook_KeyDown;

            txtHook_SellOpen.ShowText = systemParams.ktSellOpen;
            txtHook_SellOpen.OnTextValueChanged += txtHook_SellOpen_TextChanged;
            txtHook_SellOpen.OnTextKeyDown += txtHook_KeyDown;

            txtHook_BuyClose.ShowText = systemParams.ktBuyClose;
            txtHook_BuyClose.OnTextValueChanged += txtHook_BuyClose_TextChanged;
            txtHook_BuyClose.OnTextKeyDown += txtHook_KeyDown;

            txtHook_SellClose.ShowText = systemParams.ktSellClose;
            txtHook_SellClose.OnTextValueChanged += txtHook_SellClose_TextChanged;
            txtHook_SellClose.OnTextKeyDown += txtHook_KeyDown;

            txtHook_Cancel.ShowText = systemParams.ktCancelOrder;
            txtHook_Cancel.OnTextValueChanged += txtHook_Cancel_TextChanged;
            txtHook_Cancel.OnTextKeyDown += txtHook_KeyDown;

            txtHook_Close.ShowText = systemParams.ktClearPosition;
            txtHook_Close.OnTextValueChanged += txtHook_Close_TextChanged;
            txtHook_Close.OnTextKeyDown += txtHook_KeyDown;



            #region 价格类型
            // Only the buy-open list is cleared before the loop adds every price type to all four
            // dropdowns, display name first and enum value second.
            cbHook_BuyOpen.ClearItems();
            foreach (KeyValuePair<KNTPriceType, string> item in priceTypes)
            {
                cbHook_BuyOpen.AddItem(item.Value, item.Key);
                cbHook_SellOpen.AddItem(item.Value, item.Key);
                cbHook_BuyClose.AddItem(item.Value, item.Key);
                cbHook_SellClose.AddItem(item.Value, item.Key);
            }

            // A saved type missing from priceTypes falls back to the first item. For example, an
            // option account whose saved type is LastPrice shows the market-maker price instead.
            if (priceTypes.ContainsKey(systemParams.ktBuyOpenPriceType))
                cbHook_BuyOpen.Text = priceTypes[systemParams.ktBuyOpenPriceType];
            else
                cbHook_BuyOpen.SelectIndex = 0;
            if (priceTypes.ContainsKey(systemParams.ktSellOpenPriceType))
                cbHook_SellOpen.Text = priceTypes[systemParams.ktSellOpenPriceType];
            else
                cbHook_SellOpen.SelectIndex = 0;
            if (priceTypes.ContainsKey(systemParams.ktBuyClosePriceType))
                cbHook_BuyClose.Text = priceTypes[systemParams.ktBuyClosePriceType];
            else
                cbHook_BuyClose.SelectIndex = 0;
            if (priceTypes.ContainsKey(systemParams.ktSellClosePriceType))
                cbHook_SellClose.Text = priceTypes[systemParams.ktSellClosePriceType];
            else
                cbHook_SellClose.SelectIndex = 0;

            // These are attached after the initial selection so that restoring the saved types
            // does not fire a write-back.
            cbHook_BuyOpen.SelectedIndexChanged += cbHook_BuyOpen_SelectedIndexChanged;
            cbHook_SellOpen.SelectedIndexChanged += cbHook_SellOpen_SelectedIndexChanged;
            cbHook_BuyClose.SelectedIndexChanged += cbHook_BuyClose_SelectedIndexChanged;
            cbHook_SellClose.SelectedIndexChanged += cbHook_SellClose_SelectedIndexChanged;
            #endregion
        }

        /// <summary>
        /// 绑定按键设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtHook_KeyDown(object sender, KeyEventArgs e)
        {

            // Accepts F1–F12 except F11, digit keys 0–7 on the main row, letters A–Z and
            // Backspace; any other key leaves the shortcut unchanged.
            if ((e.KeyValue >= 112 && e.KeyValue <= 123 && e.KeyValue != 122)
                || (e.KeyValue >= 48 && e.KeyValue <= 55)
                || (e.KeyValue >= 65 && e.KeyValue <= 90) || e.KeyCode == Keys.Back)
            {
                // Backspace clears the shortcut; the empty string passes CheckKey, so the action
                // ends up with no key.
                if (e.KeyCode == Keys.Back)
                {
                    SetShortcut((TorriBex.KnUserTextBox.KnUserTextBox)sender, "");
                    return;
                }

                // The stored text is the Keys enum name: pressing F5 gives "F5", pressing A gives
                // "A" and the digit 3 gives "D3".
                SetShortcut((TorriBex.KnUserTextBox.KnUserTextBox)sender, e.KeyCode.ToString());
            }
        }

        /// <summary>
        /// 设置快捷键内容
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="key"></param>
        private void SetShortcut(TorriBex.KnUserTextBox.KnUserTextBox txt, string key)
        {
            // Only changes the displayed text; validation and storing happen in the field's
            // OnTextValueChanged handler.
            txt.ShowText = key;
        }
        /// <summary>
        /// 检查快捷键是否重复
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool CheckKey(string key)
        {
            // Empty means no shortcut, so it is never treated as a duplicate.
            if (key == "")
                return true;

            // Compares with the six stored keys, including the value still stored for the field
            // being edited, since that field is only overwritten after this check.
            if (systemParams.ktBuyOpen == key)
                return false;
            if (systemParams.ktSellOpen == key)
                return false;
            if (systemParams.ktBuyClose == key)
                return false;
            if (systemParams.ktSellClose == key)
                return false;
            if (systemParams.ktCancelOrder == key)
                return false;
            if (systemParams.ktClearPosition == key)
                return false;
            return true;
        }

        private void txtHook_Close_TextChanged(object sender, EventArgs e)
        {
            // Example: buy-open holds "F5" and F5 is pressed here, so CheckKey returns false, the
            // box is emptied and an error dialog is shown.
            if (!CheckKey(txtHook_Close.ShowText))
            {
                txtHook_Close.ShowText = "";
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
            // Runs whether or not the key was rejected; after a rejection the text is already
            // empty, so the earlier shortcut for this action is also removed.
            systemParams.ktClearPosition = txtHook_Close.ShowText;
        }

        private void txtHook_Cancel_TextChanged(object sender, EventArgs e)
        {
            // Same check, clear and store sequence as the clear-position handler, stored into
            // ktCancelOrder.
            if (!CheckKey(txtHook_Cancel.ShowText))
            {
                txtHook_Cancel.ShowText = "";
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
            systemParams.ktCancelOrder = txtHook_Cancel.ShowText;
        }

        private void txtHook_SellClose_TextChanged(object sender, EventArgs e)
        {
            // Same check, clear and store sequence, stored into ktSellClose.
            if (!CheckKey(txtHook_SellClose.ShowText))
            {
                txtHook_SellClose.ShowText = "";
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
            systemParams.ktSellClose = txtHook_SellClose.ShowText;
        }

        private void txtHook_BuyClose_TextChanged(object sender, EventArgs e)
        {
            // Same check, clear and store sequence, stored into ktBuyClose.
            if (!CheckKey(txtHook_BuyClose.ShowText))
            {
                txtHook_BuyClose.ShowText = "";
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
            systemParams.ktBuyClose = txtHook_BuyClose.ShowText;
        }

        private void txtHook_SellOpen_TextChanged(object sender, EventArgs e)
        {
            // Same check, clear and store sequence, stored into ktSellOpen.
            if (!CheckKey(txtHook_SellOpen.ShowText))
            {
                txtHook_SellOpen.ShowText = "";
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
            systemParams.ktSellOpen = txtHook_SellOpen.ShowText;
        }

        private void txtHook_BuyOpen_TextChanged(object sender, EventArgs e)
        {
            // Same check, clear and store sequence, stored into ktBuyOpen.
            if (!CheckKey(txtHook_BuyOpen.ShowText))
            {
                txtHook_BuyOpen.ShowText = "";
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, null);
            }
            systemParams.ktBuyOpen = txtHook_BuyOpen.ShowText;
        }
        /// <summary>
        /// 快捷操作前确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cbRapidOpenOrderAffirm_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the new check state straight through; nothing else reads it in this control.
            systemParams.kOperationalAffirm = cbRapidOpenOrderAffirm.Checked;
        }

        /// <summary>
        /// 快捷操作时，锁定下单板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cbQuickOrderLockPlate_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the new check state straight through into the lock setting.
            systemParams.kLockIOrderControl = cbQuickOrderLockPlate.Checked;
        }
        /// <summary>
        /// 买开价格类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbHook_BuyOpen_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Value is the KNTPriceType passed as the second argument to AddItem in the Load
            // handler, so the cast recovers the chosen enum.
            systemParams.ktBuyOpenPriceType = (KNTPriceType)cbHook_BuyOpen.Value;
        }
        /// <summary>
        /// 卖开价格类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbHook_SellOpen_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same write-through as buy-open, for the sell-open price type.
            systemParams.ktSellOpenPriceType = (KNTPriceType)cbHook_SellOpen.Value;
        }
        /// <summary>
        /// 买平价格类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbHook_BuyClose_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same write-through as buy-open, for the buy-close price type.
            systemParams.ktBuyClosePriceType = (KNTPriceType)cbHook_BuyClose.Value;
        }
        /// <summary>
        /// 卖平价格类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbHook_SellClose_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same write-through as buy-open, for the sell-close price type.
            systemParams.ktSellClosePriceType = (KNTPriceType)cbHook_SellClose.Value;
        }
    }
}
