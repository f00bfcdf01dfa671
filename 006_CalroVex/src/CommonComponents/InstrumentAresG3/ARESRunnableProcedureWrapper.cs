/*
 * Applies live edits of a procedure to the ARES G3 instrument. The root wrapper subscribes to the
 * procedure's scalar pool. Each changed step scalar is routed to one of three updates: a
 * repeat-count update, a write to the step's termination or equilibrium registers, or a general
 * register update through a method dictionary built from the instrument's last code image. A step
 * swap rebuilds the instrument's step vector, and a step removal sets that step's repeat count to
 * zero. Each change that is applied is reported in an instrument info message with a one-based
 * step number. Child wrappers from GetStep work out their run state by comparing their position
 * with the root's running step index.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.Utils;
    using Resources = CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources;

    /// <summary>
    /// Most structural edits are refused: the move, delete and disabled-state queries throw
    /// NotSupportedException, and the copy, ramp and add-step queries return false, so only scalar
    /// tweaks reach the instrument.
    /// </summary>
    internal class ARESRunnableProcedureWrapper : IRunnableProcEx
    {
        /// <summary>
        /// Only the public constructor sets this field and _tartScalars. Child wrappers leave both
        /// null and reach instrument state only through _parent.
        /// </summary>
        private readonly AresG3Instrument _instrument;
        private readonly IJamVector _tartScalars;
        /// <summary>
        /// Set once by buildProcTable. It stays null when the application does not expose an
        /// AresG3Instrument.
        /// </summary>
        private CalroVex.Rheology.ARES.TartDBWrapperG3.IseMethodDict _methodDict;
        private readonly ARESRunnableProcedureWrapper _parent;
        private bool _isRoot;
        /// <summary>
        /// True only for external-ramp steps. It makes RunState report Finished, so CanModify is
        /// false for such a step.
        /// </summary>
        private bool _excludeModify = false;

        /// <summary>
        /// A change to any of these scalars recomputes the step's repeat count in handleRepeat.
        /// </summary>
        private List<Guid> repeatIds = new List<Guid>
        {
            ScalarIds.Disabled,
            RheologyScalarIds.ProcedureStepRepeatOn,
            RheologyScalarIds.ProcedureStepRepeatCnt
        };

        /// <summary>
        /// Paired by position with stepTermRegDef: a changed scalar's index here selects the
        /// register definition at the same index there, so both lists must keep the same length and
        /// order. For example, ProcedureTerminationEquilibriumTolerance at index 5 maps to
        /// StepEquilValue.
        /// </summary>
        private List<Guid> stepTermIds = new List<Guid>
        {
            RheologyScalarIds.ProcedureTerminationComparisonEnabled,    //0
            RheologyScalarIds.ProcedureTerminationComparisonType,       //1
            RheologyScalarIds.ProcedureTerminationComparisonValue,
            RheologyScalarIds.ProcedureTerminationEquilibriumEnabled,
            RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin,
            RheologyScalarIds.ProcedureTerminationEquilibriumTolerance,
            TartScalarIds.TartProcOscTermVars,
            TartScalarIds.TartProcStepTermVars,
            TartScalarIds.TartProcFlowTermVars,
            TartScalarIds.TartProcGapTermVars,
            TartScalarIds.TartProcExtTermVars,
            TartScalarIds.TartProcOscEquilVars,
            TartScalarIds.TartProcStepEquilVars,
            TartScalarIds.TartProcFlowEquilVars,
            TartScalarIds.TartProcGapEquilVars,
            TartScalarIds.TartProcExtEquilVars,         //15
        };

        /// <summary>
        /// Entry i is the register definition used for stepTermIds entry i. Several ids share one
        /// definition, and handleStepTerm recomputes the whole bit set or variable for it.
        /// </summary>
        private List<ScriptRegDef> stepTermRegDef = new List<ScriptRegDef>
        {
            ScriptRegDef.StepTermBits,
            ScriptRegDef.StepTermBits,
            ScriptRegDef.StepTermValue,
            ScriptRegDef.StepEquilBits,
            ScriptRegDef.StepEquilBits,
            ScriptRegDef.StepEquilValue,
            ScriptRegDef.StepTermVar1,
            ScriptRegDef.StepTermVar1,
            ScriptRegDef.StepTermVar1,
            ScriptRegDef.StepTermVar1,
            ScriptRegDef.StepTermVar1,
            ScriptRegDef.StepEquilVar1,
            ScriptRegDef.StepEquilVar1,
            ScriptRegDef.StepEquilVar1,
            ScriptRegDef.StepEquilVar1,
            ScriptRegDef.StepEquilVar1,


        };

        /// <summary>
        /// Initializes a new instance of the <see cref="ARESRunnableProcedureWrapper"/> class.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <param name="instrument">The instrument.</param>
        public ARESRunnableProcedureWrapper(IProcedure procedure, AresG3Instrument instrument)
        {
            _instrument = instrument;
            _tartScalars = _instrument.JamVector;
            this.Proc = procedure;
            _parent = null;
            _isRoot = true;

            // Only the root subscribes. The handler receives changes from every step bucket in the
            // procedure's pool.
            this.Proc.ScalarPool.Events.OnChanged += scalarTweak;

            buildProcTable();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ARESRunnableProcedureWrapper"/> class.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="parentRunnable">The parent runnable.</param>
        private ARESRunnableProcedureWrapper(IProcedure step, IRunnableProc parentRunnable)
        {
            this.Proc = step;
            _isRoot = false;
            // RunState calls GetRunningStepIndex on this parent, which throws unless the parent is
            // a root wrapper.
            _parent = parentRunnable as ARESRunnableProcedureWrapper;
            if (step.ProcedureType == ProcedureType.Ramp)
            {
                if (step.RampType == RampTypeValue.ExternalRamp)
                    _excludeModify = true;
            }
        }

        private void buildProcTable()
        {
            var src = MainApp.App as IHasInstrument;
            if (src != null)
            {
                var ares = src.Instrument as AresG3Instrument;
                if (ares != null)
                {
                    // The method dictionary maps procedure step ids to instrument step indices and
                    // register writes. scalarTweak, handleRepeat, removeStep and
                    // GetRunningStepIndex all depend on it.
                    var t = ares.LastCodeImage;
                    _methodDict = new Rheology.ARES.TartDBWrapperG3.IseMethodDict(ares.SuperTart, t);
                }
            }
        }


        /// <summary>
        /// All event entries in one batch are handled inside a single transaction on the pool. For
        /// a scalar change, the checks run in a fixed order: repeat, then termination/equilibrium,
        /// then a general register update. The first one that applies stops the chain, and only an
        /// applied change produces a notification.
        /// </summary>
        private void scalarTweak(object sender, MultipleEventArgs e)
        {
            var pool = sender as ScalarPool;
            if (pool != null)
            {
                using (Transaction.On(pool))
                {
                    for (int i = 0; i < e.Count; i++)
                    {
                        if (e[i] is ScalarChangedEventArgs)
                        {
                            var args = e[i] as ScalarChangedEventArgs;
                            // Changes at location depth 1 or less are skipped. Entry 1 of the
                            // location is taken as the step id, so only step-level scalars are
                            // processed.
                            if (args.Location.Count > 1)
                            {
                                IProcedure owner = findStep(args.Location);
                                Scalar scalar = owner.ScalarPool[args.ScalarId];

                                var procId = args.Location.GetId(1);
                                if (handleRepeat(procId, scalar))
                                    notifyTweak(scalar, procId);
                                else if (handleStepTerm(procId, scalar))
                                    notifyTweak(scalar, procId);
                                else if (_methodDict.UpdateRegOp(scalar, procId))
                                {
                                    var eyo = findStep(args.Location);
                                    handleProcPointTime(eyo);
                                    notifyTweak(scalar, procId);
                                }

                            }
                        }
                        else if (e[i] is ScalarBucketsSwappedEventArgs)
                        {
                            var swapArgs = e[i] as ScalarBucketsSwappedEventArgs;
                            var index1 = _methodDict.GetStepIndex(swapArgs.Location1[1].Id);
                            var index2 = _methodDict.GetStepIndex(swapArgs.Location2[1].Id);

                            // swapStep always returns true, so every swap is reported.
                            if (swapStep())
                            {
                                notifySwap(swapArgs);
                            }
                        }
                        else if (e[i] is ScalarBucketRemovedEventArgs)
                        {
                            var remArgs = e[i] as ScalarBucketRemovedEventArgs;
                            if (removeStep(remArgs.Location[1].Id))
                            {
                                notifyRemove(remArgs);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes three values for the step through ProcPoints: total points, a points-set bit
        /// value and the predicted step time. It writes them into three integer registers for that
        /// step.
        /// </summary>
        private void handleProcPointTime(IProcedure p)
        {
            int ptsSetBit;
            int totalPts = ProcPoints.GetStepPoints(p, out ptsSetBit);
            int predStepTime = ProcPoints.GetStepTime(p);

            _methodDict.UpdateSetIntReg(1040, totalPts, p.Id);
            _methodDict.UpdateSetIntReg(1044, ptsSetBit, p.Id);
            _methodDict.UpdateSetIntReg(1042, predStepTime, p.Id);
        }

        private bool swapStep()
        {
            int count = this.Proc.StepCount;
            for (int i = 0; i < count; i++)
            {
                IProcedure iProcedure = this.Proc.GetStep(i);
            }

            // Rebuilds the whole step vector from the procedure's current step order and hands it
            // to the instrument's scalars.
            var varray = _methodDict.BuildVectorExe(this.Proc);
            var ares = _instrument.GeneralScalars as AresTartScalars;
            ares.SetStepVectorIndex(varray);

            return true;
        }

        /// <summary>
        /// The repeat count is derived as follows. A disabled step gets 0. If repeat is off or the
        /// repeat scalar is absent, the count is 1. If repeat is on, the count is RepeatCnt, or 1
        /// when that scalar is missing. For example, an enabled step with RepeatOn true and
        /// RepeatCnt 3 sends 3, while Disabled true sends 0 whatever the repeat settings are. The
        /// method returns whether SetRepeatCount accepted the value.
        /// </summary>
        private bool handleRepeat(Guid procId, Scalar s)
        {
            if (repeatIds.Contains(s.Id))
            {
                var proc = this.Proc.GetStep(procId);
                bool isEnabled = proc.ScalarPool.ContainsScalar(ScalarIds.Disabled) ? !proc.ScalarPool[ScalarIds.Disabled].GetBool() : true;

                int reps = 1;
                if (proc.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn))
                {
                    if (proc.ScalarPool[RheologyScalarIds.ProcedureStepRepeatOn].GetBool())
                        reps = proc.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatCnt) ? proc.ScalarPool[RheologyScalarIds.ProcedureStepRepeatCnt].GetInt() : 1;
                }

                if (isEnabled == false)
                    reps = 0;

                int index = _methodDict.GetStepIndex(procId);
                var ares = _instrument.GeneralScalars as AresTartScalars;
                return ares.SetRepeatCount(index, reps);
            }

            return false;
        }

        /// <summary>
        /// Returns true for any id in stepTermIds, including the StepTermVar2–4 cases that write
        /// nothing. The caller then notifies and does not attempt UpdateRegOp.
        /// </summary>
        private bool handleStepTerm(Guid procId, Scalar s)
        {
            if (stepTermIds.Contains(s.Id))
            {
                int index = stepTermIds.IndexOf(s.Id);
                var regDef = stepTermRegDef[index];
                var proc = this.Proc.GetStep(procId);
                double targValue = double.NaN;

                switch (regDef)
                {
                    case ScriptRegDef.StepTermValue:
                    case ScriptRegDef.StepEquilValue:
                        // The register number is the enum's integer value, and the scalar's
                        // numeric value is written as a double.
                        _methodDict.UpdateSetDblReg((int)regDef, s.GetNumericValue(), procId);
                        break;
                    case ScriptRegDef.StepTermVar1:
                        // The termination variable's Guid is written only when the lookup
                        // succeeds; otherwise the registers keep their earlier contents.
                        if (ScriptLinkerBase.GetStepTermEquilVariable(proc, ScriptLinkerBase.TermEqType.Termination, ref targValue, out var termVarGuid, null))
                            pushGuidBits(termVarGuid, procId, regDef);

                        break;
                    case ScriptRegDef.StepEquilVar1:
                        if (ScriptLinkerBase.GetStepTermEquilVariable(proc, ScriptLinkerBase.TermEqType.Equilibrium, ref targValue, out var equilVarGuid, null))
                            pushGuidBits(equilVarGuid, procId, regDef);

                        break;
                    case ScriptRegDef.StepTermBits:
                        int termBits = ScriptLinkerBase.GetStepTermBits(proc);
                        _methodDict.UpdateSetIntReg((int)regDef, termBits, procId);
                        break;
                    case ScriptRegDef.StepEquilBits:
                        int equlBits = ScriptLinkerBase.GetStepEqBits(proc);
                        _methodDict.UpdateSetIntReg((int)regDef, equlBits, procId);
                        break;
                    case ScriptRegDef.StepTermVar2:
                        break;
                    case ScriptRegDef.StepTermVar3:
                        break;
                    case ScriptRegDef.StepTermVar4:
                        break;

                }


                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits the Guid into four integer chunks and writes them to four consecutive registers.
        /// For a start register r, chunks 0 to 3 go to r, r+1, r+2 and r+3. Always returns true.
        /// </summary>
        private bool pushGuidBits(Guid gid, Guid procId, ScriptRegDef regStart)
        {
            for (int i = 0; i < 4; i++)
            {
                int chunk = ScriptLinkerBase.GetGuidChunk(gid, i);
                int regId = (int)regStart + i;
                _methodDict.UpdateSetIntReg(regId, chunk, procId);
            }

            return true;
        }

        /// <summary>
        /// A removal is applied by setting the step's repeat count to 0 at its instrument index.
        /// Returns false when the dictionary gives a negative index for the step.
        /// </summary>
        private bool removeStep(Guid procId)
        {
            var index = _methodDict.GetStepIndex(procId);
            if (index >= 0)
            {
                var ares = _instrument.GeneralScalars as AresTartScalars;
                bool res = ares.SetRepeatCount(index, 0);
                return res;
            }

            return false;
        }

        /// <summary>
        /// Walks the location from entry 0. It returns the first id that is a direct step of this
        /// procedure. If no entry is a direct step but this procedure's own id appears, it returns
        /// this.Proc. If neither is found, it returns null.
        /// </summary>
        private IProcedure findStep(ScalarBucketLocation location)
        {
            IProcedure ret = null;
            IProcedure topLevel = null;
            for (int i = 0; i < location.Count; i++)
            {
                if (this.Proc.ContainsStep(location.GetId(i)))
                {
                    IProcedure m = this.Proc.GetStep(location.GetId(i));
                    if (m != null)
                    {
                        ret = m;
                        break; //we found our step, so scram the for loop
                    }
                }
                else
                {
                    if (this.Proc.Id == location.GetId(i))
                    {
                        topLevel = this.Proc;
                    }
                }

                ret = ret ?? topLevel;
                topLevel = ret;
            }

            return ret;
        }

        private void notifyTweak(Scalar s, Guid procId)
        {
            string nfmt;
            // Adds 1 to give a one-based step number, so a dictionary index of 0 prints as step 1.
            int procHuman = _methodDict.GetStepIndex(procId) + 1;
            if (s.Id == ScalarIds.Disabled)
            {
                // Disabled true selects the disable message, and false selects the enable message.
                nfmt = string.Format(s.GetBool() ? Resources.TweakProcScalar_Disable :
                    Resources.TweakProcScalar_Enable, procHuman);
            }
            else
            {
                var desc = JamScalarList.VariableName(s.Id);
                nfmt = string.Format(Resources.TweakProcScalar_Notify, procHuman,
                    desc, JamScalarList.FormatScalar(s));
            }

            _instrument.InfoMsg(AresInfoMsg.ProcTweak, nfmt);
        }

        private void notifySwap(ScalarBucketsSwappedEventArgs swapArgs)
        {
            IProcedure p = findStep(swapArgs.Location1);
            // Unlike notifyRemove, step numbers here come from the procedure's step positions
            // rather than the method dictionary.
            int index1 = this.Proc.GetStepIndex(p);

            IProcedure p2 = findStep(swapArgs.Location2);
            int index2 = this.Proc.GetStepIndex(p2);

            string nfmt = string.Format("Swap step {0} and step {1}", index1 + 1, index2 + 1);
            _instrument.InfoMsg(AresInfoMsg.ProcTweak, nfmt);
        }

        private void notifyRemove(ScalarBucketRemovedEventArgs remArgs)
        {
            int index = _methodDict.GetStepIndex(remArgs.Location[1].Id);

            // This prints the one-based step number, like the swap message.
            string nfmt = string.Format("Remove step {0}", index + 1);
            _instrument.InfoMsg(AresInfoMsg.ProcTweak, nfmt);
        }

        /// <summary>
        /// Gets the index of the running step.
        /// </summary>
        /// <returns></returns>
        private int GetRunningStepIndex()
        {
            if (!_isRoot)
            {
                throw new InvalidOperationException("GetRunningStepIndex called on child.");
            }

            // A value of -1 from the instrument means no step is running and is passed through
            // unchanged.
            int currIndex = _tartScalars.ProcIndex;
            if (currIndex == -1)
            {
                return -1;
            }
            else
            {
                // Tart returns a zero based index of the head of a sub proc for a sub proc step,
                // which may not be one-to-one with the steps for a single step
                var stepId = _methodDict.GetStepId(currIndex);
                // now convert this back to the step position
                var step = this.Proc.GetStepIndex(stepId);

                return step;
            }
        }

        #region "IRunnableProc Members"
        public IProcedure Proc { get; }

        /// <summary>
        /// Creates a new child wrapper on every call. Children hold no instrument state of their
        /// own, so repeated calls are independent.
        /// </summary>
        public IRunnableProc GetStep(Guid id)
        {
            return new ARESRunnableProcedureWrapper(Proc.GetStep(id), this);
        }

        public bool CanMoveTo(int newIndex)
        {
            throw new NotSupportedException();
        }

        public bool MoveTo(int newIndex)
        {
            throw new NotSupportedException();
        }

        public bool CanDelete()
        {
            throw new NotSupportedException();
        }

        public bool CanChangeStepDisabledState()
        {
            throw new NotSupportedException();
        }


        public bool IsRunning
        {
            // The root uses the instrument's run state. A child uses RunState, which would throw
            // if called on the root.
            get { return _isRoot ? _instrument.RunState == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.RunState.Running : RunState == ProcRunState.Running; }
        }

        /// <summary>
        /// Only steps after the running one are Pending and so modifiable. External-ramp steps
        /// never are.
        /// </summary>
        public bool CanModify => RunState == ProcRunState.Pending;

        public virtual bool CanModifyId(Guid g)
        {
            // Scalars outside the main bucket are never modifiable, whatever the run state.
            return Proc.ScalarPool.MainBucket.Contains(g) ? CanModify : false;
        }

        public Scalar this[Guid id]
        {
            get { return Proc.ScalarPool.MainBucket[id]; }
        }

        public bool Enabled { get; set; }
        public bool BreakPoint { get; set; }

        public ProcRunState RunState
        {
            get
            {
                if (_isRoot)
                {
                    throw new InvalidOperationException("RunState called on parent.");
                }
                else
                {
                    // When trios is running we need to use the index of the running step to determine
                    // which steps are complete and which are incomplete
                    ProcRunState runState;
                    var myIndex = _parent.Proc.GetStepIndex(this.Proc);
                    var runningIndex = _parent.GetRunningStepIndex();

                    if (_excludeModify)
                        return ProcRunState.Finished;

                    // Example: if the running index is 2, steps 0 and 1 are Finished, step 2 is
                    // Running and steps 3 and later are Pending. If no step is running (-1), every
                    // step is Pending, because each position is at least 0.
                    if (myIndex < runningIndex)
                    {
                        runState = ProcRunState.Finished;
                    }
                    else if (myIndex == runningIndex)
                    {
                        runState = ProcRunState.Running;
                    }
                    else
                    {
                        runState = ProcRunState.Pending;
                    }

                    return runState;
                }
            }
        }

        public int PercentComplete => 0;

        public bool CanCopy()
        {
            return false;
        }

        public bool CanChangeProcRamp() => false;

        public bool CanAddStep(int index) => false;

        #endregion    // IRunnableProc Members
    }
}
