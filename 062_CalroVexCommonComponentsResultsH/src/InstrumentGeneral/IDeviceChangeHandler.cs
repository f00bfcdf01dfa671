/*
 * Receives a device-change Message by ref, so a handler can set Message.Result for the caller.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IDeviceChangeHandler
    {
        void OnDeviceChange(ref Message message);
    }
}
