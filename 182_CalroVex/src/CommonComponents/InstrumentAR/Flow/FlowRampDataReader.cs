using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class FlowRampDataReader : PtDataReader
    {
        public FlowRampDataReader(ProcedureStep step)
        {
            _request = new CreepBlockRequest(CommsRequestFlags.ImportantCheckError, 
                step.Instrument, this, DataConfigureSettings.PtAll);

            _step = step;

            if (step.DiagnosticSignals != 0)
            {
                _diagnosticDataRequest = new DiagnosticDataRequest(
                    CommsRequestFlags.ImportantCheckError, step.Instrument, step.DiagnosticSignals);
            
                _diagnositicDataRequestTimer = new System.Timers.Timer(1000);
                _diagnositicDataRequestTimer.AutoReset = true;
                _diagnositicDataRequestTimer.Elapsed += OnTimerElapsed;
                _diagnositicDataRequestTimer.Start();
            }
        }

        protected FlowRampDataReader()
        {
        }

        public override ActualCommsError RequestData()
        {
            if  (Count == 0)
            {
                ReadPtData();
            }
            return RequestError;
        }
 
        #region Private

        protected void ReadPtData()
        {
            if (_isFirstCall)
            {
                // This is the first time reading Pt data for this step. Send the gapValue to be included
                var sgv = _step as IStepGapValue;
                if (sgv != null)
                {
                    _request.GapValue = sgv.GapValue;
                }
            }
            _isFirstCall = false;
            ActualCommsError commsError;

            commsError = _request.Request();
            if (_diagnosticDataRequest != null && _diagnosticDataRequestAllowed)
            {
                ActualCommsError diagnosticError = _diagnosticDataRequest.Request();
                if (commsError.IsNoError)
                {
                    commsError = diagnosticError;
                }
                _diagnosticDataRequestAllowed = false;
            }

            // if there wasn't an error already then update.
            if (!(commsError.IsNoError))
            {
                RequestError = commsError;
            }
        }

        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _diagnosticDataRequestAllowed = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_alreadyDisposed)
            {
                // do this here instead of in the finalizer because the timer fires in another thread.  
                if (_diagnositicDataRequestTimer != null)
                {
                    _diagnositicDataRequestTimer.Stop();
                    _diagnositicDataRequestTimer.Elapsed -= OnTimerElapsed; 
                    _diagnositicDataRequestTimer.Dispose();
                }

                _alreadyDisposed = true;
            }
            base.Dispose(disposing);
        }


        public override double UppHeatSinkTemperature 
        { 
            get { return _diagnosticDataRequest != null ? _diagnosticDataRequest.UppHeatSinkTemperature : double.NaN; } 
        }

        public override double LppHeatSinkTemperature 
        { 
            get { return _diagnosticDataRequest != null ? _diagnosticDataRequest.LppHeatSinkTemperature : double.NaN; } 
        }

        public override double CirculatorSetTemperature
        { 
            get { return _diagnosticDataRequest != null ? _diagnosticDataRequest.CirculatorSetTemperature : double.NaN; } 
        }

        public override double CirculatorTemperature 
        {
            get { return _diagnosticDataRequest != null ? _diagnosticDataRequest.CirculatorTemperature : double.NaN; } 
        }

        #endregion
        
        /// <summary>
        /// The step doing the request.
        /// </summary>
        private readonly ProcedureStep _step;

        /// <summary>
        /// Helper class that actually talks to the instrument to perform the request on all the data.  
        /// </summary>
        private readonly CreepBlockRequest _request;

        /// <summary>
        /// The Diagnostic request if there is one.
        /// </summary>
        private readonly DiagnosticDataRequest _diagnosticDataRequest;

        /// <summary>
        /// Variable to indicate that diagnostic data was already request for a specific time frame.  
        /// </summary>
        private bool _diagnosticDataRequestAllowed = true;

        private readonly System.Timers.Timer _diagnositicDataRequestTimer;
        private bool _alreadyDisposed = false;
        private bool _isFirstCall = true;
    }
}
