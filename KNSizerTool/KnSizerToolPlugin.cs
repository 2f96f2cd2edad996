using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using KNPlugin;
using TorriBex.KNScrollBar;
using TorriBex.KNSizer;

namespace KNSizerTool
{
    /// <summary>
    /// 分类面板插件: the strip under the quote board (tab region 1). The upper row holds one button
    /// per exchange (plus "组合" when combination instruments exist) and the board's horizontal
    /// scroll bar; the lower row holds the selected exchange's instrument tags, product tags and
    /// products. A click fills the quote board with that exchange's or product's instruments.
    /// </summary>
    public class KnSizerToolPlugin : KnIPlugin
    {
        /// <summary>
        /// Height of one row; the tab control's bottom panel is 27 pixels tall, 54 with the product
        /// row (SETSIZERHEIGHT).
        /// </summary>
        private const int RowHeight = 27;

        private const string CombineName = "Combine";

        private KnSizerAdapter adapter = new KnSizerAdapter();

        private KnSizerToolStyle style = new KnSizerToolStyle();

        private Panel pnlSizer = new Panel();

        private Panel pnlExchange = new Panel();

        private Panel pnlScroll = new Panel();

        private KnExchangeSizer exchangeSizer = new KnExchangeSizer();

        private KnProductSizer productSizer = new KnProductSizer();

        private KnScrollBar scrollBar = new KnScrollBar();

        /// <summary>Filter value (tag, product ID or exchange ID) of each product button, by button name.</summary>
        private Dictionary<string, string> productValues = new Dictionary<string, string>();

        public void Initialize()
        {
            pnlSizer.Name = "KnSizerTool";
            // Two rows, as in the tab strip with the product row: adapter.Start below fills the product
            // row before the strip holds this panel, and each product button takes the row's height.
            pnlSizer.Size = new Size(600, 2 * RowHeight);

            pnlExchange.Height = RowHeight;
            pnlExchange.Dock = DockStyle.Top;
            exchangeSizer.Height = RowHeight;
            exchangeSizer.Dock = DockStyle.Fill;
            pnlScroll.Dock = DockStyle.Right;
            pnlScroll.Controls.Add(scrollBar);
            pnlExchange.Controls.Add(exchangeSizer);
            pnlExchange.Controls.Add(pnlScroll);

            productSizer.Height = RowHeight;
            productSizer.Dock = DockStyle.Fill;
            pnlSizer.Controls.Add(productSizer);
            pnlSizer.Controls.Add(pnlExchange);
            // The controls draw through CreateGraphics from here on; creating the handles top-down
            // first keeps each child window inside its parent (Mono parents a child whose handle
            // comes first elsewhere).
            pnlSizer.CreateControl();
            ApplyStyle();
            scrollBar.Visible = false;
            productSizer.Visible = false;

            exchangeSizer.OnSelectExchangeSizer += exchangeSizer_OnSelectExchangeSizer;
            productSizer.OnSelectProductSizer += productSizer_OnSelectProductSizer;
            productSizer.OnHideProductSizer += () => SetProductSizerVisible(false);
            scrollBar.BarValueChangedEvent += scrollBar_BarValueChangedEvent;

            KnAdapters.RegisterAdapter(adapter);
            adapter.OnReceiveExhcangeData += data => RunOnUi(() => AppendExchange(data));
            adapter.OnReceiveSizerType += type => RunOnUi(() => AppendCombine(type));
            adapter.OnSetSizerChange += (name, selected, needRefresh) => RunOnUi(() => SetSizerChange(name, selected, needRefresh));
            adapter.OnSetSizerAllSelectedChange += selected => RunOnUi(() =>
            {
                exchangeSizer.ChangeButtonAllSelected(selected);
                productSizer.ChangeButtonAllSelected(selected);
            });
            adapter.OnSetScrollValue += value => RunOnUi(() => scrollBar.SetValue(value));
            adapter.OnSetWidthValid += (valid, width) => RunOnUi(() => SetWidthValid(valid, width));
            adapter.OnSetSizerStyle += sizerStyle => RunOnUi(() =>
            {
                style = sizerStyle;
                ApplyStyle();
            });
            adapter.OnSetScrollBarVisible += visible => RunOnUi(() => scrollBar.Visible = visible);
            adapter.OnSetProductSizerVisible += visible => RunOnUi(() => SetProductSizerVisible(visible));
            adapter.Start();
        }

