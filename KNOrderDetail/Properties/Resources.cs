namespace KNOrderDetail.Properties
{
    /// <summary>
    /// The order grid's resource strings. The plug-in runs twice (tab 交易委托 and the lower half
    /// of 我的持仓), and each view keeps its own column layout file.
    /// </summary>
    internal static class Resources
    {
        internal static string pluginId
        {
            get { return "KnOrderDetail"; }
        }

        /// <summary>Column layout of the main-window order grid (ADAPTERORDERDETAIL).</summary>
        internal static string DelegateGridColumnsFilePath
        {
            get { return ".\\DataConfig\\DelegateGridColumns.dat"; }
        }

        /// <summary>Column layout of the order grid under the positions (ADAPTERPOSITIONORDERDETAIL).</summary>
        internal static string PositionDelegateGridColumnsFilePath
        {
            get { return ".\\DataConfig\\PositionDelegateGridColumns.dat"; }
        }
    }
}
