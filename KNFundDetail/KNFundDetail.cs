/*
 * A plugin user control that draws a single strip of account fund figures, with a row of square
 * buttons at its right end and popup grid windows for exchange rates and account fund details.
 * Initialize registers the adapter for style changes, and Load attaches the data handlers before
 * calling Start. Each data handler writes into FundsDictionary under lockObj and then repaints.
 * Every painter renders onto an off-screen bitmap and composites it over the control. Buttons are
 * rebuilt before fund rectangles whenever style or size changes, because each fund rectangle is
 * clipped at the leftmost button's X. Dragging the top edge sends the pointer Y to the main-form
 * adapter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using KNPlugin;
using ElteRio;
using DorriVik.BravaTor;
using DorriVik;
using ElteRio.TradeAdapter;
using ElteRio.TradeApi;
using TorriBex.KnIrregularGrid;

namespace KNFundDetail
{
    public partial class KnFundDetail : UserControl, KnIPlugin
    {
        public KnFundDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the style event is attached here. The four data events are attached in
        /// KnShowTips_Load, so a style can arrive and be applied before the control has loaded.
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetFundDetailStyle += new KnFundDetailAdapter.SetFundDetailStyle(adapter_OnSetFundDetailStyle);
        }

        /// <summary>
        /// Accepts and ignores any arguments.
        /// </summary>
        public void SetParam(params object[] param)
        {

        }

        /// <summary>
        /// Disposes the adapter that Initialize registered and that Load started.
        /// </summary>
        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return Properties.Resources.pluginId;
        }

        /// <summary>
        /// Returns the control itself, so the host embeds this UserControl directly.
        /// </summary>
        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnFundDetailPlug;
        }

        #region 私有变量
        /// <summary>
        /// 资金详情样式
        /// </summary>
        private KnFundDetailStyle fundsStyle = new KnFundDetailStyle();

        /// <summary>
        /// Style passed to the popup grid windows (trade rate and account fund detail), kept
        /// separately from fundsStyle, which drives the strip itself.
        /// </summary>
        private KnCapitalStyle capitalStyle = new KnCapitalStyle();

        /// <summary>
        /// 资金详情适配器
        /// </summary>
        KnFundDetailAdapter adapter = new KnFundDetailAdapter();

        /// <summary>
        /// 资金详情数据
        /// </summary>
        Dictionary<string, KnFunds> FundsDictionary = new Dictionary<string, KnFunds>();

        /// <summary>
        /// Keyed by ButtonName. It is rebuilt on every style change and resize. Its smallest
        /// ButtonRect.X is the right-hand limit for fund rectangles.
        /// </summary>
        Dictionary<string, KnButton> ButtonsDictionary = new Dictionary<string, KnButton>();

        /// <summary>
        /// 鼠标是否进入拖动区
        /// </summary>
        bool isMouseInEdge = false;

        /// <summary>
        /// 鼠标按下与否
        /// </summary>
        bool isMouseDown = false;
        
        /// <summary>
        /// 线程写入资金
        /// </summary>
        object lockObj = new object();

        /// <summary>
        /// Created in InitializeComponent with the components container, so it is disposed together
        /// with the control. It carries the monitor line hint.
        /// </summary>
        private ToolTip toolTip;
        #endregion

        #region 数据响应
        /// <summary>
        /// May be raised off the UI thread, so it re-enters itself through a blocking Invoke. Rows
        /// are dropped when the trade-rate window was never opened or has been closed, so rates
        /// land only in the window opened by the TradeRate button.
        /// </summary>
        private void adapter_OnReceiveTradeRate(KNTExchangeRateField data, KNTRspInfoField pRspInfo)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => adapter_OnReceiveTradeRate(data, pRspInfo)));
                return;
            }
            if (tradeRateFrom == null || tradeRateFrom.IsDisposed)
            {
                return;
            }
            LoadingTeadeRate(data, tradeRateFrom);
        }

        /// <summary>
        /// The parameter capitalStyle shadows the field. After the assignment both hold the same
        /// value, so the SetFromStyle calls below use the new style.
        /// </summary>
        private void adapter_OnSetFundDetailStyle(KnFundDetailStyle fundStyle, KnCapitalStyle capitalStyle)
        {
            fundsStyle = fundStyle;
            this.capitalStyle = capitalStyle;
            // Must run before IniFundsDictionary: GetButtonMinPointX reads these buttons to clip
            // every fund rectangle, and with an empty dictionary the limit becomes 0.
            InitButtonsDictionary();
            
            // The data callbacks also write FundsDictionary, so the rebuild is done under the same
            // lock.
            lock(lockObj)
            {
                IniFundsDictionary();
            }
            DrawFundDetailControl();

            // Open popups are restyled only while visible. A closed or never-opened window is
            // skipped.
            if (tradeRateFrom != null && tradeRateFrom.Visible)
            {
                tradeRateFrom.SetFromStyle(capitalStyle);
            }
            if (subFundDetail != null && subFundDetail.Visible)
            {
                subFundDetail.SetFromStyle(capitalStyle);
            }
        }

        /// <summary>
        /// Clearing discards the hover (Selected) state as well. Each rebuild also reloads the
        /// images for the current skin, so a skin switch followed by a style event takes effect.
        /// </summary>
        private void InitButtonsDictionary()
        {
            ButtonsDictionary.Clear();

            int index = 0;
            // Buttons are laid out right to left on a 33 px pitch as 23x23 squares. At Width 993,
            // TradeRate sits at X=960 and ServerFund at X=927. Outside the ForeignMarket type,
            // ServerFund takes X=960.
            if (KnDataCenter.AppConfig.MarketType == KnMarketType.ForeignMarket)
            {
                // index is the distance from the right edge to a button's left side. Each button
                // adds 33, so the next one is placed 33 px further left.
                index += 33;
                KnButton btnExchangeRate = new KnButton();
                btnExchangeRate.ButtonName = "TradeRate";
                btnExchangeRate.ButtonRect = new Rectangle(this.Width - index, fundsStyle.TopMargin, 23, 23);
                ButtonsDictionary.Add(btnExchangeRate.ButtonName, btnExchangeRate);
            }

            index += 33;
            KnButton btnFund = new KnButton();
            btnFund.ButtonName = "ServerFund";
            btnFund.ButtonRect = new Rectangle(this.Width - index, fundsStyle.TopMargin, 23, 23);
            ButtonsDictionary.Add(btnFund.ButtonName, btnFund);

            ResetButtonImage();
        }
        #endregion
        #region UI相关

        /// <summary>
        /// The image key is a base name plus SkinFlag; for example, SkinFlag 2 gives "qryfund2" for
        /// the normal image and "qryfund_m2" for the hover image. A missing key yields a blank 1x1
        /// bitmap, so DrawButtons has an image to draw for either state.
        /// </summary>
        private void ResetButtonImage()
        {
            if (ButtonsDictionary.ContainsKey("ServerFund"))
            {
                if (KnDataCenter.ImageMap.ContainsKey("qryfund" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
                {
                    ButtonsDictionary["ServerFund"].Image = KnDataCenter.ImageMap["qryfund" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
                }
                else
                {
                    ButtonsDictionary["ServerFund"].Image = new Bitmap(1, 1);
                }
                if (KnDataCenter.ImageMap.ContainsKey("qryfund_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
                {
                    ButtonsDictionary["ServerFund"].MoveImage = KnDataCenter.ImageMap["qryfund_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
                }
                else
                {
                    ButtonsDictionary["ServerFund"].MoveImage = new Bitmap(1, 1);
                }
            }

            if (ButtonsDictionary.ContainsKey("TradeRate"))
            {
                if (KnDataCenter.ImageMap.ContainsKey("qrytraderate" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
                {
                    ButtonsDictionary["TradeRate"].Image = KnDataCenter.ImageMap["qrytraderate" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
                }
                else
                {
                    ButtonsDictionary["TradeRate"].Image = new Bitmap(1, 1);
                }
                if (KnDataCenter.ImageMap.ContainsKey("qrytraderate_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
                {
                    ButtonsDictionary["TradeRate"].MoveImage = KnDataCenter.ImageMap["qrytraderate_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
                }
                else
                {
                    ButtonsDictionary["TradeRate"].MoveImage = new Bitmap(1, 1);
                }
            }

            if (ButtonsDictionary.ContainsKey("Zoom"))
            {
                if (KnDataCenter.ImageMap.ContainsKey("fzoomin" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
                {
                    ButtonsDictionary["Zoom"].Image = KnDataCenter.ImageMap["fzoomin" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
                }
                else
                {
                    ButtonsDictionary["Zoom"].Image = new Bitmap(1, 1);
                }
                if (KnDataCenter.ImageMap.ContainsKey("fzoomin_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
                {
                    ButtonsDictionary["Zoom"].MoveImage = KnDataCenter.ImageMap["fzoomin_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
                }
                else
                {
                    ButtonsDictionary["Zoom"].MoveImage = new Bitmap(1, 1);
                }
            }
        }

        /// <summary>
        /// Builds one grid row per rate reply. For example, fromCurrencyID "USD", exchangeRate 7.1
        /// and toCurrencyID "CNY" give key "USD", centre "=", value "7.1    CNY", with margins of
        /// 50/150/50.
        /// </summary>
        private void LoadingTeadeRate(KNTExchangeRateField data, KnIrregularGridFrom from)
        {
            string key = data.fromCurrencyID;
            string value = data.exchangeRate.ToString() + "    " + data.toCurrencyID;
            int lefthMargin = 50;
            int centerMargin = 150;
            int rightMargin = 50;
            KnRows row = new KnRows { key = key, centerValue = "=", value = value, leftMargin = lefthMargin, centerMargin = centerMargin, rightMargin = rightMargin };
            from.AddData(row);
        }

        /// <summary>
        /// Updates the strip values in place and redraws only the fund items. A change of
        /// sub-account rebuilds the whole layout first, so the previous account's figures are
        /// reset.
        /// </summary>
        private void adapter_OnReceiveSubFundDetail(KNTTradingAccountField data)
        {
            bool isFundChanged = false;
            lock (lockObj)
            {
                // A different account name means the strip holds another account's figures. The
                // rebuild resets them to "0", keeping only the monitor line value.
                if(GetFundValue("subAccountName") != data.subAccountName)
                {
                    IniFundsDictionary();
                    isFundChanged = true;
                }

                SetFundValue("subAccountName", data.subAccountName);
                // "0.00" gives two decimals, e.g. 1234.5 → "1234.50". The risk rate gets a percent
                // sign, e.g. 85.123 → "85.12%".
                SetFundValue("totayDynamicFund", data.totayDynamicFund.ToString("0.00"));
                SetFundValue("credit", data.credit.ToString("0.00"));
                SetFundValue("closeProfit", data.closeProfit.ToString("0.00"));
                SetFundValue("positionProfit", data.positionProfit.ToString("0.00"));
                SetFundValue("currMargin", data.currMargin.ToString("0.00"));
                SetFundValue("available", data.available.ToString("0.00"));
                SetFundValue("riskRate", data.riskRate.ToString("0.00") + "%");

                // Replaces the generic label set by IniFundsDictionary with one that carries the
                // currency, e.g. currencyID "RMB" → "账户(RMB):".
                if (FundsDictionary.ContainsKey("subAccountName"))
                {
                    FundsDictionary["subAccountName"].FundTypeName = "账户(" + data.currencyID + "):";
                }
            }

            // drawItem defaults to true here, so items are painted over the existing background
            // without clearing it. The monitor line is redrawn only after a rebuild, when its
            // rectangle was reset.
            Graphics graphics = this.CreateGraphics();
            InvokeDrawFunds(graphics);

            if (isFundChanged)
            {
                InvokeDrawMonitorLine(graphics);
            }
            graphics.Dispose();
        }

        /// <summary>
        /// Returns string.Empty for a field that is not in the layout, instead of throwing.
        /// </summary>
        private string GetFundValue(string fundName)
        {
            if (!FundsDictionary.ContainsKey(fundName))
            {
                return string.Empty;
            }
            else
            {
                return FundsDictionary[fundName].FundData;
            }
        }
        /// <summary>
        /// Unknown field names are ignored, so values for fields outside the current layout are
        /// silently dropped.
        /// </summary>
        private void SetFundValue(string fundName, string fundValue)
        {
            if (!FundsDictionary.ContainsKey(fundName))
            {
                return;
            }
            else
            {
                FundsDictionary[fundName].FundData = fundValue;
            }
        }

        /// <summary>
        /// Set by each TradeRate click. It is the only target for adapter_OnReceiveTradeRate rows.
        /// </summary>
        KnIrregularGridFrom tradeRateFrom;

        /// <summary>
        /// Each detail reply closes and replaces the previous window, so at most one account detail
        /// window opened here stays alive.
        /// </summary>
        KnIrregularGridFrom subFundDetail;
        /// <summary>
        /// Runs the whole body on the UI thread through a blocking Invoke, because it creates and
        /// shows a form.
        /// </summary>
        private void adapter_OnReceiveRspSubFundDetail(KNTTradingAccountField data)
        {
            this.Invoke(new Action(() =>
            {
                if (subFundDetail != null)
                {
                    subFundDetail.Close();
                    subFundDetail = null;
                }

                subFundDetail = new KnIrregularGridFrom();
                subFundDetail.SetFromName("账户资金信息");
                LoadingFundDetailData(data, subFundDetail, capitalStyle);
                // Owned by the form that contains this control, so the popup follows that form.
                subFundDetail.Owner = this.FindForm();
                subFundDetail.Show();
            }));
        }

        /// <summary>
        /// 账户资金详情数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="from"></param>
        private void LoadingFundDetailData(KNTTradingAccountField data, KnIrregularGridFrom from, KnCapitalStyle style)
        {
            // Rows read as a running calculation: signed rows ("+"/"-") are indented 25 px, while
            // the "=" totals and the final withdraw-quota row sit at margin 0. The sequence is
            // static equity, dynamic equity, then available funds. The two profit rows set
            // enableULColor.
            List<KnRows> ListRows = new List<KnRows>();
            ListRows.Add(new KnRows() { key = "+昨日准备金", value = data.preBalance.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "-昨日信用资金", value = data.preCredit.ToString("0.00"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "-今日出金", value = data.withdraw.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "+今日入金", value = data.deposit.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "=静态权益", value = data.totayStaticFund.ToString("f2"), leftMargin = 0, rightMargin = 10 });

            ListRows.Add(new KnRows() { key = "+平仓盈亏", value = data.closeProfit.ToString("f2"), leftMargin = 25, rightMargin = 10,enableULColor = true });
            ListRows.Add(new KnRows() { key = "+持仓盈亏", value = data.positionProfit.ToString("f2"), leftMargin = 25, rightMargin = 10, enableULColor = true });
            ListRows.Add(new KnRows() { key = "-手续费", value = data.commission.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "=动态权益", value = data.totayDynamicFund.ToString("f2"), leftMargin = 0, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "+信用资金", value = data.credit.ToString("0.00"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "-冻结手续费", value = data.frozenCommission.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "-占用保证金", value = data.currMargin.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "-冻结保证金", value = data.frozenMargin.ToString("f2"), leftMargin = 25, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "=可用资金", value = data.available.ToString("f2"), leftMargin = 0, rightMargin = 10 });
            ListRows.Add(new KnRows() { key = "可取资金", value = data.withdrawQuota.ToString("f2"), leftMargin = 0, rightMargin = 10 });
            // Data is loaded before the style is applied, so the style is set on a grid that
            // already holds its rows.
            from.LoadingData(ListRows);
            from.SetFromStyle(style);
        }

        /// <summary>
        /// 风控线数据
        /// </summary>
        /// <param name="data"></param>
        private void adapter_OnReceiveMonitorLine(KNTMonitorLineField data)
        {
            // The field is kept because DrawMonitorLine rewrites the value from it on every
            // repaint and the tooltip text is built from it.
            monitorLineField = data;
            lock (lockObj)
            {
                SetFundValue("monitorLine", monitorLineField.monitorLine.ToString("0.00"));
            }

            // Only the monitor line item is redrawn. The other fund items are untouched by this
            // reply.
            using (Graphics graphics = this.CreateGraphics()) InvokeDrawMonitorLine(graphics);
        }

        /// <summary>
        /// Callers hold lockObj while this rebuilds FundsDictionary. Items are laid out left to
        /// right from LeftMargin, and each starts where the previous one ended. Every item except
        /// the account name is clipped at the leftmost button by GetFundRectangle.
        /// </summary>
        private void IniFundsDictionary()
        {
            int leftMargin = fundsStyle.LeftMargin;
            int topMargin = fundsStyle.TopMargin;
            // Item height excludes the top and bottom margins, e.g. Height 38 and TopMargin 7 →
            // 24.
            int height = fundsStyle.Height - fundsStyle.TopMargin * 2;

            int buttonMinPointX = GetButtonMinPointX();

            // Clear below would lose the last monitor line value. It is saved here and restored
            // into the new monitorLine item, with "0" used when none exists yet.
            string monitorLine = "0";
            if (FundsDictionary.ContainsKey("monitorLine"))
            {
                monitorLine = FundsDictionary["monitorLine"].FundData;
            }

            FundsDictionary.Clear();

            //账户(RMB)
            KnFunds subAccount = new KnFunds(fundsStyle);
            subAccount.FundFieldName = "subAccountName";
            subAccount.FundTypeName = "账户：";
            int subAccountWidth = fundsStyle.FundsItemWidth;
            KNTTradeLoginField loginField = new KNTTradeLoginField();
            // When a login record exists, the width is the measured account name plus 90 px, e.g.
            // text 60 px wide → 150. The measurement uses a scratch 10x10 bitmap's Graphics.
            // Without a login record, FundsItemWidth is used.
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref loginField))
            {
                Bitmap bit = new Bitmap(10,10);
                Graphics graphic = Graphics.FromImage(bit);
                subAccountWidth = (int)KnFontHelper.CalculateTextSize(graphic, loginField.subAccountName, fundsStyle.FundsDataFont).Width + 90;
                graphic.Dispose();
                bit.Dispose();
            }
            Rectangle rect = new Rectangle(leftMargin, topMargin, subAccountWidth, height);
            subAccount.Rect = rect;
            FundsDictionary.Add("subAccountName", subAccount);

            //权益
            rect.X += subAccountWidth;
            // The equity and margin items use FundsItemWidth. Credit and both profit items get 20
            // px extra.
            rect.Width = fundsStyle.FundsItemWidth;
            KnFunds totayDynamicFund = new KnFunds(fundsStyle);
            totayDynamicFund.FundFieldName = "totayDynamicFund";
            totayDynamicFund.FundTypeName = "权益:";
            totayDynamicFund.FundData = "0";
            // Clipping is applied only to the stored rectangle, while rect keeps the unclipped
            // width, so the following items continue from the unclipped position.
            totayDynamicFund.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("totayDynamicFund", totayDynamicFund);

            //信用资金
            rect.X += rect.Width;
            rect.Width = fundsStyle.FundsItemWidth + 20;
            KnFunds qryCredit = new KnFunds(fundsStyle);
            qryCredit.FundFieldName = "credit";
            qryCredit.FundTypeName = "信用资金:";
            qryCredit.FundDataEnableUL = true;
            qryCredit.FundData = "0";
            qryCredit.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("credit", qryCredit);

            //平仓盈亏
            rect.X += rect.Width;
            rect.Width = fundsStyle.FundsItemWidth + 20;
            KnFunds closeProfit = new KnFunds(fundsStyle);
            closeProfit.FundFieldName = "closeProfit";
            closeProfit.FundTypeName = "平仓盈亏:";
            closeProfit.FundDataEnableUL = true;
            closeProfit.FundData = "0";
            closeProfit.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("closeProfit", closeProfit);

            //持仓盈亏
            rect.X += rect.Width;
            rect.Width = fundsStyle.FundsItemWidth + 20;
            KnFunds openProfit = new KnFunds(fundsStyle);
            openProfit.FundFieldName = "positionProfit";
            openProfit.FundTypeName = "持仓盈亏:";
            openProfit.FundDataEnableUL = true;
            openProfit.FundData = "0";
            openProfit.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("positionProfit", openProfit);

            //保证金
            rect.X += rect.Width;
            rect.Width = fundsStyle.FundsItemWidth;
            KnFunds currMargin = new KnFunds(fundsStyle);
            currMargin.FundFieldName = "currMargin";
            currMargin.FundTypeName = "保证金:";
            currMargin.FundData = "0";
            currMargin.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("currMargin", currMargin);

            //可用
            rect.X += rect.Width;
            // rect.Width is not reset here, so available, riskRate and monitorLine all keep
            // currMargin's FundsItemWidth.
            KnFunds qryAvail = new KnFunds(fundsStyle);
            qryAvail.FundFieldName = "available";
            qryAvail.FundTypeName = "可用:";
            qryAvail.FundData = "0";
            qryAvail.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("available", qryAvail);

            //风险度
            rect.X += rect.Width;
            KnFunds riskRate = new KnFunds(fundsStyle);
            riskRate.FundFieldName = "riskRate";
            riskRate.FundTypeName = "风险度:";
            riskRate.FundData = "0";
            // The only item given a fixed data colour.
            riskRate.FundDataColor = Color.Red;
            riskRate.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("riskRate", riskRate);

            //风控线
            rect.X += rect.Width;
            KnFunds monitor = new KnFunds(fundsStyle);
            monitor.FundFieldName = "monitorLine";
            monitor.FundTypeName = "风控线:";
            monitor.FundData = monitorLine;
            // As the last item, it draws no split line after itself.
            monitor.DrawSplit = false;
            monitor.Rect = GetFundRectangle(rect, buttonMinPointX);
            FundsDictionary.Add("monitorLine", monitor);
        }

        /// <summary>
        /// Re-lays out the existing items after a resize without resetting their values. Widths
        /// come from GetFundWidth, and items are placed in the order the dictionary yields them.
        /// </summary>
        private void RefreshFundsRectangle()
        {
            if (FundsDictionary.Count == 0)
            {
                return;
            }

            int leftMargin = fundsStyle.LeftMargin;
            int buttonMinPointX = GetButtonMinPointX();
            // The width of 1 is a placeholder; each item's width is set from GetFundWidth before
            // use.
            Rectangle rectFund = new Rectangle(leftMargin, fundsStyle.TopMargin, 1, fundsStyle.Height - fundsStyle.TopMargin * 2);

            lock (lockObj)
            {
                foreach (KeyValuePair<string, KnFunds> kvp in FundsDictionary)
                {
                    rectFund.Width = GetFundWidth(kvp.Key);
                    kvp.Value.Rect = GetFundRectangle(rectFund, buttonMinPointX);
                    rectFund.X += rectFund.Width;
                }
            }
        }

        /// <summary>
        /// The account name is measured as in IniFundsDictionary, with the text width plus 90. The
        /// two profit items get FundsItemWidth + 20, and every other item gets FundsItemWidth.
        /// </summary>
        private int GetFundWidth(string fundName)
        {
            int width = fundsStyle.FundsItemWidth;
            if (fundName == "subAccountName")
            {
                KNTTradeLoginField loginField = new KNTTradeLoginField();
                if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref loginField))
                {
                    // Measures with the control's own Graphics, which is disposed straight after
                    // the single measurement.
                    using (Graphics graphics = this.CreateGraphics()) width = (int)KnFontHelper.CalculateTextSize(graphics, loginField.subAccountName, fundsStyle.FundsDataFont).Width + 90;
                }
            }
            else if (fundName == "closeProfit" || fundName == "positionProfit")
            {
                width = fundsStyle.FundsItemWidth + 20;
            }
            return width;
        }

        /// <summary>
        /// Keeps an item left of the buttons. With buttonMinPointX 927, an item at X=900 and width
        /// 100 is cut to width 27, and one at X=950 collapses to width 1. The X value is never
        /// moved.
        /// </summary>
        private Rectangle GetFundRectangle(Rectangle rectangle, int buttonMinPointX)
        {
            if (rectangle.X > buttonMinPointX)
            {
                rectangle.Width = 1;
            }
            else if (rectangle.X + rectangle.Width > buttonMinPointX)
            {
                rectangle.Width = buttonMinPointX - rectangle.X;
            }

            return rectangle;
        }

        /// <summary>
        /// Returns 0 when there are no buttons. In that case every item whose X is above 0 is
        /// collapsed to width 1 by GetFundRectangle.
        /// </summary>
        private int GetButtonMinPointX()
        {
            int minPointX = 0;
            if (ButtonsDictionary.Count != 0)
            {
                minPointX = ButtonsDictionary.Min(a => a.Value.ButtonRect.X);
            }
            return minPointX;
        }

        /// <summary>
        /// Off the UI thread, Invoke blocks the caller until the UI thread has finished drawing.
        /// </summary>
        private void InvokeDrawFunds(Graphics graphics, bool drawItem = true)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    DrawFunds(graphics, drawItem);
                }));
            }
            else
            {
                DrawFunds(graphics, drawItem);
            }
        }

        /// <summary>
        /// Called with drawItem false, it repaints the full background. Called with true, as from
        /// data updates, it paints only the fund items over what is already on screen.
        /// </summary>
        private void DrawFunds(Graphics graphics, bool drawItem)
        {
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }

            // A new Bitmap starts fully transparent, so compositing it at (0,0) replaces only the
            // pixels drawn here and leaves the rest of the control as it was.
            Bitmap bmpTmp = new Bitmap(this.Width, this.Height);
            Graphics graphicsTmp = Graphics.FromImage(bmpTmp);

            // Full repaint: fills the background, draws the drag handle at (5, TopMargin), and
            // draws the border lines.
            if (!drawItem)
            {
                graphicsTmp.Clear(fundsStyle.PnlBackColor);
                KNDrawLibrary.DrawDragHandle(graphicsTmp, fundsStyle.DragHandleForeColor, 5, fundsStyle.TopMargin, 2, 6);
                DrawBorder(graphicsTmp);
            }

            lock (lockObj)
            {
                // Starting at X=-1 with width 1 makes the first item's X equal to 0. Each later
                // item starts at the previous item's right edge.
                Rectangle rectTmp = new Rectangle(-1, 0, 1, 1);
                foreach (KeyValuePair<string, KnFunds> kvp in FundsDictionary)
                {
                    // The monitor line is placed and drawn separately by DrawMonitorLine, right
                    // after riskRate.
                    if (kvp.Value.FundFieldName == "monitorLine")
                    {
                        continue;
                    }
                    rectTmp.X = rectTmp.X + rectTmp.Width;
                    // The width measured with GetWidth replaces the width set by
                    // IniFundsDictionary or RefreshFundsRectangle. Only Y and Height from the
                    // stored rectangle are kept.
                    rectTmp.Width = kvp.Value.GetWidth(graphicsTmp);
                    kvp.Value.Rect = new Rectangle(rectTmp.X, kvp.Value.Rect.Y, rectTmp.Width, kvp.Value.Rect.Height);
                    kvp.Value.Draw(graphicsTmp, fundsStyle.PnlBackColor);
                    rectTmp = kvp.Value.Rect;
                }
            }

            // Drawing onto the control's Graphics happens only when its window handle exists. The
            // temporary bitmap is released either way.
            if (this.IsHandleCreated)
            {
                graphics.DrawImage(bmpTmp, 0, 0);
            }
            graphicsTmp.Dispose();
            bmpTmp.Dispose();
        }

        private void InvokeDrawButtons(Graphics graphics)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    DrawButtons(graphics);
                }));
            }
            else
            {
                DrawButtons(graphics);
            }
        }

        /// <summary>
        /// Like DrawFunds, it renders onto a transparent bitmap, so only the button squares are
        /// replaced on screen.
        /// </summary>
        private void DrawButtons(Graphics graphics)
        {
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }

            Bitmap bmpTmp = new Bitmap(this.Width, this.Height);
            Graphics graphicsTmp = Graphics.FromImage(bmpTmp);

            foreach (KnButton btn in ButtonsDictionary.Values)
            {
                // Clear fills only the clip area, erasing the previous image of this button before
                // the new one is drawn.
                graphicsTmp.SetClip(btn.ButtonRect);
                graphicsTmp.Clear(fundsStyle.PnlBackColor);

                // A hovered button (Selected) shows MoveImage; otherwise Image is drawn.
                graphicsTmp.DrawImage(btn.Selected ? btn.MoveImage : btn.Image, btn.ButtonRect.X, btn.ButtonRect.Y);
            }

            if (this.IsHandleCreated)
            {
                graphics.DrawImage(bmpTmp, 0, 0);
            }
            graphicsTmp.Dispose();
            bmpTmp.Dispose();
        }

        private void InvokeDrawMonitorLine(Graphics graphics)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    DrawMonitorLine(graphics);
                }));
            }
            else
            {
                DrawMonitorLine(graphics);
            }
        }

        /// <summary>
        /// The value is rewritten from monitorLineField on every draw. The item is positioned just
        /// right of riskRate with riskRate's size, e.g. riskRate at X=700 with width 120 puts the
        /// monitor line at X=820 with width 120.
        /// </summary>
        private void DrawMonitorLine(Graphics graphics)
        {
            if (this.Width == 0 || this.Height == 0)
            {
                return;
            }

            Bitmap bmpTmp = new Bitmap(this.Width, this.Height);
            Graphics graphicsTmp = Graphics.FromImage(bmpTmp);

            if (FundsDictionary.ContainsKey("monitorLine"))
            {
                lock (lockObj)
                {
                    SetFundValue("monitorLine", monitorLineField.monitorLine.ToString("0.00"));
                    if (FundsDictionary.ContainsKey("riskRate"))
                    {
                        Rectangle rect = FundsDictionary["riskRate"].Rect;
                        FundsDictionary["monitorLine"].Rect = new Rectangle(rect.X + rect.Width, rect.Y, rect.Width, rect.Height);
                    }
                    FundsDictionary["monitorLine"].Draw(graphicsTmp, fundsStyle.PnlBackColor);
                }
            }

            if (this.IsHandleCreated)
            {
                graphics.DrawImage(bmpTmp, 0, 0);
            }
            graphicsTmp.Dispose();
            bmpTmp.Dispose();
        }

        /// <summary>
        /// Draws 1-px top and bottom lines across the full width, only when IsDrawBorder is set.
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            if (!fundsStyle.IsDrawBorder)
                return;
            g.FillRectangle(new SolidBrush(fundsStyle.BorderBackColor), 0, 0, this.Width, 1);
            g.FillRectangle(new SolidBrush(fundsStyle.BorderBackColor), 0, this.Height - 1, this.Width, 1);
        }
       
        /// <summary>
        /// Attaches all four data handlers before adapter.Start, then sizes the parent and the
        /// control to the style height and paints once.
        /// </summary>
        private void KnShowTips_Load(object sender, EventArgs e)
        {
            this.Paint += new PaintEventHandler(KnShowTips_Paint);
            adapter.OnReceiveMonitorLine += new KnFundDetailAdapter.ReceiveMonitorLine(adapter_OnReceiveMonitorLine);
            adapter.OnReceiveRspSubFundDetail += new KnFundDetailAdapter.ReceiveRspSubFundDetail(adapter_OnReceiveRspSubFundDetail);
            adapter.OnReceiveSubFundDetail += new KnFundDetailAdapter.ReceiveSubFundDetail(adapter_OnReceiveSubFundDetail);
            adapter.OnReceiveTradeRate += new KnFundDetailAdapter.ReceiveTradeRate(adapter_OnReceiveTradeRate);
            adapter.Start();
            if (this.Parent != null)
            {
                this.Parent.Height = fundsStyle.Height;
            }
            this.Height = fundsStyle.Height;

            // Delays are in milliseconds: the hint stays visible 3 s, appears after 1 s, and
            // reappears 0.5 s after moving between targets.
            toolTip.AutoPopDelay = 3000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true; //总是显示  
            DrawFundDetailControl();

            this.MouseUp += new MouseEventHandler(KnFundDetail_MouseUp);
            this.MouseDown += new MouseEventHandler(KnFundDetail_MouseDown);
            this.MouseLeave += new EventHandler(KnFundDetail_MouseLeave);
        }

        /// <summary>
        /// Same drag handling as KnFundDetail_MouseMove. Here the edge strip is Y ≤ 10 and there is
        /// no button or tooltip handling.
        /// </summary>
        private void KnFund_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                this.Cursor = Cursors.SizeNS;
                KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.CHANGECONTROLPROPRETY, new object[] { "KnFundDetail", e.Location.Y });
            }
            else if (e.Location.Y > 10)
            {
                this.Cursor = Cursors.Default;
            }
            else
            {
                isMouseInEdge = true;
                this.Cursor = Cursors.SizeNS;
            }
        }

        /// <summary>
        /// Leaving the control ends any drag and clears the edge flag, so a drag cannot resume on
        /// re-entry without a new press.
        /// </summary>
        private void KnFundDetail_MouseLeave(object sender, EventArgs e)
        {
            isMouseInEdge = false;
            isMouseDown = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A drag starts only on a left press while isMouseInEdge is set. isMouseInEdge is set by
        /// MouseMove inside the top strip and cleared by MouseLeave.
        /// </summary>
        private void KnFundDetail_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (!isMouseInEdge)
            {
                return;
            }
            isMouseDown = true;
        }

        /// <summary>
        /// Ending the drag here stops MouseMove from sending further Y positions.
        /// </summary>
        private void KnFundDetail_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isMouseDown)
            {
                return;
            }
            isMouseDown = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The layers are drawn in order: DrawFunds with false clears the background and draws
        /// items, then the monitor line and the buttons are composited on top.
        /// </summary>
        private void KnShowTips_Paint(object sender, PaintEventArgs e)
        {
            InvokeDrawFunds(e.Graphics, false);
            InvokeDrawMonitorLine(e.Graphics);
            InvokeDrawButtons(e.Graphics);
        }

        /// <summary>
        /// Same layering as the Paint handler, applied immediately through CreateGraphics.
        /// DrawBorder is drawn once more directly on the control.
        /// </summary>
        private void DrawFundDetailControl()
        {
            this.BackColor = fundsStyle.PnlBackColor;
            Graphics graphics = this.CreateGraphics();
            InvokeDrawFunds(graphics, false);
            InvokeDrawMonitorLine(graphics);
            InvokeDrawButtons(graphics);
            DrawBorder(graphics);
            graphics.Dispose();
        }

        /// <summary>
        /// Button positions depend on Width, so buttons are rebuilt first. Fund rectangles are then
        /// re-clipped against the new leftmost button before the full repaint.
        /// </summary>
        private void KnFundDetail_SizeChanged(object sender, EventArgs e)
        {
            Graphics graphics = this.CreateGraphics();
            InitButtonsDictionary();
            RefreshFundsRectangle();
            InvokeDrawFunds(graphics, false);
            InvokeDrawMonitorLine(graphics);
            InvokeDrawButtons(graphics);
            graphics.Dispose();
        }

        /// <summary>
        /// Latest monitor line reply. It is read by DrawMonitorLine and by the tooltip text.
        /// </summary>
        KNTMonitorLineField monitorLineField;
        private void KnFundDetail_MouseMove(object sender, MouseEventArgs e)
        {
            // During a drag, each move sends the pointer Y, relative to this control, to the
            // main-form adapter.
            if (isMouseDown)
            {
                this.Cursor = Cursors.SizeNS;
                KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.CHANGECONTROLPROPRETY, new object[] { "KnFundDetail", e.Location.Y });
            }
            else
            {
                bool isButtonModify = false;
                foreach (KnButton btn in ButtonsDictionary.Values)
                {
                    // A button is skipped when its hover state already matches whether the pointer
                    // is inside it. The buttons are repainted only when at least one state
                    // changed.
                    if (btn.ButtonRect.Contains(e.Location) == btn.Selected)
                    {
                        continue;
                    }
                    btn.Selected = btn.ButtonRect.Contains(e.Location);
                    isButtonModify = true;
                }
                if (isButtonModify)
                {
                    using (Graphics graphics = this.CreateGraphics()) InvokeDrawButtons(graphics);
                }

                // A hovered button takes priority for the cursor over the drag strip and the
                // tooltip check.
                if (ButtonsDictionary.ToArray().Where(a => a.Value.Selected).Count() != 0)
                {
                    this.Cursor = Cursors.Hand;
                }
                else if (e.Location.Y < 10)
                {
                    // The top 10 px strip arms dragging for the next left press.
                    isMouseInEdge = true;
                    this.Cursor = Cursors.SizeNS;
                }
                else
                {
                    lock (lockObj)
                    {
                        if (FundsDictionary.ContainsKey("monitorLine"))
                        {
                            if (FundsDictionary["monitorLine"].Rect.Contains(e.Location))
                            {
                                // The IsMouseIn flag sets the tooltip once on entering the item,
                                // instead of on every move inside it.
                                if (!FundsDictionary["monitorLine"].IsMouseIn)
                                {
                                    FundsDictionary["monitorLine"].IsMouseIn = true;
                                    toolTip.SetToolTip(this, GetRiskRateShowTips(monitorLineField));
                                }
                            }
                            else
                            {
                                // Leaving the item hides the hint and resets the flag, so the next
                                // entry shows it again.
                                FundsDictionary["monitorLine"].IsMouseIn = false;
                                toolTip.Hide(this);
                            }
                        }
                    }

                    this.Cursor = Cursors.Default;
                }
            }
        }

        // 风控临界 触发动作
        private string GetRiskRateShowTips(KNTMonitorLineField data)
        {
            // The text is a header line, the monitor line value with two decimals, and the two
            // action descriptions produced by KnEnumReflection from forbidOpen and adjustPosition,
            // joined by "并且".
            string strRiskRate = "风控动作：\r\n";
            strRiskRate += "动态权益小于" + data.monitorLine.ToString("0.00") + ",";
            strRiskRate += KnEnumReflection.ReflectionMonitorTradeRight(data.forbidOpen);
            strRiskRate += "并且";
            strRiskRate += KnEnumReflection.ReflectionAdjustPosition(data.adjustPosition);

            return strRiskRate;
        }

        /// <summary>
        /// Each button under the pointer acts on its name. The buttons do not overlap, since they
        /// sit 33 px apart and are 23 px wide.
        /// </summary>
        private void KnFundDetail_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (KnButton btn in ButtonsDictionary.Values)
            {
                if (!btn.ButtonRect.Contains(e.Location))
                {
                    continue;
                }

                if(btn.ButtonName == "ServerFund")
                {
                    // Only the query is sent here. The detail window is created by
                    // adapter_OnReceiveRspSubFundDetail when a reply arrives.
                    KnTradeApi.KNReqQrySubAccountFund();
                }
                else if (btn.ButtonName == "TradeRate")
                {
                    // The window is created before the query is sent, because
                    // adapter_OnReceiveTradeRate discards rows while tradeRateFrom is null. Each
                    // click creates a new window and replaces the reference.
                    tradeRateFrom = new KnIrregularGridFrom();
                    tradeRateFrom.SetFromStyle(capitalStyle);
                    tradeRateFrom.SetFromName("交易所汇率");
                    KnTradeApi.KNReqQryTradeRate();
                    tradeRateFrom.Owner = this.FindForm();
                    tradeRateFrom.Show();
                }
            }
        }


        #endregion
    }
}
