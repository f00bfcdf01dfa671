/*
 * Runs an analysis step's recompute-and-publish cycle and manages its side data. A scalar change
 * reaches Scalar_SuperValueChanged, which either calls ScalarSuperValueChanged at once or restarts
 * _timer. That method reruns the analysis, regenerates the theoretical and limit curves, and
 * copies OutputData into the output results zones, undoing any column negation around the copy. It
 * then raises the model's ParameterChanged event. IgnoreParameterChanges blocks this cycle while
 * parameters are being written, both inside the cycle and in RevertToRestorePoint, which needs
 * CreateRestorePoint to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.Analysis;

namespace CalroVex.CommonComponents.Analysis
{
    public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
    {
        /// <summary>
        /// Returns the calculated parameter definition whose ScalarId equals id, or null when none
        /// matches; if several share the id, Find returns the first.
        /// </summary>
        private AnalysisCalculatedParameterDefinition GetCalculatedParameterDefinition(Guid id)
        {
            if (_definition.CalculatedParameterDefinitions.Any(x => x.ScalarId == id))
                return _definition.CalculatedParameterDefinitions.Find(x => x.ScalarId == id);
            else
                return null;
        }

        // Adding Things To Analysis Zone...................
        #region AdditionOfAnalysisZoneDataItems

        protected virtual void AddOutputParametersToAnalysisZone(IResultsZone zone,
                                                   int pointNumber)
        {
            // Each output parameter is handed to AddParameterToAnalysisZone together with a
            // delegate that resolves its destination variable from the parameter and its index
            // through GetOutputParameterVariableForAddingToAnalysisZone.
            for (int i = 0; i < OutputParameters.Count; i++)
            {
                AnalysisParameter param = OutputParameters[i];
                AddParameterToAnalysisZone(zone, pointNumber, param, () => GetOutputParameterVariableForAddingToAnalysisZone(param, i));
            }
        }

        /// <summary>
        /// Writes pass/fail results into the zone only when the step supports pass/fail and its
        /// PassFail label is visible. Results come from AnalysisPassFailCalculator over the step's
        /// parameters, outputs and definitions. Each result is mapped to one of three fixed
        /// variable slots, and a result that gets no slot is skipped.
        /// </summary>
        protected virtual void AddPassFailToAnalysisZone(IResultsZone zone,
                                                   int pointNumber)
        {
            if (SupportsPassFail && LabelVisibility["PassFail"].Visible)
            {
                var variablePreferences = _model.VariablePreferences;
                var passFailResults = AnalysisPassFailCalculator.ApplyPassFailDefinitions(_model,
                                                                                          Parameters,
                                                                                          OutputParameters,
                                                                                          PassFailDefinitions);
                // Holds the slots already given to earlier results in this call; passing it as the
                // exclusion list stops two results from sharing one slot.
                var createdPassFailVariables = new List<int>();
                foreach (var passFailResult in passFailResults)
                {
                    int variableForPassFail = GetVariableForAndRegisterPassFailScalarWithAnalysisZone(zone,
                                                                                                      passFailResult.Parameter.Scalar.Id,
                                                                                                      createdPassFailVariables);
                    // -1 means the three slots are held by other parameter ids, so nothing is
                    // recorded for this result.
                    if (variableForPassFail != -1)
                        createdPassFailVariables.Add(variableForPassFail);

                    #region SetVariable IDs
                    Guid passFailResultTextId = Guid.Empty;
                    Guid passFailMinVarId = Guid.Empty;
                    Guid passFailMaxVarId = Guid.Empty;
                    Guid passFailResultBoolId = Guid.Empty;
                    Guid passFailParameterId = Guid.Empty;

                    // The slot number picks one fixed set of five variable ids. For -1 no case
                    // matches and every id stays Guid.Empty, but the check below keeps those ids
                    // from being used.
                    switch (variableForPassFail)
                    {
                        case 1:
                            passFailResultTextId = AnalysisVariableConstants.PassFailResult1;
                            passFailMinVarId = AnalysisVariableConstants.PassFailMinimum1;
                            passFailMaxVarId = AnalysisVariableConstants.PassFailMaximum1;
                            passFailResultBoolId = AnalysisVariableConstants.PassFailResultBool1;
                            passFailParameterId = AnalysisVariableConstants.PassFailParameter1;
                            break;
                        case 2:
                            passFailResultTextId = AnalysisVariableConstants.PassFailResult2;
                            passFailMinVarId = AnalysisVariableConstants.PassFailMinimum2;
                            passFailMaxVarId = AnalysisVariableConstants.PassFailMaximum2;
                            passFailResultBoolId = AnalysisVariableConstants.PassFailResultBool2;
                            passFailParameterId = AnalysisVariableConstants.PassFailParameter2;
                            break;
                        case 3:
                            passFailResultTextId = AnalysisVariableConstants.PassFailResult3;
                            passFailMinVarId = AnalysisVariableConstants.PassFailMinimum3;
                            passFailMaxVarId = AnalysisVariableConstants.PassFailMaximum3;
                            passFailResultBoolId = AnalysisVariableConstants.PassFailResultBool3;
                            passFailParameterId = AnalysisVariableConstants.PassFailParameter3;
                            break;
                    }
                    #endregion

                    if (variableForPassFail != -1)
                    {
                        // Writes the effective min and max, the outcome as 1.0 or 0.0, the outcome
                        // text and the parameter's symbolic name with escape characters stripped;
                        // the points output of the name call is not used.
                        AddValueToAnalysisZone(zone, pointNumber, passFailResult.Definition.EffectiveMin, passFailMinVarId);
                        AddValueToAnalysisZone(zone, pointNumber, passFailResult.Definition.EffectiveMax, passFailMaxVarId);
                        AddValueToAnalysisZone(zone, pointNumber, passFailResult.Passed ? 1.0 : 0.0, passFailResultBoolId);
                        AddValueToAnalysisZone(zone, pointNumber, passFailResult.PassedText, passFailResultTextId);
                        string points;
                        AddValueToAnalysisZone(zone, pointNumber,
                            RichTextHandler.RemoveEscapedCharactersPlus(passFailResult.Parameter.GetSymbolicNameText(variablePreferences, true, out points)), passFailParameterId);
                    }
                }
            }
        }
        /// <summary>
        /// Finds the slot (1 to 3) for a pass/fail parameter id, claiming the first free one. Each
        /// slot not in exclude is tried in order. A slot the zone has no scalar for is claimed by
        /// writing id to it, and a slot is returned when its stored Guid equals id. Example: ids A
        /// then B on an empty zone give A slot 1, then B skips excluded slot 1 and gets slot 2. A
        /// later call for A finds slot 1 again. If all three hold other ids, the result is -1 and
        /// nothing is written.
        /// </summary>
        private int GetVariableForAndRegisterPassFailScalarWithAnalysisZone(IResultsZone zone, Guid id, List<int> exclude)
        {
            if (!exclude.Contains(1))
            {
                if (!zone.ScalarPool.ContainsScalar(AnalysisScalarIds.PassFailParameterId1))
                    zone.ScalarPool[AnalysisScalarIds.PassFailParameterId1].SetValue(id);

                if (zone.ScalarPool[AnalysisScalarIds.PassFailParameterId1].GetGuid() == id)
                    return 1;
            }

            if (!exclude.Contains(2))
            {
                if (!zone.ScalarPool.ContainsScalar(AnalysisScalarIds.PassFailParameterId2))
                    zone.ScalarPool[AnalysisScalarIds.PassFailParameterId2].SetValue(id);

                if (zone.ScalarPool[AnalysisScalarIds.PassFailParameterId2].GetGuid() == id)
                    return 2;
            }

            if (!exclude.Contains(3))
            {
                if (!zone.ScalarPool.ContainsScalar(AnalysisScalarIds.PassFailParameterId3))
                    zone.ScalarPool[AnalysisScalarIds.PassFailParameterId3].SetValue(id);

                if (zone.ScalarPool[AnalysisScalarIds.PassFailParameterId3].GetGuid() == id)
                    return 3;
            }

            return -1;
        }

        /// <summary>
        /// Writes each visible calculated parameter, converted through GetValueLinearScale, to the
        /// variable it owns; hidden parameters are not written.
        /// </summary>
        protected virtual void AddParametersToAnalysisZone(IResultsZone zone,
                                                   int pointNumber)
        {
            for (int i = 0; i < Parameters.Count; i++)
            {
                AnalysisCalculatedParameter param = Parameters[i];
                if (param.Scalar.Visible)
                {
                    Guid outputVarId = param.Variable.Id;
                    double value = GetValueLinearScale(param);
                    AddValueToAnalysisZone(zone, pointNumber, value, outputVarId);
                }
            }
        }

        /// <summary>
        /// Limit parameters hold all X values first and then all Y values, so half the count is the
        /// number of end points. With four limit parameters, indices 0-1 are X and 2-3 are Y.
        /// </summary>
        protected virtual void AddLimitParametersToAnalysisZone(IResultsZone zone,
                                                   int pointNumber)
        {
            AddNLimitParametersToAnalysisZone(_limitParameters.Count / 2, zone, pointNumber);
        }
        // For cases where number differs from normal 2 no. of limit curves.. 4 points per segment
        protected void AddNLimitParametersToAnalysisZone(int numberOfEndPoints, IResultsZone zone, int pointNumber)
        {
            List<double> xValues = new List<double>();
            List<double> yValues = new List<double>();
            // Walks 2 × numberOfEndPoints limit parameters. The first numberOfEndPoints go to X,
            // the rest go to Y, and hidden ones are skipped. The X and Y lists only line up index
            // for index when each X entry and its matching Y entry share visibility.
            for (int i = 0; i < numberOfEndPoints * 2; i++)
            {
                AnalysisParameter param = LimitParameters[i];
                if (param.Scalar.Visible)
                {
                    if (i < numberOfEndPoints)
                        xValues.Add(GetValueLinearScale(param));
                    else
                        yValues.Add(GetValueLinearScale(param));
                }
            }

            double[] xArray = xValues.ToArray();
            double[] yArray = yValues.ToArray();
            // Sorts X ascending and reorders Y along with it, so points are written in X order.
            // Example: x [5, 2] with y [10, 20] becomes x [2, 5], y [20, 10].
            Array.Sort(xArray, yArray);

            // The i-th sorted point goes to the i-th limit X and Y zone variables, so those
            // variable lists need at least as many entries as there are visible X values.
            for (int i = 0; i < xArray.Length; i++)
            {
                AddValueToAnalysisZone(zone, pointNumber, xArray[i], AnalysisZoneLimitXVariables[i]);
                AddValueToAnalysisZone(zone, pointNumber, yArray[i], AnalysisZoneLimitYVariables[i]);
            }
        }

        protected virtual void AddInputParametersToAnalysisZone(IResultsZone zone,
                                                   int pointNumber)
        {
            // Input parameters go straight to their own variable id, whereas output parameters
            // have their target variable looked up.
            for (int i = 0; i < InputParameters.Count; i++)
            {
                AnalysisParameter param = InputParameters[i];
                AddParameterToAnalysisZone(zone, pointNumber, param, () => param.Variable.Id);
            }
        }
        #endregion

        /// <summary>
        /// Flips the sign of the first input and output matrices in place. When
        /// NegateJustXWhenNegating is set only column 0 (X) is flipped; otherwise every column is.
        /// Nothing happens unless both the input and output lists exist and are non-empty. Negation
        /// is its own inverse, so a second call restores the data, and the undo and redo helpers
        /// rely on that.
        /// </summary>
        protected void NegateMainColumns()
        {
            var info = MatrixInputData;
            if (info != null &&
                info.InputData != null &&
                info.InputData.Count > 0 &&
                info.OutputData != null &&
                info.OutputData.Count > 0)
            {
                if (NegateJustXWhenNegating)
                {
                    info.InputData[0].NegateColumn(0);
                    info.OutputData[0].NegateColumn(0);
                }
                else
                {
                    info.InputData[0].NegateColumns();
                    info.OutputData[0].NegateColumns();
                }
            }
        }

        /// <summary>
        /// When NegateDataIfNegative is set, counts the negative X values (column 0) in the first
        /// input matrix and sets _columnsNegated if they exceed half the rows. Because of integer
        /// halving, 5 rows need at least 3 negatives (3 &gt; 2), and 4 rows also need 3.
        /// </summary>
        private void NegateDataIfNecessary()
        {
            if (NegateDataIfNegative)
            {
                var info = MatrixInputData;
                if (info != null &&
                    info.InputData != null &&
                    info.InputData.Count > 0)
                {
                    TAMatrix matrix = info.InputData[0];
                    int numberNegative = 0;
                    for (int row = 0; row < matrix.RowCount; row++)
                    {
                        if (matrix[row, 0] < 0.0)
                            numberNegative++;
                    }
                    if (numberNegative > matrix.RowCount / 2)
                        _columnsNegated = true;
                    if (_columnsNegated)
                        NegateMainColumns();
                }
            }
        }

        /// <summary>
        /// Both helpers toggle the data through NegateMainColumns. Callers run Undo before writing
        /// values into zones and Redo afterwards, so the working data stays negated outside that
        /// window.
        /// </summary>
        private void UndoNegationIfNecessary()
        {
            if (_columnsNegated)
                NegateMainColumns();
        }

        /// <summary>
        /// Puts the data back into its negated state after UndoNegationIfNecessary.
        /// </summary>
        private void RedoNegationIfNecessary()
        {
            if (_columnsNegated)
                NegateMainColumns();
        }

        /// <summary>
        /// Appends one analysis to a results file XmlDocument
        /// </summary>
        /// <param name="doc">The Xml document</param>
        /// <param name="analysesNode">The node of the results file to attach the analysis to</param>
        public void AppendToXmlDocument(XmlDocument doc,
                                        XmlNode analysesNode)
        {
            CheckParameter.ForNull(doc, null);
            CheckParameter.ForNull(analysesNode, null);

            // Builds an analysis element under analysesNode with analyzedfile, analyzedstep, model
            // (the model description) and result (the termination text) children, in that order.
            XmlNode analysisNode = doc.CreateElement("analysis");
            analysesNode.AppendChild(analysisNode);

            XmlNode analyzedFile = doc.CreateElement("analyzedfile");
            analysisNode.AppendChild(analyzedFile);
            analyzedFile.InnerText = AnalyzedFilePath;

            XmlNode analyzedStep = doc.CreateElement("analyzedstep");
            analysisNode.AppendChild(analyzedStep);
            analyzedStep.InnerText = AnalyzedStepName;

            XmlNode nameNode = doc.CreateElement("model");
            analysisNode.AppendChild(nameNode);
            nameNode.InnerText = _model.Description;

            XmlNode resultNode = doc.CreateElement("result");
            analysisNode.AppendChild(resultNode);
            resultNode.InnerText = TerminationReasonText;

            // Parameter values are written only when the step finished normally or exceeded its
            // iteration limit; any other termination reason leaves just the header elements.
            if (TerminationReason == AnalysisStepTerminationReason.FinishedNormally ||
                TerminationReason == AnalysisStepTerminationReason.MaxIterationsExceeded)
            {
                // Reads the model's calculated parameters and then its outputs, formats each
                // through the model's variable preferences, and lets AppendParameterToXmlDocument
                // split the text into value and units.
                foreach (var calculatedParameter in _model.Parameters)
                {
                    string name = calculatedParameter.GetNameText(_model.VariablePreferences);
                    string value = calculatedParameter.GetValueText(_model,
                                                                    _model.VariablePreferences,
                                                                    null,
                                                                    true,
                                                                    true);
                    AppendParameterToXmlDocument(doc,
                                                 analysisNode,
                                                 name,
                                                 value);
                }
                foreach (var parameter in _model.OutputParameters)
                {
                    string name = parameter.GetNameText(_model.VariablePreferences);
                    string value = parameter.GetValueText(_model,
                                                          _model.VariablePreferences,
                                                          null,
                                                          true,
                                                          true);
                    AppendParameterToXmlDocument(doc,
                                                 analysisNode,
                                                 name,
                                                 value);
                }
            }
        }

        /// <summary>
        /// Adds a parameter element with name, value and units children. The value text is split on
        /// single spaces: the first token becomes the value and the second the units. So "12.5 mm"
        /// gives value 12.5 and units mm, and any third token is dropped. Text with no space leaves
        /// the units element empty.
        /// </summary>
        private void AppendParameterToXmlDocument(XmlDocument doc,
                                                  XmlNode modelNode,
                                                  string name,
                                                  string value)
        {
            XmlNode parameterNode = doc.CreateElement("parameter");
            modelNode.AppendChild(parameterNode);

            XmlNode parameterNameNode = doc.CreateElement("name");
            parameterNode.AppendChild(parameterNameNode);
            parameterNameNode.InnerText = name;

            string[] tokens = value.Split(' ');
            XmlNode parameterValueNode = doc.CreateElement("value");
            parameterNode.AppendChild(parameterValueNode);
            parameterValueNode.InnerText = tokens[0];

            XmlNode parameterUnitsNode = doc.CreateElement("units");
            parameterNode.AppendChild(parameterUnitsNode);
            if (tokens.Length > 1)
                parameterUnitsNode.InnerText = value.Split(' ')[1];
        }

        /// <summary>
        /// For this particular model, determines the y value for a specific x value.
        ///  This is used, for example, in Amorphous To Crystalline to determine the heat
        /// flow value at a user specified temperature.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public double GetPointValue(double x, int axis)
        {
            // Evaluates the model at one X by temporarily shrinking the first output matrix to a
            // single row. x arrives in view units and is first converted to graph axis units when
            // that axis needs it. The result read from the requested column is converted back the
            // same way.
            AnalysisMatrixInputData info = MatrixInputData;

            // we need to convert the x input from view to graph...
            if (info.ViewAxesNeedGraphValues[0])
                x = info.GraphAxes[0].BaseValueToAxisValue(x, info.Variables[0]);

            AnalysisMatrix matrix = info.OutputData[0];
            // A full copy of the output matrix is kept so the displayed curve can be put back
            // after the single-point evaluation; without it the curve would be left as one row.
            AnalysisMatrix orig = new AnalysisMatrix();
            orig.CopyFrom(matrix);

            matrix.RowCount = 1;
            matrix[0, 0] = x;

            // The curve is generated from the X column, so the single row now holds the model's
            // values at x.
            GenerateTheoreticalCurve();

            double retVal = matrix[0, axis];
            if (info.ViewAxesNeedGraphValues[axis])
                retVal = info.GraphAxes[axis].AxisValueToBaseValue(retVal, info.Variables[axis]);

            // Restores the saved rows before returning, so the shared output matrix is unchanged
            // for other users.
            matrix.CopyFrom(orig);

            return retVal;
        }

        /// <summary>
        /// Runs the full recompute cycle at once, bypassing the debounce timer.
        /// </summary>
        public void SimulateParameterChanged()
        {
            ScalarSuperValueChanged(null, null);
        }

        /// <summary>
        /// Returns the zone whose RelatedAnalysis scalar holds this model's id, or null when none
        /// does. The loop does not stop at a match, so with several matches the last one is
        /// returned.
        /// </summary>
        protected IResultsZone FindRelatedAnalysisZone(IResultsFile resultsFile)
        {
            IResultsZone retVal = null;
            foreach (IResultsZone zone in resultsFile)
            {
                if (zone.ScalarPool.ContainsScalar(AnalysisScalarIds.RelatedAnalysis) &&
                   zone.ScalarPool[AnalysisScalarIds.RelatedAnalysis].GetGuid() == _model.Id)
                {
                    retVal = zone;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Snapshots the input, limit and calculated parameters, appearance, label visibility,
        /// point calculations and pass/fail definitions into fresh objects, so later edits to the
        /// live objects do not reach the snapshot. Bespoke input options are cloned when present.
        /// RevertToRestorePoint reads these fields, so this must run first.
        /// </summary>
        internal void CreateRestorePoint()
        {
            _restoreInputParameters = new AnalysisParameters();
            _restoreLimitParameters = new AnalysisParameters();
            _restoreParameters = new AnalysisCalculatedParameters();
            _restoreAppearance = new AnalysisStepAppearance(null);
            _restoreLabelVisibility = new AnalysisStepLabelVisibility(null);
            _restorePointCalculations = new AnalysisPointCalculations(null);
            _restorePassFailDefinitions = new AnalysisPassFailDefinitions(null);

            _restoreInputParameters.CopyFrom(InputParameters);
            _restoreLimitParameters.CopyFrom(LimitParameters);
            _restoreParameters.CopyFrom(Parameters);
            _restoreAppearance.CopyFrom(Appearance);
            _restoreLabelVisibility.CopyFrom(LabelVisibility);
            _restorePointCalculations.CopyFrom(PointCalculations);
            _restorePassFailDefinitions.CopyFrom(PassFailDefinitions);

            if (BespokeInputOptions != null)
                _restorePointBespokeInputParameters = (BespokeInputOptions as ICloneable).Clone() as SpectrumModelInputParametersWrapper;
        }

        /// <summary>
        /// Copies the snapshot back with IgnoreParameterChanges set, so the many individual value
        /// writes do not each start a recompute.
        /// </summary>
        internal void RevertToRestorePoint()
        {
            try
            {
                IgnoreParameterChanges = true;

                // Parameters are copied by value only, and only when CanRevertParameters allows
                // it; appearance, label visibility, point calculations and pass/fail definitions
                // are restored in every case.
                if (CanRevertParameters)
                {
                    LimitParameters.CopyFromValuesOnly(_restoreLimitParameters);
                    InputParameters.CopyFromValuesOnly(_restoreInputParameters);
                    Parameters.CopyFromValuesOnly(_restoreParameters);
                }

                Appearance.CopyFrom(_restoreAppearance);
                LabelVisibility.CopyFromValuesOnly(_restoreLabelVisibility);
                PointCalculations.CopyFrom(_restorePointCalculations);
                PassFailDefinitions.CopyFrom(_restorePassFailDefinitions);

                if (BespokeInputOptions != null && 
                    _restorePointBespokeInputParameters != null)
                {
                    (BespokeInputOptions as IDeepCopyableFrom).CopyFrom(_restorePointBespokeInputParameters);
                }
            }
            finally
            {
                IgnoreParameterChanges = false;
                // The finally block clears the guard even if a copy throws, then runs one
                // recompute when parameters were restored.
                if (CanRevertParameters)
                {
                    SimulateParameterChanged(); // we need to update again after (only) the parameters are restored
                }
            }
        }

        /// <summary>
        /// Records an additional data curve for a variable into the last entry of
        /// _additionalInputZoneData, so the list must already hold at least one entry. When more
        /// than one curve is allowed and the first entry already has data, a new entry is appended
        /// that shares the first entry's Matrix object. Each further call therefore adds a curve
        /// rather than replacing one.
        /// </summary>
        public void AddAdditionalInputZoneData(Guid variable, Guid markerVariable, double[] values, int[] pointIndices, bool normalize, double normalizingValue, bool onlyAllowOneCurve = true)
        {

            // We need to ensure there is one AdditionalInputZoneData in the list before recording.
            if (!onlyAllowOneCurve && _additionalInputZoneData.First().Present) // Already registered additional data do it again
            {
                _additionalInputZoneData.Add(new AdditionalInputZoneData());

                // To set 'Matrix' for AdditionalInputZoneData, using the default 'Matrix' of 'First' AdditionalInputZoneData, which is
                // initialized by AnalysisMatrixInputData in 'AddAdditionalDataToZone'
                _additionalInputZoneData.Last().Matrix = _additionalInputZoneData.First().Matrix;
            }

            // We now know there's one AdditionalInputZoneData in the list
            AdditionalInputZoneData zoneData = _additionalInputZoneData.Last();

            // Data is recorded only when input data with an input zone is set; otherwise nothing
            // is stored, even if an entry was appended above.
            if (MatrixInputData != null &&
                MatrixInputData.InputZone != null)
            {
                // Without explicit indices, the point numbers of the first input data set are
                // used.
                if (pointIndices == null)
                {
                    pointIndices = MatrixInputData.InputDataPointNumbers[0].ToArray();
                }
                zoneData.AddData(variable, markerVariable, pointIndices, values, normalize, normalizingValue, onlyAllowOneCurve);
            }
        }

        /// <summary>
        /// Sets the input data set at the given index.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="values"></param>
        /// <param name="pointIndices"></param>
        /// <param name="normalize"></param>
        /// <param name="normalizingValue"></param>
        /// <returns></returns>
        public bool SetAdditionalInputZoneData(int index, double[] values, int[] pointIndices, bool normalize, double normalizingValue)
        {
            bool retVal = false;
            // Replaces the data of the entry at index; returns false when index is at or past the
            // end of the list.
            if (index < _additionalInputZoneData.Count)
            {
                _additionalInputZoneData[index].SetData(values, pointIndices, normalize, normalizingValue);
                retVal = true;
            }

            return retVal;
        }


        /// <summary>
        /// Removes the input data set at the given index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>True if the set was removed.</returns>
        public bool RemoveAdditionalInputZoneData(int index)
        {
            // Clears the entry's data but keeps the entry in the list, so later indices do not
            // shift.
            bool retVal = false;
            if (index < _additionalInputZoneData.Count)
            {
                _additionalInputZoneData[index].RemoveData(false);
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Stores additional variables that are not required data sets, but still need to be captured in the additional input zone data.
        /// </summary>
        /// <param name="variables">The additional input variables to store.</param>
        protected void AddAdditionalNonDataVariables(List<Guid> variables, int additionalInputZoneDataIndex = 0)
        {
            // Passes the extra variables to the chosen entry; the default index 0 is the entry the
            // list is expected to keep.
            _additionalInputZoneData[additionalInputZoneDataIndex].SetNonDataVariables(variables);
        }

        /// <summary>
        /// Clears data from every entry that has any, then removes every entry after the first.
        /// This leaves the list with the single entry that AddAdditionalInputZoneData relies on.
        /// With three entries, RemoveRange(1, 2) leaves only index 0.
        /// </summary>
        virtual public void RemoveAdditionalData()
        {
            var count = _additionalInputZoneData.Count;

            for (var i = 0; i < count; i++)
            {
                if (_additionalInputZoneData[i].Present)
                {
                    _additionalInputZoneData[i].RemoveData(true);
                }
            }
            _additionalInputZoneData.RemoveRange(1, count - 1);
        }

        protected void RegisterAdditionalInputZoneScalar(Guid scalarId, double value)
        {
            ///<summary>
            /// This method is called by the model to store the additional variables that are not input data sets or different to the input data set, 
            /// but still need to be directly stored in the additional input zone data. The scalar stored can be modified by calling the appropriate
            /// methods of the class to modify the underlying data (remove, add etc...).
            ///</summary>
            if (MatrixInputData != null &&
                MatrixInputData.InputZone != null)
            {
                // Registration happens only when input data with an input zone exists;
                // AddAdditionalScalar later acts on that registration.
                _additionalInputZoneScalar.RegisterData(scalarId, value);
            }
        }

        /// <summary>
        /// Removes the additional scalar. This method assumes that only one additional scalar exists - removes all scalars.
        /// </summary>
        /// <returns></returns>
        virtual public bool RemoveAdditionalScalar()
        {
            // Returns true only when a scalar was present and has now been removed.
            bool retVal = false;
            if (_additionalInputZoneScalar.Present)
            {
                _additionalInputZoneScalar.RemoveData();
                retVal = true;
            }
            return retVal;
        }

        // Add the additional scalars. This method assumes that only one additional scalar exists. This method will add all additional scalar registered.
        virtual public bool AddAdditionalScalar()
        {
            // Returns true and adds the data whenever a scalar has been registered; with nothing
            // registered, returns false and does nothing.
            bool retVal = false;
            if (_additionalInputZoneScalar.Registered)
            {
                retVal = true;
                _additionalInputZoneScalar.AddData();
            }

            return retVal;
        }

        /// <summary>
        /// By default several instances are allowed; subclasses override this to restrict them.
        /// </summary>
        virtual public ModelAllowOneOptions AllowOneOnly { get { return ModelAllowOneOptions.AllowMultiple; } }

        /// <summary>
        /// Empty hook for subclasses; does nothing here.
        /// </summary>
        virtual public void InitializeMatrixPointers()
        {
        }

        /// <summary>
        /// Builds the label items to show and their text lines. BeforeGetLabelOrLogText runs first,
        /// then every analysed variable is looked up so GetLabel can format against it. With All,
        /// every LabelVisibility item is returned. With Adaptive, an item must pass
        /// IsLabelAdaptivelyVisible and also produce at least one non-blank line. labelText runs
        /// parallel to the returned list, one string array per item.
        /// </summary>
        internal List<AnalysisLabelVisibility> GetLabelItemsAndText(AnalysisLabelItemsAndText toGet, out List<string[]> labelText, bool forceCalculatePassFailResults)
        {
            BeforeGetLabelOrLogText();

            List<Guid> analyzedVariables = _model.AnalysedVariables;
            List<IVariableDisplay> inputVarDisplays = new List<IVariableDisplay>();
            foreach (Guid guid in analyzedVariables)
            {
                ////  get the variable from the guid
                IVariableDisplay vd = GetVariable(guid);

                inputVarDisplays.Add(vd);
            }

            List<AnalysisLabelVisibility> retVal = new List<AnalysisLabelVisibility>();
            labelText = new List<string[]>();
            foreach (AnalysisLabelVisibility item in LabelVisibility)
            {
                if (toGet == AnalysisLabelItemsAndText.All ||
                   (toGet == AnalysisLabelItemsAndText.Adaptive && IsLabelAdaptivelyVisible(item)))
                {
                    int[] superscripts;
                    bool[] allPrecision;
                    bool[] moreDecimals;
                    string[] labelTex = GetLabel(inputVarDisplays, out superscripts, out allPrecision, out moreDecimals, forceCalculatePassFailResults, item.Key);
                    bool include = false;
                    for (int i = 0; i < labelTex.Length; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(labelTex[i]))
                        {
                            include = true;
                            // Escape characters are stripped only from non-blank lines; blank
                            // lines are kept as they are.
                            labelTex[i] = RichTextHandler.RemoveEscapedCharactersPlus(labelTex[i]);
                        }
                    }
                    if (toGet == AnalysisLabelItemsAndText.All || include)
                    {
                        retVal.Add(item);
                        labelText.Add(labelTex);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// The four members below each call the private GetLabelItemValue and keep one of its
        /// outputs; this one never forces pass/fail calculation.
        /// </summary>
        internal bool IsLabelItemNumeric(string labelVisibilityItem)
        {
            double dummyVal;
            string dummyText;
            bool isNumeric;
            GetLabelItemValue(labelVisibilityItem, out dummyVal, out dummyText, out isNumeric, false);
            return isNumeric;
        }

        internal string GetLabelItemText(string labelVisibilityItem, bool forceCalculatePassFailResults)
        {
            double dummyVal;
            string retVal;
            bool isNumeric;
            GetLabelItemValue(labelVisibilityItem, out dummyVal, out retVal, out isNumeric, forceCalculatePassFailResults);
            return retVal;
        }

        internal double GetLabelItemValue(string labelVisibilityItem, bool forceCalculatePassFailResults)
        {
            double retVal;
            string dummyText;
            bool isNumeric;
            GetLabelItemValue(labelVisibilityItem, out retVal, out dummyText, out isNumeric, forceCalculatePassFailResults);
            return retVal;
        }

        /// <summary>
        /// Returns the label in the form it should be displayed. A numeric item whose value is NaN
        /// gives double.NaN, and a numeric item whose text parses as a number gives the double.
        /// Anything else gives the text. Example: a numeric item with text 12.3 returns 12.3 as a
        /// double, while text Pass is returned as a string.
        /// </summary>
        internal object GetLabelObject(string labelVisibilityItem, bool forceCalculatePassFailResults)
        {
            double value;
            string text;
            bool isNumeric;
            GetLabelItemValue(labelVisibilityItem, out value, out text, out isNumeric, forceCalculatePassFailResults);

            double blah;
            // double.TryParse uses the current culture, so whether the text counts as a number
            // follows that culture's number format.
            bool isNumberAsString = double.TryParse(text, out blah);

            if (isNumeric && double.IsNaN(value)) // This means this item is a number (not Additional value etc.)
                return double.NaN; // To show non estimable correctly.
            else if (isNumberAsString & isNumeric)
                return value;
            else
                return text;
        }

        /// <summary>
        /// Looks up the analysed variables the same way GetLabelItemsAndText does, then asks
        /// GetLabel for one item's value, text and numeric flag.
        /// </summary>
        private void GetLabelItemValue(string labelVisibilityItem, out double value, out string text, out bool isNumeric, bool forceCalculatePassFailResults)
        {
            IVariablesApp variableApp = CalroVex.Utils.MainApp.App as IVariablesApp;

            List<Guid> analyzedVariables = _model.AnalysedVariables;
            List<IVariableDisplay> inputVarDisplays = new List<IVariableDisplay>();
            foreach (Guid guid in analyzedVariables)
            {
                ////  get the variable from the guid
                IVariableDisplay vd = GetVariable(guid);

                inputVarDisplays.Add(vd);
            }

            int[] superscripts;
            bool[] allPrecision;
            bool[] moreDecimals;

            GetLabel(inputVarDisplays, out superscripts, out allPrecision, out moreDecimals, out value, out text, out isNumeric, forceCalculatePassFailResults, labelVisibilityItem);
        }

        /// <summary>
        /// Returns only the tokenized texts produced by GetPassFailLabelText, without forcing
        /// pass/fail calculation; the method's own return value is discarded.
        /// </summary>
        public string[] GetTokenizedPassFailText()
        {
            string[] texts;
            var del = GetPassFailLabelText(out texts, false);
            return texts;
        }

        /// <summary>
        /// Builds a starting pass/fail definition against the first calculated parameter, or
        /// against the first output when there are no calculated ones. Returns null when the step
        /// has neither. The limits are fixed: range 1 to 10, target 10, and tolerances of 1
        /// absolute or 10 percent.
        /// </summary>
        virtual internal AnalysisPassFailDefinition DefaultPassFailDefinition
        {
            get
            {
                var anyOutputs = OutputParameters.Count > 0;
                var anyCalcParams = Parameters.Count > 0;
                var hasData = anyOutputs || anyCalcParams;
                if (!hasData)
                    return null;
                var def = new AnalysisPassFailDefinition();
                def.ParameterType = anyCalcParams ? AnalysisParameterType.CalculatedValueOutput : AnalysisParameterType.OutputValue;
                def.ParameterIndex = 0;
                def.Min = 1.0;
                def.Max = 10.0;
                def.Target = 10.0;
                def.ValueTolerance = 1.0;
                def.PercentageTolerance = 10.0;
                return def;
            }
        }

        /// <summary>
        /// Forwards the override to the step definition.
        /// </summary>
        internal void OverrideRequiredInputVariables(List<Guid> variables)
        {
            _definition.OverrideRequiredInputVariables(variables);
        }

        /// <summary>
        /// Resolves a variable through the application's variables handler; the main application
        /// object is cast to IVariablesApp for this.
        /// </summary>
        private IVariableDisplay GetVariable(Guid variableId)
        {
            return (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler.GetVariable(variableId);
        }

        /// <summary>
        /// By default an item is adaptively visible exactly when its Visible flag is set;
        /// subclasses override this to hide items based on results.
        /// </summary>
        virtual protected bool IsLabelAdaptivelyVisible(AnalysisLabelVisibility item)
        {
            return item.Visible;
        }

        protected void AddWarning(string warning)
        {
            _warnings.Add(warning);
        }

        protected void ClearWarnings()
        {
            _warnings.Clear();
        }

        /// <summary>
        /// Returns the live warning list rather than a copy, so callers see later AddWarning and
        /// ClearWarnings changes.
        /// </summary>
        public IReadOnlyList<string> GetWarnings()
        {
            return _warnings;
        }

        /// <summary>
        /// Debounces parameter changes. With instant response the recompute runs now. Otherwise the
        /// timer is stopped and started again, so each change in a burst begins the waiting period
        /// afresh.
        /// </summary>
        private void Scalar_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            if (!DontRespondInstantlyToParameterChanges)
            {
                ScalarSuperValueChanged(null, null);
            }
            else
            {
                _timer.Stop();
                _timer.Start(); // Let the timer restart period which in turns means that the event handler will be called again on timeout
            }
        }

        /// <summary>
        /// Recomputes the analysis and publishes it. The timer is stopped first so a pending
        /// debounce does not run the cycle a second time. Nothing happens while
        /// IgnoreParameterChanges is set.
        /// </summary>
        private void ScalarSuperValueChanged(object dummyS, EventArgs dummyE)
        {
            _timer.Stop();
            if (!IgnoreParameterChanges)
            {
                AnalysisMatrixInputData info = MatrixInputData;
                bool makeNote = NeedStandardError;
                bool rerun = !DontRerun;

                // yNote keeps the first vector of the first output matrix before that matrix is
                // overwritten with a copy of the input data, so the fit restarts from the input
                // values.
                TAVector yNote = null;
                if (makeNote || rerun)
                {
                    if (info.OutputData.Count > 0)
                    {
                        if (info.OutputData[0].ColumnCount > 0)
                        {
                            yNote = info.OutputData[0][0];
                            info.OutputData[0].CopyFrom(info.InputData[0]);
                        }
                    }
                }

                // Both flags are flipped for the duration of the analysis so that parameter writes
                // made during it do not re-enter this method; the finally block restores them even
                // if the analysis throws.
                RegenerateIfOutputValuesChange = false;
                IgnoreParameterChanges = true;
                try
                {
                    if (rerun)
                    {
                        string jsonSolver;

                        // A rerun rebuilds the user equations and resets the iteration count,
                        // StandardError and the parameters before DoAnalysis.
                        InitializeUserEquations(out jsonSolver);

                        _iterations = 0;
                        StandardError = 0.0;
                        InitializeParameters();
                    }

                    UpdateXCursorIndices();

                    if (RequiresClipping && RequiresUnclipping)
                    {
                        CopyClippedInputMatrixToOutput();
                    }

                    // I'm breaking these out into separate methods, so that they can be separately overridden if necessary

                    if (rerun)
                    {
                        // FinishedNormally is set before DoAnalysis, so the reason changes only
                        // when DoAnalysis reports something else.
                        _terminationReason = AnalysisStepTerminationReason.FinishedNormally;
                        DoAnalysis();
                    }

                    // After a fatal error no curves are generated. Otherwise the curve and limit
                    // curves are built. With makeNote the curve is built once more, then
                    // CalculateRSquared goes into StandardError and CalculateRMSE into RSME.
                    if (_terminationReason != AnalysisStepTerminationReason.FatalError)
                    {
                        GenerateTheoreticalCurve();

                        AddLimitCurves();

                        if (makeNote)
                        {
                            // these can include theoretical curves so they should be last...
                            GenerateTheoreticalCurve();
                            StandardError = CalculateRSquared();
                            RSME = CalculateRMSE();
                        }
                    }

                    if (RequiresClipping &&
                        RequiresUnclipping)
                    {
                        ReinstateInputMatrixAfterClipping();
                    }

                }
                finally
                {
                    IgnoreParameterChanges = false;
                    RegenerateIfOutputValuesChange = true;
                }

                // Output zones are created for any output matrices beyond the current zone count.
                // Negation is undone while this happens so the new zones see values in their
                // original sign.
                if (info.OutputZones.Count < info.OutputData.Count)
                {
                    UndoNegationIfNecessary(); // we need to do this early so that the output variables are normalized properly
                    for (int i = info.OutputZones.Count; i < info.OutputData.Count; i++)
                        CreateOutputZone(i);
                    RedoNegationIfNecessary();
                }

                if (info.OutputZones.Count > 0)
                {
                    AnalysisZoneOutputType zoneOutputType = MatrixInputDefinition.ZoneOutputType;
                    // Applies only when the saved vector has exactly 500 entries and the zone
                    // output includes analysed variables. The X column of the first output matrix
                    // is then refilled with 500 points spanning its first and last X, or the saved
                    // vector's ends if the matrix was empty.
                    if ((zoneOutputType == AnalysisZoneOutputType.AllVariables ||
                        zoneOutputType == AnalysisZoneOutputType.AnalysedVariablesOnly) &&
                        yNote != null && yNote.Count == 500)
                    {
                        // make the last parameter the y values of the original circle note, it is just used to show how things would improve if adjusted
                        AnalysisMatrix matrix1 = info.OutputData[0];
                        // Records whether the matrix was empty before it is resized to 500 rows.
                        bool temp = (matrix1.RowCount == 0);
                        double minX = (matrix1.RowCount > 0) ? matrix1[0, 0] : yNote[0];
                        double maxX = (matrix1.RowCount > 0) ? matrix1[matrix1.RowCount - 1, 0] : yNote[yNote.Count - 1];

                        matrix1.RowCount = 500;
                        // A logarithmic graph X axis needing no view conversion gets log-spaced
                        // points. With X from 1 to 1000, exponents 0 to 3 give 1 at i = 0 and 1000
                        // at i = 499. A non-positive end is replaced by exponent -30 (start) or
                        // -20 (end).
                        if (info.GraphAxes != null &&
                           info.GraphAxes[0].LogScale &&
                           !info.ViewAxesNeedGraphValues[0])
                        {
                            if (minX <= 0.0)
                                minX = -30;
                            else
                                minX = Math.Log10(minX);
                            if (maxX <= 0.0)
                                maxX = -20;
                            else
                                maxX = Math.Log10(maxX);
                            for (int i = 0; i < 500; i++)
                                matrix1[i, 0
                                    ] = Math.Pow(10, (maxX - minX) * (i / 499.0
                                    ) + minX);
                        }
                        else
                        {
                            // Otherwise the points are spaced evenly: X from 0 to 10 gives 0 at i
                            // = 0 and 10 at i = 499.
                            for (int i = 0; i < 500; i++)
                                matrix1[i, 0] = (maxX - minX) * (i / 499.0) + minX;
                        }
                        GenerateTheoreticalCurve();
                        // If the matrix started empty, column 1 is filled with the limit parameter
                        // just after the X cursors when such a parameter exists, or with 1.0
                        // otherwise.
                        if (temp)
                        {
                            double yAdjuster = (XCursorCount > 0 && LimitParameters.Count > XCursorCount) ? LimitParameters[XCursorCount].Value : 1.0;
                            for (int i = 0; i < 500; i++)
                                matrix1[i, 1] = yAdjuster;
                        }
                    }

                    // From here each output matrix is copied into its zone inside a transaction,
                    // and zones with no matching matrix are cleared to zero points.
                    UndoNegationIfNecessary(); // we need to do this early so that the output variables are normalized properly
                    List<Guid> variables = info.Variables.Items;

                    for (int zoneIndex = 0; zoneIndex < info.OutputZones.Count; zoneIndex++)
                    {
                        IResultsZone zone = info.OutputZones[zoneIndex];
                        using (Transaction t = Transaction.On(zone))
                        {
                            if (zoneIndex >= info.OutputData.Count)
                            {
                                zone.Matrix.PointCount = 0;
                            }
                            else
                            {
                                zone.Matrix.PointCount = info.OutputData[zoneIndex].RowCount;

                                if (info.OutputData[zoneIndex].RowCount > 0)
                                {
                                    for (int varIndex = 0; varIndex < variables.Count; varIndex++)
                                    {
                                        for (int timeIdx = 0; timeIdx < info.OutputData[zoneIndex].RowCount; timeIdx++)
                                        {
                                            // Columns past the matrix width are skipped. Values
                                            // are converted from graph axis units to base units
                                            // when the view axis needs it, the same conversion
                                            // GetPointValue applies to its result.
                                            if (varIndex < info.OutputData[zoneIndex].ColumnCount)
                                            {
                                                double value = info.OutputData[zoneIndex][timeIdx, varIndex];
                                                if (info.ViewAxesNeedGraphValues[varIndex])
                                                {
                                                    value = info.GraphAxes[varIndex].AxisValueToBaseValue(value, variables[varIndex]);
                                                }
                                                zone.Matrix.SetValue(variables[varIndex], timeIdx, value, FromExperiment.No);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    RedoNegationIfNecessary();
                }

                // Listeners are notified once, with type InputValue and index 0, after every zone
                // has been written.
                if (_model.ParameterChanged != null)
                {
                    _model.ParameterChanged(_model, new AnalysisModelParameterChangedEventArgs(AnalysisParameterType.InputValue, 0));
                }
            }
        }
    }
}
