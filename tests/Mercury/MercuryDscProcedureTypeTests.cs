using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDSCCoinCell;
using CalroVex.InstrumentMercuryDSCMultiSample;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSCMultiSample;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Temperature;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Stubs;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.ThermalCommon;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// The procedure types a Mercury DSC is asked for and the procedures its
    /// GetProcedureOfType builds. Mono goes no higher than the instruments: 118's DSCTestService and
    /// 157's auto-calibration pages stop in their base SelfService's constructor (WPF's
    /// Application.Current), and 136's TriosMercuryDSCInstrument in its bootstrapper (see
    /// MercuryRunTests), so each test asks the instrument with the name the program's caller asks with,
    /// and the Trios instrument is one whose constructor has not run, holding the DSC.
    /// </summary>
    public class MercuryDscProcedureTypeTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.69");

        /// <summary>No class builds a cell-constant or heat-flow verification procedure.</summary>
        private static readonly MercuryProcedureType[] Unresolved =
        {
            MercuryProcedureType.StandardVerifyCellConstant, MercuryProcedureType.StandardVerifyHeatFlow, MercuryProcedureType.CalibrationCellConstant,
        };

        private static T Trios<T>(MercuryInstrument dsc) where T : TriosMercuryCommonInstrument
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
            var instrument = (T)FormatterServices.GetUninitializedObject(typeof(T));
            typeof(TriosMercuryCommonInstrument).GetField("_theMercuryInstrument", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(instrument, dsc);
            return instrument;
        }

        private static void WaitFor(Func<bool> condition, string what)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < until, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        /// <summary>Jobs: a new DSC test's procedure, a T-zero auto-calibration's, and a run of the test on the instrument.</summary>
        [Fact]
        public void ADscTestsProceduresAreBuiltByItsInstrumentAndTheTestRunsOnIt()
        {
            using (new MercuryInstrumentStandIn(Address) { MillisecondsPerMinute = 200 })
            {
                var dsc = new DSCInstrument();
                var connect = Task.Run(() => dsc.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                // DscTest's constructor (DSCTestService.CreateTest), and the T-zero auto-calibration
                // page's and calibration service's T-zero test.
                Assert.IsType<DSCStandardCustomProcedure>(dsc.GetProcedureOfType(MercuryProcedureType.StandardCustom, 400f, -90f));
                Assert.IsType<DSCTZeroCalibrationProcedure>(dsc.GetProcedureOfType(MercuryProcedureType.CalibrationTzero, 400f, -90f));

                // Test.ToInstrument: DscTest's set-procedure action, with the test's type and segments.
                var procedure = Assert.IsType<DSCCmdSetProcedureAction>(dsc.GetProcedureOfType(MercuryProcedureType.DSC_SetProcedure, 0f, 0f));
                procedure.TemplateType = MercuryProcedureType.StandardCustom;
                procedure.Add(new MercuryEquilibrateSegment(40f));
                procedure.Add(new MercuryRampSegment(10f, 60f));
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(procedure, null, null).Result);
                WaitFor(() => dsc.Cortex.ProcedureStatus?.ProcedureID == procedure.ProcedureGuid, "the procedure's status");
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking(new List<IMercuryCalibrationBinaryReadableWritable>()).Result);
                WaitFor(() => dsc.Cortex.ProcedureEndStatus == MercuryProcedureEndStatus.Complete, "the end of the run");
                WaitFor(() => dsc.Cortex.CurrentTemperature == 60f, "the ramp's final temperature");
                dsc.Disconnect();
            }
        }

        /// <summary>Job: a DSC procedure with a move-pan step, read back from the instrument as a reconnect reads it, keeps the step's pan type.</summary>
        [Fact]
        public void ADscProcedureReadBackFromTheInstrumentKeepsItsMovePanStepsPanType()
        {
            using (new MercuryInstrumentStandIn(Address))
            {
                var dsc = new DSCInstrument();
                var connect = Task.Run(() => dsc.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                var procedure = Assert.IsType<DSCCmdSetProcedureAction>(dsc.GetProcedureOfType(MercuryProcedureType.DSC_SetProcedure, 0f, 0f));
                procedure.TemplateType = MercuryProcedureType.StandardCustom;
                procedure.Add(new MercuryAutoSamplerMovePanSegment { FromLocation = 3, ToLocation = 0, PanType = MercuryPanTypesEnum.TzeroAlumHermetic });
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(procedure, null, null).Result);

                var readBack = dsc.Cortex.GetInitialProcedure(null);
                dsc.Disconnect();
                Assert.Equal(MercuryPanTypesEnum.TzeroAlumHermetic, Assert.Single(readBack.OfType<MercuryAutoSamplerMovePanSegment>()).PanType);
            }
        }

        /// <summary>Job: every entry of the DSC's, the multi-sample's and the coin cell's test-type lists builds its procedure.</summary>
        [Fact]
        public void EveryTestTypeOfTheDscListsBuildsItsProcedure()
        {
            var lists = new[]
            {
                DscTestTypes.TestTypeStandardList, DscTestTypes.TestTypeCalibrationList, DscTestTypes.TestTypeT1CalibrationList,
                DscTestTypes.TestTypeModulatedList, DscTestTypes.TestTypeMfgList, DscTestTypes.TestTypeNoModes, DscTestTypes.GetAllTypes(),
            };
            var types = lists.SelectMany(list => list).Select(x => x.Key).Distinct().ToList();
            foreach (var instrument in new DSCInstrument[] { new DSCInstrument(), new DSCMultiSampleInstrument(), new DSCCoinCellInstrument() })
            {
                var asked = instrument is DSCCoinCellInstrument ? types.Concat(DscTestTypes.TestTypeStandardCoinCellAdditions.Select(x => x.Key)) : types;
                foreach (var type in asked)
                {
                    if (Unresolved.Contains(type))
                        Assert.Throws<UnknownProcedureTypeException>(() => instrument.GetProcedureOfType(type, 400f, -90f));
                    else
                        Assert.True(instrument.GetProcedureOfType(type, 400f, -90f) != null, instrument.GetType().Name + " " + type);
                }
            }
        }

        /// <summary>A test as the run's start reads it: its type alone.</summary>
        private sealed class TestOfType : RealProxy
        {
            private readonly MercuryProcedureType _type;

            public TestOfType(MercuryProcedureType type) : base(typeof(CalroVex.MercuryCommonTestService.ITest)) { _type = type; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Assert.Equal("get_TestType", call.MethodName);
                return new ReturnMessage(_type, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>Job: the test-list checks of a DSC run's start and of a test sent to a T1 cell.</summary>
        [Fact]
        public void ADscRunStartsAndSendsTestListChecksPass()
        {
            var dsc = new DSCInstrument();
            dsc.Cortex.Model = MercuryInstrumentModels.HeatFluxDsc;
            var instrument = Trios<TriosMercuryDSCInstrument>(dsc);
            // ProcedureStart's DSC checks: the test's type is looked up in the superuser's tests (no
            // T-zero calibration is applied; its type is listed, so no warning is raised).
            instrument.ProcedureStartSpecific(null, (CalroVex.MercuryCommonTestService.ITest)new TestOfType(MercuryProcedureType.StandardCustom).GetTransparentProxy(), false);
            // Test.ToInstrument's calibration check, on a T1 cell.
            ((DSCCortexNode)dsc.Cortex).HeatFlowType = MercuryHeatFlowType.T1;
            Assert.Contains(instrument.GetTestList(MercuryTestMode.CalibrationAndCompensation, ApplicationUserLevel.Advanced), x => x.Key == MercuryProcedureType.CalibrationT1);
        }

        /// <summary>An indium run's measurements at the three sample positions, for both heat-flow types the summaries read.</summary>
        private static Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> Measured(float value) =>
            new[] { MercuryHeatFlowType.HF4Sec, MercuryHeatFlowType.Both }.ToDictionary(heatFlow => heatFlow,
                heatFlow => new[] { SampleLocationEnum.A, SampleLocationEnum.B, SampleLocationEnum.C }.ToDictionary(at => at, at => new FloatPropertyChangeWrapper { Float = value }));

        /// <summary>Job: the multi-sample DSC's cell-constant and temperature analysis makes its two summaries.</summary>
        [Fact]
        public void TheMultiSampleCellConstantAnalysisMakesItsSummaries()
        {
            var instrument = Trios<TriosMercuryDSCMultiSampleInstrument>(new DSCMultiSampleInstrument());
            // The DSC's analysis file: the multi-sample one's reads its source tests' samples as the
            // summaries are set, and they come through the test service.
            var file = new ResultsFileMercuryDscCalAnalysis();
            var bucket = file.ScalarPool.MainBucket;
            ((SuperValue)bucket[ThermalScalarIds.LowerTempLimit]).SetNumericValue(-80.0);
            ((SuperValue)bucket[ThermalScalarIds.UpperTempLimit]).SetNumericValue(400.0);
            ((SuperValue)bucket[ThermalScalarIds.TransducerSerialNumber]).SetValue("X3-0001");
            ((SuperValue)bucket[ThermalScalarIds.TZereoCalId]).SetValue(Guid.NewGuid().ToString());
            file.MetadataEx["InputFilesTestsStream"] = new byte[0];
            file.MetadataEx["TempCalRows"] = new List<MultiTempCalKCellAnalysis>
            {
                new MultiTempCalKCellAnalysis
                {
                    Standard = new MercuryTemperatureKCellStandard { Standard = DefaultStandardsEnum.Indium },
                    ApplyKCell = true, ApplyTempOffset = true,
                    KCellMeasured = Measured(28.0f), OnsetSlope = Measured(1.0f), TempMeasured = Measured(156.9f),
                },
            };

            Assert.True(new MercuryTempMultiCalSetTransformationDsc().SetAnalysisSummarries(file, instrument));
            Assert.IsType<MultiKcellCalData>(file.AnalysisSummaries[0]);
            Assert.IsType<MultiTempCalData>(file.AnalysisSummaries[1]);
        }

        /// <summary>Job: a multi-sample analysis row read back from its file reports an edit of a measured temperature, as its view shows it.</summary>
        [Fact]
        public void AMultiSampleAnalysisRowReadBackReportsAnEditOfItsMeasuredTemperature()
        {
            var row = new MultiTempCalKCellAnalysis
            {
                Standard = new MercuryTemperatureKCellStandard { Standard = DefaultStandardsEnum.Indium },
                KCellMeasured = Measured(28.0f), OnsetSlope = Measured(1.0f), TempMeasured = Measured(156.9f),
            };
            var stream = new System.IO.MemoryStream();
            using (var writer = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(new System.IO.BinaryWriter(stream), true))
                row.Write(writer, null);
            stream.Position = 0;
            var back = new MultiTempCalKCellAnalysis();
            Assert.True(back.Read(new System.IO.BinaryReader(stream), new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog(), null));

            var changed = new List<string>();
            back.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            back.TempMeasured.First().Value[SampleLocationEnum.A].Float = 157.2f;
            Assert.Contains("TempMeasured", changed);
        }

        /// <summary>Job: the multi-sample DSC's summary of the temperature calibration it holds gives each position's temperature back.</summary>
        [Fact]
        public void TheMultiSampleTemperatureCalibrationOnTheInstrumentIsSummarised()
        {
            var dsc = new DSCMultiSampleInstrument();
            var instrument = Trios<TriosMercuryDSCMultiSampleInstrument>(dsc);
            // The instrument's temperature standards, as read from its standards file.
            typeof(TriosMercuryDSCInstrument).GetField("_temperatureStandardList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(instrument, new List<MercuryTemperatureKCellStandard> { new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Indium, "Indium", 156.598f, 28.71f) });
            // An indium calibration as its summary stores it: A averaged 100.4 and B 100.0, so T0 is
            // 100.2 and each position holds T0 less its average.
            dsc.Cortex.Calibrations[CalibrationTypes.Temperature] = new DSCCmdGetMultiTemperatureCalibrationResponse
            {
                T0TemperatureTable = { new DSCTemperatureOffsetTable { Correct = 156.598f, Measured = 100.2f } },
                SampleATemperatureTable = { new DSCTemperatureOffsetTable { Correct = 156.598f, Measured = -0.2f } },
                SampleBTemperatureTable = { new DSCTemperatureOffsetTable { Correct = 156.598f, Measured = 0.2f } },
            };

            // The instrument's summary of the calibration it holds (its Calibration pane's).
            var summary = Assert.IsType<MultiTempCalData>(instrument.CreateCalSummaryFromInstrument(CalibrationTypes.Temperature));
            var measured = Assert.Single(summary.TemperatureKCellInputAnalysis).TempMeasured[dsc.DscCortex.HeatFlowType];
            Assert.Equal(100.4, measured[SampleLocationEnum.SampleA].Float, 3);
            Assert.Equal(100.0, measured[SampleLocationEnum.SampleB].Float, 3);
        }
    }
}
