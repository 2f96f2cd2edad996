/*
 * Holds the colours for a statistics box's frame and its mask, and keeps a Pen and SolidBrushes
 * built from them, so drawing code can use the public FramePen, FrameBrush and MaskBrush fields
 * directly. Each colour setter, and each XML string setter used on load, rebuilds its cached
 * objects; Copy replays just the two colours.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 统计样式
    /// </summary>
    [Serializable]
    public class KnStaticsStyle
    {
        #region 2014-5-6 重构 优化性能

        /// <summary>
        /// 边框颜色
        /// </summary>
        private Color frameColor = Color.Red;
        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlIgnore()]
        public Color FrameColor
        {
            get { return frameColor; }
            set
            {
                frameColor = value;
                // The brush and the pen are both rebuilt from the new colour, so the frame's fill
                // and outline stay the same colour; assigning FramePen or FrameBrush directly
                // would not change frameColor or what is saved.
                FrameBrush = new SolidBrush(value);
                FramePen = new Pen(frameColor);
            }
        }
        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlElement("FrameColor")]
        public string XmlFrameColor
        {
            get { return KnXmlHelper.SerializeColor(frameColor); }
            set
            {
                frameColor = KnXmlHelper.DeserializeColor(value);
                FrameBrush = new SolidBrush(frameColor);
                FramePen = new Pen(frameColor);
            }
        }

        /// <summary>
        /// 遮罩颜色 
        /// </summary>
        private Color maskColor = Color.FromArgb(30, 30, 30);
        /// <summary>
        /// 遮罩颜色 
        /// </summary>
        [XmlIgnore()]
        public Color MaskColor
        {
            get { return maskColor; }
            set
            {
                maskColor = value;
                MaskBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// 遮罩颜色 
        /// </summary>
        [XmlElement("MaskColor")]
        public string XmlMaskColor
        {
            get { return KnXmlHelper.SerializeColor(maskColor); }
            set
            {
                // Loading the mask colour recreates MaskBrush, replacing the default of (30, 30,
                // 30) with the stored value.
                maskColor = KnXmlHelper.DeserializeColor(value);
                MaskBrush = new SolidBrush(maskColor);
            }
        }

        /// <summary>
        /// 边框笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen FramePen = new Pen(Color.Red);
        /// <summary>
        /// 边框画刷
        /// </summary>
        [XmlIgnore()]
        public Brush FrameBrush = new SolidBrush(Color.Red);
        /// <summary>
        /// 遮罩画刷
        /// </summary>
        [XmlIgnore()]
        public Brush MaskBrush = new SolidBrush(Color.FromArgb(30, 30, 30));
        #endregion

        /// <summary>
        /// 深拷贝自身
        /// </summary>
        public KnStaticsStyle Copy()
        {
            KnStaticsStyle style = new KnStaticsStyle();

            // Setting the colours through their properties gives the new style its own FramePen,
            // FrameBrush and MaskBrush instead of sharing this one's.
            style.FrameColor = this.FrameColor;
            style.MaskColor = this.MaskColor;

            return style;
        }
    }
}
