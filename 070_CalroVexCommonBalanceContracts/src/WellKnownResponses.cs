/*
 * Provides prebuilt responses for the common command errors. Each one is a dictionary with a
 * single entry: the CommandResponseFields.Error key, holding the WellKnownErrors keyword of the
 * same name. This gives it the same IImmutableDictionary shape as an ExecuteCommandAsync result,
 * and a reader finds the error by looking up that one field.
 */
using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  public static class WellKnownResponses
  {
    /// <summary>
    /// The common namespace for all keywords.
    /// </summary>
    public const string Namespace = "Balance.WellKnownResponses";

    /// <summary>
    /// Built once, when the class is first initialized, and shared by every caller; Timeout maps
    /// Error to WellKnownErrors.Timeout and, like the others, has no Mass entry.
    /// </summary>
    public static readonly IImmutableDictionary Timeout = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.Timeout));

    public static readonly IImmutableDictionary StatePreventedExecution = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.StatePreventedExecution));

    public static readonly IImmutableDictionary Cancelled = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.Cancelled));

    public static readonly IImmutableDictionary Disposed = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.Disposed));

    public static readonly IImmutableDictionary UnsupportedCommand = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.UnsupportedCommand));

    public static readonly IImmutableDictionary CommunicationFailure = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.CommunicationFailure));

    public static readonly IImmutableDictionary ProtocolError = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.ProtocolError));

    public static readonly IImmutableDictionary CommunicationShutdown = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.CommunicationShutdown));

    /// <summary>
    /// Catch-all response for errors that have no more specific keyword.
    /// </summary>
    public static readonly IImmutableDictionary UnexpectedError = ImmutableDictionary.Create(
        CommandResponseFields.Error.CreateEntry(WellKnownErrors.UnexpectedError));
  }
}
