using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Handles modifying or updating appropriate scalars when procedure geometry changes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class ConditioningOptionsStepScalarHandler : StepScalarHandler
    {
        /// <summary>
        /// Create a ConditioningOptionsStepScalarHandler
        /// </summary>
        /// <param name="handler">The ArProcedureScalarHandler</param>
        public ConditioningOptionsStepScalarHandler(ArProcedureScalarHandler handler) : base(handler)
        {
        }

        /// <summary>
        /// Create a ConditioningOptionsStepScalarHandler
        /// </summary>
        protected ConditioningOptionsStepScalarHandler()
        {
        }

        #region Public methods

        /// <summary>
        /// Handles the ProcedureGeometryChanged and updates UpdateNormalForceEnabledScalar, UpdateControlledVariable based on conditioning type.
        /// </summary>
        /// <param name="scalarBucket">The ScalarBucket</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "No sensible way to break apart.")]
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            // Any auto tension mode must be cleared before the controlled variables are
            // re-derived, so the strain and torque limits are recalculated against the new
            // geometry's normal force support.
            UpdateNormalForceEnabledScalar(scalarBucket);
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// Resets the default procedure values.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket containing the scalars for the procedure.</param>
        public override void ResetProcedureDefaults(ScalarBucket scalarBucket)
        {
            // Only the tension or compression mode depends on the geometry here; nothing changes
            // when the instrument has no current geometry.
            UpdateTensionOrCompressionMode(scalarBucket);
        }

        /// <summary>
        /// Scalar handler call when procedure is created.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket that contains procedure scalars.</param>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // Normal force is checked first so that a procedure created on a geometry without
            // normal force never starts with an auto tension mode.
            UpdateNormalForceEnabledScalar(scalarBucket);
            UpdateTensionOrCompressionMode(scalarBucket);

            // Procedures without a controlled strain variable skip both the strain conversion and
            // the preference lookup.
            if (scalarBucket.Contains(ARScalarIds.ARProcedureControlledStrainVariable))
            {
                //select variable to calculate strain.
                this.UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);

                //set the preference settings
                IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
                // The user's preferred strain unit picks the initial controlled variable; any name
                // other than "strain", compared case-insensitively, gives percent strain.
                string resVarName = preferences.Find("Strain");
                DisplacementIndex displacementIndex;
                if (string.Compare(resVarName, "strain", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    displacementIndex = DisplacementIndex.Strain;
                }
                else
                {
                    displacementIndex = DisplacementIndex.PercentStrain;
                }

                ((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledStrainVariable]).SetValue((int)displacementIndex);
            }

            if (scalarBucket.Contains(RheologyScalarIds.ProcedureMinTorque))
            {
                int type;
                // The torque definition is looked up per limit, so the minimum and maximum are
                // converted independently and either may be absent.
                GuidPair torqueDef = this.Handler.GetTorqueDefinition(RheologyScalarIds.ProcedureMinTorque, out type);
                // A null definition means the limit has no torque or stress pairing, and its value
                // is left unchanged.
                if (torqueDef != null)
                {
                    this.ProcedureTorqueValueChanged(RheologyScalarIds.ProcedureMinTorque, torqueDef, type, scalarBucket);
                }
            }

            if (scalarBucket.Contains(RheologyScalarIds.ProcedureMaxTorque))
            {
                int type;
                GuidPair torqueDef = this.Handler.GetTorqueDefinition(RheologyScalarIds.ProcedureMaxTorque, out type);
                if (torqueDef != null)
                {
                    this.ProcedureTorqueValueChanged(RheologyScalarIds.ProcedureMaxTorque, torqueDef, type, scalarBucket);
                }
            }
            
            // The base handler runs last, so it sees the strain, torque and tension values already
            // settled here.
            base.ProcedureCreated(scalarBucket);
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Clears the auto tension mode when the procedure does not support normal force.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket containing the scalars for the procedure.</param>
        private static void UpdateNormalForceEnabledScalar(ScalarBucket scalarBucket)
        {
            // The bucket must hold both the normal force support and the auto tension mode
            // scalars, because they are indexed without a Contains check.
            if (!((SuperValue)scalarBucket[ARScalarIds.ARProcedureSupportsNormalForce]).GetBool())
            {
                ((SuperValue)scalarBucket[ARScalarIds.ARProcedureAutoTensionMode]).SetValue((int)NormalForceSignalType.NoSignal);
            }
        }

        /// <summary>
        /// Modifies the controlled variable settings based on current ArProcedureControlledStrainVariable value.
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket containing the scalars for the procedure.</param>
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(ARScalarIds.ARProcedureControlledStrainVariable))
            {
                // Any stored value other than Displacement or Strain, including an unknown one,
                // falls back to percent strain.
                DisplacementIndex index = (DisplacementIndex)((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledStrainVariable]).GetInt();
                if (index == DisplacementIndex.Displacement)
                {
                    this.UpdateDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
                }
                else if (index == DisplacementIndex.Strain)
                {
                    this.UpdateDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
                }
                else
                {
                    this.UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
                }
            }

            if (scalarBucket.Contains(ARScalarIds.ARProcedureControlledStressVariable))
            {
                // Unlike strain there is no fallback: an index that is neither Torque nor Stress
                // leaves the torque limits untouched.
                TorqueIndex index = (TorqueIndex)((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledStressVariable]).GetInt();
                if (index == TorqueIndex.Torque)
                {
                    this.UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
                }
                else if (index == TorqueIndex.Stress)
                {
                    this.UpdateTorqueOrStressFrom(TorqueIndex.Stress, scalarBucket);
                }
            }
        }

        /// <summary>
        /// Modifies the displacement or strain setting based on a new index.
        /// </summary>
        /// <param name="scalarIndex">The new displacement or strain index.</param>
        /// <param name="scalarBucket">The scalar bucket containing the scalars for the procedure.</param>
        private void UpdateDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            // The minimum and maximum auto strain adjust displacement scalars must both be
            // converted, or the range would mix units.
            this.DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.AutoStrainAdjustMinDisplacementScalars, scalarBucket);
            this.DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.AutoStrainAdjustMaxDisplacementScalars, scalarBucket);
        }

        /// <summary>
        /// Modifies the torque or stress setting based on a new index.
        /// </summary>
        /// <param name="scalarIndex">The new torque or stress index.</param>
        /// <param name="scalarBucket">The scalar bucket containing the scalars for the procedure.</param>
        private void UpdateTorqueOrStressFrom(TorqueIndex scalarIndex, ScalarBucket scalarBucket)
        {
            this.TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.AutoStrainAdjustMinTorqueScalars, scalarBucket);
            this.TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.AutoStrainAdjustMaxTorqueScalars, scalarBucket);
        }

        /// <summary>
        /// Modifies the compression or tension mode
        /// </summary>
        /// <param name="scalarBucket">The ScalarBucket for the Procedure</param>
        private void UpdateTensionOrCompressionMode(ScalarBucket scalarBucket)
        {
            // Without a handler, instrument or current geometry the existing tension mode is kept.
            if (Handler != null && Handler.Instrument != null && Handler.Instrument.CurrentGeometry != null)
            {
                switch (Handler.Instrument.CurrentGeometry.Type)
                {
                    // These geometries set tension-only conditioning.
                    case GeometryType.ARCoaxialCylindersJIS:
                    case GeometryType.ARCoaxialCylindersDIN:
                    case GeometryType.ARConcentricCylindersJIS:
                    case GeometryType.Couette:
                    case GeometryType.ARVaneWith4BladesDINExtushear:
                    case GeometryType.ARCurveWave5mmParallelPlate:
                    case GeometryType.ARVaneWith4Blades:
                    case GeometryType.ARRectangularBending:
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAutoTensionStateType]).SetValue((int)RheologyTensionCompressionConditioningType.TensionOnly);
                        break;
                    // Plate, cone and clamp geometries allow either tension or compression; any
                    // geometry not listed keeps its current setting.
                    case GeometryType.ParallelPlate:
                    case GeometryType.ConeAndPlate:
                    case GeometryType.PhAsymmetric:
                    case GeometryType.DobrindAsymetric:
                    case GeometryType.ArPlateClamp:
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAutoTensionStateType]).SetValue((int)RheologyTensionCompressionConditioningType.TensionOrCompression);
                        break;
                }
            }
        }

        #endregion Private methods
    }
}
