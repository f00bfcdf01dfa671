/*
 * Holds the variable ids a point-data table shows and those it hides; both setters pass the new
 * list through CheckParameter.ForNull before storing it.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class PointDataTableDefinition
    {
        private List<Guid> _variables = new List<Guid>();
        private List<Guid> _variablesToHide = new List<Guid>();

        public PointDataTableDefinition()
        {
            _variables = new List<Guid>();
            _variablesToHide = new List<Guid>();
        }

        /// <summary>
        /// The getter hands out the live list, so a caller's additions change this definition
        /// directly.
        /// </summary>
        public List<Guid> Variables
        {
            get { return _variables; }
            set
            {
                CheckParameter.ForNull(value, null);
                _variables = value;
            }
        }

        public int VariableCount
        {
            // Gives 0 rather than failing if the list is ever null.
            get { return (_variables != null ? _variables.Count : 0); }
        }

        public List<Guid> VariablesToHide
        {
            get { return _variablesToHide; }
            set
            {
                CheckParameter.ForNull(value, null);
                _variablesToHide = value;
            }
        }

        public int VariablesToHideCount
        {
            get { return (_variablesToHide != null ? _variablesToHide.Count : 0); }
        }
    }
}
