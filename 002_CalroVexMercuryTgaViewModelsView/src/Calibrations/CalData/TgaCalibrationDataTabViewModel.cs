/*
 * Maintains two independent calibration selections for a TGA calibration-data tab:
 * Temperature-type entries (the "Curie" lists) and CalibrationTgaDta entries. UpdateLists splits
 * Model.AllCalibrations by type into the two Available lists. InitializeSelected picks starting
 * selections from what the online instrument reports, and UpdateSelectedCalSets applies the
 * type-to-GUID pairs of a chosen calibration set. Every selection change flows through a setter
 * that rebuilds Model.SelectedCalibrations, records LastSelectedCalData and refreshes
 * DeleteCalData's CanExecute. Every entry's InstrumentResponse is cast to IMercuryCalibration, so
 * the code expects all entries to be of that kind.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.CalData
{
    public class TgaCalibrationDataTabViewModel : BaseCalibrationDataTabViewModel, ITgaCalibrationDataTabViewModel
    {
        #region Constructors

        public TgaCalibrationDataTabViewModel() : base()
        {
        }

        #endregion

        #region Members

        /// <summary>
        /// Holds the chosen Temperature-type summary, or null when none applies.
        /// </summary>
        private ICalibrationSummaryBase _selectedCurieCalData;
        public ICalibrationSummaryBase SelectedCurieCalData
        {
            get
            {
                return _selectedCurieCalData;
            }
            set
            {
                // Order matters: the field is stored before UpdateSelectedCalibrations reads it
                // back, and the delete command is re-evaluated last so its enabled state reflects
                // the new selection.
                this._selectedCurieCalData = value;
                this.RaisePropertyChanged("SelectedCurieCalData");
                UpdateSelectedCalibrations();
                this.LastSelectedCalData = value;
                Common.PrismUtility.StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(DeleteCalData, this.Dispatcher);
            }
        }

        private List<ICalibrationSummaryBase> _availableCurieCalData;

        public List<ICalibrationSummaryBase> AvailableCurieCalData
        {
            get { return _availableCurieCalData; }
            set {
                this._availableCurieCalData = value;
                this.RaisePropertyChanged("AvailableCurieCalData");
            }
        }

        /// <summary>
        /// Holds the chosen CalibrationTgaDta summary, and its setter follows the same sequence as
        /// the Temperature one.
        /// </summary>
        private ICalibrationSummaryBase _selectedDtaCalibration;
        public ICalibrationSummaryBase SelectedDtaCalibration
        {
            get
            {
                return _selectedDtaCalibration;
            }
            set
            {
                this._selectedDtaCalibration = value;
                this.RaisePropertyChanged("SelectedDtaCalibration");
                UpdateSelectedCalibrations();
                this.LastSelectedCalData = value;
                Common.PrismUtility.StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(DeleteCalData, this.Dispatcher);
            }
        }

        private List<ICalibrationSummaryBase> _availableDtaCalibration;

        public List<ICalibrationSummaryBase> AvailableDtaCalibration
        {
            get { return _availableDtaCalibration; }
            set {
                this._availableDtaCalibration = value;
                this.RaisePropertyChanged("AvailableDtaCalibration");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The list is rebuilt from scratch, with the TGA/DTA entry first. For example, TGA/DTA A
        /// plus Temperature B gives [A, B], while Temperature B alone gives [B]; with neither
        /// selected, an empty list is assigned rather than null.
        /// </summary>
        protected override void UpdateSelectedCalibrations()
        {
            List<ICalibrationSummaryBase> calSummaries = new List<ICalibrationSummaryBase>();

            if (SelectedDtaCalibration != null)
            {
                calSummaries.Add(SelectedDtaCalibration);
            }

            if (SelectedCurieCalData != null)
            {
                calSummaries.Add(SelectedCurieCalData);
            }

            this.Model.SelectedCalibrations = calSummaries;
        }

        protected override void UpdateLists()
        {
            //Can be null if the calibrationset is invalid
            if (Model.AllCalibrations == null)
            {
                return;
            }

            List<ICalibrationSummaryBase> temp = new List<ICalibrationSummaryBase>();

            // A filter that keeps Temperature entries in their original order; the same pattern
            // fills the TGA/DTA list below.
            foreach (ICalibrationSummaryBase item in (Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature)))
            {
                temp.Add(item);
            }

            AvailableCurieCalData = temp;
            // The selected items are re-announced after each list is replaced, so a bound selector
            // re-matches its current item against the new list.
            RaisePropertyChanged("SelectedCurieCalData");

            temp = new List<ICalibrationSummaryBase>();
            foreach (ICalibrationSummaryBase item in(Model.AllCalibrations.Where(item => ((IMercuryCalibration) item.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTgaDta)))
            {
                temp.Add(item);
            }

            AvailableDtaCalibration = temp;
            RaisePropertyChanged("SelectedDtaCalibration");
        }

        /// <summary>
        /// Nothing is selected while the instrument is offline. When it is online, each type is
        /// handled separately: if the instrument reports a calibration of that type, the entry with
        /// the same GUID is chosen. Otherwise a fallback from the available list is used.
        /// </summary>
        protected override void InitializeSelected()
        {
            var LInstrument = InstrumentService.Cortex;

            if (!LInstrument.IsOnline)
            {
                return;
            }

            //Can be null if the calibrationset is invalid
            if (Model.AllCalibrations == null)
            {
                return;
            }

            if (LInstrument.Calibrations.ContainsKey(CalibrationTypes.Temperature))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature))
                {
                    var calSetIds = from temp in Model.AllCalibrations
                        where (((IMercuryCalibration) temp.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature)
                        select temp;

                    // When the instrument's GUID is not among AllCalibrations, the Temperature
                    // selection is left as it was rather than cleared.
                    if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)LInstrument.Calibrations[CalibrationTypes.Temperature]).GUID))
                    {
                        SelectedCurieCalData = calSetIds.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)LInstrument.Calibrations[CalibrationTypes.Temperature]).GUID);                        
                    }
                }
            }
            else
            {
                if (AvailableCurieCalData == null || AvailableCurieCalData.Count == 0)
                {
                    SelectedCurieCalData = null;
                }
                else
                {
                    // LastUnsetCal is used only if ValidateLastUnsetCal accepts it for
                    // Temperature; otherwise the first Temperature entry is used, or null if none
                    // exists.
                    SelectedCurieCalData = ValidateLastUnsetCal(CalibrationTypes.Temperature)
                        ? LastUnsetCal
                        : Model.AllCalibrations.FirstOrDefault(x =>
                            ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);
                }
            }

            if (LInstrument.Calibrations.ContainsKey(CalibrationTypes.CalibrationTgaDta))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTgaDta))
                {
                    var calSetIds = from temp in Model.AllCalibrations
                                    where (((IMercuryCalibration)temp.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTgaDta)
                                    select temp;

                    if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)LInstrument.Calibrations[CalibrationTypes.CalibrationTgaDta]).GUID))
                    {
                        SelectedDtaCalibration = calSetIds.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)LInstrument.Calibrations[CalibrationTypes.CalibrationTgaDta]).GUID);
                    }
                }
            }
            else
            {
                // The TGA/DTA fallback has no LastUnsetCal step and always takes the first
                // CalibrationTgaDta entry when the available list is non-empty.
                if (AvailableDtaCalibration == null || AvailableDtaCalibration.Count == 0)
                {
                    SelectedDtaCalibration = null;
                }
                else
                {
                    if (Model.AllCalibrations.Any(x =>
                        ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTgaDta))
                    {
                        SelectedDtaCalibration = Model.AllCalibrations.First(x =>
                            ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == CalibrationTypes.CalibrationTgaDta);
                    }
                }
            }
        }

        /// <summary>
        /// Each (type, GUID) pair in the selected set is resolved to a summary in AllCalibrations.
        /// A pair with no match sets that type's selection to null, and types other than the two
        /// handled here are ignored. For example, {Temperature: g1} with no g1 entry clears the
        /// Temperature selection but leaves the TGA/DTA selection untouched.
        /// </summary>
        protected override void UpdateSelectedCalSets()
        {
            if (SelectedCalSet == null)
            {
                return;
            }

            foreach (var cal in SelectedCalSet.Calibrations)
            {
                ICalibrationSummaryBase calSummary = null ;

                // Both GUID and type must match, so a GUID found under another type does not
                // count.
                if (Model.AllCalibrations.Any(x =>
                    ((IMercuryCalibration) x.InstrumentResponse).GUID == cal.Value &&
                    ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == cal.Key))
                {
                    calSummary = Model.AllCalibrations.FirstOrDefault(x =>
                        ((IMercuryCalibration) x.InstrumentResponse).GUID == cal.Value &&
                        ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == cal.Key);
                }

                switch (cal.Key)
                {
                    case CalibrationTypes.Temperature:
                        SelectedCurieCalData = calSummary;
                        break;
                    case CalibrationTypes.CalibrationTgaDta:
                        SelectedDtaCalibration = calSummary;
                        break;
                }
            }
        }

        #endregion
    }
}
