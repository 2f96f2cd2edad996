/*
 * Turns order, cancel, trade and triggered-condition notifications from an adapter into alerts for
 * the user. For each kind of event a system config value decides the alert: 0 gives none, 1
 * appends a formatted line to a shared alert window, and 2 plays a sound file. Initialize
 * registers the adapter, subscribes to its four events and then starts it. The style event
 * supplies the style and the owner form that LoadingData uses to reach the UI thread, so text
 * alerts rely on that event having arrived first. The alert window is created on demand and
 * forgotten when it closes.
 */
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using KNPlugin;
using System;
using System.IO;
using System.Media;
using System.Windows.Forms;
using ElteRio.Condition;
using ElteRio.TradeApi;
using DorriVik;

namespace KNAfterwardsTip
{
    /// <summary>
    ///  事后提醒功能
    /// </summary>
    public class KnAfterwardsTipPlugin : KnIPlugin
    {
        /// <summary>
        /// 消息适配器
        /// </summary>
        private KnAfterwardsTipAdapter adapter = new KnAfterwardsTipAdapter();

        /// <summary>
        /// 消息样式
        /// </summary>
        private KnAfterwardsTipStyle style = new KnAfterwardsTipStyle();

        /// <summary>
        /// 加载事后提醒插件窗体
        /// </summary>
        private Form owenForm;

        /// <summary>
        /// 事后提醒窗体
        /// </summary>
        private KnAfterwardsTipFrom afterwardsTip;

        #region   KnIPlugin   成员
        /// <summary>
        /// The handlers are attached before Start, so events raised as soon as the adapter starts
        /// already have a listener.
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(this.adapter);
            this.adapter.OnReceiveOrder += new KnAfterwardsTipAdapter.ReceiveOrder(adapter_OnReceiveOrder);
            this.adapter.OnReceiveTradeDetail += new KnAfterwardsTipAdapter.ReceiveTradeDetail(adapter_OnReceiveTradeDetail);
            this.adapter.OnReceiveTriggerCondition += new KnAfterwardsTipAdapter.ReceiveTriggerCondition(adapter_OnReceiveTriggerCondition);
            this.adapter.OnReceiveStyle += new KnAfterwardsTipAdapter.ReceiveStyle(adapter_OnReceiveStyle);
            this.adapter.Start();
        }

        /// <summary>
        /// 收到样式
        /// </summary>
        /// <param name="style"></param>
        /// <param name="owenForm"></param>
        private void adapter_OnReceiveStyle(KnAfterwardsTipStyle style, Form owenForm)
        {
            // Replacing the style affects only windows created afterwards; a window that is
            // already open keeps the colours it was given.
            this.style = style;

            this.owenForm = owenForm;
        }

        /// <summary>
        /// mIConditionTip picks the alert, and any value other than 0, 1 or 2 produces no alert at
        /// all. The sound index 2 selects the condition sound file.
        /// </summary>
        private void adapter_OnReceiveTriggerCondition(KnCondition data)
        {
            if (KnDataCenter.sysConfig.mIConditionTip == 0)
            {
                return;
            }
            else if (KnDataCenter.sysConfig.mIConditionTip == 1)
            {
                this.LoadingData("系统信息",
                    "条件单 -> 合约：" + data.ai_InstrumentID + "，方向：" + KnEnumReflection.ReflectionDirection(data.ai_Direction) +
                    "，开平：" + KnEnumReflection.ReflectionOffset(data.ai_Offset) + "，投保：" + KnEnumReflection.ReflectionHedgeFlag(data.ai_HedgeFlag) +
                    "，手数：" + data.ai_Volume.ToString() + "，价格：" + KnEnumReflection.ReflectionPriceType(data.ai_PriceType));
            }
            else if (KnDataCenter.sysConfig.mIConditionTip == 2)
            {
                this.SoundStart(2);
            }
        }

