/*
 * Field-only classes that JavaScriptSerializer fills from the VerifyVersion reply: a
 * KnVersionResult holds a list of VersionDescription entries, each of which may hold
 * ActionDescription items. A value reaches a field only when a JSON key matches its name; missing
 * keys leave fields null.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace KnVersion
{
    public class KnVersionResult
    {
        public string status;
        public string msg;
        public List<VersionDescription> data;
        public string minVersion;
    }

    public class VersionDescription
    {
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
