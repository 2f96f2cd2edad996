using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;

namespace DorriVik
{
    /// <summary>
    /// Turns the style classes' Color and Font values, which XmlSerializer cannot write, into
    /// serialisable text (colours) and XmlFont objects (fonts), and back.
    /// </summary>
    public static class KnXmlHelper
    {
        /// <summary>
        /// Serialisable form of a Font.
        /// </summary>
        public class XmlFont
        {
            public string FontFamily;
            public GraphicsUnit GraphicsUnit;
            public float Size;
            public FontStyle Style;
        }

        /// <summary>
        /// A known colour is written by name (so Color.Red loads back equal to Color.Red), any
        /// other as "A,R,G,B".
        /// </summary>
        public static string SerializeColor(Color color)
        {
            if (color.IsEmpty)
            {
                return string.Empty;
            }
            if (color.IsKnownColor)
            {
                return color.Name;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Reads what SerializeColor writes ("A,R,G,B", "R,G,B", a colour name or "#RRGGBB").
        /// Empty text gives Color.Empty.
        /// </summary>
        public static Color DeserializeColor(string color)
        {
            if (string.IsNullOrEmpty(color) || color.Trim().Length == 0)
            {
                return Color.Empty;
            }
            color = color.Trim();
            if (color.IndexOf(',') >= 0)
            {
                string[] parts = color.Split(',');
                int[] v = new int[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    v[i] = int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                }
                if (v.Length == 3)
                {
                    return Color.FromArgb(v[0], v[1], v[2]);
                }
                if (v.Length == 4)
                {
                    return Color.FromArgb(v[0], v[1], v[2], v[3]);
                }
                throw new FormatException("Invalid color: " + color);
            }
            return ColorTranslator.FromHtml(color);
        }

        public static XmlFont SerializeFont(Font font)
        {
            if (font == null)
            {
                return null;
            }
            XmlFont xmlFont = new XmlFont();
            xmlFont.FontFamily = font.FontFamily.Name;
            xmlFont.GraphicsUnit = font.Unit;
            xmlFont.Size = font.Size;
            xmlFont.Style = font.Style;
            return xmlFont;
        }

        public static Font DeserializeFont(XmlFont font)
        {
            if (font == null)
            {
                return null;
            }
            return new Font(font.FontFamily, font.Size, font.Style, font.GraphicsUnit);
        }

        /// <summary>
        /// The list is written as the SerializeColor texts joined by ';'.
        /// </summary>
        public static string SerializeColorList(List<Color> colors)
        {
            if (colors == null)
            {
                return string.Empty;
            }
            List<string> texts = new List<string>();
            foreach (Color color in colors)
            {
                texts.Add(SerializeColor(color));
            }
            return string.Join(";", texts.ToArray());
        }

        public static List<Color> DeserializeColorList(string colors)
        {
            List<Color> list = new List<Color>();
            if (string.IsNullOrEmpty(colors))
            {
                return list;
            }
            foreach (string color in colors.Split(';'))
            {
                list.Add(DeserializeColor(color));
            }
            return list;
        }
    }
}
