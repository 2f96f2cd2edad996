/*
 * Shows a small fixed-size order window with a lot-count spinner and four buttons, and turns a
 * button press into a draw-line message carrying lot count, direction and offset. The constructor
 * stores the style, the Load handler applies it together with the button captions and the spinner
 * range, and all four buttons share one click handler. That handler sends the message to the
 * owner's active adapter when the input manager reports that the owner handles messages, and
 * otherwise to the chart or tick-map adapter picked by the selected tab.
 */
using System;
using System.Windows.Forms;
using TorriBex.KnFrameForm;
using DorriVik.BravaTor;
using BravaTor = DorriVik.BravaTor;
using ElteRio;
using ElteRio.UI;

namespace KNDrawLineOrder
{
    public partial class KnDrawLineOrder : KnFrameForm
    {
        /// <summary>
        /// Style bundle passed in by the plugin; it is read only in the Load handler.
        /// </summary>
        private KnDrawLineStyle style;

        public KnDrawLineOrder(KnDrawLineStyle style)
        {
            InitializeComponent();
            this.style = style;
        }

        private void KnDrawLineOrder_Load(object sender, EventArgs e)
        {
            this.Text = @"画线下单";
            label1.Text = @"手数";

            btnBuyOpen.ButtonText = @"买开";
            btnSellOpen.ButtonText = @"卖开";
            btnSellflat.ButtonText = @"卖平";
            btnBuyFlat.ButtonText = @"买平";

            // Styling is applied after the captions are set; the label takes the button foreground
            // colour because the style has no separate entry for it.
            SetFrameStyle(style.fromStyle);
            upDownVolume.SetNumberUpDownStyle(style.KnNumberUpDownStyle);
            btnBuyOpen.SetButtonStyle(style.KnButtonStyle);
            btnSellOpen.SetButtonStyle(style.KnButtonStyle);
            btnSellflat.SetButtonStyle(style.KnButtonStyle);
            btnBuyFlat.SetButtonStyle(style.KnButtonStyle);
            label1.ForeColor = style.KnButtonStyle.ButtonForeColor;

            // Repeats the designer values so the spinner starts at 1 within the range 1 to 1000
            // each time the form loads.
            upDownVolume.MaxValue = 1000;
            upDownVolume.MinValue = 1;
            upDownVolume.ValueText = @"1";
        }

        private void BtnClick(object sender, EventArgs e)
        {
            TorriBex.KnButton.KnButton btn = sender as TorriBex.KnButton.KnButton;
            // Defaults to buy-open, which is what a click keeps if the sender's name matches none
            // of the four buttons.
            BravaTor.KNTDirection direction = BravaTor.KNTDirection.Buy;
            BravaTor.KNTOffset offset = BravaTor.KNTOffset.Open;
            // Matching uses the control Name set in the designer, so renaming a button there makes
            // it fall back to buy-open.
            if (btn.Name == @"btnBuyOpen")
            {
                direction = BravaTor.KNTDirection.Buy;
                offset = BravaTor.KNTOffset.Open;
            }
            else if (btn.Name == @"btnSellOpen")
            {
                direction = BravaTor.KNTDirection.Sell;
                offset = BravaTor.KNTOffset.Open;
            }
            else if (btn.Name == @"btnSellflat")
            {
                direction = BravaTor.KNTDirection.Sell;
                offset = BravaTor.KNTOffset.Close;
            }
            else if (btn.Name == @"btnBuyFlat")
            {
                direction = BravaTor.KNTDirection.Buy;
                offset = BravaTor.KNTOffset.Close;
            }

            // Owner is assigned by the plugin before Show. If no adapter is active, nothing is
            // sent.
            if (InputManager.GetIsHandleMessage(this.Owner))
            {
                KnIAdapter adapter = InputManager.GetActiveAdapter(this.Owner);
                if (adapter != null)
                {
                    /**
                    argument[0] 手数
                    argument[1] 买卖
                    argument[2] 开平
                    **/
                    adapter.SendMessage(KnOperMessage.DRAWLINE, new object[] { Convert.ToInt32( upDownVolume.ValueText), direction, offset });
                }
            }
            else
            {
                // Only the Candlestick and Tick tab values are routed to an adapter; any other
                // selected tab sends nothing.
                string instType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB, null).ToString();
                if (instType == @"Candlestick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.DRAWLINE, new object[] { Convert.ToInt32(upDownVolume.ValueText), direction, offset });
                }
                else if (instType == @"Tick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.DRAWLINE, new object[] { Convert.ToInt32(upDownVolume.ValueText), direction, offset });
                }
            }
        }
    }
}
