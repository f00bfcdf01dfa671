/*
 * Shows and edits the connected-balance settings in the application's ResultsManagerSettings: an
 * on/off checkbox and pan and sample weight thresholds in milligrams. The constructor builds the
 * controls, then InitializeControls copies the current settings into them. Toggling the checkbox
 * enables or disables the threshold table. SaveDataChanges writes the controls back to the same
 * settings object and, when it supports property editing, applies it to workspace properties.
 */
using System;
using System.Windows.Forms;
using Trios.DocumentManagers;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils;

namespace Trios.OptionsDialog
{
	public class ConnectedBalanceSettingsPanel : Panel, IOptionsPanel {
        private Panel panelHighlineSubHeader;
        private OptionsBorderBox header1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel controlsPanel;
        private CheckBox checkBoxEnabled;
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox textBoxPanWeightThresholdInMilligrams;
        private TableLayoutPanel tableLayoutPanelThresholds;
        private TextBox textBoxSampleWeightThresholdInMilligrams;
        private Label label2;

        public ConnectedBalanceSettingsPanel() {
			InitializeComponent();
			// Must follow InitializeComponent, because InitializeControls writes to the controls
			// it creates.
			InitializeControls();
		}

		public string PanelName {
			get {
				return "ConnectedBalanceSettingsPanel";
			}
		}

		public bool Validate()
		{
            return true;
		}

		public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
		{
            var settings = (ResultsManagerSettings)EuphylliaAppWrap.Instance.ResultsManager.Settings;

            settings.ConnectedBalanceEnabled = this.checkBoxEnabled.Checked;
            double dblThresholdValue;
            // Text that fails to parse, such as "abc", leaves the stored threshold unchanged
            // without any message.
            if (Double.TryParse(textBoxPanWeightThresholdInMilligrams.Text, out dblThresholdValue)) {
                settings.ConnectedBalancePanWeightThresholdInMilligrams = dblThresholdValue;
            }

            if (Double.TryParse(textBoxSampleWeightThresholdInMilligrams.Text, out dblThresholdValue)) {
                settings.ConnectedBalanceSampleWeightThresholdInMilligrams = dblThresholdValue;
            }

            // The cast yields null when the settings do not implement IApplicationPropertiesEdit,
            // and the null-conditional call then skips applying.
            var appWrapInstance = settings as IApplicationPropertiesEdit;
            appWrapInstance?.ApplySettings(appWrapInstance.Clone(), SaveProperties.WorkspaceProperties);

			return true;
		}

		public void InitializeControls()
		{
            var settings = (ResultsManagerSettings)EuphylliaAppWrap.Instance.ResultsManager.Settings;
            checkBoxEnabled.Checked = settings.ConnectedBalanceEnabled;
            textBoxPanWeightThresholdInMilligrams.Text = settings.ConnectedBalancePanWeightThresholdInMilligrams.ToString();
            textBoxSampleWeightThresholdInMilligrams.Text = settings.ConnectedBalanceSampleWeightThresholdInMilligrams.ToString();
            // Called explicitly because setting Checked to its current value raises no
            // CheckedChanged event.
            EnableOrDisableThresholds();
        }

        private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e) {
            EnableOrDisableThresholds();
        }

        /// <summary>
        /// Disabling the table also disables the labels and text boxes it contains.
        /// </summary>
        private void EnableOrDisableThresholds() {
            tableLayoutPanelThresholds.Enabled = checkBoxEnabled.Checked;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectedBalanceSettingsPanel));
            this.panelHighlineSubHeader = new System.Windows.Forms.Panel();
            this.header1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.controlsPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanelThresholds = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxSampleWeightThresholdInMilligrams = new System.Windows.Forms.TextBox();
            this.textBoxPanWeightThresholdInMilligrams = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            this.tableLayoutPanelThresholds.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHighlineSubHeader
            // 
            resources.ApplyResources(this.panelHighlineSubHeader, "panelHighlineSubHeader");
            this.panelHighlineSubHeader.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panelHighlineSubHeader.Name = "panelHighlineSubHeader";
            // 
            // header1
            // 
            resources.ApplyResources(this.header1, "header1");
            this.header1.BackColor = System.Drawing.SystemColors.Window;
            this.header1.Name = "header1";
            this.header1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.header1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelHighlineSubHeader, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.controlsPanel, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // controlsPanel
            // 
            this.controlsPanel.Controls.Add(this.tableLayoutPanelThresholds);
            this.controlsPanel.Controls.Add(this.checkBoxEnabled);
            resources.ApplyResources(this.controlsPanel, "controlsPanel");
            this.controlsPanel.Name = "controlsPanel";
            // 
            // tableLayoutPanelThresholds
            // 
            resources.ApplyResources(this.tableLayoutPanelThresholds, "tableLayoutPanelThresholds");
            this.tableLayoutPanelThresholds.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanelThresholds.Controls.Add(this.textBoxSampleWeightThresholdInMilligrams, 1, 1);
            this.tableLayoutPanelThresholds.Controls.Add(this.textBoxPanWeightThresholdInMilligrams, 1, 0);
            this.tableLayoutPanelThresholds.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanelThresholds.Name = "tableLayoutPanelThresholds";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxSampleWeightThresholdInMilligrams
            // 
            resources.ApplyResources(this.textBoxSampleWeightThresholdInMilligrams, "textBoxSampleWeightThresholdInMilligrams");
            this.textBoxSampleWeightThresholdInMilligrams.Name = "textBoxSampleWeightThresholdInMilligrams";
            // 
            // textBoxPanWeightThresholdInMilligrams
            // 
            resources.ApplyResources(this.textBoxPanWeightThresholdInMilligrams, "textBoxPanWeightThresholdInMilligrams");
            this.textBoxPanWeightThresholdInMilligrams.Name = "textBoxPanWeightThresholdInMilligrams";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxEnabled
            // 
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // ConnectedBalanceSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ConnectedBalanceSettingsPanel";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.controlsPanel.ResumeLayout(false);
            this.controlsPanel.PerformLayout();
            this.tableLayoutPanelThresholds.ResumeLayout(false);
            this.tableLayoutPanelThresholds.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
