/*
 * Performs a glass transition analysis using six x-cursors. It fits onset, transition and end
 * tangents, each by a manual two-point fit, a single-point fit or an inflection fit. Onset and
 * transition are intersected to give the onset point, and transition and end give the end point.
 * From these it derives a midpoint by one of several methods, the step change between the
 * tangents, and a delta Cp when the y variable is heat-flow related. DoAnalysis must run its
 * stages in order, because each stage reads outputs the previous one wrote. The tangent fits are
 * kept in fields that GenerateTheoreticalCurve and the midpoint and change calculations reuse
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    public class GlassTransitionStep : WizardStep
    {
        /// <summary>
        /// Input slots 0 to 5 hold user choices stored as integers; the properties below cast them
        /// back to their enums.
        /// </summary>
        private const int OnsetTangentTypeIndexInput = 0; // index into input parameters array
        private const int TransitionTangentTypeIndexInput = 1; // index into input parameters array
        private const int EndTangentTypeIndexInput = 2; // index into input parameters array
        internal const int MidpointTypeIndexInput = 3; // index into input parameters array
        private const int ChangeFromTypeIndexInput = 4; // index into input parameters array
        private const int ChangeToTypeIndexInput = 5; // index into input parameters array
        private const int OnsetTangentEndpointYIndexCalced = 6; // index into input parameters array (this one is calculated)

        /// <summary>
        /// Column indexes into the data matrix; DoAnalysis writes the time and temperature outputs
        /// only when the matrix has more than three columns.
        /// </summary>
        protected const int TimeColumn = 2;
        protected const int TemperatureColumn = 3;

        // Index to only output column data  (will return NaN if either of the indexes to this point are NaN)
        private const int OnsetXIndexOutput = 0;
        private const int OnsetYIndexOutput = 1;
        private const int EndXIndexOutput = 2;
        private const int EndYIndexOutput = 3;
        internal const int MidpointIndexOutput = 4;
        private const int ChangeUnsignedIndexOutput = 5;
        private const int ChangeNormalizedUnsignedIndexOutput = 6;
        private const int ChangeIndexOutput = 7;
        private const int ChangeNormalizedIndexOutput = 8;
        /// <summary>
        /// Written by BespokeInitializationEpilogue and used by DoChange as the normalizing factor
        /// when no explicit factor is set.
        /// </summary>
        private const int SampleSizeIndexOutput = 9;
        private const int DeltaCPUnsignedIndexOutput = 10;
        private const int DeltaCPIndexOutput = 11;

        /// <summary>
        /// These indexes are protected fields rather than constants, so derived steps can reassign
        /// them; DoAnalysis fills them only when OutputParameters has more entries than
        /// EndTemperatureIndexOutput.
        /// </summary>
        protected int OnsetTimeIndexOutput = 12;
        protected int OnsetTemperatureIndexOutput = 13;
        protected int EndTimeIndexOutput = 14;
        protected int EndTemperatureIndexOutput = 15;

        /// <summary>
        /// Tangent fits produced by DoAnalysis and reused by GenerateTheoreticalCurve, DoMidpoint,
        /// DoChange and the equal-areas midpoint; onset and end are set to null when their tangent
        /// type has no case.
        /// </summary>
        private Statistics _onsetStats;
        private Statistics _transitionStats;
        private Statistics _endStats;

        /// <summary>
        /// _deltaCPActive is set by DoDeltaCP and read by UpdateParameterVisibility; _isExoDown
        /// comes from the sample scalar pool during initialization and reverses the sign chosen by
        /// InflectionSense.
        /// </summary>
        private bool _deltaCPActive;
        private bool _isExoDown;

        /// <summary>
        /// Setters route through the overridden SetParameter, so changing any of the three tangent
        /// types also tells the model its cursor list changed.
        /// </summary>
        internal TangentType OnsetTangentType
        {
            get { return (TangentType)(InputParameters[OnsetTangentTypeIndexInput].Scalar.GetInt()); }
            set { SetParameter(AnalysisParameterType.InputValue, OnsetTangentTypeIndexInput, (int)value); }
        }
        internal TangentType TransitionTangentType
        {
            get { return (TangentType)(InputParameters[TransitionTangentTypeIndexInput].Scalar.GetInt()); }
            set { SetParameter(AnalysisParameterType.InputValue, TransitionTangentTypeIndexInput, (int)value); }
        }
        internal TangentType EndTangentType
        {
            get { return (TangentType)(InputParameters[EndTangentTypeIndexInput].Scalar.GetInt()); }
            set { SetParameter(AnalysisParameterType.InputValue, EndTangentTypeIndexInput, (int)value); }
        }
        internal GlassTransitionMidpointType MidpointType
        {
            get { return (GlassTransitionMidpointType)(InputParameters[MidpointTypeIndexInput].Scalar.GetInt()); }
            set { SetParameter(AnalysisParameterType.InputValue, MidpointTypeIndexInput, (int)value); }
        }
        /// <summary>
        /// Read-only view of the midpoint output, which DoMidpoint leaves as NaN when its chosen
        /// method cannot produce a value.
        /// </summary>
        internal double Midpoint
        {
            get { return OutputParameters[MidpointIndexOutput].Scalar.GetDouble(); }
        }
        internal GlassTransitionChangeFromType ChangeFromType
        {
            get { return (GlassTransitionChangeFromType)(InputParameters[ChangeFromTypeIndexInput].Scalar.GetInt()); }
            set { SetParameter(AnalysisParameterType.InputValue, ChangeFromTypeIndexInput, (int)value); }
        }
        internal GlassTransitionChangeToType ChangeToType
        {
            get { return (GlassTransitionChangeToType)(InputParameters[ChangeToTypeIndexInput].Scalar.GetInt()); }
            set { SetParameter(AnalysisParameterType.InputValue, ChangeToTypeIndexInput, (int)value); }
        }
        
        /// <summary>
        /// Cursors 0-1 belong to the onset tangent, 2-3 to the transition and 4-5 to the end. A
        /// single-point tangent shows only its anchor (0, 2 or 5), and a manual tangent shows both
        /// of its cursors. An inflection transition adds none, since it spans cursors 0 and 5. The
        /// list is empty while data is being selected.
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                var retVal = new List<int>();
                if (State != AnalysisStepState.SelectingData)
                {
                    switch (OnsetTangentType)
                    {
                        case TangentType.Tangent:
                            retVal.Add(0);
                            break;
                        case TangentType.ManualTangent:
                            retVal.Add(0);
                            retVal.Add(1);
                            break;
                        default:
                            break;
                    }
                    switch (TransitionTangentType)
                    {
                        case TangentType.Tangent:
                            retVal.Add(2);
                            break;
                        case TangentType.ManualTangent:
                            retVal.Add(2);
                            retVal.Add(3);
                            break;
                        default:
                            break;
                    }
                    switch (EndTangentType)
                    {
                        case TangentType.Tangent:
                            retVal.Add(5);
                            break;
                        case TangentType.ManualTangent:
                            retVal.Add(4);
                            retVal.Add(5);
                            break;
                        default:
                            break;
                    }
                }
                return retVal;
            }
        }
        /// <summary>
        /// Same mapping as XCursorParametersVisible, but it is also empty once the step is
        /// Finished, so the cursors stay shown but can no longer be moved.
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                var retVal = new List<int>();
                if (State != AnalysisStepState.SelectingData && State != AnalysisStepState.Finished)
                {
                    switch (OnsetTangentType)
                    {
                        case TangentType.Tangent:
                            retVal.Add(0);
                            break;
                        case TangentType.ManualTangent:
                            retVal.Add(0);
                            retVal.Add(1);
                            break;
                        default:
                            break;
                    }
                    switch (TransitionTangentType)
                    {
                        case TangentType.Tangent:
                            retVal.Add(2);
                            break;
                        case TangentType.ManualTangent:
                            retVal.Add(2);
                            retVal.Add(3);
                            break;
                        default:
                            break;
                    }
                    switch (EndTangentType)
                    {
                        case TangentType.Tangent:
                            retVal.Add(5);
                            break;
                        case TangentType.ManualTangent:
                            retVal.Add(4);
                            retVal.Add(5);
                            break;
                        default:
                            break;
                    }
                }
                return retVal;
            }
        }
        /// <summary>
        /// Cursor 0 and cursor 5 are the outer limits; they anchor the single-point onset and end
        /// tangents and bound the inflection, fictive temperature and equal-areas searches.
        /// </summary>
        public override int XCursorCount { get { return 6; } }  //include outer cursors

        /// <summary>
        /// A derived step returning false skips DoDeltaCP entirely, and UpdateParameterVisibility
        /// then leaves the delta Cp outputs' visibility alone.
        /// </summary>
        protected virtual bool DeltaCPRequired { get { return true; } }

        public GlassTransitionStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            // Defaults are applied only for a new step, so a loaded step keeps its stored choices;
            // each assignment goes through SetParameter and so notifies the model.
            if (!InputParametersLoaded)
            {
                OnsetTangentType = TangentType.Tangent;
                TransitionTangentType = TangentType.Inflection;
                EndTangentType = TangentType.Tangent;
                MidpointType = GlassTransitionMidpointType.HalfHeight;
                ChangeFromType = GlassTransitionChangeFromType.Onset;
                ChangeToType = GlassTransitionChangeToType.End;
            }
        }


        /// <summary>
        /// The order of stages matters: the intersections need all three tangents, DoChange reads
        /// the midpoint output, and DoDeltaCP reads the normalized change written by DoChange.
        /// </summary>
        protected override void DoAnalysis()
        {
            //Set up
            inflectionKnown = false;
            // The inflection flag is cleared so DoMidpoint does not reuse an inflection from a
            // previous run; isNegative records whether the curve falls from cursor 0 to cursor 5.
            isNegative = IsNegative();
            // Calculate the 3 tangents
            // Get the onset tangent
            switch (OnsetTangentType)
            {
                case TangentType.ManualTangent:
                    _onsetStats = DoTwoPointTangent(0, 1);
                    break;
                case TangentType.Tangent:
                    // The fit window is the full span between the outer cursors, e.g. cursors at
                    // 40 and 120 give 80; the onset fit looks forward from cursor 0.
                    var windowWidth = Math.Abs(GetEndPointX(0) - GetEndPointX(XCursorCount - 1));
                    _onsetStats = DoSinglePointTangent(0, TangentWindowDirection.IncreasingIndex, windowWidth);
                    break;
                default:
                    _onsetStats = null;
                    break;
            }

            // Get the transition tangent
            switch (TransitionTangentType)
            {
                case TangentType.ManualTangent:
                    _transitionStats = DoTwoPointTangent(2, 3);
                    break;
                case TangentType.Tangent:
                    var windowWidth = Math.Abs(GetEndPointX(0) - GetEndPointX(XCursorCount - 1));
                    // The transition fit is centred on cursor 2 and may look in both directions
                    // within the same span-wide window.
                    _transitionStats = DoSinglePointTangent(2, TangentWindowDirection.Both, windowWidth);
                    break;
                case TangentType.Inflection:
                    // The inflection is searched between the outer cursors, with the slope sign
                    // supplied by InflectionSense.
                    _transitionStats = DoInflectionTangent(GetEndPointX(0), GetEndPointY(0),
                                                        GetEndPointX(5), GetEndPointY(5),
                                                    InflectionSense);
                    break;
                default:
                    break;
            }
            // Get the end tangent
            switch (EndTangentType)
            {
                case TangentType.ManualTangent:
                    _endStats = DoTwoPointTangent(4, 5);
                    break;
                case TangentType.Tangent:
                    var windowWidth = Math.Abs(GetEndPointX(0) - GetEndPointX(XCursorCount-1));
                    // The end fit is anchored on outer cursor 5 and looks backward toward lower
                    // indexes.
                    _endStats = DoSinglePointTangent(5, TangentWindowDirection.DecreasingIndex, windowWidth);
                    break;
                default:
                    _endStats = null;
                    break;
            }
            //calculate the intercepts of the three tangents
            double onsetIntersectX = double.NaN;
            double onsetIntersectY = double.NaN;
            double endIntersectX = double.NaN;
            double endIntersectY = double.NaN;

            // Onset point = onset ∩ transition and end point = transition ∩ end; if any tangent is
            // missing, all four coordinates stay NaN.
            if (_onsetStats != null && _transitionStats != null && _endStats != null)
            {
                _onsetStats.GetIntersection(_transitionStats, out onsetIntersectX, out onsetIntersectY);

                _transitionStats.GetIntersection(_endStats, out endIntersectX, out endIntersectY);
            }

            OutputParameters[OnsetXIndexOutput].Value = onsetIntersectX;
            OutputParameters[OnsetYIndexOutput].Value = onsetIntersectY;
            OutputParameters[EndXIndexOutput].Value = endIntersectX;
            OutputParameters[EndYIndexOutput].Value = endIntersectY;

            // Time and temperature at the onset and end x are interpolated from columns 2 and 3;
            // with NaN intersections these receive whatever GetInterpolatedValue returns for NaN.
            if (OutputParameters.Count > EndTemperatureIndexOutput && matrix.ColumnCount > 3)
            {
                OutputParameters[OnsetTimeIndexOutput].Value = GetInterpolatedValue(onsetIntersectX, TimeColumn);
                OutputParameters[OnsetTemperatureIndexOutput].Value = GetInterpolatedValue(onsetIntersectX, TemperatureColumn);

                OutputParameters[EndTimeIndexOutput].Value = GetInterpolatedValue(endIntersectX, TimeColumn);
                OutputParameters[EndTemperatureIndexOutput].Value = GetInterpolatedValue(endIntersectX, TemperatureColumn);
            }


            DoMidpoint();
            DoChange();
            if (DeltaCPRequired)
                DoDeltaCP();

            UpdateParameterVisibility();
        }

        /// <summary>
        /// Draws the construction as a four-point polyline: the onset tangent at cursor 0, the
        /// onset point, the end point, and the end tangent at cursor 5. Output slots 1-3 hold
        /// single-point markers for the onset, end and midpoint. Each slot is created on first use,
        /// and AddLimitCurves begins at slot 4.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData mDI = MatrixInputData;
            outputMatrix.RowCount = 4;
            outputMatrix[0, 0] = GetEndPointX(0);
            outputMatrix[1, 0] = OutputParameters[OnsetXIndexOutput].Value; //Just the tangent intercept points
            outputMatrix[2, 0] = OutputParameters[EndXIndexOutput].Value;
            outputMatrix[3, 0] = GetEndPointX(5);

            // The outer points use the tangent's y at the outer cursors so the drawn tangents
            // reach them; the raw cursor y is used when a tangent is missing.
            outputMatrix[0, 1] = _onsetStats != null ? _onsetStats.GetYAt(GetEndPointX(0)) : GetEndPointY(0);
            outputMatrix[1, 1] = OutputParameters[OnsetYIndexOutput].Value;
            outputMatrix[2, 1] = OutputParameters[EndYIndexOutput].Value;
            outputMatrix[3, 1] = _endStats != null ? _endStats.GetYAt(GetEndPointX(5)) : GetEndPointY(5);
            if (mDI.OutputData.Count < 2)
                mDI.OutputData.Add(new AnalysisMatrix(1, 2));
            AnalysisMatrix m1 = mDI.OutputData[1];
            m1[0, 0] = OutputParameters[OnsetXIndexOutput].Value;
            m1[0, 1] = OutputParameters[OnsetYIndexOutput].Value;
            if (mDI.OutputData.Count < 3)
                mDI.OutputData.Add(new AnalysisMatrix(1, 2));
            AnalysisMatrix m2 = mDI.OutputData[2];
            m2[0, 0] = OutputParameters[EndXIndexOutput].Value;
            m2[0, 1] = OutputParameters[EndYIndexOutput].Value;
            if (mDI.OutputData.Count < 4)
                mDI.OutputData.Add(new AnalysisMatrix(1, 2));
            AnalysisMatrix m3 = mDI.OutputData[3];
            m3[0, 0] = OutputParameters[MidpointIndexOutput].Value;
            // The marker's y comes from interpolating data column 1 at the midpoint x.
            m3[0, 1] = GetInterpolatedValue(OutputParameters[MidpointIndexOutput].Value, 1);
        }

        /// <summary>
        /// Equal y values at the two outer cursors count as not negative.
        /// </summary>
        private bool IsNegative()
        {
            return GetEndPointY(0) > GetEndPointY(5);
        }

        #region Input Parameter Values
        /// <summary>
        /// The value is stored first; only the three tangent types trigger the cursor-list
        /// notification, because XCursorParametersVisible and XCursorParametersEnabled depend on
        /// them and not on the midpoint or change types.
        /// </summary>
        internal override void SetParameter(AnalysisParameterType type, int index, double value)
        {
            base.SetParameter(type, index, value);
            if (type == AnalysisParameterType.InputValue)
                if (index == OnsetTangentTypeIndexInput || index == TransitionTangentTypeIndexInput || index == EndTangentTypeIndexInput)
                    _model.OnCursorListChanged();
        }

        #endregion

        #region Output Parameter Values

        /// <summary>
        /// Dispatches on MidpointType and always writes the midpoint output, leaving NaN when the
        /// chosen method cannot produce a value.
        /// </summary>
        private void DoMidpoint()
        {
            double mpoint = double.NaN;
            


            switch (MidpointType)
            {
                case GlassTransitionMidpointType.Inflection:
                    // This inflection search spans cursor 0 to cursor 3, a narrower range than the
                    // transition inflection, which spans cursors 0 to 5.
                    if (!inflectionKnown)
                        DoInflectionTangent(GetEndPointX(0), GetEndPointY(0),
                                            GetEndPointX(3), GetEndPointY(3), InflectionSense);
                    mpoint = inflectionX;
                    break;

                case GlassTransitionMidpointType.HalfHeight:

                    double xOnset = OutputParameters[OnsetXIndexOutput].Value;
                    double xEnd = OutputParameters[EndXIndexOutput].Value;
                    double yOnset = OutputParameters[OnsetYIndexOutput].Value;
                    double yEnd = OutputParameters[EndYIndexOutput].Value;

                    // Use the intercepts of the tangents above and below the
                    // half height corrected for any extrapolation used to arrive at the intercepts.
                    double baseX = (xOnset + xEnd)/2;
                    // The base point is the middle of the onset-to-end chord, e.g. onset (50, 2)
                    // and end (70, -1) give (60, 0.5).
                    double baseY = (yOnset + yEnd)/2;

                    double midX10;
                    double midY;
                    // A horizontal line (slope 0) through the base point is intersected with the
                    // curve, searching right and then left of baseX, with both searches restricted
                    // to x between the onset and end points.
                    GetExtrapolatedIntersection(baseX, baseY, 0,
                        true, out midX10, out midY, (xOnset, xEnd));

                    double midX01;
                    GetExtrapolatedIntersection(baseX, baseY, 0,
                        false, out midX01, out midY, (xOnset, xEnd));


                    // When both searches succeed, the crossing nearer baseX wins; e.g. base 60
                    // with crossings at 62 and 57 picks 62, since 2 is less than 3.
                    if (double.IsNaN(midX10))
                        mpoint = midX01;
                    else if (double.IsNaN(midX01))
                        mpoint = midX10;
                    else
                        mpoint = Math.Abs(midX10 - baseX) < Math.Abs(midX01 - baseX) ? midX10 : midX01;

                    break;

                case GlassTransitionMidpointType.HalfWidth:
                    // This ignores the data: it is the x midway between the onset and end points,
                    // and NaN if either is NaN.
                    mpoint = (OutputParameters[OnsetXIndexOutput].Value + OutputParameters[EndXIndexOutput].Value) / 2;
                    break;

                case GlassTransitionMidpointType.HalfExtrapolatedTangents:
                    // Averages the onset and end tangents into one line, evaluates it at the onset
                    // x, and follows that line rightward along its own slope until it crosses the
                    // data; the x range is not limited here.
                    if (_onsetStats != null && _endStats != null)
                    {
                        var midintercept = (_onsetStats.Intercept + _endStats.Intercept) / 2;
                        var midslope = (_onsetStats.Slope + _endStats.Slope) / 2;


                        var xFirst = OutputParameters[OnsetXIndexOutput].Value;
                        // Measure at x1
                        var baseYFirst = midintercept + midslope * xFirst;

                        GetExtrapolatedIntersection(xFirst, baseYFirst, midslope, true,
                            out mpoint, out midY);
                    }
                    break;

                case GlassTransitionMidpointType.FictiveTemperature:
                    // When the fictive temperature construction returns NaN, this falls back to
                    // the cursor 0 to 3 inflection.
                    mpoint = DoFictiveTemperatureMidpoint();
                    if (double.IsNaN(mpoint))
                    {
                        if (!inflectionKnown)
                            DoInflectionTangent(GetEndPointX(0), GetEndPointY(0),
                                                GetEndPointX(3), GetEndPointY(3), InflectionSense);
                        mpoint = inflectionX;
                    }
                    break;

                case GlassTransitionMidpointType.EqualAreas:
                    // Both outer tangents are required, since the areas are measured against them;
                    // otherwise the midpoint stays NaN.
                    if (_onsetStats != null && _endStats != null)
                        mpoint = DoEqualAreasMidpoint();
                    break;

                default:
                    break;
            }
            OutputParameters[MidpointIndexOutput].Value = mpoint;
        }

        /// <summary>
        /// The change is the y difference between an end-side point and an onset-side point, chosen
        /// by ChangeToType and ChangeFromType. Both outer tangents must exist; otherwise all four
        /// outputs are NaN, and Math.Abs keeps NaN.
        /// </summary>
        private void DoChange()
        {
            var delC = double.NaN;
            var normdelC = double.NaN;

            if (_onsetStats != null && _endStats != null)
            {
                double origin = double.NaN;
                double endpoint = double.NaN;

                // Retrieve the start y value
                switch (ChangeFromType)
                {
                    case GlassTransitionChangeFromType.Midpoint:
                        // The Midpoint option evaluates the onset tangent line, not the data, at
                        // the midpoint x; the matching ChangeTo option uses the end tangent.
                        origin = _onsetStats.GetYAt(OutputParameters[MidpointIndexOutput].Value);
                        break;
                    case GlassTransitionChangeFromType.Onset:
                        origin = OutputParameters[OnsetYIndexOutput].Value;
                        break;
                    case GlassTransitionChangeFromType.Start:
                        origin = _onsetStats.GetYAt(GetEndPointX(0));
                        break;
                    default:
                        break;
                }
                // Retrieve the end y value
                switch (ChangeToType)
                {
                    case GlassTransitionChangeToType.Midpoint:
                        endpoint = _endStats.GetYAt(OutputParameters[MidpointIndexOutput].Value);
                        break;
                    case GlassTransitionChangeToType.End:
                        endpoint = OutputParameters[EndYIndexOutput].Value;
                        break;
                    case GlassTransitionChangeToType.Stop:
                        endpoint = _endStats.GetYAt(GetEndPointX(5));
                        break;
                    default:
                        break;
                }
                // E.g. an origin of 2.0 and an endpoint of -1.5 give delY = -3.5; the signed
                // outputs keep the sign and the unsigned outputs take the magnitude.
                var delY = endpoint - origin;
                var yVar = MatrixInputData.Variables[1];
                // An explicit normalizing factor takes precedence; a NaN factor means the sample
                // size output is used instead.
                var dCF = double.IsNaN(NormalizingDimensionChangeFactor)
                              ? OutputParameters[SampleSizeIndexOutput].Value
                              : NormalizingDimensionChangeFactor;
                // As used here, a third argument of 1 produces the normalized change and 0 the
                // plain change, both from the same delY and factor.
                normdelC = CalculateNormalizedOrUnnormalizedValue(delY, yVar, 1, dCF);
                delC = CalculateNormalizedOrUnnormalizedValue(delY, yVar, 0, dCF);
            }
            OutputParameters[ChangeIndexOutput].Value = delC;
            OutputParameters[ChangeUnsignedIndexOutput].Value = Math.Abs(delC);
            OutputParameters[ChangeNormalizedIndexOutput].Value = normdelC;
            OutputParameters[ChangeNormalizedUnsignedIndexOutput].Value = Math.Abs(normdelC);
        }

        /// <summary>
        /// Both delta Cp outputs are reset to NaN first, so they stay NaN whenever the y variable
        /// is not heat-flow related or the graph axes are unavailable.
        /// </summary>
        private void DoDeltaCP()
        {
            _deltaCPActive = false;

            OutputParameters[DeltaCPUnsignedIndexOutput].Value = double.NaN;
            OutputParameters[DeltaCPIndexOutput].Value = double.NaN;

            Guid variable = MatrixInputData.Variables[1];
            var variableItem = VariablesManager.Instance.FindVariable(variable);
            var heatFlow = VariablesManager.Instance.FindVariable(VariableConstants.HeatFlow);

            // Build the list of variable GUIDs that represent related heat flow.
            var heatFlowRelationship = heatFlow.GetRelatedVariables(Variable.HeatFlowRelationship);

            // Altered to allow normalized measurements set on the y axis to calculate Delta Cp.
            bool isOnYAxisHeatFlow = heatFlowRelationship.Contains(variable);
            // This second check accepts a y variable whose normalized-relationship index is 1 and
            // whose first normalized-related variable belongs to the heat flow relationship.
            bool normalizedOnYAxisHeatFlow = false;
            if (!isOnYAxisHeatFlow) // Check to see if there are normalized variables along the y axis.
            {
                // Get normalized relationship index.
                if (variableItem.GetVariableRelationshipIndex(Variable.NormalizedRelationship) == 1)
                {
                    List<Guid> NormalizedRelationship = variableItem.GetRelatedVariables(Variable.NormalizedRelationship);
                    if (NormalizedRelationship.Count > 0)
                    {
                        normalizedOnYAxisHeatFlow = heatFlowRelationship.Contains(NormalizedRelationship[0]);
                    }
                }
            }
            if (isOnYAxisHeatFlow || normalizedOnYAxisHeatFlow)
            {
                _deltaCPActive = true;

                double xOnset = OutputParameters[OnsetXIndexOutput].Value;
                double xEnd = OutputParameters[EndXIndexOutput].Value;
                double timeOnset = GetInterpolatedValue(xOnset, TimeColumn);
                double timeEnd = GetInterpolatedValue(xEnd, TimeColumn);

                double temperatureOnset = GetInterpolatedValue(xOnset, TemperatureColumn);
                double temperatureEnd = GetInterpolatedValue(xEnd, TemperatureColumn);

                // Starts from the normalized change, so DoChange must already have run in this
                // analysis pass.
                double deltaCP = OutputParameters[ChangeNormalizedIndexOutput].Value;

                // The displayed change is converted through the y axis into axis units and then
                // base units. With fewer than two graph axes, _deltaCPActive stays true but the
                // outputs remain NaN.
                if (MatrixInputData.GraphAxes != null && MatrixInputData.GraphAxes.Length >= 2)
                {
                    deltaCP = MatrixInputData.GraphAxes[1].DisplayValueToAxisValue(deltaCP, variable);
                    deltaCP = MatrixInputData.GraphAxes[1].AxisValueToBaseValue(deltaCP, variable);
                    // Dividing by the heating rate: change × Δtime / Δtemperature, e.g. 0.2 over
                    // 60 time units and 10 degrees gives 1.2; equal onset and end temperatures
                    // make the divisor zero.
                    deltaCP = deltaCP * (timeEnd - timeOnset) / (temperatureEnd - temperatureOnset);


                    OutputParameters[DeltaCPUnsignedIndexOutput].Value = Math.Abs(deltaCP);
                    OutputParameters[DeltaCPIndexOutput].Value = deltaCP;
                }



            }
        }

        /// <remarks> Cases in which an intersection could not be found will result in return values of
        /// Double.Nan for both the xIntersection and yIntersection.
        ///
        /// xLimits must be ordered by least to greatest.
        /// </remarks>
        private void GetExtrapolatedIntersection(double baseX, double baseY, double slope, bool toRight,
            out double xIntersection, out double yIntersection, (double min, double max)? xLimits = null)
        {
            // Starts at the data row nearest baseX and walks toward the right or left until the
            // line through (baseX, baseY) with the given slope crosses the data. It then
            // intersects that line with the crossing segment; because both outputs start as NaN,
            // every early return reports no intersection.
            xIntersection = double.NaN;
            yIntersection = double.NaN;

            // We get the x1, x2, y1, and y2 values that are closest on the graph to the baseX.
            int closestXIndex = GetXIndex(baseX);
            // Clamping keeps closestXIndex + 1 a valid row, which presumes the matrix has at least
            // two rows.
            if (closestXIndex > matrix.RowCount - 2)
                closestXIndex = matrix.RowCount-2;

            var y1 = matrix[closestXIndex, 1];
            var y2 = matrix[closestXIndex + 1, 1];

            // baseY lies between the neighbouring points, save some cycles
            if (y1 < baseY && y2 > baseY ||
                y1 > baseY && y2 < baseY ||
                y1 == baseY ||
                y2 == baseY)
            {
                // This shortcut ignores the slope: if baseY lies between or on the two
                // neighbouring y values, the base point itself is returned.
                xIntersection = baseX;
                yIntersection = baseY;
            }
            else
            {
                // From here, we step along toRight or !toRight, see which set
                // (those greater than, vs less than) are closer together. We then get the 4 x & y coordinates
                // (x_sml_1, y_sml_1, x_sml_2, y_sml_2 OR x_gtr_1, y_gtr_1, x_gtr_2, y_gtr_2) and do tangent line math
                int extrapIndex = -1;
                // A rightward search visits rows closestXIndex through RowCount - 2, so
                // extrapIndex + 1 stays in range; a leftward search visits closestXIndex + 1 down
                // to row 0.
                var xDirection = toRight ? 1 : -1;
                var exitCondition = toRight ? matrix.RowCount - closestXIndex - 1 : closestXIndex + 1;
                var initialIndex = toRight ? closestXIndex : closestXIndex + 1;


                // These counts of visited points above baseY, and at or below it, tell which side
                // of the line the data has mostly been on.
                var greaterThanCount = 0;
                var lessThanCount = 0;

                for (var j = 0; j < exitCondition; j++)
                {
                    var x1 = matrix[initialIndex, 0];
                    var yPoint = matrix[initialIndex, 1];

                    // Points outside xLimits are skipped without touching the counts, but the
                    // index still advances.
                    if ((xLimits == null) ||
                        x1.IsInRange(xLimits.Value.min, xLimits.Value.max, true))
                    {
                        if (yPoint > baseY)
                            greaterThanCount++;
                        else // <=
                            lessThanCount++;

                        var yEstimate = baseY + ((x1 - baseX) * slope);



                        // The first visited point only seeds the counts. Later, a crossing is
                        // declared when the line passes to the majority side, and the previous row
                        // is kept. E.g. slope 0, baseY 0.5 and y values 1.0, 0.8, 0.3: at 0.3 the
                        // counts are greater 2 and less 1, and 0.5 > 0.3, so the row holding 0.8
                        // is kept.
                        if (j > 0)
                        {
                            // If the continuity of y1,y2 changes. i.e.
                            // shift between the few points less than and greater than y1
                            // then we say "SAVE OUR INDEXES" and break.
                            // by setting the extrapIndex to the i (initialIndex) - xDirection (which is the last x index row position)
                            if (greaterThanCount > lessThanCount
                                && yEstimate > yPoint ||
                                lessThanCount > greaterThanCount
                                && yEstimate < yPoint)
                            {
                                extrapIndex = initialIndex - xDirection;
                                break;
                            }
                        }
                    }
                    initialIndex += xDirection;
                }

                // No crossing was found before the data or the limits ran out, so both outputs
                // stay NaN.
                if (extrapIndex == -1)
                {
                    return;
                }

                // x_sml_1 is the last point before the crossing and x_gtr_2 is the next point in
                // the search direction; on a leftward search x_gtr_2 has the smaller x.
                var x_sml_1 = matrix[extrapIndex, 0];
                var x_gtr_2 = matrix[extrapIndex + xDirection, 0];

                y1 = matrix[extrapIndex, 1];
                y2 = matrix[extrapIndex + xDirection, 1];

                // The x intercept of the extrapolated line and the segment from x_sml_1 to x_gtr_2 is;
                //
                // x_intercept = (tan1_y0 - x_sml_1(tan1_slope) - (y1 - x_sml_1(dydx))) / (dydx - tan1_slope)
                //
                // where the gradient dydx is calculated using the gradient from y1 to y2
                var tan1_y0 = (x_sml_1 - baseX) * slope + baseY;
                var tan1_y1 = (x_gtr_2 - baseX) * slope + baseY;


                // Coincident x values would make both slopes divide by zero, so the second point
                // is returned directly.
                if (Math.Abs(x_sml_1 - x_gtr_2) < 1E-35)
                {
                    xIntersection = x_gtr_2;
                    yIntersection = y2;
                    return;
                }

                // Solves y1 + dydX·(x − x_sml_1) = tan1_y0 + slope_incpt·(x − x_sml_1). E.g.
                // points (10, 0.8) and (11, 0.3) with the horizontal line at 0.5 give dydX = −0.5
                // and x = 10.6, y = 0.5.
                var dydX = (y2 - y1) / (x_gtr_2 - x_sml_1);
                var slope_incpt = (tan1_y1 - tan1_y0) / (x_gtr_2 - x_sml_1);

                xIntersection = (tan1_y0 - (x_sml_1 * slope_incpt) - (y1 - (x_sml_1 * dydX))) /
                                (dydX - slope_incpt);
                yIntersection = (xIntersection * dydX) + y1 - (x_sml_1 * dydX);

            }
        }

        /// <summary>
        /// Examines each input parameter which is associated with a limit and hides or shows it depending on
        /// the type of tangent it uses (for example, hides the second cursor by default for a tangent, but shows it for a ManualTangent)
        /// </summary>
        private void UpdateParameterVisibility()
        {
            // Limit parameters come in two blocks of six, i and i + 6, both tied to cursor i, so
            // LimitParameters needs at least twelve entries. This method only hides the delta Cp
            // outputs and never sets them visible.
            int cursorCount = this.XCursorCount;
            List<int> visibleCursorList = XCursorParametersVisible;

            for (int i = 0; i < cursorCount; i++)
            {
                LimitParameters[i].Scalar.Visible = visibleCursorList.Contains(i);
                LimitParameters[i + 6].Scalar.Visible = visibleCursorList.Contains(i);
            }

            // dCP output should be hid
            if (!_deltaCPActive && DeltaCPRequired)
            {
                OutputParameters[DeltaCPIndexOutput].Scalar.Visible = false;
                OutputParameters[DeltaCPUnsignedIndexOutput].Scalar.Visible = false;
            }
        }

        /// <summary>
        /// Integrates the data between the outer cursors with the trapezoid rule, then fits one
        /// line to the early part of that running integral and another to the late part. It returns
        /// the x where the two lines cross, or NaN when the crossing lies outside the span, which
        /// lets DoMidpoint fall back to the inflection.
        /// </summary>
        private double DoFictiveTemperatureMidpoint()
        {
            double midpointFT = double.NaN;

            // Row indexes of cursors 0 and 5; with fewer than two rows between them, the result is
            // NaN.
            int[] startEnd = GetXIndexRange(0, 5, true);
            int start = startEnd[0];
            int end = startEnd[1];

            if (end > start)
            {


                var integral = new TAVector(matrix.RowCount);
                double val = 0d;
                // Step One: Create an integral of the curve.
                for (int i = start + 1; i <= end; i++)
                {
                    // Each step adds a trapezoid, e.g. x 10→11 with y 2 and 4 adds 3; integral[i]
                    // holds the running area up to row i.
                    var xs = matrix[i, 0] - matrix[i - 1, 0];
                    var ys = (matrix[i, 1] + matrix[i - 1, 1]) / 2;

                    val += xs * ys;
                    integral[i] = val;
                }

                // Step Two: Find intersections within 12.5% lee-way on both sides.
                var tm = new TAMatrix(this.matrix);
                tm.CopyColumnFrom(1, integral);

                var prevX = matrix[start + 1, 0];
                var nextX = matrix[end, 0];
                // The margin is 12.5% of the span from the row after start to the end row; e.g.
                // 100 to 180 gives 10, so the test x values are 110 and 170.
                var dy = (nextX - prevX) * 0.125;
                var testPrev = prevX + dy; //12.5% lee way;
                var testNext = nextX - dy; //12.5% lee way

                int s = tm.FindNearestIndex(0, testPrev, -1, -1);
                int e = tm.FindNearestIndex(0, testNext, -1, -1);

                // The first fit covers rows start + 1 through s and the second covers rows e
                // through end.
                var statPrev = new Statistics(tm, 0, 1, s - start, start + 1);
                var statNext = new Statistics(tm, 0, 1, end - e + 1, e);

                statPrev.GetIntersection(statNext, out double x, out double y);

                if (x >= prevX && x <= nextX)
                {
                    midpointFT = x;
                }

                // Else return NaN to allow fallback to Inflection.
            }

              
            return midpointFT;
        }

        /// <summary>
        /// For each row between the outer cursors, this compares two areas. The first is between
        /// the onset tangent and the data, accumulated from the start. The second is between the
        /// data and the end tangent, accumulated back from the end. It returns the x of the row
        /// where the two are closest, and on ties the earlier row is kept.
        /// </summary>
        private double DoEqualAreasMidpoint()
        {
            double mpoint = double.NaN;

            // Get Indices
            var startEndIndices = GetXIndexRange(0, 5, true);
            var start = startEndIndices[0];
            var end = startEndIndices[1];

            if (end > start)
            {

                // Row k of areaVsStage corresponds to matrix row start + k; column 0 holds the
                // forward area and column 1 the backward area.
                var range = end - start + 1;

                var areaVsStage = new double[range, 2];

                var area = (double)0;
                areaVsStage[0, 0] = area; // Explicit zero declaration.

                int i = start + 1;

                // From start to end y area, using onset tangent
                while (i <= end)
                {
                    var xval = matrix[i, 0];
                    var yval = matrix[i, 1];

                    var cval = _onsetStats.GetYAt(xval);

                    var prevyval = matrix[i - 1, 0];
                    var prevzval = matrix[i - 1, 1];

                    var prevcval = _onsetStats.GetYAt(prevyval);
                    // A trapezoid of (onset tangent minus data) between the previous row and this
                    // one; prevyval is read from column 0, the x column.
                    area += ((prevcval - prevzval + cval - yval) / 2) * (xval - prevyval);
                    areaVsStage[i - start, 0] = area;

                    ++i;
                }

                area = (double)0;
                // The backward accumulation is zero at the end row and grows toward the start.
                areaVsStage[end - start, 1] = area;

                // We then work our way from end to start subtracting the areas off of
                // areaVsMidpoint(end) -> the area at the midpoint stage.
                i = end - 1;

                while (i >= start)
                {
                    var eval = matrix[i, 0];
                    var fval = matrix[i, 1];

                    var cval = _endStats.GetYAt(eval);

                    var prevxval = matrix[i + 1, 0];
                    var prevzval = matrix[i + 1, 1];

                    var prevcval = _endStats.GetYAt(prevxval);
                    // A trapezoid of (data minus end tangent) between row i + 1 and row i.
                    area += ((prevzval - prevcval + fval - cval) / 2) * (prevxval - eval);
                    areaVsStage[i - start, 1] = area;

                    --i;
                }

                var mindiff = double.PositiveInfinity;

                // E.g. forward areas 0, 1, 3 and backward areas 4, 2, 0 give differences 4, 1, 3,
                // so the middle row's x is chosen.
                for (var x = start; x <= end; x++)
                {
                    var diff = Math.Abs(areaVsStage[x - start, 0] - areaVsStage[x - start, 1]);
                    if (diff < mindiff)
                    {
                        mindiff = diff;
                        mpoint = matrix[x, 0];
                    }
                }
            }
            return mpoint;

        }

        private bool TemperatureOnX
        {
            get
            {
                // Compares the x variable's unit converter type; an unknown variable yields false.
                var v = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[0]);
                return v is not null && v.UnitType.ConverterType == "Temperature";
            }
        }

        protected bool TimeOnX
        {
            get
            {
                var v = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[0]);
                return v is not null && v.UnitType.ConverterType == "Time";
            }
        }

        protected bool Cooling
        {
            get
            {
                // Looks only at the first and last rows: time and temperature moving in opposite
                // directions means cooling, e.g. time 0→600 with temperature 200→50. This needs at
                // least four columns.
                var x1 = (matrix[0, TimeColumn] < matrix[matrix.RowCount - 1, TimeColumn]);
                var y1 = (matrix[0, TemperatureColumn] < matrix[matrix.RowCount - 1, TemperatureColumn]);
                return x1 != y1;
            }
        }

        private bool HeatCapacityOnY
        {
            get
            {
                var v = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[1]);
                return v is not null && v.UnitType.ConverterType == "HeatCapacity";
            }
        }

        /// <summary>
        /// Inflection Sense is dependent on Generic exotherm defined axes. One would assume that Cp should
        /// force an assumption that heat flow is measured up which indicates that negative slope means a phase change end
        /// and positive slope implies a phase change beginning.
        /// </summary>
        protected virtual InflectionSlopeSign InflectionSense
        {
            get
            {
                // Any is only the initial value, since both branches assign Positive or Negative.
                // Without heat capacity on y, the result is negative for cooling against
                // temperature and positive otherwise, and then swapped when the exotherm is down.
                // With heat capacity on y, it is positive for cooling against time and negative
                // otherwise, and the exotherm direction is not applied.
                InflectionSlopeSign ret = InflectionSlopeSign.Any;

                if (!HeatCapacityOnY)
                {
                    ret = Cooling && TemperatureOnX ? InflectionSlopeSign.Negative : InflectionSlopeSign.Positive;

                    if (_isExoDown)
                    {
                        if (ret == InflectionSlopeSign.Negative)
                            ret = InflectionSlopeSign.Positive;
                        else if (ret == InflectionSlopeSign.Positive)
                            ret = InflectionSlopeSign.Negative;
                    }
                }
                else
                {
                    ret = Cooling && TimeOnX ? InflectionSlopeSign.Positive : InflectionSlopeSign.Negative;
                }
                return ret;
            }
        }

        #endregion Output Parameters

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // Created once and cached; the `as` cast gives null when the model is not a
            // GlassTransitionModel.
            get { return inputParametersForm ?? (inputParametersForm = new GlassTransitionInputParametersForm(_model as GlassTransitionModel, false)); }
        }
        
        public override Control InputLimitsForm
        {
            get { return inputLimitsForm ?? (inputLimitsForm = new GlassTransitionLimitsForm(_model as GlassTransitionModel)); }
        }


        /// <summary>
        /// Starts from the base visibility, then groups labels: onset outputs use label 1, end
        /// outputs label 2, and the midpoint output and midpoint type input label 3. Limits map to
        /// 4 + cursor, so the second block shares labels with the first (index 8 gives 6). Other
        /// types return false with label 0.
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            suppressText = false;
            bool ret = false;
            labelIndex = 0;

            switch (type)
            {
                case AnalysisParameterType.InputValue:
                case AnalysisParameterType.OutputValue:
                    ret = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);

                    if (type == AnalysisParameterType.OutputValue)
                    {
                        if (index == OnsetXIndexOutput || index == OnsetYIndexOutput ||
                            index == OnsetTimeIndexOutput || index == OnsetTemperatureIndexOutput)
                        {
                            labelIndex = 1;
                        }
                        else if (index == EndXIndexOutput || index == EndYIndexOutput ||
                            index == EndTimeIndexOutput || index == EndTemperatureIndexOutput)
                        {
                            labelIndex = 2;
                        }
                        else if (index == MidpointIndexOutput)
                            labelIndex = 3;
                    }
                    else if (type == AnalysisParameterType.InputValue)
                    {
                        if (index == MidpointTypeIndexInput)
                            labelIndex = 3;
                    }

                    break;
                case AnalysisParameterType.LimitValue:
                case AnalysisParameterType.LimitValueX:
                case AnalysisParameterType.LimitValueY:
                    ret = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
                    labelIndex = 4 + (index % XCursorCount);
                    break;
                default:
                    break;
            }

            return ret;
        }

        internal override int LabelCount
        {
            get
            {
                // The count reuses the value of DeltaCPUnsignedIndexOutput, which is 10.
                return DeltaCPUnsignedIndexOutput;
            }
        }

        /// <summary>
        /// Adds one single-point matrix per cursor in output slots 4-9, following the three marker
        /// slots filled by GenerateTheoreticalCurve; slots are added only when missing.
        /// </summary>
        protected override void AddLimitCurves()
        {
            // Add extra curves for selected data
            var mDI = MatrixInputData;
            int o = 4;
            for (int i = 0; i < XCursorCount; i++)
            {
                if (mDI.OutputData.Count <= o)
                    mDI.OutputData.Add(new AnalysisMatrix(1, 2));

                AnalysisMatrix m1 = mDI.OutputData[o++];
                m1[0, 0] = GetEndPointX(i);
                m1[0, 1] = GetEndPointY(i);
            }
        }


        protected override bool BespokeInitializationEpilogue()
        {
            // The work below runs only when base initialization succeeded and an input zone
            // exists. A false result from the time/temperature check is returned, but exotherm
            // direction and sample size are still set.
            bool ret = base.BespokeInitializationEpilogue();

            var iRZ = MatrixInputData.InputZone;

            if (ret && iRZ is not null)
            {
                if (!_deserialized)
                {
                    // If this is the first time we are initializing after deserialization, time and temperature
                    // will be added when we later call AddOutputCurves().
                    ret = CheckForAndAddTimeAndTemperature(false);
                }

                #region Exo Down Default
                // Define _isExoDown.
                if (((IResultsZoneMain)iRZ).File is not null
                    && ((IHasSample)((IResultsZoneMain)iRZ).File).Sample is not null
                    && ((IHasSample)((IResultsZoneMain)iRZ).File).Sample.ScalarPool.ContainsScalar(ScalarIds.IsExothermDown))
                {
                    // Read only when the sample's scalar pool holds the exotherm-down scalar;
                    // otherwise _isExoDown keeps its current value.
                    _isExoDown = ((IHasSample)((IResultsZoneMain)iRZ).File).Sample.ScalarPool[ScalarIds.IsExothermDown].GetBool();
                }


                #endregion

                // Define SampleSize.
                OutputParameters[SampleSizeIndexOutput].Value = SampleSize;
            }
            return ret;
        }

        /// <summary>
        /// Limits are always ordered by increasing index
        /// and aren't automatically swapped when they cross.
        /// </summary>
        public override bool OrderLimitsByIncreasingIndex
        {
            get
            {
                return true;
            }
        }

        protected override bool DefaultUseSingleLabel { get { return true; } }

        /// <summary>
        /// Single-label mode uses label 3, the midpoint group assigned in IsLabelVisible.
        /// </summary>
        protected override int SingleLabelIndex { get { return 3; } }
    }


}
