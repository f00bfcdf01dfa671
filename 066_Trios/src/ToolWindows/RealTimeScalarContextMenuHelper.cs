using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.ToolWindows
{
    /// <summary>
    /// Builds and maintains the right-click menu of real-time scalars. Each selectable item carries
    /// its scalar Guid in Tag, and the item's check state is the source for the provider's
    /// VisibleScalars.
    /// </summary>
    internal class RealTimeScalarContextMenuHelper
    {
        /// <summary>
        /// Gets or sets the IRealTimeProvider
        /// </summary>
        private IRealTimeProvider Instrument { get; set; }

        /// <summary>
        /// The ContextMenuStrip
        /// </summary>
        private readonly ContextMenuStrip _contextMenuStrip;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">IRealTimeProvider</param>
        /// <param name="contextMenuStripRealTime">ContextMenuStrip</param>
        public RealTimeScalarContextMenuHelper(IRealTimeProvider instrument, ContextMenuStrip contextMenuStripRealTime)
        {
            CheckParameter.ForNull(instrument, "The instrument must not be null");
            CheckParameter.ForNull(contextMenuStripRealTime, "The context menu must not be null");

            Instrument = instrument;
            _contextMenuStrip = contextMenuStripRealTime;
        }

        /// <summary>
        /// Event called when scalar visibility changes
        /// </summary>
        public event EventHandler ScalarVisibilityChanged;

        /// <summary>
        /// Raises the ScalarVisibilityChanged event
        /// </summary>
        private void OnScalarVisibilityChanged()
        {
            ScalarVisibilityChanged?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Creates and populates the context menu
        /// </summary>
        public void CreateRealTimeContextMenu()
        {
            // The menu is built only while it is empty, so repeated calls keep the existing items
            // and their checks. ClearMenu empties it, which makes the next call rebuild it from
            // the provider.
            if (_contextMenuStrip.Items.Count == 0)
            {
                _contextMenuStrip.Items.Clear();

                // Anything to build?
                if (Instrument.RealTimeScalars.CanChangeSelection)
                {
                    // Cached list of contextmenu items to add
                    var scalarIdList = new List<Guid>();

                    // Add each visible scalar
                    if (Instrument.RealTimeScalars.AvailableScalars == null)
                    {
                        // Get all possible real time variables for profiles and add them to the menu
                        var alternativeScalarDefinitions = new List<ScalarDefinition>();

                        // Build the list of all possible visible scalars
                        var visibleScalars = Instrument.RealTimeScalars.Scalars.VisibleScalars;
                        // With no AvailableScalars list, the candidates are the currently visible
                        // scalars, keeping only those whose definition maps to a known variable.
                        foreach (var visibleScalar in visibleScalars)
                        {
                            var scalar = Instrument.RealTimeScalars.Scalars.GetScalar(visibleScalar);
                            var scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalar.Id);
                            var variable = VariablesManager.Instance.FindVariable(scalarDefinition.VariableId);
                            if (variable != null)
                            {
                                alternativeScalarDefinitions.Add(scalarDefinition);
                                scalarIdList.Add(scalarDefinition.Id);
                            }
                        }
                    }
                    else
                    {
                        // Remove further down drops only the first occurrence, so an ID listed
                        // twice here still gets a trailing item.
                        scalarIdList.AddRange(Instrument.RealTimeScalars.AvailableScalars);
                    }

                    var alternativeScalars = Instrument.RealTimeScalars.AlternativeScalars;
                    if (alternativeScalars != null)
                    {
                        // Alternative groups come first, in definition order, and each exclusive
                        // group is followed by a separator; the remaining IDs follow. With groups
                        // {A,B} exclusive and {C}, and a list {A,C,D}, the menu is A, B,
                        // separator, C, D.
                        foreach (var def in alternativeScalars)
                        {
                            foreach (var scalarId in def.AlternativeScalars)
                            {
                                // AddMenuItem may add nothing if the variable or its name is
                                // missing, but the ID is still removed below.
                                AddMenuItem(scalarId, _contextMenuStrip);

                                // If it is in the list to always add, remove it as it has already been added
                                if (scalarIdList.Contains(scalarId))
                                {
                                    // Prevents a second item for a scalar that already appears
                                    // inside a group.
                                    scalarIdList.Remove(scalarId);
                                }

                            }

                            // If it is exclusive (i.e. only one or the other), add a separator
                            if (def.Exclusive)
                                AddSeparator(_contextMenuStrip);
                        }
                    }

                    // Add any scalars remaining in the cached list
                    if (scalarIdList.Count > 0)
                    {
                        // These items keep the order of the source list.
                        foreach (var scalarId in scalarIdList)
                        {
                            AddMenuItem(scalarId, _contextMenuStrip);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the context menu to reflect the current states for visible scalars
        /// </summary>
        /// <param name="visibleScalars">List of visible scalars</param>
        public void UpdateRealTimeContextMenu(ReadOnlyCollection<Guid> visibleScalars)
        {
            // Enumerate toolstrip items
            foreach (var item in _contextMenuStrip.Items)
            {
                // If the item is a menu item and has a tag
                var toolStripMenuItem = item as ToolStripMenuItem;
                // Separators are not ToolStripMenuItems, so the cast skips them. Only items whose
                // Tag is a Guid reach the unboxing cast.
                if (toolStripMenuItem != null && toolStripMenuItem.Tag != null)
                {
                    // Ignore separators
                    if (!(toolStripMenuItem.Tag is string))
                    {
                        // Get the scalar ID and set the check state
                        Guid id = (Guid)toolStripMenuItem.Tag;
                        // An item is checked only if its ID is in the list, so anything missing
                        // from the list is unchecked. The list must not be null.
                        toolStripMenuItem.Checked = visibleScalars.Contains(id);

                    }
                }
            }
        }

        /// <summary>
        /// Updates the context menu to indicate that all the real time scalars are visible
        /// </summary>
        public void UpdateRealTimeContextMenuAllVisible()
        {
            // Enumerate toolstrip items
            foreach (var item in _contextMenuStrip.Items)
            {
                // If the item is a menu item and has a tag
                var toolStripMenuItem = item as ToolStripMenuItem;
                if (toolStripMenuItem != null && toolStripMenuItem.Tag != null)
                {
                    // Ignore separators
                    if (!(toolStripMenuItem.Tag is string))
                    {
                        // Set as checked
                        toolStripMenuItem.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the context menu
        /// </summary>
        public void ClearMenu()
        {
            // Also drops the items' click handlers. The menu stays empty until
            // CreateRealTimeContextMenu runs again.
            _contextMenuStrip.Items.Clear();
        }

        /// <summary>
        /// Adds a menu item to the context menu
        /// </summary>
        /// <param name="scalarId">Scalar Id</param>
        /// <param name="contextMenu">ContextMenu</param>
        private void AddMenuItem(Guid scalarId, ContextMenuStrip contextMenu)
        {
            // Get the scalar definition
            var scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);

            // Get a variable to use for the name
            var variable = VariablesManager.Instance.FindVariable(scalarDefinition.VariableId);

            // Ensure it exists
            if (variable != null)
            {
                // A scalar whose variable has no current name gets no item, so it cannot be
                // selected from the menu.
                string name = variable.GetCurrentName(null, null, null);

                // Did we get a name?
                if (!string.IsNullOrEmpty(name))
                {
                    // Create the menu item and add it to the context menu
                    var item = new ToolStripMenuItem(name){ Tag = scalarId };
                    item.Click += RealTimeMenuItemClick;
                    contextMenu.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Called when a menu is clicked, updates the view with the new scalars
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">EventArgs</param>
        private void RealTimeMenuItemClick(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                // Not a separator
                if (menuItem.Tag != null && !(menuItem.Tag is string))
                {
                    // Get a test guid
                    var test = (Guid)menuItem.Tag;

                    // Does this scalar have definitions of alternative scalars
                    bool found = false;
                    // Only read when found is true.
                    AlternativeScalarsDefinition foundDefinition = AlternativeScalarsDefinition.Empty;
                    var alternativeDefinitions = Instrument.RealTimeScalars.AlternativeScalars;
                    if (alternativeDefinitions != null)
                    {
                        // break leaves only the inner loop. If an ID appears in several
                        // definitions, the last matching definition wins.
                        foreach (var definition in alternativeDefinitions)
                        {
                            foreach (var id in definition.AlternativeScalars)
                            {
                                if (id == test)
                                {
                                    found = true;
                                    foundDefinition = definition;
                                    break;
                                }
                            }
                        }
                    }

                    // If we have a list of alternative scalars for this, clear
                    // the other list items before checking
                    if (found && foundDefinition.Exclusive)
                    {
                        // Exclusive groups act like radio buttons. Clicking the checked item
                        // leaves it checked, so the group cannot be emptied from here. Clicking an
                        // unchecked item clears the rest of its group first.
                        if (!menuItem.Checked)
                        {
                            ClearMenuItemChecks(foundDefinition);
                            menuItem.Checked = true;
                        }
                    }
                    else
                        menuItem.Checked = !menuItem.Checked;

                    // Update the visible scalars and raise an event
                    UpdateVisibleScalars();
                    // VisibleScalars is written before the event is raised, so handlers read the
                    // new selection.
                    OnScalarVisibilityChanged();

                }
            }
        }

        /// <summary>
        /// Updates the visible scalars in the RealTimeProvider
        /// </summary>
        public void UpdateVisibleScalars()
        {
            // Create a list of selected scalar guids
            var newScalars = new List<Guid>();

            // Enumerate toolstrip items
            foreach (var item in _contextMenuStrip.Items)
            {
                // If the item is a menu item and has a tag
                var toolStripMenuItem = item as ToolStripMenuItem;
                if (toolStripMenuItem != null && toolStripMenuItem.Tag != null)
                {
                    // Ignore separators
                    if (!(toolStripMenuItem.Tag is string))
                    {
                        // Get the scalar ID
                        Guid id = (Guid)toolStripMenuItem.Tag;
                        // The resulting list follows menu order, not the previous visible order.
                        // UpdateList uses this order to place rows. An empty menu yields an empty
                        // list, not null.
                        if (toolStripMenuItem.Checked)  // Add if checked
                        {
                            newScalars.Add(id);
                        }
                    }
                }
            }

            // Update the instrument with the new list
            Instrument.RealTimeScalars.VisibleScalars = new ReadOnlyCollection<Guid>(newScalars);
        }

        /// <summary>
        /// Called to clear the menu item check states
        /// </summary>
        /// <param name="alternativeDefinition">AlternativeScalarsDefinition</param>
        private void ClearMenuItemChecks(AlternativeScalarsDefinition alternativeDefinition)
        {
            // Enumerate toolstrip items
            foreach (var item in _contextMenuStrip.Items)
            {
                // If the item is a menu item and has a tag
                var toolStripMenuItem = item as ToolStripMenuItem;
                if (toolStripMenuItem != null && toolStripMenuItem.Tag != null)
                {
                    // Ignore separators
                    if (!(toolStripMenuItem.Tag is string))
                    {
                        // Get the scalar ID and check if in this definition
                        Guid id = (Guid)toolStripMenuItem.Tag;
                        // Only items whose ID belongs to this group are unchecked; other items
                        // keep their state.
                        foreach (Guid alternativeId in alternativeDefinition.AlternativeScalars)
                        {
                            // If found, clear it
                            if (alternativeId == id)
                            {
                                toolStripMenuItem.Checked = false;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a seperator line to the context menu
        /// </summary>
        /// <param name="contextMenu">ContextMenu</param>
        private void AddSeparator(ContextMenuStrip contextMenu)
        {
            // The separator has no Tag and is not a ToolStripMenuItem, so the tag-based loops pass
            // over it.
            contextMenu.Items.Add(new ToolStripSeparator());
        }
    }
}
