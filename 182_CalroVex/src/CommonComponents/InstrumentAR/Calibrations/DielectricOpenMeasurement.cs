/*
 * Performs the LCR meter's open-circuit correction as one dielectric calibration action. It sets
 * the cable-length correction, enables and executes the open correction, then fetches the
 * impedance and records whether the reading is near zero. Each meter call runs only if the
 * previous one passed CheckContinue.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    internal class DielectricOpenMeasurement : DielectricCalibrationActionBase 
    {
        /// <summary>
        /// Cable-length correction passed to the meter, given by the handler as 1 or 2 depending on
        /// geometry.
        /// </summary>
        private readonly int _cableLength;
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DielectricOpenMeasurement"/> class.
        /// </summary>
        public DielectricOpenMeasurement(int cableLength)
        {
            _cableLength = cableLength;
        }

        #endregion Constructors and Destructors
        #region Public Properties

        /// <summary>
        /// Gets the capacitance.
        /// </summary>
        /// <value>The capacitance.</value>
        public double Capacitance { get; private set; }
        
        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Performs the calibration.
        /// </summary>
        /// <param name="meter">The meter.</param>
        public override ActualCommsError PerformCalibration(ILcrMeter meter)
        {
            var failReason = meter.SetCorrectionLength(_cableLength);

            if (CheckContinue(failReason))
            {
                failReason = meter.SetCorrectionOpenState(true);
            }
            if (CheckContinue(failReason))
            {
                // Records the command in progress before starting the open correction.
                CommandSentWhenWaiting = "CORR.OPEN.EXEC";
                failReason = meter.CorrectionOpenExecute();
            }

            if (CheckContinue(failReason))
            {
                double resistance;
                double parallel, series;
                failReason = meter.FetchImpedance(out resistance, out parallel, out series);

                if (CheckContinue(failReason))
                {
                    // The first out value from FetchImpedance is stored as Capacitance.
                    Capacitance = resistance;

                    // Passes when the magnitude is below 1e-13, with 1e-35 as the extra argument
                    // to DoubleRange.ValueLessThan.
                    MeasurementOk = DoubleRange.ValueLessThan(Math.Abs(resistance), 1e-13, 1e-35);
                }
            }

            return MakeFullFailReason(failReason);
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Performs the abort command.
        /// </summary>
        protected override ActualCommsError AbortCalibration()
        {
            // Cancels an open correction that is still running on the meter.
            return Meter.CancelOpenCorrection();
        }
        #endregion Methods
    }
}
