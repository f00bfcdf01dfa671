/*
 * Holds stateless helpers for orthogonal superposition oscillation steps. They map
 * controlled-variable settings between the scalar bucket and step parameters, choose the
 * termination and equilibrium variables, and send the OSP2D axial position command to the
 * instrument. They also convert between a resultant amplitude and its shear and axial components.
 * The step's OSP mode, 2D oscillation or shear flow, decides which set of scalar IDs each method
 * reads or writes. The class keeps no state beyond readonly ID arrays and the command keyword.
 */
using System;
using System.Linq;
using System.Text;

using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    internal class OrthogonalStepHandler
    {
        #region Constants
        /// <summary>
        /// These ID arrays are readonly references only, so their elements can still be reassigned
        /// at run time. This array groups the general OSP procedure scalars with the steady-shear,
        /// 2D displacement and strain, and frequency inputs.
        /// </summary>
        public static readonly Guid[] OspProcedureScalarIds = new Guid[]  {
            RheologyScalarIds.ProcedureOSPShearMode, RheologyScalarIds.ProcedureOSPPhaseOffset,
            RheologyScalarIds.ProcedureOSPStdyDelay, 
            RheologyScalarIds.ProcedureOrthoStrainRatio, RheologyScalarIds.ProcedureResultantStrain, 
            RheologyScalarIds.ProcedureResultantStrainPercent, RheologyScalarIds.ProcedureResultantDisplacement,  
            OrthogonalStepScalars.OspFlowStyShearAngularVelocityId, OrthogonalStepScalars.OspFlowStyShearStressId,
            OrthogonalStepScalars.OspFlowStyShearTorqueId , OrthogonalStepScalars.OspFlowStyShearRateId,
            OrthogonalStepScalars.Osp2DShearDisplacementId, OrthogonalStepScalars.Osp2DShearStrainId, 
            OrthogonalStepScalars.Osp2DShearStrainPercentId, OrthogonalStepScalars.Osp2DAxialDisplacementId, 
            OrthogonalStepScalars.Osp2DAxialStrainId, OrthogonalStepScalars.Osp2DAxialStrainPercentId, 
            OrthogonalStepScalars.OspFrequencyId, OrthogonalStepScalars.OspAngularFrequencyId  // Not exactly a procedure scalar but I nedd it to check for stepType.
        } ;

        /// <summary>
        /// Holds the end, increment and discrete-list scalars of a frequency sweep, in both
        /// ordinary and angular frequency form.
        /// </summary>
        public static readonly Guid[] OspFreqSweepScalarIds = new Guid[] { 
            OrthogonalStepScalars.EndOspFrequencyId, OrthogonalStepScalars.OspFrequencyIncrementId, OrthogonalStepScalars.OspDiscreteFrequenciesId,
            OrthogonalStepScalars.EndOspAngularFrequencyId, OrthogonalStepScalars.OspAngularFrequencyIncrementId, OrthogonalStepScalars.OspDiscreteAngularFrequenciesId
        };

        /// <summary>
        /// For each of the six shear and axial displacement, strain and percent-strain variables,
        /// this lists the end, increment and discrete-list scalars. It adds the discrete strain
        /// ratio list and the amplitude sweep mode.
        /// </summary>
        public static readonly Guid[] OspAmplSweepScalarIds = new Guid[] { 
            OrthogonalStepScalars.EndOsp2DShearDisplacementId, OrthogonalStepScalars.Osp2DShearDisplacementIncrementId, OrthogonalStepScalars.Osp2DDiscreteShearDisplacementsId,  
            OrthogonalStepScalars.EndOsp2DShearStrainId, OrthogonalStepScalars.Osp2DShearStrainIncrementId, OrthogonalStepScalars.Osp2DDiscreteShearStrainsId, 
            OrthogonalStepScalars.EndOsp2DShearStrainPercentId, OrthogonalStepScalars.Osp2DShearStrainPercentIncrementId, OrthogonalStepScalars.Osp2DDiscreteShearStrainPercentsId,  
            OrthogonalStepScalars.EndOsp2DAxialDisplacementId, OrthogonalStepScalars.Osp2DAxialDisplacementIncrementId, OrthogonalStepScalars.Osp2DDiscreteAxialDisplacementsId,
            OrthogonalStepScalars.EndOsp2DAxialStrainId, OrthogonalStepScalars.Osp2DAxialStrainIncrementId, OrthogonalStepScalars.Osp2DDiscreteAxialStrainsId, 
            OrthogonalStepScalars.EndOsp2DAxialStrainPercentId, OrthogonalStepScalars.Osp2DAxialStrainPercentIncrementId,  OrthogonalStepScalars.Osp2DDiscreteAxialStrainPercentsId, 
            RheologyScalarIds.ProcedureOrthoDiscreteStrainRatio, ARScalarIds.ARProcedureOSPAmplMode
        } ;
        #endregion Constants

        /// <summary>
        /// This keyword starts the instrument command built in SetOsp2DAxialPosition.
        /// </summary>
        public const String Osp2DCommand = "OSP2D";

        public static ControlledOscillationVariable GetControlling(ScalarBucket scalarBucket)
        {
            // If the bucket has no shear mode scalar, 2D oscillation is assumed.
            OspMode newShearOsp = OspMode.Osillation2D;
            if (scalarBucket.Contains(OrthogonalStepScalars.OspShearModeId))
                newShearOsp = (OspMode)((SuperValue)scalarBucket[OrthogonalStepScalars.OspShearModeId]).GetInt();

            if (newShearOsp == OspMode.Osillation2D)
            {
                // In 2D mode, any stored value other than Strain or StrainPercent maps to
                // Displacement.
                ControlledOsp2DVariable controlledOsciVar = (ControlledOsp2DVariable)((SuperValue)scalarBucket[OrthogonalStepScalars.Osp2DControlledVariableId]).GetInt();
                switch (controlledOsciVar)
                {
                    case ControlledOsp2DVariable.Strain:
                        return ControlledOscillationVariable.Strain;
                    case ControlledOsp2DVariable.StrainPercent:
                        return ControlledOscillationVariable.PercentStrain;
                    default:
                        return ControlledOscillationVariable.Displacement;
                }
            }
            else
            {
                // In every mode other than 2D, any stored value other than AxialDisplacement or
                // AxialPercentStrain maps to AxialStrain.
                ControlledAxialOscillationVariable axialControlledOsc = (ControlledAxialOscillationVariable)((SuperValue)scalarBucket[OrthogonalStepScalars.OspFlowControlledVariableId]).GetInt();
                switch (axialControlledOsc)
                {
                    case ControlledAxialOscillationVariable.AxialDisplacement:
                        return ControlledOscillationVariable.AxialDisplacement;
                    case ControlledAxialOscillationVariable.AxialPercentStrain:
                        return ControlledOscillationVariable.AxialPercentStrain;
                    default:
                        return ControlledOscillationVariable.AxialStrain;
                }
            }
        }

        /// <summary>
        /// Set which variable, axial or shear strain axial or shear displacement, is
        /// controlling at step level. 
        /// </summary>
        /// <remarks>
        /// The independent variable (strain or displacement) is independent from the two above
        /// because we hide strain factor or whatever else for other modes.
        /// @see OrthogonalAmplSwpHandler.SetControlledVariable
        /// </remarks>
        /// <param name="step"></param>
        /// <param name="controlling"></param>
        public static void SetControlling(OscillationStep step, ControlledOscillationVariable controlling)
        {
            // A 2D step stores the value under the procedure-level shear controlled-variable ID,
            // and a shear-flow step stores it under the axial one. A value from the other family,
            // for example AxialStrain on a 2D step, matches no case and writes nothing. Steps in
            // any other OSP mode are also left unchanged.
            if (step.OspMode == OspMode.Osillation2D)
            {
                switch (controlling)
                {
                    case ControlledOscillationVariable.Displacement:
                        step.SetIntParameter(RheologyScalarIds.ProcedureOscillationControlledVariable, (int)ControlledOsp2DVariable.Displacement);
                        break;
                    case ControlledOscillationVariable.Strain:
                        step.SetIntParameter(RheologyScalarIds.ProcedureOscillationControlledVariable, (int)ControlledOsp2DVariable.Strain);
                        break;
                    case ControlledOscillationVariable.PercentStrain:
                        step.SetIntParameter(RheologyScalarIds.ProcedureOscillationControlledVariable, (int)ControlledOsp2DVariable.StrainPercent);
                        break;
                }
            }
            else if (step.OspMode == OspMode.ShearFlow)
            {
                switch (controlling)
                {
                    case ControlledOscillationVariable.AxialDisplacement:
                        step.SetIntParameter(ARScalarIds.ARProcedureOscillationAxialControlledVariable, (int)ControlledAxialOscillationVariable.AxialDisplacement);
                        break;
                    case ControlledOscillationVariable.AxialPercentStrain:
                        step.SetIntParameter(ARScalarIds.ARProcedureOscillationAxialControlledVariable, (int)ControlledAxialOscillationVariable.AxialPercentStrain);
                        break;
                    case ControlledOscillationVariable.AxialStrain:
                        step.SetIntParameter(ARScalarIds.ARProcedureOscillationAxialControlledVariable, (int)ControlledAxialOscillationVariable.AxialStrain);
                        break;
                }
            }
        }

        public static double GetPhaseOffset(OscillationStep step)
        {
            // Returns 0 when the step carries no phase offset scalar.
            if (step.ContainsScalar(RheologyScalarIds.ProcedureOSPPhaseOffset))
                return ((SuperValue)step.GetScalar(RheologyScalarIds.ProcedureOSPPhaseOffset)).GetDouble();
            return 0;
        }

        /// <summary>
        /// Sets axial position used in orthogonal 2D for scalarBucket
        /// </summary>
        /// <param name="step"></param>
        /// <param name="axialDisplacementInstrumentUnits"></param>
        /// <param name="phaseOffset"></param>
        public static ActualCommsError SetOsp2DAxialPosition(OscillationStep step, Double axialDisplacementInstrumentUnits, Double phaseOffset)
        {
            // The command is OSP2D, a space, then the axial displacement and the phase offset,
            // each appended by CommsRequest.AppendValueForComms with a space separator. The
            // displacement must already be in instrument units.
            StringBuilder osp2dcommand = new StringBuilder(Osp2DCommand);
            osp2dcommand.Append(" ");
            CommsRequest.AppendValueForComms(axialDisplacementInstrumentUnits, ' ', osp2dcommand);
            CommsRequest.AppendValueForComms(phaseOffset, ' ', osp2dcommand);

            // The request is sent in command mode, and the comms result is handed back to the
            // caller.
            return step.Instrument.SendCommsRequest(osp2dcommand.ToString(), CommsRequestFlags.CommandMode);
        }

        /// <summary>
        /// Get variable controlled for OSP
        /// </summary>
        /// <param name="step"></param>
        /// <returns> null if not a controlled OSP step</returns>
        public static OscillationControlledVariable GetControlledVariable(OscillationStep step)
        {
            // The three shear-side values share the 2D continuous strain variable, and the three
            // axial values share the steady-shear variable. Any other controlling value returns
            // null.
            switch (step.Controlling)
            {
                case ControlledOscillationVariable.Displacement:
                case ControlledOscillationVariable.Strain:
                case ControlledOscillationVariable.PercentStrain:
                    return new StrainContinuous2D(step);
                case ControlledOscillationVariable.AxialDisplacement:
                case ControlledOscillationVariable.AxialPercentStrain:
                case ControlledOscillationVariable.AxialStrain:
                    return new StdyShearControlledVariable(step);
            }
            return null;

        }
 
        /// <summary>
        /// Get frequency ramp type entered for this ScalarBucket
        /// </summary>
        /// <param name="scalarBucket"></param>
        /// <returns>Returns Discrete for any other entered type</returns>
        public static FrequencyRampType GetFrequencyRampTypeEntered(ScalarBucket scalarBucket)
        {
            // Single, Log and Linear map directly, and every other entered value is reported as
            // Discrete.
            OspFrequencyRampTypeEntered fRampType = (OspFrequencyRampTypeEntered)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyRampType]).GetInt();
            switch (fRampType)
            {
                case OspFrequencyRampTypeEntered.Single:
                    return FrequencyRampType.Single;
                case OspFrequencyRampTypeEntered.Log:
                    return FrequencyRampType.Log;
                case OspFrequencyRampTypeEntered.Linear:
                    return FrequencyRampType.Linear;
                default:
                    return FrequencyRampType.Discrete;
            }
        }

        public static bool Is2DOscFixedResultantStrain(OscillationStep step)
        {
            // The result can only be true for an OrthoStressSweep procedure in 2D oscillation
            // mode.
            if (step.ProcedureType != ProcedureType.OrthoStressSweep || step.OspMode != OspMode.Osillation2D)
                return false;
            // A factor sweep is fixed-resultant when its amplitude mode is FixedResultant. Other
            // ramp types count as fixed-resultant when the strain mode scalar is 0.
            if (step.RampType == (int)AmplitudeRampType.FactorSweep)
                return ((SuperValue)step.GetScalar(ARScalarIds.ARProcedureOSPAmplMode)).GetInt() == (int)Osp2DAmplSweepMode.FixedResultant;
            return ((SuperValue)step.GetScalar(RheologyScalarIds.ProcedureOSPStrainMode)).GetInt() == 0;

        }

        /// <summary>
        /// Get bounds check variable for this step, according
        /// to the step type...
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public static Guid GetStepTerminationBoundsCheckVariableId(OscillationStep step)
        {
            // 2D oscillation uses the 2D termination variable, and every other OSP mode falls to
            // the flow one.
            return (step.OspMode == OspMode.Osillation2D)
                ? step.GetGuidParameter(ARScalarIds.ARProcedureOSP2DTerminationVariable)
                : step.GetGuidParameter(ARScalarIds.ARProcedureOSPFlowTerminationVariable);
        }

        /// <summary>
        /// Get equilibrium parameter for termination type
        /// </summary>
        public static Guid GetStepTerminationEquilibriumVariableId(OscillationStep step)
        {
            // This uses the same mode split as the bounds-check lookup: 2D oscillation or the flow
            // equilibrium variable.
            return (step.OspMode == OspMode.Osillation2D)
                ? step.GetGuidParameter(ARScalarIds.ARProcedureOSP2DEquilibriumVariable)
                : step.GetGuidParameter(ARScalarIds.ARProcedureOSPFlowEquilibriumVariable);
        }

        /// <summary>
        /// projects resultant amplitude onto specified component of orthogonal system
        /// </summary>
        /// <param name="resultantAmpl"></param>
        /// <param name="portion"> portion of resultant allocated to that specific component; between 0 and 1</param>
        /// <returns></returns>
        public static double GetComponent(double resultantAmpl, double portion)
        {
            // The scaled amplitude portion*R is divided by sqrt(p² + (1-p)²). For R = 1 and p =
            // 0.5 this gives 0.5 / 0.7071 = 0.7071, so two equal components combine back to R. A
            // portion of 1 returns R and a portion of 0 returns 0.
            double transfAmpl = portion * resultantAmpl, squarenorm = portion * portion + (1 - portion) * (1 - portion);
            return transfAmpl / Math.Sqrt(squarenorm);
        }

        /// <summary>
        /// projects specified shear and axial amplitude onto orthogonal resultant could be nice
        /// percentage return value
        /// </summary>
        /// <param name="shearAmpl"></param>
        /// <param name="axialAmpl"></param>
        /// <param name="axialProtion"> portion of resultant allocated to axial mode; between 0 and 1</param>
        /// <returns></returns>
        public static double GetResultant(double shearAmpl, double axialAmpl, out double axialProtion)
        {
            // For shear 3 and axial 4, the axial portion is 4/7 and the resultant is 5.
            // GetComponent(5, 4/7) then gives (20/7) / (5/7) = 4, recovering the axial amplitude.
            // If both amplitudes are 0, the double division 0/0 makes the portion NaN.
            axialProtion = axialAmpl / (axialAmpl + shearAmpl);
            return Math.Sqrt(shearAmpl * shearAmpl + axialAmpl * axialAmpl);
        }
    }
}
