/*
 * Turns raw thermomechanical signals into the derived variables of a results matrix and
 * back-calculates raw values from edited derived ones. InitCalculator reads sample sizes, initial
 * length, CTE constants, offsets and mechanical factors from the file's scalar pool. When a value
 * is missing, it takes it from the abstract file readers and writes it back as both the instrument
 * and the user scalar. The derived-to-source variable pairs are found once by scanning the
 * variable relationships. CalcValue then picks a forward formula per variable and caches it, while
 * CalcFromValue inverts the length and dimension formulas. File and zone scalar change events
 * clear the cached values so later calculations reread them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Settings;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using System.Linq;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Concrete subclasses supply the file readers declared abstract below. Matrix-level values are
    /// cached in NaN-initialised fields and read lazily, so they stay valid until a scalar change
    /// handler resets the field.
    /// </summary>
    public abstract class ResultsMatrixCalculatorTma: ResultsMatrixCalculatorThermal
    {
        #region Internal Enums
        /// <summary>
        /// Selects the formula CalcCorrectionSignalValue applies to an input column: Geometry,
        /// Stress and Strain multiply by the user-to-instrument factor ratio, and DivideGeometry
        /// divides by the geometry ratio.
        /// </summary>
        private enum CorrectionType
        {
            Geometry,
            Stress,
            Strain,
            /// <summary>
            /// Set for relationship sub-type "DivideGeometry"; it yields the reciprocal of the
            /// Geometry factor, so a ratio of 2 gives 0.5.
            /// </summary>
            DivideGeometry            
        }
        #endregion

        #region Internal Structs
        /// <summary>
        /// Pairs a source column with the derived column computed from it. It is built in
        /// InitializeNormalizedVariables and looked up by CalculatedVariable in CalcValue and
        /// CalcCorrectionSignalValue.
        /// </summary>
        private struct CorrectionVariables
        {
            /// <summary>
            /// Id of the variable that declares the relationship; its per-point values are the
            /// input that gets scaled.
            /// </summary>
            internal Guid InputVariable;
            /// <summary>
            /// First related variable of that relationship; this is the column whose value
            /// CalcCorrectionSignalValue registers.
            /// </summary>
            internal Guid CalculatedVariable;
            internal CorrectionType Correction;
        }
        #endregion

        #region Private Members
        #region Matrix-level values
        /// <summary>
        /// True only while InitCalculator runs, so OnFileScalarsChanged skips its cache resets and
        /// factor recomputation while the initial scalars are being written.
        /// </summary>
        private bool _ignoreFileChanges;
        /// <summary>
        /// Geometry, strain and stress factors as stored for the instrument; they are the
        /// denominators of every correction ratio in CalcCorrectionSignalValue.
        /// </summary>
        private Factors _instrumentFactors;
        /// <summary>
        /// Factors for the user's current sizes and Poisson ratio, from GetUserFactors; they equal
        /// _instrumentFactors when neither has been changed.
        /// </summary>
        private Factors _userFactors;
        /// <summary>
        /// Read from the UserPoissonRatio scalar in UpdatePoissonAndDimension and compared with the
        /// instrument ratio to decide whether factors must be recalculated.
        /// </summary>
        private double _userPoissonRatio;
        private double _instrumentPoissonRatio;
        /// <summary>
        /// User sample sizes in millimetres as read from the UserSampleSize scalars; they are
        /// passed to GeometryFactorsCalculator.
        /// </summary>
        private Dimensions _dimensions;
        /// <summary>
        /// Instrument sample sizes; GetUserFactors compares them with _dimensions to decide whether
        /// recalculation is needed.
        /// </summary>
        private Dimensions _instrumentDimensions;
        /// <summary>
        /// NaN means "not yet resolved"; InitialLength_meters fills it and OnFileScalarsChanged
        /// resets it to NaN when the user length scalar or pool visibility changes.
        /// </summary>
        private double _initialLengthField = double.NaN;
        private SampleShape _sampleShape;
        private ProbeType _probeType;
        /// <summary>
        /// Stays NaN when the file has no DimensionAt25C scalar, in which case DimensionOffset is 0
        /// whatever offset the user selected.
        /// </summary>
        private double _dimensionChangeAt25C = double.NaN;
        /// <summary>
        /// Cached user/instrument CTE ratio. It stays NaN when the instrument constant is 0, and
        /// the dimension calculations then register NaN.
        /// </summary>
        private double _cteFactorField = double.NaN;
        /// <summary>
        /// User choice for the dimension-change offset, persisted in the UserDimensionChangeOffset
        /// file scalar and read by DimensionOffset.
        /// </summary>
        private DimensionChangeOffsetEnum _offsetSelection;
        /// <summary>
        /// Cached zone-level reset adjustment in micrometres; NaN forces TMAResetAnalysisAdjustment
        /// to reread the zone scalar.
        /// </summary>
        private double _tmaResetAnalysisAdjustment = double.NaN;

        //Variables to backcalclulate
        private static Dictionary<Guid, Guid> _normalizedLength;
        /// <summary>
        /// Like _normalizedLength, these dictionaries are static and so shared by every instance:
        /// each maps a derived variable id to its source variable id. _normalizedLength covers
        /// length ratios, this one covers dimension changes and the next covers modulated dimension
        /// changes. The per-instance _calculatedCorrectedSignals list is filled in the same pass.
        /// </summary>
        private static Dictionary<Guid, Guid> _calculatedDimensions;
        private static Dictionary<Guid, Guid> _calculatedModulatedDimensions;

        //Variables required signal for recalculation based on stress/strain/geometry changes
        //Key = associated calculated, value = instrument signal, corrected signal
        private List<CorrectionVariables> _calculatedCorrectedSignals;

        #endregion

        #region WorkData
        /// <summary>
        /// Relaxation modulus latched at the first nonzero point; CalcRelativeStress divides by it
        /// and resets it to 0 whenever a point's modulus is 0.
        /// </summary>
        private double initGRelative;
        /// <summary>
        /// Same latch as initGRelative but kept separately, so CalcCreepPercent and
        /// CalcRelativeStress do not disturb each other's reference value.
        /// </summary>
        private double initGCreep;
        #endregion
        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called only when any of the three instrument sample-size scalars is missing; the result
        /// is written back as both instrument and user sizes.
        /// </summary>
        protected abstract Dimensions GetInstrumentDimensionsFromFile();

        /// <summary>
        /// Used only when the file has no InstrumentCTEConstant scalar; the value is stored as both
        /// the instrument and user CTE constant.
        /// </summary>
        protected abstract double GetCteFactorFromDataRecord();

        /// <summary>
        /// Last file-based fallback for InitialLength_meters, used when neither the user nor the
        /// instrument length scalar exists; a NaN result sends the lookup on to the averaged
        /// initial length variable.
        /// </summary>
        protected abstract double GetInitialLengthMetersFromFile();

        /// <summary>
        /// Called in InitCalculator with the probe type already read, so the shape can depend on
        /// the probe; both are passed to GeometryFactorsCalculator.
        /// </summary>
        protected abstract SampleShape GetSampleShape(ProbeType probeType);

        protected abstract ProbeType GetProbeType();

        /// <summary>
        /// Read together with GetInstrumentFactorsFromFile when any instrument factor or Poisson
        /// scalar is missing, and stored as both instrument and user Poisson ratio.
        /// </summary>
        protected abstract double GetInstrumentPoissonRatio();

        /// <summary>
        /// Returns the geometry, strain and stress factors that GetInstrumentInputs writes to the
        /// instrument factor scalars.
        /// </summary>
        protected abstract Factors GetInstrumentFactorsFromFile();
        
        #endregion

        #region Constructors
        public ResultsMatrixCalculatorTma(ResultsMatrix matrix) : base(matrix) { }
        #endregion

        #region Properties

        protected override List<Guid> AnalysisModelPreferredOrder
        {
            get
            {
                // TRxx is placed ahead of all base models, so it takes precedence over them in the
                // preferred order; a new list is built on every get, so callers may modify it.
                List<Guid> analysisModelpreferedOrder = new List<Guid> { AnalysisModels.TRxx };
                analysisModelpreferedOrder.AddRange(base.AnalysisModelPreferredOrder);
                return analysisModelpreferedOrder;
            }
        }

        #region Instrument level properties
        /// <summary>
        /// Returns initial length used in deltaL/initialL calculation.
        /// </summary>
        private double InitialLength_meters
        {
            // The lookup order is the user scalar, then the instrument scalar (copied into the
            // user scalar), then the abstract file reader (written to both scalars), and finally
            // the averaged initial length variable at point 0. The result is in metres.
            get
            {
                // if the user has set a length, use that length.
                if (double.IsNaN(_initialLengthField))
                {
                    // Get user initial length from file scalars. 
                    _initialLengthField = Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserInitialLengthMeters) ? Matrix.File.ScalarPool[ThermalScalarIds.UserInitialLengthMeters].GetDouble() : double.NaN;

                    // Neither a missing scalar nor a NaN stored value gives a user length, so both
                    // go on to the instrument sources.
                    if (double.IsNaN(_initialLengthField))
                    {
                        // If user has not put in an initial length, first see if any thing from instrument is available in scalar.. 
                        if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentInitialLengthMeters))
                        {
                            double newInitialLength = Matrix.File.ScalarPool[ThermalScalarIds.InstrumentInitialLengthMeters].GetDouble(); ;
                            // Copies the instrument length into the user scalar so later reads
                            // take the first branch; for example, 0.005 m becomes the user length
                            // too.
                            Matrix.File.ScalarPool[ThermalScalarIds.UserInitialLengthMeters].SetValue(newInitialLength);
                            return newInitialLength;
                        }

                        // The value is cached and stored even when it is NaN, so a NaN reading
                        // falls through to the humidity fallback below instead of returning.
                        double fromtextFile = GetInitialLengthMetersFromFile();
                        _initialLengthField = fromtextFile;
                        Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentInitialLengthMeters].SetValue(fromtextFile);
                        Matrix.File.ScalarPool[ThermalScalarIds.UserInitialLengthMeters].SetValue(fromtextFile);

                        if (!double.IsNaN(fromtextFile))
                        {
                            return fromtextFile;
                        }
                    }
                    // This condition is valid only for the Humidity experiment.
                    // The UserInitialLengthMeters scalar will not be updated at the Thermal Sample level

                    if (double.IsNaN(_initialLengthField) && Matrix.ContainsVariable(ThermalVariableConstants.IdFepInitialLengthAvg_um))
                    {
                        // The variable is in micrometres, so dividing by 1e6 gives metres: 5000 µm
                        // becomes 0.005 m. Only point 0 is read.
                        _initialLengthField = Matrix.GetDouble(ThermalVariableConstants.IdFepInitialLengthAvg_um, 0) / 1000000d;
                        Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserInitialLengthMeters].SetValue(_initialLengthField);
                    }
                }
                return _initialLengthField;
            }
        }

        /// <summary>
        /// Returns the ratio of the user CTE constant to the instrument CTE constant.
        /// </summary>
        private double CteFactor
        {
            get
            {
                // Recomputed only while NaN; OnFileScalarsChanged clears it when either CTE
                // constant changes.
                if (double.IsNaN(_cteFactorField))
                {
                    if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentCTEConstant))
                    {
                        // This would be the case where .tad doesn't have either the instrument or user CTE scalar
                        _cteFactorField = 1; //This is the default for probe/instrument
                        double fromDataRecord = GetCteFactorFromDataRecord();
                        Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentCTEConstant].SetValue(fromDataRecord);
                        Matrix.File.ScalarPool[ThermalScalarIds.UserCteConstant].SetValue(fromDataRecord);
                        return _cteFactorField;
                    }
                    // matrix contains the scalar

                    if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserCteConstant))
                    {
                        // if the current user constant is empty, fill it with the instrument value.
                        Matrix.File.ScalarPool[ThermalScalarIds.UserCteConstant].SetValue(Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentCTEConstant].GetDouble());
                    }
                    double instrumentCteFactor = Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentCTEConstant].GetDouble();
                    // For example, a user constant of 1.2 and an instrument constant of 0.8 give a
                    // factor of 1.5; a zero instrument constant only logs and leaves the field
                    // NaN.
                    if (instrumentCteFactor != 0)
                    {
                        _cteFactorField = Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserCteConstant].GetDouble() / instrumentCteFactor;
                    }
                    else
                    {
                        MainAppNotify.NotifyNoDialogDebug("Instrument CTE found to be 0, cannot calculate CTE factor in results matrix calculator", null);
                    }
                }
                return _cteFactorField;
            }
        }

        private double TMAResetAnalysisAdjustment
        {
            get
            {
                // Read from the zone pool rather than the file pool, so each zone can carry its
                // own adjustment; a missing scalar or a stored NaN both become 0.
                if (double.IsNaN(_tmaResetAnalysisAdjustment))
                {
                    double toReturn = 0;
                    if (!Matrix.Zone.ScalarPool.ContainsScalar(ThermalScalarIds.TMAResetAnalysisAdjustment))
                    {
                        // the adjustment does not exist.  It should exist at the zone or we don't need it at all.
                        _tmaResetAnalysisAdjustment = 0;
                    }
                    else
                    {
                        toReturn = Matrix.Zone.ScalarPool[ThermalScalarIds.TMAResetAnalysisAdjustment].GetDouble();
                        if (double.IsNaN(toReturn))
                        {
                            toReturn = 0;
                        }
                        _tmaResetAnalysisAdjustment = toReturn;
                    }
                }

                return _tmaResetAnalysisAdjustment;
            }
        }
        #endregion
        #endregion

        #region Public methods

        public override bool IsSuppressedEngineeringVariable(Guid variable)
        {
            bool isSuppressed = false;

            // Only Support, SuperUser and Admin users see the engineering variables below; for
            // every other level, a listed id reports as suppressed.
            if (MainApp.App.UserLevel != UserLevels.Support && MainApp.App.UserLevel != UserLevels.SuperUser && MainApp.App.UserLevel != UserLevels.Admin)
            {
                List<Guid> suppress = new List<Guid>
                {
                    ThermalVariableConstants.IdFepStress_MPa,
                    ThermalVariableConstants.IdFepStrain_Percent,
                    ThermalVariableConstants.IdFepRelaxationModulus_MPa,
                    ThermalVariableConstants.IdFepCreepCompliance_1_MPa,
                    ThermalVariableConstants.IdFepDeltaLOverLo,
                    ThermalVariableConstants.IdDimensionChange_um,
                    ThermalVariableConstants.IdFepDeltaLengthAvg_um_without_CTE,
                    ThermalVariableConstants.IdModulatedDimensionChange_um,
                    ThermalVariableConstants.IdMTMAModulatedReversibleDimensionChange,
                    ThermalVariableConstants.IdMTMAModulatedReversibleDimensionChangePerPt,
                    ThermalVariableConstants.IdMTMAModulatedNonReversibleDimensionChange,
                    ThermalVariableConstants.IdModulatedStorageModulus_MPa,
                    ThermalVariableConstants.IdModulatedLossModulus_MPa,
                    ThermalVariableConstants.IdFepDeltaLengthAvg_um_without_CTE,
                    ThermalVariableConstants.IdFepHeaterTemperature_uV,
                    ThermalVariableConstants.IdFepSampleTemperature_uV,
                    ThermalVariableConstants.IdFepSampleTemperatureUncal_C
                };

                // A variable not in the list is never suppressed, whatever the user level.
                if (suppress.Contains(variable))
                {
                    isSuppressed = true;
                }
            }

            return isSuppressed;
        }

        #endregion

        #region Public Results Matrix Calculator overrides

        /// <summary>
        /// The order matters: sizes come before probe type and shape, the probe type comes before
        /// the shape, and instrument inputs come before user factors. GetUserFactors needs all of
        /// these to compute factors.
        /// </summary>
        public override void InitCalculator()
        {
            //Initialize instrument and user offsets and factors

            //Prevent dimension changed events from happening causing compute factors to be called when initializing
            _ignoreFileChanges = true;


            // Get user offset selection from the current sample
            if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserDimensionChangeOffset))
            {
                // A stored offset selection wins; otherwise the application preference is used,
                // defaulting to NoOffset, and it is written to the file so later runs reuse it.
                _offsetSelection = (DimensionChangeOffsetEnum)Matrix.File.ScalarPool[ThermalScalarIds.UserDimensionChangeOffset].GetInt();
            }
            else
            {
                _offsetSelection = (DimensionChangeOffsetEnum)MainApp.App.Prefs.GetUserSetting($"DimensionChangeOffset", DimensionChangeOffsetEnum.NoOffset); ;
                Matrix.File.ScalarPool[ThermalScalarIds.UserDimensionChangeOffset].SetValue((int)_offsetSelection);
            }

            // 25C Module Offset is stored in the metadata. 
            if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.DimensionAt25C))
            {
                // Without this scalar _dimensionChangeAt25C stays NaN and DimensionOffset returns
                // 0.
                _dimensionChangeAt25C = Matrix.File.ScalarPool[ThermalScalarIds.DimensionAt25C].GetDouble();
            }

            //We store the instrument dimensions in a member variable for calculating the geometry factors below 
            InitializeDimensions();

            _probeType = GetProbeType();
            _sampleShape = GetSampleShape(_probeType);
            GetInstrumentInputs();
            //Only after we have our instrument level data will I allow the file scalar change to update the geometry
            _ignoreFileChanges = false;
            _userFactors = GetUserFactors();
        }

        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Overridden for text-ots used mostly for high-volume data-gen 
            // Base thermals returns for platinum/nickel
            if (_forTextImport)
            {
                return base.GetDefaultGraphVariables();
            }

            // ProcedureType and RampType must be set before the switch casts RampType to a ramp
            // enum.
            CheckProcedureAndRampTypeInitialized();

            bool matchFound = true;
            GraphAxisDefaultsCollection returnValue = new GraphAxisDefaultsCollection();
            switch (ProcedureType)
            {
                case InstrumentGeneral.ProcedureType.TMA:
                    // RampType is cast to the standard ramp enum only inside the TMA procedure;
                    // the calibration branch casts the same value to the calibration enum.
                    switch ((InstrumentGeneral.TMAStandardRampType)RampType)
                    {
                        case (InstrumentGeneral.TMAStandardRampType.TMAStressStrainwTemperatureSweepStress):
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.Temperature);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.IdFepForceRequested_N);
                            break;
                        case (InstrumentGeneral.TMAStandardRampType.TMAMechanicalStrainRate):
                        case (InstrumentGeneral.TMAStandardRampType.TMAStress):
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.ExperimentTimeSeconds);
                            returnValue.AddVariable(AxisNumber.Y1, VariableConstants.ExtensionalStrain);
                            break;
                        case (InstrumentGeneral.TMAStandardRampType.TMAStrain):
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.ExperimentTimeSeconds);
                            returnValue.AddVariable(AxisNumber.Y1, VariableConstants.ExtensionalStress);
                            break;
                        case (InstrumentGeneral.TMAStandardRampType.TMAMTMA):
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.Temperature);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.CalculatedDimensionChange);
                            returnValue.AddVariable(AxisNumber.Y2, ThermalVariableConstants.CalculatedModulatedRevDimensionChange);
                            returnValue.AddVariable(AxisNumber.Y3, ThermalVariableConstants.CalculatedNonRevDimensionChange);
                            break;
                        case (InstrumentGeneral.TMAStandardRampType.TMADMA):
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.Temperature);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.TMACalculatedStorageModulus);
                            returnValue.AddVariable(AxisNumber.Y2, ThermalVariableConstants.TMACalculatedLossModulus);
                            returnValue.AddVariable(AxisNumber.Y3, ThermalVariableConstants.IdModulatedTanDelta_filt);
                            break;
                        // These two ramps share the default body: Temperature on X and
                        // CalculatedDimensionChange on Y1. Any unlisted standard ramp gets the
                        // same axes.
                        case (InstrumentGeneral.TMAStandardRampType.TMAStrainSweepWithTemperatureSweep):
                        // fall through is intentional
                        case (InstrumentGeneral.TMAStandardRampType.TMAOutOfPlaneTensileStressRamp):
                        // A C# switch allows default anywhere; the TMAForce, TMARetraction and
                        // TMAExtension labels after it are still matched before default is used.
                        default:
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.Temperature);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case (InstrumentGeneral.TMAStandardRampType.TMAForce):
                            returnValue.AddVariable(AxisNumber.X, ThermalVariableConstants.IdFepForceRequested_N);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case (InstrumentGeneral.TMAStandardRampType.TMARetraction):
                        // fall through is intentional
                        case (InstrumentGeneral.TMAStandardRampType.TMAExtension):
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.ExtensionalStrain);
                            returnValue.AddVariable(AxisNumber.Y1, VariableConstants.ExtensionalStress);
                            break;
                    }
                    break;
                case InstrumentGeneral.ProcedureType.TmaCalibration:
                    // An unlisted calibration ramp hits the empty default but leaves matchFound
                    // true, so an empty collection is returned instead of the base defaults.
                    switch ((InstrumentGeneral.TMACalibrationRampType)RampType)
                    {
                        case InstrumentGeneral.TMACalibrationRampType.TmaMechanicalCalibrationModuleOffset:
                            returnValue.AddVariable(AxisNumber.X, ThermalVariableConstants.IdFepSampleTemperatureUncal_C);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case InstrumentGeneral.TMACalibrationRampType.TmaNormalForceCalibration:
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.Temperature);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.NormalizedDimensionChangeUncalibrated);
                            break;
                        case InstrumentGeneral.TMACalibrationRampType.TmaReversingForceCalibration:
                            returnValue.AddVariable(AxisNumber.X, VariableConstants.Temperature);
                            returnValue.AddVariable(AxisNumber.Y1, ThermalVariableConstants.NormalizedReversingModulatedDimensionChangeUncalibrated);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    // Only a procedure type other than TMA or TmaCalibration falls back to the
                    // base defaults.
                    matchFound = false;
                    break;
            }

            if (!matchFound)
            {
                return base.GetDefaultGraphVariables(); // if a passed in combination is not present in the enum fall back on the default class that returns a new empty collection
            }
            return returnValue;

        }

        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            CheckProcedureAndRampTypeInitialized();

            bool matchFound = true;
            // Experiment time is always the first spreadsheet column; the ramp-specific columns
            // follow it.
            List<Guid> returnValue = new List<Guid> { VariableConstants.ExperimentTimeSeconds };

            switch (this.ProcedureType)
            {
                case InstrumentGeneral.ProcedureType.TMA:
                    // The ramp-to-column mapping mirrors GetDefaultGraphVariables, minus the
                    // X-axis time variable already added above.
                    switch ((InstrumentGeneral.TMAStandardRampType)RampType)
                    {
                        case InstrumentGeneral.TMAStandardRampType.TMAStressStrainwTemperatureSweepStress:
                            returnValue.Add(VariableConstants.Temperature);
                            returnValue.Add(ThermalVariableConstants.IdFepForceRequested_N);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMAMechanicalStrainRate:
                        case InstrumentGeneral.TMAStandardRampType.TMAStress:
                            returnValue.Add(VariableConstants.ExtensionalStrain);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMAStrain:
                            returnValue.Add(VariableConstants.ExtensionalStress);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMAMTMA:
                            returnValue.Add(VariableConstants.Temperature);
                            returnValue.Add(ThermalVariableConstants.CalculatedDimensionChange);
                            returnValue.Add(ThermalVariableConstants.CalculatedModulatedRevDimensionChange);
                            returnValue.Add(ThermalVariableConstants.CalculatedNonRevDimensionChange);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMADMA:
                            returnValue.Add(VariableConstants.Temperature);
                            returnValue.Add(ThermalVariableConstants.TMACalculatedStorageModulus);
                            returnValue.Add(ThermalVariableConstants.TMACalculatedLossModulus);
                            returnValue.Add(ThermalVariableConstants.IdModulatedTanDelta_filt);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMAStrainSweepWithTemperatureSweep:
                        // fall through is intentional
                        case InstrumentGeneral.TMAStandardRampType.TMAOutOfPlaneTensileStressRamp:
                        default:
                            returnValue.Add(VariableConstants.Temperature);
                            returnValue.Add(ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMAForce:
                            returnValue.Add(ThermalVariableConstants.IdFepForceRequested_N);
                            returnValue.Add(ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case InstrumentGeneral.TMAStandardRampType.TMARetraction:
                        // fall through is intentional
                        case InstrumentGeneral.TMAStandardRampType.TMAExtension:
                            returnValue.Add(VariableConstants.ExtensionalStrain);
                            returnValue.Add(VariableConstants.ExtensionalStress);
                            break;
                    }
                    break;
                case InstrumentGeneral.ProcedureType.TmaCalibration:
                    // An unlisted calibration ramp returns only the time column, because
                    // matchFound stays true.
                    switch ((InstrumentGeneral.TMACalibrationRampType)RampType)
                    {
                        case InstrumentGeneral.TMACalibrationRampType.TmaMechanicalCalibrationModuleOffset:
                            returnValue.Add(ThermalVariableConstants.IdFepSampleTemperatureUncal_C);
                            returnValue.Add(ThermalVariableConstants.CalculatedDimensionChange);
                            break;
                        case InstrumentGeneral.TMACalibrationRampType.TmaNormalForceCalibration:
                            returnValue.Add(VariableConstants.Temperature);
                            returnValue.Add(ThermalVariableConstants.NormalizedDimensionChangeUncalibrated);
                            break;
                        case InstrumentGeneral.TMACalibrationRampType.TmaReversingForceCalibration:
                            returnValue.Add(VariableConstants.Temperature);
                            returnValue.Add(ThermalVariableConstants.NormalizedReversingModulatedDimensionChangeUncalibrated);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    matchFound = false;
                    break;
            }

            if (!matchFound)
            {
                // Used only for procedure types outside TMA and TmaCalibration.
                return base.GetDefaultSpreadsheetVariables();
            }
            return returnValue;

        }

        /// <summary>
        /// Ensures the instrument and user size scalars all exist, then loads the user sizes into
        /// _dimensions.
        /// </summary>
        protected void InitializeDimensions()
        {
            //If the sample size (instrument) is not specified in the file (should only happen for humidity files)
            if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize1mm) || !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize2mm) || !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize3mm))
            {
                Dimensions fromTextFile = GetInstrumentDimensionsFromFile();
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm].SetValue(fromTextFile.Size1);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm].SetValue(fromTextFile.Size2);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm].SetValue(fromTextFile.Size3);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize1mm].SetValue(fromTextFile.Size1);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize2mm].SetValue(fromTextFile.Size2);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserSampleSize3mm].SetValue(fromTextFile.Size3);
            }
            else
            {
                //Set user sizes to instrument sizes if they are not available.
                if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize1mm))
                {
                    Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize1mm].SetValue(Matrix.File.ScalarPool[ThermalScalarIds.SampleSize1mm].GetDouble());
                }

                if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize2mm))
                {
                    Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize2mm].SetValue(Matrix.File.ScalarPool[ThermalScalarIds.SampleSize2mm].GetDouble());
                }

                if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserSampleSize3mm))
                {
                    Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize3mm].SetValue(Matrix.File.ScalarPool[ThermalScalarIds.SampleSize3mm].GetDouble());
                }
            }

            // The user sizes, not the instrument sizes, go into _dimensions; this is what
            // GeometryFactorsCalculator uses.
            _dimensions.Size1 = Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize1mm].GetDouble();
            _dimensions.Size2 = Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize2mm].GetDouble();
            _dimensions.Size3 = Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize3mm].GetDouble();
        }

        /// <summary>
        ///     The ResultsMatrix intance may or may not have the instrument geometry factor, instrument stress factor, 
        ///     instrument strain factor, and instrument poisson ratio values, initialize as necessary
        /// </summary>
        protected void GetInstrumentInputs()
        {
            
            // A single missing scalar among the four makes all factors and both Poisson ratios be
            // reread from the file and rewritten.
            if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentGeometryFactor) ||
                !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentStrainFactor) ||
                !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentStressFactor) ||
                !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.InstrumentPoissonRatio))
            {
                //Get data from the text file
                _instrumentFactors = GetInstrumentFactorsFromFile();
                _instrumentPoissonRatio = GetInstrumentPoissonRatio();

                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentStrainFactor].SetValue(_instrumentFactors.Strain);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentStressFactor].SetValue(_instrumentFactors.Stress);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentGeometryFactor].SetValue(_instrumentFactors.Geometry);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.InstrumentPoissonRatio].SetValue(_instrumentPoissonRatio);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserPoissonRatio].SetValue(_instrumentPoissonRatio);
            }
            else
            {
                double geomFactor = Matrix.File.ScalarPool[ThermalScalarIds.InstrumentGeometryFactor].GetDouble();
                double strainFactor = Matrix.File.ScalarPool[ThermalScalarIds.InstrumentStrainFactor].GetDouble();
                double stressFactor = Matrix.File.ScalarPool[ThermalScalarIds.InstrumentStressFactor].GetDouble();
                double poisson = Matrix.File.ScalarPool[ThermalScalarIds.InstrumentPoissonRatio].GetDouble();
                // The instrument Poisson ratio is taken from the scalar, and a user Poisson scalar
                // is written only when it already exists.
                _instrumentPoissonRatio = poisson;
                // MTMA experiment does not have a userPoissonRatio scalar
                if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.UserPoissonRatio))
                {
                    Matrix.File.ScalarPool[ThermalScalarIds.UserPoissonRatio].SetValue(_instrumentPoissonRatio);
                }
                _instrumentFactors = new Factors { Geometry = geomFactor, Strain = strainFactor, Stress = stressFactor };
            }

            //If the sample size (instrument) is not specified in the file (should only happen for humidity files)
            if (!Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize1mm) || !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize2mm) || !Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleSize3mm))
            {
                _instrumentDimensions = GetInstrumentDimensionsFromFile();
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm].SetValue(_instrumentDimensions.Size1);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm].SetValue(_instrumentDimensions.Size2);
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm].SetValue(_instrumentDimensions.Size3);
            }
            else
            {
                _instrumentDimensions.Size1 = Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize1mm].GetDouble();
                _instrumentDimensions.Size2 = Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize2mm].GetDouble();
                _instrumentDimensions.Size3 = Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.SampleSize3mm].GetDouble();
            }


        }

        /// <summary>
        /// Refreshes the user sizes and Poisson ratio from the scalars, then either reuses the
        /// instrument factors or computes new ones. In both cases the chosen factors are written to
        /// the user factor scalars.
        /// </summary>
        protected Factors GetUserFactors()
        {
            MainAppNotify.NotifyNoDialogDebugDebugConfigOnly("", null);
            MainAppNotify.NotifyNoDialogDebugDebugConfigOnly("TMA Results Matrix Calculator: Updating Geometry Factors", null);
            UpdatePoissonAndDimension();
            // With sizes and Poisson ratio equal to the instrument values, the correction ratios
            // in CalcCorrectionSignalValue all come out as 1.
            if (_instrumentDimensions.Equals(_dimensions) && _instrumentPoissonRatio == _userPoissonRatio)
            {
                MainAppNotify.NotifyNoDialogDebugDebugConfigOnly("TMA Results Matrix Calculator: TMA Results Matrix Not Recalculating geometry factors since dimension and poisson ratio is same as instrument values", null);
                MainAppNotify.NotifyNoDialogDebugDebugConfigOnly(String.Format("TMA Results Matrix Calculator: Factors used: Geometry = {0}.  Strain = {1}.  Stress = {2}", _instrumentFactors.Geometry, _instrumentFactors.Strain, _instrumentFactors.Stress), null);
                UpdateUserFactorScalars(_instrumentFactors);
                return _instrumentFactors;
            }
            // Uses the shape and probe set in InitCalculator together with the user Poisson ratio
            // and user sizes.
            Factors factors = GeometryFactorsCalculator.CalculateFactors(_sampleShape, _probeType, _userPoissonRatio, _dimensions);
            UpdateUserFactorScalars(factors);
            MainAppNotify.NotifyNoDialogDebugDebugConfigOnly(string.Format("TMA Results Matrix Calculator: New factors calculated for zone: {0}. Geometry = {1}.  Strain = {2}.  Stress = {3}", Matrix.Zone.ToString(), factors.Geometry, factors.Strain, factors.Stress), null);
            return factors;
        }

        /// <summary>
        /// Writes each user factor scalar only when it is absent or holds a different value, so an
        /// unchanged factor is not written again.
        /// </summary>
        private void UpdateUserFactorScalars(Factors factors)
        {
            if (!Matrix.File.ScalarPool.MainBucket.Contains(ThermalScalarIds.UserStressFactor) || Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserStressFactor].GetDouble() != factors.Stress)
            {
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserStressFactor].SetValue(factors.Stress);
            }
            if (!Matrix.File.ScalarPool.MainBucket.Contains(ThermalScalarIds.UserStrainFactor) || Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserStrainFactor].GetDouble() != factors.Strain)
            {
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserStrainFactor].SetValue(factors.Strain);
            }
            if (!Matrix.File.ScalarPool.MainBucket.Contains(ThermalScalarIds.UserGeometryFactor) || Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserGeometryFactor].GetDouble() != factors.Geometry)
            {
                Matrix.File.ScalarPool.MainBucket[ThermalScalarIds.UserGeometryFactor].SetValue(factors.Geometry);
            }
        }

        /// <summary>
        /// Rereads the user sizes and Poisson ratio on each call, so a change handled in
        /// OnFileScalarsChanged is picked up before the factors are compared.
        /// </summary>
        private void UpdatePoissonAndDimension()
        {
            _dimensions.Size1 = Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize1mm].GetDouble();
            _dimensions.Size2 = Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize2mm].GetDouble();
            _dimensions.Size3 = Matrix.File.ScalarPool[ThermalScalarIds.UserSampleSize3mm].GetDouble();
            _userPoissonRatio = Matrix.File.ScalarPool[ThermalScalarIds.UserPoissonRatio].GetDouble();
            MainAppNotify.NotifyNoDialogDebug(string.Format("Updating dimensions and poisson to use in calculation: Size1 = {0}.  Size2 = {1}.  Size3 = {2}, Poisson Ratio = {3}", _dimensions.Size1, _dimensions.Size2, _dimensions.Size3, _userPoissonRatio), null);
        }

        /// <summary>
        /// The base variables are added first, and the calculated ones such as
        /// CalculatedDimensionChange are added before AddNormalizedStandardVariables runs, because
        /// that method adds a derived variable only when its source is already standard.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // call the base implementation first, which does its own initialization
            base.InitializeStandardVariables();

            StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
            StandardVariables.Add(VariableConstants.Temperature);
            StandardVariables.Add(ThermalVariableConstants.IdLength_um);
            StandardVariables.Add(ThermalVariableConstants.CalculatedDimensionChange);

            switch (ProcedureType)
            {
                case InstrumentGeneral.ProcedureType.TMA:
                    AddNormalizedStandardVariables();
                    break;
                case InstrumentGeneral.ProcedureType.TmaCalibration:
                    // Calibration ramps add their own extra variable before the normalized pass,
                    // so that its derived variables can qualify as standard too.
                    switch ((InstrumentGeneral.TMACalibrationRampType)RampType)
                    {
                        case InstrumentGeneral.TMACalibrationRampType.TmaMechanicalCalibrationModuleOffset:
                            StandardVariables.Add((ThermalVariableConstants.IdFepSampleTemperatureUncal_C));
                            break;
                        case InstrumentGeneral.TMACalibrationRampType.TmaNormalForceCalibration:
                            StandardVariables.Add(ThermalVariableConstants.NormalizedDimensionChange);
                            break;
                        case InstrumentGeneral.TMACalibrationRampType.TmaReversingForceCalibration:
                            // Normalized Reversing ModulatedDimensionChange is added as normalized standard below.
                            break;
                    }
                    AddNormalizedStandardVariables();
                    break;
                case InstrumentGeneral.ProcedureType.ReactionKinetics:
                    // For reaction kinetics, RampType is read as an analysis ramp type; an
                    // unhandled value only writes a trace line.
                    switch ((AnalysisThermalRampType)RampType)
                    {
                        case AnalysisThermalRampType.ConvesionTemperatureProgram:
                        case AnalysisThermalRampType.ReactionIsothermalTimeSignal:
                        case AnalysisThermalRampType.ReactionIsothermalTempSignal:
                        case AnalysisThermalRampType.ReactionIsoconversional:
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionTime);
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionConversion);
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionUnreacted);
                            StandardVariables.Add(AnalysisThermalVariableConstants.ReactionRate);
                            break;
                        case AnalysisThermalRampType.ArrheniusRateConst:
                            StandardVariables.Add(VariableConstants.Temperature);
                            StandardVariables.Add(AnalysisThermalVariableConstants.RateConstant);
                            StandardVariables.Add(AnalysisThermalVariableConstants.HalfLife);
                            StandardVariables.Add(VariableConstants.OneOverK);
                            StandardVariables.Add(AnalysisThermalVariableConstants.LnRateConstant);
                            break;
                        default:
                            Trace.WriteLine("ResultsMatrixCalculatorThermal.InitializeStandardVariables unhandled rampType: " + ((AnalysisThermalRampType)RampType).ToString());
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The shared relationship tables are rebuilt whenever any of the three is null. Because
        /// _calculatedCorrectedSignals is per instance, each new calculator rebuilds the static
        /// dictionaries as well.
        /// </summary>
        protected override void InitializeNormalizedVariables()
        {
            base.InitializeNormalizedVariables();
            if (_normalizedLength == null || _calculatedDimensions == null || _calculatedCorrectedSignals == null)
            {
                _normalizedLength = new Dictionary<Guid, Guid>();
                _calculatedDimensions = new Dictionary<Guid, Guid>();
                _calculatedModulatedDimensions = new Dictionary<Guid, Guid>();
                _calculatedCorrectedSignals = new List<CorrectionVariables>();
                // Only relationships at index 0 are considered, and only the first related
                // variable of each is used. Dictionary.Add throws if two variables name the same
                // related id.
                foreach (Variable variable in VariablesManager.Instance.GetVariables(VariableType.Normal))
                {
                    if (variable.HasRelationship(Variable.NormalizedRelationship))
                    {
                        if (variable.GetVariableRelationshipIndex(Variable.NormalizedRelationship) == 0)
                        {
                            string typeName = variable.GetRelationshipSubType(Variable.NormalizedRelationship);
                            if (String.Compare(typeName, "Length", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> normalizedLength = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (normalizedLength.Count > 0)
                                {
                                    // The key is the related (derived) variable and the value is
                                    // the declaring (source) variable; CalcNormalizedLengthValue
                                    // relies on this direction.
                                    _normalizedLength.Add(normalizedLength[0], variable.Id);
                                }
                            }
                            else if (String.Compare(typeName, "Dimension", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> calculatedDimension = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (calculatedDimension.Count > 0)
                                {
                                    _calculatedDimensions.Add(calculatedDimension[0], variable.Id);
                                }

                            }
                            else if (String.Compare(typeName, "ModDimension", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> calculatedModulatedDimension = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (calculatedModulatedDimension.Count > 0)
                                {
                                    _calculatedModulatedDimensions.Add(calculatedModulatedDimension[0], variable.Id);
                                }
                            }
                            else if (String.Compare(typeName, "Strain", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> correctedStrain = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (correctedStrain.Count > 0)
                                {
                                    // For corrections the direction is stored explicitly: the
                                    // declaring variable is the input and the related variable is
                                    // the calculated column.
                                    _calculatedCorrectedSignals.Add(new CorrectionVariables { InputVariable = variable.Id, CalculatedVariable = correctedStrain[0], Correction = CorrectionType.Strain });
                                }
                            }
                            else if (String.Compare(typeName, "Stress", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> correctedStress = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (correctedStress.Count > 0)
                                {
                                    _calculatedCorrectedSignals.Add(new CorrectionVariables { InputVariable = variable.Id, CalculatedVariable = correctedStress[0], Correction = CorrectionType.Stress });
                                }
                            }
                            else if (String.Compare(typeName, "Geometry", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> correctedGeometry = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (correctedGeometry.Count > 0)
                                {
                                    _calculatedCorrectedSignals.Add(new CorrectionVariables { InputVariable = variable.Id, CalculatedVariable = correctedGeometry[0], Correction = CorrectionType.Geometry });
                                }
                            }
                            else if (String.Compare(typeName, "DivideGeometry", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                List<Guid> correctedDivideGeometry = variable.GetRelatedVariables(Variable.NormalizedRelationship);
                                if (correctedDivideGeometry.Count > 0)
                                {
                                    _calculatedCorrectedSignals.Add(new CorrectionVariables { InputVariable = variable.Id, CalculatedVariable = correctedDivideGeometry[0], Correction = CorrectionType.DivideGeometry });
                                }
                            }
                            else
                            {
                                // Sub-types that match none of the known names are only traced,
                                // and they get no calculation here.
                                Trace.WriteLine("Invalid sub-type " + typeName);
                            }
                        }
                    }
                }
                Trace.WriteLine("Found " + _normalizedLength.Keys.Count.ToString() + " normalized dimensions");
                Trace.WriteLine("Found " + _calculatedDimensions.Keys.Count.ToString() + "  dimensions");
                Trace.WriteLine("Found " + _calculatedModulatedDimensions.Count.ToString() + " modulated dimensions");

            }

        }

        /// <summary>
        /// Adds a derived variable when its source is standard, for example a normalized length
        /// when its length is standard, and never adds the same id twice.
        /// </summary>
        private void AddNormalizedStandardVariables()
        {
            //Only add normalized variables if their corresponding calculated is a standard variable. (e.g. add normalized strain only if we normally show strain)
            foreach (Guid normalizedId in _normalizedLength.Keys)
            {
                Guid calculatedId = _normalizedLength[normalizedId];
                if (StandardVariables.Contains(calculatedId) && !StandardVariables.Contains(normalizedId))
                {
                    StandardVariables.Add(normalizedId);
                }
            }

            foreach (Guid normalizedId in _calculatedDimensions.Keys)
            {
                Guid calculatedId = _calculatedDimensions[normalizedId];
                if (StandardVariables.Contains(calculatedId) && !StandardVariables.Contains(normalizedId))
                {
                    StandardVariables.Add(normalizedId);
                }
            }

            foreach (Guid normalizedId in _calculatedModulatedDimensions.Keys)
            {
                Guid calculatedId = _calculatedModulatedDimensions[normalizedId];
                if (StandardVariables.Contains(calculatedId) && !StandardVariables.Contains(normalizedId))
                {
                    StandardVariables.Add(normalizedId);
                }
            }

        }

        protected override void PopulateVariableMaps()
        {
            // Each derived id is registered as requiring its source, and is added once to
            // VariablesToBackCalculate so that edits to it reach CalcFromValue.
            foreach (Guid id in _normalizedLength.Keys)
            {
                // Normalized lengths are tagged with the sample, matching their use of the
                // sample's initial length.
                PopulateVariablesRequiredBy(id, _normalizedLength[id], ResultsFileMonitorableObjects.Sample);
                if (!VariablesToBackCalculate.Contains(id))
                {
                    VariablesToBackCalculate.Add(id);
                }
            }
            foreach (Guid id in _calculatedDimensions.Keys)
            {
                // Dimension changes are tagged with file and zone scalars, matching their use of
                // the CTE factor and offset (file) and the reset adjustment (zone).
                PopulateVariablesRequiredBy(id, _calculatedDimensions[id], ResultsFileMonitorableObjects.FileScalars, ResultsFileMonitorableObjects.ZoneScalars);
                if (!VariablesToBackCalculate.Contains(id))
                {
                    VariablesToBackCalculate.Add(id);
                }
            }

            foreach (Guid id in _calculatedModulatedDimensions.Keys)
            {
                // Modulated dimensions depend only on the file-level CTE factor, so only file
                // scalars are tagged.
                PopulateVariablesRequiredBy(id, _calculatedModulatedDimensions[id], ResultsFileMonitorableObjects.FileScalars);
                if (!VariablesToBackCalculate.Contains(id))
                {
                    VariablesToBackCalculate.Add(id);
                }
            }
            if (_calculatedCorrectedSignals != null)
            {
                foreach (CorrectionVariables correctionType in _calculatedCorrectedSignals)
                {
                    PopulateVariablesRequiredBy(correctionType.CalculatedVariable, correctionType.InputVariable, ResultsFileMonitorableObjects.FileScalars);
                    if (!VariablesToBackCalculate.Contains(correctionType.CalculatedVariable))
                    {
                        VariablesToBackCalculate.Add(correctionType.CalculatedVariable);
                    }
                }
            }
            // The remaining derived mechanical variables are wired to the columns their Calc
            // methods read, for example complex modulus to storage and loss modulus, before the
            // base maps are filled.
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedFlexuralModulus, VariableConstants.ExtensionalStrain, VariableConstants.ExtensionalStress);
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedDynamicForce, ThermalVariableConstants.TMACalculatedStress);
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedStorageCompliance, ThermalVariableConstants.TMACalculatedStorageModulus, ThermalVariableConstants.TMACalculatedLossModulus);
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedLossCompliance, ThermalVariableConstants.TMACalculatedLossModulus, ThermalVariableConstants.TMACalculatedStorageModulus);
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedComplexModulus, ThermalVariableConstants.TMACalculatedLossModulus, ThermalVariableConstants.TMACalculatedStorageModulus);
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedRelativeStress, ThermalVariableConstants.TMACalculatedRelaxationModulus);
            PopulateVariablesRequiredBy(ThermalVariableConstants.TMACalculatedCreepPercent, ThermalVariableConstants.TMACalculatedRelaxationModulus);

            base.PopulateVariableMaps();
        }
        #endregion

        #region Calculation methods

        /// <summary>
        ///     Returns the offset value, taking into consideration the User selection as well whether there is a dimensionChanged
        ///     at 25C scalar.  This scalar is populated by the module offset.
        ///     If the user has entered an initial length using "specify initial length" feature, at 25C dimension change scalar
        ///     does not exist
        /// </summary>
        private double DimensionOffset
        {
            get
            {
                // Without a 25 °C dimension the offset is 0 for every selection.
                if (Double.IsNaN(_dimensionChangeAt25C))
                {
                    return 0;
                }
                switch (_offsetSelection)
                {
                    case DimensionChangeOffsetEnum.NoOffset:
                        return 0;
                    // InitialLength subtracts the 25 °C change: 12 µm gives an offset of -12 µm.
                    case DimensionChangeOffsetEnum.InitialLength:
                        return _dimensionChangeAt25C * -1;
                    case DimensionChangeOffsetEnum.FirstPointValue:
                        // FirstPointValue uses the initial length in micrometres: 0.005 m is 5000
                        // µm, and with a 25 °C change of 12 this gives 4988.
                        return InitialLength_meters * 1e6 - _dimensionChangeAt25C;
                    default:
                        return 0;
                }
            }
        }

        protected override void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            // Reset CalculatedDimensionChange to start at TMAResetAnalysisAdjustment. /////////
            bool callOnSampleChange = false;
            // Only the reset adjustment scalar is handled here; both a value change and a
            // visibility change clear the cached adjustment.
            if (e is ScalarChangedEventArgs)
            {
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.TMAResetAnalysisAdjustment)
                {
                    _tmaResetAnalysisAdjustment = Double.NaN;
                    callOnSampleChange = true;
                }
            }
            else if (e is ScalarVisibilityChangedInPoolEventArgs)
            {
                if ((e as ScalarVisibilityChangedInPoolEventArgs).ScalarId == ThermalScalarIds.TMAResetAnalysisAdjustment)
                {
                    _tmaResetAnalysisAdjustment = Double.NaN;
                    callOnSampleChange = true;
                }
            }

            // The base handler runs first, and OnSampleChanged is called afterwards with null
            // arguments only when the adjustment changed.
            base.OnZoneScalarsChanged(sender, e);
            if (callOnSampleChange)
            {
                OnSampleChanged(null, null);
            }
        }

        protected override void OnFileScalarsChanged(object sender, SingleEventArgs e)
        {
            // During initialization the events are forwarded to the base class without clearing
            // caches or recomputing factors.
            if (_ignoreFileChanges)
            {
                if (e is ScalarChangedEventArgs)
                {
                    MainAppNotify.NotifyNoDialogDebugDebugConfigOnly("TMA Results Matrix Calculator: Ignoring file changes while initializing: scalar: " + (e as ScalarChangedEventArgs).ScalarId.ToString(), null);
                }
                base.OnFileScalarsChanged(sender, e);
                return;
            }
            if (e is ScalarChangedEventArgs)
            {
                // The initial length is reread lazily on the next access to InitialLength_meters.
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserInitialLengthMeters)
                {
                    _initialLengthField = Double.NaN;
                }
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserDimensionChangeOffset)
                {
                    // The offset selection is read back from the scalar at once, so the next
                    // DimensionOffset read uses it.
                    _offsetSelection = (DimensionChangeOffsetEnum)Matrix.File.ScalarPool[ThermalScalarIds.UserDimensionChangeOffset].GetInt();
                }
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.InstrumentCTEConstant || (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserCteConstant)
                {
                    _cteFactorField = Double.NaN;
                }
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.DimensionAt25C)
                {
                    _dimensionChangeAt25C = Matrix.File.ScalarPool[ThermalScalarIds.DimensionAt25C].GetDouble();
                }
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserSampleSize1mm ||
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserSampleSize2mm ||
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserSampleSize3mm ||
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.UserPoissonRatio)
                {
                    MainAppNotify.NotifyNoDialogDebugDebugConfigOnly("TMA Results Matrix Calculator: Recalculating geometry signals due to sample size or Poisson Ratio changing", null); 
                    // A size or Poisson change recomputes the user factors, which changes every
                    // correction ratio and CalcDynamicForce.
                    _userFactors = GetUserFactors();
                }
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.InstrumentGeometryFactor ||
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.InstrumentStrainFactor ||
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.InstrumentStressFactor ||
                    (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.InstrumentPoissonRatio)
                {
                    MainAppNotify.NotifyNoDialogDebugDebugConfigOnly("TMA Results Matrix Calculator: Getting instrument factors due to scalar changes", null);
                    // An instrument factor change rereads all instrument inputs, and with them the
                    // denominators of the correction ratios.
                    GetInstrumentInputs();
                }
            }
            else if (e is ScalarVisibilityChangedInPoolEventArgs)
            {

                // Any visibility change in the file pool clears the cached initial length,
                // whichever scalar it concerns.
                _initialLengthField = Double.NaN;
            }

            base.OnFileScalarsChanged(sender, e);
        }

        /// <summary>
        /// Back-calculation: only normalized lengths and dimension changes are inverted here; every
        /// other variable, including modulated and corrected signals, goes to the base class.
        /// </summary>
        protected override void CalcFromValue(Guid variableId, int pointNumber)
        {
            if (_normalizedLength.ContainsKey(variableId))
            {
                CalcFromNormalizedLength(variableId, pointNumber);
            }
            else if (_calculatedDimensions.ContainsKey(variableId))
            {
                CalcFromDimensions(variableId, pointNumber);
            }
            else
            {
                base.CalcFromValue(variableId, pointNumber);
            }
        }

        /// <summary>
        /// Performs the actual variable calculations.
        /// </summary>
        /// <param name="variableIndex">The column index of the variable to be calculated.</param>
        /// <param name="pointNumber">The row index of the result to calculate.</param>
        protected override void CalcValue(int variableIndex, int pointNumber)
        {
            // The first call for a variable id walks the checks below and caches the chosen method
            // in ForwardCalculations; later points run that delegate directly.
            Guid variableId = Matrix.GetVariable(variableIndex);
            ForwardCalculation forwardCalculation;

            if (ForwardCalculations.TryGetValue(variableId, out forwardCalculation))
            {
                forwardCalculation(variableIndex, pointNumber);   // just run the previously created calc
            }
            else
            {
                // there is no existing calc. Run through the rest to see if one applies.
                if (_normalizedLength.ContainsKey(variableId))
                {
                    CalcNormalizedLengthValue(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcNormalizedLengthValue);
                }
                else if (_calculatedDimensions.ContainsKey(variableId))
                {
                    CalcDimensionChangeValue(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcDimensionChangeValue);
                }
                else if (_calculatedModulatedDimensions.ContainsKey(variableId))
                {
                    CalcModDimensionChangeValue(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcModDimensionChangeValue);
                }
                else if (_calculatedCorrectedSignals.Count > 0 && _calculatedCorrectedSignals.Any(x => x.CalculatedVariable == variableId))
                {
                    CalcCorrectionSignalValue(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcCorrectionSignalValue);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedFlexuralModulus)
                {
                    CalcFlexModulus(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcFlexModulus);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedDynamicForce)
                {
                    CalcDynamicForce(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcDynamicForce);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedStorageCompliance)
                {
                    CalcStorageCompliance(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcStorageCompliance);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedLossCompliance)
                {
                    CalcLossCompliance(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcLossCompliance);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedComplexModulus)
                {
                    CalcComplexModulus(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcComplexModulus);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedRelativeStress)
                {
                    CalcRelativeStress(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcRelativeStress);
                }
                else if (variableId == ThermalVariableConstants.TMACalculatedCreepPercent)
                {
                    CalcCreepPercent(variableIndex, pointNumber);
                    ForwardCalculations.Add(variableId, CalcCreepPercent);
                }
                else
                {
                    // Variables not handled here are passed to the base class and do not get a
                    // delegate added at this level.
                    base.CalcValue(variableIndex, pointNumber);   // fallthrough to base class
                }
            }
        }

        #region Normalized Calc Methods
        public override bool CanCalculateNormalizedVariables
        {
            get
            {
                return true;
            }
        }

        private void CalcFromNormalizedLength(Guid variableId, int pointNumber)
        {
            // Inverse of CalcNormalizedLengthValue: a ratio of 1.02 with a 0.005 m initial length
            // writes 0.0051 m to the source column.
            double normalizedLength = InputValue.GetDouble();
            double initialLength = InitialLength_meters;
            double calculatedLength = normalizedLength * initialLength;
            Matrix.SetValue(_normalizedLength[variableId], pointNumber, calculatedLength, ActivateColumn.Yes, FromExperiment);
        }

        private void CalcNormalizedLengthValue(int variableIndex, int pointNumber)
        {
            Guid normalFieldLength = Matrix.GetVariable(variableIndex);
            Guid calculatedFieldId = _normalizedLength[normalFieldLength];
            double lengthMeters = Matrix.GetDouble(calculatedFieldId, pointNumber);
            double initialLength = InitialLength_meters;
            // A zero initial length gives NaN instead of a division by zero.
            if (DoubleRange.IsValueZero(initialLength))
            {
                RegisterResult(variableIndex, pointNumber, Double.NaN);
            }
            else
            {
                // For example, 0.0051 m over 0.005 m gives 1.02.
                RegisterResult(variableIndex, pointNumber, lengthMeters / initialLength);
            }
        }

        private void CalcFromDimensions(Guid variableId, int pointNumber)
        {
            // Inverts CalcDimensionChangeValue step by step: with a reset of 3, a CTE factor of
            // 1.5 and an offset of 2, the entered value 21 becomes (21 - 3) / 1.5 - 2 = 10 µm.
            double calcDimension = (InputValue.GetDouble() - TMAResetAnalysisAdjustment) / CteFactor - DimensionOffset;
            Matrix.SetValue(_calculatedDimensions[variableId], pointNumber, calcDimension, ActivateColumn.Yes, FromExperiment);
        }

        private void CalcDimensionChangeValue(int variableIndex, int pointNumber)
        {

            Guid normalFieldDimension = Matrix.GetVariable(variableIndex);
            Guid calculatedDimension = _calculatedDimensions[normalFieldDimension];
            double dimensionMicron = Matrix.GetDouble(calculatedDimension, pointNumber);
            if (!Double.IsNaN(CteFactor))
            {
                // The forward order is to add the offset, scale by the CTE factor, then add the
                // zone reset: (10 + 2) × 1.5 + 3 = 21.
                RegisterResult(variableIndex, pointNumber, ((dimensionMicron + DimensionOffset) * CteFactor) + TMAResetAnalysisAdjustment);
            }
            else
            {
                RegisterResult(variableIndex, pointNumber, Double.NaN);
            }
        }

        private void CalcModDimensionChangeValue(int variableIndex, int pointNumber)
        {

            Guid normalFieldDimension = Matrix.GetVariable(variableIndex);
            Guid calculatedDimension = _calculatedModulatedDimensions[normalFieldDimension];
            double dimensionMicron = Matrix.GetDouble(calculatedDimension, pointNumber);
            // Modulated dimensions are scaled by the CTE factor only; no offset or reset is
            // applied. 4 µm with a factor of 1.5 gives 6.
            if (!Double.IsNaN(CteFactor))
            {
                RegisterResult(variableIndex, pointNumber, dimensionMicron * CteFactor);
            }
            else
            {
                RegisterResult(variableIndex, pointNumber, Double.NaN);
            }
        }

        private void CalcCorrectionSignalValue(int variableIndex, int pointNumber)
        {
            Guid _calculatedVariable = Matrix.GetVariable(variableIndex);
            // The pair is looked up by the column's id; CalcValue chose this method only after
            // finding such a pair.
            CorrectionVariables correctionConfig = _calculatedCorrectedSignals.FirstOrDefault(x => x.CalculatedVariable == _calculatedVariable);
            Guid _inputVariable = correctionConfig.InputVariable;
            double inputValue = Matrix.GetDouble(_inputVariable, pointNumber);
            double factor = Double.NaN;
            switch (correctionConfig.Correction)
            {
                case CorrectionType.Geometry:
                    // The user-to-instrument ratio scales the input: a user geometry factor of 3
                    // over an instrument factor of 2 multiplies the input by 1.5.
                    factor = _userFactors.Geometry / _instrumentFactors.Geometry;
                    break;
                case CorrectionType.Strain:
                    factor = _userFactors.Strain / _instrumentFactors.Strain;
                    // For example, a user strain factor of 2 over an instrument factor of 4 gives
                    // 0.5, then 0.005, so an input of 10 yields 0.05.
                    factor = factor / 100; //Correctionvariables in semantic variables are actually in percentage. They are converted to fractions for the calculator. Hence do the correction on the fractional value and then convert it back to percentage.
                    break;
                case CorrectionType.Stress:
                    factor = _userFactors.Stress / _instrumentFactors.Stress;
                    break;
                case CorrectionType.DivideGeometry:
                    // The reciprocal ratio: the same 3 over 2 gives 1 / 1.5, so an input of 3
                    // becomes 2.
                    factor = 1.0 / (_userFactors.Geometry / _instrumentFactors.Geometry);
                    break;
            }
            // The factor is NaN only if no case matched or a factor ratio came out NaN, and the
            // result is then NaN.
            if (!Double.IsNaN(factor))
            {
                RegisterResult(variableIndex, pointNumber, inputValue * factor);
            }
            else
            {
                RegisterResult(variableIndex, pointNumber, Double.NaN);
            }
        }

        private void CalcFlexModulus(int variableIndex, int pointNumber)
        {
            double stress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            double strain = Matrix.GetDouble(VariableConstants.ExtensionalStrain, pointNumber);
            // Strain is in percent, so it is divided by 100 first: a stress of 5 at a strain of 2
            // % gives 5 / 0.02 = 250.
            RegisterResult(variableIndex, pointNumber, stress / (strain / 100.0d));
        }

        private void CalcDynamicForce(int variableIndex, int pointNumber)
        {
            double stress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            // Divides by the current user stress factor, so it follows any size or Poisson change
            // applied through GetUserFactors.
            RegisterResult(variableIndex, pointNumber, stress / _userFactors.Stress);
        }

        private void CalcStorageCompliance(int variableIndex, int pointNumber)
        {
            double storageModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedStorageModulus, pointNumber);
            double lossModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedLossModulus, pointNumber);
            // Squared magnitude of the complex modulus: a storage modulus of 3 and a loss modulus
            // of 4 give 25.
            double magnitude = storageModulus * storageModulus + lossModulus * lossModulus;
            // With those values, 3 × 1e6 / 25 = 120000; both moduli at 0 give 0/0, which is NaN.
            double storageCompliance = storageModulus * 1e6 / magnitude;
            RegisterResult(variableIndex, pointNumber, storageCompliance);
        }

        private void CalcLossCompliance(int variableIndex, int pointNumber)
        {
            double storageModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedStorageModulus, pointNumber);
            double lossModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedLossModulus, pointNumber);
            double magnitude = storageModulus * storageModulus + lossModulus * lossModulus;
            // With the same inputs, 4 × 1e6 / 25 = 160000.
            double lossCompliance = lossModulus * 1e6 / magnitude;
            RegisterResult(variableIndex, pointNumber, lossCompliance);
        }

        private void CalcComplexModulus(int variableIndex, int pointNumber)
        {
            double storageModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedStorageModulus, pointNumber);
            double lossModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedLossModulus, pointNumber);
            // The magnitude of storage and loss modulus: 3 and 4 give 5.
            double complexModulus = Math.Sqrt(storageModulus * storageModulus + lossModulus * lossModulus);
            RegisterResult(variableIndex, pointNumber, complexModulus);
        }

        private void CalcRelativeStress(int variableIndex, int pointNumber)
        {
            // Formula 10.4 
            // Sigma-Rel(t) = G(t)Zeroed / G(t)0 * 100.
            double relaxationModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedRelaxationModulus, pointNumber);
            // A zero modulus clears the reference, so the next nonzero point becomes the new
            // reference. The zero point itself computes 0/0, which is NaN.
            if (relaxationModulus == 0)
            {
                initGRelative = 0;
            }
            else
            {
                if (initGRelative == 0)
                {
                    initGRelative = relaxationModulus;
                }
            }
            // The result is relative to the latched reference: a first nonzero modulus of 200 and
            // a later 150 give 75 %.
            double relativeStress = relaxationModulus / initGRelative;
            relativeStress = relativeStress * 100;
            RegisterResult(variableIndex, pointNumber, relativeStress);
        }

        private void CalcCreepPercent(int variableIndex, int pointNumber)
        {
            double relaxationModulus = Matrix.GetDouble(ThermalVariableConstants.TMACalculatedRelaxationModulus, pointNumber);

            // Uses its own reference, reset and latched just as in CalcRelativeStress.
            if (relaxationModulus == 0)
            {
                initGCreep = 0;
            }
            else
            {
                if (initGCreep == 0)
                {
                    initGCreep = relaxationModulus;
                }
            }
            double creepPercent;
            // On the reference point and on zero points both values are equal, so the result is 0
            // rather than a division by zero.
            if (relaxationModulus != initGCreep)
            {
                // For example, a reference of 200 and a current modulus of 160 give 200 / 160 - 1
                // = 0.25, which becomes 25 % below.
                creepPercent = (initGCreep / relaxationModulus) - 1;
            }
            else
            {
                creepPercent = 0;
            }
            creepPercent = creepPercent * 100;
            RegisterResult(variableIndex, pointNumber, creepPercent);
        }

        #endregion
        #endregion
    }
}
