namespace CalroVex.InstrumentARUI.Options
{
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;
    using Properties = CalroVex.Rheology.AR.InstrumentARUI.Properties;
    
    partial class BqrCalibrationOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrCalibrationOptions));
            this.optionsPanel = new CalroVex.InstrumentARUI.Options.ArOptionsPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.inertialLabel = new System.Windows.Forms.Label();
            this.inertiaComboBox = new System.Windows.Forms.ComboBox();
            this.inertiaCheckBox = new System.Windows.Forms.CheckBox();
            this.frictionLabel = new System.Windows.Forms.Label();
            this.frictionComboBox = new System.Windows.Forms.ComboBox();
            this.frictionCheckBox = new System.Windows.Forms.CheckBox();
            this.rotationalMappingLabel = new System.Windows.Forms.Label();
            this.rotationalMappingComboBox = new System.Windows.Forms.ComboBox();
            this.rotationalMappingCheckBox = new System.Windows.Forms.CheckBox();
            this.zeroGapLabel = new System.Windows.Forms.Label();
            this.zeroGapComboBox = new System.Windows.Forms.ComboBox();
            this.zeroGapCheckBox = new System.Windows.Forms.CheckBox();
            this.optionsPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.tableLayoutPanel3);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.PanelName = null;
            this.optionsPanel.ParentPanel = null;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.inertialLabel, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.inertiaComboBox, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.inertiaCheckBox, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.frictionLabel, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.frictionComboBox, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.frictionCheckBox, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.rotationalMappingLabel, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.rotationalMappingComboBox, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.rotationalMappingCheckBox, 2, 2);
            this.tableLayoutPanel3.Controls.Add(this.zeroGapLabel, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.zeroGapComboBox, 1, 3);
            this.tableLayoutPanel3.Controls.Add(this.zeroGapCheckBox, 2, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // inertialLabel
            // 
            resources.ApplyResources(this.inertialLabel, "inertialLabel");
            this.inertialLabel.Name = "inertialLabel";
            // 
            // inertiaComboBox
            // 
            this.inertiaComboBox.DisplayMember = "Text";
            this.inertiaComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.inertiaComboBox, "inertiaComboBox");
            this.inertiaComboBox.Name = "inertiaComboBox";
            this.inertiaComboBox.ValueMember = "Schedule";
            // 
            // inertiaCheckBox
            // 
            resources.ApplyResources(this.inertiaCheckBox, "inertiaCheckBox");
            this.inertiaCheckBox.Name = "inertiaCheckBox";
            this.inertiaCheckBox.UseVisualStyleBackColor = true;
            // 
            // frictionLabel
            // 
            resources.ApplyResources(this.frictionLabel, "frictionLabel");
            this.frictionLabel.Name = "frictionLabel";
            // 
            // frictionComboBox
            // 
            this.frictionComboBox.DisplayMember = "Text";
            this.frictionComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.frictionComboBox, "frictionComboBox");
            this.frictionComboBox.Name = "frictionComboBox";
            this.frictionComboBox.ValueMember = "Schedule";
            // 
            // frictionCheckBox
            // 
            resources.ApplyResources(this.frictionCheckBox, "frictionCheckBox");
            this.frictionCheckBox.Name = "frictionCheckBox";
            this.frictionCheckBox.UseVisualStyleBackColor = true;
            // 
            // rotationalMappingLabel
            // 
            resources.ApplyResources(this.rotationalMappingLabel, "rotationalMappingLabel");
            this.rotationalMappingLabel.Name = "rotationalMappingLabel";
            // 
            // rotationalMappingComboBox
            // 
            this.rotationalMappingComboBox.DisplayMember = "Text";
            this.rotationalMappingComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.rotationalMappingComboBox, "rotationalMappingComboBox");
            this.rotationalMappingComboBox.Name = "rotationalMappingComboBox";
            this.rotationalMappingComboBox.ValueMember = "Schedule";
            // 
            // rotationalMappingCheckBox
            // 
            resources.ApplyResources(this.rotationalMappingCheckBox, "rotationalMappingCheckBox");
            this.rotationalMappingCheckBox.Name = "rotationalMappingCheckBox";
            this.rotationalMappingCheckBox.UseVisualStyleBackColor = true;
            // 
            // zeroGapLabel
            // 
            resources.ApplyResources(this.zeroGapLabel, "zeroGapLabel");
            this.zeroGapLabel.Name = "zeroGapLabel";
            // 
            // zeroGapComboBox
            // 
            this.zeroGapComboBox.DisplayMember = "Text";
            this.zeroGapComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.zeroGapComboBox, "zeroGapComboBox");
            this.zeroGapComboBox.Name = "zeroGapComboBox";
            this.zeroGapComboBox.ValueMember = "Schedule";
            // 
            // zeroGapCheckBox
            // 
            resources.ApplyResources(this.zeroGapCheckBox, "zeroGapCheckBox");
            this.zeroGapCheckBox.Name = "zeroGapCheckBox";
            this.zeroGapCheckBox.UseVisualStyleBackColor = true;
            // 
            // BqrCalibrationOptions
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.optionsPanel);
            this.Name = "BqrCalibrationOptions";
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.CheckBox zeroGapCheckBox;
        private System.Windows.Forms.CheckBox rotationalMappingCheckBox;
        private System.Windows.Forms.ComboBox rotationalMappingComboBox;
        private System.Windows.Forms.ComboBox frictionComboBox;
        private System.Windows.Forms.Label inertialLabel;
        private System.Windows.Forms.Label frictionLabel;
        private System.Windows.Forms.Label rotationalMappingLabel;
        private System.Windows.Forms.Label zeroGapLabel;
        private System.Windows.Forms.ComboBox inertiaComboBox;
        private System.Windows.Forms.CheckBox inertiaCheckBox;
        private System.Windows.Forms.CheckBox frictionCheckBox;
        private System.Windows.Forms.ComboBox zeroGapComboBox;

        private static readonly System.Collections.Generic.IReadOnlyList<(string Label, Schedule Schedule)> _options = new System.Collections.Generic.List<(string, Schedule)> {
            (Properties.Resources.RheoGuideGeometryCalibrationScheduleNever, Schedule.Never),
            (Properties.Resources.RheoGuideGeometryCalibrationScheduleDaily,Schedule.Daily),
            (Properties.Resources.RheoGuideGeometryCalibrationScheduleWeekly, Schedule.Weekly),
            (Properties.Resources.RheoGuideGeometryCalibrationScheduleMonthly, Schedule.Monthly)
        };

        private ArOptionsPanel optionsPanel;
    }
}
