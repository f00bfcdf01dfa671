/*
 * Keeps the scalars of an orthogonal amplitude-sweep procedure consistent when the user changes
 * the amplitude mode, the shear OSP mode or the ramp type. ProcedureScalarChanged first lets the
 * base handler react. A change of amplitude mode may then force the ramp type to Linear. Any of
 * the three changes rewrites the sweep's start, end and increment defaults in the shared
 * ScalarBucket. The set of defaults is chosen from the shear mode and the 2D amplitude mode, and
 * the controlled variables for both 2D and flow are then reset to percent strain.
 */
using System;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Set and get orthogonal amplitude sweep scalars.
    /// </summary>
    internal class OrthogonalAmplSwpStepScalarHandler : OrthogonalStepScalarHandler
    {
        public OrthogonalAmplSwpStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        /// <summary>
        /// Anything else controlling amplitude sweep scalars.
        /// </summary>
        /// <param name="scalarBucket"></param>
        /// <param name="scalarId"></param>
        /// <param name="scalarIndex"></param>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, Int32 scalarIndex)
        {
            // The base handler runs first, so anything it writes for the same scalar change is in
            // place before the amplitude-sweep defaults below overwrite their own entries.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
            // CheckAmplSweepMode runs before SetDefaultAmplSwpParams, so a ramp type it forces to
            // Linear is already in the bucket when the defaults read it.
            if (scalarId == ARScalarIds.ARProcedureOSPAmplMode)
                CheckAmplSweepMode(scalarBucket);

            // Any of these three scalars resets the sweep defaults, discarding start, end and
            // increment values the user entered earlier.
            if (scalarId == ARScalarIds.ARProcedureOSPAmplMode || scalarId == RheologyScalarIds.ProcedureOSPShearMode ||
                scalarId == RheologyScalarIds.ProcedureAmplitudeRampType)
                SetDefaultAmplSwpParams(scalarBucket);
        }

        /// <summary>
        /// Set default scalars for amplitude sweep based on OSP step inputs.
        /// <para>Doesn't have to be tailored for the specific mode.</para>
        /// </summary>
        /// <param name="scalarBucket"></param>
        private void SetDefaultAmplSwpParams(ScalarBucket scalarBucket)
        {
            // Unlike CheckAmplSweepMode, these reads have no Contains guard, so the bucket is
            // expected to hold both the ramp type and the shear mode scalars.
            AmplitudeRampType rampType = (AmplitudeRampType)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType]).GetInt();
            OspMode shearOsp = (OspMode)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOSPShearMode]).GetInt();
            // Shear-flow mode always takes the axial defaults. In 2D mode, FixedShear sweeps axial
            // strain, FixedAxial sweeps shear strain, and any other amplitude mode, such as
            // FixedResultant, gets the strain-factor defaults.
            if (shearOsp == OspMode.ShearFlow)
                SetDefaultAxialAmplSwpParams(rampType, scalarBucket);
            else
            {
                Osp2DAmplSweepMode ampSwpMode = (Osp2DAmplSweepMode)((SuperValue)scalarBucket[ARScalarIds.ARProcedureOSPAmplMode]).GetInt();
                if (ampSwpMode == Osp2DAmplSweepMode.FixedShear)
                    SetDefaultAxialAmplSwpParams(rampType, scalarBucket);
                else if (ampSwpMode == Osp2DAmplSweepMode.FixedAxial)
                    SetDefaultShearAmplSwpParams(rampType, scalarBucket);
                else SetDefaultStrainFactorSwpParams(scalarBucket);
            }

            //Controlling variable
            UpdateOsp2DControlledDisplacementVariable(scalarBucket, ControlledOscillationVariable.PercentStrain);
            // Both controlled variables are set to percent strain, matching the percent-strain
            // defaults written above, whichever OSP mode is active.
            UpdateOspFlowControlledDisplacementVariable(scalarBucket, ControlledAxialOscillationVariable.AxialPercentStrain);
        }

        /// <summary>
        /// Axial sweep with shear held at 1%. Linear runs from 1% to 10% in 1% steps, which is 10
        /// points. Log covers the single decade from 1% to 10% at 5 points per decade. Ramp types
        /// other than Linear and Log leave the bucket unchanged.
        /// </summary>
        private void SetDefaultAxialAmplSwpParams(AmplitudeRampType rampType, ScalarBucket scalarBucket)
        {
            if (rampType == AmplitudeRampType.Linear)
            {
                ((SuperValue)scalarBucket[OrthogonalStepScalars.OspFlowAxialStrainPercentId]).SetValue(1.0);
                ((SuperValue)scalarBucket[OrthogonalStepScalars.EndOspFlowAxialStrainPercentId]).SetValue(10.0);
                ((SuperValue)scalarBucket[OrthogonalStepScalars.OspFlowAxialStrainPercentIncrementId]).SetValue(1.0);
                ((SuperValue)scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentId]).SetValue(1.0); //see OrthogonalAmplSwpTool
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureLinearPointCountType]).SetValue(0);
            }
            else if (rampType == AmplitudeRampType.Log)
            {
                ((SuperValue)scalarBucket[OrthogonalStepScalars.OspFlowAxialStrainPercentId]).SetValue(1.0);
                ((SuperValue)scalarBucket[OrthogonalStepScalars.EndOspFlowAxialStrainPercentId]).SetValue(10.0);
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyPointsPerDecade]).SetValue(5);
                ((SuperValue)scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentId]).SetValue(1.0);    //see OrthogonalAmplSwpTool
            }
        }

        /// <summary>
        /// The end shear strain of 100% and the fixed axial strain of 1% are written for every ramp
        /// type.
        /// </summary>
        private void SetDefaultShearAmplSwpParams(AmplitudeRampType rampType, ScalarBucket scalarBucket)
        {
            ((SuperValue)scalarBucket[OrthogonalStepScalars.EndOsp2DShearStrainPercentId]).SetValue(100.0);
            ((SuperValue)scalarBucket[OrthogonalStepScalars.OspFlowAxialStrainPercentId]).SetValue(1.0);    //see OrthogonalAmplSwpTool
            // Linear starts at 1% in 1% steps, giving 100 points up to 100%. Log starts at 0.1%,
            // giving three decades up to 100% at 5 points per decade.
            if (rampType == AmplitudeRampType.Linear)
            {
                ((SuperValue)scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentId]).SetValue(1.0);
                ((SuperValue)scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentIncrementId]).SetValue(1.0);
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureLinearPointCountType]).SetValue(0);
            }
            else if (rampType == AmplitudeRampType.Log)
            {
                ((SuperValue)scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentId]).SetValue(0.1);           //see OrthogonalAmplSwpTool
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyPointsPerDecade]).SetValue(5);
            }
        }

        /// <summary>
        /// The resultant strain stays at 1% while the orthogonal strain ratio runs from 0 to 1 in
        /// steps of 0.1, which is 11 values.
        /// </summary>
        private void SetDefaultStrainFactorSwpParams(ScalarBucket scalarBucket)
        {
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureResultantStrainPercent]).SetValue(1.0);
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio]).SetValue(0);
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatioFinal]).SetValue(1.0);
            ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatioIncr]).SetValue(0.1);
        }

        /// <summary>
        /// When fixed-resultant mode is selected, the ramp type is forced to Linear. The Contains
        /// guard skips buckets that have no ramp type scalar.
        /// </summary>
        private void CheckAmplSweepMode(ScalarBucket scalarBucket)
        {
            Osp2DAmplSweepMode ampSwpMode = (Osp2DAmplSweepMode)((SuperValue)scalarBucket[ARScalarIds.ARProcedureOSPAmplMode]).GetInt();
            if (ampSwpMode == Osp2DAmplSweepMode.FixedResultant && scalarBucket.Contains(RheologyScalarIds.ProcedureAmplitudeRampType))
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType])
                    .SetValue((int)AmplitudeRampType.Linear);
        }


    }
}
