namespace DorriVik.BravaTor
{
    /// <summary>
    /// 单合约行情样式
    /// </summary>
    public class KnOneInstrumentStyle
    {
        /// <summary>
        /// 按钮主题
        /// </summary>
        public KnButtonStyle buttonStyle = new KnButtonStyle();

        /// <summary>
        /// 窗体主题
        /// </summary>
        public KnFrameStyle frameStyle = new KnFrameStyle();

        /// <summary>
        /// 五档行情样式
        /// </summary>
        public KnListViewStyle listViewStyle = new KnListViewStyle();

        
        /// <summary>
        /// 分类行情列表
        /// </summary>
        public KnTreeListViewStyle treeListViewStyle = new KnTreeListViewStyle();

        /// <summary>
        /// 数据样式
        /// </summary>
        public KnSearchTextBoxStyle textBoxStyle = new KnSearchTextBoxStyle();

         /// <summary>
        /// 标题样式
        /// </summary>
        public KnUserLabelStyle labelStyle = new KnUserLabelStyle();

         /// <summary>
        /// 行情分割线样式
        /// </summary>
        public KnUserDevideLineStyle  userDevideLineStyle = new KnUserDevideLineStyle();
        
    }
}
