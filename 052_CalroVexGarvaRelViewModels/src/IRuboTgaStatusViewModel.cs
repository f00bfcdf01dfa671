using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.GarvaRel.ViewModels
{
    /// <summary>
    /// Interface of the Rubo Status Viewmodel
    /// </summary>
    public interface IRuboTgaStatusViewModel : IStatusViewModel, IViewModel<IMercuryInstrument>, INotifyPropertyChanged
    {
	    /// <summary>
	    /// A string containing the
	    /// current pressure reading.
	    /// </summary>
	    string PressureReading { get; }
    }
}
