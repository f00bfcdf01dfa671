/*
 * Declares the contract for the isothermal cell-constant page: one shared IDscTest, a validated
 * pulse width, an isothermal time segment, and an observable list of temperature rows with add and
 * remove commands. Only CommonTest has a setter, and the other references cannot be replaced
 * through this interface.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDSCTestService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model for the isothermal cell-constant calibration page.
    /// </summary>
    public interface IIsothermalCellConstantAutoCalViewModel : IViewModel<ICalibrationService>, INotifyPropertyChanged
    {
        IDscTest CommonTest { get; set; }
        ValidatedPulseWidth PulseWidth { get; }
        IsoThermalSegment IsothermalTimeSegment { get; }
        ObservableCollection<IsothermalTemperatureRow> TemperatureRows { get; }
        ICommand AddTemperatureCommand { get; }
        ICommand RemoveTemperatureCommand { get; }
    }
}
