/*
 * Runs a two-plate zero heat flow calibration on top of the upper-head handler. It calibrates the
 * upper plate into the first results file, raises the head and returns to the start temperature.
 * It then waits for the sensor to be reversed and calibrates the lower plate into the second
 * results file. Per-point temperature and adjustment are averaged across both files, and the
 * report writes each plate's matrix in turn.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using Resources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;
using ExceptionResources = CalroVex.CommonComponents.InstrumentAR.Properties.ExceptionResources;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    internal class EhpZeroHeatFlowCalibrationHandler : UhpZeroHeatFlowCalibrationHandler
    {
        private const string SettingsKey = "AREHPZeroHeatFlow";
        private const double DefaultStartTemperature = 100;
        private const double DefaultEndTemperature = 300;
        private const double DefaultAverageStableTolerance = 0.1;
        private const double DefaultGradientZeroTolerance = 0.1;
        private const double DefaultGradientScaleFactor = 3.5;

        public EhpZeroHeatFlowCalibrationHandler(ArInstrument instrument)
            : base(instrument)
        {
        }

        public override string CalibrationSettingsKey
        {
            get
            {
                return SettingsKey;
            }
        }

        public override ArInstrumentDocumentType DocumentType
        {
            get
            {
                return ArInstrumentDocumentType.Service;
            }
        }

        protected override string CalibrationName
        {
            get
            {
                return "EHP zero heat flow";
            }
        }

        protected override string OutputFileName
        {
            get
            {
                return "EHPCalibration.txt";
            }
        }

        protected override double RaiseHeadDistance
        {
            get
            {
                return 0.0035;
            }
        }

        protected override string Title
        {
            get
            {
                return Resources.EhpZeroHeatFlowCalibrationTitle;
            }
        }

        public override void Initialize()
        {
            SetDefaults();
            // Defaults are applied first so the EHP values are already in place when
            // base.Initialize runs.
            base.Initialize();
        }

        ///<inheritdoc />
        public override void Reset()
        {
            using (Transaction.On(ScalarPool))
            {
                // The base reset runs first and SetDefaults then overwrites whatever it restored,
                // all inside one transaction on ScalarPool.
                base.Reset();
                //Restore all the internal stuff that will need to be used.
                SetDefaults();
            }
        }

        protected override ActualCommsError PerformZeroHeatFlowCalibration()
        {
            // Each pass fills its own matrix. The upper pass passes -1 and 0 where the lower pass
            // passes 1 and NumberOfPoints, and both pass 2 * NumberOfPoints as the last argument.
            ActualCommsError result = this.PerformZeroHeatFlowCalibration(UhpZeroHeatFlowSubState.CalibratingUpper, ResultsFile[0].Matrix, -1, 0, 2 * NumberOfPoints);

            // Each later step runs only if CheckContinue accepts the result so far. Otherwise the
            // last result falls through to the return unchanged.
            if (CheckContinue(result))
            {
                result = RaiseHead(result);
            }

            if (CheckContinue(result))
            {
                // Sets the instrument back to StartTemperature between the two passes.
                result = InstrumentLocal.SetTemperature(StartTemperature);
            }

            if (CheckContinue(result))
            {
                Trace.WriteLine("Wait reverse sensor");
                // Publishes the reverse-sensor sub-state and message, then waits. The lower pass
                // runs only if the result of WaitToContinue lets it continue.
                SetSubState(UhpZeroHeatFlowSubState.ReverseSensor, (int)CommsInstrumentCalibrationMessageType.ReverseSensor);
                result = WaitToContinue();
            }

            if (CheckContinue(result))
            {
                result = this.PerformZeroHeatFlowCalibration(UhpZeroHeatFlowSubState.CalibratingLower, ResultsFile[1].Matrix, 1, NumberOfPoints, 2 * NumberOfPoints);
            }

            return result;
        }

        /// <summary>
        /// Adds one zone per plate, upper first, after checking that ResultsFile is not null.
        /// </summary>
        protected override void AddCalibrationZones()
        {
            //If we're here, the results should have been created.
            CheckParameter.ForNull(this.ResultsFile, null);

            //Zone for upper head calibration
            AddZone(ExceptionResources.EhpZeroHeatFlowCalibrationHandler_AddCalibrationZones_Calibration_Upper);

            //Zone for lower head calibration
            AddZone(ExceptionResources.EhpZeroHeatFlowCalibrationHandler_AddCalibrationZones_Calibration_Lower);
        }

        /// <summary>
        /// Index 0 holds the upper plate and index 1 the lower, so both files must contain
        /// pointNumber.
        /// </summary>
        protected override double GetTemperature(int pointNumber)
        {
            //We've got two files, one is the upper and the other the lower.
            double upperTemperature = this.ResultsFile[0].Matrix.GetDouble(VariableConstants.Temperature, pointNumber);
            double lowerTemperature = this.ResultsFile[1].Matrix.GetDouble(VariableConstants.Temperature, pointNumber);

            // For example, an upper reading of 100.4 and a lower reading of 99.6 give 100.0.
            return (upperTemperature + lowerTemperature) / 2;
        }

        /// <summary>
        /// Averages the UHPAdjustmentTemperature values of both plates the same way as
        /// GetTemperature.
        /// </summary>
        protected override double GetAdjustment(int pointNumber)
        {
            //We've got two files, one is the upper and the other the lower.
            double upperAdjustment = this.ResultsFile[0].Matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, pointNumber);
            double lowerAdjustment = this.ResultsFile[1].Matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, pointNumber);

            return (upperAdjustment + lowerAdjustment) / 2;
        }

        /// <summary>
        /// The header lines are fixed literals, so they are marked as not localizable.
        /// </summary>
        [Localizable(false)]
        protected override void WriteData(TextWriter writer)
        {
            writer.WriteLine("Values for upper plate (Temperature, Adjustment, error)");
            // Delegates to the single-matrix WriteData overload, once per plate, upper before
            // lower.
            WriteData(writer, ResultsFile[0].Matrix);

            writer.WriteLine("Values for lower plate (Temperature, Adjustment, error)");
            WriteData(writer, ResultsFile[1].Matrix);
        }

        protected override void AddNotificationMessage()
        {
            AddNotificationMessage(Resources.EHPZeroheatFlowCalibrated, 32011);
        }

        /// <summary>
        /// Overwrites the base properties with the EHP values: a 100 to 300 range, tolerances of
        /// 0.1 and a gradient scale factor of 3.5.
        /// </summary>
        private void SetDefaults()
        {
            StartTemperature = DefaultStartTemperature;
            EndTemperature = DefaultEndTemperature;
            GradientScaleFactor = DefaultGradientScaleFactor;
            AverageStableTolerance = DefaultAverageStableTolerance;
            GradientZeroTolerance = DefaultGradientZeroTolerance;
        }
    }
}
