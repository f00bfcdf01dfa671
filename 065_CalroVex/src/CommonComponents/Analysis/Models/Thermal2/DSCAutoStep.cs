/*
 * Finds glass transitions, enthalpy peaks and end-of-heating decomposition in a thermal curve,
 * then queues a separate analysis for each one. DoAnalysis trims start and end rows where
 * temperature stops following a straight line in time. It builds a work matrix with time and
 * signal both scaled to 0..100, smooths it while it has too many turning points, and takes first
 * and second derivatives. Stretches where the second derivative is near zero become graded
 * baseline regions. These split the curve into labelled runs, whose sign patterns are matched as
 * transitions. Stages share state through fields and must run in DoAnalysis's order; the collected
 * tips form the text output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// The fields below are filled in stage by stage inside DoAnalysis. _baselineRegions and the
    /// transition lists are only ever added to during a run, so a rerun started through DSCOptions
    /// must call Reset first or the new results would stack on the old ones.
    /// </summary>
    public class DSCAutoStep : WizardStep, IDSCAutoOptionsHandler
    {
        #region Private Constants

        /// <summary>
        /// Time and temperature are read from columns 2 and 3 of both the input matrix and the work
        /// matrix. CreateWorkMatrix appends columns 4 and 5, which keep the input's x and y. Later
        /// code reads them to turn work-matrix rows back into plotted x values and to find turning
        /// points.
        /// </summary>
        protected const int TimeColumn = 2;
        protected const int TemperatureColumn = 3;
        protected const int OriginalXColumn = 4;
        protected const int OriginalYColumn = 5;
        /// <summary>
        /// Output slot layout. Slot 0 holds the tips text. Slots 1–6 hold two Tg blocks of three
        /// (present flag, midpoint, midpoint type), each starting at 1 + 3 × block. Slots 7–27 hold
        /// three enthalpy blocks of seven, each starting at 7 + 7 × block. MaxTgIndex and
        /// MaxEnthalpyIndex are the last block numbers that UpdateParametersForQueuedModels fills.
        /// </summary>
        private const int FirstTgBaseIndexOutput = 1;
        private const int TgIndexIncrement = 3;
        private const int MaxTgIndex = 1;
        private const int FirstEnthalpyBaseIndexOutput = 7;
        private const int EnthalpyIndexIncrement = 7;
        private const int MaxEnthalpyIndex = 2;
        /// <summary>
        /// The named slots spell out the same layout. For example, the second enthalpy block starts
        /// at 7 + 7 × 1 = 14 with its present flag, so its enthalpy is at 15 and its onset x at 20.
        /// </summary>
        private const int TipsIndexOutput = 0;
        private const int TgPresent1IndexOutput = 1;
        private const int TgMidpoint1IndexOutput = 2;
        private const int TgMidpointType1IndexOutput = 3;
        private const int TgPresent2IndexOutput = 4;
        private const int TgMidpoint2IndexOutput = 5;
        private const int TgMidpointType2IndexOutput = 6;
        private const int EnthalpyPresent1IndexOutput = 7;
        private const int Enthalpy1IndexOutput = 8;
        private const int EnthalpyUnsigned1IndexOutput = 9;
        private const int EnthalpyNormalized1IndexOutput = 10;
        private const int EnthalpyNormalizedUnsigned1IndexOutput = 11;
        private const int EnthalpyPeakTemperature1IndexOutput = 12;
        private const int EnthalpyOnsetX1IndexOutput = 13;
        private const int EnthalpyPresent2IndexOutput = 14;
        private const int Enthalpy2IndexOutput = 15;
        private const int EnthalpyUnsigned2IndexOutput = 16;
        private const int EnthalpyNormalized2IndexOutput = 17;
        private const int EnthalpyNormalizedUnsigned2IndexOutput = 18;
        private const int EnthalpyPeakTemperature2IndexOutput = 19;
        private const int EnthalpyOnsetX2IndexOutput = 20;
        private const int EnthalpyPresent3IndexOutput = 21;
        private const int Enthalpy3IndexOutput = 22;
        private const int EnthalpyUnsigned3IndexOutput = 23;
        private const int EnthalpyNormalized3IndexOutput = 24;
        private const int EnthalpyNormalizedUnsigned3IndexOutput = 25;
        private const int EnthalpyPeakTemperature3IndexOutput = 26;
        private const int EnthalpyOnsetX3IndexOutput = 27;
        /// <summary>
        /// Sets the length of _outputParameterAdaptivelyVisible: one entry per output slot, 0 to
        /// 27.
        /// </summary>
        private const int OutputIndexCount = 28;

        #endregion

        #region Private Types

        /// <summary>
        /// An inclusive row range into the work matrix. MidIndex rounds down and Count includes
        /// both ends, so rows 10..19 give MidIndex 14 and Count 10.
        /// </summary>
        private class DataRegion
        {
            public int StartIndex { get; set; }
            public int EndIndex { get; set; }
            public int MidIndex { get { return (EndIndex + StartIndex) / 2; } }
            public int Count { get { return EndIndex - StartIndex + 1; } }
        }

        /// <summary>
        /// One contiguous run of work-matrix rows labelled with a SecondDerivativeType. Profile
        /// matching walks an ordered list of these runs. UsedInTransition marks runs already taken
        /// by a transition, so later searches over the same list skip them.
        /// </summary>
        private class CharacterisedRegion : DataRegion
        {
            public SecondDerivativeType Type { get; set; }
            /// <summary>
            /// Runs built from second-derivative signs keep this NaN slope; only runs copied from
            /// baseline regions carry a fitted slope. The decomposition check compares that slope.
            /// </summary>
            public double Slope { get; set; } = Double.NaN;
            public double SecondDerivativeAbsoluteMaxAttained { get; private set; }
            public bool UsedInTransition { get; set; } = false;

            /// <summary>
            /// The second-derivative vector must already cover EndIndex. Its absolute maximum over
            /// the run is computed once here and cached for the insignificant-effect filter in
            /// DoesRegionContainProfile.
            /// </summary>
            public CharacterisedRegion(int startIndex, int endIndex, SecondDerivativeType type, double slope, TAVector secondDerivativeValues)
            {
                this.StartIndex = startIndex;
                this.EndIndex = endIndex;
                this.Type = type;
                this.Slope = slope;
                this.SecondDerivativeAbsoluteMaxAttained = CalculateSecondDerivativeAbsoluteMax(secondDerivativeValues);
            }

            /// <summary>
            /// Starts at 0 and keeps the largest absolute value seen. A NaN entry never wins,
            /// because comparisons with NaN are false, so an all-NaN run reports 0.
            /// </summary>
            private double CalculateSecondDerivativeAbsoluteMax(TAVector values)
            {
                double result = 0;

                for (int index = StartIndex; index <= EndIndex; index++)
                {
                    double thisValue = values[index];
                    double thisValueAbsolute = Math.Abs(thisValue);
                    if (thisValueAbsolute > result)
                        result = thisValueAbsolute;
                }

                return result;
            }

            public override string ToString()
            {
                return string.Format("{0}, {1}, {2}, {3}, {4}", Type, StartIndex, EndIndex, SecondDerivativeAbsoluteMaxAttained, UsedInTransition);
            }
        }

        /// <summary>
        /// A candidate baseline stretch with its least-squares fit in work-matrix units. Slope and
        /// MeanY come from the fit over its rows, and Width is the x span on the 0..100 time scale.
        /// Valid false drops it from characterisation. NotPreferred keeps it only in the wider
        /// region list.
        /// </summary>
        private class BaselineRegion : DataRegion
        {
            public double Slope { get; set; }
            public double MeanY { get; set; }
            public double Width { get; set; }
            public bool Valid { get; set; }
            public bool NotPreferred { get; set; }

            public override string ToString()
            {
                return string.Format("Start={0}, End={1}, Width={2}, Slope={3}, Valid={4}, NotPreferred={5}", StartIndex, EndIndex, Width, Slope, Valid, NotPreferred);
            }
        }

        private enum SearchStage
        {
            WaitingForGoneDownThroughLowThreshold,
            WaitingForGoneBackUpThroughZero,
            WaitingForGoneUpThroughHighThreshold,
            WaitingForGoneBackDownThroughZero
        }

        /// <summary>
        /// The Zero values grade baseline runs; the others come from classifying each row's second
        /// derivative between baselines. Only the two ...ExceedingThreshold values carry a sign in
        /// DoesRegionContainProfile, so every profile list is built from them.
        /// </summary>
        private enum SecondDerivativeType
        {
            Zero,
            ZeroButNotValid,
            ZeroButNotPreferred,
            ZeroFragment,
            Negative,
            NegativeExceedingThreshold,
            Positive,
            PositiveExceedingThreshold
        }

        /// <summary>
        /// Chooses the analysis that ShowTransitions queues. The glass-transition kinds become a
        /// glass transition model with a half-height or half-width midpoint. The enthalpy kinds
        /// become peak integration with a linear or sigmoidal baseline.
        /// </summary>
        private enum TransitionType
        {
            LinearEnthalpy,
            SigmoidalEnthalpy,
            GlassTransition,
            HalfWidthGlassTransition,
            Invalid
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// This step's own settings: filled from the shared defaults in the constructor, replaced
        /// through DSCOptions, and written and read by the serialization methods.
        /// </summary>
        private DSCAutoOptions _options = new DSCAutoOptions();
        /// <summary>
        /// Trimmed rows with scaled time as x in column 0 and scaled signal as y in column 1. All
        /// region indices, slopes, widths and thresholds below are in these rows and units.
        /// </summary>
        private AnalysisMatrix _workMatrix;
        /// <summary>
        /// These three bound every scan. CreateWorkMatrix sets them to the first and last
        /// work-matrix rows, so _validPointCount equals the work-matrix row count.
        /// </summary>
        private int _firstValidIndex = 0;
        private int _lastValidIndex;
        private int _validPointCount;
        /// <summary>
        /// Kept in ascending row order: candidates are appended left to right, and split halves are
        /// inserted straight after the region they came from.
        /// </summary>
        private List<BaselineRegion> _baselineRegions = new List<BaselineRegion>();
        /// <summary>
        /// The spread of endpoint y values over valid, preferred baselines. It is the denominator
        /// of the Tg displacement percentage in DoesRegionContainTg.
        /// </summary>
        private double _validBaselineOverallYRange;
        /// <summary>
        /// During ProcessRegions this field is pointed at _regionsPreferred or at
        /// _regionsPreferredAndNonPreferred. Region indices, the *BaselineRegionIndices accessors,
        /// UsedInTransition flags and Reset's Clear all act on whichever list it points to at that
        /// moment.
        /// </summary>
        private List<CharacterisedRegion> _regions = new List<CharacterisedRegion>();
        /// <summary>
        /// Runs built with both preferred and not-preferred baselines as cut points.
        /// _regionsPreferred uses preferred baselines only, so the same row range can split into
        /// different runs in the two lists.
        /// </summary>
        private List<CharacterisedRegion> _regionsPreferredAndNonPreferred = new List<CharacterisedRegion>();
        private List<CharacterisedRegion> _regionsPreferred = new List<CharacterisedRegion>();
        /// <summary>
        /// Turning points of work y against the x kept in column 4, taken after any smoothing. Peak
        /// tests, drop placement and nothing else read them.
        /// </summary>
        private List<TurningPoint> _turningPoints;
        /// <summary>
        /// First and second derivatives of work y against work x, one entry per work-matrix row.
        /// Rows outside the valid range hold NaN.
        /// </summary>
        private TAVector _firstDerivative;
        private TAVector _secondDerivative;
        /// <summary>
        /// Parallel lists kept aligned by AddTransition. Entry k of _transitionRegions,
        /// _transitionTypes and _transitionSigmoidalManualTangentWidths describe the same
        /// transition, sorted by start row. AddDropsIfRequired appends one _transitionDrops entry
        /// per transition in that same order.
        /// </summary>
        private PointRangeCollection _transitionRegions = new PointRangeCollection();
        private List<TransitionType> _transitionTypes = new List<TransitionType>();
        private List<int> _transitionSigmoidalManualTangentWidths = new List<int>();
        private List<List<int>> _transitionDrops = new List<List<int>>();
        private bool _isExoDown;
        /// <summary>
        /// _isDecomposing is set only by CheckIfHeatingCurveEndingWithDecomposition. Together with
        /// the two indices it tells ShowTransitions whether to queue an onset analysis, and over
        /// which rows.
        /// </summary>
        private bool _isDecomposing;
        /// <summary>
        /// Starts at -1 and AddTransition raises it to the largest end row of any transition. The
        /// decomposition test therefore only looks at rows after every effect already found.
        /// </summary>
        private int _decompositionStartIndex = -1;
        private int _decompositionEndIndex;
        /// <summary>
        /// Tuning values for the stages below. Names ending in Percentage are percents of a point
        /// count when passed to PercentagePointCount. Where they are compared with x spans, they
        /// are direct distances on the 0..100 time scale. _temperatureNonLinearityMainThreshold is
        /// compared with a fractional, not a percent, deviation.
        /// </summary>
        private double _temperatureNonLinearityEndpointsReferenceSlopeStartPercentage = 40;
        private double _temperatureNonLinearityEndpointsReferenceSlopeEndPercentage = 50;
        private double _temperatureNonLinearityEndpointsFailedToFindPercentage = 90;
        private int _temperatureNonLinearityEndpointsWindowPointCount = 10;
        private double _temperatureNonLinearityEndpointsThreshold = 0.05;
        private int _temperatureNonLinearityEndpointsPointCountTipThreshold = 50;
        private double _temperatureNonLinearityMainWindowPercentage = 2d;
        private int _temperatureNonLinearityMainMinPointCount = 50;
        private double _temperatureNonLinearityMainThreshold = 0.2;
        /// <summary>
        /// _turningPointThreshold is a fraction (3%) of the largest turning-point distance from the
        /// transition chord in AddDropsIfRequired. Turning points closer to the chord than that are
        /// ignored when placing drops.
        /// </summary>
        private double _turningPointThreshold = 0.03;
        private double _turningPointSensitivity = 1;
        private int _turningPointEitherSideCount = 2;
        private int _turningPointsThresholdForYSmoothing = 20;
        private double _initialSmoothWindowPercentage = 1;
        private double _smoothMultiplier = 1.8;
        private double _firstDerivativeWindowPercentage = 4;
        private double _secondDerivativeWindowPercentage = 2;
        /// <summary>
        /// Both second-derivative thresholds are 0.05. A row is therefore either inside the
        /// baseline band or beyond the transition threshold, and only a value of exactly ±0.05 is
        /// classed as plain Positive or Negative.
        /// </summary>
        private double _baselineSecondDerivativeThreshold = 0.05;
        private double _baselineWidthThresholdPercentagePreOptimised = 0.1;
        private double _baselineWidthThresholdPercentagePostOptimised = 0.3;
        private int _findCandidateBaselineFirstAndLastCount = 10;
        private double _baselineOptimisationRegionReferenceSlopeWindowPercentage = 20;
        private double _baselineOptimisationRegionInvestigationIncrementPercentage = 10;
        private int _baselineOptimisationRegionInvestigationIncrementMinCount = 5;
        private double _baselineOptimisationSlopeMultiplier = 2;
        private double _baselineOptimisationDeviationThresholdPercentage = 0.3;
        private int _baselineOptimisationDeviationCountThreshold = 3;
        private double _baselineOptimisationRegionTweakSlopeWindowPercentage = 10;
        private int _baselineOptimisationRegionTweakSlopeWindowMinCount = 10;
        /// <summary>
        /// Baseline slope limits in scaled units. Slopes above 0.3 or below -1.5 make a region
        /// invalid, and slopes above 0.1 make it not preferred. Permitting rising baselines widens
        /// the valid band to ±1.5.
        /// </summary>
        private double _baselinePositiveSlopeNotPreferredThreshold = 0.1;
        private double _baselinePositiveSlopeInvalidThreshold = 0.3;
        private double _baselineNegativeSlopeThreshold = -1.5;
        private double _baselineZeroCrossoverThreshold = 0.03;
        private double _baselineSlopeTolerancePercentage = 75;
        private double _baselineWrongMeanYThreshold = 1.02;
        private double _linearBaselineBadPointMultiplier = 50;
        private double _linearBaselineDataTrackingPenaltyMultiplier = 2;
        private double _transitionSecondDerivativeThreshold = 0.05;
        private double _baselineSignificantWidth = 4;
        private double _enthalpicRecoveryTgRelativeHeightsThreshold = 1.5;
        private double _enthalpyTooCloseToStartupHookThreshold = 5;
        /// <summary>
        /// ProcessRegions sets this from the options before any peak test runs. A comparison with
        /// the initial NaN is false, so an unset value would let every peak pass the height test.
        /// </summary>
        private double _peakSignificantHeight = Double.NaN;
        private double _insignificantEffectThreshold = 0.1;
        private double _decompositionNormalTestFraction = 0.1;
        private double _decompositionMinimumTestFraction = 0.02;
        private double _decompositionPositiveFractionThreshold = 0.9;
        private double _decompositionSlopeThreshold = 0.1;
        private double _linearBaselineStartAngleThreshold = 15;
        private double _linearBaselineEndAngleThreshold = 10;
        /// <summary>
        /// 100 × 0.001 is 0.1 percent, so sigmoidal and endpoint check widths start at 0.1% of the
        /// valid points before their minimums apply.
        /// </summary>
        private double _sigmoidalCheckPercentage = 100 * 0.001;
        private double _sigmoidalWidthToHeightThresholdFraction = 0.4;
        private double _warnCloseToDataStartOrEndTemperatureThreshold = 5;
        /// <summary>
        /// One flag per output slot saying whether the linked child analysis shows that value.
        /// IsLabelAdaptivelyVisible reads it, and UpdateParametersForQueuedModels rebuilds it.
        /// </summary>
        private readonly bool[] _outputParameterAdaptivelyVisible = new bool[OutputIndexCount];
        private DSCAutoTips _tips = new DSCAutoTips();
        /// <summary>
        /// Second-derivative sign sequences, matched in order by DoesRegionContainProfile. A glass
        /// transition is down then up. Its two halves may also be found in separate gaps. Down, up,
        /// down serves both the enthalpic-recovery Tg and EndoPeakProfile, while ExoPeakProfile is
        /// up, down, up.
        /// </summary>
        private List<SecondDerivativeType> GlassTransitionProfile = new List<SecondDerivativeType>() { SecondDerivativeType.NegativeExceedingThreshold, SecondDerivativeType.PositiveExceedingThreshold };
        private List<SecondDerivativeType> GlassTransitionProfileFirstHalf = new List<SecondDerivativeType>() { SecondDerivativeType.NegativeExceedingThreshold };
        private List<SecondDerivativeType> GlassTransitionProfileSecondHalf = new List<SecondDerivativeType>() { SecondDerivativeType.PositiveExceedingThreshold };
        private List<SecondDerivativeType> GlassTransitionProfileEnthalpicRecovery = new List<SecondDerivativeType>() { SecondDerivativeType.NegativeExceedingThreshold, SecondDerivativeType.PositiveExceedingThreshold, SecondDerivativeType.NegativeExceedingThreshold };
        private List<SecondDerivativeType> EndoPeakProfile = new List<SecondDerivativeType>() { SecondDerivativeType.NegativeExceedingThreshold, SecondDerivativeType.PositiveExceedingThreshold, SecondDerivativeType.NegativeExceedingThreshold };
        private List<SecondDerivativeType> ExoPeakProfile = new List<SecondDerivativeType>() { SecondDerivativeType.PositiveExceedingThreshold, SecondDerivativeType.NegativeExceedingThreshold, SecondDerivativeType.PositiveExceedingThreshold };
        #endregion
        #region Constructors
        /// <summary>
        /// The step fills its own options from AnalysisOptions.Instance.DSCAuto, shows the model
        /// name label by default, and starts with EditingDisabled set.
        /// </summary>
        public DSCAutoStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
            _options.CopyFrom(AnalysisOptions.Instance.DSCAuto);
            _defaultModelNameLabelVisibility = true;

            EditingDisabled = true;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// When true, every analysis stage still runs. At the end, straight-line fits of the
        /// baseline regions are queued instead of transition analyses.
        /// </summary>
        public bool BaselinesOnly { get; set; } 

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Capabilities reported to the base step: control charts are supported, limit adjustment
        /// and pass/fail are not, and the step has one label.
        /// </summary>
        internal override bool SupportsControlChart { get { return true; } }
        internal override bool SupportsLimitAdjust { get { return false; } }
        public override bool SupportsPassFail { get { return false;}}
        internal override int LabelCount { get { return 1; } }

        /// <summary>
        /// Left empty, so this step creates no limit-parameter label visibility entries.
        /// </summary>
        protected override void CreateLimitParameterLabelVisibility()
        {
        }
    
        /// <summary>
        /// The tips slot is handled here. It is visible only when ShowTips is on and the caller's
        /// entry for output slot 0 is visible; it reports label index 0 and does not suppress text.
        /// Every other parameter follows the base rule.
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility = null)
        {
            if (type == AnalysisParameterType.OutputValue && index == TipsIndexOutput)
            {
                labelIndex = TipsIndexOutput;
                suppressText = false;
                return (_options.ShowTips && labelVisibility[LabelVisibilityKey.OutputParameter(index)].Visible);
            }
            else 
                return base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
        }

        /// <summary>
        /// Runs the whole detection once per input. Each later stage reads fields that earlier
        /// stages wrote, so the calls inside the innermost branch cannot be reordered.
        /// </summary>
        protected override void DoAnalysis()
        {
            // Numeric outputs are zeroed first, so a run that stops early on zero mass or too few
            // points does not show values from an earlier run.
            ResetParametersForQueuedModels();
            // With the DontAnalyzeZeroMass option on, a zero sample size stops the analysis with a
            // tip. Otherwise zero mass only adds a warning tip and analysis goes on.
            if (_options.DontAnalyzeZeroMass && this.SampleSize == 0)
            {
                _tips.Add(DSCAutoTip.ZeroMassNotAnalyzed);
            }
            else
            {
                WarnIfAnalyzingZeroMass();

                // Checked twice: once on all input rows, and again on the range left after
                // trimming the non-linear temperature ends. Either count below 100 ends the run
                // with the TooFewPoints tip.
                if (TooFewPoints(matrix.RowCount))
                {
                    _tips.Add(DSCAutoTip.TooFewPoints);
                }
                else
                {
                    int startIndex;
                    int endIndex;
                    DetectTemperatureNonLinearityAtStartAndEnd(out startIndex, out endIndex);
                    if (TooFewPoints(endIndex - startIndex + 1))
                    {
                        _tips.Add(DSCAutoTip.TooFewPoints);
                    }
                    else
                    {
                        // Each stage depends on the last: the work matrix feeds turning points and
                        // derivatives, the second derivative feeds baseline finding, and filtered
                        // baselines feed the region lists.
                        CheckForTemperatureNonLinearityOutsideStartAndEnd(startIndex, endIndex);
                        CreateWorkMatrix(startIndex, endIndex);
                        FindTurningPointsInYSmoothIfRequired();
                        CalculateDerivatives();
                        FindCandidateBaselineRegions2();
                        OptimiseBaselineRegions();
                        FilterBaselineRegions();
                        CharacteriseRegionsBetweenBaselines();
                        // Needs both region lists and _validBaselineOverallYRange, and it fills
                        // the parallel transition lists.
                        ProcessRegions();
                        // Needs the final transition list and the turning points.
                        // CheckIfHeatingCurveEndingWithDecomposition then relies on
                        // _decompositionStartIndex, which AddTransition raised.
                        AddDropsIfRequired();
                        CheckIfHeatingCurveEndingWithDecomposition();
                        // Either way the results are queued as separate analyses rather than
                        // written into this step's outputs. The numeric outputs are filled later
                        // by UpdateParametersForQueuedModels.
                        if (this.BaselinesOnly)
                        {
                            ShowBaselineFits();
                        }
                        else
                        {
                            ShowTransitions();
                        }
                    }
                }
            }
            // Runs on every path, so a skipped or failed analysis still reports its tips in output
            // slot 0.
            CreateLabel();
        }

        private void WarnIfAnalyzingZeroMass()
        {
            // warn (but analyze anyway) if sample mass is zero

            if (this.SampleSize == 0)
            {
                _tips.Add(DSCAutoTip.WarningZeroMass);
            }
        }

        /// <summary>
        /// Fewer than 100 rows counts as too few; exactly 100 passes.
        /// </summary>
        private bool TooFewPoints(int count)
        {
            return count < 100;
        }

        /// <summary>
        /// DSC Auto uses time Y data and the matrix will contain breaks in x. Multiple analyses require us not to have one X complete.
        /// For now, not supporting mult-sedment as new segment pipeline does not handle DSC Auto - use old pipeline!
        /// </summary>
        private bool FromIgnoreBreaksInData
        {
            // Reads the bool scalar from the input zone's scalar pool. When the scalar is absent
            // the result is false.
            get
            {
                bool result = false;

                ScalarPool pool = ((IHasScalars)MatrixInputData.InputZone).ScalarPool;
                if (pool.ContainsScalar(ScalarIds.FromIgnoreBreaksInData))
                {
                    result = pool[ScalarIds.FromIgnoreBreaksInData].GetBool();
                }

                return result;
            }
        }

        /// <summary>
        /// Runs only when base initialisation succeeded. A step not restored from a stream must get
        /// time and temperature added. Data flagged as coming from ignore-breaks is rejected with a
        /// StepCalculationError. The sample's IsExothermDown flag, which CreateWorkMatrix uses to
        /// flip y, is read only if everything else passed.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            bool result = base.BespokeInitializationEpilogue();
            if (result)
            {
                var resultsZone = MatrixInputData.InputZone;
                if (!_deserialized)
                {
                    if (!CheckForAndAddTimeAndTemperature(false))
                    {
                        result = false;
                    }
                }

                if (this.FromIgnoreBreaksInData)
                {
                    _model.Errors.Add(AnalysisErrorType.StepCalculationError, Resources.DSCAutoErrorIgnoreBreaksInDataNotSupported);
                    result = false;
                }

                // When the sample has no IsExothermDown scalar, or an earlier check failed,
                // _isExoDown keeps its current value.
                if (result && (resultsZone as IResultsZoneMain).File.Sample.ScalarPool.ContainsScalar(ScalarIds.IsExothermDown))
                    _isExoDown = (resultsZone as IResultsZoneMain).File.Sample.ScalarPool[ScalarIds.IsExothermDown].GetBool();
            }

            return result;
        }

        #endregion

        #region Create Label

        /// <summary>
        /// Writes the tips text into output slot 0. When the text is longer than 10 characters (the
        /// value of EnthalpyNormalized1IndexOutput, used here as a length), a line break is placed
        /// in front of it.
        /// </summary>
        private void CreateLabel()
        {
            StringBuilder sb = new StringBuilder();

            string tipsString = _tips.ToString();
            if (tipsString.Length > EnthalpyNormalized1IndexOutput)
            {
                sb.Append(Environment.NewLine);           
            }
            sb.Append(_tips.ToString());

            OutputParameters[TipsIndexOutput].Scalar.SetValue(sb.ToString());
        }
        #endregion // CreateLabel

        #region Algorithm version

        private int AlgorithmVersion { get { return 7; } }
        #endregion // Algorithm version

        #region Data Processing

        /// <summary>
        /// Finds the first and last rows where temperature still follows the reference slope in
        /// time. Rows outside that range are excluded from everything that follows. Isothermal data
        /// keep every row.
        /// </summary>
        private void DetectTemperatureNonLinearityAtStartAndEnd(out int startIndex, out int endIndex)
        {
            startIndex = 0;
            endIndex = matrix.RowCount - 1;    // prepare for failure to detect start/end

            if (!Isothermal)
            {
                // Row counts are passed explicitly because _validPointCount is not set until
                // CreateWorkMatrix. Example: with 1000 rows the reference fit covers 50 − 40 = 10%
                // of rows, 100 points, starting at row 400, so rows 400..499.
                double referenceSlope = new Statistics(matrix, TimeColumn, TemperatureColumn, PercentagePointCount(_temperatureNonLinearityEndpointsReferenceSlopeEndPercentage - _temperatureNonLinearityEndpointsReferenceSlopeStartPercentage, matrix.RowCount), PercentagePointCount(_temperatureNonLinearityEndpointsReferenceSlopeStartPercentage, matrix.RowCount)).Slope;
                startIndex = DetectTemperatureNonLinearity(0, _temperatureNonLinearityEndpointsWindowPointCount, _temperatureNonLinearityEndpointsWindowPointCount, referenceSlope);
                endIndex = DetectTemperatureNonLinearity(matrix.RowCount - 1, -_temperatureNonLinearityEndpointsWindowPointCount, -_temperatureNonLinearityEndpointsWindowPointCount, referenceSlope);
                // A cut of more than 50 rows from the end adds a cooler or heater tip, depending
                // on Cooling. A trimmed start adds no tip.
                if (matrix.RowCount - endIndex > _temperatureNonLinearityEndpointsPointCountTipThreshold)
                {
                    if (Cooling)
                        _tips.Add(DSCAutoTip.CoolerPerformanceDegradingAtEndOfStep);
                    else
                        _tips.Add(DSCAutoTip.HeaterPerformanceDegradingAtEndOfStep);
                }
            }
        }

        /// <summary>
        /// Hands the search to CheckSlopeTrendAgainstValueAndTolerance on temperature against time,
        /// with tolerance 0.05 and a give-up distance of 90% of all rows. A negative increment and
        /// window search backwards from the last row.
        /// </summary>
        private int DetectTemperatureNonLinearity(int baseIndex, int increment, int windowWidth, double referenceSlope)
        {
            int failedToFindDistance = PercentagePointCount(_temperatureNonLinearityEndpointsFailedToFindPercentage, matrix.RowCount);
            return matrix.CheckSlopeTrendAgainstValueAndTolerance(baseIndex, increment, referenceSlope, windowWidth, TimeColumn, TemperatureColumn, _temperatureNonLinearityEndpointsThreshold, failedToFindDistance, false);
        }

        /// <summary>
        /// Tests whether the heating or cooling rate inside the kept range departs from its overall
        /// straight-line rate, and only adds a tip if it does. The range itself is not changed.
        /// </summary>
        private void CheckForTemperatureNonLinearityOutsideStartAndEnd(int startIndex, int endIndex)
        {
            if (!Isothermal)
            {
                double completeSlope = new Statistics(matrix, TimeColumn, TemperatureColumn, endIndex - startIndex + 1, startIndex).Slope;
                // Window is 2% of all rows but at least 50. With 2000 rows, 2% is 40, so windows
                // are 50 rows wide.
                int windowWidth = Math.Max(PercentagePointCount(_temperatureNonLinearityMainWindowPercentage, matrix.RowCount), _temperatureNonLinearityMainMinPointCount);
                int index = startIndex;
                bool nonLinearityFound = false;
                // Windows are laid end to end without overlap. A final window that would reach
                // endIndex is not tested, and the loop stops at the first window that fails.
                while (index + windowWidth < endIndex && nonLinearityFound == false)
                {
                    double currentSlope = new Statistics(matrix, TimeColumn, TemperatureColumn, windowWidth, index).Slope;
                    // This is a fraction, not a percent. With an overall slope of 10 and a window
                    // slope of 12.5, the deviation is 0.25, which is above 0.2 and flags
                    // non-linearity.
                    double percentageDeviation = Math.Abs(currentSlope - completeSlope) / Math.Abs(completeSlope);
                    if (percentageDeviation > _temperatureNonLinearityMainThreshold)
                        nonLinearityFound = true;
                    index += windowWidth;
                }
                if (nonLinearityFound)
                    _tips.Add(DSCAutoTip.TemperatureControlNonLinearDuringTransition);
            }
        }

        /// <summary>
        /// Copies the kept rows into a new matrix and adds two columns. Column 0 becomes time
        /// scaled to 0..100, and column 1 becomes the signal scaled to 0..100.
        /// </summary>
        private void CreateWorkMatrix(int startIndex, int endIndex)
        {
            _workMatrix = new AnalysisMatrix();
            _workMatrix.CopyFrom(matrix, startIndex, endIndex);
            // The input x and y are saved into the new columns before column 0 is overwritten with
            // time. Reversing these copies would lose the input x.
            _workMatrix.ColumnCount += 2;
            _workMatrix.CopyColumnFrom(OriginalXColumn, _workMatrix[0]);
            _workMatrix.CopyColumnFrom(OriginalYColumn, _workMatrix[1]);
            _workMatrix.CopyColumnFrom(0, _workMatrix[TimeColumn]);

            // y is negated for exotherm-down data before scaling, so the 0..100 scaling below runs
            // on the flipped values.
            if (_isExoDown)
                _workMatrix.MultiplyColumnBy(1, -1);

            // Each column is shifted to start at 0 and stretched to span 100. For example, time
            // 0..1200 maps 600 to 50, and y from −3..2 maps 0 to 60. minWeight is 1, so it leaves
            // the y scale unchanged.
            double max, min;
            double minWeight = 1;
            max = _workMatrix[0].Max;
            min = _workMatrix[0].Min;
            _workMatrix.SubtractFromColumn(0, min);
            _workMatrix.MultiplyColumnBy(0, 100 / (max - min));
            max = _workMatrix[1].Max;
            min = _workMatrix[1].Min;
            _workMatrix.SubtractFromColumn(1, min);
            _workMatrix.MultiplyColumnBy(1, 100 / (max - min) / minWeight);

            // The valid range is the whole work matrix, so derivative padding and edge clamps
            // elsewhere act on its first and last rows.
            _firstValidIndex = 0;
            _lastValidIndex = _workMatrix.RowCount - 1;
            _validPointCount = _lastValidIndex - _firstValidIndex + 1;
        }

        /// <summary>
        /// Counts turning points of the scaled y, and while there are more than 20, smooths y with
        /// a least-squares window that grows each pass. The smoothed y then replaces the work y and
        /// a noisy-data tip is added.
        /// </summary>
        private void FindTurningPointsInYSmoothIfRequired()
        {
            // Turning points are found on work y (column 1) against the kept input x (column 4).
            // Their X and Y values are compared later with lines built on those same columns.
            TurningPointFinder tpf = new TurningPointFinder(_workMatrix, OriginalXColumn, 1, _turningPointSensitivity, _turningPointEitherSideCount);
            _turningPoints = tpf.TurningPoints;         

            double smoothWindowPercentage = _initialSmoothWindowPercentage;
            AnalysisMatrix savedWorkMatrix = new AnalysisMatrix();
            bool savedWorkMatrixSet = false;

            // Window sizes grow by 1.8 each pass: 1%, then 1.8%, then 3.24% and so on, until the
            // count drops to 20 or fewer.
            while (_turningPoints.Count > _turningPointsThresholdForYSmoothing)
            {
                if (!savedWorkMatrixSet)
                {
                    // save matrix with unsmoothed y values
                    savedWorkMatrix.CopyFrom(_workMatrix);
                    savedWorkMatrixSet = true;
                }

                // A Smoothing analysis model is created only to borrow its step's least-squares
                // routine; it is not queued or shown.
                AnalysisModel sModel = AnalysisManager.Instance.Create(AnalysisModels.Smoothing);
                SmoothingStep smoothingStep = sModel.Step as SmoothingStep;
                smoothingStep.Type = SmoothingType.LeastSquaresWindow;
                smoothingStep.WindowType = DerivativeAndSmoothingWindowType.Percent;
                smoothingStep.Window = smoothWindowPercentage;
                // Input is always the unsmoothed _workMatrix, so each pass smooths the untouched y
                // with a larger window rather than smoothing an already smoothed result.
                smoothingStep.DoLeastSquares(_workMatrix, savedWorkMatrix);
                // Later passes count turning points against the original X column of the smoothed
                // copy, as the first pass does.
                tpf = new TurningPointFinder(savedWorkMatrix, OriginalXColumn, 1, _turningPointSensitivity, _turningPointEitherSideCount);
                _turningPoints = tpf.TurningPoints;
                smoothWindowPercentage *= _smoothMultiplier;
            }

            // Only y is copied back; every other column of _workMatrix stays as built by
            // CreateWorkMatrix.
            if (savedWorkMatrixSet)
            {
                // copy back smoothed y values from savedWorkMatrix copy to _workMatrix
                _workMatrix.CopyColumnFrom(1, savedWorkMatrix[1]);

                // provide user tip that dense/noisy data required smoothing before analysis
                _tips.Add(DSCAutoTip.NoisyData);
            }
        }

        /// <summary>
        /// Uses a Derivative analysis model's step directly, twice. The first pass differentiates y
        /// against x with a window of 4. The second pass differentiates that result with a window
        /// of 2, giving the second derivative. Both are then spread back to full work-matrix
        /// length.
        /// </summary>
        private void CalculateDerivatives()
        {
            // first derivative

            // set up input matrix with limited row range
            AnalysisMatrix derivativeInputMatrix = new AnalysisMatrix();
            // Only rows in the valid range are passed to the derivative step; the loops below map
            // its result back to work-matrix rows by offsetting with _firstValidIndex.
            derivativeInputMatrix.CopyFrom(_workMatrix, _firstValidIndex, _lastValidIndex);

            // set up output matrix with limited row range
            AnalysisMatrix derivativeOutputMatrix = new AnalysisMatrix();
            // need Y derivative - first copy so it has right number of rows
            // could copy all columns but we only use X and Y
            derivativeOutputMatrix.CopyFrom(derivativeInputMatrix);

            // calculate
            AnalysisModel dModel = AnalysisManager.Instance.Create(AnalysisModels.Derivative);
            DerivativeStep derivativeStep = dModel.Step as DerivativeStep;
            derivativeStep.Technique = DerivativeTechnique.LeastSquaresWindow;
            derivativeStep.Type = CalroVex.CommonComponents.Variables.DerivativeType.Derivative;
            derivativeStep.WindowType = DerivativeAndSmoothingWindowType.X;
            derivativeStep.Window = _firstDerivativeWindowPercentage;
            // Column 0 has been scaled to 0..100, so this X-type window value of 4 is measured on
            // the scaled time axis.
            derivativeStep.Go(derivativeInputMatrix, derivativeOutputMatrix);

            // get calculated derivative
            TAVector columnDerivative = derivativeOutputMatrix.GetColumn(1);

            // copy into final derivative with full row range (padded at start and end with Double.NaN)
            _firstDerivative = new TAVector(_workMatrix.RowCount);
            for (int i = 0; i < _workMatrix.RowCount; i++)
            {
                // Rows outside the valid range get NaN, which later comparisons treat as false.
                // With the current valid range spanning every row, every entry is copied.
                _firstDerivative[i] = (i >= _firstValidIndex && i <= _lastValidIndex) ? columnDerivative[i - _firstValidIndex] : Double.NaN;
            }

            // second derivative
            AnalysisMatrix outputMatrix = new AnalysisMatrix();
            // outputMatrix starts as a copy only to get the right shape. The second pass reads
            // derivativeOutputMatrix, whose column 1 now holds the first derivative.
            outputMatrix.CopyFrom(derivativeOutputMatrix);
            derivativeStep.Window = _secondDerivativeWindowPercentage;
            derivativeStep.Go(derivativeOutputMatrix, outputMatrix);
            TAVector columnValues = outputMatrix.GetColumn(1);
            _secondDerivative = new TAVector(_workMatrix.RowCount);
            for (int i = 0; i < _workMatrix.RowCount; i++)
            {
                _secondDerivative[i] = (i >= _firstValidIndex && i <= _lastValidIndex) ? columnValues[i - _firstValidIndex] : Double.NaN;
            }
        }

        /// <summary>
        /// Splits the work rows into candidate baselines: runs where |second derivative| stays at
        /// or below 0.05. The first 10 and last 10 rows are always added as candidates, so both
        /// data ends can anchor a baseline.
        /// </summary>
        private void FindCandidateBaselineRegions2()
        {
            int baselineRegionStart = _firstValidIndex;
            bool baselineRegionStartSet = false;
            int baselineRegionEnd;

            // Candidates are appended in row order, starting with this fixed block of rows 0..9 of
            // the valid range.
            BaselineRegion region = new BaselineRegion()
            {
                StartIndex = _firstValidIndex,
                EndIndex = _firstValidIndex + _findCandidateBaselineFirstAndLastCount - 1,
                Valid = true
            };
            SetBaselineRegionStatistics(region);
            _baselineRegions.Add(region);
            // The scan starts just after the first fixed block and stops 10 rows before the end.
            // Any run closes at least one row before the last block, so no candidates overlap.
            for (int index = _firstValidIndex + _findCandidateBaselineFirstAndLastCount; index <= _lastValidIndex - _findCandidateBaselineFirstAndLastCount; index++)
            {
                // A row beyond the threshold closes the open run at the previous row. The final
                // scanned row also forces a close, so a run still open at the end is not lost.
                if ((Math.Abs(_secondDerivative[index]) > _baselineSecondDerivativeThreshold) || (index == _lastValidIndex - _findCandidateBaselineFirstAndLastCount))
                {
                    if (baselineRegionStartSet)
                    {
                        baselineRegionEnd = index - 1;
                        baselineRegionStartSet = false;
                        // apply width test here
                        double startX = _workMatrix[baselineRegionStart, 0];
                        double endX = _workMatrix[baselineRegionEnd, 0];
                        // Widths are on the 0..100 time scale. A run from x 20.00 to 20.05 (width
                        // 0.05) is dropped, while one from 20.0 to 20.5 is kept.
                        if (endX - startX > _baselineWidthThresholdPercentagePreOptimised)
                        {
                            region = new BaselineRegion() { StartIndex = baselineRegionStart, EndIndex = baselineRegionEnd, Valid = true };
                            SetBaselineRegionStatistics(region);
                            _baselineRegions.Add(region);
                        }
                    }
                }
                else
                {
                    // A quiet row opens a run only if none is open, so the run keeps its first
                    // quiet row as its start.
                    if (!baselineRegionStartSet)
                    {
                        baselineRegionStart = index;
                        baselineRegionStartSet = true;
                    }
                }
            }
            // The last fixed block covers the final 10 rows of the valid range.
            region = new BaselineRegion() { StartIndex = _lastValidIndex - _findCandidateBaselineFirstAndLastCount + 1, EndIndex = _lastValidIndex, Valid = true };
            SetBaselineRegionStatistics(region);
            _baselineRegions.Add(region);
        }

        /// <summary>
        /// Adjusts each candidate's edges using two outward searches and then an inward tweak. A
        /// candidate that ends up wide enough is split into two halves, each with its own fit.
        /// </summary>
        private void OptimiseBaselineRegions()
        {
            // Walks from the last region to the first, so inserting a split half at regionIndex +
            // 1 only shifts regions that were already processed.
            for (int regionIndex = _baselineRegions.Count - 1; regionIndex >= 0; regionIndex--)
            {
                if (!IsArtificialSinglePointBaseline(regionIndex))
                {
                    BaselineRegion thisRegion = _baselineRegions[regionIndex];

                    Statistics regionStatistics = GetStatisticsForRegion(thisRegion);

                    // Example: a 200-row region with 2000 valid rows. 20% of 200 is 40, and 0.15%
                    // of 2000 is 3, so the end-fit window is 40 rows, capped at the region's own
                    // count.
                    int windowWidth = Math.Max(PercentagePointCount(_baselineOptimisationRegionReferenceSlopeWindowPercentage, thisRegion.Count), PercentagePointCount(_baselineWidthThresholdPercentagePostOptimised / 2));
                    if (windowWidth > thisRegion.Count)
                        windowWidth = thisRegion.Count;

                    Statistics startStatistics = new Statistics(_workMatrix, 0, 1, windowWidth, thisRegion.StartIndex);
                    Statistics endStatistics = new Statistics(_workMatrix, 0, 1, windowWidth, thisRegion.EndIndex - windowWidth + 1);

                    // With a 40-row window, 10% is 4, raised to the minimum of 5, so the slope
                    // search steps 5 rows at a time.
                    int incrementWidth = Math.Max(PercentagePointCount(_baselineOptimisationRegionInvestigationIncrementPercentage, windowWidth), _baselineOptimisationRegionInvestigationIncrementMinCount);
                    // Allowed slope band runs from 0 to twice the region slope. A slope of −0.5
                    // gives [−1.0, 0], and a slope of 0.3 gives [0, 0.6].
                    double min = (regionStatistics.Slope < 0) ? regionStatistics.Slope * _baselineOptimisationSlopeMultiplier : 0;
                    double max = (regionStatistics.Slope < 0) ? 0 : regionStatistics.Slope * _baselineOptimisationSlopeMultiplier;

                    // Slope-based outward extension. The search distance is the number of rows
                    // between the region edge and the data edge, so a region touching the edge
                    // stays where it is.
                    int optimisationViaSlopeForStart = OptimiseOneSideOfBaselineRegionViaSlopeMinAndMax(thisRegion.StartIndex, -incrementWidth, windowWidth, thisRegion.StartIndex - _firstValidIndex, min, max, false);
                    int optimisationViaSlopeForEnd = OptimiseOneSideOfBaselineRegionViaSlopeMinAndMax(thisRegion.EndIndex, incrementWidth, -windowWidth, _lastValidIndex - thisRegion.EndIndex, min, max, false);
                    // Deviation-based extension, compared against a fit of the region's first or
                    // last window rows.
                    int optimisationViaSignalDeviationFromStartForStart = OptimiseOneSideOfBaselineRegionViaSignalDeviation(thisRegion.StartIndex, -1, startStatistics);
                    int optimisationViaSignalDeviationFromEndForEnd = OptimiseOneSideOfBaselineRegionViaSignalDeviation(thisRegion.EndIndex, 1, endStatistics);

                    // combine signal deviation and slope results, taking the most conservative for each end
                    int initialStart = Math.Max(optimisationViaSlopeForStart, optimisationViaSignalDeviationFromStartForStart);
                    // Max for the start and Min for the end keep whichever method moved the edge
                    // outward least. For example, a slope result of 120 and a deviation result of
                    // 140 give a start of 140.
                    int initialEnd = Math.Min(optimisationViaSlopeForEnd, optimisationViaSignalDeviationFromEndForEnd);

                    // h tweak
                    int initialMid = (thisRegion.StartIndex + thisRegion.EndIndex) / 2;
                    // With a 40-row window, 10% is 4, raised to 10, and capped at the region
                    // count. This smaller window is what the inward tweak searches with.
                    int windowWidthTweakSlopeWindowMin = Math.Max(PercentagePointCount(_baselineOptimisationRegionTweakSlopeWindowPercentage, windowWidth), _baselineOptimisationRegionTweakSlopeWindowMinCount);
                    if (windowWidthTweakSlopeWindowMin > thisRegion.Count)
                        windowWidthTweakSlopeWindowMin = thisRegion.Count;
                    // Searches inward from the start toward the middle and stops at the first
                    // window that passes the band.
                    int h1 = OptimiseOneSideOfBaselineRegionViaSlopeMinAndMax(initialStart, 1, windowWidthTweakSlopeWindowMin, initialMid - initialStart, min, max, true);
                    // When the tweak moved, the start is shifted to roughly the centre of the
                    // passing window. A 10-row window adds 10 / 2 − 1 = 4 rows.
                    if (h1 != initialStart)
                        h1 += windowWidthTweakSlopeWindowMin / 2 - 1;
                    int h2 = OptimiseOneSideOfBaselineRegionViaSlopeMinAndMax(initialEnd, -1, -windowWidthTweakSlopeWindowMin, initialEnd - initialMid, min, max, true);
                    if (h2 != initialEnd)
                        h2 -= windowWidthTweakSlopeWindowMin / 2 - 1;

                    // An x span of at least 0.6 on the 0..100 scale splits the region at its
                    // middle row into two baselines; narrower regions just take the tweaked edges.
                    if (_workMatrix[h2, 0] - _workMatrix[h1, 0] >= _baselineWidthThresholdPercentagePostOptimised * 2)
                    {
                        thisRegion.StartIndex = h1;
                        thisRegion.EndIndex = (h1 + h2) / 2;
                        thisRegion.Valid = true;
                        SetBaselineRegionStatistics(thisRegion);

                        // The second half runs from the middle row + 1 to h2, so the two halves
                        // share no row.
                        BaselineRegion newRegion = new BaselineRegion() { StartIndex = (h1 + h2) / 2 + 1, EndIndex = h2 };
                        newRegion.Valid = true;
                        SetBaselineRegionStatistics(newRegion);
                                               
                        // Inserted straight after its source, so _baselineRegions stays in row
                        // order.
                        _baselineRegions.Insert(regionIndex + 1, newRegion);
                    }
                    else
                    {
                        thisRegion.StartIndex = h1;
                        thisRegion.EndIndex = h2;
                        thisRegion.Valid = true;
                        SetBaselineRegionStatistics(thisRegion);

                    }
                }
            }
        }

        /// <summary>
        /// A zero distance to the data edge returns the start index without calling the matrix
        /// search. Otherwise CheckSlopeTrendAgainstMinAndMax is run on x column 0 and y column 1,
        /// with the signs of toAdd and windowWidth choosing the direction.
        /// </summary>
        private int OptimiseOneSideOfBaselineRegionViaSlopeMinAndMax(int initialIndex, int toAdd, int windowWidth, int failedToFindDistance, double min, double max, bool stopOnPass)
        {
            int result = failedToFindDistance == 0 ? initialIndex : _workMatrix.CheckSlopeTrendAgainstMinAndMax(initialIndex, toAdd, min, max, windowWidth, 0, 1, failedToFindDistance, stopOnPass);
            return result;
        }

        /// <summary>
        /// Walks outward one row at a time while the signal stays within 0.3% of the fitted end
        /// line. It stops after 3 deviating rows in a row, or at the data edge.
        /// </summary>
        private int OptimiseOneSideOfBaselineRegionViaSignalDeviation(int initialIndex, int toAdd, Statistics statisticsToMatch)
        {
            // When the first step would leave the valid range, the edge stays put.
            int index = initialIndex + toAdd;
            if (index < _firstValidIndex || index > _lastValidIndex)
                return initialIndex;
            double xInitial = _workMatrix[index, 0];
            int deviateCount = 0;
            do
            {
                double x = _workMatrix[index, 0];
                double signal = _workMatrix[index, 1];
                double linearBaseline = statisticsToMatch.GetYAt(x);
                // Relative error in percent. Against a line value of 40, a signal of 40.1 is 0.25%
                // and counts as consistent, while 40.2 is 0.5% and counts as deviating. Any
                // consistent row resets the streak.
                bool signalAndLinearBaselineConsistent = Math.Abs((signal - linearBaseline) / linearBaseline) * 100 < _baselineOptimisationDeviationThresholdPercentage;
                index += toAdd;

                if (!signalAndLinearBaselineConsistent)
                    deviateCount++;
                else
                    deviateCount = 0;
            }
            while (deviateCount < _baselineOptimisationDeviationCountThreshold && index >= _firstValidIndex && index <= _lastValidIndex);
            // Undoes the final step, so the result is the third deviating row of the streak, or
            // the last valid row when the edge was reached first.
            return index - toAdd;
        }

        /// <summary>
        /// Three filters run in this order, each seeing the flags set by the last. The y range is
        /// taken last so it covers only regions still valid and preferred.
        /// </summary>
        private void FilterBaselineRegions()
        {
            FilterBaselineRegionsBySlopeOnly();
            FilterBaselineRegionsByConsistencyWithMainSlope();
            FilterBaselineRegionsByRequirementForFallingMeanY();
            _validBaselineOverallYRange = CalculateValidBaselineOverallYRange();
        }

        /// <summary>
        /// Grades each candidate by its own fitted slope alone: too steep either way makes it
        /// invalid, and mildly rising makes it not preferred.
        /// </summary>
        private void FilterBaselineRegionsBySlopeOnly()
        {
            // first stage - just invalidate and mark as NotPreferred using input threshold settings
            for (int i = 0; i < _baselineRegions.Count; i++)
            {
                if (!IsArtificialSinglePointBaseline(i))
                {
                    // With rising baselines permitted, both limits become 1.5. The band is then
                    // ±1.5, and no region is made not preferred by this test.
                    double positiveThreshold = _options.PermitRisingBaselineRegions ? -_baselineNegativeSlopeThreshold : _baselinePositiveSlopeInvalidThreshold;
                    double notPreferredThreshold = _options.PermitRisingBaselineRegions ? -_baselineNegativeSlopeThreshold : _baselinePositiveSlopeNotPreferredThreshold;
                    double slope = _baselineRegions[i].Slope;
                    // Example without permission: a slope of 0.2 is not preferred, 0.35 is
                    // invalid, −1.6 is invalid, and −1.0 is kept as preferred.
                    if (slope > positiveThreshold || slope < _baselineNegativeSlopeThreshold)
                    {
                        _baselineRegions[i].Valid = false;
                    }
                    else if (slope > notPreferredThreshold)
                    {
                        _baselineRegions[i].NotPreferred = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a width²-weighted mean slope from the valid regions wider than 4 x-units. Valid
        /// regions narrower than 10 whose slope differs too much from that mean are then marked not
        /// preferred.
        /// </summary>
        private void FilterBaselineRegionsByConsistencyWithMainSlope()
        {
            // second stage - find weighted average slope to use
            double numerator = 0;
            double denominator = 0;
            int significantlyWideRegionCount = 0;
            for (int i = 0; i < _baselineRegions.Count; i++)
            {
                if (!IsArtificialSinglePointBaseline(i))
                {
                    double width = _baselineRegions[i].Width;
                    // Wide regions dominate the mean. Slopes of −0.1 at width 5 and −0.3 at width
                    // 20 give (−2.5 − 120) / (25 + 400) ≈ −0.288.
                    if (width > _baselineSignificantWidth && _baselineRegions[i].Valid)
                    {
                        numerator += _baselineRegions[i].Slope * width * width;
                        denominator += width * width;
                        significantlyWideRegionCount++;
                    }
                }
            }
            // When no region qualifies, this is 0/0 and gives NaN. Every Math.Abs comparison with
            // NaN is false, so the third stage then changes nothing.
            double weightedSlope = numerator / denominator;

            // third stage - use weightedSlope to fine tune decision re NotPreferred slopes
            for (int i = 0; i < _baselineRegions.Count; i++)
            {
                if (!IsArtificialSinglePointBaseline(i))
                {
                    if (_baselineRegions[i].Valid)
                    {
                        // Both slopes must be clearly away from zero (above 0.03 in size), so the
                        // percentage below never divides by a near-zero mean slope.
                        if (Math.Abs(_baselineRegions[i].Slope) > _baselineZeroCrossoverThreshold && Math.Abs(weightedSlope) > _baselineZeroCrossoverThreshold)
                        {
                            if (_baselineRegions[i].Width < 10)
                            {
                                // Against a mean of −0.288, a region slope of −0.05 gives (−0.05 +
                                // 0.288) / −0.288 × 100 ≈ −82.6%. That is beyond 75 in size, so
                                // the region becomes not preferred.
                                double percentageDeviationFromWeightedSlope = (_baselineRegions[i].Slope - weightedSlope) / weightedSlope * 100;
                                if (Math.Abs(percentageDeviationFromWeightedSlope) > _baselineSlopeTolerancePercentage)
                                {
                                    _baselineRegions[i].NotPreferred = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enthalpic recovery is directly disallowed. 
        /// This is because the algorithm detects enthalpic recovery as Tg and Tg is rising so disallowed, and does not result in the peak being detected.
        /// Could change this but a lot of fiddly code / conditions would be required. Furthermore, would have to understand any implications for doing / not doing this.
        /// </summary>
        private void FilterBaselineRegionsByRequirementForFallingMeanY()
        {
            // Only when rising enthalpies are not permitted. Otherwise every baseline keeps the
            // grade it got from the slope filters.
            if (!_options.PermitRisingEnthalpies)
            {
                // Tracks a reference region, first set by the first valid, preferred region. Valid
                // not-preferred regions met before that are left alone.
                bool isFirst = true;
                double firstMeanY = Double.NaN;
                double firstWidth = Double.NaN;
                for (int i = 0; i < _baselineRegions.Count - 1; i++) // could omit last one
                {
                    BaselineRegion thisRegion = _baselineRegions[i];
                    if (thisRegion.Valid)
                    {
                        if (isFirst && !thisRegion.NotPreferred)
                        {
                            firstMeanY = thisRegion.MeanY;
                            firstWidth = thisRegion.Width;
                            isFirst = false;
                        }
                        else
                        {
                            if (!isFirst)
                            {
                                // A region whose mean is at least 2% above the reference counts as
                                // rising. For example, with a reference of 50, any mean from 51 up
                                // counts.
                                if (thisRegion.MeanY >= firstMeanY * _baselineWrongMeanYThreshold)
                                {
                                    // A rising region that is narrower than the reference, or not
                                    // preferred, is invalidated. The reference stays as it is.
                                    if (thisRegion.Width < firstWidth || thisRegion.NotPreferred)
                                    {
                                        thisRegion.Valid = false;
                                    }
                                    else
                                    {
                                        // When heating, a wider preferred rising region becomes
                                        // the new reference. Every earlier region with a mean
                                        // below 1.02 times the new mean is then invalidated,
                                        // including the old reference. With a new mean of 52, that
                                        // limit is 53.04.
                                        if (!Cooling)
                                        {
                                            firstMeanY = thisRegion.MeanY;
                                            firstWidth = thisRegion.Width;
                                            for (int i2 = i - 1; i2 >= 0; i2--)
                                            {
                                                BaselineRegion thisRegion2 = _baselineRegions[i2];
                                                if (thisRegion2.MeanY < firstMeanY * _baselineWrongMeanYThreshold)
                                                    thisRegion2.Valid = false;
                                            }
                                        }
                                        else
                                        {
                                            // heating-vs-temperature and cooling-vs-time will generally have
                                            // rising mean y always
                                        }
                                    }
                                }
                                else
                                {
                                    // A region at or below the threshold just becomes the new
                                    // reference.
                                    firstMeanY = thisRegion.MeanY;
                                    firstWidth = thisRegion.Width;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the first and last row y of each valid, preferred region, not their fits. With
        /// no such region the result is −∞ − (+∞), which is negative infinity.
        /// </summary>
        private double CalculateValidBaselineOverallYRange()
        {
            double minY = double.PositiveInfinity;
            double maxY = double.NegativeInfinity;
            foreach (BaselineRegion br in _baselineRegions)
            {
                if (br.Valid && !br.NotPreferred)
                {
                    double y = _workMatrix[br.StartIndex, 1];
                    minY = Math.Min(minY, y);
                    maxY = Math.Max(maxY, y);
                    y = _workMatrix[br.EndIndex, 1];
                    minY = Math.Min(minY, y);
                    maxY = Math.Max(maxY, y);
                }
            }
            return maxY - minY;
        }

        /// <summary>
        /// Least-squares fit of y on x over the region's rows. Width is the x distance between its
        /// first and last rows on the 0..100 scale.
        /// </summary>
        private void SetBaselineRegionStatistics(BaselineRegion region)
        {
            Statistics s = GetStatisticsForRegion(region);
            region.Slope = s.Slope;
            region.MeanY = s.MeanY;
            // Width is recomputed here every time a region's edges change, so any code that moves
            // StartIndex or EndIndex must call this afterwards.
            region.Width = _workMatrix[region.EndIndex, 0] - _workMatrix[region.StartIndex, 0];
        }

        /// <summary>
        /// Builds both region lists: one cut only at valid, preferred baselines, and one cut also
        /// at valid, not-preferred baselines. Invalid baselines are in neither list and become part
        /// of the runs around them.
        /// </summary>
        private void CharacteriseRegionsBetweenBaselines()
        {
            List<BaselineRegion> validRegions = new List<BaselineRegion>();
            List<BaselineRegion> validAndNotPreferredRegions = new List<BaselineRegion>();
            for (int i = 0; i < _baselineRegions.Count; i++)
            {
                if (_baselineRegions[i].Valid)
                {
                    if (!_baselineRegions[i].NotPreferred)
                    {
                        validRegions.Add(_baselineRegions[i]);
                        validAndNotPreferredRegions.Add(_baselineRegions[i]);
                    }
                    else
                    {
                        validAndNotPreferredRegions.Add(_baselineRegions[i]);
                    }
                }
            }
            CharacteriseRegionsBetweenSpecifiedBaselines(validRegions, _regionsPreferred);
            CharacteriseRegionsBetweenSpecifiedBaselines(validAndNotPreferredRegions, _regionsPreferredAndNonPreferred);
        }

        /// <summary>
        /// Produces an ordered, gap-free sequence: runs before the first baseline, then each
        /// baseline followed by the runs up to the next one, then the last baseline and the runs
        /// after it. The list is cleared first, so it is rebuilt, not added to.
        /// </summary>
        private void CharacteriseRegionsBetweenSpecifiedBaselines(List<BaselineRegion> baselineRegionsToUse, List<CharacterisedRegion> regions)
        {
            regions.Clear();
            if (baselineRegionsToUse.Count > 0)
            {
                // When the first baseline starts at the first valid row, this range is empty and
                // adds nothing.
                CharacteriseRegionsBetweenPoints(_firstValidIndex, baselineRegionsToUse[0].StartIndex - 1, regions);
                for (int i = 0; i < baselineRegionsToUse.Count - 1; i++)
                {
                    BaselineRegion b0 = baselineRegionsToUse[i];
                    BaselineRegion b1 = baselineRegionsToUse[i + 1];
                    AddBaselineRegion(b0, regions);
                    CharacteriseRegionsBetweenPoints(b0.EndIndex + 1, b1.StartIndex - 1, regions);
                }
                BaselineRegion lastBaselineRegion = baselineRegionsToUse[baselineRegionsToUse.Count - 1];
                AddBaselineRegion(lastBaselineRegion, regions);
                // Rows after the last baseline run to the end of the valid range.
                CharacteriseRegionsBetweenPoints(baselineRegionsToUse[baselineRegionsToUse.Count - 1].EndIndex + 1, _lastValidIndex, regions);
            }
            else // degenerate case
            {
                // With no usable baseline, the whole valid range becomes sign-classified runs, and
                // the later baseline-index lists come out empty.
                CharacteriseRegionsBetweenPoints(_firstValidIndex, _lastValidIndex, regions);
            }
        }

        /// <summary>
        /// Turns a baseline into a run that keeps its fitted slope. Its type records the grade:
        /// Zero for preferred, ZeroButNotPreferred for not preferred, ZeroButNotValid for invalid.
        /// </summary>
        private void AddBaselineRegion(BaselineRegion thisRegion, List<CharacterisedRegion> regions)
        {
            SecondDerivativeType type = SecondDerivativeType.Zero;
            if (!thisRegion.Valid)
                type = SecondDerivativeType.ZeroButNotValid;
            else if (thisRegion.NotPreferred)
                type = SecondDerivativeType.ZeroButNotPreferred; // could do in separate pass

            regions.Add(new CharacterisedRegion(thisRegion.StartIndex, thisRegion.EndIndex, type, thisRegion.Slope, _secondDerivative));
        }

        /// <summary>
        /// Splits the rows between two baselines into runs of equal second-derivative class. Each
        /// class change closes the open run at the previous row and starts a new one.
        /// </summary>
        private void CharacteriseRegionsBetweenPoints(int startIndex, int endIndex, List<CharacterisedRegion> regions)
        {
            SecondDerivativeType phaseType = SecondDerivativeType.Zero;   // initialise for compiler
            int compareToIndex = startIndex;
            // Ranges of one row, or empty ranges, add no run.
            if (endIndex > startIndex)
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    double secondDerivative = _secondDerivative[i];

                    SecondDerivativeType phaseThisValue = SecondDerivativeType.ZeroFragment;

                    // Classification: above 0.05 is PositiveExceedingThreshold, below −0.05 is
                    // NegativeExceedingThreshold, exactly ±0.05 is Positive or Negative, and
                    // everything else is ZeroFragment.
                    if (secondDerivative > _transitionSecondDerivativeThreshold)
                        phaseThisValue = SecondDerivativeType.PositiveExceedingThreshold;
                    else if (secondDerivative < -_transitionSecondDerivativeThreshold)
                        phaseThisValue = SecondDerivativeType.NegativeExceedingThreshold;
                    else if (secondDerivative >= _baselineSecondDerivativeThreshold)
                        phaseThisValue = SecondDerivativeType.Positive;
                    else if (secondDerivative <= -_baselineSecondDerivativeThreshold)
                        phaseThisValue = SecondDerivativeType.Negative;

                    // Example over rows 500..504 with values 0.01, 0.02, 0.08, 0.09, 0.01. This
                    // gives a ZeroFragment run 500..501 and a PositiveExceedingThreshold run
                    // 502..504. At the last row the open run is closed through that row, even if
                    // its class differs.
                    if (i == startIndex)
                        phaseType = phaseThisValue;
                    else if (phaseThisValue != phaseType || i == endIndex)
                    {
                        int endIndex2 = i == endIndex ? i : i - 1;
                        double startX = _workMatrix[compareToIndex, 0];
                        double endX = _workMatrix[endIndex2, 0];
                        if (endX - startX < _baselineWidthThresholdPercentagePostOptimised && phaseType == SecondDerivativeType.Zero)
                            phaseType = SecondDerivativeType.ZeroFragment;
                        // Sign-classified runs get a NaN slope, and their cached second-derivative
                        // maximum is computed over their own rows.
                        CharacterisedRegion region = new CharacterisedRegion(compareToIndex, endIndex2, phaseType, Double.NaN, _secondDerivative);
                            regions.Add(region);
                        phaseType = phaseThisValue;
                        compareToIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Finds transitions in a fixed order. First Tgs between preferred baselines. Then Tgs on
        /// the wider list, skipping spans already used. Then peaks between preferred baselines,
        /// ruler tests before the first and after the last preferred baseline, and finally peaks
        /// that need not-preferred baselines.
        /// </summary>
        private void ProcessRegions()
        {
            // The option is a percent, so 15 becomes 0.15: a peak's largest deviation from its
            // chord must be at least 0.15 × its x width.
            _peakSignificantHeight = _options.MinimumEnthalpyHeightPercentageRelativeToWidth / 100;

            // First pass: Tg search on the preferred-only list. Transitions found here are
            // recorded immediately through AddTransition.
            _regions = _regionsPreferred;
            FindTgBetweenBaselines(ValidBaselineRegionIndices);

            // build list of the point spans of regions already used by glass transitions between preferred baselines
            List<Tuple<int, int>> transitionEndpoints = new List<Tuple<int, int>>();
            int enthalpyTransitionStartIndex = -1;
            int enthalpyTransitionEndIndex = -1;
            // Collects spans of consecutive used runs in the preferred list. For example, if runs
            // 2 and 3 are used, one span runs from the start row of run 2 to the end row of run 3.
            for (int i = 0; i < _regionsPreferred.Count; i++)
            {
                if (_regionsPreferred[i].UsedInTransition)
                {
                    if (enthalpyTransitionStartIndex == -1)
                        enthalpyTransitionStartIndex = _regionsPreferred[i].StartIndex;
                    enthalpyTransitionEndIndex = _regionsPreferred[i].EndIndex;

                    // A used run at the end of the list closes its span here, because no unused
                    // run follows to close it.
                    if (i == _regionsPreferred.Count - 1)
                        transitionEndpoints.Add(new Tuple<int, int>(enthalpyTransitionStartIndex, enthalpyTransitionEndIndex));
                }
                else
                {
                    if (enthalpyTransitionStartIndex != -1)
                        transitionEndpoints.Add(new Tuple<int, int>(enthalpyTransitionStartIndex, enthalpyTransitionEndIndex));
                    enthalpyTransitionStartIndex = -1;
                }
            }

            // mark regions overlapping these spans as used
            for (int i = 0; i < _regionsPreferredAndNonPreferred.Count; i++)
            {
                // A run in the wider list is marked when its start or end row lies inside a span
                // (bounds inclusive). This stops the second Tg pass from adding the same glass
                // transition again.
                int startIndex = _regionsPreferredAndNonPreferred[i].StartIndex;
                int endIndex = _regionsPreferredAndNonPreferred[i].EndIndex;
                foreach (Tuple<int, int> t in transitionEndpoints)
                {
                    // find any overlap
                    if ((startIndex >= t.Item1 && startIndex <= t.Item2) 
                        || (endIndex >= t.Item1 && endIndex <= t.Item2))
                    {
                        _regionsPreferredAndNonPreferred[i].UsedInTransition = true;
                    }
                }
            }

            // recalculate Tgs using this limited set
            _regions = _regionsPreferredAndNonPreferred;
            // From here on _regions is the wider list. Every region index used by the ruler tests,
            // AddTransition and the decomposition check refers to it.
            FindTgBetweenBaselines(ValidAndNotPreferredBaselineRegionIndices);

            // find transitions between preferred baselines
            FindTransitionsBetweenBaselines(ValidBaselineRegionIndices);

            // if ruler test not before not preferred, do the not preferred ones
            if (!_options.RulerTestBeforeNotPreferred)
                FindTransitionsBetweenBaselines(ValidAndNotPreferredBaselineRegionIndices);

            // ruler test
            if (ValidBaselineRegionIndices.Count > 0)
            {
                // look before first baseline
                int firstValidBaselineRegion = ValidBaselineRegionIndices[0];
                // A ruler test is only tried when some runs lie before the first preferred
                // baseline.
                if (firstValidBaselineRegion > 0)
                {
                    // Draws a line through the first and last rows of the first preferred baseline
                    // and looks backwards for where the signal crosses it.
                    int rulerTestResult = UseRulerTestToFindIntercept(firstValidBaselineRegion, false);
                    if (rulerTestResult != -1)
                    {
                        int rulerTestRegion = FindRegionFromPointIndex(rulerTestResult);
                        // The crossing must fall in an earlier run that is still unused and that
                        // holds a peak. The peak test starts at the crossing row instead of at its
                        // run's first row.
                        if (rulerTestRegion < firstValidBaselineRegion)
                        {
                            // only use regions not already in a transition
                            if (!AnyRegionsUsedSoFar(rulerTestRegion, firstValidBaselineRegion - 1))
                            {
                                if (DoesRegionContainAtLeastOnePeak(rulerTestRegion, firstValidBaselineRegion - 1, rulerTestResult, true))
                                {
                                    // The linear baseline runs from the crossing row to the first
                                    // row of the first preferred baseline.
                                    AddTransition(rulerTestRegion, firstValidBaselineRegion - 1, rulerTestResult, _regions[firstValidBaselineRegion].StartIndex, TransitionType.LinearEnthalpy);
                                }
                            }
                        }
                    }
                }

                // look after last baseline
                int lastValidBaselineRegion = ValidBaselineRegionIndices[ValidBaselineRegionIndices.Count - 1];
                // Only tried when runs follow the last preferred baseline.
                if (lastValidBaselineRegion < _regions.Count - 1)
                {
                    int rulerTestResult = UseRulerTestToFindIntercept(lastValidBaselineRegion, true);
                    // With no crossing, the baseline is extended to the last valid row, so an
                    // effect that never returns to the baseline before the data end can still be
                    // measured.
                    if (rulerTestResult == -1)
                    {
                        // we allow later region to not cross baseline and use end of data - this helps deal with decomposition cases
                        rulerTestResult = _lastValidIndex;
                    }
                    if (rulerTestResult != -1)
                    {
                        int rulerTestRegion = FindRegionFromPointIndex(rulerTestResult);
                        if (rulerTestRegion > lastValidBaselineRegion)
                        {
                            // only use regions not already in a transition
                            if (!AnyRegionsUsedSoFar(lastValidBaselineRegion + 1, rulerTestRegion))
                            {
                                if (DoesRegionContainAtLeastOnePeak(lastValidBaselineRegion + 1, rulerTestRegion, rulerTestResult, false))
                                {
                                    int start = _regions[lastValidBaselineRegion].EndIndex;
                                    int end = rulerTestResult;
                                    // Rising baselines are always rejected here, even when rising
                                    // enthalpies are permitted. The two-point slope must also lie
                                    // within ±2 scaled units.
                                    if (IsBaselineOkReRisingBaseline(start, end, true) && IsBaselineOkReSlope(start, end))
                                    {
                                        AddTransition(lastValidBaselineRegion + 1, rulerTestRegion, start, end, TransitionType.LinearEnthalpy);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // With RulerTestBeforeNotPreferred set, transitions found by the ruler tests claim
            // their runs before the not-preferred baselines are searched.
            if (_options.RulerTestBeforeNotPreferred)
                FindTransitionsBetweenBaselines(ValidAndNotPreferredBaselineRegionIndices);

            // way out checks
            if (ValidAndNotPreferredBaselineRegionIndices.Count == 0)
                _tips.Add(DSCAutoTip.NoBaselineFound);
            // No baseline means the wider list has no Zero or ZeroButNotPreferred run; no effects
            // means no transition was recorded by any pass.
            if (_transitionRegions.Count == 0)
                _tips.Add(DSCAutoTip.NoEffectsFound);
        }

        /// <summary>
        /// True when a row's temperature is within 5 temperature units of the first valid row's
        /// temperature. Isothermal data never count as close.
        /// </summary>
        private bool PointIsTooCloseToStartUpHook(int index)
        {
            bool isClose = false;
            if (!this.Isothermal)
            {
                double temperature = _workMatrix[index, 3];
                double temperatureLow = _workMatrix[_firstValidIndex, 3];
                if (Math.Abs(temperature - temperatureLow) < _enthalpyTooCloseToStartupHookThreshold)
                {
                    isClose = true;
                }
            }

            return isClose;
        }

        /// <summary>
        /// Returns the row in [startIndex, endIndex) with the largest |first derivative| of the
        /// same sign as the first derivative at startIndex. If the start has −0.2, a later −0.5
        /// wins over a +0.9. endIndex itself is not examined.
        /// </summary>
        private int PseudoEnthalpyInflectionPoint(int startIndex, int endIndex)
        {
            int indexOffsetOfMaxInflection = startIndex;
            double thisValue = _firstDerivative[startIndex];
            int thisValueSign = Math.Sign(thisValue);
            double maxInflection = Math.Abs(thisValue);
            for (int i = startIndex + 1; i < endIndex; i++)
            {
                double tryValue = _firstDerivative[i];
                double tryValueAbs = Math.Abs(tryValue);
                int tryValueSign = Math.Sign(tryValue);
                if (tryValueSign == thisValueSign && Math.Abs(tryValue) > maxInflection)
                {
                    maxInflection = tryValueAbs;
                    indexOffsetOfMaxInflection = i;
                }
            }
            return indexOffsetOfMaxInflection;
        }

        private double BaselineRegionCompatibility(int startRegion, int endRegion)
        {
            Statistics startStatistics = GetStatisticsForRegion(_baselineRegions[startRegion]);
            return startStatistics.Slope;
        }

        /// <summary>
        /// Inclusive range check on the current _regions list. An empty range (start after end)
        /// returns false.
        /// </summary>
        private bool AnyRegionsUsedSoFar(int startRegion, int endRegion)
        {
            bool result = false;

            for (int i = startRegion; i <= endRegion; i++)
            {
                if (_regions[i].UsedInTransition)
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// Index of the first run containing the row. First throws InvalidOperationException when
        /// no run covers the row.
        /// </summary>
        private int FindRegionFromPointIndex(int pointIndex)
        {
            return _regions.IndexOf(_regions.First(region => pointIndex >= region.StartIndex && pointIndex <= region.EndIndex));
        }

        /// <summary>
        /// Returns the first row, scanning away from the given run, where the signal crosses to the
        /// minority side of the line through that run's end rows, or −1 when none does. The first
        /// tenth of the scan is skipped.
        /// </summary>
        private int UseRulerTestToFindIntercept(int startRegion, bool forwards)
        {
            // compute first index where the signal crosses the line through the region endpoints, in the direction specified

            if (startRegion == 0 && !forwards && startRegion == _regions.Count - 1 && forwards)
                return -1;

            int badRegionStart = _regions[startRegion].StartIndex;
            int badRegionEnd = _regions[startRegion].EndIndex;
            Statistics badRegionStatistics = CreateTwoPointLinearBaseline(badRegionStart, badRegionEnd);
            // Forward scans run from just after the run to the last valid row; backward scans run
            // from just before it to the first valid row.
            int start = forwards ? badRegionEnd + 1 : badRegionStart - 1;
            int incrementSign = forwards ? 1 : -1;
            int end = forwards ? _lastValidIndex : _firstValidIndex;
            int count = Math.Abs(end - start) + 1;
            int[] differences = new int[count];
            int positiveCount = 0;
            int negativeCount = 0;

            for (int i = start; i != end + incrementSign; i += incrementSign)
            {
                double signalY = _workMatrix[i, 1];
                double linearY = badRegionStatistics.GetYAt(_workMatrix[i, 0]);
                // A row exactly on the line gets sign 0 and is counted with the negative rows.
                int sign = Math.Sign(signalY - linearY);
                differences[(i - start) * incrementSign] = sign;
                if (sign == 1)
                    positiveCount += 1;
                else
                    negativeCount += 1;
            }
            // The side most rows lie on. A tie counts as below.
            int dominantSign = (positiveCount > negativeCount) ? 1 : -1;

            // count / 10 (the value of EnthalpyNormalized1IndexOutput, used here as a divisor).
            // For a 500-row scan with 400 rows above the line, the first 50 rows are skipped and
            // the first later row below the line is returned.
            int faultPoint = count / EnthalpyNormalized1IndexOutput;
            int result = -1;
            // A row lying exactly on the line never matches here, since −dominantSign is ±1.
            for (int i = start + faultPoint * incrementSign; i != end + incrementSign && result == -1; i += incrementSign)
            {
                double signalY = _workMatrix[i, 1];
                double linearY = badRegionStatistics.GetYAt(_workMatrix[i, 0]);
                int sign = Math.Sign(signalY - linearY);
                if (sign == -dominantSign)
                    result = i;
            }

            return result;
        }

        /// <summary>
        /// Same search as FindTransitionsBetweenBaselines, but only glass transitions are recorded;
        /// gaps without a Tg are left for the later passes.
        /// </summary>
        private void FindTgBetweenBaselines(List<int> baselineIndices)
        {
            FindTransitionsBetweenBaselines(baselineIndices, tgOnly: true);
        }

        /// <summary>
        /// Treats the runs between each pair of neighbouring baselines in the list as one gap and
        /// tests it for a transition.
        /// </summary>
        private void FindTransitionsBetweenBaselines(List<int> baselineIndices, bool tgOnly = false)
        {
            for (int i = 0; i < baselineIndices.Count - 1; i++)
            {
                int startRegion = baselineIndices[i] + 1;
                int endRegion = baselineIndices[i + 1] - 1;
                // The end of a possible second Tg half, three baselines on. With baselines at runs
                // 0, 3, 6 and 9: for i = 0 the gap is runs 1..2 and the far end is run 8. For i ≥
                // 1 fewer than three baselines remain, so it is −1.
                int newEndRegion = (i < baselineIndices.Count - 3) ? baselineIndices[i + 3] - 1 : -1;
                // Neighbouring baselines with no run between them are skipped.
                if (endRegion >= startRegion)
                {
                    FindTransitionsBetweenRegions(startRegion, endRegion, newEndRegion, tgOnly);
                }
            }
        }

        /// <summary>
        /// Rejects a baseline whose end y is above its start y when rising enthalpies are not
        /// permitted, or when the caller forces the check. Otherwise any direction passes.
        /// </summary>
        private bool IsBaselineOkReRisingBaseline(int startIndex, int endIndex, bool alwaysProhibitRisingBaseline = false)
        {
            return (!_options.PermitRisingEnthalpies || alwaysProhibitRisingBaseline) ? !IsRisingBaseline(startIndex, endIndex) : true;
        }

        /// <summary>
        /// The two-point line between the rows must have a slope within ±2 scaled units; steeper
        /// baselines are rejected.
        /// </summary>
        private bool IsBaselineOkReSlope(int startIndex, int endIndex)
        {
            Statistics statistics = CreateTwoPointLinearBaseline(startIndex, endIndex);
            return statistics.Slope >= -2 && statistics.Slope <= 2;
        }

        /// <summary>
        /// Tries, in order: a Tg; if tgOnly is false and a peak is present, a linear baseline, then
        /// a sigmoidal baseline, then the best linear endpoints, then a ruler test back from the
        /// following baseline, and finally the linear endpoints anyway.
        /// </summary>
        private void FindTransitionsBetweenRegions(int startRegion, int endRegion, int newEndRegion, bool tgOnly)
        {
            // If any run of the gap is already used, nothing is tried, so a transition found here
            // never overlaps an earlier one.
            bool anyRegionsUsedSoFar = AnyRegionsUsedSoFar(startRegion, endRegion);

            if (!anyRegionsUsedSoFar)
            {
                int startTransitionBaseline;
                int endTransitionBaseline;
                bool useNewEndRegion;
                bool hasEnthalpicRecovery;

                // glass transition
                if (DoesRegionContainTg(startRegion, endRegion, newEndRegion, out startTransitionBaseline, out endTransitionBaseline, out useNewEndRegion, out hasEnthalpicRecovery))
                {
                    // A Tg split across two gaps spans through newEndRegion. A Tg with enthalpic
                    // recovery becomes HalfWidthGlassTransition, which ShowTransitions turns into
                    // a half-width midpoint.
                    AddTransition(startRegion, useNewEndRegion ? newEndRegion : endRegion, startTransitionBaseline, endTransitionBaseline, hasEnthalpicRecovery ? TransitionType.HalfWidthGlassTransition : TransitionType.GlassTransition);
                }
                else
                {
                    if (!tgOnly)
                    {
                        // Without an endothermic or exothermic sign pattern, or a turning point,
                        // of significant height, the gap gets no enthalpy.
                        if (DoesRegionContainAtLeastOnePeak(startRegion, endRegion))
                        {
                            // attempt to find mid-height baseline based transition
                            bool allowSigmoidalSearch = true;
                            bool found = false;
                            // Searches endpoints inside the baseline runs on either side of the
                            // gap. It returns true only when both end angles are small enough, but
                            // fills the best endpoints either way.
                            if (AdjustLinearEndpoints(startRegion - 1, endRegion + 1, out startTransitionBaseline, out endTransitionBaseline))
                            {
                                // we have found a linear option
                                if (IsBaselineOkReRisingBaseline(startTransitionBaseline, endTransitionBaseline) && IsBaselineOkReSlope(startTransitionBaseline, endTransitionBaseline))
                                {
                                    AddTransition(startRegion, endRegion, startTransitionBaseline, endTransitionBaseline, TransitionType.LinearEnthalpy);
                                    found = true;
                                }
                                else
                                {
                                    // Acceptable angles with a rising or too steep baseline only
                                    // block the plain linear fallback two blocks down. The
                                    // sigmoidal test below still runs.
                                    allowSigmoidalSearch = false;
                                }
                            }
                            if (!found)
                            {
                                int sigmoidalStartBaseline;
                                int sigmoidalEndBaseline;
                                int sigmoidalTangentWidth;
                                // Uses the end of the preceding baseline and the start of the
                                // following one. Only the rising test is applied to it, not the
                                // slope test.
                                if (IsSigmoidalBaseline(startRegion - 1, endRegion + 1, out sigmoidalStartBaseline, out sigmoidalEndBaseline, out sigmoidalTangentWidth))
                                {
                                    if (IsBaselineOkReRisingBaseline(sigmoidalStartBaseline, sigmoidalEndBaseline))
                                    {
                                        AddTransition(startRegion, endRegion, sigmoidalStartBaseline, sigmoidalEndBaseline, TransitionType.SigmoidalEnthalpy, sigmoidalTangentWidth);
                                        found = true;
                                    }
                                }
                            }
                            // Reached when the linear endpoints failed the angle test and the
                            // sigmoidal test also failed. The best-scoring linear endpoints are
                            // used anyway.
                            if (!found && allowSigmoidalSearch)
                            {
                                AddTransition(startRegion, endRegion, startTransitionBaseline, endTransitionBaseline, TransitionType.LinearEnthalpy);
                                found = true;
                            }
                            // select baseline based transition failed to locate new transition; check using ruler test why
                            if (!found)
                            {
                                // the linear baseline was rejected; try the ruler test back from the following baseline
                                int endRegion2 = endRegion + 1;
                                // Draws the line through the following baseline's end rows and
                                // scans backwards for the crossing.
                                int rulerTestResult = UseRulerTestToFindIntercept(endRegion2, false);
                                if (rulerTestResult != -1)
                                {
                                    int rulerTestRegion = FindRegionFromPointIndex(rulerTestResult);
                                    // The crossing must lie in the preceding baseline run or
                                    // earlier, and every run from there to the following baseline
                                    // must still be unused.
                                    if (rulerTestRegion <= startRegion - 1)
                                    {
                                        if (!AnyRegionsUsedSoFar(rulerTestRegion, endRegion2))
                                        {
                                            int start = rulerTestResult;
                                            int end = _regions[endRegion2].StartIndex;
                                            if (IsBaselineOkReRisingBaseline(start, end) && IsBaselineOkReSlope(start, end))
                                            {
                                                // AddTransition can refuse when the inflection is
                                                // too close to the start-up hook. In that case found
                                                // stays false and the last fallback runs.
                                                if (AddTransition(rulerTestRegion, endRegion2, start, end, TransitionType.LinearEnthalpy))
                                                    found = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // ruler test failed too; fall back to the linear endpoints
                            if (!found)
                            {
                                // Last resort: the linear endpoints are added even though they
                                // failed the rising or slope test. AddTransition can still refuse
                                // them near the start-up hook.
                                AddTransition(startRegion, endRegion, startTransitionBaseline, endTransitionBaseline, TransitionType.LinearEnthalpy);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records a transition unless it is an enthalpy whose steepest point lies within 5 degrees
        /// of the first valid temperature. Returns false in that case, and nothing is recorded or
        /// marked.
        /// </summary>
        private bool AddTransition(int startRegion, int endregion, int startIndex, int endIndex, TransitionType type, int sigmoidalManualTangentWidth = -1)
        {
            bool result = true;

            // Glass transitions skip the start-up-hook test and the endpoint tips.
            if (type == TransitionType.LinearEnthalpy || type == TransitionType.SigmoidalEnthalpy)
            {
                // reject enthalpies whose inflection point is too close to the start-up hook
                int inflectionPoint = PseudoEnthalpyInflectionPoint(startIndex, endIndex);
                // The steepest row between the baseline endpoints stands in for the peak position
                // in this test.
                if (PointIsTooCloseToStartUpHook(inflectionPoint))
                {
                    result = false;
                }
                else
                {
                    var baselineTemperatureLowRequired = _workMatrix[startIndex, 3];
                    var baselineTemperatureHighRequired = _workMatrix[endIndex, 3];
                    var firstValidTemperature = _workMatrix[_firstValidIndex, 3];
                    var lastValidTemperature = _workMatrix[_lastValidIndex, 3];

                    // Endpoints within 5 degrees of the first or last valid temperature add a
                    // heating or cooling tip but do not block the transition.
                    if (Math.Abs(baselineTemperatureLowRequired - firstValidTemperature) < _warnCloseToDataStartOrEndTemperatureThreshold)
                    {
                        _tips.Add(Cooling ? DSCAutoTip.BaselineEndpointCloseToDataStartCooling : DSCAutoTip.BaselineEndpointCloseToDataStartHeating);
                    }
                    if (Math.Abs(baselineTemperatureHighRequired - lastValidTemperature) < _warnCloseToDataStartOrEndTemperatureThreshold)
                    {
                        _tips.Add(Cooling ? DSCAutoTip.BaselineEndpointCloseToDataEndCooling : DSCAutoTip.BaselineEndpointCloseToDataEndHeating);
                    }
                }
            }

            if (result)
            {
                int index = 0;
                // Finds the first entry whose start row is not smaller. With existing starts 100
                // and 400, a new start of 250 goes in at index 1, keeping the list sorted by start
                // row.
                while (index < _transitionRegions.Count && startIndex > _transitionRegions[index].Start)
                    index++;
                // All three parallel lists are inserted at the same index so they stay aligned.
                _transitionRegions.Insert(index, new PointRange(startIndex, endIndex - startIndex + 1));
                _transitionTypes.Insert(index, type);
                _transitionSigmoidalManualTangentWidths.Insert(index, sigmoidalManualTangentWidth);
                // Marks every run in the span as used, in the list _regions points to now.
                for (int i = startRegion; i <= endregion; i++)
                {
                    _regions[i].UsedInTransition = true;
                }
                // Keeps the largest transition end row, so the decomposition window only begins
                // after every recorded effect.
                if (endIndex > _decompositionStartIndex)
                    _decompositionStartIndex = endIndex;
            }

            return result;
        }

        /// <summary>
        /// Works out drop-line rows inside each enthalpy transition that has more than one turning
        /// point. Each drop list ends up at the same index as its transition.
        /// </summary>
        private void AddDropsIfRequired()
        {
            for (int transitionIndex = 0; transitionIndex < _transitionRegions.Count; transitionIndex++)
            {
                // An entry is added for every transition, even when drops are off or the
                // transition is a glass transition, so index i in _transitionDrops always matches
                // index i in _transitionRegions.
                _transitionDrops.Add(new List<int>());

                if (_options.AddDrops)
                {
                    TransitionType type = _transitionTypes[transitionIndex];
                    // Glass transitions never get drops.
                    if (type != TransitionType.GlassTransition && type != TransitionType.HalfWidthGlassTransition)
                    {
                        PointRange transition = _transitionRegions[transitionIndex];
                        // Turning points whose row lies inside the transition, bounds inclusive.
                        var turningPointsWithinTransition = _turningPoints.Where(turningPoint => turningPoint.Index >= transition.Start && turningPoint.Index <= transition.End);
                        if (turningPointsWithinTransition.Count() > 1)
                        {
                            // The chord is built on the kept input x (column 4) and work y, the
                            // same columns the turning points were found on, so their distances to
                            // it are comparable.
                            Statistics statistics = new Statistics();
                            statistics.AddPoint(_workMatrix[transition.Start, OriginalXColumn], _workMatrix[transition.Start, 1]);
                            statistics.AddPoint(_workMatrix[transition.End, OriginalXColumn], _workMatrix[transition.End, 1]);
                            // Largest distance of any turning point from the chord. Points closer
                            // than 3% of it are ignored in both passes below.
                            double maxDifferenceFromBaseline = 0;
                            foreach (TurningPoint turningPoint in turningPointsWithinTransition)
                            {
                                double difference = GetTurningPointDifference(turningPoint, statistics);
                                if (Math.Abs(difference) > maxDifferenceFromBaseline)
                                    maxDifferenceFromBaseline = Math.Abs(difference);
                            }
                            // If every significant point lies on one side, a drop goes at each
                            // significant point of the other kind. Points above the chord place
                            // drops at turning points whose IsPeak is false, and points below
                            // place drops where IsPeak is true.
                            bool noneUp = true;
                            bool noneDown = true;
                            foreach (TurningPoint turningPoint in turningPointsWithinTransition)
                            {
                                double difference = GetTurningPointDifference(turningPoint, statistics);
                                if (Math.Abs(difference) > maxDifferenceFromBaseline * _turningPointThreshold)
                                {
                                    if (difference > 0)
                                        noneUp = false;
                                    else
                                        noneDown = false;
                                }
                            }
                            // Mixed sides are only handled for linear enthalpies. Sigmoidal ones
                            // with mixed sides get no drops.
                            if (noneDown || noneUp)
                            {
                                foreach (TurningPoint turningPoint in turningPointsWithinTransition)
                                {
                                    double difference = GetTurningPointDifference(turningPoint, statistics);
                                    if (Math.Abs(difference) > maxDifferenceFromBaseline * _turningPointThreshold)
                                    {
                                        if ((noneDown && !turningPoint.IsPeak) || (noneUp && turningPoint.IsPeak))
                                        {
                                            _transitionDrops[transitionIndex].Add(turningPoint.Index);
                                        }
                                    }
                                }
                            }
                            else if (_transitionTypes[transitionIndex] == TransitionType.LinearEnthalpy)
                            {
                                // For each neighbouring pair of turning points on opposite sides
                                // of the chord, one drop goes at the row where the data crosses
                                // it.
                                for (int i2 = 0; i2 < turningPointsWithinTransition.Count() - 1; i2++)
                                {
                                    TurningPoint tp1 = turningPointsWithinTransition.ToList()[i2];
                                    bool tp1Up = GetTurningPointDifference(tp1, statistics) > 0;
                                    TurningPoint tp2 = turningPointsWithinTransition.ToList()[i2 + 1];
                                    bool tp2Up = GetTurningPointDifference(tp2, statistics) > 0;
                                    if ((tp1Up && !tp2Up) || (!tp1Up && tp2Up))
                                    {
                                        double closestDifference = Double.NaN;
                                        bool done = false;
                                        // Scans from the first turning point toward the second and
                                        // stops at the first row on the other side of the chord.
                                        for (int index = tp1.Index; index <= tp2.Index && !done; index++)
                                        {
                                            double indexX = _workMatrix[index, 4];
                                            double indexY = _workMatrix[index, 1];
                                            double difference = indexY - statistics.GetYAt(indexX);
                                            bool diffUp = difference > 0;
                                            if ((tp1Up && !diffUp) || (!tp1Up && diffUp))
                                            {
                                                // Picks whichever of the crossing row and the row
                                                // before it lies closer to the chord. If the very
                                                // first row scanned has already crossed, that row is
                                                // used.
                                                if (Double.IsNaN(closestDifference))
                                                    _transitionDrops[transitionIndex].Add(index);
                                                else
                                                    _transitionDrops[transitionIndex].Add(Math.Abs(difference) < Math.Abs(closestDifference) ? index : index - 1);
                                                done = true;
                                            }
                                            closestDifference = difference;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests a gap for a glass transition, trying enthalpic recovery first when heating, then
        /// the plain pattern, then a pattern split over two gaps. A match that moves y by less than
        /// the minimum displacement percentage is rejected.
        /// </summary>
        private bool DoesRegionContainTg(int startRegion, int endRegion, int newEndRegion, out int startIndex, out int endIndex, out bool useNewEndRegion, out bool hasEnthalpicRecovery)
        {
            bool result = false;

            hasEnthalpicRecovery = false;
            useNewEndRegion = false;

            // Candidate baseline points sit at the inner quarter of the neighbouring baselines.
            // For a preceding baseline over rows 100..200 (mid 150), startIndex is 175 and
            // beforeStartIndex is 125. A following baseline over 400..480 gives endIndex 420 and
            // afterEndIndex 460.
            startIndex = (_regions[startRegion - 1].MidIndex + _regions[startRegion - 1].EndIndex) / 2;
            int beforeStartIndex = (_regions[startRegion - 1].StartIndex + _regions[startRegion - 1].MidIndex) / 2;
            endIndex = (_regions[endRegion + 1].StartIndex + _regions[endRegion + 1].MidIndex) / 2;
            int afterEndIndex = (_regions[endRegion + 1].MidIndex + _regions[endRegion + 1].EndIndex) / 2;

            if (_options.SearchForTg)
            {
                if (!Cooling)
                {
                    // The recovery pattern is down, up, down. It only counts when the height ratio
                    // below exceeds 1.5, which sets hasEnthalpicRecovery; otherwise the plain
                    // pattern is tried.
                    result = DoesRegionContainProfile(startRegion, endRegion, GlassTransitionProfileEnthalpicRecovery);
                    if (result)
                    {
                        // Start-edge height over end-edge height, both measured from the lowest y
                        // between the baselines.
                        double relativeHeightsLowToHigh = RatioOfTransitionHeightLowToHigh(startRegion - 1, endRegion + 1);
                        if (relativeHeightsLowToHigh > _enthalpicRecoveryTgRelativeHeightsThreshold)
                        {
                            hasEnthalpicRecovery = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                if (!result)
                {
                    result = DoesRegionContainProfile(startRegion, endRegion, GlassTransitionProfile);
                }
                // Only when a baseline three positions on exists: the first half must sit in this
                // gap.
                if (!result && newEndRegion != -1)
                {
                    if (DoesRegionContainProfile(startRegion, endRegion, GlassTransitionProfileFirstHalf))
                    {
                        // The second half is searched from endRegion + 3 to newEndRegion. The
                        // right-side points then move to the baseline after newEndRegion.
                        if (DoesRegionContainProfile(endRegion + 3, newEndRegion, GlassTransitionProfileSecondHalf))
                        {
                            useNewEndRegion = true;
                            endIndex = (_regions[newEndRegion + 1].StartIndex + _regions[newEndRegion + 1].MidIndex) / 2;
                            afterEndIndex = (_regions[newEndRegion + 1].MidIndex + _regions[newEndRegion + 1].EndIndex) / 2;
                            result = true;
                        }
                    }
                }
                // Fits lines to the quarter windows on both sides and compares them at the middle
                // row between the inner points.
                if (result)
                {
                    // get rid of possible Tg interpretations whereby Tg is too small a displacement
                    Statistics beforeStatistics = GetStatisticsForRegion(new DataRegion() { StartIndex = beforeStartIndex, EndIndex = startIndex });
                    Statistics afterStatistics = GetStatisticsForRegion(new DataRegion() { StartIndex = endIndex, EndIndex = afterEndIndex });
                    // With startIndex 175 and endIndex 420 the test row is 297. The before-line
                    // minus the after-line is measured at that row's x.
                    int tgTestRegionIndex = (startIndex + endIndex) / 2;
                    double x = _workMatrix[tgTestRegionIndex, 0];
                    double y = beforeStatistics.GetYAt(x) - afterStatistics.GetYAt(x);
                    // Percent of the baseline y range. A gap of 5 with a range of 50 gives 10%,
                    // which passes a 5% minimum. A negative gap never passes a minimum of zero or
                    // more.
                    double displacementPercentage = y / _validBaselineOverallYRange * 100;
                    if (displacementPercentage < _options.MinimumTgDisplacementPercentage)
                        result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// True when any turning point falls between the first row of startRegion and the last row
        /// of endRegion. overrideIndex replaces the first row when isStart is true, or the last row
        /// when it is false.
        /// </summary>
        private bool DoesRegionContainTurningPoint(int startRegion, int endRegion, int overrideIndex = -1, bool isStart = true)
        {
            // −1 means no override; both ends then come from the run bounds.
            int startIndex = (overrideIndex != -1 && isStart) ? overrideIndex : _regions[startRegion].StartIndex;
            int endIndex = (overrideIndex != -1 && !isStart) ? overrideIndex : _regions[endRegion].EndIndex;
            return _turningPoints.Any(turningPoint => turningPoint.Index >= startIndex && turningPoint.Index <= endIndex);
        }

        /// <summary>
        /// Walks the runs in order, matching profile entries by type. A threshold run of the wrong
        /// sign fails the match when errorOnExtraEffects is set. The result is true only when the
        /// whole profile was seen and nothing failed.
        /// </summary>
        private bool DoesRegionContainProfile(int startRegion, int endRegion, List<SecondDerivativeType> profile, bool errorOnExtraEffects = true, bool ignoreInsignificantThresholdEffects = true)
        {
            bool profileMatch = true;
            int profileMatchRegionIndex = 0;
            bool profileStagePossiblyConcluded = false;
            List<int> ignoreRegions = new List<int>();
            // Runs whose peak |second derivative| is below 10% of the gap's largest and also below
            // 0.15 are skipped entirely.
            if (ignoreInsignificantThresholdEffects)
            {
                double regionSecondDerivativeMax = 0;
                for (int i = startRegion; i <= endRegion; i++)
                {
                    if (_regions[i].SecondDerivativeAbsoluteMaxAttained > regionSecondDerivativeMax)
                        regionSecondDerivativeMax = _regions[i].SecondDerivativeAbsoluteMaxAttained;
                }
                for (int i = startRegion; i <= endRegion; i++)
                {
                    // Example: with a gap maximum of 2.0, a run peaking at 0.12 is ignored, while
                    // one peaking at 0.18 is kept because it is not below 0.15.
                    if (_regions[i].SecondDerivativeAbsoluteMaxAttained < regionSecondDerivativeMax * _insignificantEffectThreshold && _regions[i].SecondDerivativeAbsoluteMaxAttained < 0.15)
                        ignoreRegions.Add(i);
                }
            }
            // Sign of the most recent threshold run: 0 before any, then ±1. Repeated runs of the
            // same sign never fail the match.
            int extremaSign = 0;
            for (int i = startRegion; i <= endRegion; i++)
            {
                if (!ignoreRegions.Contains(i))
                {
                    SecondDerivativeType type = _regions[i].Type;

                    // Only the two ...ExceedingThreshold types get a sign; baseline and near-zero
                    // runs are neutral.
                    int thisSign = 0;
                    bool regionIsAboveOrBelowZero = false;
                    if (type == SecondDerivativeType.NegativeExceedingThreshold)
                    {
                        thisSign = -1;
                        regionIsAboveOrBelowZero = true;
                    }
                    else if (type == SecondDerivativeType.PositiveExceedingThreshold)
                    {
                        thisSign = 1;
                        regionIsAboveOrBelowZero = true;
                    }
                    // After the full profile, any further threshold run of a different sign fails
                    // the match. With profile N,P, the types N, ZeroFragment, N, P, P match, but
                    // N, P, N fails.
                    if (profileStagePossiblyConcluded)
                    {
                        if (regionIsAboveOrBelowZero && thisSign != extremaSign && errorOnExtraEffects && !ignoreRegions.Contains(i))
                            profileMatch = false;
                    }
                    else if (type == profile[profileMatchRegionIndex])
                    {
                        // Moving past the last entry marks the profile complete; later runs are
                        // only checked for extra effects.
                        profileMatchRegionIndex++;
                        if (profileMatchRegionIndex == profile.Count)
                            profileStagePossiblyConcluded = true;
                    }
                    else if (regionIsAboveOrBelowZero && thisSign != extremaSign && errorOnExtraEffects && !ignoreRegions.Contains(i))
                        profileMatch = false;
                    // Neutral runs keep the previous sign, so a zero run between two negative runs
                    // does not count as a change.
                    if (thisSign != 0)
                        extremaSign = thisSign;
                }
            }
            // Both must hold: no failure and the full profile seen.
            return profileMatch & profileStagePossiblyConcluded;
        }

        /// <summary>
        /// With the SearchForEnthalpy option off, no gap contains a peak. Otherwise an endothermic
        /// or exothermic sign pattern, or any turning point, counts as a peak, but only if its
        /// height is significant.
        /// </summary>
        private bool DoesRegionContainAtLeastOnePeak(int startRegion, int endRegion, int overrideIndex = -1, bool isStart = true)
        {
            bool result = false;

            if (_options.SearchForEnthalpy)
            {
                // Peak patterns ignore extra effects and do not drop small runs, unlike the Tg
                // tests.
                result = DoesRegionContainProfile(startRegion, endRegion, EndoPeakProfile, errorOnExtraEffects: false, ignoreInsignificantThresholdEffects: false);
                if (!result)
                {
                    result = DoesRegionContainProfile(startRegion, endRegion, ExoPeakProfile, errorOnExtraEffects: false, ignoreInsignificantThresholdEffects: false);
                }
                if (!result)
                {
                    // if inflection in slope, then even if slope doesn't cross  y=x line then still may be OK
                    if (DoesRegionContainTurningPoint(startRegion, endRegion, overrideIndex, isStart))
                    {
                        result = true;
                    }
                }
                // The height test always uses the full run bounds, even when overrideIndex moved
                // the start of the turning-point search.
                if (result)
                {
                    // last stage check to ensure significant height
                    int startIndex = _regions[startRegion].StartIndex;
                    int endIndex = _regions[endRegion].EndIndex;

                    // Largest deviation from the chord divided by the chord's x width. A deviation
                    // of 2 over a width of 10 gives 0.2, which passes a 0.15 requirement.
                    double maxDeviation = GetMaxDeviationFromBaseline(startIndex, endIndex, out double width, out _, out _, out _);
                    if (maxDeviation / width < _peakSignificantHeight)
                        result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Scores every start and end pair from an 11 × 11 grid over the two baseline runs and
        /// keeps the lowest score. It returns false when the winner's start angle is above 15° or
        /// its end angle above 10°.
        /// </summary>
        private bool AdjustLinearEndpoints(int startRegion, int endRegion, out int startBaselineEndPoint, out int endBaselineEndPoint)
        {
            // First implementation is very simplistic. It just tries all points before and after the regions.

            int startRegionBaselineStartIndex = _regions[startRegion].StartIndex;
            int startRegionBaselineEndIndex = _regions[startRegion].EndIndex;
            int endRegionBaselineStartIndex = _regions[endRegion].StartIndex;
            int endRegionBaselineEndIndex = _regions[endRegion].EndIndex;
            int bestStartIndex = startRegionBaselineStartIndex;
            int bestEndIndex = endRegionBaselineEndIndex;
            double bestSlopeMatch = Double.PositiveInfinity;
            double bestStartAngle = Double.PositiveInfinity;
            double bestEndAngle = Double.PositiveInfinity;

            // Fractions 0, 1/11 … 10/11 of each run, so the run's last row is never a candidate.
            int testPoints = 11;    // actually a stage more refined than this

            for (int i = 0; i < testPoints; i++)
            {
                // For a run over rows 100..210 the start candidates are 100, 110, …, 200.
                int startPointIndex = (int)(startRegionBaselineStartIndex + i / (double)testPoints * (startRegionBaselineEndIndex - startRegionBaselineStartIndex));
                for (int j = 0; j < testPoints; j++)
                {
                    int endPointIndex = (int)(endRegionBaselineStartIndex + j / (double)testPoints * (endRegionBaselineEndIndex - endRegionBaselineStartIndex));
                    double dataTrackingPenalty = CheckLinearEndpointsForDataTracking(startPointIndex, startRegionBaselineStartIndex, startRegionBaselineEndIndex, endPointIndex, endRegionBaselineStartIndex, endRegionBaselineEndIndex);
                    CheckLinearEndpointSuitability(startPointIndex, endPointIndex, ref bestStartIndex, ref bestEndIndex, ref bestSlopeMatch, ref bestStartAngle, ref bestEndAngle, dataTrackingPenalty);
                }
            }

            // The outputs hold the best pair even when the result is false; the fallbacks in
            // FindTransitionsBetweenRegions use them.
            startBaselineEndPoint = bestStartIndex;
            endBaselineEndPoint = bestEndIndex;
            bool result = true;
            // If every pair scored infinity, none replaced the defaults. The angles then stay
            // infinite and this returns false with the runs' outer rows as endpoints.
            if (bestStartAngle > _linearBaselineStartAngleThreshold || bestEndAngle > _linearBaselineEndAngleThreshold)
                result = false;

            return result;
        }

        /// <summary>
        /// Adds a penalty when the chord follows the data too closely near either endpoint. Each
        /// side's 0-or-1 penalty is scaled by that run's x width.
        /// </summary>
        private double CheckLinearEndpointsForDataTracking(int startCandidate, int firstStartCandidate, int lastStartCandidate, int endCandidate, int firstEndCandidate, int lastEndCandidate)
        {
            double startRange = _workMatrix[lastStartCandidate, 0] - _workMatrix[firstStartCandidate, 0];
            double endRange = _workMatrix[lastEndCandidate, 0] - _workMatrix[firstEndCandidate, 0];

            Statistics baselineStatistics = CreateTwoPointLinearBaseline(startCandidate, endCandidate);

            // endpoint start candidate
            double startCandidatePenalty = 0;
            // A start candidate at the run's inner end has no rows between it and the gap, so it
            // costs nothing.
            if (startCandidate != lastStartCandidate)
            {
                // we use here penaliseRight = true to force the tangent to be left of the turnaround for the endpoints of the starting tangent
                startCandidatePenalty = GetLinearEndpointTrackingPenalty(startCandidate, lastStartCandidate, baselineStatistics, true) * startRange;
            }

            // endpoint end candidate
            double endCandidatePenalty = 0;
            if (endCandidate != firstEndCandidate)
            {
                // we use here penaliseRight = false to force the tangent to be right of the turnaround for the endpoints of the ending tangent
                endCandidatePenalty = GetLinearEndpointTrackingPenalty(firstEndCandidate, endCandidate, baselineStatistics, false) * endRange;
            }

            return startCandidatePenalty + endCandidatePenalty;
        }

        /// <summary>
        /// Splits the rows at the middle row and compares mean distances from the chord. With
        /// penaliseRight, the penalty is 0 only when the right half is at least twice as far away
        /// as the left; otherwise it is 1.
        /// </summary>
        private double GetLinearEndpointTrackingPenalty(int startIndex, int endIndex, Statistics baselineStatistics, bool penaliseRight)
        {
            int midIndex = (startIndex + endIndex) / 2;
            double leftSideTotalDistanceFromBaseline = 0;
            int leftSideTotalCount = 0;
            double rightSideTotalDistanceFromBaseline = 0;
            int rightSideTotalCount = 0;
            for (int i = startIndex; i <= endIndex; i++)
            {
                double distanceFromBaseline = Math.Abs(_workMatrix[i, 1] - baselineStatistics.GetYAt(_workMatrix[i, 0]));
                if (i <= midIndex)
                {
                    leftSideTotalDistanceFromBaseline += distanceFromBaseline;
                    leftSideTotalCount++;
                }
                else
                {
                    rightSideTotalDistanceFromBaseline += distanceFromBaseline;
                    rightSideTotalCount++;
                }
            }

            double leftSideAverageDistanceFromBaseline = leftSideTotalDistanceFromBaseline / leftSideTotalCount;
            double rightSideAverageDistanceFromBaseline = rightSideTotalDistanceFromBaseline / rightSideTotalCount;

            double penalty = 0;
            // Example: left mean 0.5 and right 0.8 give a penalty of 1, while a right mean of 1.2
            // gives 0. A one-row range has no right half, its mean is NaN, every comparison is
            // false, and the penalty is 0.
            if ((penaliseRight && rightSideAverageDistanceFromBaseline < 2 * leftSideAverageDistanceFromBaseline) ||
                (!penaliseRight && leftSideAverageDistanceFromBaseline < 2 * rightSideAverageDistanceFromBaseline))
            {
                penalty = 1;
            }

            return penalty;
        }

        /// <summary>
        /// Scores one endpoint pair and replaces the best when it scores strictly lower, so on ties
        /// the earlier pair wins. The score adds the end angles, a rising penalty, a mixed-side
        /// penalty and the tracking penalty.
        /// </summary>
        private void CheckLinearEndpointSuitability(int startPointIndex, int endPointIndex, ref int bestStartIndex, ref int bestEndIndex, ref double bestSlopeMatch, ref double bestStartAngle, ref double bestEndAngle, double dataTrackingPenalty)
        {
            Statistics thisStatistics = CreateTwoPointLinearBaseline(startPointIndex, endPointIndex);
            double thisSlope = thisStatistics.Slope;
            // 0.1% of the valid points, but at least 20 (the value of EnthalpyOnsetX2IndexOutput,
            // used here as a count). With 10000 points that is 10, raised to 20.
            int sigmoidalCheckCount = Math.Max((int)(_validPointCount / 100d * _sigmoidalCheckPercentage), EnthalpyOnsetX2IndexOutput);
            int windowCount1 = Math.Min(sigmoidalCheckCount, startPointIndex + 1);
            int windowCount2 = Math.Min(sigmoidalCheckCount, _validPointCount - endPointIndex);
            // The start fit ends at the start row and needs at least 5 rows. With fewer, the fit
            // is null and its angle counts as infinite.
            Statistics lineStatistics1 = (windowCount1 >= 5) ? new Statistics(_workMatrix, 0, 1, windowCount1, startPointIndex - windowCount1 + 1) : null;
            // The end fit starts at the end row and needs the end to lie at least 5 rows before
            // the data end.
            Statistics lineStatistics2 = ((endPointIndex <= _validPointCount - 5)) ? new Statistics(_workMatrix, 0, 1, windowCount2, endPointIndex) : null;
            // Angles in degrees between each side fit and the chord. A fit slope of 0 against a
            // chord of 0.5 gives about 26.6°, which is over the 15° start limit.
            double angle1 = GetSubtendedAngle(lineStatistics1, thisStatistics);
            double angle2 = GetSubtendedAngle(lineStatistics2, thisStatistics);
            double slopeMatch = angle1 + angle2;     // could also be Norm(angle1, angle2) or angle1 * angle2

            // When rising enthalpies are not permitted, a chord rising faster than 0.1 adds 1000,
            // so it only wins if nothing else is finite.
            if (thisSlope > _baselinePositiveSlopeNotPreferredThreshold && !_options.PermitRisingEnthalpies)
                slopeMatch += 1000;

            double baselineMaxDeviation = GetMaxDeviationFromBaseline(startPointIndex, endPointIndex, out double width, out int aboveCount, out int belowCount, out bool maxIsAboveBaseline);
            // Share of rows on the side opposite the largest deviation. 10% gives 50 × 0.1 = 5,
            // which is added; 3% gives 1.5, which is below 2 and ignored.
            double proportionPointsToMax = maxIsAboveBaseline ? belowCount / (double)(aboveCount + belowCount) : aboveCount / (double)(aboveCount + belowCount);
            double magnitude = proportionPointsToMax * _linearBaselineBadPointMultiplier;
            if (magnitude > 2)
            {
                slopeMatch += magnitude;
            }

            // Each side with a tracking penalty adds 2 × that side's x width to the score.
            double adjustment = dataTrackingPenalty * _linearBaselineDataTrackingPenaltyMultiplier;    // this is a bit arbitrary
            slopeMatch += adjustment;

            if (slopeMatch < bestSlopeMatch)
            {
                bestStartIndex = startPointIndex;
                bestEndIndex = endPointIndex;
                bestSlopeMatch = slopeMatch;
                bestStartAngle = angle1;
                bestEndAngle = angle2;
            }
        }

        /// <summary>
        /// Accepts a sigmoidal baseline between the end of the preceding baseline and the start of
        /// the following one when the chord height-to-width ratio is at least 0.4. It also sets the
        /// tangent width ShowTransitions uses.
        /// </summary>
        private bool IsSigmoidalBaseline(int startRegion, int endRegion, out int startPointIndex, out int endPointIndex, out int sigmoidalTangentWidth)
        {
            startPointIndex = _regions[startRegion].EndIndex;
            endPointIndex = _regions[endRegion].StartIndex;

            Statistics thisStatistics = CreateTwoPointLinearBaseline(startPointIndex, endPointIndex);
            // 0.1% of the valid points, but at least 10 (the value of
            // EnthalpyNormalized1IndexOutput, used here as a count).
            int sigmoidalCheckCount = Math.Max(EnthalpyNormalized1IndexOutput, (int)(_validPointCount / 100d * _sigmoidalCheckPercentage));
            sigmoidalTangentWidth = sigmoidalCheckCount;
            double height = GetMaxDeviationFromBaseline(startPointIndex, endPointIndex, out double width, out _, out _, out _);
            // A height of 5 over a width of 10 gives 0.5 and is accepted; 3 over 10 gives 0.3 and
            // is not.
            if (height / width < _sigmoidalWidthToHeightThresholdFraction)
                return false;

            return true;
        }

        /// <summary>
        /// For heating curves with decomposition checks on, tests whether the first derivative is
        /// mostly and strongly positive near the data end. If so it records a decomposition range
        /// and adds a tip.
        /// </summary>
        private void CheckIfHeatingCurveEndingWithDecomposition()
        {
            _isDecomposing = false;

            if (_options.CheckForDecomposition)
            {
                _decompositionEndIndex = -1;

                if (!Cooling)
                {
                    // Baseline runs of every grade present in the current _regions list. The
                    // latest one that ends before the steepest row and is much flatter marks where
                    // decomposition starts.
                    List<int> notDecomposingRegions = AllBaselineRegionIndices;
                    if (notDecomposingRegions.Count > 0)
                    {
                        int validPointCount = _validPointCount;
                        // The test window is the last 10% of valid rows, shortened so it starts
                        // after the last transition's end row.
                        int originalCheckRegionWidth = (int)(validPointCount * _decompositionNormalTestFraction);
                        int checkRegionWidth = originalCheckRegionWidth;
                        // With 2000 rows and a transition ending at 1900, the window becomes
                        // min(200, 100) = 100 rows, 1900..1999. 100 / 2000 = 0.05, which is above
                        // the 0.02 minimum, so the test runs.
                        if (_decompositionStartIndex != -1)
                        {
                            checkRegionWidth = Math.Min(checkRegionWidth, validPointCount - _decompositionStartIndex);
                        }
                        double fractionTested = (double)checkRegionWidth / validPointCount;

                        if (fractionTested > _decompositionMinimumTestFraction)
                        {
                            int positivePointCount = 0;
                            int negativePointCount = 0;
                            // minimumSlope starts at the lowest double and is replaced whenever a
                            // larger first-derivative value appears. After the loop it holds the
                            // window's largest value, and minimumSlopeIndex its first row.
                            double minimumSlope = Double.MinValue;
                            int minimumSlopeIndex = -1;
                            for (int i = validPointCount - checkRegionWidth; i < validPointCount; i++)
                            {
                                double f = _firstDerivative[i];
                                if (f > 0)
                                    positivePointCount++;
                                else
                                    negativePointCount++;
                                if (f > minimumSlope)
                                {
                                    minimumSlope = f;
                                    minimumSlopeIndex = i;
                                }
                            }
                            // Needs more than 90% of rows with a positive slope (zero or NaN count
                            // as negative) and a largest slope above 0.1. For example, 95 of 100
                            // positive with a largest slope of 0.4 qualifies.
                            bool possiblyDecomposing = (((double)positivePointCount / (double)(positivePointCount + negativePointCount) > _decompositionPositiveFractionThreshold) && minimumSlope > _decompositionSlopeThreshold);

                            if (possiblyDecomposing)
                            {
                                // find preceding glass transition
                                int glassTransitionCandidateRegion = -1;
                                // Walks the baselines from last to first. The first that ends
                                // before the steepest row with a slope below a fifth of it wins; a
                                // largest slope of 0.5 needs a baseline slope below 0.1.
                                for (int k = notDecomposingRegions.Count - 1; k >= 0 && glassTransitionCandidateRegion == -1; k--)
                                {
                                    CharacterisedRegion thisRegion = _regions[notDecomposingRegions[k]];
                                    if (thisRegion.EndIndex < minimumSlopeIndex && thisRegion.Slope < minimumSlope / 5)
                                        glassTransitionCandidateRegion = k;
                                }
                                if (glassTransitionCandidateRegion != -1)
                                {
                                    _isDecomposing = true;
                                    // Decomposition starts at the later of that baseline's middle
                                    // row and the end of the last transition, and ends at the
                                    // steepest row.
                                    _decompositionStartIndex = Math.Max(_regions[notDecomposingRegions[glassTransitionCandidateRegion]].MidIndex, _decompositionStartIndex);
                                    _decompositionEndIndex = minimumSlopeIndex;

                                    _tips.Add(DSCAutoTip.DecompositionAtEndOfHeating);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion // Data Processing

        #region Shortcut region accessors

        /// <summary>
        /// Recomputed on every access from the list _regions points to at that moment; indices of
        /// preferred (Zero) baseline runs only.
        /// </summary>
        private List<int> ValidBaselineRegionIndices
        {
            get
            {
                List<int> result = new List<int>();
                for (int i = 0; i < _regions.Count; i++)
                {
                    if (_regions[i].Type == SecondDerivativeType.Zero)
                    {
                        result.Add(i);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Preferred and not-preferred baseline runs, in list order.
        /// </summary>
        private List<int> ValidAndNotPreferredBaselineRegionIndices
        {
            get
            {
                List<int> result = new List<int>();
                for (int i = 0; i < _regions.Count; i++)
                {
                    if (_regions[i].Type == SecondDerivativeType.Zero || _regions[i].Type == SecondDerivativeType.ZeroButNotPreferred)
                    {
                        result.Add(i);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Baseline runs of every grade, including ZeroButNotValid.
        /// </summary>
        private List<int> AllBaselineRegionIndices
        {
            get
            {
                List<int> result = new List<int>();
                for (int i = 0; i < _regions.Count; i++)
                {
                    if (_regions[i].Type == SecondDerivativeType.Zero || _regions[i].Type == SecondDerivativeType.ZeroButNotPreferred || _regions[i].Type == SecondDerivativeType.ZeroButNotValid)
                    {
                        result.Add(i);
                    }
                }

                return result;
            }
        }
        #endregion // ShortcutAccessors

        #region Create results and animation

        /// <summary>
        /// Queues one glass-transition or peak-integration model per transition, plus an onset
        /// model when decomposition was found. Each model's cursors come from the kept input x of
        /// the transition rows, and each is tied to this model through AssociatedAutoAnalysis.
        /// </summary>
        private void ShowTransitions()
        {
            for (int i = 0; i < _transitionRegions.Count; i++)
            {
                int startIndex = _transitionRegions[i].Start;
                int endIndex = _transitionRegions[i].End;

                // keep x range just outside initial and final t 
                double startX = _workMatrix[startIndex, OriginalXColumn] - 0.01;
                // The cursors sit 0.01 outside the first and last rows in x.
                double endX = _workMatrix[endIndex, OriginalXColumn] + 0.01;

                double endTemperature = _workMatrix[endIndex, 3];

                TransitionType transitionType = _transitionTypes[i];

                // Glass transition or enthalpy peak integration analysis

                AnalysisModel thisModel = AnalysisManager.Instance.Create((transitionType == TransitionType.GlassTransition || transitionType == TransitionType.HalfWidthGlassTransition) ? AnalysisModels.GlassTransition : AnalysisModels.PeakIntegration);
                // The model is only set up and queued when it accepts this step's input data.
                thisModel.IsQueued = true;

                if (thisModel.Step.CopyInputDataFrom(this))
                {
                    thisModel.Step.AutoAnalysisColorIndex = i;
                    thisModel.Step.LimitParameters[0].Value = startX;
                    // The first and last cursors bound the transition; for sigmoidal baselines
                    // they are moved outward below.
                    thisModel.Step.LimitParameters[thisModel.XCursorCount - 1].Value = endX;
                    thisModel.Step.AssociatedAutoAnalysis = _model.Id;
                    thisModel.Step.ForceArrows = true;

                    if (thisModel is GlassTransitionModel)
                    {
                        GlassTransitionStep step = thisModel.Step as GlassTransitionStep; 
                        // GlassTransition uses a half-height midpoint, and
                        // HalfWidthGlassTransition (Tg with enthalpic recovery) a half-width
                        // midpoint.
                        step.MidpointType = (transitionType == TransitionType.GlassTransition) ? GlassTransitionMidpointType.HalfHeight : GlassTransitionMidpointType.HalfWidth;
                    }

                    if (thisModel is PeakIntegrationModel)
                    {
                        PeakIntegrationStep step = thisModel.Step as PeakIntegrationStep;
                        if (transitionType == TransitionType.LinearEnthalpy)
                        {
                            // A linear enthalpy uses a two-point linear baseline between the outer
                            // cursors.
                            step.BaselineType = PeakIntegrationBaseline.Linear;
                            step.LinearBaselineType = PeakIntegrationLinearBaseline.DoublePoint;
                        }
                        else
                        {
                            // Sigmoidal enthalpies use manual tangents on both sides. The outer
                            // cursors are moved out by the tangent width, clamped to the valid
                            // rows, and the inner cursors take the transition bounds.
                            step.BaselineType = PeakIntegrationBaseline.Sigmoidal;
                            step.SigmoidalLeftEndpointType = PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent;
                            step.SigmoidalRightEndpointType = PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent;
                            // Example: a tangent width of 20 with the transition starting at row
                            // 300 puts the outer start cursor at row 280, or at the first valid
                            // row if that comes first.
                            int manualTangentWidth = _transitionSigmoidalManualTangentWidths[i];
                            int startWithTangentIndex = Math.Max(startIndex - manualTangentWidth, _firstValidIndex);
                            int endWithTangentIndex = Math.Min(endIndex + manualTangentWidth, _lastValidIndex);
                            double startWithTangentX = _workMatrix[startWithTangentIndex, OriginalXColumn] - 0.01;
                            double endWithTangentX = _workMatrix[endWithTangentIndex, OriginalXColumn] + 0.01;
                            // The inner cursors (1 and XCursorCount − 2) take the values that were
                            // just set on the outer ones, before the outer ones are overwritten.
                            thisModel.Step.LimitParameters[1].Value = thisModel.Step.LimitParameters[0].Value;
                            thisModel.Step.LimitParameters[0].Value = startWithTangentX;
                            thisModel.Step.LimitParameters[thisModel.XCursorCount - 2].Value = thisModel.Step.LimitParameters[thisModel.XCursorCount - 1].Value;
                            thisModel.Step.LimitParameters[thisModel.XCursorCount - 1].Value = endWithTangentX;
                        }
                        List<int> drops = _transitionDrops[i];
                        // Drops divide the peak at their kept-input x values. Three drops give
                        // four parts, capped at PeakIntegrationStep.MaxRegions, and drops past the
                        // cap are not used.
                        if (drops.Count > 0)
                        {
                            step.DividePeak = true;
                            step.DivideType = PeakIntegrationDivideType.SpecificX;
                            step.DivideIntoCount = Math.Min(drops.Count + 1, PeakIntegrationStep.MaxRegions);
                            for (int dropCount = 0; dropCount < step.DivideIntoCount - 1; dropCount++)
                            {
                                step.SetSecondaryDivideAtValue(dropCount, _workMatrix[drops[dropCount], OriginalXColumn]);
                            }
                        }
                        else
                        {
                            step.DividePeak = false;
                        }
                    }

                    QueuedAnalyses.Add(new QueuedAnalysis(thisModel, false, false, 0));
                }
            }

            // decomposition
            if (_isDecomposing)
            {

                // The onset model uses tangent construction on both lines and spans the
                // decomposition start and end rows.
                AnalysisModel thisModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2);
                thisModel.IsQueued = true;

                if (thisModel.Step.CopyInputDataFrom(this))
                {
                    (thisModel.Step as Onset2Step).TransitionTangentType = TangentType.Tangent;
                    (thisModel.Step as Onset2Step).OnsetTangentType = TangentType.Tangent;
                    // Its colour index follows the transition models', which use 0 to count − 1.
                    thisModel.Step.AutoAnalysisColorIndex = _transitionRegions.Count;
                    thisModel.Step.LimitParameters[0].Value = _workMatrix[_decompositionStartIndex, OriginalXColumn];
                    thisModel.Step.LimitParameters[thisModel.XCursorCount - 1].Value = _workMatrix[_decompositionEndIndex, OriginalXColumn];
                    thisModel.Step.AssociatedAutoAnalysis = _model.Id;
                    thisModel.Step.ForceArrows = true;
                    QueuedAnalyses.Add(new QueuedAnalysis(thisModel, false, false, 0));

                }
            }
        }

        /// <summary>
        /// Queues one straight-line fit per baseline region: green when valid and preferred, orange
        /// when valid but not preferred, red when invalid.
        /// </summary>
        private void ShowBaselineFits()
        {
            // For cooling against temperature, x falls with row number, so the padding flips sign
            // to keep the cursors outside the region.
            double xoffset = IsCoolingVsTemperature ? -0.01 : 0.01;
            for (int i = 0; i < _baselineRegions.Count; i++)
            {
                if (!IsArtificialSinglePointBaseline(i))
                {
                    int startIndex = _baselineRegions[i].StartIndex;
                    int endIndex = _baselineRegions[i].EndIndex;
                    // A one-row region has no line to fit and is skipped.
                    if (startIndex == endIndex)
                        continue;

                    // keep x range just outside initial and final point
                    double startX = _workMatrix[startIndex, OriginalXColumn] - xoffset;
                    double endX = _workMatrix[endIndex, OriginalXColumn] + xoffset;

                    AnalysisModel thisModel = AnalysisManager.Instance.Create(AnalysisModels.StraightLine);
                    thisModel.IsQueued = true;
                    if (thisModel.Step.CopyInputDataFrom(this))
                    {
                        thisModel.Step.AutoAnalysisColorIndex = i;
                        thisModel.Step.LimitParameters[0].Value = startX;
                        thisModel.Step.LimitParameters[1].Value = endX;
                        thisModel.Step.AssociatedAutoAnalysis = _model.Id;
                        thisModel.Step.ForceArrows = true;
                        thisModel.Step.Appearance.LinesColorType = AnalysisStepColor.Manual;
                        thisModel.Step.Appearance.LinesColor = _baselineRegions[i].Valid ? (_baselineRegions[i].NotPreferred ? System.Drawing.Color.Orange : System.Drawing.Color.Green) : System.Drawing.Color.Red;
                        QueuedAnalyses.Add(new QueuedAnalysis(thisModel, false, false, 0));
                    }
                }
            }
        }

        #endregion // Create results

        #region Create numeric output parameter list comments

        private void ResetParametersForQueuedModels()
        {
            // reset numeric output parameters to zero so they keep displaying as column headers
            // and values from earlier queued models are not reused
            for (int i = 0; i < OutputParameters.Count; i++)
            {
                AnalysisParameter param = OutputParameters[i];
                if (param.IsNumeric)
                {
                    param.Value = 0;
                }
            }
        }

        /// <summary>
        /// Copies results from the child analyses back into this step's output slots so they can be
        /// shown and logged. Parameter-change handling is suspended while they are written.
        /// </summary>
        private void UpdateParametersForQueuedModels()
        {
            // Without a view there are no child analyses to read, and the outputs keep the zeros
            // set at the start of DoAnalysis.
            if (View != null)
            {
                IgnoreParameterChanges = true;
                var associatedModels = FindAssociatedModels();
                int enthalpyIndex = 0;
                int tgIndex = 0;
                // Visibility flags are rebuilt from scratch. Each present-flag slot stays false,
                // because its flag is written before any visibility is copied.
                Array.Clear(_outputParameterAdaptivelyVisible, 0, OutputIndexCount);
                foreach (Guid id in associatedModels)
                {
                    AnalysisModel model = View.GetAnalysis(id);
                    // Peak integrations fill up to three enthalpy blocks, and glass transitions up
                    // to two Tg blocks, in the order the view lists the models. Extra models are
                    // ignored.
                    if ((model is PeakIntegrationModel) && enthalpyIndex <= MaxEnthalpyIndex)
                    {
                        PeakIntegrationStep step = model.Step as PeakIntegrationStep;
                        AnalysisStepLabelVisibility visibility = step.LabelVisibility;

                        // The second peak model gets indexBase 7 + 7 × 1 = 14. Its present flag
                        // goes to 14, then its enthalpy to 15 and so on up to onset x at 20.
                        int indexBase = FirstEnthalpyBaseIndexOutput + EnthalpyIndexIncrement * enthalpyIndex++;
                        int index = indexBase;
                        OutputParameters[index++].Value = 1;
                        // Each value slot copies the visibility of the matching output in the
                        // child peak step, so a value hidden there is hidden here too.
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(step.PeakAreaIndexOutput)].Visible;
                        OutputParameters[index++].Value = step.Enthalpy;
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(step.PeakAreaUnsignedIndexOutput)].Visible;
                        OutputParameters[index++].Value = step.EnthalpyUnsigned;
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(step.PeakAreaNormalizedIndexOutput)].Visible;
                        OutputParameters[index++].Value = step.EnthalpyNormalized;
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(step.PeakAreaNormalizedUnsignedIndexOutput)].Visible;
                        OutputParameters[index++].Value = step.EnthalpyNormalizedUnsigned;
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(step.PeakMaxTemperatureIndexOutput)].Visible;
                        OutputParameters[index++].Value = step.PeakTemperature;
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(step.OnsetXIndexOutput)].Visible;
                        OutputParameters[index++].Value = step.OnsetX;
                    }
                    if ((model is GlassTransitionModel) && tgIndex <= MaxTgIndex)
                    {
                        GlassTransitionStep step = model.Step as GlassTransitionStep;
                        AnalysisStepLabelVisibility visibility = step.LabelVisibility;

                        // The second glass transition gets 1 + 3 × 1 = 4: present flag at 4,
                        // midpoint at 5 and midpoint type at 6.
                        int indexBase = FirstTgBaseIndexOutput + TgIndexIncrement * tgIndex++;
                        int index = indexBase;
                        OutputParameters[index++].Value = 1;
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.OutputParameter(4)].Visible;
                        OutputParameters[index++].Value = step.Midpoint;
                        // Visibility for the midpoint comes from a fixed output key of the glass
                        // step, and for the midpoint type from a fixed input key.
                        _outputParameterAdaptivelyVisible[index] = visibility[LabelVisibilityKey.InputParameter(3)].Visible;
                        OutputParameters[index++].Value = (double)step.MidpointType;
                    }
                }
                IgnoreParameterChanges = false;
            }
        }

        /// <summary>
        /// Refreshes the copied child results each time a label or log text is about to be
        /// produced.
        /// </summary>
        protected override void BeforeGetLabelOrLogText()
        {
            UpdateParametersForQueuedModels();
        }

        #endregion

        #region Data processing helper methods

        private double GetBaselineCurveErrorAtEndpoint(int baselineEndpointIndex, int baselineRangeBetweenEndpoints, Statistics baselineStatistics)
        {
            // baselineEndpointIndex is the index used as the endpoint of the range we start at
            // we then look forwards or back depending if we are at left or right endpoint of range
            // so for start of range this is an increasing list
            int pointCount = _validPointCount;
            int pointCount2 = Math.Max(baselineRangeBetweenEndpoints / EnthalpyNormalized1IndexOutput, 5);
            pointCount2 = Math.Min(pointCount2, pointCount - baselineEndpointIndex - 1);
            pointCount2 = Math.Min(pointCount2, baselineEndpointIndex);
            double result = 0;
            for (int i = baselineEndpointIndex - pointCount2; i <= baselineEndpointIndex + pointCount2; i++)
            {
                double x = _workMatrix[i, 0];
                double signal = _workMatrix[i, 1];
                double baseline = baselineStatistics.GetYAt(x);
                double difference = signal - baseline;
                result += difference * difference;
            }
            return result / (pointCount2 + 1);
        }

        private double GetReducedBaselineRegionSlope(int region, double startFraction, double endFraction, out double intercept)
        {
            int start = _regions[region].StartIndex;
            int end = _regions[region].EndIndex;
            int count = end - start + 1;
            int count2 = (int)((endFraction - startFraction) * count);
            int startIndex = (int)(start + startFraction * count);

            Statistics st = new Statistics(_workMatrix, 0, 1, count2, startIndex);
            intercept = st.Intercept;
            return st.Slope;
        }

        private double GetRegionErrorVsBaseline(int region, Statistics statistics, double ignoreStartFraction, double ignoreEndFraction)
        {
            double result = 0;
            int start = _regions[region].StartIndex;
            int end = _regions[region].EndIndex;
            int count = end - start + 1;
            int count2 = (int)((1 - ignoreEndFraction - ignoreStartFraction) * count);
            int startIndex = (int)(start + ignoreStartFraction * count);

            for (int i = startIndex; i < startIndex + count2; i++)
            {
                double x = _workMatrix[i, 0];
                double signal = _workMatrix[i, 1];
                double temperature = _workMatrix[i, 3];

                double baseline = statistics.GetYAt(x);
                double difference = signal - baseline;
                result += difference * difference;
            }

            return result / count2;

        }

        private bool IsArtificialSinglePointBaseline(int index)
        {
            return false;
        }

        /// <summary>
        /// True when the first input variable is temperature on x and temperature at the first row
        /// is above the last. It only sets the sign of the padding in ShowBaselineFits.
        /// </summary>
        private bool IsCoolingVsTemperature
        {
            get
            {
                bool isCooling = false;
                if (MatrixInputData.Variables[0] == _temperatureVariableOnX)
                {
                    double xFirst = matrix[0, TemperatureColumn];
                    double xLast = matrix[matrix.RowCount - 1, TemperatureColumn];
                    if (xFirst > xLast)
                        isCooling = true;
                }
                return isCooling;
            }
        }

        #endregion

        #region Math helper methods

        /// <summary>
        /// Angle in degrees between two lines from their slopes, |atan((m1 − m2) / (1 + m1·m2))|.
        /// Slopes 1 and 0 give 45°. A null fit gives +∞, so that candidate cannot win unless every
        /// candidate has an infinite score.
        /// </summary>
        private double GetSubtendedAngle(Statistics statistics1, Statistics statistics2)
        {
            return (statistics1 != null && statistics2 != null) ? Math.Abs(Math.Atan((statistics1.Slope - statistics2.Slope) / (1 + statistics1.Slope * statistics2.Slope))) * 180.0 / Math.PI : Double.PositiveInfinity;
        }

        /// <summary>
        /// A line through the two rows' work x and work y, used as the chord for baselines, ruler
        /// tests and deviation checks.
        /// </summary>
        private Statistics CreateTwoPointLinearBaseline(int startIndex, int endIndex)
        {
            Statistics statistics = new Statistics();
            double sx = _workMatrix[startIndex, 0];
            double sy = _workMatrix[startIndex, 1];
            double ex = _workMatrix[endIndex, 0];
            double ey = _workMatrix[endIndex, 1];
            statistics.AddPoint(_workMatrix[startIndex, 0], _workMatrix[startIndex, 1]);
            statistics.AddPoint(_workMatrix[endIndex, 0], _workMatrix[endIndex, 1]);
            return statistics;
        }

        /// <summary>
        /// Measures data against the chord between the two rows. Rows exactly on the chord,
        /// including both end rows, count as below. Width is the chord's x span.
        /// </summary>
        private double GetMaxDeviationFromBaseline(int startIndex, int endIndex, out double width, out int aboveCount, out int belowCount, out bool maxIsAboveBaseline)
        {
            double sx = _workMatrix[startIndex, 0];
            double vy = _workMatrix[endIndex, 0];
            width = vy - sx;
            aboveCount = 0;
            belowCount = 0;
            maxIsAboveBaseline = true;

            Statistics baseline = CreateTwoPointLinearBaseline(startIndex, endIndex);
            double maxDifference = 0;
            for (int i = startIndex; i <= endIndex; i++)
            {
                double difference = _workMatrix[i, 1] - baseline.GetYAt(_workMatrix[i, 0]);
                // maxIsAboveBaseline follows the row with the largest |difference|; on ties the
                // first such row wins.
                bool isAbove = difference > 0;
                if (isAbove)
                    aboveCount++;
                else
                    belowCount++;
                if (Math.Abs(difference) > maxDifference)
                {
                    maxDifference = Math.Abs(difference);
                    maxIsAboveBaseline = isAbove;
                }
            }
            return maxDifference;
        }

        /// <summary>
        /// Least-squares fit of work y on work x over the region's rows.
        /// </summary>
        private Statistics GetStatisticsForRegion(DataRegion region)
        {
            return new Statistics(_workMatrix, 0, 1, region.Count, region.StartIndex);
        }

        /// <summary>
        /// Truncates toward zero. 2% of 1234 is 24, and −1 means "use _validPointCount", which is
        /// only set after CreateWorkMatrix.
        /// </summary>
        private int PercentagePointCount(double percentage, int pointCount = -1)
        {
            return (int)(((pointCount == -1) ? _validPointCount : pointCount) * percentage / 100);
        }

        /// <summary>
        /// Compares work y at the two rows; equal values do not count as rising.
        /// </summary>
        private bool IsRisingBaseline(int startIndex, int endIndex)
        {
            double startY = _workMatrix[startIndex, 1];
            double endY = _workMatrix[endIndex, 1];
            bool result = (endY > startY);
            return result;
        }

        /// <summary>
        /// Signed vertical distance of the turning point from the line: positive above, negative
        /// below.
        /// </summary>
        private double GetTurningPointDifference(TurningPoint turningPoint, Statistics statistics)
        {
            return turningPoint.Y - statistics.GetYAt(turningPoint.X);
        }

        /// <summary>
        /// Compares the first and last rows only. A temperature change of 0.5 over a time change of
        /// 1000 gives 0.0005, which is below 500 / 600000 ≈ 0.00083, so the data count as
        /// isothermal.
        /// </summary>
        private bool Isothermal
        {
            get
            {
                double timeRange = matrix[matrix.RowCount - 1, TimeColumn] - matrix[0, TimeColumn];
                double temperatureRange = matrix[matrix.RowCount - 1, TemperatureColumn] - matrix[0, TemperatureColumn];
                double proportionTemperatureRange = Math.Abs(temperatureRange / timeRange);
                // Uses the full input rows, not the trimmed work matrix, so trimming does not
                // change this result.
                return proportionTemperatureRange < 500.0 / 600000;
            }
        }

        /// <summary>
        /// True when time and temperature move in opposite directions between the first and last
        /// input rows, for example time rising while temperature falls.
        /// </summary>
        private bool Cooling
        {
            get
            {
                bool isTimeIncreasing = (matrix[0, TimeColumn] < matrix[matrix.RowCount - 1, TimeColumn]);
                bool isTemperatureIncreasing = (matrix[0, TemperatureColumn] < matrix[matrix.RowCount - 1, TemperatureColumn]);
                return ((isTimeIncreasing != isTemperatureIncreasing));
            }
        }

        private double BaselineStepToWidthRatio(int startRegion, int endRegion)
        {
            Statistics firstStatistics = GetStatisticsForRegion(_regions[startRegion]);
            double width = _workMatrix[_regions[endRegion].StartIndex, 0] - _workMatrix[_regions[startRegion].EndIndex, 0];
            double height = firstStatistics.GetYAt(_workMatrix[_regions[endRegion].StartIndex, 0]) - _workMatrix[_regions[endRegion].StartIndex, 1];
            return height / width;
        }

        /// <summary>
        /// Measures both edge heights from the lowest y of a fit over the rows between the
        /// baselines. A start y of 50 and end y of 35 over a low of 20 give 30 / 15 = 2.
        /// </summary>
        private double RatioOfTransitionHeightLowToHigh(int startRegion, int endRegion)
        {
            int startIndex = _regions[startRegion].EndIndex;
            int endIndex = _regions[endRegion].StartIndex;
            DataRegion region = new DataRegion() { StartIndex = startIndex, EndIndex = endIndex };
            Statistics richStatistics = GetStatisticsForRegion(region);
            double baselineY = richStatistics.MinY;

            double heightLow = _workMatrix[startIndex, 1] - baselineY;
            double heightHigh = _workMatrix[endIndex, 1] - baselineY;
            return heightLow / heightHigh;
        }
        #endregion // Math helper method

        /// <summary>
        /// Only output-parameter keys have adaptive visibility; any other key reports not visible.
        /// </summary>
        protected override bool IsLabelAdaptivelyVisible(AnalysisLabelVisibility item)
        {
            if (LabelVisibilityKey.TryGetOutputParameterIndex(item.Key, out int outputParameterIndex))
                return _outputParameterAdaptivelyVisible[outputParameterIndex];
            return false;
        }

        #region Public Methods

        /// <summary>
        /// The setter always takes the new values. When they differ from the current ones and a
        /// view is attached, the child analyses are deleted and the state is reset. This model is
        /// then registered as running again and restarted.
        /// </summary>
        public DSCAutoOptions DSCOptions
        {
            get
            {
                return this._options;
            }
            set
            {
                bool forceRerun = false;
                // Equality is checked before CopyFrom, since after copying the two would always
                // compare equal.
                if (!_options.Equals(value))
                {
                    forceRerun = true;
                }

                _options.CopyFrom(value);
                if (View != null)
                {
                    List<Guid> associatedModels = FindAssociatedModels();
                    if (forceRerun)
                    {
                        // The list includes this model's own id, which is added again as a running
                        // model just below.
                        View.DeleteAnalyses(associatedModels);
                        this.QueuedAnalyses.Clear();
                        Reset();
                        AnalysisManager.Instance.AddRunningModel(_model, View);
                        _model.Step.State = AnalysisStepState.SelectingInputParameters;
                        _model.Start(AnalysisModelThreading.Current);
                    }
                }
            }

        }

        #endregion

        /// <summary>
        /// Set from outside. Null means no child analyses can be found, updated or deleted.
        /// </summary>
        public IAnalyseableView View { get; set; }

        #region Private Methods

        /// <summary>
        /// Ids from the view whose step names this model as its associated auto analysis, followed
        /// by this model's own id. Ids whose model is null are skipped through the null-conditional
        /// access.
        /// </summary>
        private List<Guid> FindAssociatedModels()
        {
            List<Guid> result = new List<Guid>();
            foreach (Guid id in View.AnalysisModelIds)
            {
                AnalysisModel model = View.GetAnalysis(id);
                if (model?.Step.AssociatedAutoAnalysis == _model.Id)
                {
                    result.Add(id);
                }
            }
            result.Add(_model.Id);
            return result;
        }

        /// <summary>
        /// Clears per-run state before a rerun. _regions points to one of the two region lists, so
        /// Clear empties that list too; the other list is rebuilt during the run.
        /// </summary>
        private void Reset()
        {
            _regions.Clear();
            _baselineRegions.Clear();
            _transitionRegions.Clear();
            _transitionDrops.Clear();
            _transitionSigmoidalManualTangentWidths.Clear();
            _transitionTypes.Clear();
            _tips.Clear();
            _decompositionStartIndex = -1;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Writes this step as an entity with its type id and version, with content written by
        /// FastWriteContent.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// The options go in as their own entity, referenced by the DSCAutoOptions field, followed
        /// by the base step's content. FastReadContent reads them back in the same order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            EntityId? optionsEntityId = _options.Write(writer, context);
            writer.WriteField(entityId, Fields.DSCAutoOptions, optionsEntityId);
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// If the next object in the stream carries this step's type id, the wrapped content is
        /// read through the helper. Otherwise the stream is read by the base step alone, and the
        /// options keep their current values.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool deserializationSuccess = true;

            FastSerializationHelper helper = new FastSerializationHelper();
            // This literal equals ObjectTypeId, so the check matches exactly what Write produces.
            if (helper.PeekObjectTypeId(reader) == 12086)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                deserializationSuccess = readHelper.PreRead(out byte thisVersion, out int thisByteCount);

                if (deserializationSuccess)
                {
                    deserializationSuccess = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }
            }
            else
            {
                deserializationSuccess = base.Read(reader, log, o);
            }

            return deserializationSuccess;
        }

        /// <summary>
        /// Reads the options first, then the base step: the same order as FastWriteContent.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            _options.Read(reader, log, o);
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Version and ObjectTypeId are passed to the write and read helpers, so both sides agree
        /// on the stream layout.
        /// </summary>
        private byte Version { get { return 1; } }
        private short ObjectTypeId { get { return 12086; } }

        #endregion
    }
}
