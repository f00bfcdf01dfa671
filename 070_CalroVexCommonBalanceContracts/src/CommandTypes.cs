using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// Lists the available balance command types.  Not all balances will
  /// necessarily support all command types.
  /// </summary>
  public static class CommandTypes
  {
    /// <summary>
    /// The common namespace for all fields.
    /// </summary>
    public const string Namespace = "Balance.CommandTypes";

    /// <summary>
    /// Command Type.  Indicates that the balance is to start displaying the following text.
    /// </summary>
    public static readonly Keyword DisplayText = Keyword.Intern(Namespace, nameof(DisplayText));

    /// <summary>
    /// Command Type.  Indicates that the balance is to prompt for the mass specified
    /// by the command.
    /// </summary>
    public static readonly Keyword PromptForMass = Keyword.Intern(Namespace, nameof(PromptForMass));

    /// <summary>
    /// Command Type.  Indicates that the balance is to prompt for a tare operation,
    /// where it lets the user enter a tare manually.
    /// </summary>
    public static readonly Keyword SetTareValue = Keyword.Intern(Namespace, nameof(SetTareValue));

    /// <summary>
    /// Command Type.  Indicates that the balance is to prompt for a tare operation,
    /// typically removing the weight.
    /// </summary>
    public static readonly Keyword PromptForTare = Keyword.Intern(Namespace, nameof(PromptForTare));

    /// <summary>
    /// CommandFields.Type checks incoming values against this set. A command type left out of it
    /// will fail the Type check even though its keyword exists.
    /// </summary>
    public static readonly IImmutableSet All = ImmutableSet.Create(
      DisplayText,
      PromptForMass,
      SetTareValue,
      PromptForTare);
  }
}
