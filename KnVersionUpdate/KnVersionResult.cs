/*
 * Plain data holders for a version-check reply: a status, a message, the lowest version, and a
 * list of versions that each carry their own list of per-file actions.
 */
using System.Collections.Generic;

namespace KnVersionUpdate
{
    public class KnVersionResult
    {
        /// <summary>
        /// 状态
        /// </summary>
        public string status;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string msg;

        /// <summary>
        /// 集合
        /// </summary>
        public List<VersionDescription> data;

        /// <summary>
        /// 最小版本
        /// </summary>
        public string minVersion;
    }

    public class VersionDescription
    {
        /// <summary>
        /// Every field here, including versions, times and flags, is a string, so any number or
        /// flag must be parsed by whoever reads it.
        /// </summary>
        public string version;

        public string updateVersion;

        public string updateVersionAddress;

        public string time;

        public string forceFlag;

        public string backVersion;

        public List<ActionDescription> actionDescription;

        public string description;

    }

    public class ActionDescription
    {
        public string file;
        public string address;
        public string operWay;
        public string action;
        public string key;
        public string value;
    }
}
