using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IProcedureStep
    {
        event EventHandler StepEnded;
        string Name { get; }

        /// <summary>
        /// This is used to check to see if the Start/Stop button can be used to stop the run if the
        /// user selects it.
        /// </summary>
        bool HasStepEnded { get; }

        IResultsZone ResultsZone { get; }

        /// <summary>
        /// GetResultsZone takes an index bounded by ResultsCount, from 0 to ResultsCount - 1.
        /// </summary>
        int ResultsCount { get; }

        ProcedureType ProcedureType { get; }

        /// <summary>
        /// RampType is a plain int, not an enum.
        /// </summary>
        int RampType { get; }
        
        IResultsZone GetResultsZone(int index);
        /// <summary>
        /// This returns a mutable List, unlike IInstrumentAr.GetRunningVisiblePanels.
        /// </summary>
        List<string> GetRunningVisiblePanels();
        ScalarBucket Scalars { get; }
        DateTime StepStartTime { get; }
    }
}
