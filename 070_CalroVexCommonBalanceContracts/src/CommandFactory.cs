/*
 * Builds balance command dictionaries to pass to IBalance.ExecuteCommandAsync. Each public factory
 * starts from a static template that holds only the CommandFields.Type entry for its command type.
 * It then chains Associate calls to add the fields that command carries, and the prompt-taking
 * commands share AddPromptsFieldToCommand for their prompt text.
 */
using Channels;
using Immutable2;

namespace CalroVex.Common.BalanceContracts
{
  /// <summary>
  /// Defines balance commands for <see cref="IBalance.ExecuteCommandAsync(IImmutableDictionary, System.Threading.CancellationToken)"/>.
  /// </summary>
  public static class CommandFactory
  {
    public static IImmutableDictionary CreatePromptForTare(string[] prompts)
    {
      return AddPromptsFieldToCommand(s_promptForTareCommand, prompts);
    }

    public static IImmutableDictionary CreatePromptForMass(
      double minimumMassToTriggerMassDisplay, string[] prompts, IChannel<double> realTimeMassChannel)
    {
      // The result holds the PromptForMass type, the prompts list, the trigger threshold and the
      // channel on which real-time mass is published.
      return AddPromptsFieldToCommand(s_promptForMassCommand, prompts)
        .Associate(CommandFields.MinimumMassToTriggerMassDisplay.CreateEntry(minimumMassToTriggerMassDisplay))
        .Associate(CommandFields.RealTimeMassChannel.CreateEntry(realTimeMassChannel));
    }

    public static IImmutableDictionary CreateSetTareValue(double tareValue)
    {
      return s_setTareValueCommand.Associate(CommandFields.TareValue.CreateEntry(tareValue));
    }

    private static IImmutableDictionary AddPromptsFieldToCommand(
      IImmutableDictionary command, string[] text)
    {
      // The Prompts field is specified as an IImmutableList of strings, so the caller's array is
      // wrapped with ImmutableList.Create instead of being stored as an array.
      return command.Associate(CommandFields.Prompts.CreateEntry(ImmutableList.Create(text)));
    }

    /// <summary>
    /// Each template is built once, when the class is initialized, and holds one entry; the
    /// factories add to it instead of rebuilding the type entry.
    /// </summary>
    private static readonly IImmutableDictionary
      s_displayTextCommand = ImmutableDictionary.Create(
        CommandFields.Type.CreateEntry(CommandTypes.DisplayText));

    private static readonly IImmutableDictionary
      s_promptForMassCommand = ImmutableDictionary.Create(
        CommandFields.Type.CreateEntry(CommandTypes.PromptForMass));

    private static readonly IImmutableDictionary
      s_promptForTareCommand = ImmutableDictionary.Create(
        CommandFields.Type.CreateEntry(CommandTypes.PromptForTare));

    private static readonly IImmutableDictionary
      s_setTareValueCommand = ImmutableDictionary.Create(
        CommandFields.Type.CreateEntry(CommandTypes.SetTareValue));
  }
}
