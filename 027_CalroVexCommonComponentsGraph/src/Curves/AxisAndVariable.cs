using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// An axis with the variable it shows, the variable's column in the results and the scale
    /// type to read the values in.
    /// </summary>
    public class AxisAndVariable
    {
        public int ResultsVariableIndex { get; set; }

        public IAxis Axis { get; set; }

        public AxisScaleTypes AxisScaleType { get; set; }

        public IVariableDisplay Variable { get; set; }

        /// <summary>
        /// The axis's display preferences, used to convert the variable's values.
        /// </summary>
        public IVariablePreferences Preferences
        {
            get { return Axis.Preferences; }
        }

        /// <summary>
        /// The variable's position among the axis's displayed variables, -1 when not displayed.
        /// </summary>
        public int GetAxisVariableIndex()
        {
            return Axis.DisplayedVariables.IndexOf(Variable.Id);
        }
    }
}
