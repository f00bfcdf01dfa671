using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.Wizard;
using CalroVex.Rheology.Common.RheologyGeneral.GeometrySupport;
using CalroVex.Stubs;
using CalroVex.Stubs.TartDB;
using CalroVex.Tests.DatabaseViewer;
using CalroVex.Tests.MainProgram;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using Xunit;

namespace CalroVex.Tests.TartUI
{
    /// <summary>
    /// Geometry > New, as the ribbon runs it (the geometry manager's HandleCmd("RibbonGeometryNew")), on an AR (DHR-2), a G2
    /// and a G3 connected to their stand-ins as the program connects them: the New Geometry wizard, answered as a user answers it.
    /// </summary>
    [Collection("MainApp")]
    public class GeometryWizardTests
    {
        const string G2Address = "127.0.0.75", G3Address = "127.0.0.76";

        static GeometryWizardTests() { AR.ArInstrumentTests.AnswerPresentationFramework(); }

        /// <summary>The program, with the connected instrument as its current one.</summary>
        private sealed class Host : JobsHost, IHasInstrument, IGeometryApp
        {
            public IInstrument Instrument { get; set; }
            public bool CanLoadProcedure(InstrumentType instrumentType) => Instrument?.InstrumentType == instrumentType;
            public IGeometryManager GeometryManager => (Instrument as IInstrumentGeometry)?.GeometryManager;
        }

        /// <summary>Runs the test with the instrument connected as the program connects it (its factory, then its geometry support).</summary>
        static void On(string instrument, Action<Host> test)
        {
            using var host = new Host();
            if (instrument == "AR")
            {
                using (new ArInstrumentStandIn(IPAddress.Parse("127.0.0.64")))
                {
                    var ar = AR.ArInstrumentTests.Connect(host);
                    try { test(Geometry(host, ar)); }
                    finally { ar.Disconnect(); }
                }
                return;
            }
            string address = instrument == "G2" ? G2Address : G3Address;
            if (instrument == "G2")
                AresG2StandIn.Start(address);
            else
            {
                Dmc.DmcInstrumentTests.RunAsProgram();
                AresG3StandIn.Start(address, Path.GetTempPath());
            }
            try
            {
                IInstrumentFactory factory = instrument == "G2" ? new Instruments.Tart.InstrumentFactory() : new Instruments.Tart.G3.InstrumentFactory();
                test(Geometry(host, factory.CreateInstrument(new INST_ACCESS { type = instrument == "G2" ? "AresG2" : "ARES-G3", dotIP = address })));
            }
            finally
            {
                if (instrument == "G2") AresG2StandIn.Stop(address); else AresG3StandIn.Stop(address);
            }
        }

        static Host Geometry(Host host, IInstrument instrument)
        {
            host.Instrument = instrument;
            ((IInstrumentGeometry)instrument).InitializeGeometrySupport();
            return host;
        }

        /// <summary>Geometry > New, the wizard answered by <paramref name="answer"/>; what the answer throws fails the test.</summary>
        static void NewGeometry(Host host, Action<Form> answer)
        {
            ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
            ExceptionDispatchInfo failed = null;
            Assert.Equal(0, Programs.Answering(() => host.GeometryManager.HandleCmd(new MenuItemWrapper("RibbonGeometryNew")), form =>
            {
                if (!(form is NewGeometryWizardForm))
                    return false;
                try { answer(form); }
                catch (Exception e) { failed = ExceptionDispatchInfo.Capture(e); form.Hide(); }
                return true;
            }));
            failed?.Throw();
        }

        static T Find<T>(Control form, string name) where T : Control => Programs.All(form).OfType<T>().Single(c => c.Name == name);

        static WizardPage Shown(Form form) => Programs.All(form).OfType<WizardPage>().Single();

