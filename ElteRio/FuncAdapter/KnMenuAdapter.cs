/*
 * Forwards menu messages to the menu view through three events: style change, discrepancy-gold
 * display and trade-menu display. SendMessage is the only member that raises them, and each case
 * returns quietly when no handler is attached. Nothing is cached, so a handler attached after a
 * message was sent never receives that message. GetAssignData always returns null.
 */
using System;
using System.Linq;
using DorriVik.BravaTor;
using IxveZa;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnMenuAdapter : KnIAdapter
    {
        public delegate void SetMenuStyle(KnFormStyle style);
        public event SetMenuStyle OnSetMenuStyle;

        public delegate void ShowDiscrepancyGold();
        public event ShowDiscrepancyGold OnShowDiscrepancyGold;
        public delegate void ShowTradeMenu();
        public event ShowTradeMenu OnShowTradeMenu;

        #region 对外
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERMENU;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Unlisted messages are ignored. The early returns below behave like break, because
            // nothing follows the switch.
            switch (message)
            {
                case KnOperMessage.SETMENUSTYLE:
                    // An empty params array is logged as an error and dropped. Otherwise index 0
                    // must be a KnFormStyle, because it is cast directly.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write( IxveZaEnum.ERROR,"[MenuAdapter] 设置顶部菜单栏样式失败 :{0}", sendParams);
                        return;
                    }

                    KnFormStyle style = (KnFormStyle)sendParams[0];

                    if (this.OnSetMenuStyle == null)
                    {
                        return;
                    }
                    OnSetMenuStyle(style);
                    break;
                case KnOperMessage.DISCREPANCYGOLD:
                    if (this.OnShowDiscrepancyGold == null)
                    {
                        return;
                    }
                    OnShowDiscrepancyGold();
                    break;
                case KnOperMessage.SHOWTRADEMENU:
                    if (this.OnShowTradeMenu == null)
                    {
                        return;
                    }
                    OnShowTradeMenu();
                    break;
            }
        }
        #endregion

        public void Start()
        {

        }

        public void Dispose()
        {

        }
    }
}
