using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// The arguments of any event returning an IAxis
    /// </summary>
    public class AxisVariablesEventArgs : EventArgs
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        protected AxisVariablesEventArgs()
        {
        }

        /// <summary>
        /// Creates the event arguments.
        /// </summary>
        public AxisVariablesEventArgs(IAxis axis, VariableDisplayCollection variables, ChangeSource changeMadeBy)
        {
            // Values are kept exactly as given. The collection reference is not copied here, so
            // later changes to that instance show through to handlers. The protected empty
            // constructor leaves Axis and Variables null.
            _axis = axis;
            _variables = variables;
            _changeMadeBy = changeMadeBy;
        }

        /// <summary>
        /// Gets the Iaxis.
        /// </summary>
        public IAxis Axis
        {
            get
            {
                return _axis;
            }
        }
        /// <summary>
        /// Gets the VariableDisplayCollection.
        /// </summary>
        public VariableDisplayCollection Variables
        {
            get
            {
                return _variables;
            }
        }

        /// <summary>
        /// Gets the ChangeSource.
        /// </summary>
        public ChangeSource ChangeMadeBy
        {
            get
            {
                return _changeMadeBy;
            }
        }

        readonly IAxis _axis;
        readonly VariableDisplayCollection _variables;
        readonly ChangeSource _changeMadeBy;
    }
}
