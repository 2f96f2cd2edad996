/*
 * Styles a loading message: its font, its colour with a matching brush, and its text. Font and
 * colour are saved to XML through KnXmlHelper, and changing the colour either way rebuilds
 * LoadingBrush. LoadText is marked XmlIgnore, so only Copy carries it and a loaded style starts
 * with empty text.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 载入样式
    /// </summary>
    [Serializable]
    public class KnLoadingStyle
    {
        [XmlIgnore]
        public Font LoadingFont = KnFontHelper.GetFont("微软雅黑", "12");
        /// <summary>
        /// Passes the font through KnXmlHelper.XmlFont, since XmlSerializer reads and writes that
        /// form here instead of the Font itself.
        /// </summary>
        [XmlElement("LoadingFont")]
        public KnXmlHelper.XmlFont XmlLoadingFont
        {
            get { return KnXmlHelper.SerializeFont(LoadingFont); }
            set { LoadingFont = KnXmlHelper.DeserializeFont(value); }
        }

        private Color loadingColor = Color.White;

        /// <summary>
        /// Both this setter and the XML one replace LoadingBrush, so the brush always has the
        /// stored colour after a change.
        /// </summary>
        [XmlIgnore]
        public Color LoadingColor
        {
            get { return loadingColor; }
            set 
            {
                loadingColor = value;
                this.LoadingBrush = new SolidBrush(loadingColor);
            }
        }
        [XmlElement("LoadingColor")]
        public string XmlLoadingColor
        {
            get { return KnXmlHelper.SerializeColor(loadingColor); }
            set 
            {
                loadingColor = KnXmlHelper.DeserializeColor(value);
                this.LoadingBrush = new SolidBrush(loadingColor);
            }
        }

        [XmlIgnore]
        public SolidBrush LoadingBrush = new SolidBrush(Color.White);

        private string loadText = string.Empty;

        /// <summary>
        /// Not saved to XML; after loading it keeps its empty default until code sets it.
        /// </summary>
        [XmlIgnore]
        public string LoadText
        {
            get { return loadText; }
            set { loadText = value; }
        }

        /// <summary>
        /// The font goes through its XML form and the colour through its setter, so the copy builds
        /// its own brush; LoadText is copied as the same string.
        /// </summary>
        public KnLoadingStyle Copy()
        {
            return new KnLoadingStyle()
            {
                LoadingColor = this.LoadingColor,
                LoadText = this.LoadText,
                XmlLoadingFont = this.XmlLoadingFont
            };
        }
    }
}
