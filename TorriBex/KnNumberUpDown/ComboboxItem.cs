namespace TorriBex.KnNumberUpDown
{
    /// <summary>
    /// Item显示单元
    /// </summary>
    public class ComboboxItem
    {
        /// <summary>
        /// 复制Item
        /// </summary>
        /// <returns></returns>
        public ComboboxItem Copy()
        {
            // Returns a new item with the same field values. rectange is a struct, so the copy's
            // area can change without affecting the source.
            ComboboxItem cib = new ComboboxItem();
            cib.itemIndex = this.itemIndex;
            cib.displayText = this.displayText;
            cib.isShow = this.isShow;
            cib.value = this.value;
            cib.isSelected = this.isSelected;
            // The area defaults to 1×1 rather than empty.
            cib.rectange = this.rectange;
            return cib;
        }

        /// <summary>
        /// 显示itemIndex
        /// </summary>
        public int itemIndex = 0;
        /// <summary>
        /// 显示文本
        /// </summary>
        public string displayText = string.Empty;
        /// <summary>
        /// 显示的值
        /// </summary>
        public DorriVik.BravaTor.KNTPriceType value = DorriVik.BravaTor.KNTPriceType.LimitPrice;
        /// <summary>
        /// 考核显示区域
        /// </summary>
        public System.Drawing.RectangleF rectange = new System.Drawing.Rectangle(0,0,1,1);
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool isShow = true;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool isSelected = false;
    }
}
