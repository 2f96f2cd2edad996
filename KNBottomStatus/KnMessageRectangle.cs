/*
 * Shows one right-aligned line in the status bar: a welcome text until the first order or message
 * arrives, then whichever of the two was set last. SetOrder and SetMessage both set orderArrive,
 * which no member resets. They also set isShowOrder, which decides whether Draw formats the stored
 * order or prints the stored string.
 */
using System;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeApi;

namespace KNBottomStatus
{
    public class KnMessageRectangle
    {
        private Rectangle rectangle;
        private KNTOrderField order;
        private string message;
        private bool orderArrive;
        private bool isShowOrder = true;

        public KnMessageRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;
        }

        public void SetRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;
        }

        public void SetOrder(KNTOrderField tempOrder)
        {
            order = tempOrder;
            isShowOrder = true;
            orderArrive = true;
        }

        public void SetMessage(string message)
        {
            this.message = message;
            isShowOrder = false;
            this.orderArrive = true;
        }

        public void Draw(Graphics g, KnBottomStatusStyle style)
        {
            g.SetClip(rectangle);
            g.Clear(style.BottomStatusBackColor);
            if (!orderArrive)
            {
                string strFoot = "欢迎使用" + KnDataCenter.AppConfig.SoftName + "！";
                SizeF sizeFoot = KnFontHelper.CalculateTextSize(g, strFoot, style.BottomStatusMessageFont);
                // X is the right edge minus the text width, which right-aligns the text. Y centres
                // it and adds 2 px: Height 24 and text height 16 give Y + (24 - 16 + 4) / 2 = Y +
                // 6.
                using (SolidBrush brush = new SolidBrush(style.BottomOrderForeColor)) g.DrawString(strFoot, style.BottomStatusMessageFont, brush, rectangle.X + rectangle.Width - sizeFoot.Width, rectangle.Y + (rectangle.Height - sizeFoot.Height + 4) / 2);
                return;
            }
            string strOrder = string.Empty;
            if (isShowOrder)
            {
                // Fields joined by spaces: instrument, the direction, offset and hedge flag texts,
                // the original volume with a unit suffix, then the order's status message.
                strOrder = String.Format("{0} {1} {2} {3} {4} {5}", order.instrumentID, KnEnumReflection.ReflectionDirection(order.direction), KnEnumReflection.ReflectionOffset(order.offsetFlag), KnEnumReflection.ReflectionHedgeFlag(order.hedgeFlag), order.volumeTotalOriginal.ToString() + "手", order.orderStatusMsg);
            }
            else
            {
                strOrder = message;
            }
            SizeF sizeOrder = KnFontHelper.CalculateTextSize(g, strOrder, style.BottomStatusMessageFont);
            // The error colour is picked for orders whose status is Error and for every plain
            // message; other orders use the normal order colour.
            using (SolidBrush brush = new SolidBrush(order.orderStatus == DorriVik.BravaTor.KNTOrderStatus.Error || !isShowOrder ? style.BottomErrorOrderForeColor : style.BottomOrderForeColor)) g.DrawString(strOrder, style.BottomStatusMessageFont, brush, rectangle.X + rectangle.Width - sizeOrder.Width, rectangle.Y + (rectangle.Height - sizeOrder.Height + 4) / 2);
        }

    }
}
