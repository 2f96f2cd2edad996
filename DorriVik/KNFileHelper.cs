/*
 * Static helpers that read and write INI values through the Windows profile API, turn objects to
 * and from XML files with XmlSerializer, and cut rectangular regions out of image files. INI calls
 * encode section, key and value to bytes with the chosen encoding before passing them to kernel32,
 * so reads must use the encoding the writes used. Deserializing goes file text, then re-encoded
 * bytes, then a reader, then the serializer. The overloads without an encoding take theirs from
 * KnFuncHelp.getEncoding.
 */
using DorriVik.BravaTor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik
{
    public static class KnFileHelper
    {
        /// <summary>
        /// Byte-array signature: section, key and value reach the ANSI entry point as raw bytes in
        /// whatever encoding GetBytes produced.
        /// </summary>
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(byte[] section, byte[] key, byte[] val, string filePath);

        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(byte[] section, byte[] key, byte[] def, byte[] retVal, int size, string filePath);

        /// <summary>
        /// String signature, used by ReadSections so that a null section and key can be passed to
        /// ask for every section name.
        /// </summary>
        [DllImport("kernel32")]
        static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, byte[] lpReturnedString, uint nSize, string lpFileName);


        public static bool VerifyFilePath(string filePath)
        {
            return File.Exists(filePath);
        }

        public static bool VerifyDirectoryPath(string filePath)
        {
            return Directory.Exists(filePath);
        }
        /// <summary>
        /// 读ini文件Value
        /// </summary>
        /// <param name="filePath">包含文件的完整路径</param>
        /// <param name="key">键名</param>
        /// <param name="section">节Default</param>
        /// <param name="enCode">uft-8</param>
        /// <returns>键值</returns>
        public static string ReadIniValue(string filePath, string key, string section = "Default", string enCode = "utf-8")
        {
            // The reply goes into a fixed 100-byte buffer, and the empty default makes a missing
            // key come back as an empty string.
            var value = new byte[100];
            GetPrivateProfileString(GetBytes(section, enCode), GetBytes(key, enCode), GetBytes("", enCode), value, value.Length, filePath);
            // All 100 bytes are decoded, so trailing NULs are trimmed before whitespace. Example:
            // a stored value abc decodes to abc plus 97 NULs, which becomes abc.
            return Encoding.GetEncoding(enCode).GetString(value, 0, 100).TrimEnd('\0').Trim();
        }

        /// <summary>
        /// 读取文件，反序列化成对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="path">文件路径</param>
        /// <returns>返回对象类型</returns>
        public static T XmlDeserializeFromFile<T>(string path)
        {
            // Any exception from reading, decoding or deserializing is swallowed. Callers get
            // default(T) for a missing, malformed or empty file alike.
            try
            {
                var obj = XmlDeserializeFromFile<T>(path, KnFuncHelp.getEncoding);
                if (obj == null)
                {
                    return default(T);
                }
                return obj;
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        
        public static T XmlDeserializeFromFile<T>(string path, Encoding encoding)
        {
            if (string.IsNullOrEmpty(path))
            {
                return default(T);
            }
            if (encoding == null)
            {
                return default(T);
            }
            // The whole file is decoded to a string first, then re-encoded with the same encoding
            // in XmlDeserialize.
            string file = File.ReadAllText(path, encoding);
            return XmlDeserialize<T>(file, encoding);
        }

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
            using (MemoryStream ms = new MemoryStream(encoding.GetBytes(s)))
            {
                using (StreamReader sr = new StreamReader(ms, encoding))
                {
                    // Malformed XML or a root that does not match T throws here. Only the
                    // single-argument file overload catches it.
                    return (T)mySerializer.Deserialize(sr);
                }
            }
        }


        public static void XmlSerializeToFile(object o, string path)
        {
            XmlSerializeToFile(o, path, KnFuncHelp.getEncoding);
        }

        public static void XmlSerializeToFile(object o, string path, Encoding encoding)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // FileMode.Create truncates any existing file before the null object and encoding
            // checks run, so such a call leaves an empty file behind.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                XmlSerializeInternal(fs, o, encoding);
            }
        }

        private static void XmlSerializeInternal(Stream stream, object o, Encoding encoding)
        {
            if (o == null)
                return;


            if (encoding == null)
                return;
            // The serializer is built from the runtime type of o, so a derived object is written
            // using its own type's mapping.
            XmlSerializer serializer = new XmlSerializer(o.GetType());
            XmlWriterSettings settings = new XmlWriterSettings();
            // Output is indented with four spaces and CRLF line breaks, and the writer encodes
            // with the given encoding.
            settings.Indent = true;
            settings.NewLineChars = "\r\n";
            settings.Encoding = encoding;
            settings.IndentChars = ("    ");

            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, o);
                writer.Close();
            }
        }
        /// <summary>
        /// 写入Key键
        /// </summary>
        /// <param name="filePath">包含文件的完整路径</param>
        /// <param name="key">键名</param>
        /// <param name="value">值</param>
        /// <param name="section">节</param>
        /// <param name="enCode">uft-8</param>
        public static void WriteIniValue(string filePath, string key, string value, string section = "Default", string enCode = "utf-8")
        {
            // A null value is passed as a null pointer, which the profile API treats as deleting
            // the key.
            WritePrivateProfileString(GetBytes(section, enCode), GetBytes(key, enCode), GetBytes(value, enCode), filePath);
        }

        private static XmlElement GetXmlNode(XmlDocument xmlDoc, string name, string value)
        {
            var em = xmlDoc.CreateElement(name);
            em.InnerText = value;
            return em;
        }

        /// <summary>
        /// 字符串转字节码
        /// </summary>
        private static byte[] GetBytes(string value, string enCode)
        {
            // A null string maps to a null array, which marshals as a null pointer.
            return value == null ? null : Encoding.GetEncoding(enCode).GetBytes(value);
        }

        /// <summary>
        /// 提取所有区块名。
        /// </summary>
        /// <param name="filePath">ini文件路径</param>
        /// <param name="enCode">uft-8</param>
        /// <returns>返回提取到的区块名，若没有提取到任何区块名则返回一个长度为0的列表。</returns>
        public static List<string> ReadSections(string filePath, string enCode = "utf-8")
        {
            var lists = new List<string>();
            // Section names arrive as NUL-separated strings, and num is the count of bytes copied,
            // not counting the final terminator.
            var bytes = new byte[65536];
            uint num = GetPrivateProfileString(null, null, null, bytes, (uint)bytes.Length, filePath);
            int tmp = 0;
            // Each NUL ends a name: bytes from tmp up to i are decoded and tmp moves past the NUL.
            // Example: A\0BC\0 with num 5 gives A from bytes 0..0 and BC from bytes 2..3.
            for (int i = 0; i < num; i++)
            {
                if (bytes[i] == '\0')
                {
                    lists.Add(Encoding.GetEncoding(enCode).GetString(bytes, tmp, i - tmp));
                    tmp = i + 1;
                }
            }
            return lists;
        }

        /// <summary>
        /// Copies the region of the given size at location in the source image into a new bitmap of
        /// that size, placed at its top-left. Pixels the drawing does not cover stay transparent.
        /// </summary>
        public static Image GetImageBuyLocation(string path, Point location, Size size)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            Image img;
            using (FileStream fs = File.OpenRead(path)) //OpenRead
            {
                int filelength = 0;
                // Image.FromStream needs its stream for the image's lifetime, so the bytes are
                // copied into a MemoryStream that outlives the file handle.
                filelength = (int)fs.Length; //获得文件长度 
                Byte[] image = new Byte[filelength]; //建立一个字节数组 
                fs.Read(image, 0, filelength); //按字节流读取 
                img = Image.FromStream(new MemoryStream(image));
                fs.Close();
            }

            Bitmap bmp = new Bitmap(size.Width, size.Height);
            var dg = Graphics.FromImage(bmp);
            dg.Clear(Color.Transparent);
            // The source rectangle maps one to one onto the destination in pixels, with no
            // scaling. Example: location (10,20) and size 32x32 copy source columns 10..41 and
            // rows 20..51.
            dg.DrawImage(img, new Rectangle(new Point(0, 0), size), new Rectangle(location, size), GraphicsUnit.Pixel);
            return bmp;


        }
        /// <summary>
        /// Lazy iterator: nothing runs, not even the file check, until enumeration starts. Each
        /// layout yields its iName paired with a new cropped bitmap, and all crops come from the
        /// one decoded image.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, Image>> GetImageBuyLocationBatch(string path, KnImageLayout[] knImageLayout)
        {
            if (!File.Exists(path))
            {

                yield break;
            }
            Image img = null;
            using (FileStream fs = File.OpenRead(path)) //OpenRead
            {
                int filelength = 0;
                filelength = (int)fs.Length; //获得文件长度 
                Byte[] image = new Byte[filelength]; //建立一个字节数组 
                fs.Read(image, 0, filelength); //按字节流读取 
                // The file is decoded once here and shared by every layout in the loop below.
                img = Image.FromStream(new MemoryStream(image));
                fs.Close();
                image = null;
            }
            if (img == null)
                yield break;
            foreach (var layout in knImageLayout)
            {
                var location = layout.location();
                var size = layout.size();
                Bitmap bmp = new Bitmap(size.Width, size.Height);
                var dg = Graphics.FromImage(bmp);
                dg.Clear(Color.Transparent);
                dg.DrawImage(img, new Rectangle(new Point(0, 0), size), new Rectangle(location, size), GraphicsUnit.Pixel);
                yield return new KeyValuePair<string, Image>(layout.iName, bmp);
            }

        }
    }


}
