using System;
using System.Collections.Generic;
using System.Threading;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// An ARES G2 connected to the stand-in instrument (stubs/TartDB); Mono's missing WPF assembly is
    /// answered as in the AR tests. A run sends through the instrument's SuperTartDB link what
    /// AresG2Instrument.RunTest and StopTest send (RunTest's script links the script library of
    /// ISECode.res, which ships empty), watching SEQ_1_STAT as AresG2Instrument does.
    /// </summary>
    [Collection("MainApp")]
    public class AresG2RunTests
    {
        const string Address = "127.0.0.65";
        const int Ended = 0x0010;

        static AresG2RunTests() { AR.ArInstrumentTests.AnswerPresentationFramework(); }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
                Thread.Sleep(20);
        }

        static BinOpList Procedure(int steps)
        {
            var ops = new BinOpList();
            for (int i = 0; i < steps; i++)
                ops.Append(OpId.NOP);
            return ops;
        }

        // RunTest's transfers, in its order: clear the op and register tables, the op codes, the start at the base address.
        static bool Run(ISuperTartDB tart, BinOpList ops)
        {
            tart.SetCmdOpRemote(OpId.OpLbGoto2, new UVar(1u), new UVar((uint)TocDef.OP_TBL_1), new UVar(1u), new UVar(0x4E20u));
            Assert.True(tart.WaitTx(TocDef.OP_TBL_1));
            tart.SetCmdOpRemote(OpId.OpLbGoto2, new UVar(1u), new UVar((uint)TocDef.REG_TBL), new UVar(0u), new UVar(4000u));
            Assert.True(tart.WaitTx(TocDef.REG_TBL));
            Assert.True(ops.Count <= tart.GetObjQty(TocDef.OP_TBL_1));
            Assert.True(tart.PutOpCodes(ops));
            Assert.True(tart.WaitTxTime(TocDef.OP_TBL_1, 16000));
            return tart.SetCmdOpRemote(OpId.OpLbStart, new UVar(0u));
        }

        /// <summary>The program, with the instrument it makes as its current one.</summary>
        private sealed class Host : JobsHost, IHasInstrument
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
        }

        [Fact]
        public void ConnectsRunsAShortProcedureToItsEndAndStopsAnotherEarly()
        {
            using var host = new Host();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                // Made as the program's factory makes it (its TartUI), then set up as the program's start does.
                var ares = (AresG2Instrument)new TartUIWrapper(InstrumentType.AresG2, Address, host.Prefs, host.VariablesHandler, host.IdleScheduler).Instrument;
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                // An experiment of one step (New Experiment's steps are the factory's templates from the script library,
                // ISECode.res, which the tree does not hold).
                var procedure = new Procedure();
                procedure.AddStep(new Procedure { ProcedureType = ProcedureType.Dynamic, RampType = 1 });
                var experiment = new ResultsFileAresG2();
                experiment.SetProcedure(procedure);
                host.ActiveDoc = new Trios.ResultsDoc(experiment, ares);
                Assert.True(ares.CanStartRun);
                var tart = ares.SuperTart;
                Assert.False(tart.IsServer);
                var status = new List<int>();
                tart.TartDic[TocDef.SEQ_1_STAT].OnValueChanged += (tw, td) => status.Add(tart.TartDic.GetTV(TocDef.SEQ_1_STAT).GetInt());

                Assert.True(Run(tart, Procedure(5)));
                WaitFor(() => status.Contains(Ended));
                Assert.Equal(new[] { 0x0001, Ended }, status);
                Assert.Equal(5, instrument.OpsRun);
                Assert.True(SpinWait.SpinUntil(() => ares.CanStartRun, 5000));

                status.Clear();
                instrument.TickMs = 200;
                Assert.True(Run(tart, Procedure(50)));
                Assert.True(tart.SetCmdOpRemote(OpId.abort, new UVar(0)));
                WaitFor(() => status.Contains(Ended));
                Assert.Equal(new[] { 0x0001, Ended }, status);
                Assert.True(instrument.OpsRun < 50);
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }

        [Fact]
        public void ConnectingWhereNoInstrumentAnswersFailsToReachItsDatabase()
        {
            using var host = new JobsHost();
            var ex = Assert.Throws<ApplicationException>(() => new TartInstrumentBase(Address, host.Prefs, TartInstrType.AresG2));
            Assert.IsType<BadInstrumentIPException>(ex.InnerException);
        }
    }
}
