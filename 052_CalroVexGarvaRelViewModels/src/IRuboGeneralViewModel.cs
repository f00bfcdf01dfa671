using System.ComponentModel;
using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels
{
    /// <summary>
    /// Interface for the rubo general view model
    /// </summary>
    public interface IRuboGeneralViewModel : IViewModel<IMercuryInstrument>, INotifyPropertyChanged
    {
        /// <summary>
        /// A command to enable the opening of the furnace
        /// </summary>
        ICommand FurnaceCommand { get; }

        /// <summary>
        /// A command for opening the settings menu for the instrument
        /// </summary>
        ICommand SettingsCommand { get; }

        /// <summary>
        /// A string for the furnace status
        /// </summary>
        string FurnaceState { get; }

        /// <summary>
        /// String for event configuration
        /// </summary>
        string EventToolTip { get; }

        /// <summary>
        /// Command for open / closing event settings menu
        /// </summary>
        ICommand EventCommand { get; }
    }
}
