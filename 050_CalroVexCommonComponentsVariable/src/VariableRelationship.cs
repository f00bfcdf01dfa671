namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class that stores a variable relationship
    /// </summary>
    internal class VariableRelationship
    {
        ///<summary>
        ///Constructor
        ///</summary>
        public VariableRelationship(Guid relationshipType, String subType, List<Guid> variableIds, Int32 relationshipIndex)
        {
            // The id list is stored as given, not copied, so the caller and this object share it.
            RelationshipType = relationshipType;
            SubType = subType;
            VariableIds = variableIds;
            RelationshipIndex = relationshipIndex;
        }

        /// <summary>
        /// Gets or sets the type of the relationship.
        /// </summary>
        /// <value>The type of the relationship.</value>
        public Guid RelationshipType { get; set; }

        /// <summary>
        /// Gets or sets the type of the sub.
        /// </summary>
        /// <value>The type of the sub.</value>
        public String SubType { get; set; }

        /// <summary>
        /// Gets or sets the variable ids.
        /// </summary>
        /// <value>The variable ids.</value>
        public List<Guid> VariableIds { get; set; }

        /// <summary>
        /// Gets or sets the index of the relationship.
        /// </summary>
        /// <value>The index of the relationship.</value>
        public Int32 RelationshipIndex { get; set; }
    }
}
