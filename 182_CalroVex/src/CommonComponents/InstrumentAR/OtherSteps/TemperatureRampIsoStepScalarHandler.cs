/*
 * Keeps the three linked axial scalars (gap change, strain and percent strain) consistent with
 * each other, using the instrument's current gap. The controlled variable decides which of the
 * three is the source. On creation, that variable is chosen from the user's "Strain" variable
 * preference. Edits to any of the three, and geometry changes, re-derive the other two from the
 * controlled one instead of from the scalar that changed. The gap comes from the current geometry,
 * or from gap control's conversion gap when the instrument is online.
 */
using System;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    internal class TemperatureRampIsoStepScalarHandler : StepScalarHandler
    {
        #region Contructor

        public TemperatureRampIsoStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected TemperatureRampIsoStepScalarHandler()
        {
        }

        #endregion


        #region Policies

        /// <summary>
        /// A new geometry means a new gap, so the two non-controlled values are recomputed from the
        /// controlled one.
        /// </summary>
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// The values are synced from strain first; only then is the controlled variable set from
        /// the preference.
        /// </summary>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            string controlledVariableName = preferences.Find("Strain");
            // A preference name equal to "strain" (ignoring case) selects axial strain; any other
            // name, including null, selects axial displacement.
            IsoStrainVariable controlledVariable = String.Compare(controlledVariableName, "strain", StringComparison.OrdinalIgnoreCase) == 0 ? IsoStrainVariable.AxialStrain : IsoStrainVariable.AxialDisplacement;
            scalarBucket[ARScalarIds.ArProcedureStrainControlledVariable].SetValue((int)controlledVariable);
            base.ProcedureCreated(scalarBucket);
        }

        /// <summary>
        /// For the three iso-strain variables the changed scalar is ignored and the triple is
        /// rebuilt from the controlled value, so an edit to a non-controlled scalar is overwritten.
        /// </summary>
        protected override void ProcedureAxialDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            IsoStrainVariable controlledVariable = GetControlledVariable(scalarBucket);
            if (controlledVariable == IsoStrainVariable.AxialDisplacement || controlledVariable == IsoStrainVariable.AxialStrain || controlledVariable == IsoStrainVariable.AxialPercentStrain)
            {
                UpdateControlledAxialDisplacementVariable(scalarBucket, controlledVariable);
            }
            else
            {
                base.ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
            }
        }

        /// <summary>
        /// Same rule as the overload without scalarIndex; only other controlled variables reach the
        /// base handling.
        /// </summary>
        protected override void ProcedureAxialDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            IsoStrainVariable controlledVariable = GetControlledVariable(scalarBucket);
            if (controlledVariable == IsoStrainVariable.AxialDisplacement || controlledVariable == IsoStrainVariable.AxialStrain || controlledVariable == IsoStrainVariable.AxialPercentStrain)
            {
                UpdateControlledAxialDisplacementVariable(scalarBucket, controlledVariable);
            }
            else
            {
                base.ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);            
            }
        }

        private static IsoStrainVariable GetControlledVariable(ScalarBucket scalarBucket)
        {
            IsoStrainVariable controlledVariable = (IsoStrainVariable)scalarBucket[ARScalarIds.ArProcedureStrainControlledVariable].GetInt();
            return controlledVariable;
        }

        /// <summary>
        /// Displacement maps to the displacement index, AxialStrain to strain, and any other value
        /// to percent strain.
        /// </summary>
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            IsoStrainVariable controlledVariable = GetControlledVariable(scalarBucket);
            if (controlledVariable == IsoStrainVariable.AxialDisplacement)
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
            }
            else
            {
                UpdateAxialDisplacementOrStrainFrom(controlledVariable == IsoStrainVariable.AxialStrain ? DisplacementIndex.Strain : DisplacementIndex.PercentStrain, scalarBucket);
            }
        }

        private void UpdateControlledAxialDisplacementVariable(ScalarBucket scalarBucket, IsoStrainVariable controlledVariable)
        {
            if (controlledVariable == IsoStrainVariable.AxialDisplacement)
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
            }
            else if (controlledVariable == IsoStrainVariable.AxialStrain)
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
            }
            else
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
            }
        }

        /// <summary>
        /// The enum value indexes AxialDisplacementScalars; a scalar missing from the bucket means
        /// no update.
        /// </summary>
        private void UpdateAxialDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            Guid scalarId = ArProcedureScalarHandler.AxialDisplacementScalars[(int)scalarIndex];
            if (scalarBucket.Contains(scalarId))
            {
                AxialDisplacementChangeValueChanged(scalarId, ArProcedureScalarHandler.AxialDisplacementScalars, scalarBucket);
            }
        }

        /// <summary>
        /// Slot 0 of the triple is gap change, slot 1 strain and slot 2 percent strain. With gap
        /// 1000 and gap change 50, strain becomes 0.05, and percent strain is derived from that.
        /// Nothing changes when the gap is NaN or near zero, or when scalarId matches no slot.
        /// </summary>
        public void AxialDisplacementChangeValueChanged(Guid scalarId, GuidTriple relatedScalars, ScalarBucket scalarBucket)
        {
            double gap = GetGapToUse();
            if (!double.IsNaN(gap) && !gap.IsZeroish())
            {
                switch (relatedScalars.MatchingIndex(scalarId))
                {
                    case 0:
                        double gapChange = scalarBucket[relatedScalars[0]].GetDouble();
                        double strain = gapChange / gap;
                        scalarBucket[relatedScalars[1]].SetNumericValue(strain);
                        scalarBucket[relatedScalars[2]].SetNumericValue(RheologyProcedureScalarHandler.StrainToPercentStrain(strain));
                        break;
                    case 1:
                        strain = scalarBucket[relatedScalars[1]].GetDouble();
                        scalarBucket[relatedScalars[0]].SetNumericValue(strain * gap);
                        scalarBucket[relatedScalars[2]].SetNumericValue(RheologyProcedureScalarHandler.StrainToPercentStrain(strain));
                        break;
                    case 2:
                        double percentStrain = scalarBucket[relatedScalars[2]].GetDouble();
                        strain = RheologyProcedureScalarHandler.PercentStrainToStrain(percentStrain);
                        scalarBucket[relatedScalars[0]].SetNumericValue(strain * gap);
                        scalarBucket[relatedScalars[1]].SetNumericValue(strain);
                        break;  
                }
            }
        }

        /// <summary>
        /// Returns NaN when there is no current geometry, which makes the caller skip every
        /// conversion.
        /// </summary>
        private double GetGapToUse()
        {
            double gap = double.NaN;
            if (Handler.Instrument.CurrentGeometry != null)
            {
                gap = Handler.Instrument.CurrentGeometry.Gap;
                if (Handler.Instrument.IsOnline)
                {
                    // get the gap for conversions which has been modified to try to provide an accurate picture of current gap 
                    // while doing a soft action
                    gap = Handler.Instrument.GapControl.CurrentGap.GapForConversion;
                }
            }

            return gap;
        }
        #endregion // Policies
    }
}
