using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Statuses;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.MercurySdtViewModels.ViewModels
{
    /// <summary>
    /// Interface of parameter and methods (ViewModels) exposed in <see cref="Model"/> and <see cref="Test"/> classes.
    /// </summary>

    public interface IPreWeighViewModel : ITrayConfigViewModel
    {
        /// <summary>
        /// Pre-weighs only the pans in SelectedPans.
        /// </summary>
        ICommand PreWeighSelectedCommand { get; set; }

        /// <summary>
        /// Pre-weighs every pan rather than only the selection.
        /// </summary>
        ICommand PreWeighAllCommand { get; set; }
        /// <summary>
        /// Halts a running pre-weigh; EstimatedRemainingTime then no longer applies.
        /// </summary>
        ICommand StopPreWeighCommand { get; set; }

        /// <summary>
        /// Access to Instrument level properties
        /// </summary>
        SDTInstrument SdtInstrument { get; }

        /// <summary>
        /// Contains all pans selected by user and is updated each time <see cref="TestService.ApplicationService.DialogService.ShowDialog(object, object)"/> 
        /// caused by  <see cref="SamplePansViewModel.SelectSampleCommand"/> or  <see cref="ReferencePansViewModel.SelectReferenceCommand"/> executes. 
        /// </summary>
        List<IPreWeighPan> SelectedPans { get; }

        /// <summary>
        /// <see cref="IPreWeighViewModel._timer"/>
        /// </summary>
        TimeSpan EstimatedRemainingTime { get;  }
    }
}
