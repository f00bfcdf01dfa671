/*
 * Adapts a procedure to the runnable-procedure interface for an AR run, taking the run state and
 * the current step from the ArInstrumentRun it holds. The wrappers for a child step or for the
 * running step are created new on each call around that same run, so two reads never return the
 * same object.
 */
using System;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR
{
	internal class ArRunnableProcedureWrapper : RunnableProcWrapper
	{
		#region "Public methods and properties"
		public ArRunnableProcedureWrapper(IProcedure proc, ArInstrumentRun instrumentRun)
			: base(proc)
		{
			InstrumentRun = instrumentRun;
		}

		public ArRunnableProcedureWrapper(IProcedure proc, IRunnableProc parent,
			ArInstrumentRun instrumentRun)
			: base(proc, parent)
		{
			InstrumentRun = instrumentRun;
		}

		public ArInstrumentRun InstrumentRun { get; private set; }

		public override ProcRunState RunState
		{
			get
			{
				return InstrumentRun.GetStepRunState(Proc);
			}
		}

		public override IRunnableProc RunningStep
		{
			get
			{
				if (InstrumentRun.CurrentStep != null)
				{
					return new ArRunnableProcedureWrapper(InstrumentRun.CurrentStep.Step, this.InstrumentRun);
				}
		
				return null;
			}
		}

		public override IRunnableProc GetStep(Guid id)
		{
			return new ArRunnableProcedureWrapper(Proc.GetStep(id), InstrumentRun);
		}

		public override bool CanMoveTo(int newIndex)
		{
			// With no step running, CurrentStep is null and no move is allowed.
			if (InstrumentRun.CurrentStep == null)
			{
				return false;
			}
			int curIndex = InstrumentRun.GetStepIndex(InstrumentRun.CurrentStep.Step);
			// A move is allowed only while paused and only forward: with the current step at index
			// 2, newIndex 3 passes but 2 or 1 fail.
			return RunState == ProcRunState.Paused && newIndex > curIndex;
		}
		#endregion
	}
}
