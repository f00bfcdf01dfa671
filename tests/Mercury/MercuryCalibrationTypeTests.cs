using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Threading;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.InstrumentJalraRix;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses;
using CalroVex.InstrumentTriosMercuryDSCCoinCell;
using CalroVex.InstrumentTriosMercuryDSCCoinCell.CalibrationTransforms;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryTGATestService;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// Mercury calibrations reading their test's type: the DSC's T-zero auto-calibration,
    /// the JalraRix's own Curie calibration procedure, the coin cell's K-cell analysis (and its file's
    /// instrument type), and a TGA magnet calibration test (208's TgaTest, its instrument
    /// connected to the stand-in). The services a test is made with stand aside here,
    /// every call answering a default (see MercuryTgaSaProcedureTypeTests).
    /// </summary>
    [Collection("MainApp")]
    public class MercuryCalibrationTypeTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.73");

        private sealed class Answering : RealProxy
        {
            private readonly Func<IMethodCallMessage, object> _answer;

            private Answering(Type type, Func<IMethodCallMessage, object> answer) : base(type) { _answer = answer; }

            public static T Of<T>(Func<IMethodCallMessage, object> answer = null) => (T)new Answering(typeof(T), answer ?? (_ => null)).GetTransparentProxy();

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object value = _answer(call) ?? (type == typeof(void) ? null
                    : type == typeof(string) ? ""
                    : type.IsValueType ? Activator.CreateInstance(type)
                    : type.IsInterface ? new Answering(type, _ => null).GetTransparentProxy()
                    : type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null);
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>An operator, for whom the T-zero auto-calibration decides when to analyse.</summary>
        private sealed class OperatorHost : JobsHost, IMainApp
        {
            public new UserLevels UserLevel => UserLevels.Operator;
        }

        /// <summary>Job: a T-zero auto-calibration analyses its runs before another test, but not before its verification run.</summary>
        [Fact]
        public void ATZeroAutoCalibrationWaitsForItsVerificationRun()
        {
            using (new OperatorHost())
            {
                // The verification's type is the one 157's TzeroAutoCalViewModel gives it.
                var next = MercuryProcedureType.DSC_Standard_TzeroSampleVerification;
                var execution = Answering.Of<IExecutionService>(call => call.MethodName == "PeekTest"
                    ? Answering.Of<ITest>(test => test.MethodName == "get_TestType" ? (object)next : null) : null);
                var autoCal = new TZeroAutoCal(new DSCInstrument(), execution, Guid.NewGuid());
                autoCal.ResultsFiles.Add(new ResultsFileMercuryDscCalAnalysis());
                Assert.False(autoCal.IsReadyToAnalyze);
                next = MercuryProcedureType.CalibrationTzero;
                Assert.True(autoCal.IsReadyToAnalyze);
            }
        }

        /// <summary>Job: the JalraRix's Curie calibration: its gas lines, its equilibrate, and the gas line its auto-calibration page (052) finds.</summary>
        [Fact]
        public void TheJalraRixCurieCalibrationHasItsGasLinesAndEquilibrate()
        {
            var jalraRix = new JalraRixInstrument();
            var curie = jalraRix.GetProcedureOfType(MercuryProcedureType.CalibrationCurie, 600f, 0f);
            Assert.Equal(new[] { typeof(MercuryDataOnOffSegment), typeof(JalraRixGasLineSegment750), typeof(JalraRixGasLineSegment),
                typeof(JalraRixEquilibrateTPSegment750), typeof(MercuryDataOnOffSegment), typeof(MercuryRampSegment) }, curie.Select(x => x.GetType()));
            var gasLine = TestService.GetUiSegmentFromInstrument(curie[1], Answering.Of<IUnitsService>(), jalraRix);
            Assert.IsType<GasLineSegment750>(gasLine);
            Assert.Equal(SegmentType.GasLine750_Blend, gasLine.Type);
        }

        /// <summary>Job: a coin-cell isothermal K-cell run's file, as the coin-cell results file makes it, is accepted by the coin-cell K-cell analysis.</summary>
        [Fact]
        public void ACoinCellKCellFileIsAcceptedByItsAnalysis()
        {
            var file = new ResultsFileMercuryDscCoinCell { ProcedurePreamble = new CoinCellMercuryProcedurePreamble { Test_TestType = MercuryProcedureType.CalibrationIsothermalKCell } };
            var matrix = file.AddZone().Matrix;
            matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
            matrix.AddPoint(10);
            Assert.True(new MercuryIsothermalKCellCalTransformationCoinCell().CanTransform(new List<IResultsFile> { file }));
        }

        /// <summary>Job: an open TGA magnet calibration test gets its magnet segment when its TGA's furnace becomes the Curie furnace.</summary>
        [Fact]
        public void ATgaMagnetCalibrationTestInsertsItsMagnetSegment()
        {
            using (new JobsHost())
            using (new MercuryInstrumentStandIn(Address, "TGA"))
            {
                var tga = new TGAInstrument();
                var connect = Task.Run(() => tga.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);
                // The furnace the PCU node reads (the stand-in's answers none, so the node keeps the Curie furnace) is a standard one.
                PropertyInfo furnace = typeof(TGAPCUNode).GetProperty(nameof(TGAPCUNode.FurnaceType));
                furnace.SetValue(tga.PCU, TgaFurnaceTypes.STDFurnace);
                var test = new TgaTest(Answering.Of<ITestService>(), Dispatcher.CurrentDispatcher, Answering.Of<IUnitsService>(), tga,
                    Answering.Of<IApplicationService>(), MercuryTestStatus.Locked);
                // Chosen from the TGA's manufacturing test types (180's TgaTestTypes); no standard yet.
                test.TestType = MercuryProcedureType.CalibrationMagnet;
                Assert.DoesNotContain(test.Procedure.Segments, x => x is ElectroMagnetSegment);

                // The PCU node's furnace becomes the Curie furnace, and the TGA tells its tests of its magnet.
                furnace.SetValue(tga.PCU, TgaFurnaceTypes.Curie);
                Assert.IsType<ElectroMagnetSegment>(test.Procedure.Segments[1]);
                tga.Disconnect();
            }
        }
    }
}
