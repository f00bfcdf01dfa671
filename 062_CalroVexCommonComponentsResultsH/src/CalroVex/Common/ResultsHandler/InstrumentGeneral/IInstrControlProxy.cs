namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Groups the four proxies an app needs for command, status, calibration and limits. The
    /// lower-case names are part of the contract.
    /// </summary>
    public interface IInstrControlProxy
    {
        /// <summary>
        /// Returns an IInstrRunProxy that can be used to control the instrument.
        /// </summary>
        IInstrRunProxy command_proxy { get; }
        /// <summary>
        /// Returns an IInstrStatusProxy that can be used to query the instrument state and to
        /// label the msg pane of the application.
        /// </summary>
        IInstrStatusProxy status_proxy { get; }
        /// <summary>
        /// Returns an implementation of ICalibrationProxyBase that can be used to mediate the instrument calibration between the
        /// UI and Calibration Server.
        /// </summary>
        ICalibrationProxyBase calibration_proxy { get; }
        /// <summary>
        /// Returns an implementation of IInstrControlLimits that can be used to query the instrument limits.
        /// </summary>
        IInstrControlLimits limits_proxy { get; }
    }
}
