namespace Trios
{
   using System;
   using System.Collections.Generic;
   using System.Windows.Forms;

   using CalroVex.Utils;

   using ActiproSoftware.UIStudio.Dock;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using Trios.ToolWindows;

   // Stuffs related to the docking panels
   public partial class EuphylliaAppWrap : IToolWindowProvider
   {
      #region Close/Hide Tool window handlers

      /// <summary>
      /// Called by form when DockContainer.ToolWindowClosed event occurs.
      /// Closes tool window and associated panel.
      /// </summary>
      /// <param name="toolWindow"></param>
      public void ToolWindowClosed(ToolWindow toolWindow)
      {
         // See if there are controls in the control collection of the Tool Window.
         if (toolWindow.Controls.Count > 0)
         {
            // Only the first child control is looked at. A child that is not a DockCntrlBase is
            // left in the tool window and is disposed with it.
            DockCntrlBase tmpDockCntrl = toolWindow.Controls[0] as DockCntrlBase;

            // Make sure control is not null before trying to use it
            if (tmpDockCntrl != null)
            {
               // Remove the control from the tool window container
               toolWindow.Controls.Remove(tmpDockCntrl);

               // Dispose the control if necessary.
               if (tmpDockCntrl.DisposeOnToolWindowClosed)
               {
                  // Panels that are cached and reused have DisposeOnToolWindowClosed false. They
                  // are only detached here, so CreateToolWindow can hand them out again.
                  tmpDockCntrl.Dispose();
               }
            }
         }

         // Call Dispose on the tool window.
         // the ToolWindow object is always disposed.
         toolWindow.Dispose();
      }

      #endregion

      #region IToolWindowHost Members

      /// <summary>
      /// Returns true if the application can handle the given tool window.
      /// </summary>
      /// <param name="key">Key associated with this page.</param>
      public bool HandlesToolWindow(string key)
      {
         // This list must stay in step with the cases in CreateToolWindow. A key accepted here but
         // missing there yields a null control.
         bool handles = false;

         switch (key)
         {
            case "CameraPanel":
            case "VisualMethodBuilder":
            case "Results":
            case "Properties":
            case "PointGraph":
            case "RealTimePanel":
            case "UserModelsToolWindow":
            case "UserVariables":
               handles = true;
               break;
            default:
               break;
         }

         return handles;
      }

      /// <summary>
      /// Determines whether a tool window is restored with the control panel layout or not.
      /// </summary>
      /// <param name="key">Key associated with this page.</param>
      public bool ShouldRestoreToolWindow(string key)
      {
         //returns false to avoid a closed run page being restored
         if (key.Equals("UserModelsToolWindow") || key.Equals("UserVariables"))
            return false;

         // Every key other than the two run-page windows is restored, including keys this class
         // does not handle.
         return true;
      }

      /// <summary>
      /// Given a key generate an IDockCntrl, used when restoring the dock layout and user
      /// attempts to show a panel.
      /// </summary>
      /// <param name="key">Key associated with this page.</param>
      public IDockCntrl CreateToolWindow(string key)
      {
         // Null is returned for unknown keys, and for "RealTimePanel" when the instrument gives no
         // real-time data.
         IDockCntrl ret = null;

         switch (key)
         {
            case "CameraPanel":

               // Camera, method builder and results reuse one shared instance each. Properties and
               // point graph get a new window on every call.
               ret = CameraPanelControl;
               break;

            case "VisualMethodBuilder":


               ret = VisualMethodBuilderPanel;
               break;

            case "Results":
               ret = _resultsManager;
               break;

            case "Properties":
               ret = new PropertiesToolWindow(this);
               break;

            case "PointGraph":
               ret = new PointGraphToolWindow(this);
               break;

            case "RealTimePanel":
               if (Instrument is IRealTimeProvider)
               {
                  // The panel is bound to the instrument current at this moment. A later
                  // instrument change needs a new panel.
                  ret = new RealTimePanel((IRealTimeProvider)Instrument);
               }
               break;

            case "UserModelsToolWindow":
               // Created lazily once and reused, so their state lasts across close and reopen.
               if (_userModelsToolWindow == null)
               {
                  _userModelsToolWindow = new UserModelToolWindow();
               }
               ret = _userModelsToolWindow;
               // DockPref is set again on every call, so these windows can never be docked,
               // whatever the restored layout says.
               ret.DockPref = DockOperationType.CantDock;
               break;

            case "UserVariables":
               if (_userVariablesToolWindow == null)
               {
                  _userVariablesToolWindow = new UserVariableToolWindow();
               }
               ret = _userVariablesToolWindow;
               ret.DockPref = DockOperationType.CantDock;
               break;
         }

         return ret;
      }

      /// <summary>
      /// Toggle the user define analysis and models manage tool window.
      /// </summary>
      public void ToggleUserDefineAnalysisModels()
      {
         ToggleToolWindowViewState("UserModelsToolWindow");
      }

      /// <summary>
      /// Toggle the user variables window.
      /// </summary>
      public void ToggleUserVariablesToolWindow()
      {
         ToggleToolWindowViewState("UserVariables");
      }

      /// <summary>
      /// Determines whether a tool window can close or not.
      /// </summary>
      /// <param name="control"></param>
      /// <returns>true if the tool window (and its attached panel) can close, otherwise
      /// false.</returns>
      public bool CanCloseToolWindow(IDockCntrl control)
      {
         // Every tool window may always close. The check does not depend on its content.
         return true;
      }
      #endregion
   }
}
