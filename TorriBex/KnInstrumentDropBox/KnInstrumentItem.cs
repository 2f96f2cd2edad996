/*
 * Holds the state of one list entry: its position, display text, the instrument record it stands
 * for, the rectangle it is drawn in, and whether it is shown and selected; Copy builds a new entry
 * that carries the same field values.
 */
using System.Drawing;
using System.Windows.Forms;
using ElteRio;


namespace TorriBex.KnInstrumentDropBox
{
    public class KnInstrumentItem
    {
        /// <summary>
        ///项在列表中的位置
        /// </summary>
        public int itemIndex = 0;

        /// <summary>
        ///项要显示内容
        /// </summary>
        public string displayText = string.Empty;

        /// <summary>
        ///所对应合约
        /// </summary>
        public KNInstrumentField instrument = new KNInstrumentField();

        /// <summary>
        ///项显示区域
        /// </summary>
        public RectangleF rectange = new Rectangle(0, 0, 1, 1);

        /// <summary>
        ///是否对该项显示
        /// </summary>
        public bool isShow = true;

        /// <summary>
        /// 控件中是否选中改项
        /// </summary>
        public bool isSelected = false;

        /// <summary>
        /// 拷贝该项
        /// </summary>
        /// <returns>新创建项</returns>
        public KnInstrumentItem Copy()
        {
            // Fields are set one by one, so a field added to the class later must also be added
            // here or copies will keep its default.
            KnInstrumentItem t = new KnInstrumentItem();
            t.itemIndex = this.itemIndex;
            t.displayText = this.displayText;
            t.isShow = this.isShow;
            // Assigned directly and not rebuilt, so the copy holds whatever the original's field
            // holds.
            t.instrument = this.instrument;        
            t.isSelected = this.isSelected;
            t.rectange = this.rectange;
            return t;
        }
    }
}
