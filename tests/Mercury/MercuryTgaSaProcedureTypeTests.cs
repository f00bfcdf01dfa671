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
using CalroVex.InstrumentJalraRix;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercurySATestService;
using CalroVex.MercuryTGATestService;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// The procedure types the TGA (042), JalraRix (074) and SA (022) instruments build: a new TGA or
    /// SA test (208's TgaTest, 190's SaTest) made, as the auto-calibration pages make it (Locked), with
    /// its instrument connected to the stand-in, and each type of the test-type lists the Trios
    /// instruments offer (180's TgaTestTypes for 016 and 041, 185's SaTestTypes for 020). The test
    /// services that make the tests, and the units and application services, are services whose base
    /// (077's SelfService) reads WPF's Application.Current, which Mono cannot load: they stand aside
    /// here, every call answering a default.
    /// </summary>
    [Collection("MainApp")]
    public class MercuryTgaSaProcedureTypeTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.68");

        private sealed class StandAside : RealProxy
        {
            private StandAside(Type type) : base(type) { }

            public static T Of<T>() => (T)new StandAside(typeof(T)).GetTransparentProxy();

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object value = type == typeof(void) ? null
                    : type == typeof(string) ? ""
                    : type.IsValueType ? Activator.CreateInstance(type)
                    : type.IsInterface ? new StandAside(type).GetTransparentProxy()
                    : type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        private static void NewTestHasItsProcedure(MercuryInstrument instrument, string type,
            Func<ITestService, Dispatcher, IUnitsService, IMercuryInstrument, IApplicationService, MercuryTestStatus, ITest> newTest)
        {
            using (new JobsHost())
            using (new MercuryInstrumentStandIn(Address, type))
            {
                var connect = Task.Run(() => instrument.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
                Assert.True(connect.Wait(30000), "the connect did not finish");
                Assert.Equal(InstrumentConnectResult.Ok, connect.Result);

                ITest test = newTest(StandAside.Of<ITestService>(), Dispatcher.CurrentDispatcher, StandAside.Of<IUnitsService>(), instrument,
                    StandAside.Of<IApplicationService>(), MercuryTestStatus.Locked);
                Assert.Equal(((ICortexSignalSelection)instrument.Cortex).GetBasicSignals(), test.Procedure.Signals.Select(signal => signal.Key));
                instrument.Disconnect();
            }
        }

        [Fact]
        public void ANewTgaTestHasTheCustomProcedureOfItsTga()
        {
            NewTestHasItsProcedure(new TGAInstrument(), "TGA", (service, dispatcher, units, instrument, application, status) =>
                new TgaTest(service, dispatcher, units, instrument, application, status));
        }

        [Fact]
        public void ANewSaTestHasTheCustomProcedureOfItsSa()
        {
            NewTestHasItsProcedure(new SAInstrument(), "SA", (service, dispatcher, units, instrument, application, status) =>
                new SaTest(service, dispatcher, units, instrument, application, status));
        }

        /// <summary>The SA's first UI request (as its Trios instrument passes it to its UI handler) is its ribbon, built on the SA's ribbon form.</summary>
        [Fact]
        public void TheSasUiRequestIsItsRibbon()
        {
            using (new JobsHost())
            {
                var ui = new CalroVex.Mercury.SAUI.MercuryInstrumentSAUI { Instrument = StandAside.Of<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument>() };
                var ribbon = Assert.IsType<Divelements.SandRibbon.Ribbon>(ui.GetUIRequest());
                Assert.IsType<CalroVex.Mercury.SAUI.SaRibbonForm>(ribbon.Parent);
            }
        }

        [Fact]
        public void EveryTgaJalraRixAndSaTestTypeBuildsAProcedure()
        {
            var tga = new TGAInstrument();
            var jalraRix = new JalraRixInstrument();
            var sa = new SAInstrument();
            foreach (var type in TgaTestTypes.GetAllTypes())
            {
                Assert.NotNull(tga.GetProcedureOfType(type.Key, 600f, 0f));
                Assert.NotNull(jalraRix.GetProcedureOfType(type.Key, 600f, 0f));
            }
            foreach (var type in SaTestTypes.GetAllTypes())
                Assert.NotNull(sa.GetProcedureOfType(type.Key, 600f, 0f));
        }

        /// <summary>A new JalraRix procedure's initial pressure (200000 Pa) lies within its range, the instrument's pressure limits in pascal.</summary>
        [Fact]
        public void ANewJalraRixProceduresInitialPressureIsWithinItsRange()
        {
            using (new JobsHost())
            {
                var pressure = new CalroVex.ZenvoTor.JalraRixProcedure(StandAside.Of<IUnitsService>(), new JalraRixInstrument(),
                    StandAside.Of<CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService>()).InitialPressure;
                Assert.InRange(pressure.DoubleValue, pressure.MinValue, pressure.MaxValue);
            }
        }

        /// <summary>An SA procedure's setup section sent to a version-0 SA is read back by that version to its end.</summary>
        [Fact]
        public void ASetupSectionSentToAVersionZeroSaIsReadBackToItsEnd()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new System.IO.BinaryWriter(stream);
                new InstrumentMercuryTypesSa.Actions.Commands.Cortex.SASetupSectionData().WriteToBinary(writer, 0);
                writer.Flush();
                stream.Position = 0;
                new InstrumentMercuryTypesSa.Actions.Commands.Cortex.SASetupSectionData().ReadFromBinary(new System.IO.BinaryReader(stream), 0);
                Assert.Equal(stream.Length, stream.Position);
            }
        }

        /// <summary>A JalraRix procedure's setup section is read back with the pan masses it was written with.</summary>
        [Fact]
        public void AJalraRixSetupSectionIsReadBackWithItsPanMasses()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new System.IO.BinaryWriter(stream);
                new InstrumentRuboTypesTga.Actions.Commands.CORTEX.TGASetupSectionData { mSamplePanMass = 12.5f, mReferencePanMass = 3.25f }.WriteToBinary(writer, 0);
                writer.Flush();
                stream.Position = 0;
                var read = new InstrumentRuboTypesTga.Actions.Commands.CORTEX.TGASetupSectionData();
                read.ReadFromBinary(new System.IO.BinaryReader(stream), 0);
                Assert.Equal(12.5f, read.mSamplePanMass);
                Assert.Equal(3.25f, read.mReferencePanMass);
            }
        }

        /// <summary>Job: a JalraRix temperature (Curie) calibration read back from the instrument's reply keeps the pressure each temperature was measured at.</summary>
        [Fact]
        public void AJalraRixTemperatureCalibrationIsReadBackWithItsPressures()
        {
            var sent = new InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationResponse { GUID = Guid.NewGuid() };
            sent.TemperatureTableList.Add(new InstrumentGartanorTypesTga.Actions.Commands.CORTEX.JalraRixTemperatureOffsetTable
                { Correct = 358f, MeasuredAtPressure = new Dictionary<float, float> { { 1.5f, 354.2f } } });
            var read = new InstrumentRuboTypesTga.Actions.Commands.CORTEX.RuboCmdGetTemperatureCalibrationResponse();
            Assert.True(InstrumentItemBase.FromBinary(read, InstrumentItemBase.ToBinary(sent, 0), 0, out _));
            Assert.Equal(354.2f, Assert.Single(read.TemperatureTableList).MeasuredAtPressure[1.5f]);
        }
    }
}
