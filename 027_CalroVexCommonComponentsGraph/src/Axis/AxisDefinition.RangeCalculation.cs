/*
 * Works out the data range an axis must span, and maps values between base units, display units
 * and screen positions. GetRange, RecalculateScale, GetRangeForScaleIsValid and
 * ShouldRecalculateScale follow one path. Each casts the matrix to GraphResultsMatrix and returns
 * an undefined range when there is no active matrix, no variable on this axis or no points;
 * otherwise it opens a transaction on the active matrix and accumulates ranges. A vertical axis
 * pairs each of its variables with the first displayed variable of the first populated x-axis,
 * while a horizontal axis pairs its first variable with every variable on the four y-axes. Each
 * pair goes to a GraphResultsMatrix range method, the results are folded into one DoubleRange, and
 * the matrix is stamped with its current point count. The conversion methods chain base value to
 * display value (through a variable override when one exists) to a pixel position inside
 * DisplayObject.Location, using the cached scaling.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Axis
{
	public partial class AxisDefinition : CommonComponents.Graph.GraphBaseObject, IAxis, IAnalyseableViewAxis, IGridSettings, IVersionable, IAxisConvert, IFontMenuHandler, IAxisRange, IAxisFont, IWritable, ILegacyFormatReadable
	{
        #region Range calculation

        /// <summary>
		/// Calculate the range of the variables displayed on this axis
		/// </summary>
		public DoubleRange GetRange(IGraphResultsMatrix graphResultsMatrixIn, AxisScaleTypes scaleType)
		{
            // Runs before the try, so anything it raises reaches the caller rather than the catch
            // below; every path below reads Parent.
            CheckParameter.ForNull(Parent, null);
			try
			{
			    // Null for a horizontal axis; for a vertical axis it is the x-axis whose first
			    // variable serves as the reference for every y variable.
			    var xAxis = FindFirstXAxisForYAxis();

			    // A matrix of another IGraphResultsMatrix type becomes null here and takes the
			    // Undefined return below, as does an axis with no variables.
			    var matrix = graphResultsMatrixIn as GraphResultsMatrix;
			    if (matrix?.ActiveResultsMatrix == null || _variablesWithOverride.Count <= 0)
			    {
			        return DoubleRange.Undefined;
			    }
                // The transaction stays open for the whole accumulation and is disposed on every
                // exit, including the early return for an empty matrix.
                using (var transaction = Transaction.On(matrix.ActiveResultsMatrix))
                {
                    // The point count is read inside the transaction, so zero points yields
                    // Undefined without any range call.
                    if (matrix.NumberOfPoints <= 0)
                    {
                        return DoubleRange.Undefined;
                    }

                    // Passed through each range call and updated with its result; if no variable
                    // matches a matrix column it is returned still undefined.
                    var valueRange = DoubleRange.Undefined;

                    int columnIndex;
                    if (Horizontal)
                    {
                        // Only the first variable of a horizontal axis counts; the y-axis
                        // variables supply the pairings, see GetRangeXAxis.
                        var variable = _variablesWithOverride[0] as IVariableDisplay;
                        if (MatrixHasVariable(matrix, variable, out columnIndex))
                        {
                            valueRange = GetRangeXAxis(scaleType, matrix, valueRange, columnIndex, variable);
                        }
                    }
                    else
                    {
                        // Each variable of this y-axis that has a matrix column adds its range
                        // against the x-axis reference; with no populated x-axis nothing is added.
                        foreach (var variableWithOverride in _variablesWithOverride)
                        {
                            var variable = variableWithOverride as IVariableDisplay;
                            if (MatrixHasVariable(matrix, variable, out columnIndex))
                            {
                                if (xAxis != null)
                                {
                                    valueRange = GetRangeYAxis(scaleType, matrix, xAxis, valueRange, columnIndex, variable);
                                }
                            }
                        }
                    }
                    // Still undefined when no pair produced a result, for example a vertical axis
                    // whose graph has no populated x-axis.
                    return valueRange;
                }
			}
			catch (Exception ex)
			{
			    // Any failure during the calculation is reported without a dialog and turned into
			    // an Undefined range, so callers never see the exception.
			    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Axis getrange exception", ex);
				return DoubleRange.Undefined;
			}
		}

		/// <summary>
		/// Calculate the range of the variables displayed on this axis
		/// </summary>
		public DoubleRange RecalculateScale(IGraphResultsMatrix graphResultsMatrixIn, AxisScaleTypes scaleType)
		{
			// Same guard as GetRange: it sits outside the try, so its exception propagates.
			CheckParameter.ForNull(Parent, null);
			try
			{
			    var matrix = graphResultsMatrixIn as GraphResultsMatrix;
			    if (matrix?.ActiveResultsMatrix == null || _variablesWithOverride.Count <= 0)
			    {
			        return DoubleRange.Undefined;
			    }

			    // Same early exits and transaction as GetRange; only the per-pair matrix calls
			    // differ, going to the matrix's RecalculateXAxisScale or RecalculateYAxisScale.
			    using (var transaction = Transaction.On(matrix.ActiveResultsMatrix))
			    {
                    if (matrix.NumberOfPoints <= 0)
                    {
                        return DoubleRange.Undefined;
                    }

                    if (Horizontal)
                    {
                        return RecalculateXAxisScale(scaleType, matrix);
                    }
                    else
                    {
                        // The x-axis is looked up only for a vertical axis; a null result makes
                        // RecalculateYAxisScale return Undefined.
                        var xAxis = FindFirstXAxisForYAxis();
                        return RecalculateYAxisScale(scaleType, xAxis, matrix);
                    }
                }
            }
		    catch (Exception ex)
			{
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Axis getrange exception", ex);
				return DoubleRange.Undefined;
			}
		}

        /// <summary>
        /// Accumulates the recalculated range over each variable of this y-axis that casts to
        /// IVariableDisplay and has a column in the matrix, each paired with the x-axis reference;
        /// entries failing the cast are rejected by MatrixHasVariable.
        /// </summary>
        private DoubleRange RecalculateYAxisScale(AxisScaleTypes scaleType, AxisDefinition xAxis, GraphResultsMatrix graphResultsMatrix)
        {
            var valueRange = DoubleRange.Undefined;

            foreach (var variableWithOverride in _variablesWithOverride)
            {
                var variable = variableWithOverride as IVariableDisplay;
                int columnIndex;
                if (MatrixHasVariable(graphResultsMatrix, variable, out columnIndex))
                {
                    if (xAxis != null)
                    {
                        valueRange = RecalculateYAxisScale(scaleType, graphResultsMatrix, xAxis, valueRange, columnIndex, variable);
                    }
                }
            }

            return valueRange;
        }

        /// <summary>
        /// Horizontal counterpart: it indexes _variablesWithOverride[0] directly and so relies on
        /// the non-empty check already done in RecalculateScale.
        /// </summary>
        private DoubleRange RecalculateXAxisScale(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix)
        {
            var valueRange = DoubleRange.Undefined;

            var variable = _variablesWithOverride[0] as IVariableDisplay;
            int columnIndex;
            if (MatrixHasVariable(graphResultsMatrix, variable, out columnIndex))
            {
                valueRange = RecalculateXAxisScale(scaleType, graphResultsMatrix, valueRange, columnIndex, variable);
            }

            return valueRange;
        }
        
        /// <summary>
        /// This method is to get the range of the axis based on the current
        /// visible variables and the current view range. This method is used during an
        /// export operation
        /// </summary>
        /// <param name="graphResultsMatrixIn"></param>
        /// <param name="scaleType"></param>
        /// <returns></returns>
        public DoubleRange GetRangeForScaleIsValid(IGraphResultsMatrix graphResultsMatrixIn, AxisScaleTypes scaleType)
        {
            // Mirrors GetRange step for step; only the helpers differ, calling the matrix's
            // CacheExtendedRange…ForScaleIsValid methods instead of the GetExtendedRange ones.
            CheckParameter.ForNull(Parent, null);
            try
            {
                var xAxis = FindFirstXAxisForYAxis();

                var matrix = graphResultsMatrixIn as GraphResultsMatrix;
                if (matrix?.ActiveResultsMatrix == null || _variablesWithOverride.Count <= 0)
                {
                    return DoubleRange.Undefined;
                }
                using (var transaction = Transaction.On(matrix.ActiveResultsMatrix))
                {
                    if (matrix.NumberOfPoints <= 0)
                    {
                        return DoubleRange.Undefined;
                    }

                    var valueRange = DoubleRange.Undefined;

                    int columnIndex;
                    if (Horizontal)
                    {
                        var variable = _variablesWithOverride[0] as IVariableDisplay;
                        if (MatrixHasVariable(matrix, variable, out columnIndex))
                        {
                            valueRange = GetRangeXAxis_GetRangeForScaleIsValid(scaleType, matrix, valueRange, columnIndex, variable);
                        }
                    }
                    else
                    {
                        foreach (var variableWithOverride in _variablesWithOverride)
                        {
                            var variable = variableWithOverride as IVariableDisplay;
                            if (MatrixHasVariable(matrix, variable, out columnIndex))
                            {
                                if (xAxis != null)
                                {
                                    valueRange = GetRangeYAxis_ForScaleIsValid(scaleType, matrix, xAxis, valueRange, columnIndex, variable);
                                }
                            }
                        }
                    }
                    return valueRange;
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Axis getrange exception", ex);
                return DoubleRange.Undefined;
            }
        }

        /// <summary>
        /// Answers whether the data range, computed as in GetRange, reaches outside
        /// scaleMin..scaleMax. Example: data 0..120 against a scale 0..100 gives true, and data
        /// 10..90 gives false. Every early exit and the catch evaluate an undefined range, so they
        /// all give the same answer.
        /// </summary>
        public bool ShouldRecalculateScale(IGraphResultsMatrix graphResultsMatrixIn, AxisScaleTypes scaleType, double scaleMin, double scaleMax)
        {
            CheckParameter.ForNull(Parent, null);
            try
            {
                var matrix = graphResultsMatrixIn as GraphResultsMatrix;
                if (matrix?.ActiveResultsMatrix == null || _variablesWithOverride.Count <= 0)
                {
                    return ValueNotWithinAxis(DoubleRange.Undefined, scaleMin, scaleMax);
                }
                using (var transaction = Transaction.On(matrix.ActiveResultsMatrix))
                {
                    if (matrix.NumberOfPoints <= 0)
                    {
                        return ValueNotWithinAxis(DoubleRange.Undefined, scaleMin, scaleMax);
                    }

                    var valueRange = DoubleRange.Undefined;

                    if (Horizontal)
                    {
                        var variable = _variablesWithOverride[0] as IVariableDisplay;
                        // The column lookup uses the matrix's TryGetVariableIndex directly rather
                        // than MatrixHasVariable.
                        if (matrix.TryGetVariableIndex(variable, out int columnIndex))
                        {
                            valueRange = GetRangeXAxis(scaleType, matrix, valueRange, columnIndex, variable);
                        }
                    }
                    else
                    {
                        foreach (var variableWithOverride in _variablesWithOverride)
                        {
                            var variable = variableWithOverride as IVariableDisplay;
                            if (matrix.TryGetVariableIndex(variable, out int columnIndex))
                            {
                                // The x-axis lookup is repeated for each matching variable; it
                                // depends only on Parent, so each iteration gets the same axis.
                                var xAxis = FindFirstXAxisForYAxis();
                                if (xAxis != null)
                                {
                                    valueRange = GetRangeYAxis(scaleType, matrix, xAxis, valueRange, columnIndex, variable);
                                }
                            }
                        }
                    }
                    return ValueNotWithinAxis(valueRange, scaleMin, scaleMax);
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Axis getrange exception", ex);
                return ValueNotWithinAxis(DoubleRange.Undefined, scaleMin, scaleMax);
            }
        }

        /// <summary>
        /// Whether the data range reaches outside scaleMin..scaleMax; false for an undefined (NaN)
        /// range, whose comparisons all fail.
        /// </summary>
        private static bool ValueNotWithinAxis(DoubleRange valueRange, double scaleMin, double scaleMax)
        {
            return valueRange.Min < scaleMin || valueRange.Max > scaleMax;
        }

        /// <summary>
        /// Picks the reference x-axis for a vertical axis: x-axis 0 if it displays any variable,
        /// otherwise x-axis 1 if it does, otherwise null. A horizontal axis always gets null.
        /// </summary>
        private AxisDefinition FindFirstXAxisForYAxis()
        {
            if (Horizontal)
            {
                return null;
            }

            var xAxis = Parent.GetXAxis(0);
            if (xAxis.DisplayedVariablesCount != 0) //there are variables assigned to the first x-axis
            {
                return xAxis;
            }

            var xAxisxTwo = Parent.GetXAxis(1);
            return xAxisxTwo.DisplayedVariablesCount != 0 ? xAxisxTwo : null;
        }

        /// <summary>
        /// Returns false with index -1 when the variable is null, which includes entries of
        /// _variablesWithOverride that are not IVariableDisplay; otherwise the matrix decides by
        /// variable Id.
        /// </summary>
        private bool MatrixHasVariable(GraphResultsMatrix graphResultsMatrix, IVariableDisplay variable, out int columnIndex)
        {
            if (variable != null)
            {
                return graphResultsMatrix.ContainsVariable(variable.Id, out columnIndex);
            }
            columnIndex = -1;
            return false;
        }

        /// <summary>
        /// Computes one y variable's extended range against the first displayed variable of xAxis.
        /// If xAxis has no such variable or the matrix lacks its column, valueRange comes back
        /// unchanged. The y side carries the requested scaleType, while the x side carries xAxis's
        /// own ScaleType.
        /// </summary>
        private DoubleRange GetRangeYAxis(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, AxisDefinition xAxis, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            // Only process the first Variable on the X Axis
            var referenceVariable = xAxis.GetDisplayedVariableWithOverride(0);                                                                       
            if (referenceVariable == null || !graphResultsMatrix.ContainsVariable(referenceVariable.Id, out int referenceVariableIndex))
            {
                return valueRange;
            }

            var y = new AxisAndVariable
            {
                ResultsVariableIndex = columnIndex,     // Y or Y', Y'' etc. variable
                Axis = this,
                AxisScaleType = scaleType,
                Variable = variable
            };

            var x = new AxisAndVariable
            {
                ResultsVariableIndex = referenceVariableIndex,      // X axis Time or T, Temperature
                Axis = xAxis,
                AxisScaleType = xAxis.ScaleType,   // base value 
                Variable = referenceVariable
            };

            var result = graphResultsMatrix.GetExtendedRangeYAxis(y, x, Parent.DelayedUpdateEnabled);
            // Folds this pair's result into the running range, which the caller passes back in for
            // the next variable.
            valueRange.Update(result);

            // Stamps the matrix with the point count that this range was computed from.
            graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
            return valueRange;
        }

        /// <summary>
        /// Same pairing as GetRangeYAxis, except that the matrix's RecalculateYAxisScale produces
        /// the result.
        /// </summary>
        private DoubleRange RecalculateYAxisScale(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, AxisDefinition xAxis, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            // Only process the first Variable on the X Axis
            var referenceVariable = xAxis.GetDisplayedVariableWithOverride(0);
            if (referenceVariable == null || !graphResultsMatrix.ContainsVariable(referenceVariable.Id, out int referenceVariableIndex))
            {
                return valueRange;
            }

            var y = new AxisAndVariable
            {
                ResultsVariableIndex = columnIndex,     // Y or Y', Y'' etc. variable
                Axis = this,
                AxisScaleType = scaleType,
                Variable = variable
            };

            
            var x = new AxisAndVariable
            {
                ResultsVariableIndex = referenceVariableIndex,      // X axis Time or T, Temperature
                Axis = xAxis,
                AxisScaleType = xAxis.ScaleType,   // base value 
                Variable = referenceVariable
            };

            var result = graphResultsMatrix.RecalculateYAxisScale(y, x, Parent.DelayedUpdateEnabled);
            valueRange.Update(result);

            graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
            return valueRange;
        }

        /// <summary>
        /// Same pairing as GetRangeYAxis, except that the result comes from the matrix's
        /// CacheExtendedRangeYAxis_ForScaleIsValid.
        /// </summary>
        private DoubleRange GetRangeYAxis_ForScaleIsValid(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, AxisDefinition xAxis, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            // Only process the first Variable on the X Axis
            var referenceVariable = xAxis.GetDisplayedVariableWithOverride(0);
            if (referenceVariable == null || !graphResultsMatrix.ContainsVariable(referenceVariable.Id, out int referenceVariableIndex))
            {
                return valueRange;
            }

            var y = new AxisAndVariable
            {
                ResultsVariableIndex = columnIndex,     // Y or Y', Y'' etc. variable
                Axis = this,
                AxisScaleType = scaleType,
                Variable = variable
            };

            var x = new AxisAndVariable
            {
                ResultsVariableIndex = referenceVariableIndex,      // X axis Time or T, Temperature
                Axis = xAxis,
                AxisScaleType = xAxis.ScaleType,   // base value 
                Variable = referenceVariable
            };

            var result = graphResultsMatrix.CacheExtendedRangeYAxis_ForScaleIsValid(y, x, Parent.DelayedUpdateEnabled);
            valueRange.Update(result);

            graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
            return valueRange;
        }

        /// <summary>
        /// Takes the range of this horizontal axis's variable against every displayed variable on
        /// y-axes 0 to 3. Each y variable with a matrix column yields one call, and null or absent
        /// y variables are skipped. Example: two y-axes with 2 and 1 matching variables give three
        /// calls, each updating valueRange.
        /// </summary>
        private DoubleRange GetRangeXAxis(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
		{
			for (int yCounter = 0; yCounter < 4; yCounter++)
			{
				var yAxis = Parent.GetYAxis(yCounter);
                for (int variableCounter = 0; variableCounter < yAxis.DisplayedVariablesCount; variableCounter++)
				{
                    var yVariable = yAxis.GetDisplayedVariableWithOverride(variableCounter);
                    if (yVariable != null)
					{
						int referenceVariableIndex;
						if (graphResultsMatrix.ContainsVariable(yVariable.Id, out referenceVariableIndex))
						{
							// This axis uses the requested scaleType, while the y reference below
							// keeps its own axis ScaleType.
							var x = new AxisAndVariable
							{
								ResultsVariableIndex = columnIndex,
								Axis = this,
								AxisScaleType = scaleType,
								Variable = variable
							};

							var y = new AxisAndVariable
							{
								ResultsVariableIndex = referenceVariableIndex,
								Axis = yAxis,
								AxisScaleType = yAxis.ScaleType, // base value 
								Variable = yVariable
							};

							var result = graphResultsMatrix.GetExtendedRangeXAxis(x, y, Parent.DelayedUpdateEnabled);
							valueRange.Update(result);
							graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
						}
					}
				}
			}
			return valueRange;
		}

        /// <summary>
        /// Same loop as GetRangeXAxis, with the matrix's RecalculateXAxisScale supplying each
        /// result.
        /// </summary>
        private DoubleRange RecalculateXAxisScale(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            for (int yCounter = 0; yCounter < 4; yCounter++)
            {
                var yAxis = Parent.GetYAxis(yCounter);
                for (int variableCounter = 0; variableCounter < yAxis.DisplayedVariablesCount; variableCounter++)
                {
                    var yVariable = yAxis.GetDisplayedVariableWithOverride(variableCounter);
                    if (yVariable != null)
                    {
                        if (graphResultsMatrix.ContainsVariable(yVariable.Id, out int referenceVariableIndex))
                        {
                            var x = new AxisAndVariable
                            {
                                ResultsVariableIndex = columnIndex,
                                Axis = this,
                                AxisScaleType = scaleType,
                                Variable = variable
                            };

                            var y = new AxisAndVariable
                            {
                                ResultsVariableIndex = referenceVariableIndex,
                                Axis = yAxis,
                                AxisScaleType = yAxis.ScaleType, // base value 
                                Variable = yVariable
                            };

                            var result = graphResultsMatrix.RecalculateXAxisScale(x, y, Parent.DelayedUpdateEnabled);
                            valueRange.Update(result);
                            graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
                        }
                    }
                }
            }
            return valueRange;
        }

        /// <summary>
        /// Same loop as GetRangeXAxis, with the matrix's
        /// CacheExtendedRangeXAxis_GetRangeForScaleIsValid supplying each result.
        /// </summary>
        private DoubleRange GetRangeXAxis_GetRangeForScaleIsValid(AxisScaleTypes scaleType, GraphResultsMatrix graphResultsMatrix, DoubleRange valueRange, int columnIndex, IVariableDisplay variable)
        {
            for (int yCounter = 0; yCounter < 4; yCounter++)
            {
                var yAxis = Parent.GetYAxis(yCounter);
                for (int variableCounter = 0; variableCounter < yAxis.DisplayedVariablesCount; variableCounter++)
                {
                    var yVariable = yAxis.GetDisplayedVariableWithOverride(variableCounter);
                    if (yVariable != null)
                    {
                        if (graphResultsMatrix.ContainsVariable(yVariable.Id, out int referenceVariableIndex))
                        {
                            var x = new AxisAndVariable
                            {
                                ResultsVariableIndex = columnIndex,
                                Axis = this,
                                AxisScaleType = scaleType,
                                Variable = variable
                            };

                            var y = new AxisAndVariable
                            {
                                ResultsVariableIndex = referenceVariableIndex,
                                Axis = yAxis,
                                AxisScaleType = yAxis.ScaleType, // base value 
                                Variable = yVariable
                            };

                            var result = graphResultsMatrix.CacheExtendedRangeXAxis_GetRangeForScaleIsValid(x, y, Parent.DelayedUpdateEnabled);
                            valueRange.Update(result);
                            graphResultsMatrix.TemporaryRangePointCount = graphResultsMatrix.NumberOfPoints;
                        }
                    }
                }
            }
            return valueRange;
        }

        #endregion

        public void ResetScaling()
        {
            // Does nothing when no scaling object exists.
            _scaling?.ResetScaling();
        }

        public float GetScaleFactor(Rectangle rect)
        {
            return float.NaN;
        }

        public double BaseValueToDisplayValue(double baseValue)
	    {
	        // Converts with the axis's FirstDisplayVariable; the two-argument overload does the
	        // override lookup.
	        return BaseValueToDisplayValue(baseValue, FirstDisplayVariable);
	    }

        /// <summary>
        /// Prefers the override registered for the variable's Id and falls back to the variable's
        /// own conversion; both use this axis's _preferences. A null variable returns the value
        /// untouched.
        /// </summary>
        public double BaseValueToDisplayValue(double baseValue, IVariableDisplay variable)
        {
	        if (variable != null)
	        {
	            var variableWithOverride = FindVariableWithOverride(variable.Id);
	            return variableWithOverride != null
	                ? variableWithOverride.ConvertToDisplay(baseValue, _preferences)
	                : variable.ConvertToDisplay(baseValue, _preferences);
	        }
	        return baseValue;
        }

        public double BaseValueToDisplayValue(double baseValue, Guid variableId)
        {
            // An unknown Id gives a null variable, so the value comes back unchanged; a found
            // override is looked up again by its own Id in the overload.
            return BaseValueToDisplayValue(baseValue, FindVariableWithOverride(variableId));
        }

        /// <summary>
        /// Converts the array in place, since nothing is returned, and picks the override or the
        /// variable as the scalar overload does; a null variable leaves the array as it was.
        /// </summary>
        public void BaseValueToDisplayValue(double[] baseValues, int count, IVariableDisplay variable)
        {
            if (variable != null)
            {
                var variableWithOverride = FindVariableWithOverride(variable.Id);
                if (variableWithOverride != null)
                {
                    variableWithOverride.ConvertToDisplay(baseValues, count, _preferences);
                }
                else
                {
                    variable.ConvertToDisplay(baseValues, count, _preferences);
                }
            }            
        }

        public double DisplayValueToBaseValue(double displayValue)
	    {
	        return DisplayValueToBaseValue(displayValue, FirstDisplayVariable);
	    }

        /// <summary>
        /// Inverse of BaseValueToDisplayValue with the same override-first rule; a null variable
        /// returns the display value unchanged.
        /// </summary>
        public double DisplayValueToBaseValue(double displayValue, IVariableDisplay variable)
        {
            if (variable != null)
            {
                var variableWithOverride = FindVariableWithOverride(variable.Id);
                return variableWithOverride != null
                    ? variableWithOverride.ConvertFromDisplay(displayValue, _preferences)
                    : variable.ConvertFromDisplay(displayValue, _preferences);
            }
            return displayValue;
        }

        public double DisplayValueToBaseValue(double displayValue, Guid variableId)
        {
            return DisplayValueToBaseValue(displayValue, FindVariableWithOverride(variableId));
        }

        public float BaseValueToDisplayPosition(double baseValue)
        {
	        // Converts base units to display units through FirstDisplayVariable, then to a pixel
	        // position with the AbsoluteScale handling of DisplayValueToDisplayPosition.
	        return DisplayValueToDisplayPosition(BaseValueToDisplayValue(baseValue));
	    }

        public float BaseValueToDisplayPosition(double baseValue, IVariableDisplay variable)
        {
            return DisplayValueToDisplayPosition(BaseValueToDisplayValue(baseValue, variable));
        }
        public double DisplayPositionToBaseValue(float displayPosition, AxisValueType axisValueType)
	    {
	        // Reverse chain: pixel position to display value for the given value type, then to
	        // base units through FirstDisplayVariable.
	        return DisplayValueToBaseValue(DisplayPositionToDisplayValue(displayPosition, axisValueType));
	    }

        /// <summary>
        /// The inverse of BaseValueToDisplayPosition(double): the position taken as an actual value.
        /// </summary>
        public double DisplayPositionToBaseValue(float displayPosition)
        {
            return DisplayPositionToBaseValue(displayPosition, AxisValueType.ActualValue);
        }

        public float DisplayValueToDisplayPosition(double displayValue)
        {
            // With AbsoluteScale, finite values are placed by magnitude, so -5 and 5 land on the
            // same position; NaN and infinities pass through unchanged to the validity check
            // downstream.
            if (AbsoluteScale && !double.IsNaN(displayValue) && !double.IsInfinity(displayValue))
            {
                displayValue = Math.Abs(displayValue);
            }
            return DisplayValueToDisplayPositionNoConvert(displayValue);
        }

        public float GetAxisLineDisplayPositionNoConvert(double lineAtValue)
        {
            // Stays 0 when no line value is given and the scale is not yet calculated.
            float linePosition = 0F;
            if (double.IsNaN(lineAtValue))
            {
                // Values are given on axis object itself. 
                if (Scaling.ScaleCalculated)
                {
                    // Without a value, the line sits at the middle of the calculated scale: for a
                    // ScaleRange with Min 20 and Range 60 it is drawn at 50.
                    double value = Scaling.CalculatedScaling.ScaleRange.Min + (Scaling.CalculatedScaling.ScaleRange.Range / 2.0);
                    linePosition = DisplayValueToDisplayPositionNoConvert(value);
                }
            }
            else
            {
                // Values are coming from result Chart i.e. zero offset Y format
                linePosition = DisplayValueToDisplayPositionNoConvert(lineAtValue);
            }
            return linePosition;
        }

        public float GetAxisLineDisplayPosition(double lineAtValue, RectangleF location)
        {
            float linePosition = 0F;
            // Unlike the no-location overload, the midpoint case goes through
            // DisplayValueToDisplayPosition, which applies AbsoluteScale, while a given value is
            // placed without that step.
            if (double.IsNaN(lineAtValue))
            {
                // Values are given on axis object itself. 
                if (Scaling.ScaleCalculated)
                {
                    double value = Scaling.CalculatedScaling.ScaleRange.Min + (Scaling.CalculatedScaling.ScaleRange.Range / 2.0);
                    linePosition = DisplayValueToDisplayPosition(value, location);
                }
            }
            else
            {
                // Values are coming from result Chart i.e. zero offset Y format
                linePosition = DisplayValueToDisplayPositionNoConvert(lineAtValue, location);
            }
            return linePosition;
        }
        /// <summary>
        /// Returns 0 when the axis is disposed, the value fails IsValidValue or the scale is not
        /// calculated. The log is taken before the linear mapping, so the logged value is what gets
        /// placed against the cached scale min and range.
        /// </summary>
        public float DisplayValueToDisplayPositionNoConvert(double displayValue)
        {
            double displayPosition = 0.0;
            if (!AlreadyDisposed)
            {
                if (IsValidValue(displayValue) && (_scaling.ScaleCalculated))
                {
                    if (LogScale)
                    {
                        displayValue = Log(displayValue);
                    }
                    displayPosition = DisplayValueToDisplayPositionScaled(displayValue);
                }
            }
            return (float)displayPosition;
        }

        /// <summary>
        /// Adds normalization to the mapping above. With NormalizedScale, a matrix present and a
        /// non-zero valueRange.Range, the value becomes its fraction of valueRange: value 15 with
        /// Min 10 and Range 20 gives 0.25. The log step runs first, so normalization works on the
        /// logged value.
        /// </summary>
        public float DisplayValueToDisplayPositionNoConvert(double displayValue, IGraphResultsMatrix graphResultsMatrix, DoubleRange valueRange)
        {
            double displayPosition = 0.0;
            if (!AlreadyDisposed)
            {
                if (IsValidValue(displayValue) && (_scaling.ScaleCalculated))
                {
                    if (LogScale)
                    {
                        displayValue = Log(displayValue);
                    }

                    if (NormalizedScale)
                    {
                        if ((graphResultsMatrix != null) && !DoubleRange.IsValueZero(valueRange.Range))
                        {
                            displayValue = (displayValue - valueRange.Min) / valueRange.Range;
                        }
                    }

                    displayPosition = DisplayValueToDisplayPositionScaled(displayValue);
                }
            }
            return (float)displayPosition;
        }

        #region Display Position Logic

        /// <summary>
        /// Maps a display value linearly onto DisplayObject.Location: subtract the cached scale min
        /// (offset included), divide by the cached range, then scale by the axis length. Example:
        /// min 0, range 100 and value 25 on a horizontal axis at Left 50 with Width 200 give 0.25
        /// and position 100. A zero cached range skips the division, so the raw difference is used.
        /// </summary>
        private float DisplayValueToDisplayPositionScaled(double displayValue)
		{
		    double displayPosition = 0.0;
			if (!AlreadyDisposed)
			{
				double position = displayValue - _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
				if (!DoubleRange.IsValueZero(_scaling.CalculatedScaling.CachedRange))
				{
					position = position / _scaling.CalculatedScaling.CachedRange;
				}

				if (Horizontal)
				{
					// An inverted horizontal axis runs from Right toward Left; in the example
					// above it gives Right minus 50.
					if (InvertedScale)
					{
						displayPosition = DisplayObject.Location.Right - (DisplayObject.Location.Width * position);
					}
					else
					{
						displayPosition = DisplayObject.Location.Left + (DisplayObject.Location.Width * position);
					}
				}
				else
				{
					// Screen y grows downward, so a normal vertical axis counts up from Bottom
					// while an inverted one counts down from Top.
					if (InvertedScale)
					{
						displayPosition = DisplayObject.Location.Top + (DisplayObject.Location.Height * position);
					}
					else
					{
						displayPosition = DisplayObject.Location.Bottom - (DisplayObject.Location.Height * position);
					}
				}
			}
			return (float)displayPosition;
		}

		/// <summary>
		/// Performs the same linear mapping as DisplayValueToDisplayPositionScaled but skips the
		/// validity, scale-calculated and log steps of the NoConvert path; it returns 0 only when
		/// the axis is disposed.
		/// </summary>
		public float ScaleValueToPositionNoConvert(double displayValue)
		{
			if (!AlreadyDisposed)
			{
				double position = displayValue - _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
				if (!DoubleRange.IsValueZero(_scaling.CalculatedScaling.CachedRange))
				{
					position = position / _scaling.CalculatedScaling.CachedRange;
				}

				double displayPosition;
				if (Horizontal)
				{
					if (InvertedScale)
					{
						displayPosition = DisplayObject.Location.Right - (DisplayObject.Location.Width * position);
					}
					else
					{
						displayPosition = DisplayObject.Location.Left + (DisplayObject.Location.Width * position);
					}
				}
				else
				{
					if (InvertedScale)
					{
						displayPosition = DisplayObject.Location.Top + (DisplayObject.Location.Height * position);
					}
					else
					{
						displayPosition = DisplayObject.Location.Bottom - (DisplayObject.Location.Height * position);
					}
				}
				return (float)displayPosition;
			}
			return 0f;
		}

		/// <summary>
		/// Applies the AbsoluteScale magnitude rule to finite values, then hands the value to the
		/// location-based NoConvert overload.
		/// </summary>
		public float DisplayValueToDisplayPosition(double displayValue, RectangleF location)
		{
			if (AbsoluteScale && !double.IsNaN(displayValue) && !double.IsInfinity(displayValue))
			{
				displayValue = Math.Abs(displayValue);
			}
			return DisplayValueToDisplayPositionNoConvert(displayValue, location);
		}
		#endregion
	}
}
