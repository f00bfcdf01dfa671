/*
 * Lets the user view the signals of the selected procedure and, in extended mode, choose which
 * ones are stored, then writes that choice to the instrument. Signals arrive from the accessor as
 * a TAListSet<string> whose selections hold indices into its items. FillSignalList turns that set
 * into list rows whose Tag is the item index, and SaveSignalsToInstrument turns the checked rows
 * back into selections and pushes them through an XmlRpc set call. Sequence, procedure and
 * accessor change events from the design and live accessors refill the list, first saving pending
 * edits to the procedure being left. The isDirty flag is set by user edits and cleared by each
 * save, and it decides whether closing, hiding the host tool window, switching modes or switching
 * procedures writes anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.XmlRpc.BaseInterface;
using System.Linq;

namespace CalroVex.ThermalGeneral
{
	public sealed class SelectSignalForm : Form
	{
		/// <summary>
		/// True after a user check change or toggle click and until the next save;
		/// SaveSignalsToInstrument returns early while it is false.
		/// </summary>
		private bool isDirty=false;
		/// <summary>
		/// Row indices remembered for restoring: the toggle button's "some" state puts these rows
		/// back, and leaving show-selected-only re-checks them.
		/// </summary>
		private int[] selected=new int[0];
		/// <summary>
		/// Toggle button state before the latest click, which OnClickToggleBox uses to pick the
		/// next state in its cycle.
		/// </summary>
		private CheckState lastCheckState=CheckState.Indeterminate;
		/// <summary>
		/// Basic mode shows BasicSignalList without checkboxes; extended mode shows SignalList with
		/// checkboxes.
		/// </summary>
		private bool showBasicSignals=true;
		private readonly Control parentControl;
		/// <summary>
		/// The list set currently shown; each row's Tag indexes into its items array.
		/// </summary>
		private TAListSet<string> signals;
		private iiAccessor accessor;
		/// <summary>
		/// Set by a click in the checkbox area and cleared after each ItemChecked, so only
		/// user-driven check changes count as edits.
		/// </summary>
		private bool mouseClickedOnCheckBox;
		/// <summary>
		/// Host tool window whose hiding closes this form while edits are pending; kept so Dispose
		/// can detach the handler.
		/// </summary>
		private Control toolWindow;
		private IAccessorEvents accessorEvents;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Embeds the form as a borderless, fill-docked child when the parent is a non-Form
		/// control, otherwise shows it as a top-level window; with a null accessor no events are
		/// subscribed.
		/// </summary>
		public SelectSignalForm(iiAccessor accessor, Control parentForm)
		{
			InitializeComponent();		
			
			this.accessor = accessor;			
			parentControl = parentForm;

			if (parentControl != null)
			{
				// Only a ProcedureInfoToolWindow two levels up is watched; its VisibleChanged
				// event drives Parent_Disposed.
				if (parentControl.Parent != null && parentControl.Parent.Parent != null)
					if (parentControl.Parent.Parent is ProcedureInfoToolWindow)
					{
						toolWindow = parentControl.Parent.Parent;
						toolWindow.VisibleChanged += Parent_Disposed;
					}
			}

			if (parentForm is Form == false && parentForm != null)
			{
				SetTopLevel(false);
				parentForm.Controls.Add(this);
				FormBorderStyle = FormBorderStyle.None;
				Dock = DockStyle.Fill;
				Parent = parentForm;
				Visible = true;
			}
			else
				SetTopLevel(true);
			SubscribeEvents(accessor, parentForm);
		}
		
		/// <summary>
		/// Runs on the tool window's VisibleChanged; closing while dirty lets OnFormClosed save
		/// before the window goes away.
		/// </summary>
		private void Parent_Disposed(object sender, EventArgs e)
		{
			ProcedureInfoToolWindow toolWindow = sender as ProcedureInfoToolWindow;
			if (toolWindow != null && !toolWindow.Visible && isDirty)
				Close();
		}

		/// <summary>
		/// Raised when the live instrument accessor is replaced. Pending edits are saved through
		/// the old accessor to its selected procedure before the new one is adopted, and an empty
		/// sequence guid defaults to "ExperimentQueue" before the list is refilled.
		/// </summary>
		private void SelectSignalForm_InstAccessorChanged(object sender, EventArgs e)
		{
			if (accessor != null && accessor != (sender as iiAccessor))
			{
				//this is the case where the live accessor has changed
				// save any edits made by the user afterwhich we can create
				// a new live instrument accessor for changes and ok

				if (accessor.CurrentMethod != null)
					SaveSignalsToInstrument(accessor.SelectedProcedureGuid);

				accessor = sender as iiAccessor;
			}

			if (accessor != null && string.IsNullOrEmpty(accessor.SelectedSequenceGuid))
				accessor.SelectedSequenceGuid = "ExperimentQueue";

			if (accessor != null && accessor.CurrentMethod != null)
				FillSignalList();
		}

		/// <summary>
		/// Dirty edits are saved to e.prevGuid, the procedure being left, before anything is
		/// refilled. An event from another accessor only switches to that accessor without
		/// refilling; an event from the current accessor refills the list.
		/// </summary>
		private void accessor_SelectedProcedureChanged(object sender, GUIDChangedEventArgs e)
		{
			if (accessor != null && accessor.CurrentMethod != null && isDirty)
				SaveSignalsToInstrument(e.prevGuid);

			if (sender != accessor)
				accessor = sender as iiAccessor;
			else
				FillSignalList();

			if (accessor != null)
				lvSignals.BackColor = accessor.GetBackgrounColorBySeqGuid(accessor.SelectedSequenceGuid);

			if (string.IsNullOrEmpty(e.currentGuid) == false)
				UpdateWindowTitle();
		}

		/// <summary>
		/// The title shows the run number, a stored count and a checked count. In basic mode the
		/// checked count is the size of SignalList's selections and the stored count is the number
		/// of rows shown; in extended mode the checked count is the number of checked rows and the
		/// stored count is the size of BasicSignalList's selections. For example, 5 basic rows and
		/// 12 SignalList selections give stored 5, checked 12.
		/// </summary>
		private void UpdateWindowTitle()
		{
			if (accessor == null || accessor.CurrentTestInfo == null)
				return;

			int checkedCount = 0;

			int storedCount = 0;
			if (showBasicSignals)
			{
				object sig = iiAccessor.GetObjectField("SignalList", accessor.CurrentTestInfo);

				if (sig != null)
				{
					TAListSet<string> signals = sig as TAListSet<string>;
					if (signals != null)
					{
						checkedCount = signals.selections.Length;

					}
				}
				storedCount = lvSignals.Items.Count;
			}
			else
			{
				checkedCount += lvSignals.CheckedItems.Count;
				object sig = iiAccessor.GetObjectField("BasicSignalList", accessor.CurrentTestInfo);
				if (sig != null)
				{
					TAListSet<string> signals = sig as TAListSet<string>;
					if (signals != null)
						storedCount = signals.selections.Length;
				}
			}

			Text = String.Format(ThermalResources.Properties.Resources.SelectSignalForm_UpdateWindowTitle_Run__0____Stored_Signals___1___2__, iiAccessor.GetRunNoByProcGuid(accessor, accessor.SelectedProcedureGuid), storedCount, checkedCount);
		}

		/// <summary>
		/// Events from accessors other than the current one are ignored, because both the design
		/// and live accessors are subscribed to this handler.
		/// </summary>
		private void accessor_SelectedSequenceChanged(object sender, GUIDChangedEventArgs e)
		{
			if (accessor != sender as iiAccessor)
				return;
			
			if (accessor == null)
				return;

			if (sender as iiAccessor != null)
			{
				if (accessor.CurrentSequence != ((iiAccessor)sender).CurrentSequence)
					return;								
			}

			lvSignals.BackColor = accessor.GetBackgrounColorBySeqGuid(e.currentGuid);
			
			if (accessor.CurrentMethod != null)
			{
				FillSignalList();
			}							
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			StartPosition = FormStartPosition.CenterScreen;

			// The list is filled before the title so the row counts the title uses are current.
			if (accessor != null)
				FillSignalList();

			// sets up initial title based on Show Basic/Extended mode
			UpdateWindowTitle();

		}

		private void OnSave(object sender, EventArgs e)
		{
			SaveSignalsToInstrument(accessor.SelectedProcedureGuid);
		}

		/// <summary>
		/// Handler for CheckStateChanged. When turned on, it remembers the checked row indices in
		/// selected, disables the toggle button and removes unchecked rows. When turned off, it
		/// rebuilds every row from signals.items with Tag equal to its index and re-checks the
		/// remembered rows by position, which relies on selected holding indices from the
		/// unfiltered list.
		/// </summary>
		private void OnShowSelectedOnly(object sender, EventArgs e)
		{
			if (signals == null)
				return;
			ToolStripButton tsbtShowSelectedOnly = sender as ToolStripButton;
			if (tsbtShowSelectedOnly != null && tsbtShowSelectedOnly.Checked)
			{
				selected = new int[lvSignals.CheckedIndices.Count];
				for (int i = 0; i < selected.Length; i++)
				{
					selected[i] = lvSignals.CheckedIndices[i];
				}

				tsbtToggleSelection.Enabled = false;
				foreach (ListViewItem lvItem in lvSignals.Items)
				{
					if (lvSignals.CheckedIndices.Contains(lvItem.Index))
						continue;

					lvSignals.Items.Remove(lvItem);
				}
			}
			else
			{
				//reset everything
				lvSignals.Items.Clear();
				for (int i = 0; i < signals.items.Length; i++)
				{
					string str = iiAccessor.GetInstString(signals.items[i], accessor.Startup);
					
					ListViewItem item = lvSignals.Items.Add(str);
					item.Tag = i;
				}
				foreach (int sel in selected)
					lvSignals.Items[sel].Checked = true;

				tsbtToggleSelection.Enabled = true;
			}
			// Keeps the single column as wide as the list minus a small margin, as the resize and
			// fill code also do.
			lvSignals.Columns[0].Width = lvSignals.ClientRectangle.Width - 3;
		}

		private void OnCancel(object sender, EventArgs e)
		{
			Close();
		}

		private void OnItemChecked(object sender, ItemCheckedEventArgs e)
		{
			//don't want to perform when changed in code
			if (mouseClickedOnCheckBox)
			{
				isDirty = true;
				if (!e.Item.Checked)
				{
					// Only the extended list shows checkboxes; each row's Tag holds its index into
					// signals.items, so the lookup also holds while the list is filtered.
					if (signals.items[(int)e.Item.Tag] == "Signal.Common.Time" || signals.items[(int)e.Item.Tag] == "Signal.Common.Temperature")
					{
						e.Item.Checked = true;
						mouseClickedOnCheckBox = false;
						return;//prevent users from unchecking time and temperature
					}
				}

				// After the toggle button has cleared every row, a new user check starts a fresh
				// selection, so the remembered rows are dropped and the next toggle click
				// remembers the current checks instead.
				if (lastCheckState == CheckState.Unchecked)
				{
					selected = new int[0];
					lastCheckState = CheckState.Indeterminate;
				}
				else
					updateToggleCheckBoxState();

			}
			mouseClickedOnCheckBox = false;
			
			UpdateWindowTitle();
		}

		/// <summary>
		/// Treats a click 4 to 15 pixels from the left edge of the list as a click on a row
		/// checkbox.
		/// </summary>
		private void OnMouseClicked(object sender, MouseEventArgs e)
		{
			if (e.X >= 4 && e.X <= 15)
				mouseClickedOnCheckBox = true;
			else
				mouseClickedOnCheckBox = false;
		}

		/// <summary>
		/// CheckOnClick flips the button between Checked and Unchecked before this runs, and this
		/// method adds a third, remembered state. With 10 rows and 3 checked (Indeterminate), a
		/// click remembers the 3 and clears all rows; the next click checks all 10; the next, since
		/// 10 differs from the 3 remembered, sets the button to Indeterminate and restores the 3.
		/// </summary>
		private void OnClickToggleBox(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			if (lastCheckState == CheckState.Indeterminate)
			{
				selected = new int[lvSignals.CheckedIndices.Count];
				for (int i = 0; i < selected.Length; i++)
					selected[i] = lvSignals.CheckedIndices[i];
			}
			// Going from all to none while a partial set is remembered goes to the remembered set
			// instead.
			if (lastCheckState == CheckState.Checked && tsbtToggleSelection.CheckState == CheckState.Unchecked && lvSignals.CheckedItems.Count != selected.Length)
			{
				lastCheckState = CheckState.Unchecked;
				tsbtToggleSelection.CheckState = CheckState.Indeterminate;
			}
			switch (tsbtToggleSelection.CheckState)
			{
				case CheckState.Checked:
					foreach (ListViewItem lvItem in lvSignals.Items)
						lvItem.Checked = true;
					
					break;
				case CheckState.Unchecked:
					foreach (ListViewItem lvItem in lvSignals.Items)
					{
						lvItem.Checked = false;
					}
					
					break;
				case CheckState.Indeterminate:
					foreach (ListViewItem lvItem in lvSignals.Items)
					{
						// Only the remembered rows end up checked.
						lvItem.Checked = selected.Contains(lvItem.Index);
					}
					break;
			}
			// Stores the state for the next click; programmatic checks above don't set isDirty
			// through OnItemChecked, so the toggle marks the edit here.
			lastCheckState = tsbtToggleSelection.CheckState;
			isDirty = true;

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Closing with pending edits rebuilds selections from the checked rows' Tags and saves to
		/// the selected procedure. Settings are saved either way, which persists the form location
		/// and size bound in InitializeComponent.
		/// </summary>
		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			if (isDirty)
			{
				signals.selections = new int[lvSignals.CheckedIndices.Count];
				for (int i = 0; i < lvSignals.CheckedIndices.Count; i++)
					signals.selections[i] = (int)lvSignals.Items[lvSignals.CheckedIndices[i]].Tag;

				//when switching between streaming experiments we don't want to ask the user if they 
				// want to save.
				if(accessor != null)
					SaveSignalsToInstrument(accessor.SelectedProcedureGuid);
			}			
			
			ThermalGeneral.Properties.Settings.Default.Save();
		}

		private void OnFormResize(object sender, EventArgs e)
		{
			lvSignals.Columns[0].Width = lvSignals.ClientRectangle.Width - 3;
		}

		/// <summary>
		/// Pending edits are saved first because FillSignalList replaces the list. The new mode is
		/// read from the button text: while it reads ShowExtended the form is in basic mode, so a
		/// click switches to extended, and the reverse. The toggle and show-selected-only buttons
		/// are disabled in basic mode.
		/// </summary>
		private void tsbtAdvanced_Click(object sender, EventArgs e)
		{
			if (accessor != null && accessor.CurrentMethod != null && isDirty)
				SaveSignalsToInstrument(accessor.SelectedProcedureGuid);

			ToolStripButton button = sender as ToolStripButton;
			if (button != null)
			{
				showBasicSignals = button.Text != ThermalResources.Properties.Resources.ShowExtended;
				if (showBasicSignals)
				{	//show basic signals
					lvSignals.Columns[0].Text = ThermalResources.Properties.Resources.BasicSignals;
					button.ToolTipText = string.Format(ThermalResources.Properties.Resources.ClickToShow,ThermalResources.Properties.Resources.ExtendedSignals.ToLower());
					button.Text = ThermalResources.Properties.Resources.ShowExtended;

					tsbtToggleSelection.Enabled = false;
					tsbtShowSelectedOnly.Enabled = false;
					FillSignalList();
				}
				else
				{//show advanced signals
					lvSignals.Columns[0].Text = ThermalResources.Properties.Resources.ExtendedSignals;
					button.ToolTipText = string.Format(ThermalResources.Properties.Resources.ClickToShow, ThermalResources.Properties.Resources.BasicSignals.ToLower());
					button.Text = ThermalResources.Properties.Resources.ShowBasic;

					tsbtToggleSelection.Enabled = !tsbtShowSelectedOnly.Checked;
					tsbtShowSelectedOnly.Enabled = true;
					FillSignalList();
				}

			}
		}

		/// <summary>
		/// Clicking the column header switches modes the same way as the mode button.
		/// </summary>
		private void lvSignals_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			tsbtAdvanced_Click(tsbtAdvanced, EventArgs.Empty);
		}

		/// <summary>
		/// Sends signals to the instrument at the procedure's SignalList path in the selected
		/// sequence, then stores the returned object in the local procedure's TestInfo, cloned
		/// first unless the accessor is the live one. The path always names SignalList, whatever
		/// the mode.
		/// </summary>
		private void setSignalList(string procGuid)
		{
			string path = string.Format("Instrument.Sequences.{0}.Procedures.{1}.TestInfo.SignalList", accessor.SelectedSequenceGuid, procGuid);

			object ret = XmlRpc.TAXmlRpcProxyBase.CallRemoteMethod(
				path,
				typeof(TAListSet<string>),
				accessor.Startup,
				new object[] { TACommandType.TA_COMMAND_SET, signals });

			if (!accessor.IsInstAccessor())
				ret = XmlRpc.BaseInterface.Helpers.CloneObject(ret);
		
			object obj = iiAccessor.GetObjectField("TestInfo", accessor.GetProcedureByGuid(procGuid));
			if (obj != null)
				iiAccessor.SetObjectField("SignalList", obj, ret);			
		}

		/// <summary>
		/// Data-file accessors get the merged list; otherwise the list for the current mode is
		/// fetched, with checkboxes shown only in extended mode.
		/// </summary>
		private void FillSignalList()
		{
			if (accessor != null && accessor.IsDataFileAccessor())
			{
				fillDataFileSignals();
			}
			else
			{
				lvSignals.CheckBoxes = !showBasicSignals;

				signals = showBasicSignals ? iiAccessor.GetSignalList("BasicSignalList", accessor) :
											 iiAccessor.GetSignalList("SignalList", accessor);

				FillSignalList(signals);
			}
		}

		/// <summary>
		/// Builds one list from only the selected entries of both lists, basic first, and marks
		/// every entry selected. For example, basic items [A,B,C] with selections {0,2} and signal
		/// items [X,Y] with {1} give items [A,C,Y] and selections [0,1,2]; a null list adds
		/// nothing.
		/// </summary>
		private void fillDataFileSignals()
		{
			var basicList = iiAccessor.GetSignalList("BasicSignalList", accessor);
			var signalList = iiAccessor.GetSignalList("SignalList", accessor);

			//combine lists
			var items = new string[(basicList == null ? 0 : basicList.selections.Length) + (signalList == null ? 0 : signalList.selections.Length)];
			var selections = new int[items.Length];

			for (int i = 0; i < selections.Length; i++)
				selections[i] = i;

			int _i = 0;
			
			if (basicList != null)
			{
				foreach (var s in basicList.selections)
				{
					items[_i++] = basicList.items[s];
				}
			}
			if (signalList != null)
			{
				foreach (var s in signalList.selections)
				{
					items[_i++] = signalList.items[s];
				}
			}

			signals = new TAListSet<string>() { items = items, selections = selections };

			FillSignalList(signals);
		}

		/// <summary>
		/// A null list or null items clears the rows and keeps the previous signals. Each shown
		/// row's Tag is its index into items, so the mapping back survives filtering. Errors are
		/// reported in a dialog instead of being thrown, and the data-file settings after the try
		/// still apply after an error.
		/// </summary>
		public void FillSignalList(TAListSet<string> signalsIn)
		{
			try
			{
				if (signalsIn == null || signalsIn.items == null)
				{
					lvSignals.Items.Clear();
					return;
				}

				signals = signalsIn;
				lvSignals.SuspendLayout();
				lvSignals.Items.Clear();

				if (accessor != null && accessor.IsDataFileAccessor())	//show only selected items if in data file report mode since there are no visiable controls
					tsbtShowSelectedOnly.Checked = true;

				// With show-selected-only on, unchecked items get no row, but i still advances so
				// the Tags stay aligned with items.
				for (int i = 0; i < signalsIn.items.Length;)
				{
					bool itemChecked = IsItemChecked(i);
					if (tsbtShowSelectedOnly.Checked && !itemChecked)		//don't show any unchecked items
					{
						
					}
					else
					{
						string str = iiAccessor.GetInstString(signalsIn.items[i], accessor != null ? accessor.Startup : null);
						ListViewItem lvItem = lvSignals.Items.Add(str);
						lvItem.Tag = i;
						lvItem.Checked = itemChecked;
					}
					i++;
				}
				updateToggleCheckBoxState();
				lvSignals.Columns[0].Width = lvSignals.ClientRectangle.Width - 3;
				lvSignals.ResumeLayout();
			}
			catch (Exception exc)
			{
				CalroVex.Utils.MainAppNotify.NotifyDialog(
					CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
					1148,
					ThermalResources.Properties.Resources.SelectSignalForm_FillSignalList_Failed_to_fill_the_signal_list_in_SelectSignalForm_FillSignalList__ + exc.Message,
					exc,
					false, false);
			}			
			if (accessor != null && accessor.IsDataFileAccessor())
			{
				lvSignals.CheckBoxes = false;
				tsbtShowSelectedOnly.Enabled = false;
				tsbtToggleSelection.Enabled = false;
			}
		}

		/// <summary>
		/// Linear search of selections; an index counts as checked if it appears at least once.
		/// </summary>
		private bool IsItemChecked(int itemIndex)
		{
			for (int i = 0; i < signals.selections.Length; i++)
			{
				if (itemIndex == signals.selections[i])
					return true;
			}
			return false;
		}

		/// <summary>
		/// Equal counts mean all rows are checked; an empty list also ends up Checked, since both
		/// counts are 0.
		/// </summary>
		private void updateToggleCheckBoxState()
		{
			tsbtToggleSelection.CheckState =
				lvSignals.Items.Count == lvSignals.CheckedIndices.Count ? CheckState.Checked :
				lvSignals.CheckedIndices.Count == 0 ? CheckState.Unchecked : CheckState.Indeterminate;
			lastCheckState = tsbtToggleSelection.CheckState;
		}
		
		/// <summary>
		/// Nothing is written without a list, pending edits or a procedure guid. Selections are
		/// rebuilt from the checked rows' Tags, remembered in selected and pushed by setSignalList,
		/// and the dirty flag is cleared only after the push.
		/// </summary>
		private void SaveSignalsToInstrument(string procGuid)
		{
			if (signals == null || !isDirty || string.IsNullOrEmpty(procGuid))
				return;

			this.Cursor = Cursors.WaitCursor;
			
			signals.selections = new int[lvSignals.CheckedIndices.Count];
			for (int i = 0; i < lvSignals.CheckedIndices.Count; i++)
				signals.selections[i] = (int)lvSignals.Items[lvSignals.CheckedIndices[i]].Tag;

			selected = signals.selections;

			setSignalList(procGuid);
			isDirty = false;

			this.Cursor = Cursors.Default;
		}

		#region designer injected events	

		/// <summary>
		/// Mirrors SubscribeEvents: detaches from the design and live accessors found from the
		/// current accessor's Startup, and from the remembered accessorEvents.
		/// </summary>
		private void UnsubscribeEvents()
		{
			if (accessor == null)
				return;

			iiAccessor acc = iiAccessor.GetDesignAccessor(accessor.Startup);
			if (acc != null)
			{
				acc.SelectedSequenceChanged -= accessor_SelectedSequenceChanged;
				acc.SelectedProcedureChanged -= accessor_SelectedProcedureChanged;
			}
			acc = iiAccessor.GetInstAccessor(accessor.Startup);
			if (acc != null)
			{
				acc.SelectedSequenceChanged -= accessor_SelectedSequenceChanged;
				acc.SelectedProcedureChanged -= accessor_SelectedProcedureChanged;
			}
			// The parent that received the handler is remembered, so it is removed even after the
			// method form has closed.
			if (accessorEvents != null)
				accessorEvents.InstAccessorChanged -= SelectSignalForm_InstAccessorChanged;
		}

		/// <summary>
		/// Subscribes to both the design and the live accessor found from the same Startup, and the
		/// handlers filter by sender. The method form is looked up by name among the open forms,
		/// and its parent, when it implements IAccessorEvents, is remembered for UnsubscribeEvents.
		/// </summary>
		private void SubscribeEvents(iiAccessor accessorIn, Control parentForm)
		{
			if (accessorIn == null)
			{
				return;
			}

			iiAccessor acc;

			acc = iiAccessor.GetDesignAccessor(accessorIn.Startup);
			if (acc != null)
			{
				acc.SelectedSequenceChanged += accessor_SelectedSequenceChanged;
				acc.SelectedProcedureChanged += accessor_SelectedProcedureChanged;
			}
			acc = iiAccessor.GetInstAccessor(accessorIn.Startup);
			if (acc != null)
			{
				acc.SelectedSequenceChanged += accessor_SelectedSequenceChanged;
				acc.SelectedProcedureChanged += accessor_SelectedProcedureChanged;
			}

			TAMethodEditor.TAMethodForm methodForm = Application.OpenForms["TAMethodForm"] as TAMethodEditor.TAMethodForm;
			if (methodForm != null && methodForm.ParentForm is IAccessorEvents)
			{
				accessorEvents = methodForm.ParentForm as IAccessorEvents;
				accessorEvents.InstAccessorChanged += SelectSignalForm_InstAccessorChanged;
			}
		}

		#endregion

		/// <summary>
		/// Besides disposing components, detaches every handler added in the constructor and clears
		/// the method form's static selectSignalForm reference.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();

				UnsubscribeEvents();
				if (toolWindow != null)
					toolWindow.VisibleChanged -= Parent_Disposed;
				TAMethodEditor.TAMethodForm.selectSignalForm = null;
			}
			base.Dispose(disposing);
		}

		// Auto-generated.
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSignalForm));
			this.lvSignals = new System.Windows.Forms.ListView();
			this.SignalName = new System.Windows.Forms.ColumnHeader();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbtToggleSelection = new System.Windows.Forms.ToolStripButton();
			this.tsbtShowSelectedOnly = new System.Windows.Forms.ToolStripButton();
			this.tsbtAdvanced = new System.Windows.Forms.ToolStripButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvSignals
			// 
			this.lvSignals.CheckBoxes = true;
			this.lvSignals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SignalName});
			resources.ApplyResources(this.lvSignals, "lvSignals");
			this.lvSignals.GridLines = true;
			this.lvSignals.Name = "lvSignals";
			this.lvSignals.UseCompatibleStateImageBehavior = false;
			this.lvSignals.View = System.Windows.Forms.View.Details;
			this.lvSignals.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvSignals_ColumnClick);
			this.lvSignals.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.OnItemChecked);
			this.lvSignals.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClicked);
			// 
			// SignalName
			// 
			resources.ApplyResources(this.SignalName, "SignalName");
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsbtToggleSelection,
            this.tsbtShowSelectedOnly,
            this.tsbtAdvanced});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// tsbtToggleSelection
			// 
			this.tsbtToggleSelection.CheckOnClick = true;
			this.tsbtToggleSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtToggleSelection, "tsbtToggleSelection");
			this.tsbtToggleSelection.Image = global::CalroVex.ThermalResources.Properties.Resources.checks;
			this.tsbtToggleSelection.Name = "tsbtToggleSelection";
			this.tsbtToggleSelection.Click += new System.EventHandler(this.OnClickToggleBox);
			// 
			// tsbtShowSelectedOnly
			// 
			this.tsbtShowSelectedOnly.CheckOnClick = true;
			this.tsbtShowSelectedOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbtShowSelectedOnly, "tsbtShowSelectedOnly");
			this.tsbtShowSelectedOnly.Image = global::CalroVex.ThermalResources.Properties.Resources.check2;
			this.tsbtShowSelectedOnly.Name = "tsbtShowSelectedOnly";
			this.tsbtShowSelectedOnly.CheckStateChanged += new System.EventHandler(this.OnShowSelectedOnly);
			// 
			// tsbtAdvanced
			// 
			this.tsbtAdvanced.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsbtAdvanced.Image = global::CalroVex.ThermalResources.Properties.Resources.bookmark_new;
			resources.ApplyResources(this.tsbtAdvanced, "tsbtAdvanced");
			this.tsbtAdvanced.Name = "tsbtAdvanced";
			this.tsbtAdvanced.Click += new System.EventHandler(this.tsbtAdvanced_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.lvSignals);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "star_blue.png");
			// 
			// SelectSignalForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = global::CalroVex.ThermalGeneral.Properties.Settings.Default.SignalFormSize;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.toolStrip1);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::CalroVex.ThermalGeneral.Properties.Settings.Default, "SignalFormLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.DataBindings.Add(new System.Windows.Forms.Binding("ClientSize", global::CalroVex.ThermalGeneral.Properties.Settings.Default, "SignalFormSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.Location = global::CalroVex.ThermalGeneral.Properties.Settings.Default.SignalFormLocation;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectSignalForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Resize += new System.EventHandler(this.OnFormResize);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView lvSignals;
		private System.Windows.Forms.ColumnHeader SignalName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsbtAdvanced;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Three-state button for all, none or the remembered rows; disabled in basic mode and
		/// while show-selected-only is on.
		/// </summary>
		private System.Windows.Forms.ToolStripButton tsbtToggleSelection;
		private System.Windows.Forms.ToolStripButton tsbtShowSelectedOnly;		
	}
}
