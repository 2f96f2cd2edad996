/*
 * Holds four sub-style objects for a frame, a button, a check box and a text box. Copy builds a
 * new holder and fills each member with the result of that sub-style's own Copy instead of reusing
 * the original reference.
 */
namespace DorriVik.BravaTor
{
    /// <summary>
    /// 标签设置样式
    /// </summary>
    public class KnLabelSetStyle
    {
        #region 成员属性

        public KnFrameStyle frameStyle = new KnFrameStyle(); //窗体样式
        public KnButtonStyle buttonStyle = new KnButtonStyle(); //按钮样式
        public KnUserCheckBoxStyle checkBoxStyle = new KnUserCheckBoxStyle(); //选择按钮样式
        /// <summary>
        /// Text box style; like the three above, it is created by its initializer, so a new
        /// instance starts with none of the four members null.
        /// </summary>
        public KnUserTextBoxStyle textBoxStyle = new KnUserTextBoxStyle(); 

        #endregion

        #region 公共方法

        //样式拷贝
        public KnLabelSetStyle Copy()
        {
            return new KnLabelSetStyle() 
            { 
                buttonStyle = this.buttonStyle.Copy(),
                checkBoxStyle = this.checkBoxStyle.Copy(),
                frameStyle = this.frameStyle.Copy(),
                textBoxStyle = this.textBoxStyle.Copy()
            };
        }

        #endregion
    }
}
