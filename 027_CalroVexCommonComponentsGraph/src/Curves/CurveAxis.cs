using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// One side of a curve: the axis, the variable it plots from a results matrix and where
    /// that variable stands, as a column of the matrix and among the axis's displayed variables.
    /// Undefined (the default value) has no axis.
    /// </summary>
    public struct CurveAxis : ICurveAxis
    {
        public static readonly CurveAxis Undefined = new CurveAxis();

        private readonly IAxis _axis;
        private readonly IVariableDisplay _variable;
        private readonly IGraphResultsMatrix _resultsMatrix;

        public CurveAxis(IAxis axis, IVariableDisplay variable, IGraphResultsMatrix resultsMatrix)
        {
            _axis = axis;
            _variable = variable;
            _resultsMatrix = resultsMatrix;
        }

        public IAxis Axis
        {
            get { return _axis; }
        }

        /// <summary>
        /// The axis's index in the graph, -1 when undefined.
        /// </summary>
        public int AxisIndex
        {
            get { return _axis != null ? _axis.Index : -1; }
        }

        public bool IsDefined
        {
            get { return _axis != null && _variable != null && _resultsMatrix != null; }
        }

        public IGraphResultsMatrix ResultsMatrix
        {
            get { return _resultsMatrix; }
        }

        /// <summary>
        /// The variable's column in the results matrix, -1 when the matrix does not hold it.
        /// </summary>
        public int ColumnIndex
        {
            get
            {
                int columnIndex;
                if (_resultsMatrix != null && _variable != null && _resultsMatrix.ContainsVariable(_variable.Id, out columnIndex))
                    return columnIndex;
                return -1;
            }
        }

        public IVariableDisplay Variable
        {
            get { return _variable; }
        }

        /// <summary>
        /// The displayed variable's name as the axis's preferences show it; empty when undefined.
        /// </summary>
        public string GetVariableName()
        {
            IVariableDisplay variable = _axis != null ? VariableForDisplay : null;
            return variable != null ? variable.GetCurrentName(_axis.Preferences, null, null) : string.Empty;
        }

        /// <summary>
        /// The displayed variable at VariableIndex with the axis's overrides applied; the plain
        /// variable when the axis does not display it.
        /// </summary>
        public IVariableDisplay VariableForDisplay
        {
            get
            {
                int index = VariableIndex;
                IVariableDisplay display = index >= 0 ? _axis.GetDisplayedVariableWithOverride(index) : null;
                return display ?? _variable;
            }
        }

        /// <summary>
        /// The variable's position among the axis's displayed variables, -1 when not displayed.
        /// </summary>
        public int VariableIndex
        {
            get
            {
                if (_axis == null || _variable == null || _axis.DisplayedVariables == null)
                    return -1;
                return _axis.DisplayedVariables.IndexOf(_variable.Id);
            }
        }

        public static bool operator ==(CurveAxis left, CurveAxis right)
        {
            return left._axis == right._axis && left._resultsMatrix == right._resultsMatrix &&
                (left._variable == null ? right._variable == null : right._variable != null && left._variable.Id == right._variable.Id);
        }

        public static bool operator !=(CurveAxis left, CurveAxis right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return obj is CurveAxis && this == (CurveAxis)obj;
        }

        public override int GetHashCode()
        {
            int hash = _axis != null ? _axis.GetHashCode() : 0;
            hash = (hash * 397) ^ (_resultsMatrix != null ? _resultsMatrix.GetHashCode() : 0);
            return (hash * 397) ^ (_variable != null ? _variable.Id.GetHashCode() : 0);
        }
    }
}
