/*
 * Uploads an arbitrary-wave table to the instrument. It first sends "ARBTBL" with the variable
 * number, and once the base send succeeds it writes each TableData value, clamped to [-1, 1] in G6
 * format, as its own command. A final "2" follows, then a half-second pause. The reply must parse
 * as a count equal to TableData.Count, and anything else is reported as ChecksumFailed. TableData
 * must be set before the request is sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    internal class ArbitraryWaveTableCommsRequest : CommsRequest
    {
        public ArbitraryWaveTableCommsRequest(ArbitraryWaveMotorVariable variable,
            CommsRequestFlags requestFlags, ArInstrument instrument)
            : base("ARBTBL " + FormatValueForComms((int)variable),
            requestFlags, instrument, 1)
        {
            Instrument = instrument;
            TimeoutTime = 300000;
        }

        protected ArbitraryWaveTableCommsRequest() { }

        private ArInstrument Instrument { get; set; }

        public bool IsCommsSupported
        {
            // True only when an instrument is present and reports IsDhrInstrument. SendCommand
            // does not check this itself.
            get { return (Instrument != null && Instrument.IsDhrInstrument); }
        }

        public List<double> TableData { get; set; }

        protected override bool SendCommand(string text)
        {
            var result = base.SendCommand(text);

            if (result)
            {
                // The setting is saved here so that the finally block restores it even if a write
                // throws partway through the table.
                var originalCommsDisplayBufferUpdateEnabled = Comms.CommsDisplayBufferUpdateEnabled;

                try
                {
                    for (var loop = 0; loop < TableData.Count; loop++)
                    {
                        var value = TableData[loop];
                        // Clamping example: 1.7 is sent as 1, -2.3 as -1, and 0.25 unchanged.
                        if (value > 1.0)
                        {
                            value = 1.0;
                        }
                        else if (value < -1.0)
                        {
                            value = -1.0;
                        }
                        // The first failed write stops the remaining values. The "2" terminator is
                        // still attempted afterwards.
                        if (!Comms.Write(MakeCommandToSend(FormatValueForComms(value, "G6"))))
                        {
                            result = false;
                            break;
                        }
                        // From the value at index 21 (the 22nd) onward, display-buffer updates are
                        // switched off for the rest of the table.
                        if (loop > 20)
                        {
                            Comms.CommsDisplayBufferUpdateEnabled = false;
                        }
                    }

                    Comms.CommsDisplayBufferUpdateEnabled = originalCommsDisplayBufferUpdateEnabled;

                    // The "2" is sent after all values. The 500 ms sleep happens only when that
                    // write succeeds.
                    if (!Comms.Write(MakeCommandToSend("2")))
                    {
                        result = false;
                    }
                    else
                    {
                        Thread.Sleep(500);
                    }
                }
                finally
                {
                    Comms.CommsDisplayBufferUpdateEnabled = originalCommsDisplayBufferUpdateEnabled;
                }
            }

            return result;
        }

        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            CheckParameter.ForNull(reply);

            base.ProcessReply(reply);
            var errorCode = ArCommsErrorCode.None;
            var countReturned = 0;

            // Example: after 128 values, the reply "128" gives None, while "127" or a non-numeric
            // reply sets ChecksumFailed with both counts in the message.
            if (TryParse(reply, out countReturned))
            {
                if (countReturned != TableData.Count)
                {
                    Trace.WriteLine("ArbitraryWaveTableCommsRequest.ProcessReply count does not match table length");
                    errorCode = ArCommsErrorCode.ChecksumFailed;
                    SetLastError(errorCode, "Wave table count wrong - sent " + TableData.Count + " reply " + reply, Command);
                }
            }
            else
            {
                Trace.WriteLine("ArbitraryWaveTableCommsRequest.ProcessReply Invalid count");
                errorCode = ArCommsErrorCode.ChecksumFailed;
                SetLastError(errorCode, "Wave table invalid reply - sent " + TableData.Count + " reply " + reply, Command);
            }

            return errorCode;
        }
    }
}
