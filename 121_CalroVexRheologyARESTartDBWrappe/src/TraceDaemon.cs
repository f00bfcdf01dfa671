/*
 * Collects the instrument's trace log into a dictionary of TraceMsg entries. The constructor
 * subscribes to TRACE_HEAD; each head update runs traceUpdate, which stores the head, pulls the
 * tail, wrap and data objects, and raises updateFlag once they arrive. A caller polling UpdateFlag
 * then calls UpdateDic, which parses the trace text into entries keyed by time and sequence and
 * clears the flag. The head, the flag and the dictionary are guarded by lockFlag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class TraceMsg
    {
        private readonly int iTime;
        private readonly int iSeq;
        private readonly string msg;

        public TraceMsg(int time, int seq, string msg)
        {
            this.iTime = time;
            this.iSeq = seq;
            this.msg = msg;
        }

        /// <summary>
        /// The physical time stored with the native log
        /// </summary>
        public int ITime
        {
            get { return iTime; }
        }

        /// <summary>
        /// The physical time as floating point seconds
        /// </summary>
        public float Time
        {
            // Divides by 1000, so ITime 1234 reads as 1.234 seconds.
            get { return iTime / 1000.0f; }
        }

        /// <summary>
        /// The sequence number
        /// </summary>
        public int Seq
        {
            get { return iSeq; }
        }

        /// <summary>
        /// The message as native
        /// </summary>
        public string Msg
        {
            get { return msg; }
        }

        /// <summary>
        /// Good hash function, same time and seq the same, but must be ignored on compare
        /// </summary>
        /// <returns>The hash</returns>
        public override int GetHashCode()
        {
            // Packs time into the high bits and the low 16 bits of seq into the low bits: time 5
            // and seq 3 give 5 × 65536 + 3 = 327683. Time bits above 16 shift out, so times 65536
            // apart with equal seq give the same value. UpdateDic uses this value as the
            // dictionary key.
            return (iTime << 16) | (iSeq & 0xffff);
        }

        /// <summary>
        /// The string for the trace message
        /// </summary>
        /// <returns>The formatted message</returns>
        public override string ToString()
        {
            // Produces seconds to three decimals, then sequence and message, such as '1.234 : 7
            // text'.
            return string.Format("{0} : {1} {2}", Time.ToString("F3"), Seq, Msg);
        }
    }

    public class TraceDaemon
    {
        private readonly ISuperTartDB tart;
        private readonly object lockFlag = new object();
        private bool updateFlag;

        private readonly Dictionary<int, TraceMsg> traceDic;
        private readonly char[] splitChar = { ' ' };

        private int iHead;
        private int lastCount;
        private string traceStr;

        /// <summary>
        /// Create the daemon
        /// </summary>
        /// <param name="tart">The tart</param>
        public TraceDaemon(ISuperTartDB tart)
        {
            this.tart = tart;
            traceDic = new Dictionary<int, TraceMsg>();

            // The callback is registered and bound to TRACE_HEAD before the object is subscribed
            // and pulled.
            tart.SetRxTrig(9, traceUpdate);
            tart.RegisterRxTrig(TocDef.TRACE_HEAD, 9);
            tart.SetTimedSubscribe(TocDef.TRACE_HEAD, 4);
            tart.PullObjectFromServer(TocDef.TRACE_HEAD);
        }

        /// <summary>
        /// Reacts only to TRACE_HEAD and ignores other object ids; it returns 1 in every case.
        /// </summary>
        private int traceUpdate(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            TocDef td = (TocDef)objId;

            if (td == TocDef.TRACE_HEAD)
            {
                int head = (int)tart.GetObject(TocDef.TRACE_HEAD);
                lock (lockFlag)
                    iHead = head;


                // All three pulls start before any waiting, so they run concurrently; TRACE_DATA
                // is pulled with the arguments 0 and 16384.
                var tasks = new Task[]
                {
                    tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef.TRACE_TAIL),
                    tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef.TRACE_WRAP),
                    tart.PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef.TRACE_DATA, 0, 16384),
                };

                // WaitTx must return true for TRACE_TAIL, TRACE_WRAP and TRACE_TBL in turn; the
                // pulls then get at most 3000 ms together. WaitAny returns 0 only when the WhenAll
                // task wins, and only then is updateFlag set.
                if (tart.WaitTx(TocDef.TRACE_TAIL))
                {
                    if (tart.WaitTx(TocDef.TRACE_WRAP))
                    {
                        if (tart.WaitTx(TocDef.TRACE_TBL))
                        {
                            if (Task.WaitAny(Task.WhenAll(tasks), Task.Delay(3000)) == 0)
                            {
                                lock (lockFlag)
                                    updateFlag = true;
                            }
                        }
                    }
                }
                    
            }

            return 1;
        }

        /// <summary>
        /// A flag for get and reset
        /// </summary>
        public bool UpdateFlag
        {
            // Read-only here; UpdateDic is the only place that clears the flag.
            get
            {
                lock (lockFlag)
                {
                    return updateFlag;
                }
            }
        }

        public int Head
        {
            get
            {
                lock (lockFlag)
                    return iHead;
            }
        }

        /// <summary>
        /// The trace log dictionary
        /// </summary>
        public Dictionary<int, TraceMsg> TraceLog
        {
            get
            {
                // Returns the live dictionary, so the lock covers only fetching the reference, not
                // later reads by the caller.
                lock (lockFlag)
                    return traceDic;
            }
        }

        /// <summary>
        /// Return the string for the index
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="bVerbose">Include time and order</param>
        /// <param name="iSeq">The sequence</param>
        /// <returns>The formatted string, verbose or not</returns>
        public string GetTraceStr(int index, bool bVerbose, out int iSeq)
        {
            iSeq = 0;
            lock (lockFlag)
            {
                try
                {
                    // Position follows Dictionary enumeration order; an out-of-range index returns
                    // the exception message as the string, with iSeq left at 0.
                    TraceMsg val = traceDic.ElementAt(index).Value;
                    iSeq = val.Seq;
                    return bVerbose ? val.ToString() : formatMsg(val.Msg);
                }
                catch (ArgumentOutOfRangeException exc)
                {
                    return exc.Message;
                }
            }
        }

        private string formatMsg(string s)
        {
            // In the short form, messages starting with VirtualOpcode are reduced to a single
            // space.
            if (s.StartsWith("VirtualOpcode"))
                return " ";
            else
                return s;
        }
        /// <summary>
        /// Update the log dictionary
        /// </summary>
        public bool UpdateDic()
        {
            lock (lockFlag)
            {
                // Requires tart to be a SuperTartDB; the cast throws otherwise.
                traceStr = ((SuperTartDB)tart).TartDBX.GetTraceBuffer();

                string[] nArr = traceStr.Split('\n');

                bool first = true;

                foreach (string s in nArr)
                {
                    // The first line of the buffer is skipped.
                    if (first)
                    {
                        first = false;
                        continue;
                    }

                    // Splits into at most four parts: time, an ignored second token, sequence, and
                    // the rest as the message, so '1234 x 7 motor on' gives time 1234, seq 7 and
                    // message 'motor on'. Lines with fewer parts or a non-numeric time or seq are
                    // skipped.
                    string[] spl = s.Split(splitChar, 4);

                    if (spl.Length == 4)
                    {
                        int time, seq;
                        if (int.TryParse(spl[0], out time) && int.TryParse(spl[2], out seq))
                        {
                            TraceMsg trace = new TraceMsg(time, seq, spl[3]);
                            // An entry already stored under the same key is kept, so re-reading an
                            // overlapping buffer adds only new lines.
                            if (!traceDic.ContainsKey(trace.GetHashCode()))
                                traceDic.Add(trace.GetHashCode(), trace);
                        }
                    }
                }

                lastCount = traceDic.Count;

                updateFlag = false;
                return true;
            }
        }
    }
}
