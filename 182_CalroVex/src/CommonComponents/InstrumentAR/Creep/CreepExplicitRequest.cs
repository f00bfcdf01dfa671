using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Performs an explicit request.
    /// </summary>
    internal class CreepExplicitRequest : CommsRequest
    {
        private CommonStep.DiagnosticSignals _diagnosticSignals = CommonStep.DiagnosticSignals.None;

        public CreepExplicitRequest(CommsRequestFlags requestFlags, ArInstrument instrument, CommonStep.DiagnosticSignals diagnosticSignals)
            : base("READ DISP", requestFlags, instrument)
        {
            Instrument = instrument;
            _diagnosticSignals = diagnosticSignals;
        }
        
        #region Properties
        public PtData DataRecord { get; private set; }

        /// <summary>
        /// Gets the time at which the point was read.
        /// </summary>
        /// <value>The point time.</value>
        public DateTime PointTime { get; protected set; }

        /// <summary>
        /// Gets or sets the step start time.
        /// </summary>
        /// <value>The step time.</value>
        public DateTime StepStartTime { get; set; }

        public ArInstrument Instrument{ get; private set;}
        #endregion

        /// <summary>
        /// Sends the comms request and fills DataRecord if it succeeds.
        /// </summary>
        public override CalroVex.InstrumentARComms.ActualCommsError Request()
        {
            DataRecord = null;  // Clear before trying to get new value.

            // There are 11 slots, all zero, so that any index not read stays zero instead of being
            // out of range.
            List<double> dataList = new List<double>(11);
            for (int i = 0; i < 11; i++)
                dataList.Add(0);
            ActualCommsError commsError;

            // The point time is stamped before any reads. The recorded time is therefore the start
            // of the read sequence, measured from StepStartTime.
            PointTime = DateTime.UtcNow;
            dataList[PtRequestIndex.Time] = (PointTime - StepStartTime).TotalSeconds;

            // The reads run in order and stop at the first comms error. Later slots keep their
            // zero values, but no record is made in that case.
            commsError = ReadValue("READ DISP", dataList, PtRequestIndex.Displacement);
            if (commsError.IsNoError)
                commsError = ReadValue("READ NF", dataList, PtRequestIndex.NormalForce);
            if (commsError.IsNoError)
                commsError = ReadValue("READ TEMP", dataList, PtRequestIndex.Temperature);
            if (commsError.IsNoError)
                commsError = ReadValue("READ SPEED", dataList, PtRequestIndex.Speed);
            if (commsError.IsNoError)
                commsError = ReadValue("READ TORQUE", dataList, PtRequestIndex.Torque);
            if (commsError.IsNoError)
            {
                
                CommsReply<GapValue> resultGap = Instrument.ReadGap();
                commsError = resultGap.CommsError;
                if (commsError.IsNoError)
                    dataList[PtRequestIndex.Gap] = resultGap.Value.InstrumentGap;
            }


            // Each diagnostic signal is read only when its flag is set in the DiagnosticSignals
            // mask.
            if (commsError.IsNoError && (_diagnosticSignals & CommonStep.DiagnosticSignals.UppHeatSinkTemperature) != 0)
                commsError = ReadValue("UNIRD 262203", dataList,
                                                                          PtRequestIndex.UppHeatSinkTemperatureIndex);
            if (commsError.IsNoError && (_diagnosticSignals & CommonStep.DiagnosticSignals.LppHeatSinkTemperature) != 0)
                commsError = ReadValue("UNIRD 262205", dataList,
                                                                          PtRequestIndex.LppHeatSinkTemperatureIndex);
            if (commsError.IsNoError && (_diagnosticSignals & CommonStep.DiagnosticSignals.CirculatorSetTemperature) != 0)
                commsError = ReadValue("UNIRD 262344", dataList,
                                                                          PtRequestIndex.CirculatorSetTemperatureIndex);
            if (commsError.IsNoError && (_diagnosticSignals & CommonStep.DiagnosticSignals.CirculatorTemperature) != 0)
                commsError = ReadValue("UNIRD 262345", dataList,
                                                                          PtRequestIndex.CirculatorTemperatureIndex);

            if (commsError.IsNoError)
            {
                // DataRecord stays null after any failure, so callers must check for null or check
                // RequestError.
                DataRecord = new PtData(dataList, CommonStep.DataConfigureSettings.None, PtRequestIndex.Gap + 1);
            }
            else
			{
                Trace.WriteLine("Explicit request failed " + commsError.ToString());
			}

            RequestError = commsError;
            return commsError;
        }

        /// <summary>Sends a command, and places its value in the saved values.</summary>
        /// <param name="command">The command to send.</param>
        /// <param name="values">The list of saved values. Instrument component time is index 0.</param>
        /// <param name="index">The index in values to save the new value.</param>
        /// <returns>A comms error, if one occurred.</returns>
        private ActualCommsError ReadValue([Localizable(false)] string command, List<double> values, int index)
        {
            CommsValueRequest request = new CommsValueRequest(command, CommsRequestFlags.SendOnlyWhenFree, Comms);
            ActualCommsError commsError = request.Request();
            if (commsError.IsNoError)
            {
                values[index] = request.DoubleValue;
            }
            return commsError;
        }
    }
}
