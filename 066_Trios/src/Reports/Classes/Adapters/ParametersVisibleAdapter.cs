namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.Common.RenmeDor;
	using CalroVex.CommonComponents.General;
	using CalroVex.Utils;
	using Trios.Reports.Classes.ViewSupport;

	/// <summary>
	/// Defines an adapter class for a file details tables using a full list of IParams.
	/// </summary>
	internal class ParametersVisibleAdapter : ParametersAdapter
	{
		/// <summary>
		/// Gets or sets the <see cref="int" /> number of visible rows in the table.
		/// </summary>
		protected int NumVisibleRows { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ParametersVisibleAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="parameters">The list of parameters loaded for this table.</param>
		public ParametersVisibleAdapter(ViewInformation viewInformation, IParameterInformationList parameters)
			: base(viewInformation, parameters)
		{
			// Find the number of visible rows ...

			bool currentSectionIsVisible = true;

			// A row counts as visible when the nearest section header above it is visible. Rows
			// before any header count as visible, and a header row counts along with its own
			// section.
			NumVisibleRows = 0;
			foreach (ParameterInformation info in Parameters)
			{
				// Is this a new section?

				if (info.IsSectionHeader)
				{
					// A header both opens a new section and decides, by its own flag, whether it
					// and the rows under it are shown. For example, with headers A (visible) and B
					// (hidden), each followed by two rows, the count is 3.
					currentSectionIsVisible = info.IsVisible;
				}

				// Are we visible?

				if (currentSectionIsVisible)
				{
					// The count is fixed at construction, so a later change to a header's
					// IsVisible is not reflected in NumRows.
					NumVisibleRows++;
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="int" /> total number of rows in the table.
		/// </summary>
		public override int NumRows
		{
			get
			{
				// Only visible rows are reported, so callers must index cells with visible-row
				// numbers, not positions in Parameters.
				return NumVisibleRows;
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
			// A visible-row number is converted to its index in Parameters before the base lookup.
			// An out-of-range row gives -1, which is passed on unchanged.
			int parameterRow = FindVisibleRow(row);
			return base.Cell(parameterRow, column);
		}

		/// <summary>
		/// From the given visible row, finds the row index in the parameter array of the row.
		/// DataTables know the row index of the data, but the report iterator only supplies the
		/// visible row (0 to NumVisibleRows - 1).  The table data must count down the parameter
		/// when converting, so this method is exposed for the table data to use.
		/// </summary>
		/// <param name="visibleRow">
		/// The 0-based visible row to examine.
		/// </param>
		/// <returns>
		/// A <see cref="int"/> value representing the 0-based row index into the list of parameters.
		/// Will be -1 if the requested visible row is not visible.
		/// </returns>
		protected int FindVisibleRow(int visibleRow)
		{
			// Find the number of visible rows ...

			bool currentSectionIsVisible = true;

			// A local running counter holds the number of visible rows seen so far, so
			// NumVisibleRows keeps the count fixed at construction.
			int visibleCount = 0;
			for (int i = 0; i < Parameters.Count; i++)
			{
				ParameterInformation info = Parameters[i];

				// Is this a new section?

				if (info.IsSectionHeader)
				{
					currentSectionIsVisible = info.IsVisible;
				}

				// Are we visible?

				if (currentSectionIsVisible)
				{
					// The match is tested before the counter is incremented, so visible row 0 maps
					// to the first visible parameter.
					if (visibleCount == visibleRow)
					{
						return i;
					}

					visibleCount++;
				}
			}

			// The requested row is at or beyond the number of visible rows, or it is negative.
			return -1;
		}
	}
}
