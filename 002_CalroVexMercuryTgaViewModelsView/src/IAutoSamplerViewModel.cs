/*
 * Contract for the autosampler view model over an IMercuryInstrument. It exposes the screen's
 * command set and the pan numbers the commands act on.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    public interface IAutoSamplerViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand ResetCommand { get; }
        ICommand FurnaceCommand { get; }
        ICommand SCommand { get; }
        ICommand SettingsCommand { get; }
        ICommand LoadSamplePanNumberCommand { get; }
        ICommand TareCommand { get; }
        ICommand TrayConfigCommand { get; }
        ICommand TarePageCommand { get; }
        ICommand PreweighPageCommand { get; }
        ICommand PanToFrontCommand { get; }
        
        /// <summary>
        /// Read-only values report instrument state, while the settable pan numbers are the inputs
        /// the load, pan-to-front and tare commands use.
        /// </summary>
        int SamplePanLoaded { get; }
        int LoadSamplePanNumber { get; set; }
        int PanToFrontNumber { get; set; }
        int TarePanNumber { get; set; }
        string FurnaceState { get; }
        string UnloadSampleTooltip { get; }
    }
}
