/*
 * Runs a variable adjust mode for a graph tab, in which five drop zones stand for axes X1 and Y1
 * to Y4 and variables are moved between them in a shared selection window. Turning the mode on
 * builds that window once, maps zones to axes, fills each zone from its axis, narrows selection
 * and commands, hides data and zone names, and snapshots the axis settings; turning it off
 * reverses these steps. Add and remove calls change a zone and its axis together under a graph
 * lock. CancelEdit applies the snapshot before leaving the mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.TriosPythonScripting;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Common.ReportViews.Classes.Extenders;

namespace Trios.Graph
{
   public class GraphVariablesHelper : IDisposable
   {
      /// <summary>
      /// Selectability flags for DrawingPart values 0 to 47 are saved on entering the mode and
      /// restored on leaving it.
      /// </summary>
      private const int DrawingPartCount = 48;

      private readonly DocTabs.GraphTab _tab;
      /// <summary>
      /// Static, so the window, its panel and the saved axis settings are shared by every helper
      /// instance; the first helper to enter the mode creates the window.
      /// </summary>
      private static TARoundedForm _settingsWindow;
      private static GraphVariableSelection _variablePanel;
      private static GraphAxisDefaultsCollection _savedSettings;

      private readonly GraphVariableSelectionDropZone _x1DropZone;
      private readonly GraphVariableSelectionDropZone _y1DropZone;
      private readonly GraphVariableSelectionDropZone _y2DropZone;
      private readonly GraphVariableSelectionDropZone _y3DropZone;
      private readonly GraphVariableSelectionDropZone _y4DropZone;

      public GraphVariablesHelper(DocTabs.GraphTab tab,
               GraphVariableSelectionDropZone x1DropZone,
               GraphVariableSelectionDropZone y1DropZone,
               GraphVariableSelectionDropZone y2DropZone,
               GraphVariableSelectionDropZone y3DropZone,
               GraphVariableSelectionDropZone y4DropZone)
      {
         _tab = tab;
         _x1DropZone = x1DropZone;
         _y1DropZone = y1DropZone;
         _y2DropZone = y2DropZone;
         _y3DropZone = y3DropZone;
         _y4DropZone = y4DropZone;
      }

      /// <summary>
      /// Set while this helper edits axes itself, so GraphVariablesChanged does not rebuild the
      /// zones in the middle of an edit; it is always reset in finally blocks.
      /// </summary>
      private bool _variableAdjustModeIgnoreVariablesChanged = false;
      /// <summary>
      /// Axis targeted by add and remove calls made without a hint name. It is set to Y1 on
      /// entering the mode and changed by DropZone_Selected.
      /// </summary>
      private IAxis _variableAdjustModeSelectedAxis = null;
      private bool _isVariableAdjustMode = false;

      /// <summary>
      /// Maps each drop zone to its axis. It stays empty until the mode is first enabled, so
      /// lookups and AxesShowingVariable find nothing before then.
      /// </summary>
      private readonly Dictionary<GraphVariableSelectionDropZone, IAxis> _variableAdjustModeDropZones =
            new Dictionary<GraphVariableSelectionDropZone, IAxis>();

      public bool IsVariableAdjustMode
      {
         get { return _isVariableAdjustMode; }
         set
         {
            _isVariableAdjustMode = value;
            if (_isVariableAdjustMode)
            {
               // Zone mapping and event hookup happen once per helper; repeating them would throw
               // on duplicate dictionary keys and subscribe the handlers twice.
               if (_variableAdjustModeFirstTime)
               {
                  if (_settingsWindow == null)
                  {

                     _settingsWindow = new TARoundedForm();
                     _settingsWindow.CenterOn = _tab.Graph;
                     _settingsWindow.PlacementFilename = Path.Combine(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, "WindowPlacement"), "GraphVariables");
                     _variablePanel = new GraphVariableSelection();
                     _settingsWindow.Content = _variablePanel;

                     _settingsWindow.Text = Properties.Resources.GraphVariableSelectionTitle;
                  }

                  InitializeVariableAdjustModeDropZones();

                  _variableAdjustModeFirstTime = false;
               }
               // Redraw stays suspended while zones, selection, commands and drawing change. It is
               // resumed in finally even if a step throws, and the window is then shown.
               _tab.SuspendRedraw();
               try
               {
                  ConnectButtonEvents();


                  UpdateVariableAdjustModeDropZoneVariables();

                  _variableAdjustModeSelectedAxis = _tab.Graph.AxisY1;
                  FindVariableSelectionDropZone(_tab.Graph.AxisY1).Selected = true;

                  _variablePanel.SetVariableIds(
                     new List<Guid>(_tab.Graph.GetAvailableVariables(_tab.Graph.AxisX1, true).Ids),
                     new List<Guid>(_tab.Graph.GetAvailableVariables(_tab.Graph.AxisX1, false).Ids));

                  // Cleared first so the snapshot holds exactly 48 flags for the off branch to
                  // restore by index.
                  _rememberWhatCanBeSelected.Clear();
                  for (int i = 0; i < DrawingPartCount; i++)
                  {
                     _rememberWhatCanBeSelected.Add(_tab.Graph.WhatCanBeSelected.Enabled((DrawingPart)i));
                  }
                  // While the mode is on, only the X1 axis stays selectable.
                  _tab.Graph.WhatCanBeSelected.DisableAll();
                  _tab.Graph.WhatCanBeSelected.Set(DrawingPart.AxisX1, true);


                  // A copy of the current capabilities is edited and copied back, so that only the
                  // three listed axis commands are allowed.
                  Capabilities capabilities = new Capabilities();
                  capabilities.CopyFrom(_tab.Graph.Capabilities);
                  capabilities.AllAllowed = false;
                  capabilities.ClearCommands();
                  capabilities.AllowListedCommands = Capabilities.ListedCommands.AllowOnlyCommands;
                  capabilities.AddCommand("GraphAxisLog");
                  capabilities.AddCommand("GraphAxisAbsolute");
                  capabilities.AddCommand("GraphAxisInvert");

                  _tab.Graph.Capabilities.CopyFrom(capabilities);

                  _tab.Graph.WhatToDraw.Set(DrawingPart.Data, false);
                  _tab.Graph.WhatToDraw.Set(DrawingPart.ZoneNames, false);

                  // Taken after the UI changes and before any edit, giving CancelEdit the axis
                  // settings to return to.
                  CreateRestorePoint();
               }
               finally
               {
                  _tab.ResumeRedraw();

                  _settingsWindow.Show(MainApp.App.MainForm);
               }
            }
            else
            {
               _tab.SuspendRedraw();
               try
               {
                  foreach (IAxis axis in _tab.Graph.AllAxes)
                  {
                     GraphVariableSelectionDropZone zone = FindVariableSelectionDropZone(axis);
                     if (zone != null)
                     {
                        zone.Visible = false;
                     }

                  }

                  // Relies on the flags saved by the on branch; each flag goes back to the
                  // DrawingPart with the same index.
                  for (int i = 0; i < DrawingPartCount; i++)
                  {
                     _tab.Graph.WhatCanBeSelected.Set((DrawingPart)i, _rememberWhatCanBeSelected[i]);
                  }

                  Capabilities capabilities = new Capabilities();
                  capabilities.CopyFrom(_tab.Graph.Capabilities);
                  // Commands are reopened: all allowed, with the command list emptied and set to
                  // hide mode.
                  capabilities.AllAllowed = true;
                  capabilities.ClearCommands();
                  capabilities.AllowListedCommands = Capabilities.ListedCommands.HideCommands;

                  _tab.Graph.Capabilities.CopyFrom(capabilities);

                  _tab.Graph.WhatToDraw.Set(DrawingPart.Data, true);
                  _tab.Graph.WhatToDraw.Set(DrawingPart.ZoneNames, true);
               }
               finally
               {
                  // Because the panel is shared, its events are unhooked here even if restoring
                  // fails, so its buttons no longer reach this tab once the mode ends.
                  DisconnectButtonEvents();

                  _settingsWindow.Hide();

                  _tab.ResumeRedraw();
               }
            }
         }
      }

      private readonly List<bool> _rememberWhatCanBeSelected = new List<bool>();
      private bool _variableAdjustModeFirstTime = true;

      private void InitializeVariableAdjustModeDropZones()
      {
         _variableAdjustModeDropZones.Add(_x1DropZone, _tab.Graph.AxisX1);
         _variableAdjustModeDropZones.Add(_y1DropZone, _tab.Graph.AxisY1);
         _variableAdjustModeDropZones.Add(_y2DropZone, _tab.Graph.AxisY2);
         _variableAdjustModeDropZones.Add(_y3DropZone, _tab.Graph.AxisY3);
         _variableAdjustModeDropZones.Add(_y4DropZone, _tab.Graph.AxisY4);

         foreach ( GraphVariableSelectionDropZone drop in _variableAdjustModeDropZones.Keys )
         {
            drop.BecameSelected += DropZone_Selected;
         }
      }

      /// <summary>
      /// Scans every zone and returns the last one mapped to the axis, or null when there is none,
      /// as for an axis outside the mapping or before the mapping exists.
      /// </summary>
      private GraphVariableSelectionDropZone FindVariableSelectionDropZone(IAxis axis)
      {
         GraphVariableSelectionDropZone ret = null;
         foreach (GraphVariableSelectionDropZone varDz in _variableAdjustModeDropZones.Keys)
         {
            if (_variableAdjustModeDropZones[varDz] == axis)
            {
               ret = varDz;
            }
         }

         return ret;
      }

      /// <summary>
      /// Matches a substring of the zone's Name. If several names contain it, the last in
      /// enumeration order wins; if none do, null is returned.
      /// </summary>
      private GraphVariableSelectionDropZone FindVariableSelectionDropZoneByName(string name)
      {
         GraphVariableSelectionDropZone ret = null;
         foreach (GraphVariableSelectionDropZone varDz in _variableAdjustModeDropZones.Keys)
         {
            if (varDz.Name.Contains(name))
            {
               ret = varDz;
            }
         }

         return ret;
      }

      /// <summary>
      /// Rebuilds each mapped zone's contents from its axis and makes the zone visible; axes
      /// without a zone are passed over.
      /// </summary>
      private void UpdateVariableAdjustModeDropZoneVariables()
      {
         foreach (IAxis axis in _tab.Graph.AllAxes)
         {
            GraphVariableSelectionDropZone zone = FindVariableSelectionDropZone(axis);
            if (zone != null)
            {
               zone.Visible = true;
               zone.RemoveAllVariables();
               zone.AddVariables(axis.DisplayedVariables.Ids);
            }
         }
      }

      private void CreateRestorePoint()
      {
         _savedSettings = _tab.DataProcedureSettings.AxisSettings.Clone() as GraphAxisDefaultsCollection;
      }

      /// <summary>
      /// Empties every axis, including axes with no drop zone, and clears their mapped zones; if
      /// LockGraph returns null, nothing is changed.
      /// </summary>
      public void RemoveAllVariables()
      {
         IGraphLock graphLock = null;
         try
         {
            _variableAdjustModeIgnoreVariablesChanged = true;
            graphLock = _tab.Graph.LockGraph();
            if (graphLock != null)
            {
               foreach (IAxis axis in _tab.Graph.AllAxes)
               {
                  GraphVariableSelectionDropZone zone = FindVariableSelectionDropZone(axis);
                  if (zone != null)
                  {
                     zone.RemoveAllVariables();
                  }
                  axis.DisplayedVariables.Clear();
               }
            }
         }
         finally
         {
            _variableAdjustModeIgnoreVariablesChanged = false;
            _tab.Graph.UnlockGraph(graphLock);
         }
      }

      public void RemoveVariable(Guid id, string hintName = null)
      {
         IGraphLock graphLock = null;
         try
         {
            _variableAdjustModeIgnoreVariablesChanged = true;
            graphLock = _tab.Graph.LockGraph();
            if (graphLock != null)
            {
               // The zone comes from the hint name when one is given, otherwise from the selected
               // axis. It must be a mapped zone, because a missing or null key makes the
               // dictionary lookup throw.
               GraphVariableSelectionDropZone zone = hintName == null ?
                     FindVariableSelectionDropZone(_variableAdjustModeSelectedAxis) : FindVariableSelectionDropZoneByName(hintName);
               IAxis axis = _variableAdjustModeDropZones[zone];
               if (axis != null)
               {
                  // Removing an id that the axis does not show leaves both the zone and the axis
                  // untouched.
                  if (axis.DisplayedVariables.Contains(id))
                  {
                     zone.RemoveVariable(id);
                     axis.DisplayedVariables.Remove(id);
                  }
               }
            }
         }
         finally
         {
            _variableAdjustModeIgnoreVariablesChanged = false;
            _tab.Graph.UnlockGraph(graphLock);
         }
      }

      public void RemoveVariables(string hintName = null)
      {
         IGraphLock graphLock = null;
         try
         {
            _variableAdjustModeIgnoreVariablesChanged = true;
            graphLock = _tab.Graph.LockGraph();
            if (graphLock != null)
            {
               GraphVariableSelectionDropZone zone = hintName == null ?
                FindVariableSelectionDropZone(_variableAdjustModeSelectedAxis) : FindVariableSelectionDropZoneByName(hintName);
               IAxis axis = _variableAdjustModeDropZones[zone];
               if (axis != null)
               {
                  // Clears only the chosen zone and its axis, unlike RemoveAllVariables.
                  zone.RemoveAllVariables();
                  axis.DisplayedVariables.Clear();
               }
            }
         }
         finally
         {
            _variableAdjustModeIgnoreVariablesChanged = false;
            _tab.Graph.UnlockGraph(graphLock);
         }
      }

      public void AddVariable(IVariableDisplay variable, string hintName = null)
      {
         GraphVariableSelectionDropZone zone = hintName == null ?
            FindVariableSelectionDropZone(_variableAdjustModeSelectedAxis) : FindVariableSelectionDropZoneByName(hintName);

         // Drag previews are removed from every other zone before the lock is taken, so only the
         // target keeps the dropped variable.
         foreach ( GraphVariableSelectionDropZone drop in _variableAdjustModeDropZones.Keys )
         {
            if (drop != zone)
            {
               drop.RemoveAnyDraggedVariable();
            }
         }

         IGraphLock graphLock = null;
         try
         {
            _variableAdjustModeIgnoreVariablesChanged = true;
            
            graphLock = _tab.Graph.LockGraph();
            if (graphLock != null)
            {
               IAxis axis = _variableAdjustModeDropZones[zone];
               if (axis != null)
               {
                  // A variable that the axis already shows is not added twice.
                  if (!axis.DisplayedVariables.Contains(variable.Id))
                  {
                     zone.AddVariable(variable.Id);
                     // In single variable mode the axis keeps only the new id: an axis showing A
                     // and then given B ends up showing B alone.
                     if (zone.SingleVariableMode)
                        axis.DisplayedVariables.Clear();
                     axis.DisplayedVariables.Add(variable.Id);
                  }
               }
            }
         }
         finally
         {
            _variableAdjustModeIgnoreVariablesChanged = false;
            _tab.Graph.UnlockGraph(graphLock);
         }
      }

      public void GraphVariablesChanged()
      {
         // Refreshes the zones from the axes only when the mode is on and the change did not come
         // from this helper's own edits.
         if(!_variableAdjustModeIgnoreVariablesChanged && IsVariableAdjustMode)
            UpdateVariableAdjustModeDropZoneVariables();

      }

      /// <summary>
      /// Returns the Tag string of each zone whose axis displays the variable, in dictionary order;
      /// the list is empty when no axis shows it.
      /// </summary>
      public List<string> AxesShowingVariable(IVariableDisplay variable)
      {
         List<string> axes = new List<string>();
         foreach (GraphVariableSelectionDropZone varDz in _variableAdjustModeDropZones.Keys)
         {
            IAxis axis = _variableAdjustModeDropZones[varDz];
            if (axis.DisplayedVariables.Contains(variable.Id))
            {
               axes.Add(varDz.Tag as string);
            }
         }

         return axes;
      }

      public void CancelEdit()
      {
         // The saved axis settings are applied first. Leaving the mode afterwards restores
         // selection, commands and drawing.
         Restore();
         IsVariableAdjustMode = false;
      }

      private void Restore()
      {
         // Does nothing without a snapshot. The snapshot is cleared only after SetAxesToSettings
         // runs under a lock, so a later call does nothing until a new restore point is made.
         if (_savedSettings != null)
         {
            IGraphLock graphLock = null;
            try
            {
               _variableAdjustModeIgnoreVariablesChanged = true;
               graphLock = _tab.Graph.LockGraph();
               if (graphLock != null)
               {
                  _tab.Graph.SetAxesToSettings(_savedSettings);
                  _savedSettings = null;
               }
            }
            finally
            {
               _variableAdjustModeIgnoreVariablesChanged = false;
               if (graphLock != null)
               {
                  _tab.Graph.UnlockGraph(graphLock);
               }
            }
         }
      }

      private void ConnectButtonEvents()
      {
         _variablePanel.OnResetToDefaults += _variablePanel_OnResetToDefaults;
         _variablePanel.OnResetToFactoryDefaults += _variablePanel_OnResetToFactoryDefaults;
         _variablePanel.OnSetAsDefaults += _variablePanel_OnSetAsDefaults;
         _variablePanel.OnLoadLayout += _variablePanel_OnLoadLayout;
         _variablePanel.OnSaveLayout += _variablePanel_OnSaveLayout;
      }
      private void DisconnectButtonEvents()
      {
         _variablePanel.OnResetToDefaults -= _variablePanel_OnResetToDefaults;
         _variablePanel.OnResetToFactoryDefaults -= _variablePanel_OnResetToFactoryDefaults;
         _variablePanel.OnSetAsDefaults -= _variablePanel_OnSetAsDefaults;
         _variablePanel.OnLoadLayout -= _variablePanel_OnLoadLayout;
         _variablePanel.OnSaveLayout -= _variablePanel_OnSaveLayout;

      }
      /// <summary>
      /// Keeps a single zone selected and points add and remove calls made without a hint at the
      /// sender's axis.
      /// </summary>
      private void DropZone_Selected(object sender, EventArgs e)
      {
         foreach (GraphVariableSelectionDropZone varDz in _variableAdjustModeDropZones.Keys)
         {
            if (varDz != sender)
               varDz.Selected = false;
         }

         if (sender is GraphVariableSelectionDropZone)
         {
            _variableAdjustModeSelectedAxis = _variableAdjustModeDropZones[sender as GraphVariableSelectionDropZone];
         }
      }

      /// <summary>
      /// Each panel button is forwarded to the tab as a named menu command.
      /// </summary>
      private void _variablePanel_OnSetAsDefaults(object sender, EventArgs e)
      {
         _tab.HandleCmd(new MenuItemWrapper("GraphVariablesSaveAsDefaults"));
      }

      private void _variablePanel_OnResetToFactoryDefaults(object sender, EventArgs e)
      {
         _tab.HandleCmd(new MenuItemWrapper("GraphVariablesResetToFactoryDefaults"));
      }

      private void _variablePanel_OnResetToDefaults(object sender, EventArgs e)
      {
         _tab.HandleCmd(new MenuItemWrapper("GraphVariablesResetToUserDefaults"));
      }

      private void _variablePanel_OnSaveLayout(object sender, EventArgs e)
      {
         _tab.HandleCmd(new MenuItemWrapper("GraphSaveAsVariables"));
      }

      private void _variablePanel_OnLoadLayout(object sender, EventArgs e)
      {
         _tab.HandleCmd(new MenuItemWrapper("GraphLoadVariables"));
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Only unsubscribes the zone and panel button events; the static window and panel are left
      /// in place for reuse.
      /// </summary>
      private void Dispose(Boolean disposing)
      {
         if (!disposing)
            return;

         // The map is empty if the mode was never enabled, and then no zone handlers are unhooked.
         foreach (GraphVariableSelectionDropZone varDz in _variableAdjustModeDropZones.Keys)
         {
            varDz.BecameSelected -= DropZone_Selected;
         }

         if (_variablePanel != null)
            DisconnectButtonEvents();
      }
   }
}
