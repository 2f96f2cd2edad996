namespace ElteRio
{
    /// <summary>
    /// Values are the ASCII codes of '0' and '1'.
    /// </summary>
    public enum Direction : byte
    {
        BUY = 48,
        SELL = 49,
    }

    public enum Hedge : byte
    {
        /// <summary>
        /// Values are the ASCII codes of '1', '2' and '3'.
        /// </summary>
        SPECULATION = 49,
        ARBITRAGE = 50,
        HEDGE = 51,
    }

    public enum KNInstrumentFieldType : byte
    {
        Normal = 0,
        Continuous = 1,
        Dominant = 2,
        Combination = 3,
        Stock = 4,
        Option = 5,
    }

    /// <summary>
    /// Values are implicit and sequential, so inserting a member renumbers every member after it.
    /// </summary>
    public enum KnAdapter : int
    {
        UNKNOWNADAPTER = 0,
        ADAPTERCHART,
        ADAPTERTICKMAP,
        ADAPTERHANDICAP,
        ADAPTERMARKETGRID,
        ADAPTEROPTIONAL,
        ADAPTERSIZER,
        ADAPTERTAB,
        ADAPTERTOOLS,
        ADAPTERLOGIN,
        ADAPTERTRADELOGIN,
        ADAPTERFUNDDETAIL,
        ADAPTERORDERINSERT,
        ADAPTERORDERDETAIL,
        ADAPTERPOSITIONORDERDETAIL,
        ADAPTERTRADEDETAIL,
        ADAPTERTRADETOTAL,
        ADAPTERPOSITION,
        ADAPTERCONDITION,
        ADAPTERBOTTOMSTATUS,
        ADAPTERMENU,
        WITHDRAWdEPSIT,
        ADAPTERSTOPLOSS,
        ADAPTERPOINTSET,
        ADAPTERRISKSET,
        ADAPTERHISSETTLEMENT,
        ADAPTERMODIFYPWS,
        ADAPTERSETTLEMENT,
        ADAPTERPRODUCTSHORTCUT,
        ADAPTERPRODUCTDEFAULTVOLUME,
        ADAPTERSYSTEMPARAMS,
        ADAPTERRISKBOOK,
        ADAPTERPRODUCTPARAM,
        ADAPTERSTOPLOSSCONFIRM,
        ADAPTERKEYBOARD,
        ADAPTERDRAWLINE,
        ADAPTERSETGRID,
        ADAPTERDISCONNECT,
        ADAPTERFLATSELECT,
        ADAPTERNOTICECOENTNT,
        ADAPTERMAINFORM,
        ADAPTERABOUT,
        ADAPTERAFTERWARDSTIP,
        ADAPTERSETCONDITION,
        ADAPTERRISKCONDITIONTIP,
        ADAPTERMULTIVIEW,
        ADAPTERMULTIVIEWTOOLS,
        /// <summary>
        /// Targets named by the intraday chart (KNTickMap); nothing registers them yet, so
        /// messages to them are dropped.
        /// </summary>
        KnEventBus,
        EventTickMark,
        /// <summary>
        /// Target of the tool bars' list-panel messages (KnTools, MultiViewTools); nothing
        /// registers it yet, so messages to it are dropped.
        /// </summary>
        ADAPTERPOSICOM,
        /// <summary>
        /// History trades and orders of an instrument, asked for by the split windows
        /// (KNMultiWindow) when a chart becomes active; nothing registers it yet, so the request is
        /// dropped.
        /// </summary>
        ADAPTERHISTORYDEALCONSIGN,
        /// <summary>
        /// The expanded market panel (K-line box, trend menu, portable order book) that the tab
        /// strip (KNTabControl) tells about tab switches; nothing registers it yet, so messages to
        /// it are dropped.
        /// </summary>
        ADAPTEREXPAND,
    }

    public enum KnDataMessage : int
    {
        /// <summary>
        /// WM_USER is 1024 while the other members count up from 0, so SUBFUNDDETAIL and the rest
        /// do not follow WM_USER.
        /// </summary>
        WM_USER = 1024,
        SUBFUNDDETAIL = 0,
        RTIMEMARKET,
        ORDERDETAIL,
        TRADETOTAL,
        TRADEDETAIL,
        POSITIONTOTAL,
        STATISTICS,
        OPERLOGIN,
        SUBLOGIN,
        SUBLOGOUT,
        SUBLOGINSTATUS,
        DISCONNECT,
        CONNECTED,
        MDCONNECTED,
        MDDISCONNECT,
        INVESTOR,
        INSTRUMENT,
        EXCHANGE,
        ORDERACTION,
        COMBPOSITION,
        MONITORRIGHT,
        ORGACCOUNT,
        SUBCHANGEOWNER,
        EXCHANGESTATUS,
        SUBTRANSFER,
        RESETSUBPASSWORD,
        EDITSUBPASSWORD,
        SUBSETTLEMENT,
        CONFIRMSETTLEMENTINFO,
        SETTLEMENTCONFIRM,
        CONFIRMSETTLEMENT,
        AVAILABLEOPENVOLUME,
        RSPSUBACCOUNTFUDN,
        NOTICE,
        SUBACOUNTINFOCHANGE,
        CONTRACTBANK,
        EXCHANGERATE,
        TRANSFERRATE,
        WITHDRAWAL,
        MONITORLINE,
        LOGINCONNECT,
        LOGINDISCONNECT,
        MARKETSERVER,
        TRADESERVER,
        PRODUCT,
        TICKHISTORYDATA,
        CANDLESTICKDATA,
        CANDLESTICKHISTORYDATA,
        MARKETTRADEDETAIL,
        MARKETTRADEHISTORYDETAIL,
        DEPTHMARKET,
        BASEMARKET,
    }
}
