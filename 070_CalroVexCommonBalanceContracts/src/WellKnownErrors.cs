using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// Lists the most common keywords used by the various balances.
  /// </summary>
  public static class WellKnownErrors
  {
    /// <summary>
    /// The common namespace for all keywords.
    /// </summary>
    public const string Namespace = "Balance.WellKnownErrors";

    /// <summary>
    /// Command Error Keyword.  Indicates that the command timed out.
    /// </summary>
    public static readonly Keyword Timeout = Keyword.Intern(
      Namespace,
      nameof(Timeout));

    /// <summary>
    /// Command Error Keyword.  Indicates that the state of the
    /// balance prevents the execution of the command.  There should 
    /// also be a Debug field included in the response.
    /// </summary>
    public static readonly Keyword StatePreventedExecution = Keyword.Intern(
      Namespace,
      nameof(StatePreventedExecution));

    /// <summary>
    /// Command Error Keyword.  Indicates that the command
    /// was cancelled.
    /// </summary>
    public static readonly Keyword Cancelled = Keyword.Intern(
      Namespace,
      nameof(Cancelled));

    /// <summary>
    /// Command Error Keyword.  Indicates that the balance
    /// has encountered a fatal error and is shutting down.
    /// </summary>
    public static readonly Keyword Disposed = Keyword.Intern(
      Namespace,
      nameof(Disposed));

    /// <summary>
    /// Command Error Keyword.  Indicates that the underlying
    /// balance does not support the given command.
    /// </summary>
    public static readonly Keyword UnsupportedCommand = Keyword.Intern(
      Namespace,
      nameof(UnsupportedCommand));

    /// <summary>
    /// Command Error Keyword.  Indicates that the communication
    /// with the balance has failed.
    /// </summary>
    public static readonly Keyword CommunicationFailure = Keyword.Intern(
      Namespace,
      nameof(CommunicationFailure));

    /// <summary>
    /// Command Error Keyword.  Indicates a protocol error
    /// had occurred while communicating with the balance.
    /// </summary>
    public static readonly Keyword ProtocolError = Keyword.Intern(
      Namespace,
      nameof(ProtocolError));

    /// <summary>
    /// Command Error Keyword.  Indicates that the communcation
    /// with the balance is being shutdown.
    /// </summary>
    public static readonly Keyword CommunicationShutdown = Keyword.Intern(
      Namespace,
      "CommunicationShutdown");

    /// <summary>
    /// Command Error Keyword.  Indicates that there was some other
    /// unexpected error while processing the command.
    /// </summary>
    public static readonly Keyword UnexpectedError = Keyword.Intern(
      Namespace,
      nameof(UnexpectedError));
  }
}
