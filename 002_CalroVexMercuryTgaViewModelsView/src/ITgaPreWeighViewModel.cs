/*
 * Specifies the TGA pre-weigh view model on top of the tray configuration contract: the TGA
 * instrument, a visibility callback and a progress tray control.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CalroVex.MercuryCommonViewModels.ViewModel;

using CalroVex.InstrumentMercuryTga;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    /// <summary>
    /// An interface for the TGA pre-weigh view model.
    /// </summary>
    public interface ITgaPreWeighViewModel : ITrayConfigViewModel
    {
        TGAInstrument TgaInstrument { get; }

        void VisibleChanged(Boolean visible);

        /// <summary>
        /// Unlike the tare view model's control, this progress tray control has a setter.
        /// </summary>
        ProgressTrayControl TrayProgressControl { get; set; }
    }
}
