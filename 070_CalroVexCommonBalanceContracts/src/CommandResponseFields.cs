using Immutable2;
using Immutable2.Specification;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// A collection of balance commands, responses, etc.
  /// </summary>
  public static class CommandResponseFields
  {
    /// <summary>
    /// The common namespace for all fields.
    /// </summary>
    public const string Namespace = "BalanceContracts.CommandResponse";

    /// <summary>
    /// If the balance command that generated this response was
    /// <see cref="CommandTypes.PromptForMass"/>, this is the mass that was prompted for.
    /// </summary>
    public static readonly Field<double> Mass = new Field<double>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(Mass)),
      () => Spec.CreateReference(Spec.IsDoublePredicate)));

    /// <summary>
    /// If the balance command that generated this response resulted in some kind of error,
    /// it will be attached to the response with this field.
    /// </summary>
    public static readonly Field<Keyword> Error = new Field<Keyword>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(Error)),
      () => Spec.CreateReference(Spec.IsKeywordPredicate)));
  }
}
