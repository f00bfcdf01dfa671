using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <inheritdoc cref="IViewModel{T}" />
    /// <summary>
    /// This is the View Model interface for cell conditioning Autocalibration
    /// </summary>
    public interface ICellConditioningAutoCalViewModel : IViewModel<ICalibrationService>, INotifyPropertyChanged
    {

        /// <summary>
        /// SelectedPanType is read-only, so it is changed through the view model's own logic.
        /// </summary>
        List<MercuryPanType> PanTypeList { get; set; }
        MercuryPanType SelectedPanType { get; }
    }
}