        /// <summary>Presses the wizard's button, which is shown and enabled.</summary>
        static void Press(Form form, string button)
        {
            var found = Find<Button>(form, button);
            Assert.True(found.Visible && found.Enabled, button);
            found.PerformClick();
        }

        /// <summary>Next from the welcome page, the type picked (as <paramref name="pick"/> picks it), Next: its pages are made and filled.</summary>
        static void Pick(Form form, Func<ListView, ListViewItem> pick)
        {
            Press(form, "nextButton");
            pick(Find<ListView>(form, "typesList")).Selected = true;
            Press(form, "nextButton");
            Assert.IsType<GeometryWizardPage>(Shown(form));
        }

        /// <summary>
        /// Every type the wizard lists makes and fills its pages (NewGeometryWizardForm.AddPages), and Next shows them in turn up
        /// to the finish page or to a page that asks for what its defaults leave out (a new geometry's zero compliance or
        /// inertia on the constants page, an interfacial's name), which keeps the wizard where it is.
        /// </summary>
        [Theory]
        [InlineData("AR")]
        [InlineData("G2")]
        [InlineData("G3")]
        public void EveryTypeTheWizardListsOpensItsPages(string instrument)
        {
            On(instrument, host =>
            {
                int count = 1;
                for (int i = 0; i < count; i++)
                    NewGeometry(host, form =>
                    {
                        Pick(form, list => list.Items[(count = list.Items.Count) > i ? i : 0]);
                        for (WizardPage page = null; page != Shown(form) && !Find<Button>(form, "finishButton").Visible;)
                        {
                            page = Shown(form);
                            Press(form, "nextButton");
                        }
                        // Short of the finish page, back to the type page, from where Cancel closes the wizard (a page whose box
                        // refused its value keeps it open).
                        while (!Find<Button>(form, "finishButton").Visible && !(Shown(form) is GeometryTypeSelectWizardPage))
                            Press(form, "backButton");
                        Press(form, "cancelButton");
                    });
                Assert.Equal(new[] { 6, 11, 13 }[Array.IndexOf(new[] { "AR", "G2", "G3" }, instrument)], count);
            });
        }

        /// <summary>
        /// On the G2, a parallel plate with a typed diameter and gap and a picked material (and the constants that a new G2
        /// geometry leaves at zero): Finish saves it (NewGeometryWizardForm.CreateGeometryDocument) in the user's geometry
        /// folder, and the geometry read back from its file holds those values.
        /// </summary>
        [Fact]
        public void TheG2sWizardMakesAParallelPlateThatIsSavedWithItsValues()
        {
            On("G2", host =>
            {
                NewGeometry(host, form =>
                {
                    Pick(form, Listed(GeometryType.ParallelPlate));
                    var page = Shown(form);
                    Find<ComboBox>(page, "comboBoxMaterial").SelectedIndex = 3;
                    Type(page, ("comboBoxDiameter", "20"), ("textBoxGap", "1.2"));
                    Press(form, "nextButton");
                    Type(Shown(form), ("textBoxCompliance", "1e-5"), ("textBoxLowerCompliance", "1e-5"), ("textBoxInertia", "2e-6"));
                    Press(form, "nextButton");
                    Press(form, "nextButton");
                    Press(form, "finishButton");
                });

                var plate = Saved<ParallelPlate>(host);
                Assert.Equal(new[] { 0.02, 0.0012, 3, 1e-5, 2e-6 }, new[] { plate.Diameter, plate.Gap, plate.Material, plate.Compliance, plate.Inertia }.Select(v => Math.Round(v, 9)));
            });
        }

