using System;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Event args for the format option help text event.
  /// </summary>
  public class FormatOptionHelpTextEventArgs : EventArgs
  {
    /// <summary>
    /// Option details.
    /// </summary>
    private readonly BaseOptionAttribute _option;

    /// <summary>
    /// Initializes a new instance of the <see cref="FormatOptionHelpTextEventArgs"/> class.
    /// </summary>
    /// <param name="option">Option details</param>
    public FormatOptionHelpTextEventArgs(BaseOptionAttribute option)
    {
      // The option is stored as given; a null option is not rejected here, so Option can return
      // null.
      _option = option;
    }

    /// <summary>
    /// Returns the option details.
    /// </summary>
    public BaseOptionAttribute Option
    {
      get { return _option; }
    }
  }

}
