/*
 * Keeps an axial step's related scalars in agreement when the procedure geometry or one of its
 * scalars changes. A geometry change re-derives the constant force or stress value through the
 * shared procedure handler. If the instrument cannot control axial stress, a stress setting is
 * switched to force control instead. Changes to distance, gap speed or total time recompute
 * distance or duration for linear-rate steps. A separate entry point keeps a displacement, strain
 * and percent-strain triple consistent using the gap in use, and all state lives in the scalar
 * bucket passed in and in the handler's instrument.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;

    /// <summary>
    /// Keeps the scalars of an axial step consistent with each other.
    /// </summary>
    /// <seealso cref="CalroVex.CommonComponents.InstrumentAR.CommonStep.StepScalarHandler" />
    internal class AxialStepScalarHandler : StepScalarHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AxialStepScalarHandler"/> class.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public AxialStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected AxialStepScalarHandler()
        {
        }

        /// <summary>
        /// Responds to a geometry change by rechecking the controlled variable, which may rewrite
        /// it or re-derive the force or stress value.
        /// </summary>
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            this.UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// Through this method scalars are updated
        /// </summary>
        /// <param name="scalarBucket">The scalar bucket.</param>
        /// <param name="scalarId">The Id of the current scalar</param>
        /// <param name="scalarIndex">scalarIndex</param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // The base handling runs first; the axial equations then react only to the three
            // scalars they use as inputs and outputs.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);

            if (scalarId == ARScalarIds.ARProcedureDistance
                || scalarId == ARScalarIds.ARProcedureGapSpeed
                || scalarId == RheologyScalarIds.ProcedureTotalTime)
            {
                this.AxialScalarChanged(scalarBucket);
            }
        }

        /// <summary>
        /// The controlled variable is stored as an integer scalar and cast straight to the enum, so
        /// an out-of-range value yields an unnamed enum value that matches no case in the callers.
        /// </summary>
        private static AxisStepControlledVariable GetControlledVariable(ScalarBucket scalarBucket)
        {
            var variable = (AxisStepControlledVariable)scalarBucket[ARScalarIds.ArProcedureAxialControlledVariable].GetInt();
            return variable;
        }

        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            bool controlAxialStress = scalarBucket[ARScalarIds.ARProcedureCanControlAxialStress].GetBool();

            var activeControlledVariable = GetControlledVariable(scalarBucket);
            // Force with stress controllable re-derives from the force scalar; Stress without it
            // is rewritten to Force; Stress with it re-derives from the stress scalar. Force
            // without stress control, and any other controlled variable such as a linear rate,
            // leave the bucket unchanged.
            switch (activeControlledVariable)
            {
                case AxisStepControlledVariable.Force:
                    if (controlAxialStress)
                    {
                        this.UpdateForceOrStressFrom(NormalForceIndex.Force, scalarBucket);
                    }
                    break;

                case AxisStepControlledVariable.Stress:
                    if (!controlAxialStress)
                    {
                        // Normal stress cannot be controlled so switch to control Normal Force
                        scalarBucket[ARScalarIds.ArProcedureAxialControlledVariable].SetValue((int)AxisStepControlledVariable.Force);
                    }
                    else
                    {
                        this.UpdateForceOrStressFrom(NormalForceIndex.Stress, scalarBucket);
                    }
                    break;
            }
        }

        private void UpdateForceOrStressFrom(NormalForceIndex scalarIndex, ScalarBucket scalarBucket)
        {
            // The enum value indexes the shared constant-force scalar list, and the handler is
            // called only when the bucket holds that scalar, so buckets without it are skipped.
            Guid scalarGuid = ArProcedureScalarHandler.ConstantForceScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarGuid))
            {
                this.Handler.ForceValueChanged(scalarGuid, ArProcedureScalarHandler.ConstantForceScalars, scalarBucket);
            }
        }

        /// <summary>
        /// Responds to the Change value span/button change.
        /// </summary>
        /// <param name="scalarId">The scalar identifier.</param>
        /// <param name="relatedScalars">The guid group.</param>
        /// <param name="scalarBucket">The scalar bucket.</param>
        public void AxialDisplacementChangeValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            // The division and multiplications below need a usable gap: with no geometry the gap
            // is NaN and a zero gap would divide by zero, so either case leaves all three scalars
            // untouched.
            double gap = this.GetGapToUse();

            if (!double.IsNaN(gap) && !gap.IsZeroish())
            {
                // The position of the changed scalar within the triple decides which value is the
                // source and the other two are derived from it; an index outside 0 to 2 changes
                // nothing.
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double newDisplacementValue = scalarBucket[relatedScalars[(int)DisplacementTriple.Displacement]].GetDouble();
                        // Strain is displacement over gap, for example 0.5 with a gap of 1000
                        // gives 0.0005.
                        double newStrain = newDisplacementValue / gap;

                        scalarBucket[relatedScalars[(int)DisplacementTriple.Strain]].SetNumericValue(newStrain);
                        scalarBucket[relatedScalars[(int)DisplacementTriple.PercentStrain]].SetNumericValue(RheologyProcedureScalarHandler.StrainToPercentStrain(newStrain));
                        break;

                    case 1:
                        double newStrainValue = scalarBucket[relatedScalars[(int)DisplacementTriple.Strain]].GetDouble();
                        // Inverse of the displacement case: a strain of 0.0005 with a gap of 1000
                        // gives back a displacement of 0.5.
                        scalarBucket[relatedScalars[(int)DisplacementTriple.Displacement]].SetNumericValue(newStrainValue * gap);
                        scalarBucket[relatedScalars[(int)DisplacementTriple.PercentStrain]].SetNumericValue(RheologyProcedureScalarHandler.StrainToPercentStrain(newStrainValue));
                        break;

                    case 2:
                        double newPercentStrain = scalarBucket[relatedScalars[(int)DisplacementTriple.PercentStrain]].GetDouble();
                        // Percent strain is first turned into raw strain so both other values come
                        // from the same figure.
                        double percentStrainAsRawStrain = RheologyProcedureScalarHandler.PercentStrainToStrain(newPercentStrain);

                        scalarBucket[relatedScalars[(int)DisplacementTriple.Displacement]].SetNumericValue(percentStrainAsRawStrain * gap);
                        scalarBucket[relatedScalars[(int)DisplacementTriple.Strain]].SetNumericValue(percentStrainAsRawStrain);
                        break;
                }
            }
        }

        private double GetGapToUse()
        {
            // NaN tells the caller that no gap is available.
            double gap = double.NaN;
            if (this.Handler.Instrument.CurrentGeometry != null)
            {
                gap = this.Handler.Instrument.CurrentGeometry.Gap;
                // When the instrument is online, the gap control's current conversion gap replaces
                // the geometry's stored gap.
                if (this.Handler.Instrument.IsOnline)
                {
                    gap = this.Handler.Instrument.GapControl.CurrentGap.GapForConversion;
                }
            }

            return gap;
        }

        #region Axial Step Equations

        private void AxialScalarChanged(ScalarBucket scalarBucket)
        {
            // Distance and duration are linked through gap speed only when the step runs at a
            // linear rate; other controlled variables leave them independent.
            if (GetControlledVariable(scalarBucket) == AxisStepControlledVariable.LinearRate)
            {
                if (scalarBucket.Contains(ARScalarIds.ARProcedureDurationOrDistance))
                {
                    // The duration-or-distance choice decides which value is the input: in
                    // duration mode distance is recomputed from total time and gap speed,
                    // otherwise total time is recomputed from distance and gap speed. Without that
                    // scalar nothing is recomputed.
                    bool duration = scalarBucket[ARScalarIds.ARProcedureDurationOrDistance].GetInt() == (int)AxisStepDurationOrDistance.Duration;
                    if (duration)
                    {
                        scalarBucket[ARScalarIds.ARProcedureDistance].SetValue(AxialStep.DistanceFromDuration(scalarBucket[RheologyScalarIds.ProcedureTotalTime].GetDouble(), scalarBucket[ARScalarIds.ARProcedureGapSpeed].GetDouble()));
                    }
                    else
                    {
                        scalarBucket[RheologyScalarIds.ProcedureTotalTime].SetValue(AxialStep.DurationFromDistance(scalarBucket[ARScalarIds.ARProcedureDistance].GetDouble(), scalarBucket[ARScalarIds.ARProcedureGapSpeed].GetDouble()));
                    }
                }
            }
        }

        #endregion Axial Step Equations
    }
}
