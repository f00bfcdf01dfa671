namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  ///	Identifies the format type of a variable. Useful to tell apart numbers, text, lists, etc.
  /// </summary>
  public enum FormatType
  {
    /// <summary>
    /// The first member, so it is the default value of the enum.
    /// </summary>
    Number,       // Default, is a simple number
    SwitchText,   // A text switch instead of a variable name
    VariableList  // A list of value/text pairs where value is a variable name
  };
}
