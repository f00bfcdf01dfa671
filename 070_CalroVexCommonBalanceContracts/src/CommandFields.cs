using Channels;
using Immutable2;
using Immutable2.Specification;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// Defines all the keywords that are sent in a balance command, see <see cref="CommandTypes"/>.
  /// </summary>
  public static class CommandFields
  {
    /// <summary>
    /// The common namespace for all fields.
    /// </summary>
    public const string Namespace = "BalanceContracts.Command";

    /// <summary>
    /// Every balance command must have a type associated with it.
    /// </summary>
    public static readonly Field<Keyword> Type = new Field<Keyword>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(Type)),
      () => Spec.CreateAnd(
        Spec.IsKeywordPredicate,
        Spec.CreateIsInSetPredicate(CommandTypes.All))));

    /// <summary>
    /// This command text is used by the <see cref="CommandTypes.DisplayText"/> type.
    /// </summary>
    public static readonly Field<string> Text = new Field<string>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(Text)),
      () => Spec.CreateReference(Spec.IsStringPredicate)));

    /// <summary>
    /// This is an IIMmutableList&lt;string&gt; and is used by the <see cref="CommandTypes.PromptForTare"/>.
    /// The caller should have put all prompt text in the same line of the same window when populating this Field.
    /// An example matching what SU currently does would be setting this field
    /// to be the equivalent of a List&lt;string&gt; containing { "Click on the", "close latch", 
    /// "and then click 'Next'." }
    /// </summary>
    public static readonly Field<IImmutableList> Prompts = new Field<IImmutableList>(Spec.Register(
    typeof(CommandFields),
    Keyword.Intern(Namespace, nameof(Prompts)),
    () => Spec.CreateIsIImmutableListPredicate(Spec.CreateReference(Spec.IsStringPredicate))));

    /// <summary>
    /// This is the desired mass for the <see cref="CommandTypes.PromptForMass"/> command.
    /// </summary>
    public static readonly Field<double> Mass = new Field<double>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(Mass)),
      () => Spec.CreateReference(Spec.IsDoublePredicate)));
    
    /// <summary>
    /// If the mass goes to this minimum value or greater, then the MT will 
    /// ask more questions whether this is the right mass value and if the MT
    /// passed the floor point or ceiling point.  It will also tell the user
    /// to remove the weight.  Once the weight falls back down to this minimum
    /// value, then the MT will consider the "PROMPT_FOR_MASS" command to
    /// have finished.
    /// </summary>
    public static readonly Field<double> MinimumMassToTriggerMassDisplay = new Field<double>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(MinimumMassToTriggerMassDisplay)),
      () => Spec.CreateReference(Spec.IsDoublePredicate)));

    /// <summary>
    /// This is the tare value sent by the <see cref="CommandTypes.SetTareValue"/> command.
    /// </summary>
    public static readonly Field<double?> TareValue = new Field<double?>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(TareValue)),
      () => Spec.CreateReference(Spec.IsDoublePredicate)));

    /// <summary>
    /// If this field is set, the <see cref="CommandTypes.PromptForMass"/> command will publish
    /// the RealTime Mass text back on this channel.  This way the UI can display the real time
    /// value if it wants to.
    /// <para>
    /// Note that if this field is not set, then the command will fail if the minimum mass to
    /// trigger mass display is set to be equal to or greater than the mass to be prompted for.
    /// </para>
    /// </summary>
    public static readonly Field<IChannel<double>> RealTimeMassChannel = new Field<IChannel<double>>(Spec.Register(
      typeof(CommandFields),
      Keyword.Intern(Namespace, nameof(RealTimeMassChannel)),
      () => Spec.CreateIsTypePredicate(typeof(IChannel<double>))));
  }
}
