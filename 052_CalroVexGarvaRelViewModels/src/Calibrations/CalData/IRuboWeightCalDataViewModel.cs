/*
 * Declares a weight calibration data view model over IMercuryInstrument that notifies property
 * changes and exposes only a read-only application service.
 */
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.CalData
{
	public interface IRuboWeightCalDataViewModel : IViewModel<IMercuryInstrument>, INotifyPropertyChanged
	{
		IApplicationService ApplicationService { get; }
	}
}
