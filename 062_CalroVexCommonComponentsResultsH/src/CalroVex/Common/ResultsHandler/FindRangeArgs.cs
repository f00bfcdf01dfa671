/*
 * Holds the settings for a range search: log and absolute scale flags for the main axis and for
 * the other axis, per-item display flags, and callbacks that convert values for display, report
 * whether invalid points are hidden and flag infinite values.
 */
using System;
namespace CalroVex.Common.ResultsHandler
{
	public class FindRangeArgs
	{
		public bool ignoreHidden
		{
			get;
			set;
		}
		public bool isLogScale
		{
			get;
			set;
		}
		public bool isAbsoluteScale
		{
			get;
			set;
		}
		public bool convertBeforeChecking
		{
			get;
			set;
		}
		public bool otherIsLogScale
		{
			get;
			set;
		}
		public bool otherIsAbsoluteScale
		{
			get;
			set;
		}

		public bool[] doDisplayFlags
		{
			get;
			set;
		}

		public Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
		{
			get;
			set;
		}

		public Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
		{
			get;
			set;
		}

		public Func<bool> hideInvalidPoints
		{
			get;
			set;
		}

		public Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
		{
			get;
			set;
		}
	}
}
