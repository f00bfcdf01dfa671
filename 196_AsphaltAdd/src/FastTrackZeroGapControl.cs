namespace AsphaltAdd
{
  using CalroVex.CommonComponents.InstrumentAR;
  using CalroVex.InstrumentARUI.ControlPanels;
  using CalroVex.InstrumentARUI.Panels;
  using static CalroVex.Utils.MainApp;
  using CalroVex.Utils;

  /// <summary>
  /// This control represents FastTrack Styling's ZeroGap User Interface.
  /// </summary>
  public partial class FastTrackZeroGapControl
  {
    /// <summary>
    /// Delegate for the Gap State Change event to handle Cross-thread calls.
    /// </summary>
    /// <param name="state">Gap State</param>
    private delegate void GapStateChangedDelegate(GapStatus state);
  }
}
