// Stand-in for the Infragistics WinForms DataGridView columns (Infragistics.Win.UltraDataGridView):
// a DataGridView column whose cells show the value list's text for their value and are edited by
// picking an item from a combo box (which becomes the value list's selected item).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum ButtonDisplayStyle
    {
        Always,
        Never,
        OnMouseEnter,
        OnRowActivate
    }

    public enum DropDownStyle
    {
        Default,
        DropDown,
        DropDownList,
        None
    }

    public enum EmbeddableElementDisplayStyle
    {
        Default,
        Standard,
        Office2007
    }
}

namespace Infragistics.Win.UltraDataGridView
{
    public abstract class UltraColumnBase : DataGridViewColumn
    {
        protected UltraColumnBase(DataGridViewCell cellTemplate) : base(cellTemplate)
        {
        }

        public object DefaultNewRowValue { get; set; }
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
    }

    public class UltraComboEditorColumn : UltraColumnBase
    {
        public UltraComboEditorColumn() : base(new UltraDataGridViewCell())
        {
        }

        /// <summary>
        /// The container argument is ignored in this stub, so the column is not added to it,
        /// whereas the Infragistics column's container constructor follows the component pattern
        /// and adds the column to the container.
        /// </summary>
        public UltraComboEditorColumn(IContainer container) : this()
        {
        }

        public ValueList ValueList { get; set; } = new ValueList();
        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }
        public DropDownStyle DropDownStyle { get; set; }

        public override object Clone()
        {
            var clone = (UltraComboEditorColumn)base.Clone();
            clone.ValueList = ValueList;
            clone.DropDownButtonDisplayStyle = DropDownButtonDisplayStyle;
            clone.DropDownStyle = DropDownStyle;
            clone.DefaultNewRowValue = DefaultNewRowValue;
            clone.DisplayStyle = DisplayStyle;
            return clone;
        }
    }

    /// <summary>A cell that shows and edits its value through its column's value list.</summary>
    public class UltraDataGridViewCell : DataGridViewTextBoxCell
    {
        private ValueList List
        {
            get { return (OwningColumn as UltraComboEditorColumn)?.ValueList; }
        }

        public override Type EditType
        {
            get { return typeof(ComboEditingControl); }
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            string text = List?.GetText(value);
            return text ?? base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            ValueList list = List;
            if (list != null)
            {
                int index = -1;
                object value = list.GetValue(Convert.ToString(formattedValue, CultureInfo.CurrentCulture), ref index);
                if (index >= 0) return value;
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var combo = DataGridView.EditingControl as ComboEditingControl;
            if (combo == null) return;
            var column = OwningColumn as UltraComboEditorColumn;
            combo.List = List;
            combo.DropDownStyle = column != null && column.DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            combo.Items.Clear();
            if (List != null)
            {
                foreach (ValueListItem item in List.ValueListItems)
                {
                    combo.Items.Add(item);
                }
            }
            combo.Text = Convert.ToString(initialFormattedValue, CultureInfo.CurrentCulture);
            for (int i = 0; i < combo.Items.Count; i++)
            {
                if (combo.Items[i].ToString() == combo.Text) combo.SelectedIndex = i;
            }
        }
    }

    /// <summary>The combo box a value-list cell is edited in.</summary>
    internal class ComboEditingControl : ComboBox, IDataGridViewEditingControl
    {
        internal ValueList List { get; set; }

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.Default; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Up || key == Keys.Down || key == Keys.Home || key == Keys.End || key == Keys.F4 || !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll && DropDownStyle != ComboBoxStyle.DropDownList) SelectAll();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (List != null) List.SelectedItem = SelectedItem as ValueListItem;
            NotifyChanged();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            NotifyChanged();
        }

        private void NotifyChanged()
        {
            EditingControlValueChanged = true;
            EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        }
    }
}
