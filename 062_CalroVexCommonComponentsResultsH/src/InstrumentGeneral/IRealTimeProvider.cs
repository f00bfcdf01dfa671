using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// This interface should be supported by one and only one
    /// Real time control host.  It should be used by real time
    /// control sub panels provided by the instrument.
    /// 
    /// If supported, the host will interact with the IRealTimeHost 
    /// interface to control the active panel and notify the the panel 
    /// when the real time panel is activated (and when the panel is 
    /// closed when another signal panel is opened).
    /// </summary>
    public interface IRealTimeProvider
    {
        IRealTimeHost RealTimeHost { get; set; }

        IScalarViewProvider RealTimeScalars { get; }
        bool ShowStatus { get; }
        ScalarPool StatusScalars { get; }

        ToolStrip MainToolStrip { get; }

        /// <summary>
        /// Returns a read-only collection. Visibility changes go through SetVisiblePanes.
        /// </summary>
        ReadOnlyCollection<PaneContents> GetPanes();
        RealTimePanes GetVisiblePanes();
        /// <summary>
        /// Panes are named by string id, and SetActivePane uses the same ids.
        /// </summary>
        void SetVisiblePanes(List<string> panes);
        void SetActivePane(string paneId);


        /// <summary>
        /// The host calls this when the real-time panel opens. OnRealTimePanelClosed is called when
        /// it closes or another signal panel replaces it.
        /// </summary>
        void OnRealTimePanelDisplayed();
        void OnRealTimePanelClosed();
    }
}
