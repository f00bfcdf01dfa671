using System.Collections.Generic;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Base of an options class: holds the errors found while its arguments were parsed, so the
  /// help text can report them.
  /// </summary>
  public abstract class CommandLineOptionsBase
  {
    private readonly List<string> _parsingErrors = new List<string>();

    /// <summary>
    /// Messages for the arguments that could not be bound, in the order they were met.
    /// </summary>
    internal List<string> ParsingErrors
    {
      get { return _parsingErrors; }
    }
  }
}
