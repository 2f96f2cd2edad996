/*
 * Base class for the panel's drawing layers. Most hooks for size, instrument, market, trade
 * detail, depth, mouse and drawing are virtual and do nothing by default, so a subclass overrides
 * only what it shows. The style, the layer rectangle and a layer type tag are kept here for every
 * subclass.
 */
using ElteRio;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;

namespace DrateBex
{
    /// <summary>
    /// A subclass stores its own area in rectangle through SetRectangle or SetWidth, because the
    /// base versions of those methods are empty.
    /// </summary>
    public class KnLayer
    {
        /// <summary>
        /// 设置格式
        /// </summary>
        /// <param name="style"></param>
        public virtual void SetStyle(DrateBexfactorStyle style)
        {
            // The style is kept by reference; KnHeadLayer reads style.headStyle from it on each
            // Draw.
            this.style = style;
        }

        /// <summary>
        /// 图层所占用的空间
        /// </summary>
        protected Rectangle rectangle = new Rectangle(0, 0, 1, 1);
        /// <summary>
        /// Rectangle is a struct, so callers get a copy and cannot change the layer's area through
        /// it.
        /// </summary>
        public Rectangle GetRectangle()
        {
            return rectangle;
        }

        /// <summary>
        /// 设置图层大小
        /// </summary>
        /// <param name="_rect"></param>
        public virtual void SetRectangle(Rectangle _rect)
        {
        }

        /// <summary>
        /// 设置宽度
        /// </summary>
        /// <param name="width"></param>
        public virtual void SetWidth(int width)
        {
        }

        public virtual void SetYestodayPrice(double yestodayPrice)
        {
        }

        public virtual void SetMinPriceChange(string minPriceChange)
        { }

        public virtual void SetLeves(int leves) { }

        /// <summary>
        /// A tag set by SetLayerType and returned by GetLayerType; nothing in this class acts on
        /// it.
        /// </summary>
        protected KnlayerType layerTyte;
        /// <summary>
        /// 设置图层Tag
        /// </summary>
        /// <param name="type"></param>
        public void SetLayerType(KnlayerType type)
        {
            layerTyte = type;
        }

        public KnlayerType GetLayerType()
        {
            return layerTyte;
        }

        public virtual void UpdateInstrument(KNInstrumentField instrument, KNDtSrvMarketDataField market)
        { }

        public virtual void UpdateMarketData(KNDtSrvMarketDataField market, int nowHands)
        { }

        public virtual void Connected()
        { }

        public virtual void UpdateTradeDetail(KNDtSrvRtnTradeDetailField detail)
        { }

        public virtual void UpdateDetphMarketData(KNMarketDepthField depthData)
        { }

        public virtual void SetButtonText(string oneLevelsText, string fiveLevelsText, string tenfiveLevelsText)
        {
        }

        /// <summary>
        /// A default style that is used until SetStyle replaces it.
        /// </summary>
        protected DrateBexfactorStyle style = new DrateBexfactorStyle();

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="point"></param>
        public virtual bool MouseMove(Point point)
        {
            // The default false means the point is over nothing clickable. The panel shows a hand
            // cursor when the factory's MouseMove returns true.
            return false;
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        /// <param name="point"></param>
        public virtual void MouseClick(Point point)
        { }

        /// <summary>
        /// Layers that do not override this draw nothing.
        /// </summary>
        public virtual void Draw(Graphics graphics)
        { }
    }
}
