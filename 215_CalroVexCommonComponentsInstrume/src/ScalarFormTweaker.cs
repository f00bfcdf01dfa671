/*
 * Adjusts which scalar fields of a procedure are visible, using a fixed table keyed by procedure
 * type, ramp type, instrument type and tweak kind. TweakProc asks the ProcTypeDic singleton for a
 * Guid list for each lookup, first with the procedure's own ramp type and then with ramp type 0.
 * It sets Visible on every listed scalar found in the procedure's main bucket. ProcTypeDic packs
 * the four key parts into one int and fills its table once, when Instance is first read.
 * ScalarLimitTextBox is a text box that loads low and high error limits for a scalar from the
 * running application's instrument.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    public class ScalarFormTweaker
    {
        /// <summary>
        /// Overload that takes the instrument type from the given instrument and applies the same
        /// lookups.
        /// </summary>
        public static void TweakProc(Procedure proc, IInstrument instr)
        {
            TweakProc(proc, instr.InstrumentType);
        }

        /// <summary>
        /// TweakProc
        /// </summary>
        /// <param name="proc">Procedure</param>
        /// <param name="instrType">instrument type</param>
        public static void TweakProc(Procedure proc, InstrumentType instrType)
        {
            Guid[] ids;
            
            // hide
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, proc.RampType, instrType, TweakType.Hide, out ids);
            // On a miss, GetTweak sets ids to an empty array, so the call here does nothing for
            // combinations with no record instead of failing on null.
            showHideScalar(proc, ids, false);

            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, proc.RampType, instrType, TweakType.ReadOnly, out ids);
            showHideScalar(proc, ids, false);

            // show (hide inverse)
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, proc.RampType, instrType, TweakType.Show, out ids);
            // Show lists are applied after the ramp-specific Hide lists, so a scalar named in both
            // ends up visible at this point.
            showHideScalar(proc, ids, true);

            // Passing 0 as the ramp type selects records whose ramp part is 0. Because they are
            // applied last, their hiding overrides an earlier show of the same scalar.
            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, 0, instrType, TweakType.Hide, out ids);
            showHideScalar(proc, ids, false);

            ProcTypeDic.Instance.GetTweak(proc.ProcedureType, 0, instrType, TweakType.ReadOnly, out ids);
            showHideScalar(proc, ids, false);
        }

        /// <summary>
        /// Sets Editable on one scalar and returns true, or returns false with no change when the
        /// main bucket lacks the id.
        /// </summary>
        private static bool enableScalar(Procedure proc, Guid id, bool editFlag)
        {
            if (proc.ScalarPool.MainBucket.Contains(id))
            {
                proc.ScalarPool.MainBucket[id].Editable = editFlag;
                return true;
            }
            else
            {
                return false;
            }
        }

        private static void enableScalar(Procedure proc, Guid[] ids, bool editFlag)
        {
            foreach (Guid id in ids)
            {
                enableScalar(proc, id, editFlag);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when the procedure's main bucket lacks the id, so a
        /// table entry may list scalars that a given procedure does not carry.
        /// </summary>
        private static bool showHideScalar(Procedure proc, Guid id, bool showFlag)
        {
            if (proc.ScalarPool.MainBucket.Contains(id))
            {
                proc.ScalarPool.MainBucket[id].Visible = showFlag;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The per-id result is ignored. ids must not be null, and GetTweak never hands back null.
        /// </summary>
        private static void showHideScalar(Procedure proc, Guid[] ids, bool showFlag)
        {
            foreach (Guid id in ids)
            {
                showHideScalar(proc, id, showFlag);
            }
        }
    }

    /// <summary>
    /// Maps a packed int key to its Guid list. The nested tweakKey exists only to compute that int;
    /// the dictionary stores the int, not the key object.
    /// </summary>
    internal class ProcTypeDic : Dictionary<int, Guid[]>
    {
        internal class tweakKey
        {
            public tweakKey(ProcedureType procType, object rampType, InstrumentType instr, TweakType mask)
            {
                // Each part fills one byte of the int: procedure type in bits 24–31, ramp type in
                // 16–23, instrument in 8–15 and tweak kind in 0–7. For example, values 2, 1, 3 and
                // 0 give 0x02010300. rampType arrives as object and is unboxed to int, so it must
                // be a boxed int or a boxed int-based enum value.
                this.Hash = (int)procType << 24 |
                            (int)rampType << 16 |
                            (int)instr << 8 |
                            (int)mask;
            }

            public int Hash { get; set; }

            /// <summary>
            /// Only GetHashCode is overridden. Lookups use Hash directly as the dictionary key, so
            /// two combinations match exactly when their packed ints are equal.
            /// </summary>
            public override int GetHashCode()
            {
                return this.Hash;
            }
        }

        private static ProcTypeDic instance;

        internal static ProcTypeDic Instance
        {
            get
            {
                // Builds the table on first access and returns the same instance on every later
                // access.
                return instance ?? (instance = new ProcTypeDic());
            }
        }

        internal void addRecord(tweakKey twKey, Guid[] ids)
        {
            // Dictionary.Add throws if a packed key is added twice, so each combination may be
            // registered only once in the constructor.
            Add(twKey.Hash, ids);
        }

        internal bool GetTweak(ProcedureType procType, object rampType, InstrumentType instrType, TweakType tweaktype, out Guid[] ids)
        {
            tweakKey key = new tweakKey(procType, rampType, instrType, tweaktype);

            // Returns true with the stored array on a hit. On a miss it returns false with an
            // empty array rather than null.
            if (this.ContainsKey(key.Hash))
            {
                ids = this[key.Hash];
                return true;
            }
            else
            {
                ids = new Guid[] { };
                return false;
            }
        }

        /// <summary>
        /// hide, or show scalar fields defined in FormStepBuilder
        /// </summary>
        private ProcTypeDic()
        {
            // This local is reassigned so one Guid array can be registered under several
            // instrument types. The same array reference is stored for each of them.
            Guid[] ids;

            #region Hide
            // Tweak kind is part of the key, so this Show record and any Hide record for the same
            // procedure, ramp and instrument are separate entries.
            addRecord(
                new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.Automatic, InstrumentType.Aresg2Rheometer, TweakType.Show),
                new Guid[] { 
                       RheologyVariableConstants.ProcedureMinAutoTensionFactor, 
                       RheologyVariableConstants.ProcedureMinForceAutoTension,
                       RheologyVariableConstants.ProcedureAutoTensRSAMode,
                       RheologyVariableConstants.ProcedureMinForce,
                       RheologyVariableConstants.ProcedureMaxForce,
                       TartVariableConstants.ProcedureATModComp,
            });

            ids = new Guid[]{ 
                       RheologyVariableConstants.ProcedurePreshearRate, 
                       RheologyVariableConstants.ProcedurePreshearStress,
                       RheologyVariableConstants.ProcedurePreshearTime,
                       RheologyVariableConstants.ProcedurePreshearEnabled,
                       
            };
            addRecord(
                new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.Preshear, InstrumentType.AresG2SN100023, TweakType.Hide),
                ids);
            addRecord(
                new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.Preshear, InstrumentType.AresG2SN100024, TweakType.Hide),
                ids);

            ids = new Guid[]{ 
                       RheologyVariableConstants.ProcedureMotorLockState, 
                       TartVariableConstants.ProcedureTransducerRangeSelection,
                       TartVariableConstants.ProcedureTransducerZeroTorque, 
                       TartVariableConstants.ProcedureTorqueXducerMode, 
            };

            addRecord(
                new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.Manual, InstrumentType.AresG2SN100023, TweakType.Hide),
                ids);
            addRecord(
                new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.Manual, InstrumentType.AresG2SN100024, TweakType.Hide),
                ids);
            addRecord(
                new tweakKey(ProcedureType.Conditioning, ConditioningCntrlType.Manual, InstrumentType.Aresg2Rheometer,  TweakType.Hide),
                new Guid[] {TartVariableConstants.ProcedureRSAMotorLockState, 
                            TartVariableConstants.ProcedureRSAMotorPosition, 
                            TartVariableConstants.ProcedureRSATransducerRangeSelection });

            // Oscillation Frequency Sweep
            addRecord(
                    new tweakKey(ProcedureType.Oscillation, OscillationRampType.Frequency, InstrumentType.Aresg2Rheometer, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureClosedLoopStress,
                                TartVariableConstants.ProcedureClosedLoopStressTol,
                                TartVariableConstants.ProcedureClosedLoopStressCnt,
                                TartVariableConstants.ProcedureOscillatoryForce,});

            // Oscillation Temperature Sweep ARES-G2
            addRecord(
                    new tweakKey(ProcedureType.Oscillation, OscillationRampType.Frequency, InstrumentType.AresG2SN100023, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureRSAMotorLockState,
                                RheologyVariableConstants.ProcedureStdyOscOn,
                                TartVariableConstants.ProcedureStdyOscRate, 
                                TartVariableConstants.ProcedureATMaintain,
                                TartVariableConstants.ProcedureClosedLoopStress,
                                TartVariableConstants.ProcedureClosedLoopStressTol,
                                TartVariableConstants.ProcedureClosedLoopStressCnt,
                                TartVariableConstants.ProcedureOscillatoryForce,});

            // Oscillation Temperature Sweep SmartSwitch
            addRecord(
                    new tweakKey(ProcedureType.Oscillation, OscillationRampType.Frequency, InstrumentType.AresG2SN100024, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureRSAMotorLockState, 
                                RheologyVariableConstants.ProcedureStdyOscOn,
                                TartVariableConstants.ProcedureStdyOscRate, 
                                TartVariableConstants.ProcedureATMaintain,});
            
            // Step Temperature Sweep ARES-G2
            addRecord(
                    new tweakKey(ProcedureType.Step, StepRampType.AresG2Temperature, InstrumentType.AresG2SN100023, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureATMaintain, });

            // Step Temperature Sweep SmartSwitch
            addRecord(
                    new tweakKey(ProcedureType.Step, StepRampType.AresG2Temperature, InstrumentType.AresG2SN100024, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureATMaintain,  });

            // Stress Relaxation ARES-G2
            addRecord(
                    new tweakKey(ProcedureType.Other, OtherRampType.StressRelaxation, InstrumentType.AresG2SN100023, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureATMaintain,  });

            // Stress Relaxation SmartSwitch
            addRecord(
                    new tweakKey(ProcedureType.Other, OtherRampType.StressRelaxation, InstrumentType.AresG2SN100024, TweakType.Hide),
                    new Guid[]{ TartVariableConstants.ProcedureATMaintain,  });

            // Step Stress ARES-G2
            addRecord(
                    new tweakKey(ProcedureType.Step, StepRampType.Stress, InstrumentType.Aresg2Rheometer, TweakType.Hide),
                    new Guid[]{  RheologyVariableConstants.ProcedureAutoTensionStateType,});

            // Multiwave Creep ARES-G2
            addRecord(
                    new tweakKey(ProcedureType.Other, OtherRampType.Multiwave, InstrumentType.Aresg2Rheometer, TweakType.Hide),
                    new Guid[]{  RheologyVariableConstants.ProcedureAutoTensionStateType,  });

            // The same three steady-state sensing Guids are hidden under the Rate step ramp for
            // both instrument types registered below.
            ids = new Guid[]{
                       RheologyVariableConstants.ProcedureSteadyStateSensing, 
                       RheologyVariableConstants.ProcedureStdyStateWindowCount,
                       RheologyVariableConstants.ProcedureStdyStateWindowTime, 
            };
            addRecord(
                   new tweakKey(ProcedureType.Step, StepRampType.Rate, InstrumentType.AresG2SN100023, TweakType.Hide),
                   ids);
            addRecord(
                   new tweakKey(ProcedureType.Step, StepRampType.Rate, InstrumentType.AresG2SN100024, TweakType.Hide),
                   ids);

            #endregion
        }
    }

    public class ScalarLimitTextBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Leaves both limits at their infinite defaults when the scalar has no definition or its
        /// RangeId is empty. Otherwise it reads the LoError and HiError limits for that range.
        /// </summary>
        public void setLimits(Guid scalarId)
        {
            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            // This runs before the definition check, so it fails unless MainApp.App implements
            // IHasInstrument and its Instrument is an AresG2Instrument.
            ResultsHandler.InstrumentGeneral.ILimitsPool limits = ((AresG2Instrument)(CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument).Limits;

            if (def != null)
            {
                if (def.RangeId != Guid.Empty)
                {
                    limits.GetLimit(def.RangeId, ResultsHandler.InstrumentGeneral.LimitCheck.LoError, out minValue);
                    limits.GetLimit(def.RangeId, ResultsHandler.InstrumentGeneral.LimitCheck.HiError, out maxValue);
                }
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // Writes the control's Name to trace output on every focus loss, then runs the normal
            // Leave handling.
            System.Diagnostics.Trace.WriteLine("onLeave: " + Name);
            base.OnLeave(e);
        }

        /// <summary>
        /// Infinite defaults mean no bound applies until setLimits finds a range for the scalar.
        /// </summary>
        private double maxValue = double.PositiveInfinity;
        private double minValue = double.NegativeInfinity;    
    }

}
