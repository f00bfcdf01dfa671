/*
 * Wraps a procedure and its steps as a two-level tree of runnable nodes for the instrument, and
 * pushes live edits of step scalars into the instrument's register tables. The root constructor
 * takes the instrument's scalar vector, subscribes to the procedure's scalar pool change events,
 * builds a method dictionary from the instrument's last code image, then creates one child wrapper
 * per step, each holding its position. On each pool change, scalarTweak sends scalar edits through
 * the repeat, termination and general register handlers in that order. Bucket swaps rebuild the
 * step execution vector, and removals zero a repeat count. A child's run state comes from
 * comparing its position in the parent with the position of the child whose step index equals the
 * instrument's current procedure index.
 */
using System;
using System.Collections.Generic;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.ISLCode.BinOp;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Root instances hold the instrument, its scalar vector and the method dictionary; step
    /// instances hold only their procedure, step index and parent, and reach instrument state
    /// through the parent.
    /// </summary>
    class ARESRunnableProcedureWrapper : IRunnableProcEx
    {
        // this is to contain a tart ise index of its steps

        private readonly AresG2Instrument aresInstr;
        /// <summary>
        /// Instrument scalar vector whose ProcIndex gives the running step index; assigned only in
        /// the root constructor.
        /// </summary>
        private readonly IJamVector tartScalars;
        private readonly Procedure currRunProc;
        /// <summary>
        /// Maps step ids to step indices and performs register writes; assigned only in
        /// buildProcTable, so it stays null when the application exposes no AresG2Instrument.
        /// </summary>
        private IseMethodDict methDic;
        private readonly ARESRunnableProcedureWrapper parentRunnable;
        private List<IRunnableProc> childRunnableList;
        /// <summary>
        /// -1 for the root; for a step, its position in the root procedure at construction, which
        /// stays fixed when steps are later swapped.
        /// </summary>
        private readonly int stepIndex;
        /// <summary>
        /// Set for temperature ramp steps whose ramp type is Modify; RunState then reports Abort
        /// for them, so CanModify is false.
        /// </summary>
        private bool excludeModify = false;

        /// <summary>
        /// Scalar ids that handleRepeat claims: the disabled flag, repeat on and repeat count.
        /// </summary>
        private readonly List<Guid> repeatIds = new List<Guid>()
        {
            ScalarIds.Disabled, RheologyScalarIds.ProcedureStepRepeatOn, RheologyScalarIds.ProcedureStepRepeatCnt
        };
        /// <summary>
        /// Termination and equilibrium scalar ids; each position pairs with the same position in
        /// stepTermRegDef, so both lists must keep the same order and length, 16 entries each.
        /// </summary>
        private readonly List<Guid> stepTermIds = new List<Guid>()
        {
            { RheologyScalarIds.ProcedureTerminationComparisonEnabled },
            { RheologyScalarIds.ProcedureTerminationComparisonType},
            { RheologyScalarIds.ProcedureTerminationComparisonValue},
            { RheologyScalarIds.ProcedureTerminationEquilibriumEnabled},
            { RheologyScalarIds.ProcedureTerminationEquilibriumConsecutiveWithin},
            { RheologyScalarIds.ProcedureTerminationEquilibriumTolerance},
            { TartScalarIds.TartProcOscTermVars},
            { TartScalarIds.TartProcStepTermVars},
            { TartScalarIds.TartProcFlowTermVars},
            { TartScalarIds.TartProcGapTermVars},
            { TartScalarIds.TartProcExtTermVars},
            { TartScalarIds.TartProcOscEquilVars},
            { TartScalarIds.TartProcStepEquilVars},
            { TartScalarIds.TartProcFlowEquilVars},
            { TartScalarIds.TartProcGapEquilVars},
            { TartScalarIds.TartProcExtEquilVars}

        };

        /// <summary>
        /// Register kinds indexed in parallel with stepTermIds; for example the equilibrium
        /// tolerance id at index 5 maps to StepEquilValue and writes its numeric value. All five
        /// per-mode variable ids map to one Var1 register, because the variable is recomputed from
        /// the whole step.
        /// </summary>
        private readonly List<ScriptRegDef> stepTermRegDef = new List<ScriptRegDef>()
        {
             ScriptRegDef.StepTermBits,      // StepTerminationEnable, StepEqWithinCount,   StepEqTol
             ScriptRegDef.StepTermBits,
             ScriptRegDef.StepTermValue,
             ScriptRegDef.StepEquilBits,
             ScriptRegDef.StepEquilBits,
             ScriptRegDef.StepEquilValue,

             ScriptRegDef.StepTermVar1, //StepTermVarOsc
             ScriptRegDef.StepTermVar1, //StepTermVarStep
             ScriptRegDef.StepTermVar1, //StepTermVarFlow
             ScriptRegDef.StepTermVar1, //StepTermVarGap
             ScriptRegDef.StepTermVar1, //StepTermVarExt

             ScriptRegDef.StepEquilVar1, //StepEqVarOsc
             ScriptRegDef.StepEquilVar1, //StepEqVarStep
             ScriptRegDef.StepEquilVar1, //StepEqVarFlow
             ScriptRegDef.StepEquilVar1, //StepEqVarGap
             ScriptRegDef.StepEquilVar1  //StepEqVarExt
         };

        /// <summary>
        /// Root constructor; children are built last because they take this instance as their
        /// parent.
        /// </summary>
        public ARESRunnableProcedureWrapper(Procedure step, AresG2Instrument instr)
        {
            this.aresInstr = instr;
            tartScalars = aresInstr.JamVector;
            currRunProc = step;
            parentRunnable = null;
            IsRoot = true;
            stepIndex = -1;

            //Subscribe for notification of tweaking
            currRunProc.ScalarPool.Events.OnChanged += scalarTweak;

            // scalarTweak uses methDic for every routed scalar change, so the table is built
            // before any step is handled.
            buildProcTable();
            buildChildRunnable();
        }

        /// <summary>
        /// Step constructor; leaves aresInstr, tartScalars and methDic unset, so a step wrapper
        /// gets the running index through getRunningProcIndex on its parent chain.
        /// </summary>
        private ARESRunnableProcedureWrapper(int stepIndex, Procedure step, IRunnableProc parentRunnable)
        {
            //Tests do not have parents. Only steps
            currRunProc = step;
            IsRoot = false;
            this.stepIndex = stepIndex;
            this.parentRunnable = parentRunnable as ARESRunnableProcedureWrapper;

            if (step.ProcedureType == ProcedureType.TemperatureRamp)
            {
                if ((RampType)step.RampType == RampType.Modify)
                {
                    excludeModify = true;

                }
            }
        }


        /// <summary>
        /// True only for the wrapper made by the public constructor; it selects how IsRunning and
        /// getRunningProcIndex produce their answers.
        /// </summary>
        public bool IsRoot { get; set; }

        /// <summary>
        /// Takes the instrument from the application rather than from aresInstr and pairs its
        /// SuperTart with the last code image.
        /// </summary>
        private void buildProcTable()
        {
            IHasInstrument hasInstr = MainApp.App as IHasInstrument;

            if (hasInstr != null)
            {
                AresG2Instrument instr = hasInstr.Instrument as AresG2Instrument;
                if (instr != null)
                {
                    var code = instr.LastCodeImage;
                    methDic = new IseMethodDict(instr.SuperTart, code);
                }
            }
        }


        /// <summary>
        /// Capacity is set to StepCount, and each step gets a wrapper holding its position ix,
        /// which RunningStep and getRunningIndex later match against the instrument's ProcIndex.
        /// </summary>
        private void buildChildRunnable()
        {
            //We are not handling the child of child relationship here
            childRunnableList = new List<IRunnableProc>(currRunProc.StepCount);
            for (int ix = 0; ix < currRunProc.StepCount; ++ix)
            {
                Procedure p = (Procedure)currRunProc.GetStep(ix);
                childRunnableList.Add(new ARESRunnableProcedureWrapper(ix, p, this));
            }

        }

        /// <summary>
        /// Handles a batch of pool changes inside one transaction on the sending pool; each event
        /// is checked for three types (scalar change, bucket swap, bucket removal) and any other
        /// type is ignored.
        /// </summary>
        private void scalarTweak(object sender, MultipleEventArgs e)
        {
            ScalarPool scalarPool = sender as ScalarPool;
            if (scalarPool != null)
            {
                using (Transaction.On(scalarPool))
                {
                    for (int ix = 0; ix < e.Count; ++ix)
                    {
                        if (e[ix] is ScalarChangedEventArgs)
                        {
                            var sargs = e[ix] as ScalarChangedEventArgs;

                            // Location entry 1 is the step id; a location such as [testId, stepId]
                            // has count 2 and is handled, while a change on the test alone has
                            // count 1 and is skipped.
                            if (sargs.Location.Count > 1) //only step level scalars should be touched...
                            {
                                Procedure p = findStep(sargs.Location);
                                Scalar s = p.ScalarPool[sargs.ScalarId];
                                Guid procId = sargs.Location.GetId(1);

                                // The first handler to claim the scalar wins: repeat ids, then
                                // termination ids, then any register the method dictionary can
                                // update. A message is sent only when a handler reports true.
                                if (handleRepeat(procId, s))
                                    notifyTweak(s, procId);
                                else if (handleStepTerm(procId, s))
                                    notifyTweak(s, procId);
                                else if (methDic.UpdateRegOp(s, procId))
                                {

                                    // After a general register update, the step's point count,
                                    // iterations and estimated time are rewritten, since the
                                    // changed scalar may affect them.
                                    var p2 = findStep(sargs.Location);
                                    handleProcPointTime(p2);
                                    notifyTweak(s, procId);
                                }
                            }


                        }
                        else if (e[ix] is ScalarBucketsSwappedEventArgs)
                        {
                            var sargs = e[ix] as ScalarBucketsSwappedEventArgs;
                            int id1 = methDic.GetStepIndex(sargs.Location1[1].Id);
                            int id2 = methDic.GetStepIndex(sargs.Location2[1].Id);
                            // A swap rebuilds the whole execution vector from the current step
                            // order and hands it to the instrument scalars; notifySwap then
                            // reorders the child list.
                            if (swapStep())
                                notifySwap(sargs);
                        }
                        else if (e[ix] is ScalarBucketRemovedEventArgs)
                        {
                            var sargs = e[ix] as ScalarBucketRemovedEventArgs;
                            // Removal drops the child wrapper and, when the step has a known
                            // index, sets its repeat count to 0.
                            if (removeStep(sargs.Location[1].Id)) //steps are level 1 tests 0, 
                                notifyRemove(sargs);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes three integer registers for the step: point count, iteration count (returned
        /// through the out parameter) and estimated time in seconds.
        /// </summary>
        private void handleProcPointTime(Procedure p)
        {
            int iterations;
            int cnt = ProcPoints.GetStepPoints(p, out iterations);
            int time_s = ProcPoints.GetStepTime(p);

            methDic.UpdateSetIntReg((int)ScriptRegDef.StepPoints, cnt, p.Id);
            methDic.UpdateSetIntReg((int)ScriptRegDef.StepIterations, iterations, p.Id);
            methDic.UpdateSetIntReg((int)ScriptRegDef.StepEstTime_s, time_s, p.Id);

        }



        /// <summary>
        /// Returns true in every case, so every swap event is announced and mirrored in the child
        /// list.
        /// </summary>
        private bool swapStep()
        {
            for (int ix = 0; ix < currRunProc.StepCount; ++ix)
            {
                Procedure p = (Procedure)currRunProc.GetStep(ix);
            }

            int[] v = methDic.BuildVectorExe(currRunProc);

            (aresInstr.GeneralScalars as AresTartScalars).SetStepVectorIndex(v);

            return true;
        }



        /// <summary>
        /// Effective run count: 0 when disabled, the repeat count when repeat is on, otherwise 1.
        /// For example, enabled with repeat on and count 3 gives 3, while disabled gives 0 whatever
        /// the count.
        /// </summary>
        private bool handleRepeat(Guid procId, Scalar s) //this particular scalar is a repeat disable
        {
            if (repeatIds.Contains(s.Id))
            {
                Procedure p = (Procedure)currRunProc.GetStep(procId);

                // A step without a Disabled scalar counts as enabled.
                bool enabled = p.ScalarPool.ContainsScalar(ScalarIds.Disabled) ? !p.ScalarPool[ScalarIds.Disabled].GetBool() : true;

                int cnt = 1;
                if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatOn))
                {
                    if (p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatOn].GetBool())
                        cnt = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureStepRepeatCnt) ? p.ScalarPool[RheologyScalarIds.ProcedureStepRepeatCnt].GetInt() : 1;

                }

                if (!enabled)
                    cnt = 0;

                int ind = methDic.GetStepIndex(procId);

                // The result of SetRepeatCount decides whether the change is reported to the user.
                return (aresInstr.GeneralScalars as AresTartScalars).SetRepeatCount(ind, cnt);
            }
            else
                return false;
        }


        /// <summary>
        /// Finds the register kind by the scalar's position in stepTermIds. It returns true for
        /// every listed id even when no register is written, so later handlers never see these ids.
        /// </summary>
        private bool handleStepTerm(Guid procId, Scalar s)
        {
            if (stepTermIds.Contains(s.Id))
            {
                int ix = stepTermIds.IndexOf(s.Id);
                ScriptRegDef regDef = stepTermRegDef[ix];
                Procedure p = (Procedure)currRunProc.GetStep(procId);

                double value = double.NaN;
                Guid gvar;

                switch (regDef)
                {
                    // Value registers take the changed scalar's numeric value directly as a
                    // double.
                    case ScriptRegDef.StepTermValue:
                    case ScriptRegDef.StepEquilValue:
                        methDic.UpdateSetDblReg((int)regDef, s.GetNumericValue(), procId);
                        break;

                    // The variable is resolved from the whole step, not from the changed scalar;
                    // its Guid is spread over four consecutive integer registers by pushGuidBits.
                    case ScriptRegDef.StepTermVar1:
                        if (ScriptLinkerBase.GetStepTermEquilVariable(p, ScriptLinkerBase.TermEqType.Termination, ref value, out gvar))
                            pushGuidBits(gvar, procId, regDef);
                        break;

                    case ScriptRegDef.StepEquilVar1:
                        if (ScriptLinkerBase.GetStepTermEquilVariable(p, ScriptLinkerBase.TermEqType.Equilibrium, ref value, out gvar))
                            pushGuidBits(gvar, procId, regDef);
                        break;


                    // Bit registers are recomputed from the step, so enable and comparison type
                    // changes both rewrite the same StepTermBits register.
                    case ScriptRegDef.StepTermBits:
                        int t = ScriptLinkerBase.GetStepTermBits(p);
                        methDic.UpdateSetIntReg((int)regDef, t, procId);
                        break;

                    case ScriptRegDef.StepEquilBits:
                        int b = ScriptLinkerBase.GetStepEqBits(p);
                        methDic.UpdateSetIntReg((int)regDef, b, procId);
                        break;

                    case ScriptRegDef.StepTermVar2:
                    case ScriptRegDef.StepTermVar3:
                    case ScriptRegDef.StepTermVar4:
                        //Handled in case ScriptRegDef.StepTermVar1  and case ScriptRegDef.StepEquilVar1
                        break;
                }
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Writes Guid chunks 0 to 3 to registers regStart to regStart+3; for StepTermVar1, chunk 0
        /// goes to StepTermVar1's number and chunk 3 to that number plus 3. This relies on the four
        /// register numbers being consecutive. It always returns true.
        /// </summary>
        private bool pushGuidBits(Guid gid, Guid procId, ScriptRegDef regStart)
        {
            for (int ix = 0; ix < 4; ++ix)
            {
                int gc = ScriptLinkerBase.GetGuidChunk(gid, ix);
                int ireg = (int)regStart + ix;

                methDic.UpdateSetIntReg(ireg, gc, procId);
            }
            return true;
        }

        /// <summary>
        /// The child wrapper is removed even when the method dictionary has no index for the step.
        /// GetStep returns null for an unknown id, and List.Remove then changes nothing. The
        /// instrument is updated only for a non-negative index.
        /// </summary>
        private bool removeStep(Guid procId)
        {
            int ind = methDic.GetStepIndex(procId);
            childRunnableList.Remove(GetStep(procId));

            if (ind >= 0)
                return (aresInstr.GeneralScalars as AresTartScalars).SetRepeatCount(ind, 0);

            return false;
        }

        //Note:  Procedure is the same as bucket.. we need to find location in the sleector tree
        //this can be 3 levels down
        private Procedure findStep(ScalarBucketLocation location)
        {
            // Scans location ids from the top: the first id that is a direct step of this
            // procedure wins. Otherwise the procedure itself is returned if its own id appears,
            // else null.
            Procedure step = null;
            Procedure root = null;
            for (int ix = 0; ix < location.Count; ++ix)
            {
                if (currRunProc.ContainsStep(location.GetId(ix)))
                {
                    Procedure p = (Procedure)currRunProc.GetStep(location.GetId(ix));
                    if (p != null)
                    {
                        step = p;
                        break;
                    }
                }
                else
                {
                    if (currRunProc.Id == location.GetId(ix))  //if we are the root, this is the root i think
                    {
                        root = currRunProc;
                    }
                }
            }
            return step != null ? step : root;
        }

        /// <summary>
        /// Sends a ProcTweak info message: enable or disable wording for the Disabled flag,
        /// otherwise the scalar's variable name and formatted value.
        /// </summary>
        private void notifyTweak(Scalar s, Guid procId)
        {
            string msg;
            // A dictionary index of -1 would be shown as step 0.
            int stepIndex = methDic.GetStepIndex(procId) + 1;   //In UI we should be one based
            if (s.Id == ScalarIds.Disabled)
            {
                if (s.GetBool()) //disabled
                    msg = string.Format(Properties.Resources.TweakProcScalar_Disable, stepIndex);
                else
                    msg = string.Format(Properties.Resources.TweakProcScalar_Enable, stepIndex);
            }
            else
            {
                string hr = JamScalarList.VariableName(s.Id);
                msg = string.Format(Properties.Resources.TweakProcScalar_Notify, stepIndex, hr, JamScalarList.FormatScalar(s));
            }
            aresInstr.InfoMsg(AresInfoMsg.ProcTweak, msg);
        }

        /// <summary>
        /// Reads both steps' positions from the procedure and swaps the child wrappers at those
        /// positions, so the list follows the procedure order while each wrapper keeps its original
        /// StepIndex.
        /// </summary>
        private void notifySwap(ScalarBucketsSwappedEventArgs swapArgs)
        {
            Procedure p1 = findStep(swapArgs.Location1);
            int index1 = currRunProc.GetStepIndex(p1);
            Procedure p2 = findStep(swapArgs.Location2);
            int index2 = currRunProc.GetStepIndex(p2);

            string msg = string.Format("Swap step {0} and step {1}", index1 + 1, index2 + 1);
            aresInstr.InfoMsg(AresInfoMsg.ProcTweak, msg);

            IRunnableProc tmp = childRunnableList[index1];
            IRunnableProc tmp2 = childRunnableList[index2];
            childRunnableList[index1] = tmp2;
            childRunnableList[index2] = tmp;
        }

        /// <summary>
        /// The message is one-based, so dictionary index 2 reads as step 3.
        /// </summary>
        private void notifyRemove(ScalarBucketRemovedEventArgs remArgs)
        {
            int index = methDic.GetStepIndex(remArgs.Location[1].Id);

            string msg = string.Format("Remove step {0}", index + 1);
            aresInstr.InfoMsg(AresInfoMsg.ProcTweak, msg);

        }



        private int getStepIndex()
        {
            return stepIndex;
        }


        /// <summary>
        /// Searches the procedure of the parentRunnable field for stepId, not the parRunnable
        /// argument; returns -1 for the root or when the step is not found.
        /// </summary>
        private int findIndex(IRunnableProcEx parRunnable, Guid stepId)
        {
            if (parentRunnable == null)
                return -1;

            Procedure p0 = parentRunnable.Proc;
            for (int ix = 0; ix < p0.StepCount; ++ix)
            {
                if (p0.GetStep(ix).Id == stepId)
                    return ix;
            }

            return -1;
        }

        /// <summary>
        /// Walks up to the root, which reads ProcIndex from the instrument's scalar vector; step
        /// wrappers have no vector of their own.
        /// </summary>
        private int getRunningProcIndex()
        {
            if (IsRoot)
            {
                int pi = tartScalars.ProcIndex;
                return pi;
            }
            else
                return parentRunnable.getRunningProcIndex();
        }


        internal Procedure getChildProc(int index)
        {
            Procedure p = (Procedure)currRunProc.GetStep(index);
            return p;
        }



        /// <summary>
        /// Returns the child whose construction-time StepIndex equals the instrument's ProcIndex,
        /// or null when ProcIndex is negative or no child matches.
        /// </summary>
        public IRunnableProc RunningStep
        {
            get
            {
                int currIndex = tartScalars.ProcIndex;
                IRunnableProc proc = null;
                if (currIndex >= 0)
                {
                    for (int ix = 0; ix < childRunnableList.Count; ++ix)
                    {
                        if ((childRunnableList[ix] as ARESRunnableProcedureWrapper)?.StepIndex == currIndex)
                        {
                            proc = childRunnableList[ix];
                            break;
                        }
                    }
                }

                return proc;
            }
        }



        public int StepIndex
        {
            get { return getStepIndex(); }
        }

        public int StepCount
        {
            get { return Proc != null ? Proc.StepCount : 0; }
        }


        public Procedure Proc
        {
            get
            {
                return currRunProc;
            }
        }

        IProcedure IRunnableProc.Proc => Proc;


        public IRunnableProc GetStep(int index)
        {
            return childRunnableList[index];
        }

        /// <summary>
        /// Linear search of the child wrappers by procedure id; returns null when no child matches.
        /// </summary>
        public IRunnableProc GetStep(Guid id)
        {
            foreach (var r in childRunnableList)
            {
                if (r.Proc.Id == id)
                    return r;

            }
            return null;
        }

        /// <summary>
        /// Structural edits through this wrapper are refused here; step order and removal are
        /// followed through pool events instead.
        /// </summary>
        public bool CanMoveTo(int newIndex)
        {
            return false;
        }

        public bool MoveTo(int newIndex)
        {
            return false;
        }

        public bool CanDelete()
        {
            return false;
        }


        public bool CanChangeStepDisabledState()
        {
            return false;
        }

        /// <summary>
        /// The root asks the instrument's run state; a step uses its own RunState.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                if (IsRoot)
                    return aresInstr.RunState == ResultsHandler.InstrumentGeneral.RunState.Running;
                else
                    return RunState == ProcRunState.Running;
            }
        }

        /// <summary>
        /// Only steps not yet reached can be modified. For the root, both indices in RunState are
        /// -1, so it reports Running and CanModify is false.
        /// </summary>
        public bool CanModify
        {
            get
            {
                return RunState == ProcRunState.NotRunning;
            }
        }

        /// <summary>
        /// Only ids in the procedure's main bucket can be modified, and only while CanModify holds.
        /// </summary>
        public virtual bool CanModifyId(Guid g)
        {
            return  currRunProc.ScalarPool.MainBucket.Contains(g) ? CanModify : false;
        }


        /// <summary>
        /// Reads from the main bucket of the wrapped procedure's scalar pool.
        /// </summary>
        public Scalar this[Guid id]
        {
            get
            {
                return currRunProc.ScalarPool.MainBucket[id];

            }
        }

        /// <summary>
        /// Plain stored flags; nothing in this class reads them.
        /// </summary>
        public bool Enabled { get; set; }
        public bool BreakPoint { get; set; }

        /// <summary>
        /// Compares this step's position in the parent with the running child's position: earlier
        /// gives Abort, equal gives Running, later gives NotRunning. For example, with the running
        /// child at 2, step 1 is Abort, step 2 Running and step 3 NotRunning.
        /// </summary>
        public ProcRunState RunState
        {
            get
            {
                ProcRunState runState = ProcRunState.Abort;
                int indCurr = findIndex(parentRunnable, this.Proc.Id);
                int indRunning = getRunningIndex();

                if (excludeModify)
                    runState = ProcRunState.Abort; //not -1 
                else if (indCurr < indRunning)
                    runState = ProcRunState.Abort;
                else if (indCurr == indRunning)
                    runState = ProcRunState.Running;
                else
                    runState = ProcRunState.NotRunning;

                return runState;
            }
        }


        /// <summary>
        /// Finds the parent-list position of the child whose StepIndex equals the running procedure
        /// index; after swaps this position can differ from the StepIndex itself. Returns -1 with
        /// no parent or no match.
        /// </summary>
        private int getRunningIndex()
        {
            int indRunning = -1;

            if (parentRunnable != null)
            {
                int procIndex = getRunningProcIndex();

                for (int ix = 0; ix < parentRunnable.childRunnableList.Count; ++ix)
                {
                    IRunnableProc p = parentRunnable.childRunnableList[ix];
                    if ((p as ARESRunnableProcedureWrapper)?.StepIndex == procIndex)
                    {
                        indRunning = ix;
                        break;
                    }

                }
            }
            return indRunning;
        }


        /// <summary>
        /// Progress is reported as 0 at all times.
        /// </summary>
        public int PercentComplete { get { return 0; } }

        public bool CanCopy()
        {
            return false;
        }

        public bool CanChangeProcRamp()
        {
            return false;
        }

        public bool CanAddStep(int index)
        {
            return false;
        }
    }
}
