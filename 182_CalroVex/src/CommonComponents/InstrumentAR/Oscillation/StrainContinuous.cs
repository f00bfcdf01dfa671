using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Class used when the controlled variable is Strain, Strain% or Displacement  and the controlling variable is Time or Angle.
    /// </summary>
    internal class StrainContinuous : StrainControlledVariable
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="step">Oscillation step object used to retrieve parameter information and send information back to the step.</param>
        public StrainContinuous(OscillationStep step)
            : base(step)
        {
            // The standard point is created with its third argument false; this class relies on
            // Point being set for SendInitialValues and DoOscillationPoint.
            Point = new ArStandardOscillationPoint(step, step.Instrument, false);
        }

        /// <summary>
        /// Class constructor to eliminate warnings in mock class.
        /// </summary>
        protected StrainContinuous()
        {
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets a predefined oscillation type used for this object.
        /// </summary>
        /// <value>
        /// The oscillation type.
        /// </value>
        public override OscillationStep.OscillationType OscillationType
        {
            get
            {
                return OscillationStep.OscillationType.ContinuousStrain;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sends the initial parameters to the instrument.
        /// </summary>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public override ActualCommsError SendInitialValues()
        {
            // NOTE: it is correct to mix sending of the rheometer and motor specific stuff together
            ActualCommsError error = SetOscillationType();
            if (!error.IsNoError)
            {
                return error;
            }

            // The map lookup may return null; SendMapToInstrument is still called with it, and
            // only a non-null map is stored to the results zones.
            OscillatoryMap map = Step.FindMatchingOscillatoryMap();

            error = Step.Instrument.OscillatoryMapHandlerInternal.SendMapToInstrument(map);

            if (!error.IsNoError)
            {
                return error;
            }
            if (map != null)
            {
                Step.Instrument.OscillatoryMapHandlerInternal.StoreMapToResults(Step.ResultsZones, map);
            }
            // Motor mode is sent before the standard values and displacement so the amplitude is
            // set in the mode the motor will run.
            error = Step.SendMotorMode();
            if (!error.IsNoError)
            {
                return error;
            }
            error = SendStandardValues();
            if (!error.IsNoError)
            {
                return error;
            }
            // Must follow SendStandardValues; for strain control this reads the gap and records
            // AmplitudeValueSent and GapValueUsed, which later gap-change checks compare against.
            error = SetDisplacement(DisplacementId, StrainId, StrainPercentId);
            if (!error.IsNoError)
            {
                return error;
            }
            if (Point != null)
            {
                error = Point.SendInitialValues();
            }
            return error;
        }

        /// <summary>
        /// Execute a point of the ramp.  Parameters required for this point are sent here.
        /// </summary>
        /// <param name="pointNumber">Number of the point in the ramp.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            Debug.Assert(Step != null, "Step is null.");
            if (Step == null)
            {
                return ActualCommsError.NoError;
            }
            ActualCommsError error = ActualCommsError.NoError;

            WaitTerminationReason reason = Step.WaitForNextPointSettings(pointNumber);
            if (reason == WaitTerminationReason.Controlling)
            {
                bool doFirstPoint;
                // For multi-frequency or discrete ramps the first point is the first frequency of
                // each block, so every block gets its own throwaway point; otherwise only point 0
                // does.
                if (Step.IsMultiFrequency || Step.RampType == ControlledVariableRampType.Discrete)
                {
                    doFirstPoint = (Step.FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber) == 0);
                }
                else
                {
                    doFirstPoint = (pointNumber == 0);
                }
                // The first pass is taken as a discard, with settings sent, so the instrument
                // settles before the point is recorded.
                error = DoOscillationPoint(pointNumber, doFirstPoint, true);

                // If no error and this is the first point of the dummy point then go ahead
                // and acquire the point again for real
                if (error.IsNoError)
                {
                    if (doFirstPoint)
                    {
                        // Only the very first point resets the step start time, so recorded time
                        // starts at the real measurement and not at the discarded one.
                        if (pointNumber == 0)
                        {
                            Step.ResetStepStartTime();
                        }
                        // The repeat reuses the settings already sent, so it passes false to avoid
                        // sending them again.
                        error = DoOscillationPoint(pointNumber, false, false);
                    }
                }
            }
            else
            {
                error = new ActualCommsError(reason);
            }
            return error;
        }

        /// <summary>
        /// Execute a point of the ramp.  Parameters required for this point are sent here.
        /// </summary>
        /// <param name="pointNumber">Number of the point in the ramp.</param>
        /// <param name="doDiscard">Flag set to true if this point should be taken with settings so that the results is discarded.</param>
        /// <param name="doUpdateSettings">Flag set to true if the settings should be updated for this point.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public ActualCommsError DoOscillationPoint(int pointNumber, bool doDiscard, bool doUpdateSettings)
        {
            Debug.Assert(Step != null, "Step is null.");
            if (Step == null)
            {
                return ActualCommsError.NoError;
            }
            // Tries, torque carryover and displacement are updated before the settings are sent,
            // so every point, including a discarded one, runs with current amplitude.
            ActualCommsError error = UpdateControlledStrainParameters(pointNumber);

            if (error.IsNoError)
            {
                if (doUpdateSettings)
                {
                    error = Step.SendSettingsToInstrument(pointNumber);
                }

                bool dataStarted = false;
                if (error.IsNoError)
                {
                    WaitTerminationReason reason = Step.WaitForNextPoint(pointNumber);
                    if (reason == WaitTerminationReason.Controlling)
                    {
                        if (!doDiscard)
                        {
                            // Transient acquisition starts only for kept points; dataStarted stays
                            // false for discards, so the completion call below is skipped for
                            // them.
                            error = Step.StartTransientDataAcquisitionForPoint(
                                pointNumber,
                                out dataStarted);
                        }
                        if (error.IsNoError)
                        {
                            error = Point.DoPoint();
                        }
                        if (error.IsNoError)
                        {
                            if (!doDiscard)
                            {
                                error = Step.StoreStandardOscillationResults(
                                    pointNumber,
                                    false);
                            }
                            else
                            {
                                Trace.WriteLine("Discard point");
                            }
                        }
                    }
                    else if (!Step.IsRampEnded())
                    {
                        error = new ActualCommsError(reason);
                    }
                }
                // Completion runs whenever acquisition started, even after a later error, and that
                // error is passed in so it is not lost.
                if (dataStarted)
                {
                    error = Step.CompleteTransientDataAcquisitionForPoint(
                        pointNumber,
                        error);
                }
            }
            return error;
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Set the required displacement based on the last controlling results.
        /// </summary>
        /// <param name="pointNumber">Number of the point in the ramp.</param>
        /// <param name="torque">Torque last used for this point.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        protected override ActualCommsError UpdateDisplacement(int pointNumber, double torque)
        {
            ActualCommsError error;
            // When the amplitude is constant the auto-strain result is adjusted here; a varying
            // amplitude uses the base gap-only update.
            if (!AmplitudeVaries)
            {
                // Works on a copy so RequiredDisplacement changes only if
                // SetAmplitudeInstrumentUnits is actually called.
                double local = RequiredDisplacement;
                bool forceUpdate, calibrationSafe;
                error = Step.PerformAutoStrain(
                    pointNumber,
                    torque,
                    ref local,
                    out forceUpdate,
                    out calibrationSafe);
                bool controllingStrain =
                    Step.Controlling == ControlledOscillationVariable.Strain ||
                    Step.Controlling == ControlledOscillationVariable.PercentStrain;
                // When auto-strain leaves the displacement not calibration safe under strain
                // control, it is checked against the value worked out from the last measured gap.
                if (error.IsNoError && controllingStrain && !calibrationSafe)
                {
                    double gap = double.NaN;
                    if (Step.Results != null && Step.Results.PointCount > 0)
                    {
                        gap = Step.Results.GetDouble(VariableConstants.Gap,
                            Step.Results.PointCount - 1);
                    }
                    if (!double.IsNaN(gap))
                    {
                        double calculatedDisplacement =
                            CalculateDisplacementFromStrain(AmplitudeValueSent,
                            new GapValue(gap));
                        // Resends only for a relative difference over 10%, e.g. local 1.0e-4 and
                        // calculated 1.12e-4 gives 0.12 and forces an update. A local of zero
                        // divides to infinity or NaN.
                        if (Math.Abs((calculatedDisplacement - local) / local) > .1)
                        {
                            local = calculatedDisplacement;
                            forceUpdate = true;
                        }
                    }
                }
                if (error.IsNoError && forceUpdate)
                {
                    error = SetAmplitudeInstrumentUnits(local);
                }
            }
            else
            {
                error = base.UpdateDisplacement(pointNumber, torque);
            }
            return error;
        }
        #endregion
    }
}
