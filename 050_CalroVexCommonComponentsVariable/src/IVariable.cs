using System;

namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  /// Interface for all Variable Objects.
  /// </summary>
  public interface IVariable
  {
    /// <summary>
    ///	Gets the unique identity of this object.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    /// <value>The type identifier.</value>
    string TypeId { get; }

    /// <summary>
    ///	Gets the description (name) of this object.
    /// </summary>
    string Description { get; }

    /// <summary>
    ///	Gets the type of this variable object.
    /// </summary>
    VariableType Type { get; }

    /// <summary>
    ///	Gets the format type of this variable object.
    /// </summary>
    FormatType FormatType { get; }
    
    /// <summary>
    /// Gets the variable.
    /// </summary>
    /// <value>The variable.</value>
    IVariable Variable { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is global.
    /// </summary>
    /// <value><c>true</c> if this instance is global; otherwise, <c>false</c>.</value>
    bool IsGlobal { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is calculated.
    /// </summary>
    /// <value><c>true</c> if this instance is calculated; otherwise, <c>false</c>.</value>
    bool IsCalculated { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is modified.
    /// </summary>
    /// <value><c>true</c> if this instance is modified; otherwise, <c>false</c>.</value>
    bool IsModified { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [engineering mode only].
    /// </summary>
    /// <value><c>true</c> if [engineering mode only]; otherwise, <c>false</c>.</value>
    bool EngineeringModeOnly { get; set; }

    /// <summary>
    /// Gets the unit type.
    /// </summary>
    /// <value>The unit type.</value>
    UnitType UnitType { get; }
  }
}
