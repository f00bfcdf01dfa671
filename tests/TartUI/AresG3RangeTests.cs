using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.XmlRpc;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// The range of an ARES G3's step values, on the G3 stand-in (stubs/TartDB) at 127.0.0.81 connected as the program connects
    /// it: the step form's check bounds them by the G3's limits.
    /// </summary>
    [Collection("MainApp")]
    public class AresG3RangeTests
    {
        const string Address = "127.0.0.81";

        static AresG3RangeTests() { AR.ArInstrumentTests.AnswerPresentationFramework(); }

        /// <summary>The program, with the connected instrument as its current one.</summary>
        private sealed class Host : JobsHost, IHasInstrument
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
        }

        /// <summary>
        /// Steps in New Experiment's experiment tab, each form given the step's limits and the instrument's, as
        /// ExperimentTab.LoadStepForm gives them: the frequency sweep's form (OscillationFrequencyView's model) refuses a
        /// temperature outside the G3's range, naming the range, and takes one inside it; the time sweep's form
        /// (OscillationTimeView's model) takes a duration however long, its limit being open above.
        /// </summary>
        [Fact]
        public void AStepTemperatureOutsideTheG3sRangeIsRefusedNamingTheRangeAndOneInsideIsTaken()
        {
            Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new Host();
            var instrument = AresG3StandIn.Start(Address, Path.GetTempPath());
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                // The instrument's temperature range (its engineering limits), which the G3's limits follow.
                instrument.SetValue((int)TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MIN_ID, 0, -150);
                instrument.SetValue((int)TocDef.KEY_ARESG3_INT_ENG_LIMIT_RANGE_TEMP_MAX_ID, 0, 600);
                instrument.SetValue((int)TocDef.KEY_ARESG3_CONST_LIMIT_TEMP_MAX_ID, 0, 600);
                double low = 0, high = 0;
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    ares.Limits.GetLimit(GeneralLimitID.Temperature, LimitCheck.LoError, out low);
                    ares.Limits.GetLimit(GeneralLimitID.Temperature, LimitCheck.HiError, out high);
                    return (low, high) == (-150, 600);
                }, 5000));
                var doc = new Trios.ResultsDoc(ares.CreateExperiment(), ares);
                // Each step made as the step editor makes it (RheologyStepEditor: not kept as the last type) and put in place.
                Func<ProcedureType, object, IProcedure> pick = (type, ramp) =>
                {
                    IProcedure picked = ares.ProcedureFactory.CreateProcedure(ares.InstrumentType, type, ramp, false);
                    doc.Procedure.RemoveStep(0);
                    doc.Procedure.InsertStep(0, picked);
                    return picked;
                };
                Func<IProcedure, List<ILimitsPool>> limitsOf = picked =>
                {
                    var pools = new List<ILimitsPool> { ares.GetProcedureLimits(picked), ares.Limits };
                    pools.RemoveAll(pool => pool == null);
                    return pools;
                };
                IProcedure step = pick(ProcedureType.Oscillation, OscillationRampType.Frequency);
                using (var form = new AresOscillationFrequencyViewModel(doc, step.ScalarPool.MainBucket, limitsOf(step), ares))
                {
                    var temperature = form.ValidatableProperties["ProcedureTemperature"];
                    Func<double, string> format = value => temperature.Variable.Format(value, temperature.VariablesHandler.VariablePreferences, temperature.VariablesHandler.UserOverrides);
                    // Typed in the form (in its units, °C): above and below the range.
                    foreach (string typed in new[] { "650", "-170" })
                    {
                        temperature.Value = typed;
                        string error = Assert.Single(temperature.GetErrors("Value").Cast<string>());
                        Assert.Contains(format(low), error);
                        Assert.Contains(format(high), error);
                    }
                    temperature.Value = "80";
                    Assert.False(temperature.HasErrors);
                    Assert.Equal(80.0, step.ScalarPool[RheologyScalarIds.ProcedureTemperature].GetDouble());
                }
                step = pick(ProcedureType.Oscillation, TimeSweepRampType.TimeRamp);
                using (var form = new BaseAresOscillationViewModel(doc, step.ScalarPool.MainBucket, limitsOf(step), ares))
                {
                    // The duration's limit (GeneralLimitID.Time) sets only its low side: the form leaves its high side open.
                    var duration = form.ValidatableProperties["ProcedureTotalTime"];
                    foreach (string typed in new[] { "10", "3600" })
                    {
                        duration.Value = typed;
                        Assert.False(duration.HasErrors);
                    }
                    Assert.Equal(3600.0, step.ScalarPool[RheologyScalarIds.ProcedureTotalTime].GetDouble());
                }
            }
            finally
            {
                AresG3StandIn.Stop(Address);
            }
        }
    }
}
