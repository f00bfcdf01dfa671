/*
 * Handles the table view's menu, mouse and editing events for an Infragistics grid. It hides
 * columns, opens a reference-pan popup beside a cell, and switches between the host's docked
 * property windows. It also runs stepped fill-up and fill-down, performs clipboard edits on the
 * active cell and checks values when a cell leaves edit mode. The popup is held in _refPaneForm:
 * SetReferencePanInfo opens or closes it, and refPaneForm_FormClosed turns the row picked in it
 * into a TableViewDataChanged event. The _stepFill flag is raised only around the fill calls,
 * while _mainFormClosing changes how edit-mode exit behaves once the main form starts closing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using CalroVex;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Common.Analysis;

namespace CalroVex.ThermalGeneral
{
    public partial class TATableViewForm : Form, ITATableView
    {
        /// <summary>
        /// Only columns selected through their headers are hidden; selected cells or rows hide
        /// nothing.
        /// </summary>
        private void OnHideColumns(object sender, EventArgs e)
        {
            foreach (Infragistics.Win.UltraWinGrid.ColumnHeader header in ultraGrid1.Selected.Columns)
            {
                header.Column.Hidden = true;
            }
        }

        /// <summary>
        /// Acts only when a sample is current and the cell belongs to the reference pan number
        /// column, and works as a toggle: calling it while the popup is open closes the popup
        /// instead of opening another.
        /// </summary>
        private void SetReferencePanInfo(UltraGridCell refpanCell)
        {
            if (_accessor.CurrentSampleInfo != null &&
                refpanCell != null && refpanCell.Column.Key == "Procedure.SampleInfo.ReferencePanNumber")
            {
                if (_refPaneForm != null)
                {
                    _refPaneForm.workingCell.Selected = true;

                    // The close handler is detached first so this Close does not run
                    // refPaneForm_FormClosed and raise a data change.
                    _refPaneForm.FormClosed -= refPaneForm_FormClosed;
                    _refPaneForm.Close();
                    _refPaneForm = null;

                    ultraGrid1.ActiveCell = null;
                } 
                else
                {
                    // A cell with no UI element has no rectangle to place the popup against, so
                    // nothing opens.
                    if (refpanCell.GetUIElement() == null) return;

                    Rectangle rec = refpanCell.GetUIElement().Rect;

                    // The popup is anchored at the bottom-right corner of the cell's element
                    // rectangle.
                    Point bottomRight = new Point(rec.Right, rec.Bottom);

                    _refPaneForm = new ReferencePanForm(_accessor, bottomRight, ultraGrid1, refpanCell);

                    _refPaneForm.FormClosed += refPaneForm_FormClosed;

                    _refPaneForm.Show();

                    // Clear the Active Cell so we can restore it.
                    ultraGrid1.ActiveCell = null;
                    // The active cell is cleared and the pan cell reselected so the cell keeps its
                    // selection while the popup is shown.
                    refpanCell.Selected = true;
                }
            }
        }

        /// <summary>
        /// Runs when the popup closes on its own. The index of the row picked in the popup becomes
        /// the new value: picking the third row sends 2.
        /// </summary>
        private void refPaneForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_refPaneForm != null)
            {
                // No selected row means the user picked nothing; the popup reference is cleared
                // so the next request opens a new popup.
                var selectedRow = _refPaneForm.DataGridView1.SelectedRows.Count == 0 ? -1 : _refPaneForm.DataGridView1.SelectedRows[0].Index;

                if(selectedRow < 0) { _refPaneForm = null; return; }

                // With no subscriber, nothing is raised and the method returns before the cleanup
                // below.
                if (TableViewDataChanged == null) return;

                TableViewDataChanged(_accessor, new ProcedureContentChangedEventArgs("SampleInfo.ReferencePanNumber", _accessor.SelectedSequenceGuid, _accessor.selectedProcedureGuid, selectedRow));

                _refPaneForm.workingCell.Selected = true;
                // Detached before Close so that closing here does not re-enter this handler.
                _refPaneForm.FormClosed -= refPaneForm_FormClosed;

                _refPaneForm.Close();
                _refPaneForm = null;

                ultraGrid1.ActiveCell = null;
            }
        }

        private void OnShowTableViewProperties(object sender, EventArgs e)
        {
            // If the application object is not an IToolWindowHost, the menu item does nothing.
            IToolWindowHost host = MainApp.App as IToolWindowHost;
            if (host != null)
            {
                host.ToggleToolWindowViewState("Properties");
            }
        }

        private void OnEditSignals(object sender, EventArgs e)
        {
            IToolWindowHost host = MainApp.App as IToolWindowHost;
            if (host != null)
            {
                // The general and Segments windows are hidden first, so the Signals window is the
                // only one toggled.
                if (host.ToolWindowPresent("TableViewProperties")) host.HideToolWindow("TableViewProperties");
                if (host.ToolWindowPresent("TableViewProperties.Segments")) host.HideToolWindow("TableViewProperties.Segments");
                host.ToggleToolWindowViewState("TableViewProperties.Signals");
            }
        }

        private void OnEditMethod(object sender, EventArgs e)
        {
            ProcedureInfoToolWindow toolWindow = null;
            IToolWindowHost host = MainApp.App as IToolWindowHost;
            if (host != null)
            {
                // The general and Signals windows are hidden first, so the Segments window is the
                // only one toggled.
                if (host.ToolWindowPresent("TableViewProperties")) host.HideToolWindow("TableViewProperties");
                if (host.ToolWindowPresent("TableViewProperties.Signals")) host.HideToolWindow("TableViewProperties.Signals");
                host.ToggleToolWindowViewState("TableViewProperties.Segments");
                // The window just toggled is read back through the host's ActiveToolWindowConsumer
                // property; if it is not a ProcedureInfoToolWindow, no move happens.
                toolWindow = iiAccessor.GetObjectProperty("ActiveToolWindowConsumer", host) as ProcedureInfoToolWindow;
            }
            if (toolWindow != null && toolWindow.Parent != null && toolWindow.Parent.Parent != null && toolWindow.Parent.Parent.Parent != null)
            {
                // The pane sits three container levels deep, and moving that third ancestor places
                // it at _mousedownPt.
                toolWindow.Parent.Parent.Parent.Location = _mousedownPt;
            }
        }

        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            UltraGrid ultraGrid = sender as UltraGrid;
            if (ultraGrid == null) return;
            if (e.Button == MouseButtons.Left)
            {
                // HitTest expects screen coordinates, so the event's client point is converted
                // first.
                Point xPoint = ultraGrid1.PointToScreen(e.Location);
                AccessibleObject obj = ultraGrid1.DisplayLayout.UIElement.HitTest(xPoint.X, xPoint.Y);
                // Only hits whose accessible name starts with "DataTable row " toggle the
                // properties window; double-clicks elsewhere do nothing.
                if (obj.Name != null && obj.Name.IndexOf("DataTable row ", StringComparison.Ordinal) == 0)
                {
                    IToolWindowHost host = MainApp.App as IToolWindowHost;
                    if (host != null)
                    {
                        if (host.ToolWindowPresent("TableViewProperties.Segments")) host.HideToolWindow("TableViewProperties.Segments");
                        if (host.ToolWindowPresent("TableViewProperties.Signals")) host.HideToolWindow("TableViewProperties.Signals");
                        host.ToggleToolWindowViewState("TableViewProperties");
                    }
                }
            }
        }

        /// <summary>
        /// The explicit interface implementation exposes the grid only to callers holding an
        /// ITATableView.
        /// </summary>
        UltraGrid ITATableView.UltraGrid1
        {
            get { return ultraGrid1; }
        }

        /// <summary>
        /// Being static, this value is shared by every instance of the form.
        /// </summary>
        public static int LastSelectedCellListIndex { get; set; }

        private void OnClickButton(object sender, EventArgs e)
        {
            // The click is forwarded to the open sequence view form, which is looked up by name
            // among the application's open forms.
            TASequenceViewForm sequenceForm = Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
            sequenceForm.OnClickButton(sender, e);
        }

        private void filldownIncrementPanNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is set only for the duration of the fill call and is reset once it returns.
            _stepFill = true;
            OnFillDown(sender, e);
            _stepFill = false;
        }

        private void fillupAndDecrementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _stepFill = true;
            OnFillUp(sender, e);
            _stepFill = false;
        }

        private void ultraGrid1_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Remembers the row index of the cell about to change, overwritten on every cell
            // update.
            _drIndex = e.Cell.Row.Index;
        }

        private void ultraGrid1_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A null text, or an empty test type, abandons validation by clearing the active cell.
            if (ultraGrid1.ActiveCell.Text == null ||
               (ultraGrid1.ActiveCell.Column.Key == "Procedure.TestInfo._testType" && ultraGrid1.ActiveCell.Text == ""))
            {
                ultraGrid1.ActiveCell = null;
                return;
            }

            string error = null;
            // While the main form is closing, validation is skipped and saveValue is true.
            bool saveValue = _mainFormClosing || ValidateCellData(_table.Rows[ultraGrid1.ActiveCell.Row.Index], _table.Columns[ultraGrid1.ActiveCell.Column.Key], ultraGrid1.ActiveCell.Text, out error);

            if (!_mainFormClosing && !saveValue)
            {
                // A failed check cancels the exit only when an error message came back; a failure
                // with a blank message lets the edit end.
                if (!string.IsNullOrWhiteSpace(error))
                {
                    e.Cancel = true;
                }
            }
            else if (_mainFormClosing)
            {
                // During shutdown the exit is cancelled and the cell is rewritten from its Tag:
                // the stored value of a TADoubleSet or TAIntSet, otherwise the current value's
                // string form.
                e.Cancel = true;
                if (ultraGrid1.ActiveCell.Tag is TADoubleSet) ultraGrid1.ActiveCell.Value = (ultraGrid1.ActiveCell.Tag as TADoubleSet).value;
                else if (ultraGrid1.ActiveCell.Tag is TAIntSet) ultraGrid1.ActiveCell.Value = (ultraGrid1.ActiveCell.Tag as TAIntSet).value;
                else ultraGrid1.ActiveCell.Value = ultraGrid1.ActiveCell.Value.ToString();
            }
        }

        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // Once set, the flag is not reset here, so every later edit exit takes the shutdown
            // path.
            _mainFormClosing = true;
        }

        private void ColumnMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (_rightClidkedColumn == null) return;
            // The Clear item is hidden for the test type column; with no right-clicked column,
            // visibility is left unchanged.
            clearColumnToolStripMenuItem.Visible = _rightClidkedColumn.Key != "Procedure.TestInfo._testType";
        }

        private void ultraGrid1_MouseClick(object sender, MouseEventArgs e)
        {
            // A right-click on a data row toggles the properties window alone, the same as a left
            // double-click.
            if (e.Button == MouseButtons.Right)
            {
                Point xPoint = ultraGrid1.PointToScreen(e.Location);
                AccessibleObject obj = ultraGrid1.DisplayLayout.UIElement.HitTest(xPoint.X, xPoint.Y);
                if (obj.Name != null && obj.Name.IndexOf("DataTable row ", StringComparison.Ordinal) == 0)
                {
                    IToolWindowHost host = MainApp.App as IToolWindowHost;
                    if (host != null)
                    {
                        if (host.ToolWindowPresent("TableViewProperties.Segments")) host.HideToolWindow("TableViewProperties.Segments");
                        if (host.ToolWindowPresent("TableViewProperties.Signals")) host.HideToolWindow("TableViewProperties.Signals");
                        host.ToggleToolWindowViewState("TableViewProperties");
                    }
                }
            }
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Cut copies the selected text and removes it from the cell.
            Clipboard.SetText(ultraGrid1.ActiveCell.SelText);
            ultraGrid1.ActiveCell.SelText = "";
        }

        private void copyToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(ultraGrid1.ActiveCell.SelText);
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Text already in the clipboard replaces the current selection; non-text clipboard
            // content is ignored.
            if (Clipboard.ContainsText())
                ultraGrid1.ActiveCell.SelText = Clipboard.GetText();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Removes only the selected text, not the whole cell value.
            ultraGrid1.ActiveCell.SelText = "";
        }

        private void ContextMenuStrip1Opening(object sender, CancelEventArgs e)
        {
            // Items are adjusted only for a cell in edit mode; otherwise the menu opens with the
            // items as they were.
            if (ultraGrid1.ActiveCell == null) return;

            var cell = ultraGrid1.ActiveCell;

            if (!cell.IsInEditMode) return;

            // Checkbox cells in edit mode get no context menu at all.
            if (cell.StyleResolved == ColumnStyle.CheckBox || cell.StyleResolved == ColumnStyle.TriStateCheckBox)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                // Copy, cut and delete need selected text and are enabled only when some exists;
                // paste follows whether the clipboard holds text.
                if (cell.SelText == "")
                {
                    copyToolStripMenuItem.Enabled = false;
                    cutToolStripMenuItem.Enabled = false;
                    deleteARunToolStripMenuItem.Enabled = false;
                }
                else
                {
                    copyToolStripMenuItem.Enabled = true;
                    cutToolStripMenuItem.Enabled = true;
                    deleteARunToolStripMenuItem.Enabled = true;
                }
                pasteRunsToolStripMenuItem.Enabled = Clipboard.ContainsText();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The grid layout is saved only on explicit disposal with components present, and
                // before those components are disposed.
                SaveLayout();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
