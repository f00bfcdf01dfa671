using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Store the relationships that variables have with other variables.
    /// </summary>
    internal class VariableRelationship
    {
        /// <summary>
        /// Create a new relationship.
        /// </summary>
        /// <param name="relationshipType">The table of relationships where this item is found</param>
        /// <param name="subType">A key for the sub-dictionary which stores relationships of this type (used for hybrid variables)</param>
        /// <param name="variableIds">A list of variable Ids which all have the same relationship</param>
        /// <param name="relationshipIndex">An index used to identify the relationships</param>
        public VariableRelationship(Guid relationshipType, string subType, List<Guid> variableIds, int relationshipIndex)
        {
            // The list is stored by reference, so the caller and this record share the same list.
            RelationshipType = relationshipType;
            SubType = subType;
            VariableIds = variableIds;
            RelationshipIndex = relationshipIndex;
        }

        public Guid RelationshipType { get; set; }
        public string SubType { get; set; }
        public List<Guid> VariableIds { get; set; }
        public int RelationshipIndex { get; set; }
    }
}
