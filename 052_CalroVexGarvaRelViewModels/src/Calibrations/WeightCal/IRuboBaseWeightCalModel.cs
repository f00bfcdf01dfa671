/*
 * Collects what the weight calibration models share over IMercuryInstrument with change
 * notification: start and stop commands, read-only localized status and step text, and a settable
 * application service.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
	/// <summary>
	/// Base interface for MercuryWeightCal models
	/// </summary>
	public interface IRuboBaseWeightCalModel : IViewModel<IMercuryInstrument>, INotifyPropertyChanged
	{
		IApplicationService ApplicationService { get; set; }
		string LocalizedStatus { get; }
		string LocalizedStep { get; }
		ICommand StopCommand { get; }
		ICommand StartCommand { get; }
	}
}
