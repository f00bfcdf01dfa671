/*
 * Keeps a flow step's procedure scalars consistent as they change. Whenever velocity, torque,
 * geometry or ramp settings change, it recomputes the paired values, velocity against shear rate
 * and torque against stress, for both start and end scalars. The controlled-variable scalar
 * decides which member of each pair is the source. The overridden dispatch methods route each
 * change to private helpers that call the base VelocityValueChanged and TorqueValueChanged. The
 * static RampTypeChanged passes instrument range minimums and log defaults to
 * SetMinimumIfLessThan, and fast-sampling changes set the derived rate fast-sampling flag.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Handles scalar changes and updates for a Flow step.  
    /// </summary>
    internal class FlowStepScalarHandler : StepScalarHandler
    {
        /// <summary>
        /// Create a new object.
        /// </summary>
        /// <param name="handler">The parent creating us.  </param>
        public FlowStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected FlowStepScalarHandler()
        {
        }

        #region Dispatch events

        /// <summary>
        /// The geometry of the procedure changed, so update the controlled variable.
        /// </summary>
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            // A geometry change alters the conversion within each pair, so the non-controlled
            // member of each pair is recomputed from the controlled one.
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// Called when Step's procedure is created change it.  
        /// </summary>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // go though the extra steps of calling these functions the first time through.  Since we
            // will have protected against creeping into an invalid state of both velocity and 
            // shear rate being updated at the same time.  
            UpdateVelocityOrShearRateFrom(VelocityIndex.Rate, scalarBucket);            
            // On creation, shear rate and torque are the sources whatever the controlled variable
            // is. The pairs are reconciled before the base handler runs.
            UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
            base.ProcedureCreated(scalarBucket);
        }

        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, System.Guid scalarId, int scalarIndex)
        {
            // Base handling runs first, so the ramp and fast-sampling adjustments below see the
            // scalars as the base handler left them.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
            if (scalarId == RheologyScalarIds.ProcedureAmplitudeRampType ||
                scalarId == ARScalarIds.ARProcedureRampMode)
            {
                // Either ramp scalar can lead to a reset of the velocity and torque minimums.
                RampTypeChanged(scalarBucket, scalarId, Handler.Instrument);
            }

            if (scalarId == ARScalarIds.ARProcedureFastSampling ||
                scalarId == ARScalarIds.ARProcedureFlowControlledVariable)
            {
                // Turning fast sampling on or off, or switching the controlled variable, both
                // change whether rate fast sampling should be on.
                FlowFastSamplingScalarChanged(scalarBucket);
            }
        }

        /// <summary>
        /// The velocity or shear rate value changed.  
        /// </summary>
        protected override void ProcedureVelocityValueChanged(System.Guid scalarId, GuidPair definition,
                                                     int indexInDefinition, ScalarBucket scalarBucket)
        {
            ControlledFlowVariable controlledVariable = 
                (ControlledFlowVariable)scalarBucket[ARScalarIds.ARProcedureFlowControlledVariable].GetInt();
            // Only while velocity or shear rate is controlled does a velocity edit cause a
            // recompute from the controlled member. For example, with Rate controlled, an edited
            // velocity is overwritten by the value derived from the shear rate, and stress is then
            // derived from torque.
            if (controlledVariable == ControlledFlowVariable.Velocity ||
                controlledVariable == ControlledFlowVariable.Rate)
            {
                UpdateControlledVelocityVariable(scalarBucket, controlledVariable);
            }
            else
            {
                base.ProcedureVelocityValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
            }
        }

        /// <summary>
        /// The torque or stress value changed.  
        /// </summary>
        protected override void ProcedureTorqueValueChanged(System.Guid scalarId, GuidPair definition,
                                                     int indexInDefinition, ScalarBucket scalarBucket)
        {
            ControlledFlowVariable controlledVariable = 
                (ControlledFlowVariable)scalarBucket[ARScalarIds.ARProcedureFlowControlledVariable].GetInt();

            // Only while torque or stress is controlled does a torque edit cause a recompute from
            // the controlled member; for any other controlled variable, the base handling applies.
            if (controlledVariable == ControlledFlowVariable.Torque ||
                controlledVariable == ControlledFlowVariable.Stress)
            {
                UpdateControlledTorqueVariable(scalarBucket, controlledVariable);
            }
            else
            {
                base.ProcedureTorqueValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
            }
        }

        /// <summary>
        /// The torque or stress value changed.  
        /// </summary>
        protected override void ProcedureTorqueValueChanged(System.Guid scalarId, GuidPair definition,
            int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            ControlledFlowVariable controlledVariable = 
                (ControlledFlowVariable)scalarBucket[ARScalarIds.ARProcedureFlowControlledVariable].GetInt();

            // Applies the same rule as the four-argument overload, for changes that carry a scalar
            // index.
            if (controlledVariable == ControlledFlowVariable.Torque ||
                controlledVariable == ControlledFlowVariable.Stress)
            {
                UpdateControlledTorqueVariable(scalarBucket, controlledVariable);
            }
            else
            {
                base.ProcedureTorqueValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
            }
        }

        #endregion
        #region Dispatch events handlers

        /// <summary>
        /// Ramp type changed so change limits throughout all steps of this type.  
        /// </summary>
        public static void RampTypeChanged(ScalarBucket scalarBucket, System.Guid scalarId, ArInstrument instrument)
        {
            // if linear scan then leave as is
            bool change = true;
            // For the amplitude ramp type, Log keeps change true, Linear sets it false, and any
            // other value returns without touching the limits. A call with any other scalar id
            // leaves change true.
            if (scalarId == RheologyScalarIds.ProcedureAmplitudeRampType)
            {
                FlowSweepType type = (FlowSweepType)scalarBucket[RheologyScalarIds
                    .ProcedureAmplitudeRampType].GetInt();
                switch (type)
                {
                    case FlowSweepType.Log:
                        break;
                    case FlowSweepType.Linear:
                        change = false;
                        break;
                    default:
                        return;
                }
            }
            else if (scalarId == ARScalarIds.ARProcedureRampMode)
            {
                int mode = scalarBucket[ARScalarIds.ARProcedureRampMode].GetInt();
                // Any non-zero mode counts as a change: mode 0 leaves the limits alone, while mode
                // 1 resets them.
                change = mode != 0;
            }

            if (change)
            {
                bool defaultBehavior;

                // reset the limit since we are changing mode.
                // by default same limits as parameter window.  
                // instrument defaults to the Range defined by the physical limits
                DoubleRange range = instrument.Limits.GetRange(RheologyLimitID.StdyVelocity, out defaultBehavior);

                // The start and end angular velocities are checked against the instrument's
                // steady-velocity minimum, together with the log default.
                SetMinimumIfLessThan(scalarBucket, RheologyScalarIds.ProcedureAngularVelocity,
                    RheologyScalarIds.ProcedureEndAngularVelocity, range.Min, DefaultMinimumVelocityForLog);

                range = instrument.Limits.GetRange(RheologyLimitID.Torque, out defaultBehavior);

                // The start and end torques are handled the same way, against the instrument's
                // torque minimum.
                SetMinimumIfLessThan(scalarBucket, RheologyScalarIds.ProcedureTorque,
                    RheologyScalarIds.ProcedureEndTorque, range.Min, DefaultMinimumTorqueForLog);
            }
        }

        #endregion
        #region Private

        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            ControlledFlowVariable controlledVariable = (ControlledFlowVariable)
                scalarBucket[ARScalarIds.ARProcedureFlowControlledVariable].GetInt();

            // Any value other than Torque or Stress, including an unexpected one, takes the
            // velocity path.
            if (controlledVariable == ControlledFlowVariable.Torque ||
                controlledVariable == ControlledFlowVariable.Stress)
            {
                UpdateControlledTorqueVariable(scalarBucket, controlledVariable);
            }
            else
            {
                UpdateControlledVelocityVariable(scalarBucket, controlledVariable);
            }
        }

        private void UpdateControlledVelocityVariable(ScalarBucket scalarBucket, ControlledFlowVariable controlledVariable)
        {
            // Every value other than Velocity is treated as Rate. The torque pair is then always
            // recomputed from torque.
            if (controlledVariable == ControlledFlowVariable.Velocity)
            {
                UpdateVelocityOrShearRateFrom(VelocityIndex.Velocity, scalarBucket);
            }
            else
            {
                UpdateVelocityOrShearRateFrom(VelocityIndex.Rate, scalarBucket);
            }
            UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
        }

        private void UpdateControlledTorqueVariable(ScalarBucket scalarBucket, ControlledFlowVariable controlledVariable)
        {
            // Every value other than Torque is treated as Stress. The velocity pair is then always
            // recomputed from velocity.
            if (controlledVariable == ControlledFlowVariable.Torque)
            {
                UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
            }
            else
            {
                UpdateTorqueOrStressFrom(TorqueIndex.Stress, scalarBucket);
            }
            UpdateVelocityOrShearRateFrom(VelocityIndex.Velocity, scalarBucket);
        }

        private void UpdateTorqueOrStressFrom(TorqueIndex scalarIndex, ScalarBucket scalarBucket)
        {
            // The start scalars are updated before the end scalars, using the same source index.
            TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.TorqueScalars, scalarBucket);
            TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.EndTorqueScalars, scalarBucket);
        }
   
        private void UpdateVelocityOrShearRateFrom(VelocityIndex scalarIndex, ScalarBucket scalarBucket)
        {
            // The start angular velocities are updated before the end ones, using the same source
            // index.
            VelocityValueChanged(scalarIndex, ArProcedureScalarHandler.AngularVelocityScalars, scalarBucket);
            VelocityValueChanged(scalarIndex, ArProcedureScalarHandler.EndAngularVelocityScalars, scalarBucket);
        }

        private void FlowFastSamplingScalarChanged(ScalarBucket scalarBucket)
        {
            // The derived flag is written only when all three scalars are present in the bucket;
            // otherwise nothing changes.
            if (scalarBucket.Contains(ARScalarIds.ARProcedureFastSampling) &&
                scalarBucket.Contains(ARScalarIds.ARProcedureFlowControlledVariable) &&
                scalarBucket.Contains(ARScalarIds.ARProcedureRateFastSampling))
            {
                // Fast sampling is set to true and the controlled variable 
                // is either Velocity or Shear rate. Then set RateFastSampling
                // to true
                bool fastSampling = scalarBucket[ARScalarIds.ARProcedureFastSampling].GetBool();
                ControlledFlowVariable controlledVariable = (ControlledFlowVariable)
                    scalarBucket[ARScalarIds.ARProcedureFlowControlledVariable].GetInt();
                // For example, fast sampling on with Stress controlled gives false, while fast
                // sampling on with Rate controlled gives true.
                bool newRateFastSampling = fastSampling &&
                                           (controlledVariable == ControlledFlowVariable.Rate ||
                                            controlledVariable == ControlledFlowVariable.Velocity);
                scalarBucket[ARScalarIds.ARProcedureRateFastSampling].SetValue(newRateFastSampling);
            }
        }

        #endregion
        #region Private Fields

        /// <summary>
        /// Default floors for velocity and torque, passed to SetMinimumIfLessThan when a ramp
        /// change resets the limits.
        /// </summary>
        private const double DefaultMinimumVelocityForLog = 0.1;
        private const double DefaultMinimumTorqueForLog = 0.00001;
        #endregion
    }
}
