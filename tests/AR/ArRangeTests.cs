using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Asphalt;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;
using CalroVex.Stubs;
using CalroVex.Tests.MainProgram;
using Xunit;

namespace CalroVex.Tests.AR
{
    /// <summary>
    /// The ranges the AR's code reads by its scalars' range ids, on the AR stand-in at 127.0.0.80 (a DHR-2 as the
    /// connection form connects it): the UPP's continuous operation limit, the axial force calibration's certified mass
    /// and the oscillatory map slot.
    /// </summary>
    [Collection("MainApp")]
    public class ArRangeTests
    {
        private const string Address = "127.0.0.80";

        static ArRangeTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        /// <summary>The program, with the connected instrument as its current one, as the asphalt program runs it.</summary>
        private sealed class RunningHost : JobsHost, IHasInstrument
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
        }

        [Fact]
        public void AnArWithItsUppWarnsOfAStepAboveTheAirCooledLimitAndTakesCalibrationMassAndMapSlotWithinTheirRanges()
        {
            using (var host = new RunningHost())
            using (var device = new ArInstrumentStandIn(IPAddress.Parse(Address)) { TemperatureSystem = (int)TemperatureSystem.Upp })
            using (var form = new Form())
            using (var section = new AxialForceCalibrationSection())
            {
                host.MainForm = form;
                ArInstrument instrument = ArInstrumentTests.Connect(host, Address);
                host.Instrument = instrument;
                // Unattended, as the program runs with dialogs off: its message boxes are logged, answered by the program's
                // default results (its Main's provider).
                var defaults = ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get();
                ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset((IModalDialogDefaultResultProviderLocator)Activator.CreateInstance(
                    typeof(ArInstrument).Assembly.GetType("Trios.Bqr.ModalDialogDefaultResult.ModalDialogDefaultResultProvider"), true));
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(false);
                try
                {
                    // The temperature system fitted comes with the instrument's background refresh.
                    Assert.True(SpinWait.SpinUntil(() => instrument.TemperatureControl.CurrentTemperatureSystem == TemperatureSystem.Upp, 5000));
                    // The run check (the document's start) of a step above the UPP's air-cooled limit (180 °C) warns of it;
                    // one below is not warned of, and runs. Its velocities lie within the AR's range of them.
                    var doc = new AsphaltResultsDoc(instrument.InstrumentType);
                    doc.CreateExperiment();
                    var plate = (ArParallelPlate)instrument.GeometryFactory.Create(GeometryType.ParallelPlate);
                    ((IGeometryWizard)plate).OnFinishNewGeometryWizard();
                    doc.Geometry = plate;
                    // A 1 s ramp of the angular velocity from 1 to 10 rad/s, a point every 0.5 s.
                    IProcedure ramp = instrument.ProcedureFactory.CreateProcedure(InstrumentType.DHR2, ProcedureType.Flow, FlowRampType.Ramp);
                    ramp.ScalarPool[ARScalarIds.ARProcedureFlowControlledVariable].SetValue((int)ControlledFlowVariable.Velocity);
                    ramp.ScalarPool[RheologyScalarIds.ProcedureAngularVelocity].SetValue(1.0);
                    ramp.ScalarPool[RheologyScalarIds.ProcedureEndAngularVelocity].SetValue(10.0);
                    ramp.ScalarPool[RheologyScalarIds.ProcedureTotalTime].SetValue(1.0);
                    ramp.ScalarPool[ARScalarIds.ARProcedureSamplingRateType].SetValue((int)ArSamplingRateType.SecondsPerSample);
                    ramp.ScalarPool[ARScalarIds.ARProcedureSecondsPerSample].SetValue(0.5);
                    doc.Procedure.RemoveStep(0);
                    doc.Procedure.AddStep(ramp);
                    foreach (double temperature in new[] { 190.0, 25.0 })
                    {
                        host.Notifications.Clear();
                        doc.Procedure.GetStep(0).ScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(temperature);
                        Assert.True(instrument.CheckCanRun(doc.Results, true, out _), string.Join("\n", host.Notifications));
                        Assert.Equal(temperature > 180, host.Notifications.Any(n => n.Contains("UPP continuous operation range warning 180")));
                    }
                    var ended = new ManualResetEventSlim();
                    instrument.RunStateChanged += (sender, e) => { if (e.NewRunState == RunState.Idle && e.OldRunState != RunState.Idle) ended.Set(); };
                    Assert.True(instrument.RunTest(doc));
                    Assert.True(ended.Wait(TimeSpan.FromSeconds(30)), "the run did not end");

                    // The axial force calibration (its section's Calibrate) takes the certified 1 kg mass and refuses 0.5 kg,
                    // naming the range.
                    section.Connect(instrument);
                    var handler = DatabaseViewer.Programs.Get<ICalibrationBase>(section, "CalibrationHandler");
                    Scalar mass = handler.ScalarPool[ARScalarIds.ArAxialForceCalibrationCertifiedMass];
                    mass.SetValue(1.0);
                    Assert.True(((IAxialForceCalibration)handler).BeforeCalibration());
                    mass.SetValue(0.5);
                    host.Notifications.Clear();
                    Assert.False(((IAxialForceCalibration)handler).BeforeCalibration());
                    DoubleRange range = instrument.Limits.GetRange(ArLimitId.AxialForceCalibrationMass, out _);
                    var variable = ApplicationHelper.VariablesHandler.GetVariable(mass.VariableId);
                    Func<double, string> format = value => variable.Format(value, ApplicationHelper.VariablePreferences, null, true, 0, false);
                    Assert.Contains(host.Notifications, n => n.Contains(format(range.Min) + " " + format(range.Max)));

                    // Oscillatory mapping (its mapper follows the selected geometry, which the program's start makes): a new
                    // slot within the slot's range is taken (and kept for the next mapper), one past it is not.
                    instrument.InitializeGeometrySupport();
                    var mapper = instrument.GetOscillatoryMapper();
                    mapper.ScalarPool[ARScalarIds.OscMapSlotNumber].SetValue(3);
                    Assert.Equal(3, instrument.OscillatoryMapSlotNumber);
                    mapper.ScalarPool[ARScalarIds.OscMapSlotNumber].SetValue(5000);
                    Assert.Equal(3, instrument.OscillatoryMapSlotNumber);
                }
                finally
                {
                    ModalDialogSentinel.SentinelStatetateChanger.SetModalDialogDisplayMode(true);
                    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset(defaults);
                    instrument.Disconnect();
                }
            }
        }
    }
}
