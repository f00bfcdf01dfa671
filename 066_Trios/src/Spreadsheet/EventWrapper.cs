/*
 * Exposes one point (row) of a results matrix as a list-view row through the IObjectList members.
 * Each column request is answered from the matrix at this wrapper's point index. Numeric columns
 * are formatted through the matching display variable and the user's preferences. Text columns
 * return the stored string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using System.Drawing;

namespace Trios.Spreadsheet
{
	public class EventWrapper : IObjectList
	{
		private readonly ResultsMatrix _resultsMatrix;
        private readonly int _pointIndex;
        private readonly IVariablePreferences _preferences;
        private readonly List<IVariableDisplay> _variablesToDisplay;

        /// <summary>
        /// The same column index is used both in variablesToDisplay and in the matrix, so entry i
        /// of the list must describe matrix column i.
        /// </summary>
        public EventWrapper(ResultsMatrix resultsMatrix, int pointIndex, IVariablePreferences preferences, List<IVariableDisplay> variablesToDisplay)
		{
			// this background color is used to set the entire event message background color
            // empty color = use default color, non empty color = use BackgroundColor
            this.BackgroundColor = Color.Empty;
            this.Visible = true;
            this.ImageIndex = -1;
			_resultsMatrix = resultsMatrix;
            _pointIndex = pointIndex;
            _preferences = preferences;
            _variablesToDisplay = variablesToDisplay;
        }

        public ResultsMatrix ResultsMatrix
        {
            get { return _resultsMatrix; }
        }

		#region IObjectList Members

		/// <summary>
		/// An index outside the display list yields an empty string rather than an exception. A
		/// numeric column is formatted by that column's display variable; any other column returns
		/// the raw string stored at this point.
		/// </summary>
		public object GetColumnObjectData(int i)
		{
            // check i
            if (i < 0 || i >= _variablesToDisplay.Count)
            {
                return String.Empty;
            }

            // is this column text or numeric
            if (ResultsMatrix.IsColumnNumeric(i))
            {
                return (_variablesToDisplay[i].Format(ResultsMatrix.GetDouble(i, _pointIndex), _preferences, null, false, 0, false));
            }

            return (ResultsMatrix.GetString(i, _pointIndex));
		}

		public bool SetColumnObjectData(int i, object newValue)
		{
			return true;
		}


		public Color BackgroundColor
		{
			get;set;
		}

		public int ImageIndex
		{
			get;set;
		}

		public bool Visible
		{
			get;set;
		}

		#endregion
	}
}
