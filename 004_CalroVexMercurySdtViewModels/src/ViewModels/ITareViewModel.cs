using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.InstrumentMercurySdt;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    /// <summary>
    /// Contract for the tare page, which shares the tray configuration contract with the pre-weigh
    /// page.
    /// </summary>
    public interface ITareViewModel : ITrayConfigViewModel
    {
        /// <summary>
        /// Tares only the pans in SelectedPans.
        /// </summary>
        ICommand TareSelectedCommand { get; set; }

        /// <summary>
        /// Selects all pans or clears the selection, as one toggle.
        /// </summary>
        ICommand ToggleAllSelectionsCommand { get; set; }
        ICommand StopTareCommand { get; set; }
        /// <summary>
        /// Clears the stored tare values of all pans, unlike StopTareCommand, which only halts a
        /// running tare.
        /// </summary>
        ICommand ClearAllTareCommand { get; set; }

        /// <summary>
        /// Binds to the RadioButton "ItemsSource" property to update Tare Labels in "TareRadioButtonGroup" (TareParametersAndLabels.xaml).
        /// Combines <see cref="TareRadioButtonGroupViewModel"/> and <see cref="NextTareViewModel"/>
        /// </summary>
        IEnumerable<MercurySensorLocation> TareTypeValues { get; }

        /// <summary>
        /// Access to Instrument level properties
        /// </summary>
        SDTInstrument SdtInstrument { get; }

        /// <summary>
        /// Contains all pans selected by user and is updated each time <see cref="TestService.ApplicationService.DialogService.ShowDialog(object, object)"/> 
        /// caused by  <see cref="SamplePansViewModel.SelectSampleCommand"/> or  <see cref="ReferencePansViewModel.SelectReferenceCommand"/> executes. 
        /// </summary>
        List<ITareablePan> SelectedPans { get; }
        /// <summary>
        /// <see cref="ITareViewModel._timer"/>
        /// </summary>
        TimeSpan EstimatedRemainingTime { get; }
    }
}
