using System;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    /// <summary>
    /// Contract for the autosampler page: pan loading, taring, furnace control and navigation to
    /// the tare, pre-weigh and tray configuration pages.
    /// </summary>
    public interface IAutoSamplerViewModel : IViewModel<IMercuryInstrument>, IDisposable
    {
        #region COMMANDS

        System.Windows.Input.ICommand ResetCommand { get; }

        System.Windows.Input.ICommand FurnaceCommand { get; }

        System.Windows.Input.ICommand SCommand { get; }

        System.Windows.Input.ICommand RCommand { get; }

        System.Windows.Input.ICommand SettingsCommand { get; }

        System.Windows.Input.ICommand LoadSamplePanNumberCommand { get; }

        System.Windows.Input.ICommand LoadReferencePanNumberCommand { get; }

        System.Windows.Input.ICommand TareCommand { get; }

        System.Windows.Input.ICommand TrayConfigCommand { get; }

        System.Windows.Input.ICommand TarePageCommand { get; }

        System.Windows.Input.ICommand PreweighPageCommand { get; }

        System.Windows.Input.ICommand TareEmptyBeams { get; }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Z12-18232.  If SamplePanLoaded == PanNumeberToLoad, Unload will unload properly and set back to staged state. 
        /// </summary>
        int SamplePanLoaded { get; }

        /// <summary>
        /// Z12-18232.  If ReferencePanLoaded == PanNumeberToLoad, Unload will unload properly and set back to staged state. 
        /// </summary>
        int ReferencePanLoaded { get; }

        /// <summary>
        /// Validatable so the view can reject a pan number before LoadSamplePanNumberCommand uses
        /// it.
        /// </summary>
        IValidatableProperty LoadSamplePanNumber { get; set; }

        /// <summary>
        /// Validatable so the view can reject a pan number before LoadReferencePanNumberCommand
        /// uses it.
        /// </summary>
        IValidatableProperty LoadReferencePanNumber { get; set; }

        /// <summary>
        /// Pan number for sample or reference to perform tare movement, pan knob and main view. Sets to the next available after tare. 
        /// </summary>
        int TarePanNumber { get; set; }

        /// <summary>
        /// Display text for the furnace, bound alongside FurnaceCommand.
        /// </summary>
        string FurnaceState { get; }

        string UnloadSampleTooltip { get; }

        string UnloadReferenceTooltip { get; }

        #endregion
    }
}
