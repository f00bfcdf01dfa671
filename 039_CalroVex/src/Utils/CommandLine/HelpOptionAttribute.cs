using System;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Marks the method that returns the usage text of an options class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class HelpOptionAttribute : Attribute
  {
  }
}
