/*
 * Computes log-scale X and Y shift factors that lay the curves of a set of zones over one master
 * curve, which starts from a reference zone named in the TTS zone's scalars. The constructor runs
 * Shift at once. Shift orders the zones by a shift variable, builds X/Y matrices with each zone's
 * stored shifts applied, converts them with Log10Columns, and then fits each curve in turn,
 * working outward from the reference and growing the master as it goes. ShiftCurve fits and merges
 * one curve. GetBestXYShift searches a Y offset around repeated GetBestXShift calls, and
 * GetBestXShift bisects an X offset using Crunch as the error measure.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.TTS
{
	public class TTSShift
	{
		private readonly TTSHelper _ttsHelper;
		private double[] _xShiftFactors;
		private double[] _yShiftFactors;
		private readonly List<IResultsZone> _zones;
		private readonly IResultsZone _ttsZone;
		private readonly Guid _selectedYVariable;
		/// <summary>
		/// Used in Crunch to decide whether only the selected Y column, or every Y column, counts
		/// toward the error.
		/// </summary>
		private readonly TTSAutoShiftYVariableSelection _autoShiftYBehaviour;
		/// <summary>
		/// XOnly fits only an X shift; any other value also fits a Y shift for each curve.
		/// </summary>
		private readonly TTSShiftType _shiftType;
		/// <summary>
		/// Holds one rule per Y variable, in the same order as the Y variable ids; it is read by
		/// index column-1 whenever a Y column's offset is computed.
		/// </summary>
		private List<TTSYShiftRule> _shiftRules;
		/// <summary>
		/// Maps each shifted zone's id to its row in the TTS zone matrix, which is where that
		/// zone's shift variable value and stored shift factors are read.
		/// </summary>
		private Dictionary<Guid, int> _zoneIdToShiftZonePointNumber;
		/// <summary>
		/// Number of Y variables; each fitting matrix has this many columns plus one for X.
		/// </summary>
		private int _yCount;

		/// <summary>
		/// Null until a fit runs, and still null if the reference zone is not among the zones or
		/// has fewer than three rows; it is indexed like the zones list passed to the constructor.
		/// </summary>
		public double[] XShiftFactors
		{
			get { return _xShiftFactors; }
		}

		public double[] YShiftFactors
		{
			get { return _yShiftFactors; }
		}

		/// <summary>
		/// All work happens during construction; every zone must have a row in the TTS zone matrix
		/// keyed by ShiftedZoneId, or the dictionary lookup in Shift throws.
		/// </summary>
		public TTSShift(List<IResultsZone> zones, IResultsZone ttsZone, Guid selectedYVariable,
		                TTSAutoShiftYVariableSelection autoShiftYBehaviour, TTSShiftType shiftType, TTSHelper ttsHelper)
		{
			_zones = zones;
			_ttsZone = ttsZone;
			_selectedYVariable = selectedYVariable;
			_autoShiftYBehaviour = autoShiftYBehaviour;
			_shiftType = shiftType;
			_ttsHelper = ttsHelper;
			Shift();
		}

		private void Shift()
		{
			//extract info from the TTS zone
			_yCount = _ttsZone.ScalarPool[ScalarIds.TTSYVariables].Count;
			_zoneIdToShiftZonePointNumber = new Dictionary<Guid, int>();
			int zoneCount = _ttsZone.Matrix.PointCount;

			for (int zoneIndex = 0; zoneIndex < zoneCount; zoneIndex++)
			{
				// Dictionary.Add throws if two rows share the same ShiftedZoneId.
				_zoneIdToShiftZonePointNumber.Add(_ttsZone.Matrix.GetGuid(VariableConstants.ShiftedZoneId, zoneIndex), zoneIndex);
			}

			_shiftRules = new List<TTSYShiftRule>();

			for (int index = 0; index < _yCount; index++)
			{
				// Rules are stored as integers in the scalar pool and cast back to the enum.
				_shiftRules.Add((TTSYShiftRule) _ttsZone.ScalarPool[ScalarIds.TTSYShiftRules].GetInt(index));
			}

			Guid tempZoneId = _ttsZone.ScalarPool[ScalarIds.TTSReferenceZone].GetGuid();
			Guid shiftVariableId = _ttsZone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid();
			Guid xVariableId = _ttsZone.ScalarPool[ScalarIds.TTSXVariable].GetGuid();
			var yVariableIds = new Guid[_yCount];
			// Stays -1 when the selected variable is not one of the TTS Y variables.
			int selectedYIndex = -1;

			for (int yIndex = 0; yIndex < _yCount; yIndex++)
			{
				yVariableIds[yIndex] = _ttsZone.ScalarPool[ScalarIds.TTSYVariables].GetGuid(yIndex);

				if (yVariableIds[yIndex] == _selectedYVariable)
				{
					selectedYIndex = yIndex;
				}
			}

			//the zones are NOT log'd yet. The shift variables are spacings of zones, so need to sort the zones based
			//on the shift variable.
			bool shiftVariableNeedsLog = _ttsHelper.GetXShiftRule(xVariableId) == TTSXShiftRule.Negative;
			// When the X rule is Negative the values are negated, so the ascending sort below
			// orders zones from the highest original value to the lowest; the final X factors are
			// negated back.
			var shiftVariableValues = new double[_zones.Count];
			var sortedOrder = new int[_zones.Count]; //indices of zones which determine the sorting order

			for (int index = 0; index < _zones.Count; index++)
			{
				sortedOrder[index] = index;
				shiftVariableValues[index] = _ttsZone.Matrix.GetDouble(shiftVariableId,
				                                                       _zoneIdToShiftZonePointNumber[_zones[index].Id]);

				if (shiftVariableNeedsLog)
				{
					shiftVariableValues[index] = -shiftVariableValues[index];
				}
			}

			// Sorts the values and reorders sortedOrder to match, so sortedOrder[k] is the
			// original index of the k-th zone; for example, values {5, 1, 3} give sortedOrder {1,
			// 2, 0}.
			Array.Sort(shiftVariableValues, sortedOrder);

			var zoneMatrices = new TAMatrix[_zones.Count];
			int tempZoneIndex = -1;
			//for shifting nothing interesting - we just shift every curve, so we keep a list
			//simply saying which index of the Shift zone matrices contain nothing interesting
			//(for example data from TTSStatic zones)
			//We will exclude them while shifting but keep them in place and restore them!
			var nothingInterestingMatrices = new List<int>();

			//The zone matrices are built in the order of the shift variable; the resulting shift factors
			//are mapped back to the original zone order at the end.
			for (int sortedIndex = 0; sortedIndex < _zones.Count; sortedIndex++)
			{
				IResultsZone zone = _zones[sortedOrder[sortedIndex]];

				// Records where the reference zone falls in sorted order; fitting spreads outward
				// from this position.
				if (zone.Id == tempZoneId)
				{
					tempZoneIndex = sortedIndex;
				}

				int zonePointNumber = _zoneIdToShiftZonePointNumber[zone.Id];

				// Column 0 holds X, and columns 1..yCount hold the Y variables in yVariableIds
				// order.
				var matrix = new TAMatrix(zone.Matrix.PointCount, _yCount + 1);
				var zoneXShiftFactor = _ttsZone.Matrix.GetDouble(VariableConstants.XShift, zonePointNumber);
				var zoneTotalYShiftFactor = _ttsZone.Matrix.GetDouble(VariableConstants.YShiftTotal, zonePointNumber);

				var hasSomethingInteresting = new bool[_yCount];

				for (int pointIndex = 0; pointIndex < matrix.RowCount; pointIndex++)
				{
					// X is scaled by 10^XShift stored for this zone; for example, an XShift of 2
					// turns 0.5 into 50.
					matrix[pointIndex, 0] = zone.Matrix.GetDouble(xVariableId, pointIndex)*Math.Pow(10, zoneXShiftFactor);

					for (int yIndex = 0; yIndex < _yCount; yIndex++)
					{
						double value = zone.Matrix.GetDouble(yVariableIds[yIndex], pointIndex);

						// A zone counts as having data for a variable if any of its points is
						// non-zero there.
						if (value != 0)
						{
							hasSomethingInteresting[yIndex] = true;
						}

						// Each Y is scaled by a power of ten that the helper derives from the
						// zone's X shift and total Y shift, according to that variable's rule.
						matrix[pointIndex, 1 + yIndex] = value* Math.Pow(10, _ttsHelper.GetYShiftFactorForRule(
						                                                      	zoneXShiftFactor, zoneTotalYShiftFactor,
						                                                      	_shiftRules[yIndex]));
					}
				}

				//need to remove the first row if it is zero - a zone from a zero-crossing experiment will have a zero row at the first
				//point to make the PointCount the right number.
				//must do this before the log.
				double xValue = matrix[0, 0];

				// Only row 0 is checked, and it is checked before sorting, because a zero X has no
				// finite logarithm.
				if (xValue.IsZeroish())
				{
					matrix.RemoveRow(0);
				}

				// Becomes true once any Y variable had a non-zero value; zones where it stays
				// false remain in zoneMatrices but are skipped during fitting and keep zero shift
				// factors.
				var containsNothingInterestingValues = false;

				for (int index = 0; index < _yCount; index++)
				{
					if (hasSomethingInteresting[index])
					{
						containsNothingInterestingValues = true;
					}
				}

				if (!containsNothingInterestingValues)
				{
					nothingInterestingMatrices.Add(sortedIndex);
				}

				// Sorting by X lets the fit read the first, second, second-to-last and last rows
				// as bounds.
				matrix.Sort(0);

				// From here on, shifts are additive: ShiftCurve and Crunch add offsets to columns
				// instead of multiplying.
				matrix.Log10Columns();
				zoneMatrices[sortedIndex] = matrix;
			}

			//now algorithm is...
			//	For each curve in order away from temp curve - shift it to optimally match the existing stuff
			if (tempZoneIndex != -1 && zoneMatrices[tempZoneIndex].RowCount >= 3)
			{
				// The master curve starts as a copy of the reference zone's matrix and grows as
				// each fitted curve is merged into it, so the reference itself keeps zero shifts.
				var masterCurve = new TAMatrix();
				masterCurve.CopyFrom(zoneMatrices[tempZoneIndex]);

				// These four X bounds set the brackets for GetBestXShift and are refreshed by
				// ShiftCurve after every merge.
				double masterCurveMin = masterCurve[0, 0];
				double masterCurveMinButOne = masterCurve[1, 0];
				double masterCurveMaxButOne = masterCurve[masterCurve.RowCount - 2, 0];
				double masterCurveMax = masterCurve[masterCurve.RowCount - 1, 0];

				var xShiftFactorArray = new double[_zones.Count];
				var yShiftFactorArray = new double[_zones.Count];
				xShiftFactorArray[tempZoneIndex] = 0;
				yShiftFactorArray[tempZoneIndex] = 0;
				// The last non-zero X shift is passed on as the starting guess, so each curve's
				// search begins from its inner neighbour's result.
				double lastXShiftFactor = 0;

				// Curves below the reference in sorted order are fitted first, nearest first, then
				// the curves above it; each fit compares against a master that already holds every
				// curve fitted before it.
				for (int zoneIndex = tempZoneIndex - 1; zoneIndex >= 0; zoneIndex--)
				{
					if (!nothingInterestingMatrices.Contains(zoneIndex))
					{
						double yShiftFactor;
						xShiftFactorArray[zoneIndex] = ShiftCurve(masterCurve, zoneMatrices[zoneIndex], ref masterCurveMin,
						                                          ref masterCurveMinButOne, ref masterCurveMax, ref masterCurveMaxButOne,
						                                          lastXShiftFactor, selectedYIndex, out yShiftFactor);
						yShiftFactorArray[zoneIndex] = yShiftFactor;

						if (xShiftFactorArray[zoneIndex] != 0)
						{
							lastXShiftFactor = xShiftFactorArray[zoneIndex];
						}
					}
				}

				// Resetting the guess makes the upper side start from zero rather than from the
				// last lower-side result.
				lastXShiftFactor = 0;

				for (int zoneIndex = tempZoneIndex + 1; zoneIndex < _zones.Count; zoneIndex++)
				{
					if (!nothingInterestingMatrices.Contains(zoneIndex))
					{
						double yShiftFactor;
						xShiftFactorArray[zoneIndex] = ShiftCurve(masterCurve, zoneMatrices[zoneIndex], ref masterCurveMin,
						                                          ref masterCurveMinButOne, ref masterCurveMax, ref masterCurveMaxButOne,
						                                          lastXShiftFactor, selectedYIndex, out yShiftFactor);
						yShiftFactorArray[zoneIndex] = yShiftFactor;

						if (xShiftFactorArray[zoneIndex] != 0)
						{
							lastXShiftFactor = xShiftFactorArray[zoneIndex];
						}
					}
				}

				//need to invert sorted order (originally from the one we used to create the zoneMatrices in the first place!)
				_xShiftFactors = new double[_zones.Count];
				_yShiftFactors = new double[_zones.Count];

				// sortedOrder maps each sorted position back to the caller's zone index; only the
				// X factor needs to be negated back.
				for (int sortedIndex = 0; sortedIndex < _zones.Count; sortedIndex++)
				{
					_xShiftFactors[sortedOrder[sortedIndex]] = shiftVariableNeedsLog
					                                           	? -xShiftFactorArray[sortedIndex]
					                                           	: xShiftFactorArray[sortedIndex];
					_yShiftFactors[sortedOrder[sortedIndex]] = yShiftFactorArray[sortedIndex];
				}
			}
		}

		/// <summary>
		/// Finds the best log X shift (and a log Y shift when the type is not XOnly) for one curve
		/// against the master. It then appends the shifted rows to the master, re-sorts the master
		/// by X and updates the four bound references. Curves with fewer than two rows are merged
		/// unshifted. The X shift is returned; the Y shift comes out through logYShiftFactor and is
		/// 0 for XOnly.
		/// </summary>
		private double ShiftCurve(TAMatrix masterCurve, TAMatrix curve, ref double masterCurveMin,
		                          ref double masterCurveMinButOne, ref double masterCurveMax, ref double masterCurveMaxButOne,
		                          double guessLogShiftFactor, int yShiftIndex, out double logYShiftFactor)
		{
			//	Take the curve
			//	Move the curve around laterally until we achieve the best match between it and the master curve
			//	Add the curve to the master curve to form a new master curve
			//	Repeat with next curve

			logYShiftFactor = 0;
			double bestShift;

			switch (curve.RowCount)
			{
					//no shifting for curves with no points or a single point!
				case 0:
				case 1:

					bestShift = 0;
					break;

				default:

					if (_shiftType == TTSShiftType.XOnly)
					{
						double bestError;
						bestShift = GetBestXShift(masterCurve, curve, masterCurveMin, masterCurveMinButOne, masterCurveMax,
						                          masterCurveMaxButOne, guessLogShiftFactor, yShiftIndex, 0, out bestError);
					}
					else
					{
						bestShift = GetBestXYShift(masterCurve, curve, ref masterCurveMin, ref masterCurveMinButOne,
						                           ref masterCurveMax, ref masterCurveMaxButOne, guessLogShiftFactor, yShiftIndex,
						                           out logYShiftFactor);
					}

					break;
			}

			int curveRows = curve.RowCount;
			int masterCurveRows = masterCurve.RowCount;

			// Grows the master in place; the new rows are filled in below the existing ones.
			masterCurve.RowCount = masterCurveRows + curveRows;

			for (int row = 0; row < curveRows; row++)
			{
				masterCurve[masterCurveRows + row, 0] = curve[row, 0] + bestShift;

				for (int column = 1; column < masterCurve.ColumnCount; column++)
				{
					// Each Y column gets the offset that the helper derives from the chosen X and
					// Y shifts under that column's rule, which is the same offset Crunch applied
					// when scoring the shift.
					masterCurve[masterCurveRows + row, column] = curve[row, column] + _ttsHelper
					                                                                  	.GetYShiftFactorForRule(bestShift,
					                                                                  	                        logYShiftFactor,
					                                                                  	                        _shiftRules[
					                                                                  	                        	column - 1]);
				}
			}

			masterCurve.Sort(0);

			// The master has at least three rows here, so rows 1 and RowCount-2 are in range.
			masterCurveMinButOne = masterCurve[1, 0];
			masterCurveMin = masterCurve[0, 0];
			masterCurveMax = masterCurve[masterCurve.RowCount - 1, 0];
			masterCurveMaxButOne = masterCurve[masterCurve.RowCount - 2, 0];

			return bestShift;
		}

		/// <summary>
		/// Bisects for the X offset with the lowest Crunch error over two brackets: from the guess
		/// up to placing the curve at the master's upper end, and from placing it at the master's
		/// lower end up to the guess. Each bracket is halved 12 times, which narrows it by a factor
		/// of 4096. The left end of the bracket with the lower left-end error is returned, and that
		/// error comes out through error. The curve needs at least two rows.
		/// </summary>
		private double GetBestXShift(TAMatrix masterCurve, TAMatrix curve, double masterCurveMin,
		                             double masterCurveMinButOne, double masterCurveMax,
		                             double masterCurveMaxButOne, double guessLogShiftFactor, int yShiftIndex,
		                             double logYShiftFactor, out double error)
		{
			error = double.PositiveInfinity;
			double bestShiftValue = 0.0f;
			double thisCurveMinButOne = curve[1, 0];
			double thisCurveMin = curve[0, 0];

			double thisCurveMax = curve[curve.RowCount - 1, 0];
			double thisCurveMaxButOne = curve[curve.RowCount - 2, 0];

			//it could be close either to the master curve's left side or right side - try them both!
			for (int i = 0; i < 2; i++)
			{
				double leftShift;
				double rightShift;
				double leftShiftError;
				double rightShiftError;

				if (i == 0)
				{
					leftShift = guessLogShiftFactor;
					// Aligns the curve's second point with the master's second-to-last; for
					// example, a master value of 3.0 and a curve value of 1.5 give a shift of 1.5.
					rightShift = masterCurveMaxButOne - thisCurveMinButOne;
					leftShiftError = Crunch(masterCurve, curve, masterCurveMin, masterCurveMax, thisCurveMin, thisCurveMax,
					                        leftShift, logYShiftFactor, yShiftIndex);
					rightShiftError = Crunch(masterCurve, curve, masterCurveMin, masterCurveMax, thisCurveMin, thisCurveMax,
					                         rightShift, logYShiftFactor, yShiftIndex);
				}
				else
				{
					leftShift = masterCurveMinButOne - thisCurveMaxButOne;
					rightShift = guessLogShiftFactor;
					leftShiftError = Crunch(masterCurve, curve, masterCurveMin, masterCurveMax, thisCurveMin, thisCurveMax,
					                        leftShift, logYShiftFactor, yShiftIndex);
					rightShiftError = Crunch(masterCurve, curve, masterCurveMin, masterCurveMax, thisCurveMin, thisCurveMax,
					                         rightShift, logYShiftFactor, yShiftIndex);
				}

				// When both ends score infinity (no usable overlap), the bracket is not refined
				// and its left end stays as set.
				if (!double.IsPositiveInfinity(rightShiftError) || !double.IsPositiveInfinity(leftShiftError))
				{
					for (int j = 0; j < 12; j++)
					{
						// The end with the larger error moves to the midpoint; on a tie, the left
						// end moves.
						if (leftShiftError < rightShiftError)
						{
							rightShift = (leftShift + rightShift) / 2.0f;
							rightShiftError = Crunch(masterCurve, curve, masterCurveMin, masterCurveMax, thisCurveMin, thisCurveMax,
							                         rightShift, logYShiftFactor, yShiftIndex);
						}
						else
						{
							leftShift = (leftShift + rightShift) / 2.0f;
							leftShiftError = Crunch(masterCurve, curve, masterCurveMin, masterCurveMax, thisCurveMin, thisCurveMax,
							                        leftShift, logYShiftFactor, yShiftIndex);
						}
					}
				}

				// The first bracket's result is always taken; the second replaces it only when its
				// error is strictly smaller.
				if (i == 0 || (i == 1 && leftShiftError < error))
				{
					error = leftShiftError;
					bestShiftValue = leftShift;
				}
			}

			return bestShiftValue;
		}

		/// <summary>
		/// Bisects the log Y offset over [0, 2] and then [-2, 0], running a full GetBestXShift for
		/// every candidate; 10 halvings leave a bracket 2/1024 wide. The lower-Y end with the
		/// smaller error wins: its Y offset goes to logYShiftFactor and its X shift is returned.
		/// The ref bounds are only read here.
		/// </summary>
		private double GetBestXYShift(TAMatrix masterCurve, TAMatrix curve, ref double masterCurveMin,
		                              ref double masterCurveMinButOne, ref double masterCurveMax, ref double masterCurveMaxButOne,
		                              double guessLogShiftFactor, int yShiftIndex, out double logYShiftFactor)
		{
			double bestError = double.PositiveInfinity;
			double bestXShiftValue = 0.0f;
			logYShiftFactor = 0.0f;

			for (int i = 0; i < 2; i++)
			{
				double lowYShift;
				double highYShift;
				double lowYShiftError;
				double highYShiftError;
				double lowXShift;

				if (i == 0)
				{
					lowYShift = 0.0f;
					highYShift = +2.0f;
				}
				else
				{
					lowYShift = -2.0f;
					highYShift = 0.0f;
				}

				lowXShift = GetBestXShift(masterCurve, curve, masterCurveMin, masterCurveMinButOne, masterCurveMax,
				                          masterCurveMaxButOne, guessLogShiftFactor, yShiftIndex, lowYShift, out lowYShiftError);
				// Only the error matters at the high end; the X shift found there is discarded.
				GetBestXShift(masterCurve, curve, masterCurveMin, masterCurveMinButOne, masterCurveMax, masterCurveMaxButOne,
				              guessLogShiftFactor, yShiftIndex, highYShift, out highYShiftError);

				for (int j = 0; j < 10; j++)
				{
					if (lowYShiftError < highYShiftError)
					{
						highYShift = (lowYShift + highYShift) / 2.0f;
						GetBestXShift(masterCurve, curve, masterCurveMin, masterCurveMinButOne, masterCurveMax, masterCurveMaxButOne,
						              guessLogShiftFactor, yShiftIndex, highYShift, out highYShiftError);
					}
					else
					{
						lowYShift = (lowYShift + highYShift) / 2.0f;
						lowXShift = GetBestXShift(masterCurve, curve, masterCurveMin, masterCurveMinButOne, masterCurveMax,
						                          masterCurveMaxButOne, guessLogShiftFactor, yShiftIndex, lowYShift,
						                          out lowYShiftError);
					}
				}

				if (i == 0 || (i == 1 && lowYShiftError < bestError))
				{
					bestError = lowYShiftError;
					logYShiftFactor = lowYShift;
					bestXShiftValue = lowXShift;
				}
			}

			return bestXShiftValue;
		}

		/// <summary>
		/// Scores one candidate shift as the mean squared vertical gap between the master and the
		/// shifted curve over their common X range. The curve is linearly interpolated at each
		/// master X, and the squared gaps are summed over the Y columns in scope, then divided by
		/// the master's point count. Returns positive infinity when the ranges don't overlap or
		/// either side has fewer than two points in the overlap.
		/// </summary>
		private double Crunch(TAMatrix masterCurve, TAMatrix curve, double masterCurveMin, double masterCurveMax,
		                      double thisCurveMin, double thisCurveMax, double logShiftFactor,
		                      double logYShiftFactor, int yShiftIndex)
		{
			double error = double.PositiveInfinity;
			bool notShifted = (logShiftFactor == 0);

			double foldedthisCurveMin = notShifted ? thisCurveMin : thisCurveMin + logShiftFactor;
			double foldedthisCurveMax = notShifted ? thisCurveMax : thisCurveMax + logShiftFactor;
			// For example, a curve spanning 0..2 shifted by 1 spans 1..3; against a master
			// spanning 0..2.5, the common range is 1..2.5.
			double commonMin = Math.Max(foldedthisCurveMin, masterCurveMin);
			double commonMax = Math.Min(foldedthisCurveMax, masterCurveMax);

			if (commonMin < commonMax)
			{
				var foldedCurve = new TAMatrix();
				foldedCurve.CopyFrom(curve);

				//apply the shift to a copy of the curve before limiting it to the common range
				if (logShiftFactor != 0)
				{
					foldedCurve.AddToColumn(0, logShiftFactor);
				}

				for (int columnIndex = 1; columnIndex < foldedCurve.ColumnCount; columnIndex++)
				{
					//get the shift factor to apply based on the logshiftfactor, the logyshiftfactor, which variable (column) this is
					//and which rule applies to this variable
					foldedCurve.AddToColumn(columnIndex, _ttsHelper.GetYShiftFactorForRule(logShiftFactor, logYShiftFactor,
					                                                                       _shiftRules[columnIndex - 1]));
				}

				//now actually apply limits to both...
				var foldedMasterCurve = new TAMatrix();
				foldedMasterCurve.CopyFrom(masterCurve);

				foldedCurve.ApplyLimits(0, commonMin, commonMax);
				foldedMasterCurve.ApplyLimits(0, commonMin, commonMax);

				int curveRowCount = foldedCurve.RowCount;
				int masterCurveRowCount = foldedMasterCurve.RowCount;

				if (curveRowCount >= 2 && masterCurveRowCount >= 2)
				{
					//index of point in this curve which is immediately under the point in masterCurve (by X-value)
					var indexUnderMasterCurve = new int[masterCurveRowCount];

					int counter = 0;

					for (int masterCurveIndex = 0; masterCurveIndex < masterCurveRowCount; masterCurveIndex++)
					{
						double masterCurveX = foldedMasterCurve[masterCurveIndex, 0];

						// Both matrices are sorted by X, so a single forward pass is enough;
						// counter stops at RowCount-2, so counter+1 is always a valid row.
						while (foldedCurve[counter + 1, 0] < masterCurveX && counter < curveRowCount - 2)
						{
							counter++;
						}

						indexUnderMasterCurve[masterCurveIndex] = counter;
					}

					double errorSum = 0;
					// SelectedOnly scores only the selected Y column; otherwise every Y column
					// adds to the error.
					bool selectedOnly = _autoShiftYBehaviour == TTSAutoShiftYVariableSelection.SelectedOnly;
					int firstYIndex = selectedOnly ? yShiftIndex : 0;
					int lastYIndex = selectedOnly ? yShiftIndex : _yCount - 1;

					for (int masterCurveIndex = 0; masterCurveIndex < masterCurveRowCount; masterCurveIndex++)
					{
						for (int yIndex = firstYIndex; yIndex <= lastYIndex; yIndex++)
						{
							int foldedCurveIndex = indexUnderMasterCurve[masterCurveIndex];
							double x1 = foldedCurve[foldedCurveIndex, 0];
							double x2 = foldedCurve[foldedCurveIndex + 1, 0];
							double y1 = foldedCurve[foldedCurveIndex, 1 + yIndex];
							double y2 = foldedCurve[foldedCurveIndex + 1, 1 + yIndex];
							double ydx = y2 - y1;
							double xdx = x2 - x1;

							double newY;
							// When two curve points share an X, their mean is used instead of
							// dividing by zero.
							if (xdx == 0)
							{
								newY = (y1 + y2)/2;
							}
							else
							{
								double masterCurveX = foldedMasterCurve[masterCurveIndex, 0];
								// For example, x1 0.8, y1 2, x2 1.2 and y2 4 at master X 1.0 give
								// 2 + 0.2*2/0.4 = 3.
								newY = y1 + ((masterCurveX - x1)*ydx/xdx);
							}

							double masterCurveY = foldedMasterCurve[masterCurveIndex, 1 + yIndex];
							double pointError = Math.Abs(newY - masterCurveY);
							double errorsquared = pointError*pointError;
							errorSum = errorSum + errorsquared;
						}
					}

					// The sum is divided by the number of master points only, not also by the
					// number of Y columns.
					error = errorSum/masterCurveRowCount;
				}
			}

			return error;
		}
	}
}
