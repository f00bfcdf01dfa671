/*
 * Contract for a disposable general instrument view model over the Mercury instrument, exposing
 * get-only commands and display state.
 */
using System;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    public interface IGeneralViewModel : IViewModel<IMercuryInstrument>, IDisposable
    {
        #region COMMANDS
        /// <summary>
        /// Commands are get-only, so views bind to the instances the implementation creates.
        /// </summary>
        System.Windows.Input.ICommand FurnaceCommand { get; }

        System.Windows.Input.ICommand EventCommand { get; }

        System.Windows.Input.ICommand AirCoolCommand { get; }

        System.Windows.Input.ICommand SettingsCommand { get; }

        System.Windows.Input.ICommand TareCommand { get; }

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Reading and states are typed as strings, so views bind to text rather than to numeric or
        /// enum values.
        /// </summary>
        string TemperatureReading { get; }

        string FurnaceState { get; }

        string AirCoolState { get; }

        string EventToolTip { get; }
        #endregion
    }
}
