/*
 * Builds the list of extra variable IDs, with their storage types, that this calculator adds to a
 * results matrix, choosing the set by the current procedure type. Rotational oscillation flow
 * ramps and conditioning get a long series of harmonic, compliance, raw-phase, modulus and
 * Chebishev variables. Stress relaxation and creep-and-recovery get zone variables, and stress
 * relaxation also gets three DMA totals. Each of these branches ends with a shared group of
 * status, gain and cycle-count variables, while any other procedure type defers entirely to the
 * base class.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        #region GetExtendedFundamentalVariables
        /// <summary>
        /// Overrides the base selection: it returns its own list for three groups of procedure
        /// types and the base class result for all others. Every call inside passes both lists to
        /// AddVariableToList, so storageTypes is filled by the same calls that fill variables, in
        /// call order.
        /// </summary>
        protected override List<Guid> GetExtendedFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // Runs before the switch reads ProcedureType, so the procedure type is checked before
            // any branch is chosen.
            CheckProcedureAndRampTypeInitialized();

            // Starts true and is cleared only by the default branch; it decides at the end whether
            // the locally built lists or the base class result is returned.
            bool reflowSpecificVariables = true;
            List<Guid> variables = new List<Guid>();
            // The out parameter is assigned here so every path has a value; in the default branch
            // this empty list is later replaced by the one the base call produces.
            storageTypes = new List<ValueStorageType>();

            switch (ProcedureType)
            {
                // Both case labels share one block through an empty label, so conditioning gets
                // exactly the same variables as the oscillation flow ramp.
                case ProcedureType.FlowRampRotationalOscillation:
                case ProcedureType.RheologyConditioning:
                    {
                        // Torque, torque ratio, displacement and phase angle series each run from
                        // 2 through 9, giving 8 calls per series and 32 in total before the
                        // compliance series.
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque9, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque2Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque3Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque4Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque5Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque6Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque7Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque8Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscTorque9Ratio, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.OscillatoryDisplacement9, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle9, storageTypes);
                        // Unlike the series above, the compliance and compliance-phase series
                        // start with an unnumbered member followed by 2 through 9, so each adds 9
                        // calls (18 together).
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance2, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance3, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance4, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance5, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance6, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance7, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance8, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliance9, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase2, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase3, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase4, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase5, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase6, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase7, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase8, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.XducerCompliancePhase9, storageTypes);
                        // Raw phase torque and raw phase displacement follow the same pattern as
                        // compliance: an unnumbered entry plus 2 through 9, 9 calls each.
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseTorque9, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.RawPhaseDisplacement9, storageTypes);
                        // Storage and loss modulus series cover only 2 through 9, 8 calls each,
                        // with no unnumbered entry here.
                        AddVariableToList(variables, RheologyVariableConstants.GPrime2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GPrime9, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime2, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime4, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime6, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime8, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.GDoublePrime9, storageTypes);
                        // Chebishev terms use only the odd orders 3, 5, 7 and 9, for both the E
                        // and V families and again for their intensities, giving 16 calls.
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE9, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV3, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV5, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV7, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV9, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE3Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE5Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE7Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevE9Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV3Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV5Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV7Intensity, storageTypes);
                        AddVariableToList(variables, RheologyVariableConstants.ChebishevV9Intensity, storageTypes);
                        // These three come from VariableConstants rather than the rheology or
                        // instrument constant sets, and close the branch-specific part of the
                        // list. Counting up: 32 + 18 + 18 + 16 + 16 + 3 = 103 calls before the
                        // shared group.
                        AddVariableToList(variables, VariableConstants.GStarOverSinDelta, storageTypes);
                        AddVariableToList(variables, VariableConstants.GStarSinDelta, storageTypes);
                        AddVariableToList(variables, VariableConstants.CalculateAlpha, storageTypes);
                        // The shared group is appended last, so it always follows the
                        // branch-specific variables; with it this branch makes 109 calls, or 110
                        // when the file's instrument type is M1.
                        addBaseVariablesToList(variables, storageTypes);
                        break;
                    }

                // Stress relaxation adds the two zone variables plus total force, total
                // displacement and step displacement, which is 5 calls, then the shared group for
                // 11 or 12 in all.
                case ProcedureType.StressRelaxation:
                    AddVariableToList(variables, VariableConstants.DisplacementZone, storageTypes);
                    AddVariableToList(variables, VariableConstants.TransientTorqueZone, storageTypes);
                    AddVariableToList(variables, TartVariableConstants.DMATotalForce, storageTypes);
                    AddVariableToList(variables, TartVariableConstants.DMATotalDisplacement, storageTypes);
                    AddVariableToList(variables, TartVariableConstants.DMAStepDisplacement, storageTypes);
                    addBaseVariablesToList(variables, storageTypes);
                    break;

                // Creep-and-recovery takes the same two zone variables as stress relaxation but
                // none of the DMA totals, so it makes 2 calls plus the shared group, 8 or 9 in
                // all.
                case ProcedureType.CreepAndRecovery:
                    AddVariableToList(variables, VariableConstants.DisplacementZone, storageTypes);
                    AddVariableToList(variables, VariableConstants.TransientTorqueZone, storageTypes);
                    addBaseVariablesToList(variables, storageTypes);
                    break;

                // Leaves both local lists empty and unused; clearing the flag makes the return
                // statement call the base implementation instead.
                default:
                    reflowSpecificVariables = false;
                    break;
            }

            // When the flag is false, the base call reassigns storageTypes through its own out
            // parameter, so the caller receives the base class's storage types, not the empty list
            // from the start. For example, a procedure type not listed above returns whatever the
            // base override yields, and none of this class's variables appear.
            return reflowSpecificVariables ? variables : base.GetExtendedFundamentalVariables(out storageTypes);
        }
        #endregion

        /// <summary>
        /// Appends the tail shared by all three handled branches: six variables on every call, plus
        /// a seventh gain index only when the file's instrument type is M1. It takes the same two
        /// lists as the caller so both keep growing together.
        /// </summary>
        private void addBaseVariablesToList(List<Guid> variables, List<ValueStorageType> storageTypes)
        {
            AddVariableToList(variables, TartVariableConstants.AresG2InstrumentStatusBits, storageTypes);
            AddVariableToList(variables, TartVariableConstants.AresG2InstrumentStatusText, storageTypes);
            AddVariableToList(variables, TartVariableConstants.Bitflags2Data, storageTypes);
            AddVariableToList(variables, TartVariableConstants.Bitflags2DataText, storageTypes);
            AddVariableToList(variables, TartVariableConstants.ADGainIndex, storageTypes);
            AddVariableToList(variables, TartVariableConstants.FatigueCycles, storageTypes);
            // This is the only choice in the shared group and it depends on Matrix.File's
            // instrument type rather than on the procedure type. Matrix and its File must
            // therefore be set whenever one of the three handled branches runs.
            if (Matrix.File.InstrumentType == InstrumentType.M1) AddVariableToList(variables, TartVariableConstants.ADDispGainIndex, storageTypes);
        }
    }
}
