/*
 * Specializes the Trios Mercury DSC instrument for the coin cell calorimeter. It creates coin-cell
 * results files, the bootstrapper, the preamble and the protocol-level instrument. It adds the
 * per-mAh normalized heat-flow column and its units override, and copies nominal capacity from the
 * current test into the sample header. It reshapes the procedure list by removing two procedure
 * types and inserting coin-cell entries after fixed anchor entries. Temperature calibration
 * standards from the base are filtered through CoinCellReferenceStandards, and the default list is
 * cached on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.General;

using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSCCoinCell;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.MercuryDscBootstrapper;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;


using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosMercuryDSCCoinCell
{
    /// <summary>
    /// Implements methods specific to the Trios Mercury DSC Coin Cell Calorimeter
    /// </summary>
    public class TriosCoinCellDSCInstrument : TriosMercuryDSCInstrument
    {
        #region Fields

        /// <summary>
        /// Both GetTestList overloads remove these types before they insert anything, so neither
        /// can serve as an anchor.
        /// </summary>
        private static readonly MercuryProcedureType[] CoinCellProcedureTypesHiddenFromDropdown =
        {
            MercuryProcedureType.ConstantRate,
            MercuryProcedureType.ThroughputRamp
        };

        /// <summary>Coin-cell Default Temp Cal KCells.</summary>
        private List<MercuryTemperatureKCellStandard> _coinCellDefaultTempCal;

        #endregion

        #region Public methods


        /// <summary>
        /// Applies the coin cell T1 heat-flow display name overrides, then binds a new command
        /// proxy to this instance.
        /// </summary>
        public TriosCoinCellDSCInstrument(IUIHandler uiHandler, INST_ACCESS instAccess) : base (uiHandler, instAccess, false)
        {
            CoinCellT1HeatFlowDisplayNameOverrides.ApplyOnce();

            _command_proxy = new MercuryDSCInstrRunProxy(this);            
        }

        /// <summary>
        /// Provides a chance for the derived instrument classes to create derived bootstrapper
        /// classes.
        /// </summary>
        protected override MercuryDscBootstrapper.Bootstrapper CreateBootstrapper()
        {
            return new CoinCellBootstrapper(this);
        }

        protected override MercuryProcedurePreamble CreateProcedurePreamble()
        {
            return new CoinCellMercuryProcedurePreamble(false);
        }

        /// <summary>
        /// Creates the experiment (results) object.
        /// </summary>
        /// <returns>Returns an experiment object suitable for this instrument.</returns>
        public override IResultsFile CreateExperiment()
        {
            ResultsFileMercuryDscCoinCell resultsFile = new ResultsFileMercuryDscCoinCell();

            // The current and original instrument-layer procedures are two separate new objects,
            // so editing one does not alter the other.
            resultsFile.InstrumentLayerProcedure = new DSCCmdSetProcedureAction(false);
            resultsFile.OriginalInstrumentLayerProcedure = new DSCCmdSetProcedureAction(false);
            resultsFile.ProcedurePreamble = CreateProcedurePreamble();
            resultsFile.ProcedureEpilogue = new MercuryProcedureEpilogue();

            // G9CALM-37:  Set to empty values so that we can recognize when they are unset
            resultsFile.ProcedurePreamble.AbsoluteFilePath = "";
            resultsFile.ProcedurePreamble.Test_Name = "";
            resultsFile.ProcedurePreamble.Test_SampleName = "";
            resultsFile.ProcedurePreamble.Test_ProcedureName = "";
            resultsFile.ProcedurePreamble.Test_Id = 0;

            return resultsFile;
        }

        /// <summary>
        /// Hides two of the three filtered heat-flow variables according to the cortex heat-flow
        /// type. HotSensorCold leaves T4P, HotSensor leaves T4 and Cold leaves T1. Any other type
        /// hides nothing. VariablesToHideFromUser is replaced on every call.
        /// </summary>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            List<Guid> variablesToHide = new List<Guid>();
            
            // The cast throws InvalidCastException if the cortex is not a DSCCortexNode.
            switch (((DSCCortexNode)TheMercuryInstrument.Cortex).HeatFlowType)
            {
                case MercuryHeatFlowType.HotSensorCold:
                    variablesToHide.Add(ThermalVariableConstants.HeatFlowT4Filt);
                    variablesToHide.Add(ThermalVariableConstants.HeatFlowT1Filt);
                    break;
                case MercuryHeatFlowType.HotSensor:
                    variablesToHide.Add(ThermalVariableConstants.HeatFlowT4PFilt);
                    variablesToHide.Add(ThermalVariableConstants.HeatFlowT1Filt);
                    break;
                case MercuryHeatFlowType.Cold:
                    variablesToHide.Add(ThermalVariableConstants.HeatFlowT4PFilt);
                    variablesToHide.Add(ThermalVariableConstants.HeatFlowT4Filt);
                    break;
            }

            VariablesToHideFromUser = variablesToHide;

            // The new file records the protocol and common IDD versions of the connected
            // instrument.
            return new ResultsFileMercuryDscCoinCell
            {
                InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
                InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
            };
        }

        public override IResultsFile CreateResultsFileForImport()
        {
            // Use Coin Cell instrument type.
            return new ResultsFileDataImport(
                InstrumentRange.Trios,
                InstrumentType.MercuryDSCCoinCell,
                13571);
        }

        /// <summary>
        /// List of Coin Cell variables that may be allowed in a user chosen results file for import
        /// </summary>
        public override List<Guid> AllowedVariablesForImport
        {
            get
            {
                // Start with base list and add Cycler variables, indicating support for
                // importing user chosen results files containing these variables
                List<Guid> resultVariables = new List<Guid>(base.AllowedVariablesForImport)
                {
                    ThermalVariableConstants.IdCyclerCurrentA,
                    ThermalVariableConstants.IdCyclerVoltageV,
                    ThermalVariableConstants.HeatFlowNormalizedPerMah
                };

                return resultVariables;
            }
        }

        /// <summary>
        /// G10CALM-281 added method to override Units Preference
        /// </summary>
        public override List<ConverterOverride> GetUnitsPrefOverride()
        {
            // The per-mAh override goes directly after the ordinal match for "NormalizedHeatFlow";
            // with that entry at index 4 the new one lands at 5. Without a match it is appended at
            // the end.
            List<ConverterOverride> uoOverrides = base.GetUnitsPrefOverride();

            ConverterOverride converterOverride = new ConverterOverride("HeatFlowNormalizedPerMah", null);

            int normalizedIndex = uoOverrides.FindIndex(x => string.Equals(x.Name, "NormalizedHeatFlow", StringComparison.Ordinal));

            if (normalizedIndex >= 0)
            {
                uoOverrides.Insert(normalizedIndex + 1, converterOverride);
            }
            else
            {
                uoOverrides.Add(converterOverride);
            }

            return uoOverrides;
        }

        /// <summary>
        /// The instrument type is set even when procedure is null. Nominal capacity goes into both
        /// the current and the at-run fields only when the file carries a SampleThermal and the
        /// current test is a DscTest.
        /// </summary>
        protected override void PopulateResultsHeader(IResultsFile resultsFile, CalroVex.MercuryDeviceSupport.IInstrumentItem procedure)
        {
            base.PopulateResultsHeader(resultsFile, procedure);

            if (resultsFile != null)
            {
                resultsFile.InstrumentType = InstrumentType;
            }

            if (procedure == null)
            {
                return;
            }

            SampleThermal sample = (resultsFile as ResultsFileMercury)?.Sample as SampleThermal;
            DscTest dscTest = TheExecutionService.CurrentTest as DscTest;

            if (sample != null && dscTest != null)
            {
                double nominalCapacityMah = dscTest.NominalCapacityMah;
                sample.NominalCapacityMah = nominalCapacityMah;
                sample.NominalCapacityMahAtRun = nominalCapacityMah;
            }
        }

        protected override IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile)
        {
            IResultsZone zone = base.InitializeZone(procedure, resultsFile);

            // The per-mAh column is added only when both the zone and its matrix exist.
            if (zone?.Matrix != null)
            {
                AddCoinCellPerMahVariablesIfMissing(zone.Matrix);
            }

            return zone;
        }

        /// <summary>
        /// Adds the per-mAh calculated column when the matrix does not contain it.
        /// </summary>
        internal static void AddCoinCellPerMahVariablesIfMissing(ResultsMatrix matrix)
        {
            void AddCalcIfMissing(Guid variableId)
            {
                if (!matrix.ContainsVariable(variableId))
                {
                    matrix.AddVariable(variableId, ResultsColumn.IsCalculated.Yes);
                }
            }

            AddCalcIfMissing(ThermalVariableConstants.HeatFlowNormalizedPerMah);
        }

        /// <value>The type of the instrument.</value>
        public override InstrumentType InstrumentType
        {
            get
            {
                return InstrumentType.MercuryDSCCoinCell;
            }
        }

        public override bool IsConnectedBalanceSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a string representation of the Instrument Class.
        /// </summary>
        public override string InstrumentTypeName
        {
            get { return "Coin Cell DSC"; }
        }

        /// <summary>
        /// Linear lookup in the two-element hidden-types array.
        /// </summary>
        private static bool IsHiddenProcedureTypeForCoinCell(MercuryProcedureType type)
        {
            return CoinCellProcedureTypesHiddenFromDropdown.Contains(type);
        }

        /// <summary>
        /// The coin-cell additions are inserted after OscillationRamp only in Manufacturing or
        /// Default mode. The T3 entry is inserted after IsothermalCellConstant in every mode and
        /// takes that step's resource label. Unlike the parameterless overload, it does not first
        /// check whether T3 is already present.
        /// </summary>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(
            MercuryTestMode testMode,
            ApplicationUserLevel userLevel = ApplicationUserLevel.None)
        {
            // Filter out the procedure types hidden for Coin Cell.
            List<KeyValuePair<MercuryProcedureType, string>> testTypeList = base.GetTestList(testMode, userLevel)
                .Where(x => !IsHiddenProcedureTypeForCoinCell(x.Key)).ToList();

            if (testMode == MercuryTestMode.Manufacturing || testMode == MercuryTestMode.Default)
            {
                InsertAfterKey(
                    testTypeList,
                    MercuryProcedureType.OscillationRamp,
                    DscTestTypes.TestTypeStandardCoinCellAdditions);
            }

            // G10CALM-588: insert after IsothermalCellConstant.
            InsertAfterKey(
                testTypeList,
                MercuryProcedureType.IsothermalCellConstant,
                new KeyValuePair<MercuryProcedureType, string>(
                    MercuryProcedureType.T3CoinCellBaselineAndCrossAndSensitivity,
                    Resources.IsothermalCellConstant));

            return testTypeList;
        }

        /// <summary>
        /// G10CALM-588: derived instruments may extend.
        /// </summary>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
        {
            // Filter out the procedure types hidden for Coin Cell.
            List<KeyValuePair<MercuryProcedureType, string>> testTypeList = base.GetTestList()
                .Where(x => !IsHiddenProcedureTypeForCoinCell(x.Key)).ToList();

            InsertAfterKey(
                testTypeList,
                MercuryProcedureType.OscillationRamp,
                DscTestTypes.TestTypeStandardCoinCellAdditions);
            if (testTypeList.All(x => x.Key != MercuryProcedureType.T3CoinCellBaselineAndCrossAndSensitivity))
            {
                InsertAfterKey(
                    testTypeList,
                    MercuryProcedureType.IsothermalCellConstant,
                    new KeyValuePair<MercuryProcedureType, string>(
                        MercuryProcedureType.T3CoinCellBaselineAndCrossAndSensitivity,
                        Resources.IsothermalCellConstant));
            }
            return testTypeList;
        }

        /// <summary>
        /// Inserts after the first entry whose key equals anchor, keeping the insert order; [A, B,
        /// C] with anchor B and items X, Y becomes [A, B, X, Y, C]. Without the anchor, the items
        /// are appended at the end.
        /// </summary>
        private static void InsertAfterKey(
            List<KeyValuePair<MercuryProcedureType, string>> list,
            MercuryProcedureType anchor,
            IEnumerable<KeyValuePair<MercuryProcedureType, string>> toInsert)
        {
            int index = list.FindIndex(x => x.Key == anchor);
            if (index >= 0)
            {
                list.InsertRange(index + 1, toInsert);
            }
            else
            {
                list.AddRange(toInsert);
            }
        }

        /// <summary>
        /// Same placement rule as the range overload, for a single item.
        /// </summary>
        private static void InsertAfterKey(
            List<KeyValuePair<MercuryProcedureType, string>> list,
            MercuryProcedureType anchor,
            KeyValuePair<MercuryProcedureType, string> item)
        {
            int index = list.FindIndex(x => x.Key == anchor);
            if (index >= 0)
            {
                list.Insert(index + 1, item);
            }
            else
            {
                list.Add(item);
            }
        }

        /// <summary>
        ///   Returns the currently instantiated controlling instance (derived from the protocol layer)
        /// </summary>
        /// <remarks> Clients should verify the usability of the instrument by reading the IsInstrumentUsable property.</remarks>
        public override IMercuryInstrument TheMercuryInstrument
        {
            // Created on the first read only; the syslog is initialized and the logger attached in
            // that same first read, and later reads return the stored instance.
            get
            {
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = new DSCCoinCellInstrument();
                    InitializeSyslog();
                    _theMercuryInstrument.Log = new CalroVex.AppCommonContainer.MercuryLogger();
                }

                return _theMercuryInstrument;
            }
        }

        /// <summary>
        /// Allow derived instruments to override availability when offline
        /// </summary>
        protected override bool OverrideAutosamplerAvailableWhenOffline()
        {
            return false;
        }

        public override List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
        {
            get
            {
                if (_coinCellDefaultTempCal == null)
                {
                    _coinCellDefaultTempCal = CoinCellReferenceStandards.Filter(base.DefaultTemperatureKCellStandards);
                }

                return _coinCellDefaultTempCal;
            }
        }

        /// <summary>
        /// Filtered again on every call rather than cached, unlike
        /// DefaultTemperatureKCellStandards.
        /// </summary>
        protected override List<MercuryTemperatureKCellStandard> GetTemperatureStandardsList()
        {
            return CoinCellReferenceStandards.Filter(base.GetTemperatureStandardsList());
        }

        #endregion
    }
}
