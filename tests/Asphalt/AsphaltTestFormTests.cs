using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Asphalt;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Panels;
using CalroVex.Tests.AR;
using CalroVex.Utils;
using Xunit;
using static CalroVex.Tests.DatabaseViewer.Programs;

namespace CalroVex.Tests.Asphalt
{
    /// <summary>
    /// The asphalt tests' forms (194's Tests), made as the asphalt program makes them, their boxes linked to the test's
    /// scalars by name.
    /// </summary>
    [Collection("MainApp")]
    public class AsphaltTestFormTests
    {
        // The program's application object names WPF's FixedDocument (printing), its TestHelper WPF's Panel (a report page).
        static AsphaltTestFormTests() { ArInstrumentTests.AnswerPresentationFramework("System.Windows.Controls.Panel"); }

        /// <summary>
        /// The Original Binder test's Configure form: a temperature and an equilibration time typed into their boxes reach the
        /// test's scalars.
        /// </summary>
        [Fact]
        public void ATemperatureAndAnEquilibrationTimeTypedOnTheOriginalBinderConfigureFormReachTheTestsScalars()
        {
            AsphaltJobsTests.Start(); // the program's start, once in the test run (its scalars and variables are loaded once)
            var test = new TestDefinition
            {
                Name = "OriginalBinder",
                Parameters = new List<TestParameter> { new TestParameter { Name = "AsphaltInitialTemperature" }, new TestParameter { Name = "AsphaltEquilibrationTime" } }
            };
            try
            {
                using (var form = new Form())
                using (var panel = new ConfigureTestPanel(null, test) { Dock = DockStyle.Fill })
                {
                    form.Controls.Add(panel);
                    form.Show(); // its load puts the test's Configure form in it
                    var temperature = All(panel).Single(c => c.Name == "Link_AsphaltInitialTemperature_E");
                    var time = All(panel).Single(c => c.Name == "Link_AsphaltEquilibrationTime_E");
                    // Each typed and tabbed from, which validates it.
                    foreach (var (box, text) in new[] { (temperature, "64"), (time, "600"), (temperature, null) })
                    {
                        Assert.True(box.Focus(), box.Name + (box.Enabled ? "" : " is disabled"));
                        if (text != null) box.Text = text;
                    }

                    ScalarHelper scalars = Get<TestHelper>(panel, "TestHelper").ConfigurationScalars;
                    Assert.Equal(64, scalars.GetDouble(AsphaltScalarIds.AsphaltInitialTemperature));
                    Assert.Equal(600, scalars.GetDouble(AsphaltScalarIds.AsphaltEquilibrationTime));
                }
            }
            finally
            {
                MainApp.App = null;
            }
        }
    }
}
