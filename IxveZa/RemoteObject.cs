/*
 * Forwards log calls, possibly from another application domain, to any subscribed handler with
 * level, message and arguments unchanged.
 */
using System;

namespace IxveZa
{
    public class RemoteObject : MarshalByRefObject
    {
        public delegate void SendMessageToDebug(int logType, string msg, params object[] param);
        public event SendMessageToDebug OnSendMessageToDebug;
        public void SendMessage(int logType, string msg, params object[] param)
        {
            if (OnSendMessageToDebug != null)
            {
                try { OnSendMessageToDebug(logType, msg, param); }
                catch (Exception) { }
            }
        }
        public override object InitializeLifetimeService()
        {
            // A null lease means the remoting proxy never expires while idle.
            return null;
        }
    }
}
