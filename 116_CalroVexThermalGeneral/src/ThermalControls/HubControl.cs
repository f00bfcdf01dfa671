/*
 * A user control whose four buttons share one click handler. The handler maps the clicked button
 * to a hub command name and sends that name to the instrument as a remote call. Nothing is sent
 * when the sender matches no button or when no instrument accessor is available.
 */
using System;
using System.Windows.Forms;

using CalroVex;
using CalroVex.XmlRpc;
using CalroVex.ThermalResources;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.ThermalControls
{
    public partial class HubControl : UserControl
    {
        #region Public Methods

        public HubControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods
        private void OnButtonOnOffClick(object sender, EventArgs e)
        {
            // Stays empty when the sender is none of the four buttons, and the guard below then
            // skips the call.
            string hubCmd = string.Empty;
            if (sender == onButtonAll)
            {
                hubCmd = "Instrument.Hub.Cmd.AllPortsOn";
            }
            else if (sender == offButtonAll)
            {
                hubCmd = "Instrument.Hub.Cmd.AllPortsOff";
            }
            else if (sender == onButton24V)
            {
                hubCmd = "Instrument.Hub.Cmd.PortControl.Switched24.On";
            }
            else if (sender == offButton24V)
            {
                hubCmd = "Instrument.Hub.Cmd.PortControl.Switched24.Off";
            }
            
            // GetInstAccessor is called twice, once for the null check and once more to get the
            // Startup connection passed to the call.
            if (!string.IsNullOrEmpty(hubCmd) && iiAccessor.GetInstAccessor(null) != null)
                TAXmlRpcProxyBase.CallRemoteMethod(hubCmd, iiAccessor.GetInstAccessor(null).Startup);
        }
        #endregion
    }
}
