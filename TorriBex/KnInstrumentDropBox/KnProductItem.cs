/*
 * Holds one entry of the product list: its indexes, display text, product record, selection flag
 * and drawing rectangle, with a Copy method for duplicating entries.
 */
using System.Drawing;
using ElteRio;

namespace TorriBex.KnInstrumentDropBox
{
    public class KnProductItem
    {
        /// <summary>
        /// Copies five fields; indexInLine and rowIndex keep their default of 0 in the copy, and
        /// product is copied by plain assignment.
        /// </summary>
        public KnProductItem Copy()
        {
            KnProductItem item = new KnProductItem();
            item.itemIndex = itemIndex;
            item.displayText = displayText;
            item.product = product;
            item.isSelected = isSelected;
            item.rectange = rectange;
            return item;
        }

        public int itemIndex = 0;
        public int indexInLine = 0;
        public int rowIndex = 0;
        public string displayText = string.Empty;
        public KNDtSrvProductField product = new KNDtSrvProductField();
        public RectangleF rectange = new Rectangle(0, 0, 1, 1);
        public bool isSelected = false;
    }
}
