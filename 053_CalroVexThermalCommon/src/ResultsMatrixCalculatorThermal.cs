/*
 * Extends the general results-matrix calculator with thermal rules: which variables are standard,
 * graphed and tabulated per procedure and ramp type, how normalized, zone-time, water-activity and
 * Cp-standard columns are computed from their sources and written back into them, and how
 * heat-flow columns change sign when the exotherm direction flips. Normalized variables are read
 * once into three static maps from normalized id to source id, which the per-point calculations,
 * dependency maps and standard lists all consult. Sample sizes are cached in NaN-marked fields
 * that the zone-scalar and sample change handlers clear. DoInitializeCalculations must run before
 * per-point work, as it sets the sample, maps and user Cp list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using CalroVex;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Class for calculating data that is necessary for use in Thermal applications.
    /// </summary>
    public class ResultsMatrixCalculatorThermal : ResultsMatrixCalculator
    {
        /// <summary>
        /// The file's sample, cast to SampleThermal in DoInitializeCalculations and null until
        /// then. SampleSize and SampleBSize fall back to its SampleSize and ReferenceSize, or to
        /// 0.0 while it is still null. ToggleExotherm() flips its IsExothermDown flag, so that call
        /// needs the field to be set first.
        /// </summary>
        private SampleThermal _sample;

        /// <summary>
        /// Maps each normalized heat-flow variable id (the key) to the id of the raw variable it is
        /// divided from (the value). The field is static, so one map is shared by every instance of
        /// this calculator and is filled once by the first InitializeNormalizedVariables call.
        /// </summary>
        private static Dictionary<Guid, Guid> _normalizedHeatFlow;
        /// <summary>
        /// Same key-to-source layout as the heat-flow map, for heat-capacity variables. Values are
        /// divided by the sample size when computed forward and multiplied by it when written back.
        /// </summary>
        private static Dictionary<Guid, Guid> _normalizedHeatCapacity;
        /// <summary>
        /// Same layout for weight variables, but these are turned into percentages: value times 100
        /// over the size going forward, and percent over 100 times the size going back. It is
        /// protected, unlike the other two maps, so derived calculators can read it.
        /// </summary>
        protected static Dictionary<Guid, Guid> _normalizedWeight;

        // Indicates whether this class should ignore sample observer changes
        // True if it should ignore sample observer changes
        // False if it should handle sample observer changes
        public bool IgnoreSampleChanged { get; set; }

        /// <summary>
        /// Cached sample size. NaN means "not looked up yet", and any other value, zero included,
        /// is returned as is until a change handler sets it back to NaN.
        /// </summary>
        private double _sampleSize = double.NaN;
        /// <summary>
        /// Cached reference (sample B) size, using the same NaN-means-stale rule as _sampleSize. It
        /// is used for any variable whose source is WeightB_MG.
        /// </summary>
        private double _sampleBSize = double.NaN;

        /// <summary>
        /// Empty hook that derived calculators may override. No code in this class calls it.
        /// </summary>
        public virtual void InitCalculator()
        {
        }

        /// <summary>
        /// X-axis variables against which a derivative of a weight-percent variable is recognised
        /// in GetDefaultAxisScaleType. A derivative taken against any other x variable keeps the
        /// base scale type.
        /// </summary>
        private readonly List<Guid> _derivativeXVariableIds = new List<Guid>
            {
                    VariableConstants.ZoneTimeSeconds,
                    VariableConstants.ExperimentTimeSeconds,
                    VariableConstants.Temperature
            };


        /// <summary>
        /// Ids that CalcValue and CalcFromValue handle as user Cp standard columns.
        /// InitializeUserCpStandardsVariables resets it to an empty list, so in this class only an
        /// override can put ids into it. It must be set before CalcValue reaches its user-Cp check,
        /// or that check dereferences null.
        /// </summary>
        protected List<Guid> _userCpStandardVariableList;

        /// <summary>
        /// Set only by the two-argument constructor. When true, GetDefaultGraphVariables returns
        /// the base defaults unchanged, and CanCalculateNormalizedVariables reports true even when
        /// both sample sizes are zero.
        /// </summary>
        protected bool _forTextImport;

        /// <summary>
        /// gets or sets the variables that can't have extended fast results for this calculator.
        /// </summary>
        /// <value>The unsuitable calculated variables.</value>
        protected override List<Guid> UnsuitableCalculatedVariables
        {
            get
            {
                // Starts from the base list and adds ClockTime, so clock time is never offered as
                // an extended fast result for thermal files.
                List<Guid> unsuitableCalculatedVariables = base.UnsuitableCalculatedVariables;
                // The Contains check keeps ClockTime from being listed twice if the list returned
                // by the base already holds it.
                if (!unsuitableCalculatedVariables.Contains(VariableConstants.ClockTime))
                {
                    unsuitableCalculatedVariables.Add(VariableConstants.ClockTime);
                }
                return unsuitableCalculatedVariables;
            }
        }


        /// <summary>
        /// Gets a value indicating whether this instance can user delete points.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can user delete points; otherwise, <c>false</c>.
        /// </value>
        public override bool CanUserDeletePoints
        {
            get
            {
                // Point deletion is refused only for the procedure type whose enum value is 8.
                // Every other procedure type allows it.
                return (this.ProcedureType != (ProcedureType)8);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user can insert points in this file.
        /// </summary>
        /// <value>
        /// <c>true</c> if the user can insert points; otherwise, <c>false</c>.
        /// </value>
        public override bool CanUserInsertPoints
        {
            get
            {
                // Uses the same test as CanUserDeletePoints, so insertion and deletion are always
                // allowed or refused together.
                return (this.ProcedureType != (ProcedureType)8);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [supports dual x axis].
        /// </summary>
        /// <value><c>true</c> if [supports dual x axis]; otherwise, <c>false</c>.</value>
        public override bool SupportsDualXAxis
        {
            // Dual x axes are offered for every thermal procedure and ramp type, without any
            // check.
            get
            { return true; }
        }

        protected override List<Guid> AnalysisModelPreferredOrder
        {
            get
            {
                // A new list is built on each read, so a caller that changes the returned list
                // does not affect later reads. A model's position in this list is its preferred
                // order; the base class consumes the list.
                return new List<Guid>
                    {
                        AnalysisModels.TGAAuto,
                        AnalysisModels.GlassTransition,
                        AnalysisModels.StepTransition,
                        AnalysisModels.PeakIntegration,
                        AnalysisModels.Onset2,
                        AnalysisModels.Endset2,
                        AnalysisModels.PeakMax,
                        AnalysisModels.TGAWeight,
                        AnalysisModels.TGAWeightLoss,
                        AnalysisModels.TGAResidue,
                        AnalysisModels.TGASignalChange,
                        AnalysisModels.TGAReset,
                        AnalysisModels.SignalMin,
                        AnalysisModels.SignalMax,
                        AnalysisModels.SignalChange,
                        AnalysisModels.CurveYatX,
                        AnalysisModels.CurveXatY,
                        AnalysisModels.StraightLine,
                        AnalysisModels.OxidationTemperature,
                        AnalysisModels.OxidationTime,
                        AnalysisModels.WaxContentHeavy,
                        AnalysisModels.WaxContentLight,
                        AnalysisModels.RunningIntegral,
                        AnalysisModels.Polynomial,
                        AnalysisModels.Exponential,
                        AnalysisModels.DSCAuto

                    };
            }
        }

        /// <summary>
        /// Handles zone scalar changes. A value change of the sample-size or reference-size scalar
        /// clears only that cached size, while a visibility change of either scalar clears both,
        /// because either one can alter which source the size comes from. The base handler runs
        /// first; after it, a cleared cache triggers a refresh through OnSampleChanged.
        /// </summary>
        protected override void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            // Records whether a size cache was cleared, so the refresh at the end runs only for
            // the size scalars and not for every zone scalar change.
            bool calcSampleSize = false;
            if (e is ScalarChangedEventArgs)
            {
                // A value change of the sample-size scalar invalidates only _sampleSize. The
                // reference size keeps its cached value.
                if ((e as ScalarChangedEventArgs).ScalarId == ScalarIds.ThermalSampleSize)
                {
                    this._sampleSize = double.NaN;
                    calcSampleSize = true;
                }
                else if ((e as ScalarChangedEventArgs).ScalarId == ScalarIds.ThermalReferenceSize)
                {
                    // A value change of the reference-size scalar invalidates only _sampleBSize.
                    this._sampleBSize = double.NaN;
                    calcSampleSize = true;
                }
            }
            else if (e is ScalarVisibilityChangedInPoolEventArgs)
            {
                // A visibility change is not tied to one value, so both caches are cleared when
                // either size scalar is shown or hidden in the pool.
                Guid scalarId = (e as ScalarVisibilityChangedInPoolEventArgs).ScalarId;
                if (scalarId == ScalarIds.ThermalReferenceSize ||
                    scalarId == ScalarIds.ThermalSampleSize)
                {
                    this._sampleSize = Double.NaN;
                    this._sampleBSize = Double.NaN;
                    calcSampleSize = true;
                }
            }

            // The base handler runs before the refresh below, so its work on the changed scalar is
            // finished before dependent columns are reloaded.
            base.OnZoneScalarsChanged(sender, e);

            if (calcSampleSize)
            {
                // Null arguments pass OnSampleChanged's file-name test, so unless
                // IgnoreSampleChanged is set this raises the reload event and calls the base
                // sample handler. The caches are already NaN here, so the next SampleSize or
                // SampleBSize read looks the size up again.
                this.OnSampleChanged(null, null);
            }
        }

        /// <summary>
        /// Gets the size of the sample.
        /// </summary>
        /// <value>The size of the sample.</value>
        protected double SampleSize
        {
            get
            {
                // The lookup runs only while the cache is NaN. Once a number, zero included, is
                // stored, it is returned directly until a handler resets it.
                if (double.IsNaN(_sampleSize))
                {
                    // First choice is the zone's sample-size scalar. If the pool does not contain
                    // it, NaN is kept so that the next fallback is tried.
                    _sampleSize = Matrix.Zone.ScalarPool.ContainsScalar(ScalarIds.ThermalSampleSize)
                                    ? Matrix.Zone.ScalarPool[ScalarIds.ThermalSampleSize].GetDouble()
                                    : double.NaN;
                    if (double.IsNaN(_sampleSize))
                    {
                        // Second choice is the sample object's SampleSize. With no sample yet the
                        // size becomes 0.0, which sends it on to the data-based fallback below.
                        _sampleSize = _sample == null ? 0.0 : _sample.SampleSize;
                    }

                    // Last resort, used only when the size so far counts as zero and the matrix
                    // has points: the value of the first point of the Weight column, or of
                    // WeightA_MG if Weight is absent. For example, no scalar, no sample and a
                    // first Weight value of 12.3 give a size of 12.3.
                    if (_sampleSize.IsZeroish() && Matrix.PointCount > 0)
                    {
                        if (Matrix.ContainsVariable(ThermalVariableConstants.Weight))
                        {
                            _sampleSize = Matrix.GetDouble(ThermalVariableConstants.Weight, 0);
                        }
                        else if (Matrix.ContainsVariable(ThermalVariableConstants.WeightA_MG))
                        {
                            _sampleSize = Matrix.GetDouble(ThermalVariableConstants.WeightA_MG, 0);
                        }
                    }
                }
                // If neither weight column exists, or the matrix has no points yet, zero is cached
                // and returned. It then stays zero until a change handler clears the cache.
                return _sampleSize;
            }
        }

        /// <summary>
        /// Gets the size of the Sample B.
        /// </summary>
        /// <value>The size of the sample B.</value>
        protected double SampleBSize
        {
            get
            {
                // Same lazy lookup as SampleSize, applied to the reference side and guarded by the
                // same NaN marker.
                if (double.IsNaN(_sampleBSize))
                {
                    // First choice is the zone's reference-size scalar. NaN is kept when the pool
                    // does not contain it.
                    _sampleBSize = Matrix.Zone.ScalarPool.ContainsScalar(ScalarIds.ThermalReferenceSize)
                                    ? Matrix.Zone.ScalarPool[ScalarIds.ThermalReferenceSize].GetDouble()
                                    : double.NaN;
                    if (double.IsNaN(_sampleBSize))
                    {
                        // Second choice is the sample's ReferenceSize, or 0.0 when no sample has
                        // been set yet.
                        _sampleBSize = _sample == null ? 0.0 : _sample.ReferenceSize;
                    }

                    // Unlike SampleSize, this has only one data fallback: the first point of
                    // WeightB_MG. There is no plain Weight alternative.
                    if (_sampleBSize.IsZeroish() && Matrix.PointCount > 0)
                    {
                        if (Matrix.ContainsVariable(ThermalVariableConstants.WeightB_MG))
                        {
                            _sampleBSize = Matrix.GetDouble(ThermalVariableConstants.WeightB_MG, 0);
                        }
                    }
                }
                return _sampleBSize;
            }
        }

        public static IVariablesApp VariablesApp
        {
            get
            {
                // The running application is cast with as, so an application that does not
                // implement IVariablesApp yields null. That null is handed to
                // CheckParameter.ForAsFailure under the name variablesApp before the property
                // returns it.
                var app = MainApp.App as IVariablesApp;
                CheckParameter.ForAsFailure(app, "variablesApp");
                return app;
            }
        }

        /// <summary>
        /// Gets the default standard variables.
        /// This will return the list of tests in this file that have valid temperature information.
        /// </summary>
        /// <returns></returns>
        public override List<Guid> DefaultStandardVariables
        {
            get
            {
                // Order matters here. The procedure and ramp types are checked first, because
                // InitializeStandardVariables switches on them. The normalized maps are built
                // next, because AddNormalizedStandardVariables iterates them. Only then is the
                // list filled and returned.
                CheckProcedureAndRampTypeInitialized();
                InitializeNormalizedVariables();
                InitializeStandardVariables();
                return this.StandardVariables;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsMatrixCalculatorThermal"/> class.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public ResultsMatrixCalculatorThermal(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsMatrixCalculatorThermal"/> class.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="forTextImport">if set to <c>true</c> [for text import].</param>
        public ResultsMatrixCalculatorThermal(ResultsMatrix matrix, bool forTextImport)
            : this(matrix)
        {
            // Runs after the one-argument constructor, so the base constructor has already
            // completed by the time the text-import flag is stored.
            this._forTextImport = forTextImport;
        }

        /// <summary>
        /// Does the initialize calculations.
        /// This will initialize all member variables and populate the VariableMaps.
        /// </summary>
        protected override void DoInitializeCalculations()
        {
            // The procedure and ramp types are checked before any of the setup below relies on
            // them.
            CheckProcedureAndRampTypeInitialized();

            // Direct casts throw InvalidCastException if the file does not implement IHasSample or
            // its sample is not a SampleThermal. This must run before any SampleSize read so the
            // sample-based fallback can be used.
            _sample = (SampleThermal)((IHasSample)Matrix.File).Sample;
            // Both lists must be set before PopulateVariableMaps, which iterates the normalized
            // maps. CalcValue and CalcFromValue also test membership in these maps and in the user
            // Cp list on every uncached lookup.
            InitializeNormalizedVariables();
            InitializeUserCpStandardsVariables();

            // Registers the dependencies and back-calculation entries for every normalized,
            // zone-time and water-activity variable, then calls the instrument hook and the base.
            PopulateVariableMaps();
        }

        /// <summary>
        /// Fills the three static normalized maps from every Normal-type variable the variables
        /// manager knows. A variable counts when it carries the normalized relationship at index 0,
        /// and its sub-type chooses the map it goes into.
        /// </summary>
        protected virtual void InitializeNormalizedVariables()
        {
            // Only the heat-flow map is tested. Because the maps are static and filled together,
            // any later call from any instance returns here, and variables registered after the
            // first call are never added.
            if (_normalizedHeatFlow != null)
            {
                return;
            }
            _normalizedHeatFlow = new Dictionary<Guid, Guid>();
            _normalizedHeatCapacity = new Dictionary<Guid, Guid>();
            _normalizedWeight = new Dictionary<Guid, Guid>();
            foreach (Variable variable in VariablesManager.Instance.GetVariables(VariableType.Normal))
            {
                // Skips variables without the normalized relationship, and those for which it is
                // not at relationship index 0.
                if (!variable.HasRelationship(Variable.NormalizedRelationship) ||
                    variable.GetVariableRelationshipIndex(Variable.NormalizedRelationship) != 0)
                {
                    continue;
                }
                // Sub-types are compared with ordinal, case-insensitive comparison, so "HeatFlow"
                // and "heatflow" select the same map.
                string subType = variable.GetRelationshipSubType(Variable.NormalizedRelationship);
                if (string.Compare(subType, "heatflow", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    List<Guid> relatedIds = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                    if (relatedIds.Count > 0)
                    {
                        // The first related id becomes the key and this variable's own id the
                        // value. The normalized variable is therefore looked up by the related id,
                        // and this variable is its source. Dictionary.Add throws ArgumentException
                        // if two variables name the same related id; a variable with no related
                        // ids is skipped.
                        _normalizedHeatFlow.Add(relatedIds[0], variable.Id);
                    }
                }
                else if (string.Compare(subType, "heatcapacity", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    List<Guid> relatedIds = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                    if (relatedIds.Count > 0)
                    {
                        // Same key-to-source rule as the heat-flow branch, writing into the
                        // heat-capacity map.
                        _normalizedHeatCapacity.Add(relatedIds[0], variable.Id);
                    }
                }
                else if (string.Compare(subType, "weight", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    List<Guid> relatedIds = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                    if (relatedIds.Count > 0)
                    {
                        // Same key-to-source rule, writing into the weight map, whose values are
                        // later treated as percentages of the sample size.
                        _normalizedWeight.Add(relatedIds[0], variable.Id);
                    }
                }
                else
                {
                    // An unknown sub-type is only traced; the variable is left out of all three
                    // maps.
                    Trace.WriteLine("Invalid sub-type " + subType);
                }
            }
            // The trace reports the heat-flow and heat-capacity counts only; the weight count is
            // not included.
            Trace.WriteLine("Found " + _normalizedHeatFlow.Keys.Count + " normalized heat flow and " + _normalizedHeatCapacity.Keys.Count + " normalized heat capacity");
        }

        protected virtual void InitializeUserCpStandardsVariables()
        {
            // A fresh empty list on each call. Any user Cp standard ids have to be added by an
            // override after this runs.
            _userCpStandardVariableList = new List<Guid>();
        }

        /// <summary>
        /// Gets the extended fundamental variables.
        /// </summary>
        /// <returns>list of variable Ids</returns>
        protected override List<Guid> GetExtendedFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // The procedure and ramp types are checked before the base gathers the fundamental
            // variables and their storage types.
            CheckProcedureAndRampTypeInitialized();
            return base.GetExtendedFundamentalVariables(out storageTypes);
        }

        /// <summary>
        /// Gets the default graph variables.
        /// </summary>
        /// <returns></returns>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Text-import files skip all the procedure-specific defaults below, and the procedure
            // and ramp check, and use the base defaults.
            if (_forTextImport)
            {
                return base.GetDefaultGraphVariables();
            }

            CheckProcedureAndRampTypeInitialized();

            // Stays true unless a branch finds no thermal defaults. A false value sends the method
            // to the base defaults, while a true value returns the collection as built, even if it
            // is empty.
            bool variablesSet = true;

            var graphAxisDefaultsCollection = new GraphAxisDefaultsCollection();

            Guid derivativeCoeffId;
            // Id of the first derivative of WeightPercent against Temperature, built with both
            // scale values 1.0 and both flags false. Several TGA branches add it at axis slot 3,
            // so the derivative is present by default.
            Guid derivedID = VariablesManager.Instance.Derivatives.GetSpecificDerivativeId(
                ThermalVariableConstants.WeightPercent,
                VariableConstants.Temperature,
                DerivativeType.First,
                String.Empty,
                String.Empty,
                1.0,
                1.0,
                false,
                false,
                out derivativeCoeffId);

            // Two-level choice: the procedure type picks a block, and within it the integer
            // RampType is cast to that procedure's own ramp enum.
            switch (this.ProcedureType)
            {
                case ProcedureType.DSCStandard:
                    switch ((DSCStandardRampType)this.RampType)
                    {
                        // A default label placed first is still taken only when no other case
                        // matches, so the three named ramps below override it.
                        default:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlow);
                            break;
                        case DSCStandardRampType.StdHeatingRep:
                        case DSCStandardRampType.StdCoolingRep:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlow);
                            graphAxisDefaultsCollection.AddVariable(3, VariableConstants.Temperature);
                            break;
                        case DSCStandardRampType.OnlyTemperature:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                            break;
                        case DSCStandardRampType.IsothermalAnnotate:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlow);
                            break;
                    }
                    break;
                case ProcedureType.DSCCalibration:
                    switch ((DSCCalibrationRampType)this.RampType)
                    {
                        case DSCCalibrationRampType.HeatFlowLin:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SampleTCUnc);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.DeltaTUncUVFilt);
                            break;
                        case DSCCalibrationRampType.TAWizHeat:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.CoefficientCs);
                            graphAxisDefaultsCollection.AddVariable(4, ThermalVariableConstants.CoefficientCr);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.CoefficientRs);
                            graphAxisDefaultsCollection.AddVariable(5, ThermalVariableConstants.CoefficientRr);
                            break;
                        case DSCCalibrationRampType.TAWizBalAna:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.TemperatureOffset);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.CellConstant);
                            break;
                        case DSCCalibrationRampType.TAWizHCanG:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SamplePanTC);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.HeatCapacityCalFactor);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.NormalizedDirectHeatCapacityUnc);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.NormalizedHeatCapStd);
                            break;
                        case DSCCalibrationRampType.TAWizHCMoCell:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.HeatCapacityCalFactor);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.NormalizedHeatCapStd);
                            break;
                        case DSCCalibrationRampType.TransAnalUnc:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.DeltaTUncUVFilt);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.DeltaT0UncUVFilt);
                            graphAxisDefaultsCollection.AddVariable(4, VariableConstants.Temperature);
                            break;
                        case DSCCalibrationRampType.TAWizHeatMoCell:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SamplePanTC);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedDirectHeatCapacityUnc);
                            break;
                        case DSCCalibrationRampType.TAWizHCPlusModCell:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal);
                            break;
                        case DSCCalibrationRampType.TAWizHeatDelta:
                        case DSCCalibrationRampType.TAWizHeatG:
                            // Delegates to the virtual GetTemperatureDataDefaults. It adds nothing
                            // in this class, so unless a derived class overrides it these two
                            // ramps return an empty collection while variablesSet stays true.
                            GetTemperatureDataDefaults(this.RampType, ref graphAxisDefaultsCollection);
                            break;
                        case DSCCalibrationRampType.HeatFlowQC:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.CycleNumber);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowLowIso);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowHighIso);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndIsothermalDifference:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowMean);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowBestFit);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.BaselineVerification_HeatFlowDiff);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndIsothermDifference1:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowDiff);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndStandardDeviation:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowStandardDeviation);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureVariedAndIsothermDifference:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowNoisePassLow);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowNoiseSigmaTwoHigh);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowNoiseSigmaTwoLow);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowNoisePassHigh);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowNoise);
                            break;
                        case DSCCalibrationRampType.HeatFlowVaryTemperatureAndCycleNumberAndIsothermDifference:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.CycleNumber);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.BaselineVerification_HeatFlowNoiseSigmaTwo);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.BaselineVerification_HeatFlowStartupTransient);
                            break;
                        case DSCCalibrationRampType.SapphireCpCal:
                            // Uses whatever variables sit in the matrix's first two columns,
                            // rather than fixed ids.
                            graphAxisDefaultsCollection.AddVariable(0, this.Matrix.GetVariable(0));
                            graphAxisDefaultsCollection.AddVariable(2, this.Matrix.GetVariable(1));
                            break;
                        default:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, VariableConstants.HeatFlow);
                            break;
                    }
                    break;
                case ProcedureType.DSCModulated:
                    switch ((DSCModulatedRampType)this.RampType)
                    {
                        case DSCModulatedRampType.ExpHeat:
                        case DSCModulatedRampType.ExpCool:
                        case DSCModulatedRampType.MTMDSCExp:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatCapacityNonReversingFinal);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                            graphAxisDefaultsCollection.AddVariable(3, VariableConstants.Temperature);
                            break;
                        case DSCModulatedRampType.MTMDSCTemperature:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal);
                            break;
                        default:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_TotalHeatFlowFinal);
                            break;
                    }
                    break;
                case ProcedureType.TGAStandard:
                    switch ((TGAStandardRampType)this.RampType)
                    {
                        // Every TGA standard ramp other than OnlyDTA gets temperature against
                        // weight percent, plus the weight-percent derivative at slot 3.
                        default:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                            // the derivative was added as default in the old file, so add
                            // it to the matrix so it will appear in the derivative list
                            graphAxisDefaultsCollection.AddVariable(3, derivedID);
                            break;
                        case TGAStandardRampType.OnlyDTA:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.DtaFiltered_C);
                            break;
                    }
                    break;
                case ProcedureType.TGACalibration:
                    switch ((TGACalibrationRampType)this.RampType)
                    {
                        case TGACalibrationRampType.Weight:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SampleTemperatureUncorrected);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                            // the derivative was added as default in the old file, so add
                            // it to the matrix so it will appear in the derivative list
                            graphAxisDefaultsCollection.AddVariable(3, derivedID);
                            break;
                        case TGACalibrationRampType.DeltaTcorr:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SampleTemperatureUncorrected);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.DeltaTCorrected);
                            break;
                        case TGACalibrationRampType.Temperature:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SampleTemperatureUncorrected);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.Dta_C);
                            break;
                        case TGACalibrationRampType.Temperature_1:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SampleTemperatureUncorrected);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.Dta_C);
                            break;
                        case TGACalibrationRampType.TempOffs:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.TemperatureOffset);
                            break;
                        case TGACalibrationRampType.Magnetic:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.AverageADC);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.MagnetCorrection);
                            break;
                        case TGACalibrationRampType.TempCorr:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.MeterTemperatureAvg_C);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightADCAvg);
                            break;
                    }
                    break;
                case ProcedureType.TGAModulated:
                    // Only MTMTGAExp adds variables. Any other modulated TGA ramp leaves the
                    // collection empty while variablesSet stays true, so an empty collection is
                    // returned rather than the base defaults.
                    if ((TGAModulatedRampType)this.RampType == TGAModulatedRampType.MTMTGAExp)
                    {
                        graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                        graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                        // the derivative was added as default in the old file, so add
                        // it to the matrix so it will appear in the derivative list
                        graphAxisDefaultsCollection.AddVariable(3, derivedID);
                    }
                    break;
                case ProcedureType.PolarIsotherm:
                    graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                    graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.MassSpecCurrent);
                    break;
                case ProcedureType.BakeOut:
                    // Bake-out has no ramp switch. The first matching column is graphed: heat flow
                    // if present, else weight, else temperature, all against experiment time.
                    if (this.Matrix.ContainsVariable(VariableConstants.HeatFlow))
                    {
                        graphAxisDefaultsCollection.AddVariable(2, VariableConstants.HeatFlow);
                    }
                    else if (this.Matrix.ContainsVariable(ThermalVariableConstants.Weight))
                    {
                        graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.Weight);
                    }
                    else
                    {
                        graphAxisDefaultsCollection.AddVariable(2, VariableConstants.Temperature);
                    }
                    graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                    break;
                case ProcedureType.FTIR:
                    graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                    graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.FTIRIntensity);
                    break;
                case ProcedureType.ThermalAnalysis:
                    switch ((AnalysisThermalRampType)this.RampType)
                    {
                        case AnalysisThermalRampType.KineticIsothermal:
                        case AnalysisThermalRampType.KineticDynamic:
                            graphAxisDefaultsCollection.AddVariable(0, AnalysisThermalVariableConstants.ReactionTime);
                            graphAxisDefaultsCollection.AddVariable(2, AnalysisThermalVariableConstants.ReactionConversion);
                            graphAxisDefaultsCollection.AddVariable(3, AnalysisThermalVariableConstants.ReactionRate);
                            break;
                        case AnalysisThermalRampType.KineticAdvanced:
                        case AnalysisThermalRampType.KineticExpDecay:
                            graphAxisDefaultsCollection.AddVariable(0, AnalysisThermalVariableConstants.ReactionTime);
                            graphAxisDefaultsCollection.AddVariable(2, AnalysisThermalVariableConstants.ReactionConversion);
                            graphAxisDefaultsCollection.AddVariable(3, AnalysisThermalVariableConstants.ReactionRate);
                            break;
                        case AnalysisThermalRampType.ArrheniusKinetics:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.OneOverK);
                            graphAxisDefaultsCollection.AddVariable(2, AnalysisThermalVariableConstants.LnRateConstant);
                            graphAxisDefaultsCollection.AddVariable(3, AnalysisThermalVariableConstants.HalfLife);
                            // The half-life axis is set to a logarithmic scale. No other branch in
                            // this method sets a scale type.
                            graphAxisDefaultsCollection.SetScaleType(3, AxisScaleTypes.Log);
                            break;
                        case AnalysisThermalRampType.TOPEM:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, AnalysisVariableConstants.TemperatureOverHeatFlow);
                            break;
                        default:
                            // An unhandled kinetic ramp is only traced. The collection stays empty
                            // and variablesSet is still true, so no base fallback happens.
                            Trace.WriteLine("ResultsMatrixCalculatorThermal.GetDefaultGraphVariables unhandled rampType: " + (AnalysisThermalRampType)this.RampType);
                            break;
                    }
                    break;
                case ProcedureType.SDTStandard:
                    switch ((SDTStandardRampType)this.RampType)
                    {
                        case SDTStandardRampType.OnlyWeight:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                            break;
                        case SDTStandardRampType.OnlyTemperatureDifference:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.TemperatureDifference);
                            break;
                        case SDTStandardRampType.OnlyHeatFlow:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlow);
                            break;
                        default:
                            // The dual-sample flag comes from the file's scalar pool and counts as
                            // false when that scalar is absent.
                            var isDualSampleMode = false;
                            if (this.Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.IsDualSampleMode))
                            {
                                isDualSampleMode = this.Matrix.File.ScalarPool[ThermalScalarIds.IsDualSampleMode].GetBool();
                            }
                            // In dual-sample mode both weight percentages are graphed. Otherwise
                            // the plot shows normalized heat flow and weight percent.
                            if (isDualSampleMode)
                            {
                                graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                                graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightA_Percent);
                                graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.WeightB_Percent);
                            }
                            else
                            {
                                graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                                graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlow);
                                graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.WeightPercent);
                            }
                            break;
                    }
                    break;
                case ProcedureType.SDTModulated:
                    switch ((SDTModulatedRampType)this.RampType)
                    {
                        case SDTModulatedRampType.ExpHeat:
                        case SDTModulatedRampType.ExpCool:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatCapacityNonReversingFinal);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                            graphAxisDefaultsCollection.AddVariable(3, VariableConstants.Temperature);
                            break;
                        case SDTModulatedRampType.TemperatureStep:
                        case SDTModulatedRampType.TMASDTTemperatureStep:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                            break;
                        default:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.Modulated_TotalHeatFlowFinal);
                            break;
                    }
                    break;
                case ProcedureType.TMASDTModulated:
                    graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                    graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                    break;
                case ProcedureType.SDTCalibration:
                    switch ((SDTCalibrationRampType)this.RampType)
                    {
                        case SDTCalibrationRampType.DiffTemp:
                        case SDTCalibrationRampType.BaselineAna:
                            graphAxisDefaultsCollection.AddVariable(0, SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature);
                            graphAxisDefaultsCollection.AddVariable(2, SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference);
                            break;
                        case SDTCalibrationRampType.WeightCal:
                            graphAxisDefaultsCollection.AddVariable(0, SDTWeightCalAnalysisVariables.UncalibratedReferenceTemperature);
                            graphAxisDefaultsCollection.AddVariable(2, SDTWeightCalAnalysisVariables.UncalibratedTemperatureDifference);
                            break;
                        case SDTCalibrationRampType.TempCorr:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, SDTWeightCalAnalysisVariables.SampleWeightVariable);
                            graphAxisDefaultsCollection.AddVariable(4, SDTWeightCalAnalysisVariables.RefWeightVariable);
                            break;
                        case SDTCalibrationRampType.TempCalDelta:
                            graphAxisDefaultsCollection.AddVariable(0, SDTHeatFlowAnalysisVariables.TemperatureVariable);
                            graphAxisDefaultsCollection.AddVariable(2, SDTHeatFlowAnalysisVariables.DeltaTVariable);
                            break;
                        case SDTCalibrationRampType.HeatFlowCal:
                            graphAxisDefaultsCollection.AddVariable(0, SDTHeatFlowAnalysisVariables.TemperatureVariable);
                            graphAxisDefaultsCollection.AddVariable(2, SDTHeatFlowAnalysisVariables.DeltaTVariable);
                            graphAxisDefaultsCollection.AddVariable(3, SDTHeatFlowAnalysisVariables.Ecurve);
                            break;
                        case SDTCalibrationRampType.TempCal:
                            graphAxisDefaultsCollection.AddVariable(0, SDTTempCalAnalysisVariables.UncalibratedTemperature);
                            graphAxisDefaultsCollection.AddVariable(2, SDTTempCalAnalysisVariables.UncalibratedTemperatureDifference);
                            break;
                        case SDTCalibrationRampType.BalanceCal:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.SampleTempRawC);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.WeightPercent);
                            break;
                        case SDTCalibrationRampType.DSCHeatFlowCal:
                            graphAxisDefaultsCollection.AddVariable(0, SDTTempCalAnalysisVariables.TemperatureVariable);
                            graphAxisDefaultsCollection.AddVariable(2, SDTTempCalAnalysisVariables.UncalibratedHeatFlow);
                            break;
                        case SDTCalibrationRampType.SDTHeatCapacityCal:
                            graphAxisDefaultsCollection.AddVariable(0, SDTHeatCapAnalysisVariables.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, SDTHeatCapAnalysisVariables.UncalibratedCapacityNormalized);
                            break;
                        case SDTCalibrationRampType.HeatCapacityCal:
                            graphAxisDefaultsCollection.AddVariable(0, SDTHeatCapAnalysisVariables.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.HeatCapacityCalFactor);
                            graphAxisDefaultsCollection.AddVariable(3, SDTHeatCapAnalysisVariables.UncalibratedCapacityNormalized);
                            graphAxisDefaultsCollection.AddVariable(3, ThermalVariableConstants.NormalizedHeatCapStd);
                            break;
                    }
                    break;
                case ProcedureType.TMASubmersion:
                    switch ((TMACalibrationRampType)this.RampType)
                    {
                        case TMACalibrationRampType.HeatFlowCal:
                            graphAxisDefaultsCollection.AddVariable(0, ThermalVariableConstants.IdFepSampleTemperatureUncal_C);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case TMACalibrationRampType.FEPDsplRaw:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedDimensionChangeUncalibrated);
                            break;
                        case TMACalibrationRampType.MODFEPDsplRaw:
                            graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                            graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.NormalizedReversingModulatedDimensionChangeUncalibrated);
                            break;
                        default:
                            // Unlisted submersion ramps are the one ramp-level case that falls
                            // back to the base defaults. Unlisted ramps in the other procedure
                            // blocks return an empty collection instead.
                            variablesSet = false;
                            break;
                    }
                    break;
                case ProcedureType.TMACompliance:
                    graphAxisDefaultsCollection.AddVariable(0, VariableConstants.Temperature);
                    graphAxisDefaultsCollection.AddVariable(2, ThermalVariableConstants.CalculatedDimensionChange);
                    break;
                default:
                    // Procedure types without a case here get the base class defaults.
                    variablesSet = false;
                    break;
            }
            // needed to carry out the break from the above switch satement if the ramp types are not matched to the procedure types.
            if (!variablesSet)
            {
                // Reached for unknown procedure types and unlisted TMA submersion ramps only.
                return base.GetDefaultGraphVariables();
            }
            return graphAxisDefaultsCollection;
        }

        /// <summary>
        /// Extension point used by GetDefaultGraphVariables for the TAWizHeatDelta and TAWizHeatG
        /// calibration ramps, receiving the raw ramp type. It is empty here, so those ramps get an
        /// empty collection unless it is overridden.
        /// </summary>
        protected virtual void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
        }

        /// <summary>
        /// Gets the default spreadsheet variables.
        /// </summary>
        /// <returns></returns>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // Unlike the graph defaults, the text-import flag is not checked here, so imported
            // files also get the procedure-specific spreadsheet columns.
            CheckProcedureAndRampTypeInitialized();

            Guid derivedCoeffID;
            // The same WeightPercent-over-Temperature first derivative as in
            // GetDefaultGraphVariables. Here it is added as a spreadsheet column for the TGA
            // procedures.
            Guid derivedID = VariablesManager.Instance.Derivatives.GetSpecificDerivativeId(ThermalVariableConstants.WeightPercent,
                                                                VariableConstants.Temperature,
                                                                DerivativeType.First,
                                                                String.Empty,
                                                                String.Empty,
                                                                1.0,
                                                                1.0,
                                                                false,
                                                                false,
                                                                out derivedCoeffID);

            // Stays true except for unknown procedure types. Every known procedure returns this
            // list, even when its ramp type adds nothing.
            bool variablesSet = true;
            // Every column set begins with experiment time; the branches below append after it.
            List<Guid> spreadsheetVariablesList = new List<Guid>() { VariableConstants.ExperimentTimeSeconds };
            switch (this.ProcedureType)
            {
                // Standard DSC does not look at the ramp type: every ramp gets temperature and
                // normalized heat flow.
                case ProcedureType.DSCStandard:
                    spreadsheetVariablesList.Add(VariableConstants.Temperature);
                    spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedHeatFlow);
                    break;
                case ProcedureType.DSCCalibration:
                    switch ((DSCCalibrationRampType)this.RampType)
                    {
                        case DSCCalibrationRampType.TAWizHeat:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.CoefficientCs);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.CoefficientCr);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.CoefficientRs);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.CoefficientRr);
                            break;
                        case DSCCalibrationRampType.TAWizBalAna:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.TemperatureOffset);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.CellConstant);
                            break;
                        case DSCCalibrationRampType.TAWizHCanG:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SamplePanTC);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedDirectHeatCapacity);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedHeatCapStd);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.HeatCapacityCalFactor);
                            break;
                        case DSCCalibrationRampType.TAWizHCMoCell:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedHeatCapStd);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.HeatCapacityCalFactor);
                            break;
                        case DSCCalibrationRampType.TransAnalUnc:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SampleTCUnc);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.DeltaTUncUVFilt);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.DeltaT0UncUVFilt);
                            break;
                        case DSCCalibrationRampType.TAWizHeatMoCell:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedDirectHeatCapacityUnc);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SamplePanTC);
                            break;
                        case DSCCalibrationRampType.TAWizHCPlusModCell:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Modulated_HeatCapacityReversingUncFinal);
                            break;
                        // Both temperature-data calibration ramps list the filtered heat-flow
                        // terms and the uncalibrated sample and pan temperatures.
                        case DSCCalibrationRampType.TAWizHeatG:
                        case DSCCalibrationRampType.TAWizHeatDelta:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.HeatFlowT1Filt);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.HeatFlowT4Filt);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.HeatFlowT4PFilt);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SampleTCUncalib);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SamplePanTCUncalib);
                            break;
                        case DSCCalibrationRampType.HeatFlowQC:
                            spreadsheetVariablesList.Add(VariableConstants.CycleNumber);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowLowIso);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowHighIso);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndIsothermalDifference:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowMean);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowBestFit);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowDiff);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndIsothermDifference1:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowMean);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowBestFit);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowDiff);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndStandardDeviation:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowStandardDeviation);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureVariedAndIsothermDifference:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(VariableConstants.ExperimentTimeSeconds);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.BaselineVerification_HeatFlowNoise);
                            break;
                        // Any DSC calibration ramp not named above shows temperature and raw,
                        // non-normalized heat flow.
                        default:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(VariableConstants.HeatFlow);
                            break;
                    }
                    break;
                case ProcedureType.DSCModulated:
                    switch ((DSCModulatedRampType)this.RampType)
                    {
                        case DSCModulatedRampType.ExpHeat:
                        case DSCModulatedRampType.ExpCool:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_HeatCapacityNonReversingFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                            break;
                        default:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_TotalHeatFlowFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Modulated_Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Modulated_HeatFlowFilt);
                            break;
                    }
                    break;
                case ProcedureType.TGAStandard:
                    spreadsheetVariablesList.Add(VariableConstants.Temperature);
                    spreadsheetVariablesList.Add(ThermalVariableConstants.Weight);
                    spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                    // Standard TGA also does not check the ramp type, so the derivative column is
                    // present for every TGA standard file.
                    spreadsheetVariablesList.Add(derivedID);
                    break;
                case ProcedureType.TGACalibration:
                    switch ((TGACalibrationRampType)this.RampType)
                    {
                        case TGACalibrationRampType.Weight:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SampleTemperatureUncorrected);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Weight);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            spreadsheetVariablesList.Add(derivedID);
                            break;
                        case TGACalibrationRampType.DeltaTcorr:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SampleTemperatureUncorrected);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.DeltaTCorrected);
                            spreadsheetVariablesList.Add(derivedID);
                            break;
                        case TGACalibrationRampType.Temperature_1:
                        case TGACalibrationRampType.Temperature:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SampleTemperatureUncorrected);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Dta_C);
                            spreadsheetVariablesList.Add(derivedID);
                            break;
                        case TGACalibrationRampType.TempOffs:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.TemperatureOffset);
                            spreadsheetVariablesList.Add(derivedID);
                            break;
                        // Unlisted TGA calibration ramps get the same columns as the Weight ramp.
                        default:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Weight);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            spreadsheetVariablesList.Add(derivedID);
                            break;
                    }
                    break;
                case ProcedureType.TGAModulated:
                    // Other modulated TGA ramps add nothing, so the list holds only experiment
                    // time.
                    if ((TGAModulatedRampType)this.RampType == TGAModulatedRampType.MTMTGAExp)
                    {
                        spreadsheetVariablesList.Add(VariableConstants.Temperature);
                        spreadsheetVariablesList.Add(ThermalVariableConstants.Weight);
                        spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                        spreadsheetVariablesList.Add(derivedID);
                    }
                    break;
                case ProcedureType.PolarIsotherm:
                    spreadsheetVariablesList.Add(ThermalVariableConstants.MassSpecCurrent);
                    break;
                case ProcedureType.ThermalAnalysis:
                    switch ((AnalysisThermalRampType)this.RampType)
                    {
                        case AnalysisThermalRampType.KineticIsothermal:
                        case AnalysisThermalRampType.KineticDynamic:
                        case AnalysisThermalRampType.KineticAdvanced:
                        case AnalysisThermalRampType.KineticExpDecay:
                            spreadsheetVariablesList.Add(AnalysisThermalVariableConstants.ReactionTime);
                            spreadsheetVariablesList.Add(AnalysisThermalVariableConstants.ReactionConversion);
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            break;
                        case AnalysisThermalRampType.TOPEM:
                            spreadsheetVariablesList.Add(VariableConstants.ExperimentTimeSeconds);
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(AnalysisVariableConstants.TemperatureOverHeatFlow);
                            break;
                        case AnalysisThermalRampType.ArrheniusKinetics:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(AnalysisThermalVariableConstants.RateConstant);
                            spreadsheetVariablesList.Add(AnalysisThermalVariableConstants.HalfLife);
                            spreadsheetVariablesList.Add(VariableConstants.OneOverK);
                            spreadsheetVariablesList.Add(AnalysisThermalVariableConstants.LnRateConstant);
                            break;
                        // An unhandled kinetic ramp is traced and leaves only the experiment-time
                        // column.
                        default:
                            Trace.WriteLine("ResultsMatrixCalculatorThermal.GetDefaultSpreadsheetVariables unhandled rampType: " + (AnalysisThermalRampType)this.RampType);
                            break;
                    }
                    break;
                case ProcedureType.SDTStandard:
                    switch ((SDTStandardRampType)this.RampType)
                    {
                        case SDTStandardRampType.OnlyWeight:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            break;
                        case SDTStandardRampType.OnlyTemperatureDifference:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.TemperatureDifference);
                            break;
                        case SDTStandardRampType.OnlyHeatFlow:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedHeatFlow);
                            break;
                        // The dual-sample flag is read the same way as in
                        // GetDefaultGraphVariables, counting as false when the scalar is absent.
                        default:
                            bool isDualSampleMode = false;
                            if (this.Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.IsDualSampleMode))
                            {
                                isDualSampleMode = this.Matrix.File.ScalarPool[ThermalScalarIds.IsDualSampleMode].GetBool();
                            }
                            if (isDualSampleMode)
                            {
                                spreadsheetVariablesList.Add(VariableConstants.Temperature);
                                spreadsheetVariablesList.Add(ThermalVariableConstants.WeightA_Percent);
                                spreadsheetVariablesList.Add(ThermalVariableConstants.WeightB_Percent);
                            }
                            else
                            {
                                spreadsheetVariablesList.Add(VariableConstants.Temperature);
                                spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedHeatFlow);
                                spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            }
                            break;
                    }
                    break;
                case ProcedureType.SDTModulated:
                    // There is no default here, so SDT modulated ramps not named below keep only
                    // the experiment-time column.
                    switch ((SDTModulatedRampType)this.RampType)
                    {
                        case SDTModulatedRampType.ExpHeat:
                        case SDTModulatedRampType.ExpCool:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_HeatCapacityNonReversingFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                            break;
                        case SDTModulatedRampType.MTMDSCExp:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.Modulated_TotalHeatFlowFinal);
                            break;
                        case SDTModulatedRampType.TemperatureStep:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            break;
                        case SDTModulatedRampType.TMASDTTemperatureStep:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            break;
                    }
                    break;
                case ProcedureType.TMASDTModulated:
                    spreadsheetVariablesList.Add(VariableConstants.Temperature);
                    spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                    break;

                case ProcedureType.SDTCalibration:
                    // Calibration ramps not named below leave only experiment time; they do not
                    // fall back to the base.
                    switch ((SDTCalibrationRampType)this.RampType)
                    {
                        case SDTCalibrationRampType.DiffTemp:
                        case SDTCalibrationRampType.BaselineAna:
                            spreadsheetVariablesList.Add(SDTBaselineAnalysisVariables.UncalibratedReferenceTemperature);
                            spreadsheetVariablesList.Add(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference);
                            break;
                        case SDTCalibrationRampType.WeightCal:
                            spreadsheetVariablesList.Add(SDTWeightCalAnalysisVariables.UncalibratedReferenceTemperature);
                            spreadsheetVariablesList.Add(SDTWeightCalAnalysisVariables.UncalibratedTemperatureDifference);
                            break;
                        case SDTCalibrationRampType.TempCorr:
                            spreadsheetVariablesList.Add(VariableConstants.Temperature);
                            spreadsheetVariablesList.Add(SDTWeightCalAnalysisVariables.SampleWeightVariable);
                            spreadsheetVariablesList.Add(SDTWeightCalAnalysisVariables.RefWeightVariable);
                            break;
                        case SDTCalibrationRampType.TempCalDelta:
                            spreadsheetVariablesList.Add(SDTHeatFlowAnalysisVariables.TemperatureVariable);
                            spreadsheetVariablesList.Add(SDTHeatFlowAnalysisVariables.DeltaTVariable);
                            break;
                        case SDTCalibrationRampType.HeatFlowCal:
                            spreadsheetVariablesList.Add(SDTHeatFlowAnalysisVariables.TemperatureVariable);
                            spreadsheetVariablesList.Add(SDTHeatFlowAnalysisVariables.DeltaTVariable);
                            spreadsheetVariablesList.Add(SDTHeatFlowAnalysisVariables.Ecurve);
                            break;
                        case SDTCalibrationRampType.TempCal:
                            spreadsheetVariablesList.Add(SDTTempCalAnalysisVariables.UncalibratedTemperature);
                            spreadsheetVariablesList.Add(SDTTempCalAnalysisVariables.UncalibratedTemperatureDifference);
                            break;
                        case SDTCalibrationRampType.BalanceCal:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.SampleTempRawC);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.WeightPercent);
                            break;
                        case SDTCalibrationRampType.DSCHeatFlowCal:
                            spreadsheetVariablesList.Add(SDTTempCalAnalysisVariables.TemperatureVariable);
                            spreadsheetVariablesList.Add(SDTTempCalAnalysisVariables.UncalibratedHeatFlow);
                            break;
                        case SDTCalibrationRampType.SDTHeatCapacityCal:
                            spreadsheetVariablesList.Add(SDTHeatCapAnalysisVariables.Temperature);
                            spreadsheetVariablesList.Add(SDTHeatCapAnalysisVariables.UncalibratedCapacityNormalized);
                            break;
                        case SDTCalibrationRampType.HeatCapacityCal:
                            spreadsheetVariablesList.Add(SDTHeatCapAnalysisVariables.Temperature);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.HeatCapacityCalFactor);
                            spreadsheetVariablesList.Add(SDTHeatCapAnalysisVariables.UncalibratedCapacityNormalized);
                            spreadsheetVariablesList.Add(ThermalVariableConstants.NormalizedHeatCapStd);
                            break;
                    }
                    break;
                case ProcedureType.TMACompliance:
                    spreadsheetVariablesList.Add(VariableConstants.Temperature);
                    spreadsheetVariablesList.Add(VariableConstants.ExperimentTimeSeconds);
                    spreadsheetVariablesList.Add(ThermalVariableConstants.IdDimensionChange_um);
                    break;
                case ProcedureType.TMASubmersion:
                    spreadsheetVariablesList.Add(VariableConstants.ExperimentTimeSeconds);
                    spreadsheetVariablesList.Add(ThermalVariableConstants.IdDimensionChange_um);
                    // Experiment time and dimension change are added for every submersion ramp
                    // before this switch. Only HeatFlowCal adds a further column, and the two
                    // raw-displacement ramps add nothing.
                    switch ((TMACalibrationRampType)this.RampType)
                    {
                        case TMACalibrationRampType.FEPDsplRaw:
                        case TMACalibrationRampType.MODFEPDsplRaw:
                            break;
                        case TMACalibrationRampType.HeatFlowCal:
                            spreadsheetVariablesList.Add(ThermalVariableConstants.IdFepSampleTemperatureUncal_C);
                            break;
                    }
                    break;
                default:
                    variablesSet = false;
                    break;
            }
            // needed to carry out the break from the above switch satement if the ramp types are not matched to the procedure types.
            if (!variablesSet)
            {
                // Reached only when the procedure type has no case above.
                return base.GetDefaultSpreadsheetVariables();
            }
            return spreadsheetVariablesList;
        }


        /// <summary>
        /// gets the default axis scale type.
        /// </summary>
        /// <param name="variableId">id of the variable.</param>
        /// <param name="isDerivedVariable">indicates if the variable id is a derived variable id.</param>
        /// <returns>the axis scale type.</returns>
        public override AxisScaleTypes GetDefaultAxisScaleType(Guid variableId, bool isDerivedVariable)
        {
            // Applies to the TGA and SDT procedures and to four further types given only by their
            // numeric enum values. For any other procedure type the base decides.
            if(ProcedureType == ProcedureType.TGAStandard        ||
               ProcedureType == ProcedureType.TGACalibration     ||
               ProcedureType == ProcedureType.TGAModulated       ||
               ProcedureType == (ProcedureType)33                ||
               ProcedureType == (ProcedureType)34                ||
               ProcedureType == ProcedureType.SDTStandard        ||
               ProcedureType == ProcedureType.SDTCalibration     ||
               ProcedureType == ProcedureType.SDTModulated       ||
               ProcedureType == (ProcedureType)44                ||
               ProcedureType == (ProcedureType)45)
            {
                // A derived variable gets a reciprocal axis when it is a derivative of one of the
                // five weight-percent variables against zone time, experiment time or temperature.
                // For example, in a TGA standard file the first derivative of WeightPercent
                // against Temperature gets Reciprocal, while the same variable in a DSC file goes
                // to the base.
                if (isDerivedVariable && (
                    VariablesManager.Instance.Derivatives.IsDerivativeVariableId(variableId, ThermalVariableConstants.WeightPercent, this._derivativeXVariableIds) ||
                    VariablesManager.Instance.Derivatives.IsDerivativeVariableId(variableId, ThermalVariableConstants.WeightA_Percent, this._derivativeXVariableIds) ||
                    VariablesManager.Instance.Derivatives.IsDerivativeVariableId(variableId, ThermalVariableConstants.WeightB_Percent, this._derivativeXVariableIds) ||
                    VariablesManager.Instance.Derivatives.IsDerivativeVariableId(variableId, VariableConstants.BuoyancyCorrectedWeightPercent, this._derivativeXVariableIds) ||
                    VariablesManager.Instance.Derivatives.IsDerivativeVariableId(variableId, VariableConstants.BuoyancyAndVolumeCorrectedWeightPercent, this._derivativeXVariableIds)))
                    {
                        return AxisScaleTypes.Reciprocal;
                    }
            }
            return base.GetDefaultAxisScaleType(variableId, isDerivedVariable);
        }

        /// <summary>
        /// Initializes the standard variables.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // The base fills its standard list first; experiment time and temperature are appended
            // to it, then the procedure-specific ids.
            base.InitializeStandardVariables();
            StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
            StandardVariables.Add(VariableConstants.Temperature);

            switch (this.ProcedureType)
            {
                case ProcedureType.DSCStandard:
                    StandardVariables.Add(VariableConstants.HeatFlow);
                    StandardVariables.Add(ThermalVariableConstants.DirectHeatCapacity);
                    StandardVariables.Add(ThermalVariableConstants.SamplePurgeFlow);
                    // AddNormalizedStandardVariables adds a normalized id only if its source is
                    // already in the list. It must therefore come after the raw variables are
                    // added.
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.DSCCalibration:
                    switch ((DSCCalibrationRampType)this.RampType)
                    {
                        case DSCCalibrationRampType.TransAnalUnc:
                            StandardVariables.Add(ThermalVariableConstants.DeltaTCUnc);
                            StandardVariables.Add(ThermalVariableConstants.DeltaT0CUnc);
                            StandardVariables.Add(ThermalVariableConstants.SampleTCUnc);
                            StandardVariables.Add(ThermalVariableConstants.SamplePurgeFlow);
                            break;
                        case DSCCalibrationRampType.TransAnalUncMulti:
                            StandardVariables.Add(MultiSampleVariableConstants.IdDeltaT0RuVUnc);
                            StandardVariables.Add(MultiSampleVariableConstants.IdDeltaT0AuVUnc);
                            StandardVariables.Add(MultiSampleVariableConstants.IdDeltaT0BuVUnc);
                            StandardVariables.Add(MultiSampleVariableConstants.IdDeltaT0CuVUnc);
                            StandardVariables.Add(ThermalVariableConstants.T0UncorrectedCFilt);
                            break;
                        case DSCCalibrationRampType.TAWizHeatMoCell:
                        case DSCCalibrationRampType.TAWizHCPlusModCell:
                            StandardVariables.Add(ThermalVariableConstants.DirectHeatCapacityUnc);
                            StandardVariables.Add(ThermalVariableConstants.Modulated_HeatCapacityReversingUncFinal);
                            StandardVariables.Add(VariableConstants.Temperature);
                            StandardVariables.Add(ThermalVariableConstants.SamplePurgeFlow);
                            break;
                        case DSCCalibrationRampType.TAWizHeatDelta:
                        case DSCCalibrationRampType.TAWizHeatG:
                            StandardVariables.Add(ThermalVariableConstants.HeatFlowT1Unc);
                            StandardVariables.Add(ThermalVariableConstants.HeatFlowT4Unc);
                            StandardVariables.Add(ThermalVariableConstants.HeatFlowT4PUnc);
                            StandardVariables.Add(ThermalVariableConstants.SamplePanTCUnc);
                            StandardVariables.Add(ThermalVariableConstants.SamplePurgeFlow);
                            break;
                        case DSCCalibrationRampType.HeatFlowQC:
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndIsothermDifference1:
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndIsothermalDifference:
                        case DSCCalibrationRampType.HeatFlowTemperatureMeanAndStandardDeviation:
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowBestFit);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowDiff);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowHighIso);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowLowIso);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowMean);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowStandardDeviation);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_TemperatureMean);
                            break;
                        case DSCCalibrationRampType.HeatFlowTemperatureVariedAndIsothermDifference:
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowNoise);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowNoisePassHigh);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowNoisePassLow);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowNoiseSigmaTwoHigh);
                            StandardVariables.Add(ThermalVariableConstants.BaselineVerification_HeatFlowNoiseSigmaTwoLow);
                            break;
                    }
                    // Runs after the ramp switch, so any raw variable the chosen ramp added can
                    // bring in its normalized counterpart.
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.DSCModulated:
                    StandardVariables.Add(ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                    StandardVariables.Add(ThermalVariableConstants.Modulated_TotalHeatFlowFinal);
                    StandardVariables.Add(ThermalVariableConstants.Modulated_ReversingHeatFlowFinal);
                    StandardVariables.Add(ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal);
                    StandardVariables.Add(ThermalVariableConstants.Modulated_HeatFlowFilt);
                    StandardVariables.Add(VariableConstants.Temperature);
                    StandardVariables.Add(VariableConstants.HeatFlow);
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.TGAStandard:
                    StandardVariables.Add(ThermalVariableConstants.Weight);
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.TGACalibration:
                    switch ((TGACalibrationRampType)this.RampType)
                    {
                        case TGACalibrationRampType.Weight:
                            StandardVariables.Add(ThermalVariableConstants.Weight);
                            StandardVariables.Add(ThermalVariableConstants.SampleTemperatureUncorrected);
                            break;
                        case TGACalibrationRampType.DeltaTcorr:
                            StandardVariables.Add(ThermalVariableConstants.DeltaTCorrected);
                            StandardVariables.Add(ThermalVariableConstants.SampleTemperatureUncorrected);
                            break;
                        case TGACalibrationRampType.Temperature:
                        case TGACalibrationRampType.Temperature_1:
                            StandardVariables.Add(ThermalVariableConstants.Dta_C);
                            StandardVariables.Add(ThermalVariableConstants.SampleTemperatureUncorrected);
                            break;
                        // Other TGA calibration ramps add nothing of their own but still pick up
                        // any normalized counterparts below.
                        default:
                            break;
                    }
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.TGAModulated:
                    StandardVariables.Add(ThermalVariableConstants.Weight);
                    StandardVariables.Add(ThermalVariableConstants.TemperatureAmplitude);
                    StandardVariables.Add(ThermalVariableConstants.Modulated_Temperature);
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.PolarIsotherm:
                    StandardVariables.Add(ThermalVariableConstants.MassSpecCurrent);
                    StandardVariables.Add(VariableConstants.CycleNumber);
                    StandardVariables.Add(ThermalVariableConstants.MassSpecMass);
                    break;
                case ProcedureType.FTIR:
                    StandardVariables.Add(ThermalVariableConstants.FTIRIntensity);
                    break;
                case ProcedureType.SDTStandard:
                    StandardVariables.Add(ThermalVariableConstants.Weight);
                    // The weight map is applied right after Weight, before the A and B weight
                    // columns are added. Normalized ids whose source is WeightA_MG or WeightB_MG
                    // are therefore not added by this call.
                    this.AddNormalizedStandardVariables(_normalizedWeight);
                    StandardVariables.Add(VariableConstants.HeatFlow);
                    StandardVariables.Add(ThermalVariableConstants.WeightA_MG);
                    StandardVariables.Add(ThermalVariableConstants.WeightB_MG);
                    StandardVariables.Add(ThermalVariableConstants.WeightA_Percent);
                    StandardVariables.Add(ThermalVariableConstants.WeightB_Percent);
                    StandardVariables.Add(ThermalVariableConstants.TemperatureDifferenceA);
                    StandardVariables.Add(ThermalVariableConstants.TemperatureDifferenceB);
                    // Only the heat-flow map is applied after the remaining variables; the
                    // heat-capacity map is not used for standard SDT.
                    this.AddNormalizedStandardVariables(_normalizedHeatFlow);
                    break;
                case ProcedureType.SDTModulated:
                case ProcedureType.TMASDTModulated:
                    StandardVariables.Add(ThermalVariableConstants.Weight);
                    // The weight map is applied here, and again by the full call at the end of
                    // this case. By then the A and B weights are present, and ids already in the
                    // list are skipped, so nothing is added twice.
                    this.AddNormalizedStandardVariables(_normalizedWeight);
                    StandardVariables.Add(VariableConstants.HeatFlow);
                    StandardVariables.Add(ThermalVariableConstants.WeightA_MG);
                    StandardVariables.Add(ThermalVariableConstants.WeightB_MG);
                    StandardVariables.Add(ThermalVariableConstants.TemperatureDifferenceA);
                    StandardVariables.Add(ThermalVariableConstants.TemperatureDifferenceB);
                    StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                    AddNormalizedStandardVariables();
                    break;
                case ProcedureType.ThermalAnalysis:
                    switch ((AnalysisThermalRampType)this.RampType)
                    {
                        case AnalysisThermalRampType.KineticIsothermal:
                        case AnalysisThermalRampType.KineticDynamic:
                        case AnalysisThermalRampType.KineticAdvanced:
                        case AnalysisThermalRampType.KineticExpDecay:
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionTime);
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionConversion);
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionUnreacted);
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionRate);
                            break;
                        case AnalysisThermalRampType.ArrheniusKinetics:
                            StandardVariables.Add(VariableConstants.Temperature);
                            StandardVariables.Add(AnalysisThermalVariableConstants.RateConstant);
                            StandardVariables.Add(AnalysisThermalVariableConstants.HalfLife);
                            StandardVariables.Add(VariableConstants.OneOverK);
                            StandardVariables.Add(AnalysisThermalVariableConstants.LnRateConstant);
                            break;
                        default:
                            // An unhandled kinetic ramp leaves only the base list plus experiment
                            // time and temperature.
                            Trace.WriteLine("ResultsMatrixCalculatorThermal.InitializeStandardVariables unhandled rampType: " + (AnalysisThermalRampType)this.RampType);
                            break;
                    }
                    break;
                case ProcedureType.BakeOut:
                case ProcedureType.SDTCalibration:
                case ProcedureType.TMACompliance:
                case ProcedureType.TMASubmersion:
                    // These procedures get only the base list plus experiment time and
                    // temperature.
                    break;
            }
        }

        protected override List<Guid> GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            // The procedure and ramp types are checked before the base collects the standard
            // fundamental variables.
            CheckProcedureAndRampTypeInitialized();
            return base.GetStandardFundamentalVariables(out storageTypes);
        }

        /// <summary>
        /// Applies all three normalized maps in turn: heat flow, heat capacity, then weight.
        /// </summary>
        private void AddNormalizedStandardVariables()
        {
            this.AddNormalizedStandardVariables(_normalizedHeatFlow);
            this.AddNormalizedStandardVariables(_normalizedHeatCapacity);
            this.AddNormalizedStandardVariables(_normalizedWeight);
        }

        /// <summary>
        /// For each entry of normalized id N mapped to source S, N is added when S is already
        /// standard and N is not yet there. For example, with an entry N to HeatFlow and HeatFlow
        /// in the list, N is appended; without HeatFlow, N is left out.
        /// </summary>
        private void AddNormalizedStandardVariables(Dictionary<Guid, Guid> normalizedVariables)
        {
            foreach (Guid normalizedVariableId in normalizedVariables.Keys)
            {
                Guid nonNormalizedVariableId = normalizedVariables[normalizedVariableId];
                if (this.StandardVariables.Contains(nonNormalizedVariableId) && !this.StandardVariables.Contains(normalizedVariableId))
                {
                    this.StandardVariables.Add(normalizedVariableId);
                }
            }
        }

        public override bool CanCalculateNormalizedVariables
        {
            // Normalized values can be computed when either cached size is nonzero, or for text
            // import. Reading this property triggers the lazy size lookups if the caches are NaN.
            get => (!this.SampleSize.IsZeroish() || !this.SampleBSize.IsZeroish() || _forTextImport);
        }

        /// <summary>
        /// Calcs the value.
        /// This function will calculate the value for the input variable.
        /// </summary>
        /// <param name="variableIndex">index of the variable to calculate.</param>
        /// <param name="pointNumber">index of the point.</param>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // Computes one point of a calculated column. On the first call for a variable id, the
            // chain below finds the matching handler, runs it, and stores it in
            // ForwardCalculations, so later points skip the chain. The branch order decides which
            // handler wins if an id appears in more than one map.
            Guid variableId = this.Matrix.GetVariable(variableIndex);

            ForwardCalculation calc;
            // A handler stored earlier for this id is called directly, and the membership tests
            // below are skipped.
            if (this.ForwardCalculations.TryGetValue(variableId, out calc))
            {
                // do a quick calc of a previous used calc
                calc(variableIndex, pointNumber);
            }
            else if (_normalizedHeatFlow.ContainsKey(variableId))
            {
                CalcNormalizedHeatFlowValue(variableIndex, pointNumber);
                // Stored only after the first value is registered. Add throws on a duplicate key,
                // but this branch runs only after TryGetValue has failed for the id.
                this.ForwardCalculations.Add(variableId, this.CalcNormalizedHeatFlowValue);
            }
            else if (_normalizedHeatCapacity.ContainsKey(variableId))
            {
                CalcNormalizedHeatCapacityValue(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcNormalizedHeatCapacityValue);
            }
            else if (_normalizedWeight.ContainsKey(variableId))
            {
                CalcNormalizedWeightValue(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcNormalizedWeightValue);
            }
            else if (variableId == VariableConstants.ZoneTimeSeconds)
            {
                CalcZoneTime(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcZoneTime);
            }
            else if (variableId == ThermalVariableConstants.HeatCapacitySapphire)
            {
                CalcSapphireCpValue(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcSapphireCpValue);
            }
            else if (variableId == ThermalVariableConstants.HeatCapacityPolystyrene)
            {
                CalcPolystyreneCpValue(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcPolystyreneCpValue);
            }
            else if (_userCpStandardVariableList.Contains(variableId))
            {
                // Ids reach this branch only if they matched none of the maps or fixed ids above.
                // It needs _userCpStandardVariableList to have been set by
                // InitializeUserCpStandardsVariables.
                CalcUserCpValue(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcUserCpValue);
            }
            else if (variableId == ThermalVariableConstants.WaterActivity)
            {
                CalcWaterActivity(variableIndex, pointNumber);
                this.ForwardCalculations.Add(variableId, this.CalcWaterActivity);
            }
            else
            {
                // Ids not handled here are left to the base calculator, and nothing is stored in
                // ForwardCalculations for them by this class.
                base.CalcValue(variableIndex, pointNumber);
            }
        }

        private void CalcNormalizedHeatFlowValue(int variableIndex, int pointNumber)
        {
            // Used both directly and as a stored delegate. It looks the id up from the column
            // index on every point, so the same delegate serves any normalized heat-flow column.
            Guid variableId = this.Matrix.GetVariable(variableIndex);
            Guid sourceId = _normalizedHeatFlow[variableId];
            CalcNormalizedValue(variableIndex, pointNumber, sourceId);
        }
        private void CalcNormalizedHeatCapacityValue(int variableIndex, int pointNumber)
        {
            // Heat-capacity counterpart of CalcNormalizedHeatFlowValue, with the same
            // divide-by-size rule through CalcNormalizedValue.
            Guid variableId = this.Matrix.GetVariable(variableIndex);
            Guid sourceId = _normalizedHeatCapacity[variableId];
            CalcNormalizedValue(variableIndex, pointNumber, sourceId);
        }

        /// <summary>
        /// Converts the source weight to a percentage of the sample size.
        /// </summary>
        private void CalcNormalizedWeightValue(int variableIndex, int pointNumber)
        {
            Guid variableId = this.Matrix.GetVariable(variableIndex);
            Guid sourceId = _normalizedWeight[variableId];
            double sourceValue = this.Matrix.GetDouble(sourceId, pointNumber);
            // Only the WeightB_MG source uses the reference size; every other source uses the
            // sample size.
            var size = (sourceId != ThermalVariableConstants.WeightB_MG) ? SampleSize : SampleBSize;
            if (!DoubleRange.IsValueZero(size))
            {
                // For example, a source weight of 9.5 with a size of 10 gives 9.5 × 100 / 10 = 95.
                RegisterResult(variableIndex, pointNumber, sourceValue * 100.0 / size);
            }
            else
            {
                // A size that DoubleRange.IsValueZero treats as zero gives NaN for the point, so
                // no division by zero takes place.
                RegisterResult(variableIndex, pointNumber, Double.NaN);
            }
        }

        /// <summary>
        /// Divides the source value at the same point by the size that GetSampleSizeForVariable
        /// picks for that source. For example, a heat flow of 5.0 with a size of 2.5 gives 2.0, and
        /// a zero size gives NaN.
        /// </summary>
        protected void CalcNormalizedValue(int variableIndex, int pointNumber, Guid sourceVariableId)
        {
            double sourceValue = this.Matrix.GetDouble(sourceVariableId, pointNumber);
            var sampleSize = GetSampleSizeForVariable(sourceVariableId);
            if (!DoubleRange.IsValueZero(sampleSize))
            {
                RegisterResult(variableIndex, pointNumber, sourceValue / sampleSize);
            }
            else
            {
                RegisterResult(variableIndex, pointNumber, Double.NaN);
            }
        }

        /// <summary>
        /// Virtual so that derived calculators can choose another size per source. Here only
        /// WeightB_MG maps to the reference size.
        /// </summary>
        protected virtual double GetSampleSizeForVariable(Guid sourceVariableId)
        {
            return (sourceVariableId != ThermalVariableConstants.WeightB_MG) ? this.SampleSize : this.SampleBSize;
        }

        /// <summary>
        /// Zone time is experiment time minus the run time at start. For example, a start of 120 s
        /// and an experiment time of 150 s give 30 s.
        /// </summary>
        protected void CalcZoneTime(int variableIndex, int pointNumber)
        {
            var runTimeAtStart = GetRunTimeAtStart();
            var expTime = this.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointNumber);
            RegisterResult(variableIndex, pointNumber, expTime - runTimeAtStart);
        }

        /// <summary>
        /// Turns relative humidity in percent into water activity: 75 %RH gives 0.75.
        /// </summary>
        protected void CalcWaterActivity(int variableIndex, int pointNumber)
        {
            var humidity = this.Matrix.GetDouble(ThermalVariableConstants.IdHumiditySetting_PercentRH, pointNumber);
            RegisterResult(variableIndex, pointNumber, humidity / 100.0);
        }

        /// <summary>
        /// Virtual source of the start time for CalcZoneTime. Here it reads the zone's
        /// RunTimeAtStart scalar, or 0.0 when that scalar is absent, in which case zone time equals
        /// experiment time.
        /// </summary>
        protected virtual double GetRunTimeAtStart()
        {
            return Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                    ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble()
                    : 0.0;
        }

        /// <summary>
        /// Gets the run time at start. When it has not been set yet, the experiment time
        /// of the first point is stored and returned.
        /// </summary>
        /// <returns></returns>
        protected double GetRunTimeAtStartWithCheck()
        {
            // When the start time is missing, it is taken from the first point and stored, so
            // later calls read the stored value. An empty matrix returns 0.0 and stores nothing.
            if (!Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart))
            {
                if (Matrix.PointCount > 0)
                {
                    var runTimeAtStart = Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0);
                    Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(runTimeAtStart);
                    return runTimeAtStart;
                }
                else
                {
                    return 0.0;
                }
            }
            return Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble();
        }

        /// <summary>
        /// Same result as CalcZoneTime, except that it reads the scalar directly and so bypasses
        /// any override of GetRunTimeAtStart.
        /// </summary>
        protected void CalcZoneTimeNoCheck(int variableIndex, int pointNumber)
        {
            double runTimeAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                    ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble()
                    : 0.0;
            var expTime = this.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointNumber);
            RegisterResult(variableIndex, pointNumber, expTime - runTimeAtStart);
        }

        /// <summary>
        /// Evaluates the Cp standard for the variable at the point's temperature. A null standard
        /// gives NaN, and this class's GetCpStandard always returns null, so every Cp standard
        /// column is NaN unless a derived class supplies a standard.
        /// </summary>
        protected virtual double CalcCpValue(Guid variableId, int pointNumber)
        {
            var temp_C = this.Matrix.GetDouble(VariableConstants.Temperature, pointNumber);
            var stdStandard = this.GetCpStandard(variableId);
            if (stdStandard == null)
            {
                return Double.NaN;
            }
            var displayCp = stdStandard.Cp(temp_C);
            return displayCp;
        }

        protected virtual ICpStandardEx GetCpStandard(Guid variableId)
        {
            // Base hook returning no standard. Derived calculators override it to map Cp variable
            // ids to standards.
            return null;
        }

        private void CalcSapphireCpValue(int variableIndex, int pointNumber)
        {
            // Registers the sapphire standard's Cp at this point's temperature as the column
            // value.
            var displayCp = CalcCpValue(ThermalVariableConstants.HeatCapacitySapphire, pointNumber);
            RegisterResult(variableIndex, pointNumber, displayCp);
        }

        /// <summary>
        /// Reverse-direction handler. It ignores the entered input and writes the standard's
        /// computed Cp back into the sapphire column with ActivateColumn.Yes.
        /// </summary>
        private void CalcFromSapphireCpValue(int pointNumber)
        {
            var displayCp = CalcCpValue(ThermalVariableConstants.HeatCapacitySapphire, pointNumber);
            Matrix.SetValue(ThermalVariableConstants.HeatCapacitySapphire, pointNumber, displayCp, ActivateColumn.Yes, this.FromExperiment);
        }

        private void CalcPolystyreneCpValue(int variableIndex, int pointNumber)
        {
            var displayCp = CalcCpValue(ThermalVariableConstants.HeatCapacityPolystyrene, pointNumber);
            RegisterResult(variableIndex, pointNumber, displayCp);
        }

        /// <summary>
        /// Reverse-direction handler for polystyrene. Like the sapphire one, it writes the
        /// standard's value instead of the entered input.
        /// </summary>
        private void CalcFromPolystyreneCpValue(int pointNumber)
        {
            var displayCp = CalcCpValue(ThermalVariableConstants.HeatCapacityPolystyrene, pointNumber);
            Matrix.SetValue(ThermalVariableConstants.HeatCapacityPolystyrene, pointNumber, displayCp, ActivateColumn.Yes, this.FromExperiment);
        }

        /// <summary>
        /// Reverse-direction handler for user Cp columns. It recomputes the standard's value for
        /// the given id and writes it into that same column.
        /// </summary>
        private void CalcFromUserCpValue(Guid variableId, int pointNumber)
        {
            var displayCp = CalcCpValue(variableId, pointNumber);
            Matrix.SetValue(variableId, pointNumber, displayCp, ActivateColumn.Yes, this.FromExperiment);
        }

        private void CalcUserCpValue(int variableIndex, int pointNumber)
        {
            // The id comes from the column index, so one stored delegate serves every user Cp
            // column.
            Guid variableId = this.Matrix.GetVariable(variableIndex);
            var displayCp = CalcCpValue(variableId, pointNumber);
            RegisterResult(variableIndex, pointNumber, displayCp);
        }

        /// <summary>
        /// Reverse direction: a value entered in a calculated column (read from InputValue) is
        /// turned back into its source column. The chain mirrors CalcValue, but water activity has
        /// no branch and therefore goes to the base. No handler cache is used here.
        /// </summary>
        protected override void CalcFromValue(Guid variableId, int pointNumber)
        {
            if (_normalizedHeatFlow.ContainsKey(variableId))
            {
                CalcFromNormalizedHeatFlowValue(variableId, pointNumber);
            }
            else if (_normalizedHeatCapacity.ContainsKey(variableId))
            {
                CalcFromNormalizedHeatCapacityValue(variableId, pointNumber);
            }
            else if (_normalizedWeight.ContainsKey(variableId))
            {
                CalcFromNormalizedWeightValue(variableId, pointNumber);
            }
            else if (variableId == VariableConstants.ZoneTimeSeconds)
            {
                CalcFromZoneTime(pointNumber);
            }
            else if (variableId == ThermalVariableConstants.HeatCapacitySapphire)
            {
                CalcFromSapphireCpValue(pointNumber);
            }
            else if (variableId == ThermalVariableConstants.HeatCapacityPolystyrene)
            {
                CalcFromPolystyreneCpValue(pointNumber);
            }
            else if (_userCpStandardVariableList.Contains(variableId))
            {
                CalcFromUserCpValue(variableId, pointNumber);
            }
            else
            {
                base.CalcFromValue(variableId, pointNumber);
            }
        }

        private void CalcFromNormalizedHeatFlowValue(Guid variableId, int pointNumber)
        {
            // Here the map value is the destination of the write-back: the raw heat-flow column.
            Guid destId = _normalizedHeatFlow[variableId];
            CalcFromNormalizedValue(pointNumber, destId);
        }

        private void CalcFromNormalizedHeatCapacityValue(Guid variableId, int pointNumber)
        {
            Guid destId = _normalizedHeatCapacity[variableId];
            CalcFromNormalizedValue(pointNumber, destId);
        }

        private void CalcFromNormalizedValue(int pointNumber, Guid destinationId)
        {
            double input = this.InputValue.GetDouble();
            // Multiplies the entered normalized value by the size for the destination. For
            // example, 2.0 entered with a size of 2.5 writes 5.0 into the source column.
            this.Matrix.SetValue(destinationId, pointNumber, input * this.GetSampleSizeForVariable(destinationId), ActivateColumn.Yes, this.FromExperiment);
        }

        private void CalcFromNormalizedWeightValue(Guid variableId, int pointNumber)
        {
            double input = this.InputValue.GetDouble();
            // The size is chosen by the percent id (WeightB_Percent), while the forward path
            // chooses it by the source id (WeightB_MG).
            var size = (variableId != ThermalVariableConstants.WeightB_Percent) ? SampleSize : SampleBSize;
            // Inverse of the forward percentage. For example, 95 entered with a size of 10 writes
            // 95 / 100 × 10 = 9.5 into the source weight column.
            this.Matrix.SetValue(_normalizedWeight[variableId], pointNumber, input / 100.0 * size, ActivateColumn.Yes, this.FromExperiment);
        }

        private void CalcFromZoneTime(int pointNumber)
        {
            var input = this.InputValue.GetDouble();
            var runTimeAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                                ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble()
                                : 0.0;
            // Inverse of zone time: the entered value plus the start time, or plus 0.0 when that
            // scalar is absent, is written to experiment time.
            this.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, pointNumber, input + runTimeAtStart, ActivateColumn.Yes, this.FromExperiment);
        }


        /// <summary>
        /// Populates the maps of the variables that each calculated variable depends on.
        /// </summary>
        protected override void PopulateVariableMaps()
        {
            //normalized
            foreach (Guid variableId in _normalizedHeatFlow.Keys)
            {
                // Each normalized heat-flow column depends on its source column and on the sample,
                // so a change to either makes it recalculate.
                this.PopulateVariablesRequiredBy(variableId, _normalizedHeatFlow[variableId], ResultsFileMonitorableObjects.Sample);
                // Adds the id for back-calculation only once, so the list has no duplicates even
                // if the base or an earlier pass already holds it.
                if (!this.VariablesToBackCalculate.Contains(variableId))
                {
                    this.VariablesToBackCalculate.Add(variableId);
                }
            }
            foreach (Guid variableId in _normalizedHeatCapacity.Keys)
            {
                this.PopulateVariablesRequiredBy(variableId, _normalizedHeatCapacity[variableId], ResultsFileMonitorableObjects.Sample);
                if (!this.VariablesToBackCalculate.Contains(variableId))
                {
                    this.VariablesToBackCalculate.Add(variableId);
                }
            }
            foreach (Guid variableId in _normalizedWeight.Keys)
            {
                // Weight percentages also depend on zone scalars, because the size can come from
                // the zone's size scalars.
                this.PopulateVariablesRequiredBy(variableId, _normalizedWeight[variableId], ResultsFileMonitorableObjects.Sample, ResultsFileMonitorableObjects.ZoneScalars);
                if (!this.VariablesToBackCalculate.Contains(variableId))
                {
                    this.VariablesToBackCalculate.Add(variableId);
                }
            }
            // Zone time depends on experiment time and on zone scalars, since the start time is
            // read from the zone's scalar pool.
            this.PopulateVariablesRequiredBy(VariableConstants.ZoneTimeSeconds, VariableConstants.ExperimentTimeSeconds, ResultsFileMonitorableObjects.ZoneScalars);
            // Water activity depends only on the humidity setting column.
            this.PopulateVariablesRequiredBy(ThermalVariableConstants.WaterActivity, ThermalVariableConstants.IdHumiditySetting_PercentRH);
            // The instrument hook runs before the base, so derived calculators add their
            // dependencies before the base adds its own.
            PopulateInstrumentVariablesRequiredBy();
            base.PopulateVariableMaps();
        }

        /// <summary>
        /// Empty extension point for instrument-specific dependency registration.
        /// </summary>
        protected virtual void PopulateInstrumentVariablesRequiredBy()
        {
        }

        /// <summary>
        /// Gets the double with the specified scalar id.
        /// </summary>
        /// <param name="scalarId">Id of the scalar.</param>
        /// <returns>value of scalar</returns>
        public override double GetCalculatedScalarValue(Guid scalarId)
        {
            // No scalar is calculated here: every id yields NaN.
            return double.NaN;
        }

        protected override void OnSampleChanged(object sender, SingleEventArgs e)
        {
            // The flag can be set by callers to suppress all handling. A change of only the sample
            // file name is also ignored.
            var ignoreSampleChanged = this.IgnoreSampleChanged;
            if (!ignoreSampleChanged && e is ScalarChangedEventArgs)
            {
                ignoreSampleChanged = (e as ScalarChangedEventArgs).ScalarId == ScalarIds.SampleFileName;
            }

            if (!ignoreSampleChanged)
            {
                // The reload event is raised before the caches are cleared and before the base
                // handler runs.
                Matrix.Events.Changed(new ReloadedEventArgs());

                // Clears both size caches when the sample size, the reference size or the sample B
                // size changes, or when the sample B size scalar changes visibility. A null
                // argument, as sent from OnZoneScalarsChanged, matches none of these.
                if ((e is ScalarChangedEventArgs &&
                    (e as ScalarChangedEventArgs).ScalarId == ScalarIds.ThermalSampleSize)
                    ||
                    (e is ScalarChangedEventArgs &&
                    (e as ScalarChangedEventArgs).ScalarId == ScalarIds.ThermalReferenceSize)
                    ||
                    (e is ScalarChangedEventArgs &&
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.ThermalSampleBSize)
                    ||
                    (e is ScalarVisibilityChangedInPoolEventArgs &&
                    (e as ScalarVisibilityChangedInPoolEventArgs).ScalarId == ThermalScalarIds.ThermalSampleBSize))
                {
                    this._sampleSize = double.NaN;
                    this._sampleBSize = double.NaN;
                }

                base.OnSampleChanged(sender, e);
            }
        }

        #region Graph Text Items

        public override List<Guid> AvailableGraphLegendIds
        {
            get
            {
                // Starts from the base legend ids and removes the geometry name, so it is not
                // offered as a legend item for thermal graphs.
                var ids = base.AvailableGraphLegendIds;
                ids.Remove(ScalarIds.GraphLegendGeometryName);
                return ids;
            }
        }

        /// <summary>
        /// Gets the graph text item.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <returns></returns>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar scalar;
            // Without a file, every id yields an empty generic string scalar.
            if (this.Matrix.File != null)
            {
                if (scalarId == ScalarIds.ThermalSampleSize)
                {
                    // For the sample size, the file's own graph text item is preferred, and the
                    // sample's scalar is used only when the file returns null.
                    scalar = ((IResultsFileMain)this.Matrix.File).GetGraphTextItem(scalarId);
                    if (scalar == null)
                    {
                        scalar = GetSampleScalar(ScalarIds.ThermalSampleSize);
                    }
                }
                else if (scalarId == ScalarIds.IsExothermDown)
                {
                    scalar = GetSampleScalar(ScalarIds.IsExothermDown);
                }
                else if (scalarId == ThermalScalarIds.UserInitialLengthMeters)
                {
                    scalar = GetFileScalar(ThermalScalarIds.UserInitialLengthMeters);
                }
                else if (scalarId == ThermalScalarIds.PanTypeId)
                {
                    if (((IHasSample)this.Matrix.File).Sample != null)
                    {
                        // When the sample's main bucket holds the thermal pan type scalar, it is
                        // used; otherwise the PanTypeId scalar is read from the sample's pool.
                        scalar = ((IHasSample)this.Matrix.File).Sample.ScalarPool.MainBucket.Contains(ScalarIds.ThermalPanType)
                            ? ((IHasSample)this.Matrix.File).Sample.ScalarPool[ScalarIds.ThermalPanType]
                            : ((IHasSample)this.Matrix.File).Sample.ScalarPool[ThermalScalarIds.PanTypeId];
                    }
                    else
                    {
                        // With no sample, the pan type is shown as an empty generic string scalar.
                        scalar = new Scalar(ScalarIds.GenericString);
                    }
                }
                else
                {
                    scalar = base.GetGraphTextItem(scalarId);
                }
            }
            else
            {
                scalar = new Scalar(ScalarIds.GenericString);
            }

            return scalar;
        }

        /// <summary>
        /// Double-click handler for the exotherm indicator. Inside one transaction on this matrix
        /// it flips the sample's exotherm flag, negates the heat-flow columns of this matrix, and
        /// then negates those of every other zone matrix in the file.
        /// </summary>
        private void OnExoUpDownDoubleClicked(object obj, EventArgs args)
        {
            using (Transaction.On(this.Matrix))
            {
                ToggleExotherm();
                ToggleExotherm(this.Matrix);

                if (this.Matrix.File != null)
                {
                    for (int i = 0; i < ((IResultsFileMain)this.Matrix.File).Count; i++)
                    {
                        IResultsZone zone = ((IResultsFileMain)this.Matrix.File)[i];
                        // This matrix is skipped here because it was already negated above; a
                        // second negation would restore the original sign.
                        if (((IResultsZoneMain)zone).Matrix != this.Matrix)
                        {
                            ToggleExotherm(((IResultsZoneMain)zone).Matrix);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Negates HeatFlow and each variable related to it through the heat-flow relationship.
        /// variablesProcessed makes sure each column is negated once; a second pass would undo the
        /// first.
        /// </summary>
        public static void ToggleExotherm(ResultsMatrix matrix)
        {
            using (Transaction.On(matrix))
            {
                IVariableRelationships relationship = VariablesApp.VariablesHandler.GetVariable(VariableConstants.HeatFlow) as IVariableRelationships;
                var variablesProcessed = new List<Guid> { VariableConstants.HeatFlow };
                // HeatFlow is negated before the relationship is checked, so it changes sign even
                // if the variable does not expose IVariableRelationships.
                ToggleExotherm(matrix, VariableConstants.HeatFlow);
                if ( relationship != null)
                {
                    foreach (Guid relatedVariable in relationship.GetRelatedVariables(Variable.HeatFlowRelationship))
                    {
                        if (!variablesProcessed.Contains(relatedVariable))
                        {
                            variablesProcessed.Add(relatedVariable);
                            ToggleExotherm(matrix, relatedVariable);
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Negates every point of one column in place. It does nothing when the matrix lacks the
        /// variable or gives a negative index.
        /// </summary>
        private static void ToggleExotherm(ResultsMatrix matrix, Guid variableId)

        {
            if (!matrix.ContainsVariable(variableId))
            {
                return;
            }
            int index = matrix.GetVariableIndex(variableId);
            if (index < 0)
            {
                return;
            }
            try
            {
                // Flags are suppressed while the values are rewritten, and the finally block
                // restores them even if a read or write throws.
                matrix.SuppressFlags = true;
                // The column is processed in blocks from a BufferedReader built with the point
                // count and a block size of 1000, rather than all points at once.
                var reader = new BufferedReader(matrix.PointCount, 1000);
                while (!reader.Completed)
                {
                    double[] buffer = matrix.GetDoubles(index, reader.StartIndex, reader.BufferSize, true);
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        // Multiplying by -1.0 flips the sign: 3.2 becomes -3.2, and NaN stays NaN.
                        buffer[i] *= -1.0;
                    }
                    // Writes the negated block back at the same start index with
                    // FromExperiment.No.
                    matrix.SetValues(index, reader.StartIndex, buffer.Length, buffer, FromExperiment.No);
                    reader.NextBlock();
                }
                return;
            }
            finally
            {
                matrix.SuppressFlags = false;
            }
        }
        protected virtual void ToggleExotherm()
        {
            // XOR with true inverts the flag: true becomes false and false becomes true. It needs
            // _sample, which is set in DoInitializeCalculations.
            this._sample.IsExothermDown ^= true;
        }

        /// <summary>
        /// Get the text items which show geometry information for the current sample.
        /// </summary>
        /// <returns>List of Information Text Items</returns>
        public override List<GraphTextItem> GetInformationTextItems()
        {
            // Returns at most one item: the exotherm-direction indicator, shown only when the file
            // exists and the matrix has raw or normalized heat flow or direct heat capacity.
            List<GraphTextItem> grphTextItems = new List<GraphTextItem>();
            if (this.Matrix.File != null
                && (this.Matrix.ContainsVariable(VariableConstants.HeatFlow)
                    || this.Matrix.ContainsVariable(ThermalVariableConstants.DirectHeatCapacity)
                    || this.Matrix.ContainsVariable(ThermalVariableConstants.NormalizedHeatFlow)
                    || this.Matrix.ContainsVariable(ThermalVariableConstants.NormalizedDirectHeatCapacity)))
            {
                // Shows the IsExothermDown state before the x-axis title, and only while one point
                // is active.
                var item = new InformationTextItem(
                   GraphTextPosition.BeforeXAxisTitle, 
                    ScalarIds.IsExothermDown, 
                    GraphTextShow.OnlyOnePointActive);

                // Links the item to HeatFlow and its heat-flow relationship, the same set of
                // columns that a toggle negates.
                item.AssociatedVariableId = VariableConstants.HeatFlow;
                item.AssociatedVariableRelationship = Variable.HeatFlowRelationship;
                // Title and warning text taken from the thermal resources, shown about analyses
                // when the exotherm state changes.
                item.AnalysesRemoveTitle = CalroVex.ThermalResources.Properties.Resources.ExoStateChangeTitle;
                item.AnalysesRemoveWarning = CalroVex.ThermalResources.Properties.Resources.ExoStateChangeAnalysesWarning;
                item.SampleScalarId = ScalarIds.IsExothermDown;
                // Attaches the toggle handler only when no handler is set on the item yet, so it
                // is not subscribed twice.
                if (item.DoubleClicked == null)
                {
                    item.DoubleClicked += this.OnExoUpDownDoubleClicked;
                }

                grphTextItems.Add(item);
            }

            return grphTextItems;
        }
        #endregion
    }
}
