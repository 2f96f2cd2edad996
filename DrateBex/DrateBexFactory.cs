/*
 * Builds a market quote panel from four stacked layers (head, depth levels, quote info and trade
 * detail) plus a dropdown button that picks 1, 5 or 10 depth levels. It passes incoming
 * instrument, market, depth and trade data on to every layer. CreateFactory must run first: it
 * creates the button that SetLevels, MouseDown, MouseMove and Draw call directly, and it adds the
 * layers in an order that each later layer reads through layers.Last(). SetRectangle must give a
 * non-empty size before SizeChange has any effect. Draw paints every layer and then the button
 * into one reused bitmap.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DrateBex
{
    /// <summary>
    /// 盘口工厂
    /// </summary>
    public class DrateBexFactory
    {
        /// <summary>
        /// Depth currently shown. Only 1, 5 and 10 get a height in AdaptableWidth and
        /// CreateLevelsLayers; any other value gives the levels layer a height of zero.
        /// </summary>
        int leves = 1;

        /// <summary>
        /// 图层
        /// </summary>
        List<KnLayer> layers = new List<KnLayer>();

        /// <summary>
        /// Style handed to every layer and the button. SetStyle replaces it, and the Set...Text
        /// methods write labels into whichever object is current at that moment.
        /// </summary>
        DrateBexfactorStyle style = new DrateBexfactorStyle();

        /// <summary>
        /// 行情
        /// </summary>
        Rectangle rectangle = new Rectangle();

        /// <summary>
        /// Latest market snapshot. DepthMarket compares its instrument id, and SetInstrumentID
        /// replays it to the layers.
        /// </summary>
        KNDtSrvMarketDataField lastMarket = new KNDtSrvMarketDataField();

        /// <summary>
        /// Stays null until CreateFactory runs.
        /// </summary>
        DratebexButton button = null;

        /// <summary>
        /// 创建工厂
        /// </summary>
        public void CreateFactory()
        {

            // The button must exist before CreateHeadLayer runs, because that method sets the
            // button's rectangle.
            button = new DratebexButton();
            button.EventButtonClick += button_EventButtonClick;
            button.SetStyle(style.hadicaButtoonStyle);

            // Order matters here. The levels, info and detail layers each place themselves under
            // layers.Last(), and AdaptableWidth stacks the layers in this same list order.
            CreateHeadLayer();
            CreateLevelsLayers();
            CreateHandciapLayer();
            CreateDetailLayer();

        }

        /// <summary>
        /// Handles a menu pick. The flag is the Value of the chosen menu item: 1, 5 or 10.
        /// </summary>
        private void button_EventButtonClick(int flag)
        {
            // Picking the depth already shown returns early, so no relayout happens.
            if (flag == leves) return;

            leves = flag;

            foreach (var item in layers)
            {
                item.SetLeves(flag);
            }

            // A new depth changes the levels layer height, so every layer below it has to move.
            AdaptableWidth();
        }


        /// <summary>
        /// 设置按钮是否可用
        /// </summary>
        /// <param name="useLevels"></param>
        public void SetLevels(bool useLevels)
        {

            // Enables or disables the dropdown. While it is disabled, the button ignores clicks
            // and draws nothing.
            button.SetLevels(useLevels);

            // Turning depth off falls back to one level and relays out the panel. Turning it on
            // keeps the current depth.
            if (!useLevels)
            {
                leves = 1;
                foreach (var item in layers)
                {
                    item.SetLeves(leves);
                }

                AdaptableWidth();
            }
        }
        

        /// <summary>
        /// Labels written into the old style object by the Set...Text methods are not carried over
        /// to the new one.
        /// </summary>
        public void SetStyle(DrateBexfactorStyle style)
        {
            this.style = style;

            foreach (var item in layers)
            {
                item.SetStyle(style);
            }

            AdaptableWidth();

            // Lets SetStyle run before CreateFactory, when the layer list is also still empty.
            if (button == null)
                return;

            button.SetStyle(style.hadicaButtoonStyle);        
        }

        

        /// <summary>
        /// 适应宽度
        /// </summary>
        private void AdaptableWidth()
        {
            // Stacks the layers top to bottom in list order. Fixed heights come from the style,
            // and the detail layer takes whatever is left. With rectangle Y 0 and Height 600, head
            // 30, five levels 200 and info 250, the layers span 0 to 30, 30 to 230 and 230 to 480,
            // and detail gets a height of 120.
            int height = 0;
            //距离行情canvas的高度记录

            foreach (var item in layers)
            {
                if (item.GetLayerType() == KnlayerType.KnHead)
                {
                    item.SetRectangle(new Rectangle(rectangle.X, rectangle.Y + height, rectangle.Width, style.headStyle.Height));
                    height = rectangle.Y + height + style.headStyle.Height;
                }
                else if (item.GetLayerType() == KnlayerType.Knlevels)
                {
                    int temHeight = 0;
                    // Same depth-to-height choice as in CreateLevelsLayers; keep the two in step
                    // when adding a depth.
                    if (leves == 1)
                    {
                        temHeight = style.levesStyle.OneLevesHeight;
                    }
                    else if (leves == 5)
                    {
                        temHeight = style.levesStyle.FiveLevesHeight;
                    }
                    else if (leves == 10)
                    {
                        temHeight = style.levesStyle.TenLevesHeight;
                    }
                    item.SetRectangle(new Rectangle(rectangle.X, rectangle.Y + height, rectangle.Width, temHeight));
                    height = rectangle.Y + height + temHeight;
                }
                else if (item.GetLayerType() == KnlayerType.KnInfo)
                {
                    item.SetRectangle(new Rectangle(rectangle.X, rectangle.Y + height, rectangle.Width, style.handicapStyle.Height));
                    height = rectangle.Y + height + style.handicapStyle.Height;
                }
                else if (item.GetLayerType() == KnlayerType.KnDetail)
                {
                    // Detail stretches to the bottom of the panel. If the fixed layers are taller
                    // than the panel, this height comes out negative.
                    item.SetRectangle(new Rectangle(rectangle.X, rectangle.Y + height, rectangle.Width, rectangle.Height - height));
                    height = rectangle.Y + height + rectangle.Height - height;
                }
            }

        }


        /// <summary>
        /// Only stores the area; nothing is relaid out. CreateFactory reads this width and height,
        /// so call this first to get the initial layout.
        /// </summary>
        public void SetRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;
        }

        
        /// <summary>
        /// 设置按钮文字
        /// </summary>
        /// <param name="oneLevelsText"></param>
        /// <param name="fiveLevelsText"></param>
        /// <param name="tenfiveLevelsText"></param>
        public void SetButtonText(string oneLevelsText, string fiveLevelsText, string tenfiveLevelsText)
        {

            // Covers calls made before CreateFactory has created the button.
            if (button == null)
                return;

            // The button rebuilds its three menu items, and the menu stays empty until this has
            // been called.
            button.SetButtonText(oneLevelsText, fiveLevelsText, tenfiveLevelsText);
        }

        /// <summary>
        /// 设置行情文字
        /// </summary>
        /// <param name="lastPrice">最新</param>
        /// <param name="rising">涨跌</param>
        /// <param name="range">幅</param>
        /// <param name="totalHands">总手</param>
        /// <param name="nowHands">现手</param>
        /// <param name="limit">涨停</param>
        /// <param name="position">持仓</param>
        /// <param name="settlement">结算</param>
        /// <param name="yestoday">昨收</param>
        /// <param name="yestodayPre">昨结算</param>
        /// <param name="open">开盘</param>
        /// <param name="higest">最高</param>
        /// <param name="low">最低</param>
        /// <param name="limiDown">跌停</param>
        public void SetHandicapText(string lastPrice,string rising, string range, string totalHands, string nowHands, string limit,
            string position, string settlement, string yestoday, string yestodayPre, string open, string higest, string low, string limiDown)
        {
            // Labels are only stored here. Nothing is redrawn until the next Draw.
            style.handicapStyle.LastPriceText = lastPrice;
            style.handicapStyle.RisingText = rising;
            style.handicapStyle.RangeText = range;
            style.handicapStyle.TotalHandsText = totalHands;
            style.handicapStyle.NowHandsText = nowHands;
            style.handicapStyle.LimitText = limit;
            style.handicapStyle.PositionText = position;
            style.handicapStyle.SettlementText = settlement;
            style.handicapStyle.YestodayText = yestoday;
            style.handicapStyle.YestodayPreText = yestodayPre;
            style.handicapStyle.OpenText = open;
            style.handicapStyle.HigestText = higest;
            style.handicapStyle.LowText = low;
            style.handicapStyle.LimiDownText = limiDown;
        }

        /// <summary>
        /// 设置成交明细文字
        /// </summary>
        /// <param name="time">时间</param>
        /// <param name="price">价格</param>
        /// <param name="nowhands">现量</param>
        public void SetDetailText(string time, string price, string nowhands)
        {
            // Header labels for the trade detail columns, stored in the current style like the
            // quote labels.
            style.detailStyle.TimeText = time;
            style.detailStyle.PriceText = price;
            style.detailStyle.NowHandsText = nowhands;
        }


        /// <summary>
        /// Passes a connect notice to every layer. The detail layer clears its trade list when it
        /// receives it.
        /// </summary>
        public void Connected()
        {
            foreach (var item in layers)
            {
                item.Connected();
            }
        }
        

        /// <summary>
        /// 设置价位数量的文字
        /// </summary>
        /// <param name="buyText"></param>
        /// <param name="sellText"></param>
        public void SetLevelsText(string buyText, string sellText)
        {
            // Buy and sell labels for the levels layer, stored in the current style object.
            style.levesStyle.ButText = buyText;
            style.levesStyle.SellText = sellText;
        }

        /// <summary>
        /// The head layer occupies the top strip, and the button shares that strip so its dropdown
        /// marker sits on the head.
        /// </summary>
        private void CreateHeadLayer()
        {
            KnLayer layer = new KnHeadLayer();
            // Layers start at X 0 here, while AdaptableWidth later places them at rectangle.X.
            layer.SetRectangle(new Rectangle(0, 0, rectangle.Width, style.headStyle.Height));
            layer.SetLayerType(KnlayerType.KnHead);
            layers.Add(layer);
            layer.SetStyle( style);

            button.SetRectangle(new Rectangle(0, 0, rectangle.Width, style.headStyle.Height));

        }
        /// <summary>
        /// Needs the head layer already in the list, because Enumerable.Last throws on an empty
        /// list.
        /// </summary>
        private void CreateLevelsLayers()
        {
            KnLayer layer = new KnLevelsLayer();
            Rectangle rect = layers.Last().GetRectangle();

            // The depth is set before the rectangle, so the layer starts out with the current
            // depth.
            layer.SetLeves(leves);

            int temHeight = 0;
            if (leves == 1)
            {
                temHeight = style.levesStyle.OneLevesHeight;
            }
            else if (leves == 5)
            {
                temHeight = style.levesStyle.FiveLevesHeight;
            }
            else if (leves == 10)
            {
                temHeight = style.levesStyle.TenLevesHeight;
            }
            // Placed directly below the previous layer, at that layer's Y plus its height.
            layer.SetRectangle(new Rectangle(0, rect.Y + rect.Height, rectangle.Width, temHeight));
            layer.SetLayerType(KnlayerType.Knlevels);
            layer.SetStyle( style);
            layers.Add(layer);
        }

        private void CreateHandciapLayer()
        {
            KnLayer layer = new KnInfoLayer();
            Rectangle rect = layers.Last().GetRectangle();

            // Info height is fixed by the style and does not depend on depth.
            layer.SetRectangle(new Rectangle(0, rect.Y + rect.Height, rectangle.Width, style.handicapStyle.Height));
            layer.SetLayerType(KnlayerType.KnInfo);
            layer.SetStyle( style);
            layers.Add(layer);
        }

        private void CreateDetailLayer()
        {
            KnLayer layer = new KnDetailLayer();
            Rectangle rect = layers.Last().GetRectangle();
            // Fills the rest of the panel. With Height 600 and the info layer ending at 480, the
            // detail layer is 120 high.
            layer.SetRectangle(new Rectangle(0, rect.Y + rect.Height, rectangle.Width, rectangle.Height - (rect.Y + rect.Height)));
            layer.SetLayerType(KnlayerType.KnDetail);
            layer.SetStyle( style);
            layers.Add(layer);
        }

       

        /// <summary>
        /// Switches instrument. Every layer first gets the last snapshot with a current volume of
        /// 0, then the instrument itself, then the price format string built from the tick size.
        /// </summary>
        public void SetInstrumentID(KNInstrumentField data)
        {
            string priceFormat = KnFuncHelp.GetPriceFormat(data.dbPriceTick);
            foreach (var item in layers)
            {
                item.UpdateMarketData(lastMarket, 0);
                item.UpdateInstrument(data, lastMarket);
                item.SetMinPriceChange(priceFormat);
            }
        }

        /// <summary>
        /// Stores the snapshot and gives every layer its pre-settlement price as the reference for
        /// up/down colouring. The snapshot itself is not pushed into the layers' market data.
        /// </summary>
        public void SetLastMarket(KNDtSrvMarketDataField data)
        {
            lastMarket = data;
            foreach (var item in layers)
            {
                item.SetYestodayPrice(data.nPreSettlementPrice);
            }

        }

        /// <summary>
        /// The volume is handed to the layers as the current-hands figure, which the info layer
        /// shows.
        /// </summary>
        public void UpdateMarket(KNDtSrvMarketDataField data, int volume)
        {
            lastMarket = data;
            foreach (var item in layers)
            {
                item.UpdateMarketData(data, volume);
                item.SetYestodayPrice(data.nPreSettlementPrice);
            }
        }

        public void DepthMarket(KNMarketDepthField data)
        {
            // Depth data for any other instrument is dropped. Before the first SetLastMarket or
            // UpdateMarket call, the id comes from an empty snapshot.
            if (data.contractId != lastMarket.szInstrumentID) return;
            foreach (var item in layers)
            {
                item.UpdateDetphMarketData(data);
            }
        }

        /// <summary>
        /// Trades are passed on without any instrument check.
        /// </summary>
        public void AddTradeDetail(KNDtSrvRtnTradeDetailField data)
        {
            foreach (var item in layers)
            {
                item.UpdateTradeDetail(data);
            }
        }

        /// <summary>
        /// Drawing surface. It is 10 by 10 until SizeChange allocates one the size of the panel,
        /// and Draw reuses it on every call.
        /// </summary>
        Bitmap bitmap = new Bitmap(10, 10);
        public void SizeChange(Rectangle tempRect)
        {
            // The test is on the stored rectangle, not on tempRect. Until SetRectangle gives a
            // non-empty size, every resize is ignored.
            if (rectangle.Width == 0 || rectangle.Height == 0) return;

            rectangle = tempRect;
            bitmap = new Bitmap(rectangle.Width, rectangle.Height);
            if (layers.Count == 0) { return; }
            foreach (var item in layers)
            {
                item.SetWidth(rectangle.Width);
                // Fixed layers only get the new width. The detail layer is placed again under its
                // predecessor and stretched to the new bottom.
                if (item.GetLayerType() == KnlayerType.KnDetail)
                {
                    int index = layers.IndexOf(item);
                    // index - 1 needs the detail layer not to be first, which holds for the order
                    // CreateFactory uses.
                    Rectangle rect = layers[(index - 1)].GetRectangle();
                    item.SetRectangle(new Rectangle(rect.X, rect.Y + rect.Height, rect.Width, rectangle.Height - (rect.Y + rect.Height)));
                }
            }
        }

        /// <summary>
        /// Clicks go only to the button; the layers receive no mouse input.
        /// </summary>
        public void MouseDown(Point point)
        {
            button.MouseClick(point);
        }
        
        /// <summary>
        /// Returns true while the pointer is over an item of the open menu.
        /// </summary>
        public bool MouseMove(Point point)
        {
            return button.MouseMove(point);
        }

        public Bitmap Draw(bool isWindowMode)
        {
            // Before CreateFactory there are no layers, so the untouched bitmap is returned.
            if (layers.Count == 0) { return bitmap; }

            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The background is cleared on every draw, so nothing from the previous frame remains.
            graphics.Clear(style.BackgroundColor);
            foreach (var item in layers)
            {
                item.Draw(graphics);
            }
            // The button is drawn last so its open menu sits over the layers.
            button.Draw(graphics);
            // Outside window mode, frame lines are drawn at the left and right edges of the panel.
            if (!isWindowMode)
            {
                graphics.DrawLine(style.BackgroundFramePen, new Point(0, 0), new Point(0, rectangle.Height));
                graphics.DrawLine(style.BackgroundFramePen, new Point(rectangle.Width, 0), new Point(rectangle.Width, rectangle.Height));
            }
            // The Graphics object is disposed, but the same bitmap is returned from every call
            // until the next SizeChange. Disposing it in the caller would break the next Draw.
            graphics.Dispose();
            return bitmap;
        }
    }
}
