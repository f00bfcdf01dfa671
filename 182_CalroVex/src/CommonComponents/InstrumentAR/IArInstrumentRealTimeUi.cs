/*
 * Describes the real-time panel surface: a toolstrip for running, the list of panes, which panes
 * are visible and active, and notifications for display and close.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArInstrumentRealTimeUi
    {
        ToolStrip RealTimeRunningToolStrip { get; }

        ReadOnlyCollection<PaneContents> GetRealTimePanes();
        RealTimePanes GetVisibleRealTimePanes();
        /// <summary>
        /// Panes are named by string identifiers, the same kind that SetActiveRealTimePane takes.
        /// </summary>
        void SetVisibleRealTimePanes(List<string> panes);
        void SetActiveRealTimePane(string activePaneId);
        void OnRealTimePanelDisplayed();
        void OnRealTimePanelClosed();
    }
}
