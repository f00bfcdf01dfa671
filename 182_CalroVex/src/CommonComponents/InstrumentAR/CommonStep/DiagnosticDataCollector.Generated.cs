#region File Notes/ChangeList
//
// File description:
// Generated type class file for type DiagnosticDataCollector
//
#endregion
using System;
using System.Threading;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.InstrumentARComms;
using ArVariables = CalroVex.CommonComponents.InstrumentAR.ARVariableConstants;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Samples the temperature-control diagnostic signals and, when the magneto-rheology accessory
    /// is active, its flux density into DiagnosticData on a background thread. StartCollection
    /// clears old points and starts the thread, and StopCollection signals it to stop. The thread
    /// adds at most one row per pass, then sleeps for the interval. It ends on its own after the
    /// first comms error.
    /// </summary>
    internal class DiagnosticDataCollector
    {
        /// <summary>
        /// Null when the instrument reports no diagnostic signals. The loop then skips the
        /// diagnostic request, and rows come only from the accessory request.
        /// </summary>
        readonly DiagnosticDataRequest _request;
        /// <summary>
        /// Null unless the magneto-rheology accessory is active when the collector is built. Any
        /// non-null value is known to that point, because the check is never repeated later.
        /// </summary>
        readonly AccessoryDataPoint _accessoryDataRequest;

        public ResultsMatrix DiagnosticData { get; private set; }

        /// <summary>
        /// Position within the accessory request's returned values from which the flux density is
        /// read.
        /// </summary>
        readonly int _mrFluxDensityRequestDataIndex = 0;
        /// <summary>
        /// Pause after each successful pass. The period between rows is this value plus the time
        /// the requests take, for example 1000 ms plus 40 ms of comms gives about 1.04 s.
        /// </summary>
        readonly int _requestTimeInterval = 1000;//1000ms = 1sec

        /// <summary>
        /// Manual-reset stop signal. StartCollection clears it and StopCollection sets it. The
        /// collection loop polls it without blocking.
        /// </summary>
        readonly ManualResetEvent _stopThread = new ManualResetEvent(false);

        public DiagnosticDataCollector(CommsRequestFlags requestFlags, ProcedureStep step)
        {
            // The signal flags decide both whether a diagnostic request exists and which columns
            // the matrix gets.
            DiagnosticSignals availableSignals = step.Instrument.TemperatureControlInternal.AvailableDiagnosticSignals;
            if (availableSignals != DiagnosticSignals.None)
            {
                _request = new DiagnosticDataRequest(requestFlags, step.Instrument, availableSignals);
            }
            // The false argument is passed through to IsAccessoryActive unchanged.
            if (step.RunTrail.IsAccessoryActive(ArAccessoryType.MagnetoRheology, false))
            {
                _accessoryDataRequest = new AccessoryDataPoint(step, step.Instrument);
            }

            DiagnosticData = new ResultsMatrix();
            DiagnosticData.CalculationsSuspended = true;

            // The time column is always present, while each signal column is added only if its
            // flag is set. For example, flags holding just UppHeatSinkTemperature give a matrix
            // with two variables.
            DiagnosticData.AddVariable(VariableConstants.ZoneTimeSeconds);
            if ((availableSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
            {
                DiagnosticData.AddVariable(ArVariables.UppHeatSinkTemperature);
            }
            if ((availableSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
            {
                DiagnosticData.AddVariable(ArVariables.LppHeatSinkTemperature);
            }
            if ((availableSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
            {
                DiagnosticData.AddVariable(ArVariables.CirculatorSetTemperature);
            }
            if ((availableSignals & DiagnosticSignals.CirculatorTemperature) != 0)
            {
                DiagnosticData.AddVariable(ArVariables.CirculatorTemperature);
            }

            // The flux density column needs both an active accessory and the flux density bit in
            // its data flags.
            if (_accessoryDataRequest != null)
            {
                if ((_accessoryDataRequest.DataFlags & DataConfigureSettings.MagnetoRheologyFluxDensity) != 0)
                {
                    DiagnosticData.AddVariable(ArVariables.MagnetoRheologyFluxDensity);
                }
            }
        }

        /// <summary>
        /// Clears earlier points, so each run's rows start at index 0 and its time column starts
        /// near zero.
        /// </summary>
        public void StartCollection()
        {
            // prepare/start starting
            DiagnosticData.RemoveAllPoints();
            // Must come before the thread starts. Otherwise a set left by an earlier
            // StopCollection would end the new loop on its first check.
            _stopThread.Reset();
            new Thread(CollectData) { Name = "collect diagnostic data background" }.Start();
        }
        /// <summary>
        /// Only signals the thread and does not wait for it. A pass already running finishes first,
        /// so one more row can still be added after this returns.
        /// </summary>
        public void StopCollection()
        {
            _stopThread.Set();
        }

        private void CollectData()
        {
            // Row times are seconds since the thread started, taken from UTC so that local clock
            // shifts do not bend the series.
            DateTime startTime = DateTime.UtcNow;

            //send the initial values for the accessories
            if (_accessoryDataRequest != null) { _accessoryDataRequest.SendInitialValues(); }

            // A zero timeout makes WaitOne a plain check of the stop signal, so the loop never
            // blocks here.
            while (!_stopThread.WaitOne(0, false))
            {
                ActualCommsError ace = ActualCommsError.NoError;
                // The current point count is the index the new row will take, so both requests in
                // this pass write into the same row.
                int startIndex = DiagnosticData.PointCount;
                bool isPointAdded = false;

                // When this request is absent, ace stays NoError, which lets the accessory request
                // below still run.
                if (_request != null)
                {
                    ace = _request.Request();
                    if (ace.IsNoError)
                    {
                        DiagnosticData.AddPoint();
                        isPointAdded = true;
                        DiagnosticData.SetValue(VariableConstants.ZoneTimeSeconds, startIndex, (DateTime.UtcNow - startTime).TotalSeconds, FromExperiment.No);
                        // The really "current" variables
                        DiagnosticData.SetValue(ArVariables.UppHeatSinkTemperature, startIndex, _request.UppHeatSinkTemperature, FromExperiment.No);
                        DiagnosticData.SetValue(ArVariables.LppHeatSinkTemperature, startIndex, _request.LppHeatSinkTemperature, FromExperiment.No);
                        //The hose out set point vs Actual
                        DiagnosticData.SetValue(ArVariables.CirculatorSetTemperature, startIndex, _request.CirculatorSetTemperature, FromExperiment.No);
                        DiagnosticData.SetValue(ArVariables.CirculatorTemperature, startIndex, _request.CirculatorTemperature, FromExperiment.No);
                    }
                }

                // The accessory is queried only if the diagnostic request, when made, succeeded. A
                // failed diagnostic read therefore skips the accessory for this pass and ends the
                // loop below.
                if (ace.IsNoError && _accessoryDataRequest != null)
                {
                    ace = _accessoryDataRequest.Request();
                    if (ace.IsNoError)
                    {
                        // The row and its time value are added here only when the diagnostic
                        // branch did not already add them, so one pass never creates two rows.
                        if (!isPointAdded)
                        {
                            DiagnosticData.AddPoint();
                            DiagnosticData.SetValue(VariableConstants.ZoneTimeSeconds, startIndex, (DateTime.UtcNow - startTime).TotalSeconds, FromExperiment.No);
                        }

                        DiagnosticData.SetValue(ArVariables.MagnetoRheologyFluxDensity, startIndex, _accessoryDataRequest.GetValue(_mrFluxDensityRequestDataIndex), FromExperiment.No);
                    }
                }
                // Any error from either request stops collection for good. Only a new
                // StartCollection resumes it.
                if (ace.IsNoError)
                {
                    Thread.Sleep(_requestTimeInterval);
                }
                else
                {
                    //turn off the requestion if there is a problem of some kind
                    break;
                }
            }
        }
    }
}
