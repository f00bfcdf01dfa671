namespace CalroVex.InstrumentGeneralUI
{
  /// <summary>
  /// Priorities for the idle scheduler, which calls clients with lower numbers first.
  /// </summary>
  public static class IdleActionType
  {
    /// <summary>
    /// Runs after the clients registered at the usual priority of 5.
    /// </summary>
    public const int AfterNormalActions = 10;
  }
}
