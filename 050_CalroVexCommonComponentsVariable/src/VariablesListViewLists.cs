using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// A simple class to package up three variable display collections
    /// </summary>
    public class VariablesListViewLists
    {
        public VariablesListViewLists(VariableDisplayCollection standardVariables, VariableDisplayCollection extendedVariables, VariableDisplayCollection userVariables)
        {
            StandardVariables = standardVariables;
            ExtendedVariables = extendedVariables;
            UserVariables = userVariables;
        }

        protected VariablesListViewLists() { }

        #region Public properties

        public VariableDisplayCollection StandardVariables { get; private set; }

        public VariableDisplayCollection ExtendedVariables { get; private set; }

        public VariableDisplayCollection UserVariables { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds to StandardVariables, in place, each selected variable that is neither there nor in
        /// a shown extended or user list, so every selection appears somewhere. A variable that
        /// belongs only to a hidden group ends up in the standard list.
        /// </summary>
        public void EnsureSelectedAreDisplayed(List<IVariableDisplay> selectedVariables, VariablesListContent whatToShowInList)
        {
            // It is possible that a variable is selected but is not in the default,
            // so we must use the standard list and add it there if needed.

            foreach (var variable in selectedVariables)
            {
                if(StandardVariables.Contains(variable) == false)
                {
                    // Check to see if we are showing variables in the Extended list
                    // and this variable is from that list.
                    var foundInExtended = (whatToShowInList & VariablesListContent.Extended) != 0 && ExtendedVariables.Contains(variable);

                    // Here we need to check to see if the variable is in the UserVariable list
                    // and we are showing the UserVariables list.
                    if ((whatToShowInList & VariablesListContent.UserVariables) != 0 && UserVariables.Contains(variable))
                    {
                        // The flag is reused here, so a match in a shown user list counts the same
                        // as one in extended.
                        foundInExtended = true;
                    }

                    // If not found add them to the standard list
                    if (foundInExtended == false)
                    {
                        StandardVariables.Add(variable);
                    }
                }
            }
        }

        public bool AnyVariablesWithRelationship(Guid relationshipType)
        {
            // Later lists are queried only while the earlier ones found no match.
            var anyRelationship = StandardVariables.AnyVariablesWithRelationship(relationshipType);

            if (anyRelationship == false && ExtendedVariables.AnyVariablesWithRelationship(relationshipType))
            {
                anyRelationship = true;
            }

            if (anyRelationship == false && UserVariables.AnyVariablesWithRelationship(relationshipType))
            {
                anyRelationship = true;
            }

            return anyRelationship;
        }

        /// <summary>
        /// Returns ids from the standard, extended and user lists in that order, keeping duplicates
        /// across lists.
        /// </summary>
        public List<Guid> GetVariablesWithRelationship(Guid relationshipType, int relationshipIndex)
        {
            var list = new List<Guid>();

            list.AddRange(StandardVariables.GetVariablesWithRelationship(relationshipType, relationshipIndex));
            list.AddRange(ExtendedVariables.GetVariablesWithRelationship(relationshipType, relationshipIndex));
            list.AddRange(UserVariables.GetVariablesWithRelationship(relationshipType, relationshipIndex));

            return list;
        }

        /// <summary>
        /// The removal is applied to all three lists.
        /// </summary>
        public void RemoveRelatedVariables(Guid relationshipType, int indexToRemove)
        {
            StandardVariables.RemoveRelatedVariables(relationshipType, indexToRemove);
            ExtendedVariables.RemoveRelatedVariables(relationshipType, indexToRemove);
            UserVariables.RemoveRelatedVariables(relationshipType, indexToRemove);
        }

        #endregion
    }
}
