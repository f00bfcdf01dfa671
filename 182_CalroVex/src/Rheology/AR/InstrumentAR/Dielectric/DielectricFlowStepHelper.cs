/*
 * Drives the dielectric meter for a flow step. It reads the frequency ramp, voltage, circuit mode
 * and average mode from the step's parameters once, at construction. OnStartStep must run before
 * any sweep to set up the meter, and OnEndStep releases it. DoDielectricSweep sets each ramp
 * frequency in turn, triggers a reading and appends one row per frequency to the given results
 * matrix. When the voltage is not kept on, each sweep switches it on first and sets it to
 * _offVoltage afterwards. Every meter call stops at the first error or on a user abort.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    internal sealed class DielectricFlowStepHelper
    {
        private readonly DielectricFrequencyRamp _dielectricFrequencyRamp;
        private readonly ILcrMeter _lcrMeter;
        private readonly double _voltage;
        private readonly bool _useParallelCircuit;
        private readonly DielectricAverageMode _averageMode;
        private readonly ArInstrument _instrument;
        /// <summary>
        /// True leaves the sweep voltage applied for the whole step; false applies it only during
        /// each sweep.
        /// </summary>
        private readonly bool _keepVoltageOn;
        /// <summary>
        /// Applied after each sweep when _keepVoltageOn is false.
        /// </summary>
        private readonly double _offVoltage = 0.01;

        public DielectricFlowStepHelper(ProcedureStep step, ILcrMeter lcrMeter, ArInstrument instrument, bool keepVoltageOn)
        {
            _dielectricFrequencyRamp = new DielectricFrequencyRamp((FrequencyRampType)step.GetIntParameter(RheologyScalarIds.ProcedureFrequencyTypeSelect), step);
            _lcrMeter = lcrMeter;
            _voltage = step.GetParameter(RheologyScalarIds.ProcedureDETAVoltage);
            _useParallelCircuit = step.GetBoolParameter(RheologyScalarIds.ProcedureDETACircuitMode);
            _averageMode = GetStepAverageMode(step);
            _instrument = instrument;
            _keepVoltageOn = keepVoltageOn;
        }

        public ActualCommsError OnStartStep()
        {
            ActualCommsError failReason = _lcrMeter.StartControl();

            if (CheckContinue(failReason))
            {
                // With voltage kept on, it is set once here; otherwise each sweep sets it.
                failReason = _keepVoltageOn ? _lcrMeter.SetVoltage(_voltage) : ActualCommsError.NoError;
                if (CheckContinue(failReason))
                {
                    failReason = _lcrMeter.SetEquivalentCircuit(_useParallelCircuit);
                    if (CheckContinue(failReason))
                    {
                        failReason = _lcrMeter.SetAperture(_averageMode);
                        if (CheckContinue(failReason))
                        {
                            failReason = _lcrMeter.TriggerSourceBus();
                            if (CheckContinue(failReason))
                            {
                                // Sent last, after all the settings above, so the batch includes
                                // them all; any earlier failure skips it.
                                failReason = _lcrMeter.SendBatchedCommands();
                            }
                        }
                    }
                }
            }

            return failReason;
        }

        public ActualCommsError OnEndStep()
        {
            return _lcrMeter.EndControl();
        }

        private bool CheckContinue(ActualCommsError failReason)
        {
            // An abort stops the sweep loops even when no error code has been returned.
            return !_instrument.UserAborted && failReason.IsNoError;
        }

        public ActualCommsError DoDielectricSweep(DateTime stepStartTime, double gap, ResultsMatrix resultsMatrix)
        {
            ActualCommsError failReason = _keepVoltageOn ? ActualCommsError.NoError : _lcrMeter.SetVoltage(_voltage);
            int pointCount = _dielectricFrequencyRamp.PointCount;
            // Stops at the first failed or aborted point; rows already saved stay in the matrix.
            for (int point = 0; CheckContinue(failReason) && point < pointCount; point++)
            {
                failReason = DoDielectricPoint(point, out double capacitance, out double dissipationFactor, out double frequency);
                if (CheckContinue(failReason))
                {
                    SaveDielectricPoint(resultsMatrix, stepStartTime, gap, capacitance, dissipationFactor, frequency);
                }
            }

            // The off voltage is not applied after a failure or abort, since failReason has
            // already stopped the sequence.
            if (!_keepVoltageOn && CheckContinue(failReason))
            {
                failReason = _lcrMeter.SetVoltage(_offVoltage);
            }

            return failReason;
        }

        private ActualCommsError DoDielectricPoint(int frequencySweepIndex, out double capacitance, out double dissipationFactor, out double frequency)
        {
            double frequencySweepFrequency = _dielectricFrequencyRamp.GetFrequency(frequencySweepIndex);
            ActualCommsError failReason = _lcrMeter.SetFrequency(frequencySweepFrequency);
            if (CheckContinue(failReason))
            {
                failReason = _lcrMeter.TriggerImmediate();
                if (CheckContinue(failReason))
                {
                    // Fills the capacitance and dissipation factor; the frequency it gives is
                    // replaced by the value read next.
                    failReason = _lcrMeter.FetchImpedance(out capacitance, out dissipationFactor, out frequency);
                    if (CheckContinue(failReason))
                    {
                        // The recorded frequency is the one read back from the meter, which may
                        // differ from the requested ramp value.
                        return _lcrMeter.GetFrequency(out frequency);
                    }
                }
            }

            // On a failure before the read-back, all three outputs become NaN. No row is saved,
            // because the caller checks the error first.
            frequency = capacitance = dissipationFactor = double.NaN;
            return failReason;
        }

        private void SaveDielectricPoint(ResultsMatrix resultsMatrix, DateTime stepStartTime, double gap, double capacitance, double dissipationFactor, double dielectricFrequency)
        {
            // Opened on the matrix before adding the row, so the row and all its values are
            // written inside the transaction.
            using (var transaction = Transaction.On(resultsMatrix))
            {
                // The new row's index is the count before AddPoint; with 5 rows, the values go
                // into row 5.
                int matrixRow = resultsMatrix.PointCount;
                resultsMatrix.AddPoint();

                // Time is measured from the given step start, not from the start of the sweep.
                resultsMatrix.SetValue(VariableConstants.ZoneTimeSeconds, matrixRow, (DateTime.UtcNow - stepStartTime).TotalSeconds);
                resultsMatrix.SetValue(VariableConstants.Gap, matrixRow, gap);
                resultsMatrix.SetValue(VariableConstants.DEFrequency, matrixRow, dielectricFrequency);
                resultsMatrix.SetValue(VariableConstants.Capacitance, matrixRow, capacitance);
                resultsMatrix.SetValue(VariableConstants.DELossTangent, matrixRow, dissipationFactor);
                resultsMatrix.SetValue(VariableConstants.DEVoltage, matrixRow, _voltage);
                // Stored as 1 for a parallel equivalent circuit and 0 for series.
                resultsMatrix.SetValue(RheologyVariableConstants.DetaSetupBits, matrixRow, _useParallelCircuit ? 1 : 0);
            }
        }

        public static DielectricAverageMode GetStepAverageMode(ProcedureStep step)
        {
            int meterType = step.GetIntParameter(RheologyScalarIds.ProcedureDETAMeter);
            // Meter type 0 reads the general average-mode parameter, and any other meter type
            // reads the alternative one. The integer is cast directly to DielectricAverageMode.
            return (DielectricAverageMode)(meterType == 0 ?
                step.GetIntParameter(RheologyScalarIds.ProcedureDETAAvgMode) :
                step.GetIntParameter(RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter));
        }
    }
}
