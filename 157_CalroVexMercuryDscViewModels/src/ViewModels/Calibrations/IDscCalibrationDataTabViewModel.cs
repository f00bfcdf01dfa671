/*
 * Declares the contract for the DSC calibration-data tab, a view model over ICalibrationService.
 * Every calibration kind has a settable selected summary. Kcell, temperature, direct and reversing
 * heat capacity, and isothermal Kcell also have a settable list of available summaries, while T1
 * and Tzero have only the selection. Two read-only flags concern showing the heat-capacity data.
 */
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;


namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations
{

    /// <inheritdoc />
    /// <summary>
    /// This is the view model interface for Dsc Calibration Data tab
    /// </summary>
    public interface IDscCalibrationDataTabViewModel : IViewModel<ICalibrationService>
    {
        ICalibrationSummaryBase SelectedT1CalData { get; set; }
        ICalibrationSummaryBase SelectedTzeroCalData { get; set; }
        ICalibrationSummaryBase SelectedKcellData { get; set; }
        ICalibrationSummaryBase SelectedTempCalData { get; set; }
        ICalibrationSummaryBase SelectedDirectHeatCap { get; set; }

        ICalibrationSummaryBase SelectedRevHeatCap { get; set; }

        List<ICalibrationSummaryBase> AvailableKCellData { get; set; }
        List<ICalibrationSummaryBase> AvailableTempCalData { get; set; }
        List<ICalibrationSummaryBase> AvailableDirectCpData { get; set; }

        List<ICalibrationSummaryBase> AvailableRevHeatCpData { get; set; }
        ICalibrationSummaryBase SelectedIsothermalKcellData { get; set; }
        List<ICalibrationSummaryBase> AvailableIsothermalKCellData { get; set; }

        bool ShowReversingHeatCapacityCalData { get; }
        bool ShowDirectHeatCapacityCalData { get; }

    }
}