        /// <summary>
        /// Each geometry is saved as the type picked: on the G2 an interfacial made with the DWR and one with the Du Noüy ring
        /// are read back with their bob, and the shear sandwich (listed as the rectangular one) is read back rectangular; on the
        /// G3 a cone's angle typed in the unit its page shows (arc seconds, as the cone holds it: 2° is 7200) is read back as
        /// that angle, and an interfacial made with the DWR is read back with its bob and is the instrument's selected geometry,
        /// its selection run to its end (no 29127). The G3 stand-in stops before Finish, so that no timed update of the
        /// frequency limits comes while the program selects the new geometry: the limits' update and the selection each wait
        /// for the other's lock (first-commit AresG3Limits.onFreqLimitChanged against geometryFactors_Changed), and the program
        /// stalls.
        /// </summary>
        [Fact]
        public void TheWizardSavesEachGeometryAsPickedWithItsAngleInThePagesUnit()
        {
            On("G2", host =>
            {
                foreach (var (bob, saved) in new[] { ("radioButtonDWR", InterfacialGeometry.InterfacialBobType.Dwr), ("radioButtonDuNoüyRing", InterfacialGeometry.InterfacialBobType.DuNoüyRing) })
                {
                    NewGeometry(host, form =>
                    {
                        Pick(form, Listed(GeometryType.InterfacialDoubleWallRing));
                        Find<RadioButton>(Shown(form), bob).PerformClick();
                        Press(form, "nextButton");
                        Press(form, "nextButton");
                        Type(Shown(form), ("textBoxName", bob));
                        Press(form, "nextButton");
                        Press(form, "finishButton");
                    });
                    Assert.Equal((int)saved, (int)Saved<InterfacialGeometry>(host).GetDimension(RheologyScalarIds.InterfacialBobType));
                }
                NewGeometry(host, form =>
                {
                    Pick(form, Listed(GeometryType.ShearSandwichRectangular));
                    for (int i = 0; i < 3; i++)
                        Press(form, "nextButton");
                    Press(form, "finishButton");
                });
                Assert.True(Saved<ShearSandwich>(host).IsRectangular);
            });
            On("G3", host =>
            {
                NewGeometry(host, form =>
                {
                    Pick(form, Listed(GeometryType.ConeAndPlate));
                    var page = (GeometryWizardPage)Shown(form);
                    Assert.Equal("″", Find<Label>(page, "unitsAngle").Text);
                    Type(page, ("comboBoxAngle", "7200"), ("comboBoxDiameter", "40"));
                    Press(form, "nextButton");
                    Type(Shown(form), ("textBoxCompliance", "1e-5"), ("textBoxLowerCompliance", "1e-5"), ("textBoxInertia", "2e-6"));
                    Press(form, "nextButton");
                    Press(form, "nextButton");
                    AresG3StandIn.Stop(G3Address);
                    Press(form, "finishButton");
                });
                Assert.Equal(7200, Saved<ConeAndPlate>(host).Angle);
                NewGeometry(host, form =>
                {
                    Pick(form, Listed(GeometryType.InterfacialAresDWR));
                    Find<RadioButton>(Shown(form), "radioButtonDWR").PerformClick();
                    Press(form, "nextButton");
                    Press(form, "nextButton");
                    Type(Shown(form), ("textBoxName", "radioButtonDWR"));
                    Press(form, "nextButton");
                    Press(form, "finishButton");
                });
                Assert.Equal((int)InterfacialGeometry.InterfacialBobType.Dwr, (int)Saved<InterfacialGeometry>(host).GetDimension(RheologyScalarIds.InterfacialBobType));
                Assert.Equal("radioButtonDWR", host.GeometryManager.SelectedGeometry.Name);
                Assert.DoesNotContain(host.Notifications, n => n.StartsWith("29127"));
            });
        }

