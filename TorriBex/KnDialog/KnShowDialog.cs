/*
 * Builds a confirmation prompt for an order action, shows it modally and returns whether the user
 * confirmed it. Each overload turns its enum arguments into display text through KnEnumReflection
 * and assembles a content string. It then creates a KnTipDialog from the order-type text, the
 * operation, the content and the operation text, applies the style and blocks on ShowDialog. The
 * result is true only when the dialog closes with DialogResult.OK. The overloads differ only in
 * the content they show: order fields with a price type, a literal price, a price plus a time, no
 * offset, all orders, or one instrument's orders.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DorriVik;
using DorriVik.BravaTor;
using ElteRio.TradeApi;

namespace TorriBex.KnDialog
{
    /// <summary>
    /// 显示各种类型的对话框
    /// </summary>
    public static class KnShowDialog
    {
        /// <summary>
        /// Shows the order fields, with the price column taken from the price type's display text
        /// rather than from a number.
        /// </summary>
        public static bool ShowDialog(KnTipDialogStyle style, KnOperationEnum operation, KnOrderInsterType type, string instrumentID, KNTDirection direction,
           KNTOffset offsetFlag, KNTHedgeFlag hedgeFlag, int volume, KNTPriceType priceType)
        {
            // The order-type and operation texts go to the dialog separately from the content
            // string, so the same content can appear under different headings.
            string typeText = KnEnumReflection.RefOrderInsterType(type);
            string operationText = KnEnumReflection.RefOperationType(operation);
            // Six positional arguments fill the labelled fields in order: instrument ID,
            // direction, offset, hedge flag, volume and price type.
            string content = string.Format("合约：{0},方向：{1},开平：{2},投保：{3},手数：{4},价格：{5}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction),
                KnEnumReflection.ReflectionOffset(offsetFlag), KnEnumReflection.ReflectionHedgeFlag(hedgeFlag),
                volume.ToString(), KnEnumReflection.ReflectionPriceType(priceType));

            KnTipDialog tipSimpleDialog = new KnTipDialog(typeText, operation, content, operationText);
            // The style is applied before ShowDialog because ShowDialog blocks until the dialog
            // closes, so any later styling would land on a dialog that is already closed.
            tipSimpleDialog.SetStyle(style);
            tipSimpleDialog.ShowDialog();
            // Cancel, the close box and any other result apart from OK all count as declining, so
            // the caller must act only on true.
            if (tipSimpleDialog.DialogResult == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Confirms cancelling every pending order; the content is fixed text and does not depend
        /// on any order data.
        /// </summary>
        public static bool ShowDialog(KnTipDialogStyle style, KnOperationEnum operation, KnOrderInsterType type)
        {
            string typeText = KnEnumReflection.RefOrderInsterType(type);
            string operationText = KnEnumReflection.RefOperationType(operation);
            // With no format arguments, string.Format returns the text as it is, provided the text
            // contains no brace characters.
            string content = string.Format("撤用户所有挂单");

            KnTipDialog tipSimpleDialog = new KnTipDialog(typeText, operation, content, operationText);
            tipSimpleDialog.SetStyle(style);
            tipSimpleDialog.ShowDialog();
            if (tipSimpleDialog.DialogResult == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Confirms cancelling the pending orders of one instrument, with the instrument taken from
        /// the list that is passed in.
        /// </summary>
        public static bool ShowDialog(KnTipDialogStyle style, KnOperationEnum operation, KnOrderInsterType type, List<KNTOrderField> ordrlist)
        {
            string typeText = KnEnumReflection.RefOrderInsterType(type);
            string operationText = KnEnumReflection.RefOperationType(operation);
            string content = string.Empty;


            // Only the first order's instrumentID is read. An empty list makes First throw
            // InvalidOperationException, and a null list throws ArgumentNullException.
            content = string.Format("撤合约代码为{0}的所有挂单", ordrlist.First().instrumentID);

            KnTipDialog tipSimpleDialog = new KnTipDialog(typeText, operation, content, operationText);
            tipSimpleDialog.SetStyle(style);
            tipSimpleDialog.ShowDialog();
            if (tipSimpleDialog.DialogResult == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        

        /// <summary>
        /// Same prompt as the price-type overload, but the price is shown exactly as the caller
        /// formatted it.
        /// </summary>
        public static bool ShowDialog(KnTipDialogStyle style, KnOperationEnum operation, KnOrderInsterType type, string instrumentID, KNTDirection direction,
           KNTOffset offsetFlag, KNTHedgeFlag hedgeFlag, int volume, string price)
        {
            string typeText = KnEnumReflection.RefOrderInsterType(type);
            string operationText = KnEnumReflection.RefOperationType(operation);
            string content = string.Format("合约：{0},方向：{1},开平：{2},投保：{3},手数：{4},价格：{5}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction),
                KnEnumReflection.ReflectionOffset(offsetFlag), KnEnumReflection.ReflectionHedgeFlag(hedgeFlag),
                volume.ToString(), price);

            KnTipDialog tipSimpleDialog = new KnTipDialog(typeText, operation, content, operationText);
            tipSimpleDialog.SetStyle(style);
            tipSimpleDialog.ShowDialog();
            if (tipSimpleDialog.DialogResult == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the order time as a seventh field after the price, in the form the caller supplies.
        /// </summary>
        public static bool ShowDialog(KnTipDialogStyle style, KnOperationEnum operation, KnOrderInsterType type, string instrumentID, KNTDirection direction,
          KNTOffset offsetFlag, KNTHedgeFlag hedgeFlag, int volume, string price, string time)
        {
            string typeText = KnEnumReflection.RefOrderInsterType(type);
            string operationText = KnEnumReflection.RefOperationType(operation);
            string content = string.Format("合约：{0},方向：{1},开平：{2},投保：{3},手数：{4},价格：{5}，委托时间：{6}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction),
                KnEnumReflection.ReflectionOffset(offsetFlag), KnEnumReflection.ReflectionHedgeFlag(hedgeFlag),
                volume.ToString(), price, time);

            KnTipDialog tipSimpleDialog = new KnTipDialog(typeText, operation, content, operationText);
            tipSimpleDialog.SetStyle(style);
            tipSimpleDialog.ShowDialog();
            if (tipSimpleDialog.DialogResult == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload has no offset argument, so the content leaves out the offset field and the
        /// price type moves to the fifth placeholder.
        /// </summary>
        public static bool ShowDialog(KnTipDialogStyle style, KnOperationEnum operation, KnOrderInsterType type, string instrumentID, KNTDirection direction,
           KNTHedgeFlag hedgeFlag, int volume, KNTPriceType priceType)
        {
            string typeText = KnEnumReflection.RefOrderInsterType(type);
            string operationText = KnEnumReflection.RefOperationType(operation);
            string content = string.Format("合约：{0},方向：{1},投保：{2},手数：{3},价格：{4}",
                instrumentID, KnEnumReflection.ReflectionDirection(direction),
                KnEnumReflection.ReflectionHedgeFlag(hedgeFlag),
                volume.ToString(), KnEnumReflection.ReflectionPriceType(priceType));

            KnTipDialog tipSimpleDialog = new KnTipDialog(typeText, operation, content, operationText);
            tipSimpleDialog.SetStyle(style);
            tipSimpleDialog.ShowDialog();
            if (tipSimpleDialog.DialogResult == DialogResult.OK)
            {
                return true;
            }
            return false;
        }
    }
}
