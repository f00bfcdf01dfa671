/*
 * Wraps a Procedure so it can be driven as an IRunnableProc, passing step count and scalar lookups
 * through to the procedure while keeping its own step index, parent link and enabled flag.
 * RunState is always Pending here, so editing, deleting and disabling steps are allowed and
 * progress reads 0 until a subclass reports real states. Subclasses supply the running step and
 * step lookup by index or id.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public abstract class RunnableProcWrapper : IRunnableProc
    {
        private readonly Procedure proc;

        /// <summary>
        /// Starts at -1 and changes only through the protected StepIndex setter.
        /// </summary>
        private int stepIndex;

        /// <summary>
        /// Stays null unless the constructor that takes a parent is used.
        /// </summary>
        private IRunnableProc parentProc;
        public abstract IRunnableProc RunningStep { get; }

        public abstract IRunnableProc GetStep(int index);

        public abstract IRunnableProc GetStep(Guid id);

        private bool enabled = true;

        public RunnableProcWrapper(Procedure proc)
        {
            this.stepIndex = -1;
            this.proc = proc;
            this.parentProc = null;
        }

        /// <summary>
        /// Chains to the single-argument constructor first, so stepIndex is reset to -1 before the
        /// parent is stored.
        /// </summary>
        public RunnableProcWrapper(Procedure proc, IRunnableProc parent)
            : this(proc)
        {
            this.parentProc = parent;
        }

        public bool CanAddStep(int index)
        {
            return true;
        }

        public int StepCount { get { return this.proc.StepCount; } }

        public int StepIndex
        {
            get { return this.stepIndex; }
            protected set
            {
                this.stepIndex = value;
            }
        }

        public Procedure Proc
        {
            get
            {
                return this.proc;
            }
        }

        public virtual bool IsRunning
        {
            get
            {
                return this.RunState == ProcRunState.Running;
            }
        }

        public virtual bool CanModify
        {
            get
            {
                return this.RunState == ProcRunState.Pending;
            }
        }

        /// <summary>
        /// An id counts as modifiable only if the main bucket holds it and CanModify is true; an
        /// unknown id gives false even while Pending.
        /// </summary>
        public virtual bool CanModifyId(Guid g)
        {
            if (this.proc.ScalarPool.MainBucket.Contains(g))
                return this.CanModify;
            return false;
        }

        /// <summary>
        /// Reads from the same main bucket that CanModifyId checks.
        /// </summary>
        public Scalar this[Guid id]
        {
            get
            {
                return this.proc.ScalarPool.MainBucket[id];
            }
        }

        public virtual bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        public virtual bool BreakPoint
        {
            get
            {
                return false;
            }
            // The value is discarded, so BreakPoint always reads false here.
            set
            {
            }
        }

        public virtual ProcRunState RunState
        {
            get
            {
                return ProcRunState.Pending;
            }
        }

        public virtual int PercentComplete
        {
            get
            {
                // Progress is coarse: Running and Paused both give 50, and any unlisted state
                // gives 0.
                switch (this.RunState)
                {
                    case ProcRunState.Pending:
                        return 0;
                    case ProcRunState.Running:
                        return 50;
                    case ProcRunState.Paused:
                        return 50;
                    case ProcRunState.Finished:
                        return 100;
                    default:
                        return 0;
                }
            }
        }

        public virtual bool CanMoveTo(int newIndex)
        {
            return false;
        }

        /// <summary>
        /// Never reorders and always reports failure unless overridden.
        /// </summary>
        public virtual bool MoveTo(int newIndex)
        {
            return false;
        }

        public virtual bool CanDelete()
        {
            return this.RunState == ProcRunState.Pending;
        }

        public virtual bool CanChangeStepDisabledState()
        {
            return this.RunState == ProcRunState.Pending;
        }
    }
}
