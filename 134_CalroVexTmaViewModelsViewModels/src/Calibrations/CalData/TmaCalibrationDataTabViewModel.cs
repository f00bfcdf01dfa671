/*
 * Keeps one chosen calibration summary for each of three calibration types (Temperature, CTE and
 * MTMACTE), along with the list of summaries of each type that can be chosen. UpdateLists splits
 * Model.AllCalibrations into the three lists by the CalibrationType of each item's
 * InstrumentResponse. InitializeSelected picks a starting choice per type from the calibrations
 * the instrument reports, or from a fallback. UpdateSelectedCalSets applies a saved set by
 * matching GUID and type. Every selection setter rebuilds Model.SelectedCalibrations from all
 * three choices, records the value as LastSelectedCalData and re-checks DeleteCalData.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    /// <summary>
    /// The base class calls the overridden methods below. Every lookup casts InstrumentResponse to
    /// IMercuryCalibration, so each summary in Model.AllCalibrations needs a response of that type,
    /// or the cast throws InvalidCastException.
    /// </summary>
    public class TmaCalibrationDataTabViewModel : BaseCalibrationDataTabViewModel, ITmaCalibrationDataTabViewModel
    {
        #region Fields
        /// <summary>
        /// Each Selected field holds the current choice for one type, and its Available list holds
        /// the summaries the choice can be made from.
        /// </summary>
        ICalibrationSummaryBase _selectedTempCalData;
        List<ICalibrationSummaryBase> _availableTempCalData;
        ICalibrationSummaryBase _selectedCTECalData;
        List<ICalibrationSummaryBase> _availableCTECalData;
        ICalibrationSummaryBase _selectedMTMACTECalData;
        List<ICalibrationSummaryBase> _availableMTMACTECalData;
        #endregion
        #region Properties

        /// <summary>
        /// The order in this setter matters. The field is set first because
        /// UpdateSelectedCalibrations reads all three getters. LastSelectedCalData is then
        /// overwritten even when the value is null.
        /// </summary>
        public ICalibrationSummaryBase SelectedTempCalData
        {
            get { return _selectedTempCalData; }
            set
            {
                _selectedTempCalData = value;

                RaisePropertyChanged("SelectedTempCalData");
                UpdateSelectedCalibrations();

                LastSelectedCalData = value;
                // The delete command's availability is checked again right after
                // LastSelectedCalData changes, with the Dispatcher passed to the helper.
                StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(DeleteCalData, Dispatcher);              
            }
        }

        /// <summary>
        /// Each assignment replaces the whole list and raises a change notification; nothing here
        /// edits a list in place.
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableTempCalData
        {
            get { return _availableTempCalData; }
            set
            {
                _availableTempCalData = value;
                RaisePropertyChanged("AvailableTempCalData");
            }
        }

        /// <summary>
        /// Follows the same sequence as SelectedTempCalData: store the value, notify, rebuild the
        /// model's selection, record it as last selected, then re-check delete.
        /// </summary>
        public ICalibrationSummaryBase SelectedCTECalData
        {
            get { return _selectedCTECalData; }
            set
            {
                _selectedCTECalData = value;
                RaisePropertyChanged("SelectedCTECalData");
                UpdateSelectedCalibrations();

                LastSelectedCalData = value;
                StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(DeleteCalData, Dispatcher);
            }
        }

        public List<ICalibrationSummaryBase> AvailableCTECalData
        {
            get { return _availableCTECalData; }
            set
            {
                _availableCTECalData = value;
                RaisePropertyChanged("AvailableCTECalData");
            }
        }

        /// <summary>
        /// Follows the same sequence for MTMACTE. Whichever of the three setters runs last decides
        /// LastSelectedCalData.
        /// </summary>
        public ICalibrationSummaryBase SelectedMTMACTECalData
        {
            get { return _selectedMTMACTECalData; }
            set
            {
                _selectedMTMACTECalData = value;
                RaisePropertyChanged("SelectedMTMACTECalData");
                UpdateSelectedCalibrations();

                LastSelectedCalData = value;
                StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(DeleteCalData, Dispatcher);
            }
        }

        public List<ICalibrationSummaryBase> AvailableMTMACTECalData
        {
            get { return _availableMTMACTECalData; }
            set
            {
                _availableMTMACTECalData = value;
                RaisePropertyChanged("AvailableMTMACTECalData");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds a fresh list in the fixed order Temperature, CTE, MTMACTE and skips null choices.
        /// For example, Temp=A, CTE=null and MTMACTE=B gives [A, B]. When all three are null the
        /// model gets an empty list, not null.
        /// </summary>
        protected override void UpdateSelectedCalibrations()
        {
            var newCals = new List<ICalibrationSummaryBase>();

            if (SelectedTempCalData != null)
                newCals.Add(SelectedTempCalData);

            if (SelectedCTECalData != null)
                newCals.Add(SelectedCTECalData);

            if (SelectedMTMACTECalData != null)
                newCals.Add(SelectedMTMACTECalData);

            Model.SelectedCalibrations = newCals;
        }

        /// <summary>
        /// When Model.AllCalibrations is null the method returns and leaves all three lists and the
        /// selections as they were.
        /// </summary>
        protected override void UpdateLists()
        {
            if(Model.AllCalibrations == null)
                return;

            //Temp cals
            var newCals = new List<ICalibrationSummaryBase>();
            foreach (
                var item in
                    Model.AllCalibrations.Where(
                        item =>
                            ((IMercuryCalibration) item.InstrumentResponse).CalibrationType ==
                            CalibrationTypes.Temperature))
            {
                newCals.Add(item);
            }
            // A new list instance is assigned each time, so bindings always receive a change
            // notification, even when the contents match the old list.
            AvailableTempCalData = newCals;
            // Raising the Selected property after the list is replaced makes bound views read the
            // current choice again against the new items. The stored choice does not change.
            RaisePropertyChanged("SelectedTempCalData");

            //CTE Cals
            newCals = new List<ICalibrationSummaryBase>();
            foreach (
                var item in
                    Model.AllCalibrations.Where(
                        item =>
                            ((IMercuryCalibration) item.InstrumentResponse).CalibrationType == CalibrationTypes.CTE))
            {
                newCals.Add(item);
            }
            AvailableCTECalData = newCals;
            RaisePropertyChanged("SelectedCTECalData");

            //MTMACTE Cals
            newCals = new List<ICalibrationSummaryBase>();
            foreach (
                var item in
                    Model.AllCalibrations.Where(
                        item =>
                            ((IMercuryCalibration) item.InstrumentResponse).CalibrationType == CalibrationTypes.MTMACTE))
            {
                newCals.Add(item);
            }
            AvailableMTMACTECalData = newCals;
            RaisePropertyChanged("SelectedMTMACTECalData");
        }

        /// <summary>
        /// Runs only when the instrument is online and Model.AllCalibrations is not null. Each type
        /// is handled the same way. If the instrument reports a calibration of that type, the
        /// summary with the same GUID is chosen. Otherwise the fallback uses the Available lists,
        /// so UpdateLists must run first; if it has not, those lists are null and the choice is
        /// cleared.
        /// </summary>
        protected override void InitializeSelected()
        {
            var cortex = InstrumentService.Cortex;

            if (!cortex.IsOnline)
                return;

            //Can be null if the calibrationset is invalid
            if (Model.AllCalibrations == null)
                return;

            if (cortex.Calibrations.ContainsKey(CalibrationTypes.Temperature))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature))
                {
                    var filteredCal = Model.AllCalibrations.Where(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);

                    // The choice is replaced only when some summary carries the instrument's GUID
                    // for this type. If none does, the earlier choice is kept unchanged.
                    if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.Temperature]).GUID))
                    {
                        SelectedTempCalData = filteredCal.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.Temperature]).GUID);
                    }
                }
            }
            else
            {
                // With nothing available the choice is cleared. Otherwise LastUnsetCal wins when
                // ValidateLastUnsetCal accepts it for this type; if not, the first Temperature
                // summary in Model.AllCalibrations is used.
                if (AvailableTempCalData == null || AvailableTempCalData.Count == 0)
                    SelectedTempCalData = null;
                else
                    SelectedTempCalData = ValidateLastUnsetCal(CalibrationTypes.Temperature) ? LastUnsetCal : Model.AllCalibrations.FirstOrDefault(
                        x => ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);
            }

            //CTE CAl
            if (cortex.Calibrations.ContainsKey(CalibrationTypes.CTE))
            {
                // This CTE block repeats the Temperature logic, keyed on CalibrationTypes.CTE.
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE))
                {
                    var filteredCal = Model.AllCalibrations.Where(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE);

                    if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.CTE]).GUID))
                    {
                        SelectedCTECalData = filteredCal.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.CTE]).GUID);
                    }
                }
            }
            else
            {
                if (AvailableCTECalData == null || AvailableCTECalData.Count == 0)
                    SelectedCTECalData = null;
                else
                    SelectedCTECalData = ValidateLastUnsetCal(CalibrationTypes.CTE) ? LastUnsetCal : Model.AllCalibrations.FirstOrDefault(
                        x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.CTE);
            }

            //MTMACTE Cal
            if (cortex.Calibrations.ContainsKey(CalibrationTypes.MTMACTE))
            {
                // This MTMACTE block repeats the same logic, keyed on CalibrationTypes.MTMACTE.
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.MTMACTE))
                {
                    var filteredCal = Model.AllCalibrations.Where(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.MTMACTE);

                    if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.MTMACTE]).GUID))
                    {
                        SelectedMTMACTECalData = filteredCal.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.MTMACTE]).GUID);
                    }
                }
            }
            else
            {
                if (AvailableMTMACTECalData == null || AvailableMTMACTECalData.Count == 0)
                    SelectedMTMACTECalData = null;
                else
                    SelectedMTMACTECalData = ValidateLastUnsetCal(CalibrationTypes.MTMACTE) ? LastUnsetCal : Model.AllCalibrations.FirstOrDefault(
                        x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.MTMACTE);
            }
        }

        /// <summary>
        /// Each entry of SelectedCalSet.Calibrations maps a calibration type to a GUID. Types that
        /// do not appear in the set keep their current choice.
        /// </summary>
        protected override void UpdateSelectedCalSets()
        {
            if (SelectedCalSet == null)
                return;
         
            foreach(var cal in SelectedCalSet.Calibrations)  {

                //find the Cal in the available list that matches this guid and calbration type
                ICalibrationSummaryBase calSummary = null;
                // A summary must match both the GUID and the type. When none matches, calSummary
                // stays null, and that type's choice is then cleared instead of kept.
                if (Model.AllCalibrations.Any(
                                (x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value &&
                                 ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key)))
                {
                    calSummary = Model.AllCalibrations.FirstOrDefault(
                                (x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value &&
                                 ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key));
                }

                // Each assignment goes through the property setter, so Model.SelectedCalibrations
                // is rebuilt once per entry. Entry types other than these three are ignored.
                switch (cal.Key)
                {
                    case CalibrationTypes.Temperature:
                        SelectedTempCalData = calSummary;
                        break;
                    case CalibrationTypes.CTE:
                        SelectedCTECalData = calSummary;
                        break;
                    case CalibrationTypes.MTMACTE:
                        SelectedMTMACTECalData = calSummary;
                        break;
                }      
            }          
        }
        #endregion
    }
}
