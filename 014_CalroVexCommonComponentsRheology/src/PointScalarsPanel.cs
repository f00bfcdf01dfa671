/*
 * A WinForms user control that shows a list of scalar values for one point, driven by an injected
 * IScalarViewProvider and an instrument. On Load it configures the list view with the instrument's
 * limits and the provider's scalars, fills it, and registers an idle callback. Provider and
 * list-view events only raise the DoRegenerateList or DoUpdateText flags. The idle callback moves
 * onto the UI thread and acts on those flags. UpdateList reorders and hides rows to match the
 * provider's visible scalars and rebuilds the context menu, whose checks are written back to the
 * provider when toggled. Instrument and ScalarProvider must both be set before Load, or the panel
 * is never configured or scheduled.
 */
#region Using directives

using System;using System.Windows.Forms;using System.Collections.Generic;using System.Drawing;using System.Collections.ObjectModel;using System.Reflection;using CalroVex.Utils;using static CalroVex.Utils.MainApp;using CalroVex.CommonComponents.General;using CalroVex.CommonComponents.ApplicationSupport;using CalroVex.CommonComponents.Variables;using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;using CalroVex.CommonComponents.FormHelper.ScalarView;

#endregion // Using directives

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
	/// <summary>
	/// This panel displays various scalars
	/// </summary>
	public class PointScalarsPanel : UserControl
	{
		#region Events

		#endregion // Events

		#region Initialization

		/// <summary>
		/// Constructor
		/// </summary>
		public PointScalarsPanel()
		{
			InitializeComponent();
			// The context menu strip is assigned inside InitializeComponent, so this subscription
			// must follow it; closing the menu clears the list selection.
			scalarListView.ContextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(ScalarContextMenuStripClosed);
		}

		#endregion // Initialization

		#region Attributes

        #region Injected

		/// <summary>
		/// The ScalarViewProvider for this panel
		/// </summary>
		public IScalarViewProvider ScalarProvider
		{
            // The setter unhooks events from the previous provider, stores the new one, then hooks
            // the new one. Assigning the same provider again therefore does not leave duplicate
            // subscriptions. A null value only unhooks.
            set
            {
                // Unhook from the old provider
                ILastPointScalarViewProvider oldLastPointProvider = _scalarProvider as ILastPointScalarViewProvider;
                if (oldLastPointProvider != null)
                {
                    // Removing with a freshly created delegate works because delegates are matched
                    // by target and method, not by instance.
                    oldLastPointProvider.CurrentZoneChanged -= new EventHandler(LastPointProviderCurrentZoneChanged);
                    oldLastPointProvider.DisplayedVariablesChanged -= new EventHandler(LastPointProviderDisplayedVariablesChanged);

                    // The text event is only handled when the provider also implements the
                    // last-point interface; a text provider alone is never subscribed.
                    ILastPointTextProvider textProvider = _scalarProvider as ILastPointTextProvider;
                    if (textProvider != null)
                    {
                        textProvider.LastPointTextChanged -= new EventHandler(TextProviderLastPointTextChanged);
                    }
                }

                // Stored between unhook and hook, so the casts below see the new value.
                this._scalarProvider = value;

                // Hook up to new providers
                ILastPointScalarViewProvider newLastPointProvider = _scalarProvider as ILastPointScalarViewProvider;
                if (newLastPointProvider != null)
                {
                    newLastPointProvider.CurrentZoneChanged += new EventHandler(LastPointProviderCurrentZoneChanged);
                    newLastPointProvider.DisplayedVariablesChanged += new EventHandler(LastPointProviderDisplayedVariablesChanged);

                    ILastPointTextProvider textProvider = _scalarProvider as ILastPointTextProvider;
                    if (textProvider != null)
                    {
                        textProvider.LastPointTextChanged += new EventHandler(TextProviderLastPointTextChanged);
                    }
                }
            }
			get
			{
                return this._scalarProvider;
			}
		}
        /// <summary>
        /// Backing field for ScalarProvider; DisposeMain also reads it to unhook the same events.
        /// </summary>
        private IScalarViewProvider _scalarProvider;

        /// <summary>
		/// The Instrument for this panel
		/// </summary>
        public IInstrumentDataSupport Instrument
        {
            // Read only in PointScalarsPanelLoad, where its Limits pool becomes the list view's
            // single limits source; a null value skips the whole load setup.
            set;
            get;
        }

        #endregion // Injected

        /// <summary>
        /// Gets or sets the visible variables.
        /// </summary>
        /// <value>The visible variables.</value>
        private ReadOnlyCollection<Guid> VisibleVariables
        {
            // The collection UpdateList last received from the provider. Null means the provider
            // named no visible scalars, and ThreadSafeUpdate then keeps DoRegenerateList raised.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [first update].
        /// </summary>
        /// <value><c>true</c> if [first update]; otherwise, <c>false</c>.</value>
        private bool FirstUpdate
        {
            // Raised on Load and cleared after the first UpdateList, so column widths are
            // force-fitted only once.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the last visible count.
        /// </summary>
        /// <value>The last visible count.</value>
        private int LastVisibleCount
        {
            // Number of rows UpdateList placed at the top of the list on its last run.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the last scalar count.
        /// </summary>
        /// <value>The last scalar count.</value>
        private int LastScalarCount
        {
            // Row count of the list view's data after the last UpdateList.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [do regenerate list].
        /// </summary>
        /// <value><c>true</c> if [do regenerate list]; otherwise, <c>false</c>.</value>
        private bool DoRegenerateList
        {
            // Set by the provider and list-view event handlers; consumed on the next idle tick by
            // ThreadSafeUpdate, which keeps event handling off the list itself.
            set;
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [do update text].
        /// </summary>
        /// <value><c>true</c> if [do update text]; otherwise, <c>false</c>.</value>
        private bool DoUpdateText
        {
            // Set when the provider's last-point text changes; ThreadSafeUpdate clears it after
            // applying the text and layout.
            set;
            get;
        }

        #endregion // Attributes

        #region Methods

        #region Custom

        /// <summary>
        /// Attaches the Toolstrip to the top panel
        /// </summary>
        public void AttachToolStrip(ToolStrip toolStrip)
        {
            // A null strip is ignored.
            if (toolStrip != null)
            {
                // UpdateEnableButtons only inspects the first control in this panel, so the first
                // strip attached is the one whose buttons get their enabled state refreshed.
                toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
                // Activate the command handling on button click events
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    ToolStripButton btn = item as ToolStripButton;
                    if (btn != null)
                    {
                        // Only ToolStripButton items present now are wired; button_Click routes
                        // the button's Tag text as a command.
                        btn.Click += new EventHandler(button_Click);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the contents.
        /// </summary>
        public void UpdateContents()
        {
            // Runs the list update directly on the calling thread, unlike provider events, which
            // wait for the idle tick.
            UpdateList();
        }

        #endregion // Custom

        void PointScalarsPanelLoad(object sender, EventArgs e)
        {
            // Without both values the list stays unconfigured and OnIdleUpdate is never
            // registered, so later flags are never acted on.
            if ((Instrument != null) && (ScalarProvider != null))
            {
                // The list view takes a list of limit pools; here it holds just the instrument's
                // one.
                List<ILimitsPool> limitsPools = new List<ILimitsPool>
                                                    {
                                                        this.Instrument.Limits
                                                    };

                scalarListView.Limits = limitsPools;

                scalarListView.Preferences = ApplicationHelper.VariablePreferences;
                scalarListView.InitializeControl(true, true, false, true, StringAlignment.Center);
                scalarListView.RefillWhenVisibilityChanges = true;
                scalarListView.Scalars = ScalarProvider.Scalars;
                scalarListView.StretchLast = true;
                scalarListView.AlternateDataColor = true;

                scalarListView.SizeToFitAllColumns();

                scalarListView.DisableMouseSelection = true;

                // Raised before the first fill so UpdateList force-fits the columns once real rows
                // exist.
                FirstUpdate = true;
                // After this first fill, OnIdleUpdate is registered with the application's idle
                // scheduler using a one-second TimeSpan; DisposeMain removes it.
                UpdateList();
                //// Subscribe to app idle
                Utils.MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), this.OnIdleUpdate);
            }
        }

        private void UpdateList()
        {
            // UpdateList reads ScalarProvider at once and throughout, so it needs a provider.
            CheckParameter.ForAsFailure(ScalarProvider, null);

            scalarListView.LockPaintingToImage = true; // This may result in processing being offloaded onto a background thread, we need to be careful in here

            try
            {
                // All rows are first made visible so that rows hidden on the previous run can be
                // moved again.
                scalarListView.MakeAllRowsVisible();
                // Alternate row colouring is off while rows are reordered and turned back on below
                // once the order is final.
                scalarListView.AlternateDataColor = false;

                ReadOnlyCollection<Guid> visibleScalars = ScalarProvider.VisibleScalars;

                if (visibleScalars != null)
                {
                    IEnumerator<Guid> enumerator = visibleScalars.GetEnumerator();

                    int rowPosition = 0;

                    while (enumerator.MoveNext())
                    {
                        // Each visible scalar's Guid text is matched in column 3 and moved to the
                        // next position; the position only advances on a match. Example: visible
                        // {A, X, B} with X absent from the list puts A at 0 and B at 1, and rows
                        // from 2 on are hidden.
                        if (scalarListView.MoveRowItemToPosition(rowPosition, 3, enumerator.Current.ToString()))
                        {
                            rowPosition++;
                        }
                    }

                    // Every row after the moved ones is hidden, so only the provider's visible
                    // scalars show, in the provider's order.
                    scalarListView.MakeAllRowsAfterNotVisible(rowPosition);

                    LastVisibleCount = rowPosition;

                    LastScalarCount = scalarListView.LightData.Count;

                    // The menu is rebuilt on every update, then its checks are set from the
                    // provider's visible scalars.
                    CreateContextMenu();

                    UpdateRealTimeContextMenu(visibleScalars);
                }
                else
                {
                    // With no visible-scalar list from the provider, no rows are reordered or
                    // hidden and every menu entry is shown checked.
                    CreateContextMenu();

                    UpdateRealTimeContextMenuAllVisible();
                }

                // Stored even when null; ThreadSafeUpdate uses that to decide whether to keep
                // regenerating.
                VisibleVariables = visibleScalars;

                scalarListView.AlternateDataColor = true;
                if (FirstUpdate)
                {
                    scalarListView.ForceSizeToFitAllColumns();
                    FirstUpdate = false;
                }
            }
            finally
            {
                // Runs even if the update throws, so the list is never left locked to an image;
                // Refresh then repaints the new order.
                scalarListView.LockPaintingToImage = false;
                scalarListView.Refresh();
            }
        }

        /// <summary>
        /// Cleans up resources on closing
        /// </summary>
        /// <param name="disposing"></param>
        private void DisposeMain(bool disposing)
        {
            // Undoes, when disposing, each subscription made in the constructor, the
            // ScalarProvider setter and the Load handler.
            if (disposing)
            {
                // Remove the idle processing clients
                Utils.MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleUpdate);

                if ((scalarListView != null) && (scalarListView.ContextMenuStrip != null))
                {
                    scalarListView.ContextMenuStrip.Closed -= new ToolStripDropDownClosedEventHandler(ScalarContextMenuStripClosed);
                }

                // Uses the same casts as the setter, so exactly the handlers that were attached
                // are detached.
                ILastPointScalarViewProvider lastPointProvider = _scalarProvider as ILastPointScalarViewProvider;
                if (lastPointProvider != null)
                {
                    lastPointProvider.CurrentZoneChanged -= new EventHandler(LastPointProviderCurrentZoneChanged);
                    lastPointProvider.DisplayedVariablesChanged -= new EventHandler(LastPointProviderDisplayedVariablesChanged);

                    ILastPointTextProvider textProvider = _scalarProvider as ILastPointTextProvider;
                    if (textProvider != null)
                    {
                        textProvider.LastPointTextChanged -= new EventHandler(TextProviderLastPointTextChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Called when we have idle time
        /// </summary>
        private void OnIdleUpdate(object sender, EventArgs e)
        {
            // Do an update of the list
            ThreadSafeUpdate();
        }

        /// <summary>
        /// Cross thread threadsafe update
        /// </summary>
        private void ThreadSafeUpdate()
        {
            // When called off the UI thread, the method sends itself through InvokeForUI and
            // returns; the re-entered call takes the branch below on the UI thread.
            if (Utils.MainApp.App.InvokeRequiredForUI)
            {	// make ourselves threadsafe to our main form and then call ourself
                ThreadSafeUpdateCallback cbk = new ThreadSafeUpdateCallback(ThreadSafeUpdate);

                Utils.MainApp.App.InvokeForUI(cbk, new object[] { });

                return;
            }

            // Toolbar button states are refreshed on every idle tick, whether or not any flag is
            // raised.
            UpdateEnableButtons();

            if (DoRegenerateList)
            {
                UpdateList();

                // Only reset the flag once the list has actually been updated
                if (VisibleVariables != null)
                {
                    // While the provider still reports null visible scalars, the flag stays
                    // raised, so the list is rebuilt on each idle tick until a collection arrives.
                    DoRegenerateList = false;
                }
            }

            if (DoUpdateText)
            {
                // If the provider is not a text provider, the flag is still cleared below and
                // nothing changes.
                ILastPointTextProvider textProvider = _scalarProvider as ILastPointTextProvider;

                if (textProvider != null)
                {
                    bool doShow = textProvider.DoShowLastPointText;
                    string thetext = textProvider.LastPointText;

                    this.SuspendLayout();
                    splitContainer1.SuspendLayout();

                    // A null text leaves the previous label text in place, though visibility is
                    // still switched.
                    if (thetext != null)
                    {
                        pointTextLabel.Text = thetext;
                    }

                    // When doShow is true, the label is shown and the list hidden. Panel1 holds
                    // the list and is collapsed, while Panel2 holds the label and is expanded.
                    // When doShow is false, the reverse applies.
                    pointTextLabel.Visible = doShow;
                    scalarListView.Visible = !(doShow);

                    splitContainer1.Panel1Collapsed = doShow;
                    splitContainer1.Panel2Collapsed = !(doShow);

                    splitContainer1.ResumeLayout();
                    this.ResumeLayout();

                    // Layout is suspended around the visibility changes and forced once
                    // afterwards, so the panels are laid out a single time.
                    this.PerformLayout();
                }

                DoUpdateText = false;
            }
        }

        /// <summary>
        /// Updates the enable buttons.
        /// </summary>
        private void UpdateEnableButtons()
        {
            // Only the first control of the top panel is checked; AttachToolStrip put the strip
            // there.
            if (toolStripContainer.TopToolStripPanel.Controls.Count > 0)
            {
                ToolStrip theStrip = toolStripContainer.TopToolStripPanel.Controls[0] as ToolStrip;
                if (theStrip != null)
                {
                    ApplicationHelper.CommandRouter.CheckAllVisibleButtons(theStrip.Items);
                }
            }
        }

        /// <summary>
        /// Handles Button Click events by notifying the commandrouter to handle any associated commands.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // The sender must be a ToolStripButton; its Tag text is wrapped as a menu item so the
            // command consumer handles it like a menu command.
            ToolStripButton button = (sender as ToolStripButton);
            CheckParameter.ForAsFailure(button, null);
            if (button != null)
            {
                ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(button.Tag.ToString()));
            }
        }

        /// <summary>
        /// The context menu strip has closed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ToolStripDropDownClosedEventArgs"/> instance containing the event data.</param>
        private void ScalarContextMenuStripClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Clearing on close stops a row from staying selected after the menu was opened over
            // it.
            scalarListView.ClearSelection();
        }

        /// <summary>
        /// Creates the context menu.
        /// </summary>
        private void CreateContextMenu()
        {
            // Built from scratch on each UpdateList, so checks applied earlier are lost and must
            // be set again by the caller.
            contextMenuStrip.Items.Clear();

            // If the provider does not allow selection changes, the menu stays empty and the user
            // cannot toggle scalars.
            if (ScalarProvider.CanChangeSelection)
            {
                List<Guid> availableScalars = new List<Guid>();  // A collection of scalars that we aren't ordered to put in any particular group

                ReadOnlyCollection<Guid> scalarCollection = ScalarProvider.AvailableScalars;

                // Without an explicit available list, the provider's currently visible scalars are
                // offered instead, limited to those whose variable is registered with the
                // variables manager.
                if (scalarCollection == null)
                {
                    List<ScalarDefinition> scalarDefinitions = new List<ScalarDefinition>();

                    foreach (ScalarLocation scalarLocation in ScalarProvider.Scalars.VisibleScalars)
                    {
                        Scalar eachScalar = ScalarProvider.Scalars.GetScalar(scalarLocation);

                        ScalarDefinition eachScalarDefinition = ScalarManager2.Instance.GetScalarDefinition(eachScalar.Id);

                        if (VariablesManager.Instance.FindVariable(eachScalarDefinition.VariableId) != null)
                        {
                            scalarDefinitions.Add(eachScalarDefinition);
                            availableScalars.Add(eachScalarDefinition.Id);
                        }
                    }
                }
                else
                {
                    availableScalars.AddRange(scalarCollection);
                }

                // Alternative groups come first, each followed by a separator when exclusive.
                // Their ids are removed from the available list so no scalar gets two menu
                // entries.
                ReadOnlyCollection<AlternativeScalarsDefinition> alternativeScalars = ScalarProvider.AlternativeScalars;
                if (alternativeScalars != null)
                {
                    foreach (AlternativeScalarsDefinition alternativeScalarDefinition in alternativeScalars)
                    {
                        foreach (Guid alternativeId in alternativeScalarDefinition.AlternativeScalars)
                        {
                            AddMenuItem(alternativeId, contextMenuStrip);

                            if (availableScalars.Contains(alternativeId))
                            {
                                availableScalars.Remove(alternativeId);
                            }
                        }

                        if (alternativeScalarDefinition.Exclusive)
                        {
                            AddSeparator(contextMenuStrip);
                        }
                    }
                }

                // Any remaining scalars that are in no group follow the grouped ones.
                if (availableScalars.Count > 0)
                {
                    foreach (Guid scalarId in availableScalars)
                    {
                        AddMenuItem(scalarId, contextMenuStrip);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the menu item.
        /// </summary>
        /// <param name="scalarId">The scalar id.</param>
        /// <param name="contextMenu">The context menu.</param>
        private void AddMenuItem(Guid scalarId, ContextMenuStrip contextMenu)
        {
            // Ids unknown to the scalar manager, or whose variable is not registered, get no menu
            // entry.
            if (ScalarManager2.Instance.Contains(scalarId))
            {
                ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);

                IVariableDisplay variableDisplay = VariablesManager.Instance.FindVariable(scalarDef.VariableId);

                if (variableDisplay != null)
                {
                    // The Guid Tag marks scalar entries; the other menu methods skip items whose
                    // Tag is null or a string, such as separators.
                    ToolStripMenuItem item = new ToolStripMenuItem(variableDisplay.GetCurrentName(null, null, null))
                                                                {
                                                                    Tag = scalarId
                                                                };

                    item.Click += RealTimeMenuItemClick;

                    contextMenu.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Add real time menu item event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RealTimeMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            // Only entries whose Tag is a scalar Guid react to clicks.
            if ((menuItem != null) && (menuItem.Tag != null) && !(menuItem.Tag is string))
            {
            	CheckParameter.ForNull(ScalarProvider, null);

                Guid scalar = (Guid)menuItem.Tag;

                // Set when the clicked id is found in any group. The break leaves only the inner
                // loop, so if an id sits in several groups the last one found is used.
                bool foundExclusive = false;

                AlternativeScalarsDefinition alternativeDefinition = AlternativeScalarsDefinition.Empty;

                ReadOnlyCollection<AlternativeScalarsDefinition> alternativeScalars = ScalarProvider.AlternativeScalars;
                if (alternativeScalars != null)
                {
                    foreach (AlternativeScalarsDefinition alternativeScalarDefinition in alternativeScalars)
                    {
                        foreach (Guid scalarId in alternativeScalarDefinition.AlternativeScalars)
                        {
                            if (scalarId == scalar)
                            {
                                foundExclusive = true;

                                alternativeDefinition = alternativeScalarDefinition;

                                break;
                            }
                        }
                    }
                }

                // Exclusive groups act like radio buttons. Clicking an unchecked entry clears its
                // group and checks it, while clicking a checked one does nothing. Example: group
                // {A, B} with A checked; clicking B leaves only B checked. Other entries simply
                // toggle.
                if (foundExclusive && alternativeDefinition.Exclusive)
                {
                    if (!(menuItem.Checked))
                    {
                        ClearMenuItemChecks(alternativeDefinition);
                        menuItem.Checked = true;
                    }
                }
                else
                {
                    menuItem.Checked = !(menuItem.Checked);
                }

                // Checks are collected into the provider first, because UpdateList then rebuilds
                // the menu and sets its checks from the provider's new visible scalars.
                UpdateVisibleScalars();

                UpdateList();
            }
        }

        /// <summary>
        /// Updates the visible scalars.
        /// </summary>
        private void UpdateVisibleScalars()
        {
            // The resulting order follows menu order, groups first and ungrouped scalars after,
            // and UpdateList uses that order for the rows.
            List<Guid> visibleScalars = new List<Guid>();

            foreach (object item in contextMenuStrip.Items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                if ((menuItem != null) && (menuItem.Tag != null) && !(menuItem.Tag is string))
                {
                    Guid scalarId = (Guid)menuItem.Tag;

                    if (menuItem.Checked)
                    {
                        visibleScalars.Add(scalarId);
                    }
                }
            }

            // Writing this back makes the provider the source of the visible set that UpdateList
            // reads.
            ScalarProvider.VisibleScalars = new ReadOnlyCollection<Guid>(visibleScalars);
        }

        /// <summary>
        /// Clears the menu item checks.
        /// </summary>
        /// <param name="alternativeDefinition">The alternative definition.</param>
        private void ClearMenuItemChecks(AlternativeScalarsDefinition alternativeDefinition)
        {
            // Unchecks every menu entry whose id is in the given group, leaving entries outside
            // the group as they are.
            foreach (object item in contextMenuStrip.Items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                if ((menuItem != null) && (menuItem.Tag != null) && !(menuItem.Tag is string))
                {
                    Guid scalarId = (Guid)menuItem.Tag;

                    foreach (Guid alternativeId in alternativeDefinition.AlternativeScalars)
                    {
                        if (alternativeId == scalarId)
                        {
                            menuItem.Checked = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a separator.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        private static void AddSeparator(ContextMenuStrip contextMenu)
        {
            // Used only after an exclusive group, to set it apart from the entries that follow.
            contextMenu.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Updates the real time context menu.
        /// </summary>
        /// <param name="visibleScalars">The visible scalars.</param>
        private void UpdateRealTimeContextMenu(ReadOnlyCollection<Guid> visibleScalars)
        {
            // An entry is checked exactly when its id is in the provider's visible collection.
            foreach (object item in contextMenuStrip.Items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                if (menuItem != null && (menuItem.Tag != null) && !(menuItem.Tag is string))
                {
                    Guid scalarId = (Guid)menuItem.Tag;

                    menuItem.Checked = visibleScalars.Contains(scalarId);
                }
            }
        }

        /// <summary>
        /// Updates the real time context menu all visible.
        /// </summary>
        private void UpdateRealTimeContextMenuAllVisible()
        {
            // Used when the provider gives no visible list, which UpdateList treats as all scalars
            // shown.
            foreach (object item in contextMenuStrip.Items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                if ((menuItem != null) && (menuItem.Tag != null) && !(menuItem.Tag is string))
                {
                    menuItem.Checked = true;
                }
            }
        }

        /// <summary>
        /// Handles the displayed variables changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LastPointProviderDisplayedVariablesChanged(object sender, EventArgs e)
        {
            // Just notify the idle processor to update the panel
            DoRegenerateList = true;
        }

        /// <summary>
        /// Handles the current zone changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void LastPointProviderCurrentZoneChanged(object sender, EventArgs e)
        {
            // Just notify the idle processor to update the panel
            DoRegenerateList = true;
        }

        /// <summary>
        /// Handles the ScalarVisibilityChanged event of the scalarListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ScalarListViewScalarVisibilityChanged(object sender, EventArgs e)
        {
            // Just notify the idle processor to update the panel
            DoRegenerateList = true;
        }

        /// <summary>
        /// Handles the LastPointTextChanged event of the text provider.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TextProviderLastPointTextChanged(object sender, EventArgs e)
        {
            // Just notify the idle processor to update the panel
            DoUpdateText = true;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed first, then this panel's own event and idle
            // subscriptions, then the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #endregion // Methods

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointScalarsPanel));
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.toolStripContainer = new ToolStripContainer();
            this.splitContainer1 = new SplitContainer();
            this.scalarListView = new ScalarListView();
            this.pointTextLabel = new Label();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.scalarListView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pointTextLabel);
            this.splitContainer1.Panel2Collapsed = true;
            // 
            // scalarListView
            // 
            this.scalarListView.AllowEditingValueColumn = true;
            this.scalarListView.AllowUserScalars = false;
            this.scalarListView.AlternateDataColor = false;
            this.scalarListView.CellSelected = new Point(-1, -1);
            this.scalarListView.ColumnSorted = 0;
            this.scalarListView.ColumnsRearrangable = false;
            this.scalarListView.ColumnsSizable = false;
            this.scalarListView.ColumnsSortable = false;
            this.scalarListView.ColumnWidths = null;
            this.scalarListView.ContextMenuStrip = this.contextMenuStrip;
            this.scalarListView.CustomDrawFilter = null;
            this.scalarListView.DisableMouseSelection = false;
            this.scalarListView.DisableSort = false;
            this.scalarListView.DisplayCategories = false;
            this.scalarListView.DisplayVariableGuidAndName = false;
            resources.ApplyResources(this.scalarListView, "scalarListView");
            this.scalarListView.FrozenView = null;
            this.scalarListView.HexOverride = false;
            this.scalarListView.HideSelection = false;
            this.scalarListView.HotTracking = false;
            this.scalarListView.LightData = ((System.Collections.ArrayList)(resources.GetObject("scalarListView.LightData")));
            this.scalarListView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("scalarListView.LightHeaders")));
            this.scalarListView.Limits = null;
            this.scalarListView.LockPaintingToImage = false;
            this.scalarListView.MasterTitle = false;
            this.scalarListView.Name = "scalarListView";
            this.scalarListView.Preferences = null;
            this.scalarListView.RefillWhenVisibilityChanges = false;
            this.scalarListView.ShowIcons = true;
            this.scalarListView.StretchLast = true;
            this.scalarListView.Tag = "PointScalars";
            this.scalarListView.Title = "";
            this.scalarListView.UseTreeExpanders = false;
            this.scalarListView.VariablesHandler = null;
            this.scalarListView.ScalarVisibilityChanged += new EventHandler(this.ScalarListViewScalarVisibilityChanged);
            // 
            // pointTextLabel
            // 
            resources.ApplyResources(this.pointTextLabel, "pointTextLabel");
            this.pointTextLabel.BackColor = SystemColors.Window;
            this.pointTextLabel.Name = "pointTextLabel";
            // 
            // PointScalarsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Name = "PointScalarsPanel";
            this.Load += new EventHandler(this.PointScalarsPanelLoad);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion // Component Designer generated code

        /// <summary>
        /// Owns the context menu strip created in InitializeComponent, so disposing it disposes the
        /// menu.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Placed in Panel1 of the split container and shown when no last-point text is displayed.
        /// </summary>
        private ScalarListView scalarListView;
        private ToolStripContainer toolStripContainer;
        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Placed in Panel2, which starts collapsed until a text provider asks for the text to be
        /// shown.
        /// </summary>
        private Label pointTextLabel;
        /// <summary>
        /// Switches between the list and the text label by collapsing one panel or the other.
        /// </summary>
        private SplitContainer splitContainer1;

        /// <summary>
        /// Threadsafe callback delegate
        /// </summary>
        private delegate void ThreadSafeUpdateCallback();
    }
}
