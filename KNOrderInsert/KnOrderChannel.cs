/*
 * A WinForms order-entry panel: the user picks an instrument, offset, direction, hedge flag,
 * volume and price, and the click handlers send orders through KnTradeApi. The OrderChannelType
 * property switches among three layouts: Key1 has one button driven by the buy/sell radios, Key2 a
 * fixed buy/sell pair, and Key3 buy, sell and a position-driven close button. Prices and volumes
 * come from KnDataCenter snapshots (instrument, market, positions) combined with productParams and
 * systemParams, so SetProductParams and SetTradeParams should run before volumes or overprice
 * ticks are computed. Quotes and available volumes arrive through ReceiveMarketInfo and
 * SetOpen/CloseAvailableVolume, which do their UI work through Invoke. The hedge flag lives as a
 * char in lblHedgeFlag.Tag and the lock state in btnLock.Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using IxveZa;
using TorriBex.KnDialog;
using TorriBex.KnInstrumentDropBox;
using TorriBex.KnMessageBox;
using TorriBex.KnNumberUpDown;
using TorriBex.KnOrderInsertButton;
using TorriBex.KnRadioButton;
using TorriBex.KnUserDevideLine;
using TorriBex.KnUserLabel;

namespace KNOrderInsert
{
    using IxveZa = global::IxveZa.IxveZa;
    public partial class KnOrderChannel : UserControl
    {
        /// <summary>
        /// Only builds the designer controls; data loading, the extra event wiring and the
        /// price-type list are set up later in KnOrderChannel_Load.
        /// </summary>
        public KnOrderChannel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the control loads: it fills the instrument box, subscribes the custom
        /// controls' events (which the designer does not wire) and picks the price-type list from
        /// the first trade login's account type.
        /// </summary>
        private void KnOrderChannel_Load(object sender, EventArgs e)
        {
            // Must run first, because the designer never sets lblHedgeFlag.Tag and GetHedgeFlag
            // calls ToString on it; this puts a char there. The refresh message it triggers is
            // dropped by OpenCloseBuySellClick while no instrument is chosen.
            SetHedgeValue(KNTHedgeFlag.Speculation);

            txtInstrument.AddProducts(KnDataCenter.GetAllProductInfo());
            // Only instruments whose fieldType passes JudgeTradeAuthority are offered; products
            // are all added unfiltered.
            var instruments = KnDataCenter.GetAllInstrumentInfo()
                .Where(x => KnDataCenter.JudgeTradeAuthority(x.fieldType))
                .ToList();
            txtInstrument.AddInstruments(instruments);
            txtInstrument.OnMouseClick += txtInstrument_OnMouseClick;
            txtInstrument.OnSelectInstrument += txtInstrument_OnSelectInstrument;
            txtInstrument.OnTextKeyDown += txtInstrument_OnTextKeyDown;
            txtInstrument.OnTextKeyPress += txtInstrument_OnTextKeyPress;
            txtInstrument.OnTextKeyUp += txtInstrument_OnTextKeyUp;
            txtInstrument.OnTextValueChanged += txtInstrument_OnTextValueChanged;

            // 下单手数
            pudVolume.OnMouseClickEvent += pudVolume_OnMouseClickEvent;
            pudVolume.OnErrorImput += pudVolume_OnErrorImput;

            // 成交价格类型
            var fitstTradeLoginField = new KNTTradeLoginField();

            // If no login field is found for the first key, SetPriceTypeValue is skipped,
            // accoutType stays Real and the price box keeps no list until RtnSubAccountInfo or
            // RtnTradeLoginInfo arrives.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref fitstTradeLoginField))
            {
                SetPriceTypeValue(fitstTradeLoginField.accountType);
            }

            pudPrice.OnMouseClickEvent += pudPrice_OnMouseClickEvent;
            pudPrice.OnSelectPriceType += pudPrice_OnSelectPriceType;
            pudPrice.OnErrorImput += pudPrice_OnErrorImput;
            pudPrice.OnValueChanged += pudPrice_OnValueChanged;

            // These handlers are attached to the custom radio events, which take MouseEventArgs;
            // checking a radio is what sends the refresh message, while the MouseClick handlers
            // below only move the focus flag.
            rbOpen.CheckedChanged += rbOpen_CheckedChanged;
            rbClose.CheckedChanged += rbClose_CheckedChanged;
            rbCloseToday.CheckedChanged += rbCloseToday_CheckedChanged;
            rbBuy.CheckedChanged += rbBuy_CheckedChanged;
            rbSell.CheckedChanged += rbSell_CheckedChanged;
            rbOpen.MouseClick += rbOpen_OnMouseClickEvent;
            rbClose.MouseClick += rbClose_OnMouseClickEvent;
            rbCloseToday.MouseClick += rbCloseToday_MouseClick;
            rbBuy.MouseClick += rbBuy_OnMouseClickEvent;
            rbSell.MouseClick += rbSell_OnMouseClickEvent;
            lblHedgeFlag.Click += lblHedgeFlag_Click;

            // Delays are in milliseconds: the tooltip appears after 200 ms, stays up to 30 s and
            // reappears 500 ms after moving between tools.
            toolTip.AutoPopDelay = 30000;
            toolTip.InitialDelay = 200;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;
            menuHedge.Font = KnFontHelper.MenuDefaultFont;
        }

        /// <summary>
        /// Last account type passed to SetPriceTypeValue; Reset reads it to choose between forcing
        /// market price and the configured default type.
        /// </summary>
        private KNTAccountType accoutType = KNTAccountType.Real;

        /// <summary>
        /// 设置价格类型
        /// </summary>
        /// <param name="accountType"></param>
        private void SetPriceTypeValue(KNTAccountType accountType)
        {
            accoutType = accountType;
            // Keys are the captions shown in the price drop-down and values the price types they
            // select; the dictionary is rebuilt on every call so a switch between Mirror and other
            // types replaces the whole list.
            var priceTypeList = new Dictionary<string, KNTPriceType>();

            // Account type Mirror only offers market orders, and the price box is forced to market at
            // 0. All other types get the full list.
            if (accountType != KNTAccountType.Mirror)
            {
                priceTypeList.Add("限价", KNTPriceType.LimitPrice);
                priceTypeList.Add("最新价", KNTPriceType.LastPrice);
                priceTypeList.Add("对手价", KNTPriceType.CompetitorsPrice);
                priceTypeList.Add("挂单价", KNTPriceType.ListPrice);
                priceTypeList.Add("市价", KNTPriceType.MarketPrice);
            }
            else
            {
                priceTypeList.Add("市价", KNTPriceType.MarketPrice);
                // The Mirror branch sets the current type to market at 0 before installing its
                // one-entry list, so the box never keeps a type that is no longer offered.
                pudPrice.SetPriceType(KNTPriceType.MarketPrice, 0);
            }
            // Installs the list built above in both branches; the current price value is left
            // alone except in the Mirror case.
            pudPrice.SetPriceType(priceTypeList);
        }

        /// <summary>
        /// 账户信息变更通知
        /// </summary>
        /// <param name="subAccountInfo"></param>
        public void RtnSubAccountInfo(KNTSubAccountInfoChangedField subAccountInfo)
        {
            // Both account notifications only re-run SetPriceTypeValue, so a change to or from
            // Mirror rebuilds the drop-down at once.
            SetPriceTypeValue(subAccountInfo.accountType);
        }

        /// <summary>
        /// 账户信息变更通知
        /// </summary>
        /// <param name="tradeLoginField"></param>
        public void RtnTradeLoginInfo(KNTTradeLoginField tradeLoginField)
        {
            SetPriceTypeValue(tradeLoginField.accountType);
        }

        /// <summary>
        /// 通过键盘改变焦点
        /// </summary>
        /// <param name="pressKey"></param>
        public void KeyChangeFocus(Keys pressKey)
        {
            // Tab and Down move forward, Up moves back, while Left and Right change the focused
            // control's value instead of moving; any other key does nothing.
            if (pressKey == Keys.Tab || pressKey == Keys.Down)
            {
                AdjustFocus(false);
            }
            else if (pressKey == Keys.Up)
            {
                AdjustFocus(true);
            }
            else if (pressKey == Keys.Left)
            {
                AdjustValueLeft();
            }
            else if (pressKey == Keys.Right)
            {
                AdjustValueRight();
            }
        }

        /// <summary>
        /// 调整焦点
        /// </summary>
        /// <param name="up">焦点提升？</param>
        private void AdjustFocus(bool up)
        {
            // Focus here is the IsFocus flag of each custom control, not WinForms focus; the
            // method finds the set flag and hands it on through SetControlFocus. Forward cycle:
            // Key1 goes instrument, checked offset radio, checked buy/sell radio, volume, price,
            // back to instrument; Key2 skips the buy/sell radio; Key3 goes instrument, volume,
            // price. If no tracked flag is set, nothing moves.
            if (!up)
            {
                if (txtInstrument.IsFocus)
                {
                    // While the instrument drop-down list is open the arrow and Tab keys belong to
                    // the list, so the focus stays put.
                    if (txtInstrument.IsShowDropDown)
                    {
                        return;
                    }

                    // Key3 hides pnlDirectionOffset, so only Key1 and Key2 pass through the offset
                    // radios; GetOffsetRadioControl picks the checked one so the user lands on the
                    // current choice.
                    if (OrderChannelType == KnOrderChannelType.Key1 ||
                        OrderChannelType == KnOrderChannelType.Key2)
                    {
                        SetControlFocus(GetOffsetRadioControl());
                    }
                    else
                    {
                        SetControlFocus(pudVolume);
                    }
                }
                else if (rbOpen.IsFocus || rbClose.IsFocus || rbCloseToday.IsFocus)
                {
                    // In Key1, Tab on an offset radio moves on to the checked buy/sell radio.
                    if (OrderChannelType == KnOrderChannelType.Key1)
                    {
                        SetControlFocus(rbBuy.Checked ? rbBuy : rbSell);
                    }
                    else
                    {
                        // Key2 hides pnlBuySell, so from an offset radio the next stop is the
                        // volume box.
                        SetControlFocus(pudVolume);
                    }
                }
                else if (rbBuy.IsFocus || rbSell.IsFocus)
                {
                    SetControlFocus(pudVolume);
                }
                else if (pudVolume.IsFocus)
                {
                    SetControlFocus(pudPrice);
                }
                else if (pudPrice.IsFocus)
                {
                    // Forward movement wraps from the price box back to the instrument box.
                    SetControlFocus(txtInstrument);
                }
            }
            else
            {
                // Backward movement: instrument goes to price, offset radio to instrument,
                // buy/sell radio to the offset radio in Key1, volume to the offset radio in Key1
                // and Key2, and price to volume.
                if (txtInstrument.IsFocus)
                {
                    if (txtInstrument.IsShowDropDown)
                    {
                        return;
                    }

                    SetControlFocus(pudPrice);
                }
                else if (rbOpen.IsFocus || rbClose.IsFocus || rbCloseToday.IsFocus)
                {
                    SetControlFocus(txtInstrument);
                }
                else if (rbBuy.IsFocus || rbSell.IsFocus)
                {
                    if (OrderChannelType == KnOrderChannelType.Key1)
                    {
                        SetControlFocus(GetOffsetRadioControl());
                    }
                    else
                    {
                        SetControlFocus(txtInstrument);
                    }
                }
                else if (pudVolume.IsFocus)
                {
                    // In Key1, Up from the volume box goes to the offset radio, not to the
                    // buy/sell radio that the forward path passes through.
                    if (OrderChannelType == KnOrderChannelType.Key1)
                    {
                        SetControlFocus(GetOffsetRadioControl());
                    }
                    else if (OrderChannelType == KnOrderChannelType.Key2)
                    {
                        SetControlFocus(GetOffsetRadioControl());
                    }
                    else
                    {
                        SetControlFocus(txtInstrument);
                    }
                }
                else if (pudPrice.IsFocus)
                {
                    SetControlFocus(pudVolume);
                }
            }
        }

        /// <summary>
        /// 调整当前编辑的UpDown向左修改
        /// </summary>
        private void AdjustValueLeft()
        {
            // Left on a buy/sell radio flips to the other one; on the offset radios it cycles
            // Open, Close, CloseToday (only when visible), then back to Open. Setting Checked
            // fires the CheckedChanged handlers, which send the refresh message for the new side
            // or offset.
            if (rbBuy.IsFocus)
            {
                SetControlFocus(rbSell);
                rbSell.Checked = true;
            }
            else if (rbSell.IsFocus)
            {
                SetControlFocus(rbBuy);
                rbBuy.Checked = true;
            }
            else if (rbOpen.IsFocus)
            {
                SetControlFocus(rbClose);
                rbClose.Checked = true;
            }
            else if (rbClose.IsFocus)
            {
                // When rbCloseToday is hidden, Left from Close wraps straight back to Open.
                if (rbCloseToday.Visible)
                {
                    SetControlFocus(rbCloseToday);
                    rbCloseToday.Checked = true;
                }
                else
                {
                    SetControlFocus(rbOpen);
                    rbOpen.Checked = true;
                }
            }
            else if (rbCloseToday.IsFocus)
            {
                SetControlFocus(rbOpen);
                rbOpen.Checked = true;
            }
            else if (pudVolume.IsFocus)
            {
                // On the number boxes Left calls ExecuteNumberChange with false and Right with
                // true, so the arrows step the volume or price down and up.
                pudVolume.ExecuteNumberChange(false);
            }
            else if (pudPrice.IsFocus)
            {
                pudPrice.ExecuteNumberChange(false);
            }
        }

        /// <summary>
        /// 调整当前编辑的UpDown向右修改
        /// </summary>
        private void AdjustValueRight()
        {
            // Right matches Left for buy/sell, but for offsets it only toggles between Open and
            // Close; there is no branch for rbCloseToday, so Right does nothing while it holds the
            // focus.
            if (rbBuy.IsFocus)
            {
                SetControlFocus(rbSell);
                rbSell.Checked = true;
            }
            else if (rbSell.IsFocus)
            {
                SetControlFocus(rbBuy);
                rbBuy.Checked = true;
            }
            else if (rbOpen.IsFocus)
            {
                SetControlFocus(rbClose);
                rbClose.Checked = true;
            }
            else if (rbClose.IsFocus)
            {
                SetControlFocus(rbOpen);
                rbOpen.Checked = true;
            }
            else if (pudVolume.IsFocus)
            {
                pudVolume.ExecuteNumberChange(true);
            }
            else if (pudPrice.IsFocus)
            {
                pudPrice.ExecuteNumberChange(true);
            }
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        /// <param name="focusControl"></param>
        private void SetControlFocus(Control focusControl)
        {
            // Every tracked control is told whether it is the target, so at most one flag stays
            // set; passing a control outside this list (btnLock, the order buttons, lblHedgeFlag)
            // or null clears all of them. Selecting the whole instrument text lets the next
            // keystrokes replace it.
            txtInstrument.SetFocus(focusControl == txtInstrument);
            if (focusControl == txtInstrument)
            {
                txtInstrument.SelectedAllText();
            }
            rbBuy.SetFocus(focusControl == rbBuy);
            rbSell.SetFocus(focusControl == rbSell);
            rbClose.SetFocus(focusControl == rbClose);
            rbOpen.SetFocus(focusControl == rbOpen);
            rbCloseToday.SetFocus(focusControl == rbCloseToday);
            pudVolume.SetFocus(focusControl == pudVolume);
            pudPrice.SetFocus(focusControl == pudPrice);
        }

        /// <summary>
        /// pudPrice鼠标选价格类型
        /// </summary>
        /// <param name="priceType"></param>
        private void pudPrice_OnSelectPriceType(KNTPriceType priceType)
        {
            // Reprices the price box and the Key2/Key3 buttons for the newly chosen price type; it
            // stops early when no instrument is shown or the first login has no fund record.
            string instrumentID = GetInstrument();

            if (instrumentID == null || instrumentID == string.Empty)
            {
                return;
            }
            var firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField tradingAccount = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref tradingAccount);
            if (!rt)
            {
                return;
            }
            KNInstrumentField instrumentInfo = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(instrumentID, ref instrumentInfo);
            var marketInfo = new KNDtSrvMarketDataField();
            // Whether a market snapshot was found is stored in isUpdate; ReceiveMarketInfo skips
            // limit-price boxes that are already marked updated, so a found snapshot keeps later
            // ticks from overwriting the price.
            var ifGetMarketInfo = KnDataCenter.GetMarketDataInfo(instrumentInfo.szInstrumentID, ref marketInfo);

            // The box gets the Buy-direction price: with CompetitorsPrice that is BidPrice1, with
            // ListPrice AskPrice1.
            pudPrice.SetPriceType(priceType, GetMarketPrice(marketInfo, priceType, KNTDirection.Buy));
            pudPrice.isUpdate = ifGetMarketInfo;

            // The Buy-direction value goes to the sell buttons and the Sell-direction value to the
            // buy buttons. With CompetitorsPrice, bid 100 and ask 101, buy buttons show 101 and
            // sell buttons 100.
            var shortAnyPrice = GetMarketPrice(marketInfo, priceType, KNTDirection.Buy);
            var longAnyPrice = GetMarketPrice(marketInfo, priceType, KNTDirection.Sell);

            btnBuy_2.Tick = instrumentInfo.dbPriceTick;
            btnBuy_2.SetPrice(longAnyPrice);

            btnSell_2.Tick = instrumentInfo.dbPriceTick;
            btnSell_2.SetPrice(shortAnyPrice);
            btnBuy_3.Tick = instrumentInfo.dbPriceTick;
            btnBuy_3.SetPrice(longAnyPrice);
            btnSell_3.Tick = instrumentInfo.dbPriceTick;
            btnSell_3.SetPrice(shortAnyPrice);

            // The position key is the login key, instrument ID and the enum names of side and
            // hedge concatenated; this lookup always uses Speculation, whatever lblHedgeFlag
            // shows.
            var longPositionKey = firstTradeLoginInfoKey + instrumentInfo.szInstrumentID + KNTSide.Bull + KNTHedgeFlag.Speculation;
            var longPosition = new KNTPositionTotalField();
            var bLongPosition = KnDataCenter.GetPositionField(longPositionKey, ref longPosition);

            var shortPositionKey = firstTradeLoginInfoKey + instrumentInfo.szInstrumentID + KNTSide.Bear + KNTHedgeFlag.Speculation;
            var shortPosition = new KNTPositionTotalField();
            var bShortPosition = KnDataCenter.GetPositionField(shortPositionKey, ref shortPosition);

            // fromPosition and useAppointPrice are false, so Key3CloseButton decides from the two
            // position flags and prices the close button from the market snapshot; the direction
            // argument is only read when fromPosition is true.
            Key3CloseButton(false, btnClose_3.direction, priceType, marketInfo, bLongPosition, bShortPosition, false, 0);
        }

        /// <summary>
        /// pudPrice鼠标变化时
        /// </summary>
        private void pudPrice_OnMouseClickEvent()
        {
            SetControlFocus(pudPrice);
        }

        /// <summary>
        /// 当修改了价格值后，调整活跃按钮的价格
        /// </summary>
        private void pudPrice_OnValueChanged()
        {
            // Only a limit price typed into the box is copied onto the buttons; for other types
            // the buttons keep the market-derived values set elsewhere.
            KNTPriceType priceType = KNTPriceType.LimitPrice;
            double price = 0;
            GetPrice(ref priceType, ref price);
            if (priceType != KNTPriceType.LimitPrice)
            {
                return;
            }
            btnBuy_2.SetPrice(price);
            btnSell_2.SetPrice(price);
            btnBuy_3.SetPrice(price);
            btnSell_3.SetPrice(price);
            // The close button is repriced only while it represents a real position; in the locked
            // or no-position states it keeps its text.
            if (btnClose_3.validFlag)
            {
                btnClose_3.SetPrice(price);
            }
        }

        /// <summary>
        /// 配置文件用到的change事件
        /// </summary>
        /// <param name="isUpdate"></param>
        public void SetPriceTextUpdate(bool isUpdate)
        {
            // Lets outside code reset isUpdate; setting false allows the next matching
            // ReceiveMarketInfo to overwrite a limit price with the last price.
            pudPrice.isUpdate = isUpdate;
        }

        /// <summary>
        /// pudPrice输入的值异常时
        /// </summary>
        private void pudPrice_OnErrorImput()
        {
            // Replaces an invalid typed price: with no instrument it falls back to limit at 0,
            // otherwise the current type is kept and refilled from the market snapshot for the
            // current direction, e.g. CompetitorsPrice while selling gives AskPrice1. The focus
            // flag is put back on the price box in both cases.
            string instrumentID = GetInstrument();
            if (instrumentID == null || GetInstrument() == string.Empty)
            {
                pudPrice.SetPriceType(KNTPriceType.LimitPrice, 0);
                SetControlFocus(pudPrice);
                return;
            }
            KNTPriceType type = KNTPriceType.LimitPrice;
            double price = 0;
            GetPrice(ref type, ref price);
            KNDtSrvMarketDataField marketInfo = new KNDtSrvMarketDataField();
            KnDataCenter.GetMarketDataInfo(instrumentID, ref marketInfo);
            pudPrice.SetPriceType(type, GetMarketPrice(marketInfo, type, GetDirection()));
            SetControlFocus(pudPrice);
        }

        /// <summary>
        /// pudVolume鼠标变化时
        /// </summary>
        private void pudVolume_OnMouseClickEvent()
        {
            SetControlFocus(pudVolume);
        }

        /// <summary>
        /// 获取手数
        /// </summary>
        /// <returns></returns>
        public int GetVolume()
        {
            // Returns the volume box's value cast to int; it does not check it against the
            // available-volume labels.
            return (int)pudVolume.data;
        }

        /// <summary>
        /// 获取价格类型和价格
        /// </summary>
        /// <param name="priceType">价格框选中的价格类型</param>
        /// <param name="price">价格框的数值</param>
        private void GetPrice(ref KNTPriceType priceType, ref double price)
        {
            // Both outputs come from pudPrice; callers preset LimitPrice and 0 only because ref
            // arguments must be assigned.
            priceType = pudPrice.GetPriceType();
            price = pudPrice.data;
        }

        /// <summary>
        /// 当从键盘手动输入手数的数值时
        /// </summary>
        private void pudVolume_OnErrorImput()
        {
            // Replaces an invalid typed volume: 1 when the first login has no fund record (also
            // logged) or no instrument is shown, otherwise the default from GetDefaultVolume for
            // the current offset, direction and hedge flag.
            string firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField subAccountInfo = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref subAccountInfo);
            if (!rt)
            {
                pudVolume.SetShowText(1);
                SetControlFocus(pudVolume);
                IxveZa.Write(IxveZaEnum.ERROR, "[KnOrderChannel] 手动输入手数时，账号未找到：{0}", firstTradeLoginInfoKey);
                return;
            }
            string instrumentID = GetInstrument();

            if (instrumentID == null || GetInstrument() == string.Empty)
            {
                pudVolume.SetShowText(1);
                SetControlFocus(pudVolume);
                return;
            }
            pudVolume.SetShowText(GetDefaultVolume(firstTradeLoginInfoKey, instrumentID, GetOffset(), GetDirection(), GetHedgeFlag()));
            SetControlFocus(pudVolume);
        }

        /// <summary>
        /// Defaults to Key1, matching the designer layout where pnl2 and pnl3 are hidden and
        /// btnBuy_1 is visible.
        /// </summary>
        private KnOrderChannelType orderChannelType = KnOrderChannelType.Key1;

        /// <summary>
        /// 控制下单通道显示情况
        /// </summary>
        public KnOrderChannelType OrderChannelType
        {
            get { return orderChannelType; }
            set
            {
                // The setter only changes visibility and geometry; prices and volumes are not
                // refreshed. For Key3 the direction/offset row is hidden, pnlMain moves up to y=33
                // to fill the gap, the split line shrinks to 65 px and the condition and reset
                // buttons move to the top right. The price-note icon shows in Key2 and Key3, whose
                // prices its tooltip describes.
                orderChannelType = value;
                pnl2.Visible = (value == KnOrderChannelType.Key2);
                pnl3.Visible = (value == KnOrderChannelType.Key3);
                pnlDirectionOffset.Visible = (value == KnOrderChannelType.Key1 || value == KnOrderChannelType.Key2);
                pnlBuySell.Visible = (value == KnOrderChannelType.Key1);
                pnlBuySellLable.Visible = (value == KnOrderChannelType.Key1 || value == KnOrderChannelType.Key2);
                pnlPriceDeclare.Visible = (value != KnOrderChannelType.Key1);
                udlSplit.Size = value == KnOrderChannelType.Key3 ? new Size(3, 65) : new Size(3, 130);
                pudPrice.Width = value == KnOrderChannelType.Key1 ? 158 : 136;
                btnBuy_1.Visible = (value == KnOrderChannelType.Key1);
                pnlMain.Location = value == KnOrderChannelType.Key3 ? new Point(2, 33) : new Point(0, 64);
                pnlOperButton.Size = value == KnOrderChannelType.Key3 ? new Size(100, 69) : new Size(100, 59);
                btnCandition.Location = value == KnOrderChannelType.Key3 ? new Point(2, 42) : new Point(2, 32);
                pnlOperButton.Location = value == KnOrderChannelType.Key3 ? new Point(252, 7) : new Point(252, 78);
            }
        }

        /// <summary>
        /// 设置下单板样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnOrderPlateStyle style)
        {
            // The order matters: every panel first takes PnlBackColor, then pnlBuySell and
            // pnlOffset are overwritten with SingleSelectionPanelBackColor below.
            this.BackColor = style.PnlBackColor;

            pnlInstrument.BackColor = style.PnlBackColor;
            pnlDirectionOffset.BackColor = style.PnlBackColor;
            pnlOffset.BackColor = style.PnlBackColor;
            pnlBuySell.BackColor = style.PnlBackColor;
            pnl2.BackColor = style.PnlBackColor;
            pnl3.BackColor = style.PnlBackColor;
            pnlMain.BackColor = style.PnlBackColor;
            pnlBuySellLable.BackColor = style.PnlBackColor;
            pnlOperButton.BackColor = style.PnlBackColor;

            pnlBuySell.BackColor = style.SingleSelectionPanelBackColor;
            pnlOffset.BackColor = style.SingleSelectionPanelBackColor;

            btnResult.SetButtonStyle(style.KnOrderButtonStyle);
            btnCandition.SetButtonStyle(style.KnOrderButtonStyle);
            btnBuy_1.SetStyle(style.KnOrderInsertButtonStyle);
            btnBuy_2.SetStyle(style.KnOrderInsertButtonStyle);
            btnSell_2.SetStyle(style.KnOrderInsertButtonStyle);
            btnBuy_3.SetStyle(style.KnOrderInsertButtonStyle);
            btnSell_3.SetStyle(style.KnOrderInsertButtonStyle);
            btnClose_3.SetStyle(style.KnOrderInsertButtonStyle);

            // Labels get the panel colours by recursive walk; lblHedgeFlag is skipped there and
            // receives HedgeFlagFontColor at the end of this method.
            SetLblBackColor(this, style.PnlBackColor);
            SetLblFontColor(this, style.PnlForeColor);

            // rbBuy and rbSell get their own copies of the radio style and then separate fore
            // colours from the buy and sell label styles, while the three offset radios share the
            // original style object.
            rbBuy.SetRadioButtonStyle(style.KnRadioButtonStyle.Copy());
            rbBuy.SetForeColor(style.KnBuyLabelStyle.LabelForeColor);
            rbClose.SetRadioButtonStyle(style.KnRadioButtonStyle);
            rbSell.SetRadioButtonStyle(style.KnRadioButtonStyle.Copy());
            rbSell.SetForeColor(style.KnSellLabelStyle.LabelForeColor);
            rbOpen.SetRadioButtonStyle(style.KnRadioButtonStyle);
            rbCloseToday.SetRadioButtonStyle(style.KnRadioButtonStyle);
            // The volume box's select feature is turned off here although the designer turns it
            // on; the price box keeps it for the price-type drop-down.
            pudVolume.ShowSelect = false;
            pudPrice.ShowSelect = true;
            pudVolume.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            pudPrice.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            pudPrice.SetDropDownStyle(style.KnInstrumentDropBoxStyle.KnDropDownStyle);
            txtInstrument.SetStyle(style.KnInstrumentDropBoxStyle);
            lblBuy.SetStyle(style.KnBuyLabelStyle.Copy());
            lblSell.SetStyle(style.KnSellLabelStyle.Copy());
            udlSplit.SetStyle(style.KnUserDevideLineStyle);

            // Images are reloaded for the current skin before the icons are drawn in their
            // mouse-out state.
            ResetLockImage();
            ReSetPriceDeclareImage();

            RefreshLockImage(Convert.ToBoolean(btnLock.Tag), btnLock, false);
            RefreshPriceDeclareImage(false);

            // thisStyle is kept for later use: OrderInsert and btnClose_3_Click pass its
            // dialogStyle and btnCandition_Click its conditionStyle.
            tsrMenu.SetToolStripType(style.toolStripMenuStyle);
            menuHedge.Renderer = tsrMenu;
            thisStyle = style;
            lblHedgeFlag.ForeColor = style.HedgeFlagFontColor;
            lblHedgeFlag.BackColor = style.PnlBackColor;

            // The tooltip colours are fixed grey and dark text whatever the style says.
            toolTip.BackColor = System.Drawing.Color.FromArgb(200, 200, 200);
            toolTip.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);

        }

        /// <summary>
        /// 设置lbl字体色（除HedgeFlag控件外）
        /// </summary>
        /// <param name="tempColor">字体色</param>
        private void SetLblFontColor(Control tempControl, Color tempColor)
        {
            // Recursion stops at labels and at controls without children; every KnUserLabel except
            // the one named lblHedgeFlag gets the colour, however deep it sits.
            foreach (Control tempSubControl in tempControl.Controls)
            {
                if (tempSubControl is KnUserLabel)
                {
                    if (tempSubControl.Name == "lblHedgeFlag")
                    {
                        continue;
                    }
                    tempSubControl.ForeColor = tempColor;
                }
                else
                {
                    if (tempSubControl.Controls.Count == 0)
                    {
                        continue;
                    }
                    SetLblFontColor(tempSubControl, tempColor);
                }
            }
        }

        /// <summary>
        /// 设置lbl背景色（除HedgeFlag控件外）
        /// </summary>
        /// <param name="tempColor">背景色</param>
        private void SetLblBackColor(Control tempControl, Color tempColor)
        {
            // Same walk as SetLblFontColor but for the background, with the same lblHedgeFlag
            // exception.
            foreach (Control tempSubControl in tempControl.Controls)
            {
                if (tempSubControl is KnUserLabel)
                {
                    if (tempSubControl.Name == "lblHedgeFlag")
                    {
                        continue;
                    }
                    tempSubControl.BackColor = tempColor;
                }
                else
                {
                    if (tempSubControl.Controls.Count == 0)
                    {
                        continue;
                    }
                    SetLblBackColor(tempSubControl, tempColor);
                }
            }
        }

        /// <summary>
        /// 锁按钮图片
        /// </summary>
        private Image lockOpen = null;
        /// <summary>
        /// Mouse-over variants carry the _m suffix; all four lock images stay null until
        /// ResetLockImage runs from SetStyle.
        /// </summary>
        private Image lockOpen_m = null;
        private Image lockClose = null;
        private Image lockClose_m = null;
        /// <summary>
        /// 报价说明图片
        /// </summary>
        private Image priceDeclare = null;
        /// <summary>
        /// Mouse-over variant of the price-note icon; both are loaded by ReSetPriceDeclareImage.
        /// </summary>
        private Image priceDeclare_m = null;

        /// <summary>
        /// Replaced by SetStyle; the dialogs and condition window read their styles from it.
        /// </summary>
        private KnOrderPlateStyle thisStyle = new KnOrderPlateStyle();
        /// <summary>
        /// Per-instrument and per-product settings keyed by ID, read by GetOverpriceTick,
        /// GetOpenDefaultVolume and GetProductIdByShortkey; replaced by SetProductParams.
        /// </summary>
        private KnProductParams productParams = new KnProductParams();
        /// <summary>
        /// Trading settings (default and max volumes, clear and focus behaviour after an order,
        /// default price type); replaced by SetTradeParams.
        /// </summary>
        private KnSystemParams systemParams = new KnSystemParams();
        /// <summary>
        /// Renderer for the hedge menu, styled in SetStyle.
        /// </summary>
        private KnUserMenuRenderer tsrMenu = new KnUserMenuRenderer();

        /// <summary>
        /// The lock icon is drawn straight onto the panel through CreateGraphics rather than
        /// e.Graphics, using the state in btnLock.Tag.
        /// </summary>
        private void btnLock_Paint(object sender, PaintEventArgs e)
        {
            RefreshLockImage(Convert.ToBoolean(btnLock.Tag), btnLock, false);
        }

        private void btnLock_MouseLeave(object sender, EventArgs e)
        {
            RefreshLockImage(Convert.ToBoolean(btnLock.Tag), btnLock, false);
        }

        /// <summary>
        /// Mouse movement shows the hover image; MouseLeave above puts back the normal one.
        /// </summary>
        private void btnLock_MouseMove(object sender, MouseEventArgs e)
        {
            RefreshLockImage(Convert.ToBoolean(btnLock.Tag), btnLock, true);
        }

        /// <summary>
        /// 切换下单板锁定/解锁
        /// </summary>
        private void btnLock_MouseClick(object sender, MouseEventArgs e)
        {
            // btnLock is not one of the tracked inputs, so this clears every focus flag.
            SetControlFocus(btnLock);
            // Tag starts as the string "false" from the designer and becomes a boxed bool after
            // the first click; Convert.ToBoolean reads both forms.
            btnLock.Tag = !Convert.ToBoolean(btnLock.Tag);
            RefreshLockImage(Convert.ToBoolean(btnLock.Tag), btnLock, true);
        }

        /// <summary>
        /// 刷新锁图标
        /// </summary>
        /// <param name="isLock">是否加锁？</param>
        /// <param name="pnlLock">锁控件</param>
        /// <param name="isMouseIn">鼠标是否移入{true：移入,false:移出}</param>
        private void RefreshLockImage(bool isLock, Panel pnlLock, bool isMouseIn)
        {
            // Four cases: locked with the mouse over gives lockClose_m, locked without it
            // lockClose, unlocked gives lockOpen_m or lockOpen.
            Image image = isLock ? (isMouseIn ? lockClose_m : lockClose) : (isMouseIn ? lockOpen_m : lockOpen);
            using (Graphics myGraphics = pnlLock.CreateGraphics())
            {
                myGraphics.DrawImage(image, 0, 0);
            }
        }

        /// <summary>
        /// 重设锁图标
        /// </summary>
        public void ResetLockImage()
        {
            // Each key is the base name plus the skin flag; a missing entry falls back to a 1×1
            // bitmap so there is always an image to draw.
            var key = "lockopen" + KnDataCenter.IndividualConfig.SkinFlag;

            lockOpen = KnDataCenter.ImageMap.ContainsKey(key) ? KnDataCenter.ImageMap[key] : new Bitmap(1, 1);
            key = "lockopen_m" + KnDataCenter.IndividualConfig.SkinFlag;
            lockOpen_m = KnDataCenter.ImageMap.ContainsKey(key) ? KnDataCenter.ImageMap[key] : new Bitmap(1, 1);
            key = "lockclose" + KnDataCenter.IndividualConfig.SkinFlag;
            lockClose = KnDataCenter.ImageMap.ContainsKey(key) ? KnDataCenter.ImageMap[key] : new Bitmap(1, 1);
            key = "lockclose_m" + KnDataCenter.IndividualConfig.SkinFlag;
            lockClose_m = KnDataCenter.ImageMap.ContainsKey(key) ? KnDataCenter.ImageMap[key] : new Bitmap(1, 1);
        }

        /// <summary>
        /// 获取下单板锁定/解锁状态
        /// </summary>
        /// <returns></returns>
        public bool GetIsLock()
        {
            // Reads the same Tag the lock button toggles; what locking does is left to the caller.
            return Convert.ToBoolean(btnLock.Tag);
        }

        /// <summary>
        /// 重设报价图片
        /// </summary>
        private void ReSetPriceDeclareImage()
        {
            // Uses the same skin-suffixed key scheme as the lock images, through
            // KnDataCenter.GetImageMap.
            priceDeclare = KnDataCenter.GetImageMap("pricedeclare" + KnDataCenter.IndividualConfig.SkinFlag);
            priceDeclare_m = KnDataCenter.GetImageMap("pricedeclare_m" + KnDataCenter.IndividualConfig.SkinFlag);
        }

        private void pnlPriceDeclare_Paint(object sender, PaintEventArgs e)
        {
            RefreshPriceDeclareImage(false);
        }

        /// <summary>
        /// 刷新报价图标
        /// </summary>
        /// <param name="isMouseIn">鼠标是否移入{true：移入,false:移出}</param>
        private void RefreshPriceDeclareImage(bool isMouseIn)
        {
            Image image = isMouseIn ? priceDeclare_m : priceDeclare;

            // Draws on a new Graphics from CreateGraphics each time, so the icon is repainted on
            // every Paint and every mouse enter and leave.
            pnlPriceDeclare.CreateGraphics().DrawImage(image, 0, 0);
        }

        /// <summary>
        /// The tooltip text is set on every enter, with the fixed colours applied both before and
        /// after SetToolTip.
        /// </summary>
        private void pnlPriceDeclare_MouseEnter(object sender, EventArgs e)
        {
            RefreshPriceDeclareImage(true);
            toolTip.BackColor = System.Drawing.Color.FromArgb(200, 200, 200);
            toolTip.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            toolTip.SetToolTip(pnlPriceDeclare, GetPriceDeclareString());
            toolTip.BackColor = System.Drawing.Color.FromArgb(200, 200, 200);
            toolTip.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);

        }

        private void pnlPriceDeclare_MouseLeave(object sender, EventArgs e)
        {
            RefreshPriceDeclareImage(false);
            // Hides the tooltip explicitly on leave instead of waiting for the 30 s pop delay set
            // in Load.
            toolTip.Hide(pnlPriceDeclare);
        }
        /// <summary>
        /// 报价说明文本
        /// </summary>
        /// <returns></returns>
        private string GetPriceDeclareString()
        {
            // States that in two-key and three-key modes every price type except limit shows only
            // a reference price, and the real fill price is the server's.
            var declareString = "注：“两键下单”和“三键下单”价格类型中除“限价”外\r\n" +
                                    "其他价格类型显示的价格仅为参考价，实际成交价须\r\n" +
                                    "以服务器端成交价为准！";
            return declareString;
        }

        /// <summary>
        /// 设置产品属性参数
        /// </summary>
        /// <param name="param"></param>
        public void SetProductParams(KnProductParams param)
        {
            // Stores the caller's object itself, so later changes the caller makes to it are seen
            // here.
            productParams = param;
        }

        /// <summary>
        /// 根据快捷键获得产品ID
        /// </summary>
        /// <param name="shortcutKey"></param>
        /// <returns></returns>
        public string GetProductIdByShortkey(string shortcutKey)
        {
            // Linear scan for the first entry whose shortcutKey equals the given key text,
            // returning its productID; with no entries or no match the result is an empty string.
            // Callers pass Keys names, so the digit 1 arrives as "D1".
            if (productParams.productParamItems.Count == 0)
            {
                return string.Empty;
            }
            var tmpProductID = string.Empty;
            foreach (var item in productParams.productParamItems)
            {
                if (item.Value.shortcutKey != shortcutKey)
                {
                    continue;
                }
                return item.Value.productID;
            }
            return tmpProductID;
        }

        /// <summary>
        /// 获取超价
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public int GetOverpriceTick(string instrumentID, KNTDirection direction, KnOverPriceScop priceScop)
        {
            // Returns 0 when the instrument is unknown. An entry matches when its direction is All
            // or equals the order's and its scope is All or equals priceScop; a matching
            // instrument entry with nonzero overPoint wins over the product entry. Example:
            // instrument entry Buy/OrderInsert/0 and product entry All/All/3 give 3 for a buy
            // order.
            KNInstrumentField instrumentField = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(instrumentID, ref instrumentField))
            {
                return 0;
            }
            var overPoint = 0;

            KnProductParamItem instrumentItem = null;
            KnProductParamItem productItem = null;
            // Any direction other than Buy maps to the Sell setting.
            var item = direction == KNTDirection.Buy ? KNProductParamDirection.Buy : KNProductParamDirection.Sell;
            //是否订制了合约
            if (productParams.productParamItems.ContainsKey(instrumentID))
            {
                var instrumentTmp = productParams.productParamItems[instrumentID];
                if ((instrumentTmp.direction == KNProductParamDirection.All || instrumentTmp.direction == item) &&
                    (instrumentTmp.scop == priceScop || instrumentTmp.scop == KnOverPriceScop.All))
                {
                    instrumentItem = instrumentTmp;
                }
            }
            //是否订制了该合约的产品
            if (productParams.productParamItems.ContainsKey(instrumentField.szProductID))
            {
                var productTmp = productParams.productParamItems[instrumentField.szProductID];
                if ((productTmp.direction == KNProductParamDirection.All || productTmp.direction == item) &&
                    (productTmp.scop == priceScop || productTmp.scop == KnOverPriceScop.All))
                {
                    productItem = productTmp;
                }
            }
            if (instrumentItem != null && instrumentItem.overPoint != 0)
            {
                overPoint = instrumentItem.overPoint;
            }
            else if (productItem != null && productItem.overPoint != 0)
            {
                overPoint = productItem.overPoint;
            }
            return overPoint;
        }

        /// <summary>
        /// 设置交易设置参数
        /// </summary>
        /// <param name="param"></param>
        public void SetTradeParams(KnSystemParams param)
        {
            // The volume box is capped at the configured single-order maximum with a floor of 1.
            systemParams = param;
            pudVolume.MaxValue = systemParams.tIOrderMaxVolume;
            pudVolume.MinValue = 1;
        }

        /// <summary>
        /// 根据当前合约和方位，获取开仓下单数量，
        /// </summary>
        /// <param name="subAccount">子账户</param>
        /// <param name="instrumentID">合约ID</param>
        /// <param name="offset">开平标志</param>
        /// <param name="direction">买卖方向</param>
        /// <param name="hedge">投机套保</param>
        /// <returns></returns>
        public int GetDefaultVolume(string subAccount, string instrumentID, KNTOffset offset, KNTDirection direction, KNTHedgeFlag hedge, bool bOffset = true)
        {
            // Opening uses the configured default; closing looks up the position of the opposite
            // direction, because a sell order closes what was bought. Example: offset Close,
            // direction Sell, bOffset true calls GetCloseDefaultVolume with Buy and Close and
            // returns the yesterday closable volume.
            if (instrumentID == null)
                return 0;
            var defaultVolume = 0;
            if (offset == KNTOffset.Open)
            {
                defaultVolume = GetOpenDefaultVolume(instrumentID);
            }
            else
            {
                defaultVolume = GetCloseDefaultVolume(subAccount, instrumentID, direction == KNTDirection.Buy ? KNTDirection.Sell : KNTDirection.Buy, hedge, bOffset, offset);
            }
            return defaultVolume;
        }

        /// <summary>
        /// 获取开仓下单数量，
        /// </summary>
        /// <param name="instrumentID">合约ID</param>
        /// <returns></returns>
        public int GetOpenDefaultVolume(string instrumentID)
        {
            // Precedence is a nonzero instrument default, then a nonzero product default, then
            // tOpenVolume; the custom values are capped at tIOrderMaxVolume but tOpenVolume is
            // not. Example: instrument default 50 with a max of 20 gives 20. Unknown or null
            // instruments give 0.
            if (instrumentID == null)
            {
                return 0;
            }
            //获取合约信息
            KNInstrumentField instrumentField = new KNInstrumentField();
            var rt = KnDataCenter.GetInstrumentInfo(instrumentID, ref instrumentField);
            if (!rt)
            {
                return 0;
            }
            // Overwritten in every branch below; the preset only covers the flow to the return.
            var volume = systemParams.tOpenVolume;
            //合约
            KnProductParamItem instrumentItem = null;
            KnProductParamItem productItem = null;
            if (productParams.productParamItems.ContainsKey(instrumentID))
            {
                instrumentItem = productParams.productParamItems[instrumentID];
            }
            //产品
            if (productParams.productParamItems.ContainsKey(instrumentField.szProductID))
            {
                productItem = productParams.productParamItems[instrumentField.szProductID];
            }
            if ((instrumentItem != null) && (instrumentItem.defaultVolume != 0))
            {
                volume = instrumentItem.defaultVolume > systemParams.tIOrderMaxVolume ? systemParams.tIOrderMaxVolume : instrumentItem.defaultVolume;
            }
            else if ((productItem != null) && (productItem.defaultVolume != 0))
            {
                volume = productItem.defaultVolume > systemParams.tIOrderMaxVolume ? systemParams.tIOrderMaxVolume : productItem.defaultVolume;
            }
            else
            {
                volume = systemParams.tOpenVolume;
            }
            return volume;
        }

        /// <summary>
        /// 获取平仓下单数量，
        /// 默认下单数量为当前方向、投机套保类型的可平数量
        /// </summary>
        /// <param name="subAccount">子账户</param>
        /// <param name="instrumentID">合约ID</param>
        /// <param name="direction">方向</param>
        /// <param name="hedgeFlag">投机套保标识</param>
        /// <param name="bOffset">是否三键下单板</param>
        /// <param name="offset">开平仓标识</param>
        /// <returns></returns>
        public  int GetCloseDefaultVolume(string subAccount, string instrumentID, KNTDirection direction, KNTHedgeFlag hedgeFlag = KNTHedgeFlag.Speculation, bool bOffset = false, KNTOffset offset = KNTOffset.Close)
        {
            // A nonzero tCloseDefaultVolume skips positions and uses the opening default.
            // Otherwise the volume comes from the position for the side of the given direction; a
            // failed lookup gives 0. Example with 3 closable today and 5 from earlier: CloseToday
            // with bOffset gives 3, Close with bOffset gives 5, and bOffset false gives 8.
            int closeableVolume = 0;
            if (systemParams.tCloseDefaultVolume == 0)
            {
                KNTPositionTotalField positionTotal = new KNTPositionTotalField();
                if (KnDataCenter.GetPositionBySideHedge(subAccount, instrumentID, true, true, KnFuncHelp.GetSideByDirection(direction), hedgeFlag, ref positionTotal))
                {
                    //只会在三键板中用到bOffset
                    if (bOffset && offset == KNTOffset.CloseToday)
                    {
                        closeableVolume = positionTotal.tdClosableVolume;
                    }
                    else if (bOffset && offset == KNTOffset.Close)
                    {
                        closeableVolume = positionTotal.ydClosableVolume;
                    }
                    else
                    {
                        closeableVolume = positionTotal.tdClosableVolume + positionTotal.ydClosableVolume;
                    }
                    // Markets other than KnMarketType.ChinaMarket replace all of the above with the single
                    // closableVolume field.
                    if (KnDataCenter.AppConfig.MarketType != KnMarketType.ChinaMarket)
                    {
                        closeableVolume = positionTotal.closableVolume;
                    }
                }
            }
            else
            {
                // When a fixed close default is configured, the close volume follows the same
                // instrument, product and system precedence as opening.
                closeableVolume = GetOpenDefaultVolume(instrumentID);
            }
            return closeableVolume;
        }

        /// <summary>
        /// 点击合约文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInstrument_OnMouseClick(object sender, MouseEventArgs e)
        {
            SetControlFocus(txtInstrument);
        }

        /// <summary>
        /// 选择合约
        /// </summary>
        /// <param name="instrument">合约信息 </param>
        private void txtInstrument_OnSelectInstrument(KNInstrumentField instrument)
        {
            // Broadcasts the picked instrument: to the market grid or the optional list depending
            // on which grid was selected last, to the chart and tick map only for the Candlestick
            // or Tick tabs, then to the order-insert adapter, and finally records it and updates
            // subscriptions.
            SetControlFocus(txtInstrument);
            string quoteType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID, null).ToString();
            if (quoteType == "Market")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.ORDERINSERTCUTINSTRUMENT, new object[] { instrument.szInstrumentID, KnOperMessage.ORDERINSERTCUTINSTRUMENT });
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ORDERINSERTCUTINSTRUMENT, new object[] { instrument.szInstrumentID, KnOperMessage.ORDERINSERTCUTINSTRUMENT });
            }


            string curveType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB, null).ToString();

            // Both chart branches send the same two messages; any other tab name sends none.
            if (curveType == "Candlestick")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, new object[] { instrument.szInstrumentID });
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument.szInstrumentID });
            }
            else if (curveType == "Tick")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, new object[] { instrument.szInstrumentID });
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrument.szInstrumentID });
            }

            // The array is positional and has the same layout as the one built in
            // OpenCloseBuySellClick: instrument, the three change flags, useAppointPrice, offset,
            // direction, hedge, price and the source tag. Here direction and offset are unchanged,
            // the hedge flag is marked changed, and buy/open with price 0 are sent.
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT,
                new object[]
                {
                    instrument.szInstrumentID, false, false, true, true, KNTOffset.Open, KNTDirection.Buy,
                    GetHedgeFlag(), 0, "OrderChannel"
                }); //通知后台订阅合约有更新，用于切换合约询价

            // The instrument is recorded before DiffSubscription so the subscription update sees
            // it.
            KnDataCenter.SetInsertOrderInstrument(instrument.szInstrumentID);
            KnDataCenter.DiffSubscription();
        }

        /// <summary>
        /// 合约文本 按下键盘 时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInstrument_OnTextKeyDown(object sender, KeyEventArgs e)
        {
            // A key that matches a configured product shortcut sets pressShortcut so the KeyPress
            // for the same key is swallowed, and the product ID is placed in the box with its
            // drop-down open. Any other key clears the flag so normal typing passes.
            var searchProductId = GetProductIdByShortkey(e.KeyCode.ToString());
            var instrumentID = searchProductId;

            if (searchProductId == string.Empty)
            {
                pressShortcut = false;
                return;
            }
            else
            {
                pressShortcut = true;
                KNInstrumentField field = new KNInstrumentField();
                if (KnDataCenter.GetInstrumentInfo(searchProductId, ref field))
                {
                    // Only when the product ID also resolves as an instrument is it adjusted and
                    // recorded as the insert-order instrument; otherwise the raw product ID is
                    // just shown.
                    instrumentID = KnMsApi.AdjustInstrumentId(searchProductId);
                    KnDataCenter.SetInsertOrderInstrument(instrumentID);
                }
                txtInstrument.SetTextAddDropDown(instrumentID);
            }
        }

        /// <summary>
        /// 合约文本 切换合约
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInstrument_OnTextKeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// 合约文本 改变内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInstrument_OnTextValueChanged(object sender, EventArgs e)
        {
            // Partial text that resolves to no instrument is ignored; only a full match is
            // adjusted and recorded.
            KNInstrumentField field = new KNInstrumentField();

            var tmpShowText = txtInstrument.ShowText;
            if (KnDataCenter.GetInstrumentInfo(tmpShowText, ref field))
            {
                var instrumentID = KnMsApi.AdjustInstrumentId(tmpShowText);
                KnDataCenter.SetInsertOrderInstrument(instrumentID);
            }
        }

        /// <summary>
        /// Set in OnTextKeyDown and read in OnTextKeyPress for the same keystroke.
        /// </summary>
        private bool pressShortcut = false;
        /// <summary>
        /// 合约文本 阻止从键盘输入字母
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInstrument_OnTextKeyPress(object sender, KeyPressEventArgs e)
        {
            if (pressShortcut)
                e.Handled = true;
        }

        /// <summary>
        /// 获取选定的合约
        /// </summary>
        /// <returns></returns>
        public string GetInstrument()
        {
            // Returns an empty string until InsturmentField has been assigned (as ChangeInstrument
            // does), and after that the shown text rather than the field's ID. Reset clears
            // ShowText but not the field, so callers then see an empty string and their empty
            // checks stop them.
            if (txtInstrument.InsturmentField == null)
            {
                return string.Empty;
            }
            return txtInstrument.ShowText;
        }

        /// <summary>
        /// 改变合约
        /// </summary>
        /// <param name="instrument">合约信息</param>
        /// <param name="direction">买卖方向</param>
        /// <param name="offset">开平方向</param>
        /// <param name="hedge">投机套保</param>
        /// <param name="priceType">价格类型</param>
        /// <param name="market">行情数据</param>
        /// <param name="useAppointPrice">是否使用指定价格</param>
        /// <param name="appointPrice">指定价格</param>
        public void ChangeInstrument(KNInstrumentField instrument, KNTDirection direction, KNTOffset offset,
            KNTHedgeFlag hedge, KNTPriceType priceType, KNDtSrvMarketDataField market, bool useAppointPrice, double appointPrice)
        {
            // Loads an instrument with a given side, offset, hedge and price type; nothing changes
            // when the first login has no fund record. The hedge flag is written without the
            // refresh message SetHedgeValue sends, and the focus is placed by
            // AfterChangeInstrument at the end.
            var firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField tradingAccount = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref tradingAccount);
            if (!rt)
            {
                return;
            }
            txtInstrument.InsturmentField = instrument;
            rbBuy.Checked = direction == KNTDirection.Buy;
            rbSell.Checked = direction == KNTDirection.Sell;
            rbOpen.Checked = offset == KNTOffset.Open;
            rbClose.Checked = offset == KNTOffset.Close;
            rbCloseToday.Checked = offset == KNTOffset.CloseToday;
            lblHedgeFlag.Tag = (char)hedge;
            lblHedgeFlag.Text = KnEnumReflection.ReflectionHedgeFlag(hedge);

            int volume = 0;
            // Key3 passes bOffset false, so its close volume is today plus earlier positions;
            // other layouts split it by the chosen offset.
            if (orderChannelType == KnOrderChannelType.Key3)
            {
                volume = GetDefaultVolume(firstTradeLoginInfoKey, instrument.szInstrumentID, offset, direction, hedge, false);
            }
            else
            {
                volume = GetDefaultVolume(firstTradeLoginInfoKey, instrument.szInstrumentID, offset, direction, hedge);
            }
            pudVolume.SetShowText(volume);
            var tradeLoginInfo = new KNTTradeLoginField();
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref tradeLoginInfo))
            {
                // A Mirror account always gets market orders, whatever priceType was requested.
                if (tradeLoginInfo.accountType == KNTAccountType.Mirror)
                {
                    priceType = KNTPriceType.MarketPrice;
                }
            }
            // The type is set with 0 first; only the limit branch below fills a price, other types
            // get theirs from later ticks or the price-type handler.
            pudPrice.SetPriceType(priceType, 0);
            // Named by the buttons they feed: the Buy-direction value goes to sell buttons and the
            // Sell-direction value to buy buttons, as in pudPrice_OnSelectPriceType.
            var shortAnyPrice = GetMarketPrice(market, priceType, KNTDirection.Buy);
            var longAnyPrice = GetMarketPrice(market, priceType, KNTDirection.Sell);
            pudPrice.SetTick(instrument.dbPriceTick);

            if (priceType == KNTPriceType.LimitPrice)
            {
                if (OrderChannelType == KnOrderChannelType.Key1)
                {
                    // Key1 starts a limit price at the opposing competitor price: buying asks for
                    // the Sell-direction value, which is AskPrice1. With bid 100 and ask 101, a
                    // buy starts at 101 and a sell at 100, unless an appointed price is given.
                    var anyPrice = GetMarketPrice(market, KNTPriceType.CompetitorsPrice,
                        direction == KNTDirection.Buy ? KNTDirection.Sell : KNTDirection.Buy);
                    anyPrice = useAppointPrice ? appointPrice : anyPrice;
                    pudPrice.SetPriceType(KNTPriceType.LimitPrice, anyPrice);
                }
                else
                {
                    // In Key2 and Key3 the limit price starts at the Buy-direction value, which
                    // for LimitPrice is the last price, unless an appointed price is given.
                    pudPrice.SetPriceType(KNTPriceType.LimitPrice, useAppointPrice ? appointPrice : shortAnyPrice);
                }
            }

            btnBuy_1.Tick = instrument.dbPriceTick;
            // Key1's single button takes the colour and caption of the chosen direction.
            btnBuy_1.SetButtonStyle((direction == KNTDirection.Buy) ? EnumButtonStyle.Buy : EnumButtonStyle.Sell);
            btnBuy_1.SetText((direction == KNTDirection.Buy) ? "买 入" : "卖 出");

            btnBuy_2.Tick = instrument.dbPriceTick;

            // An appointed limit price puts the same value on all four buttons; otherwise each
            // gets the crossed market price.
            btnBuy_2.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : longAnyPrice);
            btnSell_2.Tick = instrument.dbPriceTick;
            btnSell_2.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : shortAnyPrice);
            btnBuy_3.Tick = instrument.dbPriceTick;
            btnBuy_3.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : longAnyPrice);
            btnSell_3.Tick = instrument.dbPriceTick;
            btnSell_3.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : shortAnyPrice);
            // Only the tick is set for the close button; its text and price come from
            // Key3CloseButton or RefKey3CloseButton.
            btnClose_3.Tick = instrument.dbPriceTick;

            AfterChangeInstrument();
        }

        /// <summary>
        /// Recomputes the default volume from the current instrument, offset, direction and hedge
        /// flag, with the same Key3 rule as ChangeInstrument; nothing happens when the first login
        /// has no fund record.
        /// </summary>
        public void RefVolume()
        {
            var firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField tradingAccount = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref tradingAccount);
            if (!rt)
            {
                return;
            }
            int volume = 0;
            if (orderChannelType == KnOrderChannelType.Key3)
            {
                volume = GetDefaultVolume(firstTradeLoginInfoKey, GetInstrument(), GetOffset(), GetDirection(),
                    GetHedgeFlag(), false);
            }
            else
            {
                volume = GetDefaultVolume(firstTradeLoginInfoKey, GetInstrument(), GetOffset(), GetDirection(),
                    GetHedgeFlag());
            }
            pudVolume.SetShowText(volume);
        }

        /// <summary>
        /// 设置三键下单的平仓按钮
        /// </summary>
        /// <param name="fromPosition">是否是从持仓列表点过来的，如果是，直接使用点击的那一项来设置按钮</param>
        /// <param name="bBuyPosition">是否持有当前合约的多头持仓</param>
        /// <param name="bSellPosition">是否持有当前合约的空头持仓</param>
        /// <param name="direction">方向</param>
        /// <param name="priceType">价格类型</param>
        /// <param name="market">市场</param>
        /// <param name="useAppointPrice">是否使用指定价格</param>
        /// <param name="appointPrice">指定价格</param>
        public void Key3CloseButton(bool fromPosition, KNTDirection direction, KNTPriceType priceType,
            KNDtSrvMarketDataField market, bool bBuyPosition, bool bSellPosition, bool useAppointPrice, double appointPrice)
        {
            //直接使用固定决定形态和价格
            if (fromPosition)
            {
                // With fromPosition the caller's direction is taken as is and priced from the
                // opposite direction, so a buy-to-close uses the Sell-direction price; the caption
                // shows buy-close or sell-close accordingly.
                btnClose_3.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : GetMarketPrice(market, priceType, (direction == KNTDirection.Buy ? KNTDirection.Sell : KNTDirection.Buy)));
                btnClose_3.SetText((direction == KNTDirection.Buy) ? "买 平" : "卖 平");
                btnClose_3.direction = direction;
                btnClose_3.validFlag = true;
                return;
            }

            //双方向持仓
            if (bBuyPosition & bSellPosition)
            {
                btnClose_3.SetPrice("锁仓");
                btnClose_3.SetText("平 仓");
                btnClose_3.validFlag = false;
                return;
            }

            //多仓
            if (bBuyPosition)
            {
                // A long position is closed by selling, priced with the Buy-direction value; with
                // CompetitorsPrice that is BidPrice1.
                btnClose_3.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : GetMarketPrice(
                    market, priceType, KNTDirection.Buy));
                btnClose_3.SetText("卖 平");
                btnClose_3.direction = KNTDirection.Sell;
                btnClose_3.validFlag = true;
                return;
            }

            //空仓
            if (bSellPosition)
            {
                btnClose_3.SetPrice(useAppointPrice && (priceType == KNTPriceType.LimitPrice) ? appointPrice : GetMarketPrice(
                    market, priceType, KNTDirection.Sell));
                btnClose_3.SetText("买 平");
                btnClose_3.direction = KNTDirection.Buy;
                btnClose_3.validFlag = true;
                return;
            }

            //没有持仓
            btnClose_3.SetPrice("--");
            btnClose_3.SetText("无 仓");
            btnClose_3.validFlag = false;
        }

        /// <summary>
        /// 刷新三键下单的平仓按钮
        /// </summary>
        public void RefKey3CloseButton()
        {
            // Same decision as Key3CloseButton, but positions are looked up with the current hedge
            // flag through GetPositionBySideHedge, a limit price is taken from the price box, and
            // with no position the last price is shown instead of "--".
            var firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField tradingAccount = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref tradingAccount);
            if (!rt)
            {
                return;
            }
            var longPosition = new KNTPositionTotalField();
            var bLong = KnDataCenter.GetPositionBySideHedge(firstTradeLoginInfoKey, GetInstrument(), true, true, KNTSide.Bull, GetHedgeFlag(),
                ref longPosition);
            var shortPosition = new KNTPositionTotalField();
            var bShort = KnDataCenter.GetPositionBySideHedge(firstTradeLoginInfoKey, GetInstrument(), true, true, KNTSide.Bear, GetHedgeFlag(),
                ref shortPosition);
            KNTPriceType priceType = KNTPriceType.LimitPrice;
            double txtprice = 0;
            GetPrice(ref priceType, ref txtprice);
            var marketInfo = new KNDtSrvMarketDataField();
            KnDataCenter.GetMarketDataInfo(GetInstrument(), ref marketInfo);
            if (bLong & bShort)
            {
                btnClose_3.SetPrice("锁仓");
                btnClose_3.SetText("平 仓");
                btnClose_3.validFlag = false;
                return;
            }

            if (bLong)
            {
                btnClose_3.SetPrice(priceType == KNTPriceType.LimitPrice ? txtprice : GetMarketPrice(marketInfo, priceType, KNTDirection.Buy));
                btnClose_3.SetText("卖 平");
                btnClose_3.direction = KNTDirection.Sell;
                btnClose_3.validFlag = true;
                return;
            }

            if (bShort)
            {
                btnClose_3.SetPrice(priceType == KNTPriceType.LimitPrice ? txtprice : GetMarketPrice(marketInfo, priceType, KNTDirection.Sell));
                btnClose_3.SetText("买 平");
                btnClose_3.direction = KNTDirection.Buy;
                btnClose_3.validFlag = true;
                return;
            }

            btnClose_3.SetPrice(marketInfo.nLastPrice);
            btnClose_3.SetText("无 仓");
            btnClose_3.validFlag = false;
        }

        /// <summary>
        /// 获取市场价格
        /// </summary>
        /// <param name="marketData"></param>
        /// <param name="priceType"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private double GetMarketPrice(KNDtSrvMarketDataField marketData, KNTPriceType priceType, KNTDirection direction)
        {
            // A snapshot without an instrument ID gives 0. Limit, last and market types all use
            // the last price; CompetitorsPrice gives Bid1 for Buy and Ask1 for Sell, ListPrice the
            // reverse; AnyPrice is computed by GetAnyPrice; other types stay 0.
            if (marketData.szInstrumentID == null)
            {
                return 0;
            }
            double price = 0;
            switch (priceType)
            {
                case KNTPriceType.LimitPrice:
                    price = (marketData.nLastPrice);
                    break;
                case KNTPriceType.LastPrice:
                    price = (marketData.nLastPrice);
                    break;
                case KNTPriceType.CompetitorsPrice:
                    price = (direction == KNTDirection.Buy ? marketData.BidPrice1 : marketData.AskPrice1);
                    break;
                case KNTPriceType.ListPrice:
                    price = (direction == KNTDirection.Buy ? marketData.AskPrice1 : marketData.BidPrice1);
                    break;
                case KNTPriceType.AnyPrice:
                    price = GetAnyPrice(marketData, direction);
                    break;
                case KNTPriceType.MarketPrice:
                    price = (marketData.nLastPrice);
                    break;
            }

            // Values that KnFuncHelp.CheckDataValidity rejects are replaced by 0, so the buttons
            // never show them.
            price = KnFuncHelp.CheckDataValidity(price)
                    ? price
                    : 0;
            return price;
        }

        /// <summary>
        /// 获取“任意价”的价格
        /// </summary>
        /// <param name="marketData"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private double GetAnyPrice(KNDtSrvMarketDataField marketData, KNTDirection direction)
        {
            // Returns 0 when the instrument is unknown. Foreign-exchange instruments move from the
            // best bid or ask by advanceTick ticks; others use one tick inside the daily limits
            // when both are valid, else 40 ticks from the bid or ask.
            double anyPrice = 0;
            KNInstrumentField instrumentInfo = new KNInstrumentField();
            if (KnDataCenter.GetInstrumentInfo(marketData.szInstrumentID, ref instrumentInfo))
            {
                if (KnFuncHelp.IsForeignExchange(instrumentInfo.szExchangeID))
                {
                    var productIds = new List<string>()
                    {
                        "GC",
                        "SI",
                        "NQ",
                        "DAX",
                        "HSI","MHI","HHI",
                        "CL",
                        "CN",
                        "YM",
                        "NG",
                        "HG",
                        "C",
                        "S",
                        "W",
                        "ZL",
                        "ZM",
                        "AD",
                        "BP",
                        "CD",
                        "EC",
                        "JY",
                        "SF"
                    };
                    // Default offset of 40 ticks; "ES" uses 6 and the listed product IDs use 10.
                    var advanceTick = 40;
                    if (instrumentInfo.szProductID == "ES")
                    {
                        advanceTick = 6;
                    }
                    else if (productIds.Contains(instrumentInfo.szProductID))
                    {
                        advanceTick = 10;
                    }

                    // Buying goes below the bid and selling above the ask. Example: product "ES",
                    // tick 0.25, bid 4000 gives a buy price of 4000 − 0.25 × 6 = 3998.5.
                    anyPrice = (direction == KNTDirection.Buy)
                            ? (marketData.BidPrice1 - instrumentInfo.dbPriceTick * advanceTick)
                            : (marketData.AskPrice1 + instrumentInfo.dbPriceTick * advanceTick);
                }
                else
                {
                    if (KnFuncHelp.CheckDataValidity(marketData.UpperLimitPrice) && KnFuncHelp.CheckDataValidity(marketData.LowerLimitPrice))
                    {
                        // Example: lower limit 90, upper limit 110, tick 1 gives 91 for a buy and
                        // 109 for a sell.
                        anyPrice = (direction == KNTDirection.Buy)
                            ? (marketData.LowerLimitPrice + instrumentInfo.dbPriceTick)
                            : (marketData.UpperLimitPrice - instrumentInfo.dbPriceTick);
                    }
                    else
                    {
                        anyPrice = (direction == KNTDirection.Buy)
                           ? (marketData.BidPrice1 - instrumentInfo.dbPriceTick * 40)
                           : (marketData.AskPrice1 + instrumentInfo.dbPriceTick * 40);
                    }
                }
            }
            return anyPrice;
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Clearing the text makes GetInstrument return an empty string, which stops later
            // handlers; the close button, hedge flag and isUpdate keep their state.
            txtInstrument.ShowText = "";
            // A Mirror account resets to market. Others reset to the configured switch-instrument
            // price type. Volume goes to 0 and direction to buy/open.
            if (accoutType == KNTAccountType.Mirror)
            {
                pudPrice.SetPriceType(KNTPriceType.MarketPrice, 0);
            }
            else
            {
                pudPrice.SetPriceType(systemParams.tCutInstrumentPriceType, 0);
            }
            pudVolume.SetShowText(0);
            rbBuy.Checked = true;
            rbOpen.Checked = true;
            btnBuy_1.SetPrice("0");
            btnBuy_2.SetPrice("0");
            btnBuy_3.SetPrice("0");
            btnSell_2.SetPrice("0");
            btnSell_3.SetPrice("0");
            lblBuyCanClose.Text = "0";
            lblBuyCanOpen.Text = "0";
            lblBuyCanOpen_3.Text = "买可开≤ 0";
            lblSellCanClose.Text = "0";
            lblSellCanOpen.Text = "0";
            lblSellCanOpen_3.Text = "卖可开≤ 0";
            lblCanClose_3.Text = "可平≤ 0";
        }

        /// <summary>
        /// 下完单后执行
        /// </summary>
        public void AfterInsertOrder()
        {
            // Does nothing when no instrument is shown. tIOLaterClearWay chooses what to reset: 0
            // clears everything back to buy/open, 1 the price only, 2 the volume only, 3 price and
            // volume; other values reset nothing. The order buttons call it after OrderInsert even
            // when it returned early.
            string instrumentID = GetInstrument();
            if (instrumentID == null || instrumentID == string.Empty)
            {
                return;
            }
            switch (systemParams.tIOLaterClearWay)
            {
                case 0:
                    txtInstrument.ShowText = "";
                    pudPrice.SetPriceType(systemParams.tCutInstrumentPriceType, 0);
                    // instrumentID was read before the text was cleared, so the default volume is
                    // still that of the traded instrument.
                    pudVolume.SetShowText(GetOpenDefaultVolume(instrumentID));
                    rbBuy.Checked = true;
                    rbOpen.Checked = true;
                    break;

                case 1:
                    pudPrice.SetPriceType(systemParams.tCutInstrumentPriceType, 0);
                    break;

                case 2:
                    pudVolume.SetShowText(GetOpenDefaultVolume(instrumentID));
                    break;

                case 3:
                    pudPrice.SetPriceType(systemParams.tCutInstrumentPriceType, 0);
                    pudVolume.SetShowText(GetOpenDefaultVolume(instrumentID));
                    break;
            }

            // Values other than 0, 1 and 2 leave the focus where the button click put it, which
            // clears every tracked flag.
            switch (systemParams.tIOLaterFocusPosition)
            {
                case 0: //合约
                    SetControlFocus(txtInstrument);
                    break;

                case 1: //价格
                    SetControlFocus(pudPrice);
                    break;

                case 2: //手数
                    SetControlFocus(pudVolume);
                    break;
            }
        }

        /// <summary>
        /// 点击快捷键后执行
        /// </summary>
        private void AfterChangeInstrument()
        {
            // Unlike AfterInsertOrder, any other value clears every focus flag by passing null.
            switch (systemParams.tInstFocusPosition)
            {
                case 0: //合约
                    SetControlFocus(txtInstrument);
                    break;

                case 1: //价格
                    SetControlFocus(pudPrice);
                    break;

                case 2: //手数
                    SetControlFocus(pudVolume);
                    break;

                default:
                    SetControlFocus(null);
                    break;
            }
        }

        /// <summary>
        /// 获取多空
        /// </summary>
        public KNTDirection GetDirection()
        {
            // Sell whenever rbBuy is not checked, whatever rbSell holds.
            return rbBuy.Checked ? KNTDirection.Buy : KNTDirection.Sell;
        }

        /// <summary>
        /// 改变买卖方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbSell_CheckedChanged(object sender, MouseEventArgs e)
        {
            // Only the radio being checked acts, so a switch sends one message; it marks direction
            // and hedge as changed and passes Open only as a placeholder, with bOffset false.
            if (!rbSell.Checked)
            {
                return;
            }
            OpenCloseBuySellClick(false, KNTOffset.Open, true, KNTDirection.Sell, true, GetHedgeFlag());
        }

        /// <summary>
        /// 改变买卖方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbBuy_CheckedChanged(object sender, MouseEventArgs e)
        {
            if (!rbBuy.Checked)
            {
                return;
            }
            OpenCloseBuySellClick(false, KNTOffset.Open, true, KNTDirection.Buy, true, GetHedgeFlag());
        }

        private void rbSell_OnMouseClickEvent(object sender, MouseEventArgs e)
        {
            SetControlFocus(rbSell);
        }

        private void rbBuy_OnMouseClickEvent(object sender, MouseEventArgs e)
        {
            SetControlFocus(rbBuy);
        }

        /// <summary>
        /// 获取开平方向
        /// </summary>
        /// <returns></returns>
        public KNTOffset GetOffset()
        {
            // Checked radios are tested in the order Open, Close, CloseToday; with none checked
            // the result is Open.
            if (rbOpen.Checked)
            {
                return KNTOffset.Open;
            }
            else if (rbClose.Checked)
            {
                return KNTOffset.Close;
            }
            else if (rbCloseToday.Checked)
            {
                return KNTOffset.CloseToday;
            }
            return KNTOffset.Open;
        }

        /// <summary>
        /// 获取开平方向的控件
        /// </summary>
        /// <returns></returns>
        public KnRadioButton GetOffsetRadioControl()
        {
            // Same order and Open fallback as GetOffset, so the control returned always matches
            // the offset reported.
            if (rbOpen.Checked)
            {
                return rbOpen;
            }
            else if (rbClose.Checked)
            {
                return rbClose;
            }
            else if (rbCloseToday.Checked)
            {
                return rbCloseToday;
            }
            return rbOpen;
        }

        /// <summary>
        /// 改变开平方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbClose_CheckedChanged(object sender, MouseEventArgs e)
        {
            // Marks the offset and hedge as changed; direction is passed as Buy only as a
            // placeholder, with bDirection false.
            if (!rbClose.Checked)
            {
                return;
            }
            OpenCloseBuySellClick(true, KNTOffset.Close, false, KNTDirection.Buy, true, GetHedgeFlag());
        }

        /// <summary>
        /// 改变开平方向
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbOpen_CheckedChanged(object sender, MouseEventArgs e)
        {
            // Returns in both cases, so checking Open sends no refresh message, unlike Close and
            // CloseToday.
            if (!rbOpen.Checked)
            {
                return;
            }
        }

        /// <summary>
        /// 改变开平方向
        /// </summary>
        private void rbCloseToday_CheckedChanged(object sender, MouseEventArgs e)
        {
            if (!rbCloseToday.Checked)
            {
                return;
            }
            OpenCloseBuySellClick(true, KNTOffset.CloseToday, false, KNTDirection.Buy, true, GetHedgeFlag());
        }

        private void rbClose_OnMouseClickEvent(object sender, MouseEventArgs e)
        {
            SetControlFocus(rbClose);
        }

        private void rbOpen_OnMouseClickEvent(object sender, MouseEventArgs e)
        {
            SetControlFocus(rbOpen);
        }

        private void rbCloseToday_MouseClick(object sender, MouseEventArgs e)
        {
            SetControlFocus(rbCloseToday);
        }

        /// <summary>
        /// 改变开平、买卖并发送请求行情报文
        /// </summary>
        /// <param name="bOffset">切换过开平开关</param>
        /// <param name="bDirection">切换过买卖方向</param>
        private void OpenCloseBuySellClick(bool bOffset, KNTOffset offset, bool bDirection, KNTDirection direction, bool bHedge, KNTHedgeFlag hedge)
        {
            // Sends nothing without an instrument. The box price is passed as the appointed price
            // only for a limit type, so other types are priced by the receiver from the market.
            string instrumentID = GetInstrument();

            if (instrumentID == null || instrumentID == string.Empty)
            {
                return;
            }

            KNTPriceType priceType = KNTPriceType.LimitPrice;
            double txtprice = 0;
            GetPrice(ref priceType, ref txtprice);
            var useAppointPrice = (priceType == KNTPriceType.LimitPrice);
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT, new object[]
                                   {
                                       instrumentID, bOffset, bDirection, bHedge, useAppointPrice, offset, direction, hedge,
                                       txtprice, "OrderChannel"
                                   });
        }

        /// <summary>
        /// 接收行情信息
        /// </summary>
        /// <param name="marketInfo"></param>
        public void ReceiveMarketInfo(KNDtSrvMarketDataField marketInfo)
        {
            // Quotes for other instruments are dropped before Invoke, so only matching ticks wait
            // on the UI thread.
            if (marketInfo.szInstrumentID != GetInstrument())
            {
                return;
            }

            this.Invoke(new Action(() =>
            {
                KNTPriceType type = KNTPriceType.LimitPrice;
                double price = 0;
                GetPrice(ref type, ref price);
                // Once a limit price has been filled the user's value is kept, and the buttons are
                // not repriced either.
                if (type == KNTPriceType.LimitPrice && pudPrice.isUpdate)
                {
                    return;
                }

                // The box is set to the last price for any type and marked updated, so with a
                // limit type only the first tick fills it.
                pudPrice.SetPriceType(type, marketInfo.nLastPrice);
                pudPrice.isUpdate = true;

                // Buy buttons get the Sell-direction price and sell buttons the Buy-direction
                // price; with CompetitorsPrice, buy shows Ask1 and sell Bid1.
                btnBuy_2.SetPrice(GetMarketPrice(marketInfo, type, KNTDirection.Sell));
                btnSell_2.SetPrice(GetMarketPrice(marketInfo, type, KNTDirection.Buy));
                btnBuy_3.SetPrice(GetMarketPrice(marketInfo, type, KNTDirection.Sell));
                btnSell_3.SetPrice(GetMarketPrice(marketInfo, type, KNTDirection.Buy));

                if (btnClose_3.validFlag)
                {
                    // The close button is priced from the direction opposite its own, so a
                    // buy-to-close uses the Sell-direction value, matching Key3CloseButton.
                    btnClose_3.SetPrice(GetMarketPrice(marketInfo, type, btnClose_3.direction == KNTDirection.Buy ? KNTDirection.Sell : KNTDirection.Buy));
                }
            }));
        }

        /// <summary>
        /// 设置可平手数
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="direction"></param>
        /// <param name="volume"></param>
        public void SetCloseAvailableVolume(string instrumentID, KNTDirection direction, int volume)
        {
            // Callable from any thread; off the UI thread the update runs through Invoke, which
            // waits until it is done.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    SetCloseAvailableVolumeUi(instrumentID, direction, volume);
                }));
            }
            else
            {
                SetCloseAvailableVolumeUi(instrumentID, direction, volume);
            }
        }

        /// <summary>
        /// 设置可平手数
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="direction"></param>
        /// <param name="volume"></param>
        private void SetCloseAvailableVolumeUi(string instrumentID, KNTDirection direction, int volume)
        {
            // Updates for other instruments are ignored. The Key1/Key2 label always changes, but
            // the Key3 close label only when the close button's direction equals the given one;
            // directions other than Buy and Sell change nothing.
            if (instrumentID != GetInstrument())
            {
                return;
            }

            if (direction == KNTDirection.Buy)
            {
                lblBuyCanClose.Text = volume.ToString();
                if (btnClose_3.direction == KNTDirection.Buy)
                {
                    SetCanOpenClose(lblCanClose_3, volume);
                }

                return;
            }

            if (direction == KNTDirection.Sell)
            {
                lblSellCanClose.Text = volume.ToString();
                if (btnClose_3.direction == KNTDirection.Sell)
                {
                    SetCanOpenClose(lblCanClose_3, volume);
                }
            }
        }

        /// <summary>
        /// 设置可开手数
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="direction"></param>
        /// <param name="volume"></param>
        public void SetOpenAvailableVolume(string instrumentID, KNTDirection direction, int volume)
        {
            // Same thread handling as SetCloseAvailableVolume.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    SetOpenAvailableVolumeUi(instrumentID, direction, volume);
                }));
            }
            else
            {
                SetOpenAvailableVolumeUi(instrumentID, direction, volume);
            }
        }

        /// <summary>
        /// 设置可开手数
        /// </summary>
        /// <param name="instrumentID"></param>
        /// <param name="direction"></param>
        /// <param name="volume"></param>
        private void SetOpenAvailableVolumeUi(string instrumentID, KNTDirection direction, int volume)
        {
            if (instrumentID != GetInstrument())
            {
                return;
            }

            // An open volume updates both the Key1/Key2 label and the matching Key3 label.
            if (direction == KNTDirection.Buy)
            {
                lblBuyCanOpen.Text = volume.ToString();
                SetCanOpenClose(lblBuyCanOpen_3, volume);
                return;
            }

            if (direction == KNTDirection.Sell)
            {
                lblSellCanOpen.Text = volume.ToString();
                SetCanOpenClose(lblSellCanOpen_3, volume);
            }
        }

        /// <summary>
        /// Sets the text first so the auto-sized label has its new width, then centres it over its
        /// Key3 button: x = button.X + (button.Width − label.Width) / 2. Example: btnBuy_3 at x 11
        /// with width 105 and a 72 px label gives 11 + 16 = 27.
        /// </summary>
        private void SetCanOpenClose(KnUserLabel lblShow, int volume)
        {
            if (lblShow == lblBuyCanOpen_3)
            {
                lblBuyCanOpen_3.Text = "买可开≤ " + volume.ToString();
                lblBuyCanOpen_3.Location = new Point(btnBuy_3.Location.X + (btnBuy_3.Width - lblBuyCanOpen_3.Width) / 2, lblBuyCanOpen_3.Location.Y);

                return;
            }
            else if (lblShow == lblSellCanOpen_3)
            {
                lblSellCanOpen_3.Text = "卖可开≤ " + volume.ToString();
                lblSellCanOpen_3.Location = new Point(btnSell_3.Location.X + (btnSell_3.Width - lblSellCanOpen_3.Width) / 2, lblSellCanOpen_3.Location.Y);
            }
            else if (lblShow == lblCanClose_3)
            {
                lblCanClose_3.Text = "可平≤ " + volume.ToString();
                lblCanClose_3.Location = new Point(btnClose_3.Location.X + (btnClose_3.Width - lblCanClose_3.Width) / 2, lblCanClose_3.Location.Y);
            }
        }

        /// <summary>
        /// Sends one order for the shown instrument with the box's volume and price: it stops
        /// quietly without an instrument, shows an error dialog when the instrument is unknown or
        /// the trade connection is down, and asks for confirmation when tIOrderAffirm is set.
        /// </summary>
        private void OrderInsert(KNTDirection direction, KNTOffset offset)
        {
            string instrumentID = GetInstrument();

            if (instrumentID == null || instrumentID == string.Empty)
            {
                return;
            }

            KNInstrumentField instrumentInfo = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(instrumentID, ref instrumentInfo))
            {
                KnMessageShow.ShowDialog("下单失败：未找到当前合约信息！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand, null);
                return;
            }
            if (!KnDataCenter.GetAccountConnectStatus(KnDataCenter.GetFirstTradeLoginInfoKey()))
            {
                KnMessageShow.ShowDialog("下单失败：当前交易服务器已断连！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand, null);
                return;
            }

            KNTPriceType priceType = KNTPriceType.LimitPrice;
            double txtprice = 0;
            GetPrice(ref priceType, ref txtprice);
            List<int> orderLocalIds = new List<int>();
            if (KnDataCenter.sysConfig.tIOrderAffirm)
            {
                // A false result from the confirmation dialog cancels the order.
                if (!KnShowDialog.ShowDialog(thisStyle.dialogStyle, KnOperationEnum.OperationOrder, KnOrderInsterType.OperationOrderInster,
                    instrumentID, direction, offset, GetHedgeFlag(), GetVolume(), priceType))
                {
                    return;
                }
            }

            // Overprice ticks use the OrderInsert scope, with instrument settings taking
            // precedence over product settings.
            var overTick = GetOverpriceTick(instrumentID, direction, KnOverPriceScop.OrderInsert);
            IxveZa.Write(IxveZaEnum.Trace, KnFuncHelp.GetLogPrefix("KnOrderChannel") + "下单板报单 instrumentID:{0},direction:{1},offsetFlag:{2},hedgeFlag:{3},volume:{4},priceType:{5},price:{6},overTick:{7}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction), KnEnumReflection.ReflectionOffset(offset), KnEnumReflection.ReflectionHedgeFlag(GetHedgeFlag()), GetVolume(), KnEnumReflection.ReflectionPriceType(priceType), txtprice, overTick);
            KnTradeApi.KNReqOrderInsert(instrumentID, direction, offset, GetHedgeFlag(), GetVolume(), priceType, txtprice, overTick, out orderLocalIds);
        }

        /// <summary>
        /// 买入按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBuy_1_Click(object sender, EventArgs e)
        {
            // Key1's button takes both direction and offset from the radios.
            SetControlFocus(btnBuy_1);
            OrderInsert(GetDirection(), GetOffset());
            AfterInsertOrder();
        }

        /// <summary>
        /// 卖出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSell_2_Click(object sender, EventArgs e)
        {
            // Key2's buttons fix the direction but take the offset from the radios, which stay
            // visible in Key2.
            SetControlFocus(btnSell_2);
            OrderInsert(KNTDirection.Sell, GetOffset());
            AfterInsertOrder();
        }

        /// <summary>
        /// 买入按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBuy_2_Click(object sender, EventArgs e)
        {
            SetControlFocus(btnBuy_2);
            OrderInsert(KNTDirection.Buy, GetOffset());
            AfterInsertOrder();
        }

        /// <summary>
        /// 卖出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSell_3_Click(object sender, EventArgs e)
        {
            // Key3's buy and sell buttons always open, since its offset radios are hidden.
            SetControlFocus(btnSell_3);
            OrderInsert(KNTDirection.Sell, KNTOffset.Open);
            AfterInsertOrder();
        }

        /// <summary>
        /// 买入按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBuy_3_Click(object sender, EventArgs e)
        {
            SetControlFocus(btnBuy_3);
            OrderInsert(KNTDirection.Buy, KNTOffset.Open);
            AfterInsertOrder();
        }

        /// <summary>
        /// 平仓按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_3_Click(object sender, EventArgs e)
        {
            // Uses the direction stored on the close button, always offset Close, and
            // KNReqOrderInsertAuto instead of KNReqOrderInsert; the checks run as validFlag,
            // connection, then instrument, and there is no instrument-info lookup.
            SetControlFocus(btnClose_3);

            if (!btnClose_3.validFlag)
            {
                return;
            }
            if (!KnDataCenter.GetAccountConnectStatus(KnDataCenter.GetFirstTradeLoginInfoKey()))
            {
                KnMessageShow.ShowDialog("下单失败：当前交易服务器已断连！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Hand, null);
                return;
            }
            string instrumentID = GetInstrument();
            if (instrumentID == null || instrumentID == string.Empty)
            {
                return;
            }
            var priceType = KNTPriceType.LimitPrice;
            double price = 0;
            GetPrice(ref priceType, ref price);
            List<int> orderLocalIds = new List<int>();
            if (KnDataCenter.sysConfig.tIOrderAffirm)
            {
                if (!KnShowDialog.ShowDialog(thisStyle.dialogStyle, KnOperationEnum.OperationOrder, KnOrderInsterType.OperationOrderInster, instrumentID,
                btnClose_3.direction, KNTOffset.Close, GetHedgeFlag(), GetVolume(), priceType))
                {
                    return;
                }
            }
            var overTick = GetOverpriceTick(instrumentID, btnClose_3.direction, KnOverPriceScop.OrderInsert);
            IxveZa.Write(IxveZaEnum.Trace, KnFuncHelp.GetLogPrefix("KnOrderChannel") + "下单板报单 instrumentID:{0},direction:{1},offsetFlag:{2},hedgeFlag:{3},volume:{4},priceType:{5},price:{6},overTick:{7}",
                instrumentID, KnEnumReflection.ReflectionDirection(btnClose_3.direction), KnEnumReflection.ReflectionOffset(KNTOffset.Close), KnEnumReflection.ReflectionHedgeFlag(GetHedgeFlag()), GetVolume(), KnEnumReflection.ReflectionPriceType(priceType), price, overTick);
            KnTradeApi.KNReqOrderInsertAuto(instrumentID, btnClose_3.direction, KNTOffset.Close, GetHedgeFlag(),
                GetVolume(), priceType, price, overTick, out orderLocalIds);
            // Reached only after a request was sent, unlike the other buttons, which reset after
            // every click.
            AfterInsertOrder();
        }

        /// <summary>
        /// 复位按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResult_Click(object sender, EventArgs e)
        {
            // Side, offset and btnBuy_1's look are reset before the account check, so they change
            // even when the later steps bail out with a volume of 1.
            SetControlFocus(btnResult);
            rbOpen.Checked = true;
            rbBuy.Checked = true;
            btnBuy_1.SetButtonStyle(EnumButtonStyle.Buy);
            btnBuy_1.SetText("买 入");
            var firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField tradingAccount = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref tradingAccount);
            if (!rt)
            {
                pudVolume.SetShowText(1);
                SetControlFocus(pudVolume);
                IxveZa.Write(IxveZaEnum.ERROR, "[KnOrderChannel] 重置下单板时，账号未找到：{0}", firstTradeLoginInfoKey);
                return;
            }
            string instrumentID = GetInstrument();

            if (instrumentID == null || GetInstrument() == string.Empty)
            {
                pudVolume.SetShowText(1);
                SetControlFocus(pudVolume);
                return;
            }
            pudVolume.SetShowText(GetDefaultVolume(firstTradeLoginInfoKey, instrumentID, GetOffset(), GetDirection(), GetHedgeFlag()));
            var marketInfo = new KNDtSrvMarketDataField();
            KnDataCenter.GetMarketDataInfo(instrumentID, ref marketInfo);
            // The price is reset to the configured default type and filled from the market for the
            // current direction, e.g. CompetitorsPrice while buying gives BidPrice1.
            pudPrice.SetPriceType(systemParams.tCutInstrumentPriceType, GetMarketPrice(marketInfo, systemParams.tCutInstrumentPriceType, GetDirection()));
        }

        /// <summary>
        /// 条件单按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCandition_Click(object sender, EventArgs e)
        {
            // Opens the condition-order window for the shown instrument; a missing fund record or
            // instrument resets the volume to 1 instead.
            SetControlFocus(btnCandition);
            var firstTradeLoginInfoKey = KnDataCenter.GetFirstTradeLoginInfoKey();
            KNTTradingAccountField tradingAccount = new KNTTradingAccountField();
            var rt = KnDataCenter.GetSubAccountFund(firstTradeLoginInfoKey, ref tradingAccount);
            if (!rt)
            {
                pudVolume.SetShowText(1);
                SetControlFocus(pudVolume);
                IxveZa.Write(IxveZaEnum.ERROR, "[KnOrderChannel] 打开条件单时，账号未找到：{0}", firstTradeLoginInfoKey);
                return;
            }
            string instrumentID = GetInstrument();

            if (instrumentID == null || GetInstrument() == string.Empty)
            {
                pudVolume.SetShowText(1);
                SetControlFocus(pudVolume);
                return;
            }

            KNInstrumentField instrumentInfo = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(instrumentID, ref instrumentInfo);


            KNTPriceType priceType = KNTPriceType.LimitPrice;
            double txtprice = 0;
            GetPrice(ref priceType, ref txtprice);
            var ifFormShow = false;
            // Unless the user suppressed it, the risk tip is shown first; a false result from it
            // ends the flow before the condition window opens.
            if (!KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, new object[] { true });
                ifFormShow = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT, new object[0]);
                if (!ifFormShow)
                {
                    return;
                }
            }

            KnAdapters.SendMessage(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.SENDSETCONDITIONSTYLE, new object[] { thisStyle.conditionStyle });
            // Positional data: login key, instrument, direction, offset, Speculation (not the
            // panel's hedge flag), price type, price, 0, volume and tick size.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.SENDSETCONDITIONDATA, new object[] { firstTradeLoginInfoKey, instrumentID, GetDirection(), GetOffset(), KNTHedgeFlag.Speculation, priceType, txtprice, 0, GetVolume(), instrumentInfo.dbPriceTick });
            ifFormShow = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.GETSETCONDITIONRESULT, new object[0]);
            if (!ifFormShow)
            {
                return;
            }
            // A null condition, even after a true window result, adds nothing.
            ElteRio.Condition.KnCondition condition = (ElteRio.Condition.KnCondition)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETCONDITION, KnOperMessage.GETSETCONDITIONDATA, new object[0]);
            if (condition == null)
            {
                return;
            }
            ElteRio.Condition.KnConditionCenter.AddCondition(condition);
        }

        /// <summary>
        /// 设置投机套保
        /// </summary>
        /// <param name="hedge"></param>
        private void SetHedgeValue(KNTHedgeFlag hedge)
        {
            // Stored as a char because GetHedgeFlag reads the first character of Tag's text; the
            // Text update here uses the same reflected caption the menu items show.
            lblHedgeFlag.Tag = (char)hedge;
            lblHedgeFlag.Text = KnEnumReflection.ReflectionHedgeFlag(hedge);
            // Changing the hedge flag sends the refresh message with the new flag and the current
            // direction, marked as chosen as the buy/sell radios send it.
            OpenCloseBuySellClick(false, KNTOffset.Open, true, GetDirection(), true, hedge);
        }

        /// <summary>
        /// 获取投保套机
        /// </summary>
        /// <returns></returns>
        public KNTHedgeFlag GetHedgeFlag()
        {
            // Tag.ToString of a boxed char is a one-character string; its first char is cast
            // through byte back to the enum, so a value written by SetHedgeValue round-trips as
            // long as it fits in a byte.
            return (KNTHedgeFlag)(byte)lblHedgeFlag.Tag.ToString()[0];
        }

        private void lblHedgeFlag_Click(object sender, EventArgs e)
        {
            SetControlFocus(lblHedgeFlag);
            // The menu is rebuilt on each click and lists only the two flags other than the
            // current one, each item carrying its flag as a char in Tag.
            KNTHedgeFlag now = (KNTHedgeFlag)(byte)lblHedgeFlag.Tag.ToString()[0];
            menuHedge.Items.Clear();
            if (now != KNTHedgeFlag.Speculation)
            {

                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation);
                item.Tag = (char)KNTHedgeFlag.Speculation;
                menuHedge.Items.Add(item);
            }
            if (now != KNTHedgeFlag.Arbitrage)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Arbitrage);
                item.Tag = (char)KNTHedgeFlag.Arbitrage;
                menuHedge.Items.Add(item);
            }
            if (now != KNTHedgeFlag.Hedge)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Hedge);
                item.Tag = (char)KNTHedgeFlag.Hedge;
                menuHedge.Items.Add(item);
            }
            // Opens at the label's bottom-left corner.
            menuHedge.Show(lblHedgeFlag, 0, lblHedgeFlag.Height);
        }

        private void menuHedge_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Every item is a ToolStripMenuItem because only lblHedgeFlag_Click fills this menu;
            // the Tag is decoded as in GetHedgeFlag and SetHedgeValue then updates the label and
            // sends the refresh message.
            ToolStripMenuItem item = (ToolStripMenuItem)e.ClickedItem;
            SetHedgeValue((KNTHedgeFlag)(byte)item.Tag.ToString()[0]);
        }
    }
}
