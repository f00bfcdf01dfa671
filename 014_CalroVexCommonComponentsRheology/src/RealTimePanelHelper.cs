#region Using directives

using System;using System.Windows.Forms;using System.Drawing;using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;using CalroVex.CommonComponents.General;using CalroVex.CommonComponents.ApplicationSupport;using CalroVex.CommonComponents.RheologyGeneralUI.Properties;

#endregion // Using directives

namespace CalroVex.CommonComponents.RheologyGeneralUI
{
    /// <summary>
    /// Class RealTimePanelHelper.
    /// </summary>
    public static class RealTimePanelHelper
    {
        #region Methods

        /// <summary>
        /// Panel for the last point, this displays scalars for the last point
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="scalarViewProvider"></param>
        /// <param name="toolStrip"></param>
        /// <returns></returns>
        public static PaneContents GetLastPointPaneDefinition(IInstrument instrument, IScalarViewProvider scalarViewProvider, ToolStrip toolStrip)
        {
            // The instrument is cast to IInstrumentDataSupport. If it does not support that,
            // Instrument stays null and the panel never initialises its list on Load.
            PointScalarsPanel panel = new PointScalarsPanel
                                            {
                                                Instrument = (instrument as IInstrumentDataSupport),
                                                ScalarProvider = scalarViewProvider
                                            };

            if (toolStrip != null)
            {
                panel.AttachToolStrip(toolStrip);
            }
            // The pane id passed here is the key that UpdatePointPane later uses to find this
            // panel in the host.
            return new PaneContents(panel,
                                    LastPointPaneId,
                                    Resources.LastPointPanelTitle,
                                    Resources.lastpoint_small,
                                    Resources.lastpoint_large);
        }

        /// <summary>
        /// Updates the last point pane.
        /// </summary>
        /// <param name="host">The host.</param>
        public static void UpdateLastPointPane(IRealTimeHost host)
        {
            UpdatePointPane(host, LastPointPaneId);
        }

        /// <summary>
        /// Updates the point pane.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="panelId">The panel id.</param>
        private static void UpdatePointPane(IRealTimeHost host, string panelId)
        {
            CheckParameter.ForNull(host, null);

            // A missing pane, or a pane of another type, is ignored. Updating a pane that was
            // never created does nothing.
            PointScalarsPanel panel = host.FindPanel(panelId) as PointScalarsPanel;

            if (panel != null)
            {
                panel.UpdateContents();
            }
        }

        /// <summary>
        /// Gets the last point pane id.
        /// </summary>
        /// <value>The last point pane id.</value>
        [System.ComponentModel.Localizable(false)]
        public static string LastPointPaneId
        {
            get
            {
                // This must stay identical to the id the pane was registered under, because
                // lookups match on it.
                return "LastPoint";
            }
        }

        /// <summary>
        /// Panel for the current point, this displays scalars for the current point
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="scalarViewProvider"></param>
        /// <param name="toolStrip"></param>
        /// <returns></returns>
        public static PaneContents GetCurrentPointPaneDefinition(IInstrument instrument, IScalarViewProvider scalarViewProvider, ToolStrip toolStrip)
        {
            // This is the same construction as the last-point pane; only the id, title and icons
            // differ.
            PointScalarsPanel panel = new PointScalarsPanel
                                            {
                                                Instrument = (instrument as IInstrumentDataSupport),
                                                ScalarProvider = scalarViewProvider
                                            };

            if (toolStrip != null)
            {
                panel.AttachToolStrip(toolStrip);
            }
            return new PaneContents(panel,
                                    CurrentPointPaneId,
                                    Resources.CurrentPointPanelTitle,
                                    Resources.currentpoint_small,
                                    Resources.currentpoint_large);
        }

        /// <summary>
        /// Updates the current point pane.
        /// </summary>
        /// <param name="host">The host.</param>
        public static void UpdateCurrentPointPane(IRealTimeHost host)
        {
            UpdatePointPane(host, CurrentPointPaneId);
        }

        /// <summary>
        /// Gets the current point pane id.
        /// </summary>
        /// <value>The current point pane id.</value>
        [System.ComponentModel.Localizable(false)]
        public static string CurrentPointPaneId
        {
            get
            {
                return "CurrentPoint";
            }
        }

        /// <summary>
        /// Get a pane contents for an instrument that supports IInstrumentPointData.
        /// </summary>
        /// <param name="instrument">The instrument to generate the data for.  Must support IInstrumentPointData.</param>
        /// <returns></returns>
        public static PaneContents GetPointGraphPaneDefinition(IInstrumentPointData instrument)
        {
            CheckParameter.ForNull(instrument, null);

            PointGraphControl control = new PointGraphControl
                                            {
                                                Instrument = instrument,
                                                VariablesHandler = ApplicationHelper.VariablesHandler
                                            };

            // Preferences are taken from the handler that was just assigned, so VariablesHandler
            // must be set before this line.
            control.VariablesPreferences = control.VariablesHandler.VariablePreferences;
            return new PaneContents(control,
                                    PointGraphPaneId,
                                    Resources.PointGraphPanelTitle,
                                    Resources.point_display_small,
                                    Resources.point_display_large);
        } // ~ Method

        /// <summary>
        /// Gets the point graph pane id.
        /// </summary>
        /// <value>The point graph pane id.</value>
        [System.ComponentModel.Localizable(false)]
        public static string PointGraphPaneId
        {
            get
            {
                return "PointGraph";
            }
        }

        #endregion // Methods
    }
}
