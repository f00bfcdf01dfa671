using System;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    internal class StressRelaxationStepScalarHandler : StepScalarHandler
    {
        public StressRelaxationStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        { }

        protected StressRelaxationStepScalarHandler()
        { }

        #region StepScalarHandler Members

        /// <inheritdoc />
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <inheritdoc />
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            //see TWO-1617.  Force change in ControlledVariable to update new step and following steps
            //when a step defaults to a time strain rate, and there is a preceding step with an undefaulted
            //time and controlled strain value with ControlledVariable = strain.  Will then have a stand alone
            //step with bogus controlled variable
            UpdateDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);

            //this is TWO-6260.  Basically we want the last Controlled Variable setting in this prefrences file to
            //be the default controlled variable.  We have to do it here because this is where we fix the neighbor
            //steps to deal with this particular changed scalar.  It is a headache!
            var pref = ApplicationHelper.VariablePreferences;
            var variable = pref.Find("Strain");

            StressRelaxationVariable sr;
            if ( string.Compare(variable, "strain", StringComparison.OrdinalIgnoreCase) == 0 ) {
                sr = StressRelaxationVariable.Strain;
            }
            else {
                sr = StressRelaxationVariable.PercentStrain;
            }

            //SetValue will fire change
            ((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledStrainVariable]).SetValue((int)sr);
            base.ProcedureCreated(scalarBucket);
        }

        /// <inheritdoc />
        protected override void ProcedureDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <inheritdoc />
        protected override void ProcedureDisplacementValueChanged(Guid scalarId, GuidTriple definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            UpdateControlledVariable(scalarBucket);
        }
        #endregion

        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            var cv = (StressRelaxationVariable)((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledStrainVariable]).GetInt();

            switch ( cv ) {
                case StressRelaxationVariable.Displacement:
                    UpdateDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
                    break;
                case StressRelaxationVariable.Strain:
                    UpdateDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
                    break;
                default: {
                        UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
                    }
                    break;
            }
        }

        private void UpdateDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.DisplacementScalars, scalarBucket);
        }
    }
}
