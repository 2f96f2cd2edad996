/*
 * Turns risk-control enum values into the Chinese words written to the log. Each method is a plain
 * switch from value to label, with an empty string for any value the switch does not name.
 */
namespace ElteRio.RiskControl
{
    /// <summary>
    /// Maps risk-control enums to Chinese labels for the log.
    /// </summary>
    public static class KnRiskControlEnumReflection
    {
        /// <summary>
        /// Worked case: KnRiskStatus.WaitRspCancelOrder returns "等待撤单响应"; a value cast from an
        /// integer outside the ten listed cases skips the switch and gets the empty string.
        /// </summary>
        public static string ReflectionRiskStatus(KnRiskStatus status)
        {
            switch (status)
            {
                case KnRiskStatus.Suspended:
                    return "挂起";
                case KnRiskStatus.Available:
                    return "可用";
                case KnRiskStatus.Start:
                    return "启动";
                case KnRiskStatus.WaitRspOrder:
                    return "等待报单响应";
                case KnRiskStatus.WaitCancelOrder:
                    return "等待撤单";
                case KnRiskStatus.Complete:
                    return "已完成";
                case KnRiskStatus.WaitRspCancelOrder:
                    return "等待撤单响应";
                case KnRiskStatus.WaitAnewOrder:
                    return "等待重新报单";
                case KnRiskStatus.WaitRspAnewOrder:
                    return "等待重新报单响应";
                case KnRiskStatus.Error:
                    return "已失败";
            }
            return string.Empty;
        }

        /// <summary>
        /// Only Loss and Profit have labels; any other value returns string.Empty.
        /// </summary>
        public static string ReflectionRiskTirggerWay(KnRiskTirggerWay way)
        {
            switch (way)
            {
                case KnRiskTirggerWay.Loss:
                    return "止损";
                case KnRiskTirggerWay.Profit:
                    return "止盈";
            }
            return string.Empty;
        }
    }
}
