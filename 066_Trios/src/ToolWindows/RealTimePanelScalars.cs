using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.ToolWindows
{
    /// <summary>
    /// Binds the scalar list view to the provider's real-time scalars and keeps the context menu in
    /// step with it. Scalar change events only set flags; the work is done when UpdateIfRequired is
    /// polled.
    /// </summary>
    internal class RealTimePanelScalars : IRealTimeScalars, IDisposable
    {
        /// <summary>
        /// Checks if the runmode scalars changed or if an update is forced
        /// </summary>
        private bool _scalarVisibilityChanged = false;
        /// <summary>
        /// Set by ForceDataUpdate or ScalarsChanged, and consumed and reset together in
        /// UpdateIfRequired.
        /// </summary>
        private bool _forceUpdateList = false;

        /// <summary>
        /// Gets the IRealTimeProvider instance
        /// </summary>
        private IRealTimeProvider Instrument { get; set; }

        /// <summary>
        /// Gets the ScalarListView
        /// </summary>
        private ScalarListView ScalarList { get; set; }

        /// <summary>
        /// Gets the ContextMenuHelper
        /// </summary>
        private RealTimeScalarContextMenuHelper ContextMenuHelper { get; set; }

        /// <summary>
        /// Gets whether the instrument is online
        /// </summary>
        private bool IsOnline => Instrument is IInstrument && ((IInstrument) Instrument).IsOnline;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">IRealTimeProvider</param>
        /// <param name="scalarListRealTime1">ScalarListView</param>
        /// <param name="contextMenuStripRealTime1">ContextMenuStrip</param>
        public RealTimePanelScalars(IRealTimeProvider instrument, ScalarListView scalarListRealTime1, ContextMenuStrip contextMenuStripRealTime1)
        {
            Instrument = instrument;
            ScalarList = scalarListRealTime1;
            ContextMenuHelper = new RealTimeScalarContextMenuHelper(instrument, contextMenuStripRealTime1);
            ContextMenuHelper.ScalarVisibilityChanged += ContextMenuHelper_ScalarVisibilityChanged;

            // Construct the list of limits components for the limit sources option on the context menu.
            var limits = new List<ILimitsPool>();
            // Limits stays empty unless the instrument implements IInstrumentDataSupport.
            if (instrument is IInstrumentDataSupport)
                limits.Add((instrument as IInstrumentDataSupport).Limits);
            ScalarList.Limits = limits;

            // Create the quantity preferences for the variables manager
            ScalarList.Preferences = (CalroVex.Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            // Initialize the scalar list
            InitializeRealTimeScalarList();

            // Update the list
            UpdateList();            
        }

        /// <summary>
        /// Forces all the scalars to be recreated
        /// </summary>
        public void ForceDataUpdate()
        {
            // Clear the context menu
            ContextMenuHelper.ClearMenu();
            // Clearing the menu makes CreateRealTimeContextMenu rebuild it on the next
            // UpdateIfRequired.
            _forceUpdateList = true;
        }

        /// <summary>
        /// Forces the scalars to be recreated
        /// </summary>
        /// <param name="visibleOnly">True if only the visible scalars are recreated, false if all scalars recreated</param>
        public void ForceDataUpdate(bool visibleOnly)
        {
            // This only applies to RunMode, there is nothing to do here for realtime
        }

        /// <summary>
        /// Updates the real time Scalar list
        /// </summary>
        public void UpdateIfRequired()
        {
            // Has the runmode ScalarsChanged events reported that a scalar visibility changed, or if the user
            // requested a list recreation via select signals
            if (_scalarVisibilityChanged || _forceUpdateList)
            {
                // Recreate the context menu if necessary
                ContextMenuHelper.CreateRealTimeContextMenu();

                // Update the list
                UpdateList();

                // Reset the flags
                _scalarVisibilityChanged = false;
                _forceUpdateList = false;
            }
        }

        /// <summary>
        /// Initializes the scalar list box to use the real time scalar dictionary
        /// </summary>
        private void InitializeRealTimeScalarList()
        {
            // Initialize the context menu and control for real time
            if (Instrument is IInstrument && ((IInstrument)Instrument).IsOnline)
            {
                // Set the variables handler to be used
                ScalarList.VariablesHandler = AppVariablesHelper.VariablesHandler;

                // Set the control to use a parent scalar dictionary
                ScalarList.Scalars = (IScalarsViewable)Instrument.RealTimeScalars.Scalars;

                // Subscribe to changes so we only update the control and context menu when necessary
                if (Instrument.RealTimeScalars != null && Instrument.RealTimeScalars.Scalars != null)
                {
                    // The list is bound and the subscription made only if the instrument is online
                    // at construction. Otherwise no change events arrive.
                    Instrument.RealTimeScalars.Scalars.Events.OnChanged += ScalarsChanged;
                }

                // Initialize the control
                ScalarList.InitializeControl();

                // Make the LightListView fill the space
                ScalarList.ColumnWidths = new[] { 110, 65, 1 };
                // The last column is given width 1 and StretchLast widens it to fill whatever
                // remains after the fixed 110 and 65.
                ScalarList.StretchLast = true;
            }
        }

        /// <summary>
        /// Called when scalars in the runmode table change (i.e. data is updated)
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">EventArgs</param>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Only changes raised by a ScalarBucket are considered.
            var scalarBucket = sender as ScalarBucket;
            if (scalarBucket != null)
            {
                using (Transaction.On(scalarBucket))
                {
                    // Enumerate the changes to the ScalarBucket
                    for (int i = 0; i < e.Count; i++)
                    {
                        // Check if the visibility changed
                        var visibility = e[i] as ScalarVisibilityChangedInBucketEventArgs;
                        if (visibility != null)
                        {
                            // Cache the bool so it can be used in the higher level dialog
                            _scalarVisibilityChanged = true;
                            // One visibility change is enough to flag a rebuild, so the rest of
                            // the batch is not scanned.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the list by setting the scalars visible
        /// </summary>
        private void UpdateList()
        {
            // Make all the rows visible
            ScalarList.MakeAllRowsVisible();

            // Disable this to stop alternate coloring causing flicker of first row
            ScalarList.AlternateDataColor = false;

            // Move the ones we want visible up to the top
            var visibleScalars = Instrument.RealTimeScalars.VisibleScalars;
            // A null list means every scalar is shown: all rows stay visible and every menu item
            // is checked. The menu is not built in that branch.
            if (visibleScalars != null)
            {
                var scalarGuids = visibleScalars.GetEnumerator();
                // i counts only rows actually moved, so an ID with no row does not use a position.
                // For visible {A,X,B} where X has no row, A goes to 0, B to 1, and rows from 2 on
                // are hidden.
                int i = 0;
                while (scalarGuids.MoveNext())
                {
                    // Move the guid for this scalar to the next visible ID
                    if (ScalarList.MoveRowItemToPosition(i, (int) ScalarListView.Column.ScalarID, scalarGuids.Current.ToString()))
                        i++;
                }
                
                // Make the ones we don't want visible disappear
                ScalarList.MakeAllRowsAfterNotVisible(i);
                
                // The menu must exist before the checks are applied, because
                // UpdateRealTimeContextMenu only touches existing items.
                ContextMenuHelper.CreateRealTimeContextMenu();
                ContextMenuHelper.UpdateRealTimeContextMenu(visibleScalars);
            }
            else
                ContextMenuHelper.UpdateRealTimeContextMenuAllVisible();

            // Re-enable the alternate colors
            ScalarList.AlternateDataColor = true;
        }

        /// <summary>
        /// Called when the context menu visibility changes
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Args</param>
        private void ContextMenuHelper_ScalarVisibilityChanged(object sender, EventArgs e)
        {
            // The menu click has already stored the new VisibleScalars, so this reorders the rows
            // to match.
            UpdateList();
        }

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            // Unsubscribe from online scalar changes
            if (Instrument != null)
            {
                // Online state may have changed since construction, so only the instrument type is checked here.
                if (Instrument is IInstrument)
                {
                    if (Instrument.RealTimeScalars != null && Instrument.RealTimeScalars.Scalars != null)
                    {
                        Instrument.RealTimeScalars.Scalars.Events.OnChanged -= ScalarsChanged;
                    }
                }
            }
            // Unsubscribe from context menu helper visibility changes
            if (ContextMenuHelper != null)
            {
                ContextMenuHelper.ScalarVisibilityChanged -= ContextMenuHelper_ScalarVisibilityChanged;
            }
        }
    }
}
