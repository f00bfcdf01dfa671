/*
 * Hides and unhides data points in the results matrices behind a graph's curves, in response to
 * menu commands. TweakMenuItem decides whether each hide command is enabled, and HandleCmd sends
 * it to a handler. Each handler locks the graph and turns a selection (point indices, X-value
 * ranges or a selection rectangle) into contiguous PointRange runs. It then marks those values
 * hidden inside a Transaction on the results matrix and adds a results-log record. The "all steps"
 * variants turn the selected points into X-value ranges and apply them to every other curve's
 * matrix. The static HideAllSteps flag is shared by all instances, and the run builder
 * UpdateHiddenPoints must be fed ascending indices and then closed by UpdateLastHiddenPoints.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Forms;

using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Guardian;

using static CalroVex.Utils.MainApp;

using Trios.Properties;
using Trios.DocTabs;
using Trios.Graph;
using Trios.Dialogs;
using CalroVex.Utils;

namespace Trios.Graph
{
	/// <summary>
	/// Command consumer for one GraphTab. It reads the graph, its selection and the curves'
	/// original results matrices through the GraphTab passed to the base class.
	/// </summary>
	public class GraphShowHide : GraphCommandConsumerBase
	{
		public GraphShowHide(GraphTab graphTab) : base(graphTab){ }

		/// <summary>
		/// Runs once, before the type is first used, so every GraphTab starts from the same
		/// persisted "HideAllSteps" preference under "Graph". The cast assumes the stored setting
		/// is a bool.
		/// </summary>
		static GraphShowHide()
        {
			HideAllSteps = (bool)EuphylliaAppWrap.Instance.Prefs.GetUserSetting("Graph", "HideAllSteps", false);
        }

		/// <summary>
		/// Shared by all instances. HideEnterRange uses it to set the dialog's SingleStep option
		/// and stores the user's choice back here after OK, so the next dialog opens with that
		/// choice.
		/// </summary>
		public static bool HideAllSteps { get; set; }

		#region ICommandTarget Overrides

		/// <summary>
		/// Returns true when the command belongs to this consumer, false otherwise. Every hide
		/// command needs the analyze-data permission and HideEnabled, and all but the two rectangle
		/// commands also need the graph capability check.
		/// </summary>
		public override bool TweakMenuItem(CalroVex.Utils.MenuItemWrapper mi)
		{
			bool handled = true;

			switch (mi.MenuCmd)
			{
				case "GraphUnhideAll":
					// Unhide needs no selection, because it always covers every point of every
					// curve matrix.
					mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting) && GraphTab.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd) && HideEnabled;
					break;
				case "GraphHide":
				case "GraphHideSelectedSingleVariable":
				case "GraphHideSelectedAllVariables":
				case "GraphHideUnselectedSingleVariable":
				case "GraphHideUnselectedAllVariables":
				case "GraphHideSelectedSingleVariableAllSteps":
				case "GraphHideSelectedAllVariablesAllSteps":
				case "GraphHideUnselectedSingleVariableAllSteps":
				case "GraphHideUnselectedAllVariablesAllSteps":
					// The point-based hide commands also need a curve selection with selected
					// points, checked by AnyPointsSelected.
					mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting) && GraphTab.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd) && AnyPointsSelected() && HideEnabled;
					break;
				case "GraphHideEnterRange":
					// Entering a range needs at least one displayed X variable and at least one
					// curve. HideEnterRange reads the first displayed X variable and primes the
					// dialog from the curves.
					mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting) && GraphTab.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd) && HideEnabled
									&& GraphTab.Graph.ActiveXAxis.DisplayedVariables.Count > 0 && GraphTab.Graph.Curves.Count > 0;
					break;
				case "GraphHideSelectedRange":
				case "GraphHideUnselectedRange":
					// Rectangle commands are decided by TweakHideSelectedRange, which requires the
					// first selection item to be a selection rectangle.
					TweakHideSelectedRange(mi);
					break;
				default:
					handled = false;
					break;
			}
			return handled;
		}

		/// <summary>
		/// Runs the handler for the command. When GraphTab.Graph is null no handler runs and the
		/// method still returns true, because handled starts as true.
		/// </summary>
		public override bool HandleCmd(CalroVex.Utils.MenuItemWrapper mi)
		{
			bool handled = true;

			if (GraphTab.Graph != null)
			{
				switch (mi.MenuCmd)
				{
					case "GraphHideSelectedSingleVariable":
						// The bool argument is allSteps: false limits the change to the selected
						// curve's own matrix.
						HideSelectedSingleVariable(false);
						break;
					case "GraphHideSelectedAllVariables":
						HideSelectedAllVariables(false);
						break;
					case "GraphHideUnselectedSingleVariable":
						HideUnselectedSingleVariable(false);
						break;
					case "GraphHideUnselectedAllVariables":
						HideUnselectedAllVariables(false);
						break;
					case "GraphHideSelectedSingleVariableAllSteps":
						// The "AllSteps" commands pass true, so the selection is also applied by X
						// value to every other curve's matrix.
						HideSelectedSingleVariable(true);
						break;
					case "GraphHideSelectedAllVariablesAllSteps":
						HideSelectedAllVariables(true);
						break;
					case "GraphHideUnselectedSingleVariableAllSteps":
						HideUnselectedSingleVariable(true);
						break;
					case "GraphHideUnselectedAllVariablesAllSteps":
						HideUnselectedAllVariables(true);
						break;
					case "GraphUnhideAll":
						UnhideAll();
						break;
					case "GraphHideEnterRange":
						HideEnterRange();
						break;
					case "GraphHideSelectedRange":
						HideSelectedRange();
						break;
					case "GraphHideUnselectedRange":
						HideUnselectedRange();
						break;
					default:
						handled = false;
						break;
				}
			}
			return handled;
		}

		#endregion ICommandTarget Overrides

		/// <summary>
		/// Builds log text for X ranges, skipping invalid ones. Two valid ranges are each formatted
		/// with Resources.RangeValues, joined by the culture's list separator plus a space (", "
		/// for en-US), and followed once by the units. The whole is wrapped in
		/// ResultsLogVariableRange with the variable's name. Returns an empty string when no range
		/// is valid.
		/// </summary>
		private static string FormatXRange(IEnumerable<DoubleRange> xRanges, IVariableDisplay xVariable, IVariablePreferences preferences)
        {
			StringBuilder rangeText = new StringBuilder();
			foreach (DoubleRange xRange in xRanges)
			{
				if (xRange.Valid)
				{
					double xMin = xRange.Min;
					double xMax = xRange.Max;
					
					if (rangeText.Length > 0)
					{
						// Separator is written only before the second and later ranges, so the
						// text never starts with one.
						rangeText.Append(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						rangeText.Append(" ");
					}

					rangeText.Append(string.Format(Resources.RangeValues, xVariable.Format(xMin, preferences, null, false, 0, false), xVariable.Format(xMax, preferences, null, false, 0, false)));
				}
			}

			if (rangeText.Length > 0)
			{
				// Units are appended once after all ranges, not after each range, and only when
				// not empty.
				string xUnits = xVariable.GetCurrentUnits(preferences, null);
				if (xUnits.Length > 0)
				{
					rangeText.Append(" ");
					rangeText.Append(xUnits);
				}

				return string.Format(Resources.ResultsLogVariableRange, " - ", xVariable.GetCurrentName(preferences, "{0}", null), rangeText);
			}
			else return string.Empty;
		}

		/// <summary>
		/// Sets the hidden flag of one variable column for each run, using the run's Start and
		/// Count. All runs are changed inside one Transaction on the matrix.
		/// </summary>
		private static void HidePoints(IEnumerable<PointRange> selectedPoints, int variableIndex, ResultsMatrix resultsMatrix, bool hidden)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				foreach (PointRange pr in selectedPoints)
				{
					resultsMatrix.SetValuesHidden(variableIndex, pr.Start, pr.Count, hidden);
				}
			}
		}

		/// <summary>
		/// Returns the runs of point indices whose X value lies in any of xRanges and, when yRange
		/// is valid, whose Y value lies in yRange. The result is built by scanning the whole matrix
		/// in ascending index order.
		/// </summary>
		private static PointRangeCollection GetPointsToHide(List<DoubleRange> xRanges, int xVariableIndex, DoubleRange yRange, int yVariableIndex, ResultsMatrix resultsMatrix)
		{
			int numPoints = resultsMatrix.PointCount;
			int pointIndex = 0;

			// Variables for tracking the location of hidden samples
			int firstHidden = -1;
			int lastHidden = -1;
			PointRangeCollection hiddenPoints = new PointRangeCollection();

			while (pointIndex < numPoints)
			{
				// Reads at most 1000 points per pass. For 2500 points the passes read 1000, 1000
				// and then 500 values.
				int valuesToGet = numPoints - pointIndex > 1000 ? 1000 : numPoints - pointIndex;
				double[] xValues = resultsMatrix.GetDoubles(xVariableIndex, pointIndex, valuesToGet, true);
				double[] yValues = null;

				// An undefined yRange means an X-only filter. yValues then stays null, and the Y
				// test below passes for every point.
				if (yRange.Valid)
				{
					yValues = resultsMatrix.GetDoubles(yVariableIndex, pointIndex, valuesToGet, true);
				}

				// Loop through all the values in xValues
				for (int ii = 0; ii < xValues.Length; ii++)
                {
					foreach (DoubleRange xRange in xRanges)
					{
						if (xRange.InRange(xValues[ii]))
						{
							if (yValues == null || yRange.InRange(yValues[ii]))
							{
								// Loaded point indices are based on "valuesToGet", which takes into account the maximum points to load at one time
								// When hidding values based on range, we have to base the actual hidden points on the full point list of the variable, which could include
								// multiple loads, hence adding pointIndex to the loaded point index
								UpdateHiddenPoints(ii + pointIndex, ref firstHidden, ref lastHidden, hiddenPoints);
							}
						}
					}
				}

				// Moves to the next block. Indices found in the block are offset by pointIndex, so
				// they stay absolute matrix indices.
				pointIndex += valuesToGet;
			}

			// Closes the run still open after the scan. Without this the last matching run would
			// be missing from the result.
			UpdateLastHiddenPoints(firstHidden, lastHidden, hiddenPoints);
			return hiddenPoints;
		}

		/// <summary>
		/// Applies the same runs to every variable column of the matrix. UnhideAll calls it with
		/// hidden false to clear the flags.
		/// </summary>
		private static void HidePointsAllVariables(PointRangeCollection selectedPoints, ResultsMatrix resultsMatrix, bool hidden)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				for (int ii = 0; ii < resultsMatrix.VariableCount; ii++)
				{
					HidePoints(selectedPoints, ii, resultsMatrix, hidden);
				}
			}
		}

		/// <summary>
		/// Collects the complement of selectedPoints within 0..PointCount-1 and sets the hidden
		/// flag on it in one column. It walks the ranges in the given order, so they are expected
		/// ascending. Example: with 10 points and selected runs 2..3 and 6..7, it collects 0-1,
		/// jumps to 4, collects 4-5, jumps to 8 and collects 8-9. That gives runs (0,2), (4,2) and
		/// (8,2). The collected runs are returned, and logged only when doAddResultsLogRecord is
		/// true.
		/// </summary>
		private static PointRangeCollection HideUnselectedPoints(IEnumerable<PointRange> selectedPoints, int variableIndex, string variableText, ResultsMatrix resultsMatrix, bool hidden, bool doAddResultsLogRecord)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				// pointIndex is equivalent to the "point number" below
				int pointIndex = 0;
				PointRangeCollection hiddenPoints = new PointRangeCollection();

				int firstHidden = -1;
				int lastHidden = -1;

				// "point number" range is 1 based
				// selectedPoints contains 0 based ranges
				foreach (PointRange pr in selectedPoints)
				{
					// Also stops at PointCount, so a selected range starting past the data adds no
					// indices beyond the matrix.
					while (pointIndex < pr.Start && pointIndex < resultsMatrix.PointCount)
					{
						UpdateHiddenPoints(pointIndex, ref firstHidden, ref lastHidden, hiddenPoints);
						pointIndex++;
					}

					// Get to the point just above selectedPoints.End
					pointIndex = pr.End + 1;
				}

				// Get to the end after the last selectedPoint.End
				while (pointIndex < resultsMatrix.PointCount)
				{
					UpdateHiddenPoints(pointIndex, ref firstHidden, ref lastHidden, hiddenPoints);
					pointIndex++;
				}

				UpdateLastHiddenPoints(firstHidden, lastHidden, hiddenPoints);

				if (hiddenPoints.Count > 0)
				{
					// Hides only when the complement is not empty, so a selection covering every
					// point changes and logs nothing.
					HidePoints(hiddenPoints, variableIndex, resultsMatrix, hidden);

					if (doAddResultsLogRecord)
					{
						// Log the results which are hidden
						ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsUnselected, hiddenPoints, variableText);
					}
				}
				
				return hiddenPoints;
			}
		}

		/// <summary>
		/// Run-length accumulator: firstHidden below 0 means no run is open. An index equal to
		/// lastHidden + 1 extends the open run. Any other index closes the open run into
		/// hiddenPoints as (start, length) and opens a new run. Example: indices 3, 4, 5, 9 add
		/// (3,3) when 9 arrives and leave 9..9 open.
		/// </summary>
		private static void UpdateHiddenPoints(int resultsPointIndex, ref int firstHidden, ref int lastHidden, PointRangeCollection hiddenPoints)
		{
			if (firstHidden < 0)
			{
				// Save the value as first value to hide
				firstHidden = resultsPointIndex;
				lastHidden = resultsPointIndex;
			}
			else
			{
				if (resultsPointIndex == (lastHidden + 1))
				{
					// Add this point to the list
					lastHidden++;
				}
				else
				{
					// Add the range to the list
					hiddenPoints.Add(new PointRange(firstHidden, lastHidden - firstHidden + 1));
					firstHidden = resultsPointIndex;
					lastHidden = resultsPointIndex;
				}
			}
		}

		/// <summary>
		/// Adds the open run, if any. In the example above it adds (9,1).
		/// </summary>
		private static void UpdateLastHiddenPoints(int firstHidden, int lastHidden, PointRangeCollection hiddenPoints)
		{
			if (firstHidden >= 0)
			{
				hiddenPoints.Add(new PointRange(firstHidden, lastHidden - firstHidden + 1));
			}
		}

		/// <summary>
		/// Hides the complement of selectedPoints in every column with logging turned off, then
		/// logs once for all variables. The complement depends only on selectedPoints and
		/// PointCount, so the collection returned for the last column stands for every column. With
		/// no variables, nothing is logged.
		/// </summary>
		private static void HideUnselectedPointsAllVariables(PointRangeCollection selectedPoints, ResultsMatrix resultsMatrix, bool hidden, string xRangeText)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				PointRangeCollection hiddenPoints = new PointRangeCollection();
				for (int ii = 0; ii < resultsMatrix.VariableCount; ii++)
				{
					hiddenPoints = HideUnselectedPoints(selectedPoints, ii, string.Empty, resultsMatrix, hidden, false);
				}

				if (hiddenPoints.Count > 0)
				{
					// Log the results which are hidden
					ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsUnselected, hiddenPoints, Resources.ResultsLogAllVariables, xRangeText);
				}
			}
		}

		/// <summary>
		/// True as soon as one range contains the value. False for an empty list.
		/// </summary>
		private static bool IsValueInRange(IEnumerable<DoubleRange> ranges, double value)
        {
			bool isIn = false;
			foreach (DoubleRange range in ranges)
            {
				if (range.InRange(value))
                {
					isIn = true;
					break;
                }
            }

			return isIn;
        }

		/// <summary>
		/// For another step's matrix: finds the points inside the X ranges, hides all other points
		/// in every column and logs once. It then loops over every point again and sets the
		/// point-level hidden flag on points whose X value is outside all ranges. Nothing happens
		/// if the matrix lacks the X variable.
		/// </summary>
		private static void HideUnselectedPointsAllVariables(List<DoubleRange> xRange, string xRangeText, IVariableDisplay xVariable, ResultsMatrix resultsMatrix, bool hidden)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.ContainsVariable(xVariable.Id))
				{
					int xIndex = resultsMatrix.GetVariableIndex(xVariable.Id);
					// The Y index 0 is never read, because DoubleRange.Undefined makes
					// GetPointsToHide skip the Y column.
					PointRangeCollection rangeToHide = GetPointsToHide(xRange, xIndex, DoubleRange.Undefined, 0, resultsMatrix);
					HideUnselectedPointsAllVariables(rangeToHide, resultsMatrix, hidden, xRangeText);

					for (int ii = 0; ii < resultsMatrix.PointCount; ii++)
                    {
						double value = resultsMatrix.GetDouble(xIndex, ii);
						if (!IsValueInRange(xRange, value))
                        {
							resultsMatrix.SetPointHidden(ii, hidden);
                        }
                    }
				}
			}
		}

		/// <summary>
		/// Returns one X-value min/max range per selected run, read from the column of the selected
		/// curve's X axis. Example: a run over points 10..12 with X values 4.0, 4.5 and 5.0 gives
		/// 4.0 to 5.0. Returns an empty list when the X axis has no column (index below 0).
		/// </summary>
		private static List<DoubleRange> GetXValueRange(IEnumerable<PointRange> selectedPoints, IGraphCurveSelection curveSelection, ResultsMatrix resultsMatrix)
		{
			List<DoubleRange> yRanges = new List<DoubleRange>();

			// Get the column of results for the selected curves
			int xColumn = curveSelection.Curve.XAxis.ColumnIndex;

			// Check to see if the X data set is defined
			if (xColumn >= 0)
			{
				foreach (CalroVex.CommonComponents.General.PointRange pointRange in selectedPoints)
				{
					// Each run starts from Undefined, so its range covers only that run's values.
					DoubleRange yRange = DoubleRange.Undefined;
					for (int ii = pointRange.Start; ii <= pointRange.End; ii++)
					{
						double value = resultsMatrix.GetDouble(xColumn, ii);

						yRange.Update(value);
					}

					yRanges.Add(yRange);
				}
			}

			return yRanges;
		}

		/// <summary>
		/// For another step's matrix: sets the point-level hidden flag on every point whose X value
		/// lies in the ranges, then logs one all-variables record. Does nothing if the matrix lacks
		/// the X variable.
		/// </summary>
		private void HidePointsAllVariables(List<DoubleRange> xRange, string xRangeText, IVariableDisplay xVariable, ResultsMatrix resultsMatrix, bool hidden)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.ContainsVariable(xVariable.Id))
				{
					int xIndex = resultsMatrix.GetVariableIndex(xVariable.Id);
					PointRangeCollection rangeToHide = GetPointsToHide(xRange, xIndex, DoubleRange.Undefined, 0, resultsMatrix);

					// Hide the points for all the variables
					foreach (var range in rangeToHide)
					{
						for (int ii = range.Start; ii <= range.End; ii++)
						{
							resultsMatrix.SetPointHidden(ii, hidden);
						}
					}

					// Log the results which are hidden for all the variables
					if (rangeToHide.Count > 0)
					{
						ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsSelected, rangeToHide, Resources.ResultsLogAllVariables, xRangeText);
					}
				}
			}
		}

		/// <summary>
		/// Hides the selected points in the selected curve's Y column. With allSteps, it also turns
		/// the selection into X ranges and hides the points of the same Y variable with matching X
		/// in every other curve matrix. Clears the selection afterwards.
		/// </summary>
		private void HideSelectedSingleVariable(bool allSteps)
		{
			// Get the selected curves
			PointRangeCollection selectedPoints = GraphTab.GetSelectedPointRanges();
			if (selectedPoints != null && GraphTab.Graph != null && selectedPoints.Count > 0)
			{
				// Start if xVariable is listed on the X axis.
				IGraphCurveSelection curveSelection = GraphTab.Graph.CurveSelection;
				if (curveSelection != null)
				{
					IGraphLock graphLock = null;
					try
					{
						// Lock the graph so we don't redraw repeatedly
						graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Append);
						if (graphLock != null)
						{
							IVariableDisplay yVariable = curveSelection.Curve.YAxis.Variable;
							ResultsMatrix resultsMatrix = curveSelection.Curve.GraphResultsMatrix.OriginalResultsMatrix;

							// Do the hide for the single variable
							HidePoints(selectedPoints, yVariable, resultsMatrix);

							if (allSteps)
							{
								IVariableDisplay xVariable = curveSelection.Curve.XAxis.Variable;
								List<DoubleRange> rangesX = GetXValueRange(selectedPoints, curveSelection, resultsMatrix);
								string rangeText = FormatXRange(rangesX, xVariable, GraphTab.Graph.Preferences);

								foreach (IGraphResultsMatrix irm in GraphTab.Graph.Curves)
								{
									ResultsMatrix thisResultsMatrix = irm.OriginalResultsMatrix;
									// Skips the source matrix (compared by reference), whose
									// selected points were already hidden by index.
									if (thisResultsMatrix != resultsMatrix)
									{
										HidePoints(rangesX, rangeText, xVariable, DoubleRange.Undefined, yVariable, thisResultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsSelected);
									}
								}
							}

							GraphTab.ClearSelection();
						}
					}
					finally
					{
						GraphTab.UnlockGraph(graphLock);
					}
				}
			}
		}

		/// <summary>
		/// Hides the selected indices in every column of the source matrix and logs one
		/// all-variables record. With allSteps, other matrices are matched by X value.
		/// </summary>
		private void HideSelectedAllVariables(bool allSteps)
		{
			// Get the selected curves
			PointRangeCollection selectedPoints = GraphTab.GetSelectedPointRanges();
			if (selectedPoints != null && GraphTab.Graph != null && selectedPoints.Count > 0)
			{
				// Start if xVariable is listed on the X axis.
				IGraphCurveSelection curveSelection = GraphTab.Graph.CurveSelection;
				if (curveSelection != null)
				{
					IGraphLock graphLock = null;
					try
					{
						// Lock the graph so we don't redraw repeatedly
						graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Append);
						if (graphLock != null)
						{
							ResultsMatrix resultsMatrix = curveSelection.Curve.GraphResultsMatrix.OriginalResultsMatrix;
							HidePointsAllVariables(selectedPoints, resultsMatrix, true);
							ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsSelected, selectedPoints, Resources.ResultsLogAllVariables);

							if (allSteps)
							{
								IVariableDisplay xVariable = curveSelection.Curve.XAxis.Variable;
								List<DoubleRange> rangesX = GetXValueRange(selectedPoints, curveSelection, resultsMatrix);
								string rangeText = FormatXRange(rangesX, xVariable, GraphTab.Graph.Preferences);

								foreach (IGraphResultsMatrix irm in GraphTab.Graph.Curves)
								{
									ResultsMatrix thisResultsMatrix = irm.OriginalResultsMatrix;
									if (thisResultsMatrix != resultsMatrix)
									{
										HidePointsAllVariables(rangesX, rangeText, xVariable, thisResultsMatrix, true);
									}
								}
							}

							GraphTab.ClearSelection();
						}
					}
					finally
					{
						GraphTab.UnlockGraph(graphLock);
					}
				}
			}
		}

		/// <summary>
		/// Hides every point outside the selection in the selected curve's Y column, and with
		/// allSteps does the same by X range in the other matrices. Unlike the hide-selected
		/// handlers, it leaves the graph selection in place.
		/// </summary>
		private void HideUnselectedSingleVariable(bool allSteps)
		{
			// Get the selected curves
			PointRangeCollection selectedPoints = GraphTab.GetSelectedPointRanges();
			if (selectedPoints != null && GraphTab.Graph != null && selectedPoints.Count > 0)
			{
				// Start if xVariable is listed on the X axis.
				IGraphCurveSelection curveSelection = GraphTab.Graph.CurveSelection;
				if (curveSelection != null)
				{
					IGraphLock graphLock = null;
					try
					{
						// Lock the graph so we don't redraw repeatedly
						graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Append);
						if (graphLock != null)
						{
							IVariableDisplay yVariable = curveSelection.Curve.YAxis.Variable;
							ResultsMatrix resultsMatrix = curveSelection.Curve.GraphResultsMatrix.OriginalResultsMatrix;
							HideUnselectedPoints(selectedPoints, yVariable, resultsMatrix);

							if (allSteps)
							{
								IVariableDisplay xVariable = curveSelection.Curve.XAxis.Variable;
								List<DoubleRange> rangesX = GetXValueRange(selectedPoints, curveSelection, resultsMatrix);
								string rangeText = FormatXRange(rangesX, xVariable, GraphTab.Graph.Preferences);

								foreach (IGraphResultsMatrix irm in GraphTab.Graph.Curves)
								{
									ResultsMatrix thisResultsMatrix = irm.OriginalResultsMatrix;
									if (thisResultsMatrix != resultsMatrix)
									{
										HideUnselectedPoints(rangesX, rangeText, xVariable, DoubleRange.Undefined, yVariable, thisResultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsUnselected);
									}
								}
							}
						}
					}
					finally
					{
						GraphTab.UnlockGraph(graphLock);
					}
				}
			}
		}

		/// <summary>
		/// Hides every point outside the selection in all columns of the source matrix, and with
		/// allSteps in the other matrices by X range. The selection is left in place.
		/// </summary>
		private void HideUnselectedAllVariables(bool allSteps)
		{
			// Get the selected curves
			PointRangeCollection selectedPoints = GraphTab.GetSelectedPointRanges();
			if (selectedPoints != null && GraphTab.Graph != null && selectedPoints.Count > 0)
			{
				// Start if xVariable is listed on the X axis.
				IGraphCurveSelection curveSelection = GraphTab.Graph.CurveSelection;
				if (curveSelection != null)
				{
					IGraphLock graphLock = null;
					try
					{
						// Lock the graph so we don't redraw repeatedly
						graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Append);
						if (graphLock != null)
						{
							ResultsMatrix resultsMatrix = curveSelection.Curve.GraphResultsMatrix.OriginalResultsMatrix;
							// Passes an empty X-range text, because the source matrix is handled
							// by point index, not by X value.
							HideUnselectedPointsAllVariables(selectedPoints, resultsMatrix, true, string.Empty);
							if (allSteps)
							{
								IVariableDisplay xVariable = curveSelection.Curve.XAxis.Variable;
								List<DoubleRange> rangesX = GetXValueRange(selectedPoints, curveSelection, resultsMatrix);
								string rangeText = FormatXRange(rangesX, xVariable, GraphTab.Graph.Preferences);

								foreach (IGraphResultsMatrix irm in GraphTab.Graph.Curves)
								{
									ResultsMatrix thisResultsMatrix = irm.OriginalResultsMatrix;
									if (thisResultsMatrix != resultsMatrix)
									{
										HideUnselectedPointsAllVariables(rangesX, rangeText, xVariable, thisResultsMatrix, true);
									}
								}
							}
						}
					}
					finally
					{
						GraphTab.UnlockGraph(graphLock);
					}
				}
			}
		}

		/// <summary>
		/// Clears the hidden flag in every column over the full point range of each curve's matrix,
		/// and logs an unhide record per matrix. Matrices with no points are skipped and get no
		/// record.
		/// </summary>
		private void UnhideAll()
		{
			if (GraphTab.Graph != null)
			{
				IGraphLock graphLock = null;
				try
				{
					// Lock the graph so we don't redraw repeatedly
					graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Append);
					if (graphLock != null)
					{
						foreach (IGraphResultsMatrix irm in GraphTab.Graph.Curves)
						{
							ResultsMatrix resultsMatrix = irm.OriginalResultsMatrix;
							if (resultsMatrix.PointCount > 0)
							{
								// The PointRange takes a count as its second argument, so (0,
								// PointCount) covers every point.
								var selectedPoints = new PointRangeCollection {new PointRange(0, resultsMatrix.PointCount)};
								HidePointsAllVariables(selectedPoints, resultsMatrix, false);
								ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, ResultsLogMessageId.GraphUnhideRows, Resources.ResultsLogUnhideAll);
							}
						}
					}
				}
				finally
				{
					GraphTab.UnlockGraph(graphLock);
				}
			}
		}

		/// <summary>
		/// Opens the enter-range dialog for the first displayed X variable and primes its bounds.
		/// The bounds come from the current selection if there is one, otherwise from the active X
		/// axis range of every curve whose matrix holds that variable. The dialog opens only when a
		/// valid range was found. On OK it hides inside or outside the entered range through
		/// HideRange.
		/// </summary>
		private void HideEnterRange()
		{
			if (GraphTab.Graph != null && GraphTab.Graph.ActiveXAxis.DisplayedVariables.Count > 0)
			{
				using (EnterRangeForHidingForm form = new EnterRangeForHidingForm())
				{
					form.Variable = GraphTab.Graph.ActiveXAxis.GetDisplayedVariableWithOverride(0);
					form.Preferences = GraphTab.Graph.Preferences;
					form.SingleStep = !HideAllSteps;
					form.IsCurveSelected = GraphTab.Graph.CurveSelection != null;

					DoubleRange range = DoubleRange.Undefined;

					// See if the user has a selection in the graph
					bool hasSelected = false;

					PointRangeCollection prc;
					GraphTab.GetSelectedPointRanges(out prc, false);
					if (prc != null && prc.Count > 0)
					{
						IResultsZone zone = ((IResultsDocEx)GraphTab.HostDocument).GetZone(GraphTab.SelectedZoneId);

						if (zone != null)
						{
							// Only the first selected run is used, and only the X values at its
							// first and last points. Feeding both to Update gives a valid range in
							// either order: X values 7 then 3 give 3 to 7.
							double minValue = zone.Matrix.GetDouble(GraphTab.SelectedXVariableId, prc[0].Start);
							double maxValue = zone.Matrix.GetDouble(GraphTab.SelectedXVariableId, prc[0].End);

							range.Update(minValue);
							range.Update(maxValue);

							hasSelected = true;
						}
					}

					if (!hasSelected)
					{
						// Try to get the X data range from the active X-Axis
						IAxis activeXAxis = GraphTab.Graph.ActiveXAxis;

						foreach (var curve in GraphTab.Graph.Curves)
						{
							// Check if the matrix containing the curve is Hidden because of the X axis range change
							var resultsMatrix = curve.OriginalResultsMatrix;
							if (resultsMatrix.ContainsVariable(form.Variable.Id))
							{
								// Determine the Maximum X Range for all the curve matrices
								DoubleRange foundRange = activeXAxis.GetRange(curve);
								// Widens the range with each curve's valid axis range, so the
								// dialog opens with the union of all matching curves' ranges.
								if (foundRange.Valid)
								{
									range.Update(foundRange.Min);
									range.Update(foundRange.Max);
								}
							}
						}
					}

					// If we found a valid range, use it to prime the Hide Dialog
					if (range.Valid)
					{
						form.XMin = range.Min;
						form.XMax = range.Max;

						if (form.ShowDialog(GraphTab) == DialogResult.OK)
						{
							// Prime the static variable
							HideAllSteps = !form.SingleStep;

							range = new DoubleRange(form.XMin, form.XMax);
							range.Order();

							// DoHideInRange picks whether points inside or outside the range are
							// hidden. The Y filter is left undefined, so only X is tested.
							HideRange(range, DoubleRange.Undefined, form.DoHideInRange, !form.SingleStep);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gates every hide command and the rectangle range lookup. It is true when delayed update
		/// is off, or when the user level compares at or below Technician.
		/// </summary>
		private bool HideEnabled
        {
			// When automatic recipe is running, users should not be able to hide from the graph. Hide Checkbox should be disabled
			get { return !GraphTab.DelayedUpdateEnabled || MainApp.App.UserLevel <= UserLevels.Technician; }
        }

		/// <summary>
		/// Enables the rectangle commands only when the user has the analyze-data permission, a
		/// selection exists, HideEnabled holds and the first selection item is an
		/// ISelectionRectangle. No capability check is made here.
		/// </summary>
		private void TweakHideSelectedRange(CalroVex.Utils.MenuItemWrapper mi)
		{
			// check enabled status
			bool enabled = false;

			if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting)
				&& GraphTab.Graph != null && GraphTab.Graph.Selection.AnySelected
				&& HideEnabled)
			{
				ISelectionRectangle sr = GraphTab.Graph.Selection[0] as ISelectionRectangle;
				if (sr != null)
				{
					enabled = true;
				}
			}

			mi.Enabled = enabled;
		}

		private void HideSelectedRange()
		{
			DoubleRange yPositionRange;
			DoubleRange xRange = GetSelectionRectangleRanges(out yPositionRange);
			if (xRange.Valid && yPositionRange.Valid)
			{
				// Hides the points inside the rectangle on every curve matrix, because
				// doHideAllSteps is true.
				HideRange(xRange, yPositionRange, true, true);
			}
		}

		private void HideUnselectedRange()
		{
			DoubleRange yPositionRange;
			DoubleRange xRange = GetSelectionRectangleRanges(out yPositionRange);
			if (xRange.Valid && yPositionRange.Valid)
			{
				// Same rectangle, but hides the points outside it on every curve matrix.
				HideRange(xRange, yPositionRange, false, true);
			}
		}

		/// <summary>
		/// Returns undefined X and Y ranges when HideEnabled is false. The callers' Valid checks
		/// then skip the hide.
		/// </summary>
		protected override DoubleRange GetSelectionRectangleRanges(out DoubleRange yPositionRange)
		{
			DoubleRange xRange = DoubleRange.Undefined;

			yPositionRange = DoubleRange.Undefined;
			if (HideEnabled)
            {
				xRange = base.GetSelectionRectangleRanges(out yPositionRange);
			}

			return xRange;
		}

		/// <summary>
		/// Hides by the first displayed X variable only. For each Y axis, it converts the
		/// rectangle's Y display positions into base values when the axis implements IAxisConvert;
		/// otherwise it applies no Y filter. Each Y variable on that axis is then hidden in or out
		/// of range in each curve matrix. Selection and rectangle are always removed afterwards.
		/// </summary>
		private void HideRange(DoubleRange xRange, DoubleRange yPositionRange, bool inRange, bool doHideAllSteps)
		{
			if (GraphTab.Graph != null)
			{
				IGraphLock graphLock = null;
				try
				{
					// Lock the graph so we don't redraw repeatedly
					graphLock = GraphTab.LockGraph(GraphSuspendRedraw.Append);
					if (graphLock != null)
					{
						// Only hide for the first X-Variable
						if (GraphTab.Graph.ActiveXAxis.DisplayedVariables.Count > 0)
						{
							// Only hide for the first X-Variable
							var xVariable = GraphTab.Graph.ActiveXAxis.DisplayedVariables[0];
							// Wrapped in a list because the range helpers accept several X ranges.
							var xRangeList = new List<DoubleRange>(new[] { xRange });
							string xRangeText = FormatXRange(xRangeList, xVariable, GraphTab.Graph.Preferences);
							var curveSelection = GraphTab.Graph.CurveSelection;

							foreach (IAxis yAxis in GraphTab.Graph.YAxes)
							{
								DoubleRange yRange = DoubleRange.Undefined;
								if (yPositionRange.Valid)
								{
									IAxisConvert yAxisConvert = yAxis as IAxisConvert;
									if (yAxisConvert != null)
									{
										double xMin = yAxisConvert.DisplayPositionToBaseValue(yPositionRange.Min, 0);
										double xMax = yAxisConvert.DisplayPositionToBaseValue(yPositionRange.Max, 0);

										yRange = new DoubleRange(xMin, xMax);
										// The two converted bounds are passed through Order before
										// use as the Y filter.
										yRange.Order();
									}
								}

								foreach (IVariableDisplay yVariable in yAxis.DisplayedVariables)
								{
									foreach (IGraphResultsMatrix graphResultsMatrix in GraphTab.Graph.Curves)
									{
										// Get the matrix containing the curve!
										ResultsMatrix resultsMatrix = graphResultsMatrix.OriginalResultsMatrix;

										// Should it hide for all variables of this selected curve? or all curve matrices?
										if (doHideAllSteps || (curveSelection != null && curveSelection.IsResultsMatrixSelected(graphResultsMatrix, yVariable)))
										{
											if (inRange)
											{
												HidePoints(xRangeList, xRangeText, xVariable, yRange, yVariable, resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsInRange);
											}
											else
											{
												HideUnselectedPoints(xRangeList, xRangeText, xVariable, yRange, yVariable, resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsExcludeRange);
											}
										}
									}
								}
							}
						}

						GraphTab.ClearSelection();
						GraphTab.Graph.RemoveSelectionRectangle();
					}
				}
				finally
				{
					GraphTab.UnlockGraph(graphLock);
				}
			}
		}

		/// <summary>
		/// Hides the selected indices in one variable's column and logs them with "name (units)".
		/// Does nothing when the matrix lacks the variable.
		/// </summary>
		private void HidePoints(PointRangeCollection selectedPoints, IVariableDisplay variable, ResultsMatrix resultsMatrix)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.ContainsVariable(variable.Id))
				{
					// Get the index of the Y variable
					int variableIndex = resultsMatrix.GetVariableIndex(variable.Id);

					// Hide the points for this single variable
					HidePoints(selectedPoints, variableIndex, resultsMatrix, true);

					// Log the results which are hidden for this single variable
					string variableText = GetNameAndUnits(variable);
					ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, ResultsLogMessageId.GraphHideRows, Resources.ResultsLogHideRowsSelected, selectedPoints, variableText);
				}
			}
		}

		/// <summary>
		/// Resolves the column indices for the Y and X variables, and continues only when the
		/// matrix holds both.
		/// </summary>
		private void HidePoints(List<DoubleRange> xRange, string xRangeText, IVariableDisplay xVariable, DoubleRange yRange, IVariableDisplay variable, ResultsMatrix resultsMatrix, ushort resultsLogMessageId, string resultsLogMessageFormat)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.ContainsVariable(variable.Id) && resultsMatrix.ContainsVariable(xVariable.Id))
				{
					int changingIndex = resultsMatrix.GetVariableIndex(variable.Id);
					int otherIndex = resultsMatrix.GetVariableIndex(xVariable.Id);
					HidePoints(xRange, xRangeText, otherIndex, yRange, variable, changingIndex, resultsMatrix, true, resultsLogMessageId, resultsLogMessageFormat);
				}
			}
		}

		/// <summary>
		/// Finds the points inside the X ranges (and the Y range, if valid), hides them in the Y
		/// column and logs them with the X range text. When nothing matches, nothing is hidden or
		/// logged.
		/// </summary>
		private void HidePoints(List<DoubleRange> xRange, string xRangeText, int xVariableIndex, DoubleRange yRange, IVariableDisplay yVariable, int yVariableIndex, ResultsMatrix resultsMatrix, bool hidden, ushort resultsLogMessageId, string resultsLogMessageFormat)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				PointRangeCollection ranges = GetPointsToHide(xRange, xVariableIndex, yRange, yVariableIndex, resultsMatrix);

				if (ranges.Count > 0)
				{
					HidePoints(ranges, yVariableIndex, resultsMatrix, hidden);
					string variableText = GetNameAndUnits(yVariable);
					ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, resultsLogMessageId, resultsLogMessageFormat, ranges, variableText, xRangeText);
				}
			}
		}

		/// <summary>
		/// Resolves the variable's column, then hides everything outside the selection through the
		/// static overload, which also writes the log record.
		/// </summary>
		private void HideUnselectedPoints(IEnumerable<PointRange> selectedPoints, IVariableDisplay variable, ResultsMatrix resultsMatrix)
		{
			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.ContainsVariable(variable.Id))
				{
					// Get the index of the Y variable
					int variableIndex = resultsMatrix.GetVariableIndex(variable.Id);

					// Log the results which are hidden for this single variable
					string variableText = GetNameAndUnits(variable);

					HideUnselectedPoints(selectedPoints, variableIndex, variableText, resultsMatrix, true, true);
				}
			}
		}

		private void HideUnselectedPoints(List<DoubleRange> xRange, string xRangeText, IVariableDisplay xVariable, DoubleRange yRange, IVariableDisplay yVariable, ResultsMatrix resultsMatrix, ushort resultsLogMessageId, string resultsLogMessageFormat)
		{
			// Rejects null variables or matrix through CheckParameter before any lookup.
			CheckParameter.ForNull(xVariable, null);
			CheckParameter.ForNull(yVariable, null);
			CheckParameter.ForNull(resultsMatrix, null);

			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.ContainsVariable(yVariable.Id) && resultsMatrix.ContainsVariable(xVariable.Id))
				{
					int yVariableIndex = resultsMatrix.GetVariableIndex(yVariable.Id);
					int xIndex = resultsMatrix.GetVariableIndex(xVariable.Id);
					HideUnselectedPoints(xRange, xRangeText, xIndex, yRange, yVariable, yVariableIndex, resultsMatrix, true, resultsLogMessageId, resultsLogMessageFormat);
				}
			}
		}

		/// <summary>
		/// Finds the points inside the X/Y window; these are the points kept. It hides their
		/// complement in the Y column and logs what was hidden. Example: with 10 points and a
		/// window matching points 4..6, the runs (0,4) and (7,3) are hidden. When no point is
		/// inside the window, the whole column is hidden. With no points, nothing happens.
		/// </summary>
		private void HideUnselectedPoints(List<DoubleRange> xRange, string xRangeText, int xVariableIndex, DoubleRange yRange, IVariableDisplay yVariable, int yVariableIndex, ResultsMatrix resultsMatrix, bool hidden, ushort resultsLogMessageId, string resultsLogMessageFormat)
		{
			CheckParameter.ForNull(yVariable, null);
			CheckParameter.ForNull(resultsMatrix, null);
			CheckParameter.ForNull(xRange, null);

			using (Transaction txn = Transaction.On(resultsMatrix))
			{
				if (resultsMatrix.PointCount > 0)
				{
					string variableText = GetNameAndUnits(yVariable);

					// Convert the list of Xvalue MinMax into a list of points MinMax
					PointRangeCollection pointRangesToHide = GetPointsToHide(xRange, xVariableIndex, yRange, yVariableIndex, resultsMatrix);

					if (pointRangesToHide.Count > 0)
					{
						// Call the other overload to hide per XRange and return the individual ranges of results which are hidden
						PointRangeCollection hiddenPoints = HideUnselectedPoints(pointRangesToHide, yVariableIndex, string.Empty, resultsMatrix, hidden, false);

						// Log the results which are hidden
						ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, resultsLogMessageId, resultsLogMessageFormat, hiddenPoints, variableText, xRangeText);
					}
					else
					{
						// Nothing lies inside the window, so "outside" means every point, from 0
						// for PointCount points.
						PointRangeCollection earlierSelected = new PointRangeCollection();
						earlierSelected.Add(new PointRange(0, resultsMatrix.PointCount));
						HidePoints(earlierSelected, yVariableIndex, resultsMatrix, hidden);

						// Log the results which are hidden
						ResultsLogHelper.AddResultsLogRecordDataChange(resultsMatrix, resultsLogMessageId, resultsLogMessageFormat, earlierSelected, variableText, xRangeText);
					}
				}
			}
		}

		/// <summary>
		/// True only when the first selection item is a curve selection that has selected points
		/// and whose matrix allows point selection.
		/// </summary>
		private bool AnyPointsSelected()
		{
			bool anyPointsSelected = false;

			if (GraphTab.Graph != null && GraphTab.Graph.Selection.AnySelected)
			{
				IGraphCurveSelection curveSelection = GraphTab.Graph.Selection[0] as IGraphCurveSelection;
				if (curveSelection != null)
				{
					anyPointsSelected = curveSelection.AnyPointsSelected
						&& curveSelection.Curve.GraphResultsMatrix.CanSelectAnyPoints;
				}
			}

			return anyPointsSelected;
		}

		/// <summary>
		/// Returns "name (units)", or the name alone when units are empty. For example, name "Temp"
		/// and units "°C" give "Temp (°C)".
		/// </summary>
		private string GetNameAndUnits(IVariableDisplay variable)
		{
			string name = variable.GetCurrentName(GraphTab.Graph.Preferences, "{0}", null);
			string units = variable.GetCurrentUnits(GraphTab.Graph.Preferences, null);
			if (units.Length > 0)
			{
				name = string.Format(@"{0} ({1})", name, units);
			}

			return name;
		}
	}
}
