using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercury
{
    /// <summary>
    /// Interface for classes implementing Pan Prewieghing
    /// </summary>
    public interface IPreWeighImplementation : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts the pre weigh.
        /// </summary>
        /// <returns></returns>
        bool StartPreWeigh();

        /// <summary>
        /// Stops the pre weigh.
        /// </summary>
        /// <returns></returns>
        bool StopPreWeigh();

        /// <summary>
        /// Pre weighs one pan.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns></returns>
        bool PreWeighOnePan(int location);

        /// <summary>
        /// Gets or sets the pre weigh pans.
        /// </summary>
        /// <value>The pre weigh pans.</value>
        List<IPreWeighPan> PreWeighPans { get; set; }

        /// <summary>
        /// Gets the current pan pre weighing.
        /// </summary>
        int CurrentPanPreWeighing { get; }

        /// <summary>
        /// Gets a value indicating whether [pre weigh active].
        /// </summary>
        bool PreWeighActive { get; }

        /// <summary>
        /// Gets the cycles remaining.
        /// </summary>
        int CyclesRemaining { get; }

        /// <summary>
        /// Gets the state of the pre weigh.
        /// </summary>
        PreWeightState PreWeighState { get; }

        /// <summary>
        /// Populates the properties from status.
        /// </summary>
        /// <param name="status">The status.</param>
        void PopulatePropertiesFromStatus(MercuryTransducerPreWeighStatus status);
    }
}
