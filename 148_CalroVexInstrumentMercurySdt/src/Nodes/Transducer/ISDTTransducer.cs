namespace CalroVex.InstrumentMercurySdt.Nodes.Transducer;

using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentMercury;

/// <summary>
/// Represents the Mercury SDT Transducer instrument Node object.
/// </summary>
public interface ISDTTransducer : IMercuryTransducer
{
    #region Properties

    /// <summary>
    /// Gets the currently reference pan whose tare is underway.
    /// </summary>
    /// <returns>
    /// A MercuryTareStatusItem object.
    /// </returns>
    MercuryTareStatusItem CurrentReferencePanTaring { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the Pan Type with Blind Tare capablity.
    /// </summary>
    /// <param name="panNumber">
    /// The pan number.
    /// </param>
    /// <param name="panType">
    /// The pan type.
    /// </param>
    /// <returns>
    /// True if successful.
    /// </returns>
    bool SetTarePanPanType ( int panNumber, MercuryPanTypesEnum panType );

    /// <summary>
    /// Sets the Pan Sensor Location.
    /// </summary>
    /// <param name="panNumber">
    /// The pan number.
    /// </param>
    /// <param name="location">
    /// The location.
    /// </param>
    /// <returns>
    /// True if successful.
    /// </returns>
    bool SetPanSensorLocation ( int panNumber, MercurySensorLocation location );

    /// <summary>
    /// Sets all pans to be tared at next tare.
    /// </summary>
    /// <param name="panLocations">
    /// The pan Locations.
    /// </param>
    /// <returns>
    /// True if successful.
    /// </returns>
    bool SetPansToTare ( List<int> panLocations );

    /// <summary>
    /// Sets all pans to not be tared at next tare.
    /// </summary>
    void UnSelectAllTarePans ();

    /// <summary>
    /// Gets an interface to all the Pre Weigh capabilities.
    /// </summary>
    /// <returns>
    /// A PreWeighImplementation object.
    /// </returns>
    PreWeighImplementation PreWeigh { get; }

    /// <summary>
    /// Forces a tare and ignores the length of time to tare is set to.
    /// </summary>
    /// <returns>
    /// True if successful.
    /// </returns>
    bool ForceTare ();

    /// <summary>
    /// Sets all pans to be tared at next tare.
    /// </summary>
    void SelectAllTarePans ();

    /// <summary>
    /// Resets the furnace life.
    /// </summary>
    /// <returns>
    /// True if successful.
    /// </returns>
    bool ResetFurnaceLife ();

    /// <summary>
    /// Refreshes the furnace time.
    /// </summary>
    void RefreshFurnaceTime ();

    /// <summary>
    /// Gets the Furnace Life info.
    /// </summary>
    /// <returns>
    /// A SDTTransducerGetFurnaceLifeParametersResponse object.
    /// </returns>
    SDTTransducerGetFurnaceLifeParametersResponse FurnaceLifeInfo { get; }
    #endregion
}
