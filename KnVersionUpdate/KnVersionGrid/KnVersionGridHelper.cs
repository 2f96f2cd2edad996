/*
 * Static lookup for the three grid columns, used by both the title bar and every row so that they
 * lay out identical columns; names other than Content, Version and Status get width 0 and empty
 * text.
 */
using System;

namespace KnVersionUpdate.KnVersionGrid
{
    public class KnVersionGridHelper
    {
        /// <summary>
        /// 获取列宽
        /// </summary>
        public static float GetColumnWidth(int width, string columnName)
        {
            // The fractions add up to 1, so the three columns span the full width: 500 pixels
            // splits into 300, 125 and 75.
            switch (columnName)
            {
                case "Content":
                    return width * 0.6f;
                case "Version":
                    return width * 0.25f;
                case "Status":
                    return width * 0.15f;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// 获取列显示文本
        /// </summary>
        public static string GetColumnText(string columnName)
        {
            switch (columnName)
            {
                case "Content":
                    return "升级内容";
                case "Version":
                    return "版本";
                case "Status":
                    return "状态";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 获取显示版本文本
        /// </summary>
        public static string GetVersionText(string version)
        {
            return string.Format("检测到有新的版本 {0}", version);
        }
    }
}
