/*
 * Defines the procedure and experiment operations the scripting layer reaches through
 * IPyThunkInterfaceFactory.ProcHelper; procedures pass as plain objects, such as the one
 * GetActiveDocProcedure returns.
 */
#region Using Directives

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    #region Public Types

    /// <summary>
    /// Defines a procedure and experiment manipulation interface that is used by the scripting subsystem.
    /// </summary>
    public interface IProcedureHelper
    {
        bool CreateNewExperiment();
        bool LoadProcedureFile(string procFileName);
        bool RunProcedure(object proc);
        bool SaveProcedure(object proc, string procFileName);
        bool EditProcedure(object procObj);
        bool EditProcedureStep(object procStepObj);
        object GetActiveDocProcedure();
        bool RunActiveDocument(bool waitOnCmd = true);
        bool MakeExperimentActive();

        bool HasNotRunExperiment
        {
            get;
        }

        /// <summary>
        /// Takes the same four sample fields that IFormHandler.QuerySampleName collects through its
        /// ref parameters, so those values can be passed straight in.
        /// </summary>
        bool SetSampleInformation(string name, string operatorName, string notes, string project);
        bool SetFocusToExperiment();
    }

    #endregion  //Public Types
}
