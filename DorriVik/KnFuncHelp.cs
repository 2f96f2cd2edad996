using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;

namespace DorriVik
{
    /// <summary>
    /// Shared helpers: log prefixes, market-data validity and comparisons, price formats, drawing
    /// geometry, direction/side conversions, text and network helpers.
    /// </summary>
    public static class KnFuncHelp
    {
        #region DLL

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassLong(IntPtr hwnd, int nIndex);

        private const int CS_DROPSHADOW = 0x20000;
        private const int GCL_STYLE = (-26);

        #endregion

        /// <summary>
        /// Tolerance of the double comparisons.
        /// </summary>
        private const double Epsilon = 1e-7;

        /// <summary>
        /// Values at or beyond this magnitude are the feed's "no value" placeholders (DBL_MAX).
        /// </summary>
        private const double InvalidLimit = 1e15;

        /// <summary>
        /// Encoding of the XML files written and read by KnFileHelper.
        /// </summary>
        public static Encoding getEncoding
        {
            get { return Encoding.UTF8; }
        }

        /// <summary>
        /// Horizontal UI scale: screen DPI against the 96 DPI the layouts were made for.
        /// </summary>
        public static double scaleUIX
        {
            get { return GetDpi(true) / 96.0; }
        }

        /// <summary>
        /// Vertical UI scale.
        /// </summary>
        public static double scaleUIY
        {
            get { return GetDpi(false) / 96.0; }
        }

        /// <summary>
        /// "[Module] " put before a log line.
        /// </summary>
        public static string GetLogPrefix(string module)
        {
            return "[" + module + "] ";
        }

        /// <summary>
        /// False for NaN, infinity and the no-value placeholders; zero and negative values pass.
        /// </summary>
        public static bool CheckDataValidity(this double data)
        {
            return !double.IsNaN(data) && !double.IsInfinity(data) && Math.Abs(data) < InvalidLimit;
        }

        /// <summary>
        /// False for the int no-value markers (int.MaxValue, int.MinValue).
        /// </summary>
        public static bool CheckDataValidity(this int data)
        {
            return data != int.MaxValue && data != int.MinValue;
        }

        /// <summary>
        /// Looser check: only NaN, infinity and exactly ±double.MaxValue fail.
        /// </summary>
        public static bool CheckDataValidity2(double data)
        {
            return !double.IsNaN(data) && !double.IsInfinity(data) && data != double.MaxValue && data != -double.MaxValue;
        }

        /// <summary>
        /// True when the value is zero within the comparison tolerance.
        /// </summary>
        public static bool CheckDoubleZero(this double data)
        {
            return Math.Abs(data) < Epsilon;
        }

        /// <summary>
        /// The value in the given format, or "--" when it fails CheckDataValidity.
        /// </summary>
        public static string CheckEffectiveData(double data, string format)
        {
            return CheckDataValidity(data) ? data.ToString(format) : "--";
        }

        public static CompareResult CompareDouble(this double value1, double value2)
        {
            double diff = value1 - value2;
            if (Math.Abs(diff) < Epsilon)
            {
                return CompareResult.EQUALITY;
            }
            return diff > 0 ? CompareResult.GT : CompareResult.LT;
        }

