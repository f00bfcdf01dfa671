/*
 * Builds the results-matrix behaviour for a multi-sample DSC file that can hold up to three
 * samples, A, B and C, on top of the single-sample Mercury DSC calculator. The constructor reads
 * two things once: whether the file is split, and which samples are in use. Those flags then steer
 * the default graph axes, the standard variables, the default spreadsheet columns, the Cp standard
 * temperature and the legend text. Sample B and C sizes are cached in NaN-marked fields that the
 * zone and sample change handlers reset, so the size properties reread them lazily. Three
 * per-sample hint lists let a generic temperature request map to the matching sample's temperature
 * column.
 */
namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    #region Namespace Imports

    using System;
    using System.Collections.Generic;
    using CalroVex.CommonComponents.Analysis.ThermalTransforms;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.CommonComponents.Variables.Graph;
    using CalroVex.InstrumentTriosMercuryDSC;
    using CalroVex.Mercury.General;
    using CalroVex.ThermalCommon;
    using CalroVex.ThermalCommon.Analysis;
    using CalroVex.CommonComponents.General;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    #endregion // Namespace Imports

    /// <summary>
    /// Results Matrix Calculator
    /// </summary>
    public class ResultsMatrixCalculatorMercuryMultiDsc : ResultsMatrixCalculatorMercuryDsc
    {
        #region Fields

        /// <summary>
        /// Set only in the constructor. It is true when the file's main bucket holds the
        /// sensor-location scalar with a value other than 4. A split file uses the generic
        /// Temperature and NormalizedHeatFlow columns instead of per-sample ones, and that choice
        /// affects the axes, columns, Cp temperature, Cp dependencies and legend name below.
        /// </summary>
        private readonly bool _isSplitFile;
        /// <summary>
        /// The in-use flags for samples A, B and C, read once in the constructor. Any combination
        /// is possible, including none. Each sample that is in use adds its own axes, columns and
        /// legend part, and also takes part in the size check in CanCalculateNormalizedVariables.
        /// </summary>
        private bool _useSampleA;
        private bool _useSampleB;
        private bool _useSampleC;
        /// <summary>
        /// The sample cached by DoInitializeCalculations. Until that runs it is null, and the B and
        /// C size properties then fall back to 0 instead of reading the sample.
        /// </summary>
        private X3Sample _sample;
        /// <summary>
        /// Cached size for sample B, where NaN means "not read yet". OnZoneScalarsChanged and
        /// OnSampleChanged put NaN back when the size scalar may have changed, and SampleBDscSize
        /// reloads the value on its next access.
        /// </summary>
        private double _sampleBDscSize = double.NaN;
        /// <summary>
        /// Cached size for sample C, with the same NaN-means-unread rule as the B field. It is
        /// reset by the same two change handlers and reloaded by SampleCSize.
        /// </summary>
        private double _sampleCSize = double.NaN;
        /// <summary>
        /// Variables tied to sample A. PreferredEquivalentVariable checks this list first, so if
        /// the hint Guid is here, Temperature maps to sample A's temperature column. A Guid listed
        /// for more than one sample therefore resolves to A.
        /// </summary>
        private List<Guid> ASpecificVariables = new List<Guid>
            {
                MultiSampleVariableConstants.HeatCapacityCalFactorA,
                MultiSampleVariableConstants.IdCoefficientCsa,
                MultiSampleVariableConstants.IdCoefficientRsa,
                MultiSampleVariableConstants.IdDeltaT0AC,
                MultiSampleVariableConstants.IdDeltaT0AuV,
                MultiSampleVariableConstants.IdDeltaT0AuVUnc,
                MultiSampleVariableConstants.IdDeltaT0AuVUncUnfilt,
                MultiSampleVariableConstants.IdDeltaT0AuVUnfilt,
                MultiSampleVariableConstants.IdDeltaTAC,
                MultiSampleVariableConstants.IdDeltaTACUncal,
                MultiSampleVariableConstants.IdDeltaTAuVUnc,
                MultiSampleVariableConstants.IdDeltaTAuVUncal,
                MultiSampleVariableConstants.IdDeltaTAuVUncUnfilt,
                MultiSampleVariableConstants.IdDeltaTAuVUnfilt,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4HeatFlowAUncal,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4PHeatFlowAUncal,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4PxHeatFlowAUncal,
                MultiSampleVariableConstants.IdDirectHeatCapacityA,
                MultiSampleVariableConstants.NormalizedDirectHeatCapacityA,
                MultiSampleVariableConstants.IdDirectHeatCapacityAUncal,
                MultiSampleVariableConstants.IdHeatFlowA,
                MultiSampleVariableConstants.IdInterpanHeatExchangeA,
                MultiSampleVariableConstants.IdPanARateRatio,
                MultiSampleVariableConstants.IdSampleHeatFlowA,
                MultiSampleVariableConstants.IdSamplePanATC,
                MultiSampleVariableConstants.IdSamplePanATCRate,
                MultiSampleVariableConstants.IdSamplePanATCRateAverage,
                MultiSampleVariableConstants.IdSamplePanATCUncal,
                MultiSampleVariableConstants.IdSampleTaC,
                MultiSampleVariableConstants.IdSampleTaCRate,
                MultiSampleVariableConstants.IdSampleTaUncalC,
                MultiSampleVariableConstants.IdT1DeltaTAC,
                MultiSampleVariableConstants.IdT1DeltaTACUncal,
                MultiSampleVariableConstants.IdT1DeltaTAuVUnc,
                MultiSampleVariableConstants.IdT1DeltaTAuVUncal,
                MultiSampleVariableConstants.IdT1DeltaTAuVUnfilt,
                MultiSampleVariableConstants.IdT1HeatFlowA,
                MultiSampleVariableConstants.IdT1HeatFlowAUncal,
                MultiSampleVariableConstants.IdT1HeatFlowAUncalUnfilt,
                MultiSampleVariableConstants.IdT4HeatFlowA,
                MultiSampleVariableConstants.NormalizedT4HeatFlowA,
                MultiSampleVariableConstants.IdT4HeatFlowAUncal,
                MultiSampleVariableConstants.NormalizedT4HeatFlowAUncal,
                MultiSampleVariableConstants.IdT4HeatFlowAUncalUnfilt,
                MultiSampleVariableConstants.IdT4PHeatFlowA,
                MultiSampleVariableConstants.NormalizedT4PHeatFlowA,
                MultiSampleVariableConstants.IdT4PHeatFlowAUncal,
                MultiSampleVariableConstants.NormalizedT4PHeatFlowAUncal,
                MultiSampleVariableConstants.IdT4PHeatFlowAUncUnfilt,
                MultiSampleVariableConstants.IdT4PxHeatFlowA,
                MultiSampleVariableConstants.NormalizedT4PXHeatFlowA,
                MultiSampleVariableConstants.IdT4PxHeatFlowAUncal,
                MultiSampleVariableConstants.NormalizedT4PXHeatFlowAUncal,
                MultiSampleVariableConstants.IdT4PxHeatFlowAUncUnfilt,
                MultiSampleVariableConstants.IdTemperatureA,
                MultiSampleVariableConstants.IdTemperatureAUncalibrated,
                MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal,
                MultiSampleVariableConstants.NormalizedHeatCapStdA,
                MultiSampleVariableConstants.NormalizedHeatFlowA,
                MultiSampleVariableConstants.NormalizedT1HeatFlowAUncal,
                MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowA,
                MultiSampleVariableConstants.UncalibratedHeatFlowA,

            };
        /// <summary>
        /// The sample B counterpart of the A list. It is checked only when the hint is not in the A
        /// list, and a match maps Temperature to sample B's temperature column.
        /// </summary>
        private List<Guid> BSpecificVariables = new List<Guid>
            {
                MultiSampleVariableConstants.HeatCapacityCalFactorB,
                MultiSampleVariableConstants.IdCoefficientCsb,
                MultiSampleVariableConstants.IdCoefficientRsb,
                MultiSampleVariableConstants.IdDeltaT0BC,
                MultiSampleVariableConstants.IdDeltaT0BuV,
                MultiSampleVariableConstants.IdDeltaT0BuVUnc,
                MultiSampleVariableConstants.IdDeltaT0BuVUncUnfilt,
                MultiSampleVariableConstants.IdDeltaT0BuVUnfilt,
                MultiSampleVariableConstants.IdDeltaTBC,
                MultiSampleVariableConstants.IdDeltaTBCUncal,
                MultiSampleVariableConstants.IdDeltaTBuVUnc,
                MultiSampleVariableConstants.IdDeltaTBuVUncal,
                MultiSampleVariableConstants.IdDeltaTBuVUncUnfilt,
                MultiSampleVariableConstants.IdDeltaTBuVUnfilt,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4HeatFlowBUncal,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4PHeatFlowBUncal,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4PxHeatFlowBUncal,
                MultiSampleVariableConstants.IdDirectHeatCapacityB,
                MultiSampleVariableConstants.NormalizedDirectHeatCapacityB,
                MultiSampleVariableConstants.IdDirectHeatCapacityBUncal,
                MultiSampleVariableConstants.IdHeatFlowB,
                MultiSampleVariableConstants.IdInterpanHeatExchangeB,
                MultiSampleVariableConstants.IdPanBRateRatio,
                MultiSampleVariableConstants.IdSampleHeatFlowB,
                MultiSampleVariableConstants.IdSamplePanBTC,
                MultiSampleVariableConstants.IdSamplePanBTCRate,
                MultiSampleVariableConstants.IdSamplePanBTCRateAverage,
                MultiSampleVariableConstants.IdSamplePanBTCUncal,
                MultiSampleVariableConstants.IdSampleTbC,
                MultiSampleVariableConstants.IdSampleTbCRate,
                MultiSampleVariableConstants.IdSampleTbUncalC,
                MultiSampleVariableConstants.IdT1DeltaTBC,
                MultiSampleVariableConstants.IdT1DeltaTBCUncal,
                MultiSampleVariableConstants.IdT1DeltaTBuVUnc,
                MultiSampleVariableConstants.IdT1DeltaTBuVUncal,
                MultiSampleVariableConstants.IdT1DeltaTBuVUnfilt,
                MultiSampleVariableConstants.IdT1HeatFlowB,
                MultiSampleVariableConstants.IdT1HeatFlowBUncal,
                MultiSampleVariableConstants.IdT1HeatFlowBUncalUnfilt,
                MultiSampleVariableConstants.IdT4HeatFlowB,
                MultiSampleVariableConstants.NormalizedT4HeatFlowB,
                MultiSampleVariableConstants.IdT4HeatFlowBUncal,
                MultiSampleVariableConstants.NormalizedT4HeatFlowBUncal,
                MultiSampleVariableConstants.IdT4HeatFlowBUncalUnfilt,
                MultiSampleVariableConstants.IdT4PHeatFlowB,
                MultiSampleVariableConstants.NormalizedT4PHeatFlowB,
                MultiSampleVariableConstants.IdT4PHeatFlowBUncal,
                MultiSampleVariableConstants.NormalizedT4PHeatFlowBUncal,
                MultiSampleVariableConstants.IdT4PHeatFlowBUncUnfilt,
                MultiSampleVariableConstants.IdT4PxHeatFlowB,
                MultiSampleVariableConstants.NormalizedT4PXHeatFlowB,
                MultiSampleVariableConstants.IdT4PxHeatFlowBUncal,
                MultiSampleVariableConstants.NormalizedT4PXHeatFlowBUncal,
                MultiSampleVariableConstants.IdT4PxHeatFlowBUncUnfilt,
                MultiSampleVariableConstants.IdTemperatureB,
                MultiSampleVariableConstants.IdTemperatureBUncalibrated,
                MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal,
                MultiSampleVariableConstants.NormalizedHeatCapStdB,
                MultiSampleVariableConstants.NormalizedHeatFlowB,
                MultiSampleVariableConstants.NormalizedT1HeatFlowBUncal,
                MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowB,
                MultiSampleVariableConstants.UncalibratedHeatFlowB,
            };
        /// <summary>
        /// The sample C counterpart, checked last. A hint found in none of the three lists leaves
        /// the requested variable unchanged.
        /// </summary>
        private List<Guid> CSpecificVariables = new List<Guid>
            {
                MultiSampleVariableConstants.HeatCapacityCalFactorC,
                MultiSampleVariableConstants.IdCoefficientGarvanex,
                MultiSampleVariableConstants.IdCoefficientRsc,
                MultiSampleVariableConstants.IdDeltaT0CC,
                MultiSampleVariableConstants.IdDeltaT0CuV,
                MultiSampleVariableConstants.IdDeltaT0CuVUnc,
                MultiSampleVariableConstants.IdDeltaT0CuVUncUnfilt,
                MultiSampleVariableConstants.IdDeltaT0CuVUnfilt,
                MultiSampleVariableConstants.IdDeltaTCC,
                MultiSampleVariableConstants.IdDeltaTCCUncal,
                MultiSampleVariableConstants.IdDeltaTCuVUnc,
                MultiSampleVariableConstants.IdDeltaTCuVUncal,
                MultiSampleVariableConstants.IdDeltaTCuVUncUnfilt,
                MultiSampleVariableConstants.IdDeltaTCuVUnfilt,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4HeatFlowCUncal,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4PHeatFlowCUncal,
                MultiSampleVariableConstants.IdDeltaTFilterConstT4PxHeatFlowCUncal,
                MultiSampleVariableConstants.IdDirectHeatCapacityC,
                MultiSampleVariableConstants.NormalizedDirectHeatCapacityC,
                MultiSampleVariableConstants.IdDirectHeatCapacityCUncal,
                MultiSampleVariableConstants.IdHeatFlowC,
                MultiSampleVariableConstants.IdInterpanHeatExchangeC,
                MultiSampleVariableConstants.IdPanCRateRatio,
                MultiSampleVariableConstants.IdSampleHeatFlowC,
                MultiSampleVariableConstants.IdSamplePanCTC,
                MultiSampleVariableConstants.IdSamplePanCTCRate,
                MultiSampleVariableConstants.IdSamplePanCTCRateAverage,
                MultiSampleVariableConstants.IdSamplePancTCUncal,
                MultiSampleVariableConstants.IdSampleTcC,
                MultiSampleVariableConstants.IdSampleTcCRate,
                MultiSampleVariableConstants.IdSampleTcUncalC,
                MultiSampleVariableConstants.IdT1DeltaTCC,
                MultiSampleVariableConstants.IdT1DeltaTCCUncal,
                MultiSampleVariableConstants.IdT1DeltaTCuVUnc,
                MultiSampleVariableConstants.IdT1DeltaTCuVUncal,
                MultiSampleVariableConstants.IdT1DeltaTCuVUnfilt,
                MultiSampleVariableConstants.IdT1HeatFlowC,
                MultiSampleVariableConstants.IdT1HeatFlowCUncal,
                MultiSampleVariableConstants.IdT1HeatFlowCUncalUnfilt,
                MultiSampleVariableConstants.IdT4HeatFlowC,
                MultiSampleVariableConstants.NormalizedT4HeatFlowC,
                MultiSampleVariableConstants.IdT4HeatFlowCUncal,
                MultiSampleVariableConstants.NormalizedT4HeatFlowCUncal,
                MultiSampleVariableConstants.IdT4HeatFlowCUncalUnfilt,
                MultiSampleVariableConstants.IdT4PHeatFlowC,
                MultiSampleVariableConstants.NormalizedT4PHeatFlowC,
                MultiSampleVariableConstants.IdT4PHeatFlowCUncal,
                MultiSampleVariableConstants.NormalizedT4PHeatFlowCUncal,
                MultiSampleVariableConstants.IdT4PHeatFlowCUncUnfilt,
                MultiSampleVariableConstants.IdT4PxHeatFlowC,
                MultiSampleVariableConstants.NormalizedT4PXHeatFlowC,
                MultiSampleVariableConstants.IdT4PxHeatFlowCUncal,
                MultiSampleVariableConstants.NormalizedT4PXHeatFlowCUncal,
                MultiSampleVariableConstants.IdT4PxHeatFlowCUncUnfilt,
                MultiSampleVariableConstants.IdTemperatureC,
                MultiSampleVariableConstants.IdTemperatureCUncalibrated,
                MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal,
                MultiSampleVariableConstants.NormalizedHeatCapStdC,
                MultiSampleVariableConstants.NormalizedHeatFlowC,
                MultiSampleVariableConstants.NormalizedT1HeatFlowCUncal,
                MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowC,
                MultiSampleVariableConstants.UncalibratedHeatFlowC,
            };
        #endregion // Fields

        #region Construction

        /// <summary>
        /// Initializes a new instance of the ResultsMatrixCalculatorMercuryMultiDsc class.
        /// </summary>
        /// <param name="matrix">Results matrix instance.</param>
        public ResultsMatrixCalculatorMercuryMultiDsc(ResultsMatrix matrix)
            : base(matrix)
        {

            // The sensor-location scalar is read only when the bucket contains it. A file without
            // it keeps _isSplitFile at its default of false.
            if (Matrix.Zone.File.ScalarPool.MainBucket.Contains(ThermalScalarIds.MultiSampleFileSensorLocation))
            {
                // Any stored value other than 4 marks the file as split. For example, a stored 4
                // leaves the flag false, while a stored 1 sets it true.
                if (Matrix.Zone.File.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() != 4)
                {
                    _isSplitFile = true;
                }
            }


            // A full multi-sample results file keeps the three in-use flags as scalars in its own
            // main bucket.
            if (Matrix.Zone.File is ResultsFileMercuryDscMultiSample)
            {

                // These indexer reads expect all three use-sample scalars to be present. Unlike
                // the sensor-location read above, there is no Contains check here.
                _useSampleA = ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ScalarPool
                    .MainBucket[ThermalScalarIds.UseSampleA].GetBool();
                _useSampleB = ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ScalarPool
                    .MainBucket[ThermalScalarIds.UseSampleB].GetBool();
                _useSampleC = ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ScalarPool
                    .MainBucket[ThermalScalarIds.UseSampleC].GetBool();

            }
            else
            {
                // this is the _hybrid_ file during cal analysis, only
                _useSampleA = ((ResultsFileMercuryDscMultiSampleCalAnalysis)Matrix.Zone.File).SampleAUsed;
                // Every file that is not a full multi-sample results file is cast to the
                // calibration-analysis type. A file of any third type would make these casts throw
                // InvalidCastException.
                _useSampleB = ((ResultsFileMercuryDscMultiSampleCalAnalysis)Matrix.Zone.File).SampleBUsed;
                _useSampleC = ((ResultsFileMercuryDscMultiSampleCalAnalysis)Matrix.Zone.File).SampleCUsed;

            }
        }

        #endregion // Construction

        #region Methods       

        /// <summary>
        /// Initialize the list of IDs of user Cp standard variables (Glass, Mylar and Polyethylene).
        /// </summary>
        protected override void InitializeUserCpStandardsVariables() =>

            _userCpStandardVariableList = CpStandardVariableFactory.Instance.GetCpUserVariables();

         /// <summary>
        /// Return the interface to the Cp standard for the specified variable.
        /// </summary>
        /// <param name="variableId">Guid of Cp standard variable.</param>
        /// <returns>Cp standard interface.</returns>
        protected override ICpStandardEx GetCpStandard(Guid variableId) => 
            
            CpStandardVariableFactory.Instance.FromVariable(variableId);

        /// <summary>
        /// Calculate specified Cp value for the specified point of the data set.
        /// </summary>
        /// <param name="variableId">Guid of Cp standard variable.</param>
        /// <param name="pointNumber">Zero based point number.</param>
        /// <returns>Cp value.</returns>
        protected override double CalcCpValue(Guid variableId, int pointNumber)
        {            
            // Get temperature of combined samples
            double temp = _isSplitFile == true ? Matrix.GetDouble(VariableConstants.Temperature, pointNumber) : Matrix.GetDouble(ThermalVariableConstants.T0CFilt, pointNumber);

            // Get Cp standard object
            var cpStandard = GetCpStandard(variableId);
            // A variable with no matching Cp standard gives NaN, so that point has no Cp value
            // instead of a made-up one.
            if (cpStandard == null)
                return double.NaN;

            // Cp is evaluated at the temperature picked above: generic Temperature for a split
            // file, filtered T0 otherwise. This is the same variable that
            // PopulateInstrumentVariablesRequiredBy records as the dependency of each Cp standard.
            return cpStandard.Cp(temp);

        }

        /// <summary> 
        /// Gets the three variables used as default Y (and Y2, Y3) graph axes
        /// </summary>
        /// <returns>The three default graph axes.</returns>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // What if the file doesn't have its procedure type or ramp type set yet?
            // This shouldn't happen, but has happened in the past so add a check for it.
            this.CheckProcedureAndRampTypeInitialized();

            // Stays false unless some branch below fills the collection. Any case left false
            // returns the base class defaults at the end. That includes the three modulated ramp
            // types that only break, and any procedure or ramp type not handled here.
            bool foundSampleVariable = false;
            // Filled by index, where 0 is the X slot and 2 and up are Y slots. Several AddVariable
            // calls with the same index put several series on one axis.
            GraphAxisDefaultsCollection toReturn = new GraphAxisDefaultsCollection();

            // If there's any special graph logic for DSC, supply it here.
            switch (this.ProcedureType)
            {
                // For a horizontal graph, Variable[0] shows up as the X axis.
                // For a vertical graph, X and Y are swapped.
                // Note also that variable [0] gets "first pick" at extracting data at the remaining variables get the next data in sequence.

                case ProcedureType.MultiSampleDSC:
                    // The per-sample axes need the full multi-sample file type. For a null zone or
                    // any other file type, this case leaves foundSampleVariable false and the base
                    // defaults are used.
                    if (Matrix.Zone != null && Matrix.Zone.File is ResultsFileMercuryDscMultiSample)
                    {
                        bool mergedGeneratedResults = false;
                        // A zone whose merged-generated scalar exists and is true gets the same
                        // generic layout as a split file.
                        if (Matrix.Zone.ScalarPool.MainBucket.Contains(ThermalScalarIds.MergedGeneratedZone) &&
                            Matrix.Zone.ScalarPool.MainBucket[ThermalScalarIds.MergedGeneratedZone].GetBool())
                        {
                            mergedGeneratedResults = true;
                        }

                        if (_isSplitFile || mergedGeneratedResults)
                        {
                            // Split or merged files plot generic normalized heat flow on Y against
                            // generic Temperature on X.
                            toReturn.AddVariable(2, ThermalVariableConstants.NormalizedHeatFlow);
                            toReturn.AddVariable(0, VariableConstants.Temperature);
                        }
                        else
                        {
                            // Unsplit files use the common reference temperature as X and add one
                            // heat-flow series per sample in use.
                            toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                            if (Matrix.Zone != null)
                            {
                                // For Trios, users can toggle NormalizedHeatFlow and HeatFlow variables, so we need to check which variables are available.
                                if (((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ProcedurePreamble != null &&
                                    ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ProcedurePreamble
                                    .Test_TestType == MercuryProcedureType.MT_MultiSampleDSCAnalysis)
                                {
                                    // For the analysis test type, the raw (not normalized)
                                    // per-sample heat flows all go to index 2, so every selected
                                    // sample shares one Y axis.
                                    if (_useSampleA)
                                    {
                                        toReturn.AddVariable(2, MultiSampleVariableConstants.IdHeatFlowA);
                                    }
                                    if (_useSampleB)
                                    {
                                        toReturn.AddVariable(2, MultiSampleVariableConstants.IdHeatFlowB);
                                    }
                                    if (_useSampleC)
                                    {
                                        toReturn.AddVariable(2, MultiSampleVariableConstants.IdHeatFlowC);
                                    }
                                }
                                else
                                {
                                    // Otherwise each normalized heat flow takes the next free
                                    // index from 2 upward, so the selected samples are packed with
                                    // no gaps.
                                    if (_useSampleA)
                                    {
                                        toReturn.AddVariable(2, MultiSampleVariableConstants.NormalizedHeatFlowA);
                                    }

                                    if (_useSampleB)
                                    {
                                        // B takes index 3 when A already holds 2, and index 2 when
                                        // A is not in use.
                                        toReturn.AddVariable(_useSampleA ? 3 : 2, MultiSampleVariableConstants.NormalizedHeatFlowB);
                                    }

                                    if (_useSampleC)
                                    {
                                        // C takes the first index after whichever of A and B are
                                        // in use: 4 when both are, 3 when only one is, 2 when
                                        // neither is. For example, with A and C only, A sits at 2
                                        // and C at 3.
                                        toReturn.AddVariable(_useSampleA ? _useSampleB ? 4 : 3 : _useSampleB ? 3 : 2, MultiSampleVariableConstants.NormalizedHeatFlowC);
                                    }
                                }
                            }
                        }

                        // This is set even when no sample flag is on. In that case the collection
                        // holds only the X variable (and, on the split path, one Y) and the base
                        // defaults are not used.
                        foundSampleVariable = true;
                    }
                    break;

                case ProcedureType.MercuryMultiSampleDSCMdsc:
                    {
                        // RampType is compared as an int against the modulated ramp enum values.
                        switch (this.RampType)
                        {
                            // First some odd case ramps

                            // Isothermal
                            case (int)DSCModulatedRampType.MDSCModulatedIsothermal:
                                // This ramp type and the next two add nothing and leave
                                // foundSampleVariable false, so their axes come from the base
                                // class.
                                break;

                            case (int)DSCModulatedRampType.MDSCModulatedExoOnCool:
                                break;

                            // Cool*isothermal
                            case (int)DSCModulatedRampType.MDSCModulatedCoolIso:
                                break;

                            // Temperature modulated isothermal
                            case (int)DSCModulatedRampType.MDSCTempModIsothermal:
                                // Cp, Modulated DSC
                                if (_isSplitFile)
                                {
                                    // A split file plots against experiment time. Two
                                    // heat-capacity series go on index 2 and Temperature on index
                                    // 3.
                                    toReturn.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                                    toReturn.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatCapacityNonReversingFinal);
                                    toReturn.AddVariable(2, ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                                    toReturn.AddVariable(3, VariableConstants.Temperature);
                                }
                                else
                                {
                                    // Each sample in use adds three series at indices 2, 3 and 4.
                                    // With several samples, each of those indices carries one
                                    // series per sample.
                                    toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                                    if (_useSampleA)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalA);
                                        toReturn.AddVariable(3, MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalA);
                                        toReturn.AddVariable(4, MultiSampleVariableConstants.IdTemperatureA);
                                    }

                                    if (_useSampleB)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalB);
                                        toReturn.AddVariable(3, MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalB);
                                        toReturn.AddVariable(4, MultiSampleVariableConstants.IdTemperatureB);
                                    }

                                    if (_useSampleC)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalC);
                                        toReturn.AddVariable(3, MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalC);
                                        toReturn.AddVariable(4, MultiSampleVariableConstants.IdTemperatureC);
                                    }
                                }

                                foundSampleVariable = true;
                                break;
                            // Temperature modulated ramp
                            case (int)DSCModulatedRampType.MDSCTempModRamp:
                                // Reversing Cp
                                if (_isSplitFile)
                                {
                                    // For a split file, reversing heat capacity is plotted against
                                    // generic Temperature.
                                    toReturn.AddVariable(0, VariableConstants.Temperature);
                                    toReturn.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal);
                                }
                                else
                                {
                                    // For an unsplit file, each selected sample's normalized
                                    // uncalibrated reversing heat capacity goes on the shared
                                    // index 2, against the common reference temperature.
                                    toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                                    if (_useSampleA)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
                                    }

                                    if (_useSampleB)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
                                    }

                                    if (_useSampleC)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
                                    }
                                }

                                foundSampleVariable = true;
                                break;

                            // Modulated Temperature
                            case (int)DSCModulatedRampType.MDSCModulatedTempRamp:
                            // These three modulated ramp types share one axis layout.
                            case (int)DSCModulatedRampType.MDSCModulatedTempIso:
                            case (int)DSCModulatedRampType.MDSCModulatedRamp:
                                // In a split file, reversing, non-reversing and total normalized
                                // heat flow all go on index 2.
                                if (_isSplitFile)
                                {
                                    toReturn.AddVariable(0, VariableConstants.Temperature);
                                    toReturn.AddVariable(2, ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                                    toReturn.AddVariable(2, ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                                    toReturn.AddVariable(2, ThermalVariableConstants.NormalizedModulated_TotalHeatFlowFinal);
                                }
                                else
                                {
                                    // In an unsplit file, each sample in use places reversing,
                                    // non-reversing and total heat flow at 2, 3 and 4, so those
                                    // indices collect one series per selected sample.
                                    toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                                    if (_useSampleA)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalA);
                                        toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalA);
                                        toReturn.AddVariable(4, MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalA);
                                    }

                                    if (_useSampleB)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalB);
                                        toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalB);
                                        toReturn.AddVariable(4, MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalB);
                                    }

                                    if (_useSampleC)
                                    {
                                        toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalC);
                                        toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalC);
                                        toReturn.AddVariable(4, MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalC);
                                    }
                                }

                                foundSampleVariable = true;
                                break;

                        }
                    }

                    break;

                case ProcedureType.MultiSampleDSCCalibration:

                    {
                        // Calibration casts RampType to the calibration enum. Values not matched
                        // below add nothing and fall back to the base defaults. None of these
                        // calibration layouts look at _isSplitFile.
                        switch ((DSCCalibrationRampType)this.RampType)
                        {
                            // Concave Cup
                            case DSCCalibrationRampType.MS_ConcaveCup:
                                // For concave cup, each sample has a fixed Y index: A at 2, B at
                                // 3, C at 4, whatever the other flags are. This differs from the
                                // packed indices used in the MultiSampleDSC case.
                                if (_useSampleA)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
                                }
                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
                                }
                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(4, MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
                                }
                                // The X variable is added after the Y variables here. This sets
                                // only its position in the collection, not its axis.
                                toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                                foundSampleVariable = true;
                                break;

                            case DSCCalibrationRampType.MS_Temperature:
                                // For the temperature calibration, each sample in use puts its
                                // calibration factor on index 2 and its normalized uncalibrated
                                // heat capacity on index 3.
                                toReturn.AddVariable(0, VariableConstants.Temperature);
                                if (_useSampleA)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.HeatCapacityCalFactorA);
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
                                }
                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.HeatCapacityCalFactorB);
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
                                }
                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.HeatCapacityCalFactorC);
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
                                }
                                // The normalized heat-capacity standard is added to index 3
                                // whichever samples are in use, so it is present even when none
                                // are.
                                toReturn.AddVariable(3, ThermalVariableConstants.NormalizedHeatCapStd);
                                foundSampleVariable = true;
                                break;

                            // Convex Cup
                            case DSCCalibrationRampType.MS_ConvexCup:
                                toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                                if (_useSampleA)
                                {
                                    toReturn.AddVariable(2, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
                                }

                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
                                }

                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(4, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
                                }

                                foundSampleVariable = true;
                                break;

                            case DSCCalibrationRampType.MS_TauLag:
                                toReturn.AddVariable(0, VariableConstants.Temperature);
                                if (_useSampleA)
                                {
                                    // For tau lag, each selected sample's capacitance coefficient
                                    // shares index 2 with the reference coefficient CoefficientCr
                                    // added after them.
                                    toReturn.AddVariable(2, ThermalVariableConstants.CoefficientCsA);
                                }

                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(2, ThermalVariableConstants.CoefficientCsB);
                                }

                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(2, ThermalVariableConstants.CoefficientGarvaNex);
                                }

                                // CoefficientCr and, below, CoefficientRr are added
                                // unconditionally, so index 2 and index 3 always carry at least
                                // one series.
                                toReturn.AddVariable(2, ThermalVariableConstants.CoefficientCr);
                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(3, ThermalVariableConstants.CoefficientRsB);
                                }

                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(3, ThermalVariableConstants.CoefficientRsC);
                                }

                                // A's resistance coefficient is added after B's and C's on index
                                // 3, so the order of the resistance series differs from the
                                // capacitance order above.
                                if (_useSampleA)
                                {
                                    toReturn.AddVariable(3, ThermalVariableConstants.CoefficientRsA);
                                }

                                toReturn.AddVariable(3, ThermalVariableConstants.CoefficientRr);
                                foundSampleVariable = true;
                                break;

                            case DSCCalibrationRampType.MS_Delta:
                                // The delta calibration plots against experiment time. The
                                // reference delta is on index 2, and samples A, B and C are on 3,
                                // 4 and 5 when in use.
                                toReturn.AddVariable(0, VariableConstants.ExperimentTimeSeconds);
                                toReturn.AddVariable(2, MultiSampleVariableConstants.IdDeltaT0RuVUnc);
                                if (_useSampleA)
                                {
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.IdDeltaT0AuVUnc);
                                }

                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(4, MultiSampleVariableConstants.IdDeltaT0BuVUnc);
                                }

                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(5, MultiSampleVariableConstants.IdDeltaT0CuVUnc);
                                }

                                foundSampleVariable = true;
                                break;

                            // For reverse Cp, each sample in use adds its calibration factor on
                            // index 2, plus its reversing heat capacity and normalized standard
                            // together on index 3.
                            case DSCCalibrationRampType.MS_ReverseCp:
                                toReturn.AddVariable(0, MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                                if (_useSampleA)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.HeatCapacityCalFactorA);
                                    toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedHeatCapStdA);
                                }
                                if (_useSampleB)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.HeatCapacityCalFactorB);
                                    toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedHeatCapStdB);
                                }
                                if (_useSampleC)
                                {
                                    toReturn.AddVariable(2, MultiSampleVariableConstants.HeatCapacityCalFactorC);
                                    toReturn.AddVariable(3, MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
                                    toReturn.AddVariable(3, MultiSampleVariableConstants.NormalizedHeatCapStdC);
                                }
                                foundSampleVariable = true;
                                break;
                        }
                    }

                    break;

            }

            // No branch produced axes, so the base class decides. Returning here discards whatever
            // toReturn holds.
            if (!foundSampleVariable)
            {
                return base.GetDefaultGraphVariables();
            }

            return toReturn;
        }

        /// <summary>
        /// Initializes the standard variables, adding a few new ones to base class.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // The base set is added first. This method only appends extras for the three
            // multi-sample procedure types, and every other procedure type keeps just the base
            // set.
            base.InitializeStandardVariables();

            switch (this.ProcedureType)
            {
                // If there's any special standard variable logic for DSC, supply it here.
                case ProcedureType.MercuryMultiSampleDSCMdsc:
                    this.AddStandardVariable(VariableConstants.Temperature);
                    // DirectHeatCap can be removed in TriosProcTable, and if it was removed from the results
                    // then this continued process of adding variables to the matrix may error because those 
                    // variables cannot be found. Hence the matrix.Contains and GetColumnFlag checks
                    if (Matrix.ContainsVariable(ThermalVariableConstants.DirectHeatCapacity) &&
                        !Matrix.GetColumnFlag(ThermalVariableConstants.DirectHeatCapacity, ResultsColumnStoredFlags.Left))
                    {
                        // For example, if DirectHeatCapacity is missing or stored with the Left
                        // flag, the normalized form is skipped while the following adds still run.
                        this.AddStandardVariable(ThermalVariableConstants.NormalizedDirectHeatCapacity);
                    }

                    this.AddStandardVariable(ThermalVariableConstants.DirectHeatCapacity);
                    this.AddStandardVariable(ThermalVariableConstants.Modulated_Temperature);
                    this.AddStandardVariable(ThermalVariableConstants.Modulated_HeatFlowFilt);
                    this.AddStandardVariable(ThermalVariableConstants.NormalizedModulated_HeatFlowFilt);
                    this.AddStandardVariable(ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal);
                    this.AddStandardVariable(ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                    this.AddStandardVariable(ThermalVariableConstants.Modulated_ReversingHeatFlowFinal);
                    this.AddStandardVariable(ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                    this.AddStandardVariable(ThermalVariableConstants.Modulated_TotalHeatFlowFinal);
                    this.AddStandardVariable(ThermalVariableConstants.NormalizedModulated_TotalHeatFlowFinal);
                    this.AddStandardVariable(ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                    this.AddStandardVariable(ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                    break;
                case ProcedureType.MultiSampleDSC:
                    // MultiSampleDSC adds the full A, B and C set regardless of the in-use flags
                    // or the split flag.
                    this.AddStandardVariable(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                    this.AddStandardVariable(ThermalVariableConstants.T0CFilt);
                    this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureA);
                    this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureB);
                    this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureC);
                    this.AddStandardVariable(MultiSampleVariableConstants.NormalizedHeatFlowA);
                    this.AddStandardVariable(MultiSampleVariableConstants.NormalizedHeatFlowB);
                    this.AddStandardVariable(MultiSampleVariableConstants.NormalizedHeatFlowC);
                    this.AddStandardVariable(MultiSampleVariableConstants.IdHeatFlowA);
                    this.AddStandardVariable(MultiSampleVariableConstants.IdHeatFlowB);
                    this.AddStandardVariable(MultiSampleVariableConstants.IdHeatFlowC);
                    this.AddStandardVariable(MultiSampleVariableConstants.NormalizedDirectHeatCapacityA);
                    this.AddStandardVariable(MultiSampleVariableConstants.NormalizedDirectHeatCapacityB);
                    this.AddStandardVariable(MultiSampleVariableConstants.NormalizedDirectHeatCapacityC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedTemperatureA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedTemperatureB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedTemperatureC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedHeatFlowFiltA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedHeatFlowFiltB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedHeatFlowFiltC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalC);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalA);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalB);
                    this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalC);
                    break;
                case ProcedureType.MultiSampleDSCCalibration:
                    // Calibration adds extras only for the Delta, Concave Cup and Convex Cup
                    // ramps. Any other calibration ramp keeps the base set.
                    if (this.RampType == (int)DSCCalibrationRampType.MS_Delta) // Delta
                    {
                        this.AddStandardVariable(ThermalVariableConstants.SampleTCUnc);
                        this.AddStandardVariable(ThermalVariableConstants.DeltaTUncUVFilt);
                        this.AddStandardVariable(ThermalVariableConstants.DeltaT0UncUVFilt);
                        this.AddStandardVariable(ThermalVariableConstants.T0UncorrectedCFilt);
                    }
                    else if (this.RampType == (int)DSCCalibrationRampType.MS_ConcaveCup) // Concave Cup
                    {
                        this.AddStandardVariable(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureA);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureB);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureC);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdDirectHeatCapacityAUncal);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdDirectHeatCapacityBUncal);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdDirectHeatCapacityCUncal);
                        // Each sample's normalized uncalibrated heat capacity is added only when
                        // that sample's uncalibrated column is already in the matrix. The three
                        // checks are independent.
                        if (Matrix.ContainsVariable(MultiSampleVariableConstants.IdDirectHeatCapacityAUncal))
                        {
                            this.AddStandardVariable(MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
                        }
                        if (Matrix.ContainsVariable(MultiSampleVariableConstants.IdDirectHeatCapacityBUncal))
                        {
                            this.AddStandardVariable(MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
                        }
                        if (Matrix.ContainsVariable(MultiSampleVariableConstants.IdDirectHeatCapacityCUncal))
                        {
                            this.AddStandardVariable(MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
                        }
                    }
                    else if (this.RampType == (int)DSCCalibrationRampType.MS_ConvexCup)
                    {
                        this.AddStandardVariable(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureA);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureB);
                        this.AddStandardVariable(MultiSampleVariableConstants.IdTemperatureC);
                        // Here presence is tested on the final reversing heat-capacity column of
                        // each sample, and the normalized uncalibrated reversing variable is what
                        // gets added.
                        if (Matrix.ContainsVariable(MercuryMDSCVariableConstants.RevHeatCapacityUncFinalA))
                        {
                            this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
                        }
                        if (Matrix.ContainsVariable(MercuryMDSCVariableConstants.RevHeatCapacityUncFinalB))
                        {
                            this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
                        }
                        if (Matrix.ContainsVariable(MercuryMDSCVariableConstants.RevHeatCapacityUncFinalC))
                        {
                            this.AddStandardVariable(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Gets the list of default spreadsheet columns.
        /// </summary>
        /// <returns>The default spreadsheet as a list of variable guids as ints.</returns>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // What if the file doesn't have its procedure type or ramp type set yet?
            // This shouldn't happen, but has happened in the past so add a check for it.
            this.CheckProcedureAndRampTypeInitialized();

            // For a full multi-sample results file these flags are read from the file each time.
            // Any other file type uses the flags set in the constructor.
            bool useSampleA = Matrix.Zone.File is ResultsFileMercuryDscMultiSample ? ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ScalarPool.MainBucket[ThermalScalarIds.UseSampleA].GetBool() : _useSampleA;
            bool useSampleB = Matrix.Zone.File is ResultsFileMercuryDscMultiSample ? ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ScalarPool.MainBucket[ThermalScalarIds.UseSampleB].GetBool() : _useSampleB;
            bool useSampleC = Matrix.Zone.File is ResultsFileMercuryDscMultiSample ? ((ResultsFileMercuryDscMultiSample)Matrix.Zone.File).ScalarPool.MainBucket[ThermalScalarIds.UseSampleC].GetBool() : _useSampleC;

            bool foundSampleVariable = false;
            // Every layout starts with experiment time. If no branch sets foundSampleVariable,
            // this list is dropped and the base columns are returned.
            List<Guid> spreadsheetVars = new List<Guid> { VariableConstants.ExperimentTimeSeconds };

            switch (this.ProcedureType)
            {
                case ProcedureType.MultiSampleDSC:
                    // For any file other than a full multi-sample one, foundSampleVariable stays
                    // false and the base columns are used.
                    if (Matrix.Zone != null && Matrix.Zone.File is ResultsFileMercuryDscMultiSample)
                    {
                        // Unlike the graph defaults, only the split flag selects the generic
                        // columns here. The merged-generated zone scalar is not checked.
                        if (_isSplitFile)
                        {
                            spreadsheetVars.Add(ThermalVariableConstants.NormalizedHeatFlow);
                            spreadsheetVars.Add(VariableConstants.Temperature);
                        }
                        else
                        {
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                            if (useSampleA)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedHeatFlowA);
                            }

                            if (useSampleB)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedHeatFlowB);
                            }

                            if (useSampleC)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedHeatFlowC);
                            }
                        }

                        foundSampleVariable = true;
                        // This break leaves the switch from inside the if. The break after the
                        // block handles the non-matching file case.
                        break;
                    }
                    break;
                case ProcedureType.MultiSampleDSCCalibration:
                    switch ((DSCCalibrationRampType)this.RampType)
                    {
                        // MS TauLag
                        case DSCCalibrationRampType.MS_TauLag:
                            // Tau lag lists every coefficient column for all samples, without
                            // checking the in-use flags.
                            spreadsheetVars.Add(VariableConstants.Temperature);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientCr);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientRr);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientCs);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientRs);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientCsB);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientRsB);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientGarvaNex);
                            spreadsheetVars.Add(ThermalVariableConstants.CoefficientRsC);
                            foundSampleVariable = true;
                            break;

                        // MS Temperature
                        case DSCCalibrationRampType.MS_Temperature:
                            // Temperature calibration likewise lists the heat capacity and
                            // calibration factor of all three samples, whatever samples are in
                            // use.
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                            spreadsheetVars.Add(ThermalVariableConstants.NormalizedHeatCapStd);
                            spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
                            spreadsheetVars.Add(MultiSampleVariableConstants.HeatCapacityCalFactorA);
                            spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
                            spreadsheetVars.Add(MultiSampleVariableConstants.HeatCapacityCalFactorB);
                            spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
                            spreadsheetVars.Add(MultiSampleVariableConstants.HeatCapacityCalFactorC);
                            foundSampleVariable = true;
                            break;

                        // MS Reverse Cp
                        case DSCCalibrationRampType.MS_ReverseCp:
                            // Reverse Cp adds a calibration factor, reversing heat capacity and
                            // normalized standard triple for each sample in use, after the
                            // reference temperature.
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdMSReferenceTemperatureCommon);
                            if (useSampleA)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.HeatCapacityCalFactorA);
                                spreadsheetVars.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedHeatCapStdA);
                            }
                            if (useSampleB)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.HeatCapacityCalFactorB);
                                spreadsheetVars.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedHeatCapStdB);
                            }
                            if (useSampleC)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.HeatCapacityCalFactorC);
                                spreadsheetVars.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedHeatCapStdC);
                            }
                            foundSampleVariable = true;
                            break;
                        // MS Delta
                        case DSCCalibrationRampType.MS_Delta:
                            // The delta columns are listed for all three samples regardless of the
                            // flags, alongside the uncorrected T0 and reference delta.
                            spreadsheetVars.Add(ThermalVariableConstants.T0UncorrectedCFilt);
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdDeltaT0RuVUnc);
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdDeltaT0AuVUnc);
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdDeltaT0BuVUnc);
                            spreadsheetVars.Add(MultiSampleVariableConstants.IdDeltaT0CuVUnc);
                            foundSampleVariable = true;
                            break;

                        // MS Concave Cup
                        case DSCCalibrationRampType.MS_ConcaveCup:
                            // Concave cup adds a pan temperature and heat capacity pair per sample
                            // in use. With no sample in use only experiment time remains, yet
                            // foundSampleVariable is still set, so the base columns are not used.
                            if (useSampleA)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.IdSamplePanATC);
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
                            }

                            if (useSampleB)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.IdSamplePanBTC);
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
                            }

                            if (useSampleC)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.IdSamplePanCTC);
                                spreadsheetVars.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
                            }

                            foundSampleVariable = true;
                            break;

                        // MS Convex Cup
                        case DSCCalibrationRampType.MS_ConvexCup:
                            if (useSampleA)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.IdTemperatureA);
                                spreadsheetVars.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
                            }
                            if (useSampleB)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.IdTemperatureB);
                                spreadsheetVars.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
                            }
                            if (useSampleC)
                            {
                                spreadsheetVars.Add(MultiSampleVariableConstants.IdTemperatureC);
                                spreadsheetVars.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
                            }
                            foundSampleVariable = true;
                            break;
                    }
                    break;
            }

            if (!foundSampleVariable)
            {
                return base.GetDefaultSpreadsheetVariables();
            }

            return spreadsheetVars;
        }

        /// <summary>
        /// Populate a dictionary keyed by an instrument variable, listing all the instrument variables that depend on it
        /// </summary>
        protected override void PopulateInstrumentVariablesRequiredBy()
        {
            // Define non-standard dependences

            if(!_isSplitFile)
            {
                // Unsplit files make sapphire, polystyrene and every user Cp standard depend on
                // filtered T0, the temperature CalcCpValue reads for them in that case.
                this.PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacitySapphire, new Guid[] { ThermalVariableConstants.T0CFilt });
                this.PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacityPolystyrene, new Guid[] { ThermalVariableConstants.T0CFilt });
                // Iterates _userCpStandardVariableList, filled from the factory by
                // InitializeUserCpStandardsVariables. An empty list adds no user-standard
                // dependencies.
                foreach (Guid userCpStandardVariableId in _userCpStandardVariableList)
                {
                    this.PopulateVariablesRequiredBy(userCpStandardVariableId, new Guid[] { ThermalVariableConstants.T0CFilt });
                }
            }
            else
            {
                // Split files use generic Temperature instead, again matching the temperature
                // CalcCpValue reads for a split file.
                this.PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacitySapphire, new Guid[] { VariableConstants.Temperature });
                this.PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacityPolystyrene, new Guid[] { VariableConstants.Temperature });
                foreach (Guid userCpStandardVariableId in _userCpStandardVariableList)
                {
                    this.PopulateVariablesRequiredBy(userCpStandardVariableId, new Guid[] { VariableConstants.Temperature });
                }
            }
        }

        /// <summary>
        /// Adds standard matrix variables for 'Cal' heat flow type files. This method was added to put all the logic for that case
        /// in a single helper method while still preserving the behavior of not adding to the matrix if already calculated.
        /// </summary>
        private void AddStandardVariablesCalHeatFlowType()
        {
            // If not already calculated in this file, create standard matrix variables
            // for Cal heat flow type.
            if (Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT4PFilt) && !Matrix.GetColumnFlag(ThermalVariableConstants.HeatFlowT4PFilt, ResultsColumnStoredFlags.Left))
            {
                // Each filtered heat-flow variant and its normalized form are added as a pair,
                // only when the source column exists and is not stored with the Left flag. The
                // three checks are independent, so any subset of pairs may be added.
                this.AddStandardVariable(ThermalVariableConstants.HeatFlowT4PFilt);
                this.AddStandardVariable(ThermalVariableConstants.NormalizedHeatFlowT4PFilt);
            }

            if (Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT4Filt) && !Matrix.GetColumnFlag(ThermalVariableConstants.HeatFlowT4Filt, ResultsColumnStoredFlags.Left))
            {
                this.AddStandardVariable(ThermalVariableConstants.HeatFlowT4Filt);
                this.AddStandardVariable(ThermalVariableConstants.NormalizedHeatFlowT4Filt);
            }

            if (Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT1Filt) && !Matrix.GetColumnFlag(ThermalVariableConstants.HeatFlowT1Filt, ResultsColumnStoredFlags.Left))
            {
                this.AddStandardVariable(ThermalVariableConstants.HeatFlowT1Filt);
                this.AddStandardVariable(ThermalVariableConstants.NormalizedHeatFlowT1Filt);
            }
        }
        #endregion // Methods

        #region Properties


        /// <summary>
        /// Retrieves the requested scalar object from the zone scalar pool, returning it to its caller
        /// </summary>
        /// <param name="scalarId">identifier of the scalar to be retrieved</param>
        /// <returns>scalar found or new one if not found</returns>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            // Stays null until a branch assigns it. The combined legend branch returns its own
            // scalar directly instead.
            Scalar graphScalar = null;

            if (Matrix.File != null)
            {
                // For the exotherm-direction scalar, the file's value is preferred when the sample
                // exists but lacks the scalar.
                if (scalarId == ScalarIds.IsExothermDown)
                {
                    // Matrix.File is cast to IHasSample, so a file that does not implement it
                    // throws InvalidCastException here.
                    Sample tempSample = ((IHasSample)Matrix.File).Sample;

                    // If the sample exists but does not hold the scalar, take it from the file.
                    if (tempSample != null && !tempSample.ScalarPool.ContainsScalar(scalarId))
                    {
                        graphScalar = Matrix.File.GetGraphTextItem(scalarId);
                    }

                    // Otherwise, take from zone or result
                    if (graphScalar == null)
                    {
                        // Reached when the sample is null, when the sample already holds the
                        // scalar, or when the file returned null.
                        graphScalar = base.GetGraphTextItem(scalarId);
                    }
                }
                else if (scalarId == ThermalScalarIds.ThermalSampleBSize || scalarId == ThermalScalarIds.ThermalSampleCSize)
                {
                    // The sample B and C size scalars come from the sample through
                    // GetSampleScalar, not through the base lookup.
                    graphScalar = this.GetSampleScalar(scalarId);
                }
                else if (scalarId == ScalarIds.GraphLegendSampleName)
                {
                    if (_isSplitFile)
                    {
                        // A split file uses the single sample name scalar as its legend text.
                        graphScalar = this.GetSampleScalar(ScalarIds.Name);
                    }
                    else
                    {
                        // Otherwise the names of the samples in use are joined with hyphens in A,
                        // B, C order. For example, with A and C in use and names P and Q, the text
                        // is P-Q. With no sample in use it is an empty string.
                        string graphLegendSampleName = "";
                        if (_useSampleA)
                        {
                            graphLegendSampleName = this.GetSampleScalar(ScalarIds.Name).GetString();
                        }
                        if (_useSampleB)
                        {
                            // The hyphen goes in only when text already precedes it, so there is
                            // no leading separator when A is not in use or its name is empty.
                            graphLegendSampleName += (graphLegendSampleName != "" ? "-" : "") + this.GetSampleScalar(ThermalScalarIds.BName).GetString();
                        }
                        if (_useSampleC)
                        {
                            graphLegendSampleName += (graphLegendSampleName != "" ? "-" : "") + this.GetSampleScalar(ThermalScalarIds.CName).GetString();
                        }

                        // A new string scalar with a fresh Guid carries the composed name and is
                        // returned at once, bypassing graphScalar.
                        Scalar temp = new Scalar(Guid.NewGuid(), ValueStorageType.String, SuperValueType.String, true);
                        temp.SetValue(graphLegendSampleName);

                        return temp;
                    }
                }
                else
                {
                    graphScalar = base.GetGraphTextItem(scalarId);
                }
            }
            else
            {
                //this.Matrix.File == null
                graphScalar = new Scalar(ScalarIds.GenericString);
            }

            return graphScalar;
        }

        /// <summary>
        /// Update the other Instrument (Mercury) specific scalars when the instrument model scalars change.
        /// NOTE: This uses properties that typically refer to the Instrument Scalars - we modified the properties 
        /// to default to reference the zone scalar pool if the scalar exists.
        /// </summary>
        protected override void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            if (e is ScalarChangedEventArgs)
            {
                // A change to the B or C size scalar in the zone clears only that sample's cache,
                // so the matching size property rereads it on next access.
                if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.ThermalSampleBSize)
                {
                    // accessing the zone scalarThermalMercurySampleBSizeScalarId (DSCSize) may cause it to be lazily created. Just ignore it and depend upon the normal scalars.
                    _sampleBDscSize = double.NaN;
                }
                else if ((e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.ThermalSampleCSize)
                {
                    // accessing the zone scalarThermalMercurySampleBSizeScalarId (DSCSize) may cause it to be lazily created. Just ignore it and depend upon the normal scalars.
                    _sampleCSize = double.NaN;
                }
            }
            else if (e is ScalarVisibilityChangedInPoolEventArgs)
            {
                // if the zone's ScalarPool contained the scalar and it goes away, we need to update our values from Instrument scalars. When a null cell it added we need to update our value from the zone scalars.
                _sampleCSize = double.NaN;
                // A visibility change may add or remove the zone scalar, which changes where
                // either size comes from, so both caches are cleared.
                _sampleBDscSize = double.NaN;
            }

            // The base handler runs after the caches are reset, so a size read during it goes back
            // to the zone or the sample.
            base.OnZoneScalarsChanged(sender, e);
        }

        /// <summary>
        /// Runs base initialisation, then caches the file's sample as X3Sample for the B and C size
        /// fallbacks. The cast throws if the file lacks IHasSample or its sample is a non-null
        /// object of another type.
        /// </summary>
        protected override void DoInitializeCalculations()
        {
            base.DoInitializeCalculations();
            _sample = (X3Sample)((IHasSample)Matrix.File).Sample;
        }

        /// <summary>
        /// Raises a reloaded event on the matrix for every sample change. It then clears both size
        /// caches when the change concerns the B or C size scalar, whether a value change or a
        /// visibility change, and finally calls the base handler.
        /// </summary>
        protected override void OnSampleChanged(object sender, SingleEventArgs e)
        {
            Matrix.Events.Changed(new ReloadedEventArgs());

            // Both caches are cleared even when only one of the two size scalars changed.
            if((e is ScalarChangedEventArgs && (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.ThermalSampleBSize) || (e is ScalarChangedEventArgs && (e as ScalarChangedEventArgs).ScalarId == ThermalScalarIds.ThermalSampleCSize)
                || ((e is ScalarVisibilityChangedInPoolEventArgs) && (e as ScalarVisibilityChangedInPoolEventArgs).ScalarId == ThermalScalarIds.ThermalSampleBSize) || (e is ScalarVisibilityChangedInPoolEventArgs && (e as ScalarVisibilityChangedInPoolEventArgs).ScalarId == ThermalScalarIds.ThermalSampleCSize))
            {
                // we may have already been made dirty if the cache scalar changed, but the sample change may have occurred after the scalar change.
                _sampleBDscSize = double.NaN;
                _sampleCSize = double.NaN;
            }

            base.OnSampleChanged(sender, e);
        }

        /// <summary>
        /// Get the sample size for the variable.
        /// Pretty specific to DSC variables at the moment.
        /// </summary>
        /// <param name="variable">variable id guid</param>
        /// <returns>the sampleSize</returns>
        protected override double GetSampleSizeForVariable(Guid variable)
        {
            // Starts from the main sample size. Any variable not matched below keeps it.
            double sampleSize = this.SampleSize;

            // WeightB_MG takes SampleBSize, which is a different property from the SampleBDscSize
            // used for the B list below.
            if (variable == ThermalVariableConstants.WeightB_MG)
            {
                sampleSize = this.SampleBSize;
            }

            // Sample B's heat flow, heat capacity and modulated variables are normalised by sample
            // B's size. This if/else-if runs after the WeightB_MG check, so a match here overrides
            // the earlier assignment.
            if (variable == MultiSampleVariableConstants.NormalizedT1HeatFlowBUncal ||
                variable == MultiSampleVariableConstants.NormalizedT4HeatFlowBUncal ||
                variable == MultiSampleVariableConstants.NormalizedT4PHeatFlowBUncal ||
                variable == MultiSampleVariableConstants.NormalizedT4PXHeatFlowBUncal ||
                variable == MultiSampleVariableConstants.NormalizedHeatFlowB ||
                variable == MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowB ||
                variable == MultiSampleVariableConstants.UncalibratedHeatFlowB ||
                variable == MultiSampleVariableConstants.IdHeatFlowB ||
                variable == MultiSampleVariableConstants.IdT1HeatFlowBUncal ||
                variable == MultiSampleVariableConstants.IdT4HeatFlowBUncal ||
                variable == MultiSampleVariableConstants.IdT4PHeatFlowBUncal ||
                variable == MultiSampleVariableConstants.IdT4PxHeatFlowBUncal ||
                variable == MultiSampleVariableConstants.IdT4PxHeatFlowB ||
                variable == MultiSampleVariableConstants.IdT1HeatFlowB ||
                variable == MultiSampleVariableConstants.IdT4HeatFlowB ||
                variable == MultiSampleVariableConstants.IdT4PHeatFlowB ||
                variable == MultiSampleVariableConstants.NormalizedT4PXHeatFlowB ||
                variable == MultiSampleVariableConstants.IdDirectHeatCapacityB ||
                variable == MultiSampleVariableConstants.NormalizedDirectHeatCapacityB ||
                variable == MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal ||
                variable == MultiSampleVariableConstants.IdDirectHeatCapacityBUncal ||
                variable == MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal ||
                variable == MercuryMDSCVariableConstants.RevHeatCapacityUncFinalB ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalB ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalB ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalB ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalB ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalB ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalB ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalB ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingFinalB ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalB ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalB)
            {
                sampleSize = this.SampleBDscSize;
            }
            else if (variable == MultiSampleVariableConstants.NormalizedT1HeatFlowCUncal ||
                variable == MultiSampleVariableConstants.NormalizedT4HeatFlowCUncal ||
                variable == MultiSampleVariableConstants.NormalizedT4PHeatFlowCUncal ||
                variable == MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowC ||
                variable == MultiSampleVariableConstants.NormalizedHeatFlowC ||
                variable == MultiSampleVariableConstants.UncalibratedHeatFlowC ||
                variable == MultiSampleVariableConstants.IdHeatFlowC ||
                variable == MultiSampleVariableConstants.IdT1HeatFlowCUncal ||
                variable == MultiSampleVariableConstants.IdT4HeatFlowCUncal ||
                variable == MultiSampleVariableConstants.IdT4PHeatFlowCUncal ||
                variable == MultiSampleVariableConstants.IdHeatFlowC ||
                variable == MultiSampleVariableConstants.IdDirectHeatCapacityC ||
                variable == MultiSampleVariableConstants.NormalizedDirectHeatCapacityC ||
                variable == MultiSampleVariableConstants.IdT4PxHeatFlowCUncal ||
                variable == MultiSampleVariableConstants.NormalizedT4PXHeatFlowC ||
                variable == MultiSampleVariableConstants.IdT4PxHeatFlowC ||
                variable == MultiSampleVariableConstants.IdT4HeatFlowC ||
                variable == MultiSampleVariableConstants.IdT4PHeatFlowC ||
                variable == MultiSampleVariableConstants.IdT1HeatFlowC ||
                variable == MultiSampleVariableConstants.NormalizedT4PXHeatFlowCUncal ||
                variable == MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal ||
                variable == MultiSampleVariableConstants.IdDirectHeatCapacityCUncal ||
                variable == MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal ||
                variable == MercuryMDSCVariableConstants.RevHeatCapacityUncFinalC ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalC ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalC ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalC ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalC ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalC ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalC ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalC ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingFinalC ||
                variable == MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalC ||
                variable == MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalC)                
            {
                // Sample C's variables are normalised by sample C's size, through the cached
                // SampleCSize property.
                sampleSize = this.SampleCSize;
            }

            return sampleSize;
        }

        /// <summary>
        /// Gets a value indicating whether normalized variables can be calculated based on the current sample size.
        /// </summary>
        public override bool CanCalculateNormalizedVariables
        {
            // Text import always allows normalization. Otherwise every sample in use must have a
            // size that is not zeroish. For example, with A and B in use and B's size 0, the
            // result is false even if A's size is valid. Samples not in use are ignored, so with
            // none in use the result is true.
            get
            {
                // This is checked in SHaPE to allow DSC Results can be created without sample weight. For external calculation,
                // the normalized columns will just be skipped when they can't be calculated
                if (_forTextImport) { return true; }
                else 
                {

                    // Also make sure the correct cells are not null for the current sample
                    if (_useSampleA && base.SampleSize.IsZeroish())
                        return false;
                    if (_useSampleB && this.SampleBDscSize.IsZeroish())
                        return false;
                    if (_useSampleC && this.SampleCSize.IsZeroish())
                        return false;

                    return true;
                }
            }
        }



        /// <summary>
        /// Gets the first key in the Matrix.ColumnKeyStoredLeftToIndex that is equivalent to the provided variable,
        /// prioritizing a matching key based on the provided hint variable.
        /// USED for MDSC and MS graphs only
        /// </summary>
        /// <param name="variable">Return the matching variable key from the matrix for this variable.</param>
        /// <param name="hintVariable">The hint variable used to determine which of multiple equivalent variables
        /// should be returned in variable, specific to instrument.</param>
        public override Guid PreferredEquivalentVariable(Guid variable, Guid hintVariable)
        {
            // Only Temperature is ever replaced. Any other variable is returned unchanged whatever
            // the hint is.
            Guid replaceVariable = variable;
            if (variable == VariableConstants.Temperature)
            {
                // The hint picks the sample. For example, the hint IdHeatFlowB is only in the B
                // list, so Temperature becomes IdTemperatureB.
                if (ASpecificVariables.Contains(hintVariable))
                {
                    replaceVariable = MultiSampleVariableConstants.IdTemperatureA;
                }
                else if (BSpecificVariables.Contains(hintVariable))
                {
                    replaceVariable = MultiSampleVariableConstants.IdTemperatureB;
                }
                else if (CSpecificVariables.Contains(hintVariable))
                {
                    replaceVariable = MultiSampleVariableConstants.IdTemperatureC;
                }
            }

            return replaceVariable;
        }

        /// <summary>
        /// The DSC Size of Sample B.
        /// </summary>
        /// <returns>DSC Size of Sample B</returns>
        private double SampleBDscSize
        {
            get
            {
                // Loads lazily: the zone scalar first, then the sample's B size, then 0 when no
                // sample is cached yet.
                if (double.IsNaN(_sampleBDscSize))
                {
                    // first try the zone, otherwise we will create a sample zone scalar. The DSC instrument explodes when DSCSize is lazily created in the zone by us...it gets into a state so bad it uses .net 68 bytes of address space.
                    _sampleBDscSize = base.Matrix.Zone.ScalarPool.ContainsScalar(ThermalScalarIds.ThermalSampleBSize) ? base.Matrix.Zone.ScalarPool[ThermalScalarIds.ThermalSampleBSize].GetDouble() : double.NaN;
                    
                    // for Save As we need the scalar's value in the instrument model if its not found in the Zone
                    if (double.IsNaN(_sampleBDscSize))
                    {
                        // The fallback of 0 is not NaN, so it stays cached until a change handler
                        // resets the field. CanCalculateNormalizedVariables then treats sample B
                        // as having no size.
                        _sampleBDscSize = (_sample != null) ? _sample.SampleBSize : 0;
                    }
                }
                return _sampleBDscSize;
            }
        }

        /// <summary>
        /// The DSC Size of Sample C.
        /// </summary>
        /// <returns>DSC Size of Sample C.</returns>
        private double SampleCSize
        {
            get
            {
                // Same lazy order as sample B: the zone scalar, then the cached sample's C size,
                // then 0.
                if (double.IsNaN(_sampleCSize))
                {
                    // first try the zone, otherwise we will create a sample zone scalar. The DSC instrument explodes when DSCSize is lazily created in the zone by us...it gets into a state so bad it uses .net 68 bytes of address space.
                    _sampleCSize = base.Matrix.Zone.ScalarPool.ContainsScalar(ThermalScalarIds.ThermalSampleCSize) ? base.Matrix.Zone.ScalarPool[ThermalScalarIds.ThermalSampleCSize].GetDouble() : double.NaN;

                    // for Save As we need the scalar's value in the instrument model if its not found in the Zone
                    if (double.IsNaN(_sampleCSize))
                    {
                        // A cached 0 stays in place until OnZoneScalarsChanged or OnSampleChanged
                        // resets the field to NaN.
                        _sampleCSize = (_sample != null) ? _sample.SampleCSize : 0;
                    }
                }
                return _sampleCSize;
            }
        }

        #endregion // Properties
    }
}
