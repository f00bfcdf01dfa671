namespace CalroVex.CommonComponents.Variables
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using CalroVex.CommonComponents.General;

    /// <summary>
    /// A collection of variables
    /// </summary>
    public class VariableDisplayCollection : Collection<IVariableDisplay>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDisplayCollection"/> class.
        /// </summary>
        public VariableDisplayCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDisplayCollection"/> class.
        /// </summary>
        /// <param name="variables">The variables.</param>
        public VariableDisplayCollection(IList<IVariableDisplay> variables)
            : base(variables)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Checks if there are any variables in the collection.
        /// </summary>
        public bool AnyVariables
        {
            get { return this.Count > 0; }
        }

        /// <summary>
        /// Gets the guids.
        /// </summary>
        public Collection<Guid> Ids
        {
            get
            {
                // A new collection on each call, in collection order. Duplicate ids are kept.
                Collection<Guid> list = new Collection<Guid>();
                foreach (IVariableDisplay variable in this)
                {
                    list.Add(variable.Id);
                }
                return list;
            }
        }

        /// <summary>
        /// Gets the variables wrapped in  a list.
        /// </summary>
        public List<IVariableDisplay> List
        {
            get
            {
                // A fresh list on each call, so adding to or removing from it does not change this
                // collection. The variable instances themselves are shared.
                List<IVariableDisplay> list = new List<IVariableDisplay>();
                foreach (IVariableDisplay variable in this)
                {
                    list.Add(variable);
                }
                return list;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Checks if a variable is in the collection.
        /// </summary>
        public bool Contains(IVariableDisplay variableToFind)
        {
            // Matches by Id, not by reference, so a different instance with the same Id counts as
            // contained.
            CheckParameter.ForNull(variableToFind, null);
            bool found = false;
            foreach (IVariableDisplay tempVariable in this)
            {
                if (tempVariable.Id == variableToFind.Id)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Checks if a variable is in the collection based on guid.
        /// </summary>
        public bool Contains(Guid variableId)
        {
            bool found = false;
            foreach (IVariableDisplay tempVariable in this)
            {
                if (tempVariable.Id == variableId)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Clone of the collection.
        /// </summary>
        public VariableDisplayCollection Clone()
        {
            // Shallow: the clone is a new collection holding the same variable instances.
            VariableDisplayCollection clone = new VariableDisplayCollection();
            foreach (IVariableDisplay variable in this)
            {
                clone.Add(variable);
            }
            return clone;
        }
        /// <summary>
        /// Check if any variables in the collection have the specified relationships.
        /// </summary>
        /// <param name="relationshipType">The type of relationship you want to test.</param>
        /// <returns>Returns true if a variable(s) has the specified relationship.</returns>
        public bool AnyVariablesWithRelationship(Guid relationshipType)
            {
            bool contains = false;
            foreach (IVariableDisplay variable in this)
            {
                // Variables that do not implement IVariableRelationships are skipped and never
                // count.
                IVariableRelationships variableWithRelationship = variable as IVariableRelationships;
                if (variableWithRelationship != null)
                {
                    if (variableWithRelationship.HasRelationship(relationshipType))
                    {
                        contains = true;
                        break;
                    }
                }
            }
            return contains;
        }

        /// <summary>
        /// Get a list of variable ids based on the relationship type and index of the relationship.
        /// </summary>
        /// <param name="relationshipType">The relationship type.</param>
        /// <param name="relationshipIndex">The relationship index.</param>
        /// <returns>A List of IDs</returns>
        public List<Guid> GetVariablesWithRelationship(Guid relationshipType, int relationshipIndex)
        {
            List<Guid> ids = new List<Guid>();
            foreach (IVariableDisplay variable in this)
            {
                IVariableRelationships variableWithRelationship = variable as IVariableRelationships;
                if (variableWithRelationship != null)
                {
                    int index = variableWithRelationship.GetVariableRelationshipIndex(relationshipType);
                    if (index == relationshipIndex)
                    {
                        // Each id appears at most once, even if several entries share it.
                        if (!ids.Contains(variable.Id))
                        {
                            ids.Add(variable.Id);
                        }
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Locates all variables with a given relationship id AND relationship index and removes them from the collection.
        /// </summary>
        /// <param name="relationshipType">The relationship type.</param>
        /// <param name="indexToRemove">The index of the relationship.</param>
        public void RemoveRelatedVariables(Guid relationshipType, int indexToRemove)
        {
            // Walks backwards so that RemoveAt does not shift entries not yet visited.
            for (int j = Count - 1; j >= 0; j--)
            {
                IVariableRelationships variableWithRelationship = this[j] as IVariableRelationships;
                if (variableWithRelationship != null)
                {
                    int index = variableWithRelationship.GetVariableRelationshipIndex(relationshipType);
                    // Negative indexes never remove anything, so a negative indexToRemove leaves
                    // the collection unchanged.
                    if (index >= 0)
                    {
                        if (index == indexToRemove)
                        {
                            RemoveAt(j);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the string representation of this collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        [Localizable(false)]
        public override string ToString()
        {
            return "VariableDisplayCollection count=" + Count;
        }
        #endregion
    }
}
