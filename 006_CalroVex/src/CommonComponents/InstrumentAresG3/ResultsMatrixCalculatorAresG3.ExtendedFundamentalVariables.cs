/*
 * Builds the list of variable ids, with a parallel list of storage types, that the ARES-G3 results
 * matrix calculator adds beyond its fundamental variables. The choice depends on ProcedureType
 * and, for flow, on RampType. Each handled procedure adds its own variables first and then a
 * shared tail from addBaseVariablesToList, which also looks at the results file's instrument type.
 * Procedure types with no case here fall back to the base class's list.
 * CheckProcedureAndRampTypeInitialized must succeed before either property is read.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Returns the extended variable ids and, through storageTypes, their storage types. Every
        /// AddVariableToList call gets both lists, and the ids come out in call order, so moving a
        /// call changes where that variable sits in the returned list. Handled procedures get
        /// procedure-specific variables followed by the shared base set. Any other procedure
        /// returns whatever the base override produces for both outputs.
        /// </summary>
        protected override List<Guid> GetExtendedFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // Runs before the switch because the switch reads ProcedureType and the flow case
            // reads RampType; both must be set by this point.
            CheckProcedureAndRampTypeInitialized();

            // Stays true for every named case. Only the default case clears it, which routes the
            // return to the base implementation.
            bool found = true;

            List<Guid> variables = new List<Guid>();
            // The out parameter is assigned before any branch, so the AddVariableToList calls have
            // a list to fill. On the fallback path it is assigned again by the base call.
            storageTypes = new List<ValueStorageType>();

            switch (ProcedureType)
            {
                // Oscillation and temperature ramps share one list: 103 procedure-specific calls,
                // then the base set.
                case ProcedureType.Oscillation:
                case ProcedureType.TemperatureRamp:
                    // multi-strain data
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque2, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque3, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque4, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque5, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque6, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque7, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque8, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.OscillatoryTorque9, storageTypes);
                    // Torque ratios cover harmonics 2 through 9, matching the oscillatory torque
                    // entries above. Displacement entries follow with the same 2 to 9 range.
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

                    // Harmonic phase angles also run 2 through 9, eight entries with no unsuffixed
                    // first member.
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle2, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle3, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle4, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle5, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle6, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle7, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle8, storageTypes);
                    AddVariableToList(variables, RheologyVariableConstants.HarmonicPhaseAngle9, storageTypes);

                    // Unlike the torque and displacement groups, transducer compliance and its
                    // phase start with an unsuffixed entry before 2 to 9, giving nine calls each.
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

                    // Raw phase torque and raw phase displacement also include the unsuffixed
                    // entry plus 2 to 9, nine calls per group.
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

                    // Storage and loss moduli (G' and G'') are added only for harmonics 2 through
                    // 9, eight calls each. The unsuffixed ones are not part of this extended list.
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

                    // Chebyshev E and V terms use only the odd orders 3, 5, 7 and 9, four per
                    // letter. The intensity group below mirrors the same eight orders.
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

                    // Three single derived quantities from the general VariableConstants set close
                    // the oscillation-specific part before the shared tail.
                    AddVariableToList(variables, VariableConstants.GStarOverSinDelta, storageTypes);
                    AddVariableToList(variables, VariableConstants.GStarSinDelta, storageTypes);
                    AddVariableToList(variables, VariableConstants.CalculateAlpha, storageTypes);

                    // oscillatory has the same base variables as the temperature ramp
                    addBaseVariablesToList(variables, storageTypes);
                    // Leaving with found still true makes the method return this list rather than
                    // the base one.
                    break;

                // Dynamic mechanical runs get the displacement and transient torque zone
                // variables, then DMA total force, total displacement and step displacement, and
                // finally the base set.
                case ProcedureType.DynamicMechanical:
                    AddVariableToList(variables, VariableConstants.DisplacementZone, storageTypes);
                    AddVariableToList(variables, VariableConstants.TransientTorqueZone, storageTypes);
                    AddVariableToList(variables, TartVariableConstants.DMATotalForce, storageTypes);
                    AddVariableToList(variables, TartVariableConstants.DMATotalDisplacement, storageTypes);
                    AddVariableToList(variables, TartVariableConstants.DMAStepDisplacement, storageTypes);
                    addBaseVariablesToList(variables, storageTypes);
                    break;

                case ProcedureType.StressRelaxation:
                    // Stress relaxation shares the two zone variables with the dynamic mechanical
                    // case but adds none of the DMA entries.
                    AddVariableToList(variables, VariableConstants.DisplacementZone, storageTypes);
                    AddVariableToList(variables, VariableConstants.TransientTorqueZone, storageTypes);
                    addBaseVariablesToList(variables, storageTypes);
                    break;

                // RampType is an int compared against FlowRampTypes values cast to int. For
                // RampType == (int)FlowRampTypes.TimeRamp, the list gets the delta-L displacement
                // and axial-velocity strain rate, then the base set. Any other ramp type gets only
                // the base set.
                case ProcedureType.Flow:
                    // we only need to add displacement variables on Time Ramps and Hold
                    if(RampType == (int)FlowRampTypes.HoldStep || RampType == (int)FlowRampTypes.HoldRampForever ||
                       RampType == (int)FlowRampTypes.TimeRamp)
                    {
                        AddVariableToList(variables, TartVariableConstants.DispFromDeltaL, storageTypes);
                        AddVariableToList(variables, TartVariableConstants.StrainRateFromAxialVel, storageTypes);
                    }

                    // Added outside the if, so every flow ramp type, matched or not, still carries
                    // the base variables.
                    addBaseVariablesToList(variables, storageTypes);
                    break;

                default:
                    // remove values we have set if fell into default case
                    found = false;
                    // Nothing was added to the local lists on this path. Both are dropped when the
                    // base call replaces storageTypes and supplies the return value.
                    break;
            }

            // The base call is passed the same out parameter, so on fallback the storage types
            // come from the base implementation as well. Otherwise the locally built lists are
            // returned.
            return found ? variables : base.GetExtendedFundamentalVariables(out storageTypes);
        }

        /// <summary>
        /// Appends the tail shared by all four handled branches: six calls for status bits and
        /// text, the second bitflags value and its text, the AD gain index and fatigue cycles. A
        /// seventh call is added only when the results file reports an AresG2 instrument. Both
        /// lists receive the entries in this fixed order.
        /// </summary>
        private void addBaseVariablesToList(List<Guid> variables, List<ValueStorageType> storageTypes)
        {
            // These status entries are added for every handled procedure whatever the instrument
            // type, even though their names refer to AresG2; only the displacement gain below
            // depends on the file.
            AddVariableToList(variables, TartVariableConstants.AresG2InstrumentStatusBits, storageTypes);
            AddVariableToList(variables, TartVariableConstants.AresG2InstrumentStatusText, storageTypes);
            AddVariableToList(variables, TartVariableConstants.Bitflags2Data, storageTypes);
            AddVariableToList(variables, TartVariableConstants.Bitflags2DataText, storageTypes);
            AddVariableToList(variables, TartVariableConstants.ADGainIndex, storageTypes);
            AddVariableToList(variables, TartVariableConstants.FatigueCycles, storageTypes);

            // AD Disp Gain only exists in AresG2
            if (((IResultsFileEx)Matrix.File).InstrumentType == InstrumentType.AresG2)
            {
                // The check above uses a direct cast of Matrix.File to IResultsFileEx, so a file
                // object that does not implement that interface throws InvalidCastException. A
                // null file throws NullReferenceException when InstrumentType is read. For every
                // other instrument type the list ends after fatigue cycles.
                AddVariableToList(variables, TartVariableConstants.ADDispGainIndex, storageTypes);
            }
        }
    }
}
