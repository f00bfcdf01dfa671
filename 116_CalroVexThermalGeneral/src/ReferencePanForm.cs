/*
 * Shows the reference pan rows (pan type, pan mass, reference size) for the current sample in a
 * small popup grid, where the user can pick a row or edit the rows and apply the changes. One
 * constructor places the popup inside an UltraGrid next to a cell, the other inside a parent form.
 * Load fills the pan type list and the rows, then starts a 200 ms timer that closes the popup once
 * focus leaves it. Edit switches the grid to cell editing, Apply writes the rows back through
 * SaveReferenceInfo, and Cancel reloads them. validateErrorCellPos and messageBoxShown tie cell
 * validation, the timer and Dispose together.
 */
#region using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.XmlRpc.BaseInterface;

#endregion using directives

namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// Summary description for ReferencePanForm.
	/// </summary>
	public class ReferencePanForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Row index of the sample's reference pan, set when rows load. It is -1 before load, and
		/// dataGridView1_SelectionChanged ignores clicks while it is negative.
		/// </summary>
		private int orgIndex = -1;
		private readonly iiAccessor accessor;
		private readonly TATableViewForm tableView;
		private Form parent = null;

		private readonly Point initLocation;
		/// <summary>
		/// X holds the row and Y the column of the cell that last failed validation. Point.Empty
		/// means no error is pending. OnTimer moves the current cell back to it and then clears it.
		/// </summary>
		private Point validateErrorCellPos = Point.Empty;	// Since this form is a child form to main UI form and will always display at top layer.
		// Before validate error occurs, main UI form's default block on child form MessageBox show
		// is not trigger. Until validate error occurs.
		// To remove this concern, set this flag before call child form's Dispose, while timer tick
		// and return;
		public bool Editing { 
			get => editing; 
			set => editing = value; 
		}
		private bool editing;

		public bool	InTemplate { get; set; }
		public int	OrgIndex { 
			get => orgIndex; 
			set => orgIndex = value; 
		}
		public UltraGridCell workingCell { get; set; }

		public DataGridView DataGridView1 {
			get => dataGridView1; 
		}

		/// <summary>
		/// Places the popup inside the grid, near the cell. For example, with location.X 500, Width
		/// 300 and a grid 700 wide, 800 &gt; 700, so X = 200 and the popup ends at the click point.
		/// Otherwise X is location.X minus the cell width. parent stays null here, so template mode
		/// in InitialDataGridViewContent finds no form.
		/// </summary>
		public ReferencePanForm( iiAccessor accessor, Point location, UltraGrid grid, UltraGridCell cell)
		{
			workingCell = cell;
			this.accessor = accessor;
			tableView = accessor.LinkedTableView;
			InitializeComponent();
			if (grid != null)
			{
				SetTopLevel(false);
				grid.Controls.Add(this);
			 	initLocation = (location.X + Width > grid.DisplayRectangle.Width) ?
					new Point(location.X - Width, location.Y) : new Point(location.X - cell.Width, location.Y);
				FormBorderStyle = FormBorderStyle.None;
			}
			else
				FormBorderStyle = FormBorderStyle.Sizable;
			btnEdit.Width = DataGridView1.RowHeadersWidth;
		}

		/// <summary>
		/// pt is a screen point and is converted to the parent's client coordinates. parentForm is
		/// kept so template mode can read SampleInfo from it.
		/// </summary>
		public ReferencePanForm( iiAccessor accessor, Point pt, Form parentForm )
		{
			this.accessor = accessor;
			tableView = accessor.LinkedTableView;
			InitializeComponent();
			if ( parentForm != null )
			{
				SetTopLevel( false );
				parentForm.Controls.Add( this );
				initLocation = parentForm.PointToClient( pt );
				FormBorderStyle = FormBorderStyle.None;
			}
			else
				FormBorderStyle = FormBorderStyle.Sizable;
			btnEdit.Width = DataGridView1.RowHeadersWidth;
			parent = parentForm;
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			Location = initLocation;
			// Takes the pan types from the current sample first, then from an open form named
			// "ProcedureTemplate". If neither has them, the popup closes without loading rows.
			TAListSet<string> pantypes = CastTo<TAListSet<string>>.From(iiAccessor.GetData(accessor.CurrentSampleInfo, "PanType", out _));
			if ( pantypes == null )
			{
				Form form = Application.OpenForms[ "ProcedureTemplate" ];
				if ( form != null )
					pantypes = CastTo<TAListSet<string>>.From( iiAccessor.GetData( iiAccessor.GetObjectProperty( "SampleInfo", form ), "PanType", out _ ) );
			}
			if ( pantypes == null )
			{
				Close();
				return;
			}
			PanType.ValueList.ValueListItems.Clear();
			// Each item stores the raw pan type string as its value and shows the text returned by
			// accessor.GetInstString.
			foreach ( string val in pantypes.items )
				PanType.ValueList.ValueListItems.Add( val, accessor.GetInstString( val ) );
			// Returns -1 and has already called Close when the sample has no ReferencePanNumber.
			int pidx = InitialDataGridViewContent();
			orgIndex = pidx;	// original reference setting pan now.
			BringToFront();
			dataGridView1.Focus();
			// From here on, OnTimer runs every 200 ms.
			timer1.Enabled = true;
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			timer1.Enabled = false;
			// Shrinks and hides the form, then refreshes the control it sits on so that area is
			// repainted.
			Size = new Size( 0, 0 );
			Visible = false;
			Parent?.Refresh();
		}

		private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Closes only in view mode, when exactly one row with index 0 to 5 is selected.
			if (sender is DataGridView dataGridView && !editing && dataGridView.SelectedRows.Count == 1 && dataGridView.SelectedRows[0].Index < 6)
				Close();
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			// Apply branch. It puts the grid back into read-only, full-row mode, writes the rows
			// back, then reselects the original reference pan row.
			if (editing)
			{
				dataGridView1.ReadOnly = true;
				PanType.DropDownButtonDisplayStyle = ButtonDisplayStyle.Never;
				editing = false;
				btnEdit.Text = Resources.editMethod;

				dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
				btnCancel.Visible = false;

				//set the reference pan information back to the tableview
				SaveReferenceInfo(accessor, dataGridView1, PanType);

				if (orgIndex >= 0)
				{
					dataGridView1.Rows[orgIndex].Selected = true;
					dataGridView1.Rows[orgIndex].Cells[0].Selected = true;
				}
			}
			else
			{
				editing = true;
				PanType.DropDownButtonDisplayStyle = ButtonDisplayStyle.Always;
				dataGridView1.ReadOnly = false;
				dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
				btnEdit.Text = Resources.Apply;
				btnCancel.Visible = true;
			}
			dataGridView1.Focus();
		}

		private void dataGridView1_SelectionChanged(object sender, EventArgs e)
		{
			if (orgIndex < 0)
				return;

			// This handler is wired to the grid's Click event. It does not close while the Edit
			// button has focus.
			if (sender is DataGridView dataGridView && !editing && dataGridView.SelectedRows.Count == 1 && dataGridView.SelectedRows[0].Index < 6 && !btnEdit.Focused)
				Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Reloads the rows from the accessor, which discards unsaved edits. The local orgIndex
			// hides the field, so the field keeps its value.
			int orgIndex = InitialDataGridViewContent();
			dataGridView1.ReadOnly = true;
			PanType.DropDownButtonDisplayStyle = ButtonDisplayStyle.Never;
			btnEdit.Text = Resources.editMethod;
			dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView1.Rows[orgIndex].Selected = true;
			editing = false;
			btnCancel.Visible = false;
			// Re-enables the button that a failed validation disabled.
			btnEdit.Enabled = true;
		}

		private void dataGridView1_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			// Column 0 is the PanType combo, so only PanMass and RefSize are checked as numbers.
			// The check is skipped while Cancel has focus, because Cancel reloads the rows anyway.
			if (!editing || e.ColumnIndex <= 0 || btnCancel.Focused)
				return;
			if (sender is DataGridView dataGridView)
			{
				DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

				// Users can input values such as 1.8 and 1.8E-005; both are valid.

				if (!(cell.Value is double)
				    && !double.TryParse(cell.Value as string, NumberStyles.Float, CultureInfo.CurrentCulture, out _))
				{
					// While the modal box is open, messageBoxShown stops OnTimer from closing the
					// popup and stops Dispose from calling base disposal.
					messageBoxShown = true;
					TAMessageBox.Show(App.MainForm, Resources.FormatError,
									  Resources.IncorrectReferencePanFormat, MessageBoxIcon.Asterisk);
					messageBoxShown = false;
					validateErrorCellPos = new Point(cell.RowIndex, cell.ColumnIndex);
				}
			}
			// Apply stays disabled until a later validation finds no pending error, or until
			// Cancel re-enables it.
			btnEdit.Enabled = validateErrorCellPos == Point.Empty;
		}

		private bool messageBoxShown;
		
		private void OnTimer(object sender, EventArgs e)
		{
			if (validateErrorCellPos != Point.Empty)
			{
				// Moves the current cell back to the failed cell if needed, then clears the marker
				// so this happens only once.
				if (dataGridView1.CurrentCell.RowIndex != validateErrorCellPos.X ||
					dataGridView1.CurrentCell.ColumnIndex != validateErrorCellPos.Y)
					dataGridView1.CurrentCell = dataGridView1.Rows[validateErrorCellPos.X].Cells[validateErrorCellPos.Y];
				validateErrorCellPos = Point.Empty;
			}

			// Closes when focus is outside both the grid and the Edit button and no message box is
			// open. The original row is reselected first.
			if (!dataGridView1.ContainsFocus && !btnEdit.Focused && !messageBoxShown)
			{
				dataGridView1.ClearSelection();
				dataGridView1.Rows[orgIndex].Selected = true;
				Close();
			}
		}

		private void dataGridView1_MouseMove(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo hitTestInfo = dataGridView1.HitTest(e.Location.X, e.Location.Y);
			// In view mode, hovering selects the row under the mouse.
			if (hitTestInfo.RowIndex >= 0 && !editing)
			{
				dataGridView1.ClearSelection();
				dataGridView1.Rows[hitTestInfo.RowIndex].Selected = true;
			}
		}

		private void dataGridView1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// KeyValue 9 is Tab. The popup closes and the next editable cell in the table view's
			// grid is activated; Shift+Tab moves left. When no such column exists, GetNextCell
			// returns workingCell and nothing is activated.
			if (dataGridView1.Focused && e.KeyValue == 9) // Tab
			{
				Close();
				UltraGridCell cell = GetNextCell(tableView.UltraGrid1, workingCell, e.Shift);
				if (cell == workingCell) return;

				cell?.Activate();
			}
		}

		/// <summary>
		/// Walks the visible columns in one direction and skips columns whose CellActivation is
		/// NoEdit. It returns the cell in the same row, returns current when it reaches the edge,
		/// and returns null when current is null.
		/// </summary>
		private UltraGridCell GetNextCell(UltraGrid grid, UltraGridCell current, bool toLeft)
		{
			if (current == null) return null;

			UltraGridColumn col = current.Column;
			UltraGridColumn relCol = col.GetRelatedVisibleColumn(toLeft ? VisibleRelation.Previous : VisibleRelation.Next);
			
			while (relCol != null && relCol.CellActivation == Activation.NoEdit)
				relCol = relCol.GetRelatedVisibleColumn(
					toLeft ? VisibleRelation.Previous : VisibleRelation.Next);

			return relCol == null ? current : grid.Rows[current.Row.Index].Cells[relCol.Index];
		}

		/// <summary>
		/// Rebuilds the rows from the accessor's reference pan array, one row per entry, with
		/// 0-based row headers. The reference pan number comes from the current sample, or in
		/// template mode from the parent form's SampleInfo. On -1 the popup closes and -1 is
		/// returned.
		/// </summary>
		private int InitialDataGridViewContent()
		{
			dataGridView1.Rows.Clear();
			ReferenceData[] refPanInfo = iiAccessor.GetReferncePanInfoArray(accessor);
			dataGridView1.Rows.Add(refPanInfo.Length);
			for (int i = 0; i < refPanInfo.Length; i++)
			{
				dataGridView1.Rows[i].Cells["RefSize"].Value	= refPanInfo[i].ReferenceSize;
				dataGridView1.Rows[i].Cells["PanMass"].Value	= refPanInfo[i].ReferencePanMass;
				dataGridView1.Rows[i].Cells["PanType"].Value	= refPanInfo[i].PanType;
				dataGridView1.Rows[i].HeaderCell.Value			= dataGridView1.Rows[i].Index.ToString(CultureInfo.InvariantCulture);
			}
			int idx = -1;
			if (!InTemplate)
			{
				if (iiAccessor.GetObjectField("ReferencePanNumber", accessor.CurrentSampleInfo) is TAIntSet refPanNum)
					idx = iiAccessor.GetObjectField("ReferencePanNumber", accessor.CurrentSampleInfo) is TAIntSet ? refPanNum.value : -1;
			}
			else
			{
				Form form = parent;
				if (form != null)
				{
					if (iiAccessor.GetObjectField("ReferencePanNumber",
												  iiAccessor.GetObjectProperty("SampleInfo", form)) is TAIntSet refPanNum)
						idx = iiAccessor.GetObjectField("ReferencePanNumber",
														iiAccessor.GetObjectProperty("SampleInfo", form)) is TAIntSet ?
								  refPanNum.value :
								  -1;
				}
			}
			if ( idx < 0 )
			{
				Close();
				return idx;
			}
			// After these four steps, the reference row and its first cell are selected.
			dataGridView1.Rows[ idx ].Cells[ 0 ].Selected = true;
			dataGridView1.Rows[ idx ].Cells[ 0 ].Selected = false;
			dataGridView1.Rows[ idx ].Selected = true;
			dataGridView1.Rows[ idx ].Cells[ 0 ].Selected = true;
			return idx;
		}

		public static void SaveReferenceInfo( iiAccessor accessor, DataGridView dataGridView1, Infragistics.Win.UltraDataGridView.UltraComboEditorColumn PanType )
		{
			if( dataGridView1.EditingControl != null && dataGridView1.CurrentCell != null )
				dataGridView1.CurrentCell.Value = Convert.ToDouble( dataGridView1.EditingControl.Text );
			
			if ( dataGridView1.CurrentCell is Infragistics.Win.UltraDataGridView.UltraDataGridViewCell && PanType.ValueList.SelectedItem != null )
				dataGridView1.CurrentCell.Value = PanType.ValueList.SelectedItem.DataValue;

			ReferenceData[] refPanInfo = iiAccessor.GetReferncePanInfoArray( accessor );
			// process row data
			bool[] changed = new bool[ refPanInfo.Length ];
			for ( int i = 0; i < refPanInfo.Length; i++ )
			{
				double temp;

				if ( dataGridView1.Rows[ i ].Cells[ "RefSize" ].Value != null )
				{
					temp = Convert.ToDouble( dataGridView1.Rows[ i ].Cells[ "RefSize" ].Value.ToString() );
					if ( !temp.Equals( refPanInfo[ i ].ReferenceSize ) )
					{
						refPanInfo[ i ].ReferenceSize = temp;
						changed[ i ] = true;
					}
				}
				if ( dataGridView1.Rows[ i ].Cells[ "PanMass" ].Value != null )
				{
					temp = Convert.ToDouble( dataGridView1.Rows[ i ].Cells[ "PanMass" ].Value.ToString() );
					if ( !temp.Equals( refPanInfo[ i ].ReferencePanMass ) )
					{
						refPanInfo[ i ].ReferencePanMass = temp;
						changed[ i ] = true;
					}
				}
				if ( dataGridView1.Rows[ i ].Cells[ "PanType" ].Value != null )
				{
					string str = dataGridView1.Rows[ i ].Cells[ "PanType" ].Value.ToString();
					if ( str != refPanInfo[ i ].PanType )
					{
						refPanInfo[ i ].PanType = str;
						changed[i] = true;
					}
				}
			}
			// The whole array is stored even when nothing changed. Only the flagged entries are
			// then copied to all procedures of the table view's sequence.
			iiAccessor.SetReferncePanInfoArray( accessor, refPanInfo );
			// synchronize to intact flow.
			for( int i = 0; i < changed.Length; i++ )
			{
				if ( changed[ i ] )
					iiAccessor.setPanRefToAllProcedures(refPanInfo[ i ], accessor, accessor.LinkedTableView.SequenceGuid );
			}
		}

		#region Windows Form Designer generated code

		private IContainer components = null;
		private DataGridView dataGridView1;
		private BindingSource panParamsBindingSource;
		private Button btnEdit;
		private Infragistics.Win.UltraDataGridView.UltraComboEditorColumn PanType;
		private DataGridViewTextBoxColumn PanMass;
		private DataGridViewTextBoxColumn RefSize;
		private Button btnCancel;
		private Timer timer1;
		private FlowLayoutPanel flowLayoutPanel1;

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
				components.Dispose();
			if ( !messageBoxShown )
				base.Dispose( disposing );
		}

		/// <summary>
		/// The columns are ordered PanType, PanMass, RefSize, so column 0 is the combo. All columns
		/// start read-only. The grid's Click event, not SelectionChanged, is wired to
		/// dataGridView1_SelectionChanged.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager( typeof( ReferencePanForm ) );
			ValueList panTypeValueList = new ValueList( 0 );
			dataGridView1 = new DataGridView();
			PanType = new Infragistics.Win.UltraDataGridView.UltraComboEditorColumn( components );
			PanMass = new DataGridViewTextBoxColumn();
			RefSize = new DataGridViewTextBoxColumn();
			btnEdit = new Button();
			btnCancel = new Button();
			timer1 = new Timer( components );
			flowLayoutPanel1 = new FlowLayoutPanel();
			panParamsBindingSource = new BindingSource( components );
			( (ISupportInitialize)dataGridView1 ).BeginInit();
			flowLayoutPanel1.SuspendLayout();
			( (ISupportInitialize)panParamsBindingSource ).BeginInit();
			SuspendLayout();
			// 
			// dataGridView1
			// 
			dataGridView1.AllowUserToAddRows = false;
			dataGridView1.AllowUserToDeleteRows = false;
			dataGridView1.AllowUserToResizeRows = false;
			dataGridView1.BackgroundColor = SystemColors.Window;
			columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeadersStyle.BackColor = SystemColors.Control;
			columnHeadersStyle.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			columnHeadersStyle.ForeColor = SystemColors.WindowText;
			columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersStyle.WrapMode = DataGridViewTriState.True;
			dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView1.Columns.AddRange( new DataGridViewColumn[] { PanType, PanMass, RefSize } );
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = SystemColors.Window;
			defaultCellStyle.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			dataGridView1.DefaultCellStyle = defaultCellStyle;
			resources.ApplyResources( dataGridView1, "dataGridView1" );
			dataGridView1.GridColor = SystemColors.InactiveBorder;
			dataGridView1.MultiSelect = false;
			dataGridView1.Name = "dataGridView1";
			dataGridView1.ReadOnly = true;
			rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeadersStyle.BackColor = SystemColors.Control;
			rowHeadersStyle.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
			rowHeadersStyle.ForeColor = SystemColors.WindowText;
			rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeadersStyle.WrapMode = DataGridViewTriState.True;
			dataGridView1.RowHeadersDefaultCellStyle = rowHeadersStyle;
			dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView1.CellValidated += dataGridView1_CellValidated;
			dataGridView1.RowHeaderMouseClick += dataGridView1_RowHeaderMouseClick;
			dataGridView1.Click += dataGridView1_SelectionChanged;
			dataGridView1.MouseMove += dataGridView1_MouseMove;
			dataGridView1.PreviewKeyDown += dataGridView1_PreviewKeyDown;
			// 
			// PanType
			// 
			( (Infragistics.Win.UltraDataGridView.UltraColumnBase)PanType ).DefaultNewRowValue = resources.GetObject( "PanType.DefaultNewRowValue" );
			( (Infragistics.Win.UltraDataGridView.UltraColumnBase)PanType ).DisplayStyle = EmbeddableElementDisplayStyle.Default;
			PanType.DropDownButtonDisplayStyle = ButtonDisplayStyle.Never;
			PanType.DropDownStyle = DropDownStyle.DropDown;
			resources.ApplyResources( PanType, "PanType" );
			( (DataGridViewColumn)PanType ).Name = "PanType";
			( (DataGridViewBand)PanType ).ReadOnly = true;
			( (Infragistics.Win.UltraDataGridView.UltraColumnBase)PanType ).SortMode = DataGridViewColumnSortMode.Automatic;
			PanType.ValueList = panTypeValueList;
			// 
			// PanMass
			// 
			resources.ApplyResources( PanMass, "PanMass" );
			PanMass.Name = "PanMass";
			PanMass.ReadOnly = true;
			PanMass.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// RefSize
			// 
			resources.ApplyResources( RefSize, "RefSize" );
			RefSize.Name = "RefSize";
			RefSize.ReadOnly = true;
			RefSize.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// btnEdit
			// 
			resources.ApplyResources( btnEdit, "btnEdit" );
			btnEdit.Name = "btnEdit";
			btnEdit.UseVisualStyleBackColor = true;
			btnEdit.Click += btnEdit_Click;
			// 
			// btnCancel
			// 
			resources.ApplyResources( btnCancel, "btnCancel" );
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += btnCancel_Click;
			// 
			// timer1
			// 
			timer1.Interval = 200;
			timer1.Tick += OnTimer;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources( flowLayoutPanel1, "flowLayoutPanel1" );
			flowLayoutPanel1.BackColor = SystemColors.Window;
			flowLayoutPanel1.Controls.Add( btnEdit );
			flowLayoutPanel1.Controls.Add( btnCancel );
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// panParamsBindingSource
			// 
			panParamsBindingSource.DataSource = typeof( ReferenceData );
			// 
			// ReferencePanForm
			// 
			resources.ApplyResources( this, "$this" );
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add( flowLayoutPanel1 );
			Controls.Add( dataGridView1 );
			FormBorderStyle = FormBorderStyle.None;
			Name = "ReferencePanForm";
			FormClosing += OnFormClosing;
			Load += OnFormLoad;
			( (ISupportInitialize)dataGridView1 ).EndInit();
			flowLayoutPanel1.ResumeLayout( false );
			flowLayoutPanel1.PerformLayout();
			( (ISupportInitialize)panParamsBindingSource ).EndInit();
			ResumeLayout( false );
			PerformLayout();
		}

		#endregion
	}
}
