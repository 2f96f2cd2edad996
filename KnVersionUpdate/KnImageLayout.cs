using System.Drawing;
using System.Xml.Serialization;

namespace KnVersionUpdate
{
    /// <summary>
    /// 图片显示属性
    /// </summary>
    public class KnImageLayout
    {
        /// <summary>
        /// 图片名称
        /// </summary>
        [XmlAttribute]
        public string iName;
        /// <summary>
        /// 显示横坐标
        /// </summary>
        [XmlAttribute]
        public int loactionX;
        /// <summary>
        /// 显示纵坐标
        /// </summary>
        [XmlAttribute]
        public int loactionY;
        /// <summary>
        /// 显示宽度
        /// </summary>
        [XmlAttribute]
        public int sizeW;
        /// <summary>
        /// 显示高度
        /// </summary>
        [XmlAttribute]
        public int sizeH;

        /// <summary>
        /// Position and size of an image, read from XML attributes.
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
