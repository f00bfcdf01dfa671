/*
 * Declares the contract for code that wraps a program's source and its compiled forms. It covers
 * opening, saving, flushing, compiling, reloading and creating code, and it tracks source changes
 * and errors. A pending-command store is filled by PushCmd, tested by HasPendingCmd and emptied by
 * PopCmd. The Tart variant adds a database link, program selection and a debug command set. Those
 * commands can be sent by id through HandleCmd or called one at a time through the Cmd methods.
 */
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.Variables;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.TartUI.CodeWrapper
{
    /// <summary>
    /// Null is value 0 and is the default for any unset CodeType.
    /// </summary>
    public enum CodeType { Null, Source, Compiled, Errors, VMB };
    /// <summary>
    /// Besides Null, there is one id each for the Save, Flush, Compile and Reload operations of the
    /// interface below.
    /// </summary>
    public enum CodeWrapInternalCmdId { Null, Save, Flush, Compile, Reload };

    public interface ICodeWrapper
    {
        string FileRoot { get; set; }
        bool ReadOnly { get; }
        bool ForceSaveAs { get; }
        CodeType BaseType { get; }
        IPreferences Prefs { get; set; }
        bool SaveSettings();
        bool Open(string fileName);
        bool Save();
        void Flush();
        bool Compile();
        bool Reload();
        bool New();

        // Source members

        bool AutoReload { get; set; }
        bool SourceChangeArmed { get; set; }
        bool DirtySource { get; set; }
        bool HasSource { get; }
        string Source { get; set; }
        /// <summary>
        /// Each int key maps to a list, so one key can hold several CodeError entries. SetErrorLine
        /// takes the same int-and-error pair.
        /// </summary>
        Dictionary<int, List<CodeError>> Errors { get; }
        IVarDefDictionary Variables { get; }
        bool HasErrors { get; }
        bool HasBinOps { get; }
        IISEBinFile BinOpFile { get; }
        bool SetErrorLine(int srcLine, CodeError error);
        event codeWrapper.SetSourceLineError OnSetErrorLine;

        bool HasVMB { get; }
        IVMTFile VMT { get; }

        /// <summary>
        /// These three work together: PushCmd records an internal command id, HasPendingCmd reports
        /// whether any are held, and PopCmd takes one out.
        /// </summary>
        void PushCmd(CodeWrapInternalCmdId cmd);
        bool HasPendingCmd();
        bool PopCmd();
    }

    public interface ITartCodeWrapper : ICodeWrapper
    {
        ISuperTartDB Tart { get; }
        IList<string> ProgNames { get; }
        int BaseReg { get; set; }
        string ActiveProgName { get; set; }
        IBinOpList ProgOps { get; set; }
        IBinOp SelectedOp { get; set; }

        event TartCodeWrapper.TartLoginStatusChng OnTartLoginChange;

        bool DebugFlag { get; set; }
        /// <summary>
        /// HandleCmd takes a TartCodeWrapDebugCmdId, while the Cmd methods below each cover one of
        /// its ids directly.
        /// </summary>
        bool HandleCmd(TartCodeWrapDebugCmdId id);
        bool CmdStop();
        bool CmdRun();
        bool CmdPause();
        bool CmdStep();         
        bool CmdSetBkPoint();
        bool CmdUpload();
        bool CmdDownload();
        bool CmdFlush();
        bool CmdStopRemote();
        bool CmdRunRemote();
        bool CmdPauseRemote();
        bool CmdStepRemote();         
        bool CmdSetBkPointRemote();
        bool CmdDumpTrace();
    }

    public enum TartCodeUpdateType { Recieved, Updated };

    /// <summary>
    /// Null is 0. Each local command from Stop to SetBreakPt, and ResetISE, has a Remote
    /// counterpart.
    /// </summary>
    public enum TartCodeWrapDebugCmdId
    {
        Null,
        Stop,
        Run,
        Pause,
        Step,
        SetBreakPt,
        Upload,
        Download,
        Flush,
        StopRemote,
        RunRemote,
        PauseRemote,
        StepRemote,
        SetBreakPtRemote,
        ResetISE,
        ResetISERemote,
        DumpTrace
    };
}
