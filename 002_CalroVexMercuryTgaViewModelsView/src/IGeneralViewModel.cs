/*
 * Declares the general instrument page's view model: ten commands covering furnace, two events,
 * air cooling, settings, heat exchanger, reset, load, unload and tare, alongside read-only display
 * strings and the application service. Every member is get-only, so the view binds to these values
 * and invokes the commands but never assigns them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.Variables;
using CalroVex.InstrumentMercuryTga;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.VelroLio;
namespace CalroVex.MercuryTgaViewModels.ViewModels
{
    public interface IGeneralViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand FurnaceCommand { get; }

        ICommand EventCommand { get; }

        ICommand Event2Command { get; }

        ICommand AirCoolCommand { get; }

        ICommand SettingsCommand { get; }

        ICommand HeatExchangerCommand { get; }

        ICommand ResetCommand { get; }

        ICommand LoadCommand { get; }

        ICommand UnloadCommand { get; }

        ICommand TareCommand { get; }

        /// <summary>
        /// The temperature and the furnace, air cool and heat exchanger states are exposed as
        /// strings rather than numeric or enum types.
        /// </summary>
        String TemperatureReading { get; }

        String FurnaceState { get; }

        String AirCoolState { get; }

        String HeatExchangerLocalizedState { get; }

        /// <summary>
        /// Only the Event, Event2 and Reset commands have matching tooltip strings.
        /// </summary>
        String EventToolTip { get; }

        String Event2ToolTip { get; }

        String ResetToolTip { get; }

        IApplicationService ApplicationService { get; }
    }
}
