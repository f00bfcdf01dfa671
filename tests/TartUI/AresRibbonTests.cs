using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG3;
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
    /// The ARES G2 and G3 on the stand-in (stubs/TartDB), made by their factories, hand the main program their
    /// ribbons through the idle poll (GetUIRequest), having added their option pages to the program's options
    /// dialog first.
    /// </summary>
    [Collection("MainApp")]
    public class AresRibbonTests
    {
        const string Address = "127.0.0.66", G3Address = "127.0.0.67";

        /// <summary>
        /// The static constructor runs before any test in this class, so
        /// AnswerPresentationFramework is always called first.
        /// </summary>
        static AresRibbonTests() { AR.ArInstrumentTests.AnswerPresentationFramework(); }

        /// <summary>
        /// The host's state belongs to one test: each test creates its own Host and disposes it at
        /// the end.
        /// </summary>
        private sealed class Host : JobsHost, IHasInstrument, IOptionsHost, ICmdConsumer, IMainApp
        {
            public IInstrument Instrument { get; set; }
            public UserLevels Level { get; set; } = UserLevels.Administrator;
            UserLevels IMainApp.UserLevel => Level;
            public List<string> Commands { get; } = new List<string>();
            public bool TweakMenuItem(MenuItemWrapper mi) => false;
            /// <summary>
            /// Each handled command is appended and reported as handled, so Commands lists the
            /// commands in the order they arrived.
            /// </summary>
            public bool HandleCmd(MenuItemWrapper mi) { Commands.Add(mi.MenuCmd); return true; }
            /// <summary>
            /// A procedure can be loaded only for the current instrument's type; with no instrument
            /// the nullable comparison is false.
            /// </summary>
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
            public List<IOptionItem> OptionList { get; } = new List<IOptionItem>();
            public void AddOptionItem(IOptionItem itemToAdd) => OptionList.Add(itemToAdd);
            public void RemoveOptionItem(IOptionItem itemToRemove) => OptionList.Remove(itemToRemove);
            /// <summary>
            /// A test whose path opens the options dialog fails with this exception.
            /// </summary>
            public void ShowOptionsDialog(string panelToDisplay) => throw new NotSupportedException();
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
                // Geometry support is set up first, then deferred notifications are posted, then
                // initialization is marked complete.
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                // The poll returns the ribbon, and its parent is a RibbonForm.
                var ribbon = Assert.IsType<Divelements.SandRibbon.Ribbon>(ares.GetUIRequest());
                Assert.IsType<RibbonForm>(ribbon.Parent);
                // Single fails unless exactly one option page was added by the calls above.
                Assert.IsType<AresG2Options>(host.OptionList.Single());

                // Calibrate (inertia): the instrument is idle, and the ARES inertia (motor torque) document is made.
                Assert.Equal(RunState.Inactive, ares.RunState);
                // handleCmdImpl returns true for a command it handled. The active document that
                // follows must be a calibration document of the motor torque type.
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

        [Fact]
        public void TheG3HandsOverItsRibbon()
        {
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            using var host = new Host();
            AresG3StandIn.Start(G3Address, Path.GetTempPath());
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = G3Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.PostDeferredNotifications();
                ares.OnInitializationComplete();
                // The G3 ribbon's parent is the G3 RibbonForm, not the G2 one.
                var ribbon = Assert.IsType<Divelements.SandRibbon.Ribbon>(ares.GetUIRequest());
                Assert.IsType<CalroVex.CommonComponents.TartUI.G3.RibbonForm>(ribbon.Parent);
                Assert.IsType<CalroVex.CommonComponents.TartUI.G3.AresG3Options>(host.OptionList.Single());
            }
            finally
            {
                AresG3StandIn.Stop(G3Address);
            }
        }

        /// <summary>The G3 ribbon's engineering tab sends its compiler view and abort acquisition buttons' commands to the program.</summary>
        [Fact]
        public void TheG3sEngineeringTabSendsItsCompilerViewAndAbortCommands()
        {
            CalroVex.Tests.Dmc.DmcInstrumentTests.RunAsProgram();
            // The engineering tab is shown to service users.
            using var host = new Host { Level = UserLevels.Service };
            AresG3StandIn.Start(G3Address, Path.GetTempPath());
            try
            {
                var ares = (AresG3Instrument)new CalroVex.Instruments.Tart.G3.InstrumentFactory().CreateInstrument(new INST_ACCESS { type = "ARES-G3", dotIP = G3Address });
                host.Instrument = ares;
                ares.InitializeGeometrySupport();
                ares.OnInitializationComplete();
                var ribbon = Assert.IsType<Divelements.SandRibbon.Ribbon>(ares.GetUIRequest());
                // Every chunk of the engineering tab is searched, and only items tagged
                // "ViewCompiler" or "AbortAcq" are activated.
                foreach (var chunk in ribbon.FindTab("ribbonTabEngineering").Chunks.OfType<Divelements.SandRibbon.RibbonChunk>())
                    foreach (var button in chunk.Items.Where(b => b.Tag as string == "ViewCompiler" || b.Tag as string == "AbortAcq"))
                        button.PerformActivate();
                // The host must have received exactly these two commands in this order; a
                // duplicate or an extra command fails the test.
                Assert.Equal(new[] { "ViewCompiler", "AbortAcq" }, host.Commands);
            }
            finally
            {
                AresG3StandIn.Stop(G3Address);
            }
        }
    }
}
