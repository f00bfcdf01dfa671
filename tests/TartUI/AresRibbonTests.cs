using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.TartUI.Calibration;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.MainProgram;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// The ARES G2 on the stand-in (stubs/TartDB), made by its factory, hands the main program the ARES ribbon
    /// through its idle poll (GetUIRequest); the host has no options dialog (the options pages' combo boxes need
    /// switch texts that the variables catalogue lacks).
    /// </summary>
    [Collection("MainApp")]
    public class AresRibbonTests
    {
        const string Address = "127.0.0.66";

        static AresRibbonTests() { AR.ArInstrumentTests.AnswerPresentationFramework(); }

        private sealed class Host : JobsHost, IHasInstrument
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
        }

        [Fact]
        public void TheG2HandsOverTheAresRibbonAndMakesItsInertiaCalibrationWhenIdle()
        {
            using var host = new Host();
            AresG2StandIn.Start(Address);
            try
            {
                var ares = (AresG2Instrument)new CalroVex.Instruments.Tart.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "AresG2", dotIP = Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                var ribbon = Assert.IsType<Divelements.SandRibbon.Ribbon>(ares.GetUIRequest());
                Assert.Equal("ribbonARESG2", ribbon.Name);

                // Calibrate (inertia): the instrument is idle, and the ARES inertia (motor torque) document is made.
                Assert.Equal(RunState.Inactive, ares.RunState);
                Assert.True(((TartUIWrapper)ares.TartUI).handleCmdImpl(new MenuItemWrapper("CalibrateTqNormal")));
                Assert.Equal(AresCalDocType.AresMotorTorque, Assert.IsAssignableFrom<TartCalBaseDoc>(host.ActiveDoc).CalType);
                // ISE Pause and Resume go to the program's macro manager.
                Assert.True(((TartUIWrapper)ares.TartUI).handleCmdImpl(new MenuItemWrapper("IsePause")));
                Assert.True(((TartUIWrapper)ares.TartUI).handleCmdImpl(new MenuItemWrapper("IseResume")));
            }
            finally
            {
                AresG2StandIn.Stop(Address);
            }
        }
    }
}
