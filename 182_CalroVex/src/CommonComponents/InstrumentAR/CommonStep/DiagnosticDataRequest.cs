/*
 * Reads up to four temperature values from the instrument, choosing which ones by the flags in
 * SignalsToRequest. Request first clears all four results to NaN. It then runs one internal value
 * read per flagged signal in a fixed order, and stores each reading only when that read succeeds.
 * The outcome is saved in RequestError and also returned. Callers read the temperature properties
 * after Request and treat NaN as not requested or not read.
 */
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal class DiagnosticDataRequest : CommsRequest
    {
        public DiagnosticDataRequest(CommsRequestFlags requestFlags, ArInstrument instrument, DiagnosticSignals signalsToRequest)
            : base("UNIRD 262203", requestFlags, instrument)
        {
            SignalsToRequest = signalsToRequest;
        }

        public double UppHeatSinkTemperature { get; private set; }
        public double LppHeatSinkTemperature { get; private set; }
        public double CirculatorSetTemperature { get; private set; }
        public double CirculatorTemperature { get; private set; }
        /// <summary>
        /// These are bit flags, and a signal is read only when its bit is set. A value of zero
        /// requests nothing, so Request returns NoError with every value left at NaN.
        /// </summary>
        public DiagnosticSignals SignalsToRequest { get; set; }

        public override ActualCommsError Request()
        {
            ActualCommsError commError;

            // Clearing first means values from an earlier call never survive into this one. Any
            // signal that was not requested, or whose read fails, stays NaN.
            UppHeatSinkTemperature = LppHeatSinkTemperature = CirculatorSetTemperature = CirculatorTemperature = double.NaN;
            commError = ActualCommsError.NoError;
            if ((SignalsToRequest & DiagnosticSignals.UppHeatSinkTemperature) != 0)
            {
                // Each read runs whatever the previous one returned, so commError ends up holding
                // the result of the last flagged read. For example, with both heat-sink flags set,
                // a failed upper read followed by a successful lower read leaves NoError.
                commError = ReadUppHeatSinkTemperature();
            }
            if ((SignalsToRequest & DiagnosticSignals.LppHeatSinkTemperature) != 0)
            {
                commError = ReadLppHeatSinkTemperature();
            }
            if ((SignalsToRequest & DiagnosticSignals.CirculatorSetTemperature) != 0)
            {
                commError = ReadCirculatorSetTemperature();
            }
            if ((SignalsToRequest & DiagnosticSignals.CirculatorTemperature) != 0)
            {
                commError = ReadCirculatorTemperature();
            }

            if (!commError.IsNoError)
            {
                // Only failures are traced, but the error is recorded in RequestError either way.
                System.Diagnostics.Trace.WriteLine("Diagnostic data request failed " + commError.ToString());
            }
            RequestError = commError;
            return commError;
        }

        private ActualCommsError ReadUppHeatSinkTemperature()
        {
            // Each reader builds its own internal request over Comms. It copies DoubleValue into
            // its property only on success and leaves NaN otherwise.
            CommsValueRequest request = new CommsValueRequest("UNIRD 262203", CommsRequestFlags.Internal, Comms);
            ActualCommsError commError = request.Request();
            if(commError.IsNoError)
            {
                UppHeatSinkTemperature = request.DoubleValue;
            }
            return commError;
        }

        private ActualCommsError ReadLppHeatSinkTemperature()
        {
            CommsValueRequest request = new CommsValueRequest("UNIRD 262205", CommsRequestFlags.Internal, Comms);
            ActualCommsError commError = request.Request();
            if (commError.IsNoError)
            {
                LppHeatSinkTemperature = request.DoubleValue;
            }
            return commError;
        }

        private ActualCommsError ReadCirculatorSetTemperature()
        {
            CommsValueRequest request = new CommsValueRequest("UNIRD 262344", CommsRequestFlags.Internal, Comms);
            ActualCommsError commError = request.Request();
            if (commError.IsNoError)
            {
                CirculatorSetTemperature = request.DoubleValue;
            }
            return commError;
        }

        private ActualCommsError ReadCirculatorTemperature()
        {
            CommsValueRequest request = new CommsValueRequest("UNIRD 262345", CommsRequestFlags.Internal, Comms);
            ActualCommsError commError = request.Request();
            if (commError.IsNoError)
            {
                CirculatorTemperature = request.DoubleValue;
            }
            return commError;
        }
    }
}
