namespace CalroVex.CommonComponents.FormHelper.ScalarView
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;
	using CommonComponents.Variables;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Common.LightListView;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using static CalroVex.Utils.MainApp;
	using CalroVex.Utils;
	using CalroVex.CommonComponents.FormHelper.Properties;

	/// <summary>
	/// A light list view to display and be connected to scalar information.
	/// </summary>
	public class ScalarListView : PrintableLightListView, ICanModify
	{
		/// <summary>
		/// Column positions of a row's object data (see ScalarWrapper.GetColumnObjectData).
		/// </summary>
		public enum Column
		{
			ScalarID = 3
		}

		/// <summary>
		/// A delegate to forward multiple events across threads.
		/// </summary>
		/// <param name="e">The multiple event args to pass across threads.</param>
		private delegate void MultipleEventsDelegate(MultipleEventArgs e);

		private IVariablePreferences _preferences;
		private IScalarsViewable _scalars;

		private List<ILimitsPool> _limits;
		private bool _hexOverride;

		private bool _alreadyDisposed;
		private ImageList _imageList1;
		private System.ComponentModel.IContainer components;

		// Is editing allowed in the value column? If false then the value cannot be edited, if true (default) then it can be if 
		// all other parameters which govern editiability are met.
		private bool _allowEditingValueColumn = true;

		// Are we allowing editing for all columns (name, etc.)?
		private bool _allowEditingAllColumns = false;

		// The in place edit controls used at run-time for each column.
		private ScalarInPlaceEditControl _editControlScalarName;
		private ScalarInPlaceEditControl _editControlScalarValue;
		private ScalarInPlaceEditControl _editControlScalarUnit;

		/// <summary>
		/// Constructor
		/// </summary>
		public ScalarListView()
		{
			// These defaults are set before InitializeComponent. DisableSort is false here even
			// though its field starts as true.
			this.DisableSort = false;
			this.DisplayCategories = true;
			this.ShowHeadersEvenIfEmpty = false;
			this.SetScalarFullEdit = false;
			// Standard component setup.
			InitializeComponent();

			// This border color is applied after InitializeComponent, so it wins over any designer
			// resource value.
			BorderColor = Color.FromArgb(101, 147, 207);
		}

		/// <summary>
		/// Event raised when the visibility of one or more scalars changes
		/// </summary>
		public event EventHandler ScalarVisibilityChanged;

		/// <summary>
		/// Gets and sets whether or not to show headers if there are no
		/// scalars to be shown in that category.
		/// </summary>
		public bool ShowHeadersEvenIfEmpty
		{
			get;
			set;
		}

		/// <summary>
		/// Gets and sets whether or not editable scalars get full edit
		/// permissions regardless of their category.
		/// </summary>
		public bool SetScalarFullEdit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the variable preferences to fill the child in place
		/// edit.
		/// </summary>
		/// <remarks>
		/// We use an instance instead of other means because we like to be
		/// able to specify the instance itself rather than relying on some
		/// singleton retrieval scheme. That way users can create on the fly
		/// variablepreferences instances and push it through.
		/// </remarks>
		public IVariablePreferences Preferences
		{
			get
			{
				return _preferences;
			}
			set
			{
				// The handler is detached from the old instance before the new one is stored, so a
				// replaced preferences object no longer invalidates this view.
				if (_preferences != null)
				{
					_preferences.PreferenceChanged -= new EventHandler<VariablePreferenceEventArgs>(this.PreferencesPreferenceChanged);
				}

				_preferences = value;

				if (_preferences != null)
				{
					_preferences.PreferenceChanged += new EventHandler<VariablePreferenceEventArgs>(this.PreferencesPreferenceChanged);
				}
			}
		}

		/// <summary>
		/// Gets and sets list of variables which can have their preferences changed (or not). If
		/// this is null, then user preferences on this scalar list view will not work because
		/// we need to know which variables (and therefore which variable preferences) are being
		/// used by which scalar.
		/// </summary>
		public IVariablesHandler VariablesHandler
		{
			get;set;
		}

		/// <summary>
		/// Gets or sets the scalars to be populated in the list.
		/// </summary>
		public IScalarsViewable Scalars
		{
			get
			{
				return _scalars;
			}
			set
			{
				// The handler is detached before replacing the scalars. The list is refilled on
				// every assignment, including null, which leaves the list cleared.
				if (_scalars != null)
				{
					_scalars.Events.OnChanged -= new EventHandler<MultipleEventArgs>(this.ScalarsChanged);

					if (VariablesHandler != null)
					{
						VariablesHandler.VariablePreferences.PreferenceChanged -= UserPreferenceChanged;
					}
				}

				_scalars = value;

				if (_scalars != null)
				{
					_scalars.Events.OnChanged += new EventHandler<MultipleEventArgs>(this.ScalarsChanged);

					// VariablesHandler must not be null if we're going to try to get user preferences
					// from it.
					if (VariablesHandler != null)
					{
						// UserPreferenceChanged is attached only if VariablesHandler was set
						// before Scalars.
						VariablesHandler.VariablePreferences.PreferenceChanged += UserPreferenceChanged;
					}
				}

				this.ThreadSafeFillScalarList();
			}
		}

		/// <summary>
		/// Gets and sets the limits to be fillet in the list if scalars have
		/// associated variable Ids.
		/// </summary>
		public List<ILimitsPool> Limits
		{
			get
			{
				return _limits;
			}
			set
			{
				_limits = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not the value column can have its
		/// scalars edited.
		/// </summary>
		/// <remarks>
		/// If CanModify becomes false this property becomes irrelevent.
		/// </remarks>
		public bool AllowEditingValueColumn
		{
			get
			{
				return _allowEditingValueColumn;
			}
			set
			{
				_allowEditingValueColumn = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not we allow editing for all three columns (name, value, unit).
		/// </summary>
		public bool AllowEditingAllColumns
		{
			get
			{
				return _allowEditingAllColumns;
			}
			set
			{
				_allowEditingAllColumns = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not we refill the list when scalar visibility changes.
		/// </summary>
		public bool RefillWhenVisibilityChanges
		{
			get;
			set;
		}

		public bool DisplayVariableGuidAndName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether or not to override hex on a global basis
		/// if this is true then the _displayHexIfAvailable (derived from Variables)
		/// is ignored.
		/// </summary>
		public bool HexOverride
		{
			get
			{
				return _hexOverride;
			}
			// The new value is pushed to the wrappers already in the list. Wrappers created by
			// later fills take _hexOverride when they are constructed.
			set
			{
				_hexOverride = value;
				// Go through and set each item in TheListView
				for (int i = 0; i < this.LightData.Count; i++)
				{
					ScalarWrapper scalarWrapper = this.LightData[i] as ScalarWrapper;
					if (scalarWrapper != null)
					{
						scalarWrapper.HexOverride = HexOverride;
					}
				}
			}
		}

		private bool _disableSort = true;
		/// <summary>
		/// When true, the scalars are not sorted when the list is filled.
		/// When false, they are sorted.
		/// </summary>
		public bool DisableSort
		{
			get
			{
				return _disableSort;
			}
			set
			{
				_disableSort = value;
			}
		}

		/// <summary>
		/// Gets or sets whether or not to allow users to have user scalars.
		/// </summary>
		public bool AllowUserScalars
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether or not to display user scalars and main scalars separately.
		/// </summary>
		/// <remarks>
		/// Default is true.
		/// </remarks>
		public bool DisplayCategories
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether or not to display a blank prompting row to the end of list
		/// to reveal that users can enter their own scalars.
		/// </summary>
		public bool AddPromptRowAtEnd
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether or not to show the unit column.
		/// </summary>
		protected bool SuppressUnitColumn
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether or not to show non-numeric scalars.
		/// </summary>
		public bool SuppressNonNumeric
		{
			get;
			set;
		}

		/// <summary>
		/// Gets The Scalar Pool
		/// </summary>
		private ScalarPool TheScalarPool
		{
			get
			{
				return this._scalars as ScalarPool;
			}
		}

		#region ICanModify Members

		private bool _canModify = true;
		/// <summary>
		/// Final variable to allow for turning off modification
		/// </summary>
		/// <remarks>
		/// If modification is turned off, any in place edit and
		/// drop drown controls are nowhere to be seen.
		/// </remarks>
		public virtual bool CanModify
		{
			get
			{
				return this._canModify;
			}
			set
			{
				// Setting the same value raises nothing.
				if (value != this._canModify)
				{
					this._canModify = value;
					this.OnCanModifyChanged();
				}
			}
		}

		#endregion

		/// <summary>
		/// Initialize the control the way we like it.
		/// </summary>
		public void InitializeControl()
		{
			this.InitializeControl(false, true, true, true, StringAlignment.Center);
		}

		/// <summary>
		/// Initializes the control with the preferences.
		/// </summary>
		/// <param name="stretchLast">whether the last column is stretched across the ListView</param>
		/// <param name="columnsSizable">whether the columns are resizeable or not</param>
		/// <param name="columnsSortable">whether the columns are sortable or not</param>
		/// <param name="columnsRearrangable">whether the columns are rearrangeable or not</param>
		public void InitializeControl(
			bool stretchLast, 
			bool columnsSizable, 
			bool columnsSortable, 
			bool columnsRearrangable, 
			StringAlignment headerTextAlignment = StringAlignment.Center)
		{
			// Column sorting is always ignored, because it sorts by column numbers
			// and not by the scalar type.
			columnsSortable = false;

			this.DisableMouseInteraction = false;
			this.StretchLast = stretchLast;
			this.ShowIcons = false;

			int columnIndex = 0;

			// Add in place edit support to the scalar name.
			this._editControlScalarName = new ScalarInPlaceEditControl()
			{
				RestrictCharacters = true,
				NumericTextForbidden = true,
				NoEmptyText = true,

				// Editing is allowed if CanModify = true and the specialized flag for allowing editing
				// on all columns is set.
				CanEdit = _allowEditingAllColumns
			};
			// CanEdit starts from the column flags alone. CanModify is combined with them only in
			// OnCanModifyChanged, and flags changed after this point take effect only when
			// CanModify changes.
			this.AddColumn(
				Properties.Resources.ScalarListNameTitle,
				200,
				true, // columnRequired
				columnIndex++,
				LightListViewControl.StringComparer,
				LightListViewControl.StringFormat,
				_editControlScalarName,
				StringAlignment.Near
			);

			// Add inplace edit support to the scalar value.
			this._editControlScalarValue = new ScalarInPlaceEditControl()
			{
				NumericTextRequired = true,

				// Editing is allowed if CanModify = true and either we allow editing for all columns, ir the specialized flag
				// for allowing editing on the value column is true.
				CanEdit = (_allowEditingAllColumns == true || _allowEditingValueColumn == true) 
			};
			this.AddColumn(
				Properties.Resources.ScalarListValueTitle,
				100,
				true, // columnRequired
				columnIndex++,
				LightListViewControl.StringComparer,
				LightListViewControl.StringFormat,
				_editControlScalarValue,
				StringAlignment.Near
			);

			// If we're to display the unit column, then we add the dropdown edit control for the unit column.
			if (!this.SuppressUnitColumn)
			{
				// When the unit column is suppressed this control stays null, and
				// OnCanModifyChanged checks for that.
				this._editControlScalarUnit = new ScalarInPlaceEditControl()
				{
					// Editing is allowed if CanModify = true. This flag is irrelevant for this column.
					CanEdit = true 
				};
				this.AddColumn(
					Properties.Resources.ScalarListUnitsTitle,
					100,
					true, // columnRequired
					columnIndex++,
					LightListViewControl.StringComparer,
					LightListViewControl.StringFormat,
					_editControlScalarUnit,
					StringAlignment.Near
				);
			}

			// Both extra columns are shown only if DisplayVariableGuidAndName is set before
			// InitializeControl is called.
			if (DisplayVariableGuidAndName)
			{
				this.AddColumn("GUID", 100, true, columnIndex++, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
				this.AddColumn("VARIABLE NAME", 100, true, columnIndex, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			}

			// Set the header text alignment for all columns if it is not the default center alignment.
			if(headerTextAlignment != StringAlignment.Center)
			{
				for (int i = 0; i < LightHeaders.Count; i++)
				{
					if(LightHeaders[i] is LightListViewHeader header)
						header.HeaderTextAlignment = headerTextAlignment;
				}
			}

			this.ColumnsSizable = columnsSizable;
			this.ColumnsSortable = columnsSortable;
			this.ColumnsRearrangable = columnsRearrangable;
		}

		/// <summary>
		/// This recomputes CanEdit for each column that exists. The controls exist only after
		/// InitializeControl, so a change made earlier has nothing to update.
		/// </summary>
		protected virtual void OnCanModifyChanged()
		{
			// Only need to adjust the CanEdit flag if the edit controls have been
			// created - that is, InitializeControl was called
			if (this._editControlScalarName != null)
			{
				this._editControlScalarName.CanEdit = this.CanModify && _allowEditingAllColumns;
			}
			if (this._editControlScalarValue != null)
			{
				this._editControlScalarValue.CanEdit = this.CanModify && (_allowEditingAllColumns == true || _allowEditingValueColumn == true);
			}
			if(this._editControlScalarUnit != null)
			{
				this._editControlScalarUnit.CanEdit = this.CanModify;
			}
		}

		#region OnMouse Handlers

		/// <summary>
		/// Used to process mouse double clicks in the light list view.
		/// </summary>
		/// <param name="e">Mouse event args that were fired.</param>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			Trace.WriteLine("ScalarListView.OnMouseDoubleClick()");

			// Only respond to the first column
			if (this.CellSelected.X == 0)
			{
				ScalarWrapper tmpScalarWrapper = this.SelectedRowObject() as ScalarWrapper;
				if (tmpScalarWrapper != null)
				{
					if (tmpScalarWrapper.Scalar.IsList)
					{
						// This is the complement of the single-click test in OnMouseClick. With
						// 16-pixel images, x of 18 or more counts.
						if (e.X >= _imageList1.ImageSize.Width + 2)
						{
							// A row with ListIndex < 0 is a parent row, and ImageIndex >= 0 means
							// it has an expander icon. Image 0 is the plus sign, so clicking a
							// plus expands the row and clicking a minus collapses it.
							if (tmpScalarWrapper.ImageIndex >= 0 && tmpScalarWrapper.ListIndex < 0)
							{
								// If the image index is the plus sign, means doExpand is true
								SetScalarExpand(tmpScalarWrapper, tmpScalarWrapper.ImageIndex == 0);
							}
						}
					}
				}
			}

			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// The endstate-able mouse down method - Handles a mouse down to expand values.
		/// </summary>
		/// <param name="e">The mouse event args for the mouse down listview event.</param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			Trace.WriteLine("ScalarListView.OnMouseClick()");

			// Only respond to the first column
			if (this.CellSelected.X == 0)
			{
				ScalarWrapper tmpScalarWrapper = this.SelectedRowObject() as ScalarWrapper;
				if (tmpScalarWrapper != null)
				{
					if (tmpScalarWrapper.Scalar.IsList)
					{
						// A single click toggles only on the icon area, which is the image width
						// plus 2 pixels. With 16-pixel images, any x below 18 counts. A double
						// click toggles only to the right of that area, so one gesture never
						// toggles twice.
						if (e.X < _imageList1.ImageSize.Width + 2)
						{
							if (tmpScalarWrapper.ImageIndex >= 0 && tmpScalarWrapper.ListIndex < 0)
							{
								// If the image index is the plus sign, means doExpand is true
								SetScalarExpand(tmpScalarWrapper, tmpScalarWrapper.ImageIndex == 0);
							}
						}
					}
				}
			}

			base.OnMouseClick(e);
		}

		#endregion

		#region Disposer
		/// <summary>
		/// Implementes Disposable
		/// </summary>
		/// <param name="isDisposing">True if we're being disposed thru interface, else false
		/// if this was invoked by garbage collector or by ~ destructor</param>
		protected override void DisposeMain(bool isDisposing)
		{
			// Dispose may be called more than once; every call after the first does nothing.
			if (_alreadyDisposed)
				return;

			if (isDisposing)
			{
				if (_preferences != null)
				{
					_preferences.PreferenceChanged -= new EventHandler<VariablePreferenceEventArgs>(this.PreferencesPreferenceChanged);
				}

				if (_scalars != null)
				{
					_scalars.Events.OnChanged -= new EventHandler<MultipleEventArgs>(this.ScalarsChanged);

					// Cleanup user preferences stuff
					if (VariablesHandler != null)
					{
						VariablesHandler.VariablePreferences.PreferenceChanged -= UserPreferenceChanged;
					}
				}

				// components owns _imageList1, so the image list is disposed here as well.
				components.Dispose();

				if (_limits != null)
				{
					_limits.Clear();
					_limits = null;
				}

				_scalars = null;
			}
			_alreadyDisposed = true;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Every row whose Scalar.Id matches is updated. The parent row (ListIndex -1) stays
		/// visible and swaps its icon: image 1 when expanded, image 0 when collapsed. Child rows
		/// are shown or hidden according to doExpand.
		/// </summary>
		private void SetScalarExpand(ScalarWrapper scalarWrapperToExpand, bool doExpand)
		{
			for (int i = 0; i < this.RowCount; i++)
			{
				ScalarWrapper scalarWrapper = this.LightData[i] as ScalarWrapper;
				if (scalarWrapper != null && scalarWrapper.Scalar.Id == scalarWrapperToExpand.Scalar.Id)
				{
					if (scalarWrapper.ListIndex == -1)
					{
						scalarWrapper.Visible = true;
						scalarWrapper.ImageIndex = doExpand ? 1 : 0;
					} 
					else
					{
						scalarWrapper.Visible = doExpand;
					}
				}
			}
			this.AdjustAndUpdate();
		}
		#endregion

		#region Event Handlers

		private void PreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
		{
			this.Invalidate();
		}

		/// <summary>
		/// Fill the scalar list in a thread safe way - always event driven! This may be dispatched from a
		/// different thread.
		/// </summary>
		/// <param name="sender">Always null</param>
		/// <param name="e">The multiple event args. Such that we can process all of them at once.</param>
		private void ScalarsChanged(object sender, MultipleEventArgs e)
		{
			// Change events can arrive on a worker thread. BeginInvoke does not wait, so the list
			// is updated some time after this returns.
			if (App.InvokeRequiredForUI)
			{
				App.BeginInvokeForUI(new MultipleEventsDelegate(ScalarsChanged), e);
			}
			else
			{
				ScalarsChanged(e);
			}
		}

		/// <summary>
		/// Callback to handle all possible scalar changes.
		/// </summary>
		/// <param name="e">List of events to process all at once.</param>
		private void ScalarsChanged(MultipleEventArgs e)
		{

			if (Scalars == null)
			{
				return;
			}

			// The transaction is held on Scalars while the events are examined and the list is
			// refilled or repainted.
			using (Transaction.On(this.Scalars))
			{
				bool needsReFill = false;
				bool resync = false;

				for (int i = 0; i < e.Count; i++)
				{
					Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);

					// A per-scalar event only matters if that scalar has a row here. Events for
					// scalars that are not shown are ignored.
					if (scalarId != Guid.Empty)
					{
						int rowNum = this.FindScalar(scalarId);

						if (rowNum >= 0)
						{
							needsReFill = true;
						}
					}
					else if (e[i] is ScalarVisibilityChangedInBucketEventArgs ||
							 e[i] is ScalarVisibilityChangedInPoolEventArgs ||
							 e[i] is ScalarBucketAddedEventArgs)
					{
						if (this.RefillWhenVisibilityChanges)
						{
							resync = true;
						}
					}				
				}

				// A full refill also repaints every row, so it takes precedence over a plain
				// AdjustAndUpdate. The visibility event is raised only after the refill has been
				// queued or done.
				if (resync)
				{
					this.ThreadSafeFillScalarList();
					this.OnScalarVisibilityChanged();
				}
				else
				{
					if (needsReFill)
					{
						this.AdjustAndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Handle the change of user preferences by reloading them.
		/// </summary>
		private void UserPreferenceChanged(object sender, VariablePreferenceEventArgs e)
		{
			// This is called for every user preference change and dereferences VariablesHandler
			// without a check.
			VariablesHandler.LoadSettings(VariablesHandlerSettingsType.VariablePreferences, null);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Given a scalar Id, find it in a LightListViewControl
		/// </summary>
		/// <param name="scalarId">The id of the scalar you wish to find</param>
		/// <returns>The row index if found, otherwise -1</returns>
		private int FindScalar(Guid scalarId)
		{
			// This returns the first matching row. For a list scalar that is the parent row, or
			// the first child row when categories are on. Any match counts as "shown".
			for (int i = 0; i < this.LightData.Count; i++)
			{
				ScalarWrapper tmpScalarWrapper = this.LightData[i] as ScalarWrapper;
				if (tmpScalarWrapper != null)
				{
					if (tmpScalarWrapper.Scalar.Id == scalarId)
					{
						return i;
					}
				}
			}

			return -1;
		}
		#endregion

		#region Windows Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScalarListView));
			this._imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// _imageList1
			// 
			this._imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList1.ImageStream")));
			this._imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this._imageList1.Images.SetKeyName(0, "plus.bmp");
			this._imageList1.Images.SetKeyName(1, "minus.bmp");
			// 
			// ScalarListView
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "ScalarListView";
			this.SmallImageList = this._imageList1;
			this.UseTreeExpanders = true;
			this.ResumeLayout(false);

		}

		#endregion

		#region Populate ScalarList Callback
		/// <summary>
		/// A callback for the scalar list filling
		/// </summary>
		private delegate void ThreadSafeFillScalarListCallback();

		/// <summary>
		/// Fills in a Light List View with the list - thread safely.
		/// </summary>
		private void ThreadSafeFillScalarList()
		{
			// BeginInvoke does not wait. When called off the UI thread, setters such as Scalars
			// return before the list has been refilled.
			if (this.InvokeRequired == true)
			{
				ThreadSafeFillScalarListCallback tSafeCallback = new ThreadSafeFillScalarListCallback(this.ThreadSafeFillScalarList);
				this.BeginInvoke(tSafeCallback);
			}
			else
			{
				// Painting stays locked for the whole clear-and-fill. It must be released before
				// AdjustAndUpdate, or the new rows would not be drawn.
				this.LockPaintingToImage = true;
				// Clear list before new items added
				this.ClearList();

				if (Scalars != null)
				{
					// Categories are shown only when Scalars is a ScalarPool. Any other
					// IScalarsViewable is listed flat, without headers.
					if (DisplayCategories && TheScalarPool != null)
					{
						if (TheScalarPool.MainBucket.VisibleScalars.Count > 0)
						{
							// Put main scalars first
							FillListHelper(TheScalarPool.MainBucket, Properties.Resources.ScalarListView_ThreadSafeFillScalarList_Main, true);
						}
						
						List<ScalarBucket> buckets = TheScalarPool.GetChildBuckets(TheScalarPool.MainBucket);

						// Put user scalars last
						foreach (ScalarBucket bucket in buckets)
						{
							if (ShowHeadersEvenIfEmpty == true || bucket.VisibleScalars.Count > 0)
							{
								string headerText;
								// Only the user bucket and the results-zone bucket get a section.
								// Other child buckets are skipped even when ShowHeadersEvenIfEmpty
								// is true.
								if (bucket.Id == ResultsScalars.UserBucketId)
									headerText = Properties.Resources.ScalarListView_ThreadSafeFillScalarList_User;
								else if (bucket.Id == ResultsScalars.ResultsZone)
									headerText = Properties.Resources.ScalarListView_ThreadSafeFillScalarList_ResultsZone;
								else
									continue;
								FillListHelper(bucket, headerText, true);
							}
						}
					}
					else
					{
						// No need to display categories, just dump all the scalars
						FillListHelper(Scalars, null, true);
					}

					if (AddPromptRowAtEnd)
					{
						this.EmptyRowMarker = Properties.Resources.EmptyRowPrompt;

						// Make an empty row for users to use note that the column must be equal to one
						LightListObjectArrayItem newItem = new LightListObjectArrayItem(2);

						// Put the instructions in column 0, the note that this is not a column header in
						// column 1
						newItem.SetData(0, this.EmptyRowMarker);
						newItem.SetData(1, String.Empty);

						this.AddRowItem(newItem);
					}
				}

				this.LockPaintingToImage = false;

				this.AdjustAndUpdate();

				this.Refresh();
			}
		}

		private void FillListHelper(IScalarsViewable theScalars, string header, bool makeRowsVisible)
		{
			List<ScalarLocation> visibleScalars = theScalars.VisibleScalars;
			List<ScalarWrapper> scalarWrappers = new List<ScalarWrapper>();

			// Do we show the child arrows on the scalar that has children.
			bool displayParentCategoryLabels = DisplayCategories;

			// Populate the list
			foreach (ScalarLocation location in visibleScalars)
			{
				Scalar scalar = theScalars.GetScalar(location);

				// Do not add ResultsTableId
				if (scalar.VariableId != Guid.Empty)
				{
					if (scalar.IsNumeric == true || this.SuppressNonNumeric == false)
					{
						scalarWrappers.Add(new ScalarWrapper(scalar, _preferences, _limits, _hexOverride, this.VariablesHandler)
						{
							SuppressUnitColumn = this.SuppressUnitColumn
						});

					}
				}
			}

            // Sorting happens before any row is added, so the row indices used for edit
            // permissions follow the sorted order.
            if (!DisableSort)
                scalarWrappers.Sort(new ScalarWrapper.ScalarWrapperComparer());

            // Insert a header first
            if (!String.IsNullOrEmpty(header))
			{
				LightListObjectArrayItem newItem = new LightListObjectArrayItem(1);
				newItem.SetData(0, header);

				// Header rows use image 1 when their rows start visible, and image 0 otherwise.
				newItem.ImageIndex = makeRowsVisible ? 1 : 0;

				this.AddRowItem(newItem);
			}

			// Create a list of rows that are not editable.
			ArrayList denyItemInRowList = new ArrayList();

			// Expand list items
			foreach (ScalarWrapper scalarWrapper in scalarWrappers)
			{
				// Add non editable variables to the deny list
				if (!scalarWrapper.Scalar.Editable)
				{
					// RowCount is read before AddRowItem, so it is the index the next row will
					// get. Because the header row is added earlier, these indices already count
					// it.
					denyItemInRowList.Add(this.RowCount);
					this.RowEditPermissionsAddOrModify(this.RowCount, RowEditPermissions.NoEdit);
				}
				else if (this.SetScalarFullEdit == true)
				{
					this.RowEditPermissionsAddOrModify(this.RowCount, RowEditPermissions.FullEdit);
				}
				// Only Add - any editable is allowed to be edited
				else if (header == null || header.Equals(Properties.Resources.ScalarListView_ThreadSafeFillScalarList_User) || 
					header.Equals(Properties.Resources.ScalarListView_ThreadSafeFillScalarList_SampleUserScalars))
				{
					this.RowEditPermissionsAddOrModify(this.RowCount, RowEditPermissions.FullEdit);
				}
				// Modify but not remove
				else
				{
					this.RowEditPermissionsAddOrModify(this.RowCount, RowEditPermissions.EditValue);
				}

				if (scalarWrapper.Scalar.IsList)
				{
					// With categories on, the parent row of a list scalar is never added, so only
					// its child rows appear.
					if (DisplayCategories == false)
					{
						scalarWrapper.ImageIndex = 0;

						if (scalarWrapper.Scalar.Editable)
						{
							// When categories are off, a list scalar gets a visible parent row of
							// its own. An editable parent row is put on the deny list because the
							// values live in the child rows below it.
							denyItemInRowList.Add(this.RowCount);
						}
						displayParentCategoryLabels = true;

						this.AddRowItem(scalarWrapper);
					}
					// Each item of a list scalar becomes a hidden child row that shares the
					// parent's Scalar.Id. Child rows differ only by their ListIndex, which is 0 to
					// Count-1, while the parent row's ListIndex is -1. SetScalarExpand relies on
					// this.
					for (int i = 0; i < scalarWrapper.Scalar.Count; i++)
					{
						ScalarWrapper scalarWrapperChild = new ScalarWrapper(scalarWrapper.Scalar, i, _preferences, _limits, _hexOverride, this.VariablesHandler)
						{
							SuppressUnitColumn = this.SuppressUnitColumn
						};

						if (!scalarWrapper.Scalar.Editable)
						{
							denyItemInRowList.Add(this.RowCount);
						}

						scalarWrapperChild.Visible = false;
						this.AddRowItem(scalarWrapperChild);
					}
				}
				else
				{
					scalarWrapper.Visible = makeRowsVisible;
					this.AddRowItem(scalarWrapper);
				}

			}

			// Deny entries build up across the FillListHelper calls of one fill, one call per
			// section.
			if (this.DenyEditInRowList == null)
			{
				this.DenyEditInRowList = denyItemInRowList;
			}
			else
			{
				foreach (object denyRow in denyItemInRowList)
				{
					this.DenyEditInRowList.Add(denyRow);
				}
			}

			// Each call sets ShowIcons, so the last section filled decides it.
			this.ShowIcons = displayParentCategoryLabels;
		}

		/// <summary>
		/// Raises the ScalarVisibilityChanged event, notifying any observers.
		/// </summary>
		private void OnScalarVisibilityChanged()
		{
			// The handler is copied to a local first so that an unsubscribe on another thread
			// between the null check and the call cannot leave a null delegate to invoke.
			EventHandler handler = ScalarVisibilityChanged;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
