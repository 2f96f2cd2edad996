/*
 * Reads how long the user has been idle through the Win32 GetLastInputInfo call, and defines a
 * serializable record of window layout: lock time, size, location and maximized flag.
 * GetLastInputTime needs no setup beforehand because it fills and sizes its own structure.
 */
using System;
using System.Runtime.InteropServices;
using TorriBex.KnMessageBox;
using DorriVik;
using ElteRio;
using DorriVik.BravaTor;
using System.Drawing;
using IxveZa;

namespace KNClient
{
    class KnClientHelper
    {
        #region API调用

        /// <summary>
        /// Mirrors the Win32 LASTINPUTINFO layout; sequential layout and 32-bit unsigned
        /// marshalling keep the field order and sizes that user32 expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public Int32 cbSize;
            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;
            public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }
        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref Point lpPoint);

        #endregion

        /// <summary>
        /// Returns whole seconds since the last keyboard or mouse input, from the current tick
        /// count minus the tick Windows recorded; e.g. TickCount 125000 and dwTime 120000 give 5000
        /// ms, returned as 5.
        /// </summary>
        public static int GetLastInputTime()
        {
            int intReturn = 0;
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();
            // The Win32 call requires cbSize to hold the structure size before it is made.
            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);
            vLastInputInfo.dwTime = 0;
            int intTick = System.Environment.TickCount;

            if (GetLastInputInfo(ref vLastInputInfo))
            {
                uint intLastInputTick = vLastInputInfo.dwTime;
                // int minus uint is evaluated as long in C#, so the subtraction itself cannot
                // overflow before the cast.
                intReturn = (int)(intTick - intLastInputTick);
            }

            // A failed call or a non-positive difference yields 0; integer division drops the
            // remainder, so 1999 ms becomes 1.
            return intReturn > 0 ? intReturn / 1000 : 0;
        }

        /// <summary>
        /// Writes eight fixed default settings, passing the layout file path resource and the
        /// "System" section to every call.
        /// </summary>
        private void WriteConfigIni()
        {
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "SoftName", "Candliestick", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "Version", "1.2.3", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "LockTime", "10", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "Width", "1000", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "Height", "500", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "IsMax", "1", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "X", "100", "System");
            KnFileHelper.WriteIniValue(Properties.Resources.LayoutFilePath, "Y", "100", "System");
        }
    }


    /// <summary>
    /// 布局本地缓存数据信息
    /// </summary>
    [Serializable]
    public class KnLayoutInfo
    {
        public int LockTime = 0;

        /// <summary>
        /// Starts at 1 by 1 rather than an empty size.
        /// </summary>
        public Size FormSize = new Size(1, 1);

        public Point FormLocation = new Point(0, 0);

        public Boolean MaxStatus = false;
    }
}
