/*
 * Shows a test's configuration form inside a user control and saves its settings when they have
 * changed. On load it asks TestHelper for the form and keeps it only if it implements
 * IAsphaltForm. It then initialises the form with the test's configuration scalars and docks it
 * into hostPanel. A handler on the scalar pool's change events marks the settings as changed and,
 * for parameters that use a common scalar, copies the current application value into the test's
 * scalars. Disposal detaches that handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Properties;
using CalroVex.Utils;

// ReSharper disable once CheckNamespace
namespace CalroVex.Asphalt.Panels
{
    public partial class ConfigureTestPanel : UserControl, IConfigurationPanelSave
    {        
        /// <summary>
        /// Supplies the test title on load; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private readonly AsphaltConfigure _handler;

        /// <summary>
        /// Set only when the loaded configuration form implements IAsphaltForm; while it is null,
        /// nothing is saved.
        /// </summary>
        private AsphaltAdd.IAsphaltForm Form { get; set; }

        public ConfigureTestPanel()
        {
            InitializeComponent();
        }

        public ConfigureTestPanel(AsphaltConfigure handler, TestDefinition test)
        {
            InitializeComponent();

            _handler = handler;

            BackColor = Color.Transparent;
            AsphaltUtilities.SetGroupBoxForeColor(tableLayoutPanel,MainAsphaltForm.PrimaryButtonColor);
            
            TestHelper = new TestHelper(test);
        }

        private TestHelper TestHelper { get; set; }

        private bool SettingsChanged { get; set; }

        public void SaveConfigurationSettingsIfChanged()
        {
            // A save needs three things: a scalar change has been seen, a form was loaded, and
            // that form reports no controls in error.
            if (SettingsChanged && Form != null && !Form.HasControlsInError)
            {
                TestHelper.SaveConfigurationSettings();
            }
        }       

        private void ConfigureTestPanelLoad(object sender, EventArgs e)
        {
            LoadTestForm();

            if (_handler != null)
            {                
                _testTitle.Text = _handler.TestTitle;
            }

        }

        private void LoadTestForm()
        {
            var formAsControl = TestHelper.GetConfigurationForm(TestHelper.Test);

            if (formAsControl != null)
            {
                if (formAsControl is AsphaltAdd.IAsphaltForm updatedForm)
                {
                    Form = updatedForm;

                    // The handler is attached before InitializeForm, so any scalar changes raised
                    // while the form initialises also reach ScalarsChanged.
                    TestHelper.ConfigurationScalars.ScalarPool.Events.OnChanged += 
                        ScalarsChanged;
                    updatedForm.InitializeForm(TestHelper.ConfigurationScalars);
                    updatedForm.SetGroupBoxForeColor(MainAsphaltForm.PrimaryButtonColor);

                    var mainForm = Utils.MainApp.App.MainForm as MainAsphaltForm;

                    if (mainForm != null)
                    {
                        mainForm.Message = Resources.PopulateFormConfigure;
                    }

                    formAsControl.Dock = DockStyle.Fill;
                    formAsControl.Parent = hostPanel;
                }
                else
                {
                    // A control that is not an IAsphaltForm is discarded, and hostPanel stays
                    // empty.
                    formAsControl.Dispose();
                }
            }
        }

        private void DisposeMain(bool disposing)
        {
            // This undoes the subscription made in LoadTestForm. TestHelper is null when the
            // parameterless constructor was used.
            if (disposing && TestHelper != null)
            {             
                TestHelper.ConfigurationScalars.ScalarPool.Events.OnChanged -=
                    ScalarsChanged;
            }
        }

        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            var commonParameters = TestHelper.GetUsedCommonParameters();
            var changedScalarIds = new List<Guid>();
                        
            // The loop stops at the first event with a non-empty scalar id, so each batch collects
            // at most one id; events for ids A then B yield just [A].
            for (var i = 0; i < e.Count; i++)
            {
                var scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);

                if (scalarId != Guid.Empty)
                {
                    SettingsChanged = true;
                    changedScalarIds.Add(scalarId);
                    break;
                }
            }

            // Copying needs both a changed id and at least one parameter that uses a common
            // scalar.
            if (changedScalarIds.Count > 0 && commonParameters.Count > 0)
            {
                CopyCommonScalars(commonParameters, changedScalarIds);
            }
        }

        private void CopyCommonScalars(List<TestParameter> commonParameters, IEnumerable<Guid> changedScalarIds)
        {
            using (Transaction.On(TestHelper.ConfigurationScalars.ScalarPool))
            {
                foreach (var changedScalarId in changedScalarIds)
                {
                    CopyCommonParameter(changedScalarId, commonParameters,
                        AsphaltApp.Instance.Configuration);
                }
            }
        }

        /// <summary>
        /// For each common parameter whose use-common scalar id equals the changed id, this looks
        /// up a scalar id from the parameter's name. It reads that scalar's current value from the
        /// application configuration and writes it into the test's configuration scalars.
        /// </summary>
        private void CopyCommonParameter(Guid scalarId, IEnumerable<TestParameter> commonParameters,
            AsphaltConfigure configure)
        {
            foreach (var commonParameter in commonParameters)
            {
                var id = commonParameter.GetUseCommonScalarId();

                if (id != Guid.Empty && id == scalarId)
                {
                    var newScalarId = ScalarHelper.GetScalarId(commonParameter.Name);

                    if (newScalarId != Guid.Empty)
                    {
                        var curValueAsDouble = configure.GetConfigurationDoubleValue(
                            newScalarId);

                        // A NaN value is treated as having no value, so the test's scalar keeps
                        // its old value.
                        if (!double.IsNaN(curValueAsDouble))
                        {
                            TestHelper.ConfigurationScalars.SetDouble(newScalarId,
                                curValueAsDouble);
                        }
                    }
                }
            }
        }
    }
}
