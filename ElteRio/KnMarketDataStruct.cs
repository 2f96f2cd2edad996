/*
 * Fixed binary layouts for data exchanged with native code, plus one managed-only instrument
 * record. Pack = 1 removes all padding, so each size is the plain sum of its fields, and ByValTStr
 * strings are inline ANSI arrays whose SizeConst includes the terminating null: a 32-byte field
 * holds at most 31 characters and longer text is truncated on the way to native memory. Field
 * order is the wire order, so reordering, resizing or retyping a field shifts every later offset.
 */
using System;
using System.Runtime.InteropServices;

namespace ElteRio
{
    /// <summary>
    /// 105 bytes: a 32-byte instrumentId followed by the same eleven fields, in the same order, as
    /// KNDtSrvRspCandlestickDataField.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvCandlestickDataField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string instrumentId;
        public long tradeDay;
        public long updateTime;
        /// <summary>
        /// unit is a single byte at offset 48, so the doubles after it start at odd offsets, which
        /// Pack = 1 allows.
        /// </summary>
        public byte unit;
        public double open;
        public double close;
        public double high;
        public double low;
        public double uplimit;
        public double downlimit;
        public int volume;
        public int position;
    }

    /// <summary>
    /// 200 bytes: 32 + 32 + 128 + 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvExchangeField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szExchangeName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string tag;
        public long time;
    }

    /// <summary>
    /// 305 bytes of inline strings and two single bytes; yearMonth holds at most 4 characters and
    /// strikePrice at most 9.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvInstrumentField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szProductID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szInstrumentID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string tag;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szInstrumentName;
        public byte productClass;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string yearMonth;
        public byte callOrPut;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string strikePrice;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string underlyingFuturesContractSymbol;
    }

    /// <summary>
    /// 192 bytes: two 32-byte strings and an 8-byte integer time, then doubles and ints in the
    /// order shown.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvMarketDataField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szInstrumentID;
        public long szUpdateTime;
        public double nLastPrice;
        public double nPreSettlementPrice;
        public double nPreClosePrice;
        public double nPreOpenInterest;
        public double nOpenPrice;
        public double nSettlementPrice;
        public double nHighestPrice;
        public double nLowestPrice;
        public double AveragePrice;
        public int Volume;
        public int OpenInterest;
        public double UpperLimitPrice;
        public double LowerLimitPrice;
        public int BidVolume1;
        public double BidPrice1;
        public int AskVolume1;
        public double AskPrice1;
    }

    /// <summary>
    /// 324 bytes; cTradeCurrencyID holds at most 3 characters and szOpenCloseTime at most 63.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvProductField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szExchangeID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szProductID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szProductName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string tag;
        public int nProductClass;
        public int nVolumeMultiple;
        public double dbPriceTick;
        public int nMaxMarketOrderVolume;
        public int nMinMarketOrderVolume;
        public int nMaxLimitOrderVolume;
        public int nMinLimitOrderVolume;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string cTradeCurrencyID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szOpenCloseTime;
    }

    /// <summary>
    /// 54 bytes, with the single bytes type and unit between the 32-byte instrumentId and the
    /// 8-byte times.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvQryCandlestickDataField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string instrumentId;
        public byte type;
        public byte unit;
        public long beginTime;
        public long endTime;
        public int number;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvQryHistoryDataField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string InstrumentID;
        public long StartTime;
        public long EndTime;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvQryHistoryTradeDetailField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string InstrumentID;
    }

    /// <summary>
    /// 73 bytes per row: 8 + 8 + 1 + six doubles of 8 + two ints of 4; CacheBuffer holds arrays of
    /// these rows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvRspCandlestickDataField
    {
        public long tradeDay;
        public long updateTime;
        public byte unit;
        public double open;
        public double close;
        public double high;
        public double low;
        public double uplimit;
        public double downlimit;
        public int volume;
        public int position;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvRspHistoryDataField
    {
        public long dtpTime;
        public double NewPrice;
        public double AvgPrice;
        public int Volume;
        public int Holdings;
    }

    /// <summary>
    /// 57 bytes, ending in the single byte cFlag.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvRtnTradeDetailField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szInstrumentID;
        public long lTime;
        public double dbPrice;
        public int nVolume;
        public int nAddPosition;
        public byte cFlag;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNDtSrvUnsubCandlestickDataField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string instrumentId;
        public byte unit;
    }

    /// <summary>
    /// Managed-only: without StructLayout or MarshalAs its strings are ordinary .NET strings with
    /// no length limit; it carries the product fields of KNDtSrvProductField together with
    /// instrument name, tag, a KNInstrumentFieldType and bindingInstrumentField.
    /// </summary>
    public struct KNInstrumentField
    {
        public string szInstrumentID;
        public string szInstrumentName;
        public string szExchangeID;
        public string szProductID;
        public string szProductName;
        public int nProductClass;
        public int nVolumeMultiple;
        public double dbPriceTick;
        public int nMaxMarketOrderVolume;
        public int nMinMarketOrderVolume;
        public int nMaxLimitOrderVolume;
        public int nMinLimitOrderVolume;
        public string cTradeCurrencyID;
        public string szOpenCloseTime;
        public string tag;
        public KNInstrumentFieldType fieldType;
        public string bindingInstrumentField;
    }

    /// <summary>
    /// 116 bytes: 32 + two 8-byte times + eight doubles + one int.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNMarketDataField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string contractId;
        public long tradeTime;
        public long updateTime;
        public double dbOpenPrice;
        public double dbHighestPrice;
        public double dbLowestPrice;
        public double dbPreSettlementPrice;
        public double dbPreClosePrice;
        public double dbStatementPrice;
        public double dbUpperLimitPrice;
        public double dbLowerLimitPrice;
        public int PreOpenInterest;
    }

    /// <summary>
    /// Each side is a fixed inline array of 64 MarketDepthLevel elements, so reading from native
    /// memory yields arrays of 64; the total size depends on MarketDepthLevel's layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNMarketDepthField
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string exchangeId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string contractId;
        public long updateTime;
        public int bidDepth;
        public int askDepth;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public MarketDepthLevel[] bid;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public MarketDepthLevel[] ask;
    }

    /// <summary>
    /// 132 bytes; address and name are raw 64-byte arrays rather than strings, so callers encode
    /// and decode the text themselves.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KNServerInfomation
    {
        public int nPort;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szAddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szName;
    }
}
