using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations
{
    /// <summary>
    /// Contract for the SDT calibration data tab. Each Selected property is expected to be one of
    /// the entries in the matching Available list.
    /// </summary>
    public interface ISdtCalibrationDataTabViewModel : IBaseCalibrationDataTabViewModel
    {
        #region Calibration Datum Properties

        /// <summary>
        /// Gets or sets the selected Heat Flow calibration.
        /// </summary>
        /// <value>
        /// The selected Heat Flow calibration.
        /// </value>
        ICalibrationSummaryBase SelectedHeatFlowCalibration { get; set; }

        /// <summary>
        /// Gets or sets the selected Baseline calibration.
        /// </summary>
        /// <value>
        /// The selected Baseline calibration.
        /// </value>
        ICalibrationSummaryBase SelectedBaselineCalibration { get; set; }

        /// <summary>
        /// Gets or sets the selected K-Cell calibration.
        /// </summary>
        /// <value>
        /// The Selected K-Cell calibration.
        /// </value>
        ICalibrationSummaryBase SelectedKcellData { get; set; }

        /// <summary>
        /// Display string for K-CELL data constants fetched from instrument.
        /// </summary>
        ObservableCollection<KCellDataItemViewModel> KCellDataItems { get; set; }

        /// <summary>
        /// Gets or sets the selected temperature calibration.
        /// </summary>
        /// <value>
        /// The selected temperature calibration.
        /// </value>
        ICalibrationSummaryBase SelectedTempCalData { get; set; }

        /// <summary>
        /// Gets or sets the selected weight calibration.
        /// </summary>
        /// <value>
        /// The selected weight calibration.
        /// </value>
        ICalibrationSummaryBase SelectedWeightCal { get; set; }

        /// <summary>
        /// Gets or sets the selected dual delta temperature calibration.
        /// </summary>
        /// <value>
        /// The selected dual delta temperature calibration.
        /// </value>
        ICalibrationSummaryBase SelectedDualDeltaTCal { get; set; }

        /// <summary>
        /// Gets or sets the selected dual weight calibration.
        /// </summary>
        /// <value>
        /// The selected dual weight calibration.
        /// </value>
        ICalibrationSummaryBase SelectedDualWeightCal { get; set; }


        /// <summary>
        /// Gets or sets the selected reversing heat capacity calibration.
        /// </summary>
        /// <value>
        /// The selected reversing heat capacity calibration.
        /// </value>
        ICalibrationSummaryBase SelectedRevHeatCap { get; set; }


        #endregion

        #region Available Datum Data Properties

        /// <summary>
        /// Gets or sets the available k cell data.
        /// </summary>
        /// <value>
        /// The available k cell data.
        /// </value>
        List<ICalibrationSummaryBase> AvailableKCellData { get; set; }

        /// <summary>
        /// Gets or sets the available temperature calibration data.
        /// </summary>
        /// <value>
        /// The available temperature calibration data.
        /// </value>
        List<ICalibrationSummaryBase> AvailableTempCalData { get; set; }

        /// <summary>
        /// Gets or sets the available Heat Flow calibrations.
        /// </summary>
        /// <value>
        /// The available Heat Flow calibrations.
        /// </value>
        List<ICalibrationSummaryBase> AvailableHeatFlowCalibrations { get; set; }

        /// <summary>
        /// Gets or sets the available Baseline calibrations.
        /// </summary>
        /// <value>
        /// The available Baseline calibrations.
        /// </value>
        List<ICalibrationSummaryBase> AvailableBaselineCalibrations { get; set; }

        /// <summary>
        /// Gets or sets the available dual weight calibrations.
        /// </summary>
        /// <value>
        /// The available dual weight calibrations.
        /// </value>
        List<ICalibrationSummaryBase> AvailableDualWeightCalibrations { get; set; }

        /// <summary>
        /// Gets or sets the available dual delta t calibrations.
        /// </summary>
        /// <value>
        /// The available dual delta t calibrations.
        /// </value>
        List<ICalibrationSummaryBase> AvailableDualDeltaTCalibrations { get; set; }

        /// <summary>
        /// Gets or sets the available reversing heat capacity 
        /// </summary>
        /// <value>
        /// The available reversing heat capacity calibrations.
        /// </value>
        List<ICalibrationSummaryBase> AvailableRevHeatCpData { get; set; }

        #endregion
    }
}