        /// <summary>
        /// On the G3, the torsion fixture made a cylinder (its page's cylindrical choice) with a typed 10 mm diameter: the
        /// geometry read back from its file has the normal force factor 1 / (π r²), about 12 732 1/m².
        /// </summary>
        [Fact]
        public void TheG3sWizardMakesATorsionCylinderWhoseNormalForceFactorIsOneOverItsArea()
        {
            On("G3", host =>
            {
                NewGeometry(host, form =>
                {
                    Pick(form, Listed(GeometryType.TorsionRectangular));
                    var page = Shown(form);
                    Find<RadioButton>(page, "radioButtonCylindrical").PerformClick();
                    Type(page, ("textBoxDiameter", "10"));
                    Press(form, "nextButton");
                    Type(Shown(form), ("textBoxCompliance", "1e-5"), ("textBoxLowerCompliance", "1e-5"), ("textBoxInertia", "2e-6"));
                    Press(form, "nextButton");
                    Press(form, "nextButton");
                    AresG3StandIn.Stop(G3Address);
                    Press(form, "finishButton");
                });
                var cylinder = Saved<CalroVex.CommonComponents.InstrumentAresG3.Geometries.TorsionFixture>(host);
                Assert.Equal(0.01, cylinder.Diameter, 9);
                Assert.Equal(1 / (Math.PI * 0.005 * 0.005), cylinder.NormalForceFactor, 6);
            });
        }

        /// <summary>
        /// On the AR, a double wall couette whose outer bob diameter is typed wider than its outer cup (40 mm against the
        /// cup's 37 mm): Next keeps the wizard on its dimensions page.
        /// </summary>
        [Fact]
        public void TheArsWizardKeepsADoubleWallCouetteWhoseOuterBobIsWiderThanItsCupOnItsPage()
        {
            On("AR", host =>
            {
                NewGeometry(host, form =>
                {
                    Pick(form, Listed(GeometryType.DoubleWallCouette));
                    var page = Shown(form);
                    Type(page, ("textBoxOutsideBobDiameter", "40"));
                    Press(form, "nextButton");
                    Assert.Same(page, Shown(form));
                    Type(page, ("textBoxOutsideBobDiameter", "35"));
                    Press(form, "backButton");
                    Press(form, "cancelButton");
                });
            });
        }

        /// <summary>
        /// A G2 cone (made by the G2's geometry factory) given a zero diameter and then an angle (so its factors are worked
        /// out): its invalid reason is the zero diameter (7938); given its diameter back, it is valid with no reason left
        /// that would stop a run.
        /// </summary>
        [Fact]
        public void AConeWithAZeroDiameterReportsThatReasonUntilItHasADiameterAgain()
        {
            On("G2", host =>
            {
                var cone = (ConeAndPlate)((IInstrumentGeometry)host.Instrument).GeometryFactory.Create(GeometryType.ConeAndPlate);
                cone.Diameter = 0;
                cone.Angle = 7200;
                Assert.Equal(7938, cone.InvalidGeometryReason);
                cone.Diameter = 0.025;
                Assert.True(cone.IsValid);
                Assert.Equal(0, cone.InvalidGeometryReason);
            });
        }

        static Func<ListView, ListViewItem> Listed(GeometryType type) => list => list.Items.Cast<ListViewItem>().Single(item => ((AvailableGeometry)item.Tag).Type == type);

        /// <summary>The geometry of the file Finish wrote last in the user's geometry folder, read back.</summary>
        static T Saved<T>(Host host) where T : class, IGeometry
        {
            var saved = Directory.GetFiles(host.GeometryManager.UserGeometryDirectory, "*" + GeometryDoc.FileExtension).OrderBy(File.GetLastWriteTimeUtc).Last();
            return Assert.IsAssignableFrom<T>(((GeometryDoc)new GeometryDocLoader().Load(saved, ((IInstrumentGeometry)host.Instrument).GeometryFactory)).Geometry);
        }

        /// <summary>Types each text into its box and leaves the box, as a user tabs from it.</summary>
        static void Type(Control page, params (string box, string text)[] texts)
        {
            foreach (var (box, text) in texts)
            {
                var control = Find<Control>(page, box);
                Assert.True(control.Focus(), box);
                control.Text = text;
            }
            Assert.True(Find<Control>(page, texts[0].box).Focus());
        }
    }
}
