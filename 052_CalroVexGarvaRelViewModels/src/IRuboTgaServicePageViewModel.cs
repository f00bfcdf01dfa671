/*
 * Defines a service page view model over IMercuryInstrument with two pairs of properties for
 * calibration and room temperature data. In each pair, a read-only IMercuryCalibration sits beside
 * a settable binary readable/writable value. Commands apply, get or add calibration rows, reset
 * furnace time, refresh time and apply room temperature.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels
{
    public interface IRuboTgaServicePageViewModel : IViewModel<IMercuryInstrument>, INotifyPropertyChanged
    {
        IMercuryCalibration CurieCalOnInstrument { get; }
        IMercuryCalibrationBinaryReadableWritable CurieCalToSet { get; set; }
        ICommand ApplyCurieCalibration { get; }
        ICommand GetCurieCalibration { get; }
        ICommand AddCurieCalibrationRow { get; }
        ICommand ResetFurnaceTime { get; }
        ICommand RefreshTime { get; }
        ICommand ApplyRoomTemp { get; }
        IMercuryCalibrationBinaryReadableWritable RoomTemperature { get; set; }
        IMercuryCalibration RoomTemperatureOnInstrument { get; set; }
        IApplicationService ApplicationService { get; }
    }
}
