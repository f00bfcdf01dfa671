/*
 * Computes an extrapolated endset as the crossing of two tangents. The transition tangent comes
 * from cursors 0 and 1 and the endset tangent from cursors 2 and 3, and an integer input parameter
 * selects how each one is built. DoAnalysis writes the crossing's X and Y and, when the data has
 * time and temperature columns, their interpolated values. GenerateTheoreticalCurve then builds a
 * three-point curve and records cursor points for serialization. The cursor lists decide which
 * limits are shown and which can be edited, and changing a tangent type raises the model's
 * cursor-list event so listeners such as the limits form can relayout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// Extrapolated Onset &amp; Endset Temperature
    /// </summary>
    public class Endset2Step : WizardStep
    {
        // Inputs
        // 0 Tangent option for transition tangent 
        // 1 Tangent option for endset tangent 
        // Outputs
        // 0 Endset X (e.g. temperature)
        // 1 Endset Y (e.g. Tan Delta)
        // 2 Endset Time
        // 3 Endset temperature
        private const int TransitionTangentTypeIndexInput = 0;
        /// <summary>
        /// Input parameter positions that hold the tangent types as integers cast from TangentType.
        /// </summary>
        private const int EndsetTangentTypeIndexInput = 1;

        private const int TransitionTangentEndpointYIndexCalced = 4;

        /// <summary>
        /// Setting either tangent type goes through this class's SetParameter, which also raises
        /// the model's cursor-list change.
        /// </summary>
        public TangentType EndsetTangentType
        {
            get { return (TangentType)InputParameters[EndsetTangentTypeIndexInput].Scalar.GetInt(); }
            set { this.SetParameter(AnalysisParameterType.InputValue, EndsetTangentTypeIndexInput, (int)value); }
        }
        public TangentType TransitionTangentType
        {
            get { return (TangentType)InputParameters[TransitionTangentTypeIndexInput].Scalar.GetInt(); }
            set { this.SetParameter(AnalysisParameterType.InputValue, TransitionTangentTypeIndexInput, (int)value); }
        }

        // Tangent Limits this object adds behaviour to
        protected Statistics endsetStats, transitionStats;

        /// <summary>
        /// Output positions; the time and temperature outputs are filled only when both the outputs
        /// list and the data matrix reach TemperatureColumn.
        /// </summary>
        public const int EndsetXIndexOutput = 0, EndsetYIndexOutput = 1, EndsetTimeIndexOutput = 2, EndsetTemperatureIndexOutput = 3;
        /// <summary>
        /// Data matrix columns that are interpolated at the endset X.
        /// </summary>
        protected const int TimeColumn = 2, TemperatureColumn = 3;

        /// <summary>
        /// Cursor indices whose limits are shown; the list is empty while data is being selected. A
        /// transition Tangent or Inflection uses cursor 0 only, and ManualTangent uses 0 and 1. An
        /// endset Tangent uses 3, ManualTangent uses 2 and 3, and other endset types add none.
        /// Example: Inflection with Tangent gives [0, 3].
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                List<int> result = new List<int>();

                if (State != AnalysisStepState.SelectingData)
                {
                    switch (this.TransitionTangentType)
                    {
                        case TangentType.Tangent:
                            result.Add(0);
                            break;
                        case TangentType.ManualTangent:
                            result.Add(0);
                            result.Add(1);
                            break;
                        case TangentType.Inflection:
                            result.Add(0);
                            break;
                        default:
                            break;
                    }

                    switch (this.EndsetTangentType)
                    {
                        case TangentType.Tangent:
                            result.Add(3);
                            break;
                        case TangentType.ManualTangent:
                            result.Add(2);
                            result.Add(3);
                            break;
                        default:
                            break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Same mapping as the visible list, but also empty once the step is Finished, so finished
        /// results can be seen but not edited.
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                List<int> result = new List<int>();

                if(State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished)
                {
                    switch (this.TransitionTangentType)
                    {
                        case TangentType.Tangent:
                            result.Add(0);
                            break;
                        case TangentType.ManualTangent:
                            result.Add(0);
                            result.Add(1);
                            break;
                        case TangentType.Inflection:
                            result.Add(0);
                            break;
                        default:
                            break;
                    }

                    switch (this.EndsetTangentType)
                    {
                        case TangentType.Tangent:
                            result.Add(3);
                            break;
                        case TangentType.ManualTangent:
                            result.Add(2);
                            result.Add(3);
                            break;
                        default:
                            break;
                    }
                }

                return result;
            }       
        }

        /// <summary>
        /// Four cursors. UpdateParameterVisibility treats limit parameters 0 to 3 as their X values
        /// and 4 to 7 as their Y values.
        /// </summary>
        public override int XCursorCount { get { return 4; } }

        public override bool OrderLimitsByIncreasingIndex { get { return true; } }

        /// <summary>
        /// A step created without saved input parameters starts with an Inflection transition
        /// tangent.
        /// </summary>
        public Endset2Step(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            if (!this.InputParametersLoaded)
            {
                TransitionTangentType = TangentType.Inflection;
            }
        }

        /// <summary>
        /// isNegative is refreshed before either tangent is fitted, and both tangents are built
        /// before their crossing is taken.
        /// </summary>
        protected override void DoAnalysis()
        {
            this.isNegative = this.IsNegative();
            
            switch (this.EndsetTangentType)
            {
                case TangentType.ManualTangent:
                    endsetStats = DoTwoPointTangent(2, 3);
                    break;
                case TangentType.Tangent:
                    // A single-point tangent uses a window as wide as the span between the first
                    // and last cursors. The endset tangent at cursor 3 reaches toward lower
                    // indices, and the transition tangent at cursor 0 toward higher ones. Example:
                    // cursors at X 100 and 160 give a window of 60.
                    double tangentWindow = Math.Abs(this.GetEndPointX(0) - this.GetEndPointX(this.XCursorCount - 1));
                    endsetStats = DoSinglePointTangent(3, TangentWindowDirection.DecreasingIndex, tangentWindow);
                    break;
                default:
                    break;
            }

            switch (this.TransitionTangentType)
            {
                case TangentType.ManualTangent:
                    transitionStats = this.DoTwoPointTangent(0, 1);
                    break;
                case TangentType.Tangent:
                    double tangentWindow = Math.Abs(this.GetEndPointX(0) - this.GetEndPointX(this.XCursorCount - 1));
                    transitionStats = this.DoSinglePointTangent(0, TangentWindowDirection.IncreasingIndex, tangentWindow);
                    break;
                // The inflection tangent is sought between cursors 0 and 3, with either slope
                // sign.
                case TangentType.Inflection:
                    // Don't pass tangent window in this case
                    transitionStats = this.DoInflectionTangent(this.GetEndPointX(0),
                                                                this.GetEndPointY(0),
                                                                this.GetEndPointX(3),
                                                                this.GetEndPointY(3),
                                                                WizardStep.InflectionSlopeSign.Any);
                    break;
                default:
                    break;
            }

            double temperature, value;

            // The crossing X becomes both the endset X output and the point at which time and
            // temperature are interpolated.
            endsetStats.GetIntersection(transitionStats, out temperature, out value);

            this.OutputParameters[EndsetXIndexOutput].Value = temperature;
            this.OutputParameters[EndsetYIndexOutput].Value = value;
            
            // Requires at least four outputs and a matrix with a temperature column.
            // BespokeInitializationEpilogue checks for those columns on steps that weren't
            // deserialized.
            if (OutputParameters.Count > TemperatureColumn && matrix.ColumnCount > TemperatureColumn)
            {
                this.OutputParameters[EndsetTimeIndexOutput].Value = GetInterpolatedValue(temperature, TimeColumn);
                this.OutputParameters[EndsetTemperatureIndexOutput].Value = GetInterpolatedValue(temperature, TemperatureColumn);
            }

            // Limit visibility is recomputed from the cursor lists after every analysis.
            UpdateParameterVisibility();
        }

        /// <summary>
        /// With a valid crossing, three rows trace the drawn curve: the transition tangent at the
        /// height of cursor 0, the crossing itself, and the endset tangent at cursor 3's X. A NaN X
        /// or Y output falls back to a single central point.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            if (!Double.IsNaN(OutputParameters[EndsetXIndexOutput].Value) && !Double.IsNaN(OutputParameters[EndsetYIndexOutput].Value))
            {
                this.outputMatrix.RowCount = 3;

                // X
                outputMatrix[0, 0] = transitionStats.GetXAt(GetEndPointY(0));
                outputMatrix[1, 0] = OutputParameters[EndsetXIndexOutput].Value;
                outputMatrix[2, 0] = GetEndPointX(3);
                // Y
                outputMatrix[0, 1] = transitionStats.GetYAt(outputMatrix[0, 0]);
                outputMatrix[1, 1] = OutputParameters[EndsetYIndexOutput].Value;
                outputMatrix[2, 1] = endsetStats.GetYAt(outputMatrix[2, 0]);
            }
            else
            {
                this.SetOutputToSingleCentralPoint();
            }

            #region Data to serialize

            // Output matrices 1 and 2 are created as one-row, two-column matrices on first use and
            // are overwritten after that. They hold the transition cursor point and the endset
            // cursor point.
            AnalysisMatrixInputData data = this.MatrixInputData;
            if (data.OutputData.Count < 2)
            {
                data.OutputData.Add(new AnalysisMatrix(1, 2));
            }
            // Transition points
            AnalysisMatrix m = data.OutputData[1];
            m[0, 0] = GetEndPointX(0);
            m[0, 1] = GetEndPointY(0); 
            if (data.OutputData.Count < 3)
            {
                data.OutputData.Add(new AnalysisMatrix(1, 2));
            }
            m = data.OutputData[2];
            // Endset points
            m[0, 0] = GetEndPointX(3); 
            m[0, 1] = GetEndPointY(3);

            #endregion
        }
        
        #region Extra analysis methods
        /// <summary>
        /// Calls SetEndPointY for cursors 3 and 0, then returns true when cursor 3's Y is below
        /// cursor 0's Y.
        /// </summary>
        private bool IsNegative()
        {
            this.SetEndPointY(3);
            this.SetEndPointY(0);

            return this.GetEndPointY(3) < this.GetEndPointY(0);
        }
        #endregion

        #region overrides

        /// <summary>
        /// The base class stores the value first, so listeners of the cursor-list event already see
        /// the new tangent type. Other inputs and other parameter types raise no extra event.
        /// </summary>
        internal override void SetParameter(AnalysisParameterType type, int index, double value)
        {
            base.SetParameter(type, index, value);


            if (type == AnalysisParameterType.InputValue)
            {
                if (index == EndsetTangentTypeIndexInput || index == TransitionTangentTypeIndexInput)
                {
                    this._model.OnCursorListChanged();
                }
            }
        }

        /// <summary>
        /// For each of the four cursors, the X limit at i and the Y limit at i + 4 are shown only
        /// when that cursor is in the visible list.
        /// </summary>
        private void UpdateParameterVisibility()
        {
            int cursorParamPairCount = XCursorCount;
            List<int> visible = this.XCursorParametersVisible;
            for (int i = 0; i < cursorParamPairCount; i++)
            {
                this.LimitParameters[i].Scalar.Visible = visible.Contains(i);
                this.LimitParameters[i + 4].Scalar.Visible = visible.Contains(i);
            }
        }

        #region Forms
        /// <summary>
        /// Both forms are created on first access and cached in fields, so later reads return the
        /// same instance.
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            get
            {
                return this.inputParametersForm ?? (inputParametersForm = new Endset2InputParametersForm(this._model as Endset2Model));
            }
        }
        public override System.Windows.Forms.Control InputLimitsForm
        {
            get { return inputLimitsForm ?? (this.inputLimitsForm = new Endset2LimitsForm(this._model)); }
        }
        #endregion

        /// <summary>
        /// Used to override text of label-to-draw but keep the position
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index,
                                                    out int labelIndex, out bool suppressText,
                                                    AnalysisStepLabelVisibility labelVisibility)
        {
            // These defaults hold on every path that doesn't defer to the base class.
            suppressText = false;
            labelIndex = 0;

            switch (type)
            {
                case AnalysisParameterType.InputValue:
                case AnalysisParameterType.OutputValue:
                case AnalysisParameterType.LimitValueX:
                case AnalysisParameterType.LimitValueY:
                    return base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
                default:
                    bool result = false;
                    // Cursor point labels show only when one of the two cursor-point label
                    // settings is on; the NoText setting keeps the label but drops its text. Index
                    // modulo XCursorCount picks the cursor. Example: index 6 means cursor 2, which
                    // is shown only with a manual endset tangent and uses label 2; cursors 0 and 1
                    // use label 1.
                    if (labelVisibility["CursorPoints"].Visible || labelVisibility["CursorPointsNoText"].Visible)
                    {
                        suppressText = labelVisibility["CursorPointsNoText"].Visible;

                        if (this.XCursorParametersVisible.Contains(index % XCursorCount))
                        {
                            result = true;
                        }
                        if (index % XCursorCount == 2 || index % XCursorCount == 3)
                        {
                            labelIndex = 2;
                        }
                        else
                        {
                            labelIndex = 1;
                        }
                    }
                    return result;
                }
            }
        
        /// <summary>
        /// Three label slots, covering the label indices 0 to 2 that IsLabelVisible sets.
        /// </summary>
        internal override int LabelCount
        {
            get { return 3; }
        }

        /// <summary>
        /// Nothing to do here
        /// </summary>
        protected override void AddLimitCurves()
        {

        }

        /// <summary>
        /// The time and temperature columns are checked only when base initialisation succeeded, an
        /// input zone exists and the step wasn't deserialized. The result of that check then
        /// becomes the return value.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            bool result = base.BespokeInitializationEpilogue();

            if(result && this.MatrixInputData.InputZone != null && !_deserialized)
            {
                result = this.CheckForAndAddTimeAndTemperature(true);
            }

            return result;
        }

        #endregion
    }
}
