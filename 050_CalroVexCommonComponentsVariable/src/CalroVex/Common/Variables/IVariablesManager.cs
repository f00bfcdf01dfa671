using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Variables
{
  /// <summary>
  /// Variable Manager 
  /// </summary>
  public interface IVariablesManager
  {
    /// <summary>
    /// Searches for a Variable with Id = argument variableId
    /// </summary>
    /// <param name="variableId">The variable's identifier.</param>
    /// <param name="variable">The variable found.</param>
    /// <returns>true if found otherwise false</returns>
    bool TryGetVariableById(Guid variableId, out Variable variable);

    /// <summary>
    /// Adds a Variable to the global variable collection
    /// </summary>
    /// <param name="variable">The variable to add.</param>
    void AddVariable(Variable variable);

    /// <summary>
    /// Find a UnitType within variables by the unit's identifier.
    /// </summary>
    /// <param name="unitId">The unit idenfifier.</param>
    /// <returns>The unit type.</returns>
    UnitType FindUnitType(Guid unitId);

    /// <summary>
    /// Finds a Variable by variable id.
    /// </summary>
    /// <param name="id">The variable's identifier.</param>
    /// <returns>The <see cref="Variable"/> object or null if not found.</returns>
    Variable FindVariable(Guid id);

    /// <summary>
    /// Finds the Variables whose name exactly matches the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="ignoreCase">if set to <c>true</c> [ignore case].</param>
    /// <returns>The collection of matching variables.</returns>
    VariableCollection FindVariableExactMatchingName(string name, bool ignoreCase);

    /// <summary>
    /// Makes a Variable from the variable name and unit.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="unit">The unit to be set on the created variable.</param>
    /// <param name="findMatchingUnit">True to attempt to find a matching unit.</param>
    /// <returns>The <see cref="Variable"/> object made from the incoming name, unit, and matching type id.</returns>
    Variable MakeVariable(string name, string unit, bool findMatchingUnit = true);

    /// <summary>
    /// Saves the global user variables.
    /// </summary>
    /// <param name="e">The exception raised while saving, if any.</param>
    /// <returns>
    /// True if saved otherwise false
    /// </returns>
    bool SaveGlobalUserVariables(out Exception e);
  }
}
