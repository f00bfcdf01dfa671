/*
 * Keeps a powder shear step's dependent scalars in line when the user edits the scalar panel or a
 * procedure is created. The consolidating stress mode can fill the normal stress list and
 * pre-shear stress from presets. The angular velocity mode and the total time then fill per-shear
 * lists with one entry for each normal stress. The normal force factor is copied from the
 * instrument's current geometry.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;


namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    /// <summary>
    /// Responds to changes from the scalar panel
    /// </summary>
    internal sealed class PowderShearStepScalarhandler : StepScalarHandler
    {
        public PowderShearStepScalarhandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // Base handling runs first; only the three ids below trigger powder-specific updates.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);

            if (scalarId == ARScalarIds.ArProcedurePowderConsolidatingStressMode)
            {
                this.OnConsolidatingStressModeChanged(scalarBucket);
            }
            else if (scalarId == ARScalarIds.ArProcedurePowderShearTestMode)
            {
                OnAngularVelocityModeChanged(scalarBucket);
            }
            else if (scalarId == (RheologyScalarIds.ProcedureTotalTime))
            {
                OnDurationChanged(scalarBucket);
            }
        }

        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            // NaN marks that no geometry is fitted, so no stale factor is left behind.
            var normalForceFactor = this.Handler.Instrument.CurrentGeometry != null ? this.Handler.Instrument.CurrentGeometry.NormalForceFactor : double.NaN;
            scalarBucket[RheologyScalarIds.NormalForceFactor].SetValue(normalForceFactor);
        }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // Order matters: the stress mode sets the normal stress list, whose count the velocity
            // and duration handlers then use as their list length.
            ProcedureGeometryChanged(scalarBucket);
            base.ProcedureCreated(scalarBucket);
            this.OnConsolidatingStressModeChanged(scalarBucket);
            OnAngularVelocityModeChanged(scalarBucket);
            OnDurationChanged(scalarBucket);
        }

        private void OnConsolidatingStressModeChanged(ScalarBucket scalarBucket)
        {
            int consolidatingStressMode = scalarBucket[ARScalarIds.ArProcedurePowderConsolidatingStressMode].GetInt();
            // Custom stress mode keeps the stress lists the user entered.
            if (consolidatingStressMode == PowderShearStepGenerator.ConsolidatingStressMode_Custom)
            {
                return;
            }

            if (consolidatingStressMode < PowderShearStepGenerator.ConsolidatingStressMode_Custom)
            {
                var shearNormalStressValues = PowderShearStepGenerator.PresetShearNormalStresses[consolidatingStressMode];
                scalarBucket[ARScalarIds.ArProcedurePowderShearNormalStressList].Clear();
                foreach (var shearNormalStress in shearNormalStressValues)
                {
                    scalarBucket[ARScalarIds.ArProcedurePowderShearNormalStressList].Add(shearNormalStress);
                }
                scalarBucket[ARScalarIds.ArProcedurePowderPreShearStress].SetValue(PowderShearStepGenerator.PresetPreshearNormalStress[consolidatingStressMode]);
                // The velocity and duration lists are resized to match the new stress count, so
                // every normal stress has a velocity and a duration.
                SetShearScalarLength(scalarBucket[ARScalarIds.ArProcedurePowderShearAngularVelocityList], shearNormalStressValues.Length);
                SetShearScalarLength(scalarBucket[ARScalarIds.ArProcedurePowderShearDurationList], shearNormalStressValues.Length);
            }
        }

        /// <summary>
        /// Trims or pads a list to length. For example, 5 entries and length 3 removes 2 from index
        /// 3, while 1 entry and length 4 adds 3 copies of the value from GetDouble().
        /// </summary>
        private void SetShearScalarLength(Scalar scalar, int length)
        {
            var lengthOfScalar = scalar.Count;
            if (lengthOfScalar > length)
            {
                scalar.RemoveRange(length, lengthOfScalar- length);
            }
            // An empty list is padded with 0.
            var lastValue = scalar.Count > 0 ? scalar.GetDouble() : 0;
            while (scalar.Count < length)
            {
                scalar.Add(lastValue);
            }
        }

        private static void OnAngularVelocityModeChanged(ScalarBucket scalarBucket)
        {
            int angularVelocityMode = scalarBucket[ARScalarIds.ArProcedurePowderShearTestMode].GetInt();
            // Custom mode (and anything above it) leaves the user's per-shear velocities
            // untouched.
            if (angularVelocityMode < PowderShearStepGenerator.AngularVelocityMode_Custom)
            {
                var angularVelocityValues = scalarBucket[ARScalarIds.ArProcedurePowderShearAngularVelocityList];
                var uniformAngularVelocity = PowderShearStepGenerator.PresetAngularVelocities[angularVelocityMode];
                angularVelocityValues.Clear();
                // One uniform preset velocity for each normal stress, and the pre-shear velocities
                // are set to the same value.
                for (int i = 0, n = scalarBucket[ARScalarIds.ArProcedurePowderShearNormalStressList].Count; i < n; i++)
                {
                    angularVelocityValues.Add(uniformAngularVelocity);
                }
                scalarBucket[ARScalarIds.ArProcedurePowderFirstPreShearAngularVelocity].SetValue(uniformAngularVelocity);
                scalarBucket[ARScalarIds.ArProcedurePowderPreShearAngularVelocity].SetValue(uniformAngularVelocity);
            }
        }

        /// <summary>
        /// No mode check: any change of total time overwrites every per-shear duration and both
        /// pre-shear durations with that one value.
        /// </summary>
        private static void OnDurationChanged(ScalarBucket scalarBucket)
        {
            double duration = scalarBucket[RheologyScalarIds.ProcedureTotalTime].GetDouble();
            scalarBucket[ARScalarIds.ArProcedurePowderShearDurationList].Clear();
            for (int i = 0, n = scalarBucket[ARScalarIds.ArProcedurePowderShearNormalStressList].Count; i < n; i++)
            {
                scalarBucket[ARScalarIds.ArProcedurePowderShearDurationList].Add(duration);
            }
            scalarBucket[ARScalarIds.ArProcedurePowderFirstPreShearDuration].SetValue(duration);
            scalarBucket[ARScalarIds.ArProcedurePowderPreShearDuration].SetValue(duration);
        }
    }
}
