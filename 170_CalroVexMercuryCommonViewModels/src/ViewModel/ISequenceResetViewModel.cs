/*
 * Declares the sequence reset contract over ITestService. It has main and sub selection commands,
 * OK and cancel commands, and enable flags. It also holds a count to create and checkbox flags for
 * the delete, create, clear, append and insert choices.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ISequenceResetViewModel : IViewModel<ITestService>
	{
        ICommand OkCommand { get; }
        ICommand CancelCommand { get; }
        ICommand MainSelctionCommand { get; }
        ICommand SubSelctionCommand { get; }
		bool EnableSubCommands { get; }
		bool EnableOk { get; }
		/// <summary>
		/// Typed as uint, so the count can never be negative, though zero is still a valid value.
		/// </summary>
		uint NumberToCreate { get; set;  }

		bool DeleteAllChecked { get; set; }
		bool DeleteAllExceptSelectedChecked { get; set; }
		bool DeleteAllExceptScheduledChecked { get; set; }
		bool CreateChecked { get; set; }
		bool ClearChecked { get; set; }
		bool AppendChecked { get; set; }
		bool InsertChecked { get; set; }
	}
}
