namespace CalroVex.InstrumentMercurySdt.Nodes.Transducer;

using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.InstrumentMercuryTypesSdt.Statuses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

/// <summary>
/// Interface for SDT Pre-Weigh capabilities.
/// </summary>
public interface IPreWeighImplementation : INotifyPropertyChanged
{
    #region Methods

    /// <summary>
    /// Starts the Pre Weigh.
    /// </summary>
    /// <returns>
    /// True if Pre Weigh started.
    /// </returns>
    bool StartPreWeigh ();

    /// <summary>
    /// Stops the Pre Weigh.
    /// </summary>
    /// <returns>
    /// True if Pre Weigh stopped.
    /// </returns>
    bool StopPreWeigh ();

    /// <summary>
    /// Pre Weighs a single pan.
    /// </summary>
    /// <param name="location">
    /// The location.
    /// </param>
    void PreWeighOnePan ( int location );

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current pans being Pre Weighed.
        /// </summary>
        List<IPreWeighPan> PreWeighPans { get; set; }

    /// <summary>
    /// Gets the pan that is currently weighing for the sample.
    /// </summary>
    int CurrentSamplePanPreWeighing { get; }

    /// <summary>
    /// Gets the pan that is currently weighing for the reference.
    /// </summary>
    int CurrentRefPanPreWeighing { get; }

    /// <summary>
    /// Gets the number of cycles remaining for Pre Weigh.
    /// </summary>
    int CyclesRemaining { get; }

    /// <summary>
    /// Gets the Pre Weigh State.
    /// </summary>
    PreWeightState PreWeighState { get; }

    #endregion

    #region Implementation

    /// <summary>
    /// Populates our properties from a pre weigh status command response.
    /// </summary>
    /// <param name="status">
    /// The Pre Weigh Status.
    /// </param>
    void PopulatePropertiesFromPreWeighStatus ( SDTTransducerPreWeighStatus status );

    /// <summary>
    /// Populates our Pans from a pre weigh status command response. </summary>
    /// <param name="status">
    /// The Pre Weigh Status.
    /// </param>
    void PopulatePansFromPreWeighStatus ( SDTTransducerPreWeighDataStatus status );
    #endregion
}
