using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Contract for the humidity auto calibration, which is built from an equilibrate, an
    /// isothermal and two humidity ramp segments.
    /// </summary>
    public interface IHumidityAutoCalViewModel : IViewModel<ICalibrationService>
    {
        /// <summary>
        /// The equilibrate in the auto calibration
        /// </summary>
        EquilibrateSegment GlobalEquilibrateSegment { get; set; }

        /// <summary>
        /// The isothermal in the auto calibration
        /// </summary>
        IsoThermalSegment GlobalIsoSegment { get; set; }

        /// <summary>
        /// The first ramp in the auto calibration
        /// </summary>
        MercuryRampHumiditySegment GlobalRampHumiditySegment1 { get; set; }

        /// <summary>
        /// The second ramp in the auto calibration
        /// </summary>
        MercuryRampHumiditySegment GlobalRampHumiditySegment2 { get; set; }

        /// <summary>
        /// The add method command on the datagrid
        /// </summary>
        ICommand DataGridAddCommand { get; set; }

        /// <summary>
        /// The removal command on the datagrid
        /// </summary>
        ICommand DataGridRemoveCommand { get; set; }
    }
}
