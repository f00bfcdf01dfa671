/*
 * Shows the segment list of the selected procedure, taken through the accessor, and lets the user
 * edit it in place. TheSegments comes from ScheduledSegments when the parent is a
 * TARunningMethodForm and from CurrentSegments otherwise, and TAMethodHelper.FillSegmentList
 * rebuilds the rows from it. SubscribeEvents must run before use: it sets the accessor and wires
 * sequence, procedure and content-change events, which refill the list. Editor(true) enters edit
 * mode. Editor(false) validates text boxes, copies control values into their data sets, then saves
 * the segments (a remote Run.Modify call for a running list) and clears methodModified. Cut, copy,
 * paste and delete act through the context menu and share the col buffer.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using CalroVex;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.ThermalResources.Properties;
using CalroVex.UIComponents;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using static CalroVex.XmlRpc.BaseInterface.Helpers;
using CalroVex.Utils;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

#endregion

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
	public class TAMethodEditListView : TAListView, ITATableViewEvents, IAccessorEvents
	{
		#region Private Data members
		/// <summary>
		/// Context menu whose Opening handler enables, disables or hides its items before it is
		/// shown.
		/// </summary>
		private ContextMenuStrip			lvMenuStrip;
		private IContainer					components=null;
		private ToolStripMenuItem			lvMenuItemCut;
		private ToolStripMenuItem			lvMenuItemCopy;
		private ToolStripMenuItem			lvMenuItemPaste;
		private ToolStripMenuItem			lvMenuItemDelete;
		private ToolStripSeparator			toolStripSeparator2;
		private ToolStripMenuItem			lvMenuItemSelectAll;
		private ToolStripMenuItem			lvMenuItemDeleteAll;
		/// <summary>
		/// Current source of segments and procedures; handlers may replace it through the Accessor
		/// property when an event arrives from a different accessor.
		/// </summary>
		private iiAccessor					accessor;
		private Form						initiateForm;
		/// <summary>
		/// The accessor passed to SubscribeEvents, kept apart from accessor so that unsubscribing
		/// targets the object the handlers were added to.
		/// </summary>
		private iiAccessor					subscribedAccessor;
		/// <summary>
		/// Items captured by the last cut or copy, in selection order; handed to
		/// TAMethodHelper.CallOnPaste and reset to null when editing starts.
		/// </summary>
		private ListViewItem[]				col;
		/// <summary>
		/// Set in pairs by OnCut and OnCopy so that exactly one of them is true after either
		/// action; they tell the paste helper which action was last.
		/// </summary>
		private bool						cutClicked,
											copyClicked;
		/// <summary>
		/// Dirty flag: set by value-change handlers, paste and delete, passed by ref to validation,
		/// and cleared only after a save succeeds.
		/// </summary>
		internal bool						methodModified=false;		

		/// <summary>
		/// Filled by ValidateControlData through a ref argument; Editor(false) clears it first and
		/// stops saving when it is not empty.
		/// </summary>
		private string							errorString;

		private ImageList						imageList20;

		internal ToolTip toolTip1;

		private ColumnHeader									columnHeader1;
		private ColumnHeader									columnHeader2;
		private System.Windows.Forms.ImageList									SegmentImages;
		#endregion

		#region Public Properties

		/// <summary>
		/// True only while the bad segment data box is open, so an Editor(false) call that arrives
		/// during that box returns without opening a second one.
		/// </summary>
		public bool ErrorBoxShown
		{
			get;set;
		}

		/// <summary>
		/// To determine if the list view control is used to edit running list.
		/// </summary>
		public bool IsRunningList
		{
			get
			{
				// Depends on Parent, so it is false until the control is placed on a
				// TARunningMethodForm.
				return Parent is TARunningMethodForm;
			}
		}

		/// <summary>
		/// Indicate if the list view is used as a template designer.
		/// True - the list view is used as a template designer, which should allow
		///        controls in the edit space should not be the master controls of
		///        built-in methods. 
		/// False - the list view is used to create method, which should allow
		///         selection of master controls from the list of segments.
		/// </summary>
		[Browsable(true), EditorBrowsable, Description("The list is used for template designer"), Category("TA Control Settings")]
		public bool TemplateDesign { get; set; }

		/// <summary>
		/// Needs accessor to be set. The collection is typed as object and changed only through
		/// iiAccessor's reflective helpers.
		/// </summary>
		public object TheSegments
		{
			get
			{
				return IsRunningList ? accessor.ScheduledSegments : accessor.CurrentSegments;
			}
		}

		/// <summary>
		/// FormProcedure that bind this control.
		/// The two property are implemented for the purpose of saving edited method and
		/// cancelling editing mode when user want to change temperature range or sample.
		/// </summary>
		public object BoundedProcedure { get; set; }

		public bool MethodModified
		{
			get { return methodModified; }
			set { methodModified = value; }
		}

		/// <summary>
		/// Setting a different accessor first ends an edit in progress through Editor(false), then
		/// refills the list from the new accessor's segments.
		/// </summary>
		public iiAccessor Accessor
		{
			get { return accessor; }
			set
			{
				if (accessor != value)
				{
					// if we are in editing mode and we change the accessor, we should exit
					// editing mode without saving changes first. We need a keep accessor
					// for that
					if (MethodModified && Editing)
					{
						Editor(false);
					}
					accessor = value;
					if (accessor != null)				// don't refresh if accessor is null
						TAMethodHelper.FillSegmentList(TheSegments, methodModified, Editing, accessor.Startup, this, this);
				}
				else
				{
					accessor = value;
				}
			}
		}

		/// <summary>
		/// Reads a property named "ErrorProvider" from the parent form by name; returns null when
		/// there is no parent form or the value is not an ErrorProvider.
		/// </summary>
		public ErrorProvider ParentErrorProvider
		{
			get
			{
				if (ParentForm == null)
					return null;
				ErrorProvider errorProvider = iiAccessor.GetObjectProperty("ErrorProvider", ParentForm) as ErrorProvider;
				return errorProvider;
			}
		}

		public string ErrorString
		{
			get
			{
				return errorString;
			}
			set
			{
				errorString = value;
			}
		}
		#endregion

		#region Constructors
		public TAMethodEditListView()
		{
			InitializeComponent();
		}
		#endregion

		#region Private/internal methods
		#region Designer Generated Code

	    /// <summary>
	    /// Besides layout, wires the menu, selection, size and double-click handlers; OnKeyDown and
	    /// the form-closing handler are wired later in SubscribeEvents. SegmentImages is the small
	    /// image list, and its keys name the segment icons.
	    /// </summary>
	    private void InitializeComponent()
	    {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAMethodEditListView));
			System.Drawing.StringFormat stringFormat3 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat4 = new System.Drawing.StringFormat();
			this.lvMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.lvMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
			this.lvMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.lvMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.lvMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.lvMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.lvMenuItemDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList20 = new System.Windows.Forms.ImageList(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.SegmentImages = new System.Windows.Forms.ImageList(this.components);
			this.lvMenuStrip.SuspendLayout();
			this.SuspendLayout();
			this.lvMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lvMenuItemCut,
            this.lvMenuItemCopy,
            this.lvMenuItemPaste,
            this.lvMenuItemDelete,
            this.toolStripSeparator2,
            this.lvMenuItemSelectAll,
            this.lvMenuItemDeleteAll});
			this.lvMenuStrip.Name = "lvMenuStrip";
			resources.ApplyResources(this.lvMenuStrip, "lvMenuStrip");
			this.lvMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnMenuOpening);
			this.lvMenuItemCut.Image = global::CalroVex.ThermalResources.Properties.Resources.cut;
			this.lvMenuItemCut.Name = "lvMenuItemCut";
			resources.ApplyResources(this.lvMenuItemCut, "lvMenuItemCut");
			this.lvMenuItemCut.Click += new System.EventHandler(this.OnCut);
			this.lvMenuItemCopy.Image = global::CalroVex.ThermalResources.Properties.Resources.copy;
			this.lvMenuItemCopy.Name = "lvMenuItemCopy";
			resources.ApplyResources(this.lvMenuItemCopy, "lvMenuItemCopy");
			this.lvMenuItemCopy.Click += new System.EventHandler(this.OnCopy);
			this.lvMenuItemPaste.Image = global::CalroVex.ThermalResources.Properties.Resources.paste;
			this.lvMenuItemPaste.Name = "lvMenuItemPaste";
			resources.ApplyResources(this.lvMenuItemPaste, "lvMenuItemPaste");
			this.lvMenuItemPaste.Click += new System.EventHandler(this.OnPaste);
			this.lvMenuItemDelete.Image = global::CalroVex.ThermalResources.Properties.Resources.delete21;
			this.lvMenuItemDelete.Name = "lvMenuItemDelete";
			resources.ApplyResources(this.lvMenuItemDelete, "lvMenuItemDelete");
			this.lvMenuItemDelete.Click += new System.EventHandler(this.OnDelete);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.lvMenuItemSelectAll.Image = global::CalroVex.ThermalResources.Properties.Resources.selection;
			this.lvMenuItemSelectAll.Name = "lvMenuItemSelectAll";
			resources.ApplyResources(this.lvMenuItemSelectAll, "lvMenuItemSelectAll");
			this.lvMenuItemSelectAll.Click += new System.EventHandler(this.OnSelectAll);
			this.lvMenuItemDeleteAll.Image = global::CalroVex.ThermalResources.Properties.Resources.document_plain_new1;
			this.lvMenuItemDeleteAll.Name = "lvMenuItemDeleteAll";
			resources.ApplyResources(this.lvMenuItemDeleteAll, "lvMenuItemDeleteAll");
			this.lvMenuItemDeleteAll.Click += new System.EventHandler(this.OnDeleteAll);
			this.imageList20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20.ImageStream")));
			this.imageList20.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList20.Images.SetKeyName(0, "blank4x20.png");
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			this.SegmentImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SegmentImages.ImageStream")));
			this.SegmentImages.TransparentColor = System.Drawing.Color.Transparent;
			this.SegmentImages.Images.SetKeyName(0, "DataStorage");
			this.SegmentImages.Images.SetKeyName(1, "AirCool");
			this.SegmentImages.Images.SetKeyName(2, "HubEvent1");
			this.SegmentImages.Images.SetKeyName(3, "Equilibrate");
			this.SegmentImages.Images.SetKeyName(4, "GasFlowRate");
			this.SegmentImages.Images.SetKeyName(5, "HeaterPID");
			this.SegmentImages.Images.SetKeyName(6, "InitialTemperature");
			this.SegmentImages.Images.SetKeyName(7, "Isothermal");
			this.SegmentImages.Images.SetKeyName(8, "Jump");
			this.SegmentImages.Images.SetKeyName(9, "ModulateTemperature");
			this.SegmentImages.Images.SetKeyName(10, "Ramp");
			this.SegmentImages.Images.SetKeyName(11, "LnpControl");
			this.SegmentImages.Images.SetKeyName(12, "DataMark");
			this.SegmentImages.Images.SetKeyName(13, "Repeat");
			this.SegmentImages.Images.SetKeyName(14, "ACHeater");
			this.SegmentImages.Images.SetKeyName(15, "RepeatUntil");
			this.SegmentImages.Images.SetKeyName(16, "GasSelection");
			this.SegmentImages.Images.SetKeyName(17, "AbortNext");
			this.SegmentImages.Images.SetKeyName(18, "Step");
			this.SegmentImages.Images.SetKeyName(19, "DataCollectionRate");
			this.SegmentImages.Images.SetKeyName(20, "Park");
			this.SegmentImages.Images.SetKeyName(21, "FixedPower");
			this.SegmentImages.Images.SetKeyName(22, "FixedPwm");
			this.SegmentImages.Images.SetKeyName(23, "Standby");
			this.SegmentImages.Images.SetKeyName(24, "LidControl");
			this.SegmentImages.Images.SetKeyName(25, "LoadPan");
			this.SegmentImages.Images.SetKeyName(26, "UnloadPan");
			this.SegmentImages.Images.SetKeyName(27, "MarkEnd");
			this.SegmentImages.Images.SetKeyName(28, "IncrementTemperature");
			this.SegmentImages.Images.SetKeyName(29, "ZeroHeatFlow");
			this.SegmentImages.Images.SetKeyName(30, "FillLNP");
			this.SegmentImages.Images.SetKeyName(31, "Delay");
			this.SegmentImages.Images.SetKeyName(32, "Output24V");
			this.SegmentImages.Images.SetKeyName(33, "Hub");
			this.SegmentImages.Images.SetKeyName(34, "running");
			this.SegmentImages.Images.SetKeyName(35, "completed");
			this.SegmentImages.Images.SetKeyName(36, "electromagnet");
			this.SegmentImages.Images.SetKeyName(37, "balanceflowrate");
			this.SegmentImages.Images.SetKeyName(38, "hiresramp");
			this.SegmentImages.Images.SetKeyName(39, "hiressensitivity");
			this.SegmentImages.Images.SetKeyName(40, "HubEvent2");
			this.SegmentImages.Images.SetKeyName(41, "BlendGas");
			this.SegmentImages.Images.SetKeyName(42, "RampGasBlend");
			this.SegmentImages.Images.SetKeyName(43, "StepGasBlend");
			this.SegmentImages.Images.SetKeyName(44, "IncrementGasBlend");
			this.AlterColor = System.Drawing.Color.MistyRose;
			this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this.ContextMenuStrip = this.lvMenuStrip;
			this.FullRowSelect = true;
			this.GridLines = true;
			this.HideSelection = false;
			stringFormat3.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat3.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat3.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat3.Trimming = System.Drawing.StringTrimming.Character;
			stringFormat4.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat4.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat4.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat4.Trimming = System.Drawing.StringTrimming.Character;
			this.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat3,
        stringFormat4};
			this.OwnerDraw = true;
			this.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.SelectedTextColor = System.Drawing.Color.Black;
			this.ShowItemToolTips = true;
			this.SmallImageList = this.SegmentImages;
			this.StateImageList = this.imageList20;
			this.View = System.Windows.Forms.View.Details;
			this.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnSegmentSelChanged);
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClicked);
			(
						this.lvMenuStrip).ResumeLayout(false);
			this.ResumeLayout(false);
	    }	    
		#endregion

		/// <summary>
		/// With a table view, subscribes to it directly. With null, subscribes to the table views
		/// linked to the current accessor and to the instrument or design accessor, so it needs
		/// accessor to be non-null.
		/// </summary>
		public void HookTableViewEvent(TATableViewForm tableView)
		{
			if (tableView != null)
				tableView.TableViewDataChanged += OnTableViewDataChanged;
			else	// it is called by the GUID of Segment change
			{
				if (accessor.LinkedTableView != null)
					accessor.LinkedTableView.TableViewDataChanged += OnTableViewDataChanged;
				// If this is a running method or faked runin method, we need to access design
				// accessor to hook the table view object
				var localAccessor = accessor.Startup.InstOffline ? iiAccessor.GetInstAccessor(accessor.Startup) : iiAccessor.GetDesignAccessor(accessor.Startup);
				if (localAccessor != null && localAccessor.LinkedTableView != null)
					localAccessor.LinkedTableView.TableViewDataChanged += OnTableViewDataChanged;
			}
		}

		/// <summary>
		/// Mirror of HookTableViewEvent; on the null path, nothing is removed when accessor is
		/// null.
		/// </summary>
		public void UnhookTableViewEvent(TATableViewForm tableView)
		{
			if (tableView != null)
				tableView.TableViewDataChanged -= OnTableViewDataChanged;
			else // it is called by the GUID of Segment change
			{
				if (accessor != null)
				{
					if (accessor.LinkedTableView != null)
						accessor.LinkedTableView.TableViewDataChanged -= OnTableViewDataChanged;
					var localAccessor = accessor.Startup.InstOffline ? iiAccessor.GetInstAccessor(accessor.Startup) : iiAccessor.GetDesignAccessor(accessor.Startup);
					if (localAccessor != null && localAccessor.LinkedTableView != null)
						localAccessor.LinkedTableView.TableViewDataChanged -= OnTableViewDataChanged;
				}
				
			}
		}

		/// <summary>
		/// Ignores changes to procedures other than the selected one. When the sender is another
		/// accessor, it is assigned through the Accessor property, so the setter ends pending edits
		/// and refills.
		/// </summary>
		private void OnTableViewDataChanged(object sender, ProcedureContentChangedEventArgs e)
		{
			// compare if the proc guids are the same
			if (e.ProcGuid != accessor.SelectedProcedureGuid)
				return;

			// It might be possible that the sender is accessor in the instType.
			// In this case, we should use design accessor from the Instrument system
			if (accessor != sender as iiAccessor)
				Accessor = sender as iiAccessor;		// this should be the same as I set it when I hocked this call
		}

		/// <summary>
		/// components is created in InitializeComponent, so a disposing call removes the event
		/// handlers before the container is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					UnsubscribeEvents();
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs base processing first, so TopItem already reflects the scroll when the edit-space
		/// controls are redrawn to line up with the rows.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);

			// Non-client mouse down, vertical scroll or mouse wheel
			if (m.Msg == 0xA1 || m.Msg == 0x115 || m.Msg == 0x20A)
			{
				// LastTopIndex skips the redraw when the top row has not changed. For example, a
				// wheel step that leaves row 4 on top draws nothing.
				if (Editing && (TopItem != null) && (TopItem.Index != LastTopIndex))
				{
					LastTopIndex = TopItem.Index;
					TAMethodHelper.DrawSegmentsInEditSpace(0, accessor.Startup, TheSegments, this, this);
					Invalidate();
				}
			}
			// Horizontal scroll bar moved
			else if (m.Msg == 0x114 || m.Msg == 0x20A)
			{
				if (Editing)
				{
					TAMethodHelper.DrawSegmentsInEditSpace(0, accessor.Startup, TheSegments, this, this);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Outside edit mode, every column, including column index 1, is drawn with its text.
		/// </summary>
		public override void DoDrawSubitem(object sender, DrawListViewSubItemEventArgs e, bool drawItemText, Image image)
		{
			// Do not draw item text on 2nd column. It should already have 
			// the appropriate label or edit control assigned to it which is doing the drawing.
			if (e.ColumnIndex != 1 || !Editing)
				base.DoDrawSubitem(sender, e, drawItemText, image);
			else
			{
				base.DoDrawSubitem(sender, e, false, image);
			}
		}


		/// <summary>
		/// Refills only when the changed method name contains ".Test.Segments" after its first
		/// character. For example, "Instrument.Sequences.S.Procedures.P.Test.Segments", the form
		/// Editor sends, matches.
		/// </summary>
		private void accessor_ProcContentChanged(object sender, ProcedureContentChangedEventArgs e)
		{
			if (e.MethodName.IndexOf(".Test.Segments", StringComparison.Ordinal) > 0)
				TAMethodHelper.FillSegmentList(TheSegments, methodModified, Editing, accessor.Startup, this, this);
		}

		/// <summary>
		/// Switches accessor when the event comes from another one. A null or empty new guid leaves
		/// the rows as they are.
		/// </summary>
		private void OnSelectedSequenceChanged(object sender, GUIDChangedEventArgs e)
		{
			// It might be possible that the sender is accessor in the instType.
			// In this case, we should use design accessor from the Instrument system
			if (accessor != sender as iiAccessor)
				Accessor = sender as iiAccessor;

			if (string.IsNullOrEmpty(e.currentGuid))
				return;
			iiAccessor localAccessor = accessor;
			if (localAccessor != null)
			{
				TAMethodHelper.FillSegmentList(TheSegments, methodModified, Editing, localAccessor.Startup, this, this);
			}
		}
		
		public void OnSelectedProcedureChanged(object sender, GUIDChangedEventArgs e)
		{
			// Writes pending edits into the procedure being left. If that cannot happen (running
			// parent or no segments), methodModified stays true and the Editor(false) below
			// handles it.
			if (accessor.CurrentMethod != null && methodModified)
				Editor(false, e.prevGuid);

			// It might be possible that the sender is accessor in the instType.
			// In this case, we should use design accessor from the Instrument system
			if (accessor != sender as iiAccessor)
				Accessor = sender as iiAccessor;
			// An empty procedure guid means nothing is selected, so the rows are cleared without
			// touching the segments.
			if (string.IsNullOrEmpty(e.currentGuid))
			{
				Items.Clear();
			}
			else
			{
				Cursor = Cursors.WaitCursor;
				
				if (methodModified)
				{
					Editor(false);
				}

				iiAccessor localAccessor = accessor;
				if (localAccessor != null)
				{
					TAMethodHelper.FillSegmentList(TheSegments, methodModified, Editing, localAccessor.Startup, this, this);
				}

				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Finds the field definition by the control's name in the current method, then delegates
		/// validation; senders that are not controls are ignored.
		/// </summary>
		public void OnValidateData(object sender, CancelEventArgs e)
		{
			bool doubleInputLimit = false;
			// Cast to control.
			Control ctrl = sender as Control;
			if (ctrl != null)
			{
				ControlObj fieldInfo = TAMethodHelper.GetAControlObject(ctrl.Name, accessor.CurrentMethod);
				TAMethodHelper.ValidateControlData(sender, ParentErrorProvider, fieldInfo, ref errorString, ref methodModified, ref doubleInputLimit);
			}
		}

		/// <summary>
		/// The units text holds two labels separated by ':'. With "On:Off", a checked box shows
		/// "On" and an unchecked one shows "Off". The method is marked modified even if the sender
		/// is not a checkbox.
		/// </summary>
		internal void OnCheckboxChecked(object sender, EventArgs e)
		{
			CheckBox check = sender as CheckBox;
			if (check != null)
			{
				TABoolSet control = check.Tag as TABoolSet;
				if (control != null)
				{
					var units = control.units.Split(new[] { ':' });
					check.Text = check.Checked ? units[0] : units[1];
				}
			}
			methodModified = true;
		}

		internal void ValueChanged(object sender, EventArgs e)
		{
			methodModified = true;
		}

		/// <summary>
		/// Key value 46 triggers a delete only while editing, so rows cannot be removed from the
		/// read-only list with the keyboard.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// delete is pressed
			if (e.KeyValue == 46 && Editing)
			{
				OnDelete(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Makes the second column take the rest of the client width. For example, a width of 500
		/// with column 0 at 150 gives column 1 a width of 350.
		/// </summary>
		private void OnSizeChanged(object sender, EventArgs e)
		{
			if (Columns.Count > 0)
				Columns[1].Width = ClientRectangle.Width - Columns[0].Width;
		}

		/// <summary>
		/// An edit form always enters editing. A running form does so only when there is no
		/// Guardian or the current user has ModifyRunningMethodSetting enabled.
		/// </summary>
		private void OnMouseDoubleClicked(object sender, MouseEventArgs e)
		{
			if (Parent is TAMethodEditForm)
			{
				TAMethodEditForm parent = (Parent as TAMethodEditForm);
				parent.OnEditing(null, EventArgs.Empty);
			}
			else if (Parent is TARunningMethodForm)
			{
				if (MainApp.App.Guardian == null || (MainApp.App.Guardian != null &&
					MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting)))
				{
					TARunningMethodForm parent = (Parent as TARunningMethodForm);
					parent.OnEditing(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Ends editing when the owning form closes, which validates and saves changed data or
		/// keeps edit mode on a validation error.
		/// </summary>
		private void initiateForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Close out any edited segment list
			if (Editing)
			{
				Editor(false);
			}
		}

		/// <summary>
		/// Cut and copy only record the selection and a flag; the list and the segments are
		/// untouched until paste.
		/// </summary>
		private void OnCut(object sender, EventArgs e)
		{
			cutClicked = true;
			copyClicked = false;
			col = new ListViewItem[SelectedIndices.Count];
			for (int i = 0; i < SelectedIndices.Count; i++)
				col[i] = Items[SelectedIndices[i]];
		}

		private void OnCopy(object sender, EventArgs e)
		{
			copyClicked = true;
			cutClicked = false;
			col = new ListViewItem[SelectedIndices.Count];
			for (int i = 0; i < SelectedIndices.Count; i++)
				col[i] = Items[SelectedIndices[i]];
		}

		/// <summary>
		/// methodModified is passed to the refill before it is set to true.
		/// </summary>
		private void OnPaste(object sender, EventArgs e)
		{
			TAMethodHelper.CallOnPaste(this, accessor, TheSegments, col, cutClicked, copyClicked);
			TAMethodHelper.FillSegmentList(TheSegments, methodModified, Editing, accessor.Startup, this, this);
			methodModified = true;
		}

		/// <summary>
		/// For each selected row: removes its segment's edit controls by Id, then the row, then the
		/// segment at the same index. The index is read before Items.Remove because a removed item
		/// no longer has a position.
		/// </summary>
		private void OnDelete(object sender, EventArgs e)
		{
			foreach (ListViewItem lvI in SelectedItems)
			{
				int index = lvI.Index;
				string segmentId = (string)iiAccessor.GetObjectProperty("Id", lvI.Tag);
				TAMethodHelper.DeleteControlsOfASegmentFromEditSpace(segmentId, this, this);
				Items.Remove(lvI);
				iiAccessor.CollectionRemoveItemAt(TheSegments, index);
			}
			// A running form updates its own running state instead of a full refill.
			if (Parent is TARunningMethodForm)
			{
				TARunningMethodForm form = (Parent as TARunningMethodForm);
				form.UpdateRunningState();
			}
			else
				TAMethodHelper.FillSegmentList(TheSegments, methodModified, Editing, accessor.Startup, this, this);
			methodModified = true;
		}

		private void OnSelectAll(object sender, EventArgs e)
		{
			SelectedIndices.Clear();
			foreach (ListViewItem lvI in Items)
				SelectedIndices.Add(lvI.Index);
		}

		/// <summary>
		/// Clears the edit controls, the rows and the collection (through its Clear method, called
		/// by name) without a refill.
		/// </summary>
		private void OnDeleteAll(object sender, EventArgs e)
		{
			TAMethodHelper.DeleteAllControlsFromEditSpace(this, this);
			Items.Clear();
			iiAccessor.CallObjectMethod("Clear", TheSegments, null);
			methodModified = true;
		}

		private void updateContextMenuItems()
		{
			if (Editing)
			{
				// True when the first selected row is at or before the running segment. For
				// example, running index 3 with first selection 2 gives true and disables Cut,
				// Paste and Delete; with first selection 5 it gives false.
				bool isCurrentRunning = IsRunningList && SelectedIndices.Count>0 && getRunningSegmentIndex() >= SelectedIndices[0];
				lvMenuItemPaste.Enabled = ((!IsRunningList && col != null && col.GetLength(0) > 0) || !(isCurrentRunning));
				lvMenuItemCut.Enabled = ((!IsRunningList && SelectedIndices.Count > 0) || !(isCurrentRunning));
				lvMenuItemCopy.Enabled = (SelectedIndices.Count>0);
				lvMenuItemDelete.Enabled = ((!IsRunningList && SelectedIndices.Count > 0) || !(isCurrentRunning));
				// A running list hides Select All and Delete All, and the separator above them.
				if (IsRunningList)
				{
					toolStripSeparator2.Visible = false;
					lvMenuItemSelectAll.Visible = false;
					lvMenuItemDeleteAll.Visible = false;
				}
				else
				{
					toolStripSeparator2.Enabled = (SelectedIndices.Count > 0);
					lvMenuItemSelectAll.Enabled = Items.Count > 0;
					lvMenuItemDeleteAll.Enabled = Items.Count > 0;
				}
			}
			else
			{
				// Editing is false on this branch, so every item is disabled.
				lvMenuItemPaste.Enabled = Editing;
				lvMenuItemCut.Enabled = Editing;
				lvMenuItemCopy.Enabled = Editing;
				lvMenuItemDelete.Enabled = Editing;
				lvMenuItemSelectAll.Enabled = Editing;
				lvMenuItemDeleteAll.Enabled = Editing;
				toolStripSeparator2.Enabled = Editing;
			}
		}

		/// <summary>
		/// An edit form in ChangeFieldsOnly mode suppresses the menu entirely.
		/// </summary>
		private void OnMenuOpening(object sender, CancelEventArgs e)
		{
			if (Parent is TAMethodEditForm)
			{
				TAMethodEditForm parent = (Parent as TAMethodEditForm);
				if (parent.ChangeFieldsOnly)
				{
					e.Cancel = true;
					return;
				}
			}
			updateContextMenuItems();
		}


		/// <summary>
		/// Redraws the edit-space controls so that they follow the new selection while editing.
		/// </summary>
		private void OnSegmentSelChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (Editing)
				TAMethodHelper.DrawSegmentsInEditSpace(0, accessor.Startup, TheSegments, this, this);
		}

		/// <summary>
		/// This is the event handler of base class. The child class overwrite this
		/// event handler for redraw the list view. In our case, it is called when 
		/// there is an VScroll in the List view.
		/// 
		/// </summary>
		/// <param name="startIndex"></param>
		public override void RedrawListViewItems(int startIndex)
		{
			if (Editing)
				TAMethodHelper.DrawSegmentsInEditSpace(0, accessor.Startup, TheSegments, this, this);
		}

		#region Drag and Drop
		/// <summary>
		/// Reads the dragged selection by its type name and throws when it is empty. Returns true
		/// only when the items came from a list view named "lvSegmentSource".
		/// </summary>
		internal static bool IsDragItemFromSourceListView(DragEventArgs e, out ListView.SelectedListViewItemCollection col)
		{
			col = (ListView.SelectedListViewItemCollection)e.Data.GetData("System.Windows.Forms.ListView+SelectedListViewItemCollection");
			if (col.Count == 0)
				throw new InvalidOperationException(Resources.TAMethodEditListView_IsDragItemFromSourceListView_No_item_was_selected_in_the_list_view_for_drag_and_drop);
			return col[0].ListView.Name == "lvSegmentSource";
		}
		#endregion

		/// <summary>
		/// On a running form, returns the row whose segment Id equals RunningSegmentID, or -1 if
		/// none does. For Ids A, B, C with B running, it returns 1. Other parents get 0.
		/// </summary>
		public int getRunningSegmentIndex()
		{
			if (Parent is TARunningMethodForm)
			{
				for (int i = 0; i < Items.Count; i++)
				{
					string guid = iiAccessor.GetObjectProperty("Id", Items[i].Tag) as string;
					if (guid == iiAccessor.RunningSegmentID)
						return i;
				}
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// save the edited values to the corresponding data sets
		/// If the data types are String then the value is in the text field.
		/// If the data type is Integer/Long/Double, then the value is in the value field.
		/// If the data type is String Array, then the value is in the selections field.
		/// If the data type is CheckBox, it should be save in its corresponding 
		/// variable when user check the box.
		/// </summary>
		public static void SaveEditedDataToDataSets(bool editing, Control editSpace, TAMethodEditListView lv)
		{
			// Nothing is copied while editing is true; callers pass false to commit control
			// values.
			if (editing)
				return;
			foreach (Control control in editSpace.Controls)
			{
				// Controls with no tag, or tagged with a PictureBox or Label, carry no segment
				// value.
				if (control.Tag == null || control.Tag is PictureBox || control.Tag is Label)
				{
					continue;
				}

				object controlTag = control.Tag;

				if (control is CheckBox)
				{
					// A check box must be tagged with a TABoolSet; any other tag throws.
					if (controlTag is TABoolSet)
						(controlTag as TABoolSet).value = (control as CheckBox).Checked;
					else
						throw new NotImplementedException(Resources.TAMethodEditListView_SaveEditedDataToDataSets_The_data_type_is_not_implemented_for_the_check_box);
				}
				else if (control is ComboBox)		// and assume it is a string set
				{
					// Only string list sets are written, as a one-element selection array; a combo
					// box with nothing selected stores -1.
					if (controlTag is TAListSet<string>)
					{
						TAListSet<string> stringSet = controlTag as TAListSet<string>;
						int selection = ((ComboBox)control).SelectedIndex;
						stringSet.selections = new[] { selection };
					}
				}
				else if (control is TextBox)
				{
					if (controlTag is TADoubleSet)
					{
						(controlTag as TADoubleSet).value = System.Convert.ToDouble(control.Text);
					}
					else if (controlTag is TAIntSet)
					{
						(controlTag as TAIntSet).value = System.Convert.ToInt32(control.Text);
					}
					else if (controlTag is TAStringSet)
					{
						(controlTag as TAStringSet).value = control.Text;
					}
				}
				else
					throw new NotImplementedException("The type of the control has not been implemented");
			}

		}

		/// <summary>
		/// Save the edited list of segments of the given procedure.
		/// Nothing is done when the list is a running list.
		/// </summary>
		public void Editor(bool editing, string procGuid)
		{
			// if editing running list, just exit
			if (Parent is TARunningMethodForm)
				return;

			// Save edited controls' data to the corresponding data sets
			SaveEditedDataToDataSets(editing, this, this);

			// Looks up the procedure by guid and reads Test.Segments by field name; the save
			// happens only when that field is present.
			object test = iiAccessor.GetObjectField("Test", accessor.GetProcedureByGuid(procGuid));

			var segments = iiAccessor.GetObjectField("Segments", test);
			if (segments != null)
			{
				// The result of SaveSegList replaces the Segments field of the test.
				object method = accessor.SaveSegList(segments, accessor.SelectedSequenceGuid, procGuid, IsRunningList);
				iiAccessor.SetObjectField("Segments", test, new object[] { method });

				// The method name ends in ".Test.Segments", the marker accessor_ProcContentChanged
				// tests for.
				accessor.InformProcedureContentChanged(Parent as Form, "Instrument.Sequences.{0}.Procedures.{1}.Test.Segments", 
					accessor.SelectedSequenceGuid, procGuid);
				methodModified = false;
			}
		}

		/// <summary>
		/// Draw segments in sequential order in the bottom edit space.
		/// If the method is running, the running segments in the master 
		/// running list will not be modifiable. This is needed even if 
		/// Pause of Modify running method is called.
		/// </summary>
		public void Editor(bool startEditing)
		{
			// Without an accessor there is nothing to fill, so neither mode is entered.
			if (accessor == null)
				return;
			// Drag and drop is enabled only in edit mode.
			AllowDrop = startEditing;
			if (AllowDrop)
				InitialDropGuideLine();
			TARunningMethodForm form;

			if (!startEditing)			// End of editing
			{
				errorString = string.Empty;
				if (methodModified)
				{
					// OnValidateData passes methodModified by ref and may change it, so the flag
					// is saved here and restored after the loop.
					bool bMMO = methodModified;
					// Validation stops at the first text box that produces an error.
					foreach (Control ctrl in Controls)
					{
						if (ctrl is TextBox)
						{
							OnValidateData(ctrl, new CancelEventArgs());
							if (!string.IsNullOrEmpty(ErrorString))
							{
								break;
							}
						}
					}
					methodModified = bMMO;
					if (!string.IsNullOrEmpty(ErrorString))
					{
						if (!ErrorBoxShown)
						{
							ErrorBoxShown = true;
							// Edit mode is kept while the error box is shown. Cancel refills the
							// rows in edit mode. Either answer returns without saving.
							Editing = true;
							// Bad Segment Data Message is shown... 
							if (TAMessageBox.Show(MainApp.App.MainForm, Resources.BadSegmentDataTitle, Resources.BadSegmentData, 
								MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
								() => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
									.Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
									.ThermalGeneral_TAMethodEditor_TAMethodEditListView_BadSegmentData()) == DialogResult.Cancel)
							{
								TAMethodHelper.FillSegmentList(TheSegments, methodModified, true, accessor.Startup, this, this);
							}
							ErrorBoxShown = false;
						}
						return;
					}
				}
				else
				{
					// Nothing changed, so the rows are rebuilt read-only and the method returns
					// without saving.
					TAMethodHelper.FillSegmentList(TheSegments, methodModified, false, accessor.Startup, this, this);
					Editing = false;
					form = Parent as TARunningMethodForm;
					if (form != null)
					{
						form.updateButtons();
						form.SetRunningStatusItem(iiAccessor.RunningSegmentID);
					}
					return;
				}
				
				// Cursor stays WaitCursor until the save below finishes.
				Cursor = Cursors.WaitCursor;
				// save editing data back before we delete the edit controls
				// always save even if no modification
				SaveEditedDataToDataSets(false, this, this);
				if (IsRunningList)
				{
					// A running list is sent as XML to the scheduled procedure's Run.Modify call.
					// A non-empty reply is deserialized to the same collection type and stored as
					// the scheduled method's Segments, but only if the local list is not empty.
					string method = string.Format("Instrument.Sequences.ExperimentQueue.Procedures.{0}.Run.Modify", accessor.ScheduledProcGuid);
					string segList = iiAccessor.SerializeObjectToXmlString(TheSegments, accessor.Startup.InstType, accessor.IsDataFileAccessor());
					string result = TAXmlRpcProxyBase.CallRemoteMethod(method, typeof(string), accessor.Startup, new object[] { segList }) as string;
					if (!string.IsNullOrEmpty(result))
					{
						if (iiAccessor.CollectionGetCount(TheSegments) > 0)
						{
							var newSegments = iiAccessor.DeserializeXmlStringToObject(TheSegments.GetType(), result, accessor.Startup.InstType, accessor.IsDataFileAccessor());
							iiAccessor.SetObjectField("Segments", accessor.ScheduledMethod, new[] { newSegments });
						}
					}
				}
				else
				{
					accessor.SaveSegList(TheSegments, accessor.SelectedSequenceGuid, IsRunningList? accessor.ScheduledProcGuid:accessor.SelectedProcedureGuid, IsRunningList);
				}

				// No content-change notice is sent for running forms or when an error string is
				// present.
				if (!(Parent is TARunningMethodForm) && string.IsNullOrEmpty(ErrorString)) // user might have created a new recipe
					accessor.InformProcedureContentChanged(Parent as Form, "Instrument.Sequences.{0}.Procedures.{1}.Test.Segments", 
						accessor.SelectedSequenceGuid, accessor.SelectedProcedureGuid);
				methodModified = false;
				Editing = false;
				Cursor = Cursors.Default;
			}
			else		// start editing
			{
				Editing = true;
				InitialDropGuideLine();
				// Starting an edit discards any earlier cut or copy buffer.
				col = null;
			}			
			// Both the save path and the start path end here, rebuilding the rows in the mode just
			// entered.
			TAMethodHelper.FillSegmentList(TheSegments, methodModified, startEditing, accessor.Startup, this, this);
			form = Parent as TARunningMethodForm;
			if (form != null)
			{
				form.updateButtons();
				form.SetRunningStatusItem(iiAccessor.RunningSegmentID);
			}
		}

		/// <summary>
		/// Sets accessor directly rather than through the Accessor property, so no refill or edit
		/// exit happens here. Events are wired on the given accessor and on the instrument or
		/// design accessor.
		/// </summary>
		public virtual void SubscribeEvents(iiAccessor accessorIn, Form initiateFormIn)
		{
			accessor = accessorIn;
			subscribedAccessor = accessorIn;
			initiateForm = initiateFormIn;
			if (Columns.Count > 0)
				Columns[1].Width = ClientRectangle.Width - Columns[0].Width;
			accessorIn.SelectedSequenceChanged += OnSelectedSequenceChanged;
			accessorIn.SelectedProcedureChanged += OnSelectedProcedureChanged;
			accessorIn.ProcContentChanged += accessor_ProcContentChanged;
			var localAccessor = accessorIn.Startup.InstOffline ? iiAccessor.GetInstAccessor(accessorIn.Startup) : iiAccessor.GetDesignAccessor(accessorIn.Startup);
			if (localAccessor != null)
			{
				localAccessor.SelectedSequenceChanged += OnSelectedSequenceChanged;
				localAccessor.SelectedProcedureChanged += OnSelectedProcedureChanged;
				localAccessor.ProcContentChanged += accessor_ProcContentChanged;
			}
			KeyDown += OnKeyDown;
			if (initiateFormIn != null)
				initiateFormIn.FormClosing += initiateForm_FormClosing;
		}

		/// <summary>
		/// Removes exactly the handlers SubscribeEvents added, including KeyDown and the
		/// form-closing handler.
		/// </summary>
		public virtual void UnsubscribeEvents()
		{
			// Handlers are removed from the accessor that was given to SubscribeEvents, even if
			// Accessor was set since.
			if (subscribedAccessor != null)
			{
				subscribedAccessor.SelectedSequenceChanged -= OnSelectedSequenceChanged;
				subscribedAccessor.SelectedProcedureChanged -= OnSelectedProcedureChanged;
				subscribedAccessor.ProcContentChanged -= accessor_ProcContentChanged;
				var localAccessor = subscribedAccessor.Startup.InstOffline ? iiAccessor.GetInstAccessor(subscribedAccessor.Startup) : iiAccessor.GetDesignAccessor(subscribedAccessor.Startup);
				if (localAccessor != null)
				{
					localAccessor.SelectedSequenceChanged -= OnSelectedSequenceChanged;
					localAccessor.SelectedProcedureChanged -= OnSelectedProcedureChanged;
					localAccessor.ProcContentChanged -= accessor_ProcContentChanged;
				}
			}
			KeyDown -= OnKeyDown;
			if (initiateForm != null)
				initiateForm.FormClosing -= initiateForm_FormClosing;
		}
		#endregion

		#region IAccessorEvents Members

		/// <summary>
		/// The add and remove accessors do nothing, so handlers attached here are not kept and this
		/// class never raises the event.
		/// </summary>
		public event AccessorChanged InstAccessorChanged { 
			add { } 
			remove { } 
		}

		#endregion
	}
}
