namespace CalroVex.Utils.PyThunk
{
  /// <summary>
  /// An enum specifying notification codes - provides a standard set of
  /// offsets for scripting system notifications
  /// </summary>
  public enum ScriptNotification
  {
    /// <summary>
    /// Later members count upward from this base, so Unknown is 15501 and Trace is 15513; inserting
    /// a member shifts every code after it.
    /// </summary>
    NotifyBase = 15500,
    Unknown,
    General,
    Error,
    LibraryFail,
    LibraryException,
    ScriptIdleQueued,
    ScriptIdleLaunch,
    Exception,
    UserVariableParseFail,
    CalibrationFailed,
    Forbidden,
    ErrorAbort,
    Trace,

  }
}
