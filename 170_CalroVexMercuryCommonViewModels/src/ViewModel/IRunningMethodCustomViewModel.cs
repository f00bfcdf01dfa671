/*
 * Declares the running method contract over ITestService: edit, skip, cancel, show procedure and
 * segment popup commands, with read-only IsRunning and AllowEdit flags.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IRunningMethodCustomViewModel : IViewModel<ITestService> //this is explicity interfaced back to Testservice
	{
        ICommand EditCommand { get; }
        ICommand SkipCommand { get; }
        ICommand CancelCommand { get; }
        ICommand ShowProcedureCommand { get; }
        ICommand PopupSegmentsCommand { get; }
        bool IsRunning { get; }
        /// <summary>
        /// AllowEdit is exposed apart from IsRunning, so this contract does not tie edit
        /// availability to run state.
        /// </summary>
        bool AllowEdit { get; }
	}
}
