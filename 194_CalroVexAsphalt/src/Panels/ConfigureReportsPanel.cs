/*
 * Lets the user edit report settings and pick one of two display formats for strain values. The
 * constructor builds two prepared overrides for the strain unit. It then checks one of two radio
 * buttons, based on the override the user already has, and checking a button adds the matching
 * override to the shared user override collection. On Load, if a Handler has been assigned, the
 * scalars listed in _scalarIds are handed to a form helper together with mainPanel and the error
 * provider. Saving and disposal are passed through to that same helper.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt.Panels {
    public class ConfigureReportsPanel : UserControl, IConfigurationPanelSave {
        private bool _alreadyDisposed;
        /// <summary>
        /// Scalars that InitializePanelHelper receives from the Handler's scalar pool when the
        /// panel loads.
        /// </summary>
        private readonly Guid[] _scalarIds = new[] {
            AsphaltScalarIds.AsphaltPrintoutAfterCompletion,
            AsphaltScalarIds.AsphaltGeneratePdf,
            AsphaltScalarIds.AsphaltModelDescription,
            AsphaltScalarIds.AsphaltBearingTypeDescription,
            AsphaltScalarIds.AsphaltTemperatureControlDescription
        };
        /// <summary>
        /// Set in InitPrecisionSettings before either radio button is checked, because checking one
        /// runs PrecisionRadioButton_CheckedChanged, which adds to this collection.
        /// </summary>
        private VariableOverrideCollection _userOverrides;
        /// <summary>
        /// Both overrides are prepared once in InitPrecisionSettings and are added again each time
        /// their radio button becomes the current choice.
        /// </summary>
        private VariableOverride _strainOverrideAASHTO;
        private VariableOverride _strainOverrideASTM;
        /// <summary>
        /// Id shared by both prepared overrides and used to look up the user's existing strain
        /// override.
        /// </summary>
        private readonly Guid StrainUnitId = new Guid("2ceed243-ac18-4792-9dc0-84c0c7ba878c");
        /// <summary>
        /// ASTM pairs precision 1 with Auto style and AASHTO pairs precision 4 with Scientific;
        /// only the AASHTO pair is compared when the stored choice is read back.
        /// </summary>
        private readonly DoubleFormatter.DoubleFormat outputStyleASTM = DoubleFormatter.DoubleFormat.Auto;
        private readonly int precisionASTM = 1;
        private readonly DoubleFormatter.DoubleFormat outputStyleAASHTO = DoubleFormatter.DoubleFormat.Scientific;
        private readonly int precisionAASHTO = 4;

        private IContainer components;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private Panel mainPanel;
        private CheckBox Link_AsphaltPrintoutAfterCompletion_E;
        private CheckBox Link_AsphaltGeneratePdf_E;
        private GroupBox groupBox1;
        private TextBox Link_AsphaltTemperatureControlDescription_E;
        private Label label3;
        private TextBox Link_AsphaltBearingTypeDescription_E;
        private Label label2;
        private TextBox Link_AsphaltModelDescription_E;
        private Label label1;
        private ErrorProvider errorProvider;
        private GroupBox groupBox2;
        private RadioButton radioButtonAASHTO;
        private RadioButton radioButtonASTM;

        /// <summary>
        /// The helper is created first so that Handler can be set right after construction.
        /// InitializeComponent must run before InitPrecisionSettings, which checks radio buttons
        /// that InitializeComponent creates and wires to the CheckedChanged handler.
        /// </summary>
        public ConfigureReportsPanel() {
            ConfigurationScalarsHelper = new ConfigurationScalarsFormHelper();
            InitializeComponent();
            InitPrecisionSettings();
        }

        public AsphaltConfigure Handler {
            get { return ConfigurationScalarsHelper.Handler; }
            set { ConfigurationScalarsHelper.Handler = value; }
        }

        private ConfigurationScalarsFormHelper ConfigurationScalarsHelper { get; set; }

        public void SaveConfigurationSettingsIfChanged() {
            ConfigurationScalarsHelper.SaveSettingsIfChanged();
        }

        private void ConfigureReportsPanelLoad(object sender, EventArgs e) {
            groupBox1.ForeColor = MainAsphaltForm.PrimaryButtonColor;
            ForeColor = MainAsphaltForm.PrimaryButtonColor;
            // Without a Handler no scalars are passed to the helper, so Handler has to be assigned
            // before the panel loads.
            if (Handler != null) {
                ConfigurationScalarsHelper.InitializePanelHelper(
                    mainPanel,
                    Handler.ConfigurationScalars.ScalarPool,
                    this,
                    errorProvider,
                    _scalarIds,
                    false
                );
            }
        }

        private void DisposeMain(bool disposing) {
            // The work runs once and only for explicit disposal, so a second Dispose call or a
            // disposing=false call does not dispose the helper again.
            if (!disposing || _alreadyDisposed) {
                return;
            }
            _alreadyDisposed = true;
            if (ConfigurationScalarsHelper != null) {
                ConfigurationScalarsHelper.Dispose();
            }
        }

        private void PrecisionRadioButton_CheckedChanged(object sender, EventArgs e) {
            // This handler can run for both buttons when the choice switches. It reads the AASHTO
            // button rather than sender, so every call adds the override for the current choice,
            // with duplicate ids disallowed.
            if (radioButtonAASHTO.Checked) {
                _userOverrides.AddOverride(_strainOverrideAASHTO, AllowDuplicateIds.DisAllow);
            } else {
                _userOverrides.AddOverride(_strainOverrideASTM, AllowDuplicateIds.DisAllow);
            }
        }

        private void InitPrecisionSettings() {
            var variablesHandler = AsphaltVariableSupport.Instance.VariablesHandler;

            _strainOverrideAASHTO = new VariableOverride(StrainUnitId);
            _strainOverrideAASHTO.AddSetting(OverrideSetting.Precision, variablesHandler.VariablePreferences.Clone(), precisionAASHTO);
            _strainOverrideAASHTO.AddSetting(OverrideSetting.OutputStyle, variablesHandler.VariablePreferences.Clone(), (int)outputStyleAASHTO);

            _strainOverrideASTM = new VariableOverride(StrainUnitId);
            _strainOverrideASTM.AddSetting(OverrideSetting.Precision, variablesHandler.VariablePreferences.Clone(), precisionASTM);
            _strainOverrideASTM.AddSetting(OverrideSetting.OutputStyle, variablesHandler.VariablePreferences.Clone(), (int)outputStyleASTM);


            _userOverrides = AsphaltVariableSupport.Instance.VariablesHandler.UserOverrides;
            var strainUnitOverride = _userOverrides.Find(StrainUnitId);
            if (strainUnitOverride != null) {
                // A setting missing from the stored override reads as 0, which never equals the
                // AASHTO precision of 4, so the panel falls back to ASTM.
                var precision = (int) strainUnitOverride.FindSetting(OverrideSetting.Precision, variablesHandler.VariablePreferences, 0);
                var outputStyle = (DoubleFormatter.DoubleFormat) strainUnitOverride.FindSetting(OverrideSetting.OutputStyle, variablesHandler.VariablePreferences, 0);
                // Example: a stored precision of 4 with Scientific style checks AASHTO, while
                // precision 4 with Auto, or any other pair, checks ASTM.
                if (precision == precisionAASHTO && outputStyle == outputStyleAASHTO) {
                    radioButtonAASHTO.Checked = true;
                } else {
                    radioButtonASTM.Checked = true;
                }
            } else {
                // With no stored override ASTM is the default, and checking it adds the ASTM
                // override at once through the CheckedChanged handler.
                radioButtonASTM.Checked = true;
            }
        }

        #region clean up code
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Components are disposed first, then the helper through DisposeMain, then the base
            // control.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureReportsPanel));
            tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            mainPanel = new Panel();
            groupBox2 = new GroupBox();
            radioButtonAASHTO = new RadioButton();
            radioButtonASTM = new RadioButton();
            groupBox1 = new GroupBox();
            Link_AsphaltTemperatureControlDescription_E = new TextBox();
            label3 = new Label();
            Link_AsphaltBearingTypeDescription_E = new TextBox();
            label2 = new Label();
            Link_AsphaltModelDescription_E = new TextBox();
            label1 = new Label();
            Link_AsphaltGeneratePdf_E = new CheckBox();
            Link_AsphaltPrintoutAfterCompletion_E = new CheckBox();
            errorProvider = new ErrorProvider(components);
            tableLayoutPanel1.SuspendLayout();
            mainPanel.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(mainPanel, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // mainPanel
            // 
            resources.ApplyResources(mainPanel, "mainPanel");
            mainPanel.BackColor = Color.Transparent;
            mainPanel.Controls.Add(groupBox2);
            mainPanel.Controls.Add(groupBox1);
            mainPanel.Controls.Add(Link_AsphaltGeneratePdf_E);
            mainPanel.Controls.Add(Link_AsphaltPrintoutAfterCompletion_E);
            mainPanel.Name = "mainPanel";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(radioButtonAASHTO);
            groupBox2.Controls.Add(radioButtonASTM);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // radioButtonAASHTO
            // 
            resources.ApplyResources(radioButtonAASHTO, "radioButtonAASHTO");
            radioButtonAASHTO.Name = "radioButtonAASHTO";
            radioButtonAASHTO.UseVisualStyleBackColor = true;
            radioButtonAASHTO.CheckedChanged += PrecisionRadioButton_CheckedChanged;
            // 
            // radioButtonASTM
            // 
            resources.ApplyResources(radioButtonASTM, "radioButtonASTM");
            radioButtonASTM.Checked = false;
            radioButtonASTM.Name = "radioButtonASTM";
            radioButtonASTM.TabStop = true;
            radioButtonASTM.UseVisualStyleBackColor = true;
            radioButtonASTM.CheckedChanged += PrecisionRadioButton_CheckedChanged;
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(Link_AsphaltTemperatureControlDescription_E);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(Link_AsphaltBearingTypeDescription_E);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(Link_AsphaltModelDescription_E);
            groupBox1.Controls.Add(label1);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // Link_AsphaltTemperatureControlDescription_E
            // 
            resources.ApplyResources(Link_AsphaltTemperatureControlDescription_E, "Link_AsphaltTemperatureControlDescription_E");
            Link_AsphaltTemperatureControlDescription_E.Name = "Link_AsphaltTemperatureControlDescription_E";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // Link_AsphaltBearingTypeDescription_E
            // 
            resources.ApplyResources(Link_AsphaltBearingTypeDescription_E, "Link_AsphaltBearingTypeDescription_E");
            Link_AsphaltBearingTypeDescription_E.Name = "Link_AsphaltBearingTypeDescription_E";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // Link_AsphaltModelDescription_E
            // 
            resources.ApplyResources(Link_AsphaltModelDescription_E, "Link_AsphaltModelDescription_E");
            Link_AsphaltModelDescription_E.BackColor = SystemColors.Window;
            Link_AsphaltModelDescription_E.Name = "Link_AsphaltModelDescription_E";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // Link_AsphaltGeneratePdf_E
            // 
            resources.ApplyResources(Link_AsphaltGeneratePdf_E, "Link_AsphaltGeneratePdf_E");
            Link_AsphaltGeneratePdf_E.Name = "Link_AsphaltGeneratePdf_E";
            Link_AsphaltGeneratePdf_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltPrintoutAfterCompletion_E
            // 
            resources.ApplyResources(Link_AsphaltPrintoutAfterCompletion_E, "Link_AsphaltPrintoutAfterCompletion_E");
            Link_AsphaltPrintoutAfterCompletion_E.Name = "Link_AsphaltPrintoutAfterCompletion_E";
            Link_AsphaltPrintoutAfterCompletion_E.UseVisualStyleBackColor = true;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // ConfigureReportsPanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(tableLayoutPanel1);
            DoubleBuffered = true;
            Name = "ConfigureReportsPanel";
            Load += ConfigureReportsPanelLoad;
            tableLayoutPanel1.ResumeLayout(false);
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
        }
    }
}
