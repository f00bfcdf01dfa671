/*
 * Builds the first results zone of a DSC and a TGA run by calling the Trios instrument's private
 * InitializeZone through reflection, then checks the procedure type and ramp type of the zone.
 * Trios makes the instrument object without running its constructor and plants the Mercury
 * instrument in its private field. FirstZone sets the procedure's calibration flag and template
 * type before that call. For the TGA, TgaFirstZone swaps the static bootstrapper for a RunHost
 * whose test reports the given standard, and puts the previous bootstrapper back afterwards.
 * Answering is the proxy behind both the execution service and the test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Windows;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// The first data zone of a Mercury run: 101's AddZone asks the Trios instrument's
    /// InitializeZone for it, with the run procedure Test.ToInstrument built (the test class's
    /// set-procedure action, flagged a calibration when the instrument's calibration list holds the
    /// test's type, and the test's type as its TemplateType). The Trios instruments are ones whose
    /// constructor has not run (see MercuryDscProcedureTypeTests); the TGA's reads the run's test from
    /// the execution service, which a bootstrapper of the test's own hands out here.
    /// </summary>
    [Collection("MainApp")]
    public class MercuryRunZoneTests
    {
        private static T Trios<T>(MercuryInstrument instrument) where T : TriosMercuryCommonInstrument
        {
            // GetUninitializedObject sets no field, so only the field planted below holds a value;
            // SuppressFinalize keeps the runtime from finalizing this half-built object.
            var trios = (T)FormatterServices.GetUninitializedObject(typeof(T));
            GC.SuppressFinalize(trios);
            // The field is private to the base class, so it is looked up on that type; GetField on
            // the derived T would not return it.
            typeof(TriosMercuryCommonInstrument).GetField("_theMercuryInstrument", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trios, instrument);
            return trios;
        }

        private static IResultsZone FirstZone(TriosMercuryCommonInstrument trios, IMercuryProcedure procedure, MercuryProcedureType testType, IResultsFile file)
        {
            // The flag is true only when the Advanced-level calibration and compensation list has
            // testType as a key.
            procedure.IsCalibration = trios.GetTestList(MercuryTestMode.CalibrationAndCompensation, ApplicationUserLevel.Advanced).Any(x => x.Key == testType);
            procedure.TemplateType = testType;
            // Unwrapping the TargetInvocationException lets a failure inside InitializeZone
            // surface as its own exception type.
            try { return (IResultsZone)trios.GetType().GetMethod("InitializeZone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(trios, new object[] { procedure, file }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        private sealed class Answering : RealProxy
        {
            private readonly Func<string, object> _answer;

            private Answering(Type type, Func<string, object> answer) : base(type) { _answer = answer; }

            public static T Of<T>(Func<string, object> answer) => (T)new Answering(typeof(T), answer).GetTransparentProxy();

            /// <summary>
            /// Every call, property reads included, is answered by the function from the member
            /// name alone; arguments are ignored.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Property reads arrive as accessor names such as get_Standard; the answer goes
                // back as the return value, with no out arguments.
                return new ReturnMessage(_answer(call.MethodName), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The program's bootstrapper as the Trios instruments read it: its execution service, running the test.</summary>
        private sealed class RunHost : CalroVex.AppCommonBootstrapper.Bootstrapper
        {
            /// <summary>
            /// Only CurrentTest returns the test; every other execution-service member returns
            /// null.
            /// </summary>
            public RunHost(ITest test) { _theExecutionService = Answering.Of<IExecutionService>(name => name == "get_CurrentTest" ? test : null); }

            protected override DependencyObject CreateShell() => null;
        }

        private static IResultsZone TgaFirstZone(MercuryProcedureType testType, MercuryStandard standard)
        {
            // The bootstrapper is a process-wide static, so the previous one is saved here and
            // restored in the finally, even when building the zone throws.
            var field = typeof(BootstrapperSingleton).GetField("_theBootstrapper", BindingFlags.NonPublic | BindingFlags.Static);
            var before = field.GetValue(null);
            // The test answers Standard with the given standard and returns null for everything
            // else, so the custom run sees no standard.
            field.SetValue(null, new RunHost(Answering.Of<ITest>(name => name == "get_Standard" ? standard : null)));
            try { return FirstZone(Trios<TriosMercuryTgaInstrument>(new TGAInstrument()), new TGACmdSetProcedureAction(), testType, new ResultsFileMercuryTGA()); }
            finally { field.SetValue(null, before); }
        }

        [Fact]
        public void ADscCustomTestAndTzeroCalibrationMakeTheirFirstZones()
        {
            var dsc = new DSCInstrument();
            var trios = Trios<TriosMercuryDSCInstrument>(dsc);
            var custom = FirstZone(trios, dsc.GetProcedureOfType(MercuryProcedureType.DSC_SetProcedure, 0f, 0f), MercuryProcedureType.StandardCustom, new ResultsFileMercuryDSC());
            Assert.Equal(ProcedureType.DEFAULT_WITHOUT_MODIFIED_INDEX, custom.ProcedureType);
            Assert.Equal(100, custom.RampType);
            var tzero = FirstZone(trios, dsc.GetProcedureOfType(MercuryProcedureType.DSC_SetProcedure, 0f, 0f), MercuryProcedureType.CalibrationTzero, new ResultsFileMercuryDSC());
            Assert.Equal(ProcedureType.CALIBRATIONSEGMENT, tzero.ProcedureType);
            Assert.Equal((int)DSCCalibrationRampType.TZeroData, tzero.RampType);
        }

        [Fact]
        public void ATgaCustomTestAndCurieCalibrationMakeTheirFirstZones()
        {
            var custom = TgaFirstZone(MercuryProcedureType.StandardCustom, null);
            Assert.Equal(ProcedureType.Ramp, custom.ProcedureType);
            Assert.Equal(0, custom.RampType);
            // A Curie calibration with a nickel standard, which the TGA reads through the run's
            // test.
            var curie = TgaFirstZone(MercuryProcedureType.CalibrationCurie, new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Nickel, "Nickel", 358.2f, true));
            Assert.Equal(ProcedureType.Calibration, curie.ProcedureType);
            Assert.Equal(1, curie.RampType);
        }
    }
}
