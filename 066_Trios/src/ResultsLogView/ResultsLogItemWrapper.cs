using System;
using CalroVex.Common.LightListView;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.ResultsLogView
{
	/// <summary>
	/// A class used to wrap results log items and provide a display with an interface to
	/// talk to a LightListView Control
	/// </summary>
	public class ResultsLogItemWrapper : IObjectList, IResultsLogItemDisplay 
	{
		#region Constructors

		/// <summary>
		/// Constructor with a Results Log Item
		/// </summary>
		/// <param name="item"> Results Log Item</param>
		public ResultsLogItemWrapper(IResultsLogItem item)
		{
			// A null item is rejected here, because every column getter dereferences it.
			CheckParameter.ForNull(item, null);
			this.item = item;
		}

		/// <summary>
		/// A protected constructor created so this object could be subclassed.
		/// </summary>
		protected ResultsLogItemWrapper()
		{
		}

		#endregion Constructors

		#region Properties

		public IResultsLogItem Item
		{
			get { return item; }
		}

		#endregion Properties

		#region IObjectList Members

		public object GetColumnObjectData(int i)
		{
			// Column order must match the order in which InitializeControl adds the columns; a
			// mismatch puts data under the wrong headers.
			switch ((ResultsLogItemColumn)i)
			{
				case ResultsLogItemColumn.Code:
					// Cast to int so that the integer comparer and formatter of the Code column
					// can sort and show it.
					return (int) item.MessageCode;

				case ResultsLogItemColumn.Time:
					return item.Time;

				case ResultsLogItemColumn.Description:
					return item.Message;

				case ResultsLogItemColumn.User:
					return item.UserID;

				case ResultsLogItemColumn.StepName:
					return item.StepName;

				case ResultsLogItemColumn.AnalysisId:
					return item.AnalysisId;
			}

			// An unknown column index gives an empty string rather than an exception.
			return string.Empty;
		}

		public bool SetColumnObjectData(int i, object newValue)
		{
			// Rows are read-only; edits are always refused.
			return false;
		}

		#endregion IObjectList Members

		private IResultsLogItem item;

		#region IResultsLogItemDisplay Members

		private Color _backgroundColor = Color.Empty;

		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { _backgroundColor = value; }
		}

		public int ImageIndex
		{
			get
			{
				// The item type doubles as an index into the list's image list, so the order of
				// types and images must match.
				return (int) item.ItemType;
			}

			set
			{
				// Not implemented - read only.
			}
		}

		private bool _visible = true;

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		#endregion IResultsLogItemDisplay Members

		#region Public Methods

		public string GetColumnDisplayItem(int i)
		{
			var data = GetColumnObjectData(i);
			// Null column values, such as a missing user or analysis id, show as empty cells.
			if(data == null)
			{
				return string.Empty;
			}
			return data.ToString();
		}

		#endregion Public Methods

		#region Object Overrides

		public override string ToString()
		{
			return GetColumnDisplayItem((int)ResultsLogItemColumn.Description);
		}

		#endregion Object Overrides
	}
}
