/*
 * Shows one check box per test, keyed by the test name stored in the box's Tag, and writes the
 * user's choices back to the activities settings. On Load each tagged box is set from
 * AsphaltActivities for the matching test definition. Only after that are the CheckedChanged
 * handlers attached, so loading does not trigger a save. Each later change, when a Handler is set,
 * marks the settings changed, updates a red warning shown while no tagged test is selected, and
 * saves at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Asphalt
    .Definitions;
using static CalroVex.Utils.MainApp;
using CalroVex.Asphalt.Properties;

namespace CalroVex.Asphalt.Panels {
    public class ConfigureTestsToDisplayPanel : UserControl {
        private IContainer components;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private Panel panel1;
        private Label warningLabel;
        private CheckBox checkBoxHighStressRepeatedCreep;
        private CheckBox checkBoxPAVResidue;
        private CheckBox checkBoxMSCR;
        private CheckBox checkBoxRTFOResidue;
        private CheckBox checkBoxCannonStandard;
        private CheckBox checkBoxOriginalBinder;
        private CheckBox checkBoxTP101_14;

        public ConfigureTestsToDisplayPanel() {
            Handler = null;
            InitializeComponent();
        }

        public AsphaltConfigure Handler { get; set; }

        /// <summary>
        /// Untagged boxes and controls that are not check boxes, such as warningLabel, are ignored,
        /// and the loop stops at the first checked tagged box.
        /// </summary>
        private bool AnyTestsSelected {
            get {
                bool result = false;
                foreach (Control step in panel1.Controls) {
                    CheckBox checkBox = step as CheckBox;
                    if (checkBox != null && !string.IsNullOrEmpty(checkBox.Tag as string) && checkBox.Checked) {
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }

        private void ConfigureTestsToDisplayPanelLoad(object sender, EventArgs e) {
            foreach (TestDefinition item in AsphaltActivities.TestDefinitions) {
                foreach (Control step in panel1.Controls) {
                    CheckBox checkBox = step as CheckBox;
                    if (checkBox != null) {
                        string valueTag = checkBox.Tag as string;
                        // Names are compared ordinally, so a Tag matches only with the same case;
                        // boxes whose tag names no definition are left as they were.
                        if ((!string.IsNullOrEmpty(valueTag)) && (string.CompareOrdinal(valueTag, item.Name) == 0)) {
                            checkBox.Checked = AsphaltActivities.GetShouldShowTest(item.Name);
                        }
                    }
                }
            }

            // In the designer there is no running main form, so the marquee is set only at run
            // time.
            if (!DesignMode) {
                (App.MainForm as MainAsphaltForm).ActivitiesHandler.AsphaltCalibrate.SetMarquee(Properties.Resources.MessageConfigureTestsToDisplay);
            }

            UpdateWarningText();
            HookEventHandlers(true);
        }

        /// <summary>
        /// Without a Handler nothing is saved. If settings changed, a map from tag to checked state
        /// for every tagged box is passed to the activities handler. SaveTestsToShow runs whether
        /// or not anything changed.
        /// </summary>
        private void SaveSettings() {
            if (Handler == null) {
                return;
            }

            if (Handler.SettingsChanged) {
                Dictionary<string, bool> testsToShow = new Dictionary<string, bool>();
                foreach (Control step in panel1.Controls) {
                    CheckBox checkBox = step as CheckBox;
                    if (checkBox != null) {
                        string valueTag = checkBox.Tag as string;
                        if (!string.IsNullOrEmpty(valueTag)) {
                            // Because the indexer is used, two boxes with the same tag do not
                            // throw; the later box in Controls order wins.
                            testsToShow[valueTag] = checkBox.Checked;
                        }
                    }
                }

                MainAsphaltForm mainAsphaltForm = App.MainForm as MainAsphaltForm;
                if (mainAsphaltForm != null) {
                    mainAsphaltForm.ActivitiesHandler.SetTestsToShow(testsToShow);
                }
            }

            AsphaltActivities.SaveTestsToShow();
        }

        private void UpdateWarningText() {
            warningLabel.Visible = !AnyTestsSelected;
        }

        private void HookEventHandlers(bool hook) {
            foreach (Control step in panel1.Controls) {
                CheckBox checkBox = step as CheckBox;
                if (checkBox != null) {
                    if (hook) {
                        checkBox.CheckedChanged += CheckBoxCheckedChanged;
                    } else {
                        checkBox.CheckedChanged -= CheckBoxCheckedChanged;
                    }
                }
            }
        }

        /// <summary>
        /// With no Handler a change is neither saved nor reflected in the warning label.
        /// </summary>
        private void CheckBoxCheckedChanged(object sender, EventArgs e) {
            if (Handler != null) {
                Handler.SettingsChanged = true;
                UpdateWarningText();
                SaveSettings();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

                // Detaches the handlers attached at the end of Load, matching
                // HookEventHandlers(true).
                HookEventHandlers(false);
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureTestsToDisplayPanel));
            tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            panel1 = new Panel();
            checkBoxHighStressRepeatedCreep = new CheckBox();
            checkBoxPAVResidue = new CheckBox();
            checkBoxMSCR = new CheckBox();
            checkBoxRTFOResidue = new CheckBox();
            checkBoxCannonStandard = new CheckBox();
            checkBoxOriginalBinder = new CheckBox();
            warningLabel = new Label();
            checkBoxTP101_14 = new CheckBox();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panel1, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            panel1.Controls.Add(checkBoxTP101_14);
            panel1.Controls.Add(checkBoxHighStressRepeatedCreep);
            panel1.Controls.Add(checkBoxPAVResidue);
            panel1.Controls.Add(checkBoxMSCR);
            panel1.Controls.Add(checkBoxRTFOResidue);
            panel1.Controls.Add(checkBoxCannonStandard);
            panel1.Controls.Add(checkBoxOriginalBinder);
            panel1.Controls.Add(warningLabel);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // checkBoxHighStressRepeatedCreep
            // 
            resources.ApplyResources(checkBoxHighStressRepeatedCreep, "checkBoxHighStressRepeatedCreep");
            checkBoxHighStressRepeatedCreep.Name = "checkBoxHighStressRepeatedCreep";
            checkBoxHighStressRepeatedCreep.Tag = "HighStressRepeatedCreep";
            checkBoxHighStressRepeatedCreep.UseVisualStyleBackColor = true;
            // 
            // checkBoxPAVResidue
            // 
            resources.ApplyResources(checkBoxPAVResidue, "checkBoxPAVResidue");
            checkBoxPAVResidue.Name = "checkBoxPAVResidue";
            checkBoxPAVResidue.Tag = "PAVResidue";
            checkBoxPAVResidue.UseVisualStyleBackColor = true;
            // 
            // checkBoxMSCR
            // 
            resources.ApplyResources(checkBoxMSCR, "checkBoxMSCR");
            checkBoxMSCR.Name = "checkBoxMSCR";
            checkBoxMSCR.Tag = "MSCR";
            checkBoxMSCR.UseVisualStyleBackColor = true;
            // 
            // checkBoxRTFOResidue
            // 
            resources.ApplyResources(checkBoxRTFOResidue, "checkBoxRTFOResidue");
            checkBoxRTFOResidue.Name = "checkBoxRTFOResidue";
            checkBoxRTFOResidue.Tag = "RTFOResidue";
            checkBoxRTFOResidue.UseVisualStyleBackColor = true;
            // 
            // checkBoxCannonStandard
            // 
            resources.ApplyResources(checkBoxCannonStandard, "checkBoxCannonStandard");
            checkBoxCannonStandard.Name = "checkBoxCannonStandard";
            checkBoxCannonStandard.Tag = "CannonStandard";
            checkBoxCannonStandard.UseVisualStyleBackColor = true;
            // 
            // checkBoxOriginalBinder
            // 
            resources.ApplyResources(checkBoxOriginalBinder, "checkBoxOriginalBinder");
            checkBoxOriginalBinder.Name = "checkBoxOriginalBinder";
            checkBoxOriginalBinder.Tag = "OriginalBinder";
            checkBoxOriginalBinder.UseVisualStyleBackColor = true;
            // 
            // warningLabel
            // 
            resources.ApplyResources(warningLabel, "warningLabel");
            warningLabel.ForeColor = Color.Red;
            warningLabel.Name = "warningLabel";
            // 
            // checkBoxTP101_14
            // 
            resources.ApplyResources(checkBoxTP101_14, "checkBoxTP101_14");
            checkBoxTP101_14.Name = "checkBoxTP101_14";
            checkBoxTP101_14.Tag = "LASTest";
            checkBoxTP101_14.UseVisualStyleBackColor = true;
            // 
            // ConfigureTestsToDisplayPanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            DoubleBuffered = true;
            Name = "ConfigureTestsToDisplayPanel";
            Load += ConfigureTestsToDisplayPanelLoad;
            tableLayoutPanel1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
