/*
 * Runs a named rheology calibration by asking the instrument's command proxy for its calibration
 * form and handing that form to the application's form handler. Returns false when the command
 * proxy does not support rheology runs.
 */
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    public class CalibrationRheologyProxy : IRheologyCalibrationProxy
    {
        public bool RunInstrumentCalibration(string calibrationName)
        {
            var pythunkProxyApp = new CalroVex.Common.PyThunk.AppProxy();
            var rheoProxy = pythunkProxyApp.instrument.command_proxy as IRheoRunProxy;

            if (rheoProxy != null)
            {
                var NAformTypeForm = rheoProxy.GetCalibrationForm(calibrationName);
                return FormHelper.RunInstrumentCalibration(NAformTypeForm);
            }

            return false;
        }

        /// <summary>
        ///     Returns wrapper around UI thread
        /// </summary>
        protected IFormHandler FormHelper => ((IHasPyThunkInterfaceFactory) Utils.MainApp.App).PyThunkInterfaceFactory.FormHandler;
    }
}
