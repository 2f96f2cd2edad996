/*
 * Holds one log entry's level, timestamp, message text and format arguments, and can duplicate
 * itself.
 */
using System;

namespace IxveZa
{
    public class LogMessage
    {
        public IxveZaEnum level;
        public DateTime time;
        public string msg;
        public object[] param;
        public LogMessage Copy()
        {
            LogMessage lm = new LogMessage();
            lm.level = this.level;
            lm.msg = this.msg;
            lm.time = this.time;
            if( this.param != null )
            {
                // A new array keeps the copy's argument list separate, but the argument objects
                // themselves are shared.
                lm.param = new object[this.param.Length];
                this.param.CopyTo(lm.param, 0);
            }
            return lm;
        }
    }
}
