/*
 * Aligns the y curves of several results zones to a base zone by adding a straight-line correction
 * in x to each other zone. Go locks every zone in a transaction and finds a low and a high x
 * anchor, with the base zone's y at each. Then, for each non-base zone with points, it measures
 * the y differences at the two anchors and adds the resulting correction to every point whose x
 * and y are both defined. Anchors come from two given base-zone point indices, or, when either
 * index is -1, from the x span that all zones share.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
	public class AutoShiftRotate
	{
		readonly List<IResultsZone> _zones;
		readonly IResultsZone _baseZone;
		readonly Guid _yVariable, _xVariable;
		double _xLow, _xHigh, _yLow, _yHigh;
		int _startPoint, _endPoint;

		public AutoShiftRotate(List<IResultsZone> zones, IResultsZone baseZone, Guid yVariable, Guid xVariable, int startPoint, int endPoint)
		{
			_zones = zones;
			_baseZone = baseZone;
			_yVariable = yVariable;
			_xVariable = xVariable;
			_startPoint = startPoint;
			_endPoint = endPoint;
		}

		public bool Go()
		{
			// If any zone fails to start a transaction, StartTransactions has already ended the
			// earlier ones, and Go returns false without shifting anything.
			bool success = StartTransactions();
			if (success)
			{
				try
				{
					success = FindEndPoints();
					if (success)
					{
						for (int i = 0; i < _zones.Count; ++i)
						{
							if (ReferenceEquals(_zones[i], _baseZone) == false)
							{
								if (_zones[i].Matrix.PointCount > 0)
								{
									Shift(_zones[i]);
								}
							}
						}
					}
				}
				finally
				{
					// Ends every zone's transaction even when finding anchors or shifting throws.
					EndTransactions();
				}
			}
			return success;
		}

		private bool StartTransactions()
		{
			bool success = true;
			for (int i = 0; i < _zones.Count & success; ++i)
			{
				// A return of -1 marks failure; the zones started before index i are then ended in
				// reverse order so that none stays open.
				if (_zones[i].StartTransaction(false, 50) == -1)
				{
					int j = i - 1;
					for (; j >= 0; --j)
					{
						_zones[j].EndTransaction();
					}
					success = false;
				}
			}
			return success;
		}

		private void EndTransactions()
		{
			foreach (var zone in _zones)
			{
				zone.EndTransaction();
			}
		}

		private bool FindEndPoints()
		{
			bool isOk = true;
			foreach (var zone in _zones)
			{
				if (zone.Matrix.ContainsVariables(new List<Guid> { _xVariable, _yVariable }) == false)
				{
					// Every zone, the base zone included, must hold both variables, or nothing is
					// shifted.
					return false;
				}
			}
			if (_startPoint != -1 && _endPoint != -1)
			{
				_xLow = _baseZone.Matrix.GetDouble(_xVariable, _startPoint);
				_xHigh = _baseZone.Matrix.GetDouble(_xVariable, _endPoint);
				_yLow = _baseZone.Matrix.GetDouble(_yVariable, _startPoint);
				_yHigh = _baseZone.Matrix.GetDouble(_yVariable, _endPoint);
				// Swaps both pairs together so that each y stays with its own x when the higher x
				// was given as the start point.
				if (_xLow > _xHigh)
				{
					var tmp = _xLow;
					var tmp1 = _yLow;
					_xLow = _xHigh;
					_yLow = _yHigh;
					_xHigh = tmp;
					_yHigh = tmp1;
				}
			}
			else
			{
				foreach (var zone in _zones)
				{
					if (zone.Matrix.PointCount > 0)
					{
						double xFirst, xLast, yFirst, yLast;
						int i = 0;
						// Skips leading rows with NaN in x or y. A zone with no fully defined row
						// makes the whole search fail.
						do
						{
							xFirst = zone.Matrix.GetDouble(_xVariable, i);
							yFirst = zone.Matrix.GetDouble(_yVariable, i);
							++i;
							if (i == zone.Matrix.PointCount && (double.IsNaN(xFirst) || double.IsNaN(yFirst))) { return false; }
						} while (double.IsNaN(xFirst) || double.IsNaN(yFirst));
						i = zone.Matrix.PointCount - 1;
						do
						{
							xLast = zone.Matrix.GetDouble(_xVariable, i);
							yLast = zone.Matrix.GetDouble(_yVariable, i);
							--i;
							if (i == -1 && (double.IsNaN(xLast) || double.IsNaN(yLast))) { return false; }
						} while (double.IsNaN(xLast) || double.IsNaN(yLast));

						if (xFirst > xLast)
						{
							var tmp = xFirst;
							xFirst = xLast;
							xLast = tmp;
						}
						// isOk marks the first zone that has points; each later zone narrows the
						// range to the overlap, so spans 0..100 and 20..120 give 20..100.
						if (isOk)
						{
							_xLow = xFirst;
							_xHigh = xLast;
							isOk = false;
						}
						else
						{
							if (xFirst > _xLow) { _xLow = xFirst; }
							if (xLast < _xHigh) { _xHigh = xLast; }
						}
					}
				}
				// Base-zone y at each anchor comes from linear interpolation of y against x.
				var m = new TAMatrix(_baseZone.Matrix, _xVariable, _yVariable);
				_yLow = m.LinearInterpolate(0, 1, _xLow);
				_yHigh = m.LinearInterpolate(0, 1, _xHigh);
			}
			return true;
		}

		private void Shift(IResultsZone zone)
		{
			var m = new TAMatrix(zone.Matrix, _xVariable, _yVariable);
			var ybl = m.LinearInterpolate(0, 1, _xLow);
			var ybh = m.LinearInterpolate(0, 1, _xHigh);
			// The two points are the correction offsets at the anchors, and GetYAt evaluates their
			// fit at each x of the zone.
			var st = new Statistics();
			st.AddPoint(_xLow, _yLow - ybl);
			st.AddPoint(_xHigh, _yHigh - ybh);
			var pointCount = zone.Matrix.PointCount;
			var xVals = zone.Matrix.GetDoubles(_xVariable, 0, pointCount);
			var yVals = zone.Matrix.GetDoubles(_yVariable, 0, pointCount);
			for (int i = 0; i < pointCount; ++i)
			{
				var x = xVals[i];
				var y = yVals[i];
				// Rows with NaN in x or y are left unchanged.
				if (!double.IsNaN(x) && !double.IsNaN(y))
				{
					var b = st.GetYAt(x);
					y += b;
					yVals[i] = y;
				}
			}
			var yi = zone.Matrix.GetVariableIndex(_yVariable);
			// Writes all corrected y values back in one call, flagged as not coming from the
			// experiment.
			zone.Matrix.SetValues(yi, 0, pointCount, yVals, FromExperiment.No);
		}
	}
}
