/*
 * Adjusts the base calibration data tab's selection for SA. One path empties the selected
 * calibrations, and another rebuilds them from the chosen calibration set by matching each set
 * entry to a loaded calibration. Each rebuild assigns a new list to Model.SelectedCalibrations
 * instead of editing the current one.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData
{
    /// <summary>
    /// Data tab for SA
    /// </summary>
    public class SaCalibrationDataTabViewModel : BaseCalibrationDataTabViewModel, ISaCalibrationDataTabViewModel // Public because used by the GenericDialog
    {
        #region Constructors

        /// <inheritdoc />
        public SaCalibrationDataTabViewModel()
        { }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void UpdateSelectedCalibrations()
        {
            // Any previous selection is discarded, because the model always receives a new, empty
            // list.
            var newSelectedCalibrationsList = new List<ICalibrationSummaryBase>();

            // Update the selected calibrations with the new value
            Model.SelectedCalibrations = newSelectedCalibrationsList;
        }
        
        /// <inheritdoc />
        protected override void UpdateLists()
        {
            var list = Model.AllCalibrations;
        }

        /// <inheritdoc />
        protected override void InitializeSelected()
        {
            if (!InstrumentService.Cortex.IsOnline) return;
        }

        protected override void UpdateSelectedCalSets()
        {
            // With no set chosen, the current selection is left unchanged.
            if (SelectedCalSet == null) return;

            var newSelectedCalibrationsList = new List<ICalibrationSummaryBase>();

            // Each set entry pairs a calibration type (Key) with a GUID (Value), and the rebuilt
            // list follows the set's order.
            foreach (var cal in SelectedCalSet.Calibrations)
            {
                // An entry matches only when both the GUID and the type agree. Entries with no
                // loaded match are skipped, and when several loaded calibrations match,
                // FirstOrDefault adds only the first.
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value &&
                                               ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key))
                {
                    newSelectedCalibrationsList.Add(Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value &&
                                               ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key));
                }
            }

            Model.SelectedCalibrations = newSelectedCalibrationsList;
        }

        #endregion
    }
}
