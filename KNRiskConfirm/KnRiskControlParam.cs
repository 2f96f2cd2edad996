/*
 * Lets the user edit stop-loss and take-profit risk parameters held in a KnRiskControlParams
 * object. On load, the drop-downs get fixed Chinese labels and the current parameters are fetched
 * from KnRiskControlCenter into the param field. LoadingData then turns each field into a control
 * value. While the form is open, the checkbox and order-mode handlers enable, disable or reset the
 * dependent rows. On OK, Setparam reads the controls back into the same object, and the object is
 * passed to KnRiskControlCenter.SetRiskParams before the form closes. Labels are the only link
 * between enums and controls, so the strings in the list builders, StringToEnum and the three
 * reverse converters must match character for character.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElteRio;
using ElteRio.TradeApi;
using ElteRio.RiskControl;
using DorriVik.BravaTor;

namespace KNRiskConfirm
{
    /// <summary>
    /// 参数设置主界面
    /// </summary>
    public partial class KnRiskControlParam : TorriBex.KnFrameForm.KnFrameForm
    {
     

        /// <summary>
        /// Working copy of the parameters. The Load handler replaces it with the object from
        /// GetRiskParams, and Setparam later writes every edited field into whatever object it
        /// holds at that point.
        /// </summary>
        KnRiskControlParams param = new KnRiskControlParams();
        /// <summary>
        /// Pushes one style object onto the frame, every spinner, the button and every drop-down,
        /// then onto every Label directly inside pnlMain.
        /// </summary>
        public void SetFromStyle(KnRiskParamStyle style)
        {
            this.SetFrameStyle(style.fromStyle);
            this.upDownStop.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            this.upDownTraders.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            this.upDownBuy.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            this.upDownSell.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            this.upDownCancel.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            this.upDownEntrust.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            this.btnOK.SetButtonStyle(style.buttonStyle);
            this.comStop.SetStyle(style.comboxStyle);
            this.comTraders.SetStyle(style.comboxStyle);
            this.comStopEntrust.SetStyle(style.comboxStyle);
            this.comTradersEntrust.SetStyle(style.comboxStyle);
            this.comValidity.SetStyle(style.comboxStyle);
            // Only direct children of pnlMain are visited, and only Labels among them get the font
            // and colour.
            foreach (Control control in this.pnlMain.Controls)
            {
                if (control is Label)
                {
                    control.Font = style.RiskParamFont;
                    control.ForeColor = style.FontColor;
                }
            }
            // label20 is also a Label in pnlMain, so the loop has already given it FontColor.
            // These lines must stay after the loop so that the warning colour wins.
            this.label20.Font = style.RiskParamFont;
            this.label20.ForeColor = style.WarningColor;
        }
        public KnRiskControlParam()
        {
            InitializeComponent();
        }

        private void Check_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Order matters here. The drop-downs are filled before the handlers are attached, and the
        /// ranges are set before the defaults. LoadingData runs last, so that the saved values
        /// overwrite every default set above.
        /// </summary>
        private void SetStopLoss_Load(object sender, EventArgs e)
        {
            this.Text = "止盈止损参数设置";

            upDownStop.Tick = 1;
            upDownTraders.Tick = 1;
            upDownBuy.Tick = 1;
            upDownSell.Tick = 1;
            upDownCancel.Tick = 1;
            upDownEntrust.Tick = 1;

            comStop.DropDownStyle = DropDownStyle.DropDownList;
            comTraders.DropDownStyle = DropDownStyle.DropDownList;
            comStopEntrust.DropDownStyle = DropDownStyle.DropDownList;
            comTradersEntrust.DropDownStyle = DropDownStyle.DropDownList;
            comValidity.DropDownStyle = DropDownStyle.DropDownList;

            // Both watched-price combos get the same two labels, and StringToEnum maps both back
            // with isPriceType true.
            comStop.AddItems(PriceTostring());
            comTraders.AddItems(PriceTostring());

            // flag 0 makes the last entry read 止损价 (the loss list), while flag 1 below makes it
            // 止盈价. StringToEnum maps both to RiskPrice.
            comStopEntrust.AddItems(OrderTostring(0));
            comStopEntrust.SelectedIndexChanged += new TorriBex.KnUserDropDown.KnUserDropDown.SelectedIndexChange(comStopEntrust_SelectedIndexChanged);

            comTradersEntrust.AddItems(OrderTostring(1));
            comTradersEntrust.SelectedIndexChanged += new TorriBex.KnUserDropDown.KnUserDropDown.SelectedIndexChange(comTradersEntrust_SelectedIndexChanged);

            comValidity.AddItems(ValidityTostring());

            // Replaces the object created by the field initializer, so Setparam later edits the
            // object returned here.
            param = KnRiskControlCenter.GetRiskParams();

            comValidity.ShowText = "本交易日有效";

            // The designer allowed 1 to 99999. The count rows are narrowed here to 1 to 6.
            upDownStop.MaxValue = 6;
            upDownStop.MinValue = 1;

            upDownTraders.MaxValue = 6;
            upDownTraders.MinValue = 1;

            // The adjustment spinners are widened to -100 to 100 because the designer minimum of 1
            // would not hold the default "0".
            upDownBuy.MaxValue = 100;
            upDownBuy.MinValue = -100;
            upDownBuy.ValueText = "0";

            upDownSell.MaxValue = 100;
            upDownSell.MinValue = -100;
            upDownSell.ValueText = "0";

            // The cancel and re-entrust delays start at 5. The checkbox handlers below also reset
            // them to 5 whenever their row is switched off.
            upDownCancel.MaxValue = 100;
            upDownCancel.MinValue = 0;
            upDownCancel.ValueText = "5";

            upDownEntrust.MaxValue = 100;
            upDownEntrust.MinValue = 0;
            upDownEntrust.ValueText = Convert.ToString(5);

            // Loads the saved values over the defaults and then sets which adjustment rows are
            // enabled.
            LoadingData();
        }

     
        /// <summary>
        /// 止损时按照发单价格
        /// </summary>
        void comTradersEntrust_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The adjustment rows are enabled when either order-mode combo shows 对手价 or 挂单价. An
            // unknown label makes StringToEnum return null, so both combos must show one of the
            // labels from OrderTostring.
            if ((KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.ShowText,false)) == KnRiskInsertOrderType.CompetitorsPrice ||
                (KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.ShowText, false)) == KnRiskInsertOrderType.ListPrice ||
                (KnRiskInsertOrderType)(StringToEnum(comStopEntrust.ShowText, false)) == KnRiskInsertOrderType.CompetitorsPrice ||
                (KnRiskInsertOrderType)(StringToEnum(comStopEntrust.ShowText, false)) == KnRiskInsertOrderType.ListPrice)
            {
                chkBuy.Enabled = true;
                label6.Enabled = true;
                upDownBuy.Enabled = true;
                label16.Enabled = true;

                chkSell.Enabled = true;
                label7.Enabled = true;
                upDownSell.Enabled = true;
                label17.Enabled = true;
                return;
            }
            // Unchecking fires chkBuy_CheckedChanged and chkSell_CheckedChanged, which disable the
            // rows. The values are then reset to "0" and the checkboxes themselves are disabled,
            // so that a hidden adjustment is never saved.
            chkBuy.Checked = false;
            chkSell.Checked = false;

            upDownBuy.ValueText = "0";
            upDownSell.ValueText = "0";

            chkBuy.Enabled = false;
            label6.Enabled = false;
            upDownBuy.Enabled = false;
            label16.Enabled = false;

            chkSell.Enabled = false;
            label7.Enabled = false;
            upDownSell.Enabled = false;
            label17.Enabled = false;
        }

        /// <summary>
        /// 止盈时发单
        /// </summary>
        void comStopEntrust_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same test and the same two outcomes as the other order-mode handler; it differs only
            // in using if/else instead of an early return.
            if ((KnRiskInsertOrderType)(StringToEnum(comStopEntrust.ShowText, false)) == KnRiskInsertOrderType.CompetitorsPrice ||
                (KnRiskInsertOrderType)(StringToEnum(comStopEntrust.ShowText, false)) == KnRiskInsertOrderType.ListPrice ||
                (KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.ShowText, false)) == KnRiskInsertOrderType.CompetitorsPrice ||
                (KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.ShowText, false)) == KnRiskInsertOrderType.ListPrice)
            {
                chkBuy.Enabled = true;
                label6.Enabled = true;
                upDownBuy.Enabled = true;
                label16.Enabled = true;

                chkSell.Enabled = true;
                label7.Enabled = true;
                upDownSell.Enabled = true;
                label17.Enabled = true;
            }
            else
            {
                chkBuy.Checked = false;
                chkSell.Checked = false;

                upDownBuy.ValueText = "0";
                upDownSell.ValueText = "0";

                chkBuy.Enabled = false;
                label6.Enabled = false;
                upDownBuy.Enabled = false;
                label16.Enabled = false;

                chkSell.Enabled = false;
                label7.Enabled = false;
                upDownSell.Enabled = false;
                label17.Enabled = false;
            }
        }

        /// <summary>
        /// 发单模式
        /// </summary>
        List<String> OrderTostring(int flag)
        {
            // Builds the order-mode labels. A Mirror account on the first trade login gets only
            // 快速价. Every other case, including a failed login lookup, gets four shared labels plus
            // one price label chosen by flag.
            List<String> s = new List<string>();
            KNTTradeLoginField loginfield = new KNTTradeLoginField();
            // The same Mirror test is repeated in OrdeTypeTostring, so loading and listing agree
            // on what a Mirror account may choose.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref loginfield) && loginfield.accountType == KNTAccountType.Mirror)
            {

                s = new List<string>() { "快速价" };
            }
            else
            {
                s = new List<string>() {"最新价","对手价","挂单价","快速价"};
                if (flag == 0)
                {
                    s.Add("止损价");
                }
                else
                {
                    s.Add("止盈价");
                }
            }
            return s;

        }

        /// <summary>
        /// 价格类型
        /// </summary>
        List<String> PriceTostring()
        {
            // Labels for the market price watched to trigger. They map back to
            // KnRiskMarketPriceType, not to the order type.
            return new List<string>() { "最新价", "买卖价" };
        }

        /// <summary>
        /// 有效期
        /// </summary>
        List<String> ValidityTostring()
        {
            return new List<string>() { "本交易日有效", "触发前永久有效" };
        }

        /// <summary>
        /// Enables or disables the buy adjustment spinner and its labels to follow the checkbox.
        /// The checkbox itself is enabled or disabled only by the order-mode logic.
        /// </summary>
        void chkBuy_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBuy.Checked)
            {
                label6.Enabled = true;
                upDownBuy.Enabled = true;
                label16.Enabled = true;
            }
            else
            {
                label6.Enabled = false;
                upDownBuy.Enabled = false;
                label16.Enabled = false;
            }
        }

        void chkSell_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSell.Checked)
            {
                label7.Enabled = true;
                upDownSell.Enabled = true;
                label17.Enabled = true;
            }
            else
            {
                label7.Enabled = false;
                upDownSell.Enabled = false;
                label17.Enabled = false;
            }
        }

        /// <summary>
        /// chkCancel and chkEntrust work as a pair that cannot both be checked; checking one clears
        /// the other.
        /// </summary>
        void chkCancel_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCancel.Checked)
            {
                // This must come before the cancel row is enabled. If chkEntrust was checked,
                // clearing it runs that handler's else branch, which disables the cancel row and
                // resets it to 5, and the lines below then re-enable it.
                chkEntrust.Checked = false;

                label9.Enabled = true;
                upDownCancel.Enabled = true;
                label18.Enabled = true;

                label8.Enabled = false;
                upDownEntrust.Enabled = false;
                upDownEntrust.ValueText = Convert.ToString(5);
                label19.Enabled = false;
            }
            else
            {
                // With both boxes clear, both delays fall back to 5 and both rows are disabled.
                label9.Enabled = false;
                upDownCancel.Enabled = false;
                upDownCancel.ValueText = Convert.ToString(5);
                label18.Enabled = false;

                label8.Enabled = false;
                upDownEntrust.Enabled = false;
                upDownEntrust.ValueText = Convert.ToString(5);
                label19.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors chkCancel_CheckedChanged with the roles swapped. The entrust row is the
        /// cancel-and-re-enter delay.
        /// </summary>
        void chkEntrust_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEntrust.Checked)
            {
                // Clearing chkCancel first lets its else branch run before this row is enabled,
                // for the same reason as in chkCancel_CheckedChanged.
                chkCancel.Checked = false;

                label8.Enabled = true;
                upDownEntrust.Enabled = true;
                label19.Enabled = true;

                label9.Enabled = false;
                upDownCancel.Enabled = false;
                upDownCancel.ValueText = Convert.ToString(5);
                label18.Enabled = false;
            }
            else
            {
                label8.Enabled = false;
                upDownEntrust.Enabled = false;
                upDownEntrust.ValueText = Convert.ToString(5);
                label19.Enabled = false;

                label9.Enabled = false;
                upDownCancel.Enabled = false;
                upDownCancel.ValueText = Convert.ToString(5);
                label18.Enabled = false;
            }
        }

        /// <summary>
        /// Maps a display label back to one of three enum types, returned as object so that callers
        /// cast to the type they expect. Only 最新价 is ambiguous, so isPriceType picks between the
        /// two enums for that label.
        /// </summary>
        Object StringToEnum(String data, Boolean isPriceType)
        {
            if (data == "对手价")
            {
                return KnRiskInsertOrderType.CompetitorsPrice;
            }
            else if (data == "挂单价")
            {
                return KnRiskInsertOrderType.ListPrice;
            }
            else if (data == "快速价")
            {
                return KnRiskInsertOrderType.AnyPrice;
            }
            else if (data == "止损价" || data == "止盈价")
            {
                return KnRiskInsertOrderType.RiskPrice;
            }
            else if (data == "最新价")
            {
                if (isPriceType)
                {
                    return KnRiskMarketPriceType.LastPrice;
                }
                else
                {
                    return KnRiskInsertOrderType.LastPrice;
                }
            }
            else if (data == "买卖价")
            {
                return KnRiskMarketPriceType.AskBidPrice;
            }
            else if (data == "本交易日有效")
            {
                return KnRiskValidity.Intraday;
            }
            else if (data == "触发前永久有效")
            {
                return KnRiskValidity.Forever;
            }
            // Any other string, including an empty one, gives null. Callers cast the result to an
            // enum, so they require one of the labels above.
            return null;
        }

        /// <summary>
        /// Reverse of StringToEnum for watched-price values. Unmapped values give an empty string.
        /// </summary>
        String PriceTypeTostring(KnRiskMarketPriceType type)
        {
            switch (type)
            {
                case KnRiskMarketPriceType.LastPrice:
                    return "最新价";
                case KnRiskMarketPriceType.AskBidPrice:
                    return "买卖价";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Reverse of StringToEnum for order modes. flag picks the label for RiskPrice the same way
        /// OrderTostring picks its list.
        /// </summary>
        String OrdeTypeTostring(KnRiskInsertOrderType type, int flag)
        {
            KNTTradeLoginField loginfield = new KNTTradeLoginField();
            // For a Mirror account, every stored order mode is shown as 快速价. Saving then writes
            // AnyPrice back, because that is the only label in the list.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref loginfield) && loginfield.accountType == KNTAccountType.Mirror)
            {
                return "快速价";
            }
            else
            {
                switch (type)
                {
                    case KnRiskInsertOrderType.LastPrice:
                        return "最新价";
                    case KnRiskInsertOrderType.CompetitorsPrice:
                        return "对手价";
                    case KnRiskInsertOrderType.ListPrice:
                        return "挂单价";
                    case KnRiskInsertOrderType.AnyPrice:
                        return "快速价";
                    case KnRiskInsertOrderType.RiskPrice:
                        if (flag == 0)
                            return "止损价";
                        else
                            return "止盈价";
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Overload of the list builder of the same name; it turns one KnRiskValidity into its
        /// label, or an empty string when unmapped.
        /// </summary>
        String ValidityTostring(KnRiskValidity type)
        {
            switch (type)
            {
                case KnRiskValidity.Intraday:
                    return "本交易日有效";
                case KnRiskValidity.Forever:
                    return "触发前永久有效";
                default:
                    return String.Empty;
            }
        }
        /// <summary>
        /// Copies every control into param. The spinners are parsed with Convert.ToInt32, and the
        /// drop-downs are parsed from their Text through StringToEnum.
        /// </summary>
        void Setparam()
        {
            param.LossContinuousCount = Convert.ToInt32(upDownStop.ValueText);
            // The watched-price combos are converted with isPriceType true so that "最新价" becomes
            // KnRiskMarketPriceType.LastPrice.
            param.LossMarketPriceType = (KnRiskMarketPriceType)(StringToEnum(comStop.Text, true));
            param.ProfitContinuousCount = Convert.ToInt32(upDownTraders.ValueText);
            param.ProfitMarketPriceType = (KnRiskMarketPriceType)(StringToEnum(comTraders.Text, true));
            param.LossPriceType = (KnRiskInsertOrderType)(StringToEnum(comStopEntrust.Text, false));
            param.ProfitPriceType = (KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.Text, false));
            param.BuyAdjustPrice = chkBuy.Checked;
            param.BuyAdjustOverTick = Convert.ToInt32(upDownBuy.ValueText);
            param.SellAdjustPrice = chkSell.Checked;
            param.SellAdjustOverTick = Convert.ToInt32(upDownSell.ValueText);
            // The two checkboxes encode three states. Cancel only gives true/false, cancel and
            // re-enter gives true/true, and neither gives false/false.
            param.NeedCancelOrder = chkEntrust.Checked || chkCancel.Checked;
            // One CancelTime serves both modes. For example, with chkCancel clear, chkEntrust
            // checked and upDownEntrust at 8, this gives CancelTime 8, NeedCancelOrder true and
            // NeedAgainInsert true.
            param.CancelTime = chkCancel.Checked ? Convert.ToInt32(upDownCancel.ValueText) : Convert.ToInt32(upDownEntrust.ValueText);
            param.NeedAgainInsert = chkEntrust.Checked;
            param.RiskDefaultValidity = (KnRiskValidity)(StringToEnum(comValidity.Text,false));
        }

        /// <summary>
        /// Writes param into the controls. The assignments fire the checkbox handlers, so each
        /// spinner value is written after the checkbox whose handler would reset it.
        /// </summary>
        private void LoadingData()
        {
            upDownStop.ValueText = Convert.ToString(param.LossContinuousCount);
            comStop.Text = PriceTypeTostring(param.LossMarketPriceType);
            upDownTraders.ValueText = Convert.ToString(param.ProfitContinuousCount);
            comTraders.Text = PriceTypeTostring(param.ProfitMarketPriceType);
            comStopEntrust.Text = OrdeTypeTostring(param.LossPriceType, 0);
            comTradersEntrust.Text = OrdeTypeTostring(param.ProfitPriceType, 1);
            // chkBuy is still disabled from the designer, but setting Checked still runs
            // chkBuy_CheckedChanged. The block at the end may later clear it again.
            chkBuy.Checked = param.BuyAdjustPrice;
            upDownBuy.ValueText = Convert.ToString(param.BuyAdjustOverTick);
            chkSell.Checked = param.SellAdjustPrice;
            upDownSell.ValueText = Convert.ToString(param.SellAdjustOverTick);
            // Checking chkCancel runs its handler, which sets upDownEntrust to 5. For example,
            // NeedCancelOrder true, NeedAgainInsert false and CancelTime 12 leave upDownCancel at
            // 12 and upDownEntrust at 5.
            chkCancel.Checked = !param.NeedAgainInsert && param.NeedCancelOrder;
            // Written after chkCancel so that its handler's reset to 5 cannot overwrite the stored
            // CancelTime.
            upDownCancel.ValueText = param.NeedAgainInsert ? Convert.ToString(5) : Convert.ToString(param.CancelTime);
            chkEntrust.Checked = param.NeedAgainInsert;
            // Written after chkEntrust is set, because its handler resets this spinner to 5.
            upDownEntrust.ValueText = param.NeedAgainInsert ? Convert.ToString(param.CancelTime) : Convert.ToString(5);
            comValidity.Text = ValidityTostring(param.RiskDefaultValidity);
            // The buy and sell tick adjustment rows are enabled only when the loss or the profit
            // order mode maps to CompetitorsPrice or ListPrice. This matches the "only opponent/pending
            // price" hint in label16 and label17. The same test is repeated in both order-mode
            // handlers, so keep all three copies in sync.
            if ((KnRiskInsertOrderType)(StringToEnum(comStopEntrust.ShowText, false)) == KnRiskInsertOrderType.CompetitorsPrice ||
            (KnRiskInsertOrderType)(StringToEnum(comStopEntrust.ShowText, false)) == KnRiskInsertOrderType.ListPrice ||
            (KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.ShowText, false)) == KnRiskInsertOrderType.CompetitorsPrice ||
            (KnRiskInsertOrderType)(StringToEnum(comTradersEntrust.ShowText, false)) == KnRiskInsertOrderType.ListPrice)
            {
                chkBuy.Enabled = true;
                label6.Enabled = true;
                upDownBuy.Enabled = true;
                label16.Enabled = true;

                chkSell.Enabled = true;
                label7.Enabled = true;
                upDownSell.Enabled = true;
                label17.Enabled = true;
            }
            else
            {
                // The saved order modes do not allow adjustment, so any stored adjustment flags
                // and tick values are cleared on screen. Saving will then store them as off and
                // zero.
                chkBuy.Checked = false;
                chkSell.Checked = false;

                upDownBuy.ValueText = "0";
                upDownSell.ValueText = "0";

                chkBuy.Enabled = false;
                label6.Enabled = false;
                upDownBuy.Enabled = false;
                label16.Enabled = false;

                chkSell.Enabled = false;
                label7.Enabled = false;
                upDownSell.Enabled = false;
                label17.Enabled = false;
            }

        }

        /// <summary>
        /// Saves and closes. There is no separate cancel path here, so closing the form any other
        /// way leaves the stored parameters unchanged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {//保存按钮事件

            // Setparam must run first, because SetRiskParams is handed the same param object that
            // it fills.
            Setparam();
            KnRiskControlCenter.SetRiskParams(param);
            this.Close();
        }

    }
}
