/*
 * Declares the autosampler view model over IMercuryInstrument. It has commands for reset, furnace,
 * unload, settings, loading, taring, tray configuration, page switching and moving a pan to the
 * front. It also exposes validatable pan-number inputs, the loaded pan, furnace state and an
 * unload tooltip.
 */
using System;
using System.Windows.Input;


using CalroVex.Common.PublicInterfaces.PrismUtility;
 
using CalroVex.Thermal.Mercury.InstrumentSupport;

 


using CalroVex.VelroLio.SupportClasses.Validators;
 
namespace CalroVex.MercurySaViewModels.ViewModels
{
    public interface IAutoSamplerViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand ResetCommand { get; }

        ICommand FurnaceCommand { get; }

        ICommand UnloadCommand { get; }

        ICommand SettingsCommand { get; }

        ICommand LoadSamplePanNumberCommand { get; }

        ICommand TareCommand { get; }

        ICommand TrayConfigCommand { get; }

        ICommand TarePageCommand { get; }

        ICommand PreweighPageCommand { get; }

        ICommand PanToFrontCommand { get; }

        int SamplePanLoaded { get; }

        /// <summary>
        /// Pan numbers typed by users are validatable properties, while the loaded pan is a plain
        /// read-only int.
        /// </summary>
        IValidatableProperty LoadSamplePanNumber { get; set; }

        IValidatableProperty PanToFrontNumber { get; set; }

        IValidatableProperty TarePanNumber { get; set; }

        string FurnaceState { get; }

        String UnloadSampleTooltip { get; }
    }
}
