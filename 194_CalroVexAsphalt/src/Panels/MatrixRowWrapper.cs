/*
 * Adapts one row of a ResultsMatrix to the list view's IObjectList row interface. Each column's
 * text is the matrix value for that column's variable, formatted with the display preferences. No
 * cell data is held here, so every call reads the matrix's current value. Background colour, image
 * index and visibility are plain per-row state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LightListView;

namespace CalroVex.Asphalt.Panels
{
    public class MatrixRowWrapper : IObjectList
    {
        private readonly ResultsMatrix _resultsMatrix;
        private readonly int _rowIndex;
        private readonly IVariablePreferences _preferences;
        private readonly List<IVariableDisplay> _columnVariables;

        private Color _backgroundColor = Color.Empty;
        private int _imageIndex = -1;
        private bool _visible = true;

        public MatrixRowWrapper(ResultsMatrix resultsMatrix, int 
            rowIndex, List<IVariableDisplay> columnVariables, 
            IVariablePreferences preferences)
        {
            _resultsMatrix = resultsMatrix;
            _rowIndex = rowIndex;
            _columnVariables = columnVariables;
            _preferences = preferences;
        }

        protected MatrixRowWrapper()
        {            
        }

        public ResultsMatrix ResultsMatrix
        {
            get { return _resultsMatrix; }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        public List<IVariableDisplay> ColumnVariables
        {
            get { return _columnVariables; }
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Returns null in several cases: the index is past the column list, the matrix is null,
        /// the row is no longer below PointCount, or the column variable or the preferences are
        /// null. Otherwise it formats the value read by variable id and row index. For example, i =
        /// 3 with two columns gives null.
        /// </summary>
        public object GetColumnObjectData(int i)
        {                      
            object columnData = null;

            if ((i < _columnVariables.Count) && (ResultsMatrix != null) &&
                (RowIndex < ResultsMatrix.PointCount))
            {
                var variableDisplay = _columnVariables[i];
            
                if ((variableDisplay != null) && (_preferences != null))
                {
                    columnData = variableDisplay.Format(
                        ResultsMatrix.GetDouble(variableDisplay.Id, 
                        _rowIndex), _preferences);
                }
            }

            return columnData;
        }

        public bool SetColumnObjectData(int i, object newValue)
        {
            // Edits are not stored; this returns true without changing anything.
            return true;
        }

        public override string ToString()
        {
            return "MatrixRowWrapper for row " + RowIndex;
        }        
    }
}
