using System;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Binds a command line option, given by its short and long names, to the property it marks.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public sealed class OptionAttribute : BaseOptionAttribute
  {
    public OptionAttribute(string shortName, string longName)
    {
      ShortName = shortName;
      LongName = longName;
    }
  }
}
