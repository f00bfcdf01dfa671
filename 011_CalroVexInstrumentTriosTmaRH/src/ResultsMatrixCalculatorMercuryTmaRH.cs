/*
 * Reads calibration constants, sample sizes, probe type and sample shape out of a
 * relative-humidity TMA results file and hands them to the TMA results matrix calculator base
 * class through overrides, along with default graph axes, spreadsheet columns and standard
 * variables. Most readers take the first MercuryGetRecord in the file with a given Substatus, drop
 * the first four bytes of its Data and deserialize the rest into a typed response, which reports
 * failure through an out exception instead of throwing. When the record is missing or will not
 * parse, each reader returns a fixed fallback (1.0, NaN, zero, an empty Dimensions or a kNo enum
 * member), and most of them also post a debug notification. Probe type and sample shape look first
 * for a scalar already stored in the file's scalar pool. The graph and spreadsheet defaults depend
 * on ProcedureType and RampType, which CheckProcedureAndRampTypeInitialized must set up before
 * they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;


namespace CalroVex.InstrumentTriosTmaRH
{
    /// <summary>
    /// Every record reader casts Matrix.File to ResultsFileMercuryTMARH, so the matrix given to
    /// this calculator must hold a file of that type; any other file type makes those casts throw
    /// InvalidCastException.
    /// </summary>
    public class ResultsMatrixCalculatorMercuryTmaRH : ResultsMatrixCalculatorTma
    {
        /// <summary>
        /// Only forwards the matrix to the base and sets up no state of its own; every later lookup
        /// goes through the base's Matrix member.
        /// </summary>
        public ResultsMatrixCalculatorMercuryTmaRH(ResultsMatrix matrix)
            : base(matrix)
        {
        }


        /// <summary>
        /// Deserializes the matching record as a CTE calibration constant response. Unlike most of
        /// the other readers it posts no notification, and a missing record and a parse error both
        /// give 1.0.
        /// </summary>
        protected override double GetCteFactorFromDataRecord()
        {
            // FirstOrDefault keeps only the first match, so if a file holds several records with
            // this Substatus, only the earliest one in record order is used.
            MercuryGetRecord getRecord = ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x =>
                    x.Substatus == 100671517u);
            if (getRecord != null)
            {
                CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal.TmaCmdGetCTECalConstantResponse response = new CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal.TmaCmdGetCTECalConstantResponse();
                // The first four bytes of Data are skipped, and parsing starts at offset 0 of what
                // remains, so Data must hold at least four bytes. This reader uses the static
                // InstrumentItemBase.FromBinary form, while the others call FromBinary on the
                // response object; both forms report errors through e.
                InstrumentItemBase.FromBinary(response, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), 0, out Exception e);
                if (e == null)
                {
                    return response.CTEConstant;
                }
            }

            return 1.0;
        }

        /// <summary>
        /// Returns the initial sample length in meters, or NaN when the record is missing or cannot
        /// be parsed. Because NaN never compares equal to anything, callers have to test the result
        /// with double.IsNaN.
        /// </summary>
        protected override double GetInitialLengthMetersFromFile()
        {
            double initialLength;
            MercuryGetRecord z = ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x => 
                    x.Substatus == 100671508u);

            if (z != null)
            {
                Exception e;

                var data = new TMACmdGetInitialLengthResponse();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    // The response carries micrometers, and dividing by 1e6 gives meters; for
                    // example, 25400 um becomes 0.0254 m.
                    initialLength = data.InitalLengthMicroMeter / 1e6;
                }
                else
                {
                    initialLength = Double.NaN;
                }
            }
            else
            {
                initialLength = Double.NaN;
            }

            return initialLength;
        }

        /// <summary>
        /// Copies the three sample size parameters from the setup section of the deserialized
        /// procedure record. On any failure, the newly constructed Dimensions is returned
        /// untouched, so its sizes keep that type's defaults, and a debug notice is posted.
        /// </summary>
        protected override Dimensions GetInstrumentDimensionsFromFile()
        {
            var dimensions = new Dimensions();
            MercuryGetRecord z =
                ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 100663297u);

            if (z != null)
            {
                Exception e;

                var data = new TMACmdGetProcedureAction();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    var setup = data.SetupSection as TMASetupSectionData;
                    // Size1 to Size3 are copied in order from SampleSizeParam1 to
                    // SampleSizeParam3, and no unit conversion happens here.
                    dimensions.Size1 = setup.SampleSizeParam1;
                    dimensions.Size2 = setup.SampleSizeParam2;
                    dimensions.Size3 = setup.SampleSizeParam3;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize dimensions for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Procedure record in data file.  Cannot initialize dimensions for signal calculation inside results matrix calculator", null);
            }

            return dimensions;
        }

        /// <summary>
        /// Reads the geometry, strain and stress factors from three separate records. Each lookup
        /// stands on its own: a missing or unreadable record leaves only that one factor at 0 and
        /// posts its own notice, and the other two are still read.
        /// </summary>
        protected override Factors GetInstrumentFactorsFromFile()
        {
            double geometry = 0;
            double strain = 0;
            double stress = 0;
            // All three parses share one exception variable. An out argument is always assigned by
            // the call, so each check sees only the result of the parse just before it.
            Exception e;

            MercuryGetRecord z =
                ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 100671519u);

            // Each of the three blocks follows the same steps: find the record, strip four bytes,
            // parse. Only the Substatus and the response type differ.
            if (z != null)
            {
                var data = new TmaCmdGetGeometryFactorResponse();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    geometry = data.GeometryFactor;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Geometry Factor  message from data file get records.Cannot initialize Geometry Factor  for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Geometry Factor  record in data file.  Cannot initialize Geometry Factor for signal calculation inside results matrix calculator", null);
            }

            z = null;
            z =
                ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 100671520u);

            if (z != null)
            {
                var data = new TmaCmdGetStrainFactorResponse();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    strain = data.StrainFactor;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Strain Factor  message from data file get records. Cannot initialize Strain Factor  for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Strain Factor  record in data file.  Cannot initialize Strain Factor for signal calculation inside results matrix calculator", null);
            }

            z = null;
            z =
                ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 100671521u);

            if (z != null)
            {
                var data = new TmaCmdGetStressFactorResponse();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    stress = data.StressFactor;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Stress Factor  message from data file get records. Cannot initialize Stress Factor  for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Stress Factor  record in data file.  Cannot initialize Stress Factor for signal calculation inside results matrix calculator", null);
            }

            // All three values go into one Factors object even when some fell back to 0, so a zero
            // here can mean a stored zero or a failed read.
            return new Factors {Geometry = geometry, Strain = strain, Stress = stress};
        }

        /// <summary>
        /// Uses the probe type stored as an integer scalar in the file's scalar pool when one is
        /// present, and reads the get record only when that scalar is absent. If the record path
        /// fails, the result is kNoProbe.
        /// </summary>
        protected override ProbeType GetProbeType()
        {
            if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.ProbeType))
            {
                // The stored int is cast directly to ProbeTypeEnum. A number with no named member
                // still passes the cast and is turned into kNoProbe by the converter's default
                // branch.
                return ConvertMercuryProbeTypeToResultsMatrix((ProbeTypeEnum) Matrix.File.ScalarPool[ThermalScalarIds.ProbeType].GetInt());
            }

            MercuryGetRecord z = ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>().FirstOrDefault(x =>
                    x.Substatus == 100671501u);

            if (z != null)
            {
                Exception e;

                var data = new TmaCmdGetProbeTypeResponse();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    return ConvertMercuryProbeTypeToResultsMatrix(data.ProbeType);
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize Probe Type  for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Probe Type  record in data file.  Cannot initialize Probe Type  for signal calculation inside results matrix calculator", null);
            }

            return ProbeType.kNoProbe;
        }

        /// <summary>
        /// Checks the scalar pool first and falls back to the record, the same order GetProbeType
        /// uses. On failure it returns kNoSampleShape and posts a notice.
        /// </summary>
        protected override SampleShape GetSampleShape(ProbeType probe)
        {
            if (Matrix.File.ScalarPool.ContainsScalar(ThermalScalarIds.SampleShape))
            {
                return ConvertMercurySampleEnumToResultsMatrix((SampleShapesEnum)Matrix.File.ScalarPool[ThermalScalarIds.SampleShape].GetInt());
            }

            // This is the Substatus that GetInstrumentDimensionsFromFile also reads, so the shape
            // and the sizes come from the same procedure record.
            MercuryGetRecord z =
                ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 100663297u);

            if (z != null)
            {
                Exception e;

                var data = new TMACmdGetProcedureAction();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    var setup = data.SetupSection as TMASetupSectionData;
                    // The setup section's SampleShape is cast to SampleShapesEnum before
                    // conversion, so the default-branch rule for unnamed values applies here too.
                    return ConvertMercurySampleEnumToResultsMatrix((SampleShapesEnum) setup.SampleShape);
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Procedure message from data file get records.Cannot initialize Sample Shape for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Procedure record in data file.  Cannot initialize Sample Shape for signal calculation inside results matrix calculator", null);
            }

            return SampleShape.kNoSampleShape;
        }

        /// <summary>
        /// Maps each named shape member to the results matrix member of the same name. Any other
        /// value, including integers cast from stored data, becomes kNoSampleShape rather than
        /// kUnknown, because kUnknown has its own case. GetSampleShape also returns kNoSampleShape
        /// when it fails, so callers see the same value in both situations.
        /// </summary>
        private SampleShape ConvertMercurySampleEnumToResultsMatrix(SampleShapesEnum shape)
        {
            switch (shape)
            {
                case SampleShapesEnum.kUnknown:
                    return SampleShape.kUnknown;
                case SampleShapesEnum.kBeam:
                    return SampleShape.kBeam;
                case SampleShapesEnum.kCantilever:
                    return SampleShape.kCantilever;
                case SampleShapesEnum.kCompression:
                    return SampleShape.kCompression;
                case SampleShapesEnum.kCompressionLiquid:
                    return SampleShape.kCompressionLiquid;
                case SampleShapesEnum.kSingleCantilever:
                    return SampleShape.kSingleCantilever;
                case SampleShapesEnum.kDualCantilever:
                    return SampleShape.kDualCantilever;
                case SampleShapesEnum.kThreePointBend:
                    return SampleShape.kThreePointBend;
                case SampleShapesEnum.kShearFilm:
                    return SampleShape.kShearFilm;
                default:
                    return SampleShape.kNoSampleShape;
            }
        }

        /// <summary>
        /// Maps probe members one to one, the same way the shape converter does. kReserved and
        /// kNone map to their own members, and only values not listed become kNoProbe, which is
        /// also the value GetProbeType returns when it fails.
        /// </summary>
        private ProbeType ConvertMercuryProbeTypeToResultsMatrix(ProbeTypeEnum probe)
        {
            switch (probe)
            {
                case ProbeTypeEnum.kCompression0125Rigid:
                    return ProbeType.kCompression0125Rigid;
                case ProbeTypeEnum.kCompressionLiquid:
                    return ProbeType.kCompressionLiquid;
                case ProbeTypeEnum.kCompression6mmFixture:
                    return ProbeType.kCompression6mmFixture;
                case ProbeTypeEnum.kCompression10mmFixture:
                    return ProbeType.kCompression10mmFixture;
                case ProbeTypeEnum.kUnknown:
                    return ProbeType.kUnknown;
                case ProbeTypeEnum.kReserved:
                    return ProbeType.kReserved;
                case ProbeTypeEnum.kTension:
                    return ProbeType.kTension;
                case ProbeTypeEnum.kExpansionCompression0250:
                    return ProbeType.kExpansionCompression0250;
                case ProbeTypeEnum.kNone:
                    return ProbeType.kNone;
                default:
                    return ProbeType.kNoProbe;
            }
        }

        /// <summary>
        /// Takes the Poisson ratio from the preferences response record and returns 0 when the
        /// record is missing or will not parse, so a returned 0 cannot be told apart from a failed
        /// read.
        /// </summary>
        protected override double GetInstrumentPoissonRatio()
        {
            double ratio = 0;

            MercuryGetRecord z =
                ((ResultsFileMercuryTMARH)Matrix.File).Records.OfType<MercuryGetRecord>()
                    .FirstOrDefault(x => x.Substatus == 100663299u);

            if (z != null)
            {
                Exception e;

                var data = new TmaCmdGetPreferencesCommandResponse();
                data.FromBinary(z.Data.GetRange(4, z.Data.Count() - 4), 0, out e);

                if (e == null)
                {
                    ratio = data.PoissonRatio;
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to deserialize Get Poisson Ratio message from data file get records.Cannot initialize Poisson Ratio for signal calculation inside results matrix calculator", null);
                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("Failed to find Get Poisson Ratio record in data file.  Cannot initialize Poisson Ratio for signal calculation inside results matrix calculator", null);
            }

            return ratio;
        }

        /// <summary>
        /// Only UserInitialLengthMeters gets special handling; every other id goes straight to the
        /// base. When there is no file at all, it returns a new GenericString scalar instead of
        /// null, so callers always receive an object.
        /// </summary>
        public override Scalar GetGraphTextItem(Guid scalarId)
        {
            Scalar scalar = null;
            if (Matrix.File != null)
            {
                if (scalarId == ThermalScalarIds.UserInitialLengthMeters)
                {
                    var sample = Matrix.File.Sample;
                    // The file is asked for the value only when a sample exists and the sample's
                    // own pool lacks this scalar. If the sample already holds it, or there is no
                    // sample, scalar stays null and the base is used below.
                    if (sample != null && !sample.ScalarPool.ContainsScalar(scalarId))
                    {
                        scalar = Matrix.File.GetGraphTextItem(scalarId);
                    }

                    // This check also catches the file returning null, so the base is the last
                    // resort in every branch for this id.
                    if (scalar == null)
                    {
                        scalar = base.GetGraphTextItem(scalarId);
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
        /// Builds default graph variables for each axis from the procedure and ramp type. Text
        /// import, and every procedure other than kTMA and kTMAHumidity, return the base defaults
        /// instead.
        /// </summary>
        protected override GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // This check comes before CheckProcedureAndRampTypeInitialized, so text imports return
            // the base defaults without that initialization running.
            if (_forTextImport)
            {
                return base.GetDefaultGraphVariables();
            }

            // ProcedureType and RampType are read below, so this has to run first.
            CheckProcedureAndRampTypeInitialized();
            // useDefaults stays true for both handled procedures, including every kTMA ramp value.
            // Only the outer default branch clears it.
            bool useDefaults = true;
            var variables = new GraphAxisDefaultsCollection();
            switch (ProcedureType)
            {
                case ProcedureType.kTMA:
                    // RampType is held as an int and cast to the standard ramp enum. Ramp values
                    // not listed here go to the inner default branch, not to the base.
                    switch ((TMAStandardRampType) RampType)
                    {
                        case TMAStandardRampType.kMultiStressMultiFrequency:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.Temperature);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.IdFepForceRequested_N);
                            break;

                        case TMAStandardRampType.kExtensionStrainProgrammed:
                        case TMAStandardRampType.kExtensionStrainRate:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.ExperimentTimeSeconds);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary, VariableConstants.ExtensionalStrain);
                            break;

                        case TMAStandardRampType.kExtensionStressRate:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.ExperimentTimeSeconds);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary, VariableConstants.ExtensionalStress);
                            break;

                        case TMAStandardRampType.kMultiStressAutoMatic_Plus:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.Temperature);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.TMACalculatedStorageModulus);
                            variables.AddVariable(GraphImageYAxisNumEnum.kTertiary,
                                ThermalVariableConstants.TMACalculatedLossModulus);
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuinary,
                                ThermalVariableConstants.IdModulatedTanDelta_filt);
                            break;

                        case TMAStandardRampType.kConstantForce:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, ThermalVariableConstants.IdFepForceRequested_N);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.CalculatedDimensionChange);
                            break;

                        case TMAStandardRampType.kStrainRate:
                        case TMAStandardRampType.kStrainProgrammed:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.ExtensionalStrain);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary, VariableConstants.ExtensionalStress);
                            break;
                        case TMAStandardRampType.kTMAHumidity:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary,
                                VariableConstants.ExperimentTimeSeconds);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.IdDimensionChange_um);
                            variables.AddVariable(GraphImageYAxisNumEnum.kTertiary,
                                ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                            break;
                        case TMAStandardRampType.kDerivativeThermomechanicalAnalysisHumidity:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary,
                                VariableConstants.ExperimentTimeSeconds);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.IdDimensionChange_um);
                            variables.AddVariable(GraphImageYAxisNumEnum.kTertiary,
                                ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuinary,
                                VariableConstants.Temperature);
                            break;

                        case TMAStandardRampType.kIsoHumidity:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary,
                                ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.IdDimensionChange_um);
                            break;

                        // These two ramps fill the same three axes as the kTMAHumidity ramp case,
                        // and the default branch below adds Temperature on kQuinary on top of
                        // those three.
                        case TMAStandardRampType.kMultiStrainAutomatic:
                        case TMAStandardRampType.kMultiStrainMultiFrequency:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.ExperimentTimeSeconds);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary, 
                                ThermalVariableConstants.IdDimensionChange_um);
                            variables.AddVariable(GraphImageYAxisNumEnum.kTertiary,
                                ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                            break;
                        default:
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary, VariableConstants.ExperimentTimeSeconds);
                            variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                                ThermalVariableConstants.IdDimensionChange_um);
                            variables.AddVariable(GraphImageYAxisNumEnum.kTertiary,
                                ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                            variables.AddVariable(GraphImageYAxisNumEnum.kQuinary, VariableConstants.Temperature);
                            break;
                    }
                    break;
                // This is the humidity procedure, not the kTMAHumidity ramp case above. It plots
                // humidity control point against normalized dimension change and ignores RampType.
                case ProcedureType.kTMAHumidity:
                    variables.AddVariable(GraphImageYAxisNumEnum.kQuaternary,
                        ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                    variables.AddVariable(GraphImageYAxisNumEnum.kSecondary,
                        ThermalVariableConstants.NormalizedDimensionChange);
                    break;
                default:
                    useDefaults = false;
                    break;
            }

            if (!useDefaults)
            {
                return base.GetDefaultGraphVariables();
            }
            else
            {
                return variables;
            }
        }

        /// <summary>
        /// Builds the default spreadsheet columns. Experiment time always comes first, and the
        /// ramp-specific columns follow in the order they are added. Only the kTMA procedure is
        /// handled; every other procedure returns the base list, including kTMAHumidity, which the
        /// graph defaults do cover.
        /// </summary>
        protected override List<Guid> GetDefaultSpreadsheetVariables()
        {
            // Must run before ProcedureType and RampType are read, as in the graph defaults.
            // Unlike there, no text-import shortcut comes before it.
            CheckProcedureAndRampTypeInitialized();
            bool useDefaults = true;
            // Seeding the list here means every kTMA ramp case starts with experiment time and
            // adds only its own columns after it.
            var variables = new List<Guid> { VariableConstants.ExperimentTimeSeconds};
            if (ProcedureType == ProcedureType.kTMA)
            {
                switch ((TMAStandardRampType)RampType)
                {
                    case TMAStandardRampType.kMultiStressMultiFrequency:
                        variables.Add(VariableConstants.Temperature);
                        variables.Add(ThermalVariableConstants.IdFepForceRequested_N);
                        break;

                    case TMAStandardRampType.kExtensionStrainProgrammed:
                    case TMAStandardRampType.kExtensionStrainRate:
                        variables.Add(VariableConstants.ExtensionalStrain);
                        break;

                    case TMAStandardRampType.kExtensionStressRate:
                        variables.Add(VariableConstants.ExtensionalStress);
                        break;

                    case TMAStandardRampType.kMultiStressAutoMatic_Plus:
                        variables.Add(VariableConstants.Temperature);
                        variables.Add(ThermalVariableConstants.TMACalculatedStorageModulus);
                        variables.Add(ThermalVariableConstants.TMACalculatedLossModulus);
                        variables.Add(ThermalVariableConstants.IdModulatedTanDelta_filt);
                        break;

                    case TMAStandardRampType.kConstantForce:
                        variables.Add(ThermalVariableConstants.IdFepForceRequested_N);
                        variables.Add(ThermalVariableConstants.CalculatedDimensionChange);
                        break;

                    case TMAStandardRampType.kStrainRate:
                    case TMAStandardRampType.kStrainProgrammed:
                        variables.Add(VariableConstants.ExtensionalStrain);
                        variables.Add(VariableConstants.ExtensionalStress);
                        break;

                    case TMAStandardRampType.kTMAHumidity:
                        variables.Add(ThermalVariableConstants.IdDimensionChange_um);
                        variables.Add(ThermalVariableConstants.IdSampleSensirionHumidity_C);
                        break;
                    case TMAStandardRampType.kDerivativeThermomechanicalAnalysisHumidity:
                        // Experiment time is already in the list, so it is added only when
                        // missing.
                        if (!variables.Contains(VariableConstants.ExperimentTimeSeconds))
                            variables.Add(VariableConstants.ExperimentTimeSeconds);
                        // The resulting column order is time, humidity control point, temperature
                        // and dimension change.
                        variables.Add(ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
                        variables.Add(VariableConstants.Temperature);
                        variables.Add(ThermalVariableConstants.IdDimensionChange_um);

                        break;
                    default:
                        // Ramp types not listed get temperature and calculated dimension change
                        // after the time column.
                        variables.Add(VariableConstants.Temperature);
                        variables.Add(ThermalVariableConstants.CalculatedDimensionChange);
                        break;
                }
            }
            else
            {
                // This applies to every procedure that is not kTMA, so the list built above is
                // discarded in favour of the base list.
                useDefaults = false;
            }

            if (!useDefaults)
            {
                return base.GetDefaultSpreadsheetVariables();
            }
            else
            {
                return variables;
            }
        }

        /// <summary>
        /// Starts from the base answer and overrides it in one case: for a creep recovery procedure
        /// with the four-block creep ramp, every variable is reported as standard, whatever the
        /// base says.
        /// </summary>
        public override bool IsStandardVariable(Guid variable)
        {
            var isStandard = base.IsStandardVariable(variable);

            // Reads ProcedureType and RampType directly, without calling
            // CheckProcedureAndRampTypeInitialized, so it relies on them already being set.
            if (ProcedureType == ProcedureType.kTMACreepRecovery &&
                RampType == (int) TMACreepRecoveryRampType.kCreepFourBlock)
            {
                isStandard = true;
            }

            return isStandard;
        }

        /// <summary>
        /// Runs the base initialization first so the base standard set is in place, then appends
        /// the chamber humidity control point so that this variable also counts as standard.
        /// </summary>
        protected override void InitializeStandardVariables()
        {
            base.InitializeStandardVariables();
            StandardVariables.Add(ThermalVariableConstants.IdChamberHumidityControlPoint_RH);
        }
    }
}
