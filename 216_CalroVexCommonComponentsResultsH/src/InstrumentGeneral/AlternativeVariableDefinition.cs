/*
 * Maps one variable id to a list of alternative variable ids, and keeps these mappings in a list
 * that can be searched by variable id.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class AlternativeVariableDefinition
    {
        public Guid VariableId { get; set; }

        public List<Guid> AlternativeVariableIds
        {
            get{ return _alternativeVariableIds;}
            set{ _alternativeVariableIds = value;}
        }

        /// <summary>
        /// Starts as an empty list, so AlternativeVariableIds is non-null until the setter replaces
        /// it.
        /// </summary>
        private List<Guid> _alternativeVariableIds = new List<Guid>(); 

    }

    public class AlternativeVariableDefinitions : List<AlternativeVariableDefinition>
    {
        /// <summary>
        /// Linear scan that returns the first entry whose VariableId matches, so a duplicate later
        /// entry is never found; returns null when nothing matches, including on an empty list.
        /// </summary>
        public AlternativeVariableDefinition FindVariable(Guid variableId)
        {
            foreach (var alternativeVariableDefinition in this)
            {
                if (alternativeVariableDefinition.VariableId == variableId)
                {
                    return alternativeVariableDefinition;
                }
            }
            return null;
        }
    }
}
