
/*
 * Converts condition-status and trigger enum values into fixed Chinese display labels using switch
 * statements. Neither method keeps any state.
 */
namespace ElteRio.Condition {
    public static class KnConditionEnumReflection {

        /// <summary>
        /// Each listed status sets con to its label. A value with no case leaves con as
        /// string.Empty, so callers get an empty label and no exception. Adding a member to
        /// KnConditionStatus without a case here shows it blank.
        /// </summary>
        public static string ReflectionConditionStatus(KnConditionStatus data) {

            string con = string.Empty;

            switch (data) {

                case KnConditionStatus.Complete:

                    con = "已完成";
                    break;
                case KnConditionStatus.WaitComplete:

                    con = "未触发";
                    break;
                case KnConditionStatus.LoseEfficacy:

                    con = "已失效";
                    break;
                case KnConditionStatus.Remove:

                    con = "已删除";
                    break;
                case KnConditionStatus.Suspend:

                    con = "已挂起";
                    break;
                case KnConditionStatus.Start:

                    con = "已启动";
                    break;
                case KnConditionStatus.WaitRspOrder:

                    con = "等待报单响应";
                    break;
                case KnConditionStatus.WaitCancelOrder:

                    con = "等待撤单";
                    break;
                case KnConditionStatus.WaitRspCancelOrder:

                    con = "等待撤单响应";
                    break;
                case KnConditionStatus.WaitAnewOrder:

                    con = "等待重新报单";
                    break;
                case KnConditionStatus.WaitRspAnewOrder:

                    con = "等待重新报单响应";
                    break;
                case KnConditionStatus.Error:

                    con = "已失败";
                    break;
            }

            return con;
        }

        /// <summary>
        /// Each listed trigger returns its label directly. Any other value, including a newly added
        /// KnTrigger member, falls out of the switch and gets the empty string returned at the end.
        /// </summary>
        public static string ReflectionTrigger(KnTrigger trigger) {

            switch (trigger) {
                case KnTrigger.Price:
                    return "价格条件";
                case KnTrigger.Time:
                    return "时间条件";
                case KnTrigger.OnExchange:
                    return "交易所开盘";
                case KnTrigger.CallAuction:
                    return "集合竞价";
                case KnTrigger.Manual:
                    return "手动发出";
            }

            return "";
        }
    }
}
