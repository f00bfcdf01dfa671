using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{
    /// <summary>
    /// Real-time control pane of the axial force.
    /// </summary>
    public class AxialForcePanel : ARESControlPanelBase
    {
        public const string KeyStr = "AxialForcePanel";

        public AxialForcePanel(AresG3Instrument instrument)
            : base(KeyStr, instrument)
        {
        }
    }
}
