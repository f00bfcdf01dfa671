using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using static CalroVex.CommonComponents.ResultsHandler.ResultsZone;
using static CalroVex.CommonComponents.ResultsHandler.ResultsColumn;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Generic analysis step class.  Probably won't ever instance this directly, but holds all the
    /// generic stuff
    /// </summary>
    public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
    {
        protected virtual double CalculateRSquared()
        {
            double result = 0;
            AnalysisMatrixInputData inputData = MatrixInputData;
            if (inputData != null)
            {
                int regionCount = inputData.RegionCount;
                double[] RSquaredRegion = new double[regionCount];
                for (int region = 0; region < regionCount; region++)
                {
                    AnalysisMatrix experiment = inputData.InputData[region];
                    AnalysisMatrix analysis = inputData.OutputData[region];
                    int yCount = inputData.Variables.YCount;
                    double[] squareSum = new double[yCount];
                    double[] squareVarSum = new double[yCount];
                    double[] rSquared = new double[yCount];
                    for (int y = 0; y < yCount; y++)
                    {
                        // result is still 0 at this point, so each residual sum starts at zero.
                        squareSum[y] = result;
                        squareVarSum[y] = 0.0;
                    }

                    int size = experiment.RowCount;
                    bool linearStandardError = (_definition.StandardErrorType == AnalysisStandardErrorType.Standard);
                    // The linear formula is used unless the standard error type is not Linear, or
                    // the model is user defined, the graph axes exist and the Y axis is log
                    // scaled. CalculateRMSE repeats this test inverted, so the two must be kept in
                    // step.
                    if (linearStandardError &&
                        (!(_model.ModelDefinition.IsUserDefined &&
                        MatrixInputData.GraphAxes != null) ||
                        !MatrixInputData.GraphAxes[1].LogScale))
                    {
                        // Linear - This is Default when logScale does not work properly.
                        for (int y = 0; y < yCount; y++)
                        {
                            int yIndex = y + 1;

                            double sumY = 0.0;
                            for (int row = 0; row < size; row++)
                            {
                                sumY += experiment[row, yIndex];
                            }
                            // size is taken as nonzero here. With zero rows the mean becomes NaN
                            // and so does this region's R².
                            sumY /= size;

                            for (int row = 0; row < size; row++)
                            {
                                double x = experiment[row, yIndex];
                                double y1 = analysis[row, yIndex];

                                squareSum[y] += (y1 - x) * (y1 - x);
                                squareVarSum[y] += (x - sumY) * (x - sumY);
                            }
                            // If every measured Y is equal, squareVarSum is 0 and R² becomes NaN
                            // or negative infinity.
                            rSquared[y] = 1.0 - squareSum[y] / squareVarSum[y];
                        }
                    }
                    else
                    {
                        for (int y = 0; y < yCount; y++)
                        {
                            int yIndex = y + 1;

                            // Log scale
                            int count = 0;
                            double sumY = 0.0;
                            for (int row = 0; row < size; row++)
                            {
                                // Rows are filtered on column yIndex, the same column whose
                                // logarithm is added to the mean.
                                double xValue = experiment[row, yIndex];
                                if (xValue > 0)
                                {
                                    sumY += Math.Log(experiment[row, yIndex]);
                                    count++;
                                }
                            }
                            // When no row passes the filter, count is 0 and the mean is NaN.
                            sumY /= count;

                            for (int row = 0; row < size; row++)
                            {
                                double x = experiment[row, yIndex];
                                double y1 = analysis[row, yIndex];

                                // This loop filters on the measured Y itself, so its row set
                                // matches the one used for the mean.
                                if (x > 0)
                                {
                                    x = Math.Log(x);
                                    // A fitted value that is zero or negative is pinned to -100 in
                                    // log space instead of negative infinity, so one such point
                                    // gives a very large but finite residual.
                                    y1 = (y1 > 0) ? Math.Log(y1) : -100;
                                    squareSum[y] += (x - y1) * (x - y1);
                                    squareVarSum[y] += (x - sumY) * (x - sumY);
                                }
                            }
                            rSquared[y] = 1.0 - squareSum[y] / squareVarSum[y];
                        }
                    }

                    // With a single Y no power mean is taken, so any sign of R² is kept.
                    if (yCount == 1)
                    {
                        RSquaredRegion[region] = rSquared[0];
                    }
                    else
                    {
                        for (int y = 0; y < yCount; y++)
                        {
                            // With several Y columns the region score is a power mean of order
                            // yCount: for two Ys with R² 0.9 and 0.8, sqrt((0.81 + 0.64) / 2) ≈
                            // 0.851. A negative R² raised to an even power counts as positive
                            // here.
                            RSquaredRegion[region] += Math.Pow(rSquared[y], yCount);
                        }
                        RSquaredRegion[region] = Math.Pow(RSquaredRegion[region] / yCount, 1.0 / yCount);
                    }
                }

                double sumRSq = 0.0;
                if (regionCount == 1)
                {
                    sumRSq = RSquaredRegion[0];
                }
                else
                {
                    for (int region = 0; region < regionCount; region++)
                    {
                        // Regions are combined as the regionCount-th root of the mean of powers,
                        // like the per-Y step above. Two regions at 0.9 each give
                        // sqrt((0.81 + 0.81) / 2) = 0.9.
                        sumRSq += Math.Pow(RSquaredRegion[region], regionCount);
                    }
                    sumRSq = Math.Pow(sumRSq / regionCount, 1.0 / regionCount);
                }
                // The result stays 0 when there is no matrix input data.
                result = sumRSq;
            }
            return result;
        }
        private double CalculateRMSE()
        {
            double result = 0;
            AnalysisMatrixInputData inputData = MatrixInputData;
            if (inputData != null && inputData.RegionCount > 0)
            {
                // Only region 0 and the first Y column, column 1, are used; other regions and Y
                // columns do not affect RMSE.
                AnalysisMatrix temp = new AnalysisMatrix(inputData.InputData[0].RowCount, 2);
                temp.CopyColumnFrom(0, inputData.InputData[0][1]);
                temp.CopyColumnFrom(1, inputData.OutputData[0][1]);
                // NaN rows are dropped before any log is taken, so RowCount below counts only the
                // usable pairs.
                temp.RemoveNaN();
                if (!(_definition.StandardErrorType == AnalysisStandardErrorType.Standard &&
                    (!(_model.ModelDefinition.IsUserDefined &&
                    inputData.GraphAxes != null) ||
                    !inputData.GraphAxes[1].LogScale)))
                {
                    // Log
                    temp.Log10Column(0);
                    // Values are in log10 here, so the RMSE is in decades, not Y units.
                    // Non-positive values are not filtered after the log.
                    temp.Log10Column(1);
                }

                // The product of the two vectors is taken as a dot product, giving the sum of
                // squared residuals. For residuals 1 and 3 over 2 rows: sqrt((1 + 9) / 2) ≈ 2.236.
                TAVector vRmse = temp[0] - temp[1];
                if (temp.RowCount > 0)
                    result = Math.Sqrt((vRmse * vRmse) / temp.RowCount);
            }
            return result;
        }
        protected virtual bool CalculatedParameterCombinationInvalid
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Given zone's guid, retrieves the reference to the actual zone object
        /// </summary>
        public IResultsZone GetOutputZone(Guid id)
        {
            // If several output zones share the id, the last match wins, because the loop does not
            // stop. The method returns null when none match.
            IResultsZone zone = null;
            foreach( AnalysisInputData data in _inputData )
            {
                if( data is AnalysisMatrixInputData )
                {
                    List<IResultsZone> zones = ((AnalysisMatrixInputData) data).OutputZones;
                    for( int i = 0; i < zones.Count; i++ )
                    {
                        if( zones[i].Id == id )
                        {
                            zone = zones[i];
                        }
                    }
                }
            }
            return zone;
        }


        #region Set/Get methods for parameters

        /// <summary>
        /// Sets parameter value of the specified type
        /// </summary>
        /// <param name="type">Either input or output parameter</param>
        /// <param name="index">Index of parameter</param>
        /// <param name="value">Value of parameter</param>
        internal virtual void SetParameter( AnalysisParameterType type, int index, double value )
        {
            // Index ranges are not checked here. Any other type leaves the step unchanged.
            switch( type )
            {
                case AnalysisParameterType.InputValue:
                    _inputParameters[index].Value = value;
                    break;
                case AnalysisParameterType.OutputValue:
                    _outputParameters[index].Value = value;
                    break;
                case AnalysisParameterType.CalculatedValueInput:
                    _parameters[index].InputValue = value;
                    break;
                case AnalysisParameterType.CalculatedValueOutput:
                    _parameters[index].OutputValue = value;
                    break;
                case AnalysisParameterType.LimitValue:
                    _limitParameters[index].Value = value;
                    break;
            }
        }

        /// <summary>
        /// Retrieves parameter value of the specified type
        /// </summary>
        /// <param name="type">Input or Output parameter</param>
        /// <param name="index">Index of parameter to retrieve</param>
        /// <returns>The parameter</returns>
        public double GetParameter( AnalysisParameterType type, int index )
        {
            // NaN is returned only for a type not listed below.
            double result = Double.NaN;
            switch( type )
            {
                case AnalysisParameterType.InputValue:
                    result = _inputParameters[index].Value;
                    break;
                case AnalysisParameterType.OutputValue:
                    result = _outputParameters[index].Value;
                    break;
                case AnalysisParameterType.CalculatedValueInput:
                    result = _parameters[index].InputValue;
                    break;
                case AnalysisParameterType.CalculatedValueOutput:
                    result = _parameters[index].OutputValue;
                    break;
                case AnalysisParameterType.LimitValue:
                    result = _limitParameters[index].Value;
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Returns null by default
        /// </summary>
        public virtual void GetShading( out double[] xPosition, out double[] yPosition, out int[] color, out bool[] enabled, out List<int>[] boundingCurveIndices )
        {
            xPosition = null;
            yPosition = null;
            color = null;
            enabled = null;
            boundingCurveIndices = null;
        }

        /// <summary>
        /// Sets the state of the analysis step to FinishedAndAdjusting, indicating that the
        /// next time this analysis step runs it will recalculate its starting guesses
        /// based on the current values of its parameters
        /// </summary>
        public void Adjust()
        {
            State = AnalysisStepState.FinishedAndAdjusting;
        }

        /// <summary>
        /// Sets the state to Finished by default. Some derived classes can override this to do things when
        /// adjust state is finished.
        /// </summary>
        public virtual void FinishAdjust()
        {
            State = AnalysisStepState.Finished;
        }

        /// <summary>
        /// Sets the state of the analysis step to FinishedAndSecondaryAdjusting, indicating that the
        /// next time this analysis step runs it will recalculate its starting guesses
        /// based on the current values of its parameters AND what it knows about the limit parameters
        /// NOTE - ignored by many many analyses
        /// </summary>
        public void SecondaryAdjust()
        {
            State = AnalysisStepState.FinishedAndSecondaryAdjusting;
        }

        /// <summary>
        /// Does what SetState(AnalysisStepState.Finished) used to do
        /// </summary>
        public void FinishSecondaryAdjust()
        {
            State = AnalysisStepState.Finished;
        }

        public void TertiaryAdjust()
        {
            State = AnalysisStepState.FinishedAndTertiaryAdjusting;
        }

        public void FinishTertiaryAdjust()
        {
            State = AnalysisStepState.Finished;
        }

        public void AddOutputZone(IResultsZone zone)
        {
            CheckParameter.ForNull(zone, null);
            // This throws if MatrixInputData is null.
            MatrixInputData.OutputZones.Add(zone);
        }

        /// <summary>
        /// Saves inputParameters as default
        /// </summary>
        public void SaveDefaultInputParameters()
        {
            // Defaults are keyed by model name, so steps of the same model share them.
            _inputParameters.SaveAsDefault( _model.Name );
            _parameters.SaveAsDefault( _model.Name );

            if( BespokeInputOptions != null )
            {
                BespokeInputOptions.SaveDefaults();
            }
        }

        /// <summary>
        /// Tries to load default inputs for this model type.
        /// </summary>
        public void LoadDefaultInputParameters()
        {
            AnalysisParameters inputs = new AnalysisParameters();

            // The defaults are first loaded into a scratch collection only to count them.
            // Overwriting _inputParameters with a shorter saved set would leave newer parameters
            // without values.
            InputParametersLoaded = inputs.LoadDefault( _model.Name );

            if( InputParametersLoaded )
            {
                // Load as InputParameters should overwrite if there are more then the defaults.
                if( inputs.Count >= _inputParameters.Count )
                {
                    // A second load goes into the live collection and decides the final flag.
                    InputParametersLoaded = InputParameters.LoadDefault( _model.Name );
                }
                else
                {
                    InputParametersLoaded = false;
                }
            }

            ParametersLoaded = _parameters.LoadDefault( _model.Name );
        }

        /// <summary>
        /// Calculates normalized or unnormalized value based on the target relationship currently
        /// being used.
        /// </summary>
        /// <param name="sourceValue">Value to be converted from one to the other.</param>
        /// <param name="sourceVariable">Source variable's Id.</param>
        /// <param name="targetRelationshipIndex">Target index into the relationship array where
        /// either the normalized or the unnormalized relationship is located.</param>
        /// <param name="normalizingFactor">Factor that should be used to convert back and forth.
        /// </param>
        protected double CalculateNormalizedOrUnnormalizedValue( double sourceValue, Guid sourceVariable,
            int targetRelationshipIndex, double normalizingFactor )
        {
            IVariableRelationships sourceVariableWithRelationships = GetVariable( sourceVariable ) as IVariableRelationships;
            double result = sourceValue;

            // Variables without a normalized relationship always return sourceValue unchanged.
            if( sourceVariableWithRelationships.HasRelationship( Variable.NormalizedRelationship ) )
            {
                int normalizedVariableRelationshipIndex = sourceVariableWithRelationships.GetVariableRelationshipIndex( Variable.NormalizedRelationship );

                // No conversion is needed if we are asking for the current variable relationship.
                if( normalizedVariableRelationshipIndex != targetRelationshipIndex )
                {
                    string relationshipSubType = sourceVariableWithRelationships
                        .GetRelationshipSubType( Variable.NormalizedRelationship );
                    bool weightSourceRelationshipType
                        = ( 0 == string.Compare( relationshipSubType, "weight", ignoreCase: true ) );
                    bool lengthSourceRelationshipType
                        = ( 0 == string.Compare( relationshipSubType, "length", ignoreCase: true ) );

                    // Index 1 is treated as the normalized slot and any other index as
                    // unnormalized.
                    if( targetRelationshipIndex == 1 )
                    {
                        // Switch from unnormalized to normalized - because we don't have a separate storage for
                        // unnormalized value.  Note that 50% means *not* 0.5 here.
                        if( weightSourceRelationshipType )
                        {
                            // Weight normalization is a percentage. 5 with factor 20 gives 25, not
                            // 0.25. A factor of zero gives infinity or NaN.
                            result = ( sourceValue * 100.0 / normalizingFactor );
                        }
                        else if( lengthSourceRelationshipType )
                        {
                            result = ( sourceValue / normalizingFactor );
                        }
                        else
                        {
                            result = ( sourceValue / normalizingFactor );
                        }
                    }
                    else
                    {
                        // Switch from normalized to unnormalized - because we don't have a separate storage for
                        // unnormalized value.  Note that 50% means *not* 0.5 here.
                        if( weightSourceRelationshipType )
                        {
                            // This is the inverse of the weight branch: 25 with factor 20 gives 5.
                            result = ( sourceValue * normalizingFactor / 100.0 );
                        }
                        else if( lengthSourceRelationshipType )
                        {
                            result = ( sourceValue * normalizingFactor );
                        }
                        else
                        {
                            result = ( sourceValue * normalizingFactor );
                        }
                    }
                }
            }
            return result;
        }

        internal void AddToAnalysisZone(IResultsZone zone, bool appendOnly)
        {
            if (SupportsControlChart)
            {
                // By default the row goes one past the end, which is the index AddPoint creates
                // below.
                int currentPoint = zone.Matrix.PointCount;
                bool appending = true;

                if (!appendOnly)
                {
                    // Find the point corresponding to this step and replace it (i.e. overwite it)
                    for (int i = 0; i < zone.Matrix.PointCount && appending; i++)
                    {
                        Guid? existingModelId = zone.Matrix.GetGuid(VariableConstants.AnalyzedModelId, i);
                        // One row is kept per model id. The first match is reused and the search
                        // stops there.
                        if (existingModelId == _model.Id)
                        {
                            appending = false;
                            currentPoint = i;
                        }
                    }
                }

                // Add variables where not already existing
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedFileName)) zone.Matrix.AddVariable(VariableConstants.AnalyzedFileName, ValueStorageType.String);
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedStepName)) zone.Matrix.AddVariable(VariableConstants.AnalyzedStepName, ValueStorageType.String);
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedModelId))
                {
                    zone.Matrix.AddVariable(VariableConstants.AnalyzedModelId, ValueStorageType.Guid);
                    zone.Matrix.SetColumnHiddenFromUser(VariableConstants.AnalyzedModelId, true); // By default, don't clutter display of results with this variable
                }
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedDateTime)) zone.Matrix.AddVariable(VariableConstants.AnalyzedDateTime, ValueStorageType.DateTime);
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedFilePath))
                {
                    zone.Matrix.AddVariable(VariableConstants.AnalyzedFilePath, ValueStorageType.String);
                    zone.Matrix.SetColumnHiddenFromUser(VariableConstants.AnalyzedFilePath, true); // By default, don't clutter display of results with this variable
                }
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedHostFilePath))
                {
                    zone.Matrix.AddVariable(VariableConstants.AnalyzedHostFilePath, ValueStorageType.String);
                    zone.Matrix.SetColumnHiddenFromUser(VariableConstants.AnalyzedHostFilePath, true); // By default, don't clutter display of results with this variable
                }
                if (!zone.Matrix.ContainsVariable(VariableConstants.AnalyzedStepId))
                {
                    zone.Matrix.AddVariable(VariableConstants.AnalyzedStepId, ValueStorageType.Guid);
                    zone.Matrix.SetColumnHiddenFromUser(VariableConstants.AnalyzedStepId, true); // By default, don't clutter display of results with this variable
                }

                AnalysisVariables requiredVariables = MatrixInputDefinition.RequiredVariables;
                bool canTakeAnyY = requiredVariables.CanTakeAnyY;
                if (canTakeAnyY)
                {
                    if (!zone.Matrix.ContainsVariable(AnalysisVariableConstants.AnalyzedYVariableName))
                    {
                        zone.Matrix.AddVariable(AnalysisVariableConstants.AnalyzedYVariableName, ValueStorageType.String);
                    }
                    if (!zone.Matrix.ContainsVariable(AnalysisVariableConstants.AnalyzedXVariableName))
                    {
                        zone.Matrix.AddVariable(AnalysisVariableConstants.AnalyzedXVariableName, ValueStorageType.String);
                    }
                }

                // Columns must exist before values are written, and the row must exist before any
                // SetValue, so this order matters.
                if (appending)
                {
                    // Add new point
                    zone.Matrix.AddPoint();
                }
                // Repalce values of existing
                zone.Matrix.SetValue(VariableConstants.AnalyzedFileName, currentPoint, _model.AnalyzedFileName);
                zone.Matrix.SetValue(VariableConstants.AnalyzedStepName, currentPoint, _model.AnalyzedStepName);
                zone.Matrix.SetValue(VariableConstants.AnalyzedDateTime, currentPoint, DateTime.Now);
                zone.Matrix.SetValue(VariableConstants.AnalyzedModelId, currentPoint, _model.Id);
                zone.Matrix.SetValue(VariableConstants.AnalyzedFilePath, currentPoint, _model.AnalyzedFilePath);
                zone.Matrix.SetValue(VariableConstants.AnalyzedHostFilePath, currentPoint, _model.HostFilePath);
                // This column is named as a step id but is filled from the model's input zone id.
                zone.Matrix.SetValue(VariableConstants.AnalyzedStepId, currentPoint, _model.InputZoneId);      
                if (canTakeAnyY)
                {
                    zone.Matrix.SetValue(AnalysisVariableConstants.AnalyzedYVariableName, currentPoint, AnalyzedYVariableText);
                    zone.Matrix.SetValue(AnalysisVariableConstants.AnalyzedXVariableName, currentPoint, AnalyzedXVariableText);
                }

                // Add R squared, RMSE
                AddResultsScalarsToAnalysisZone(zone, currentPoint);

                // Add input params, limit params, outputparams
                AddInputParametersToAnalysisZone(zone, currentPoint);
                AddLimitParametersToAnalysisZone(zone, currentPoint);
                AddParametersToAnalysisZone(zone, currentPoint);
                AddOutputParametersToAnalysisZone(zone, currentPoint);


                // Pass/fail is written last, after all parameter columns for the row exist.
                AddPassFailToAnalysisZone(zone, currentPoint);
            }
        }

        internal void AddToAnalysisZone(IResultsFile results, bool appendOnly)
        {
            if (SupportsControlChart)
            {
                IResultsZone analysisZone = null;

                // All zone creation and row writes happen in one transaction on the file.
                using( Transaction trans = Transaction.On( results ) )
                {
                    // Find existing analysis zone in the file (of this type)
                    for( int i = 0; i < results.Count && analysisZone == null; i++ )
                    {
                        // There is one analysis zone per model type. The first zone whose scalar
                        // matches is used.
                        if( results[i].ScalarPool[ScalarIds.AnalysisModelTypeId].GetGuid() == _model.TypeId )
                        {
                            analysisZone = results[i];
                        }
                    }
                    if( analysisZone == null )
                    {
                        AnalysisRampType analysisRampType;
                        // If the type name is not an AnalysisRampType value, the parse fails and
                        // the enum's default value is used.
                        Enum.TryParse( _model.TypeName, out analysisRampType );

                        analysisZone = results.InsertZone( results.Count, ProcedureType.Analysis,
                            ( int ) analysisRampType,
                            ResultsFile.AddDefaultVariables.No, FromExperiment.No,
                            false, false, false, false );

                        // These setup steps run only when the zone is created, so later calls
                        // leave user changes to the zone alone.
                        analysisZone.Matrix.SuppressFlags = true;

                        analysisZone.ScalarPool[ScalarIds.AnalysisModelTypeId].SetValue( _model.TypeId );
                        analysisZone.Name = _model.Name;
                        analysisZone.Matrix.AddRowNumbers();
                        analysisZone.Matrix.CalculatorActive = true;
                    }

                    AddToAnalysisZone( analysisZone, appendOnly );
                }
            }
        }

        internal void RemoveFromAnalysisZone(IResultsFile results)
        {
            // Find existing analysis zone
            IResultsZone analysisZone = null;
            // This runs outside any transaction, unlike the add path.
            for (int i = 0; i < results.Count && analysisZone == null; i++)
            {
                if (results[i].ScalarPool[ScalarIds.AnalysisModelTypeId].GetGuid() == _model.TypeId)
                {
                    analysisZone = results[i];
                }
            }
            if (analysisZone != null)
            {
                // Remove rows - for speed we start from the bottom and work up
                int points = analysisZone.Matrix.PointCount;
                // Walking from the bottom keeps the indices of rows not yet visited valid after
                // each removal. All rows with this model id are removed, not just the first one
                // found.
                for (int point = points - 1; point >= 0; point--)
                {
                    if (analysisZone.Matrix.GetGuid(VariableConstants.AnalyzedModelId, point) == _model.Id)
                    {
                        analysisZone.Matrix.RemovePoint(point);
                    }
                }
            }
        }

        private void AddResultsScalarsToAnalysisZone(IResultsZone zone, int pointNumber)
        {
            ScalarBucket scalars = MatrixInputData.SummaryScalars;
            foreach (Scalar scalar in scalars)
            {
                // Only scalars tied to a variable become columns. The storage type picks the typed
                // overload so the column is created with a matching type.
                if (scalar.HasVariable)
                {
                    if (scalar.StorageType == ValueStorageType.String)
                    {
                        AddValueToAnalysisZone(zone, pointNumber, scalar.GetString(), scalar.VariableId);
                    }
                    else if (scalar.StorageType == ValueStorageType.DateTime)
                    {
                        AddValueToAnalysisZone(zone, pointNumber, scalar.GetDateTime(), scalar.VariableId);
                    }
                    else
                    {
                        AddValueToAnalysisZone(zone, pointNumber, scalar.GetDouble(), scalar.VariableId);
                    }
                }
            }
        }

        protected void AddValueToAnalysisZone(IResultsZone zone, int pointNumber, double value, Guid variable)
        {
            if (!zone.Matrix.ContainsVariable(variable))
            {
                // A new column is created only on first use. An existing column keeps its type
                // even if it differs.
                zone.Matrix.AddVariable(variable, ValueStorageType.Double, IsCalculated.No, DefaultValueType.NotSpecified, false);
            }
            zone.Matrix.SetValue(variable, pointNumber, value);
        }

        protected void AddValueToAnalysisZone(IResultsZone zone, int pointNumber, string value, Guid variable)
        {
            if (!zone.Matrix.ContainsVariable(variable))
            {
                zone.Matrix.AddVariable(variable, ValueStorageType.String, IsCalculated.No, DefaultValueType.NotSpecified, false);
            }
            zone.Matrix.SetValue(variable, pointNumber, value);
        }

        protected void AddValueToAnalysisZone( IResultsZone zone, int pointNumber, DateTime value, Guid variable )
        {
            if (!zone.Matrix.ContainsVariable(variable))
            {
                zone.Matrix.AddVariable(variable, ValueStorageType.DateTime, IsCalculated.No, DefaultValueType.NotSpecified, false);
            }
            zone.Matrix.SetValue(variable, pointNumber, value);
        }

        protected void AddParameterToAnalysisZone(IResultsZone zone, int pointNumber, AnalysisParameter param, Func<Guid> getVariable)
        {
            // Hidden and non-numeric parameters are skipped. The variable id is requested only
            // when a value is actually written.
            if (param.Scalar.Visible && param.IsNumeric)
            {
                double displayValue = GetValueLinearScale(param);
                AddValueToAnalysisZone(zone, pointNumber, displayValue, getVariable());
            }
        }

        /// <summary>
        /// Allows analyses to provide alternate variables
        /// </summary>
        /// <returns>GUID</returns>
        protected virtual Guid GetOutputParameterVariableForAddingToAnalysisZone(AnalysisParameter outputParameter, int index)
        {
            return outputParameter.Variable.Id;
        }
        #region Private methods

        /// <summary>
        /// Gets the value of the analysis parameter as it would be displayed to
        /// the user in GIIA - in the correct displayed unit
        /// </summary>
        /// <param name="param">AnalysisParameter whose displayed value is being retrieved</param>
        /// <returns>double, the value of the parameter in the unit which will
        /// be displayed to the user in GIIA.  If the parameter is non-numeric
        /// returns NaN.  If there is not enough information to determine the
        /// correct displayed value, the actual value is returned.</returns>
        private double GetValueLinearScale( AnalysisParameter param )
        {
            if (!param.IsNumeric)
            {
                return double.NaN;
            }

            // Check for a unit type with multiple units
            IVariable v = param.Variable as IVariable;
            // Variables with more than one unit are written in their stored unit, not the display
            // unit.
            if (v != null && v.UnitType.Units.Count > 1)
            {
                return param.Value;
            }

            // Use the loaded Model definition for this, since we know which
            // usage (InputParameters, CalculatedParameters, LimitParameters,
            // OutputParameters) the parameter is listed under, but the individual
            // AnalysisParameter objects don't have a reference to that(which is
            // what determines how they should be displayed).

            AnalysisParameterDefinition apd = GetParameterDefinition(param.Variable.Id);
            if (apd != null)
            {
                switch (apd.VariableIdSource)
                {
                    case AnalysisParameterVariableIdSource.Y:
                    case AnalysisParameterVariableIdSource.YNoConvert:
                    case AnalysisParameterVariableIdSource.YNormalized:
                    case AnalysisParameterVariableIdSource.YUnnormalized:
                        List<IVariableDisplay> assocVar = new List<IVariableDisplay>() { param.AssociatedVariable };

                        // Only the numeric out value is used; the text and the conversion flag are
                        // discarded.
                        param.GetValueText(
                            _model,
                            _model.VariablePreferences,
                            assocVar,
                            true, // useLinearScale = true
                            out double value,
                            out string valueString,
                            out bool isConverted);
                        return value;
                }
            }

            // If this is a parameter loaded from file and not from the built-in model
            // definition, we can just always return the value in its current unit
            return param.Value;
        }

        /// <summary>
        /// Gets the value of the analysis calculated parameter as it would be displayed to
        /// the user in GIIA - in the correct displayed unit
        /// </summary>
        /// <param name="param">AnalysisCalculatedParameter whose displayed value is being retrieved</param>
        /// <returns>double, the value of the parameter in the unit which will
        /// be displayed to the user in GIIA.  If there is not enough information to determine the
        /// correct displayed value, the actual value is returned.</returns>
        private double GetValueLinearScale( AnalysisCalculatedParameter param )
        {
            // Check for a unit type with multiple units
            IVariable v = param.Variable as IVariable;
            if( v != null && v.UnitType.Units.Count > 1 )
            {
                return param.OutputValue;
            }

            // Use the loaded Model definition for this, since we know which
            // usage (InputParameters, CalculatedParameters, LimitParameters,
            // OutputParameters) the parameter is listed under, but the individual
            // AnalysisParameter objects don't have a reference to that(which is
            // what determines how they should be displayed).

            AnalysisCalculatedParameterDefinition apd = GetCalculatedParameterDefinition( param.Variable.Id );
            if( apd != null )
            {
                switch( apd.VariableIdSource )
                {
                    case AnalysisParameterVariableIdSource.Y:
                    case AnalysisParameterVariableIdSource.YNoConvert:
                    case AnalysisParameterVariableIdSource.YNormalized:
                    case AnalysisParameterVariableIdSource.YUnnormalized:
                        List<IVariableDisplay> assocVar = new List<IVariableDisplay>() { param.AssociatedVariable };

                        param.GetValueText(
                            _model,
                            _model.VariablePreferences,
                            assocVar,
                            true, // useLinearScale = true
                            out double value,
                            out string valueString,
                            out bool isConverted);
                        return value;
                }
            }

            // If this is a parameter loaded from file and not from the built-in model
            // definition, we can just always return the value in its current unit
            return param.OutputValue;
        }

        /// <summary>
        /// Given a guid, returns the AnalysisParameterDefinition associated with
        /// that guid from any of the various parameter constraint collections that
        /// this model definition has.  If no definition is found, returns null.
        /// </summary>
        /// <param name="id">guid of variable / parameterdefinition</param>
        /// <returns>AnalysisParameterDefiniton</returns>
        private AnalysisParameterDefinition GetParameterDefinition( Guid id )
        {
            // The search order is input, then output, then limit definitions, so an id defined in
            // several lists resolves to the input one. Calculated definitions are looked up
            // separately.
            if( _definition.InputParameterDefinitions.Any( x => x.ScalarId == id ) )
            {
                return _definition.InputParameterDefinitions.Find( x => x.ScalarId == id );
            }
            else if( _definition.OutputParameterDefinitions.Any( x => x.ScalarId == id ) )
            {
                return _definition.OutputParameterDefinitions.Find( x => x.ScalarId == id );
            }
            else if( _definition.LimitParameterDefinitions.Any( x => x.ScalarId == id ) )
            {
                return _definition.LimitParameterDefinitions.Find( x => x.ScalarId == id );
            }
            return null;
        }
        #endregion Private methods
    }
}
