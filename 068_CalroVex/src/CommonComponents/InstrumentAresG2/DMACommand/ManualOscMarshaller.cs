/*
 * Copies the active results document's procedure settings into a DMAMainControl for manual
 * oscillation control. ToManualOsc finds the procedure, opens a transaction on it and picks a
 * single-step or multi-step path by the instrument's IsSimpleStep flag. Each path decides the
 * procedure type and sets the preload and force-track fields, and for Oscillation it also sets
 * frequency, amplitude, strain, force and stress. Scalars are read through ManualOscHelpers, whose
 * strict getters throw ManualMarshallerException when a scalar is missing. ToManualOsc catches
 * that exception and returns false, while optional oscillation values fall back to 0.
 */
using System;
using System.Linq;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode.BaseOp;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    /// <summary>
    /// Scalar pool accessors keyed by Guid. The strict get and put methods throw
    /// ManualMarshallerException, with the Guid text as its message, when the scalar is absent; the
    /// overload taking defValue returns that value instead.
    /// </summary>
    class ManualOscHelpers
    {
        internal static bool hasProcId(IProcedure p, Guid id)
        {
            return p.ScalarPool.ContainsScalar(id);
        }

        internal static int getProcInt(IProcedure p, Guid id)
        {
            if (p.ScalarPool.ContainsScalar(id))
                return p.ScalarPool[id].GetInt();
            else
                throw new ManualMarshallerException(ManualMarshallerException.ExType.MissingScalar, id.ToString());
        }

        internal static void putProcInt(IProcedure p, Guid id, int ival)
        {if (p.ScalarPool.ContainsScalar(id))
                p.ScalarPool[id].SetValue(ival);
            else
                throw new ManualMarshallerException(ManualMarshallerException.ExType.MissingScalar, id.ToString());
        }

        internal static double getProcDouble(IProcedure p, Guid id)
        {
            if (p.ScalarPool.ContainsScalar(id))
                return p.ScalarPool[id].GetDouble();
            else
                throw new ManualMarshallerException(ManualMarshallerException.ExType.MissingScalar, id.ToString());
        }

        internal static double getProcDouble(IProcedure p, Guid id, double defValue)
        {
            if (p.ScalarPool.ContainsScalar(id))
                return p.ScalarPool[id].GetDouble();
            else
                return defValue;
        }

        internal static void putProcDouble(IProcedure p, Guid id, double dval)
        {
            if (p.ScalarPool.ContainsScalar(id))
                p.ScalarPool[id].SetValue(dval);
            else
                throw new ManualMarshallerException(ManualMarshallerException.ExType.MissingScalar, id.ToString());
        }

        internal static IProcedure GetActiveProcedure()
        {
            // Gives null when no document is active or when the active document is not an
            // IResultsDoc.
            IHasProcedure ihp = ApplicationHelper.DocViewApp.ActiveDoc as IResultsDoc;
            return (ihp == null) ? null : ihp.Procedure;
        }
    }

    /// <summary>
    /// Carries an ExType so a missing scalar can be told apart; ToManualOsc catches it by type.
    /// </summary>
    class ManualMarshallerException:Exception
    {
        internal enum ExType { None, MissingScalar };

        /// <summary>
        /// This overload leaves the base message at its default.
        /// </summary>
        internal ManualMarshallerException(ExType ex)
        {
            ExceptionType = ex;
        }

        internal ManualMarshallerException(ExType ex, string msg) : base(msg)
        {
            ExceptionType = ex;
        }

        internal ExType ExceptionType { get; set; }
    }
    
    

    /// <summary>
    /// Helper class to transition from autogen to ARES instrument control data.
    /// </summary>
    public class ManualOscMarshaller
    {
        
        /// <summary>
        /// Converts from Autogen to ARES instrument data, reflective of the user Active Document's procedure contents.
        /// </summary>
        /// <param name="dmaCntrl">[OUT] DMA Control object containing ARES instrument data.</param>
        /// <returns>boolean true if conversion was successful.</returns>
        public static bool ToManualOsc(AresG2Instrument dmaInstr, DMAMainControl dmaCntrl, out ProcedureType procType)
        {
            IProcedure iProc = ManualOscHelpers.GetActiveProcedure();
            // Set up front so procType is defined on the early false return.
            procType = ProcedureType.CreepRecovery;

            // Nothing is read unless a procedure with at least one step exists; the transaction is
            // disposed when the using block exits, including on the returns inside it.
            if (iProc != null && iProc.StepCount > 0)
                using (Transaction.On(iProc))
                {
                    try
                    {
                        if (dmaInstr.IsSimpleStep)
                            return toManualOscSingleStep(iProc, dmaCntrl, out procType);
                        else
                            return toManualOscMultiStep(iProc, dmaCntrl, out procType);
                    }
                    catch (ManualMarshallerException)
                    {
                    }
                }

            return false;
        }

        private static bool toManualOscSingleStep(IProcedure proc, DMAMainControl dmaCntrl, out ProcedureType procType)
        {
            // Only step 0 is used, and its type is reported even when it is not Oscillation. The
            // preload result is ignored because that method only returns true or throws.
            IProcedure step = proc.GetStep(0);
            procType = step.ProcedureType;
            handlePreloadSingleStep(step, dmaCntrl);

            if (procType == ProcedureType.Oscillation)
                return handleOscRampType(step, dmaCntrl);
            else
                return true;
        }

        private static bool toManualOscMultiStep(IProcedure proc, DMAMainControl dmaCntrl, out ProcedureType procType)
        {
            IProcedure testStep = null;
            procType = ProcedureType.CreepRecovery;
            // Step 0 is treated as the conditioning step; the first later non-Conditioning step is
            // the test step, or none if all are conditions.
            for (int i = 1; i < proc.StepCount; i++)
            {
                if (proc.GetStep(i).ProcedureType == ProcedureType.Conditioning)
                    continue;

                testStep = proc.GetStep(i);
                procType = testStep.ProcedureType;
                break;
            }

            // Preload always comes from step 0. With steps Conditioning, Conditioning,
            // Oscillation, Ramp the test step is step 2; with only step 0 or only later
            // Conditioning steps, testStep stays null and procType stays CreepRecovery.
            IProcedure condStep = proc.GetStep(0);
            handlePreloadMultiStep(condStep, testStep, dmaCntrl);

            // Oscillation is only set when a test step was found, so testStep is non-null inside
            // this branch.
            if (procType == ProcedureType.Oscillation)
                return handleOscRampType(testStep, dmaCntrl);
            else
                return true;
        }

        private static bool handlePreloadSingleStep(IProcedure step, DMAMainControl dmaCntrl)
        {
            // The clamp check decides whether auto-tension is allowed; it affects the force-track
            // mode in Oscillation and the enable flag in a static Ramp.
            bool bForceTrackOkay = DMAClampHelpers.CanUseAutoTension(dmaCntrl.DMAManual.DmaClampSelected);

                if (step.ProcedureType == ProcedureType.Oscillation)
                {
                    // When the clamp allows it, RSA mode 1 selects PreloadRatio and any other
                    // value selects ForceOffset.
                    if (!bForceTrackOkay)
                        dmaCntrl.ForceTrackMode = DMAForceTrackMode.None;
                    else
                        if (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAutoTensRSAMode) == 1)
                            dmaCntrl.ForceTrackMode = DMAForceTrackMode.PreloadRatio;
                        else
                            dmaCntrl.ForceTrackMode = DMAForceTrackMode.ForceOffset;

                    // The enable flag here follows RSA mode alone, so the mode scalar must exist
                    // in Oscillation steps or the call throws.
                    dmaCntrl.ForceTrackEnabled = ((ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAutoTensRSAMode) == 1));
                    dmaCntrl.ControlDMAAxialForce = ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    dmaCntrl.ControlDMAForceTrack = ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureMinAutoTensionFactor);
                }
                else if ((step.ProcedureType == ProcedureType.Ramp) && (step.RampType == (int)RampType.Static))
                {
                    // && short-circuits, so when the clamp cannot auto-tension, the RSA mode
                    // scalar is not read and its absence does not throw.
                    dmaCntrl.ForceTrackEnabled = ((bForceTrackOkay) && (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAutoTensRSAMode) == 1));
                    dmaCntrl.ControlDMAAxialForce = ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    dmaCntrl.ControlDMAForceTrack = ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureMinAutoTensionFactor);
                }
                else
                {
                    // Any other step type turns force tracking off and zeroes its factor, but
                    // still requires the commanded-force scalar.
                    dmaCntrl.ForceTrackEnabled = false;
                    dmaCntrl.ControlDMAAxialForce = ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    dmaCntrl.ControlDMAForceTrack = 0;
                }

            return true;
        }

        private static bool handlePreloadMultiStep(IProcedure condStep, IProcedure testStep, DMAMainControl dmaCntrl)
        {
            bool bForceTrackOkay = DMAClampHelpers.CanUseAutoTension(dmaCntrl.DMAManual.DmaClampSelected);
                // Values come from the conditioning step, but only when the test step is
                // Oscillation; the force-track mode and the enable flag both follow that step's
                // RSA mode.
                if ((testStep != null) && testStep.ProcedureType == ProcedureType.Oscillation)
                {
                    if (ManualOscHelpers.getProcInt(condStep, RheologyScalarIds.ProcedureAutoTensRSAMode) == 1)
                        dmaCntrl.ForceTrackMode = DMAForceTrackMode.PreloadRatio;
                    else
                        dmaCntrl.ForceTrackMode = DMAForceTrackMode.ForceOffset;

                    dmaCntrl.ForceTrackEnabled = (ManualOscHelpers.getProcInt(condStep, RheologyScalarIds.ProcedureAutoTensRSAMode) == 1);
                    dmaCntrl.ControlDMAAxialForce = ManualOscHelpers.getProcDouble(condStep, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    dmaCntrl.ControlDMAForceTrack = ManualOscHelpers.getProcDouble(condStep, RheologyScalarIds.ProcedureMinAutoTensionFactor);
                }
                else
                {
                    // Covers both a null test step and a test step that is not Oscillation.
                    dmaCntrl.ForceTrackEnabled = false;
                    dmaCntrl.ControlDMAAxialForce = ManualOscHelpers.getProcDouble(condStep, RheologyScalarIds.ProcedureAutoTensionCommandedForce);
                    dmaCntrl.ControlDMAForceTrack = 0;
                }
            return true;
        }

        private static bool handleOscRampType(IProcedure step, DMAMainControl dmaCntrl)
        {
            // The frequency mode is always Displacement. The oscillation control parameter is cast
            // from the step's integer and its scalar is required, while the values read below are
            // optional.
            dmaCntrl.ControlDMAFreqMode = AresMode.Displacement;
            dmaCntrl.ControlDMAOscMode = (DMAOscCntrlParam)ManualOscHelpers.getProcInt(step, TartScalarIds.ProcedureOscCntrlParameter);
            // hasProcId is checked first, so a step without the displacement-mode scalar yields
            // false instead of throwing.
            dmaCntrl.ControlDMADisplMode = ((ManualOscHelpers.hasProcId(step, TartScalarIds.ProcedureDMADisplMode)) && (ManualOscHelpers.getProcInt(step, TartScalarIds.ProcedureDMADisplMode) != (int)DMAOscCntrlParam.None));
            dmaCntrl.ControlDMAFreqHz = getFreq(step);
            dmaCntrl.ControlDMAAmplitude = getAmplitude(step);
            dmaCntrl.ControlDMAStrain = getStrain(step);
            dmaCntrl.ControlDMAForce = getForce(step);
            dmaCntrl.ControlDMAStress = getStress(step);

            return true;
        }

        private static double getFreq(IProcedure step)
        {
            // The discrete frequency scalar is used only when the type scalar exists and selects
            // DiscreteFrequency; otherwise the single frequency is read. Either one gives 0 when
            // missing.
            if ((ManualOscHelpers.hasProcId(step, RheologyScalarIds.ProcedureFrequencyTypeSelect))
                && (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureFrequencyTypeSelect) == (int)RampFrequencyType.DiscreteFrequency))
                return ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureDiscreteFrequencies, 0);
            else
                return ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureFrequency, 0);
        }

        private static double getAmplitude(IProcedure step)
        {
            // Amplitude, strain, force and stress share one rule: AmplitudeRampType present and
            // equal to Discrete picks the discrete scalar, and anything else picks the continuous
            // one, with 0 when the chosen scalar is missing.
            if ((ManualOscHelpers.hasProcId(step, RheologyScalarIds.ProcedureAmplitudeRampType))
                && (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAmplitudeRampType) == (int)RampDistributionType.Discrete))
                return ManualOscHelpers.getProcDouble(step, TartScalarIds.ProcedureOscLinearDispDiscrete, 0);
            else
                return ManualOscHelpers.getProcDouble(step, TartScalarIds.ProcedureOscillatoryLinearDisp, 0);
        }

        private static double getStrain(IProcedure step)
        {
            // Same selection as getAmplitude, applied to the strain scalars.
            if ((ManualOscHelpers.hasProcId(step, RheologyScalarIds.ProcedureAmplitudeRampType))
                && (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAmplitudeRampType) == (int)RampDistributionType.Discrete))
                return ManualOscHelpers.getProcDouble(step, TartScalarIds.ProcedureOscStrainDiscrete, 0);
            else
                return ManualOscHelpers.getProcDouble(step, TartScalarIds.ProcedureOscStrain, 0);
        }

        private static double getForce(IProcedure step)
        {
            // Same selection as getAmplitude, applied to the oscillatory force scalars.
            if ((ManualOscHelpers.hasProcId(step, RheologyScalarIds.ProcedureAmplitudeRampType))
                && (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAmplitudeRampType) == (int)RampDistributionType.Discrete))
                return ManualOscHelpers.getProcDouble(step, TartScalarIds.ProcedureDiscreteOscillatoryForces, 0);
            else
                return ManualOscHelpers.getProcDouble(step, TartScalarIds.ProcedureOscillatoryForce, 0);
        }

        private static double getStress(IProcedure step)
        {
            // Same selection as getAmplitude; the stress scalars are keyed from RheologyScalarIds
            // rather than TartScalarIds.
            if ((ManualOscHelpers.hasProcId(step, RheologyScalarIds.ProcedureAmplitudeRampType))
                && (ManualOscHelpers.getProcInt(step, RheologyScalarIds.ProcedureAmplitudeRampType) == (int)RampDistributionType.Discrete))
                return ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureDiscreteOscillatoryStresses, 0);
            else
                return ManualOscHelpers.getProcDouble(step, RheologyScalarIds.ProcedureOscillatoryStress, 0);
        }
    }
}
