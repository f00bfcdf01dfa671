/*
 * Declares the ARES G3 instrument contracts. One covers the real-time panel UI: listing panes,
 * choosing which are visible and which is active, and reacting when the panel opens or closes. The
 * other gathers the instrument's many capability interfaces into one type and adds simple-step
 * mode, the instrument file name and ending acquisition.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  public interface IARESG3InstrumentRealTimeUI
  {
    ReadOnlyCollection<PaneContents> GetRealTimePanes();
    /// <summary>
    /// Returns the visible set as RealTimePanes, while SetVisibleRealTimePanes takes a list of
    /// strings.
    /// </summary>
    RealTimePanes GetVisibleRealTimePanes();
    void SetVisibleRealTimePanes(System.Collections.Generic.List<string> panes);
    void SetActiveRealTimePane(string activePaneId);
    /// <summary>
    /// Paired notifications: one when the real-time panel is shown, one when it closes.
    /// </summary>
    void OnRealTimePanelDisplayed();
    void OnRealTimePanelClosed();

    ToolStrip RealTimeRunningToolStrip { get; }
    object GetScalarListView(ISignalViewModel model);
  }

  /// <summary>
  /// Implementers must satisfy every listed interface, including the request handler.
  /// </summary>
  public interface IAresG3Instrument : ITartInstrument, IInstrument, IInstrumentSettings, IInstrumentNotifications, 
  IImageProvider, IRheologyInstrumentActivity, IInstrumentActivity, IHasProcedureFactory,
  CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy, IInstrumentLocation, IInstrumentProcedureCheck,
  IInstrumentPointData, ITartInstrNotify, IToolWindowProvider, ICmdConsumer, IInstrumentDataSupport, IInstrumentScalars,
  IInstrumentGeometry, IInstrumentProcedure, IRealTimeProviderExtended, IRealTimeProvider, IInstrumentGap,
  IInstrumentInitialization, IQueryNotifications, ICalibrationProvider, IInstrumentDocumentSupport, IInstrumentXmlExport,
  IInstrumentRunExtended, INavigationProvider, IInstrumentDataImportSupport, IXAMLFormLoader, IInstrumentAutomation,
  IFileTokens, IInstrumentClamps, IInstrumentWpfFormScalarExtracter, ISupportEndOfResultFileAction, ISupportUnitPrefOverrides,
  IInstrumentProcedureLimitsSupport, RequestCenter.IRequestHandler
  {
    /// <summary>
    /// Both this property and SetSimpleStepMode expose simple-step mode.
    /// </summary>
    bool IsSimpleStep { get; set; }
    string InstrumentFile { get; }

    void SetSimpleStepMode(bool bSimpleStep);
    /// <summary>
    /// Reports the outcome as a bool.
    /// </summary>
    bool EndAcq();
  }

}
