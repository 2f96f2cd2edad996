using System;
using System.Drawing;
using System.Globalization;

namespace DorriVik
{
    /// <summary>
    /// Builds the fonts the styles use. Sizes are in pixels: the grid style dialog converts the
    /// FontDialog's point size with size / 3 * 4 before calling GetFont.
    /// </summary>
    public static class KnFontHelper
    {
        /// <summary>
        /// Font of the context menus.
        /// </summary>
        public static Font MenuDefaultFont = GetFont("微软雅黑", "12");

        /// <summary>
        /// font[0] family, font[1] size, then optional "True"/"False" for bold, italic, strikeout
        /// and underline.
        /// </summary>
        public static Font GetFont(params string[] font)
        {
            string name = font.Length > 0 ? font[0] : "微软雅黑";
            float size = font.Length > 1 ? float.Parse(font[1], NumberStyles.Float, CultureInfo.InvariantCulture) : 12f;
            FontStyle style = FontStyle.Regular;
            if (font.Length > 2 && IsTrue(font[2])) style |= FontStyle.Bold;
            if (font.Length > 3 && IsTrue(font[3])) style |= FontStyle.Italic;
            if (font.Length > 4 && IsTrue(font[4])) style |= FontStyle.Strikeout;
            if (font.Length > 5 && IsTrue(font[5])) style |= FontStyle.Underline;
            return new Font(name, size, style, GraphicsUnit.Pixel);
        }

        public static Font GetFont(string name, float size)
        {
            return new Font(name, size, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        public static Font GetFont(string name, float size, bool bold)
        {
            return new Font(name, size, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Size of the text drawn with the font.
        /// </summary>
        public static SizeF CalculateTextSize(Graphics graphics, string text, Font font)
        {
            return graphics.MeasureString(text, font);
        }

        private static bool IsTrue(string value)
        {
            bool result;
            return bool.TryParse(value, out result) && result;
        }
    }
}
