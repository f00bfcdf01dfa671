/*
 * Keeps a local log of trace messages read from the server's trace buffer. The constructor
 * installs TraceUpdate as receive trigger 9, registers it for TRACE_HEAD, asks for timed notices
 * and pulls the head once. On each TRACE_HEAD notice the trigger stores the head index, pulls the
 * tail, wrap and data objects and, once all three waits succeed, sets updateFlag. A caller that
 * sees UpdateFlag set calls UpdateDic, which parses the buffer text into traceDic and clears the
 * flag. lockFlag guards the head, the flag and the dictionary between the trigger and its callers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.AresLink.Toc09Def;
using System.Linq;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class TraceDaemon
    {
        private readonly ISuperTartDB tart;
        /// <summary>
        /// Holding the delegate in a field keeps it reachable for as long as this object is.
        /// </summary>
        private readonly TartWrap.RxTrig rxTrig;
        private bool updateFlag = false;
        private readonly object lockFlag = new object();
        /// <summary>
        /// Keyed by TraceMsg.GetHashCode(), so a message already present is skipped when the buffer
        /// is parsed again; only the first message with a given hash is kept.
        /// </summary>
        private readonly Dictionary<int, TraceMsg> traceDic;
        private readonly char[] splitChar = new char[] { ' ' };
        private int iHead;
        private int lastCount;
        private string traceStr;


        public TraceDaemon(ISuperTartDB tart)
        {
            this.tart = tart;
            this.traceDic = new Dictionary<int, TraceMsg>();
            
            rxTrig = new TartWrap.RxTrig(TraceUpdate);

            tart.SetRxTrig(9, rxTrig);

            //Request ALL TRACE OBJECTS upon change in  TRACE_HEAD. // Do BEFORE  setTimeOut, so first call is sure to get proper RX TRIG.
            tart.RegisterRxTrig(TocDef.TRACE_HEAD, 9);

            // Ask for timed notifications
            tart.SetTimedSubscribe(TocDef.TRACE_HEAD, 4);

            // and do the first pull
            tart.PullObjectFromServer(TocDef.TRACE_HEAD);
        }

        private int TraceUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            TocDef tocDef = (TocDef)objId;

            System.Diagnostics.Trace.WriteLine("Got: " + tocDef.ToString());
            
            if (tocDef == TocDef.TRACE_HEAD)

            {
                // The unboxing cast throws InvalidCastException unless the stored object is a
                // boxed int.
                int head = (int)tart.GetObject(TocDef.TRACE_HEAD);
                lock (lockFlag)
                    iHead = head;

                System.Diagnostics.Trace.WriteLine("traceUpdate: head = " + head.ToString());

                // GET ALL THE TRACE OBJECTS
                
                tart.PullObjectFromServer(TocDef.TRACE_TAIL);
                tart.PullObjectFromServer(TocDef.TRACE_WRAP);
                tart.PullObjectFromServer(TocDef.TRACE_DATA,0,16384 );

                // Because the waits are nested, a failed wait on tail or wrap skips the later
                // waits and leaves updateFlag as it was.
                if (tart.WaitTx(TocDef.TRACE_TAIL))
                {
                    if (tart.WaitTx(TocDef.TRACE_WRAP))
                    {
                        // This waits on TRACE_DATA, the trace buffer pulled just above.
                        if (tart.WaitTx(TocDef.TRACE_DATA))
                            lock (lockFlag)
                                updateFlag = true;
                    }
                }
            }
            
            System.Diagnostics.Trace.WriteLine("traceUpdate: update = " + updateFlag.ToString());
            
            // Returns 1 on every path, whatever the object id or the wait results.
            return 1;

        }

        public bool UpdateFlag
        {
            get
            {
                bool flg;
                
                lock (this.lockFlag)
                {
                    flg = this.updateFlag;
                }
                
                return flg;
            }
        }

        public int Head
        {
            get
            {
                int inx;
                
                lock (this.lockFlag)
                {
                    inx = this.iHead;
                }
                
                return inx;
            }
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy; the lock covers only the reading of the
        /// reference.
        /// </summary>
        public Dictionary<int, TraceMsg> TraceLog
        {
            get
            {
                Dictionary<int, TraceMsg> dic;

                lock (this.lockFlag)
                {
                    dic = this.traceDic;
                }

                return dic;
            }
        }

        /// <summary>
        /// ElementAt walks the dictionary in enumeration order, so index 0 is the first entry
        /// enumerated. A negative or too-large index is caught, and the exception message is
        /// returned in place of a trace string with iSeq left at 0.
        /// </summary>
        public string GetTraceStr(int index, bool bVerbose, out int iSeq) 
        {
            iSeq = 0;

            lock (this.lockFlag)
            {
                try
                {
                    TraceMsg msg = traceDic.ElementAt(index).Value;
                    iSeq = msg.Seq;

                    if (bVerbose)
                        return msg.ToString();
                    else
                        return formatMsg(msg.Msg);

                }
                catch (ArgumentOutOfRangeException exc)
                {
                    return exc.Message;
                }
            }
        }

        /// <summary>
        /// A message starting with VirtualOpcode becomes a single space in non-verbose output, and
        /// all other messages pass through unchanged.
        /// </summary>
        private string formatMsg(string s) 
        {
            if (s.StartsWith("VirtualOpcode"))
                return " ";
            
            return s;
        }

        public bool UpdateDic()
        {
            lock (this.lockFlag)
            {
                // The cast throws InvalidCastException if the ISuperTartDB given to the
                // constructor is not a SuperTartDB.
                this.traceStr = ((SuperTartDB)this.tart).TartDBX.GetTraceBuffer();
                string[] lines = this.traceStr.Split(new char[] { '\n' });

                // The first line of the buffer text is treated as a header and skipped.
                bool bHeaderLine = true;

                foreach (string line in lines)
                {
                    if (bHeaderLine)
                        bHeaderLine = false;
                    else
                    {
                        // Splitting into at most four fields keeps the spaces inside the message.
                        // For example, "12 x 345 Axis move done" gives seq 12, tick count 345 and
                        // message "Axis move done"; fields[1] is never read.
                        string[] fields = line.Split(this.splitChar, 4);

                        if (fields.Length == 4)
                        {
                            int iSeq;
                            int iTicCnt;
                            string msgStr = fields[3];

                            // Lines with fewer than four fields, such as a trailing empty line,
                            // are dropped, as are lines whose first or third field is not an
                            // integer.
                            if (int.TryParse(fields[0], out iSeq) && int.TryParse(fields[2], out iTicCnt))
                            {
                                TraceMsg msg = new TraceMsg(iSeq, iTicCnt, msgStr);

                                if (!traceDic.ContainsKey(msg.GetHashCode()))
                                    this.traceDic.Add(msg.GetHashCode(), msg);
                            }
                        }
                    }
                }

                this.lastCount = this.traceDic.Count;
                // Clears the flag under the lock that the trace trigger also takes when it sets it.
                this.updateFlag = false;
                // Always returns true; unparsable lines are simply dropped.
                return true;
            }
        }
        
    }

}
