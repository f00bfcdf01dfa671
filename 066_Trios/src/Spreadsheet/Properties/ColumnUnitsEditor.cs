/*
 * Supplies the drop-down list that the property grid shows for a spreadsheet column's units.
 * ColumnUnitsEditor asks the host for the Windows Forms editor service and creates a
 * ColumnUnitsEditorControl for the current ColumnUnitsWrapper. The control fills itself with the
 * column's base and alternative units and preselects the current one. The first user selection
 * closes the drop-down. EditValue then reads the control's Values property, which builds a new
 * wrapper holding the chosen unit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Variables;

namespace Trios.Spreadsheet.Properties
{
    // used by trios to set units on specific columns
    public class ColumnUnitsEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// DropDown makes the property grid show an arrow button that opens the list below the
        /// property, rather than a modal dialog.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// DropDownControl blocks until the drop-down closes, so the selection can be read straight
        /// after it returns.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (editorService != null)
                {
                    ColumnUnitsEditorControl control = new ColumnUnitsEditorControl(editorService, value as ColumnUnitsWrapper);
                    editorService.DropDownControl(control);

                    // Null when nothing was selected, so closing the drop-down without a choice
                    // hands back the original value.
                    return control.Values ?? value;
                }
            }

            // This path is used without a context, provider or editor service, and the value is
            // left to the base editor.
            return base.EditValue(context, provider, value);
        }
    }

    // control used to select the unit of a spreadsheet column
    internal class ColumnUnitsEditorControl : ListBox
    {
        /// <summary>
        /// The service is needed to close the drop-down once the user picks a unit.
        /// </summary>
        private readonly IWindowsFormsEditorService _editorService;
        /// <summary>
        /// The column and unit being edited; it supplies both the list contents and the unit to
        /// preselect.
        /// </summary>
        private readonly ColumnUnitsWrapper _unitsWrapper;
        /// <summary>
        /// Set while the list is set up so that selection changes made in code do not close the
        /// drop-down.
        /// </summary>
        private bool _initializing;

        public ColumnUnitsEditorControl()
        {
        }

        public ColumnUnitsEditorControl(IWindowsFormsEditorService editorService, ColumnUnitsWrapper unitsWrapper)
        {
            _editorService = editorService;
            _unitsWrapper = unitsWrapper;

            // Handlers are attached before the list is filled. Selecting the initial unit
            // therefore raises SelectedIndexChanged, which is ignored because _initializing
            // is set while the initial unit is selected.
            this.MeasureItem += new MeasureItemEventHandler(ColumnUnitsEditorControl_MeasureItem);
            this.DrawItem += new DrawItemEventHandler(ColumnUnitsEditorControl_DrawItem);
            this.SelectedIndexChanged += new EventHandler(ColumnUnitsEditorControl_SelectedIndexChanged);
            FillList();
            _initializing = true;
            SelectInitialUnits();
            _initializing = false;
        }

        /// <summary>
        /// Returns a copy of the edited wrapper carrying the selected unit, or null when no row is
        /// selected.
        /// </summary>
        public ColumnUnitsWrapper Values
        {
            get
            {
                if (this.SelectedIndex >= 0)
                {
                    AlternativeUnit selectedUnit = Items[this.SelectedIndex] as AlternativeUnit;
                    return new ColumnUnitsWrapper(_unitsWrapper, selectedUnit);
                }

                return null;
            }
        }

        /// <summary>
        /// Owner draw is turned on before items are added, so every row is painted by the DrawItem
        /// handler.
        /// </summary>
        private void FillList()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            _initializing = true;
            var units = _unitsWrapper.GetAvailableUnits(AvailableUnitsTypes.BothBaseAndAlternative);
            foreach (AlternativeUnit unit in units)
            {
                this.Items.Add(unit);
            }

            _initializing = false;
        }

        /// <summary>
        /// Matching is ordinal and ignores case, so a current unit "KG" selects a listed "kg". The
        /// first match wins. If nothing matches, SelectedIndex stays at -1, Values returns null and
        /// EditValue returns the original value.
        /// </summary>
        private void SelectInitialUnits()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                AlternativeUnit unit = Items[i] as AlternativeUnit;
                if (unit != null)
                {
                    if (string.Compare(unit.Units, _unitsWrapper.Units.Units, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Each row is rendered as rich text, using the colours the list box passes in, so a
        /// selected row keeps its highlight colours.
        /// </summary>
        void ColumnUnitsEditorControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0)
            {
                ColorOverride backgroundColor = new ColorOverride(e.BackColor);
                ColorOverride foreColor = new ColorOverride(e.ForeColor);
                AlternativeUnit unit = Items[e.Index] as AlternativeUnit;
                if (unit != null)
                {
                    RichTextHandler.Draw(e.Graphics, e.Bounds.Location, unit.ToString(),
                        0, foreColor, backgroundColor, e.Bounds,
                        RichTextProcessingStates.None, e.Font);
                }
            }
        }

        void ColumnUnitsEditorControl_MeasureItem(object sender, MeasureItemEventArgs e)
        {

        }

        /// <summary>
        /// Closing here makes DropDownControl in EditValue return, after which Values is read.
        /// </summary>
        void ColumnUnitsEditorControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _editorService.CloseDropDown();
            }
        }
    }
}
