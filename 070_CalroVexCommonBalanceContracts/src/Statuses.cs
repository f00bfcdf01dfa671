using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// Lists the most common statuses used by the various balances.  Note that not
  /// all balances will support all the same statuses.
  /// </summary>
  public static class Statuses
  {
    /// <summary>
    /// The common namespace for all fields.
    /// </summary>
    public const string Namespace = "Balance.Statuses";

    /// <summary>
    /// Status Keyword.  Indicates that the balance is currently offline
    /// and not available for use.
    /// </summary>
    public static readonly Keyword Offline = Keyword.Intern(Namespace, nameof(Offline));

    /// <summary>
    /// Status Keyword.  Indicates that the balance is attempting to bring
    /// the balance online.  It may be the case that the balance does
    /// not communicate back with a response until the balance is
    /// fully online.
    /// </summary>
    public static readonly Keyword Connecting = Keyword.Intern(Namespace, nameof(Connecting));

    /// <summary>
    /// Status Keyword.  Indicates that the balance is connecting, but
    /// failed and is waiting to retry to connection.  It may be the case that the balance does
    /// not communicate back with a response until the balance is
    /// fully online.
    /// </summary>
    public static readonly Keyword WaitingToRetryConnecting = Keyword.Intern(Namespace, nameof(WaitingToRetryConnecting));

    /// <summary>
    /// Status Keyword.  Indicates that the balance is online and ready for use,
    /// but is not displaying messages or prompting the user for weights.
    /// </summary>
    public static readonly Keyword Idle = Keyword.Intern(Namespace, nameof(Idle));

    /// <summary>
    /// Status Keyword.  Indicates that the balance is displaying text for
    /// the <see cref="CommandTypes.DisplayText"/> command.
    /// </summary>
    public static readonly Keyword DisplayingText = Keyword.Intern(Namespace, nameof(DisplayingText));

    /// <summary>
    /// Status Keyword.  Indicates that the balance is prompting for a weight
    /// for the <see cref="CommandTypes.PromptForMass"/> command.
    /// </summary>
    public static readonly Keyword PromptingForWeight = Keyword.Intern(Namespace, nameof(PromptingForWeight));

    /// <summary>
    /// Status Keyword.  Indicates that the balance is prompting for a tare
    /// for the <see cref="CommandTypes.PromptForTare"/> command.
    /// </summary>
    public static readonly Keyword PromptingForTare = Keyword.Intern(Namespace, nameof(PromptingForTare));

    /// <summary>
    /// Status Keyword.  Indicates that the balance setting a tare value for the
    /// <see cref="CommandTypes.SetTareValue"/> command.
    /// </summary>
    public static readonly Keyword SettingTareValue = Keyword.Intern(Namespace, nameof(SettingTareValue));

    /// <summary>
    /// All eight status keywords in one set. A balance may never emit some of them.
    /// </summary>
    public static readonly IImmutableSet All = ImmutableSet.Create(
      Offline,
      Connecting,
      WaitingToRetryConnecting,
      Idle,
      DisplayingText,
      PromptingForWeight,
      PromptingForTare,
      SettingTareValue);
  }
}
