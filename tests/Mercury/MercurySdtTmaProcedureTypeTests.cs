using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercurySdt.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTma.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTmaRH;
using CalroVex.InstrumentMercuryTmaRH.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentTriosMercurySDT;
using CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.TmaTestService;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// The SDT, TMA and TMA-RH build the procedure each test asks for: a new test made with its
    /// instrument, every entry of the instruments' test-type lists, and the SDT heat-flow calibration
    /// analysis's summaries.
    /// </summary>
    public class MercurySdtTmaProcedureTypeTests
    {
        /// <summary>
        /// A new SdtTest and TmaTest ask their instrument for StandardCustom. Mono goes no higher than that
        /// call: Test's constructor reads the test, units and application services, each of which stops in
        /// the constructor of its base SelfService, at WPF's Application.Current (see MercuryRunTests).
        /// </summary>
        [Fact]
        public void TheProcedureANewSdtAndTmaTestAskForIsTheirInstrumentsCustomOne()
        {
            Assert.IsType<SdtStandardCustomProcedure>(new SDTInstrument().GetProcedureOfType(MercuryProcedureType.StandardCustom, 300f, 0f));
            Assert.IsType<TmaStandardCustomProcedure>(new MercuryTmaInstrument().GetProcedureOfType(MercuryProcedureType.StandardCustom, 300f, 0f));
        }

        [Fact]
        public void EveryEntryOfTheSdtTmaAndTmaRhTestTypeListsBuildsAProcedure()
        {
            var lists = new (MercuryInstrument, System.Collections.Generic.IEnumerable<MercuryProcedureType>)[]
            {
                (new SDTInstrument(), SdtTestTypes.GetAllTypes().Select(x => x.Key)),
                (new MercuryTmaInstrument(), TmaTestTypes.GetAllTypes().Select(x => x.Key)),
                (new MercuryTmaRHInstrument(), TmaRHTestTypes.GetAllTypes().Select(x => x.Key)),
            };
            // Unresolved (no procedure class in the switch): the TMA's motor cycle and static drift.
            var unresolved = new[] { MercuryProcedureType.MfgMotorCycle, MercuryProcedureType.StaticDrift, MercuryProcedureType.TmaMfgMotorCycle, MercuryProcedureType.TmaStaticDrift };
            foreach (var (instrument, types) in lists)
            {
                foreach (var type in types.Except(unresolved))
                {
                    Assert.NotNull(instrument.GetProcedureOfType(type, 300f, 0f));
                }
            }
            Assert.IsType<TmaRHForceRampProcedure>(new MercuryTmaRHInstrument().GetProcedureOfType(MercuryProcedureType.ForceRamp, 300f, 0f));
        }

        /// <summary>Job: a TMA test's modulated-force segment deleted while its stress ramp stays leaves the ramp's signals recorded.</summary>
        [Fact]
        public void DeletingATmaModulatedForceSegmentKeepsTheSignalsItsRampRecords()
        {
            var units = MercuryRunFileTests.Service.Of<IUnitsService>();
            var tma = new MercuryTmaInstrument();
            var test = new TmaTest(MercuryRunFileTests.Service.Of<ITestService>(), System.Windows.Threading.Dispatcher.CurrentDispatcher, units, tma,
                MercuryRunFileTests.Service.Of<IApplicationService>());
            var procedure = (TmaProcedure)test.Procedure;
            procedure.Segments.Add(new RampStressSegment(units, tma));
            var modulated = new ModulateForceSegment(units, tma);
            procedure.Segments.Add(modulated);
            var ramp = procedure.Signals.Where(x => x.Key == 47 || x.Key == 48).ToArray();
            Assert.Equal(2, ramp.Length);

            // Selected and deleted as the procedure editor's Delete does.
            modulated.IsSelected = true;
            procedure.DeleteSegmentsCommand.Execute(null);
            Assert.DoesNotContain(modulated, procedure.Segments);
            Assert.Equal(ramp, procedure.Signals.Where(x => x.Key == 47 || x.Key == 48));
        }

        /// <summary>
        /// The analysis file holds the three zones the transformation's Transform builds; the Trios SDT is
        /// one whose constructor has not run (it stops under Mono at its WPF bootstrapper), holding an SDT.
        /// </summary>
        [Fact]
        public void TheSdtHeatFlowCalibrationAnalysisMakesItsSummaries()
        {
            // Its class constructor, run before the program's first instrument, loads the thermal variables and scalars.
            RuntimeHelpers.RunClassConstructor(typeof(TriosMercurySdtInstrument).TypeHandle);
            var analysis = new ResultsFileMercurySdtCalAnalysis();
            var zones = new[]
            {
                (AnalysisRampType.HeatFlowCalibrationRamp, new[] { SDTHeatFlowAnalysisVariables.TemperatureVariable, SDTHeatFlowAnalysisVariables.Ecurve, SDTHeatFlowAnalysisVariables.DeltaTVariable }),
                (AnalysisRampType.DualWeightCalibration, new[] { SDTDualWeightAnalysisVariables.Temperature, SDTDualWeightAnalysisVariables.WeightA, SDTDualWeightAnalysisVariables.WeightB }),
                (AnalysisRampType.DualDeltaTCalibration, new[] { SDTDualDeltaTAnalysisVariables.Temperature, SDTDualDeltaTAnalysisVariables.DeltaTA, SDTDualDeltaTAnalysisVariables.DeltaTB }),
            };
            foreach (var (rampType, columns) in zones)
            {
                var zone = analysis.AddZone(ProcedureType.TWareCalibration, false, false, false, false);
                zone.RampType = (int)rampType;
                foreach (var column in columns)
                    zone.Matrix.AddVariable(column);
                zone.Matrix.AddPoint(1);
                for (int j = 0; j < columns.Length; j++)
                    zone.Matrix.SetValue(j, 0, 100.0 + j);
            }
            var instrument = (TriosMercurySdtInstrument)FormatterServices.GetUninitializedObject(typeof(TriosMercurySdtInstrument));
            typeof(TriosMercuryCommonInstrument).GetField("_theMercuryInstrument", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(instrument, new SDTInstrument());
            var scalars = analysis.ScalarPool.MainBucket;
            ((SuperValue)scalars[ThermalScalarIds.ThermocoupleType_int]).SetNumericValue(1);
            ((SuperValue)scalars[ThermalScalarIds.LowerTempLimit]).SetNumericValue(100);
            ((SuperValue)scalars[ThermalScalarIds.UpperTempLimit]).SetNumericValue(1000);
            ((SuperValue)scalars[ThermalScalarIds.TransducerSerialNumber]).SetValue("SDT-0001");
            analysis.MetadataEx["InputFilesTestsStream"] = new byte[0];

            Assert.True(new SdtMercuryHeatFlowCalTransformation().SetAnalysisSummarries(analysis, instrument));
            Assert.Equal(new[] { CalibrationTypes.HeatFlow, CalibrationTypes.DualWeight, CalibrationTypes.DualDeltaT },
                analysis.AnalysisSummaries.Select(x => x.InstrumentResponse.CalibrationType).ToArray());
        }
    }
}
