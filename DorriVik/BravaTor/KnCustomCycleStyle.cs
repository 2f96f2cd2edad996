/*
 * Bundles five nested styles as public fields that serialize as child elements: frame, button,
 * text box, dropdown and a cycle-management style. Copy builds a new instance from what each
 * nested style's own Copy returns, rather than sharing the nested objects.
 */
using DorriVik.BravaTor;
using System;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnCustomCycleStyle
    {
        /// <summary>
        /// Each nested field is read and then has Copy called on it, so a nested style set to null
        /// makes this method throw NullReferenceException.
        /// </summary>
        public KnCustomCycleStyle Copy()
        {
            KnCustomCycleStyle knCustomCycleFrameStyle = new KnCustomCycleStyle()
            {
                KnButtonStyle = this.KnButtonStyle.Copy(),
                KnCustomCycleFrameStyle = KnCustomCycleFrameStyle.Copy(),
                KnUserDropDownStyle = this.KnUserDropDownStyle.Copy(),
                KnUserTextBoxStyle = this.KnUserTextBoxStyle.Copy(),
                KnManageCycleStyle = this.KnManageCycleStyle.Copy()
            };

            return knCustomCycleFrameStyle;
        }

        #region Frame属性

        public KnFrameStyle KnCustomCycleFrameStyle = new KnFrameStyle();

        #endregion

        #region 按钮属性

        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        #endregion

        #region 用户框属性

        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();

        #endregion

        #region 选择列表框属性

        public KnUserDropDownStyle KnUserDropDownStyle = new KnUserDropDownStyle();

        #endregion

        #region 条件自定义方法属性

        public KnManageCycleStyle KnManageCycleStyle = new KnManageCycleStyle();       

        #endregion
    }
}
