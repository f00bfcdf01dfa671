/*
 * Shows an analysis model's point calculations as rows of variable, input and value, and lets the
 * user add, delete, clear and edit them from a side tool strip. The model-taking constructor
 * builds the columns, attaches the model (which fills the list) and then subscribes to the editor
 * and selection events; Attach can be called again to switch models. Each change goes to the
 * model's PointCalculations first, then the list is refilled from PointCalculationsText and
 * RaiseEvent notifies listeners. Button states are recomputed after every fill and on every
 * selection change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisPointValuesForm : Form
    {
        private AnalysisModel _model;
        /// <summary>
        /// Column keys handed to each row wrapper, in the same order as the list view's columns
        /// added in InitializeListViewColumns.
        /// </summary>
        private readonly List<AnalysisListViewColumns> _pointValueWrapperColumns = new List<AnalysisListViewColumns>();
        /// <summary>
        /// Shared in-place editor for the "At" column; its EditComplete handler writes the typed
        /// text back to the model.
        /// </summary>
        private readonly AnalysisPointValueInPlaceEditControl _pointValueEditControl = new AnalysisPointValueInPlaceEditControl();
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private LightListViewControl pointValuesListView;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton addPointValueButton;
        private System.Windows.Forms.ToolStripButton deletePointValueButton;
        private System.Windows.Forms.ToolStripButton deleteAllPointValuesButton;
        private System.Windows.Forms.ToolStripButton editPointValueButton;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds only the designer controls: no columns, no model and no event handlers are set
        /// up.
        /// </summary>
        public AnalysisPointValuesForm()
        {
            InitializeComponent();
        }

        public AnalysisPointValuesForm(AnalysisModel model)
        {
            InitializeComponent();
            // Makes the form a non-top-level window so it can be hosted inside another control.
            SetTopLevel(false);
            InitializeListViewColumns();
            // Columns must exist before Attach, because attaching fills the list with rows.
            Attach(model);
            _pointValueEditControl.EditComplete += pointValueEditControl_EditComplete;
            _pointValueEditControl.EditStart += pointValueEditControl_EditStart;
            pointValuesListView.SelectionChangedEvent += PointValuesListViewOnSelectionChangedEvent;
        }

        private void InitializeListViewColumns()
        {
            pointValuesListView.AddColumn(Resources.ParametersFormVariable, 175, true, 0,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);

            // The middle column is the only one given the edit control, so it is the column
            // editPointValueButton_Click opens with Point(1, i).
            pointValuesListView.AddColumn(Resources.ParametersFormAt, 125, true, 1,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat, _pointValueEditControl, StringAlignment.Near);

            pointValuesListView.AddColumn(Resources.ParametersFormValue, 125, true, 2,
                LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);

            _pointValueWrapperColumns.Add(AnalysisListViewColumns.Name);
            _pointValueWrapperColumns.Add(AnalysisListViewColumns.InputValue);
            _pointValueWrapperColumns.Add(AnalysisListViewColumns.Value);
        }

        public void Attach(AnalysisModel model)
        {
            _model = model;
            FillPointValuesList(true);
        }

        /// <summary>
        /// With clear true the rows are rebuilt; with false the existing wrappers are updated in
        /// place by row index, so the row count must already match the model's text.
        /// </summary>
        public void FillPointValuesList(bool clear)
        {
            if (clear)
            {
                pointValuesListView.ClearList();
            }

            // Rows are filled only in the SelectingInputParameters, Finished,
            // FinishedAndAdjusting, FinishedAndSecondaryAdjusting or FinishedAndTertiaryAdjusting
            // states; in any other state a cleared list stays empty.
            if (_model != null && (!(_model.State != AnalysisStepState.SelectingInputParameters && _model.State != AnalysisStepState.Finished &&
                _model.State != AnalysisStepState.FinishedAndAdjusting && _model.State != AnalysisStepState.FinishedAndSecondaryAdjusting) ||
                _model.State == AnalysisStepState.FinishedAndTertiaryAdjusting))
            {
                // The text is a flat list read three strings per row; a remainder is ignored, so 7
                // entries give 2 rows and the seventh is dropped.
                List<string> toFill = _model.PointCalculationsText;
                //If the number of point instructions is a multiple of 3 simply fill it in without further consideration
                int numItems = toFill.Count / 3;
                // t advances three per row, so row k reads entries 3k, 3k+1 and 3k+2.
                for (int itemsBase0 = 0, t = 0; itemsBase0 < numItems; itemsBase0++)
                {
                    string evalName = toFill[t++];
                    string input = toFill[t++];
                    string value = toFill[t++];
                    if (clear)
                    {
                        pointValuesListView.AddRowItem(new AnalysisPointCalculationWrapper(evalName, input, value, _pointValueWrapperColumns));
                    }
                    else
                    {
                        // A row that is not a point-calculation wrapper is skipped.
                        AnalysisPointCalculationWrapper pointCalcWrapper = pointValuesListView.LightData[itemsBase0] as AnalysisPointCalculationWrapper;
                        if (pointCalcWrapper != null)
                            pointCalcWrapper.Set(evalName, input, value);
                    }
                }
            }

            pointValuesListView.Refresh();
            AdjustPointCalculationsButtonEnabledState();
        }

        private void AdjustPointCalculationsButtonEnabledState()
        {
            // Null when no row is selected.
            var pointCalcWrapper = pointValuesListView.SelectedRowObject() as AnalysisPointCalculationWrapper;
            if (_model == null)
            {
                addPointValueButton.Enabled = false;
                deletePointValueButton.Enabled = false;
                deleteAllPointValuesButton.Enabled = false;
                editPointValueButton.Enabled = false;
            }
            else
            {
                // With a model attached, add and delete-all stay enabled; delete and edit need a
                // selected row.
                var somethingSelected = (pointCalcWrapper != null);

                // For now we can always add points...
                addPointValueButton.Enabled = true;
                deletePointValueButton.Enabled = somethingSelected;
                deleteAllPointValuesButton.Enabled = true;
                editPointValueButton.Enabled = somethingSelected;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();

                _pointValueEditControl.EditComplete -= pointValueEditControl_EditComplete;
                _pointValueEditControl.EditStart -= pointValueEditControl_EditStart;
                pointValuesListView.SelectionChangedEvent -= PointValuesListViewOnSelectionChangedEvent;
            }
            base.Dispose(disposing);
        }

        private void addPointValueButton_Click(object sender, EventArgs e)
        {
            // Add a new point value instruction
            _model.PointCalculations.Add(1.0);
            // And fill the list view again
            FillPointValuesList(true);
            // Listeners are notified only after the list has been rebuilt from the model.
            _model.PointCalculations.RaiseEvent();
        }

        /// <summary>
        /// Rows are mapped to calculations by dividing the row index by AnalysedVariables.Count -
        /// 1; with 4 analysed variables that divisor is 3, so rows 0 to 2 delete calculation 0 and
        /// rows 3 to 5 delete calculation 1.
        /// </summary>
        private void deletePointValueButton_Click(object sender, EventArgs e)
        {
            // Get the index of the selected point calculation
            int i = pointValuesListView.LightData.IndexOf(pointValuesListView.SelectedRowObject());
            // Just one was selected so we need to get the right index in terms of the whole thing
            int numVars = _model.AnalysedVariables.Count - 1;
            // At this point i = 0 => 0, i = 1 => 1, and i = numVars => 1, so use integer division to get all cases
            int index = i / numVars;
            // Now we know which point calc instruction to delete
            _model.PointCalculations.RemoveAt(index);
            // And fill the list view again
            FillPointValuesList(true);
            AdjustPointCalculationsButtonEnabledState();
            _model.PointCalculations.RaiseEvent();
        }

        private void deleteAllPointValuesButton_Click(object sender, EventArgs e)
        {
            // Delete them all
            _model.PointCalculations.Clear();
            // And fill the list view again
            FillPointValuesList(true);
            // After Clear the refill leaves the list empty, so no row is selected and delete and
            // edit turn off.
            AdjustPointCalculationsButtonEnabledState();
            _model.PointCalculations.RaiseEvent();
        }

        private void editPointValueButton_Click(object sender, EventArgs e)
        {
            int i = pointValuesListView.LightData.IndexOf(pointValuesListView.SelectedRowObject());
            // Selects column 1 of the chosen row so StartEdit opens the in-place editor on the
            // input value.
            pointValuesListView.CellSelected = new System.Drawing.Point(1, i);
            pointValuesListView.StartEdit(false);
        }

        /// <summary>
        /// Escape leaves the model untouched; any other key, or null event args, commits the editor
        /// text.
        /// </summary>
        private void pointValueEditControl_EditComplete(object sender, KeyEventArgs e)
        {
            // Escape key entry was causing this to update the value incorrectly.
            if (e != null && e.KeyCode == Keys.Escape)
                return;

            int iCell = pointValuesListView.LightData.IndexOf(pointValuesListView.SelectedRowObject());
            int numVars = _model.AnalysedVariables.Count - 1;
            // Same row-to-calculation mapping as the delete button uses.
            int index = iCell / numVars;
            _model.SetPointCalculation(index, _pointValueEditControl.Text);
            // The row count is unchanged by an edit, so existing wrappers are refreshed in place
            // instead of being rebuilt.
            FillPointValuesList(false);
            _model.PointCalculations.RaiseEvent();
        }

        private void pointValueEditControl_EditStart(object sender, KeyEventArgs e)
        {
        }

        private void PointValuesListViewOnSelectionChangedEvent(object sender, EventArgs eventArgs)
        {
            // A selection change only affects whether delete and edit are enabled.
            AdjustPointCalculationsButtonEnabledState();
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisPointValuesForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.pointValuesListView = new CalroVex.Common.LightListView.LightListViewControl();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.addPointValueButton = new System.Windows.Forms.ToolStripButton();
            this.deletePointValueButton = new System.Windows.Forms.ToolStripButton();
            this.deleteAllPointValuesButton = new System.Windows.Forms.ToolStripButton();
            this.editPointValueButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.pointValuesListView);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.toolStrip2);
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // pointValuesListView
            // 
            this.pointValuesListView.AlternateDataColor = false;
            this.pointValuesListView.CellSelected = new System.Drawing.Point(-1, -1);
            this.pointValuesListView.ColumnSorted = 0;
            this.pointValuesListView.ColumnsRearrangable = false;
            this.pointValuesListView.ColumnsSizable = false;
            this.pointValuesListView.ColumnsSortable = false;
            this.pointValuesListView.ColumnWidths = null;
            this.pointValuesListView.CustomDrawFilter = null;
            this.pointValuesListView.DisableMouseSelection = false;
            resources.ApplyResources(this.pointValuesListView, "pointValuesListView");
            this.pointValuesListView.FrozenView = null;
            this.pointValuesListView.HideSelection = false;
            this.pointValuesListView.HotTracking = false;
            this.pointValuesListView.LightData = ((System.Collections.ArrayList)(resources.GetObject("pointValuesListView.LightData")));
            this.pointValuesListView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("pointValuesListView.LightHeaders")));
            this.pointValuesListView.LockPaintingToImage = false;
            this.pointValuesListView.MasterTitle = false;
            this.pointValuesListView.Name = "pointValuesListView";
            this.pointValuesListView.ShowIcons = true;
            this.pointValuesListView.SmallImageList = null;
            this.pointValuesListView.StretchLast = true;
            this.pointValuesListView.Title = "";
            this.pointValuesListView.UseTreeExpanders = false;
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPointValueButton,
            this.deletePointValueButton,
            this.deleteAllPointValuesButton,
            this.editPointValueButton});
            this.toolStrip2.Name = "toolStrip2";
            // 
            // addPointValueButton
            // 
            this.addPointValueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addPointValueButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueNew16;
            resources.ApplyResources(this.addPointValueButton, "addPointValueButton");
            this.addPointValueButton.Name = "addPointValueButton";
            this.addPointValueButton.Click += new System.EventHandler(this.addPointValueButton_Click);
            // 
            // deletePointValueButton
            // 
            this.deletePointValueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deletePointValueButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueDelete16;
            resources.ApplyResources(this.deletePointValueButton, "deletePointValueButton");
            this.deletePointValueButton.Name = "deletePointValueButton";
            this.deletePointValueButton.Click += new System.EventHandler(this.deletePointValueButton_Click);
            // 
            // deleteAllPointValuesButton
            // 
            this.deleteAllPointValuesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteAllPointValuesButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueDeleteAll16;
            resources.ApplyResources(this.deleteAllPointValuesButton, "deleteAllPointValuesButton");
            this.deleteAllPointValuesButton.Name = "deleteAllPointValuesButton";
            this.deleteAllPointValuesButton.Click += new System.EventHandler(this.deleteAllPointValuesButton_Click);
            // 
            // editPointValueButton
            // 
            this.editPointValueButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editPointValueButton.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.PointValueEdit16;
            resources.ApplyResources(this.editPointValueButton, "editPointValueButton");
            this.editPointValueButton.Name = "editPointValueButton";
            this.editPointValueButton.Click += new System.EventHandler(this.editPointValueButton_Click);
            // 
            // AnalysisPointValuesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.toolStripContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AnalysisPointValuesForm";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);

        }


    }
}
