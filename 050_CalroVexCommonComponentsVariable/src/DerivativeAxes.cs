namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  /// 
  ///	Indicates which axes are logarithmic or not for a specific type of derivative.
  ///	The derivative does something different in linear and logarithmic axes
  ///	so we need to know which axes are which.
  /// </summary>
  public enum DerivativeAxes
  {
    /// <summary>
    /// Values 0 to 3 are explicit, so code may rely on them, and they may be stored.
    /// </summary>
    LinearLinear = 0, // Linear/Linear
    LogLinear = 1, // Log/Linear
    LinearLog = 2, // Linear/Log
    LogLog = 3, // Log/Log
  }
}
