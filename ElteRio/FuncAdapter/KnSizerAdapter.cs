/*
 * Connects the exchange selector bar to exchange data and to the market grid. Start subscribes to
 * incoming exchange info and announces each exchange once through OnReceiveExhcangeData,
 * deduplicated by ID. It then replays the last cached selection and scroll messages, selects the
 * first known exchange and tells the market grid to switch to it. SendMessage validates each
 * message's parameters, caches those of four message kinds so Start can reapply them, and raises
 * the matching event. Dispose removes the subscription that Start added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxveZa;
using DorriVik.BravaTor;
using System.Windows.Forms;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnSizerAdapter : KnIAdapter
    {
        /// <summary>
        /// IDs of exchanges already raised. The list is never cleared in this class, so an exchange
        /// is announced at most once per adapter instance, even across repeated Start calls.
        /// </summary>
        private List<string> receiveExchangeData = new List<string>();
        
        /// <summary>
        /// This field and the next three hold the last accepted params of SETSIZERSELECTED,
        /// SETSIZERALLSELECTED, SETSCROLLVALUE and SETSCROLLWIDTHVALID. Each stays null until its
        /// message first passes validation, and Start replays whichever are set.
        /// </summary>
        private object[] selectedSizerParams = null;

        private object[] selectedAllSizerParams = null;

        private object[] setScrollValueParams = null;

        private object[] setScrollValidParams = null;

        /// <summary>
        /// 响应类型
        /// </summary>
        private KnAdapter adapterType = KnAdapter.ADAPTERSIZER;

        /// <summary>
        /// Kept so that Dispose can remove the same delegate instance that Start added.
        /// </summary>
        private KnReceiveData.ReceiveExchangeInfo onReceiveExchangeInfo = null;

        public delegate void ReceiveExhcangeData(KNDtSrvExchangeField data);
        /// <summary>
        /// 响应交易所数据
        /// </summary>
        public event ReceiveExhcangeData OnReceiveExhcangeData;

        public delegate void ReceiveSizerType(ExchangeSizerType type);
        /// <summary>
        /// 收到交易锁类型通知
        /// </summary>
        public event ReceiveSizerType OnReceiveSizerType;

        public delegate void SetSizerChange(string name, bool selected, bool needRefresh);
        /// <summary>
        /// 设置交易所选项状态
        /// </summary>
        public event SetSizerChange OnSetSizerChange;

        public delegate void SetSizerAllSelectedChange(bool selected);
        /// <summary>
        /// 设置交易所品种的所有项选中状态
        /// </summary>
        public event SetSizerAllSelectedChange OnSetSizerAllSelectedChange;

        public delegate void SetScrollValue(float value);
        /// <summary>
        /// 设置滚动条的滑块值
        /// </summary>
        public event SetScrollValue OnSetScrollValue;

        public delegate void SetWidthValid(float valid, float width);
        /// <summary>
        /// 设置滚动条值
        /// </summary>
        public event SetWidthValid OnSetWidthValid;

        public delegate void SetSizerStyle(KnSizerToolStyle sizerStyle);
        /// <summary>
        /// 设置交易所菜单样式事件
        /// </summary>
        public event SetSizerStyle OnSetSizerStyle;

        public delegate void SetScrollBarVisible(bool visible);
        /// <summary>
        /// 设置交易所顶部菜单栏魔动条的显示状态事件
        /// </summary>
        public event SetScrollBarVisible OnSetScrollBarVisible;

        public delegate void SetProductSizerVisible(bool visible);
        /// <summary>
        /// 设置品种菜单的显示状态
        /// </summary>
        public event SetProductSizerVisible OnSetProductSizerVisible;
        public void Start()
        {
            // The subscription is made before the current list is read. If the same exchange
            // arrives both from the list and from the event, the ID list stops it being raised
            // twice.
            onReceiveExchangeInfo = new KnReceiveData.ReceiveExchangeInfo(KnReceiveData_OnReceiveExchangeInfo);
            KnReceiveData.OnReceiveExchangeInfo += onReceiveExchangeInfo;
            List<KNDtSrvExchangeField> list = KnDataCenter.GetAllExchangeInfo();
            foreach (KNDtSrvExchangeField data in list)
            {
                // An ID is recorded even when no handler is attached. An exchange seen before the
                // view subscribes is therefore never announced to the view later.
                if (receiveExchangeData.Contains(data.szExchangeID))
                {
                    continue;
                }
                if (OnReceiveExhcangeData != null)
                {
                    OnReceiveExhcangeData(data);
                }
                receiveExchangeData.Add(data.szExchangeID);
            }            
            // Unlike exchanges, the combination type is not deduplicated. It is raised on every
            // Start and every exchange-info batch while combination instruments exist.
            if (KnDataCenter.HasCombinationInstrument() && OnReceiveSizerType != null)
            {
                OnReceiveSizerType(ExchangeSizerType.Combine);
            }
            //重启时修改选项列表
            if (selectedSizerParams != null)
            {
                // Replays run in a fixed order: single selection, select-all, scroll value, then
                // scroll width. Each replay goes through SendMessage again, so it is re-validated
                // and re-cached.
                SendMessage(KnOperMessage.SETSIZERSELECTED,selectedSizerParams);
            }
            if (selectedAllSizerParams != null)
            {
                SendMessage(KnOperMessage.SETSIZERALLSELECTED,selectedAllSizerParams);
            }
            if (setScrollValueParams != null)
            {
                SendMessage(KnOperMessage.SETSCROLLVALUE,setScrollValueParams);
            }
            if (setScrollValidParams != null)
            {
                SendMessage(KnOperMessage.SETSCROLLWIDTHVALID, setScrollValidParams);
            }

            // When at least one exchange exists, the first one in the data center's list becomes
            // selected. This runs after the replays, so it is the last selection sent, and it
            // overwrites selectedSizerParams with {firstID, true, true}.
            if (list.Count != 0)
            {
                // Market instruments are cleared first. The grid then receives CHANGEEXCHANGE for
                // the same ID, then SETMODESUBSCRIPTION, then CUTMARKETROW0.
                KnDataCenter.ClearMarketInstrument();
                SendMessage(KnOperMessage.SETSIZERSELECTED, list[0].szExchangeID, true, true);
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGEEXCHANGE, list[0].szExchangeID, true);

                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMODESUBSCRIPTION);

                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETROW0);
            } 
        }

        /// <summary>
        /// 接受交易所信息的代理方法
        /// </summary>
        /// <param name="data">交易所信息</param>
        /// <param name="requestID"></param>
        private void KnReceiveData_OnReceiveExchangeInfo(KNDtSrvExchangeField[] data,int requestID)
        {
            // Uses the same dedupe as Start: each new exchange ID is raised once and then
            // recorded.
            foreach (var item in data)
            {
                if (receiveExchangeData.Contains(item.szExchangeID))
                {
                    continue;
                }
                if (OnReceiveExhcangeData != null)
                {
                    OnReceiveExhcangeData(item);
                }
                receiveExchangeData.Add(item.szExchangeID);
            }
            if (KnDataCenter.HasCombinationInstrument() && OnReceiveSizerType != null)
            {
                OnReceiveSizerType(ExchangeSizerType.Combine);
            }
        }

        public KnAdapter GetAdapterType()
        {
            return adapterType;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            bool selected = false;
            // Unlisted messages are ignored. Each case logs an error and returns when parsing
            // fails. Params are cached only after validation, and they are cached even when no
            // handler is attached, so Start can replay them later.
            switch (message)
            {
                case KnOperMessage.SETSIZERSELECTED:
                    selected = false;
                    bool refreshable = false;
                    // Expects {name, selected, refresh} with at least three items, since only
                    // emptiness is checked before indexing. The flags are parsed from ToString, so
                    // both bool values and strings such as "false" are accepted. Example: {"A",
                    // true, false} yields "True" and "False", which parse to true and false.
                    if (sendParams.Count() == 0||
                        !bool.TryParse(sendParams[1].ToString(), out selected)||
                        !bool.TryParse(sendParams[2].ToString(), out refreshable))
                    {
                        IxveZa.Write(IxveZaEnum.ERROR,"[SizerAdapter] 设置交易所tab选中状态错误:{0}", sendParams);
                        return;
                    }
                    selectedSizerParams = sendParams;
                    if (OnSetSizerChange == null)
                    {
                        return;
                    }
                    OnSetSizerChange(sendParams[0].ToString(), selected, refreshable);
                    break;
                case KnOperMessage.SETSIZERALLSELECTED:
                    selected = false;
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[0].ToString(), out selected))
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[SizerAdapter] 设置所有交易所tab选中状态错误 :{0} ",sendParams);
                        return;
                    }

                    selectedAllSizerParams = sendParams;

                    if (OnSetSizerAllSelectedChange == null)
                    {
                        return;
                    }

                    OnSetSizerAllSelectedChange(selected);
                    break;
                case KnOperMessage.SETSCROLLVALUE:
                    float value = 0f;
                    // Index 0 is parsed as a float from its ToString using the current culture, so
                    // 0.5f and "0.5" both give 0.5.
                    if (sendParams.Count() == 0||
                        !float.TryParse(sendParams[0].ToString(),out value))
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[SizerAdapter] 设置滚动条参数错误:{0}", sendParams);
                        return;
                    }

                    setScrollValueParams = sendParams;

                    if (OnSetScrollValue == null)
                    {
                        return;
                    }

                    OnSetScrollValue(value);
                    break;
                case KnOperMessage.SETSCROLLWIDTHVALID:
                    float visibleWidth = 0;
                    float width = 0;
                    // Expects {visibleWidth, width}. After parsing, the handler receives index 1
                    // first and index 0 second. Example: {200, 800} raises OnSetWidthValid(800,
                    // 200).
                    if (sendParams.Count() == 0 ||
                        !float.TryParse(sendParams[0].ToString(), out visibleWidth) ||
                        !float.TryParse(sendParams[1].ToString(), out width))
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[SizerAdapter] 可视区与总宽度的比值来设置滚动条的滑块占比例错误:{0}", sendParams);
                        return;
                    }

                    setScrollValidParams = sendParams;

                    if (OnSetWidthValid == null)
                    {
                        return;
                    }

                    OnSetWidthValid(width, visibleWidth);
                    break;
                case KnOperMessage.SETSIZERSTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "[SizerAdapter] 设置sizer样式错误:{0}", sendParams);
                        return;
                    }

                    // A non-empty array must carry a KnSizerToolStyle at index 0, because it is
                    // cast directly. The style is not cached, so Start does not reapply it.
                    KnSizerToolStyle style = (KnSizerToolStyle)sendParams[0];
                    if (OnSetSizerStyle == null)
                    {
                        return;
                    }
                    OnSetSizerStyle(style);
                    break;
                case KnOperMessage.SETSIZERSCROLLBARVISIBLE:
                    // Scroll-bar visibility and product-sizer visibility are validated like the
                    // flags above but are not cached, so Start does not replay them.
                    bool visible = false;
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[0].ToString(),out visible))
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "设置sizer交易所栏滚动条的显示状态出错 :{0}", sendParams);
                        return;
                    }
                    if (OnSetScrollBarVisible == null)
                    {
                        return;
                    }
                    OnSetScrollBarVisible(visible);
                    break;
                case KnOperMessage.SETPRODUCTSIZERVISIBLE:
                    bool productVisible = false;
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[0].ToString(), out productVisible))
                    {
                        IxveZa.Write(IxveZaEnum.ERROR, "设置sizer品种筛选器的显示状态出错 :{0}", sendParams);
                        return;
                    }
                    if (OnSetProductSizerVisible == null)
                    {
                        return;
                    }
                    OnSetProductSizerVisible(productVisible);
                    break;
            }   
        }

        public void Dispose()
        {
            // If Start never ran, the field is null, and removing a null delegate leaves the event
            // unchanged.
            KnReceiveData.OnReceiveExchangeInfo -= onReceiveExchangeInfo;
        }
    }
}
