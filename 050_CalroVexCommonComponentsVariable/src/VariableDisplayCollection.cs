using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// This allows for a collection of IVariableDisplay's to be passed around as a unit.
    /// </summary>
    public class VariableDisplayCollection : Collection<IVariableDisplay>
    {  
        /// <summary>
        /// Collection of variable displays whose membership tests compare by Id rather than by
        /// reference, so two different instances with the same Id count as the same variable.
        /// </summary>
        public VariableDisplayCollection()
        {
        }

        public VariableDisplayCollection (IList<IVariableDisplay> variables)
            : base (variables)
        {
        }
        
        /// <summary>
        /// Simple way of checking whether this is a null collection or not.
        /// </summary>
        public bool AnyVariables
        {
            get
            {
                // Only checks emptiness. The instance itself cannot be null when this is called.
                return Count > 0;
            }
        }

        /// <summary>
        /// Builds a new Guid collection on every access, in item order, and keeps duplicate Ids.
        /// </summary>
        public Collection<Guid> Ids
        {
            get
            {
                Collection<Guid> idsList = new Collection<Guid>();
                foreach (IVariableDisplay variableDisplay in this)
                {
                    idsList.Add(variableDisplay.Id);
                }
                return idsList;
            }
        }

        /// <summary>
        /// Returns a new List on every access. Adding to or removing from it does not change this
        /// collection.
        /// </summary>
        public List<IVariableDisplay> List
        {
            get
            {
                List<IVariableDisplay> tempList = new List<IVariableDisplay>();
                foreach (IVariableDisplay variableDisplay in this)
                {
                    tempList.Add(variableDisplay);
                }
                return tempList;
            }
        }

        /// <summary>
        /// Internally it checks if the VariableDisplayCollection contains the Display object
        /// </summary>
        /// <param name="variableToFind">VariableDisplay object to check if its present in the collection actually checks based on Id</param>
        /// <returns>True if the Variable is present else false</returns>
        public bool Contains (IVariableDisplay variableToFind)
        {
            // Compares only Id, so a different instance with an equal Id counts as contained.
            CheckParameter.ForNull(variableToFind);

            bool contains = false;
            foreach (IVariableDisplay variableDisplay in this)
            {
                if (variableDisplay.Id == variableToFind.Id)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// Check if the variableId exists in the VariableDisplayCollection
        /// </summary>
        /// <param name="variableId">The variable Id to find</param>
        /// <returns>True if the variable exists else false</returns>
        public bool Contains(Guid variableId)
        {            
            bool contains = false;
            foreach (IVariableDisplay variableDisplay in this)
            {
                if (variableDisplay.Id == variableId)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// Clone all the items into a new collection
        /// </summary>
        /// <returns>A clone of the VariableDisplayCollection</returns>
        public VariableDisplayCollection Clone()
        {
            VariableDisplayCollection tempCollection = new VariableDisplayCollection();
            foreach (IVariableDisplay displayMember in this)
            {
                tempCollection.Add(displayMember);
            }
            return tempCollection;
        }

        /// <summary>
        /// Whether or not a given relationship type is present in this list of variables.
        /// </summary>
        /// <param name="relationshipType">Relationship - 'Step Index' or 'Loop Index'</param>
        /// <returns>If any of the variables in the collection have the passed relationship</returns>
        public bool AnyVariablesWithRelationship(Guid relationshipType)
        {
            bool found = false;

            foreach (IVariableDisplay variable in this)
            {
                // Items that do not implement IVariableRelationships are skipped and never count
                // as having a relationship.
                IVariableRelationships relationship = variable as IVariableRelationships;
                if (relationship != null)
                {
                    if (relationship.HasRelationship(relationshipType))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Get all the variables that have a relationship with the given index: the user has
        /// specified there is a reference (such as Step or Loop )
        /// </summary>
        /// <param name="relationshipType">The specific relationship being searched for</param>
        /// <param name="relationshipIndex">The specific index of interest</param>
        /// <returns>a list of the ids of variables that have that relationship, empty if none are found</returns>
        public List<Guid> GetVariablesWithRelationship(Guid relationshipType, int relationshipIndex)
        {
            List<Guid> variableIds = new List<Guid>();

            foreach (IVariableDisplay variable in this)
            {
                IVariableRelationships relationship = variable as IVariableRelationships;
                if (relationship != null)
                {
                    // Matched by index equality. Each Id is added at most once, even if several
                    // items share it.
                    int tempIndex = relationship.GetVariableRelationshipIndex(relationshipType);
                    if (tempIndex == relationshipIndex)
                    {
                        if (!variableIds.Contains(variable.Id))
                        {
                            variableIds.Add(variable.Id);
                        }
                    }
                }
            }

            return variableIds;
        }

        /// <summary>
        /// delete any variables in the list that have a relationship with the variable's index
        /// </summary>
        /// <param name="relationshipType">The specific reference being searched for ("Step" or "Loop")</param>
        /// <param name="indexToRemove">The relationship index whose variables are removed</param>
        public void RemoveRelatedVariables(Guid relationshipType, int indexToRemove)
        {
            // Iterates backwards so RemoveAt does not shift the items still to be visited.
            for (int i = (Count - 1); i >= 0; i--)
            {
                IVariableRelationships pre = this[i] as IVariableRelationships;
                if (pre != null)
                {
                    int index = pre.GetVariableRelationshipIndex(relationshipType);
                    // Negative indexes are never removed. For example, with indexToRemove = -1, an
                    // item whose index is -1 stays in the collection.
                    if (index >= 0)
                    {
                        if (index == indexToRemove)
                        {
                            this.RemoveAt(i);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Generates a string for all the variables contained.
        /// </summary>
        /// <returns>a string of the variables contained</returns>
        [System.ComponentModel.Localizable(false)]
        public override string ToString()
        {
            return "VariableDisplayCollection count=" + Count;
        }
    }    
}
