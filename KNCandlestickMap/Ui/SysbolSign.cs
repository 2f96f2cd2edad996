/*
 * Plain data for one symbol in KnSysbolTools: its type, tooltip text, colors, hit-and-draw
 * rectangle, the side value passed to drawing, and the current hover flag.
 */
namespace KNCandlestickMap.Ui
{
    using DorriVik.KnCandlestick;
    using System.Drawing;

    public class SysbolSign
    {
        public string name { get; set; }

        public SysbolToolType type { get; set; }

        public string text { get; set; }

        public Rectangle rectangle { get; set; }

        public int side { get; set; }

        public Color foreColor { get; set; }

        public Color lineColor { get; set; }

        public bool isSelected { get; set; }

        public SysbolSign()
        {
        }
    }
}
