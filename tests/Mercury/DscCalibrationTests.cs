using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading.Tasks;
using CalroVex.Common.PrismUtility;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero;
using CalroVex.InstrumentTriosMercuryDSCMultiSample;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.T1;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using Trios;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// A Mercury DSC's calibrations, from the calibration analysis to the instrument: the
    /// analysis's summary made by 136's TriosMercuryDSCInstrument (CreateSpecificCalSummary, as the
    /// transformation asks it), set on the instrument stand-in by the cortex node (the call
    /// TriosMercuryCommonInstrument.ApplyCalibration sends each summary with), and the result tabs' view
    /// models finding their summary. Mono goes no higher: the instrument's constructor stops at its WPF
    /// bootstrapper (see MercuryRunTests), so the instrument here is one whose constructor has not run,
    /// holding the connected DSC; and ApplyCalibration itself reads the services of that bootstrapper (the
    /// user level, the calibration service), as does a heat-capacity analysis's summary, which reads its
    /// source tests (its standard) through the test service.
    /// </summary>
    [Collection("MainApp")]
    public class DscCalibrationTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.63");

        private static DSCInstrument Connect()
        {
            var dsc = new DSCInstrument();
            var connect = Task.Run(() => dsc.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
            Assert.True(connect.Wait(30000), "the connect did not finish");
            Assert.Equal(InstrumentConnectResult.Ok, connect.Result);
            return dsc;
        }

        private static TriosMercuryDSCInstrument Instrument(DSCInstrument dsc)
        {
            // Its class constructor, run before the program's first instrument, loads the thermal
            // variables and scalars and registers the DSC's transformations.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TriosMercuryDSCInstrument).TypeHandle);
            var instrument = (TriosMercuryDSCInstrument)FormatterServices.GetUninitializedObject(typeof(TriosMercuryDSCInstrument));
            typeof(TriosMercuryCommonInstrument).GetField("_theMercuryInstrument", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(instrument, dsc);
            return instrument;
        }

        /// <summary>A calibration analysis file with the scalars its transformation sets and one zone of the given columns.</summary>
        private static ResultsFileMercuryDscCalAnalysis Analysis(Dictionary<Guid, double> scalars, params Guid[] columns)
        {
            var file = new ResultsFileMercuryDscCalAnalysis();
            var bucket = file.ScalarPool.MainBucket;
            ((SuperValue)bucket[ThermalScalarIds.LowerTempLimit]).SetNumericValue(-80.0);
            ((SuperValue)bucket[ThermalScalarIds.UpperTempLimit]).SetNumericValue(400.0);
            ((SuperValue)bucket[ThermalScalarIds.TransducerSerialNumber]).SetValue("Q2000-0001");
            ((SuperValue)bucket[ThermalScalarIds.ExperimentId]).SetValue(Guid.NewGuid().ToString());
            foreach (var scalar in scalars)
                ((SuperValue)bucket[scalar.Key]).SetNumericValue(scalar.Value);
            // The analysis's input tests, as the transformation streams them (none here).
            file.MetadataEx["InputFilesTestsStream"] = new byte[0];
            var matrix = file.AddZone().Matrix;
            foreach (var column in columns)
                matrix.AddVariable(column);
            matrix.AddPoint(2);
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < columns.Length; j++)
                    matrix.SetValue(j, i, j == 0 ? 100.0 + 200 * i : 0.5 + j + i);
            return file;
        }

        /// <summary>A user at Application level, for whom the calibration log leaves out the electrical calibrations.</summary>
        private sealed class ApplicationHost : JobsHost, IMainApp
        {
            public new UserLevels UserLevel => UserLevels.Application;
        }

        /// <summary>
        /// Job: a multi-sample DSC file's calibration log, as an Application-level user exports it, opens the
        /// Calibrations collection it closes. Mono goes no higher than the log: the file's list of parameters
        /// first makes its print helper, which reads the units service of the document's Trios instrument.
        /// </summary>
        [Fact]
        public void AMultiSampleDscCalibrationLogOpensTheCalibrationsItClosesForAnApplicationUser()
        {
            using (new ApplicationHost())
            {
                var file = new ResultsFileMercuryDscMultiSample { ProcedurePreamble = new MercuryProcedurePreamble { Test = MercuryRunFileTests.Service.Of<ITest>() } };
                var log = file.GetCalibrationLog(new List<MercuryGetRecord>(), CalroVex.Common.RenmeDor.ParameterInformationExportMode.Metadata);
                Assert.Equal(new[] { ParameterInformationType.CollectionStart, ParameterInformationType.CollectionEnd },
                    log.Select(x => x.Type).Where(x => x == ParameterInformationType.CollectionStart || x == ParameterInformationType.CollectionEnd).ToArray());
            }
        }

        /// <summary>A DSC test standing aside: its procedure keeps the signals set on it, and its clone has them.</summary>
        private static IDscTest StandInTest(KeyValuePair<int, string>[] signals)
        {
            var procedure = MercuryRunFileTests.Service.Of<IProcedure>(new Dictionary<string, Func<object[], object>>
                { ["get_Signals"] = _ => signals, ["set_Signals"] = call => { signals = (KeyValuePair<int, string>[])call[0]; return null; } });
            return MercuryRunFileTests.Service.Of<IDscTest>(new Dictionary<string, Func<object[], object>>
                { ["get_Procedure"] = _ => procedure, ["set_Procedure"] = call => { procedure = (IProcedure)call[0]; return null; }, ["Clone"] = _ => StandInTest(procedure.Signals) });
        }

        /// <summary>
        /// Job: a T1 calibration with its verification, gathered to run, keeps the verification's own signals.
        /// The DSC's calibration service (032, internal) is one whose constructor has not run (it resolves the
        /// application service from the container the bootstrapper fills); its tests stand aside, as a DSC
        /// test's copy calls a Dispatcher.Invoke that Mono's WPF assembly lacks.
        /// </summary>
        [Fact]
        public void AGatheredT1VerificationKeepsItsOwnSignals()
        {
            var instrumentSignals = new[] { new KeyValuePair<int, string>(2, "T1") };
            var verifySignals = new[] { new KeyValuePair<int, string>(1, "verify") };
            var service = (ICalibrationService)FormatterServices.GetUninitializedObject(typeof(CalroVex.MercuryDSCCalibrationService.IDscCalibrationService).Assembly
                .GetType("CalroVex.MercuryDSCCalibrationService.DscCalibrationService"));
            MercuryViewModelTests.Set(service, "_testService", MercuryRunFileTests.Service.Of<ITestService>(new Dictionary<string, Func<object[], object>>
                { ["CreateTest"] = _ => StandInTest(instrumentSignals), ["DeepCloneTests"] = call => call[0] }));
            typeof(CalibrationService).GetField("_instrument", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(service, new DSCInstrument());
            MercuryViewModelTests.Set(service, "ApplicationService", MercuryRunFileTests.Service.Of<IApplicationService>());
            MercuryViewModelTests.Set(service, "_t1CalibrationTest", new List<ITest> { StandInTest(instrumentSignals), StandInTest(verifySignals) });
            MercuryViewModelTests.Set(service, "_t1Checked", true);
            Assert.Equal(verifySignals, service.GatherTests()[1].Procedure.Signals);
        }

        /// <summary>Job: a T-zero calibration analysed, its summary made and applied.</summary>
        [Fact]
        public void ATZeroAnalysisGetsItsSummaryAndIsSetOnTheInstrument()
        {
            using (var standIn = new MercuryInstrumentStandIn(Address))
            {
                var dsc = Connect();
                var instrument = Instrument(dsc);
                var file = Analysis(new Dictionary<Guid, double>
                    {
                        [ThermalScalarIds.DeltaTCalSlope] = 2e-6, [ThermalScalarIds.DeltaTCalOffset] = 3e-6,
                        [ThermalScalarIds.DeltaTZeroCalSlope] = 4e-6, [ThermalScalarIds.DeltaTZeroCalOffset] = 5e-6,
                    },
                    VariableConstants.Temperature, ThermalVariableConstants.CoefficientRr, ThermalVariableConstants.CoefficientRs,
                    ThermalVariableConstants.CoefficientCr, ThermalVariableConstants.CoefficientCs);

                // The T-zero transformation asks the instrument for the summary of its analysis.
                Assert.True(new MercuryTZeroTransformation().SetAnalysisSummarries(file, instrument));
                var summary = Assert.IsType<DscCalData>(Assert.Single(file.AnalysisSummaries));
                var tzero = Assert.IsType<DSCCmdGetTZeroCalibrationResponse>(summary.InstrumentResponse);
                Assert.Equal(4f, tzero.DeltaT0uVSlope, 3);
                Assert.Equal(new[] { 100f, 300f }, tzero.TZeroCoefficientsTable.Select(x => x.Temp));
                Assert.Equal(Guid.Parse(file.Metadata["procedureGUID"]), tzero.GUID);

                // Applied: the cortex sends it with its set command, and the stand-in holds it.
                Assert.True(dsc.Cortex.SetCalibration(summary.InstrumentResponse));
                Assert.Same(tzero, dsc.Cortex.Calibrations[CalibrationTypes.Tzero]);
                var held = Assert.IsType<DSCCmdGetTZeroCalibrationResponse>(Assert.Single(standIn.Calibrations));
                Assert.Equal(tzero.GUID, held.GUID);
                Assert.Equal(tzero.DeltaT0uVSlope, held.DeltaT0uVSlope);
                dsc.Disconnect();
            }
        }

        /// <summary>Job: a direct heat-capacity calibration applied, and the instrument's summary of it.</summary>
        [Fact]
        public void ADirectHeatCapacityCalibrationIsSetOnTheInstrumentAndSummarised()
        {
            using (var standIn = new MercuryInstrumentStandIn(Address))
            {
                var dsc = Connect();
                // The direct-Cp table a heat-capacity analysis's summary makes (CpCalData).
                var cp = new DSCCmdGetHeatCapacityCalibrationResponse
                {
                    HeatCapacityTable = new List<HeatCapacityValues> { new HeatCapacityValues(50f, 1.02f), new HeatCapacityValues(150f, 1.05f) },
                    HeatCapacityTableRows = 2,
                    GUID = Guid.NewGuid(),
                };
                Assert.True(dsc.Cortex.SetCalibration(cp));
                var held = Assert.IsType<DSCCmdGetHeatCapacityCalibrationResponse>(Assert.Single(standIn.Calibrations));
                Assert.Equal(cp.GUID, held.GUID);
                Assert.Equal(new[] { 1.02f, 1.05f }, held.HeatCapacityTable.Select(x => x.Cp));

                // The instrument's summary of the calibration it holds (its Calibration pane's).
                var summary = Assert.IsType<CpCalData>(Instrument(dsc).CreateCalSummaryFromInstrument(CalibrationTypes.DirectCp));
                Assert.Same(cp, summary.InstrumentResponse);
                dsc.Disconnect();
            }
        }

        /// <summary>Job: the T1 and heat-capacity result tabs find the summary of their analysis.</summary>
        [Fact]
        public void TheT1AndHeatCapacityResultTabsFindTheirSummaries()
        {
            using (var host = new JobsHost())
            {
                var dsc = new DSCInstrument();
                var instrument = Instrument(dsc);
                var t1File = Analysis(new Dictionary<Guid, double>
                    {
                        [ThermalScalarIds.DeltaTCalSlope] = 0.25, [ThermalScalarIds.DeltaTCalOffset] = 0.5, [ThermalScalarIds.DeltaTCalOffsetC] = 40,
                    },
                    ThermalVariableConstants.SampleTCUnc, ThermalVariableConstants.DeltaTUncUVFilt);
                // The T1 transformation asks the instrument for the summary of its analysis.
                Assert.True(new MercuryT1Transformation().SetAnalysisSummarries(t1File, instrument));
                var t1 = new T1CalViewModel(new ResultsDoc(t1File, null));
                Assert.Same(Assert.Single(t1File.AnalysisSummaries), t1.T1Summary);
                Assert.Equal(0.25f, Assert.IsType<DSCCmdGetT1CalibrationResponse>(t1.T1Summary.InstrumentResponse).Slope);

                var cpFile = Analysis(new Dictionary<Guid, double>());
                cpFile.AnalysisSummaries = new List<ICalibrationSummaryBase>
                {
                    new CpCalData(dsc, new DSCCmdGetHeatCapacityCalibrationResponse { HeatCapacityTable = new List<HeatCapacityValues>() }),
                };
                var cp = new HeatCpCalViewModel(new ResultsDoc(cpFile, null));
                Assert.Same(cpFile.AnalysisSummaries[0], cp.HeatCpSummary);
            }
        }

        /// <summary>Job: a copied temperature calibration (as a copied analysis file or a test's applied calibrations keep it) averages its rows' onset slopes as the original does.</summary>
        [Fact]
        public void ACopiedTemperatureCalibrationAveragesItsOnsetSlopes()
        {
            var heatFlow = MercuryHeatFlowType.HeatFlowT4P;
            var temperature = new TempCalData
            {
                InstrumentResponse = new DSCCmdGetTemperatureCalibrationResponse(),
                TemperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>>
                {
                    [DefaultStandardsEnum.Indium] = new List<CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis>
                    {
                        new CalroVex.Mercury.General.CalibrationSummary.TempCalKCellAnalysis
                        {
                            Standard = new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, "Indium", 156.6f, 28.71f),
                            TempMeasured = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper> { [heatFlow] = new FloatPropertyChangeWrapper { Float = 157f } },
                            OnsetSlope = new Dictionary<MercuryHeatFlowType, FloatPropertyChangeWrapper> { [heatFlow] = new FloatPropertyChangeWrapper { Float = 2f } },
                            ApplyTempOffset = true,
                        },
                    },
                },
            };
            var averaged = ((TempCalData)temperature.Clone()).FillResponseWithAverageApplied(heatFlow);
            Assert.Equal(2f, Assert.Single(averaged).OnsetSlope[heatFlow].Float);
        }

        /// <summary>Job: each multi-T-zero calibration read from the instrument goes into a clone of its definition's response (as CommandDefinitions.GetResponse makes it) and keeps its own delta-T coefficients.</summary>
        [Fact]
        public void EachMultiTZeroCalibrationReadKeepsItsOwnDeltaT()
        {
            var definition = new DSCCmdGetMultiTZeroResponse();
            DSCCmdGetMultiTZeroResponse Read(float slope)
            {
                var reply = new System.IO.MemoryStream();
                var writer = new System.IO.BinaryWriter(reply);
                writer.Write(Guid.NewGuid().ToByteArray());
                writer.Write(DateTime.Now.ToBinary());
                for (int i = 0; i < 7; i++)
                {
                    writer.Write(25f);
                    writer.Write(0f);
                    writer.Write(slope);
                }
                writer.Write(0u);
                var response = (DSCCmdGetMultiTZeroResponse)definition.Clone();
                Assert.True(InstrumentItemBase.FromBinary(response, new List<byte>(reply.ToArray()), 10, out _));
                return response;
            }

            var first = Read(2f);
            var second = Read(3f);
            Assert.Equal(2f, first.DeltaTuVA.Slope);
            Assert.Equal(3f, second.DeltaT0uVC.Slope);
        }

        /// <summary>Job: the Calibration data tab offers a stored cell constant, recorded against both the T-zero and the T1 calibration the DSC holds, once.</summary>
        [Fact]
        public void TheCalibrationDataTabOffersAStoredCellConstantOnce()
        {
            using (new MercuryInstrumentStandIn(Address))
            {
                var dsc = Connect();
                var tzero = new DSCCmdGetTZeroCalibrationResponse { GUID = Guid.NewGuid() };
                var t1 = new DSCCmdGetT1CalibrationResponse { GUID = Guid.NewGuid() };
                Assert.True(dsc.Cortex.SetCalibration(tzero));
                Assert.True(dsc.Cortex.SetCalibration(t1));
                var kcell = new DscCalData(dsc, new DSCCmdGetCellConstantCalibrationResponse { GUID = Guid.NewGuid() })
                {
                    Dependencies = new Dictionary<CalibrationTypes, Guid> { [CalibrationTypes.Tzero] = tzero.GUID, [CalibrationTypes.T1] = t1.GUID },
                };
                var stored = new List<ICalibrationSummaryBase> { new DscCalData(dsc, tzero), new DscCalData(dsc, t1), kcell };

                // The tab (157) whose constructor has not run (its base reads WPF's Application.Current), holding the
                // calibration service and instrument it resolves; its lists are built as a change of the stored calibrations builds them.
                var tab = (DscCalibrationDataTabViewModel)FormatterServices.GetUninitializedObject(typeof(DscCalibrationDataTabViewModel));
                typeof(ViewModel<ICalibrationService>).GetField("_model", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tab,
                    MercuryRunFileTests.Service.Of<ICalibrationService>(new Dictionary<string, Func<object[], object>> { ["get_AllCalibrations"] = _ => stored, ["get_Instrument"] = _ => dsc }));
                tab.InstrumentService = dsc;
                typeof(BaseCalibrationDataTabViewModel).GetMethod("CalibrationServiceOnPropertyChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(tab, new object[] { null, new PropertyChangedEventArgs(nameof(ICalibrationService.AllCalibrations)) });
                Assert.Same(kcell, Assert.Single(tab.AvailableKCellData));
                dsc.Disconnect();
            }
        }
    }
}
