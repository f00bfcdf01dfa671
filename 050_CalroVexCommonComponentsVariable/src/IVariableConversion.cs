using CalroVex.CommonComponents.Variables.Converters;

namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  /// Interface for setting a variable converter type.
  /// </summary>
  public interface IVariableConversion
  {
    /// <summary>
    /// Gets or sets the type of the converter.
    /// </summary>
    /// <value>
    /// The type of the converter.
    /// </value>
    string ConverterType { get; set; }

    /// <summary>
    /// Gets or sets the type of the conversion.
    /// </summary>
    /// <value>
    /// The type of the conversion.
    /// </value>
    ConversionType ConversionType { get; set; }
  }
}
