/*
 * Builds the data-export description of an analysis step as a flat stream of ParameterInformation
 * items, and computes a fit-error score for the step's model. CreateDataExportParameters emits the
 * model name and equation, then an Inputs collection (X1/Y1 column references plus visible input
 * and limit parameters), an Outputs collection (visible calculated and output parameters) and a
 * PassFailResults collection, delegating each element to small static iterator helpers. A shared
 * name set keeps exported parameter names unique within each collection. Virtual label members
 * supply per-label defaults and visibility lookups, and GeneralStandardErrorCalculation reduces
 * the matrix input and output data to one error figure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.Common.Analysis;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Schema = CalroVex.Common.DataExportSchema;

namespace CalroVex.CommonComponents.Analysis
{
    public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
    {
        #region Public Properties
        /// <summary>
        /// This is an iterator, so nothing here runs until the caller starts enumerating; the call
        /// below, the container construction and the null-zone check all happen lazily on the first
        /// MoveNext, not when the method is called.
        /// </summary>
        internal IEnumerable<ParameterInformation> CreateDataExportParameters(IResultsFile resultsFile)
        {
            BeforeGetLabelOrLogText();
            // The container is built once per export from the results file and passed to every
            // parameter helper, so all parameters resolve their export fields against the same
            // lookup.
            var dataExportFieldByScalarIdByBucketIdContainer = new AnalysisDataExportFieldByScalarIdByBucketIdContainer(resultsFile, AnalysisInterfaceElement.FieldByScalarId);
            var variablePreferences = _model.VariablePreferences;
            var matrixInputData = MatrixInputData;
            IResultsZone inputZone = matrixInputData.InputZone;
            // Without an input zone the export is empty: not even the name and equation are
            // emitted, because the break comes before the first yield.
            if (inputZone == null)
            {
                yield break;
            }
            yield return ParameterInformation.CreateString(_model.Name, AnalysisType.Name);
            yield return ParameterInformation.CreateString(_model.DisplayEquation, AnalysisType.Equation);
            yield return ParameterInformation.CreateCollectionStart(Schema.Analysis.Inputs);
            IVariableDisplay xVariable = GetVariable(matrixInputData.Variables[0]);
            IVariableDisplay yVariable = GetVariable(matrixInputData.Variables[1]);
            var analyseableViewAxes = matrixInputData.GraphAxes;
            // Scale type is exported only when the first required input variable accepts any X and
            // any Y and graph axes exist; axis 0 is then attached to X1 and axis 1 to Y1,
            // otherwise null is passed and no ScaleType item is written.
            bool isMathematicalModel = RequiredInputVariables[0].CanTakeAnyX && RequiredInputVariables[0].CanTakeAnyY;
            bool graphAxesPresent = analyseableViewAxes != null;
            bool includeScaleType = isMathematicalModel && graphAxesPresent;
            foreach (ParameterInformation p in CreateAnalysisColumnReferenceEnumerable(resultsFile, "X1", xVariable, variablePreferences, null, inputZone, includeScaleType ? analyseableViewAxes[0] : null))
            {
                yield return p;
            }
            foreach (ParameterInformation p in CreateAnalysisColumnReferenceEnumerable(resultsFile, "Y1", yVariable, variablePreferences, null, inputZone, includeScaleType ? analyseableViewAxes[1] : null))
            {
                yield return p;
            }

            // These analysed X and Y variables are handed to every parameter and pass/fail helper
            // so values and units are formatted against the same pair of variables.
            var variables = new List<IVariableDisplay> { VariablesManager.Instance.FindVariable(_model.AnalysedXVariable), VariablesManager.Instance.FindVariable(_model.AnalysedYVariable) };

            // The set is shared by the input and limit loops, so a name used by an input parameter
            // forces a suffix on a later limit parameter with the same name; it is cleared before
            // the Outputs collection so outputs get their own namespace.
            var parameterNames = new HashSet<string>();
            for (int i = 0; i < InputParameters.Count; ++i)
            {
                var parameter = InputParameters[i];
                var scalar = parameter.Scalar;
                // Input parameters are dropped when hidden or when their value is NaN; the limit,
                // calculated and output loops below do not test for NaN.
                if (!scalar.Visible || Double.IsNaN(parameter.Value))
                {
                    continue;
                }

                foreach (ParameterInformation p in CreateAnalysisParameterEnumerableWithFieldLookup(dataExportFieldByScalarIdByBucketIdContainer, parameter, _model, variablePreferences, variables, parameterNames))
                {
                    yield return p;
                }
            }

            for (int i = 0; i < LimitParameters.Count; ++i)
            {
                var parameter = LimitParameters[i];
                var scalar = parameter.Scalar;
                if (!scalar.Visible)
                {
                    continue;
                }
                // A visible limit parameter is still exported only if its index is in
                // XCursorParametersVisible.
                if (!XCursorParametersVisible.Contains(i))
                {
                    continue;
                }
                foreach (ParameterInformation p in CreateAnalysisParameterEnumerableWithFieldLookup(dataExportFieldByScalarIdByBucketIdContainer, parameter, _model, variablePreferences, variables, parameterNames))
                {
                    yield return p;
                }
            }

            yield return ParameterInformation.CreateCollectionEnd(Schema.Analysis.Inputs);
            yield return ParameterInformation.CreateCollectionStart(Schema.Analysis.Outputs);
            parameterNames.Clear();
            for (int i = 0; i < Parameters.Count; ++i)
            {
                var parameter = Parameters[i];
                var scalar = parameter.Scalar;
                if (!parameter.Scalar.Visible)
                {
                    continue;
                }
                // Calculated parameters are filtered by their label visibility entry, so a
                // parameter whose scalar is visible but whose label is hidden is left out of the
                // export.
                if (!IsLabelVisible(AnalysisParameterType.CalculatedValueInput, i, out _, out _, LabelVisibility))
                {
                    continue;
                }
                foreach (ParameterInformation p in CreateAnalysisParameterEnumerableWithFieldLookup(dataExportFieldByScalarIdByBucketIdContainer, parameter, _model, variablePreferences, variables, parameterNames))
                {
                    yield return p;
                }
            }
            for (int i = 0; i < OutputParameters.Count; ++i)
            {
                var parameter = OutputParameters[i];
                var scalar = parameter.Scalar;
                if (!scalar.Visible)
                {
                    continue;
                }
                // Output parameters are checked against the output-parameter visibility key, using
                // the same index as in OutputParameters.
                if (!IsLabelVisible(AnalysisParameterType.OutputValue, i, out _, out _, LabelVisibility))
                {
                    continue;
                }
                foreach (ParameterInformation p in CreateAnalysisParameterEnumerableWithFieldLookup(dataExportFieldByScalarIdByBucketIdContainer, parameter, _model, variablePreferences, variables, parameterNames))
                {
                    yield return p;
                }
            }
            yield return ParameterInformation.CreateCollectionEnd(Schema.Analysis.Outputs);
            // Pass/fail results follow the Outputs collection as a separate top-level collection,
            // reusing the same preferences and analysed variables.
            foreach (ParameterInformation parameterInformation in CreatePassFailResultsParameterInformationEnumerable(variablePreferences, variables))
            {
                yield return parameterInformation;
            }
        }

        /// <summary>
        /// For each result from applying the pass/fail definitions to the calculated and output
        /// parameters, emits an element start, the type-specific fields, then the parameter's
        /// symbolic name, the passed flag and its value with units.
        /// </summary>
        private IEnumerable<ParameterInformation> CreatePassFailResultsParameterInformationEnumerable(IVariablePreferences variablePreferences, List<IVariableDisplay> variables)
        {
            yield return ParameterInformation.CreateCollectionStart(Schema.Analysis.PassFailResults);
            foreach (AnalysisPassFailResult passFailResult in AnalysisPassFailCalculator.ApplyPassFailDefinitions(_model, Parameters, OutputParameters, PassFailDefinitions))
            {
                IAnalysisParameterBase analysisParameter = passFailResult.Parameter;
                // The exported value is the displayValue produced here by GetValueText, not read
                // directly from the parameter, so it follows the same formatting path as the
                // on-screen text.
                analysisParameter.GetValueText(_model, variablePreferences, variables, false, out var displayValue, out _, out _, false);
                yield return ParameterInformation.CreateCollectionElementStart();
                // The type dispatch below is not itself an iterator, so an unknown pass/fail type
                // throws at this point, during enumeration, after this element's start has already
                // been yielded.
                foreach (ParameterInformation parameterInfo in CreateParameterInformationFromAnalysisPassFailType(passFailResult))
                {
                    yield return parameterInfo;
                }
                string unit = String.Empty;
                yield return ParameterInformation.CreateString(analysisParameter.GetSymbolicNameText(variablePreferences, false, out unit), Schema.AnalysisPassFailResult.Parameter);
                yield return ParameterInformation.CreateBool(passFailResult.Passed, Schema.AnalysisPassFailResult.Passed);
                yield return ParameterInformation.CreateDouble(displayValue, Schema.AnalysisPassFailResult.Value, units:analysisParameter.GetStronglyTypedUnits(_model, variablePreferences, variables));
            }
            yield return ParameterInformation.CreateCollectionEnd(Schema.Analysis.PassFailResults);
        }

        /// <summary>
        /// Chooses the field set for a result from its definition's PassFailType; each of the three
        /// known types writes a Type string and two numeric limits.
        /// </summary>
        static IEnumerable<ParameterInformation> CreateParameterInformationFromAnalysisPassFailType(AnalysisPassFailResult analysisPassFailResult)
        {
            AnalysisPassFailType passFailType = analysisPassFailResult.Definition.PassFailType;
            switch (passFailType)
            {
                case AnalysisPassFailType.MinMax:
                    return CreateParameterInformationForMinMax(analysisPassFailResult);
                case AnalysisPassFailType.TargetAndPercentTolerance:
                    return CreateParameterInformationForTargetAndPercentTolerance(analysisPassFailResult);
                case AnalysisPassFailType.TargetAndValueTolerance:
                    return CreateParameterInformationTargetAndValueTolerance(analysisPassFailResult);
                default:
                    // Any type outside the three handled cases stops the whole export with an
                    // exception rather than writing a partial element.
                    throw new Exception("Unknown analysis pass fail type: " + passFailType);
            }
        }

        /// <summary>
        /// MinMax writes its Max limit before its Min limit.
        /// </summary>
        static IEnumerable<ParameterInformation> CreateParameterInformationForMinMax(AnalysisPassFailResult analysisPassFailResult)
        {
            yield return ParameterInformation.CreateString("MinMax", Schema.AnalysisPassFailResult.Type);
            yield return ParameterInformation.CreateDouble(analysisPassFailResult.Definition.Max, Schema.AnalysisPassFailResult.MaxValue);
            yield return ParameterInformation.CreateDouble(analysisPassFailResult.Definition.Min, Schema.AnalysisPassFailResult.MinValue);
        }

        /// <summary>
        /// The percentage tolerance is written as stored in the definition, alongside the target.
        /// </summary>
        static IEnumerable<ParameterInformation> CreateParameterInformationForTargetAndPercentTolerance(AnalysisPassFailResult analysisPassFailResult)
        {
            yield return ParameterInformation.CreateString("TargetAndPercentTolerance", Schema.AnalysisPassFailResult.Type);
            yield return ParameterInformation.CreateDouble(analysisPassFailResult.Definition.Target, Schema.AnalysisPassFailResult.TargetValue);
            yield return ParameterInformation.CreateDouble(analysisPassFailResult.Definition.PercentageTolerance, Schema.AnalysisPassFailResult.PercentageTolerance);
        }

        static IEnumerable<ParameterInformation> CreateParameterInformationTargetAndValueTolerance(AnalysisPassFailResult analysisPassFailResult)
        {
            yield return ParameterInformation.CreateString("TargetAndValueTolerance", Schema.AnalysisPassFailResult.Type);
            yield return ParameterInformation.CreateDouble(analysisPassFailResult.Definition.Target, Schema.AnalysisPassFailResult.TargetValue);
            yield return ParameterInformation.CreateDouble(analysisPassFailResult.Definition.ValueTolerance, Schema.AnalysisPassFailResult.ValueTolerance);
        }

        /// <summary>
        /// Emits nothing when the parameter cannot produce its information; in that case
        /// GetUniqueParameterName is never reached, so a skipped parameter does not reserve a name
        /// in the set.
        /// </summary>
        static IEnumerable<ParameterInformation> CreateAnalysisParameterEnumerableWithFieldLookup(IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer, IAnalysisParameterBase parameter, AnalysisModel model, IVariablePreferences variablePreferences, List<IVariableDisplay> variables, HashSet<string> parameterNames)
        {
            if (parameter.TryGetParameterInformation(model, variablePreferences, variables, dataExportFieldByScalarIdByScalarBucketIdContainer, out ParameterInformation parameterInformation))
            {
                yield return ParameterInformation.CreateCollectionElementStart();
                // The name is taken at enumeration time, so parameters are named in the order they
                // are exported.
                yield return ParameterInformation.CreateString(GetUniqueParameterName(parameter, variablePreferences, parameterNames), AnalysisInterfaceElement.Name);
                yield return ParameterInformation.CreateString(nameof(AnalysisInterfaceElementType.Value), AnalysisInterfaceElement.Type);
                yield return parameterInformation;
            }
        }

        /// <summary>
        /// Strips rich-text markers from the symbolic name, then adds it to the set; if it is
        /// already present, tries suffixes _0, _1 and so on until Add succeeds. For example three
        /// parameters named k become k, k_0 and k_1; a later parameter really named k_0 would then
        /// become k_0_0.
        /// </summary>
        static string GetUniqueParameterName(IAnalysisParameterBase parameter, IVariablePreferences variablePreferences, HashSet<string> parameterNames)
        {
            var parameterName = AnalysisModel.RemoveKnownRichTextMarkersFromText(parameter.GetSymbolicNameText(variablePreferences, false, out _));

            string uniqueParameterName = parameterName;
            for (int i = 0; !parameterNames.Add(uniqueParameterName); ++i)
            {
                // The invariant culture keeps the numeric suffix free of locale-specific digits or
                // separators.
                uniqueParameterName = parameterName + "_" + i.ToString(CultureInfo.InvariantCulture);
            }

            return uniqueParameterName;
        }

        /// <summary>
        /// Writes one Column element: its name (X1 or Y1 from the caller), the Column type, the
        /// column reference fields and then the data set reference of the given zone.
        /// </summary>
        static IEnumerable<ParameterInformation> CreateAnalysisColumnReferenceEnumerable(IResultsFile resultsFile, string propertyNameToUse, IVariableDisplay variable, IVariablePreferences variablePreferences, VariableOverrideCollection overrides, IResultsZone resultsZone, IAnalyseableViewAxis analyseableViewAxisForScaleType)
        {
            yield return ParameterInformation.CreateCollectionElementStart();
            yield return ParameterInformation.CreateString(propertyNameToUse, AnalysisInterfaceElement.Name);
            yield return ParameterInformation.CreateString(nameof(AnalysisInterfaceElementType.Column), AnalysisInterfaceElement.Type);

            foreach (ParameterInformation parameterInformation in CreateColumnReferenceEnumerable(variable, variablePreferences, overrides, analyseableViewAxisForScaleType))
            {
                yield return parameterInformation;
            }
            foreach (ParameterInformation parameterInformation in CreateDataSetReferenceEnumerable(resultsFile, resultsZone))
            {
                yield return parameterInformation;
            }
        }

        /// <summary>
        /// Always writes the variable name; ScaleType only when an axis was supplied, and Unit only
        /// when the current units are non-empty.
        /// </summary>
        static IEnumerable<ParameterInformation> CreateColumnReferenceEnumerable(IVariableDisplay variable, IVariablePreferences variablePreferences, VariableOverrideCollection overrides, IAnalyseableViewAxis axisForScaleType)
        {
            yield return ParameterInformation.CreateString(variable.Name, ColumnReference.Name);
            if (axisForScaleType != null)
            {
                yield return ParameterInformation.CreateString(GetScaleTypeString(axisForScaleType), ColumnReference.ScaleType);
            }
            string unit = variable.GetCurrentUnits(variablePreferences, overrides);
            if (!String.IsNullOrEmpty(unit))
            {
                yield return ParameterInformation.CreateString(unit, ColumnReference.Unit);
            }
        }

        /// <summary>
        /// A log axis with natural base gives Ln, a log axis with any other base gives Log, and a
        /// non-log axis gives Linear.
        /// </summary>
        static string GetScaleTypeString(IAnalyseableViewAxis axisForScaleType)
        {
            if (axisForScaleType.LogScale)
            {
                return axisForScaleType.LogBase == LogBase.Natural ? "Ln" : "Log";
            }
            return "Linear";
        }

        static IEnumerable<ParameterInformation> CreateDataSetReferenceEnumerable(IResultsFile resultsFile, IResultsZone resultsZone)
        {
            // The zone's Id and Name identify which results data set the column reference points
            // at.
            yield return ParameterInformation.CreateGuid(resultsZone.Id, ResultsStepReference.Id);
            yield return ParameterInformation.CreateString(resultsZone.Name, ResultsStepReference.Name);
        }

        #region Label output counts. All of these must be the same.
        /// <summary>
        /// Base steps have a single label; the arrays below are all sized from this count, so an
        /// override that changes it keeps them consistent.
        /// </summary>
        internal virtual int LabelCount => 1;
        // zero based zone indices
        internal virtual int[] LabelOutputZoneIndices
        {
            get
            {
                // A new array is built on every get, holding 0 to LabelCount - 1, so label i maps
                // to zone i; with the default count of 1 this is just 0.
                int[] outputIndices = new int[LabelCount];
                for (int i = 0; i < LabelCount; i++)
                {
                    outputIndices[i] = i;
                }
                return outputIndices;
            }
        }
        internal virtual bool[] LabelDrawArrows
        {
            get
            {
                // Every label takes the same ForceArrows value in this base implementation.
                var drawAsFilled = new bool[LabelCount];
                for (var i = 0; i < LabelCount; i++)
                {
                    drawAsFilled[i] = ForceArrows;
                }

                return drawAsFilled;
            }
        }
        internal virtual bool[] LabelSuppressMarkers
        {
            get
            {
                // Every entry is false, so markers are not suppressed for any label in the base
                // implementation.
                var showMarker = new bool[LabelCount];
                for (var i = 0; i < LabelCount; i++)
                {
                    showMarker[i] = false;
                }
                return showMarker;
            }
        } 
        #endregion

        /// <summary>
        /// Maps the parameter type to the matching label visibility key for the given index; any
        /// type other than input, limit or calculated, including OutputValue, falls through to the
        /// output-parameter key. The base version always reports label index 0 and no suppressed
        /// text.
        /// </summary>
        protected virtual bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            suppressText = false;
            labelIndex = 0;
            bool visible;
            if (type == AnalysisParameterType.InputValue)
            {
                visible = labelVisibility[LabelVisibilityKey.InputParameter(index)].Visible;
            }
            else if (type == AnalysisParameterType.LimitValue)
            {
                visible = labelVisibility[LabelVisibilityKey.LimitParameter(index)].Visible;
            }
            else if (type == AnalysisParameterType.CalculatedValueInput)
            {
                visible = labelVisibility[LabelVisibilityKey.CalculatedParameter(index)].Visible;
            }
            else
            {
                visible = labelVisibility[LabelVisibilityKey.OutputParameter(index)].Visible;
            }
            return visible;
        }

        /// <summary>
        /// Replaces any existing appearance with a new one for the current model and fills it with
        /// defaults.
        /// </summary>
        private void CreateAppearance()
        {
            _appearance = new AnalysisStepAppearance(_model);
            _appearance.LoadDefaults();
        }
        #endregion Public Properties

        #region Calculations
        #region Common Helper functions

        /// <summary>
        /// Returns a fit-error score for the current model. For each region and Y column it takes
        /// the root of the squared differences between actual and model values, scaled by the
        /// column's value range times 1000; columns, then regions, are combined with a power mean.
        /// Penalties of 100000 are added for out-of-range parameters and for an invalid parameter
        /// combination.
        /// </summary>
        private double GeneralStandardErrorCalculation()
        {
            double stdError = 0.0;

            AnalysisMatrixInputData inputData = MatrixInputData;
            if (inputData != null)
            {
                //check if any parameters are out-of-range
                foreach (AnalysisCalculatedParameter para in _parameters)
                {
                    // Each out-of-range parameter adds 100000 here, but this total is only used as
                    // the starting squared-difference sum of every column below; the final score
                    // comes from the region combination, not from this running value directly.
                    if (para.OutputValueOutOfRange)
                    {
                        stdError += 100000;
                    }
                }

                int numRegions = inputData.RegionCount;
                double[] totalR = new double[numRegions];
                for (int iR = 0; iR < numRegions; iR++)
                {
                    AnalysisMatrix xData = inputData.InputData[iR];
                    AnalysisMatrix yData = inputData.OutputData[iR];

                    // The column count comes from the Y variable count and is the same for every
                    // region.
                    int numCols = inputData.Variables.YCount;
                    var diff2SumByCol = new double[numCols];
                    var maxValByCol = new double[numCols];
                    var minValByCol = new double[numCols];
                    var rByCol = new double[numCols]; //r for each Y
                    for (var colI = 0; colI < numCols; colI++)
                    {
                        // Seeding with the penalty total folds out-of-range penalties into every
                        // column's error; min and max start at the opposite extremes so the first
                        // value replaces them.
                        diff2SumByCol[colI] = stdError;
                        maxValByCol[colI] = double.MinValue;
                        minValByCol[colI] = double.MaxValue;
                    }

                    int numRows = xData.RowCount;
                    // The log branch is only taken for user-defined models plotted on a log Y
                    // axis. For every other model, any StandardErrorType other than
                    // Standard also falls into the else branch below, even though
                    // it is labelled as the log-scale case.
                    bool isYAxisLog = _model.ModelDefinition.IsUserDefined && inputData.GraphAxes != null && inputData.GraphAxes[1].LogScale;
                    if (_definition.StandardErrorType == AnalysisStandardErrorType.Standard && !isYAxisLog)
                    {
                        for (int yI = 0; yI < numCols; yI++)
                        {
                            // Y data sits in matrix columns 1 and up, so column 0 of each matrix
                            // is never read here.
                            int yColumnIndex = yI + 1;
                            for (int rowI = 0; rowI < numRows; rowI++)
                            {
                                double xVal = xData[rowI, yColumnIndex]; //actual value
                                double yVal = yData[rowI, yColumnIndex]; //model output value
                                if (xVal > maxValByCol[yI])
                                {
                                    maxValByCol[yI] = xVal;
                                }
                                if (xVal < minValByCol[yI])
                                {
                                    minValByCol[yI] = xVal;
                                }
                                diff2SumByCol[yI] += ((yVal - xVal) * (yVal - xVal));
                            }
                            // When all actual values are positive the minimum is clamped to 0, so
                            // the range runs from zero. Example: actual 1 and 3, model 2 and 3, no
                            // penalty: sum 1, range 3 - 0, score sqrt(1 / 1) / 3 * 1000 = 333.33.
                            if (minValByCol[yI] > 0.0)
                            {
                                minValByCol[yI] = 0.0;
                            }
                            // With one row the score is the plain root of the sum, unscaled by
                            // range; with more rows and a zero sum the score stays at positive
                            // infinity.
                            rByCol[yI] = double.PositiveInfinity;
                            if (numRows == 1)
                            {
                                rByCol[yI] = Math.Sqrt(diff2SumByCol[yI] / numRows);
                            }
                            else if (diff2SumByCol[yI] != 0)
                            {
                                rByCol[yI] = (Math.Sqrt(diff2SumByCol[yI] / (numRows - 1)) / Math.Abs(maxValByCol[yI] - minValByCol[yI])) * 1000;
                            }
                        }

                    }
                    else  //Log Axis scale
                    {
                        for (var colI = 0; colI < numCols; colI++)
                        {
                            int yColumnIndex = colI + 1;
                            int actualRows = 0;
                            for (int rowI = 0; rowI < numRows; rowI++)
                            {
                                double xVal = xData[rowI, yColumnIndex];
                                double yVal = yData[rowI, yColumnIndex];
                                // Only rows with a positive actual value are counted and both
                                // values are taken as natural logs; a non-positive model value
                                // becomes -100 so it still counts as a large miss. The range here
                                // is not clamped to zero.
                                if (xVal > 0)
                                {
                                    xVal = Math.Log(xVal);
                                    yVal = yVal > 0 ? Math.Log(yVal) : -100.0;  //give output value of smallest value to start
                                    ++actualRows;
                                    if (xVal > maxValByCol[colI])
                                    {
                                        maxValByCol[colI] = xVal;
                                    }
                                    if (xVal < minValByCol[colI])
                                    {
                                        minValByCol[colI] = xVal;
                                    }
                                    diff2SumByCol[colI] += ((yVal - xVal) * (yVal - xVal));
                                }
                            }
                            // The same one-row and zero-sum rules as the linear branch apply, but
                            // counted over actualRows rather than all rows.
                            rByCol[colI] = double.PositiveInfinity;
                            if (actualRows == 1)
                            {
                                rByCol[colI] = Math.Sqrt(diff2SumByCol[colI] / actualRows);
                            }
                            else if (diff2SumByCol[colI] != 0)
                            {
                                rByCol[colI] = (Math.Sqrt(diff2SumByCol[colI] / (actualRows - 1)) / Math.Abs(maxValByCol[colI] - minValByCol[colI])) * 1000;
                            }
                        }
                    }

                    // Several columns are combined as (sum of r^n)^(1/n) with n the column count;
                    // for example r values 3 and 4 give sqrt(9 + 16) = 5. totalR starts at zero
                    // for each region because the array is new.
                    if (numCols == 1)
                    {
                        totalR[iR] = rByCol[0];
                    }
                    else
                    {
                        for (int colI = 0; colI < numCols; colI++)
                        {
                            totalR[iR] += Math.Pow(rByCol[colI], numCols);
                        }
                        totalR[iR] = Math.Pow(totalR[iR], 1.0 / (double)numCols);
                    }
                }

                double totalRR = 0;
                // Regions are combined the same way, with the exponent set to the region count.
                if (numRegions == 1)
                {
                    totalRR = totalR[0];
                }
                else
                {
                    for (var regionIndex = 0; regionIndex < numRegions; regionIndex++)
                    {
                        totalRR += Math.Pow(totalR[regionIndex], numRegions);
                    }
                    totalRR = Math.Pow(totalRR, 1.0 / (double)numRegions);
                }

                stdError = totalRR;
            }

            // This penalty is added to the final score and applies even when there is no matrix
            // input data, in which case the result is 0 or 100000.
            if (CalculatedParameterCombinationInvalid)
            {
                stdError += 100000;
            }
            return stdError;
        }
        #endregion Common Helper functions
        #endregion Calculations
    }
}
