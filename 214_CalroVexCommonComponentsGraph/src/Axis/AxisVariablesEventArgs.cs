/*
 * Event data carrying an axis, a variable collection and the source of a change; every value is
 * set once in the public constructor and exposed read-only.
 */
using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public class AxisVariablesEventArgs : EventArgs
    {
        private readonly IAxis _axis;
        private readonly VariableDisplayCollection _variables;
        private readonly ChangeSource _changeMadeBy;

        /// <summary>
        /// Leaves all three fields at their default values, so subclasses created this way expose
        /// no axis or variables.
        /// </summary>
        protected AxisVariablesEventArgs()
        { }

        public AxisVariablesEventArgs(IAxis axis, VariableDisplayCollection variables, ChangeSource changeMadeBy)
        {
            _axis = axis;
            _variables = variables;
            _changeMadeBy = changeMadeBy;
        }

        public IAxis Axis
        {
            get { return _axis; }
        }

        public VariableDisplayCollection Variables
        {
            get { return _variables; }
        }

        public ChangeSource ChangeMadeBy
        {
            get { return _changeMadeBy; }
        }
    }
}
