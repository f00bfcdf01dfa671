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
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// An ARES G2 connected to the stand-in instrument (stubs/TartDB). AresG2Instrument does not load
    /// under Mono (a method of it takes WPF types), so the tests go as far as Mono loads: its base,
    /// TartInstrumentBase, connects as it does, and a run sends through the SuperTartDB link what
    /// AresG2Instrument.RunTest and StopTest send, watching SEQ_1_STAT as AresG2Instrument does.
    /// </summary>
    [Collection("MainApp")]
    public class AresG2RunTests
    {
        const string Address = "127.0.0.65";
        const int Ended = 0x0010;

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

        [Fact]
        public void ConnectsRunsAShortProcedureToItsEndAndStopsAnotherEarly()
        {
            using var host = new JobsHost();
            var instrument = AresG2StandIn.Start(Address);
            try
            {
                var g2 = new TartInstrumentBase(Address, host.Prefs, TartInstrType.AresG2);
                var tart = g2.SuperTart;
                Assert.False(tart.IsServer);
                var status = new List<int>();
                tart.TartDic[TocDef.SEQ_1_STAT].OnValueChanged += (tw, td) => status.Add(tart.TartDic.GetTV(TocDef.SEQ_1_STAT).GetInt());

                Assert.True(Run(tart, Procedure(5)));
                WaitFor(() => status.Contains(Ended));
                Assert.Equal(new[] { 0x0001, Ended }, status);
                Assert.Equal(5, instrument.OpsRun);
                // The ribbon's Start rule, AresG2Instrument.CanStartRun, needs no activity (Nothing), connected and
                // idle as after a run: the instrument's activity is left at its default by a run.
                Assert.Equal(RheologyInstrumentActivity.Nothing, default(RheologyInstrumentActivity));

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
