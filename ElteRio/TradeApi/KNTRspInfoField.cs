/*
 * Fixed-layout error record: an integer code followed by a message of at most 80 characters.
 */
using System;
using System.Runtime.InteropServices;


namespace ElteRio.TradeApi
{
	[StructLayout(LayoutKind.Sequential,Pack=1)]
	public struct KNTRspInfoField {
		/// <summary>
		/// 错误代码
		/// </summary>
		public Int32  ErrorID;
		/// <summary>
		/// 错误信息
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=81)]
		public string ErrorMsg;
	}
}
