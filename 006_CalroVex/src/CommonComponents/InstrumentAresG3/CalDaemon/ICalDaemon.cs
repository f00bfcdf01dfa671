using System.Threading.Tasks;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG3.CalDaemon
{
    /// <summary>
    /// report the current mode for cal
    /// </summary>
    /// <remarks>
    /// need in calculate
    /// </remarks>
    public enum DSPCalMode
    {
        /// <summary>
        /// None is the first member and so has value 0, the default when no calibration mode is
        /// active.
        /// </summary>
        None,
        RunImpairments,
        RestoreImpairments,
        ReadImpairments,
        GainBandwidth,
        MotorTorque,
        ShaftMassCal,
        OrthoPosn,
        LoopBack
    }

    /// <summary>
    /// Calibration sequence: Start, feed points through Update, then CalculateAsync, and Commit
    /// only when CanCommit is true; otherwise Restore puts back the values saved at Start.
    /// </summary>
    public interface ICalDaemon
    {
        /// <summary>
        /// Tells instrument controller to start collection of data.
        /// </summary>
        /// <returns>True if data collection successfully started.</returns>
        bool Start();

        /// <summary>
        /// Tells daemon that new data point(s) are available.
        /// </summary>
        /// <param name="x">Not specified by this call.</param>
        void Update(double x);

        /// <summary>
        /// Executes calculation and builds up information to support committing new cal values.
        /// </summary>
        /// <returns>True if new calibration values were developed. Otherwise, set to false.</returns>
        Task<bool> CalculateAsync();

        /// <summary>
        /// If possible, and if not already done, cancel calculate
        /// </summary>
        bool CancelCalculate(); 

        /// <summary>
        /// Readable only true if CalculateAsync has returned true
        /// </summary>
        bool CanCommit { get; }

        /// <summary>
        /// sets IsCalibratinig in base class
        /// </summary>
        bool IsCalibrating { get; set; }

        /// <summary>
        /// Commit calculation just developed.
        /// </summary>
        /// <returns></returns>
        bool Commit();

        /// <summary>
        /// Use for calculation that returned false or not null. Sets instrument values back to what they were when Start was invoked.
        /// </summary>
        /// <returns></returns>
        bool Restore();

        /// <summary>
        /// Shutdown anything to restore state when daemon was started.
        /// </summary>
        /// <returns></returns>
        bool Close();

        /// <summary>
        /// Shutdown anything to restore state when daemon was started.
        /// </summary>
        /// <returns></returns>
        bool Reset();

        /// <summary>
        /// Returns whether the save succeeded.
        /// </summary>
        bool DoTDBSave();

        void DebugNotify(string message);

        #region Events

        /// <summary>
        /// Subscribers get status, integer and double progress changes through delegate types
        /// declared on CalDaemonBase.
        /// </summary>
        event CalDaemonBase.CalStatusChanged OnCalStatusChanged;
        event CalDaemonBase.CalIntChanged OnCalIntChanged;
        event CalDaemonBase.CalDoubleChanged OnCalDoubleChanged;

        #endregion
    }
}
