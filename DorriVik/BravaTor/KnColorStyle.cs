/*
 * Keeps a list of colours and one lone colour, ColorHead, that code reads but can change only
 * through XML. Each colour value is carried in XML as a string through KnXmlHelper, the list as
 * one string and ColorHead as another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 画笔集合
    /// </summary>
    [Serializable]
    public class KnColorStyle
    {
        /// <summary>
        /// Returns the live list, not a copy, so callers that add or change entries change this
        /// style. There is no setter; only XmlColorList replaces the whole list.
        /// </summary>
        [XmlIgnore]
        public List<Color> ColorList
        {
            get
            {
                return colorList;
            }
        }
        [XmlElement("ColorList")]
        public string XmlColorList
        {
            get { return KnXmlHelper.SerializeColorList(colorList); }
            set { colorList = KnXmlHelper.DeserializeColorList(value); }
        }

        /// <summary>
        /// Read-only for code; only the XML setter below can change it.
        /// </summary>
        [XmlIgnore]
        public Color ColorHead 
        {
            get { return colorHead; }
        }

        [XmlElement("ColorHead")]
        public string XmlColorHead
        {
            get { return KnXmlHelper.SerializeColor(colorHead); }
            set { colorHead = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Fifteen default entries; the last seven alternate between two colours.
        /// </summary>
        private List<Color> colorList = new List<Color>()
        {
            Color.White,
            Color.Yellow,
            Color.FromArgb(205, 0, 102),
            Color.FromArgb(0, 255, 0),
            Color.FromArgb(128, 128, 255),
            Color.FromArgb(182, 128, 0),
            Color.FromArgb(0, 122, 245),
            Color.FromArgb(168, 0, 255),
            Color.White,
            Color.FromArgb(168, 0, 255),
            Color.White,
            Color.FromArgb(168, 0, 255),
            Color.White,
            Color.FromArgb(168, 0, 255),
            Color.White
        };

        private Color colorHead = Color.Yellow;
    }
}
