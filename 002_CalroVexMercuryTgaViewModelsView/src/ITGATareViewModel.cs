/*
 * Extends the tray configuration view model contract for TGA tare work. It adds the TGA
 * instrument, a visibility callback, a settable command to clear all tares, and a read-only
 * progress tray control.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.InstrumentMercuryTga;

using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    public interface ITGATareViewModel : MercuryCommonViewModels.ViewModel.ITrayConfigViewModel
    {
        /// <summary>
        ///     Gets the <see cref="TGAInstrument" />.
        /// </summary>
        TGAInstrument TgaInstrument { get; }

        /// <summary>
        /// Receives the new visibility as a flag: true when the view becomes visible and false when
        /// it is hidden.
        /// </summary>
        void VisibleChanged(Boolean visible);

        /// <summary>
        ///     Gets or sets the <see cref="ClearAllTareCommand" />.
        /// </summary>
        ICommand ClearAllTareCommand { get; set; }

        ProgressTrayControl TrayProgressControl { get; }
    }
}
