using System.ComponentModel;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Manages the many-to-one relationship between an axis constant and the index of a
	/// Specified Axis Information object.
	/// </summary>
	public static class AnalysisAxisFunctions
	{
		/// <summary>
		/// Number of supported Y axes
		/// </summary>
		private const int YCount = 4;

		/// <summary>
		/// Converts an index (position in the SpecifiedAxisInformation list) I to an axis code (Y1, Y2, etc.).
		/// Returns 1 (Y1) for all index values outside the range 0 to YCount - 1.
		/// </summary>
		public static int FromYIndex(int index)
		{
			// Out-of-range indexes map to Y1, for example -1 or 4 give 1, while 2 gives 3 (Y3).
			int result = 1; // Return Y1 for all values outside the range 0 to YCount - 1
			if ((index >= 0) && (index < YCount))
			{
				result = 1 + index;
			}
			return result;
		}

		/// <summary>
		/// Converts an axis code (Y1, Y2, etc.) in the range available to this class
		/// to an index (position in the SpecifiedAxisInformation list).
		/// </summary>
		public static int ToYIndex(int axis)
		{
			// Out-of-range codes, including 0 (X), map to index 0, so ToYIndex(FromYIndex(i)) only
			// round-trips for i from 0 to 3.
			int result = 0;
			if ((axis >= 1) && (axis <= YCount))
			{
				result = axis - 1;
			}
			return result;
		}

		/// <summary>
		/// Converts an axis string in the range X, Y1, Y2,... to an axis code (X, Y1, Y2, etc).
		/// Returns 0 (X) for unrecognized text.
		/// </summary>
		public static int FromString([Localizable(false)] string axisText)
		{
			// The match is exact and case-sensitive, so "y1" or " Y1" falls through to 0 (X); a
			// bare "Y" counts as Y1.
			int result = 0;
			if (axisText == "X")
			{
				result = 0;
			}
			else if (axisText == "Y" || axisText == "Y1")
			{
				result = 1;
			}
			else if (axisText == "Y2")
			{
				result = 2;
			}
			else if (axisText == "Y3")
			{
				result = 3;
			}
			else if (axisText == "Y4")
			{
				result = 4;
			}
			return result;
		}
	}
}
