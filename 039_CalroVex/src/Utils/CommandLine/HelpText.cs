using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Usage text of an options class: lines put before the options (such as parsing errors)
  /// followed by one line per option with its names and help text.
  /// </summary>
  public class HelpText
  {
    private readonly List<string> _preOptionsLines = new List<string>();
    private readonly List<BaseOptionAttribute> _options = new List<BaseOptionAttribute>();

    /// <summary>
    /// Builds the usage text of <paramref name="options"/> from its option attributes. The
    /// handler, when given, is called first so that it can add lines (such as errors).
    /// </summary>
    public static HelpText AutoBuild(object options, HandleParsingErrorsDelegate onError)
    {
      var helpText = new HelpText();
      if (onError != null)
      {
        onError(helpText);
      }

      if (options != null)
      {
        foreach (PropertyInfo property in options.GetType().GetProperties())
        {
          var option = Attribute.GetCustomAttribute(property, typeof(BaseOptionAttribute), false) as BaseOptionAttribute;
          if (option != null)
          {
            helpText._options.Add(option);
          }
        }
      }

      return helpText;
    }

    /// <summary>
    /// Adds the errors found while parsing <paramref name="options"/> before the options.
    /// </summary>
    public static void DefaultParsingErrorsHandler(CommandLineOptionsBase options, HelpText current)
    {
      if (options == null || current == null || options.ParsingErrors.Count == 0)
      {
        return;
      }

      current.AddPreOptionsLine("ERROR(S):");
      foreach (string error in options.ParsingErrors)
      {
        current.AddPreOptionsLine("  " + error);
      }
    }

    public void AddPreOptionsLine(string value)
    {
      _preOptionsLines.Add(value);
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      foreach (string line in _preOptionsLines)
      {
        builder.AppendLine(line);
      }

      foreach (BaseOptionAttribute option in _options)
      {
        string names = string.IsNullOrEmpty(option.ShortName)
          ? "--" + option.LongName
          : string.IsNullOrEmpty(option.LongName) ? "-" + option.ShortName : "-" + option.ShortName + ", --" + option.LongName;
        builder.Append("  ").Append(names.PadRight(40)).AppendLine(option.HelpText);
      }

      return builder.ToString();
    }

    public static implicit operator string(HelpText info)
    {
      return info == null ? null : info.ToString();
    }
  }
}
