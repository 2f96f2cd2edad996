/*
 * Lets the user close one given position. The constructor stores the position before Load runs,
 * and Load uses it to fill the volume box with the closable volume and to pick the quick price
 * option. The radio buttons set priceType and turn the price box on or off. The OK button checks
 * the input, sends a close order on the side opposite the position, and closes the form. SetStyle
 * applies the style and the button and label texts after construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using IxveZa;
using TorriBex.KnFrameForm;

namespace KNPosition
{
    using IxveZa = global::IxveZa.IxveZa;
    public partial class KnCloseSpecificPosition : KnFrameForm
    {
        /// <summary>
        /// Set only in the constructor. Load and btnOk_Click read it for volume, side, instrument
        /// and hedge flag.
        /// </summary>
        private KNTPositionTotalField position;

        /// <summary>
        /// The default matches the quick button that Load checks. RadioBtnChecked changes it
        /// afterwards.
        /// </summary>
        private KNTPriceType priceType = KNTPriceType.CompetitorsPrice;

        private KnFlatSelectStyle Style = new KnFlatSelectStyle();

        public KnCloseSpecificPosition(KNTPositionTotalField positionTotal)
        {
            InitializeComponent();
            position = positionTotal;
        }

        /// <summary>
        /// Replaces the designer's "button" text on both buttons and re-sets the label and radio
        /// texts together with the style's font and colour.
        /// </summary>
        public void SetStyle(KnFlatSelectStyle style)
        {
            SetFrameStyle(style.fromStyle);
            btnOk.SetButtonStyle(style.btnStyle);
            btnCancel.SetButtonStyle(style.btnStyle);
            Style = style;
            btnOk.ButtonText = "确定";
            btnOk.Font = style.TextFont;
            btnOk.ForeColor = style.FontColor;
            btnCancel.ButtonText = "取消";
            btnCancel.Font = style.TextFont;
            btnCancel.ForeColor = style.FontColor;
            labVolume.Text = "手数";
            labVolume.Font = style.TextFont;
            labVolume.ForeColor = style.FontColor;
            groupPrice.Text = "价格";
            groupPrice.Font = style.TextFont;
            groupPrice.ForeColor = style.FontColor;
            rbtnQukui.Text = "快速";
            rbtnQukui.Font = style.TextFont;
            rbtnQukui.ForeColor = style.FontColor;
            rBtnFollow.Text = "跟盘";
            rBtnFollow.Font = style.TextFont;
            rBtnFollow.ForeColor = style.FontColor;
            rBtnAppoint.Text = "指定";
            rBtnAppoint.Font = style.TextFont;
            rBtnAppoint.ForeColor = style.FontColor;
        }

        private void KnFlatSelect_Load(object sender, EventArgs e)
        {
            texVolume.ShowText = position.closableVolume.ToString();
            // Checking this fires CheckedChanged into RadioBtnChecked, which disables the price
            // box.
            rbtnQukui.Checked = true;
        }

        private void RadioBtnChecked(object sender, EventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            // Buttons are matched by their Name string, so renaming a control in the designer
            // breaks the match.
            if (radioButton.Name == "rbtnQukui")
            {
                txtPrice.Enabled = false;
                priceType = KNTPriceType.CompetitorsPrice;
                return;
            }
            
            if (radioButton.Name == "rBtnFollow")
            {
                txtPrice.Enabled = false;
                priceType = KNTPriceType.ListPrice;
                return;
            }
            
            if (radioButton.Name == "rBtnAppoint")
            {
                txtPrice.Enabled = true;
                priceType = KNTPriceType.LimitPrice;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            List<int> list = new List<int>();
            KNTSide knTSide = KNTSide.Bull;
            // A close order goes against the held side: a Bull position is closed with a Bear
            // order, and anything else with a Bull order.
            if (position.side == KNTSide.Bull)
            {
                knTSide = KNTSide.Bear;
            }
            else
            {
                knTSide = KNTSide.Bull;
            }

            // The typed volume may not be more than the closable volume. For example, with 5
            // closable and 8 typed, a message shows 5 and no order is sent.
            if (Convert.ToInt32(texVolume.ShowText) > position.closableVolume)
            {
                MessageBox.Show("实际可平量为" + position.closableVolume.ToString(), "提示");
                return;
            }

            if (rBtnAppoint.Checked)
            {
                if (txtPrice.ShowText == string.Empty)
                {
                    MessageBox.Show("价格不能为空！", "提示");
                    return;
                }

                KNDtSrvMarketDataField kndtSrvMarketDataField = default(KNDtSrvMarketDataField);
                // A price can only be checked against limits if market data exists. An unknown
                // instrument stops the order.
                if (KnDataCenter.GetMarketDataInfo(position.instrumentID, ref kndtSrvMarketDataField))
                {
                    // Both bounds are inclusive. With limits of 100 to 110, a price of 110 passes
                    // and 111 is rejected.
                    if (Convert.ToDouble(txtPrice.ShowText) < kndtSrvMarketDataField.LowerLimitPrice ||
                        Convert.ToDouble(txtPrice.ShowText) > kndtSrvMarketDataField.UpperLimitPrice)
                    {
                        MessageBox.Show("价格超出涨跌停板！", "提示");
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("合约代码不存在！", "提示");
                    return;
                }

                IxveZa.Write(IxveZaEnum.INFO, "[Position] 快速平仓按钮平仓。");
                KnTradeApi.KNReqOrderInsertAuto(position.instrumentID, KnFuncHelp.GetDirectionBySide(knTSide),
                    KNTOffset.Close, position.hedgeFlag, Convert.ToInt32(texVolume.ShowText), priceType,
                    Convert.ToDouble(txtPrice.ShowText), 0, out list);
            }
            else
            {
                IxveZa.Write(IxveZaEnum.INFO, "[Position] 快速平仓按钮平仓。");
                // Quick and follow orders send a price of 0.0, so the price type alone sets the
                // price.
                KnTradeApi.KNReqOrderInsertAuto(position.instrumentID, KnFuncHelp.GetDirectionBySide(knTSide),
                    KNTOffset.Close, position.hedgeFlag, Convert.ToInt32(texVolume.ShowText), priceType, 0.0, 0,
                    out list);
            }

            // Reached only after an order is sent. Every failed check returns early and keeps the
            // dialog open.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void texVolume_OnTextKeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets only digits and backspace into the volume box.
            if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void txtPrice_OnTextKeyPress(object sender, KeyPressEventArgs e)
        {
            // A dot is accepted only after at least one character and only once. For example, "12"
            // then '.' is kept, but '.' into an empty box or into "12.5" is dropped.
            if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar) && (e.KeyChar != '.' || txtPrice.ShowText == string.Empty || txtPrice.ShowText.IndexOf('.') >= 0))
            {
                e.Handled = true;
            }
        }
    }
}
