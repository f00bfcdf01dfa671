using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// There are no explicit numbers, so the values depend on the order of the members. Append new
    /// states at the end.
    /// </summary>
    public enum RunState
    {
        Unknown,
        Offline,
        Idle,
        Run,
        Pause,
        End,
        Error,
        TimeOut,
        PostTest,
        PreTest,
        Setup,
        PerformPostProcess
    }

    /// <summary>
    /// Provides a way to get shared information between my parent and siblings
    /// </summary>
    public interface IRealTimeParameters : IInstrControlBase
    {
        ProcedureType ProcType { get; }
        int RampType { get; }
        
        /// <summary>
        /// The overload without arguments presumably uses the ProcType of the current procedure.
        /// </summary>
        ScalarBucket ProcScalars(ProcedureType procType);
        ScalarBucket ProcScalars();
        ScalarBucket RealTimeScalars();
        List<Guid> GetVisibleVariables(ProcedureType procedureType);
        List<Guid> GetAvailableVariables(ProcedureType procedureType);
        /// <summary>
        /// Replaces the visible variable list for that procedure type. It pairs with
        /// GetVisibleVariables.
        /// </summary>
        void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables);
        void Refresh();

        IScalarViewProvider RealTimeScalarProvider { get; }
        IScalarViewProvider LastPointScalarProvider { get; }
        IScalarViewProvider CurrentPointScalarProvider { get; }

        ScalarBucket LastPointBucket { get; }
        ScalarBucket CurrentPointBucket { get; }

        Dictionary<string, List<Guid>> GetParameterDictionary();
    }
}