        /// <summary>
        /// Adapter events come from the data callback and the skin thread as well; the controls
        /// are touched on the UI thread only.
        /// </summary>
        private void RunOnUi(Action action)
        {
            if (pnlSizer.IsHandleCreated && pnlSizer.InvokeRequired)
            {
                pnlSizer.BeginInvoke(action);
                return;
            }
            action();
        }

        private void ApplyStyle()
        {
            pnlSizer.BackColor = style.SizerBackColor;
            pnlExchange.BackColor = style.SizerBackColor;
            pnlScroll.BackColor = style.SizerBackColor;
            pnlScroll.Width = style.ScrollBarLeftMargin + style.ScrollBarWidth + style.ScrollBarRightMargin;
            scrollBar.IniScrollBar(style.ScrollBarLeftMargin, style.ScrollBarY, style.ScrollBarWidth, style.ScrollBarHeight,
                0, 100, scrollBar.SlideLength, scrollBar.BarValue, true, style.SizerHScrollBarStyle.ScrollBarBackColor,
                style.SizerHScrollBarStyle.ScrollBarForeColor, style.SizerHScrollBarStyle.ScrollBarSelectForeColor, 1);
            scrollBar.SetScrollBarStyle(style.SizerHScrollBarStyle);
            exchangeSizer.SetSizerStyle(style);
            productSizer.SetStyle(style.productSizerStyle);
        }

        private void AppendExchange(KNDtSrvExchangeField data)
        {
            string text = string.IsNullOrEmpty(data.szExchangeName) ? data.szExchangeID : data.szExchangeName;
            exchangeSizer.AppendButton(data.szExchangeID, text, new Point(exchangeSizer.GetAppendWidth(), 0),
                style.SizerButtonFont, ExchangeSizerType.Exchange);
            exchangeSizer.OnInvalidate();
        }

        private void AppendCombine(ExchangeSizerType type)
        {
            exchangeSizer.AppendButton(CombineName, "组合", new Point(exchangeSizer.GetAppendWidth(), 0),
                style.SizerButtonFont, type);
            exchangeSizer.OnInvalidate();
        }

        /// <summary>
        /// SETSIZERSELECTED: an empty name stands for the last selected exchange; needRefresh
        /// rebuilds the product row for it. The board itself is switched by the sender.
        /// </summary>
        private void SetSizerChange(string name, bool selected, bool needRefresh)
        {
            exchangeSizer.ChangeButtonSelected(name, selected);
            if (!selected || !needRefresh)
            {
                return;
            }
            string exchange = name == string.Empty ? exchangeSizer.GetLastSelectExchangeName() : name;
            if (exchange == string.Empty)
            {
                return;
            }
            FillProductSizer(exchange, exchange == CombineName ? ExchangeSizerType.Combine : ExchangeSizerType.Exchange);
        }

