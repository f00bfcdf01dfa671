/*
 * Turns one point of a results zone into cell values for a list row. GetColumnObjectData finds the
 * column's variable and reads the point's value from the zone matrix when the matrix holds that
 * variable and has enough points. Otherwise it falls back to a zone scalar with the same id.
 * Values are formatted by the variable using the given preferences, and any missing piece yields
 * null, an empty cell. Row colour, image and visibility are plain settable state with neutral
 * defaults.
 */
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// Adapter for one row of the zones list: one point of one results zone. A column whose
    /// variable is in the zone's matrix shows the point's value; otherwise a zone scalar with the
    /// variable's id (such as the pass/fail result) is shown.
    /// </summary>
    public class PassFailRowWrapper : IObjectList
    {
        private readonly IResultsZone _zone;
        private readonly int _pointIndex;
        private readonly int _rowIndex;
        private readonly List<IVariableDisplay> _columnVariables;
        private readonly IVariablePreferences _preferences;

        public PassFailRowWrapper(IResultsZone zone, int pointIndex, int rowIndex, List<IVariableDisplay> columnVariables, IVariablePreferences preferences)
        {
            _zone = zone;
            _pointIndex = pointIndex;
            _rowIndex = rowIndex;
            _columnVariables = columnVariables;
            _preferences = preferences;
            // The defaults are no background colour, no image (-1) and a visible row.
            BackgroundColor = Color.Empty;
            ImageIndex = -1;
            Visible = true;
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        public Color BackgroundColor { get; set; }

        public int ImageIndex { get; set; }

        public bool Visible { get; set; }

        public object GetColumnObjectData(int i)
        {
            // A missing input or a column index past the end of the list gives an empty cell
            // rather than an exception.
            if ((_columnVariables == null) || (i >= _columnVariables.Count) || (_zone == null) || (_preferences == null))
            {
                return null;
            }
            var variable = _columnVariables[i];
            if (variable == null)
            {
                return null;
            }

            var matrix = _zone.Matrix;
            // Example: with PointCount 5, point index 5 fails this check and falls through to the
            // scalar pool instead of reading past the matrix.
            if ((matrix != null) && (_pointIndex < matrix.PointCount) && matrix.ContainsVariable(variable.Id))
            {
                return variable.Format(matrix.GetDouble(variable.Id, _pointIndex), _preferences);
            }

            var scalars = _zone.ScalarPool;
            if ((scalars != null) && scalars.ContainsScalar(variable.Id))
            {
                var scalar = scalars[variable.Id];
                // Bool scalars become 1.0 or 0.0 so that one Format call handles both kinds; a
                // true pass/fail scalar is formatted from 1.0.
                double value = (scalar.StorageType == ValueStorageType.Bool)
                    ? (scalar.GetBool() ? 1.0 : 0.0)
                    : scalar.GetDouble();
                return variable.Format(value, _preferences);
            }
            // Neither the matrix nor the scalar pool has the variable, so the cell is empty.
            return null;
        }

        /// <summary>
        /// The list is read-only: edits are discarded.
        /// </summary>
        public bool SetColumnObjectData(int i, object newValue)
        {
            return true;
        }

        public override string ToString()
        {
            return "PassFailRowWrapper for row " + _rowIndex;
        }
    }
}
