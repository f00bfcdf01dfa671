using System;

namespace CalroVex.CommonComponents.Variables
{
  /// <summary>
  ///	Flags that specify which of the units in a unit type to retrieve.
  /// </summary>
  [Flags]
  public enum AvailableUnitsTypes
  {
    Default = 0x1, // Returns the default units, as defined for each type
    WithMultipliers = 0x2, // Returns the units that have multiplier support
    Alternatives = 0x4, // Returns the alternative units for this type
    /// <summary>
    /// All sets every low 16 bits, so it covers any flag added below 0x10000.
    /// </summary>
    BothBaseAndAlternative = Default | Alternatives,
    All = 0xffff // Returns the entire collection of units for this type (this combines all other values ORed together)
  }
}
