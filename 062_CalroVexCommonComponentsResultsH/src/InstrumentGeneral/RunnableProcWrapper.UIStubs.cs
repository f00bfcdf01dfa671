using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// The purpose of the Runnable Wrapper is to wrap an instance of IProcedure with an implementation of IRunnableProc.
    /// </summary>
    public abstract class RunnableProcWrapper : IRunnableProc
    {
        /// <summary>
        /// Fixed at construction and never reassigned; every scalar lookup below goes through this
        /// procedure.
        /// </summary>
        private readonly IProcedure proc;
        private IRunnableProc parentProc;
        public abstract IRunnableProc RunningStep { get; }
        public abstract IRunnableProc GetStep(Guid id);
        
        /// <summary>
        /// A wrapper built this way is a top-level step with no parent.
        /// </summary>
        public RunnableProcWrapper(IProcedure proc)
        {
            this.proc = proc;
            this.parentProc = null;
        }

        /// <summary>
        /// Chains to the single-argument constructor first, so the parent set here replaces the
        /// null default.
        /// </summary>
        public RunnableProcWrapper(IProcedure proc, IRunnableProc parent) :
            this(proc)
        {
            this.parentProc = parent;
        }

        public bool CanAddStep(int index)
        {
            return true;
        }

        public IProcedure Proc
        {
            get { return this.proc; }
        }

        public virtual bool IsRunning
        {
            get { return this.RunState == ProcRunState.Running; }
        }

        public virtual bool CanModify
        {
            get { return this.RunState == ProcRunState.Pending; }
        }

        /// <summary>
        /// An id outside the main bucket of the procedure's scalar pool is never modifiable,
        /// whatever the run state. The procedure must implement IHasScalars, because the cast
        /// throws otherwise.
        /// </summary>
        public virtual bool CanModifyId(Guid g)
        {
            ScalarPool sp = ((IHasScalars) this.proc).ScalarPool;
            return sp.MainBucket.Contains(g) ? CanModify : false;
        }

        /// <summary>
        /// Reads the main bucket only and needs the same IHasScalars cast as CanModifyId.
        /// </summary>
        public Scalar this[Guid id]
        {
            get
            {
                return ((IHasScalars) this.proc).ScalarPool.MainBucket[id];
            }
        }
        
        private bool enabled = true;
        public virtual bool Enabled
        {
            get { return this.enabled;  }
            set { this.enabled = value; }
        }

        // return false unless derived classes does something else
        //
        public virtual bool BreakPoint
        {
            get { return false; }
            set {}
        }

        // return Pending unless derived classes does something else
        //
        public virtual ProcRunState RunState
        {
            get { return ProcRunState.Pending; }
        }

        /// <summary>
        /// A coarse mapping for steps that cannot measure progress. For example, Running and Paused
        /// both report 50.
        /// </summary>
        public virtual int PercentComplete
        {
            get
            {
                // Arbitrary calc for steps. Should be overriden in
                // derived classes if percent complete is calculable.
                //
                switch (RunState)
                {
                    case ProcRunState.Pending:  return 0;
                    case ProcRunState.Running:  return 50;
                    case ProcRunState.Paused:   return 50;
                    case ProcRunState.Finished: return 100;
                    default: return 0;
                }
            }
        }

        // can't move unless derived classes do
        //
        public virtual bool CanMoveTo(int newIndex)
        {
            return false;
        }

        public virtual bool MoveTo(int newIndex)
        {
            return false;
        }

        /// <summary>
        /// Deleting, modifying and disabling are allowed only while Pending. The base RunState is
        /// always Pending, so the base wrapper allows all three.
        /// </summary>
        public virtual bool CanDelete()
        {
            return this.RunState == ProcRunState.Pending;
        }

        // can enable/disable a pending step
        public virtual bool CanChangeStepDisabledState()
        {
            return RunState == ProcRunState.Pending;
        }
    }
}
