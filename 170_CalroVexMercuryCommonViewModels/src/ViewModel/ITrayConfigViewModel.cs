/*
 * Declares the tray configuration contract over ITestService: separate reference and sample pan
 * lists, save and load commands for disk, and a close command.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ITrayConfigViewModel : IViewModel<ITestService>
	{
        ICommand SaveToDisk { get; }
        ICommand LoadFromDisk { get; }
        List<IThermalPan> ReferencePans { get; }
        List<IThermalPan> SamplePans { get; }
        ICommand CloseView { get; }
	}
}
