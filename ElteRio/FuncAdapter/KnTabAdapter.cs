/*
 * Tracks which tab is active and forwards tab commands to the tab view. SendMessage validates
 * parameters, caches the last accepted params of five message kinds, and raises the matching
 * event. Start replays those cached messages. Selecting a tab goes through SetActivateTab, which
 * moves the old name into lastActivateTab. ApplyNewTabName then subscribes data for the new tab
 * and releases data held for the previous one, using the instruments and GUIDs reported by the
 * tick, chart, optional and handicap adapters. GetAssignData exposes the current, previous and
 * last grid tab names.
 */
using DorriVik.BravaTor;
using IxveZa;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnTabAdapter : KnIAdapter
    {
        public delegate void AppendControl(int type,object control,string joinTab);

        public event AppendControl OnAppendControl;

        public delegate void RequestSelectedTabIndex(int index);
        public event RequestSelectedTabIndex OnRequestSelectedTabIndex;

        public delegate void SetTabSelected(string name, bool isSelected);
        /// <summary>
        /// 设置Tab选中状态
        /// </summary>
        public event SetTabSelected OnSetTabSelected;

        public delegate void SetBackTabSelected(string name, bool isSelected);
        /// <summary>
        /// 只背景颜色改变的方法，无实现其他关联操作
        /// </summary>
        public event SetBackTabSelected OnSetBackTabSelected;

        public delegate void SetAllTabSelected(bool isSelected);
        /// <summary>
        /// 设置tab所有项选中状态
        /// </summary>
        public event SetAllTabSelected OnSetAllTabSelected;

        public delegate void SetTabStyle(KnTabStyle tabStyle);
        /// <summary>
        /// 设置tab样式事件
        /// </summary>
        public event SetTabStyle OnSetTabStyle;

        /// <summary>
        /// 设置盘口显示状态行为
        /// </summary>
        /// <param name="visible"></param>
        public delegate void SetHandicapVisible(bool visible);

        public event SetHandicapVisible OnSetHandicapVisible;

        /// <summary>
        /// 设置交易面板显示封禁行为
        /// </summary>
        /// <param name="visible"></param>
        public delegate void SetTradeVisible(bool visible);

        public event SetTradeVisible OnSetTradeVisible;

        /// <summary>
        /// 设置交易所菜单行为
        /// </summary>
        /// <param name="visible"></param>
        public delegate void SetProductSizerVisible(bool visible);

        public event SetProductSizerVisible OnSetProductSizerVisible;

        /// <summary>
        /// 前一次激活的Tab
        /// </summary>
        private string activateTab = string.Empty;

        /// <summary>
        /// Changed only through SetLastActivateGridTab; nothing else in this class writes it.
        /// </summary>
        private string lastActivateGridTab = string.Empty;

        /// <summary>
        /// 上一次激活的Tab
        /// </summary>
        private string lastActivateTab = string.Empty;

        /// <summary>
        /// This field and the next four hold the last accepted params for APPENDCONTROL,
        /// SETTABSELECTED, SETALLTABSELECTED, SETTABSTYLE and SETHANDICAPVISIBLE. Each stays null
        /// until that message passes validation.
        /// </summary>
        private object[] appendControlParams = null;

        private object[] setTableSelectedParams = null;

        private object[] setAllTableSelectedParams = null;

        private object[] setTableStyleParams = null;

        private object[] setHandicapVisibleParams = null;
        #region 对外
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERTAB;
        }

        public string GetActivateTab()
        {
            return activateTab;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Returns one of the stored tab-name strings. Any other message yields null.
            if (message == KnOperMessage.GETSELECTEDTAB)
            {
                return activateTab;
            }
            else if (message == KnOperMessage.GETLASTSELECTGRID)
            { 
                return lastActivateGridTab;
            }
            else if (message == KnOperMessage.GETLASTSELECTTAB)
            {
                return lastActivateTab;
            }
            else
                return null;
        }

        /// <summary>
        /// Re-selecting the active tab returns early, so neither lastActivateTab nor any
        /// subscription changes. Example: with "Market" active, selecting "Tick" sets
        /// lastActivateTab to "Market" and activateTab to "Tick". ApplyNewTabName then adds the
        /// tick instrument and clears the market instruments.
        /// </summary>
        public void SetActivateTab(string _activateTab)
        {
            if (activateTab == _activateTab)
            {
                return;
            }
            // Must run before ApplyNewTabName, which decides what to release by reading
            // lastActivateTab.
            lastActivateTab = activateTab;

            activateTab = _activateTab;

            ApplyNewTabName(_activateTab);
        }

        public void SetLastActivateGridTab(string _lastActivateGridTab)
        {
            this.lastActivateGridTab = _lastActivateGridTab;
        }

        public string GetLastActivateGridTab()
        {
            return lastActivateGridTab;
        }

        public string GetLastActivateTab()
        {
            return lastActivateTab;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.APPENDCONTROL:
                    int type = 0;

                    // Expects {type, control, joinTab}. Type must parse as an int from its
                    // ToString, the control is passed through unchanged, and joinTab is converted
                    // with ToString.
                    if (sendParams.Count() == 0 ||
                        !int.TryParse(sendParams[0].ToString(), out type))
                    {
                        IxveZa.Write( IxveZaEnum.WARNING,"[TabAdapter] Tab容器添加控件时参数错误 :{0}", sendParams);
                        return;
                    }

                    appendControlParams = sendParams;
                  
                    if (OnAppendControl == null)
                    {
                        return;
                    }
                    OnAppendControl(type,sendParams[1], sendParams[2].ToString());
                    break;
                case KnOperMessage.SETTABSELECTED:
                    bool isSelected = false;
                    // Expects {name, selected} plus an optional third flag. Index 1 is parsed from
                    // its ToString, while index 2 is cast directly and so must already be a bool.
                    if (sendParams.Count() == 0||
                        !bool.TryParse(sendParams[1].ToString(),out isSelected))
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[TabAdapter] Tab容器设置选中时参数错误 :{0}", sendParams);
                        return;
                    }

                    bool activeTabGird = false;
                    //接收信息，设置主表区为活动表, 无需关联操作
                    if (sendParams.Count() == 3)
                    {
                        activeTabGird = (bool)sendParams[2];
                        if (activeTabGird && null != OnRequestSelectedTabIndex)
                        {
                            OnRequestSelectedTabIndex(0);
                        }
                    }

                    string selectedName = sendParams[0].ToString();
                    
                    // Runs before the previous-tab check below. So lastActivateTab there already
                    // holds the tab that was active before this call, or is unchanged if the name
                    // was already active.
                    SetActivateTab(selectedName);

                    setTableSelectedParams = sendParams;

                    // To reach this point at least two items are needed, so any count other than
                    // two means three or more. Those calls only recolor the tab through
                    // OnSetBackTabSelected and skip the operation record.
                    if (sendParams.Count() != 2)
                    {
                        if (OnSetBackTabSelected == null)
                        {
                            return;
                        }
                        OnSetBackTabSelected(sendParams[0].ToString(), isSelected);
                    }
                    else
                    {
                        // Selecting "Market" or "Optional" clears the operation record. Any other
                        // tab records {previous tab, true} under this adapter and SETTABSELECTED.
                        // Example: going from "Market" to "Tick" records {"Market", true}.
                        // Re-selecting "Tick" while it is active keeps lastActivateTab as
                        // "Market", so the same record is added again.
                        if (sendParams[0].ToString() == "Market" || sendParams[0].ToString() == "Optional")
                        {
                            KnDataCenter.ClearOperRecord();
                        }
                        else if (sendParams[0].ToString() != this.lastActivateTab)
                        {
                            KnDataCenter.AddOperRecord(this.GetAdapterType(), message, new object[] { lastActivateTab, true });
                        }

                        if (OnSetTabSelected == null)
                        {
                            return;
                        }

                        OnSetTabSelected(sendParams[0].ToString(), isSelected);
                    }
                    break;
                case KnOperMessage.SETALLTABSELECTED:
                    bool selected = false;
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[0].ToString(), out selected))
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[TabAdapter] Tab容器设置全部选中时参数错误 :{0}", sendParams);
                        return;
                    }

                    setAllTableSelectedParams = sendParams;
                    if (OnSetAllTabSelected == null)
                    {
                        return;
                    }

                    OnSetAllTabSelected(selected);
                    break;
                case KnOperMessage.SETTABSTYLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[TabAdapter] Tab容器设置样式时参数错误 :{0}", sendParams);
                        return;
                    }
                    // Index 0 is cast directly to KnTabStyle.
                    KnTabStyle tabStyle = (KnTabStyle)sendParams[0];
                    setTableStyleParams = sendParams;
                    if (OnSetTabStyle == null)
                    {
                        return;
                    }
                    OnSetTabStyle(tabStyle);
                    break;
                case KnOperMessage.SETHANDICAPVISIBLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[TabAdapter] Tab容器设置盘口显示状态时参数错误 :{0}", sendParams);
                        return;
                    }
                    setHandicapVisibleParams = sendParams;
                    if (OnSetHandicapVisible == null)
                    {
                        return;
                    }
                    // Convert.ToBoolean accepts a bool, a number (non-zero is true) or the strings
                    // "True"/"False" in any case.
                    OnSetHandicapVisible(Convert.ToBoolean(sendParams[0]));
                    break;
                case KnOperMessage.SETTRADEVISIBLE:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[TabAdapter] 设置交易面板显示隐藏状态错误 :{0}", sendParams);
                        return;
                    }

                    // Trade visibility and product-sizer visibility (SETSIZERHEIGHT) are not
                    // cached, so Start does not replay them.
                    if (OnSetTradeVisible != null)
                    {
                        this.OnSetTradeVisible(Convert.ToBoolean(sendParams[0]));
                    }
                    break;

                case KnOperMessage.SETSIZERHEIGHT:
                    bool visible = false;
                    if (sendParams.Count() == 0 ||
                        !bool.TryParse(sendParams[0].ToString(), out visible))
                    {
                        IxveZa.Write(IxveZaEnum.WARNING, "[TabAdapter] 设置交易面板显示隐藏状态错误 :{0}", sendParams);
                        return;
                    }

                    if (OnSetProductSizerVisible != null)
                    {
                        this.OnSetProductSizerVisible(visible);
                    }
                    break;
                // These queries are answered by GetAssignData; here they do nothing.
                case KnOperMessage.GETSELECTEDTAB:
                    break;
                case KnOperMessage.GETLASTSELECTGRID:
                    break;
                case KnOperMessage.GETLASTSELECTTAB:
                    break;
            }
        }
        #endregion

        private void ApplyNewTabName(string selectedTabName)
        {
            // Each adapter lookup may return null. In that case its instrument is null and its
            // GUID is Guid.Empty, and those values are still passed to the data-center calls
            // below.
            KnIAdapter tickAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTICKMAP);

            KnIAdapter chartAdatper = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERCHART);

            KnIAdapter optionalAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL);

            KnIAdapter gridAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERMARKETGRID);

            KnIAdapter handicapAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERHANDICAP);

            string tickInstrument = tickAdapter == null ? null : tickAdapter.GetAssignData(KnOperMessage.GETTICKINSTRUMENT) as string;

            string chartInstrument = chartAdatper == null ? null : chartAdatper.GetAssignData(KnOperMessage.GETCANDLESTICKINSTRUMENT) as string;

            string handnicaInstrument = handicapAdapter == null ? null : handicapAdapter.GetAssignData(KnOperMessage.GETINSTRUMENT) as string;

            // GUID replies are unboxed with (Guid), so any adapter that exists must answer GETGUID
            // with a Guid.
            Guid optionalGuid = optionalAdapter == null ? Guid.Empty : (Guid)optionalAdapter.GetAssignData(KnOperMessage.GETGUID);

            Guid tickGuid = tickAdapter == null ? Guid.Empty : (Guid)tickAdapter.GetAssignData(KnOperMessage.GETGUID);
            
            Guid chartGuid = chartAdatper == null ? Guid.Empty : (Guid)chartAdatper.GetAssignData(KnOperMessage.GETGUID);

            Guid handicapGuid = handicapAdapter == null ? Guid.Empty : (Guid)handicapAdapter.GetAssignData(KnOperMessage.GETGUID);


            //选择新tab的方法
            if (selectedTabName == "Optional")
            {

            }
            else if (selectedTabName == "Market")
            {
            }
            else if (selectedTabName == "Tick")
            {
                // Only "Tick" and "Candlestick" subscribe anything for the new tab; "Optional" and
                // "Market" add nothing here.
                KnDataCenter.AddTickInstrument(tickGuid, tickInstrument);
                
            }
            else if (selectedTabName == "Candlestick")
            {
                KnDataCenter.AddCandlestickInstrument(chartGuid, chartInstrument);
            }
            //释放盘口行情
            if (lastActivateTab == "Tick" || lastActivateTab == "Candlestick")
            {
                KnDataCenter.RemoveHandicapInstrument(handicapGuid,handnicaInstrument);
                

                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.UNSUB);
                if (selectedTabName != "Tick" && selectedTabName != "Candlestick")
                {
                    //清除盘口合约
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP,KnOperMessage.CLEARINSTRUMENT);
                }

            }

            // Each previous tab then releases its own data: "Tick" its tick instrument,
            // "Candlestick" its chart instrument, "Optional" its instrument list under
            // optionalGuid, and "Market" the market instruments.
            if (lastActivateTab == "Tick")
            {
                KnDataCenter.RemoveTickInstrument(tickGuid, tickInstrument);
            }
            
            if (lastActivateTab == "Candlestick")
            {
                KnDataCenter.RemoveCandlestickInstrument(chartGuid, chartInstrument);
            }
            //订阅结束之后，再清除自选orderedInstrument绑定的数据orderedInstrumentDic,这样可以防止把正在订阅的行情清掉的子线程冲突
            //当返回到自选的时候释放自选列表行情[清除自选数据]
            if (lastActivateTab == "Optional")
            {
                KnDataCenter.ReleaseInstruments(optionalGuid, false);
            }

            if (lastActivateTab == "Market")
            {
                KnDataCenter.ClearMarketInstrument();
            }
            

            // The chart adapter is unsubscribed last, after the chart instrument has already been
            // removed above.
            if (lastActivateTab == "Candlestick")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.UNSUB);
            }
        }

        /// <summary>
        /// Replays cached messages in this order: append, select, select-all, style, handicap.
        /// SendMessage re-caches each one. If a replayed SETTABSELECTED name still equals
        /// activateTab, SetActivateTab returns early and no data is subscribed or released again.
        /// </summary>
        public void Start()
        {
            if (appendControlParams!=null)
            {
                SendMessage(KnOperMessage.APPENDCONTROL, appendControlParams);
            }

            if (setTableSelectedParams != null)
            {
                SendMessage(KnOperMessage.SETTABSELECTED, setTableSelectedParams);
            }
            
            if (setAllTableSelectedParams != null)
            {
                SendMessage(KnOperMessage.SETALLTABSELECTED, setAllTableSelectedParams);
            }
            if (setTableStyleParams != null)
            {
                SendMessage(KnOperMessage.SETTABSTYLE, setTableStyleParams);
            }

            if (setHandicapVisibleParams != null)
            {
                SendMessage(KnOperMessage.SETHANDICAPVISIBLE, setHandicapVisibleParams);
            }
        }

        public void Dispose()
        {

        }
    }
}
