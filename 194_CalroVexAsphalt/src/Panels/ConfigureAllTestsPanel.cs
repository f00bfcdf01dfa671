/*
 * Shows two scalar settings in a three-column table of caption, edit box and unit label, and ties
 * them to the handler's configuration scalar pool through a ConfigurationScalarsFormHelper. The
 * helper is created in the constructor and Handler reads and writes straight through to it.
 * Controls are bound only when Load fires with a handler already set, so Handler must be assigned
 * before the panel is first shown. Saving goes through the same helper, and disposing releases the
 * helper and the error provider once.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels {
    /// <summary>
    /// Holds the settings common to all tests: the equilibration time and the trim gap offset
    /// that a test uses when its "use common" box is ticked. Scalar-backed controls are bound by
    /// the helper on load and saved back by SaveConfigurationSettingsIfChanged.
    /// </summary>
    public class ConfigureAllTestsPanel : UserControl, IConfigurationPanelSave {
        /// <summary>
        /// These ids are passed as they are to InitializePanelHelper on load, so they are the only
        /// scalars the helper is given.
        /// </summary>
        private readonly Guid[] _scalarIds = new[] {
            AsphaltScalarIds.AsphaltEquilibrationTime,
            AsphaltScalarIds.AsphaltTrimGapOffset
        };
        /// <summary>
        /// Guards Dispose so the helper and the error provider are released at most once, even if
        /// Dispose runs again.
        /// </summary>
        private bool _alreadyDisposed;
        private TableLayoutPanel mainPanel;
        private Label label1;
        private TextBox Link_AsphaltEquilibrationTime_E;
        private Label Link_AsphaltEquilibrationTime_U;
        private Label label2;
        private TextBox Link_AsphaltTrimGapOffset_E;
        private Label Link_AsphaltTrimGapOffset_U;
        private ErrorProvider errorProvider;

        public ConfigureAllTestsPanel() {
            // Created before anything else because the Handler property delegates to it and would
            // throw on a null helper.
            ConfigurationScalarsHelper = new ConfigurationScalarsFormHelper();
            InitializeComponent();
        }

        public AsphaltConfigure Handler {
            get { return ConfigurationScalarsHelper.Handler; }
            set { ConfigurationScalarsHelper.Handler = value; }
        }

        private ConfigurationScalarsFormHelper ConfigurationScalarsHelper { get; set; }

        public void SaveConfigurationSettingsIfChanged() {
            ConfigurationScalarsHelper.SaveSettingsIfChanged();
        }

        private void ConfigureAllTestsPanelLoad(object sender, EventArgs e) {
            ForeColor = MainAsphaltForm.PrimaryButtonColor;
            // Without a Handler, the scalar controls stay unbound.
            if (Handler != null) {
                // Binds using the handler's scalar pool, this panel, mainPanel and the error
                // provider, limited to _scalarIds.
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

        protected override void Dispose(bool disposing) {
            if (disposing && !_alreadyDisposed) {
                _alreadyDisposed = true;
                if (ConfigurationScalarsHelper != null) {
                    ConfigurationScalarsHelper.Dispose();
                }
                if (errorProvider != null) {
                    errorProvider.Dispose();
                }
            }
            // The base class is disposed on every call, including calls with disposing false.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column 0 holds captions, column 1 holds edit boxes 80 pixels wide and column 2 holds
        /// unit labels; Load is wired here, so binding waits for the first show.
        /// </summary>
        private void InitializeComponent() {
            mainPanel = new TableLayoutPanel();
            label1 = new Label();
            Link_AsphaltEquilibrationTime_E = new TextBox();
            Link_AsphaltEquilibrationTime_U = new Label();
            label2 = new Label();
            Link_AsphaltTrimGapOffset_E = new TextBox();
            Link_AsphaltTrimGapOffset_U = new Label();
            errorProvider = new ErrorProvider();
            mainPanel.SuspendLayout();
            SuspendLayout();

            mainPanel.ColumnCount = 3;
            mainPanel.RowCount = 2;
            mainPanel.AutoSize = true;
            mainPanel.Dock = DockStyle.Top;
            mainPanel.Name = "mainPanel";
            mainPanel.Controls.Add(label1, 0, 0);
            mainPanel.Controls.Add(Link_AsphaltEquilibrationTime_E, 1, 0);
            mainPanel.Controls.Add(Link_AsphaltEquilibrationTime_U, 2, 0);
            mainPanel.Controls.Add(label2, 0, 1);
            mainPanel.Controls.Add(Link_AsphaltTrimGapOffset_E, 1, 1);
            mainPanel.Controls.Add(Link_AsphaltTrimGapOffset_U, 2, 1);

            label1.AutoSize = true;
            label1.Anchor = AnchorStyles.Left;
            label1.Name = "label1";
            label1.Text = "Equilibration time";
            Link_AsphaltEquilibrationTime_E.Name = "Link_AsphaltEquilibrationTime_E";
            Link_AsphaltEquilibrationTime_E.Width = 80;
            Link_AsphaltEquilibrationTime_U.AutoSize = true;
            Link_AsphaltEquilibrationTime_U.Anchor = AnchorStyles.Left;
            Link_AsphaltEquilibrationTime_U.Name = "Link_AsphaltEquilibrationTime_U";

            label2.AutoSize = true;
            label2.Anchor = AnchorStyles.Left;
            label2.Name = "label2";
            label2.Text = "Trim gap offset";
            Link_AsphaltTrimGapOffset_E.Name = "Link_AsphaltTrimGapOffset_E";
            Link_AsphaltTrimGapOffset_E.Width = 80;
            Link_AsphaltTrimGapOffset_U.AutoSize = true;
            Link_AsphaltTrimGapOffset_U.Anchor = AnchorStyles.Left;
            Link_AsphaltTrimGapOffset_U.Name = "Link_AsphaltTrimGapOffset_U";

            errorProvider.ContainerControl = this;

            Controls.Add(mainPanel);
            Name = "ConfigureAllTestsPanel";
            Load += ConfigureAllTestsPanelLoad;
            mainPanel.ResumeLayout(false);
            mainPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
