namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// Run state of a script host. The names after Done are the names the script documents and
    /// the host list use for the same states.
    /// </summary>
    public enum ScriptDebugState
    {
        Invalid,
        Idle,
        ErrorMissingFile,
        Start,
        Run,
        Step,
        Break,
        SyntaxError,
        Exception,
        Aborted,
        Done,

        Ready = Idle,
        NotStarted = Idle,
        Running = Run,
        Error = Exception,
        Completed = Done,
        Finished = Done,
        STATE_STOPPED_BY_PROGRAMEND = Start,
        STATE_PROGRAMEND = Done,
        STATE_PROGRAM_PARSEE_EXCEPTION = SyntaxError,
        STATE_PROGRAM_ERROREXIT_EXCEPTION = Exception,
    }

    /// <summary>
    /// What fires an event script.
    /// </summary>
    public enum ScriptEventType
    {
        Invalid,
        OnIdle,
        RunStateTransition,
        RunOnce,
    }

    /// <summary>
    /// Notification ids the script host reports with.
    /// </summary>
    public static class InstrumentException
    {
        public enum Exceptn : ushort
        {
            PY_ENV_NOT_FOUND,
        }
    }
}
