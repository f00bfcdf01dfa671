/*
 * Holds the name, input value and value strings for one row of point-calculation results.
 * GetColumnObjectData hands each string out by the kind of column at the requested index. Edits
 * from the list are accepted but ignored, and Set replaces all three strings at once.
 */
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// An object describing a Point Calculation in enough detail for the Analysis List View to
    /// display the point calculation.
    /// </summary>
    public class AnalysisPointCalculationWrapper : IObjectList
    {
        private string _name;
        private string _value;
        private string _xValue;

        #region private members

        //set the default background color
        private Color _backgroundColor = Color.Empty;
        private int _imageIndex = -1;
        private bool _visible = true;
        /// <summary>
        /// Maps each column index to the kind of data it shows. It needs an entry for every index
        /// the view asks for.
        /// </summary>
        private readonly List<AnalysisListViewColumns> _columnTypes;

        #endregion

        //interface members
        public AnalysisPointCalculationWrapper(string name, string xValue, string value, List<AnalysisListViewColumns> columnTypes)
        {
            _name = name;
            _value = value;
            _xValue = xValue;
            _columnTypes = columnTypes;
        }

        /// <summary>
        /// For columns [Name, InputValue, Value], i = 1 returns _xValue. A column kind not listed
        /// returns an empty string.
        /// </summary>
        public object GetColumnObjectData(int i)
        {
            switch (_columnTypes[i])
            {
                case AnalysisListViewColumns.Name:
                    return _name;
                case AnalysisListViewColumns.Value:
                    return _value;
                case AnalysisListViewColumns.InputValue:
                    return _xValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reports success without storing anything, so the row keeps its strings.
        /// </summary>
        public bool SetColumnObjectData(int i, object o)
        {
            return true;
        }

        /// <summary>
        /// Arguments come in the same order as the constructor's: name, xValue, value.
        /// </summary>
        public void Set(string name, string xValue, string value)
        {
            _name = name;
            _xValue = xValue;
            _value = value;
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
    }
}
