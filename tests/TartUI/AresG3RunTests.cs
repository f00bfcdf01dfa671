using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using CalroVex.XmlRpc;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// An ARES G3 connected to the stand-in instrument (stubs/TartDB), whose run data the wrapper
    /// reads over SFTP from the instrument's stream files (stubs/TartDB/start serves them; run as
    /// root). AresG3Instrument loads under Mono with WPF's assembly answered (as the AR tests answer it):
    /// it is made by its factory (126's InstrumentFactory) and started as the main form starts it; a run
    /// sends through its SuperTartDB link what its RunTest and StopTest send (the scripts RunTest links,
    /// from ISECode.res, are not in the tree), watching the sequencer status as it does.
    /// </summary>
    [Collection("MainApp")]
    public class AresG3RunTests : IDisposable
    {
        const string Address = "127.0.0.65";
        const string Root = "/run/calrovex-aresg3/root";
        const int Active = 0x01, Stopped = 0x08;

        static AresG3RunTests() { CalroVex.Tests.AR.ArInstrumentTests.AnswerPresentationFramework(); }

        public AresG3RunTests() { Script("start"); }

        public void Dispose() { Script("stop"); }

        static void Script(string name)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "stubs", "TartDB", name))) folder = Path.GetDirectoryName(folder);
            using (Process process = Process.Start(new ProcessStartInfo("bash", Path.Combine(folder, "stubs", "TartDB", name)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
                Thread.Sleep(20);
        }

        // RunTest's transfers, in its order: clear the op and register tables, the op codes, the launch at the base address.
        static bool Run(ISuperTartDB tart, int steps)
        {
            var ops = new BinOpList();
            for (int i = 0; i < steps; i++)
                ops.Append(OpId.NOP);
            tart.SetCmdOpRemote(OpId.Zap, new UVar(1u), new UVar(1201u), new UVar(1u), new UVar(20000u));
            Assert.True(tart.WaitTx(TartScalars.OpTbl1));
            tart.SetCmdOpRemote(OpId.Zap, new UVar(1u), new UVar(1202u), new UVar(0u), new UVar(4000u));
            Assert.True(tart.WaitTx(TartScalars.RegTbl));
            Assert.True(ops.Count <= tart.GetObjQty(TartScalars.OpTbl1));
            Assert.True(tart.PutOpCodes(ops));
            Assert.True(tart.WaitTxTime(TartScalars.OpTbl1, 16000));
            return tart.SetCmdOpRemote(OpId.Launch, new UVar(0u));
        }

        /// <summary>The program, with the connected instrument as its current one.</summary>
        private sealed class RunningHost : JobsHost, IHasInstrument
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
        }

        [Fact]
        public void ConnectsRunsAShortProcedureWhoseDataComesOverSftpAndStopsAnotherEarly()
        {
            // The wrapper finds its folder beside the program (the entry assembly), which a test's AppDomain lacks.
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new RunningHost();
            var instrument = AresG3StandIn.Start(Address, Root);
            try
            {
                // Made by the program's factory, then set up as the program's start does.
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                // An experiment of one step (New Experiment's steps are the factory's templates from the script library,
                // ISECode.res, which the tree does not hold).
                var procedure = new Procedure();
                procedure.AddStep(new Procedure { ProcedureType = ProcedureType.Dynamic, RampType = 1 });
                var experiment = new ResultsFileAresG3();
                experiment.SetProcedure(procedure);
                host.ActiveDoc = new Trios.ResultsDoc(experiment, ares);
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));
                var tart = ares.SuperTart;
                var status = new List<int>();
                // The instrument sends the status each period (a timed subscription): its changes are kept.
                int last = 0;
                tart.TartDic[TartScalars.SeqStatus].OnValueChanged += (tw, td) => { lock (status) if (tart.TartDic.GetTV(TartScalars.SeqStatus).GetInt() is int v && v != last) status.Add(last = v); };

                Assert.True(Run(tart, 5));
                WaitFor(() => status.Contains(Stopped));
                Assert.Equal(new[] { Active, Stopped }, status);
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));

                // Each op run is a point of channel 1's stream file: its time, then the op's sequence number and id.
                var data = new float[8];
                var times = new List<double>();
                for (long point = 0; point < 5; point++)
                {
                    Assert.Equal(1L, tart.GetFlatDataRow(0, point, out _, out _, out double time, out int bytes, data, out _, new int[4]));
                    Assert.Equal(TartStandInInstrument.RecordSize, bytes);
                    Assert.Equal(point, (long)data[0]);
                    Assert.Equal((float)OpId.NOP, data[1]);
                    times.Add(time);
                }
                Assert.Equal(times, new SortedSet<double>(times));
                Assert.Equal(0L, tart.GetFlatDataRow(0, 5, out _, out _, out _, out _, data, out _, new int[4]));

                status.Clear();
                instrument.TickMs = 200;
                Assert.True(Run(tart, 50));
                Assert.True(tart.SetCmdOpRemote(OpId.mStop, new UVar(0u)));
                WaitFor(() => status.Contains(Stopped));
                Assert.Equal(new[] { Active, Stopped }, status);
                Assert.True(instrument.OpsRun < 50);
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }
    }
}
