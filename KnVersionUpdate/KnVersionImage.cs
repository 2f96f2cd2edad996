/*
 * Cuts named icons out of a skin sprite sheet, keeps them in a static map that lasts for the whole
 * process, and offers generic XML deserialization helpers. LoadLoginImage reads a list of layouts
 * from an XML file and crops each layout's rectangle from the skin PNG through
 * GetImageBuyLocation. It stores each result under the layout's name, and GetImage serves those
 * entries. LoadLoginImage has to run before any lookup, or every lookup gets a blank bitmap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace KnVersionUpdate
{
    public class KnVersionImage
    {
        /// <summary>
        /// Filled only by LoadLoginImage and shared by all callers. Add throws ArgumentException on
        /// a repeated name, so a second load, or a layout file with duplicate names, stops part way
        /// through.
        /// </summary>
        private static Dictionary<string, Image> ImageMap = new Dictionary<string, Image>();

        public static Image GetImage(string imageName)
        {
            if (ImageMap.ContainsKey(imageName))
            {
                return ImageMap[imageName];
            }

            // A miss returns a new 1x1 bitmap instead of null, so drawing code can pass the result
            // straight to DrawImage. Each miss allocates a fresh bitmap.
            return new Bitmap(1, 1);
        }

        /// <summary>
        /// 加载log图片集合
        /// </summary>
        public static void LoadLoginImage()
        {
            string path = ".\\DataConfig\\UpdateImageLayout.xml";
            if (File.Exists(path))
            {
                List<KnImageLayout> imageList = XmlDeserializeFromFile<List<KnImageLayout>>(path);
                foreach (KnImageLayout layout in imageList)
                {
                    // Every layout is cut from the same sheet, skin "1". If that file is absent,
                    // GetImageBuyLocation returns null and the null is stored under the name.
                    ImageMap.Add(layout.iName, GetImageBuyLocation(GetImageExpertPath("1"), layout.location(), layout.size()));
                }
            }
            else
            {
                // With the file missing the map stays empty, so this dialog's own icon lookup gets
                // the blank bitmap.
                KnVersionMessageBox.KnMessageShow.ShowDialog(
                    "程序缺少文件 " + path + " 启动失败！", "系统提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        public static Image GetImageBuyLocation(string path, Point location, Size size)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            using (FileStream fs = File.OpenRead(path))
            {
                int filelength = 0;
                filelength = (int)fs.Length;
                Byte[] image = new Byte[filelength];
                fs.Read(image, 0, filelength);
                // The image is decoded from its own MemoryStream copy of the bytes, so it does not
                // keep the file open after the close below.
                System.Drawing.Image result = System.Drawing.Image.FromStream(new MemoryStream(image));

                fs.Close();

                Bitmap bitmap = new Bitmap(size.Width, size.Height);
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.Clear(Color.Transparent);
                // The source rectangle at location maps one to one onto the new bitmap's origin.
                // For example, location (40, 0) with size 40x40 copies pixels x 40-79, y 0-39.
                graphics.DrawImage(result, new Rectangle(new Point(0, 0), size), new Rectangle(location, size), GraphicsUnit.Pixel);

                return bitmap;
            }
        }

        public static string GetImageExpertPath(string skinFlag)
        {
            // GetImageExpertPath("1") yields .\Oem\icons_skin1.png, which resolves against the
            // current directory.
            return ".\\Oem\\icons_skin" + skinFlag + ".png";
        }

        /// <summary>   
        /// 从XML文件中反序列化对象   
        /// </summary>   
        /// <typeparam name="T">对象类型</typeparam>   
        /// <param name="path">包含对象的XML文件路径</param>   
        /// <returns>反序列化得到的对象</returns>   
        public static T XmlDeserializeFromFile<T>(string path)
        {
            return XmlDeserializeFromFile<T>(path, Encoding.Default);
        }

        /// <summary>   
        /// 从XML文件中反序列化对象   
        /// </summary>   
        /// <typeparam name="T">对象类型</typeparam>   
        /// <param name="path">包含对象的XML文件路径</param>   
        /// <param name="encoding">编码方式</param>   
        /// <returns>反序列化得到的对象</returns>   
        public static T XmlDeserializeFromFile<T>(string path, Encoding encoding)
        {
            // A null or empty path, or a null encoding, yields default(T) instead of an exception.
            // A missing file still throws from ReadAllText.
            if (string.IsNullOrEmpty(path))
            {
                return default(T);
            }
            if (encoding == null)
            {
                return default(T);
            }
            string xml = File.ReadAllText(path, encoding);
            return XmlDeserialize<T>(xml, encoding);
        }

        /// <summary>   
        /// 反序列化对象   
        /// </summary>   
        /// <typeparam name="T">对象类型</typeparam>   
        /// <param name="s">包含对象的XML字符串</param>   
        /// <param name="encoding">编码方式</param>   
        public static T XmlDeserialize<T>(string s, Encoding encoding)
        {
            if (string.IsNullOrEmpty(s))
            {
                return default(T);
            }
            if (encoding == null)
            {
                return default(T);
            }

            XmlSerializer mySerializer = new XmlSerializer(typeof(T));
            // The text is encoded back to bytes and read with the same encoding, so the serializer
            // sees the characters the file yielded.
            using (MemoryStream ms = new MemoryStream(encoding.GetBytes(s)))
            {
                using (StreamReader sr = new StreamReader(ms, encoding))
                {
                    return (T)mySerializer.Deserialize(sr);
                }
            }
        }
    }
}
