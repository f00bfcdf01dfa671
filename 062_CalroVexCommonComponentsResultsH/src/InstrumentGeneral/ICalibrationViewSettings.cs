/*
 * Holds the open section, and attaches to and detaches from one IAppView.
 */
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ICalibrationViewSettings
    {
        string OpenSection { get; set; }
        void ConnectView(IAppView tab);
        void DisconnectView();
    }
}
