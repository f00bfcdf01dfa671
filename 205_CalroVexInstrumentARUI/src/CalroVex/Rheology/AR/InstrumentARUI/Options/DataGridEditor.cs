using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.Rheology.AR.InstrumentARUI.Options
{
  /// <summary>
  /// Asks for a new entry; returns false when the user cancels.
  /// </summary>
  public delegate bool DataGridEditorAddValue ( out string result );

  /// <summary>
  /// Asks for a changed entry, starting from the current one; returns false when the user cancels.
  /// </summary>
  public delegate bool DataGridEditorEditValue ( string initialValue , out string result );

  /// <summary>
  /// Editor for a list of strings: a one-column grid with Add, Edit and Remove buttons. The values
  /// for Add and Edit come from the callbacks given to SetDataConfig; GetData returns the list in
  /// grid order.
  /// </summary>
  public class DataGridEditor : UserControl
  {
    private readonly DataGridView _grid;
    private readonly Button _addButton;
    private readonly Button _editButton;
    private readonly Button _removeButton;

    private DataGridEditorAddValue _addValue;
    private DataGridEditorEditValue _editValue;

    public DataGridEditor ()
    {
      this._grid = new DataGridView ();
      this._addButton = new Button ();
      this._editButton = new Button ();
      this._removeButton = new Button ();
      var buttons = new FlowLayoutPanel ();
      this.SuspendLayout ();

      this._grid.Dock = DockStyle.Fill;
      this._grid.AllowUserToAddRows = false;
      this._grid.AllowUserToDeleteRows = false;
      this._grid.AllowUserToResizeRows = false;
      this._grid.ReadOnly = true;
      this._grid.MultiSelect = false;
      this._grid.RowHeadersVisible = false;
      this._grid.ColumnHeadersVisible = false;
      this._grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this._grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this._grid.Columns.Add ( "Value" , string.Empty );
      this._grid.CellDoubleClick += ( sender , e ) => this.EditSelected ();
      this._grid.SelectionChanged += ( sender , e ) => this.UpdateButtons ();

      this._addButton.Text = "Add";
      this._addButton.Click += ( sender , e ) => this.AddNew ();
      this._editButton.Text = "Edit";
      this._editButton.Click += ( sender , e ) => this.EditSelected ();
      this._removeButton.Text = "Remove";
      this._removeButton.Click += ( sender , e ) => this.RemoveSelected ();

      buttons.Dock = DockStyle.Right;
      buttons.FlowDirection = FlowDirection.TopDown;
      buttons.AutoSize = true;
      buttons.Controls.Add ( this._addButton );
      buttons.Controls.Add ( this._editButton );
      buttons.Controls.Add ( this._removeButton );

      this.Controls.Add ( this._grid );
      this.Controls.Add ( buttons );
      this.ResumeLayout ( false );
      this.UpdateButtons ();
    }

    /// <summary>
    /// Fills the grid with the data and keeps the callbacks used by Add and Edit.
    /// </summary>
    public void SetDataConfig ( List<string> data , DataGridEditorAddValue addValue , DataGridEditorEditValue editValue )
    {
      this._addValue = addValue;
      this._editValue = editValue;
      this._grid.Rows.Clear ();
      foreach ( var item in data ?? new List<string> () )
      {
        this._grid.Rows.Add ( item );
      }
      this.UpdateButtons ();
    }

    /// <summary>
    /// The entries in grid order.
    /// </summary>
    public IEnumerable<string> GetData ()
    {
      return this._grid.Rows.Cast<DataGridViewRow> ().Select ( row => Convert.ToString ( row.Cells[0].Value ) ).ToList ();
    }

    private DataGridViewRow SelectedRow => this._grid.SelectedRows.Count > 0 ? this._grid.SelectedRows[0] : null;

    private void AddNew ()
    {
      if ( this._addValue != null && this._addValue ( out string value ) )
      {
        int index = this._grid.Rows.Add ( value );
        this._grid.ClearSelection ();
        this._grid.Rows[index].Selected = true;
      }
    }

    private void EditSelected ()
    {
      var row = this.SelectedRow;
      if ( row != null && this._editValue != null && this._editValue ( Convert.ToString ( row.Cells[0].Value ) , out string value ) )
      {
        row.Cells[0].Value = value;
      }
    }

    private void RemoveSelected ()
    {
      var row = this.SelectedRow;
      if ( row != null )
      {
        this._grid.Rows.Remove ( row );
      }
      this.UpdateButtons ();
    }

    private void UpdateButtons ()
    {
      bool hasSelection = this.SelectedRow != null;
      this._editButton.Enabled = hasSelection;
      this._removeButton.Enabled = hasSelection;
    }
  }
}
