/*
 * Describes where a named image is placed and how large it is, stored as XML attributes on a
 * single element, with helpers that turn the stored numbers into drawing types.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnImageLayout
    {        
        /// <summary>
        /// 图片名称
        /// </summary>
        [XmlAttribute]
        public string iName;
        /// <summary>
        /// 图片横坐标
        /// </summary>
        [XmlAttribute]
        public int loactionX;
        /// <summary>
        /// 图片纵坐标
        /// </summary>
        [XmlAttribute]
        public int loactionY;
        /// <summary>
        /// 图片宽度
        /// </summary>
        [XmlAttribute]
        public int sizeW;
        /// <summary>
        /// 图片高度
        /// </summary>
        [XmlAttribute]
        public int sizeH;
        /// <summary>
        /// Builds a Point from loactionX and loactionY; size below does the same for sizeW and
        /// sizeH, and the field names as written are the XML attribute names.
        /// </summary>
        public Point location()
        {
            return new Point(loactionX, loactionY);
        }
        public Size size()
        {
            return new Size(sizeW, sizeH);
        }
    }
}
