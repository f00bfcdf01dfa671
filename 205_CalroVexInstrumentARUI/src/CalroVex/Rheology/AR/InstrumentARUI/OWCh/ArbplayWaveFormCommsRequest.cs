using System.Diagnostics;
using System.Globalization;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentARUI.OWCh
{
    /// <summary>
    /// Loads a generated chirp into the instrument for arbitrary-wave playback. Like the ARBTBL
    /// wave table request, it sends ARBPLAY with the sample count, then one line per sample, then
    /// a closing "2", and expects the sample count back.
    /// </summary>
    internal class ArbplayWaveFormCommsRequest : CommsRequest
    {
        private readonly short[] _samples;

        public ArbplayWaveFormCommsRequest(short[] samples, CommsRequestFlags requestFlags, IArComms comms)
            : base("ARBPLAY " + FormatValueForComms(samples.Length), requestFlags, comms, 1)
        {
            _samples = samples;
            // A long waveform is written one line at a time before the reply comes.
            TimeoutTime = 300000;
        }

        protected override bool SendCommand(string text)
        {
            var result = base.SendCommand(text);

            if (result)
            {
                var originalCommsDisplayBufferUpdateEnabled = Comms.CommsDisplayBufferUpdateEnabled;

                try
                {
                    // The comms display is paused while the samples are written, so a long
                    // waveform does not flood it.
                    Comms.CommsDisplayBufferUpdateEnabled = false;
                    foreach (var sample in _samples)
                    {
                        if (!Comms.Write(MakeCommandToSend(sample.ToString(CultureInfo.InvariantCulture))))
                        {
                            result = false;
                            break;
                        }
                    }

                    Comms.CommsDisplayBufferUpdateEnabled = originalCommsDisplayBufferUpdateEnabled;

                    if (result && !Comms.Write(MakeCommandToSend("2")))
                    {
                        result = false;
                    }
                    else if (result)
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
            int countReturned;

            // The reply must be the number of samples the instrument received.
            if (!TryParse(reply, out countReturned) || countReturned != _samples.Length)
            {
                Trace.WriteLine("ArbplayWaveFormCommsRequest.ProcessReply count does not match waveform length");
                errorCode = ArCommsErrorCode.ChecksumFailed;
                SetLastError(errorCode, "Waveform count wrong - sent " + _samples.Length + " reply " + reply, Command);
            }

            return errorCode;
        }
    }
}
