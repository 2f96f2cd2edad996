/*
 * Relays condition-order events from KnConditionCenter to a condition grid control, and passes
 * style commands from the control side to it. Start attaches two handlers to KnConditionCenter,
 * calls AgainSendAll, then raises OnFinishSendCacheData. Each handler only forwards the condition
 * to this class's matching event. Dispose detaches the handlers that Start stored.
 */
using System;
using System.Linq;

using ElteRio.Condition;

using DorriVik.BravaTor;

namespace ElteRio.TradeAdapter
{
    public class KnConditionAdapter : KnIAdapter
    {
        #region 外部命令

        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERCONDITION;
        }

        /// <summary>
        /// Only GETDEFAULTSKINSTYLE yields data, the result of Copy() on the default condition grid
        /// style; every other message falls through to null.
        /// </summary>
        public object GetAssignData(KnOperMessage message,params object[] sendParams)
        {
            switch (message)
            { 
                case KnOperMessage.GETDEFAULTSKINSTYLE:    //获取默认皮肤样式
                    {
                        return KnDataCenter.KnDefaultSkin.conditionStyle.conditionGridStyle.Copy();
                    }
            }
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETCONDITIONSTYLE:      //设置外观样式
                    {
                        // An empty parameter list is logged and ignored; otherwise only the first
                        // parameter is read, and it must be a KnConditionSheetStyle or the cast
                        // throws.
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, "[KnConditionAdapter] 设置条件单样式失败 :{0}", sendParams);
                            return;
                        }
                        KnConditionSheetStyle gridStyle = (KnConditionSheetStyle)sendParams[0];
                        if (OnSetConditionGridStyle == null) return;
                        OnSetConditionGridStyle(gridStyle);
                    }
                    break;
            }
        }

        #endregion // 外部命令

        private KnConditionCenter.ReceiveAddCondition onReceiveAddCondition = null;
        private KnConditionCenter.ReceiveEditCondition onReceiveEditCondition = null;
        public void Start()
        {
            // The delegates are kept in fields so that Dispose can remove these same instances
            // from KnConditionCenter's events.
            onReceiveAddCondition = new KnConditionCenter.ReceiveAddCondition(KnConditionCenter_OnReceiveAddCondition);
            onReceiveEditCondition = new KnConditionCenter.ReceiveEditCondition(KnConditionCenter_OnReceiveEditCondition);
            KnConditionCenter.OnReceiveAddCondition += onReceiveAddCondition;
            KnConditionCenter.OnReceiveEditCondition += onReceiveEditCondition;

            // The handlers are attached first, so whatever AgainSendAll raises through the add and
            // edit events reaches this adapter before OnFinishSendCacheData fires.
            KnConditionCenter.AgainSendAll();
            if (OnFinishSendCacheData != null)
                OnFinishSendCacheData();
        }

        #region 技术条件改变和新增
        public void KnConditionCenter_OnReceiveEditCondition(KnCondition condition)
        {
            if (OnReceiveEditCondition == null)
                return;

            OnReceiveEditCondition(condition);
        }

        public void KnConditionCenter_OnReceiveAddCondition(KnCondition condition)
        {
            if (OnReceiveAddCondition == null)
                return;

            OnReceiveAddCondition(condition);
        }
        #endregion // 技术条件改变和新增

        #region 释放资源
        public void Dispose()
        {
            KnConditionCenter.OnReceiveAddCondition -= onReceiveAddCondition;
            KnConditionCenter.OnReceiveEditCondition -= onReceiveEditCondition;
        }
        #endregion // 释放资源

        /// <summary>
        /// These two events are static while the handlers above belong to each instance, so a
        /// subscriber receives a condition once for every adapter that has run Start and not yet
        /// Dispose.
        /// </summary>
        public static event ReceiveAddCondition OnReceiveAddCondition;
        public static event ReceiveEditCondition OnReceiveEditCondition;
        public event SetConditionGridStyle OnSetConditionGridStyle;              //设置条件单样式
        public event FinishSendCacheData OnFinishSendCacheData;

        public delegate void FinishSendCacheData();
        public delegate void ReceiveAddCondition(KnCondition condition);
        public delegate void ReceiveEditCondition(KnCondition condition);
        public delegate void SetConditionGridStyle(KnConditionSheetStyle conditionStyle);
    }
}
