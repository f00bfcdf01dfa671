namespace Trios.Reports.Classes.Adapters
{
	using System.Collections.Generic;
	using System.Globalization;
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class that gets results log information from a parent view information.
	/// </summary>
	internal class ResultsLogAdapter : AbstractTableAdapterBase
	{
		/// <summary>
		/// The 0-based index of the starting row in the results log to be displayed.
		/// </summary>
		private int _startRow;

		/// <summary>
		/// The 0-based index of the ending row in the results log to be displayed.
		/// </summary>
		private int _endRow;

		/// <summary>
		/// Stores the list of column names for this object.
		/// </summary>
		private readonly List<string> _columnNames = new List<string>
		{
			Properties.Resources.ResultsLogListCodeTitle,
			Properties.Resources.ResultsLogListTimeTitle,
			Properties.Resources.ResultsLogListDescriptionTitle,
			Properties.Resources.ResultsLogListStepNameTitle,
			Properties.Resources.ResultsLogListUserTitle,
			Properties.Resources.ResultsLogListAnalysisIdTitle,
		};

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultsLogAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="startRow">
		/// The <see cref="int"/> 0-based value of the first row to be displayed in the table.
		/// The row must actually exist in the Points property of the Matrix and must be less
		/// than or equal to endRow, unless the endRow is <see cref="AbstractTableAdapterBase.EndRowDefault"/>.
		/// </param>
		/// <param name="endRow">
		/// The <see cref="int"/> 0-based value of the last row to be displayed in the table.
		/// The row must actually exist in the Points property of the Matrix and must be greater
		/// than or equal to startRow, unless the startRow is <see cref="AbstractTableAdapterBase.StartRowDefault"/>.
		/// </param>
		public ResultsLogAdapter(ViewInformation viewInformation, int startRow = -1, int endRow = -1)
			: base(viewInformation)
		{
			// Check incoming data ...

			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");

			// A single negative bound makes both bounds -1, so the whole log is shown and no
			// partial range remains.
			if (startRow < 0 || endRow < 0)
			{
				// Default both to all.

				startRow = endRow = -1;
			}

			// This check applies only to an explicit range. With both bounds at -1 it is skipped.
			if ((startRow >= 0) && (startRow > endRow))
				throw new System.ArgumentOutOfRangeException("startRow", "Value for startRow out of range.  Value must be 0 <= startRow <= endRow.");

			// EndRow is allowed to equal Count here, one past the last index, although the message
			// calls it a row that must exist.
			if ((endRow >= 0) && (endRow > this.ResultsDoc.ResultsLog.Count))
				throw new System.ArgumentOutOfRangeException("endRow", "Value for endRow out of range.  Value must be 0 <= endRow <= Matrix.PointCount.");

			_startRow = startRow;
			_endRow = endRow;

			// The handler stays attached until Dispose, so the adapter must be disposed, or the
			// log keeps it alive.
			ConnectResultsLog();
		}

		/// <summary>
		/// Gets the view element type wrapped by this view.
		/// </summary>
		public override ElementType ElementType
		{
			get
			{
				return ElementType.ResultsLog;
			}
		}

		/// <summary>
		/// Gets the name of the Matrix represented by this view.
		/// </summary>
		public override string Name
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the total number of data rows the represented view.  The actual value is
		/// assumed to be a value this view tries to keep in-sync with all views.
		/// </summary>
		public override int NumRows
		{
			get
			{
				// Both bounds are -1 together, or both are 0 or more, so testing either one would
				// be enough.
				if ((this.StartRow < 0) || (this.EndRow < 0))
				{
					// We are showing all the results log records, but the results log
					// will always have at least one record attached, so force 1 row as a min.

					return System.Math.Max(1, this.ResultsDoc.ResultsLog.Count);
				}
				else
				{
					// We are showing part of the results log, so just take the difference
					// between our endpoints, and add 1 for a correct count.

					return this.EndRow - this.StartRow + 1;
				}
			}
		}

		/// <summary>
		/// Gets the total number of columns the represented view.
		/// </summary>
		public override int NumColumns
		{
			get
			{
				return _columnNames.Count;
			}
		}

		/// <summary>
		/// Gets a <see cref="IList{T}" /> of <see cref="string" /> values used to name each column
		/// in the wrapped table.
		/// </summary>
		public override IList<string> ColumnNames
		{
			get
			{
				// A fresh array is returned each time, so callers cannot change the stored names.
				return _columnNames.ToArray();
			}
		}

		/// <summary>
		/// Gets a <see cref="string" /> representation of the value at the given row and column.
		/// </summary>
		/// <param name="row">The 0-based row.</param>
		/// <param name="column">The 0-based column.</param>
		/// <returns>A <see cref="string"/> representation of the value at the given position.</returns>
		public override string Cell(int row, int column)
		{
			// Check the incoming data ...

			if (row < 0 || row >= this.NumRows)
				throw new System.ArgumentOutOfRangeException("row", "Value for row out of range.  Value must be 0 <= row < NumRows.");

			// NumRows is computed on each call, so the row bounds follow the current log size when
			// showing all rows.
			if (column < 0 || column >= this.NumColumns)
				throw new System.ArgumentOutOfRangeException("column", "Value for column out of range.  Value must be 0 <= column < NumColumns.");

			// Get the start and end row, handling the situation in which they both
			// can be set to -1, indicating we are showing all rows.

			int startRow = this.StartRow < 0 ? 0 : this.StartRow;
			// The log is read live on every call, so the values can change between calls when
			// entries are added.
			int rows = this.ResultsDoc.ResultsLog.Count;

			// Check the incoming data.  Note that the incoming row here is relative,
			// so they could still have read past the end of the results log, since
			// we are allowing logs with zero records to force a single blank row.

			string result = string.Empty;

			// A row that lies past the end of the log gives an empty string instead of throwing.
			// This covers the placeholder row for an empty log, and a range whose EndRow equals
			// Count.
			if (rows > (row + startRow))
			{
				// Grab the results log item.

				var resultsLogItem = this.ResultsDoc.ResultsLog[row + startRow];

				// The column order must match _columnNames: code, time, description, step name,
				// user, analysis id.
				switch (column)
				{
					case 0:
						{
							// Culture-specific formatting affects the text that
							// ResultsLogFieldAdapter compares against its message code.
							result = resultsLogItem.MessageCode.ToString(CultureInfo.CurrentCulture);
							break;
						}

					case 1:
						{
							result = resultsLogItem.Time.ToString(CultureInfo.CurrentCulture);
							break;
						}

					case 2:
						{
							result = resultsLogItem.Message;
							break;
						}

					case 3:
						{
							result = resultsLogItem.StepName;
							break;
						}

					case 4:
						{
							result = resultsLogItem.UserID;
							break;
						}

					case 5:
						{
							result = resultsLogItem.AnalysisId;
							break;
						}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets a <see cref="bool"/> flag that is true if this table adapter is configured to show
		/// a header above each column of data.  False if not configured to do that.
		/// </summary>
		public override bool IncludeTableHeader
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a <see cref="bool"/> flag that is true if this table adapter is configured to show
		/// any data.  False if not configured to do that.
		/// </summary>
		public override bool IncludeTitle
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the <see cref="int" /> 0-based value of the start row to include in this table.
		/// </summary>
		public override int StartRow
		{
			get
			{
				return _startRow;
			}
		}

		/// <summary>
		/// Gets the <see cref="int" /> 0-based value of the end row to include in this table.
		/// </summary>
		public override int EndRow
		{
			get
			{
				return _endRow;
			}
		}

		/// <summary>
		/// Called by the base class when any property changed event is received that this
		/// object is connected to, letting this object fire a view property changed event
		/// with the given property name.
		/// </summary>
		/// <param name="propertyName">The parent <see cref="ViewInformation"/> property name that changed.</param>
		protected override void OnViewPropertyChanged(string propertyName)
		{
			// "RowCount" is the name this class raises itself when entries are added, so the
			// bounds are clamped before the event is passed on.
			if (propertyName == "RowCount")
			{
				FixRows();
			}

			base.OnViewPropertyChanged(propertyName);
		}

		/// <summary>
		/// Fixes the start and end rows, via a couple of simple tests.
		/// </summary>
		private void FixRows()
		{
			// Only a bound greater than Count is clamped. A bound equal to Count is left as it is.
			if (StartRow >= 0 && StartRow > this.ResultsDoc.ResultsLog.Count)
			{
				// For example, with 3 entries a StartRow of 7 becomes 2. With an empty log it
				// would become -1, which switches to show-all mode.
				this._startRow = this.ResultsDoc.ResultsLog.Count - 1;
			}

			if (EndRow >= 0 && EndRow > this.ResultsDoc.ResultsLog.Count)
			{
				this._endRow = this.ResultsDoc.ResultsLog.Count - 1;
			}
		}

		/// <summary>
		/// Connects the event handler for changes to the results log.
		/// </summary>
		private void ConnectResultsLog()
		{
			this.ResultsDoc.ResultsLog.Events.OnChanged += new System.EventHandler<MultipleEventArgs>(ResultsLogChanged);
		}

		/// <summary>
		/// Handles changes to the results log.
		/// </summary>
		/// <param name="sender">Object reporting this change event.</param>
		/// <param name="e">The multiple event arguments.</param>
		private void ResultsLogChanged(object sender, MultipleEventArgs e)
		{
			// The transaction is held on the log for the whole scan of the event arguments.
			using (var transaction = Transaction.On(this.ResultsDoc.ResultsLog))
			{
				bool raiseRowChange = false;

				// For PDE, all changes come from post-exp, which only means
				// an add for the results log.  Therefore, assume the column
				// number and column names remain the same.

				for (int i = 0; i < e.Count; i++)
				{
					// Any single added entry is enough to trigger one refresh, and the other
					// changes in the batch are not examined.
					if (e[i] is CalroVex.CommonComponents.ResultsHandler.ResultsLog.ResultsLogItemAddedEventArgs)
					{
						raiseRowChange = true;
						break;
					}
				}

				// Apply the global number of rows changed event that will
				// force an update to all data records for the current page.

				if (raiseRowChange)
				{
					// This reaches OnViewPropertyChanged, which clamps the row bounds.
					RaisePropertyChanged("RowCount");
				}
			}
		}

		/// <summary>
		/// Disconnects the event handler for changes to the results log.
		/// </summary>
		private void DisconnectResultsLog()
		{
			// A new delegate over the same method is still removed, because delegates compare by
			// target and method.
			this.ResultsDoc.ResultsLog.Events.OnChanged -= new System.EventHandler<MultipleEventArgs>(ResultsLogChanged);
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing,
		/// releasing, or resetting unmanaged resources.
		/// </summary>
		public override void Dispose()
		{
			// The handler is removed before base disposal, so no log event reaches a disposed
			// adapter.
			DisconnectResultsLog();

			base.Dispose();
		}
	}
}
