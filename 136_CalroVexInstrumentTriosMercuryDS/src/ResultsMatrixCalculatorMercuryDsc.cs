/*
 * Supplies Mercury DSC defaults to the thermal results matrix calculator: which variables become
 * standard spreadsheet columns, which go on graph axes, which Cp standards exist, and how one
 * graph text scalar is resolved. The base class calls these overrides, and most choices are keyed
 * by ProcedureType and RampType. For heat-flow calibration ramps, the choice also depends on the
 * heat-flow type string stored in the results file's scalar pool. Optional columns are added only
 * when the matrix contains the variable, and for several of them only when the column is not
 * flagged HasNoValues. PopulateInstrumentVariablesRequiredBy walks the user Cp list that
 * InitializeUserCpStandardsVariables fills.
 */
#region Using directives

using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
#endregion

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Class ResultsMatrixCalculatorMercuryDsc.
    /// </summary>
    public class ResultsMatrixCalculatorMercuryDsc : ResultsMatrixCalculatorThermal
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultsMatrixCalculatorMercuryDsc"/> class.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public ResultsMatrixCalculatorMercuryDsc(ResultsMatrix matrix)
            : base(matrix)
        {
        }

        #region Methods

        /// <summary>
        /// Intialize a list of Cp Standards supported by MercuryDsc
        /// </summary>
        protected override void InitializeUserCpStandardsVariables()
        {
            // Replaces the inherited list with the user Cp variables from the factory singleton;
            // PopulateInstrumentVariablesRequiredBy later iterates this list to register a
            // Temperature dependency for each one.
            _userCpStandardVariableList = CpStandardVariableFactory.Instance.GetCpUserVariables();
        }

        /// <summary>
        /// Retrieve the cp standard corresponding to the given varaible
        /// </summary>
        /// <param name="variableId"></param>
        protected override ICpStandardEx GetCpStandard(Guid variableId) //lint !e30-10 Suppress warning on return type for specific platform (Windows Mobile/WPF)
        {
            // Delegates the lookup to the same factory singleton that supplied the user Cp list,
            // so the Guid is resolved there rather than in this class.
            return CpStandardVariableFactory.Instance.FromVariable(variableId);
        }

        /// <summary>
        /// Retrieves the temperature data default values 
        /// </summary>
        /// <param name="rampTypeIn">The ramp type in</param>
        /// <param name="defaultsList">The defaults list</param>
        protected override void GetTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
            // Ramp types 20 and 21 take the multi-sample path, which reads sample flags from the
            // test procedure; this check runs before the single-sample heat-flow calibration
            // constants are compared.
            if (rampTypeIn == 20 || rampTypeIn == 21)
            {
                this.GetMultiTemperatureDataDefaults(rampTypeIn, ref defaultsList);
            }
            else if (rampTypeIn == (int)ResultsConstants.DSCHeatFlowCalibrationPeakRamp || rampTypeIn == (int)ResultsConstants.DLSCHeatFlowCalibrationPeakRamp)
            // Uses the proper HeatFlow if using a type of calServiceUncalibratedMercury or calServiceCalibratedMercury
            {
                // Start from pan temperature paired with T4P heat flow; these stay in effect when
                // the zone is null, the file is not a ResultsFileMercuryDSC, or the stored
                // heat-flow type matches none of the three checks below.
                Guid sampleScalar = ThermalVariableConstants.SamplePanTCUncalib;
                Guid heatFlowScalar = ThermalVariableConstants.NormalizedHeatFlowT4PFilt;
                // Test the type of calibration service made the file
                if (this.Matrix.Zone != null && this.Matrix.Zone.File is ResultsFileMercuryDSC)
                {
                    // Pull out the type of heat flow being shown
                    ScalarBucket bucket = (this.Matrix.Zone.File as IHasScalars).ScalarPool.MainBucket;
                    // Enum.Parse is case-sensitive here and throws ArgumentException when the
                    // stored string is not a MercuryHeatFlowType member name, so the scalar must
                    // hold an exact member name.
                    MercuryHeatFlowType heatFlowType = (MercuryHeatFlowType)Enum.Parse(typeof(MercuryHeatFlowType), bucket[ThermalScalarIds.SelectHeatFlow].GetString());
                    // If Cp, can only be cald with T1
                    if (heatFlowType == MercuryHeatFlowType.HTpos0)
                    {
                        // HTpos0 pairs sample temperature with T1 heat flow; for example, a file
                        // storing "HTpos0" ends with SampleTCUncalib on XMain and
                        // NormalizedHeatFlowT1Filt on YMain.
                        sampleScalar = ThermalVariableConstants.SampleTCUncalib;
                        heatFlowScalar = ThermalVariableConstants.NormalizedHeatFlowT1Filt;
                    }
                    else if (heatFlowType == MercuryHeatFlowType.HTpos1)
                    {
                        // HTpos1 keeps sample temperature but switches the heat flow to T4.
                        sampleScalar = ThermalVariableConstants.SampleTCUncalib;
                        heatFlowScalar = ThermalVariableConstants.NormalizedHeatFlowT4Filt;
                    }
                    // Adjusts axes for a tgadsc result.
                    if (heatFlowType == MercuryHeatFlowType.HTpos2)
                    {
                        // This is a separate if rather than an else-if, but the three enum values
                        // are distinct, so at most one of the branches runs; HTpos2 keeps the pan
                        // temperature with T4P pairing.
                        sampleScalar = ThermalVariableConstants.SamplePanTCUncalib;
                        heatFlowScalar = ThermalVariableConstants.NormalizedHeatFlowT4PFilt;
                    }
                }

                // Exactly one X and one Y variable are added for calibration ramps, whichever
                // branch set them.
                defaultsList.AddVariable( GraphAxisTypes.XMain, sampleScalar );
                defaultsList.AddVariable( GraphAxisTypes.YMain, heatFlowScalar  );

            }
            else if (this.Matrix.Zone != null && (this.Matrix.Zone.File as IResultsFileEx).IsThermalResultsFile)
            {

                // Other thermal results files get sample temperature on X and all three filtered
                // heat flows together on the main Y axis; when the zone is null, nothing is added
                // at all.
                defaultsList.AddVariable( GraphAxisTypes.XMain, ThermalVariableConstants.SampleTCUncalib );
                defaultsList.AddVariable( GraphAxisTypes.YMain, ThermalVariableConstants.NormalizedHeatFlowT1Filt );
                defaultsList.AddVariable( GraphAxisTypes.YMain, ThermalVariableConstants.NormalizedHeatFlowT4Filt );
                defaultsList.AddVariable( GraphAxisTypes.YMain,  ThermalVariableConstants.NormalizedHeatFlowT4PFilt );

            }
        }

        /// <summary>
        /// Builds multi-sample axis defaults: sample A heat flow goes on YSeven, B on YMain and C
        /// on YEight, each only when the procedure enables that sample, then the common reference
        /// temperature goes on X.
        /// </summary>
        private void GetMultiTemperatureDataDefaults(int rampTypeIn, ref GraphAxisDefaultsCollection defaultsList)
        {
            Guid temperatureVariableId = MultiSampleVariableConstants.IdMSReferenceTemperatureCommon;
            Guid heatFlowAVarialbeId = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowA;
            Guid heatFlowBVarialbeId = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowB;
            Guid heatFlowCVarialbeId = MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowC;

            IDscTest currentTest;
            // The direct cast throws InvalidCastException unless the zone's file is a
            // ResultsFileMercuryDSC, so callers must reach this only for Mercury files with a
            // non-null zone.
            currentTest = ((ResultsFileMercuryDSC)this.Matrix.Zone.File).TestObject as IDscTest;

            // Each sample flag is checked independently; with none set, only the X temperature
            // variable is added.
            if ((currentTest.Procedure as DscProcedure).UseSampleA)
            {
                defaultsList.AddVariable(GraphAxisTypes.YSeven,heatFlowAVarialbeId);
            }

            if ((currentTest.Procedure as DscProcedure).UseSampleB)
            {
                defaultsList.AddVariable(GraphAxisTypes.YMain,heatFlowBVarialbeId);
            }

            if ((currentTest.Procedure as DscProcedure).UseSampleC)
            {
                defaultsList.AddVariable(GraphAxisTypes.YEight,heatFlowCVarialbeId);
            }

            // The X variable is added after the Y variables and regardless of which samples are
            // enabled.
            defaultsList.AddVariable( GraphAxisTypes.XMain, temperatureVariableId);
        }

        /// <summary>
        /// Retrieve default graph variables for those variables that require special rules.
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Ensures ProcedureType and RampType are initialized before the condition below reads
            // them.
            base.CheckProcedureAndRampTypeInitialized();
            bool retrievedDefaults = false;
            GraphAxisDefaultsCollection tempList = new GraphAxisDefaultsCollection();
            // The && chain short-circuits left to right, so ProcedurePreamble is read only after
            // the zone is known non-null and the file is a ResultsFileMercuryDSC; only TMDSC ramps
            // from a TMDSC calibration test take this path.
            if (this.ProcedureType == ProcedureType.TMDSCRamp && this.RampType == ResultsConstants.TMDSCTemperatureRamp && this.Matrix.Zone!=null && this.Matrix.Zone.File is ResultsFileMercuryDSC &&
                (this.Matrix.Zone.File as ResultsFileMercuryDSC).ProcedurePreamble != null && (this.Matrix.Zone.File as ResultsFileMercuryDSC).ProcedurePreamble.Test_TestType == MercuryProcedureType.TMDSCCalibration)
            {
                // A TMDSC calibration plots plain temperature against plain heat flow, instead of
                // the base defaults.
                tempList.AddVariable(GraphAxisTypes.XMain,VariableConstants.Temperature); //lint !e446
                tempList.AddVariable(GraphAxisTypes.YMain, VariableConstants.HeatFlow);
                retrievedDefaults = true;
            }
            // When the special case does not apply, tempList is discarded and the base class
            // decides.
            if (retrievedDefaults)
            {
                return tempList;
            }
            else
            {
                return base.GetDefaultGraphVariables();
            }
        }

        /// <summary>
        /// Initializes the standard variables base on instrumentType and procedureType.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            // First initialize it based on procedureid
            StandardVariables = new List<Guid>();
            // Experiment time is the first standard column for every procedure; procedure types
            // not handled by the switch keep only this column.
            StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
            switch (this.ProcedureType)
            {
                #region ModulatedTMDSC
                // Modulated TMDSC lists temperature, then heat capacity, then the modulated
                // signals, each raw variant followed by its normalized one.
                case ProcedureType.ModulatedTMDSCRamp:
                    this.StandardVariables.Add(VariableConstants.Temperature); 
                    //Add cCp Data to the list if needed.
                    if (this.Matrix.ContainsVariable(ThermalVariableConstants.DirectHeatCapacity) && !this.Matrix.GetColumnFlag(ThermalVariableConstants.DirectHeatCapacity, ResultsColumnStoredFlags.HasNoValues))
                    {
                        // Normalized direct heat capacity is added only when the raw column exists
                        // and holds values, and it is placed before the raw column.
                        this.StandardVariables.Add(ThermalVariableConstants.NormalizedDirectHeatCapacity);
                    }
                    // The raw direct heat capacity is added even when the matrix lacks it or its
                    // column has no values.
                    this.StandardVariables.Add(ThermalVariableConstants.DirectHeatCapacity);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_Temperature);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_HeatFlowFilt);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_HeatFlowFilt);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_ReversingHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_TotalHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_TotalHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                    break;
                #endregion

                #region TMDSC
                // TMDSC uses the same list as modulated TMDSC, except that normalized and raw heat
                // flow follow temperature.
                case ProcedureType.TMDSCRamp:
                    this.StandardVariables.Add(VariableConstants.Temperature);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedHeatFlow);
                    this.StandardVariables.Add(VariableConstants.HeatFlow);
                    //Add cp data heatflow is available
                    if (this.Matrix.ContainsVariable(ThermalVariableConstants.DirectHeatCapacity) && !this.Matrix.GetColumnFlag(ThermalVariableConstants.DirectHeatCapacity, ResultsColumnStoredFlags.HasNoValues))
                    {
                        this.StandardVariables.Add(ThermalVariableConstants.NormalizedDirectHeatCapacity);
                    }
                    this.StandardVariables.Add(ThermalVariableConstants.DirectHeatCapacity);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_Temperature);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_HeatFlowFilt);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_HeatFlowFilt);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_HeatFlowNonReversingFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_ReversingHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_TotalHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_TotalHeatFlowFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal);
                    this.StandardVariables.Add(ThermalVariableConstants.NormalizedModulated_ReversingHeatCapacityFinal);
                    break;
                #endregion
                
                #region DSC
                case ProcedureType.DSCRamp:
                    // Within DSC ramps, RampType chooses the extra columns; ramp types not listed
                    // add nothing beyond experiment time.
                    switch (this.RampType)
                    {
                        #region Temperature Calibration
                        // Added UV Values
                        case (int) ResultsConstants.DSCTemperatureCalibrationPeakRamp:
                            {

                                // The basic temperature calibration peak adds only the UV-filtered
                                // delta T and the filtered T0.
                                this.StandardVariables.Add(ThermalVariableConstants.DeltaTUncUVFilt);
                                this.StandardVariables.Add(ThermalVariableConstants.T0CFilt);
                                break;
                            }
                        //TRIOS 2.0 DSC Calibration Deltas
                        case (int) DSCCalibrationRampType.DetailedTempPeak:
                            {
                                // The detailed temperature peak and its CP variant add the same
                                // four columns in the same order.
                                this.StandardVariables.Add(ThermalVariableConstants.SampleTCUnc);
                                this.StandardVariables.Add(ThermalVariableConstants.DeltaTUncUVFilt);
                                this.StandardVariables.Add(ThermalVariableConstants.DeltaT0UncUVFilt);
                                this.StandardVariables.Add(ThermalVariableConstants.T0UncorrectedCFilt);
                                break;
                            }
                        case (int) DSCCalibrationRampType.DetailedTempPeakCP:
                            {
                                this.StandardVariables.Add(ThermalVariableConstants.SampleTCUnc);
                                this.StandardVariables.Add(ThermalVariableConstants.DeltaTUncUVFilt);
                                this.StandardVariables.Add(ThermalVariableConstants.DeltaT0UncUVFilt);
                                this.StandardVariables.Add(ThermalVariableConstants.T0UncorrectedCFilt);
                                break;
                            }
                        #endregion

                        #region Heat Flow Calibration
                        // Encorporates the proper heat flow and calibration
                        case (int) ResultsConstants.DSCHeatFlowCalibrationPeakRamp:
                            {
                                // Both single heat-flow calibration ramp constants produce pan
                                // temperature, then sample temperature, then whichever heat flows
                                // the helper finds.
                                this.StandardVariables.Add(ThermalVariableConstants.SamplePanTCUncalib);
                                this.StandardVariables.Add(ThermalVariableConstants.SampleTCUncalib);
                                this.AddStandardVariablesCalHeatFlowType();
                                break;
                            }
						case (int) ResultsConstants.DLSCHeatFlowCalibrationPeakRamp:
						{
							// This list is identical to the one for DSCHeatFlowCalibrationPeakRamp
							// above.
							this.StandardVariables.Add(ThermalVariableConstants.SamplePanTCUncalib);
							this.StandardVariables.Add(ThermalVariableConstants.SampleTCUncalib);
							this.AddStandardVariablesCalHeatFlowType();
							break;
						}
						case (int) DSCCalibrationRampType.DetailedHFPeak:
						{
							// The detailed heat-flow peak places the available heat flows between
							// the plain temperature and the uncalibrated sample temperature.
							this.StandardVariables.Add(VariableConstants.Temperature);
							this.AddStandardVariablesCalHeatFlowType();
							this.StandardVariables.Add(ThermalVariableConstants.SampleTCUncalib);
							break;
						}
                        #endregion

                            #region Heat Capacity Calibration
                        // Encorporates the proper heat flow and with Cp
						case (int) DSCCalibrationRampType.DetailedHeatCapacityPeakCp:
						{
							// Pan temperature and uncorrected direct heat capacity are always
							// listed for this ramp.
							this.StandardVariables.Add(ThermalVariableConstants.SamplePanTC);
							this.StandardVariables.Add(ThermalVariableConstants.DirectHeatCapacityUnc);

							// check for direct heat capacity first, someone may have imported results from sapphire ramp to emulate
							// procedure functionality
							if (this.Matrix.ContainsVariable(ThermalVariableConstants.DirectHeatCapacityUnc))
							{
								// The normalized column depends only on the raw column being
								// present; unlike the modulated cases, there is no HasNoValues
								// check here.
								this.StandardVariables.Add(ThermalVariableConstants.NormalizedDirectHeatCapacityUnc);
							}
							break;
						}
							#endregion

						#region Multi Temps Calibration
			            // Multi-sample temperature calibration lists all three raw heat capacities
			            // unconditionally, then a normalized one for each sample whose raw column
			            // is present.
			            case (int)ResultsConstants.DSCTemperatureCalibrationRampMulti:
				            {
					            this.StandardVariables.Add(ThermalVariableConstants.T0CFilt);
					            this.StandardVariables.Add(MultiSampleVariableConstants.IdDirectHeatCapacityAUncal);
					            this.StandardVariables.Add(MultiSampleVariableConstants.IdDirectHeatCapacityBUncal);
					            this.StandardVariables.Add(MultiSampleVariableConstants.IdDirectHeatCapacityCUncal);

					            if (this.Matrix.ContainsVariable(MultiSampleVariableConstants.IdDirectHeatCapacityAUncal))
					            {
						            this.StandardVariables.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal);
					            }

					            if (this.Matrix.ContainsVariable(MultiSampleVariableConstants.IdDirectHeatCapacityBUncal))
					            {
						            this.StandardVariables.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal);
					            }

					            if (this.Matrix.ContainsVariable(MultiSampleVariableConstants.IdDirectHeatCapacityCUncal))
					            {
						            this.StandardVariables.Add(MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal);
					            }
					            break;
				            }
						case (int)ResultsConstants.DSCHeatFlowCalibrationRampMulti:
				            {
					            // Per-sample temperatures for A, B and C are always listed for
					            // this ramp.
					            this.StandardVariables.Add(MultiSampleVariableConstants.IdTemperatureA);
					            this.StandardVariables.Add(MultiSampleVariableConstants.IdTemperatureB);
					            this.StandardVariables.Add(MultiSampleVariableConstants.IdTemperatureC);

								// Each normalized reversing heat capacity is gated on the matching
								// RevHeatCapacityUncFinal column; for example, if only A and C
								// exist, only the A and C normalized columns are added.
								if (this.Matrix.ContainsVariable(MercuryMDSCVariableConstants.RevHeatCapacityUncFinalA))
					            {
						            this.StandardVariables.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal);
					            }

								if (this.Matrix.ContainsVariable(MercuryMDSCVariableConstants.RevHeatCapacityUncFinalB))
					            {
						            this.StandardVariables.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal);
					            }

								if (this.Matrix.ContainsVariable(MercuryMDSCVariableConstants.RevHeatCapacityUncFinalC))
					            {
						            this.StandardVariables.Add(MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal);
					            }
					            break;
				            }
						case (int)ResultsConstants.DSCHeatCapacityCalibrationRampAD:
				            {

					            // Heat capacity calibration lists sample temperature first, then
					            // the available heat flows.
					            this.StandardVariables.Add(ThermalVariableConstants.SampleTCUncalib);

					            this.AddStandardVariablesCalHeatFlowType();
					            break;
				            }
                        #endregion
                    }
                    // Ends the DSC case after any ramp-type handling, matched or not.
                    break;
                #endregion
                   
            }
        }

        /// <summary>
        /// Gets the default spreadsheet variables.
        /// </summary>
        /// <returns>List&lt;Guid&gt;.</returns>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // Ensures ProcedureType and RampType are set before they are compared below.
            base.CheckProcedureAndRampTypeInitialized();
            bool defaultFound = false;
            // Experiment time leads the list, but the list is used only if a special case matches.
            List<Guid> tempList = new List<Guid>();
            tempList.Add(VariableConstants.ExperimentTimeSeconds);
            if (this.ProcedureType == ProcedureType.DSCRamp)
            {
                // RampType is cast to the enum; values other than the two detailed temperature
                // peaks fall through to the base defaults.
                switch ((DSCCalibrationRampType)this.RampType)
                {
                    case DSCCalibrationRampType.DetailedTempPeak:
                        {
                            // Both detailed temperature peak variants show the pre-filter
                            // uncorrected T0 followed by the two UV-filtered deltas.
                            tempList.Add(ThermalVariableConstants.T0CUncorrectedCPreFilt);
                            tempList.Add(ThermalVariableConstants.DeltaTUncUVFilt);
                            tempList.Add(ThermalVariableConstants.DeltaT0UncUVFilt);
                            defaultFound = true;
                            break;
                        }
                    case DSCCalibrationRampType.DetailedTempPeakCP:
                        {
                            tempList.Add(ThermalVariableConstants.T0CUncorrectedCPreFilt);
                            tempList.Add(ThermalVariableConstants.DeltaTUncUVFilt);
                            tempList.Add(ThermalVariableConstants.DeltaT0UncUVFilt);
                            defaultFound = true;
                            break;
                        }

                }

            }
            // Without a match, tempList is discarded and the base class supplies the spreadsheet
            // defaults.
            if (defaultFound)
            {
                return tempList;
            } 
            else
            {
                return base.GetDefaultSpreadsheetVariables();
            }
        }

        /// <summary>
        /// Populates the instrument variables required by.
        /// </summary>
        protected override void PopulateInstrumentVariablesRequiredBy()
        {
            // Both built-in heat capacity standards are registered as requiring Temperature.
            base.PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacitySapphire, new Guid[]{ VariableConstants.Temperature});
            base.PopulateVariablesRequiredBy(ThermalVariableConstants.HeatCapacityPolystyrene, new Guid[]{ VariableConstants.Temperature});
            // Every user Cp standard gets the same Temperature dependency; an empty list registers
            // none.
            foreach (Guid tempVariable in _userCpStandardVariableList)
            {
                base.PopulateVariablesRequiredBy(tempVariable, new Guid[]{ VariableConstants.Temperature});
            }
        }

        /// <summary>
        /// Adds the standard variables cal heat flow type.
        /// </summary>
        private void AddStandardVariablesCalHeatFlowType()
        {

            // Adds 4P to the spreadsheet if available.
            if (this.Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT4PFilt) && !this.Matrix.GetColumnFlag(ThermalVariableConstants.HeatFlowT4PFilt, ResultsColumnStoredFlags.HasNoValues))
            {
                // Pairs are added raw first, then normalized, in the order T4P, T4, T1, and a pair
                // is skipped if it is missing or flagged HasNoValues; for example, a file with
                // only T4 and T1 yields HeatFlowT4Filt, its normalized column, HeatFlowT1Filt,
                // then its normalized column.
                this.StandardVariables.Add(ThermalVariableConstants.HeatFlowT4PFilt);
                this.StandardVariables.Add(ThermalVariableConstants.NormalizedHeatFlowT4PFilt);
            }

            // Adds T4 to the spreadsheet if available.
            if (this.Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT4Filt) && !this.Matrix.GetColumnFlag(ThermalVariableConstants.HeatFlowT4Filt, ResultsColumnStoredFlags.HasNoValues))
            {
                this.StandardVariables.Add(ThermalVariableConstants.HeatFlowT4Filt);
                this.StandardVariables.Add(ThermalVariableConstants.NormalizedHeatFlowT4Filt);
            }

            // Adds T1 to the spreadsheet if available.
            if (this.Matrix.ContainsVariable(ThermalVariableConstants.HeatFlowT1Filt) && !this.Matrix.GetColumnFlag(ThermalVariableConstants.HeatFlowT1Filt, ResultsColumnStoredFlags.HasNoValues))
            {
                this.StandardVariables.Add(ThermalVariableConstants.HeatFlowT1Filt);
                this.StandardVariables.Add(ThermalVariableConstants.NormalizedHeatFlowT1Filt);
            }
        }

        /// <summary>
        /// Get the scalar for a specified graph text item.
        /// </summary>
        /// <param name="scalarId">The id of the scalar to collect the data for.</param>
        /// <returns></returns>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            // Stays null until one of the branches below assigns it.
            Scalar sc = null;
            // Without a file, the method returns a new GenericString scalar instead of looking
            // anything up.
            if (this.Matrix.File != null)
            {
                // Only IsExothermDown gets special handling; every other id goes straight to the
                // base class.
                if (scalarId == ScalarIds.IsExothermDown)
                {
                    Sample theSample = (this.Matrix.File as IHasSample).Sample;
                    // The file's own item is asked for only when a sample exists and its scalar
                    // pool lacks this id.
                    if (theSample != null && !theSample.ScalarPool.ContainsScalar(scalarId))
                    {
                        sc = this.Matrix.File.GetGraphTextItem(scalarId);
                    }
                    // Falls back to the base lookup when the sample already holds the scalar, when
                    // there is no sample, or when the file returned null.
                    if (sc == null)
                    {
                        sc = base.GetGraphTextItem(scalarId);
                    }
                }
                else
                {
                    sc = base.GetGraphTextItem(scalarId);
                }
            }
            else
            {
                // A fresh GenericString scalar is returned so that callers receive an object
                // rather than null when no file is attached.
                sc = new Scalar(ScalarIds.GenericString);
            }
            return sc;
        }
        #endregion
    }
}
