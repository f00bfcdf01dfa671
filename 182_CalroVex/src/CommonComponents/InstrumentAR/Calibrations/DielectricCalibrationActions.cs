/*
 * Three dielectric calibration actions run an LCR meter through a fixed sequence of commands. Each
 * step runs only while CheckContinue accepts the previous result, so the first failure skips the
 * remaining steps and is passed to MakeFullFailReason. The confidence check and the short
 * measurement also store their readings and pass/fail flags in public properties for callers to
 * read afterwards.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    class DielectricResetMeter : DielectricCalibrationActionBase
    {
        public override ActualCommsError PerformCalibration(ILcrMeter meter)
        {
            // The display is cleared first, and the preset is sent only if that succeeds.
            var failReason = meter.ClearDisplay();

            if (CheckContinue(failReason))
            {
                failReason = meter.SystemPreset();
            }

            return MakeFullFailReason(failReason);
        }
    }

    class DielectricConfidenceCheck : DielectricCalibrationActionBase
    {
        private readonly double _minCapacitance_pF;
        private readonly double _maxCapacitance_pF;

        /// <summary>
        /// Both limits are in picofarads. They are converted to farads when checked.
        /// </summary>
        public DielectricConfidenceCheck(double minCapacitance, double maxCapacitance)
        {
            _maxCapacitance_pF = maxCapacitance;
            _minCapacitance_pF = minCapacitance;
        }

        public double Capacitance { get; private set; }

        public double LossTangent { get; private set; }

        public bool CapacitanceMeasurementOk { get; private set; }

        public bool LossTangentMeasurementOk { get; private set; }

        public override ActualCommsError PerformCalibration(ILcrMeter meter)
        {
            double capacitance = Double.NaN;
            double lossTangent = Double.NaN;

            var fail = meter.SetImpedanceParameterType("CPD");
            System.Threading.Thread.Sleep(100);

            if (CheckContinue(fail))
            {
                double frequency;
                fail = meter.FetchImpedance(out capacitance, out lossTangent, out frequency);
            }

            if (CheckContinue(fail))
            {
                Capacitance = capacitance;
                LossTangent = lossTangent;
                // Dividing by 1e12 turns the picofarad limits into farads to match the fetched
                // value. For example, 100 pF becomes 1e-10 F. Both ends of the range count as
                // passing.
                CapacitanceMeasurementOk = (DoubleRange.ValueGreaterThanOrEqual(capacitance, (_minCapacitance_pF / 1000000000000.0)))
                                && (DoubleRange.ValueLessThanOrEqual(capacitance, (_maxCapacitance_pF / 1000000000000.0)));

                // A loss tangent of exactly 0.01 fails, because the bound is strict.
                bool lossTangentOk = LossTangentMeasurementOk = DoubleRange.ValueLessThan(lossTangent, 0.01);

                // This is set only after a successful fetch. On a comms failure, MeasurementOk
                // keeps whatever value it had before.
                MeasurementOk = CapacitanceMeasurementOk && lossTangentOk;
            }

            return MakeFullFailReason(fail);
        }
    }

    class DielectricShortMeasurement : DielectricCalibrationActionBase
    {
        private readonly int _cableLength;

        public DielectricShortMeasurement(int cableLength)
        {
            _cableLength = cableLength;
        }

        public double CorrectedResistance { get; private set; }

        public double UncorrectedResistance { get; private set; }

        public bool UncorrectedMeasurementOk { get; protected set; }

        public override ActualCommsError PerformCalibration(ILcrMeter meter)
        {
            // Set the length so that we get the correct calibration for the current cable length
            var failReason = meter.SetCorrectionLength(_cableLength);

            if (CheckContinue(failReason))
            {
                // Start the collection of a short correction array
                failReason = meter.SetCorrectionShortState(true);
            }

            if (CheckContinue(failReason))
            {
                CommandSentWhenWaiting = "CORR.SHORT.EXEC";
                failReason = meter.CorrectionShortExecute();
            }

            if (CheckContinue(failReason))
            {
                failReason = meter.SetImpedanceParameterType("CPRP");
            }

            if (CheckContinue(failReason))
            {
                double primary; double secondary; double frequency;
                failReason = meter.FetchImpedance(out primary, out secondary, out frequency);

                // get the corrected zero-reading resistance, and verify if that is within range
                if (CheckContinue(failReason))
                {
                    // The CPRP mode was just set, so the secondary value is read as a resistance.
                    CorrectedResistance = secondary;

                    // Abs is used so that a small negative corrected reading such as -0.005 still
                    // passes.
                    MeasurementOk = DoubleRange.ValueLessThanOrEqual(Math.Abs(secondary), 0.01);

                    // Turning short correction off makes the next fetch return the raw,
                    // uncorrected reading.
                    failReason = Meter.SetCorrectionShortState(false);

                    if (CheckContinue(failReason))
                    {
                        // get the uncorrected zero-reading resistance, and verify if is within range
                        failReason = meter.FetchImpedance(out primary, out secondary, out frequency);

                        if (CheckContinue(failReason))
                        {
                            UncorrectedResistance = secondary;
                            // The bounds are 0 and 0.2, both excluded, so a reading of 0 or below
                            // fails, as does 0.2 or above. This result is not folded into
                            // MeasurementOk.
                            UncorrectedMeasurementOk = DoubleRange.ValueLessThan(secondary, 0.2) && (DoubleRange.ValueGreaterThan(secondary, 0));
                        }
                    }

                    // always turn corrections back on, and we do not want to override the current fail reason
                    ActualCommsError turnBackOnError = Meter.SetCorrectionShortState(true);

                    if (CheckContinue(failReason))
                    {
                        failReason = turnBackOnError;
                    }
                }
            }

            return MakeFullFailReason(failReason);
        }

        /// <summary>
        /// Cancels an in-progress short correction when the calibration is aborted.
        /// </summary>
        protected override ActualCommsError AbortCalibration()
        {
            return Meter.CancelShortCorrection();
        }
    }
}
