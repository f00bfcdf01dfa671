using System;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Common details of an attribute that binds a command line option to a property.
  /// </summary>
  public abstract class BaseOptionAttribute : Attribute
  {
    /// <summary>
    /// The one-letter name, given as -x.
    /// </summary>
    public string ShortName { get; protected set; }

    /// <summary>
    /// The long name, given as --name.
    /// </summary>
    public string LongName { get; protected set; }

    /// <summary>
    /// The value the property holds when the option is not given.
    /// </summary>
    public object DefaultValue { get; set; }

    /// <summary>
    /// The text shown for the option in the usage screen.
    /// </summary>
    public string HelpText { get; set; }

    /// <summary>
    /// True for an option that is an automation command rather than an ordinary setting.
    /// </summary>
    public bool AutomationCommand { get; set; }
  }
}
