/*
 * Holds one shared lookup table that says which procedure scalars to hide, show or make read-only
 * for a given procedure type, ramp type and instrument. The four parts of each rule are packed
 * into one int, which is the dictionary key. The value is the array of scalar ids the rule applies
 * to. The private constructor fills the whole table the first time Instance is read, and GetTweak
 * rebuilds the same packed key to look a rule up. ScalarFormTweaker reads the table through
 * GetTweak and applies each returned array to a procedure's main scalar bucket.
 */
using System.Collections.Generic;
using System;

using RheologyVariableConstants = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;
using OscillationRampType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.OscillationRampType;
using StepRampType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StepRampType;
using OtherRampType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.OtherRampType;
using ConditioningCntrlType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ConditioningCntrlType;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAres.TartVariableConstants;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Keys are the packed ints, not tweakKey objects, so each lookup compares plain integers.
    /// </summary>
    class ProcTypeDic : Dictionary<int, Guid[]>
    {
        /// <summary>
        /// Only builds the packed key. GetHashCode returns that key, but the dictionary stores Hash
        /// directly and never stores this object.
        /// </summary>
        internal class tweakKey
        {
            public int Hash { get; set; }

            /// <summary>
            /// Each part takes one byte: procedure type in bits 24–31, ramp type in bits 16–23,
            /// instrument in bits 8–15 and tweak type in bits 0–7. For example, procType 1,
            /// rampType 2, instr 3 and mask 4 give 0x01020304. A part above 255 overlaps its
            /// neighbour's bits, so two different rules could share a key. rampType is an object
            /// and the cast unboxes it, so it must hold an int or an enum whose underlying type is
            /// int.
            /// </summary>
            public tweakKey(ProcedureType procType, object rampType, InstrumentType instr, TweakType mask)
            {
                Hash = ((int)procType) << 24 | ((int)rampType) << 16 | ((int)instr) << 8 | ((int)mask);
            }

            public override int GetHashCode()
            {
                return Hash;
            }
        }

        /// <summary>
        /// Created on the first read of Instance, and every rule is loaded at that moment.
        /// </summary>
        static ProcTypeDic instance;
        internal static ProcTypeDic Instance
        {
            get
            {
                return instance ?? (instance = new ProcTypeDic());
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a packed key is already present. Each
        /// procedure, ramp, instrument and tweak combination can therefore be registered only once.
        /// </summary>
        internal void addRecord(tweakKey twKey, Guid[] ids)
        {
            Add(twKey.Hash, ids);
        }

        /// <summary>
        /// Rebuilds the packed key from the four parts and looks it up. On a miss it returns false
        /// with an empty array, so callers can loop over ids without checking for null. On a hit it
        /// returns the stored array itself, so records that share one array also share any change
        /// made to it.
        /// </summary>
        internal bool GetTweak(ProcedureType procType, object rampType, InstrumentType instrType, TweakType tweaktype, out Guid[] ids)
        {
            tweakKey key = new tweakKey(procType, rampType, instrType, tweaktype);

            if (this.ContainsKey(key.Hash))
            {
                ids = this[key.Hash];
                return true;
            }
            ids = new Guid[] { };
            return false;
        }

        /// <summary>
        /// Registers every rule. Rules for the two oven instrument types mostly come in pairs with
        /// the same contents, and several pairs share one array instance.
        /// </summary>
        private ProcTypeDic()
        {
            // Auto-Compliance...
            addRecord(new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.AutoTension, InstrumentType.AresG3, TweakType.Show),
                                        new Guid[] { RheologyVariableConstants.ProcedureMinAutoTensionFactor,
                                                      RheologyVariableConstants.ProcedureMinForceAutoTension,
                                                      RheologyVariableConstants.ProcedureAutoTensRSAMode,
                                                      RheologyVariableConstants.ProcedureMinForce,
                                                      RheologyVariableConstants.ProcedureMaxForce,
                                                      TartVariableConstants.ProcedureATModComp});

            // Shared by the AresOvenG2 and ArtOvenG2 hide rules for PreshearRate conditioning
            // below.
            Guid[] noPreshearScalars = new Guid[] {  RheologyVariableConstants.ProcedurePreshearRate,
                                                      RheologyVariableConstants.ProcedurePreshearStress,
                                                      RheologyVariableConstants.ProcedurePreshearTime,
                                                      RheologyVariableConstants.ProcedurePreshearEnabled};
            addRecord(new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.PreshearRate, InstrumentType.AresOvenG2, TweakType.Hide), noPreshearScalars); 

            addRecord(new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.PreshearRate, InstrumentType.ArtOvenG2, TweakType.Hide), noPreshearScalars);

            // Use this to limit an on screen form's visible element.
            Guid[] modeScalars = new Guid[] {   RheologyVariableConstants.ProcedureMotorLockState, 
                                                TartVariableConstants.ProcedureTransducerRangeSelection,
                                                TartVariableConstants.ProcedureTransducerZeroTorque,
                                                TartVariableConstants.ProcedureTorqueXducerMode};
            // The same modeScalars array is hidden for both oven instrument types in PreshearMode
            // conditioning.
            addRecord(new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.PreshearMode, InstrumentType.AresOvenG2, TweakType.Hide), modeScalars);
            addRecord(new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.PreshearMode, InstrumentType.ArtOvenG2, TweakType.Hide), modeScalars);

            // For PreshearMode conditioning, AresG3 hides the RSA motor lock, motor position and
            // transducer range scalars instead of modeScalars.
            addRecord(new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.PreshearMode, InstrumentType.AresG3, TweakType.Hide), 
                                new Guid[] {TartVariableConstants.ProcedureRSAMotorLockState, 
                                            TartVariableConstants.ProcedureRSAMotorPosition,
                                            TartVariableConstants.ProcedureRSATransducerRangeSelection});

            // Under StrainDef oscillation, AresG3 hides the closed-loop stress and oscillatory
            // force scalars. AresOvenG2 hides those plus the motor lock, steady oscillation and
            // ProcedureATMaintain scalars. ArtOvenG2 hides only that second group.
            addRecord(new tweakKey(ProcedureType.Oscillation, OscillationRampType.StrainDef, InstrumentType.AresG3, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureClosedLoopStress, 
                                                      TartVariableConstants.ProcedureClosedLoopStressTol, 
                                                      TartVariableConstants.ProcedureClosedLoopStressCnt, 
                                                      TartVariableConstants.ProcedureOscillatoryForce});

            addRecord(new tweakKey(ProcedureType.Oscillation, OscillationRampType.StrainDef, InstrumentType.AresOvenG2, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureRSAMotorLockState, 
                                                      RheologyVariableConstants.ProcedureStdyOscOn, 
                                                      RheologyVariableConstants.ProcedureStdyOscRate,
                                                      TartVariableConstants.ProcedureATMaintain,
                                                      TartVariableConstants.ProcedureClosedLoopStress, 
                                                      TartVariableConstants.ProcedureClosedLoopStressTol, 
                                                      TartVariableConstants.ProcedureClosedLoopStressCnt, 
                                                      TartVariableConstants.ProcedureOscillatoryForce});

            addRecord(new tweakKey(ProcedureType.Oscillation, OscillationRampType.StrainDef, InstrumentType.ArtOvenG2, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureRSAMotorLockState, 
                                                      RheologyVariableConstants.ProcedureStdyOscOn, 
                                                      RheologyVariableConstants.ProcedureStdyOscRate,
                                                      TartVariableConstants.ProcedureATMaintain});
                
            // SteadyFlow steps and FlowCurve procedures on both oven types hide only
            // ProcedureATMaintain.
            addRecord(new tweakKey(ProcedureType.Step, StepRampType.SteadyFlow, InstrumentType.AresOvenG2, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureATMaintain});
                
            addRecord(new tweakKey(ProcedureType.Step, StepRampType.SteadyFlow, InstrumentType.ArtOvenG2, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureATMaintain});
                
            addRecord(new tweakKey(ProcedureType.Other, OtherRampType.FlowCurve, InstrumentType.AresOvenG2, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureATMaintain});
                
            addRecord(new tweakKey(ProcedureType.Other, OtherRampType.FlowCurve, InstrumentType.ArtOvenG2, TweakType.Hide),
                                        new Guid[] { TartVariableConstants.ProcedureATMaintain});
            
            addRecord(new tweakKey(ProcedureType.Step, StepRampType.SteadyFlow, InstrumentType.AresG3, TweakType.Hide),
                                        new Guid[] { RheologyVariableConstants.ProcedureAutoTensionStateType}); // AutoTension

            addRecord(new tweakKey(ProcedureType.Other, OtherRampType.FlowTempRamp, InstrumentType.AresG3, TweakType.Hide),
                                        new Guid[] { RheologyVariableConstants.ProcedureAutoTensionStateType}); // AutoTension

            // Steady-state sensing scalars, hidden for TempRamp steps on both oven instrument
            // types.
            Guid[] stdSteadyStateScalarIds = new Guid[] {RheologyVariableConstants.ProcedureSteadyStateSensing, 
                                                            RheologyVariableConstants.ProcedureStdyStateWindowCount, 
                                                            RheologyVariableConstants.ProcedureStdyStateWindowTimeInt};

            addRecord(new tweakKey(ProcedureType.Step, StepRampType.TempRamp, InstrumentType.AresOvenG2, TweakType.Hide), stdSteadyStateScalarIds); 
            addRecord(new tweakKey(ProcedureType.Step, StepRampType.TempRamp, InstrumentType.ArtOvenG2, TweakType.Hide), stdSteadyStateScalarIds);
        }
        // end ProcTypeDic ctor
    }
}
