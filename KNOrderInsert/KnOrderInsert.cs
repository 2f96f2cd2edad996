/*
 * Hosts an order-entry panel as a plugin. It passes adapter events to an embedded order channel
 * control, picks the panel layout from saved config, and turns configured shortcut keys into
 * immediate order, cancel or clear-position requests while quick mode is on. Initialize must run
 * first: it registers the adapter, subscribes the handlers and starts a background drain thread.
 * Load then configures the channel and starts the adapter. Market data is held per instrument in a
 * shared dictionary under a lock, and the drain loop moves it to the UI thread with Invoke. The
 * startQuick flag is mirrored into the adapter and controls both shortcut handling and whether the
 * channel is enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;
using ElteRio.TradeAdapter;
using IxveZa;
using TorriBex.KnTabUserControl;
using KNPlugin;
using System.IO;
using System.Threading;
using KNOrderInsert.Properties;
using TorriBex.KnDialog;

namespace KNOrderInsert
{
    public partial class KnOrderInsert : UserControl,KnIPlugin
    {
        /// <summary>
        /// Current visual style. It is replaced whole when the adapter pushes a new style, and it
        /// also supplies the dialog style for the quick-order confirmation prompts.
        /// </summary>
        KnOrderPlateStyle orderStyle = new KnOrderPlateStyle();

		/// <summary>
		/// Runs dealMarketBuffer for the life of the process. It is started from Initialize and
		/// marked as a background thread so it does not keep the process alive.
		/// </summary>
		Thread marketBufferThread;

		/// <summary>
		/// Registered globally in Initialize, and its events drive nearly every handler below. It
		/// is started at the end of KnOrder_Load and disposed in UnInitialize.
		/// </summary>
		KnOrderInsertAdapter adapter = new KnOrderInsertAdapter();
        /// <summary>
        /// Order-entry control placed inside pnlChannel. The current instrument, lock state,
        /// default volumes and available volumes are read from and written to it.
        /// </summary>
        KnOrderChannel orderChannel = new KnOrderChannel();
        /// <summary>
        /// Loaded from the product params file at Load time and replaced whenever the adapter
        /// raises OnSetProductParams. Every change is pushed on to the channel.
        /// </summary>
        KnProductParams productParams = new KnProductParams();

        /// <summary>
        /// True while the "quick" checkbox is checked, and copied into adapter.startQuick. While it
        /// is false, QuickInsertOrder sends nothing and returns false.
        /// </summary>
        bool startQuick = false;

        /// <summary>
        /// Pending market snapshot per instrument ID. Only the newest record per instrument
        /// survives until the next drain, so a burst of ticks for one instrument becomes a single
        /// UI update. The adapter handler and the drain thread share it, and both touch it only
        /// inside lock(marketBuffer).
        /// </summary>
        Dictionary<string, KNDtSrvMarketDataField> marketBuffer = new Dictionary<string, KNDtSrvMarketDataField>();

        /// <summary>
        /// Position keys that currently have nonzero volume. The stored number is never updated
        /// after insertion; only the key's presence matters, to detect a position appearing or
        /// disappearing.
        /// </summary>
        Dictionary<string, int> tempPositionVolume = new Dictionary<string, int>();

        public KnOrderInsert()
        {
            InitializeComponent();
            // The channel is added only after InitializeComponent has created pnlChannel.
            pnlChannel.Controls.Add(orderChannel);
        }  

        #region KnIPlugin 接口实现

        public void Initialize()
        {
            // The adapter is registered before its events are hooked up. It is not started here:
            // adapter.Start is called at the end of KnOrder_Load, once the channel is configured.
            KnAdapters.RegisterAdapter(adapter);

            adapter.OnReceiveAvailableCloseVolume += new KnOrderInsertAdapter.ReceiveAvailableCloseVolume(adapter_OnReceiveAvailableCloseVolume);
            adapter.OnReceiveAvailableVolume += new KnOrderInsertAdapter.ReceiveAvailableOpenVolume(adapter_OnReceiveAvailableVolume);
            adapter.OnReceiveMarketData += new KnOrderInsertAdapter.ReceiveMarketData(adapter_OnReceiveMarketData);
            adapter.OnSetSystemParams += new KnOrderInsertAdapter.SetSystemParams(adapter_OnSetSystemParams);
            adapter.OnSetProductParams += new KnOrderInsertAdapter.SetProductParams(adapter_OnSetProductParams);
            adapter.OnSetOrderPlateStyle += new KnOrderInsertAdapter.SetOrderPlateStyle(adapter_OnSetOrderPlateStyle);
            adapter.OnSetOrderInsertInstrument += new KnOrderInsertAdapter.SetOrderInsertInstrument(adapter_OnSetOrderInsertInstrument);
            adapter.OnSendShortcut += new KnOrderInsertAdapter.SendShortcut(adapter_OnSendShortcut);
            adapter.OnReceivePositionTotal += new KnOrderInsertAdapter.ReceivePositionTotal(adapter_OnReceivePositionTotal);
            adapter.OnReceiveSubAccountInfo += new KnOrderInsertAdapter.ReceiveSubAccountInfo(adapter_OnReceiveSubAccountInfo);
            adapter.OnReceiveTradeLogin += new KnOrderInsertAdapter.ReceiveTradeLogin(adapter_OnReceiveTradeLogin);

            // The drain thread starts here, before the control's Load event has run.
            this.StartMarketThread();
        }

        public void SetParam(params object[] param)
        {

        }

        public void UnInitialize()
        {
            // Releases the adapter registered in Initialize.
            adapter.Dispose();
        }
        
        public string GetPluginID()
        {
            return KNOrderInsert.Properties.Resources.pluginId;
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.OrderInsert;
        }

        #endregion

        private void KnOrder_Load(object sender, EventArgs e)
        {
            // Trade parameters come from the global system config at load time. Later
            // adapter_OnSetSystemParams calls replace them.
            orderChannel.SetTradeParams(KnDataCenter.sysConfig);

            this.ReadProductParamsFile();
            // ReadProductParamsFile already pushes the params when it loads a file. This call
            // covers the branch where the file was just created and productParams is still the
            // default instance.
            orderChannel.SetProductParams(productParams);
            // The last argument marks the preselected tab, so at most one of the three is
            // selected. UseTradingTool values map as 0 to Key2, 1 to Key3 and 2 to Key1, the same
            // mapping that TabUserControl_OnChangeSelectTab writes back.
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("TwoPlate", "两键下单", null, KnDataCenter.IndividualConfig.UseTradingTool == 0));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("ThreePlate", "三键下单", null, KnDataCenter.IndividualConfig.UseTradingTool == 1));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("NormalPlate", "普通下单", null, KnDataCenter.IndividualConfig.UseTradingTool == 2));

            // Any value other than 0, 1 or 2 leaves OrderChannelType at the channel's own default,
            // and no tab is preselected.
            if (KnDataCenter.IndividualConfig.UseTradingTool == 0)
            {
                orderChannel.OrderChannelType = KnOrderChannelType.Key2;
            }
            else if (KnDataCenter.IndividualConfig.UseTradingTool == 1)
            {
                orderChannel.OrderChannelType = KnOrderChannelType.Key3;
            }
            else if (KnDataCenter.IndividualConfig.UseTradingTool == 2)
            {
                orderChannel.OrderChannelType = KnOrderChannelType.Key1;
            }

            orderChannel.Dock = DockStyle.Fill;
            pnlChannel.BackColor = Color.White;
            // The style is applied after the channel type is set and the channel is docked.
            orderChannel.SetStyle(orderStyle);

            orderChannel.ResetLockImage();

            // Only the name "quick" is recognised by TabUserControl_OnFuncControlCheckChange, so
            // this name and that check must stay in step.
            FuncControl quick = TabUserControl.NewFuncControl("quick", "快速", ControlType.CheckBox, "All", false);
            TabUserControl.AddFuncControl(quick);

            // Handlers are attached after the tabs are added, so the initial tab setup does not go
            // through TabUserControl_OnChangeSelectTab.
            TabUserControl.OnChangeSelectTab += new KnTabUserControl.ChangeSelectTab(TabUserControl_OnChangeSelectTab);
            TabUserControl.OnFuncControlClick += new KnTabUserControl.FuncControlClick(TabUserControl_OnFuncControlClick);
            TabUserControl.OnFuncControlCheckChange += new KnTabUserControl.FuncControlCheckChange(TabUserControl_OnFuncControlCheckChange);

            TabUserControl.SetTabStyle(orderStyle.KnOrderTabStyle);

            // Starting the adapter is the last step, after the channel has its params, type and
            // style.
            adapter.Start();
        }

        /// <summary>
        /// Loads an instrument into the channel and works out direction, offset and hedge flag from
        /// the request flags and the current long and short positions. It stops early if the user
        /// lacks trade authority for the instrument (the channel is reset) or if the channel is
        /// locked and the request did not come from the channel itself.
        /// </summary>
        void adapter_OnSetOrderInsertInstrument(SetInstrumentField param)
        {
            KNInstrumentField instrumentField = param.instrumentData;

            if (!KnDataCenter.JudgeTradeAuthority(instrumentField.fieldType))
            {
                orderChannel.Reset();
                return;
            }

            // While the channel is locked, only requests whose source is "OrderChannel" can change
            // the instrument. Requests from other sources, such as "Position", are ignored.
            if (orderChannel.GetIsLock() && param.fromSource != "OrderChannel") return;

            // Quick and instrument actions always use the first trade login as the sub-account.
            string subAccountKey = KnDataCenter.GetFirstTradeLoginInfoKey();

            KNTTradingAccountField tradingAccountField = new KNTTradingAccountField();
            bool isReceiveAccount = KnDataCenter.GetSubAccountFund(subAccountKey, ref tradingAccountField);
            isReceiveAccount = true;
            if (!isReceiveAccount)
            {
                //订阅行情后所需支持信息未返回，不作下步处理
                return;
            }

            // Looks up the long (Bull) and short (Bear) positions for the instrument. The two
            // exists flags and the closable volumes feed every default chosen below.
            KNTPositionTotalField buyPosition = new KNTPositionTotalField();
            bool buyExists = KnDataCenter.GetPositionBySideHedge(subAccountKey, param.instrumentData.szInstrumentID, true,
                                                                param.bHedge, KNTSide.Bull, param.hedge, ref buyPosition);
            KNTPositionTotalField sellPosition = new KNTPositionTotalField();
            bool sellExists = KnDataCenter.GetPositionBySideHedge(subAccountKey, param.instrumentData.szInstrumentID, true,
                                                                param.bHedge, KNTSide.Bear, param.hedge, ref sellPosition);

            // Requests coming from the position view are treated specially when the offset is
            // chosen and when the three-key close button is set up.
            bool fromPosition = param.fromSource == "Position";

            // When the caller did not fix a direction and tCutInstrumentOffset is 0, an existing
            // long makes Sell the default. In every other case param.direction is used. Example:
            // bDirection false, config 0, long exists gives Sell; the same case with no long falls
            // back to param.direction.
            KNTDirection direction = KNTDirection.Buy;
            if (!param.bDirection && KnDataCenter.sysConfig.tCutInstrumentOffset == 0 && buyExists)
                direction = KNTDirection.Sell;
            else
                direction = param.direction;

            // Offset defaults to closing the opposite position when the caller did not fix it and
            // the config is 0. It is CloseToday if that position has today-closable volume,
            // otherwise Close, and it stays Open when there is nothing to close. Example: Sell
            // against a long with tdClosableVolume 3 gives CloseToday; with 0 it gives Close.
            KNTOffset offset = KNTOffset.Open;
            if (!param.bOffset && KnDataCenter.sysConfig.tCutInstrumentOffset == 0)
            {
                if (direction == KNTDirection.Buy && sellExists)//买且有卖仓  直接平仓
                {
                    if (sellPosition.tdClosableVolume != 0)
                        offset = KNTOffset.CloseToday;
                    else
                        offset = KNTOffset.Close;
                }
                else if (direction == KNTDirection.Sell && buyExists)//卖且有买仓  直接平仓
                {
                    if (buyPosition.tdClosableVolume != 0)
                        offset = KNTOffset.CloseToday;
                    else
                        offset = KNTOffset.Close;
                }
            }
            else
            {
                // An explicit offset, or a nonzero config, uses param.offset. A request from the
                // position view still switches to closing when an opposite position exists, using
                // the same today-or-history rule.
                offset = param.offset;
                if (fromPosition)
                {
                    if (direction == KNTDirection.Buy && sellExists)//买且有卖仓  直接平仓
                    {
                        if (sellPosition.tdClosableVolume != 0)
                            offset = KNTOffset.CloseToday;
                        else
                            offset = KNTOffset.Close;
                    }
                    else if (direction == KNTDirection.Sell && buyExists)//卖且有买仓  直接平仓
                    {
                        if (buyPosition.tdClosableVolume != 0)
                            offset = KNTOffset.CloseToday;
                        else
                            offset = KNTOffset.Close;
                    }
                }
                    
            }

            // When closing with no fixed hedge, the hedge flag is copied from the position being
            // closed: the short for a Buy, the long for a Sell. Opening, or a fixed hedge, uses
            // param.hedge.
            KNTHedgeFlag hedge = KNTHedgeFlag.Speculation;
            if (!param.bHedge && offset != KNTOffset.Open)
            {
                if (direction == KNTDirection.Buy)
                {
                    hedge = sellPosition.hedgeFlag;
                }
                else
                {
                    hedge = buyPosition.hedgeFlag;
                }

            }
            else
            {
                hedge = param.hedge;
            }

            // The price type used on an instrument switch always comes from system config, not
            // from the request.
            KNTPriceType overPriceType = KnDataCenter.sysConfig.tCutInstrumentPriceType;

            orderChannel.ChangeInstrument(param.instrumentData, direction, offset, hedge, overPriceType, param.marketData, param.bPrice, param.price);

            // The three-key close button is set up from the same exists flags, source and price
            // inputs as the instrument change.
            orderChannel.Key3CloseButton(fromPosition, direction, overPriceType, param.marketData, buyExists, sellExists, param.bPrice, param.price);
            
            orderChannel.SetPriceTextUpdate(param.mdExists);

            // A long's closable volume is what a Sell order can close, so long volume is shown on
            // the Sell side and short volume on the Buy side. A missing position shows 0.
            int buyCloseVolume = (buyExists) ? buyPosition.closableVolume : 0;
            int sellCloseVolume = (sellExists) ? sellPosition.closableVolume : 0;

            orderChannel.SetCloseAvailableVolume(param.instrumentData.szInstrumentID, KNTDirection.Sell, buyCloseVolume);
            orderChannel.SetCloseAvailableVolume(param.instrumentData.szInstrumentID, KNTDirection.Buy, sellCloseVolume);

            // When the adapter's current instrument differs from the new one, open-available
            // volumes are zeroed so numbers from another instrument are not shown.
            // adapter_OnReceiveAvailableVolume is the handler that fills them in.
            if (adapter.instrumentID != param.instrumentData.szInstrumentID)
            {
                orderChannel.SetOpenAvailableVolume(param.instrumentData.szInstrumentID, KNTDirection.Buy, 0);
                orderChannel.SetOpenAvailableVolume(param.instrumentData.szInstrumentID, KNTDirection.Sell, 0);
            }
        }

        void StartMarketThread()
        {
            // Creates and starts the drain thread once; it runs dealMarketBuffer.
            marketBufferThread = new Thread(dealMarketBuffer);
            marketBufferThread.IsBackground = true;
            marketBufferThread.Start();
        }

        /// <summary>
        /// Stores or overwrites the pending snapshot for the instrument under the shared lock. No
        /// UI work is done here; the drain thread does it.
        /// </summary>
        void adapter_OnReceiveMarketData(KNDtSrvMarketDataField data)
        {
            lock (marketBuffer)
            {
                if (marketBuffer.ContainsKey(data.szInstrumentID))
                {
                    marketBuffer[data.szInstrumentID] = data;
                }
                else
                {
                    marketBuffer.Add(data.szInstrumentID, data);
                }
            }
        }

        /// <summary>
        /// Roughly every millisecond, copies and clears the buffer while holding the lock, then
        /// updates the UI outside the lock. The lock is therefore held only briefly, and the market
        /// handler is never blocked behind UI work. Example: 50 ticks for A and 2 for B between
        /// drains give two ReceiveMarketInfo calls.
        /// </summary>
        void dealMarketBuffer()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(1);

                List<KNDtSrvMarketDataField> datas = new List<KNDtSrvMarketDataField>();

                lock (marketBuffer)
                {
                    foreach (KNDtSrvMarketDataField data in marketBuffer.Values)
                    {
                        datas.Add(data);
                    }

                    marketBuffer.Clear();
                }

                foreach (KNDtSrvMarketDataField marketData in datas)
                {
                    // Invoke is synchronous, so the loop waits for the UI thread to apply each
                    // snapshot before moving to the next one.
                    this.Invoke(new Action(() =>
                    {
                        orderChannel.ReceiveMarketInfo(marketData);
                    }));

                }
            }
        }

        void adapter_OnReceiveAvailableVolume(KNTAvailableOpenVolume data)
        {
            // Available open volumes come separately for each direction and are applied to both
            // sides of the channel.
            orderChannel.SetOpenAvailableVolume(data.instrumentID, KNTDirection.Buy, data.buyOpenVolume);
            orderChannel.SetOpenAvailableVolume(data.instrumentID, KNTDirection.Sell, data.sellOpenVolume);
        }

        void adapter_OnReceiveAvailableCloseVolume(string instrumentID, KNTDirection direction, int volume)
        {
            // The reported direction is flipped before display: volume reported for Buy is shown
            // against Sell orders and vice versa. This matches how the instrument handler maps
            // long closable volume to the Sell side.
            orderChannel.SetCloseAvailableVolume(instrumentID, direction == KNTDirection.Buy ? KNTDirection.Sell : KNTDirection.Buy, volume);
        }

        void adapter_OnSetProductDefaultVolum(ProductDefaultVolums productDefaultVolums)
        {
            
        }

        void adapter_OnSetOrderPlateStyle(KnOrderPlateStyle style)
        {
            // The stored style is replaced, so later confirmation dialogs use the new dialog
            // style.
            orderStyle = style;

            this.BackColor = orderStyle.PnlBackColor;
            TabUserControl.SetTabStyle(orderStyle.KnOrderTabStyle);

            orderChannel.SetStyle(style);
        }

        void adapter_OnSetSystemParams(KnSystemParams systemParams)
        {
            // With kLockIOrderControl set, the channel is disabled while quick mode is on; without
            // it, the channel is always enabled. The quick checkbox handler applies the same rule.
            if (systemParams.kLockIOrderControl)
            {
                orderChannel.Enabled = !startQuick;
            }
            else
            {
                orderChannel.Enabled = true;
            }

            orderChannel.SetTradeParams(systemParams);
        }

        void adapter_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField subAccount)
        {
            // The channel is updated through Invoke so that the work runs on the UI thread.
            this.Invoke(new Action(() =>
            {
                orderChannel.RtnSubAccountInfo(subAccount);
            }));
        }

        void adapter_OnReceiveTradeLogin(KNTTradeLoginField data)
        {
            this.Invoke(new Action(() =>
            {
                orderChannel.RtnTradeLoginInfo(data);
            }));
        }

        void adapter_OnSetProductParams(KnProductParams productParams)
        {
            // The field is replaced, not merged, so it always holds the latest params the channel
            // received.
            this.productParams = productParams;

            orderChannel.SetProductParams(productParams);
        }

        void adapter_OnSendShortcut(string eventName, object sender, KeyEventArgs e)
        {
            // The key is marked handled up front, whether or not it turns out to be a shortcut.
            e.Handled = true;  

            // The key name from Keys.ToString is compared with the key names stored in sysConfig.
            string key = e.KeyCode.ToString();

            // Any false result sends the key on to the channel for focus movement. That includes
            // quick mode being off, an unconfigured key, no instrument, no account found, or a
            // cancelled confirmation.
            if (this.QuickInsertOrder(key))
            {
                return;
            }

            orderChannel.KeyChangeFocus(e.KeyCode);
          }

        void adapter_OnReceivePositionTotal(KNTPositionTotalField position)
        {
            // Volume counts both today's and yesterday's position. The close button is refreshed
            // only when a key goes from zero to nonzero or back. Example: absent key with volume 5
            // is added and refreshed; a later 3 changes nothing; a later 0 removes the key and
            // refreshes.
            string positionKey = KnDataCenter.GetPositionFieldKey(position);

            int volume = position.tdPosition + position.ydPosition;

            if (tempPositionVolume.ContainsKey(positionKey))
            {
                if (volume == 0)
                {
                    tempPositionVolume.Remove(positionKey);

                    // The refresh happens only if the changed position belongs to the instrument
                    // currently shown in the channel.
                    if(orderChannel.GetInstrument() == position.instrumentID)
                    {
                        orderChannel.RefKey3CloseButton();
                    }
                }
            }
            else
            {
                if (volume != 0)
                {
                    tempPositionVolume.Add(positionKey, volume);

                    if (orderChannel.GetInstrument() == position.instrumentID)
                    {
                        orderChannel.RefKey3CloseButton();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a shortcut was carried out (an order, cancel or clear sent) and false
        /// when the caller should treat the key normally. Checks run in this order: account fund
        /// found, quick mode on with a configured key, instrument loaded. The account lookup comes
        /// first, so it runs, and logs on failure, for every key press. If one key matches several
        /// settings, the first branch in the order below wins.
        /// </summary>
        bool QuickInsertOrder(string key)
        {
            bool isCombine = key == KnDataCenter.sysConfig.ktBuyOpen || key == KnDataCenter.sysConfig.ktSellOpen
                             || key == KnDataCenter.sysConfig.ktBuyClose || key == KnDataCenter.sysConfig.ktSellClose
                             || key == KnDataCenter.sysConfig.ktCancelOrder || key == KnDataCenter.sysConfig.ktClearPosition;

            //查找账号的数据信息
            string subAccountKey = KnDataCenter.GetFirstTradeLoginInfoKey();

            KNTTradingAccountField tradingAccountField = new KNTTradingAccountField();

            var haveAccountFund = KnDataCenter.GetSubAccountFund(subAccountKey, ref tradingAccountField);
            if (!haveAccountFund)
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "[KnOrderInsert] 快速下单异常，账号未找到：{0}", subAccountKey);
                return false;
            }

            // With quick mode off, or a key that is not a configured shortcut, nothing is sent.
            if (!startQuick || !isCombine)
            {
                return false;
            }

            // An empty instrument means nothing is loaded in the channel, so no order can be
            // built.
            string instrumentID = orderChannel.GetInstrument();
            if (instrumentID == string.Empty)
            {
                return false;
            }

            int volume = 0;
            List<int> orderIndexList = new List<int>();

            // Quick opens use the channel's default open volume, a zero price with the configured
            // price type, and Speculation hedge. When kOperationalAffirm is set, the confirmation
            // dialog must return true before anything is sent.
            if (KnDataCenter.sysConfig.ktBuyOpen == key)
            {
                volume = orderChannel.GetOpenDefaultVolume(instrumentID);

                if (KnDataCenter.sysConfig.kOperationalAffirm)
                {
                    if (!KnShowDialog.ShowDialog(orderStyle.dialogStyle, KnOperationEnum.OperationQuick,
                                                    KnOrderInsterType.OperationOrderInsterAuto, instrumentID, KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, volume, KnDataCenter.sysConfig.ktBuyOpenPriceType))
                    {
                        return false;
                    }
                }

                // The overprice tick comes from the channel for the QuickInsert scope and is
                // passed with the order.
                int overTick = orderChannel.GetOverpriceTick(instrumentID, KNTDirection.Buy,KnOverPriceScop.QuickInsert);

                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("KnOrderInsert")
                    + "快速买开 instrumentID:{0},direction:{1},offsetFlag:{2},hedgeFlag:{3},volume:{4},priceType:{5},price:{6},overTick:{7}",
                    instrumentID,
                    KnEnumReflection.ReflectionDirection(KNTDirection.Buy),
                    KnEnumReflection.ReflectionOffset(KNTOffset.Open),
                    KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation),volume, KnEnumReflection.ReflectionPriceType(KnDataCenter.sysConfig.ktBuyOpenPriceType), 0, overTick);

                // Opening orders go through KNReqOrderInsert, while the close branches use
                // KNReqOrderInsertAuto.
                KnTradeApi.KNReqOrderInsert(instrumentID, KNTDirection.Buy, KNTOffset.Open, KNTHedgeFlag.Speculation, volume,
                    KnDataCenter.sysConfig.ktBuyOpenPriceType, 0, overTick, out orderIndexList);
            }
            else if (KnDataCenter.sysConfig.ktSellOpen == key)
            {
                volume = orderChannel.GetOpenDefaultVolume(instrumentID);

                if (KnDataCenter.sysConfig.kOperationalAffirm)
                {
                    if (!KnShowDialog.ShowDialog(orderStyle.dialogStyle, KnOperationEnum.OperationQuick,
                                                    KnOrderInsterType.OperationOrderInsterAuto, instrumentID, KNTDirection.Sell, KNTOffset.Open, KNTHedgeFlag.Speculation, volume, KnDataCenter.sysConfig.ktSellOpenPriceType))
                    {
                        return false;
                    }
                }

                int overTick = orderChannel.GetOverpriceTick(instrumentID, KNTDirection.Sell, KnOverPriceScop.QuickInsert);

                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("KnOrderInsert")
                    + "快速卖开 instrumentID:{0},direction:{1},offsetFlag:{2},hedgeFlag:{3},volume:{4},priceType:{5},price:{6},overTick:{7}",
                    instrumentID, KnEnumReflection.ReflectionDirection(KNTDirection.Sell),
                    KnEnumReflection.ReflectionOffset(KNTOffset.Open),
                    KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation), volume, KnEnumReflection.ReflectionPriceType(KnDataCenter.sysConfig.ktSellOpenPriceType), 0, overTick);

                KnTradeApi.KNReqOrderInsert(instrumentID, KNTDirection.Sell, KNTOffset.Open, KNTHedgeFlag.Speculation, volume,
                    KnDataCenter.sysConfig.ktSellOpenPriceType, 0, overTick, out orderIndexList);
            }
            else if (KnDataCenter.sysConfig.ktBuyClose == key)
            {
                // A Buy close asks for the default close volume with Sell as the direction
                // argument, the side opposite the order, always under Speculation hedge.
                volume = orderChannel.GetCloseDefaultVolume(subAccountKey, instrumentID, KNTDirection.Sell,
                                                            KNTHedgeFlag.Speculation, false, KNTOffset.Close);

                if (KnDataCenter.sysConfig.kOperationalAffirm)
                {
                    if (!KnShowDialog.ShowDialog(orderStyle.dialogStyle, KnOperationEnum.OperationQuick,
                                                    KnOrderInsterType.OperationOrderInsterAuto, instrumentID, KNTDirection.Buy, KNTOffset.Close, KNTHedgeFlag.Speculation, volume, KnDataCenter.sysConfig.ktBuyClosePriceType))
                    {
                        return false;
                    }
                }

                int overTick = orderChannel.GetOverpriceTick(instrumentID, KNTDirection.Buy, KnOverPriceScop.QuickInsert);

                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("KnOrderInsert")
                    + "快速买平 instrumentID:{0},direction:{1},offsetFlag:{2},hedgeFlag:{3},volume:{4},priceType:{5},price:{6},overTick:{7}",
                     instrumentID, KnEnumReflection.ReflectionDirection(KNTDirection.Buy), KnEnumReflection.ReflectionOffset(KNTOffset.Close),
                    KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation), volume,
                    KnEnumReflection.ReflectionPriceType(KnDataCenter.sysConfig.ktBuyClosePriceType), 0, overTick);

                KnTradeApi.KNReqOrderInsertAuto(instrumentID, KNTDirection.Buy, KNTOffset.Close, KNTHedgeFlag.Speculation, volume,
                    KnDataCenter.sysConfig.ktBuyClosePriceType, 0, overTick, out orderIndexList);
            }
            else if (KnDataCenter.sysConfig.ktSellClose == key)
            {
                // A Sell close asks for the default close volume with Buy as the direction
                // argument, mirroring the Buy close branch.
                volume = orderChannel.GetCloseDefaultVolume(subAccountKey, instrumentID, KNTDirection.Buy,
                                                    KNTHedgeFlag.Speculation, false, KNTOffset.Close);

                if (KnDataCenter.sysConfig.kOperationalAffirm)
                {
                    if (!KnShowDialog.ShowDialog(orderStyle.dialogStyle, KnOperationEnum.OperationQuick,
                                                    KnOrderInsterType.OperationOrderInsterAuto, instrumentID, KNTDirection.Sell, KNTOffset.Close, KNTHedgeFlag.Speculation, volume, KnDataCenter.sysConfig.ktSellClosePriceType))
                    {
                        return false;
                    }
                }

                int overTick = orderChannel.GetOverpriceTick(instrumentID, KNTDirection.Sell, KnOverPriceScop.QuickInsert);

                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, KnFuncHelp.GetLogPrefix("KnOrderInsert")
                    + "快速卖平 instrumentID:{0},direction:{1},offsetFlag:{2},hedgeFlag:{3},volume:{4},priceType:{5},price:{6},overTick:{7}",
                    instrumentID, KnEnumReflection.ReflectionDirection(KNTDirection.Sell), KnEnumReflection.ReflectionOffset(KNTOffset.Close),
                    KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation), volume,
                    KnEnumReflection.ReflectionPriceType(KnDataCenter.sysConfig.ktSellClosePriceType), 0, overTick);

                KnTradeApi.KNReqOrderInsertAuto(instrumentID, KNTDirection.Sell, KNTOffset.Close, KNTHedgeFlag.Speculation, volume,
                    KnDataCenter.sysConfig.ktSellClosePriceType, 0, overTick, out orderIndexList);
            }
            else if (KnDataCenter.sysConfig.ktCancelOrder == key)
            {
                // Collects the instrument's working orders. The dialog appears only when there is
                // at least one. With none, nothing is cancelled, but the action is still logged
                // and reported as handled.
                List<KNTOrderField> workingOrders = KnDataCenter.GetNotOrderByInstrumentId(instrumentID);
                if (KnDataCenter.sysConfig.kOperationalAffirm && workingOrders.Count != 0)
                {
                    if (!KnShowDialog.ShowDialog(orderStyle.dialogStyle, KnOperationEnum.OperationQuick,
                        KnOrderInsterType.OperationCancel, workingOrders))
                    {
                        return false;
                    }
                }
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO,
                    KnFuncHelp.GetLogPrefix("KnOrderInsert")+"快速撤单 instrumentID:{0}", instrumentID);
                foreach (KNTOrderField order in workingOrders)
                {
                    // Each working order is cancelled individually by its order index.
                    KnTradeApi.KNReqCancelOrderAction(order.orderIndex);
                }
            }
            else if (KnDataCenter.sysConfig.ktClearPosition == key)
            {
                // Clearing positions always asks for confirmation, whether or not
                // kOperationalAffirm is set. The default button is Cancel, so pressing Enter by
                // accident does not clear.
                DialogResult result = MessageBox.Show("是否要平" + instrumentID + "的全部仓位?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (result != DialogResult.OK)
                {
                    return false;
                }
                else
                {
                    IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO,
                    KnFuncHelp.GetLogPrefix("KnOrderInsert") + "快速清仓 instrumentID:{0}", instrumentID);
                    //仓位为聚合仓位
                    ExClearPosition(subAccountKey, instrumentID);
                }
             }
            // Every branch that was not cancelled by a dialog reports the key as handled.
            return true;
        }

        /// <summary>
        /// Builds each position key by joining sub-account, instrument, side name and Speculation,
        /// so only speculation positions are found. Each side found is closed whole at market
        /// price. Example: a long with tdPosition 2 and ydPosition 3 gives one Sell Close order for
        /// 5.
        /// </summary>
        private void ExClearPosition(string subAccountID,string instrumentID)
        {
            string buyPositionKey = subAccountID + instrumentID + KNTSide.Bull.ToString() + KNTHedgeFlag.Speculation.ToString();
            KNTPositionTotalField buyPositon = new KNTPositionTotalField();
            bool b = KnDataCenter.GetPositionField(buyPositionKey, ref buyPositon);
            string sellPositionKey = subAccountID + instrumentID + KNTSide.Bear.ToString() + KNTHedgeFlag.Speculation.ToString();
            KNTPositionTotalField sellPositon = new KNTPositionTotalField();
            bool s = KnDataCenter.GetPositionField(sellPositionKey, ref sellPositon);

            List<int> orderIndexList = new List<int>();
            if (b)
            {
                KnTradeApi.KNReqOrderInsertAuto(instrumentID, KNTDirection.Sell,
                    KNTOffset.Close, KNTHedgeFlag.Speculation, buyPositon.tdPosition+buyPositon.ydPosition, KNTPriceType.MarketPrice, 0, 0, out orderIndexList);
            }
            // Long and short are checked separately, so a position held on both sides produces two
            // opposite market orders.
            if (s)
            {
                KnTradeApi.KNReqOrderInsertAuto(instrumentID, KNTDirection.Buy,
                KNTOffset.Close, KNTHedgeFlag.Speculation, sellPositon.tdPosition + sellPositon.ydPosition, KNTPriceType.MarketPrice, 0, 0, out orderIndexList);
            }
        }

        void TabUserControl_OnFuncControlCheckChange(string senderName, object sender, bool controlChecked)
        {
            // Only the "quick" checkbox is handled; any other function control is ignored.
            if (senderName != "quick") return;
			
			// Focus moves to this control when quick mode is toggled.
			this.Focus();

            startQuick = controlChecked;
            // The flag is mirrored into the adapter so both sides agree on whether quick mode is
            // on.
            adapter.startQuick = controlChecked;
            // Uses the same enable rule as adapter_OnSetSystemParams, here read from the global
            // system config.
            if (KnDataCenter.sysConfig.kLockIOrderControl)
            {
                orderChannel.Enabled = !startQuick;
            }
            else
            {
                orderChannel.Enabled = true;
            }
        }

        void TabUserControl_OnFuncControlClick(string senderName, object sender)
        {
            
        }

        /// <summary>
        /// Switches the channel layout and writes UseTradingTool back, so the next Load preselects
        /// the same tab. An unknown tab name changes nothing but still refreshes the volumes.
        /// </summary>
        void TabUserControl_OnChangeSelectTab(string selectTabName)
        {
            switch (selectTabName)
            {
                case "TwoPlate":
                    orderChannel.OrderChannelType = KnOrderChannelType.Key2;
                    KnDataCenter.IndividualConfig.UseTradingTool = 0;
                    break;
                case "ThreePlate":
                    orderChannel.OrderChannelType = KnOrderChannelType.Key3;
                    KnDataCenter.IndividualConfig.UseTradingTool = 1;
                    break;
                case "NormalPlate":
                    orderChannel.OrderChannelType = KnOrderChannelType.Key1;
                    KnDataCenter.IndividualConfig.UseTradingTool = 2;
                    break;
            }

            // Volumes are refreshed after every tab change, because each layout shows them
            // differently.
            orderChannel.RefVolume();
        }

        /// <summary>
        /// If the path fails verification, creates an empty file and returns, leaving productParams
        /// unchanged. Otherwise loads the binary file, falls back to a fresh instance when loading
        /// yields null, and pushes the result to the channel.
        /// </summary>
        void ReadProductParamsFile()
        {
            string fileName = Resources.ProductParamsFilePath;

            if (!KnFileHelper.VerifyFilePath(fileName))
            {
                // Close releases the handle that File.Create opens, so the file is not left
                // locked.
                File.Create(fileName).Close();
                return;
            }

            productParams = KnDealBinaryFile.LoadBinaryFile<KnProductParams>(fileName);

            if (productParams == null)
            {
                productParams = new KnProductParams();
            }

            orderChannel.SetProductParams(productParams);
        }

        private void KnOrder_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
