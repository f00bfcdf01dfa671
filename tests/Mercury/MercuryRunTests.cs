using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard;
using CalroVex.InstrumentMercuryTga;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Stubs;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Xunit;

namespace CalroVex.Tests.Mercury
{
    /// <summary>
    /// A Mercury DSC connected to the instrument stand-in as 101's TriosMercuryCommonInstrument.Connect
    /// connects it (a normal connection that waits for the nodes, with the user's name), with the
    /// procedure set, started and stopped as 138's ExecutionService sends them (StartProcedure,
    /// OnStop). Mono goes no higher: the factory's CreateAndConnect stops in the constructor of
    /// 136's TriosMercuryDSCInstrument, at CreateBootstrapper (060's MercuryDscBootstrapper.Bootstrapper
    /// holds a WPF UserControl field, from PresentationFramework), and ExecutionService, like every
    /// Mercury service, stops in the constructor of its base SelfService, which reads WPF's
    /// Application.Current; so neither HandleCmd nor ExecutionService.Start/Stop can run here.
    /// </summary>
    public class MercuryRunTests
    {
        private static readonly IPAddress Address = IPAddress.Parse("127.0.0.62");

        private static InstrumentConnectResult Connect(MercuryInstrument instrument)
        {
            var connect = Task.Run(() => instrument.Connect(Address.ToString(), ConnectAs.Normal, out _, out _, true, WindowsIdentity.GetCurrent().Name));
            Assert.True(connect.Wait(30000), "the connect did not finish");
            return connect.Result;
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

        [Fact]
        public void ADscConnectsRunsAProcedureToCompletionAndStopsASecondRunEarly()
        {
            using (var instrument = new MercuryInstrumentStandIn(Address) { MillisecondsPerMinute = 200 })
            {
                var dsc = new DSCInstrument();
                Assert.Equal(InstrumentConnectResult.Ok, Connect(dsc));
                Assert.True(dsc.IsConnected);
                Assert.Equal(ConnectAs.Master, dsc.ConnectedAs);
                Assert.Equal(MercuryInstrumentModels.DSC2500, dsc.Cortex.Model);
                Assert.True(dsc.ValidateInstrumentCanRun(), dsc.CanRunString);

                // Equilibrate at 40 °C, ramp 10 °C/min to 60 °C (2 minutes).
                var procedure = new DSCStandardCustomProcedure();
                procedure.Add(new MercuryEquilibrateSegment(40f));
                procedure.Add(new MercuryRampSegment(10f, 60f));
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(procedure, null, null).Result);
                WaitFor(() => dsc.Cortex.ProcedureStatus?.ProcedureID == procedure.ProcedureGuid, "the procedure's status");
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking(new List<IMercuryCalibrationBinaryReadableWritable>()).Result);
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Running, "the run");
                WaitFor(() => dsc.Cortex.ProcedureEndStatus == MercuryProcedureEndStatus.Complete, "the end of the run");
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle, "idle after the run");
                Assert.Equal(1u, dsc.Cortex.ProcedureStatus.CurrentSegmentIndex);
                WaitFor(() => dsc.Cortex.CurrentTemperature == 60f, "the ramp's final temperature");

                // A second run of 60 minutes, stopped a little after it started.
                var longRun = new DSCStandardCustomProcedure();
                longRun.Add(new MercuryIsothermalSegment(60f));
                Assert.Equal(InstrumentCommandResult.Success, dsc.SetProcedureBlocking(longRun, null, null).Result);
                Assert.Equal(InstrumentCommandResult.Success, dsc.StartProcedureBlocking().Result);
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Running, "the second run");
                dsc.SendCommandAsync(dsc.CreateCommandParameters(InstrumentCommandType.Action, "MercuryStopProcedureAction"));
                WaitFor(() => dsc.Cortex.ProcedureEndStatus == MercuryProcedureEndStatus.UserStoppedInTest, "the stop");
                WaitFor(() => dsc.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle, "idle after the stop");
                dsc.Disconnect();
            }
        }

        /// <summary>Job: a DSC and a TGA of the first commit's models connect and read back their model and localized type.</summary>
        [Fact]
        public void ADsc2500AndATga5500ConnectAndReadBackTheirModelAndType()
        {
            foreach (var (type, instrument, model, localized) in new (string, MercuryInstrument, MercuryInstrumentModels, string)[]
            {
                ("DSC", new DSCInstrument(), MercuryInstrumentModels.DSC2500, ThermalResources.Properties.Resources.DSC),
                ("TGA", new TGAInstrument(), MercuryInstrumentModels.TGA5500, ThermalResources.Properties.Resources.TGA),
            })
            using (new MercuryInstrumentStandIn(Address, type))
            {
                Assert.Equal(InstrumentConnectResult.Ok, Connect(instrument));
                Assert.Equal(model, instrument.Cortex.Model);
                Assert.Equal(localized, instrument.GetLocalizedInstrumentTypeFromModel(instrument.Cortex.Model));
                instrument.Disconnect();
            }
        }

        [Fact]
        public void ADscRefusesAnInstrumentThatReportsAnotherModel()
        {
            using (new MercuryInstrumentStandIn(Address, "TGA"))
            {
                var dsc = new DSCInstrument();
                Assert.Equal(InstrumentConnectResult.CommsConnectFailed, Connect(dsc));
                Assert.Equal(MercuryInstrumentModels.TGA5500, dsc.Cortex.Model);
                Assert.False(dsc.IsConnected);
            }
        }
    }
}
