/*
 * A settings panel, embedded in a host container, for the automatic DSC analysis options of an
 * IDSCAutoOptionsHandler. On load, the controls are filled from a working copy of the handler's
 * options. Apply, OK and Save as Defaults validate the two threshold boxes, write every control
 * back into that copy and assign it to the handler. Cancel can restore a snapshot taken at
 * construction. The host learns the dialog is finished through the completion callback, whose
 * argument is true only for cancel.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.GeneralUI;
using Trios.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using Infragistics.Win.UltraWinTabControl;

namespace Trios.Analysis
{
    public class DSCAutoForm : UserControl, ITARoundedFormContent, IAutoAnalysisOptionsForm
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Button buttonSaveAsDefaults;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.Button button1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControlModel;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBoxPermitRisingEnthalpies;
        private System.Windows.Forms.CheckBox checkBoxSearchForTg;
        private System.Windows.Forms.CheckBox checkBoxSearchForEnthalpy;
        private System.Windows.Forms.CheckBox checkBoxCheckForDecomposition;
        private System.Windows.Forms.CheckBox checkBoxPermitRisingBaselineRegions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.TextBox textBoxThreshold;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.CheckBox checkBoxShowTips;
        private System.Windows.Forms.CheckBox checkBoxAddDrops;
        private System.Windows.Forms.CheckBox checkBoxDontAnalyzeZeroMass;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label labelWorking;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTgThreshold;

        private System.ComponentModel.IContainer components = null;

        private bool RevertOnCancel { get; set; }
        /// <summary>
        /// When true, WriteToOptionsAndUpdateHandler does nothing and returns true. The
        /// CheckedChanged and TextChanged handlers do not check this flag, so they still enable
        /// Apply while the controls are being filled.
        /// </summary>
        private bool EventsSuspended { get; set; }

        private CalroVex.CommonComponents.Analysis.Models.Thermal2.IDSCAutoOptionsHandler Handler { get; set; }

        /// <summary>
        /// Snapshot of the handler's options at construction. It is never edited, so Cancel can put
        /// it back.
        /// </summary>
        private DSCAutoOptions OptionsOnCancel { get; set; } = new DSCAutoOptions();
        /// <summary>
        /// Working copy that the controls read from and write into. It is assigned to
        /// Handler.DSCOptions after each successful write.
        /// </summary>
        private DSCAutoOptions Options { get; set; } = new DSCAutoOptions();

        /// <summary>
        /// Called with false after a successful accept and with true after cancel.
        /// </summary>
        private System.Action<bool> OnCompletion { get; set; }


        //
        // Views interface - this must be public
        //
        public System.Windows.Forms.DialogResult Result { get; private set; } = System.Windows.Forms.DialogResult.OK;

        /// <summary>
        /// The handler's options must be copied before InitializeComponent, because the Load event
        /// later reads Options.
        /// </summary>
        public DSCAutoForm(IDSCAutoOptionsHandler handler, bool revertOnCancel, System.Action<bool> onCompletion)
        {
            Options.CopyFrom(handler.DSCOptions);
            OptionsOnCancel.CopyFrom(handler.DSCOptions);
            Handler = handler;
            RevertOnCancel = revertOnCancel;
            OnCompletion = onCompletion;

            InitializeComponent();

            // Keeps this control from being a top-level window so it can be hosted inside another
            // form's content area.
            this.SetTopLevel(false);

            labelWorking.Visible = false;

            DisableApply();
        }

        /// <summary>
        /// Fills every control from Options. The suspended flag keeps any write-back from running
        /// half-way through.
        /// </summary>
        private void ReadFromOptions()
        {
            EventsSuspended = true;

            checkBoxPermitRisingEnthalpies.Checked = Options.PermitRisingEnthalpies;
            checkBoxSearchForTg.Checked = Options.SearchForTg;
            checkBoxSearchForEnthalpy.Checked = Options.SearchForEnthalpy;
            checkBoxCheckForDecomposition.Checked = Options.CheckForDecomposition;
            checkBoxPermitRisingBaselineRegions.Checked = Options.PermitRisingBaselineRegions;

            textBoxThreshold.Text = Options.MinimumEnthalpyHeightPercentageRelativeToWidth.ToString();

            checkBoxShowTips.Checked = Options.ShowTips;
            checkBoxAddDrops.Checked = Options.AddDrops;
            checkBoxDontAnalyzeZeroMass.Checked = Options.DontAnalyzeZeroMass;

            textBoxTgThreshold.Text = Options.MinimumTgDisplacementPercentage.ToString();

            EventsSuspended = false;
        }

        /// <summary>
        /// Returns false and leaves Options and the handler unchanged when a threshold is invalid,
        /// unless forceClose is set. For example, entering 1001 marks textBoxThreshold with "1 -
        /// 1000" and returns false.
        /// </summary>
        private bool WriteToOptionsAndUpdateHandler(bool forceClose = false)
        {
            bool ok = true;

            if (!EventsSuspended)
            {
                //
                // MinimumEnthalpyHeightPercentageRelativeToWidth (in Options and displayed in textBoxThreshold)
                //

                if (int.TryParse(textBoxThreshold.Text, out int threshold))
                {
                    // Inclusive range check, so 1 and 1000 are accepted and 0 is not.
                    if (threshold >= 1 && threshold <= 1000)
                    {
                        Options.MinimumEnthalpyHeightPercentageRelativeToWidth = threshold;
                    }
                    else
                    {
                        // With forceClose an out-of-range or unparsable value is skipped: the
                        // previous threshold stays in Options, ok stays true, and the checkboxes
                        // and handler are still updated, so the form can close.
                        if (!forceClose)
                        {
                            this.errorProvider1.SetError(textBoxThreshold, "1 - 1000");
                            ok = false;
                        }
                    }
                }
                else
                {
                    if (!forceClose)
                    {
                        this.errorProvider1.SetError(textBoxThreshold, Resources.EnterWholeNumber);
                        ok = false;
                    }
                }



                //
                // MinimumTgDisplacementPercentage (in Options and displayed in textBoxTgThreshold)
                //

                if (double.TryParse(textBoxTgThreshold.Text, out double pct))
                {
                    // Parsed with double.TryParse under the current culture, so the decimal
                    // separator follows the user's locale. The bounds 0.1 and 100.0 are inclusive.
                    if (pct >= 0.1 && pct <= 100.0)
                    {
                        Options.MinimumTgDisplacementPercentage = pct;
                    }
                    else
                    {
                        if (!forceClose)
                        {
                            this.errorProvider1.SetError(textBoxTgThreshold, "0.1 - 100.0");
                            ok = false;
                        }
                    }
                }
                else
                {
                    if (!forceClose)
                    {
                        this.errorProvider1.SetError(textBoxTgThreshold, Resources.EnterNumber);
                        ok = false;
                    }
                }


                // An error icon is cleared only when both boxes pass, so an error set earlier
                // stays visible until both are valid.
                if (ok)
                {
                    this.errorProvider1.SetError(textBoxThreshold, string.Empty);
                    this.errorProvider1.SetError(textBoxTgThreshold, string.Empty);

                    Options.PermitRisingEnthalpies = this.checkBoxPermitRisingEnthalpies.Checked;
                    Options.SearchForTg = this.checkBoxSearchForTg.Checked;
                    Options.SearchForEnthalpy = this.checkBoxSearchForEnthalpy.Checked;
                    Options.CheckForDecomposition = this.checkBoxCheckForDecomposition.Checked;
                    Options.PermitRisingBaselineRegions = this.checkBoxPermitRisingBaselineRegions.Checked;

                    Options.ShowTips = this.checkBoxShowTips.Checked;
                    Options.AddDrops = this.checkBoxAddDrops.Checked;
                    Options.DontAnalyzeZeroMass = this.checkBoxDontAnalyzeZeroMass.Checked;


                    // The handler is updated only here, after both thresholds have been checked.
                    Handler.DSCOptions = Options;
                }
            }

            return ok;
        }

        private void DisableApply()
        {
            this.buttonUpdate.Enabled = false;
        }
        private void EnableApply()
        {
            this.buttonUpdate.Enabled = true;
        }
        /// <summary>
        /// Refresh paints the label at once, because the work that follows runs on the UI thread
        /// and a queued repaint would not show until it finished.
        /// </summary>
        private void ShowWorking()
        {
            this.labelWorking.Visible = true;
            this.labelWorking.Refresh();
        }
        private void HideWorking()
        {
            this.labelWorking.Visible = false;
        }
        /// <summary>
        /// The callback runs only when the write succeeds. A validation error leaves the panel open
        /// with its error icon showing.
        /// </summary>
        private void Accept(bool forceClose)
        {
            if (WriteToOptionsAndUpdateHandler(forceClose))
            {
                OnCompletion(false);
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Accept(false);
        }

        /// <summary>
        /// Without RevertOnCancel, changes already applied with the Apply button stay in the
        /// handler after cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (RevertOnCancel)
            {
                Handler.DSCOptions = OptionsOnCancel;
            }

            OnCompletion(true);
        }

        /// <summary>
        /// Validates and applies first. The global defaults are copied and saved only if that write
        /// succeeds.
        /// </summary>
        private void buttonSetAsDefaults_Click(object sender, EventArgs e)
        {
            ShowWorking();

            if (WriteToOptionsAndUpdateHandler())
            {
                AnalysisOptions.Instance.DSCAuto.CopyFrom(Options);

                AnalysisOptions.Instance.SaveDefaults();
            }

            DisableApply();

            HideWorking();
        }

        /// <summary>
        /// Apply is disabled again after filling, because setting the controls fires the change
        /// handlers, which enable it.
        /// </summary>
        private void DSCAutoForm_Load(object sender, EventArgs e)
        {
            ReadFromOptions();

            DisableApply();
        }

        /// <summary>
        /// Each checkbox and text box handler below only enables Apply. Validation waits until a
        /// button is pressed.
        /// </summary>
        private void checkBoxPermitRisingEnthalpies_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxSearchForTg_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxSearchForEnthalpy_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxCheckForDecomposition_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxPermitRisingBaselineRegions_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void checkBoxShowTips_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }
        private void checkBoxAddDrops_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }
        private void checkBoxDontAnalyzeZeroMass_CheckedChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void textBoxThreshold_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        private void textBoxTgThreshold_TextChanged(object sender, EventArgs e)
        {
            EnableApply();
        }

        /// <summary>
        /// Pushes the edits to the handler without closing. Validation errors are shown by the
        /// error provider.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            ShowWorking();

            WriteToOptionsAndUpdateHandler();

            DisableApply();

            HideWorking();
        }

        /// <summary>
        /// Entry point for the host's Escape handling. Passing null sender and args works because
        /// the click handler does not use them.
        /// </summary>
        public void CancelPressed()
        {
            buttonCancel_Click(null, null);
        }

        /// <summary>
        /// Entry point for the host's Enter handling. forceClose lets invalid threshold text be
        /// ignored so the panel can still close.
        /// </summary>
        public void EnterPressed(bool forceClose = false)
        {
            Accept(forceClose);
        }

        /// <summary>
        /// components holds the ErrorProvider created in InitializeComponent, so disposing it
        /// releases that provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources loads each control's text, size and position from the localized resource
        /// file. The CheckedChanged, TextChanged, Click and Load handlers are connected to the
        /// methods above here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSCAutoForm));
            UltraTab ultraTab2 = new UltraTab();
            this.ultraTabPageControl2 = new UltraTabPageControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelWorking = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonSaveAsDefaults = new System.Windows.Forms.Button();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.tabControlModel = new UltraTabControl();
            this.ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBoxPermitRisingEnthalpies = new System.Windows.Forms.CheckBox();
            this.checkBoxSearchForTg = new System.Windows.Forms.CheckBox();
            this.checkBoxSearchForEnthalpy = new System.Windows.Forms.CheckBox();
            this.checkBoxCheckForDecomposition = new System.Windows.Forms.CheckBox();
            this.checkBoxPermitRisingBaselineRegions = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.textBoxThreshold = new System.Windows.Forms.TextBox();
            this.checkBoxShowTips = new System.Windows.Forms.CheckBox();
            this.checkBoxAddDrops = new System.Windows.Forms.CheckBox();
            this.checkBoxDontAnalyzeZeroMass = new System.Windows.Forms.CheckBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTgThreshold = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlModel)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            //
            // ultraTabPageControl2
            //
            resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            //
            // tableLayoutPanel2
            //
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelWorking, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel5, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            //
            // labelWorking
            //
            resources.ApplyResources(this.labelWorking, "labelWorking");
            this.labelWorking.ForeColor = System.Drawing.SystemColors.Highlight;
            this.errorProvider1.SetIconAlignment(this.labelWorking, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelWorking.IconAlignment"))));
            this.labelWorking.Name = "labelWorking";
            //
            // flowLayoutPanel4
            //
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.buttonSaveAsDefaults);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            //
            // buttonSaveAsDefaults
            //
            resources.ApplyResources(this.buttonSaveAsDefaults, "buttonSaveAsDefaults");
            this.buttonSaveAsDefaults.Name = "buttonSaveAsDefaults";
            this.buttonSaveAsDefaults.UseVisualStyleBackColor = true;
            this.buttonSaveAsDefaults.Click += new System.EventHandler(this.buttonSetAsDefaults_Click);
            //
            // flowLayoutPanel5
            //
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.buttonUpdate);
            this.flowLayoutPanel5.Controls.Add(this.buttonAccept);
            this.flowLayoutPanel5.Controls.Add(this.button1);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            //
            // buttonUpdate
            //
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            //
            // buttonAccept
            //
            resources.ApplyResources(this.buttonAccept, "buttonAccept");
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonOk_Click);
            //
            // button1
            //
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonCancel_Click);
            //
            // tabControlModel
            //
            resources.ApplyResources(this.tabControlModel, "tabControlModel");
            this.tabControlModel.Controls.Add(this.ultraTabPageControl2);
            this.tabControlModel.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControlModel.Name = "tabControlModel";
            this.tabControlModel.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Tag = "Parameters";
            resources.ApplyResources(ultraTab2, "ultraTab2");
            this.tabControlModel.Tabs.AddRange(new UltraTab[] {
            ultraTab2});
            //
            // ultraTabSharedControlsPage1
            //
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            //
            // checkBox1
            //
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            //
            // checkBoxPermitRisingEnthalpies
            //
            resources.ApplyResources(this.checkBoxPermitRisingEnthalpies, "checkBoxPermitRisingEnthalpies");
            this.checkBoxPermitRisingEnthalpies.Name = "checkBoxPermitRisingEnthalpies";
            this.checkBoxPermitRisingEnthalpies.UseVisualStyleBackColor = true;
            this.checkBoxPermitRisingEnthalpies.CheckedChanged += new System.EventHandler(this.checkBoxPermitRisingEnthalpies_CheckedChanged);
            //
            // checkBoxSearchForTg
            //
            resources.ApplyResources(this.checkBoxSearchForTg, "checkBoxSearchForTg");
            this.checkBoxSearchForTg.Name = "checkBoxSearchForTg";
            this.checkBoxSearchForTg.UseVisualStyleBackColor = true;
            this.checkBoxSearchForTg.CheckedChanged += new System.EventHandler(this.checkBoxSearchForTg_CheckedChanged);
            //
            // checkBoxSearchForEnthalpy
            //
            resources.ApplyResources(this.checkBoxSearchForEnthalpy, "checkBoxSearchForEnthalpy");
            this.checkBoxSearchForEnthalpy.Name = "checkBoxSearchForEnthalpy";
            this.checkBoxSearchForEnthalpy.UseVisualStyleBackColor = true;
            this.checkBoxSearchForEnthalpy.CheckedChanged += new System.EventHandler(this.checkBoxSearchForEnthalpy_CheckedChanged);
            //
            // checkBoxCheckForDecomposition
            //
            resources.ApplyResources(this.checkBoxCheckForDecomposition, "checkBoxCheckForDecomposition");
            this.checkBoxCheckForDecomposition.Name = "checkBoxCheckForDecomposition";
            this.checkBoxCheckForDecomposition.UseVisualStyleBackColor = true;
            this.checkBoxCheckForDecomposition.CheckedChanged += new System.EventHandler(this.checkBoxCheckForDecomposition_CheckedChanged);
            //
            // checkBoxPermitRisingBaselineRegions
            //
            resources.ApplyResources(this.checkBoxPermitRisingBaselineRegions, "checkBoxPermitRisingBaselineRegions");
            this.checkBoxPermitRisingBaselineRegions.Name = "checkBoxPermitRisingBaselineRegions";
            this.checkBoxPermitRisingBaselineRegions.UseVisualStyleBackColor = true;
            this.checkBoxPermitRisingBaselineRegions.CheckedChanged += new System.EventHandler(this.checkBoxPermitRisingBaselineRegions_CheckedChanged);
            //
            // tableLayoutPanel3
            //
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel7, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.textBoxTgThreshold, 1, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // flowLayoutPanel7
            //
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.textBoxThreshold);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            //
            // textBoxThreshold
            //
            resources.ApplyResources(this.textBoxThreshold, "textBoxThreshold");
            this.textBoxThreshold.Name = "textBoxThreshold";
            this.textBoxThreshold.TextChanged += new System.EventHandler(this.textBoxThreshold_TextChanged);
            //
            // checkBoxShowTips
            //
            resources.ApplyResources(this.checkBoxShowTips, "checkBoxShowTips");
            this.checkBoxShowTips.Name = "checkBoxShowTips";
            this.checkBoxShowTips.UseVisualStyleBackColor = true;
            this.checkBoxShowTips.CheckedChanged += new System.EventHandler(this.checkBoxShowTips_CheckedChanged);
            //
            // checkBoxAddDrops
            //
            resources.ApplyResources(this.checkBoxAddDrops, "checkBoxAddDrops");
            this.checkBoxAddDrops.Name = "checkBoxAddDrops";
            this.checkBoxAddDrops.UseVisualStyleBackColor = true;
            this.checkBoxAddDrops.CheckedChanged += new System.EventHandler(this.checkBoxAddDrops_CheckedChanged);
            //
            // checkBoxDontAnalyzeZeroMass
            //
            resources.ApplyResources(this.checkBoxDontAnalyzeZeroMass, "checkBoxDontAnalyzeZeroMass");
            this.checkBoxDontAnalyzeZeroMass.Name = "checkBoxDontAnalyzeZeroMass";
            this.checkBoxDontAnalyzeZeroMass.UseVisualStyleBackColor = true;
            this.checkBoxDontAnalyzeZeroMass.CheckedChanged += new System.EventHandler(this.checkBoxDontAnalyzeZeroMass_CheckedChanged);
            //
            // errorProvider1
            //
            this.errorProvider1.ContainerControl = this;
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // textBoxTgThreshold
            //
            resources.ApplyResources(this.textBoxTgThreshold, "textBoxTgThreshold");
            this.textBoxTgThreshold.Name = "textBoxTgThreshold";
            this.textBoxTgThreshold.TextChanged += new System.EventHandler(this.textBoxTgThreshold_TextChanged);
            //
            // DSCAutoForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel3);
            this.Controls.Add(this.checkBoxShowTips);
            this.Controls.Add(this.checkBoxDontAnalyzeZeroMass);
            this.Controls.Add(this.checkBoxAddDrops);
            this.Controls.Add(this.checkBoxCheckForDecomposition);
            this.Controls.Add(this.checkBoxSearchForEnthalpy);
            this.Controls.Add(this.checkBoxSearchForTg);
            this.Controls.Add(this.checkBoxPermitRisingBaselineRegions);
            this.Controls.Add(this.checkBoxPermitRisingEnthalpies);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.tabControlModel);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "DSCAutoForm";
            this.Load += new System.EventHandler(this.DSCAutoForm_Load);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlModel)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
