using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel.Scheduling
{
	/// <summary>
	/// Dialog contract for adding a scheduled item; RequestCloseDialog lets the model close its
	/// view.
	/// </summary>
	public interface ISchedulingAddViewModel : IViewModel<ISchedulingService>
	{
		IMercuryInstrument InstrumentService { set; get; }
		void RequestCloseDialog();
    }

	public interface ISchedulingTabViewModel : IViewModel<ISchedulingService>
	{
		/// <summary>
		/// The schedule entry RemoveCommand acts on.
		/// </summary>
		ScheduleItem SelectedItem { get; set; }	 

		/// <summary>
		/// command to delete an item from the queue 
		/// </summary>
		ICommand RemoveCommand { get; }

		/// <summary>
		/// list of strings to be displayed in the corner anotation
		/// </summary> 
		List<string> ScheduledQueue { get; }
	}
}
