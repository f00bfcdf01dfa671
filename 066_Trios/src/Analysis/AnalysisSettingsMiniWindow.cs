/*
 * Provides a small three-button popup panel for an analysis being adjusted on an IAnalyseableView:
 * accept it, cancel it, or switch to a full parameters form. SetModel stores the view and the
 * parameters form, then resolves the analysis model by id, first from the view's ResultsDoc and
 * then from the view's own current model. ClearModel drops all three references. Each button
 * handler acts only on what SetModel stored, and accept and cancel push the model's id back into
 * the view's selection before finishing or cancelling. The control expects to sit two levels below
 * the popup window, and it changes that window's caption, visibility and position through
 * Parent.Parent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Utils;

namespace Trios.Analysis
{
    public class AnalysisSettingsMiniWindow : UserControl
    {
        //-------------------------------------------------------------------------------------------------------------------

        public AnalysisSettingsMiniWindow ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the stored view, model and parameters form, so later button clicks do nothing,
        /// because each handler checks these references for null first.
        /// </summary>
        public void ClearModel ()
        {
            _view = null;
            _model = null;
            _parametersForm = null;
        }

        /// <summary>
        /// Nothing is looked up when the view is null, its Doc is not a ResultsDoc, or modelId is
        /// Guid.Empty. In that case _model keeps whatever it held before, while _view and
        /// _parametersForm are replaced on every call.
        /// </summary>
        public void SetModel (IAnalyseableView view, Guid modelId, Form parametersForm)
        {
            _view           = view;
            _parametersForm = parametersForm;

            var doc = _view?.Doc as ResultsDoc;

            if (_view != null && doc != null && modelId != Guid.Empty) {
                _model = doc.GetAnalysis(modelId);

                if (_model == null) {
                    // When the document holds no analysis with this id, the view's current model
                    // is used instead, but only if its id matches.
                    if (_view.AnalysisModel.Id == modelId) {
                        _model = _view.AnalysisModel;
                    }
                }

                if (_model != null) {
                    // Parent.Parent is the popup that holds this control's panel, and its caption
                    // shows the resolved model's name, so the control must be nested at least two
                    // levels deep before a model resolves here.
                    Parent.Parent.Text = _model.Name;
                }
            }
        }
        //-------------------------------------------------------------------------------------------------------------------
        private void buttonAccept_Click (object sender, EventArgs e)
        {
            if (_view != null && _model != null) {
                // The selection is set to this model before FinishAdjustAnalysis, so the view
                // finishes with that analysis selected.
                _view.SelectedAnalysisId = _model.Id;
                _view.FinishAdjustAnalysis(false);
            }
        }
        //-------------------------------------------------------------------------------------------------------------------
        private void buttonCancel_Click (object sender, EventArgs e)
        {
            if (_view != null) {
                if (_model != null) {
                    // Cancel restores the selection to this model only when one is known, and then
                    // lets the view cancel in either case.
                    _view.SelectedAnalysisId = _model.Id;
                }
                _view.CancelAnalysis();
            }
        }
        //-------------------------------------------------------------------------------------------------------------------
        private void buttonShowParameters_Click (object sender, EventArgs e)
        {
            if (_parametersForm != null && _view != null) {
                // The label is created before the popup is hidden. The parameters form is shown
                // owned by the application's main form and then moved to the popup's position,
                // which Hide leaves unchanged, so the form appears where the popup was.
                _view.CreateAnalysisLabel(_model);
                Parent.Parent.Hide();
                _parametersForm.Show(MainApp.App.MainForm);
                _parametersForm.Location = Parent.Parent.Location; // this usercontrol is placed in a panel which is placed into a popup
            }
        }
        //-------------------------------------------------------------------------------------------------------------------
        protected override void Dispose (bool disposing)
        {
            // components is non-null only if container-owned components were added. The buttons
            // and the table are disposed through the Controls collection by base.Dispose.
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        //-------------------------------------------------------------------------------------------------------------------
        private void InitializeComponent ()
        {
            // Text, size and placement of every control come from the resource file through
            // ApplyResources, and the code only wires names and click handlers. button1 accepts
            // (row 0), buttonShowParameters opens the parameters form (row 1) and button2 cancels
            // (row 2), all in column 0 of the table.
            var resources                = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisSettingsMiniWindow));
            this.button1                 = new System.Windows.Forms.Button();
            this.button2                 = new System.Windows.Forms.Button();
            this.buttonShowParameters    = new System.Windows.Forms.Button();
            this.tableLayoutPanel1       = new System.Windows.Forms.TableLayoutPanel();
            // Layout is suspended while the controls are added and resumed at the end, so the
            // table arranges its buttons once.
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonAccept_Click);

            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.buttonCancel_Click);
            
            resources.ApplyResources(this.buttonShowParameters, "buttonShowParameters");
            this.buttonShowParameters.Name = "buttonShowParameters";
            this.buttonShowParameters.UseVisualStyleBackColor = true;
            this.buttonShowParameters.Click += new System.EventHandler(this.buttonShowParameters_Click);
            
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonShowParameters, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode  = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor      = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name           = "AnalysisSettingsMiniWindow";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //
        // Fields
        //
#pragma warning disable 168
        private IContainer components = null;
#pragma warning restore 168

        /// <summary>
        /// Set by SetModel and cleared by ClearModel. The button handlers read these fields to
        /// decide whether to act.
        /// </summary>
        IAnalyseableView _view;
        AnalysisModel    _model;
        Form             _parametersForm;

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button buttonShowParameters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    }
}
