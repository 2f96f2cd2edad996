/*
 * Describes the look of a colour picker control: background, dropdown-selection and border colours
 * plus a height, an image margin and a dropdown width. The colours go through string XML
 * surrogates, the ints serialize as they are, and Copy produces a separate instance with the same
 * six values.
 */
using DorriVik.BravaTor;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnColorDialogStyle
    {
        #region 

        private Color controlBackColor = Color.White;

        [XmlIgnore]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color dropSelectBackColor = Color.FromArgb(218, 228, 253);

        [XmlIgnore]
        public Color DropSelectBackColor
        {
            get { return dropSelectBackColor; }
            set { dropSelectBackColor = value; }
        }
        [XmlElement("DropSelectBackColor")]
        public string XmlDropSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(dropSelectBackColor); }
            set { dropSelectBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The border starts as a mid grey (157, 160, 170), set apart from the white control
        /// background and the pale blue selection colour.
        /// </summary>
        private Color borderColor = Color.FromArgb(157, 160, 170);

        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(borderColor); }
            set { borderColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The height starts at 20, the image margin at 5 and the dropdown width at 18; none of
        /// these ints is limited to a range, and each is serialized directly as an element named
        /// after its property.
        /// </summary>
        private int controlHeight = 20;

        public int ControlHeight
        {
            get { return controlHeight; }
            set { controlHeight = value; }
        }

        #endregion

        #region 

        private int imageMargin = 5;

        public int ImageMargin
        {
            get { return imageMargin; }
            set { imageMargin = value; }
        }

        #endregion

        #region 

        private int dropWidth = 18;

        public int DropWidth
        {
            get { return dropWidth; }
            set { dropWidth = value; }
        }

        #endregion

        /// <summary>
        /// Builds a new instance and sets all six public properties through their setters; Color
        /// and int are value types, so the copy holds no shared state and later changes to either
        /// object do not reach the other.
        /// </summary>
        public KnColorDialogStyle Copy()
        {
            KnColorDialogStyle knColorDialogStyle = new KnColorDialogStyle()
            {
                ControlBackColor = ControlBackColor,
                DropSelectBackColor = DropSelectBackColor,
                BorderColor = BorderColor,
                ControlHeight = ControlHeight,
                ImageMargin = ImageMargin,
                DropWidth = DropWidth
            };
            return knColorDialogStyle;
        }

    }
}
