/*
 * Shows the properties of objects from the active document's active view in a property grid, with
 * a drop-down listing the view's available objects and a toolbar for settings files and defaults.
 * Hooks nest three levels deep: the application's active-document change, then that document's
 * change events, then the current view's selection, available-objects and properties events, each
 * re-hooked when the level above changes. ShowAvailableObjects must fill the combo before
 * ShowSelectedObjects matches the selection against it. A flag mutes the combo's selection handler
 * while the window syncs itself from the view, so that syncing does not call back into the view.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using Trios.DocumentManagers;
using Trios.Properties;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace Trios.ToolWindows
{
	public class PropertiesToolWindow : DockCntrlBase, IPropertiesToolWindow
	{
		public const string KeyStr = "Properties";

		/// <summary>
		/// Wraps an editable object for the combo box; ToString supplies ObjectName as the text the
		/// combo displays.
		/// </summary>
		private class PropertyObjectItem
		{
			private readonly IPropertiesEdit _objectToDisplay;

			public PropertyObjectItem(IPropertiesEdit objectToDisplay)
			{
				CheckParameter.ForNull(objectToDisplay, DocumentManagerResources.PropertyObjectItem_PropertyObjectItem_The_object_to_display_must_not_be_null_);

				_objectToDisplay = objectToDisplay;
			}

			public IPropertiesEdit ObjectToDisplay
			{
				get { return _objectToDisplay; }
			}

			public override string ToString()
			{
				return _objectToDisplay.ObjectName;
			}
		}

		private readonly IMainApp _theApp;
		/// <summary>
		/// True only while ShowSelectedObjects runs; comboBox1_SelectedIndexChanged checks it so
		/// programmatic combo changes are not sent back to the view.
		/// </summary>
		private bool _ignoreSelectionChange;

		private IAppDoc _activeDocument;

		private TableLayoutPanel tableLayoutPanel1;
		private PropertyGrid propertyGrid1;
		private ComboBox comboBox1;
		private ErrorProvider errorProvider1;
		private ToolStripNoDrag toolStrip1;
		private ToolStripButton openToolStripButton;
		private ToolStripButton saveToolStripButton;
		private ToolStripButton resetToDefaultsButton;
		private ToolStripButton resetObjectToDefaults;
		private IContainer components = null;

		/// <summary>
		/// Builds the controls only: no application, no document or view hooks, and _theApp stays
		/// null so DisconnectActiveDocumentEvent does nothing.
		/// </summary>
		public PropertiesToolWindow()
		{
			InitializeComponent();
		}

		public PropertiesToolWindow(IMainApp app)
			: this(app, KeyStr)
		{
		}

		/// <summary>
		/// The title is looked up as keyStr + "_Title", so the public constructor reads
		/// "Properties_Title".
		/// </summary>
		protected PropertiesToolWindow(IMainApp app, string keyStr)
			: base(keyStr)
		{
			_theApp = app;

			InitializeComponent();

			DockPref = DockOperationType.BottomDocked;
			ImageName = "preferences";
			Title = Resources.ResourceManager.GetString(keyStr + "_Title", Resources.Culture);

			var docViewApp = ApplicationHelper.DocViewApp;
			Debug.Assert(docViewApp != null);

			// Set before subscribing; since _activeDocument starts null, the setter only runs its
			// hook-up when an active document already exists.
			ActiveDocument = docViewApp.ActiveDoc;

			docViewApp.ActiveDocumentChanged += theApp_ActiveDocumentChanged;

			DockSize = this.Size;

		    SetPropertySort();
		}

	    private void SetPropertySort()
	    {
            // Chinese (zh-CN) and Japanese (ja-JP) UI cultures get a flat alphabetical list; every
            // other culture gets categories, each sorted alphabetically.
            if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                propertyGrid1.PropertySort = PropertySort.Alphabetical;
            }
            else
            {
                propertyGrid1.PropertySort = PropertySort.CategorizedAlphabetical;
            }
        }

		public PropertyGrid PropertyGrid
		{
			get { return propertyGrid1; }
		}

		public IPropertiesView CurrentView { get; private set; }

		public IAppDoc ActiveDocument
		{
			get { return _activeDocument; }
			set
			{
				// Assigning the same document again does nothing, which keeps the change handler
				// from being attached twice.
				if (_activeDocument != value)
				{
					// Must run while _activeDocument still holds the old document, or its handler
					// would stay attached.
					DisconnectDocumentEvents();
					_activeDocument = value;
					ConnectDocumentEvents();

					// A physical view that is not an IPropertiesView becomes null here, which
					// disables the toolbar and clears the grid.
					if (_activeDocument != null && value.ActiveView != null)
					{
						SetCurrentView(value.ActiveView.PhysicalView as IPropertiesView);
					}
					else
					{
						SetCurrentView(null);
					}

					OnActiveViewChanged();
				}
			}
		}

		private void ConnectDocumentEvents()
		{
			// The document is cast to IAppDocEx to reach its Events; a document without that
			// interface throws InvalidCastException here.
			if (_activeDocument != null)
			{
				((IAppDocEx)_activeDocument).Events.OnChanged += activeDocument_Changed;
			}
		}

		private void DisconnectDocumentEvents()
		{
			if (_activeDocument != null)
			{
				((IAppDocEx)_activeDocument).Events.OnChanged -= activeDocument_Changed;
			}
		}

		/// <summary>
		/// Sets CurrentView through SetCurrentView, so the view event handlers move to the new view
		/// and changes raised by it are followed.
		/// </summary>
		public void AttachView(IPropertiesView view)
		{
			SetCurrentView(view);

			// Available objects are listed first because the selection step searches the combo
			// items to highlight the selected object.
			ShowAvailableObjects();
			ShowSelectedObjects();
			EnableToolBarButtons();
		}

		public void ShowSelectedObjects()
		{
			try
			{
				// Reset in finally so an exception from the view cannot leave the combo handler
				// permanently muted.
				_ignoreSelectionChange = true;

				if (CurrentView != null)
				{
					var selectedObjects = CurrentView.GetSelectedObjects();

					if (selectedObjects != null)
					{
						// An empty array clears the grid and combo, while a null array leaves both
						// showing their previous contents.
						if (selectedObjects.Length == 0)
						{
							ClearSelection();
						}
						else if (selectedObjects.Length == 1)
						{
							propertyGrid1.SelectedObject = selectedObjects[0];

							SelectObjectInList(selectedObjects[0]);
						}
						else
						{
							// With several objects, for example three, the grid edits all three
							// together and the combo highlights only the first.
							propertyGrid1.SelectedObjects = selectedObjects;

							SelectObjectInList(selectedObjects[0]);
						}
					}
				}
				else
				{
					ClearSelection();
				}
			}
			finally
			{
				_ignoreSelectionChange = false;
			}
		}

		public void ShowAvailableObjects()
		{
			// Objects not implementing IPropertiesEdit are skipped below, so they never appear in
			// the list.
			comboBox1.Text = string.Empty;
			comboBox1.Items.Clear();

			if (CurrentView != null)
			{
				var availableObjects = CurrentView.GetAvailableObjects();
				if (availableObjects != null)
				{
					foreach (var obj in availableObjects)
					{
						var propEdit = obj as IPropertiesEdit;
						if (propEdit != null)
						{
							comboBox1.Items.Add(new PropertyObjectItem(propEdit));
						}
					}
				}
			}
		}

		private void ClearSelection()
		{
			propertyGrid1.SelectedObject = null;
			SelectObjectInList(null);
		}

		private void SelectObjectInList(object objectToSelect)
		{
			var propEdit = objectToSelect as IPropertiesEdit;
			if (propEdit != null)
			{
				bool found = false;

				for (int i = 0; i < comboBox1.Items.Count; i++)
				{
					var item = comboBox1.Items[i] as PropertyObjectItem;
					if (item != null)
					{
						// Matches by ObjectName rather than by reference; with duplicate names the
						// first listed item wins, and no match clears the combo selection.
						if (item.ObjectToDisplay.ObjectName == propEdit.ObjectName)
						{
							comboBox1.SelectedItem = item;
							found = true;
							break;
						}
					}
				}

				if (!found)
				{
					comboBox1.SelectedItem = null;
				}
			}
			else
			{
				// Clear
				comboBox1.SelectedItem = null;
			}
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only user-driven changes reach the view; syncs made by ShowSelectedObjects are
			// ignored through the flag.
			if (CurrentView != null && !_ignoreSelectionChange)
			{
				var item = comboBox1.SelectedItem as PropertyObjectItem;
				CheckParameter.ForNull(item, null);

				if (item != null)
				{
					CurrentView.SelectObject(item.ObjectToDisplay);
				}
			}
		}

		/// <summary>
		/// Menu commands are forwarded to the active document only while focus is inside this
		/// window; otherwise they are reported unhandled.
		/// </summary>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			bool isHandled = false;

			if (ContainsFocus)
			{
				var app = ApplicationHelper.DocViewApp;
				ICmdConsumer cmdTarget = app.ActiveDoc;
				if (cmdTarget != null) isHandled = cmdTarget.HandleCmd(mi);
			}

			return isHandled;
		}

		/// <summary>
		/// Same focus rule as HandleCmd, so menu state reflects the active document only while this
		/// window has focus.
		/// </summary>
		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			bool isHandled = false;

			if (ContainsFocus)
			{
				var app = ApplicationHelper.DocViewApp;
				ICmdConsumer cmdTarget = app.ActiveDoc;
				if (cmdTarget != null) isHandled = cmdTarget.TweakMenuItem(mi);
			}

			return isHandled;
		}

		private void theApp_ActiveDocumentChanged(object sender, DocumentEventArgs e)
		{
			ActiveDocument = e.Document;
		}

		private void activeDocument_Changed(object sender, MultipleEventArgs e)
		{
			// Events arrive batched; only the last active-view change in the batch is applied, and
			// other event types are ignored.
			var args = e.GetLastOccurrence((int)AppDocEventType.ActiveViewChanged) as AppDocActiveViewChangedEventArgs;
			if (args != null)
			{
				Trace.WriteLine("ActiveViewChanged");
				SetCurrentView(args.To.PhysicalView as IPropertiesView);

				OnActiveViewChanged();
			}
		}

		/// <summary>
		/// Unhooking must come before the assignment because DisconnectViewEvents removes handlers
		/// from whatever CurrentView holds.
		/// </summary>
		protected void SetCurrentView(IPropertiesView view)
		{
			DisconnectViewEvents();
			CurrentView = view;
			EnableToolBarButtons();
			ConnectViewEvents();
		}

		private void ConnectViewEvents()
		{
			if (CurrentView != null)
			{
				// Connect events we're interested in.
				CurrentView.SelectedObjectChanged += currentView_SelectedObjectChanged;
				CurrentView.AvailableObjectsChanged += currentView_AvailableObjectsChanged;
				CurrentView.PropertiesChanged += currentView_PropertiesChanged;
			}
		}

		private void DisconnectViewEvents()
		{
			if (CurrentView != null)
			{
				// Disconnect events
				CurrentView.SelectedObjectChanged -= currentView_SelectedObjectChanged;
				CurrentView.AvailableObjectsChanged -= currentView_AvailableObjectsChanged;
				CurrentView.PropertiesChanged -= currentView_PropertiesChanged;
			}
		}

		private void currentView_PropertiesChanged(object sender, EventArgs e)
		{
			// Re-reads the displayed objects' values after the view reports a property change.
			PropertyGrid.Refresh();
		}

		private void currentView_AvailableObjectsChanged(object sender, EventArgs e)
		{
			ShowAvailableObjects();
			ShowSelectedObjects();
		}

		private void currentView_SelectedObjectChanged(object sender, SelectedObjectEventArgs e)
		{
			OnSelectedObjectChanged();
		}

		protected void OnActiveViewChanged()
		{
			ShowAvailableObjects();
			ShowSelectedObjects();
		}

		protected void OnSelectedObjectChanged()
		{
			ShowSelectedObjects();
		}

		/// <summary>
		/// Removing the handlers stops the application, document and view from holding delegates
		/// that keep this window reachable after disposal.
		/// </summary>
		protected void DisposeMain(bool disposing)
		{
			if (disposing)
			{
				DisconnectEvents();
				comboBox1.Items.Clear();
			}
		}

		private void DisconnectEvents()
		{
			DisconnectViewEvents();
			DisconnectDocumentEvents();
			DisconnectActiveDocumentEvent();
		}

		protected void DisconnectActiveDocumentEvent()
		{
			if (_theApp != null)
			{
				// Unsubscribes from ApplicationHelper.DocViewApp, the same object the constructor
				// subscribed to; _theApp only tells whether that constructor ran.
				ApplicationHelper.DocViewApp.ActiveDocumentChanged -= theApp_ActiveDocumentChanged;
			}
		}

		private void openToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentView != null)
			{
				try
				{
					CurrentView.OpenSettingsFile();
				}
				catch (Exception ex)
				{
					// A failure from the view is shown in a dialog instead of propagating out of
					// the click handler.
					MainAppNotify.NotifyDialog(NotificationLevel.Major, 10555, Resources.OpenSettingsFileFailed, ex);
				}
			}
		}

		private void saveToolStripButton_Click(object sender, EventArgs e)
		{
			if (CurrentView != null)
			{
				try
				{
					CurrentView.SaveSettingsFile();
				}
				catch (Exception ex)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Major, 10556, Resources.SaveSettingsFileFailed, ex);
				}
			}
		}

		private void resetToDefaultsButton_Click(object sender, EventArgs e)
		{
			if (CurrentView != null)
			{
				try
				{
					CurrentView.ResetToDefaults();
					PropertyGrid.Refresh();
				}
				catch (Exception ex)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Major, 10557, Resources.ResetToDefaultsFailed, ex);
				}
			}
		}

		private void EnableToolBarButtons()
		{
			// If there is no current view, then any current buttons must be disabled.

			var enableButtons = CurrentView != null;

			openToolStripButton.Enabled = enableButtons;
			saveToolStripButton.Enabled = enableButtons;
			resetToDefaultsButton.Enabled = enableButtons;
		}

		/// <summary>
		/// Re-applies button state once the window loads, after the constructor may have already
		/// set a view.
		/// </summary>
		private void PropertiesToolWindow_Load(object sender, EventArgs e)
		{
			EnableToolBarButtons();
		}

		private void resetObjectToDefaults_Click(object sender, EventArgs e)
		{
			if (CurrentView != null)
			{
				try
				{
					CurrentView.ResetCurrentObjectToDefaults();
					PropertyGrid.Refresh();
				}
				catch (Exception ex)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Major, 10558, Resources.ResetObjectToDefaultsFailed, ex);
				}
			}
		}

		/// <summary>
		/// Container components are disposed only on explicit disposal; event cleanup then runs
		/// before the base class disposes.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			DisposeMain(disposing);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout puts the combo in row 0, the toolbar in row 1 and the grid in row 2; DropDownList
		/// lets users pick only listed items.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(PropertiesToolWindow));
			tableLayoutPanel1 = new TableLayoutPanel();
			propertyGrid1 = new PropertyGrid();
			comboBox1 = new ComboBox();
			toolStrip1 = new ToolStripNoDrag();
			openToolStripButton = new ToolStripButton();
			saveToolStripButton = new ToolStripButton();
			resetToDefaultsButton = new ToolStripButton();
			resetObjectToDefaults = new ToolStripButton();
			errorProvider1 = new ErrorProvider(components);
			tableLayoutPanel1.SuspendLayout();
			toolStrip1.SuspendLayout();
			((ISupportInitialize)errorProvider1).BeginInit();
			SuspendLayout();
			//
			// tableLayoutPanel1
			//
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(propertyGrid1, 0, 2);
			tableLayoutPanel1.Controls.Add(comboBox1, 0, 0);
			tableLayoutPanel1.Controls.Add(toolStrip1, 0, 1);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			//
			// propertyGrid1
			//
			resources.ApplyResources(propertyGrid1, "propertyGrid1");
			propertyGrid1.Name = "propertyGrid1";
			propertyGrid1.ToolbarVisible = false;
			//
			// comboBox1
			//
			comboBox1.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			comboBox1.AutoCompleteSource = AutoCompleteSource.ListItems;
			resources.ApplyResources(comboBox1, "comboBox1");
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox1.Name = "comboBox1";
			comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
			//
			// toolStrip1
			//
			toolStrip1.AllowDrop = true;
			toolStrip1.Items.AddRange(new ToolStripItem[] { openToolStripButton, saveToolStripButton, resetToDefaultsButton, resetObjectToDefaults });
			resources.ApplyResources(toolStrip1, "toolStrip1");
			toolStrip1.Name = "toolStrip1";
			toolStrip1.TabStop = true;
			//
			// openToolStripButton
			//
			openToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(openToolStripButton, "openToolStripButton");
			openToolStripButton.Name = "openToolStripButton";
			openToolStripButton.Click += openToolStripButton_Click;
			//
			// saveToolStripButton
			//
			saveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(saveToolStripButton, "saveToolStripButton");
			saveToolStripButton.Name = "saveToolStripButton";
			saveToolStripButton.Click += saveToolStripButton_Click;
			//
			// resetToDefaultsButton
			//
			resetToDefaultsButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(resetToDefaultsButton, "resetToDefaultsButton");
			resetToDefaultsButton.Name = "resetToDefaultsButton";
			resetToDefaultsButton.Click += resetToDefaultsButton_Click;
			//
			// resetObjectToDefaults
			//
			resetObjectToDefaults.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(resetObjectToDefaults, "resetObjectToDefaults");
			resetObjectToDefaults.Name = "resetObjectToDefaults";
			resetObjectToDefaults.Click += resetObjectToDefaults_Click;
			//
			// errorProvider1
			//
			errorProvider1.ContainerControl = this;
			//
			// PropertiesToolWindow
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(tableLayoutPanel1);
			Name = "PropertiesToolWindow";
			Load += PropertiesToolWindow_Load;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			((ISupportInitialize)errorProvider1).EndInit();
			ResumeLayout(false);
		}
	}
}
