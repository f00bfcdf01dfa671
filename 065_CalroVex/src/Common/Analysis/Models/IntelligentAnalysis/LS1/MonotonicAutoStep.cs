/*
 * Runs an automatic monotonic tensile analysis over a strain, stress and time matrix and turns the
 * curve into a set of child analyses. DoAnalysis first finds the peak-stress row and the end of
 * startup noise. It may then search for an ASTM E3076 linear region and works out a toe strain
 * correction. Next it creates and queues child models for modulus, yield, break and ultimate
 * strength. Each child is tagged with this model's id and seeded with matrix points shifted by the
 * shared _strainAdjustment. Before labels or log text are built, the children's results and label
 * visibility are copied back into this step's 42 output parameters. Assigning Options deletes the
 * children and restarts the analysis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.LS1;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.Analysis.Models.LS1;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using AnalysisParameterType = CalroVex.CommonComponents.Analysis.AnalysisParameterType;
using AnalysisStepState = CalroVex.CommonComponents.Analysis.AnalysisStepState;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    /// <summary>
    /// The step's own outputs are either computed here, such as the toe correction and the ASTM
    /// metrics, or copied back from child analyses that DoAnalysis queues and FindAssociatedModels
    /// later locates through AssociatedAutoAnalysis.
    /// </summary>
    public sealed class MonotonicAutoStep : WizardStep, IMonotonicAutoOptionsHandler
    {
        /// <summary>
        /// Loaded from AnalysisOptions.Instance on the first DoAnalysis if nothing assigned it. The
        /// Options setter fills it through CopyFrom. FastReadContent replaces it with a fresh
        /// Custom1 instance before reading.
        /// </summary>
        private MonotonicAutoStandardOptions _options;

        /// <summary>
        /// Collects tips during DoAnalysis, and CreateTipsLabel turns them into the text of the
        /// Tips output. It is cleared only when the Options setter sees a change, so tips from
        /// earlier runs stay until then.
        /// </summary>
        private MonotonicAutoTips _tips = new MonotonicAutoTips();

        /// <summary>
        /// The order of these output indices is relied on by range checks. IsLabelVisible treats 2
        /// to 17 as ASTM outputs, 3 to 8 as the data metric group, 9 to 14 as the first fit group
        /// and 15 to 17 as the second fit group. UpdateParametersForQueuedModels loops from 0 to
        /// 17. Inserting an index inside these blocks shifts every range, and OutputIndexCount must
        /// stay one more than the highest index.
        /// </summary>
        private const int ToeStrainCorrectionIndexOutput                                                    = 0;
        private const int TipsIndexOutput                                                                   = 1;
        private const int ASTM3076ResultIndexOutput                                                         = 2;
        private const int ASTME3076FirstDataMetricPassedIndexOutput                                         = 3;
        private const int ASTME3076FirstDataMetricMaximumNormalizedNoiseIndexOutput                         = 4;
        private const int ASTME3076FirstDataMetricNormalizedNoiseXIndexOutput                               = 5;
        private const int ASTME3076FirstDataMetricRelativeNoiseXIndexOutput                                 = 6;
        private const int ASTME3076FirstDataMetricNormalizedNoiseYIndexOutput                               = 7;
        private const int ASTME3076FirstDataMetricRelativeNoiseYIndexOutput                                 = 8;
        private const int ASTME3076FirstFitMetricPassedIndexOutput                                          = 9;
        private const int ASTME3076FirstFitMetricMaximumQuartileResidualSlopeCoefficientIndexOutput         = 10;
        private const int ASTME3076FirstFitMetricFirstQuartileResidualSlopeIndexOutput                      = 11;
        private const int ASTME3076FirstFitMetricRelativeFirstQuartileResidualSlopeIndexOutput              = 12;
        private const int ASTME3076FirstFitMetricFourthQuartileResidualSlopeIndexOutput                     = 13;
        private const int ASTME3076FirstFitMetricRelativeFourthQuartileResidualSlopeIndexOutput             = 14;
        private const int ASTME3076SecondFitMetricPassedIndexOutput                                         = 15;
        private const int ASTME3076SecondFitMetricMinimumYRangePercentageIndexOutput                        = 16;
        private const int ASTME3076SecondFitMetricYRangePercentageIndexOutput                               = 17;
        private const int MonotonicModulusTypeIndexOutput                                                   = 18;
        private const int OffsetStrainInputIndexOutput                                                      = 19;
        private const int MonotonicModulusIndexOutput                                                       = 20;
        private const int MonotonicModulusXInterceptIndexOutput                                             = 21;
        private const int StandardErrorIndexOutput                                                          = 22;
        private const int OffsetYieldStrengthIndexOutput                                                    = 23;
        private const int OffsetYieldStrainIndexOutput                                                      = 24;
        private const int MonotonicYPEUpperYieldStressIndexOutput                                           = 25;
        private const int MonotonicYPEUpperYieldStrainIndexOutput                                           = 26;
        private const int MonotonicYPELowerYieldStressIndexOutput                                           = 27;
        private const int MonotonicYPELowerYieldStrainIndexOutput                                           = 28;
        private const int MonotonicYPEYieldPointElongationIndexOutput                                       = 29;
        private const int MonotonicYPEZeroSlopeStressIndexOutput                                            = 30;
        private const int MonotonicYPEZeroSlopeStrainIndexOutput                                            = 31;
        private const int MonotonicYPEStrainHardeningStressIndexOutput                                      = 32;
        private const int MonotonicYPEStrainHardeningStrainIndexOutput                                      = 33;
        private const int MonotonicExtensionUnderLoadYieldStressIndexOutput                                 = 34;
        private const int MonotonicExtensionUnderLoadYieldStrainIndexOutput                                 = 35;
        private const int MonotonicFirstMaximumYieldStressIndexOutput                                       = 36;
        private const int MonotonicFirstMaximumYieldStrainIndexOutput                                       = 37;
        private const int BreakElongationIndexOutput                                                        = 38;
        private const int BreakStrengthIndexOutput                                                          = 39;
        private const int UltimateElongationIndexOutput                                                     = 40;
        private const int UltimateStrengthIndexOutput                                                       = 41;

        /// <summary>
        /// These tune FindStartupRingingEnd. The derivative window runs through 2, 4 and 6, which
        /// gives three passes. The search stops at 80 percent of the given max index, divided by
        /// LinearRegionSearchRegionCount as 100; for example, a max index of 500 scans up to row
        /// 399.
        /// </summary>
        private const int RingingSearchMaxXPercentage                                                            = 80;
        private const int RingingDerivativeWindowPointCountDivisorStart                                          = 2;
        private const int RingingDerivativeWindowPointCountDivisorEnd                                            = 6;
        private const int RingingDerivativeWindowPointCountDivisorStep                                           = 2;

        /// <summary>
        /// These tune FindModulusLinearRegion. Each chunk holds max(pointCount / 100, 50) rows, and
        /// a chunk whose fit deviates by more than 3 percent from the steepest chunk's fit bounds
        /// the linear region.
        /// </summary>
        private const int LinearRegionSearchRegionCount                                                          = 100;
        private const int LinearRegionSearchMinPointCount                                                        = 50;
        private const double LinearRegionSearchDeviationThreshold                                                = 3.00;

        /// <summary>
        /// Sizes _outputParameterAdaptivelyVisible, so it must equal the number of output index
        /// constants, 0 through 41.
        /// </summary>
        private const int OutputIndexCount                                                                       = 42;

        /// <summary>
        /// Column layout of matrix. Strain is column 0 and is shifted by _strainAdjustment wherever
        /// values are handed to child steps. Stress is column 1 and is used as is, and time is
        /// column 2.
        /// </summary>
        private const int StrainColumn                                                                           = 0;
        private const int StressColumn                                                                           = 1;
        private const int TimeColumn                                                                             = 2;

        /// <summary>
        /// Key under which the toe strain correction is registered as an additional input zone
        /// scalar in DoAnalysis.
        /// </summary>
        private static Guid StrainCorrection                                             = new Guid("{004C216D-8E90-42E1-9CDB-87FFD32A8994}");

        /// <summary>
        /// One flag per output index, read by IsLabelAdaptivelyVisible.
        /// UpdateParametersForQueuedModels clears and refills it whenever labels are about to be
        /// produced.
        /// </summary>
        private readonly bool[] _outputParameterAdaptivelyVisible                        = new bool[OutputIndexCount];

        /// <summary>
        /// Signed shift from raw matrix strain to corrected strain, set again on every DoAnalysis.
        /// It is 0 when there is no adjustable geometry. It is added to strains written to child
        /// parameters and to GenerateTheoreticalCurve output, and subtracted from user strain
        /// thresholds before they are searched in the raw matrix.
        /// </summary>
        private double _strainAdjustment                                                 = 0;

        /// <summary>
        /// The step starts with editing disabled and the default model-name label hidden; the
        /// queued child steps carry the editable results instead.
        /// </summary>
        public MonotonicAutoStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            _defaultModelNameLabelVisibility    = false;

            EditingDisabled                     = true;
        }

        /// <summary>
        /// The automatic step has no adjustable limits, no pass/fail, one label, no limit-parameter
        /// labels and no limit curves. Its results come from queued children rather than from
        /// limits on this step.
        /// </summary>
        internal override bool SupportsLimitAdjust { get { return false; } }

        public override bool SupportsPassFail { get { return false; } }

        internal override int LabelCount { get { return 1; } }

        protected override void CreateLimitParameterLabelVisibility() {}

        protected override bool DefaultAddAnalysedYVariableLabelForModelsTakingAnyY
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The ASTM pass flags are kept as numeric outputs, with 1.0 for pass and 0.0 for fail.
        /// After ResetParametersForQueuedModels sets every output to NaN, the getter reads false,
        /// because NaN == 1.0 is false.
        /// </summary>
        private bool ASTME3076Result
        {
            get
            {
                return OutputParameters[ASTM3076ResultIndexOutput].Value == 1.0;
            }
            set
            {
                OutputParameters[ASTM3076ResultIndexOutput].Value = value ? 1.0 : 0.0;
            }
        }

        private bool ASTME3076FirstDataMetricPassed
        {
            get
            {
                return OutputParameters[ASTME3076FirstDataMetricPassedIndexOutput].Value == 1.0;
            }
            set
            {
                OutputParameters[ASTME3076FirstDataMetricPassedIndexOutput].Value = value ? 1.0 : 0.0;
            }
        }

        private bool ASTME3076FirstFitMetricPassed
        {
            get
            {
                return OutputParameters[ASTME3076FirstFitMetricPassedIndexOutput].Value == 1.0;
            }
            set
            {
                OutputParameters[ASTME3076FirstFitMetricPassedIndexOutput].Value = value ? 1.0 : 0.0;
            }
        }

        private bool ASTME3076SecondFitMetricPassed
        {
            get
            {
                return OutputParameters[ASTME3076SecondFitMetricPassedIndexOutput].Value == 1.0;
            }
            set
            {
                OutputParameters[ASTME3076SecondFitMetricPassedIndexOutput].Value = value ? 1.0 : 0.0;
            }
        }

        /// <summary>
        /// Order matters here. The peak-stress row and the startup-noise end bound every later
        /// search. The linear-region result decides both the toe correction and the modulus points.
        /// _strainAdjustment must be final before any child step is seeded. Hiding of post-break
        /// points depends on the break row found earlier.
        /// </summary>
        protected override void DoAnalysis()
        {
            // Options loaded here when the step was neither assigned options through the Options
            // property nor deserialized.
            if (_options == null)
            {
                _options = AnalysisOptions.Instance.MonotonicAuto.GetOptions();
            }

            // Every numeric output becomes NaN so that values from a previous run cannot survive.
            // When auto-find is off, the ASTM metric outputs stay NaN.
            ResetParametersForQueuedModels();

            var maxStressIndex = FindMaxStressIndex();

            // One is added so the searches start at the first row after the last row the helper
            // reports as startup noise.
            var startupRingingEnd = MonotonicAutoStepHelper.FindEndOfStartupNoise(matrix, maxStressIndex) + 1;

            // Defaults for when auto-find is off: rows 0 to 0 and no statistics. foundLinearRegion
            // stays false unless the ASTM metric passes.
            var linearRegion = (startIndex: 0, endIndex: 0, statistics: (Statistics)null);
            var foundLinearRegion = false;

            var linearAutoFindOptions = _options.LinearAutoFindOptions;

            if (linearAutoFindOptions.AutoFind)
            {
                var shouldUseASTMLimits = _options.LinearAutoFindOptions.UseASTMSpecifiedAcceptanceCriteria;

#pragma warning disable 618

                // Either the standard's default acceptance limits, or limits built from the user's
                // maximum normalized noise, maximum quartile residual slope coefficient and
                // minimum Y-range percentage.
                var acceptanceCriteria = linearAutoFindOptions.UseASTMSpecifiedAcceptanceCriteria
                                       ? ASTME3076QualityCriteria.Defaults
                                       : new ASTME3076QualityCriteria(linearAutoFindOptions.MaximumNormalizedNoise, 
                                                                      linearAutoFindOptions.MaximumQuartileResidualSlopeCoefficient, 
                                                                      linearAutoFindOptions.MinimumYRangePercentage);
#pragma warning restore 618

                // The search starts after the startup noise. The returned bounds and fit are kept
                // even when the metric fails, but they feed the modulus and toe correction only
                // when metric.Passed is true.
                var (lower, upper, statistics, metric) = ASTME3076.FindLinearRegion(matrix, startupRingingEnd, acceptanceCriteria);

                linearRegion = (lower, upper, statistics);

                foundLinearRegion = metric.Passed;

                // The metrics are written to the outputs whether or not the region passed, so a
                // failed search still reports its numbers.
                RegisterASTMMetric(metric);
            }

            // Reset before the geometry check, so a run without adjustable geometry applies no
            // strain shift at all.
            _strainAdjustment = 0.0;

            Statistics toeStrainAdjustmentStatistics = null;

            var geometry = AdjustableGeometry;

            if (geometry != null)
            {
                toeStrainAdjustmentStatistics = null;

                var toeCompensationOptions = _options.ToeCompensationOptions;

                // The auto-found fit is reused only if the option allows it and the ASTM metric
                // passed. Otherwise the fallback type below decides the fit. A new Statistics
                // instance is filled from the region's fit through CopyFrom.
                if (toeCompensationOptions.UseAutoFoundIfPresent && foundLinearRegion)
                {
                    toeStrainAdjustmentStatistics = new Statistics();
                    toeStrainAdjustmentStatistics.CopyFrom(linearRegion.statistics);
                }
                else
                {
                    var toeCompensationType = toeCompensationOptions.NonAutoToeCompensationType;

                    switch (toeCompensationType)
                    {
                        case MonotonicToeCompensationType.LinearInitialClimb:
                            {
                                var initialClimbPercentage   = toeCompensationOptions.LinearInitialClimbPercentage;

                                var startIndex               = startupRingingEnd;

                                // Math.Max sets a floor of 5. The value is passed to Statistics as
                                // the point count, with startIndex as the first row. Example:
                                // startup end 20, peak row 520 and 40 percent give (500 * 40 /
                                // 100) = 200 points, starting at row 20.
                                var endIndex                 = Math.Max((int)((maxStressIndex - startIndex) * initialClimbPercentage / 100.0), 5);

                                toeStrainAdjustmentStatistics = new Statistics(matrix, StrainColumn, StressColumn, endIndex, startIndex);

                                break;
                            }
                        case MonotonicToeCompensationType.InflectionPoint:
                            {
                                // A tangent is taken through the inflection between the row after
                                // startup noise and the peak-stress row, looking for a positive
                                // slope.
                                var startStrain             = matrix[startupRingingEnd, StrainColumn];
                              
                                var startStress             = matrix[startupRingingEnd, StressColumn];

                                var endStrain               = matrix[maxStressIndex, StrainColumn];
                              
                                var endStress               = matrix[maxStressIndex, StressColumn];

                                toeStrainAdjustmentStatistics = DoInflectionTangent(startStrain, startStress, endStrain, endStress, InflectionSlopeSign.Positive);

                                break;
                            }
                        // With None the statistics stay null, so the strain adjustment below falls
                        // back to the geometry's existing zero adjustment.
                        case MonotonicToeCompensationType.None:
                            break;
                    }

                    // Cleared only on the non-auto path; when the auto-found region supplies the
                    // fit, ForceArrows keeps its current value.
                    ForceArrows = false;
                }

                // The shift is the negative of the fit's strain-axis intercept. Example: an
                // intercept of 0.002 gives -0.002. Without a fit it is the negative of the
                // geometry's current zero adjustment, which makes the toe correction output below
                // exactly 0.
                _strainAdjustment = -(toeStrainAdjustmentStatistics != null ? toeStrainAdjustmentStatistics.XIntercept : geometry.ExtensionalStrainZeroAdjustment);

                // Reported as the total correction: the geometry's existing zero adjustment plus
                // this run's shift. Example: existing 0.0005 and shift -0.002 give -0.0015.
                OutputParameters[ToeStrainCorrectionIndexOutput].Value = geometry.ExtensionalStrainZeroAdjustment + _strainAdjustment;

                // AddAdditionalScalar adds _additionalInputZoneScalar.Value to the strain column
                // and to the geometry's zero adjustment.
                RegisterAdditionalInputZoneScalar(StrainCorrection, _strainAdjustment);
            }

            var modulusOptions = _options.ModulusOptions;

            // -1 marks a modulus point that was not found. The modulus child is created only when
            // the first point exists and the second exists or is not required.
            var firstModulusPointIndex = -1;
            var lastModulusPointIndex = -1;
            var editingModulusStepsDisabled = false;

            var requiresSecondModulusPoint = true;

            var modulusType = MonotonicModulusType.Linear;

            // The auto-found region gives both ends directly. Editing is then locked on the
            // modulus children, because their points come from the ASTM search.
            if (modulusOptions.UseAutoFoundIfPresent && foundLinearRegion)
            {
                firstModulusPointIndex = linearRegion.startIndex;
                lastModulusPointIndex = linearRegion.endIndex;
                editingModulusStepsDisabled = true;
            }
            else
            {
                var modulusPointFindType = modulusOptions.NonAutoModulusType;

                // Each fallback type is either strain based or stress based. Linear and Chord need
                // a second point, Secant and Tangent need only one. None is neither, so both
                // indices stay -1 and no plain modulus child is queued.
                var isStrainBased = modulusPointFindType == MonotonicAutoFallbackModulusType.LinearStrain ||
                                    modulusPointFindType == MonotonicAutoFallbackModulusType.ChordStrain ||
                                    modulusPointFindType == MonotonicAutoFallbackModulusType.SecantStrain ||
                                    modulusPointFindType == MonotonicAutoFallbackModulusType.TangentStrain;

                var usesSecondStrainPoint = modulusPointFindType == MonotonicAutoFallbackModulusType.LinearStrain ||
                                            modulusPointFindType == MonotonicAutoFallbackModulusType.ChordStrain;

                var isStressBased = modulusPointFindType == MonotonicAutoFallbackModulusType.LinearStress ||
                                    modulusPointFindType == MonotonicAutoFallbackModulusType.ChordStress ||
                                    modulusPointFindType == MonotonicAutoFallbackModulusType.SecantStress ||
                                    modulusPointFindType == MonotonicAutoFallbackModulusType.TangentStress;

                var usesSecondStressPoint = modulusPointFindType == MonotonicAutoFallbackModulusType.LinearStress ||
                                            modulusPointFindType == MonotonicAutoFallbackModulusType.ChordStress;

                // False only for Secant and Tangent, which let the modulus child be created with a
                // single point.
                requiresSecondModulusPoint = (isStrainBased && usesSecondStrainPoint) || (isStressBased && usesSecondStressPoint);

                if (isStrainBased)
                {
                    // User strains are given in corrected strain, so the shift is removed to
                    // search the raw matrix. Example: Strain1 0.001 with a shift of -0.002
                    // searches raw 0.003. Adding the shift back when seeding the child gives 0.001
                    // again.
                    var strain1 = modulusOptions.Strain1 - _strainAdjustment;

                    // The search is limited to rows from the startup-noise end to the peak-stress
                    // row. The first point takes element 0 of the returned indices, and the second
                    // point, further down, takes element 1.
                    matrix.IndexOf(StrainColumn, strain1, false, out var pointIndices, startupRingingEnd, maxStressIndex);

                    firstModulusPointIndex = pointIndices[0];
                }

                if (isStressBased)
                {
                    var stress1 = modulusOptions.Stress1;

                    matrix.IndexOf(StressColumn, stress1, false, out var pointIndices, startupRingingEnd, maxStressIndex);

                    firstModulusPointIndex = pointIndices[0];
                }

                if (usesSecondStrainPoint)
                {
                    var strain2 = modulusOptions.Strain2 - _strainAdjustment;
                    
                    matrix.IndexOf(StrainColumn, strain2, false, out var pointIndices, startupRingingEnd, maxStressIndex);

                    lastModulusPointIndex = pointIndices[1];
                }

                if (usesSecondStressPoint)
                {
                    var stress2 = modulusOptions.Stress2;

                    matrix.IndexOf(StressColumn, stress2, false, out var pointIndices, startupRingingEnd, maxStressIndex);

                    lastModulusPointIndex = pointIndices[1];
                }

                // Maps the fallback choice to the modulus type passed to the child steps. None
                // leaves the default Linear.
                switch (modulusPointFindType)
                {
                    case MonotonicAutoFallbackModulusType.LinearStrain:
                    case MonotonicAutoFallbackModulusType.LinearStress:
                        modulusType = MonotonicModulusType.Linear;
                        break;
                    case MonotonicAutoFallbackModulusType.ChordStrain:
                    case MonotonicAutoFallbackModulusType.ChordStress:
                        modulusType = MonotonicModulusType.Chord;
                        break;
                    case MonotonicAutoFallbackModulusType.SecantStrain:
                    case MonotonicAutoFallbackModulusType.SecantStress:
                        modulusType = MonotonicModulusType.Secant;
                        break;
                    case MonotonicAutoFallbackModulusType.TangentStrain:
                    case MonotonicAutoFallbackModulusType.TangentStress:
                        modulusType = MonotonicModulusType.Tangent;
                        break;
                }
            }


            // The plain modulus child is skipped only when the offset-yield option is on and the
            // linear region passed; the offset-yield child below then covers the modulus. If the
            // option is on but the region failed, both children can be queued.
            if (!(_options.YieldOptions.UseOffsetFromLinearRegionIfPresent && foundLinearRegion) && firstModulusPointIndex != -1 && (lastModulusPointIndex != -1 || !requiresSecondModulusPoint))
            {
                var modulusModelStep = AnalysisManager.Instance.Create(AnalysisModels.MonotonicModulus);

                // Each child is queued and takes a copy of this step's input data. Setting
                // AssociatedAutoAnalysis to this model's id is how FindAssociatedModels finds the
                // child again, both to read results back and to delete it when options change.
                modulusModelStep.IsQueued = true;

                modulusModelStep.Step.CopyInputDataFrom(this, true, true);

                var untypedModulusStep                                                          = (MonotonicModulusStep)modulusModelStep.Step;

                var modulusParameters                                                           = untypedModulusStep.LimitParameters;

                untypedModulusStep.AssociatedAutoAnalysis                                       = _model.Id;

                // Of the four slots returned, the strain and variable slots receive the first
                // point's strain and stress, and the stress and time slots receive the last
                // point's strain and stress, as the assignments below show.
                var (computedModulusStrainIndex, computedModulusStressIndex, computedModulusVariableIndex, computedModulusTimeIndex) = LimitParametersHelper.Indices(modulusParameters);

                // The child receives corrected strain, which is raw matrix strain plus
                // _strainAdjustment; stress values are copied unchanged.
                modulusParameters[computedModulusStrainIndex].Value                             = matrix[firstModulusPointIndex, StrainColumn] + _strainAdjustment;
                modulusParameters[computedModulusVariableIndex].Value                           = matrix[firstModulusPointIndex, StressColumn];

                if (lastModulusPointIndex != -1)
                {
                    modulusParameters[computedModulusStressIndex].Value                         = matrix[lastModulusPointIndex, StrainColumn] + _strainAdjustment;
                    modulusParameters[computedModulusTimeIndex].Value                           = matrix[lastModulusPointIndex, StressColumn];
                }

                untypedModulusStep.ModulusType                                                  = modulusType;
                untypedModulusStep.AssociatedAutoAnalysis                                       = _model.Id;
                untypedModulusStep.EditingDisabled                                              = editingModulusStepsDisabled;

                QueuedAnalyses.Add(new QueuedAnalysis(modulusModelStep, false, false, 0));
            }

            // Holds the break row. It is 0 when break finding is off and -1 when FindBreakPoint
            // finds nothing. Both the discontinuous-yield range and the post-break hiding test
            // this value.
            var offsetParallelStressIndex = 0;

            var breakOptions = _options.BreakOptions;

            if (breakOptions.FindBreakPoint)
            {
                // Searches from the peak-stress row onward. When no sharp drop is found, the
                // percentage-of-maximum fallback applies only if that option is set.
                offsetParallelStressIndex = FindBreakPoint(matrix, TimeColumn, StressColumn, breakOptions.MarkAtPercentageOfMaximumStressIfNotFound, breakOptions.PercentageOfMaximumStress, maxStressIndex);

                if (offsetParallelStressIndex != -1)
                {
                    var breakPointModelStep = AnalysisManager.Instance.Create(AnalysisModels.BreakPoint);

                    breakPointModelStep.IsQueued = true;

                    breakPointModelStep.Step.CopyInputDataFrom(this, true, true);

                    var breakPointStep = breakPointModelStep.Step;

                    var breakLimitParameters                                                           = breakPointStep.LimitParameters;

                    breakPointStep.AssociatedAutoAnalysis                                              = _model.Id;

                    var (computedBreakStrainIndex, computedBreakStressIndex, computedBreakVariableIndex, computedBreakTimeIndex) = LimitParametersHelper.Indices(breakLimitParameters);

                    // The break child is seeded with the break row's corrected strain and its
                    // stress.
                    breakLimitParameters[computedBreakStrainIndex].Value                               = matrix[offsetParallelStressIndex, StrainColumn] + _strainAdjustment;
                    breakLimitParameters[computedBreakVariableIndex].Value                             = matrix[offsetParallelStressIndex, StressColumn];

                    QueuedAnalyses.Add(new QueuedAnalysis(breakPointModelStep, false, false, 0));
                }
            }

            // Only one yield child is created per run. The offset-from-modulus path wins whenever
            // the option is on and both modulus points exist, whether they came from the auto
            // region or from the fallback. Otherwise the non-offset yield type picks one of three
            // branches, or none.
            var yieldOptions = Options.YieldOptions;

            if (yieldOptions.UseOffsetFromLinearRegionIfPresent && firstModulusPointIndex != -1 && lastModulusPointIndex != -1)
            {
                var modulusWithOffsetModelStep = AnalysisManager.Instance.Create(AnalysisModels.MonotonicModulusWithOffsetYield);

                modulusWithOffsetModelStep.IsQueued = true;

                modulusWithOffsetModelStep.Step.CopyInputDataFrom(this, true, true);

                var untypedModulusWithOffsetStep = (MonotonicModulusWithOffsetYieldStep)modulusWithOffsetModelStep.Step;

                var componentModulusParameters = untypedModulusWithOffsetStep.LimitParameters;

                untypedModulusWithOffsetStep.AssociatedAutoAnalysis = _model.Id;

                var (computedModulusStrainIndex, computedModulusStressIndex, computedModulusVariableIndex, computedModulusTimeIndex) = LimitParametersHelper.Indices(componentModulusParameters);

                componentModulusParameters[computedModulusStrainIndex].Value = matrix[firstModulusPointIndex, StrainColumn] + _strainAdjustment;
                componentModulusParameters[computedModulusVariableIndex].Value = matrix[firstModulusPointIndex, StressColumn];

                if (lastModulusPointIndex != -1)
                {
                    componentModulusParameters[computedModulusStressIndex].Value = matrix[lastModulusPointIndex, StrainColumn] + _strainAdjustment;
                    componentModulusParameters[computedModulusTimeIndex].Value = matrix[lastModulusPointIndex, StressColumn];
                }

                untypedModulusWithOffsetStep.ModulusType = modulusType;
                // Beyond the modulus points, the offset-yield child also receives the modulus type
                // and the user's offset strain.
                untypedModulusWithOffsetStep.OffsetStrain = yieldOptions.OffsetStrain;
                untypedModulusWithOffsetStep.AssociatedAutoAnalysis = _model.Id;
                untypedModulusWithOffsetStep.EditingDisabled = editingModulusStepsDisabled;

                QueuedAnalyses.Add(new QueuedAnalysis(modulusWithOffsetModelStep, false, false, 0));
            }
            else if (yieldOptions.NonOffsetYieldType == MonotonicNonOffsetYieldType.ExtensionUnderLoad)
            {
                var extensionUnderLoadModelStep = AnalysisManager.Instance.Create(AnalysisModels.MonotonicExtensionUnderLoadYield);

                extensionUnderLoadModelStep.IsQueued = true;

                extensionUnderLoadModelStep.Step.CopyInputDataFrom(this, true, true);

                var untypedExtensionUnderLoadYieldStep = (MonotonicExtensionUnderLoadYieldStep)extensionUnderLoadModelStep.Step;

#pragma warning disable 618

                var computedParameters = untypedExtensionUnderLoadYieldStep.LimitParameters;

                untypedExtensionUnderLoadYieldStep.AssociatedAutoAnalysis = _model.Id;

                var (computedYieldStrainIndex, yieldStressIndex, computedYieldVariableIndex, computedYieldTimeIndex) = LimitParametersHelper.Indices(computedParameters);

                var yieldStress = yieldOptions.ExtensionUnderLoadStress;

                // Finds the first row between startup end and peak stress whose stress exceeds the
                // configured stress. When no row does, the peak-stress row is used instead.
                var index0 = matrix.FindFirstIndexExceeding(StressColumn, yieldStress, startupRingingEnd, maxStressIndex);

                var yieldStrain = index0 != -1 ? matrix[index0, StrainColumn] : matrix[maxStressIndex, StrainColumn];
                // Despite its name, yieldTime holds the stress column value of the chosen row, and
                // it is written to the variable slot.
                var yieldTime = index0 != -1 ? matrix[index0, StressColumn] : matrix[maxStressIndex, StressColumn];

                computedParameters[computedYieldStrainIndex].Value = yieldStrain + _strainAdjustment;
                computedParameters[computedYieldVariableIndex].Value = yieldTime;
                // The configured stress is also passed as InputStress;
                // UpdateParametersForQueuedModels later reads it back from the child's input
                // parameter 0.
                untypedExtensionUnderLoadYieldStep.InputStress = yieldOptions.ExtensionUnderLoadStress;
                untypedExtensionUnderLoadYieldStep.AssociatedAutoAnalysis = _model.Id;
#pragma warning restore 618

                QueuedAnalyses.Add(new QueuedAnalysis(extensionUnderLoadModelStep, false, false, 0));
            }
            else if (yieldOptions.NonOffsetYieldType == MonotonicNonOffsetYieldType.FirstMaximum)
            {
                var firstMaximumModelStep = AnalysisManager.Instance.Create(AnalysisModels.MonotonicFirstMaximumYield);

                firstMaximumModelStep.IsQueued = true;

                firstMaximumModelStep.Step.CopyInputDataFrom(this, true, true);

                var untypedFirstMaximumYieldStep = (MonotonicFirstMaximumYieldStep)firstMaximumModelStep.Step;

                var computedParameters = untypedFirstMaximumYieldStep.LimitParameters;

                untypedFirstMaximumYieldStep.AssociatedAutoAnalysis = _model.Id;

                var (computedFirstMaximumYieldStrainIndex, firstMaximumYieldStressIndex, computedFirstMaximumYieldVariableIndex, computedFirstMaximumYieldTimeIndex) = LimitParametersHelper.Indices(computedParameters);

                // The first-maximum child gets a range running from the row after startup noise to
                // the peak-stress row, both given as corrected strain and stress.
                computedParameters[computedFirstMaximumYieldStrainIndex].Value = matrix[startupRingingEnd, StrainColumn] + _strainAdjustment;
                computedParameters[computedFirstMaximumYieldVariableIndex].Value = matrix[startupRingingEnd, StressColumn];
                computedParameters[firstMaximumYieldStressIndex].Value = matrix[maxStressIndex, StrainColumn] + _strainAdjustment;
                computedParameters[computedFirstMaximumYieldTimeIndex].Value = matrix[maxStressIndex, StressColumn];
                untypedFirstMaximumYieldStep.AssociatedAutoAnalysis = _model.Id;

                QueuedAnalyses.Add(new QueuedAnalysis(firstMaximumModelStep, false, false, 0));
            }
            else if (yieldOptions.NonOffsetYieldType == MonotonicNonOffsetYieldType.Discontinuous)
            {
                var discontinuousYieldModelStep = AnalysisManager.Instance.Create(AnalysisModels.MonotonicDiscontinuousYield);

                discontinuousYieldModelStep.IsQueued = true;

                discontinuousYieldModelStep.Step.CopyInputDataFrom(this, true, true);

                var untypedDiscontinuousYieldStep = discontinuousYieldModelStep.Step;

                var computedParameters = untypedDiscontinuousYieldStep.LimitParameters;

                untypedDiscontinuousYieldStep.AssociatedAutoAnalysis = _model.Id;

                var (computedDiscontinuousYieldStrainIndex, discontinuousYieldStressIndex, computedDiscontinuousYieldVariableIndex, computedDiscontinuousYieldTimeIndex) = LimitParametersHelper.Indices(computedParameters);

                computedParameters[computedDiscontinuousYieldStrainIndex].Value = matrix[startupRingingEnd, StrainColumn] + _strainAdjustment;
                computedParameters[computedDiscontinuousYieldVariableIndex].Value = matrix[startupRingingEnd, StressColumn];
                // The discontinuous-yield range ends at the break row when one was found with a
                // positive index. Otherwise it ends at the last matrix row, which covers both -1
                // and break finding being off.
                var lastBreakIndex = offsetParallelStressIndex > 0 ? offsetParallelStressIndex : matrix.RowCount - 1;
                computedParameters[discontinuousYieldStressIndex].Value = matrix[lastBreakIndex, StrainColumn] + _strainAdjustment;
                computedParameters[computedDiscontinuousYieldTimeIndex].Value = matrix[lastBreakIndex, StressColumn];
                untypedDiscontinuousYieldStep.AssociatedAutoAnalysis = _model.Id;

                QueuedAnalyses.Add(new QueuedAnalysis(discontinuousYieldModelStep, false, false, 0));
            }

            if (_options.OtherOptions.FindUltimateStrength)
            {
                var ultimateStrengthModelStep = AnalysisManager.Instance.Create(AnalysisModels.UltimateStrength);

                ultimateStrengthModelStep.IsQueued = true;

                ultimateStrengthModelStep.Step.CopyInputDataFrom(this, true, true);

                var untypedUltimateStrengthStep     = ultimateStrengthModelStep.Step;

                var computedParameters              = untypedUltimateStrengthStep.LimitParameters;

                untypedUltimateStrengthStep.AssociatedAutoAnalysis = _model.Id;

                // Ultimate strength is seeded at the peak-stress row found at the start of the
                // run.
                var index0                            = maxStressIndex;

                var (computedUltimateStrainIndex, ultimateStressIndex, computedUltimateVariableIndex, computedUltimateTimeIndex) = LimitParametersHelper.Indices(computedParameters);

                computedParameters[computedUltimateStrainIndex].Value = matrix[index0, StrainColumn] + _strainAdjustment;
                computedParameters[computedUltimateVariableIndex].Value = matrix[index0, StressColumn];

                QueuedAnalyses.Add(new QueuedAnalysis(ultimateStrengthModelStep, false, false, 0));
            }

            // The results-zone matrix is where points are shown or hidden on the graph. Analysis
            // rows map to its point numbers through MatrixInputData.InputDataPointNumbers.
            var runOutputMatrix                                               = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix;

            var numberOfPointsInInputMatrix                                   = runOutputMatrix.PointCount;

            using (var transaction = Transaction.On(runOutputMatrix))
            {
                // Hiding applies only when post-break suppression is requested, break finding is
                // on and a break row was found. In every other case the same loop unhides the
                // points.
                var hideRestOfCurve                 = Options.BreakOptions.SuppressPostBreakData && breakOptions.FindBreakPoint && offsetParallelStressIndex != -1;

                // First affected row: two past the break when hiding, otherwise one past the peak.
                // It is clamped to the last row. Example: with 1000 rows and a break at 300 the
                // loop starts at row 302; a break at 998 clamps to 999.
                var pointNumberAfterMaximumStress   = Math.Min(hideRestOfCurve ? offsetParallelStressIndex + 2 : maxStressIndex + 1, matrix.RowCount - 1);

                var lastMatrixPoint                 = matrix.RowCount - 1;

                var visiblePointCount               = MatrixInputData.InputDataPointNumbers[0][pointNumberAfterMaximumStress];
                var totalPointCount                 = MatrixInputData.InputDataPointNumbers[0][lastMatrixPoint];

                // Runs from the point number of the first affected row up to, but not including,
                // the point number of the last row.
                for (var i = visiblePointCount; i < totalPointCount; i++)
                {
                    runOutputMatrix.SetPointHidden(i, hideRestOfCurve);
                }
            }

            // The tip is added only when auto-find ran, failed, and no fallback modulus type was
            // configured, which leaves the run without any modulus.
            if (linearAutoFindOptions.AutoFind && !foundLinearRegion && modulusOptions.NonAutoModulusType == MonotonicAutoFallbackModulusType.None)
			{
                _tips.Add(MonotonicAutoTip.ASTME3076FailedWithNoModulusFallback);
			}

            CreateTipsLabel();
        }

        /// <summary>
        /// The curve is a single point: the first matrix row with its strain shifted into corrected
        /// strain.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            outputMatrix.RowCount = 1;
            outputMatrix[0, 0]    = matrix[0, 0] + _strainAdjustment;
            outputMatrix[0, 1]    = matrix[0, 1];
        }

        /// <summary>
        /// Only numeric outputs are reset to NaN. Non-numeric outputs such as the tips text keep
        /// their values until CreateTipsLabel writes them again.
        /// </summary>
        private void ResetParametersForQueuedModels()
        {
            var parameters = OutputParameters;

            for (int i = 0, count = parameters.Count; i < count; i++)
            {
                var parameter = parameters[i];

                if (parameter.IsNumeric)
                {
                    parameter.Value = double.NaN;
                }
            }
        }

        /// <summary>
        /// Does nothing without a View, because child models are found through it.
        /// IgnoreParameterChanges is true while the child values are copied in. Only the toe
        /// correction and overall ASTM result take their visibility from this step's own label
        /// settings; all other flags come from the children or stay false.
        /// </summary>
        private void UpdateParametersForQueuedModels()
        {
            if (View != null)
            {
                IgnoreParameterChanges = true;

                var parameters = OutputParameters;

                Array.Clear(_outputParameterAdaptivelyVisible, 0, OutputIndexCount);

                for (var i = ToeStrainCorrectionIndexOutput; i <= ASTME3076SecondFitMetricYRangePercentageIndexOutput; i++)
                {
                    if (i == ToeStrainCorrectionIndexOutput || i == ASTM3076ResultIndexOutput)  // Toe strain correction and overall metric output
                    {
                        _outputParameterAdaptivelyVisible[i] = IsLabelVisible(AnalysisParameterType.OutputValue, i, out _, out _, LabelVisibility);
                    }
                }

                // Each child tagged with this model's id is matched by model type. Its values are
                // copied into the fixed output slots, and its own label visibility decides whether
                // each copied value is shown here.
                foreach (var id in FindAssociatedModels())
                {
                    var analysis = View.GetAnalysis(id);

                    if (analysis is MonotonicModulusWithOffsetYieldModel || analysis is MonotonicModulusModel)
                    {
                        // Plain modulus and offset-yield children share the modulus outputs at 18,
                        // 20, 21 and 22. Only the offset-yield child adds the offset strain input
                        // at 19 and the offset yield outputs at 23 and 24.
                        var isOffset = analysis is MonotonicModulusWithOffsetYieldModel;

                        var typedStep       = analysis.Step as MonotonicModulusWithOffsetYieldStep;
                        var visibility      = typedStep.LabelVisibility;
                        var modulusType     = typedStep.ModulusType;

                        var index1 = MonotonicModulusTypeIndexOutput;
                        parameters[index1].Value                  = (double)modulusType;
                        _outputParameterAdaptivelyVisible[index1] = visibility[LabelVisibilityKey.InputParameter(0)].Visible;

                        if (isOffset)
                        {
                            index1 = OffsetStrainInputIndexOutput;
                            parameters[index1].Value                  = typedStep.OffsetStrain;
                            _outputParameterAdaptivelyVisible[index1] = visibility[LabelVisibilityKey.InputParameter(1)].Visible;
                        }

                        index1 = MonotonicModulusIndexOutput;
                        parameters[index1].Value                  = typedStep.Modulus;
                        _outputParameterAdaptivelyVisible[index1] = visibility[LabelVisibilityKey.OutputParameter(0)].Visible;

                        index1 = MonotonicModulusXInterceptIndexOutput;
                        parameters[index1].Value                  = typedStep.ModulusXIntercept;
                        _outputParameterAdaptivelyVisible[index1] = visibility[LabelVisibilityKey.OutputParameter(1)].Visible;

                        index1 = StandardErrorIndexOutput;
                        parameters[index1].Value                  = typedStep.StandardErrorValue;
                        // Standard error is shown only for a Linear modulus, whatever the child's
                        // own label setting says.
                        _outputParameterAdaptivelyVisible[index1] = modulusType == MonotonicModulusType.Linear && visibility[LabelVisibilityKey.OutputParameter(2)].Visible;

                        if (isOffset)
                        {
                            index1 = OffsetYieldStrengthIndexOutput;
                            parameters[index1].Value                  = typedStep.OffsetYieldStrength;
                            _outputParameterAdaptivelyVisible[index1] = visibility[LabelVisibilityKey.OutputParameter(3)].Visible;

                            index1 = OffsetYieldStrainIndexOutput;
                            parameters[index1].Value                  = typedStep.OffsetYieldStrain;
                            _outputParameterAdaptivelyVisible[index1] = visibility[LabelVisibilityKey.OutputParameter(4)].Visible;
                        }
                    }
                    else if (analysis is MonotonicDiscontinuousYieldModel)
                    {
                        var typedStep       = analysis.Step as MonotonicDiscontinuousYieldStep;
                        var visibility      = typedStep.LabelVisibility;

                        // The discontinuous child's outputs 0 to 8 map in order onto indices 25 to
                        // 33.
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEUpperYieldStressIndexOutput, 0, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEUpperYieldStrainIndexOutput, 1, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPELowerYieldStressIndexOutput, 2, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPELowerYieldStrainIndexOutput, 3, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEYieldPointElongationIndexOutput, 4, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEZeroSlopeStressIndexOutput, 5, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEZeroSlopeStrainIndexOutput, 6, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEStrainHardeningStressIndexOutput, 7, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicYPEStrainHardeningStrainIndexOutput, 8, visibility, typedStep);
                    }
                    else if (analysis is MonotonicExtensionUnderLoadYieldModel)
                    {
                        var typedStep = analysis.Step as MonotonicExtensionUnderLoadYieldStep;
                        var visibility = typedStep.LabelVisibility;

#pragma warning disable CS0618 // Type or member is obsolete
                        // Yield stress is taken from the source step's input parameter. The next
                        // call fills yield strain from output 0 of the same step.
                        SetAdaptiveOutputFromInputParameterVisibility(MonotonicExtensionUnderLoadYieldStressIndexOutput, 0, visibility, typedStep);
#pragma warning restore CS0618 // Type or member is obsolete
                        SetAdaptiveOutputParameterVisibility(MonotonicExtensionUnderLoadYieldStrainIndexOutput,          0, visibility, typedStep);
                    }
                    else if (analysis is MonotonicFirstMaximumYieldModel)
                    {
                        var typedStep       = analysis.Step as MonotonicFirstMaximumYieldStep;
                        var visibility      = typedStep.LabelVisibility;

                        // First-maximum, break-point and ultimate-strength children each supply
                        // two outputs, 0 and 1. These map onto 36–37, 38–39 and 40–41
                        // respectively.
                        SetAdaptiveOutputParameterVisibility(MonotonicFirstMaximumYieldStressIndexOutput, 0, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(MonotonicFirstMaximumYieldStrainIndexOutput, 1, visibility, typedStep);
                    }
                    else if (analysis is BreakPointModel)
                    {
                        var typedStep       = analysis.Step as BreakPointStep;
                        var visibility      = typedStep.LabelVisibility;

                        SetAdaptiveOutputParameterVisibility(BreakElongationIndexOutput, 0, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(BreakStrengthIndexOutput, 1, visibility, typedStep);
                    }
                    else if (analysis is UltimateStrengthModel)
                    {
                        var typedStep = analysis.Step as UltimateStrengthStep;
                        var visibility = typedStep.LabelVisibility;

                        SetAdaptiveOutputParameterVisibility(UltimateElongationIndexOutput, 0, visibility, typedStep);
                        SetAdaptiveOutputParameterVisibility(UltimateStrengthIndexOutput, 1, visibility, typedStep);
                    }
                }

                IgnoreParameterChanges = false;
            }
        }

        /// <summary>
        /// Copies one child output value into this step's output slot, and takes its visibility
        /// from the child's label setting for that same output.
        /// </summary>
        private void SetAdaptiveOutputParameterVisibility(int parameterIndex, int sourceParameterIndex, AnalysisStepLabelVisibility labelVisibility, AnalysisStep sourceStep)
        {
            OutputParameters[parameterIndex].Value                       = sourceStep.OutputParameters[sourceParameterIndex].Value;
            _outputParameterAdaptivelyVisible[parameterIndex]            = labelVisibility[LabelVisibilityKey.OutputParameter(sourceParameterIndex)].Visible;
        }

        /// <summary>
        /// Same as the output variant, but both the value and the visibility come from a child
        /// input parameter.
        /// </summary>
        private void SetAdaptiveOutputFromInputParameterVisibility(int parameterIndex, int sourceParameterIndex, AnalysisStepLabelVisibility labelVisibility, AnalysisStep sourceStep)
        {
            OutputParameters[parameterIndex].Value                       = sourceStep.InputParameters[sourceParameterIndex].Value;
            _outputParameterAdaptivelyVisible[parameterIndex]            = labelVisibility[LabelVisibilityKey.InputParameter(sourceParameterIndex)].Visible;
        }

        /// <summary>
        /// Only output-parameter keys consult the flags from UpdateParametersForQueuedModels; any
        /// other label key is reported as not adaptively visible.
        /// </summary>
        protected override bool IsLabelAdaptivelyVisible(AnalysisLabelVisibility item)
        {
            if (LabelVisibilityKey.TryGetOutputParameterIndex(item.Key, out var index))
            {
                return _outputParameterAdaptivelyVisible[index];
            }
            else 
                return false;
        }

        /// <summary>
        /// Evaluated lazily through yield return, so the View's models are scanned only when the
        /// sequence is enumerated. Matching uses the AssociatedAutoAnalysis id that DoAnalysis sets
        /// on each child.
        /// </summary>
        private IEnumerable<Guid> FindAssociatedModels()
        {
            foreach (var modelId in View.AnalysisModelIds)
            {
                var thisAnalysis = View.GetAnalysis(modelId);

                if (thisAnalysis.Step.AssociatedAutoAnalysis == _model.Id)
                {
                    yield return modelId;
                }
            }
        }

        /// <summary>
        /// Refreshing here keeps the copied child results and their visibility current whenever
        /// labels or log text are produced.
        /// </summary>
        protected override void BeforeGetLabelOrLogText()
        {
            UpdateParametersForQueuedModels();
        }

        private int FindMaxStressIndex()
        {
            // GetMax reports the row of the largest stress; DoAnalysis uses that row as the upper
            // bound of every search.
            matrix.GetMax(StressColumn, out var maxStressIndex);

            return maxStressIndex;
        }

        /// <summary>
        /// Runs three least-squares derivative passes with windows 2, 4 and 6. Each pass records
        /// the last row from startIndex up to 80 percent of maxIndex where the derivative column is
        /// zero or negative, or 0 if none. The largest row across passes is returned.
        /// </summary>
        private int FindStartupRingingEnd(int startIndex, int maxIndex)
        {
            var derivative = new AnalysisMatrix(matrix.RowCount, 2);

            var maxRingingEndIndex = -1;

            for (var i = RingingDerivativeWindowPointCountDivisorStart;
                     i <= RingingDerivativeWindowPointCountDivisorEnd;
                     i += RingingDerivativeWindowPointCountDivisorStep)
            {
                DerivativeStep.DoLeastSquaresWindow(matrix, derivative, DerivativeAndSmoothingWindowType.Fixed, i, 2, 0);

                var thisRingingEndIndex = 0;

                for (int j = startIndex, end = maxIndex * RingingSearchMaxXPercentage / LinearRegionSearchRegionCount; j < end; j++)
                {
                    if (derivative[j, 1] <= 0)
                    {
                        thisRingingEndIndex = j;
                    }
                }

                if (thisRingingEndIndex > maxRingingEndIndex)
                {
                    maxRingingEndIndex = thisRingingEndIndex;
                }
            }

            return maxRingingEndIndex;
        }

        /// <summary>
        /// Splits the range into equal chunks of max(n / 100, 50) rows and fits each one. The chunk
        /// with the largest slope is the reference. Example: 2000 points give 50-row chunks and 40
        /// chunks; 10000 points give 100-row chunks.
        /// </summary>
        private (int linearRegionStart, int linearRegionEnd, double computedToeCorrection) FindModulusLinearRegion(int startIndex, int endIndex)
        {
            var numberOfPoints = endIndex - startIndex + 1;

            var numberOfChildRegions = Math.Max(numberOfPoints / LinearRegionSearchRegionCount, LinearRegionSearchMinPointCount);
            var startRegionIndex = 0;
            var subRegionIndex = 0;
            var regionStatsList = new List<Statistics>();
            var bestSlopeStatistic = double.NegativeInfinity;
            var bestSlopeIndex = -1;

            while (startRegionIndex + numberOfChildRegions <= numberOfPoints)
            {
                var subRegionStatistics = new Statistics(matrix, StrainColumn, StressColumn, numberOfChildRegions, startRegionIndex + startIndex);

                regionStatsList.Add(subRegionStatistics);

                var thisSlope = subRegionStatistics.Slope;

                if (thisSlope > bestSlopeStatistic)
                {
                    bestSlopeIndex = subRegionIndex;
                    bestSlopeStatistic = thisSlope;
                }

                startRegionIndex += numberOfChildRegions;
                subRegionIndex++;
            }

            // For each other chunk, the chunk's fit and the reference fit are compared at the
            // chunk's middle strain. A deviation over 3 percent before the reference moves the
            // start boundary forward. The first such deviation after the reference ends the region
            // and stops the scan.
            var bestSlopeStats             = regionStatsList[bestSlopeIndex];

            var numberOfSubRegionsUsed     = subRegionIndex;

            var firstLinearRegion          = -1;
            var lastLinearRegion           = LinearRegionSearchRegionCount;

            for (var i = 0; i < numberOfSubRegionsUsed; i++)
            {
                if (i != bestSlopeIndex)
                {

                    var regionStats            = regionStatsList[i];

                    var checkXValue            = (regionStats.MaxX + regionStats.MinX) / 2.0;

                    var checkYValue            = regionStats.GetYAt(checkXValue);

                    var bestStatsValue         = bestSlopeStats.GetYAt(checkXValue);

                    // Relative error against the reference fit. Example: a chunk value of 102
                    // against a reference value of 100 gives 2 percent, which stays inside the 3
                    // percent threshold.
                    var percentError           = Math.Abs((checkYValue - bestStatsValue) / bestStatsValue) * 100.0;

                    if (percentError > LinearRegionSearchDeviationThreshold)
                    {
                        if (i < bestSlopeIndex)
                        {
                            firstLinearRegion = i;
                        }
                        else
                        {
                            lastLinearRegion = i;
                            break;
                        }
                    }
                }
            }

            // The region starts with the chunk after the last deviating chunk before the
            // reference, and ends with the last row before the first deviating chunk after it. The
            // negative intercept of a fit over that span is returned as the toe correction.
            var computedFirstLinearRegion  = startIndex + (firstLinearRegion + 1) * numberOfChildRegions;
            var computedLastLinearRegion   = (startIndex + lastLinearRegion * numberOfChildRegions) - 1;

            var computedGuessStatistics    = new Statistics(matrix, StrainColumn, StressColumn, computedLastLinearRegion - computedFirstLinearRegion + 1, computedFirstLinearRegion);

            return (computedFirstLinearRegion, computedLastLinearRegion, -computedGuessStatistics.XIntercept);
        }

        /// <summary>
        /// Scans forward from the peak-stress row. A break is the row just before the first
        /// step-to-step stress drop larger than 1 percent of the peak. Example: with a peak of 1000
        /// the threshold is 10, so going from 990 to 975 returns the row holding 990.
        /// </summary>
        private int FindBreakPoint(TAMatrix matrix, int timeColumn, int stressColumn, bool markAtPercentageIfBreakNotFound, double markAtPercentage, int maxStressIndex)
        {
            var maxStress = matrix[maxStressIndex, stressColumn];

            var stressDropThreshold = maxStress * 0.01;

            var pointCount = matrix.RowCount;

            var time = matrix[maxStressIndex, timeColumn];
            var stress = matrix[maxStressIndex, stressColumn];

            var lastStress = stress;

            // Despite its name, this is a stress level, the given percentage of peak stress. With
            // the option on, the first row whose stress falls below it marks the fallback break
            // one row earlier, and this is used only if no sharp drop is found.
            var percentageIndex = maxStress * (markAtPercentage / 100);

            var percentageBreakIndex = -1;

            for (var i = maxStressIndex + 1; i < pointCount; i++)
            {
                var nextStress = matrix[i, stressColumn];

                if (lastStress - nextStress > stressDropThreshold)
                {
                    return i - 1;
                }
                
                if (markAtPercentageIfBreakNotFound && percentageBreakIndex == -1 && nextStress < percentageIndex)
                {
                    percentageBreakIndex = i - 1;
                }

                lastStress = nextStress;
            }

            // Returns -1 when there is no sharp drop and no usable percentage fallback.
            return percentageBreakIndex;
        }

        private void CreateTipsLabel()
        {
            var resultText  = new StringBuilder();

            var tips        = _tips.ToString();

            // Tip text longer than 10 characters is pushed onto its own line by a leading newline.
            if (tips.Length > 10)
            {
                resultText.Append(Environment.NewLine);
            }

            resultText.Append(tips);

            ((SuperValue)OutputParameters[TipsIndexOutput].Scalar).SetValue(resultText.ToString());
        }

        private int AlgorithmVersion { get { return 1; } }

        /// <summary>
        /// Tips and the ASTM outputs add conditions on top of the base visibility. The Tips label
        /// never suppresses its text and shows only when ShowTipsOnGraph is set. Outputs 2 to 17
        /// show only when auto-find is enabled.
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            var result = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);

            if (type == AnalysisParameterType.OutputValue)
            {
                if (index == TipsIndexOutput) // Tips
                {
                    suppressText = false;
                    result       = _options.OtherOptions.ShowTipsOnGraph && result;
                }
                else if (index >= ASTM3076ResultIndexOutput && index <= ASTME3076SecondFitMetricYRangePercentageIndexOutput)
                {
                    var linearAutoFindOptions                   = _options.LinearAutoFindOptions;

                    result                             = linearAutoFindOptions.AutoFind && result;

                    if (result)
                    {
                        var reportingLevel              = linearAutoFindOptions.ReportingLevel;

#pragma warning disable CS0618 // Type or member is obsolete
                        // In these conditions && binds tighter than ||. OverallPassFailOnly hides
                        // every detail group. OverallPassFailAndFailSections hides a group only
                        // when that group passed. The overall result at index 2 falls outside all
                        // three groups, so it always stays subject to the auto-find check alone.
                        if (index >= ASTME3076FirstDataMetricPassedIndexOutput && index < ASTME3076FirstFitMetricPassedIndexOutput)
                        {
                            if (reportingLevel == ASTME3076ReportingLevel.OverallPassFailOnly || 
                                reportingLevel == ASTME3076ReportingLevel.OverallPassFailAndFailSections && ASTME3076FirstDataMetricPassed)
                            {
                                result                   = false;
                            }
                        }
                        else if (index >= ASTME3076FirstFitMetricPassedIndexOutput && index < ASTME3076SecondFitMetricPassedIndexOutput)
                        {
                            if (reportingLevel == ASTME3076ReportingLevel.OverallPassFailOnly || 
                                reportingLevel == ASTME3076ReportingLevel.OverallPassFailAndFailSections && ASTME3076FirstFitMetricPassed)
                            {
                                result                   = false;
                            }
                        }
#pragma warning restore CS0618 // Type or member is obsolete

                        if (index >= ASTME3076SecondFitMetricPassedIndexOutput)
                        {
                            if (reportingLevel == ASTME3076ReportingLevel.OverallPassFailOnly || 
                                reportingLevel == ASTME3076ReportingLevel.OverallPassFailAndFailSections && ASTME3076SecondFitMetricPassed)
                            {
                                result                   = false;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// With adjustable geometry, the registered scalar shifts the whole strain column and is
        /// added to the geometry's zero adjustment, so the two stay in step. Without geometry
        /// nothing changes, and the method always reports true.
        /// </summary>
        public override bool AddAdditionalScalar()
        {
            var geometry = AdjustableGeometry;

            if (geometry != null)
            {
                var adjust = _additionalInputZoneScalar.Value;

                matrix.AddToColumn(StrainColumn, adjust);

                geometry.ExtensionalStrainZeroAdjustment += adjust;
            }

            return true;
        }

        /// <summary>
        /// Null when the file's geometry does not support stress and strain adjustment; in that
        /// case DoAnalysis skips the toe correction and AddAdditionalScalar skips the shift.
        /// </summary>
        private IGeometryAdjustAndCorrectStressAndStrain AdjustableGeometry { get { return ((IHasGeometry)((IResultsZoneMain)MatrixInputData.InputZone).File).Geometry as IGeometryAdjustAndCorrectStressAndStrain; } }

        protected override void AddLimitCurves() { }

        /// <summary>
        /// Only for a newly built step, not a deserialized one, the input must have a time column
        /// or CheckForAndAddTime must add one. Otherwise initialisation fails. FindBreakPoint and
        /// the modulus children are seeded from a matrix that includes column 2.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            var result = base.BespokeInitializationEpilogue();

            if (result)
            {
                if (!_deserialized)
                {
                    if (!CheckForAndAddTime())
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the overall pass flag and each sub-metric's pass flag and values into outputs 2
        /// to 17. IsLabelVisible reads these pass flags to decide which sections to hide.
        /// </summary>
        private void RegisterASTMMetric(ASTME3076OverallQualityMetric metric)
        {
            var firstDataMetric = metric.FirstDataQualityMetric;
            var firstFitMetric = metric.FirstFitQualityMetric;
            var secondFitMetric = metric.SecondFitQualityMetric;

            ASTME3076Result = metric.Passed;

            ASTME3076FirstDataMetricPassed = firstDataMetric.Passed;

            OutputParameters[ASTME3076FirstDataMetricMaximumNormalizedNoiseIndexOutput].Value = firstDataMetric.MaximumNormalizedNoise;
            OutputParameters[ASTME3076FirstDataMetricNormalizedNoiseXIndexOutput].Value = firstDataMetric.NormalizedNoiseX;
            OutputParameters[ASTME3076FirstDataMetricRelativeNoiseXIndexOutput].Value = firstDataMetric.RelativeNoiseX;
            OutputParameters[ASTME3076FirstDataMetricNormalizedNoiseYIndexOutput].Value = firstDataMetric.NormalizedNoiseY;
            OutputParameters[ASTME3076FirstDataMetricRelativeNoiseYIndexOutput].Value = firstDataMetric.RelativeNoiseY;
            
            ASTME3076FirstFitMetricPassed = firstFitMetric.Passed;

            OutputParameters[ASTME3076FirstFitMetricMaximumQuartileResidualSlopeCoefficientIndexOutput].Value = firstFitMetric.MaximumQuartileResidualSlopeCoefficient;
            OutputParameters[ASTME3076FirstFitMetricFirstQuartileResidualSlopeIndexOutput].Value = firstFitMetric.FirstQuartileResidualSlope;
            OutputParameters[ASTME3076FirstFitMetricRelativeFirstQuartileResidualSlopeIndexOutput].Value = firstFitMetric.RelativeFirstQuartileResidualSlope;
            OutputParameters[ASTME3076FirstFitMetricFourthQuartileResidualSlopeIndexOutput].Value = firstFitMetric.FourthQuartileResidualSlope;
            OutputParameters[ASTME3076FirstFitMetricRelativeFourthQuartileResidualSlopeIndexOutput].Value = firstFitMetric.RelativeFourthQuartileResidualSlope;

            ASTME3076SecondFitMetricPassed = secondFitMetric.Passed;

            OutputParameters[ASTME3076SecondFitMetricMinimumYRangePercentageIndexOutput].Value = secondFitMetric.MinimumYRangePercentage;
            OutputParameters[ASTME3076SecondFitMetricYRangePercentageIndexOutput].Value = secondFitMetric.YRangePercentage;
        }

        public MonotonicAutoStandardOptions Options
        {
            get
            {
                return _options;
            }
            // Change detection happens before the copy, so a null current value or one that is not
            // Equals to the new options counts as a change. The first assignment creates a Custom1
            // instance to copy into.
            set
            {
                var optionsChanged      = false;

                if (_options == null || !_options.Equals(value))
                {
                    optionsChanged      = true;
                }

                if (_options == null)
                {
                    _options = new MonotonicAutoStandardOptions(MonotonicStandardMode.Custom1);
                }

                _options.CopyFrom(value);

                // With a View and changed options, every child tagged with this model is deleted
                // and the queue and tips are cleared. The model is then re-registered and
                // restarted from input-parameter selection, which runs DoAnalysis again. Assigning
                // equal options copies them but does not rerun.
                if (View != null)
                {
                    var modelsQueued = FindAssociatedModels();

                    if (optionsChanged)
                    {
                        View.DeleteAnalyses(modelsQueued);
                        QueuedAnalyses.Clear();
                        _tips.Clear();

                        AnalysisManager.Instance.AddRunningModel(_model, View);

                        _model.Step.State = AnalysisStepState.SelectingInputParameters;

                        _model.Start(AnalysisModelThreading.Current);
                    }
                }
            }
        }

        /// <summary>
        /// Needed by FindAssociatedModels, the parameter copy-back and the rerun on option changes;
        /// each of these is skipped when View is null.
        /// </summary>
        public IAnalyseableView View { get; set; }

        /// <summary>
        /// The helper writes this step under ObjectTypeId and Version and calls FastWriteContent
        /// for the body.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The options are written first as a separate entity and linked through the Options
            // field. The base step's content is then written under the same entity id.
            var optionsEntityId = _options.Write(writer, context);

            writer.WriteField(entityId, Fields.Options, optionsEntityId);

            base.Write(writer, context, entityId);
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper      = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            // PreRead supplies the stored version and byte count. PostRead runs only if PreRead
            // succeeded, after the content has been read.
            var canContinue = helper.PreRead(out var thisVersion, out var thisByteCount);

            if (canContinue)
            {
                canContinue = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                helper.PostRead();
            }

            return canContinue;
        }

        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Data older than version 1 carries no options, so it keeps Custom1 defaults and skips
            // the base read.
            _options = new MonotonicAutoStandardOptions(MonotonicStandardMode.Custom1);

            if (thisVersion >= 1)
            {
                // The options are read before the base content, matching the write order.
                // base.Read is evaluated first in the return expression, so it runs even when
                // reading the options failed.
                var optionsRead = _options.Read(reader, log, o);

                return base.Read(reader, log, o) && optionsRead;
            }
            else
                return true;
        }

        /// <summary>
        /// Written into the data. FastReadContent reads options only when the stored version is at
        /// least 1, so raising this requires matching read logic.
        /// </summary>
        private byte Version { get { return 1; } }
        private short ObjectTypeId { get { return 12090; } }
    }
}
