using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.FormHelper
{
    /// <summary>
    /// The names of the entries of a variable-list variable (such as a step's termination
    /// variables), in the order of the list, so position i names the entry a scalar holding index i
    /// has chosen.
    /// </summary>
    public class ScalarFormList : List<string>
    {
        /// <param name="variableList">The variable-list variable whose entries are listed.</param>
        /// <param name="variablesHandler">Finds the variable of each entry.</param>
        /// <param name="preferences">Preferences the entry names are given in.</param>
        /// <param name="nameFormat">Format for the entry names; null for the plain name.</param>
        /// <param name="applyUserOverrides">Whether the user's variable overrides rename the entries.</param>
        public ScalarFormList(IVariableDisplay variableList, IVariablesHandler variablesHandler, IVariablePreferences preferences,
            string nameFormat, bool applyUserOverrides)
        {
            if (variableList == null)
                return;

            VariableOverrideCollection overrides = applyUserOverrides ? variablesHandler.UserOverrides : null;

            // An entry whose variable cannot be found keeps its place with an empty name, so the
            // positions still match the indexes the scalar stores.
            foreach (Guid id in variableList.GetVariableIds())
            {
                IVariableDisplay variable = variablesHandler.GetVariable(id);
                Add(variable != null ? variable.GetCurrentName(preferences, nameFormat, overrides) : string.Empty);
            }
        }
    }
}
