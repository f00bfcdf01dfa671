/*
 * Describes an editable, orderable procedure step with a run status and percent complete. Most
 * edits come as a Can query beside the action, such as CanMoveTo beside MoveTo. ProcRunState runs
 * 0 to 7 with no gaps; Complete and Ready carry the explicit values 6 and 7. IRunnableProcEx adds
 * copy and ramp-change checks.
 */
using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum ProcRunState
    {
        Pending,
        Running,
        Paused,
        Finished,
        Abort,
        NotRunning,
        Complete = 6,
        Ready = 7,
    }

    public interface IRunnableProc
    {
        bool CanAddStep(int index);
        IProcedure Proc { get; }
        IRunnableProc GetStep(Guid id);
        bool CanMoveTo(int newIndex);
        bool MoveTo(int newIndex);
        bool CanDelete();
        bool CanChangeStepDisabledState();

        bool IsRunning { get; }
        bool CanModify { get; }
        bool CanModifyId(Guid g);
        Scalar this[Guid id] { get; }
        bool Enabled { get; set; }
        bool BreakPoint { get; set; }

        ProcRunState RunState { get; }
        int PercentComplete { get; }
    }

    public interface IRunnableProcEx : IRunnableProc
    {
        bool CanCopy();
        bool CanChangeProcRamp();
    }
}
