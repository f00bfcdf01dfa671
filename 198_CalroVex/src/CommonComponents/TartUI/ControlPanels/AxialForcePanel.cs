using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.ControlPanels
{
    /// <summary>
    /// Real-time control pane of the axial force.
    /// </summary>
    public class AxialForcePanel : ARESControlPanelBase
    {
        public const string KeyStr = "AxialForcePanel";

        public AxialForcePanel(AresG2Instrument instrument)
            : base(KeyStr, instrument)
        {
        }
    }
}