        /// <summary>
        /// Exchange click: the board shows the Market tab with the exchange's instruments (or all
        /// combination instruments), as the adapter does for the first exchange in Start.
        /// </summary>
        private void exchangeSizer_OnSelectExchangeSizer(KnSizerButton button)
        {
            ShowMarketTab();
            KnDataCenter.ClearMarketInstrument();
            if (button.SizerType == ExchangeSizerType.Combine)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGESIZERTYPE, button.Name, ExchangeSizerType.Combine);
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGEEXCHANGE, button.Name, true);
            }
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMODESUBSCRIPTION);
            FillProductSizer(button.Name, button.SizerType);
            SetEnvironmentInstrument();
        }

        /// <summary>
        /// Product row click: the board keeps only the instruments of that tag, product or
        /// combination exchange.
        /// </summary>
        private void productSizer_OnSelectProductSizer(KnProductButton button)
        {
            if (!productValues.ContainsKey(button.Name))
            {
                return;
            }
            ShowMarketTab();
            KnDataCenter.ClearMarketInstrument();
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SELECTPRODUCTSIZER, productValues[button.Name], button.ExchangeID, button.SizerType);
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMODESUBSCRIPTION);
            SetEnvironmentInstrument();
        }

        private void ShowMarketTab()
        {
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Market", true);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Market", true);
        }

        /// <summary>
        /// Selects the instrument last chosen under the board's new filter (its environment key),
        /// or the first row, and hands it to the order panel.
        /// </summary>
        private void SetEnvironmentInstrument()
        {
            object key = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETENVIRONMENTKEY);
            if (key == null)
            {
                return;
            }
            KnDataCenter.SizerChangeSetInstrument(key.ToString(), KnAdapter.ADAPTERMARKETGRID);
        }

        private void FillProductSizer(string exchangeID, ExchangeSizerType type)
        {
            productSizer.ClearSizers();
            productValues.Clear();
            if (type == ExchangeSizerType.Combine)
            {
                foreach (string exchange in KnDataCenter.CombinationExchangeInfo)
                {
                    KNDtSrvExchangeField exchangeField = new KNDtSrvExchangeField();
                    string text = KnDataCenter.GetExchangeInfo(exchange, ref exchangeField) && !string.IsNullOrEmpty(exchangeField.szExchangeName)
                        ? exchangeField.szExchangeName : exchange;
                    AppendProduct(exchange, exchange, text, ProductSizerType.Exchange);
                }
            }
            else
            {
                foreach (string tag in KnDataCenter.GetIntstumentTagsByExchangeId(exchangeID))
                {
                    AppendProduct(exchangeID, tag, tag, ProductSizerType.InstrumentTag);
                }
                foreach (string tag in KnDataCenter.GetProductTagsByExchangeId(exchangeID))
                {
                    AppendProduct(exchangeID, tag, tag, ProductSizerType.ProductTag);
                }
                foreach (KNDtSrvProductField product in KnDataCenter.GetProductsByExchangeId(exchangeID))
                {
                    string text = string.IsNullOrEmpty(product.szProductName) ? product.szProductID : product.szProductName;
                    AppendProduct(exchangeID, product.szProductID, text, ProductSizerType.Product);
                }
            }
            if (productValues.Count != 0)
            {
                SetProductSizerVisible(true);
            }
            // Raises OnHideProductSizer when the row stayed empty.
            productSizer.OnInvidate();
        }

        private void AppendProduct(string exchangeID, string value, string text, ProductSizerType type)
        {
            string name = type + ":" + value;
            if (productValues.ContainsKey(name))
            {
                return;
            }
            productValues.Add(name, value);
            productSizer.AppendSizerButton(name, exchangeID, text, RowHeight, type);
        }

        private void SetProductSizerVisible(bool visible)
        {
            productSizer.Visible = visible;
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETSIZERHEIGHT, visible);
        }

        /// <summary>
        /// SETSCROLLWIDTHVALID from the board: the bar shows only while its columns are wider than
        /// the visible area.
        /// </summary>
        private void SetWidthValid(float valid, float width)
        {
            scrollBar.Visible = valid < width;
            if (scrollBar.Visible)
            {
                scrollBar.SetSlide(valid, width);
            }
        }

        /// <summary>
        /// Scrolls the grid of the shown tab, the quote board or the optional list.
        /// </summary>
        private void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            object tab = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB);
            KnAdapter grid = tab != null && tab.ToString() == "Optional" ? KnAdapter.ADAPTEROPTIONAL : KnAdapter.ADAPTERMARKETGRID;
            KnAdapters.SendMessage(grid, KnOperMessage.SETGRIDHSCROLLVALUE, value);
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "KnSizerTool";
        }

        public object GetControl()
        {
            return pnlSizer;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.ToolCtrl;
        }
    }
}
