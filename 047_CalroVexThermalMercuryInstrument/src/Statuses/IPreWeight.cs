using System.ComponentModel;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    /// <summary>
    /// This enumeration will be used to show the state of progress for
    /// pre-weigh process
    /// </summary>
    public enum PreWeightState
    {
        /// <summary>
        /// State when the pre-weigh is in-progress but not yet Stable
        /// </summary>
        PreWgtInProgress = 0,

        /// <summary>
        /// When all the readings are stable - under the limits
        /// </summary>
        PreWgtStateStable,

        /// <summary>
        /// When pre-weigh is done
        /// </summary>
        PreWgtStateDone,

        /// <summary>
        /// When there is an error with the pre weigh
        /// </summary>
        PreWgtStateFailed,

        // Names the SA and SDT pre-weigh screens use
        BalanceStabilizing = PreWgtInProgress,
        BalanceStabilized = PreWgtStateStable,
        PreweighFailed = PreWgtStateFailed,
        Running = 4,
        Unstarted = 5,
        Taring = 6
    }

    /// <summary>
    /// This interface describes the MercuryPreWeighPan.
    /// This will have info such as the sample weight of that pan,
    /// measurement completed etc..
    /// </summary>
    public interface IPreWeighPan : INotifyPropertyChanged
    {
        /// <summary>
        /// This flag is used to check if the pan has completed the pre-weight measurement
        /// </summary>
        bool Available { get; set; }

        /// <summary>
        /// This field stores the measured pre-weight of the sample. This is in Mg
        /// </summary>
        double MeasuredWeightMg { get; set; }

        /// <summary>
        /// This flag is used to check if the user has selected this pan - if so,
        /// then the sample weight must be recorded
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// This is the tray number of the sample pan - read-only property
        /// </summary>
        int TrayNumber { get; }

        /// <summary>
        /// The sensor position of the pan on the tray
        /// </summary>
        CalroVex.Thermal.Mercury.InstrumentSupport.MercurySensorLocation SensorPosition { get; set; }
    }
}
