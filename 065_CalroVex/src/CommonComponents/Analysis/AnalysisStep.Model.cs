/*
 * Runs one curve-fitting analysis step and turns its results into output zones and label text.
 * Analyse checks the user equations, copies input parameter values to the outputs and calls
 * DoAnalysis, which seeds start values and hands this object to a Simplex minimizer as its client.
 * On a normal finish, PostAnalysis rebuilds the theoretical curve from the output matrix's X
 * column, computes fit statistics and builds one result zone per output matrix. The label builders
 * read the output parameters and pass/fail results and join their fields with '#'; the CurveYatX
 * and CurveXatY models get their own formats. The creation methods expand parameter definitions
 * into the input, output and limit lists that the other methods index by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.Analysis
{
    public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gives the NonDataVariables list stored for the zone at index, or a new empty list when
        /// index is not below the entry count.
        /// </summary>
        public List<Guid> GetAdditionalNonDataVariables(int index)
        {
            var list = new List<Guid>();
            if (index < _additionalInputZoneData.Count)
            {
                list = _additionalInputZoneData[index].NonDataVariables;
            }
            return list;
        }

        #endregion

        #region Bespoke Methods
        /// <summary>
        /// Method defines the input data (if available) to the object 
        /// prior to it commencing its main intialization.
        /// </summary>
        protected virtual bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            return true;
        }

        /// <summary>
        /// Overridable hook that does no work in the base class and reports success by returning
        /// true.
        /// </summary>
        protected virtual bool BespokeInitializationEpilogue()
        {
            return true;
        }

        /// <summary>
        /// Does nothing when the zone's File is null. Otherwise it casts the zone to
        /// IResultsZoneMain and its File to ISummaryScalars, reads the scalars for the Analysis
        /// context and lets UpdateInputResultsScalars see the bucket before it is stored on
        /// MatrixInputData.
        /// </summary>
        private void SetInputResultsScalars(IResultsZone zone)
        {
            if (((IResultsZoneMain)zone).File != null)
            {
                ScalarBucket scalars = ((ISummaryScalars)((IResultsZoneMain)zone).File).GetSummaryScalars(SummaryScalarsContext.Analysis, zone);
                UpdateInputResultsScalars(scalars);
                MatrixInputData.SummaryScalars = scalars;
            }
        }

        /// <summary>
        /// Overridable hook for adjusting the input summary scalars; the base version leaves them
        /// unchanged.
        /// </summary>
        protected virtual void UpdateInputResultsScalars(ScalarBucket scalars)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true unless the termination reason ends as FatalError or AbortedByUser. A failed
        /// equation parse sets FatalError and skips all fitting. When every parameter is locked,
        /// the base DoAnalysis leaves the reason unchanged, so the result then depends on its
        /// earlier value.
        /// </summary>
        public bool Analyse()
        {
            State = AnalysisStepState.Running;
            string errorMessage;
            // Equations must compile before parameters are touched, because InitializeEquations
            // receives the parameter lists.
            bool equationsValidated = InitializeUserEquations(out errorMessage);
            if (!equationsValidated)
            {
                _model.Errors.Add(AnalysisErrorType.FailedToParseUserModel, errorMessage);
                TerminationReason = AnalysisStepTerminationReason.FatalError;
            }
            else
            {
                // Clears the iteration count and StandardError before fitting, the same reset that
                // ResetProgressIndicators performs.
                _iterations = 0;
                StandardError = 0;
                InitializeParameters();
                if (RequiresClipping)
                {
                    CopyClippedInputMatrixToOutput();
                }
                // Any error already recorded on the model skips fitting, post-processing and
                // unclipping. The return value still depends only on the termination reason.
                if (_model.Errors.Count == 0)
                {
                    DoAnalysis();
                    if (_terminationReason != AnalysisStepTerminationReason.FatalError && _terminationReason != AnalysisStepTerminationReason.AbortedByUser)
                    {
                        // Curves, statistics and output zones are produced only when the run was
                        // neither fatal nor aborted.
                        PostAnalysis();
                    }
                    // Runs whatever the outcome of DoAnalysis, so a clipped input matrix is put
                    // back even after a fatal error or an abort.
                    if (RequiresClipping && RequiresUnclipping)
                    {
                        ReinstateInputMatrixAfterClipping();
                    }
                }
            }
            return _terminationReason != AnalysisStepTerminationReason.FatalError && _terminationReason != AnalysisStepTerminationReason.AbortedByUser;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Does nothing when every parameter is locked. Otherwise the reason is set to
        /// FinishedNormally before minimizing, so Analyse treats the run as a success unless the
        /// reason is changed later. Data negation, start guesses and range checks must come before
        /// the minimizer starts.
        /// </summary>
        protected virtual void DoAnalysis()
        {
            if (!_parameters.AllLocked)
            {
                TerminationReason = AnalysisStepTerminationReason.FinishedNormally;
                NegateDataIfNecessary();
                GuessStartParameters();
                CheckStartParameters();
                // The Simplex receives this step as its client (the class implements
                // ISimplexClient) and runs the minimization inside Minimize.
                Simplex s = new Simplex(this);
                s.Minimize();
            }
        }

        protected virtual void CopyClippedInputMatrixToOutput()
        {
        }

        protected virtual void ReinstateInputMatrixAfterClipping()
        {
        }

        /// <summary>
        /// Order matters here: the curve is rebuilt from the final output values before limit
        /// curves, statistics and zones use it. The statistics are computed only when StandardError
        /// is positive; a value of 0, as left by the reset in Analyse, leaves StandardError and
        /// RSME unchanged.
        /// </summary>
        protected virtual void PostAnalysis()
        {
            GenerateTheoreticalCurve();
            AddLimitCurves();
            if (StandardError > 0)
            {
                StandardError = CalculateRSquared();
                RSME = CalculateRMSE();
            }
            CreateOutputs();
        }

        protected virtual void AddLimitCurves()
        {
        }

        /// <summary>
        /// Rebuilds OutputZones from scratch, one attempt per output matrix. When the zone output
        /// type is None, nothing is added and the list stays empty.
        /// </summary>
        protected void CreateOutputs()
        {
            MatrixInputData.OutputZones.Clear();
            int outputCount = MatrixInputData.OutputData.Count;
            for (int index = 0; index < outputCount; ++index)
            {
                CreateOutputZone(index);
            }
        }

        /// <summary>
        /// Builds a result zone for output matrix index and copies the analysis variables into it
        /// column by column. Nothing is created when the definition's output type is None.
        /// </summary>
        private void CreateOutputZone(int index)
        {
            AnalysisZoneOutputType zoneOutputType = MatrixInputDefinition.ZoneOutputType;
            if (zoneOutputType != AnalysisZoneOutputType.None)
            {
                AnalysisMatrixInputData inputData = MatrixInputData;
                IResultsZone zone = new AnalysisZone();
                zone.Matrix.CalculatorActive = true;
                // Zone name is the file, step and model names joined by " - ", e.g. "File - Step -
                // Model".
                zone.Name = string.Format("{0} - {1} - {2}", inputData.FileName, inputData.StepName, _model.Name);

                // Magic curve code
                if ((zoneOutputType == AnalysisZoneOutputType.AllVariables || zoneOutputType == AnalysisZoneOutputType.AnalysedVariablesOnly) && index == 0)
                {
                    // For the first output matrix only, the X column is resampled to 500 points
                    // running from the first row's X to the last row's X. These are the end rows,
                    // not necessarily the smallest and largest values. Both ends are read before
                    // RowCount changes. Linear example: first 1, last 100 gives row 0 = 1, row 1 =
                    // 1 + 99/499 ≈ 1.198 and row 499 = 100.
                    AnalysisMatrix matrix = inputData.OutputData[index];
                    double minValue = matrix[0, 0];
                    double maxValue = matrix[matrix.RowCount - 1, 0];
                    matrix.RowCount = 500;
                    // Uses log spacing when the first graph axis is log scale and does not need
                    // graph values; a null GraphAxes falls back to linear spacing. Example: ends 1
                    // and 100 become exponents 0 and 2, so row 1 = 10^(2/499) ≈ 1.0093. A
                    // non-positive first or last X is replaced by the exponent -30 or -20.
                    if (inputData.GraphAxes != null && inputData.GraphAxes[0].LogScale && !inputData.ViewAxesNeedGraphValues[0])
                    {
                        minValue = (minValue <= 0 ? -30 : Math.Log10(minValue));
                        maxValue = (maxValue <= 0 ? -20 : Math.Log10(maxValue));
                        for (int row = 0; row < 500; ++row)
                        {
                            matrix[row, 0] = Math.Pow(10.0, ((maxValue - minValue) * (row / 499.0) + minValue));
                        }
                    }
                    else
                    {
                        for (int row = 0; row < 500; ++row)
                        {
                            matrix[row, 0] = (maxValue - minValue) * (row / 499.0) + minValue;
                        }
                    }
                    // Re-evaluates the equations so the Y columns match the new 500-point X grid.
                    GenerateTheoreticalCurve();
                }

                zone.ProcedureType = ProcedureType.Oscillation;
                ((IResultsZoneEx)zone).ForAnalysis = true;
                AnalysisVariables variables = inputData.Variables;
                List<Guid> variableIds = variables.Items;
                // Adds each analysis variable as a column once; the ContainsVariable check stops a
                // repeated id from being added twice.
                foreach (Guid id in variableIds)
                {
                    if (!zone.Matrix.ContainsVariable(id))
                    {
                        zone.Matrix.AddVariable(id, ResultsColumn.IsCalculated.No);
                    }
                }
                // Undoing the negation here and redoing it after the copy lets the zone receive
                // un-negated values while the step's own data stays as the analysis uses it. The
                // two calls must stay paired.
                UndoNegationIfNecessary();
                if (inputData.OutputData[index].RowCount > 0)
                {
                    // Columns are matched by position: variable i takes output column i, and
                    // variables beyond the matrix's column count are filled with NaN. Values whose
                    // view axis needs graph values are converted from axis values to base values
                    // first. AddPoint creates the rows before any SetValue.
                    int outputColumnCount = inputData.OutputData[index].ColumnCount;
                    zone.Matrix.AddPoint(inputData.OutputData[index].RowCount);
                    for (int column = 0; column < variableIds.Count; ++column)
                    {
                        for (int row = 0; row < inputData.OutputData[index].RowCount; ++row)
                        {
                            if (column < outputColumnCount)
                            {
                                double value = inputData.OutputData[index][row, column];
                                if (inputData.ViewAxesNeedGraphValues[column])
                                {
                                    value = inputData.GraphAxes[column].AxisValueToBaseValue(value, variableIds[column]);
                                }
                                zone.Matrix.SetValue(variableIds[column], row, value, FromExperiment.No);
                            }
                            else
                            {
                                zone.Matrix.SetValue(variableIds[column], row, double.NaN, FromExperiment.No);
                            }
                        }
                    }
                }
                RedoNegationIfNecessary();

                // AllVariables also adds the calculated variables the zone can offer. Other output
                // types keep only the copied columns.
                if (zoneOutputType == AnalysisZoneOutputType.AllVariables)
                {
                    zone.Matrix.CalculatorActive = true;
                    zone.Matrix.AddAvailableCalculatedVariables();
                }
                inputData.OutputZones.Add(zone);
            }
        }

        private void CreatePointCalculations()
        {
            // Point calculations are rebuilt from the current model, replacing any earlier set.
            _pointCalculations = new AnalysisPointCalculations(_model);
        }

        private void CreatePassFailDefinitions()
        {
            _passFailDefinitions = new AnalysisPassFailDefinitions(_model);
        }

        /// <summary>
        /// Returns a flat list holding three strings for each point and Y axis: the Y variable's
        /// name, the X position with units, and the Y value with units. Variable 0 is the X axis
        /// and variable yIndex + 1 is the Y axis. Example: 2 points and 3 Y axes give 18 strings.
        /// If any axis variable cannot be resolved, the list is empty.
        /// </summary>
        public List<string> PointCalculationsText
        {
            get
            {
                var pointCalculations = _pointCalculations;
                IVariablePreferences preferences = _model.VariablePreferences;
                AnalysisMatrixInputData inputData = MatrixInputData;
                List<string> result = new List<string>();
                bool variablesFound = true;
                IVariableDisplay[] variables = new IVariableDisplay[inputData.Variables.AxisCount];
                for (int index = 0; index < inputData.Variables.AxisCount; ++index)
                {
                    variables[index] = GetVariable(inputData.Variables[index]);
                    if (variables[index] == null)
                    {
                        variablesFound = false;
                    }
                }
                if (variablesFound)
                {
                    for (int pointIndex = 0; pointIndex < pointCalculations.Count; ++pointIndex)
                    {
                        for (int yIndex = 0, yAxisCount = inputData.Variables.YCount; yIndex < yAxisCount; ++yIndex)
                        {
                            string valueName = variables[yIndex + 1].GetCurrentName(preferences, "{0}", null);
                            result.Add(valueName);

                            string axisValue = string.Format("{0} {1}", variables[0].Format(pointCalculations[pointIndex], preferences, null, false, 0, false), variables[0].GetCurrentUnits(preferences, null));
                            result.Add(axisValue);

                            // The Y value stays an empty string unless the state is Finished or
                            // one of the three FinishedAnd…Adjusting states.
                            string pointValue = ((_state != AnalysisStepState.Finished && _state != AnalysisStepState.FinishedAndAdjusting && _state != AnalysisStepState.FinishedAndSecondaryAdjusting && _state != AnalysisStepState.FinishedAndTertiaryAdjusting) ? string.Empty : string.Format("{0} {1}", variables[yIndex + 1].Format(GetPointValue(pointCalculations[pointIndex], yIndex + 1), preferences, null, false, 0, false), variables[yIndex + 1].GetCurrentUnits(preferences, null)));
                            result.Add(pointValue);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Parses text with the X axis variable's parser, converts it from display to base units
        /// and stores it at index. A missing axis or unparseable text leaves the stored value
        /// unchanged.
        /// </summary>
        public void SetPointCalculation(int index, string text)
        {
            IVariablePreferences preferences = _model.VariablePreferences;
            AnalysisMatrixInputData inputData = MatrixInputData;
            IVariableDisplay axis = GetVariable(inputData.Variables[0]);
            if (axis != null)
            {
                IVariableParse parse = axis as IVariableParse;
                double value;
                ValueSettings valueSettings;
                NumberParseErrorCode errorCode;
                if (parse.TryParse(text, preferences, null, out valueSettings, out value, out errorCode))
                {
                    _pointCalculations[index] = axis.ConvertFromDisplay(value, valueSettings, preferences);
                }
            }
        }

        private IReadOnlyDictionary<Guid, Func<List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, string>> GetPassFailModelActions()
        {
            // Builds a new map on each call from model type id to the handler that produces the
            // pass/fail token name for the two curve models.
            return new Dictionary<Guid, Func<List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, string>>()
            {
                { AnalysisModels.CurveYatX,
                    new Func<List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, string>( HandlePassFailCurveYatX ) },
                { AnalysisModels.CurveXatY,
                    new Func<List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, string>( HandlePassFailCurveXatY ) }
            };
        }

        private string HandlePassFailCurveXatY(List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
            AnalysisStepLabelVisibility labelVisibility)
        {
            // For CurveXatY the token name is taken from the first visible numeric output
            // parameter sourced from Y; the YatX variant below uses X.
            return HandlePassFailCurve(variables, variablePreferences, labelVisibility, AnalysisParameterVariableIdSource.Y);
        }

        private string HandlePassFailCurveYatX(List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
            AnalysisStepLabelVisibility labelVisibility)
        {
            return HandlePassFailCurve(variables, variablePreferences, labelVisibility, AnalysisParameterVariableIdSource.X);
        }

        private string HandlePassFailCurve(List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
        AnalysisStepLabelVisibility labelVisibility, AnalysisParameterVariableIdSource variableSourceForName)
        {
            // With no matching visible parameter, the name becomes a single space, which keeps the
            // token's field layout intact.
            AnalysisParameter parameter = GetVisibleNumericParameter(variableSourceForName, labelVisibility);

            return parameter?.GetValueText(_model, variablePreferences, variables, true, false) ?? " ";
        }

        private static string BuildTokenizedText(AnalysisPassFailResult result, IVariablePreferences variablePreferences, AnalysisModel model, string name)
        {
            // Joins eight '#'-separated fields: name, value, units, pass/fail type text, effective
            // minimum, effective maximum, Passed and the passed text. Numbers use "G6" in the
            // current culture, so 1.234567 is written as 1.23457.
            StringBuilder tokenizedString = new StringBuilder();

            tokenizedString.Append(name);
            tokenizedString.Append('#');
            tokenizedString.Append(result.Value.ToString("G6"));
            tokenizedString.Append('#');
            tokenizedString.Append(result.Parameter.GetUnits(model, variablePreferences, null));
            tokenizedString.Append('#');

            tokenizedString.Append(result.Definition.PassFailTypeText);
            tokenizedString.Append('#');
            tokenizedString.Append(result.Definition.EffectiveMin.ToString("G6"));
            tokenizedString.Append('#');
            tokenizedString.Append(result.Definition.EffectiveMax.ToString("G6"));
            tokenizedString.Append('#');
            tokenizedString.Append(result.Passed);
            tokenizedString.Append('#');

            tokenizedString.Append(result.PassedText);

            return tokenizedString.ToString();
        }

        /// <summary>
        /// Returns one display label per pass/fail result, and through tokenizedText a token string
        /// for each result at the same index. Results are recalculated and cached when forced or
        /// when no cache exists; otherwise the cached list is reused.
        /// </summary>
        public List<string> GetPassFailLabelText(out string[] tokenizedText, bool forceCalculatePassFailResult)
        {
            //Generates the whole types of the label.
            List<string> showablelabel = new List<string>();

            IVariablePreferences variablePreferences = _model.VariablePreferences;
            AnalysisStepLabelVisibility labelVisibility = LabelVisibility;
            Guid type = _model.OriginalTypeId;

            List<AnalysisPassFailResult> passFailResults;

            if (forceCalculatePassFailResult || _passFailResults == null)
            {
                passFailResults = AnalysisPassFailCalculator.ApplyPassFailDefinitions(_model, Parameters, OutputParameters, PassFailDefinitions);
                _passFailResults = passFailResults;
            }
            else
            {
                passFailResults = _passFailResults;
            }


            // The token array is sized to the result count so it stays index-aligned with the
            // returned labels.
            tokenizedText = new string[passFailResults.Count];
            int textIndex = 0;

            foreach (AnalysisPassFailResult result in passFailResults)
            {
                //Generates label, ie: "Slope: pass"
                string prefix;
                showablelabel.Add(string.Format(Properties.Resources.PassFailLabel,
                    result.Parameter.GetSymbolicNameText(variablePreferences, false, out prefix),
                    result.PassedText));

                IReadOnlyDictionary<Guid, Func<List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, string>> modelActions =
                    GetPassFailModelActions();

                // Escaped rich-text characters are stripped so the plain name can go into the
                // '#'-separated token.
                string name = RichTextHandler.RemoveEscapedCharactersPlus(result.Parameter.GetSymbolicNameText(variablePreferences, false, out prefix));

                // For the two curve models, the symbolic name is replaced by the handler's text;
                // the handler is passed null for its variable list.
                if (modelActions.TryGetValue(type, out Func<List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, string> action))
                {
                    name = action( null, variablePreferences, labelVisibility );
                }

                tokenizedText[textIndex++] = BuildTokenizedText(result, variablePreferences, _model, name);
            }
            return showablelabel;
        }

        private IReadOnlyDictionary<Guid, Func<List<string>, List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, List<string>>> GetModelActions()
        {
            // Builds a new map on each call from model type id to the numeric-label handler for
            // the two curve models; other models use HandleModelOnDefault.
            return new Dictionary<Guid, Func<List<string>, List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, List<string>>>()
            {
                { AnalysisModels.CurveYatX,
                    new Func<List<string>, List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, List<string>>( HandleCurveYatX ) },
                { AnalysisModels.CurveXatY,
                    new Func<List<string>, List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, List<string>>( HandleCurveXatY ) },
            };
        }

        private List<string> HandleCurveYatX(List<string> tokenizedTextList, List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
            AnalysisStepLabelVisibility labelVisibility)
        {
            return HandleCurve(tokenizedTextList, variables, variablePreferences, labelVisibility, AnalysisParameterVariableIdSource.X, AnalysisParameterVariableIdSource.Y);
        }

        private List<string> HandleCurveXatY(List<string> tokenizedTextList, List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
            AnalysisStepLabelVisibility labelVisibility)
        {
            return HandleCurve(tokenizedTextList, variables, variablePreferences, labelVisibility, AnalysisParameterVariableIdSource.Y, AnalysisParameterVariableIdSource.X);
        }

        /// <summary>
        /// Adds a single token "name#value#units". The name is the value text of the first visible
        /// numeric parameter from nameSource; the value and units come from the first from
        /// valueSource. Each missing part becomes a single space. YatX takes its name from X and
        /// its value from Y; XatY does the reverse.
        /// </summary>
        private List<string> HandleCurve(List<string> tokenizedTextList, List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
            AnalysisStepLabelVisibility labelVisibility, AnalysisParameterVariableIdSource nameSource,
                    AnalysisParameterVariableIdSource valueSource)
        {
            AnalysisParameter nameParameter = GetVisibleNumericParameter(nameSource, labelVisibility);
            AnalysisParameter valueParameter = GetVisibleNumericParameter(valueSource, labelVisibility);

            string name = nameParameter?.GetValueText(_model, variablePreferences, variables, true, false) ?? " ";
            string value = valueParameter?.GetValueText(_model, variablePreferences, variables, false, false) ?? " ";
            string units = valueParameter?.GetUnits(_model, variablePreferences, variables) ?? " ";

            tokenizedTextList.Add(string.Format("{0}{1}{2}{1}{3}", name, '#', value, units));

            return tokenizedTextList;
        }

        /// <summary>
        /// Adds a token for each visible numeric output parameter, then one for each visible entry
        /// of _parameters whose label is visible as a calculated value input. Each entry is checked
        /// at its position as found by IndexOf.
        /// </summary>
        private List<string> HandleModelOnDefault(List<string> tokenizedTextList, List<IVariableDisplay> variables, IVariablePreferences variablePreferences,
            AnalysisStepLabelVisibility labelVisibility)
        {
            IEnumerable<string> parameterText = this.GetVisibleNumericParameters(labelVisibility).Select(
                p => GetTokenizedParameterText(p, variables, variablePreferences));

            IEnumerable<string> calculatedText = _parameters.Where( p => p.Scalar.Visible && IsLabelVisible(
                    AnalysisParameterType.CalculatedValueInput, _parameters.IndexOf( p ), out int dummy, out bool dummy1, labelVisibility)).Select( p =>
                        GetTokenizedParameterText( p, variables, variablePreferences ) );

            tokenizedTextList.AddRange(parameterText);
            tokenizedTextList.AddRange(calculatedText);

            return tokenizedTextList;
        }

        /// <summary>
        /// Chooses the label format by the model's original type id: the curve models give one
        /// combined token, and every other model gives a token per visible parameter.
        /// </summary>
        public string[] GetTokenizedNumericLabels(List<IVariableDisplay> variables)
        {
            var tokenizedTextList = new List<string>();
            AnalysisStepLabelVisibility labelVisibility = this.LabelVisibility;
            IVariablePreferences variablePreferences = _model.VariablePreferences;
            Guid type = _model.OriginalTypeId;

            IReadOnlyDictionary<Guid, Func<List<string>, List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, List<string>>> modelActions =
                GetModelActions();

            if (modelActions.TryGetValue(type, out Func<List<string>, List<IVariableDisplay>, IVariablePreferences, AnalysisStepLabelVisibility, List<string>> action))
            {
                tokenizedTextList = action(tokenizedTextList, variables, variablePreferences, labelVisibility);
            }
            else
            {
                tokenizedTextList = HandleModelOnDefault(tokenizedTextList, variables, variablePreferences, labelVisibility);
            }

            return tokenizedTextList.ToArray();
        }

        private AnalysisParameter GetVisibleNumericParameter(AnalysisParameterVariableIdSource variableSource, AnalysisStepLabelVisibility labelVisibility ) 
        {
            // Returns the first visible numeric output parameter with the given variable source,
            // or null when none matches.
            return this.GetVisibleNumericParameters(labelVisibility).FirstOrDefault(
                p => p.VariableSourceId == variableSource);
        }

        private IEnumerable<AnalysisParameter> GetVisibleNumericParameters(AnalysisStepLabelVisibility labelVisibility) 
        {
            // Each parameter is paired with its index before filtering, so IsLabelVisible checks
            // its position in _outputParameters and not its position in the filtered sequence.
            return _outputParameters.Select((p, index) => (p, index)).Where(p =>
                p.p.IsNumeric && p.p.Scalar.Visible && IsLabelVisible(AnalysisParameterType.OutputValue,
                    p.index, out int dummy, out bool dummy1, labelVisibility)).Select(p => p.p);
        }

        private string GetTokenizedParameterText(IAnalysisParameterBase parameter, List<IVariableDisplay> variables, IVariablePreferences variablePreferences)
        {
            string name, value, units, prefix;

            name = RichTextHandler.RemoveEscapedCharactersPlus(parameter.GetSymbolicNameText(variablePreferences, false, out prefix));
            value = parameter.GetValueText(_model, variablePreferences, variables, false, false);
            units = parameter.GetUnits(_model, variablePreferences, variables);

            // Gives "name#value#units", the same three-field shape that HandleCurve produces.
            return string.Format("{0}{1}{2}{1}{3}", name, '#', value, units);
        }

        #region Model initialization

        /// <summary>
        /// Succeeds with a null message when the definition has no equations. Otherwise the
        /// equations are compiled into the input data together with the three parameter lists, and
        /// any error text comes back through errorMessage.
        /// </summary>
        private bool InitializeUserEquations(out string errorMessage)
        {
            bool succeeded = true;
            errorMessage = null;
            AnalysisMatrixInputData inputData = MatrixInputData;
            var definition = MatrixInputDefinition;
            if (definition.HasEquation)
            {
                succeeded = inputData.InitializeEquations(_model.Name, definition.Equations, _parameters, _inputParameters, _outputParameters, out errorMessage);
            }
            return succeeded;
        }

        private void InitializeParameters()
        {
            _parameters.CopyInputToOutput();

        }

        protected virtual void GuessStartParameters()
        {
            // Default start guess, passing 1 to SetFreeOutput; overrides can supply values
            // specific to their model.
            _parameters.SetFreeOutput(1);
        }

        protected virtual void CheckStartParameters()
        {
            _parameters.EnsureUnlockedOutputValuesInRange();
        }

        /// <summary>
        /// The allowed range is set by the first and last X of input matrix 0, in either order. A
        /// limit outside it moves to the minimum for index 0 and to the maximum for every other
        /// index. Example: X running from 10 to 2 gives [2, 10], so limit 0 at 15 becomes 2. A NaN
        /// limit fails both comparisons and stays NaN.
        /// </summary>
        protected void CheckLimitParametersInRange()
        {
            AnalysisMatrixInputData inputData = MatrixInputData;
            double inputValue0 = inputData.InputData[0][0, 0];
            double inputValueN = inputData.InputData[0][inputData.InputData[0].RowCount - 1, 0];
            double minimumValue = Math.Min(inputValue0, inputValueN);
            double maximumValue = Math.Max(inputValue0, inputValueN);
            for (int index = 0; index < XCursorCount; ++index)
            {
                double limitValue = LimitParameters[index].Value;
                if (limitValue < minimumValue || limitValue > maximumValue)
                {
                    LimitParameters[index].Value = (index == 0 ? minimumValue : maximumValue);
                }
            }
        }

        private void CheckLimitParametersSet()
        {
            // Fills the limits only when the input has at least two rows and both the first and
            // last X-cursor limits are still NaN, the value given to every limit at creation.
            if (MatrixInputData.InputData[0].RowCount >= 2 && double.IsNaN(LimitParameters[0].Value)
                && double.IsNaN(LimitParameters[XCursorCount - 1].Value))
            {

                AnalysisMatrixInputData inputData = MatrixInputData;
                double inputValue0 = inputData.InputData[0][0, 0];
                double inputValueN = inputData.InputData[0][inputData.InputData[0].RowCount - 1, 0];
                double minimumValue = Math.Min(inputValue0, inputValueN);
                double maximumValue = Math.Max(inputValue0, inputValueN);
                SetLimitParameters(minimumValue, maximumValue);
            }
        }

        /// <summary>
        /// A single cursor sits at startX. Otherwise the cursors are spread evenly from startX to
        /// endX inclusive; for example, 0 to 10 with three cursors gives 0, 5 and 10.
        /// </summary>
        private void SetLimitParameters(double startX, double endX)
        {
            int limitParameterCount = this.XCursorCount;
            if (limitParameterCount == 1)
            {
                LimitParameters[0].Value = startX;
            }
            else
            {
                for (int index = 0; index < limitParameterCount; ++index)
                {
                    LimitParameters[index].Value = startX + index / (double)(limitParameterCount - 1) * (endX - startX);
                }
            }
        }
        #endregion

        #region Data generation

        public void GenerateTheoreticalCurve(TAVector nonFixedParameters)
        {
            // Loads the given vector into the non-locked output values before rebuilding the
            // curve, so the curve reflects that candidate.
            _parameters.SetNonLockedOutput(nonFixedParameters);
            GenerateTheoreticalCurve();
        }

        public void SetNonFixedParameters(TAVector nonFixedParameters)
        {
            _parameters.SetNonLockedOutput(nonFixedParameters);
        }

        public TAVector GetNonFixedParameters()
        {
            return _parameters.GetNonLockedOutput();
        }

        /// <summary>
        /// Does nothing when MatrixInputData is null. Each parameter's output value is loaded into
        /// every compiled equation by its index. Then, for each row of output matrix 0, the X in
        /// column 0 is set and equation e's result is written to column 1 + e. With two equations,
        /// columns 1 and 2 are filled, so the matrix needs at least equationCount + 1 columns.
        /// </summary>
        public virtual void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData inputData = MatrixInputData;
            if (inputData != null)
            {
                AnalysisMatrix outputMatrix = inputData.OutputData[0];
                int equationCount = inputData.CompiledEquations.Count;
                int nonFixedParameterCount = _parameters.Count;
                for (int parameterIndex = 0; parameterIndex < nonFixedParameterCount; ++parameterIndex)
                {
                    for (int equation = 0; equation < equationCount; ++equation)
                    {
                        inputData.CompiledEquations[equation].SetVariable(parameterIndex, _parameters[parameterIndex].OutputValue);
                    }
                }
                int pointCount = outputMatrix.RowCount;
                for (int pointIndex = 0; pointIndex < pointCount; ++pointIndex)
                {
                    for (int equation = 0; equation < equationCount; ++equation)
                    {
                        inputData.CompiledEquations[equation].SetX(outputMatrix[pointIndex, 0]);
                        double outputValue = inputData.CompiledEquations[equation].Evaluate();
                        outputMatrix[pointIndex, 1 + equation] = outputValue;
                    }
                }
            }
        }

        /// <summary>
        /// Compares column 1 of the two curves point by point using the relative difference against
        /// the derived value. Any difference of 0.1% or more gives false; base 1.0005 against
        /// derived 1.0 gives 0.0005 and still matches. When both values are 0, the result is NaN,
        /// which fails the test and counts as a match. The point count comes from baseCurve.
        /// </summary>
        protected bool CheckTheoreticalCurve(TAMatrix baseCurve, TAMatrix derivedCurve)
        {
            bool matched = true;
            int pointCount = baseCurve.RowCount;
            for (int i = 0; i < pointCount; ++i)
            {
                double derivedVal = derivedCurve[i, 1];
                double baseVal = baseCurve[i, 1];
                double difference = Math.Abs((baseVal - derivedVal) / derivedVal);
                if (difference >= 0.001)
                {
                    matched = false;
                }
            }
            return matched;
        }

        public virtual double CalculateStandardError()
        {
            // Default error measure; overrides may compute it differently.
            return GeneralStandardErrorCalculation();
        }

        #endregion

        #region Progress indicators

        public void ResetProgressIndicators()
        {
            _iterations = 0;
            StandardError = 0;
        }

        /// <summary>
        /// Each call counts one iteration and keeps only the latest standard error.
        /// </summary>
        public void UpdateProgressIndicators(double standardError)
        {
            StandardError = standardError;
            ++_iterations;
        }

        #endregion

        #region Model creation

        private void CreateInputParameters()
        {
            // Each definition adds Count fresh parameters, in definition order; a Count of zero
            // adds none. Later code depends on this order through parameter indices.
            foreach (AnalysisParameterDefinition parameterDefinition in _definition.InputParameterDefinitions)
            {
                int count = parameterDefinition.Count;
                for (int i = 0; i < count; ++i)
                {
                    AnalysisParameter parameter = new AnalysisParameter(parameterDefinition);
                    _inputParameters.Add(parameter);
                }
            }
        }

        private void CreateOutputParameters()
        {
            // Expanded the same way as the input parameters, so positions in _outputParameters
            // follow the definition order used by label visibility.
            foreach (AnalysisParameterDefinition parameterDefinition in _definition.OutputParameterDefinitions)
            {
                int count = parameterDefinition.Count;
                for (int i = 0; i < count; ++i)
                {
                    AnalysisParameter parameter = new AnalysisParameter(parameterDefinition);
                    _outputParameters.Add(parameter);
                }
            }
        }

        private void CreateLimitParameters()
        {
            // When the definition lists no limits, four defaults are added to the definition
            // itself: two X endpoints and then two Y endpoints. Because the definition is changed,
            // later calls find them already present.
            if (_definition.LimitParameterDefinitions.Count == 0)
            {
                AnalysisParameterDefinition parameterDefinition = new AnalysisParameterDefinition() { ScalarId = AnalysisScalarIds.EndpointX, VariableIdSource = AnalysisParameterVariableIdSource.X };
                _definition.LimitParameterDefinitions.Add(parameterDefinition);

                parameterDefinition = new AnalysisParameterDefinition() { ScalarId = AnalysisScalarIds.EndpointX, VariableIdSource = AnalysisParameterVariableIdSource.X };
                _definition.LimitParameterDefinitions.Add(parameterDefinition);

                parameterDefinition = new AnalysisParameterDefinition() { ScalarId = AnalysisScalarIds.EndpointY, VariableIdSource = AnalysisParameterVariableIdSource.Y };
                _definition.LimitParameterDefinitions.Add(parameterDefinition);

                parameterDefinition = new AnalysisParameterDefinition() { ScalarId = AnalysisScalarIds.EndpointY, VariableIdSource = AnalysisParameterVariableIdSource.Y };
                _definition.LimitParameterDefinitions.Add(parameterDefinition);
            }
            foreach (AnalysisParameterDefinition parameterDefinition in _definition.LimitParameterDefinitions)
            {
                int count = parameterDefinition.Count;
                for (int index = 0; index < count; ++index)
                {
                    AnalysisParameter parameter = new AnalysisParameter(parameterDefinition);
                    // Starting at NaN marks the limit as unset, which is the state
                    // CheckLimitParametersSet looks for before filling it in.
                    parameter.Value = double.NaN;
                    _limitParameters.Add(parameter);
                }
            }
        }
        #endregion

        #endregion
    }
}
