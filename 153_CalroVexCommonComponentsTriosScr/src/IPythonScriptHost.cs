using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// A Python script host: runs one script file, reports its run state and feeds the debug panels.
    /// </summary>
    public interface IPythonScriptHost
    {
        IScriptApp App { get; }
        string FileName { get; set; }
        string ScriptId { get; }
        ScriptDebugState DebugState { get; }
        bool BuildLocals { get; set; }
        List<int> BreakPoints { get; }
        Dictionary<string, string> CurrLocals { get; }

        event EventHandler<ScriptDebugState> RunStateChanged;

        void SetOutPut(IScriptOutputControl output);
        void SaveBreakPoints();
        void AddVariables(Dictionary<string, object> varDict);
        bool Execute();
        bool Resume();
        bool Step();
        bool Suspend();
        bool SetIdle();
        bool Stop(bool abort = false);
        bool RunScriptString(string sourceString);
    }
}
