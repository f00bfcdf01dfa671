/*
 * Declares the contract for the auto-sampler panel, a view model over IMercuryInstrument that is
 * also IDisposable, so whoever holds it should dispose it. It exposes lid, reset, settings, tray
 * and pan-loading commands, plus SCommand and RCommand. Pan numbers are validatable inputs, three
 * for samples and one for the reference, beside read-only lid and tooltip text.
 */
using System;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryDsc;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;


namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public interface IAutoSamplerViewModel : IViewModel<IMercuryInstrument>, IDisposable
    {
        ICommand LidCommand { get; }
        ICommand ResetCommand { get; }
        ICommand SCommand { get; }
        ICommand RCommand { get; }

        ICommand SettingsCommand { get; }
        ICommand TrayConfigCommand { get; }
        ICommand LoadSamplePanNumberCommand { get; }
        ICommand LoadReferencePanNumberCommand { get; }

        IValidatablePropertyInclusions LoadSamplePanNumber { get; set; }
        IValidatablePropertyInclusions LoadSamplePanNumberB { get; set; }
        IValidatablePropertyInclusions LoadSamplePanNumberC { get; set; }
        IValidatablePropertyInclusions LoadReferencePanNumber { get; set; }
        string LidState { get; }
        string UnloadSampleTooltip { get; }
        string UnloadReferenceTooltip { get; }
    }
}
