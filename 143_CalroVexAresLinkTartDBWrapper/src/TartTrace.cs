/*
 * Collects trace lines from the tart database into a list. The receive trigger for TRACE_DATA only
 * sets a volatile flag. A caller polling CheckMsg clears the flag, reads the trace buffer and
 * appends its non-empty lines under a lock. It then reports the first new position and the count
 * added through OnListChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using CalroVex.AresLink;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartTrace : List<string>
    {
        public delegate void ListChanged(int offset, int count);
        public event ListChanged OnListChanged;
        private readonly TartWrap.RxTrig rxTrig;
        private volatile bool updateFlag;
        private readonly TartWrap tart;
        private readonly object lockFlag;
        private readonly char[] traceDelim = {'\n','\r'};

        public TartTrace(TartWrap tart)
        {
            this.tart = tart;
            this.lockFlag = new Object();
            this.rxTrig = this.traceUpdate;
            tart.SetRxTrig((int)TartTrigEnum.RxTrig.Trace, this.rxTrig);
            tart.RegisterRxTrig(Toc09Def.TocDef.TRACE_DATA, (int)TartTrigEnum.RxTrig.Trace);
            tart.SetTimedSubscribe(Toc09Def.TocDef.TRACE_DATA, 0);
            tart.SetTimedSubscribe(Toc09Def.TocDef.TRACE_HEAD, 0);
            tart.SetTimedSubscribe(Toc09Def.TocDef.TRACE_TAIL, 0);
            this.updateFlag = false;
        }

        private int traceUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            this.updateFlag = true;
            return 1;
        }

        private void pushMsg()
        {
            string msgStr = this.tart.TartDBX.GetTraceBuffer();
            // Splitting on both \n and \r leaves empty pieces at CRLF pairs; these are skipped, so
            // a\r\nb\n adds two lines and raises the event with the previous count and 2.
            string[] sA = msgStr.Split(this.traceDelim);
            int cnt0 = this.Count;
            int cnt1 = 0;
            lock (this.lockFlag) 
            { 
                foreach (string s in sA)
                {
                    if (s.Length > 0)
                    {
                        this.Add(s);
                        cnt1++;
                    }
                }
            }
            if (cnt1 != 0)
            {
                if (this.OnListChanged != null) this.OnListChanged(cnt0, cnt1);
            }
        }

        public bool CheckMsg()
        {
            if (this.updateFlag)
            {
                // The flag is cleared before the read, so a trigger arriving during the read is
                // picked up by the next poll.
                this.updateFlag = false;
                this.pushMsg();
                return true;
            }
            return false;
        }
    }
}
