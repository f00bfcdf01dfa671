using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// ARESG2 specific items that are accessed generically through  the instrument control base
    /// </summary>
    public interface IARESG2InstrumentRealTimeUI
    {
        /// <summary>
        /// RheometerPanel calls this method when getting a list of available RealTimePanels
        /// </summary>
        ReadOnlyCollection<PaneContents> GetRealTimePanes();

        /// <summary>
        /// RheometerControl.DeviceInfo adds this to the dataset so RheometerPanel can get readings back from it after the test is done.
        /// Returns current readings of visible panes.
        /// </summary>
        RealTimePanes GetVisibleRealTimePanes();

        /// <summary>
        /// RheometerPanel calls this method when the DeviceRunning ToolStrip is switched to this ARES
        /// Shows the specified real time panes.
        /// </summary>
        void SetVisibleRealTimePanes(List<string> panes);

        /// <summary>
        /// RheometerPanel calls this method when the MDI-selected active document changes.
        /// Shows the specified real time pane as the active one and hides all other ones (for other instruments).
        /// </summary>
        void SetActiveRealTimePane(string activePaneId);

        /// <summary>
        /// Tells the specific instrument driver that the RealTimePanel is shown
        /// </summary>
        void OnRealTimePanelDisplayed();

        /// <summary>
        /// Tells the specific instrument driver that the RealTimePanel is closed
        /// </summary>
        void OnRealTimePanelClosed();
        
        /// <summary>
        /// Driver's device-specific ToolStrip returned by the driver
        /// </summary>
        ToolStrip RealTimeRunningToolStrip { get; }

        /// <summary>
        /// Get a user control for a specific scalar. Create it if it does not exist yet.
        /// </summary>
        /// <param name="model">The signal that represents the scalar</param>
        /// <returns>A ScalarListView to display in the RealTimePanel</returns>
        object GetScalarListView(ISignalViewModel model);
    }
}