        /// <summary>
        /// mTradeTip picks the alert in the same way, with sound index 1. The trade line puts the
        /// price before the hedge flag, while the order lines put it last.
        /// </summary>
        private void adapter_OnReceiveTradeDetail(KNTTradeField data)
        {
            if (KnDataCenter.sysConfig.mTradeTip == 0)
            {
                return;
            }
            else if (KnDataCenter.sysConfig.mTradeTip == 1)
            {
                this.LoadingData("系统信息",
                    "成交 -> 合约：" + data.instrumentID + "，方向：" + KnEnumReflection.ReflectionDirection(data.direction) +
                    "，开平：" + KnEnumReflection.ReflectionOffset(data.offsetFlag) + "，价格：" + data.price.ToString() +
                    "，投保：" + KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag) + "，手数：" + data.volume.ToString());
            }
            else if (KnDataCenter.sysConfig.mTradeTip == 2)
            {
                this.SoundStart(1);
            }
        }

        /// <summary>
        /// isCancelOrder picks the setting, the window title and the sound. A cancel uses
        /// mICancelTip, the title "撤单信息" and sound 3, while an order uses mIOrderTip, "系统信息" and
        /// sound 0. For example, a cancel with mICancelTip 1 appends "撤单 -&gt; 报单编号：…", and its
        /// title is used only if no window is open yet.
        /// </summary>
        private void adapter_OnReceiveOrder(KNTOrderField data, bool isCancelOrder)
        {
            string operation = string.Empty;
            if (isCancelOrder)
            {
                operation = "撤单 -> ";
                if (KnDataCenter.sysConfig.mICancelTip == 0)
                {
                    return;
                }
                else if (KnDataCenter.sysConfig.mICancelTip == 1)
                {
                    this.LoadingData("撤单信息",
                        operation + "报单编号：" + data.orderIndex.ToString() + "，合约：" + data.instrumentID +
                        "，方向：" + KnEnumReflection.ReflectionDirection(data.direction) + "，开平：" + KnEnumReflection.ReflectionOffset(data.offsetFlag) +
                        "，投保：" + KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag) + "，手数：" + data.volumeTotalOriginal.ToString() +
                        "，价格：" + data.limitPrice.ToString());
                }
                else if (KnDataCenter.sysConfig.mICancelTip == 2)
                {
                    this.SoundStart(3);
                }
            }
            else
            {
                operation = "下单 -> ";
                if (KnDataCenter.sysConfig.mIOrderTip == 0)
                {
                    return;
                }
                else if (KnDataCenter.sysConfig.mIOrderTip == 1)
                {
                    this.LoadingData("系统信息",
                       operation + "合约：" + data.instrumentID + "，方向：" + KnEnumReflection.ReflectionDirection(data.direction) +
                       "，开平：" + KnEnumReflection.ReflectionOffset(data.offsetFlag) + "，投保：" + KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag) +
                       "，手数：" + data.volumeTotalOriginal.ToString() + "，价格：" + data.limitPrice.ToString());
                }
                else if (KnDataCenter.sysConfig.mIOrderTip == 2)
                {
                    this.SoundStart(0);
                }
            }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="formText"></param>
        /// <param name="message"></param>
        private void LoadingData(string formText, string message)
        {
            // A single window is reused. Later messages are appended to it, and its title stays
            // the one from the first message that opened it.
            // Invoke runs the check, the creation and the append on the owner's UI thread, where
            // closing the window resets afterwardsTip, and blocks until they end.
            this.owenForm.Invoke(new Action(() =>
            {
                if (this.afterwardsTip == null)
                {
                    this.afterwardsTip = new KnAfterwardsTipFrom(formText);
                    // Making the owner form the Owner keeps the alert window above that form, and
                    // it is minimized and closed along with it.
                    this.afterwardsTip.Owner = this.owenForm;
                    this.afterwardsTip.SetStyle(this.style);

                    // The closing handler is attached before Show so that closing the window
                    // always clears the field.
                    this.afterwardsTip.FormClosing += new FormClosingEventHandler(afterwardsTip_FormClosing);
                    this.afterwardsTip.Show();
                }

                this.afterwardsTip.AddData(message);
            })
            );
        }

        /// <summary>
        /// porpType maps 0 to the order sound, 1 to trade, 2 to condition and 3 to cancel. Each
        /// file name comes from the resources and is resolved against the process's current
        /// directory. A missing file returns silently with no sound.
        /// </summary>
        private void SoundStart(int porpType)
        {
            string filePath = string.Empty;
            if (porpType == 0)
            {
                if (!File.Exists(".\\" + Properties.Resources.OrderInster))
                {
                    return;
                }

                filePath = ".\\" + Properties.Resources.OrderInster;
            }
            else if (porpType == 1)
            {
                if (!File.Exists(".\\" + Properties.Resources.Deal))
                {
                    return;
                }

                filePath = ".\\" + Properties.Resources.Deal;
            }
            else if (porpType == 2)
            {
                if (!File.Exists(".\\" + Properties.Resources.Condition))
                {
                    return;
                }

                filePath = ".\\" + Properties.Resources.Condition;
            }
            else if (porpType == 3)
            {
                if (!File.Exists(".\\" + Properties.Resources.CancelOrder))
                {
                    return;
                }

                filePath = ".\\" + Properties.Resources.CancelOrder;
            }

            // The path is still empty only when porpType falls outside 0–3.
            if (filePath == string.Empty)
            {
                return;
            }

            using (SoundPlayer player = new SoundPlayer(filePath))
            {
                // Play starts playback on another thread and returns without waiting for the sound
                // to finish.
                player.Play();
            }
        }

        private void afterwardsTip_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing the field makes the next text alert create a new window. This runs on the
            // UI thread, the same thread that performs the null check in LoadingData.
            this.afterwardsTip = null;
        }

        //不做任何参数设置
        public void SetParam(params object[] param) { }

        //无卸载内容
        public void UnInitialize() { }

        //返回该插件ID
        public string GetPluginID()
        {
            return "AfterwardsTip";
        }

        //无需用户自定义界面，返回null
        public object GetControl()
        {
            return null;
        }

        //返回用户的插件类型
        public KnPluginType GetPluginType()
        {
            return KnPluginType.AfterwardsTip;
        }

        #endregion
    }
}