        /// <summary>
        /// Every CompareResult1 relation that holds: greater gives GTEQUALITY, less gives
        /// LTEQUALITY, equal gives all three.
        /// </summary>
        public static List<CompareResult1> CompareDoubleInclusive(this double value1, double value2)
        {
            List<CompareResult1> result = new List<CompareResult1>();
            switch (CompareDouble(value1, value2))
            {
                case CompareResult.GT:
                    result.Add(CompareResult1.GTEQUALITY);
                    break;
                case CompareResult.LT:
                    result.Add(CompareResult1.LTEQUALITY);
                    break;
                default:
                    result.Add(CompareResult1.GTEQUALITY);
                    result.Add(CompareResult1.LTEQUALITY);
                    result.Add(CompareResult1.EQUALITY);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Numeric format with as many decimals as the price tick: 1 gives "F0", 0.2 "F1",
        /// 0.005 "F3".
        /// </summary>
        public static string GetPriceFormat(this double priceTick)
        {
            string text = Math.Abs(priceTick).ToString("0.##########", System.Globalization.CultureInfo.InvariantCulture);
            int dot = text.IndexOf('.');
            return "F" + (dot < 0 ? 0 : text.Length - dot - 1);
        }

        #region 几何

        /// <summary>
        /// Distance between (x1, y1) and (x2, y2).
        /// </summary>
        public static double GetLineSpace(int x1, int y1, int x2, int y2)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Whether point lies within space of the line through start and end. distance is the
        /// perpendicular distance; index is 0 when the point projects between start and end, 1
        /// when before start, 2 when beyond end.
        /// </summary>
        public static bool GetPointIsInLine(Point point, Point start, Point end, double space, ref int index, ref double distance)
        {
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            double px = point.X - start.X;
            double py = point.Y - start.Y;
            double length2 = dx * dx + dy * dy;
            if (length2 == 0)
            {
                index = 0;
                distance = Math.Sqrt(px * px + py * py);
                return distance <= space;
            }
            double t = (px * dx + py * dy) / length2;
            index = t < 0 ? 1 : (t > 1 ? 2 : 0);
            distance = Math.Abs(px * dy - py * dx) / Math.Sqrt(length2);
            return distance <= space;
        }

        /// <summary>
        /// Intersection of the segments p1-p2 and p3-p4.
        /// </summary>
        public static bool GetIntersection(Point p1, Point p2, Point p3, Point p4, ref Point point)
        {
            double d1x = p2.X - p1.X, d1y = p2.Y - p1.Y;
            double d2x = p4.X - p3.X, d2y = p4.Y - p3.Y;
            double denominator = d1x * d2y - d1y * d2x;
            if (denominator == 0)
            {
                return false;
            }
            double ex = p3.X - p1.X, ey = p3.Y - p1.Y;
            double t = (ex * d2y - ey * d2x) / denominator;
            double u = (ex * d1y - ey * d1x) / denominator;
            if (t < 0 || t > 1 || u < 0 || u > 1)
            {
                return false;
            }
            point = new Point((int)Math.Round(p1.X + t * d1x), (int)Math.Round(p1.Y + t * d1y));
            return true;
        }

        /// <summary>
        /// Where the ray from start through end leaves the rectangle.
        /// </summary>
        public static bool GetRectLineIntersectionPoint(Rectangle rect, Point start, Point end, ref Point point)
        {
            List<KeyValuePair<double, Point>> hits = GetRectLineHits(rect, start, end);
            bool found = false;
            double best = 0;
            foreach (var hit in hits)
            {
                if (hit.Key > 0 && (!found || hit.Key > best))
                {
                    best = hit.Key;
                    point = hit.Value;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// The two points where the whole line through p1 and p2 crosses the rectangle's edges.
        /// </summary>
        public static bool GetRectLineIntersectionPoint(Rectangle rect, Point p1, Point p2, ref Point point1, ref Point point2)
        {
            List<KeyValuePair<double, Point>> hits = GetRectLineHits(rect, p1, p2);
            if (hits.Count == 0)
            {
                return false;
            }
            hits.Sort((a, b) => a.Key.CompareTo(b.Key));
            point1 = hits[0].Value;
            point2 = hits[hits.Count - 1].Value;
            return true;
        }

        /// <summary>
        /// The first point where the segment start-end crosses the rectangle's edges.
        /// </summary>
        public static bool GetRectSegementLineIntersectionPoint(Rectangle rect, Point start, Point end, ref Point point)
        {
            List<KeyValuePair<double, Point>> hits = GetRectLineHits(rect, start, end);
            bool found = false;
            double best = 0;
            foreach (var hit in hits)
            {
                if (hit.Key >= 0 && hit.Key <= 1 && (!found || hit.Key < best))
                {
                    best = hit.Key;
                    point = hit.Value;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// The point moved inside the rectangle.
        /// </summary>
        public static Point GetRectanglePoint(Point point, Rectangle rect)
        {
            int x = Math.Max(rect.Left, Math.Min(point.X, rect.Right));
            int y = Math.Max(rect.Top, Math.Min(point.Y, rect.Bottom));
            return new Point(x, y);
        }

        public static Point GetScalePoint(Point point)
        {
            return new Point((int)(point.X * scaleUIX), (int)(point.Y * scaleUIY));
        }

        public static Size GetScaleSize(Size size)
        {
            return new Size((int)(size.Width * scaleUIX), (int)(size.Height * scaleUIY));
        }

        /// <summary>
        /// Crossings of the line start + t * (end - start) with the rectangle's four edges, keyed
        /// by t.
        /// </summary>
        private static List<KeyValuePair<double, Point>> GetRectLineHits(Rectangle rect, Point start, Point end)
        {
            List<KeyValuePair<double, Point>> hits = new List<KeyValuePair<double, Point>>();
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            if (dx == 0 && dy == 0)
            {
                return hits;
            }
            if (dx != 0)
            {
                foreach (int x in new[] { rect.Left, rect.Right })
                {
                    double t = (x - start.X) / dx;
                    double y = start.Y + t * dy;
                    if (y >= rect.Top && y <= rect.Bottom)
                    {
                        hits.Add(new KeyValuePair<double, Point>(t, new Point(x, (int)Math.Round(y))));
                    }
                }
            }
            if (dy != 0)
            {
                foreach (int y in new[] { rect.Top, rect.Bottom })
                {
                    double t = (y - start.Y) / dy;
                    double x = start.X + t * dx;
                    if (x >= rect.Left && x <= rect.Right)
                    {
                        hits.Add(new KeyValuePair<double, Point>(t, new Point((int)Math.Round(x), y)));
                    }
                }
            }
            return hits;
        }

        private static float GetDpi(bool x)
        {
            try
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return x ? graphics.DpiX : graphics.DpiY;
                }
            }
            catch (Exception)
            {
                return 96f;
            }
        }

        #endregion

        #region 方向

        /// <summary>
        /// Long (Bull) is Buy, short (Bear) is Sell.
        /// </summary>
        public static KNTDirection GetDirectionBySide(KNTSide side)
        {
            return side == KNTSide.Bull ? KNTDirection.Buy : KNTDirection.Sell;
        }

        /// <summary>
        /// The direction of a position's side, as shown in the confirmation dialog.
        /// </summary>
        public static KNTDirection GetDirectionSide(KNTSide side)
        {
            return GetDirectionBySide(side);
        }

        public static KNTSide GetSideByDirection(KNTDirection direction)
        {
            return direction == KNTDirection.Buy ? KNTSide.Bull : KNTSide.Bear;
        }

        /// <summary>
        /// Reverse of KnEnumReflection.ReflectionHedgeFlag; unknown text gives Speculation.
        /// </summary>
        public static KNTHedgeFlag GetHedgeFlagByHedgeName(string hedgeName)
        {
            foreach (KNTHedgeFlag flag in Enum.GetValues(typeof(KNTHedgeFlag)))
            {
                if (KnEnumReflection.ReflectionHedgeFlag(flag) == hedgeName)
                {
                    return flag;
                }
            }
            return KNTHedgeFlag.Speculation;
        }

        #endregion

        #region 指标

        private const string IndicatorPrefix = "KnIndicator";

        /// <summary>
        /// IndicatorEnum member name to the indicator's short name ("KnIndicatorMA" gives "MA");
        /// empty for names that are not a selectable indicator.
        /// </summary>
        public static string StringToIndicator(string indicatorName)
        {
            if (indicatorName == null || !indicatorName.StartsWith(IndicatorPrefix)
                || indicatorName == IndicatorEnum.KnIndicatorNull.ToString()
                || indicatorName == IndicatorEnum.KnIndicatorCandlestick.ToString())
            {
                return string.Empty;
            }
            return indicatorName.Substring(IndicatorPrefix.Length);
        }

        /// <summary>
        /// Short name back to the IndicatorEnum member name ("MA" gives "KnIndicatorMA").
        /// </summary>
        public static string IndicatorTostring(string indicator)
        {
            return IndicatorPrefix + indicator.Trim().ToUpper();
        }

        #endregion

        #region 文本

        /// <summary>
        /// Makes the text usable as one file or directory name: characters a path cannot hold
        /// become %XX.
        /// </summary>
        public static string EncodeString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            StringBuilder builder = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '%' || c < 32 || "\\/:*?\"<>|".IndexOf(c) >= 0)
                {
                    builder.AppendFormat("%{0:X2}", (int)c);
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// MD5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string UserMd5(string text)
        {
            return Get32MD5(text);
        }

        /// <summary>
        /// MD5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string Get32MD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder builder = new StringBuilder();
                foreach (byte b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// GB2312 code bounds of the pinyin initials A..Z (I, U and V have none).
        /// </summary>
        private static readonly int[] PinyinAreaCode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481, 55290 };

        /// <summary>
        /// Replaces each Chinese character by its pinyin initial (upper case) so names can be
        /// searched by initials; other characters stay.
        /// </summary>
        public static string ConvertChinase(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            Encoding gb2312 = null;
            try
            {
                gb2312 = Encoding.GetEncoding(936);
            }
            catch (Exception)
            {
            }
            StringBuilder builder = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 0x80 || gb2312 == null)
                {
                    builder.Append(c);
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length < 2)
                {
                    builder.Append(c);
                    continue;
                }
                int code = bytes[0] * 256 + bytes[1];
                char initial = c;
                for (int i = 0; i < 26; i++)
                {
                    if (code >= PinyinAreaCode[i] && code < PinyinAreaCode[i + 1])
                    {
                        initial = (char)('A' + i);
                        break;
                    }
                }
                builder.Append(initial);
            }
            return builder.ToString();
        }

        /// <summary>
        /// True for number text such as "12", "-0.5" or "1E-05" (not "NaN" or "∞").
        /// </summary>
        public static bool IsNumeric(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[+-]?\d+(\.\d+)?([eE][+-]?\d+)?$");
        }

        /// <summary>
        /// True when the text holds letters and digits only, the characters of an instrument code
        /// or of pinyin initials (empty text included).
        /// </summary>
        public static bool isLegalNumber(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[A-Za-z0-9]*$");
        }

        /// <summary>
        /// Letter and digit keys (main keyboard and number pad).
        /// </summary>
        public static bool KeyLetter(Keys key)
        {
            return (key >= Keys.A && key <= Keys.Z)
                || (key >= Keys.D0 && key <= Keys.D9)
                || (key >= Keys.NumPad0 && key <= Keys.NumPad9);
        }

        #endregion

        /// <summary>
        /// Exchanges outside mainland China.
        /// </summary>
        public static bool IsForeignExchange(string exchangeID)
        {
            switch ((exchangeID ?? string.Empty).Trim().ToUpper())
            {
                case "SHFE":
                case "DCE":
                case "CZCE":
                case "CFFEX":
                case "INE":
                case "GFEX":
                case "SSE":
                case "SZSE":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Host name to its IPv4 address text; an address or an unresolvable name is returned
        /// unchanged.
        /// </summary>
        public static string DoMain2ip(string host)
        {
            if (string.IsNullOrEmpty(host))
            {
                return host;
            }
            string name = host.TrimEnd('\0').Trim();
            IPAddress address;
            if (IPAddress.TryParse(name, out address))
            {
                return name;
            }
            try
            {
                foreach (IPAddress item in Dns.GetHostAddresses(name))
                {
                    if (item.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return item.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return host;
        }

        /// <summary>
        /// For example skinFlag "1" gives .\Oem\icons_skin1.png.
        /// </summary>
        public static string GetImageExpertPath(string skinFlag)
        {
            return ".\\Oem\\icons_skin" + skinFlag + ".png";
        }

        /// <summary>
        /// ORs CS_DROPSHADOW into the window class style.
        /// </summary>
        public static void SetFormShadow(IntPtr hwnd)
        {
            SetClassLong(hwnd, GCL_STYLE, GetClassLong(hwnd, GCL_STYLE) | CS_DROPSHADOW);
        }
    }
}
