/*
 * Keeps a powder flowability procedure's conditioning, confined and unconfined speed settings
 * consistent with each other and with the mounted FlowCellPowder geometry. Each group is an array
 * of scalar ids laid out by the generator's index constants. The group's speed-option scalar
 * decides whether axial and angular speeds drive tip speed and helix angle, or the reverse.
 * Procedure creation, geometry changes and scalar edits all lead into UpdateSpeeds with the
 * geometry radius, and nothing is recalculated when the geometry is not a FlowCellPowder.
 * Switching express mode on resets all three groups to option 0 and the geometry's helix angle.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    /// <summary>
    /// ProcedureScalarHandler for Powder Flowability procedure.
    /// </summary>
    internal sealed class PowderFlowabilityStepScalarHandler : StepScalarHandler
    {
        #region Constructors

        public PowderFlowabilityStepScalarHandler( ArProcedureScalarHandler handler ) : base( handler )
        {

        }

        #endregion

        #region Logic

        /// <summary>
        /// Unlike the conditioning handler, this yields a radius: a diameter of 50 gives 25.
        /// Returns false with NaN outputs when the geometry is not a FlowCellPowder.
        /// </summary>
        private bool TryGetCurrentGeometryParams(out double radius, out double helixAngle)
        {
            if (Handler.Instrument.CurrentGeometry is FlowCellPowder geometry)
            {
                radius = geometry.Diameter / 2d;
                helixAngle = geometry.GetDimension(geometry.HelixAngleDimensionDefinition.ScalarId);
                return true;
            }
    
            radius = double.NaN;
            helixAngle = double.NaN;
            return false;
        }

        #endregion

        #region Event Overrides

        /// <summary>
        /// Helix angles are overwritten with the geometry's value only in express mode. Outside
        /// express mode the stored angles are kept and only the dependent speeds are recomputed for
        /// the new radius.
        /// </summary>
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            if (TryGetCurrentGeometryParams(out double radius, out double helixAngle))
            {
                if (scalarBucket[ScalarIds.ProcedureExpressMode].GetBool())
                {
                    scalarBucket[ARScalarIds.ARProcedurePowderTestHelixAngleConditioning].SetValue(helixAngle);
                    scalarBucket[ARScalarIds.ARProcedurePowderTestHelixAngleUp].SetValue(helixAngle);
                    scalarBucket[ARScalarIds.ARProcedurePowderTestHelixAngleDown].SetValue(helixAngle);

                }

                // All three groups are recalculated because each depends on the radius, which a
                // geometry change may alter.
                UpdateConditioningSpeeds(scalarBucket, radius);
                UpdateConfinedSpeeds(scalarBucket, radius);
                UpdateUnconfinedSpeeds(scalarBucket, radius);
            }
        }

        /// <summary>
        /// Handles the actions to perform when a new Procedure is created:
        ///     - Update Speeds
        ///     - Perform the base class case ProcedureCreated.
        /// </summary>
        /// <param name="scalarBucket">The ScalarBucket of the new Procedure</param>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // On creation, the geometry's helix angle is copied into all three groups regardless
            // of express mode, and the speeds are derived before the base handling runs.
            if (TryGetCurrentGeometryParams(out var radius, out var helixAngle))
            {
                scalarBucket[ARScalarIds.ARProcedurePowderTestHelixAngleConditioning].SetValue(helixAngle);
                scalarBucket[ARScalarIds.ARProcedurePowderTestHelixAngleUp].SetValue(helixAngle);
                scalarBucket[ARScalarIds.ARProcedurePowderTestHelixAngleDown].SetValue(helixAngle);
                UpdateConditioningSpeeds(scalarBucket, radius);
                UpdateConfinedSpeeds(scalarBucket, radius);
                UpdateUnconfinedSpeeds(scalarBucket, radius);
            }
            base.ProcedureCreated( scalarBucket );
        }

        /// <summary>
        /// Handles the actions to perform when a Scalar's value changes:
        ///     - Perform the base method actions
        ///     - Update switch options on express mode off
        ///     - Update Speeds
        /// </summary>
        /// <param name="scalarBucket">The associated ScalarBucket that contains the Scalar and is associated with a Procedure.</param>
        /// <param name="scalarId">The Scalar's Id.</param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Base handling runs first, before any of the branches below.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);

            if (TryGetCurrentGeometryParams(out var radius, out var helixAngle))
            {
                // Only switching express mode on is handled here; switching it off changes nothing
                // in this method. This branch sets option and angle values but does not call
                // UpdateSpeeds itself.
                if (scalarId == ScalarIds.ProcedureExpressMode && scalarBucket[scalarId].GetBool())
                {
                    // Option 0 selects the else branch of UpdateSpeeds, where tip speed and helix
                    // angle are the inputs.
                    scalarBucket[PowderFlowabilityStepGenerator.ConditioningParams[PowderFlowabilityStepGenerator.SpeedOptionIndex]].SetValue( 0 );
                    scalarBucket[PowderFlowabilityStepGenerator.UnconfinedParams[PowderFlowabilityStepGenerator.SpeedOptionIndex]].SetValue( 0 );
                    scalarBucket[PowderFlowabilityStepGenerator.ConfinedParams[PowderFlowabilityStepGenerator.SpeedOptionIndex]].SetValue( 0 );
                    scalarBucket[PowderFlowabilityStepGenerator.ConditioningParams[PowderFlowabilityStepGenerator.HelixAngleIndex]].SetValue(helixAngle);
                    scalarBucket[PowderFlowabilityStepGenerator.UnconfinedParams[PowderFlowabilityStepGenerator.HelixAngleIndex]].SetValue(helixAngle);
                    scalarBucket[PowderFlowabilityStepGenerator.ConfinedParams[PowderFlowabilityStepGenerator.HelixAngleIndex]].SetValue(helixAngle);
                    // Express mode also switches both the unconfined and confined flow stages on.
                    scalarBucket[ARScalarIds.ARProcedurePowderTestUnconfinedFlowEnabled].SetValue( true );
                    scalarBucket[ARScalarIds.ARProcedurePowderTestConfinedFlowEnabled].SetValue( true );
                }
                else if (PowderFlowabilityStepGenerator.ConditioningParams.Contains(scalarId))
                {
                    // An edit to any scalar in a group recomputes only that group, and the checks
                    // stop at the first group that contains the id.
                    UpdateConditioningSpeeds(scalarBucket, radius);
                }
                else if (PowderFlowabilityStepGenerator.UnconfinedParams.Contains(scalarId))
                {
                    UpdateUnconfinedSpeeds(scalarBucket, radius);
                }
                else if (PowderFlowabilityStepGenerator.ConfinedParams.Contains(scalarId))
                {
                    UpdateConfinedSpeeds(scalarBucket, radius);
                }
            }
        }

        #endregion

        #region Private Methods

        private void UpdateConditioningSpeeds(ScalarBucket scalarBucket, double radius)
        {
            UpdateSpeeds(scalarBucket, radius, PowderFlowabilityStepGenerator.ConditioningParams);
        }

        private void UpdateConfinedSpeeds(ScalarBucket scalarBucket, double radius)
        {
            UpdateSpeeds(scalarBucket, radius, PowderFlowabilityStepGenerator.ConfinedParams);
        }

        private void UpdateUnconfinedSpeeds(ScalarBucket scalarBucket, double radius)
        {
            UpdateSpeeds(scalarBucket, radius, PowderFlowabilityStepGenerator.UnconfinedParams);
        }

        /// <summary>
        /// paramIds must be one of the three group arrays, because it is indexed with the
        /// generator's index constants. Whichever pair is not the input gets overwritten, so edits
        /// to the derived pair are replaced on the next update.
        /// </summary>
        private void UpdateSpeeds(ScalarBucket scalarBucket, double radius, Guid[] paramIds)
        {
            if (scalarBucket[paramIds[PowderFlowabilityStepGenerator.SpeedOptionIndex]].GetInt() == 1) //Speeds
            {
                double linearSpd = scalarBucket[paramIds[PowderFlowabilityStepGenerator.AxialSpeedIndex]].GetDouble();
                double angularSpd = scalarBucket[paramIds[PowderFlowabilityStepGenerator.AngularSpeedIndex]].GetDouble();
                double helixAngle;

                // ProjectedSpeedsToTipSpeed returns the tip speed and passes the helix angle out
                // through its out parameter; both are stored back into the group.
                scalarBucket[paramIds[PowderFlowabilityStepGenerator.TipSpeedIndex]].SetValue(PowderFlowabilityStepGenerator.ProjectedSpeedsToTipSpeed(linearSpd, angularSpd, radius, out helixAngle));
                scalarBucket[paramIds[PowderFlowabilityStepGenerator.HelixAngleIndex]].SetValue(helixAngle);
            }
            else //RPM
            {
                double tipSpd = scalarBucket[paramIds[PowderFlowabilityStepGenerator.TipSpeedIndex]].GetDouble();
                double helixAngle = scalarBucket[paramIds[PowderFlowabilityStepGenerator.HelixAngleIndex]].GetDouble();
                // The reverse conversion uses the stored helix angle, and the angular component
                // also needs the radius.
                scalarBucket[paramIds[PowderFlowabilityStepGenerator.AxialSpeedIndex]].SetValue(PowderFlowabilityStepGenerator.TipSpeedToAxialSpeed(tipSpd, helixAngle));
                scalarBucket[paramIds[PowderFlowabilityStepGenerator.AngularSpeedIndex]].SetValue(PowderFlowabilityStepGenerator.TipSpeedToAngularSpeed(tipSpd, helixAngle, radius));
            }
        }

        #endregion
    }
}
