/*
 * Removes points from a results zone by testing one x variable against optional lower and upper
 * limits. It deletes either the points inside the range or all points outside it. Trim opens a
 * transaction on the zone, collects the points to delete as runs of consecutive indices, then
 * deletes each run. A limit whose use flag is false leaves that side unbounded.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.Analysis
{
	public class AnalysisTrim
	{
		private readonly AnalysisTrimForm.TrimType _trimType;
		private readonly Guid _xVariable;
		private readonly double _lowerLimit;
		private readonly double _upperLimit;
		private readonly bool _useLowerLimit;
		private readonly bool _useUpperLimit;

		public AnalysisTrim(AnalysisTrimForm.TrimType trimType, Guid xVariable, bool useLowerLimit, double lowerLimit, bool useUpperLimit, double upperLimit)
		{
			_trimType = trimType;
			_xVariable = xVariable;
			_lowerLimit = lowerLimit;
			_upperLimit = upperLimit;
			_useLowerLimit = useLowerLimit;
			_useUpperLimit = useUpperLimit;
		}

		public void Trim(IResultsZone step)
		{
			using (var t = Transaction.On(step))
			{
				var ranges = GetPointsToRemove(step);
				RemovePoints(step, ranges);
			}
		}

		private List<PointRange> GetPointsToRemove(IResultsZone step)
		{
			var pointCount = step.Matrix.PointCount;
			var ranges = new List<PointRange>();
			var range = new PointRange();
			bool first = true;
			var values = step.Matrix.GetDoubles(step.Matrix.GetVariableIndex(_xVariable), 0, pointCount, true);
			for (var i = 0; i < pointCount; ++i)
			{
				var value = values[i];
				// Both bounds are inclusive, so with limits 2..5 a value of 5 is in range. With
				// both flags false every point counts as in range.
				bool inRange = (value >= _lowerLimit || !_useLowerLimit) && (value <= _upperLimit || !_useUpperLimit);
				if (inRange && _trimType == AnalysisTrimForm.TrimType.TrimRange ||
					!inRange && _trimType == AnalysisTrimForm.TrimType.TrimAllButRange)
				{
					// Extends the current run when this index directly follows its end. For
					// example, matches at 3, 4, 5 and 8 form two runs, one starting at 3 and one
					// at 8.
					if (first == false && i == range.End + 1)
					{
						++range.End;
					}
					else
					{
						if (first == false) { ranges.Add(range); }
						range = new PointRange(i, 1);
						first = false;
					}
				}
			}
			// Stores the last open run, because the loop only adds a run when a gap starts a new
			// one.
			if (first == false)
			{
				ranges.Add(range);
			}
			return ranges;
		}

		private void RemovePoints(IResultsZone step, List<PointRange> ranges)
		{
			// Deletes runs from last to first so that removing one run does not shift the start
			// indices of the runs still to be removed.
			for (var i = ranges.Count - 1; i >= 0; --i)
			{
				step.Matrix.RemovePoint(ranges[i].Start, ranges[i].Count);
			}
		}
	}
}
