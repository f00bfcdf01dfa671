/*
 * Adapts a gap temperature compensation handler to the asphalt wrapper and keeps a typed reference
 * to it to reach its sub-state, zero gap handler, geometry and results file. During the zero gap
 * sub-state it pulls the reported start time forward so that at most 30 seconds count as elapsed.
 * The compensation value is read from the handler's scalar pool: SaveUserValues writes it to the
 * geometry and raises ScalarsSaved, and ClearCalibration clears it from the geometry and resets
 * the scalar. Each state change while the sub-state is Zero also tells the instrument status panel
 * that the temperature ramp is done.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using Calibrations = CalroVex.CommonComponents.InstrumentAR.Calibrations;

namespace CalroVex.Asphalt
{
    internal class AsphaltGapTemperatureCompensationWrapper : AsphaltCalibrationWrapper, IGapTemperatureCompensation
    {
        private const int NominalTimeForZeroGapInSeconds = 30;

        public AsphaltGapTemperatureCompensationWrapper(IGapTemperatureCompensation calibrationHandler, AsphaltCalibrationType calibrationType)
            : base(calibrationHandler, calibrationType)
        {
            LocalHandler = calibrationHandler;
            // Both settings go to the wrapped handler through the properties below, so the handler
            // itself runs with a 30 second nominal zero gap.
            ResetTimeStartedAfterZeroGap = true;
            NominalTimeForZeroGap = NominalTimeForZeroGapInSeconds;
        }

        #region ICalibrationWithResults Members

        public ResultsFileAr ResultsFile
        {
            get { return LocalHandler.ResultsFile; }
        }

        #endregion ICalibrationWithResults Members

        private IGapTemperatureCompensation LocalHandler { get; set; }

        public override DateTime TimeStarted
        {
            get
            {
                // Get rid of extra wait when zero gap is complete
                var timeStarted = CalibrationHandler.TimeStarted;
                // Once the zero gap has run longer than the nominal 30 s, e.g. 45 s, the start is
                // reported as exactly 30 s ago, so the elapsed time used for RemainingTime stops
                // at 30.
                if (LocalHandler.SubState == GapTemperatureCompensationSubState.ZeroGap 
                    && DateTime.UtcNow.Subtract(timeStarted).TotalSeconds > NominalTimeForZeroGapInSeconds)
                {
                    timeStarted = DateTime.UtcNow - new TimeSpan(0, 0, 0, NominalTimeForZeroGapInSeconds);
                }
                return timeStarted;
            }
        }

        public double GapTemperatureCompensation
        {
            get
            {
                // NaN signals that no handler or scalar pool is available to read from.
                if (LocalHandler == null || LocalHandler.ScalarPool == null)
                    return double.NaN;

                return LocalHandler.ScalarPool[ARScalarIds.ARGapTemperatureCompensationPreviousValue].GetDouble();
            }
        }

        #region IGapTemperatureCompensation Members

        public GapTemperatureCompensationSubState SubState
        {
            get { return LocalHandler.SubState; }
        }

        public IZeroGapHandler ZeroGapHandler
        {
            get { return LocalHandler.ZeroGapHandler; }
        }

        public bool ResetTimeStartedAfterZeroGap
        {
            get { return LocalHandler.ResetTimeStartedAfterZeroGap; }
            set { LocalHandler.ResetTimeStartedAfterZeroGap = value; }
        }

        public int NominalTimeForZeroGap
        {
            get { return LocalHandler.NominalTimeForZeroGap; }
            set { LocalHandler.NominalTimeForZeroGap = value; }
        }

        public RheologyGeometry Geometry
        {
            get
            {
                if (LocalHandler == null)
                    return null;

                return LocalHandler.Geometry;
            }
        }

        #endregion IGapTemperatureCompensation Members

        public void SaveUserValues(IInstrumentAr instrumentAr)
        {
            // The value is written only when a scalar pool exists, but ScalarsSaved below is
            // raised either way.
            if (LocalHandler != null && LocalHandler.ScalarPool != null)
                GeometryArHelper.SetGapTemperatureCompensation(LocalHandler.ScalarPool[ARScalarIds.ARGapTemperatureCompensationPreviousValue].GetDouble(), Geometry, instrumentAr, false);

            //raise Event - for calibration report
            RaiseScalarsSavedEvent();
        }

        public void ClearCalibration(IInstrumentAr instrumentAr)
        {
            // Relies on LocalHandler and its scalar pool being set, unlike the guarded members
            // above.
            GeometryArHelper.ClearGapTemperatureCompensation(Geometry, instrumentAr);
            // Also clear out the scratch scalar
            TemperatureCalibrationWrapper.SetScalarValueToDefault(ARScalarIds.ARGapTemperatureCompensationPreviousValue, LocalHandler.ScalarPool);
        }

        protected override void HandlerCalibrationStateChanged(object sender, Calibrations.CalibrationStateChangedEventArgs e)
        {
            // Checked on every state change, so the status panel may be told more than once while
            // the sub-state stays Zero.
            if (SubState == GapTemperatureCompensationSubState.Zero)
            {
                AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.DoneRampTemperature();
            }
            base.HandlerCalibrationStateChanged(sender, e);
        }

    }
}
