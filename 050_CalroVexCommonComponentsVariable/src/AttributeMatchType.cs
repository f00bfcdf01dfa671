namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  /// 
  ///	Specifies how to apply matching criteria in <see cref="UnitsAttributes.MatchUnits(UnitsAttributes,AttributeMatchType,int)"/>
  ///	
  /// </summary>
  public enum AttributeMatchType
  {
    /// <summary>
    /// The attribute must be present and its value must be equal.
    /// </summary>
    MatchValue, // Check whether the specified value matches the value of the attribute
    /// <summary>
    /// Only the presence of the attribute is checked; its value is ignored.
    /// </summary>
    IgnoreValue // Check whether the specified value is present in the attribute, ignoring the actual value
  }
}
