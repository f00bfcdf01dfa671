using CalroVex.Utils;

namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// Owns the event script host, the debug script host, the script tool windows and the script
    /// menu command consumers.
    /// </summary>
    public interface IScriptHandler
    {
        bool Enable { get; set; }
        bool DisableUI { get; set; }
        IPythonScriptHost ScriptEventHost { get; }
        IPythonScriptHost ScriptDebugHost { get; set; }
        IScriptToolProvider ScriptToolWindowProvider { get; }
        ICmdConsumer ScriptCmdConsumer { get; }
        ICmdConsumer PreCmdConsumer { get; }
        ICmdConsumer PostCmdConsumer { get; }
    }

    /// <summary>
    /// Tool window provider for the script debug panels.
    /// </summary>
    public interface IScriptToolProvider : IToolWindowProvider
    {
        ICodeViewControl ScriptViewer { get; }
        IScriptLocalControl ScriptLocals { get; }
        IScriptOutputControl ScriptOutput { get; }
    }

    /// <summary>
    /// A debug panel that follows a script host's run state and current line.
    /// </summary>
    public interface IScriptTool
    {
        IPythonScriptHost Host { get; set; }
        void RunStateChanged(ScriptDebugState newState);
        void LineChanged(int linenumber);
    }

    public interface ICodeViewControl : IScriptTool
    {
    }

    public interface IScriptLocalControl : IScriptTool
    {
    }

    public interface IScriptOutputControl : IScriptTool
    {
    }
}
