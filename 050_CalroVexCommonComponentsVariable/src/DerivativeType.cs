namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  /// 
  /// DerivativeType enumeration, used to indentify the supported data types.
  /// 
  /// </summary>
  public enum DerivativeType
  {
    /// <summary>
    /// The order sets each value's number; changing it changes those numbers.
    /// </summary>
    Derivative, // General derivative to any order
    SecondDerivative, // Second derivative
    Integral, // Integral
    Sensitivity, // Sensitivity
    First = Derivative,
    FirstDerivative = Derivative,
    NX = Derivative,
    NXX = SecondDerivative,
    Velocity = Sensitivity,
    Data = Derivative
  }
}
