/*
 * Fixed-layout notice record: a one-character type followed by inline notice text.
 */
using System.Runtime.InteropServices;


namespace ElteRio.TradeApi
{
    /// <summary>
    /// Under default ANSI marshaling noticeType takes one byte, and the text keeps at most 500
    /// characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNTNoticeField
    {
        /// <summary>
        /// 公告类型
        /// </summary>
        public char noticeType;
        /// <summary>
        /// 公告内容
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 501)]
        public string noticeCentent;
    }
}
