/*
 * View model for the calibration data tab. It narrows Model.AllCalibrations to temperature
 * calibrations, picks one as the selection, and turns that selection's polynomial response into
 * bindable data. Setting SelectedCurieCalData rebuilds a pressure-keyed coefficient dictionary and
 * a list of DisplayableCurie rows, one per Curie point of the first pressure entry. The base-class
 * overrides fill the selection from the available list, from the calibration the cortex currently
 * holds, or from the selected calibration set. UpdateSelectedCalibrations then pushes the
 * selection back to Model.SelectedCalibrations.
 */
namespace CalroVex.GarvaRel.ViewModels.Calibrations.CalData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using MercuryCommonCalibrationService;
    using MercuryCommonViewModels.ViewModel.CalibrationViewModels;
    using Thermal.Mercury.InstrumentSupport;
    using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;

    public class RuboTgaCalibrationDataTabViewModel : BaseCalibrationDataTabViewModel,
        IRuboTgaCalibrationDataTabViewModel
    {
        #region member variables

        private ICalibrationSummaryBase _selectedCurieCalData;
        private List<ICalibrationSummaryBase> _availableCurieCalData;
        private ICalibrationSummaryBase _selectedDtaCalibration;
        private List<ICalibrationSummaryBase> _availableDtaCalibration;
        /// <summary>
        /// Keyed by pressure, each value holding that pressure's coefficients in response order;
        /// null while nothing is selected.
        /// </summary>
        private Dictionary<float, List<FloatPropertyChangeWrapper>> _bindablePolynomials;
        /// <summary>
        /// One row per reference Curie value; null while nothing is selected, empty when the
        /// response has no calibration values.
        /// </summary>
        private List<DisplayableCurie> _displayedCurieCal;
        
        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public RuboTgaCalibrationDataTabViewModel()
        {
        }
        #endregion
        #region properties

        /// <summary>
        /// SelectedCurieCalData
        /// </summary>
        public ICalibrationSummaryBase SelectedCurieCalData
        {
            get
            {
                return _selectedCurieCalData;
            }
            set
            {
                // Any exception from the casts or the two builders is swallowed; the field already
                // holds the new value, while the derived properties keep whatever was last
                // assigned to them.
                try
                {
                    _selectedCurieCalData = value;
                    
                    if (_selectedCurieCalData != null)
                    {
                        SetBindablePolynomialFromResponse((RuboCmdGetTemperatureCalibrationPolynomialResponse)_selectedCurieCalData.InstrumentResponse);
                        SetDisplayedCurieValues((RuboCmdGetTemperatureCalibrationPolynomialResponse)_selectedCurieCalData.InstrumentResponse);
                    }
                    else
                    {
                        DisplayedCurieCal = null;
                        BindablePolynomials = null;
                    }
                }
                catch { }

                // These steps run even after a swallowed exception, and in this order: notify,
                // rebuild Model.SelectedCalibrations from the getter, record LastSelectedCalData,
                // then re-check DeleteCalData's CanExecute on the Dispatcher.
                RaisePropertyChanged("SelectedCurieCalData");
                UpdateSelectedCalibrations();
                LastSelectedCalData = value;
                Common.PrismUtility.StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(DeleteCalData, Dispatcher);
            }
        }
        /// <summary>
        /// AvailableCurieCalData
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableCurieCalData
        {
            get
            {
                return _availableCurieCalData;
            }
            set
            {
                _availableCurieCalData = value;
                RaisePropertyChanged("AvailableCurieCalData");
            }
        }

        /// <summary>
        /// SelectedDtaCalibration
        /// </summary>
        public ICalibrationSummaryBase SelectedDtaCalibration
        {
            get
            {
                return _selectedDtaCalibration;
            }
            set
            {
                _selectedDtaCalibration = value;
                RaisePropertyChanged("SelectedDtaCalibration");
            }
        }

        /// <summary>
        /// AvailableDtaCalibration
        /// </summary>
        public List<ICalibrationSummaryBase> AvailableDtaCalibration
        {
            get
            {
                return _availableDtaCalibration;
            }
            set
            {
                _availableDtaCalibration = value;
                RaisePropertyChanged("AvailableDtaCalibration");
            }
        }
        public Dictionary<float, List<FloatPropertyChangeWrapper>> BindablePolynomials
        {
            get
            {
                return _bindablePolynomials;
            }
            set
            {
                _bindablePolynomials = value;
                RaisePropertyChanged("BindablePolynomials");
            }
        }
        public List<DisplayableCurie> DisplayedCurieCal
        {
            get
            {
                return _displayedCurieCal;
            }
            set
            {
                _displayedCurieCal = value;
                RaisePropertyChanged("DisplayedCurieCal");
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// UpdateSelectedCalibrations
        /// </summary>
        protected override void UpdateSelectedCalibrations()
        {
            // Holds zero or one item, so a null selection sends an empty list to the model rather
            // than null.
            List<ICalibrationSummaryBase> _selectedCals = new List<ICalibrationSummaryBase>();

            if (SelectedCurieCalData != null)
            {
                _selectedCals.Add(SelectedCurieCalData);
            }

            Model.SelectedCalibrations = _selectedCals;
        }

        protected override void UpdateLists()
        {
            // With no calibrations loaded, AvailableCurieCalData keeps its previous list.
            if (Model.AllCalibrations == null)
            {
                return;
            }

            List<ICalibrationSummaryBase> newCurieCalibrations = new List<ICalibrationSummaryBase>();

            // Get a list of temperature calibrations.
            foreach (ICalibrationSummaryBase item in Model.AllCalibrations.Where(item => ((IMercuryCalibration)item.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature))
            {
                newCurieCalibrations.Add(item);
            }
            AvailableCurieCalData = newCurieCalibrations;
            // Notifies for the selection without changing it, so bindings re-read it after the
            // item list has been replaced.
            RaisePropertyChanged("SelectedCurieCalData");
        }

        /// <summary>
        /// InitializeSelected
        /// </summary>
        protected override void InitializeSelected()
        {
            // Select the currently loaded temperature calibration.
            IMercuryCortex cortex = InstrumentService.Cortex;
            // An offline cortex leaves the current selection untouched.
            if (!cortex.IsOnline)
            {
                return;
            }

            //Can be null if the calibrationset is invalid
            if (Model.AllCalibrations == null)
            {
                return;
            }

            // If the cortex holds a temperature calibration, select the loaded summary whose GUID
            // matches it and keep the selection when none matches; otherwise fall back to
            // LastUnsetCal or the first temperature calibration.
            if (cortex.Calibrations.ContainsKey(CalibrationTypes.Temperature))
            {
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature))
                {
                    IEnumerable<ICalibrationSummaryBase> curieCals = Model.AllCalibrations
                                                                           .Where(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);
                    if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.Temperature]).GUID))
                    {
                        // Matches by GUID against the calibration the cortex currently holds under
                        // Temperature.
                        SelectedCurieCalData = curieCals.First(x => ((IMercuryCalibration)x.InstrumentResponse).GUID ==
                            ((IMercuryCalibration)cortex.Calibrations[CalibrationTypes.Temperature]).GUID);
                    }
                }
            }
            else
            {
                if (AvailableCurieCalData == null || AvailableCurieCalData.Count == 0)
                {
                    // Clearing the selection also nulls DisplayedCurieCal and BindablePolynomials
                    // through the setter.
                    SelectedCurieCalData = null;
                }
                else
                {
                    // LastUnsetCal is used only when the base class validates it for Temperature;
                    // otherwise the first temperature entry in AllCalibrations is chosen.
                    SelectedCurieCalData = ValidateLastUnsetCal(CalibrationTypes.Temperature) ? LastUnsetCal : Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature);
                }
            }
        }

        protected override void UpdateSelectedCalSets()
        {
            // With no calibration set selected, the current selection is kept.
            if (SelectedCalSet == null)
            {
                return;
            }

            // Look for cal sets in CalSets
            foreach (KeyValuePair<CalibrationTypes, Guid> cal in SelectedCalSet.Calibrations)
            {
                // A calibration counts as loaded only when both its GUID and its type match the
                // set's entry; if the set's temperature GUID is not loaded, this stays null and
                // the selection is cleared.
                ICalibrationSummaryBase calSummary = null;

                // Look for loaded cal files
                if (Model.AllCalibrations.Any(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value && ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key))
                {
                    calSummary = Model.AllCalibrations.FirstOrDefault(x => ((IMercuryCalibration)x.InstrumentResponse).GUID == cal.Value && ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == cal.Key);
                }

                // Only the Temperature entry of the set is assigned here.
                if (cal.Key == CalibrationTypes.Temperature)
                {
                    SelectedCurieCalData = calSummary;
                }
            }
        }

        private void SetBindablePolynomialFromResponse(RuboCmdGetTemperatureCalibrationPolynomialResponse polynomials)
        {
            Dictionary<float, List<FloatPropertyChangeWrapper>> bindablePolynomials = new Dictionary<float, List<FloatPropertyChangeWrapper>>();
            // Example: entries at pressures 1, 2 and 1 give two keys, and the second entry at
            // pressure 1 is ignored.
            foreach (var points in polynomials.CalibrationValues)
            {
                if (!bindablePolynomials.ContainsKey(points.Pressure))
                {
                    var list = new List<FloatPropertyChangeWrapper>();
                    foreach (var coef in points.PolynomialCoeff)
                    {
                        list.Add(new FloatPropertyChangeWrapper { Float = coef });
                    }
                    bindablePolynomials.Add(points.Pressure, list);
                }
            }
            BindablePolynomials = bindablePolynomials;
        }

        private void SetDisplayedCurieValues(RuboCmdGetTemperatureCalibrationPolynomialResponse polynomials)
        {
            var displayedCurieCal = new List<DisplayableCurie>();
            // An empty CalibrationValues gives an empty list rather than null.
            if (polynomials.CalibrationValues.Count != 0)
            {
                // Rows come only from the Curie points of the first pressure entry, and each
                // point's Correct value becomes one row's reference.
                var curiePoints = polynomials.CalibrationValues.FirstOrDefault().CuriePoints;
                foreach (var curieValue in curiePoints)
                {
                    displayedCurieCal.Add(new DisplayableCurie(polynomials, curieValue.Correct));
                }
            }

            DisplayedCurieCal = displayedCurieCal;
        }

        #endregion
    }

    /// <summary>
    /// One display row for a reference Curie value, mapping each pressure to the measured value
    /// recorded for that reference.
    /// </summary>
    public class DisplayableCurie
    {
        public Dictionary<float, FloatPropertyChangeWrapper> PressureSettingToMeasuredCurie { get; set; }
        public float RefCurie { get; set; }

        public DisplayableCurie(RuboCmdGetTemperatureCalibrationPolynomialResponse response, float refMaterialToUse)
        {
            // Early returns leave PressureSettingToMeasuredCurie null and RefCurie at 0.
            if (response.CalibrationValues.Count == 0)
            {
                return;
            }

            // The reference must appear in the first pressure entry; later entries that lack it
            // are skipped below.
            if (!response.CalibrationValues[0].CuriePoints.Any(x => x.Correct == refMaterialToUse))
            {
                return;
            }

            Dictionary<float, FloatPropertyChangeWrapper> pressureToCurie = new Dictionary<float, FloatPropertyChangeWrapper>();
            foreach (var points in response.CalibrationValues)
            {
                // The first entry for each pressure wins, and the reference is compared by exact
                // float equality.
                if (!pressureToCurie.ContainsKey(points.Pressure))
                {
                    if (points.CuriePoints.Any(x => x.Correct == refMaterialToUse))
                    {
                        // Example: entries (pressure 1, Correct 10 measured 11) and (pressure 2,
                        // Correct 10 measured 12) with reference 10 give {1: 11, 2: 12}.
                        pressureToCurie.Add(points.Pressure, new FloatPropertyChangeWrapper { Float = points.CuriePoints.FirstOrDefault(x => x.Correct == refMaterialToUse).Measured });
                    }
                }
            }

            RefCurie = refMaterialToUse;
            PressureSettingToMeasuredCurie = pressureToCurie;
        }
    }
}
