namespace ElteRio.Properties
{
    /// <summary>
    /// ElteRio's resource strings: the files the risk-control and condition centres load at login
    /// and save on exit, beside the other settings under .\DataConfig\.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Global stop-loss/take-profit parameters (KnRiskControlParams).</summary>
        internal static string RiskParams
        {
            get { return ".\\DataConfig\\RiskParams.xml"; }
        }

        /// <summary>Automatic stop-loss/take-profit settings (KnAutoRiskControlList).</summary>
        internal static string AutoRiskList
        {
            get { return ".\\DataConfig\\AutoRiskList.xml"; }
        }

        /// <summary>Stop-loss/take-profit items (List of KnRiskControl).</summary>
        internal static string RiskControls
        {
            get { return ".\\DataConfig\\RiskControls.xml"; }
        }

        /// <summary>Conditional orders (List of KnCondition).</summary>
        internal static string Condition
        {
            get { return ".\\DataConfig\\Condition.xml"; }
        }
    }
}
