/*
 * Writes diagnostic lines to the trace listeners, each prefixed with a message kind numbered from
 * 4100 and followed by the calling thread's hash code.
 */
using System.Diagnostics;
using System.Threading;

namespace CalroVex.CommonComponents.TartUI.CodeWrapper
{
    public class IseLifeLine
    {
        public enum IseInfoMsg
        {
            Unknown = 4100,
            Info,
            CodeWrap,
            CompError
        }
        public static void Notify(IseInfoMsg msgId, string s)
        {
            Trace.WriteLine(msgId.ToString() + ": " + s + " Thrd: " + Thread.CurrentThread.GetHashCode().ToString());
        }

    }
}
