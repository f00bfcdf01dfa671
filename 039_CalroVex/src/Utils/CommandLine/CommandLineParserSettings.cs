using System.IO;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Settings of a CommandLineParser: where the usage text goes when parsing fails.
  /// </summary>
  public sealed class CommandLineParserSettings
  {
    public CommandLineParserSettings()
    {
    }

    public CommandLineParserSettings(TextWriter helpWriter)
    {
      HelpWriter = helpWriter;
    }

    /// <summary>
    /// Receives the usage text (the options' [HelpOption] method) when parsing fails; null for none.
    /// </summary>
    public TextWriter HelpWriter { get; set; }
  }
}
