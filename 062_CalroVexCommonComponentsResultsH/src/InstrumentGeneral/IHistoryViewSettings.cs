/*
 * Has the same shape as ICalibrationViewSettings: an open section, plus connecting to and
 * disconnecting from an IAppView.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHistoryViewSettings
    {
        string OpenSection { get; set; }

        void ConnectView(IAppView tab);
        void DisconnectView();
    }
}
