/*
 * Runs the temperature (Curie) calibration page for a Rubo TGA. It takes the Temperature summary
 * from CalibrationSummaries, gathers and averages its input analyses, and feeds the averaged
 * offsets into the result zones, where RuboPolynomialHelper fits them per pressure. The
 * per-pressure coefficients are shown as wrapper lists keyed by pressure, and edits to them are
 * written back into the summary's polynomial response. Changes to input files, to matrix points,
 * to the cortex room temperature and to finished analysis steps all lead back to UpdateAverage and
 * RefreshZones. Zone comments of the form "Polynomial,n", "Curie,start,end,rate" and
 * "RuboCuriePressure,p" carry state between sessions, and Dispose detaches the handlers that the
 * constructor and RefreshZones attach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Prism.Commands;
using Prism.Mvvm;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentRuboTga;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.InstrumentTriosRuboTGA.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using RuboPolynomialHelper = CalroVex.InstrumentTriosJalraRix.CalibrationTransforms.GartanorPolynomialHelper;
using RuboTgaInstrument = CalroVex.InstrumentJalraRix.JalraRixInstrument;
using TriosRuboTGAInstrument = CalroVex.InstrumentTriosJalraRix.TriosJalraRixInstrument;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    public class RuboCurieCalViewModel : CalibrationAnalysisBaseViewModel, IRuboCurieCalViewModel
    {
        #region Data Members

        /// <summary>
        /// The Temperature-type calibration summary; its InstrumentResponse is cast to
        /// RuboCmdGetTemperatureCalibrationPolynomialResponse wherever coefficients are read or
        /// written.
        /// </summary>
        private IRuboTempCalData _curieCalSummary;

        private IMercuryInstrument _instrumentService;

        /// <summary>
        /// Every input analysis from all keys of TemperatureKCellInputAnalysis in one flat list;
        /// used for HasTempCal and to find the entry behind a zone after an endset analysis.
        /// </summary>
        private List<TempCalRuboAnalysis> _allInputFilesList;

        /// <summary>
        /// Result of FillResponseWithAverageApplied; RefreshZones turns it into offset points, and
        /// its first entry supplies Pressures.
        /// </summary>
        private List<TempCalRuboAnalysis> _selectedInputFilesTempAverageList;

        private bool _hasTempCal;

        /// <summary>
        /// While a dictionary is held here, each of its wrappers is subscribed to
        /// Polynomial_PropertyChanged; the setter moves subscriptions whenever the dictionary is
        /// replaced.
        /// </summary>
        private Dictionary<float, List<FloatPropertyChangeWrapper>> _bindablePolynomials;

        /// <summary>
        /// Restored from a "Polynomial,n" zone comment in the constructor; it is 0 when the stored
        /// n is not one of the offered choices.
        /// </summary>
        private int _numberOfPolynomialTermsToUse;

        private bool _showSummary = true;

        /// <summary>
        /// Pressure keys of the first averaged file; OnGoToCommand uses the position of a pressure
        /// in this list as the zone index.
        /// </summary>
        private List<float> _pressures = new List<float>();

        /// <summary>
        /// Term counts offered for selection, 2 through 7.
        /// </summary>
        private List<int> _availableNumberPolynomialTermsToSelect = new List<int>
        {
            2,
            3,
            4,
            5,
            6,
            7
        };

        #endregion Data Members

        #region Constructor

        /// <summary>
        /// The order matters: the instrument is resolved first, setting CurieCalSummary builds the
        /// bindable coefficients, files are subscribed, then averaging must come before
        /// RefreshZones because RefreshZones reads the averaged list.
        /// </summary>
        public RuboCurieCalViewModel(IAppDoc doc)
            : base(doc)
        {
            Title = Resources.TemperatureCalibration;

            //Setup our instrument property
            var connection = MainApp.App as IHasInstrument;
            if (connection != null)
            {
                var instrument = connection.Instrument;
                // An offline or non-RuboTGA instrument makes the page use the instrument stored
                // with the results document instead of the connected one.
                if (!instrument.IsOnline || instrument.InstrumentType != InstrumentType.RuboTGA)
                {
                    if (doc is IResultsDoc)
                    {
                        var rubo = (doc as IResultsDoc).Instrument as TriosRuboTGAInstrument;
                        if (rubo != null)
                        {
                            InstrumentService = rubo.TheMercuryInstrument;
                        }
                    }
                }
                else if (instrument.InstrumentType == InstrumentType.RuboTGA)
                {
                    var triosRuboTgaInstrument = instrument as TriosMercuryCommonInstrument;
                    if (triosRuboTgaInstrument != null)
                    {
                        // The "as" cast leaves InstrumentService null when the Mercury instrument
                        // is not a RuboTgaInstrument.
                        InstrumentService = triosRuboTgaInstrument.TheMercuryInstrument as RuboTgaInstrument;
                    }
                }
            }

            // First throws InvalidOperationException when no summary has the Temperature
            // calibration type.
            CurieCalSummary = CalibrationSummaries.First(x => ((IMercuryCalibration) x.InstrumentResponse).CalibrationType ==
                                                              CalibrationTypes.Temperature) as IRuboTempCalData;

            // Any property change on the summary re-evaluates HasTempCal.
            CurieCalSummary.PropertyChanged += (sender, args) =>
            {
                UpdateHasFlags();
            };

            var allInputFiles = new List<TempCalRuboAnalysis>();

            foreach (var key in CurieCalSummary.TemperatureKCellInputAnalysis.Keys)
            {
                foreach (var file in CurieCalSummary.TemperatureKCellInputAnalysis[key])
                {
                    // Each input file is subscribed so that editing it re-averages and refits the
                    // zones; Dispose removes these subscriptions.
                    file.PropertyChanged += File_PropertyChanged;
                    allInputFiles.Add(file);
                }
            }

            AllInputFilesList = allInputFiles;

            UpdateAverage();

            RefreshZones();

            // HasTempCal is computed here, after AllInputFilesList is set, because UpdateHasFlags
            // reads that list.
            UpdateHasFlags();

            // Pressures stays empty when there are no averaged files.
            if(SelectedInputFilesTempAverageList.Count != 0)
            {
                Pressures = new List<float>(SelectedInputFilesTempAverageList[0].PressureSettingToMeasuredCurie.Keys);
            }

            // InstrumentService is set only on the branches above; if none applied it is null here
            // and no instrument is followed.
            if (InstrumentService != null)
                InstrumentService.Cortex.PropertyChanged += Cortex_PropertyChanged;

            // Auto-cal runs only when an analysis mode was requested; the polynomial-term restore
            // below always runs.
            if (AnalysisMode != AutoCalAction.None)
            {
                DoAutoCal(AnalysisMode);
                // The mode is reset after the run so auto-calibration happens once per request.
                AnalysisMode = AutoCalAction.None;
            }

            // Default of 3 terms when no zone carries a "Polynomial" comment; when several do, the
            // last zone read wins. For example "Polynomial,5" splits on the comma to give "5", so
            // 5 terms.
            int numberPolynomials = 3;

            foreach (var zone in AnalysisDocument.Results)
            {
                var comments = zone.GetComments();

                int index = comments.FindIndex(x => x.Contains("Polynomial"));

                if (index != -1)
                {
                    numberPolynomials = int.Parse(comments[index].Split(',')[1]);
                }
            }

            // A stored 5 is in the list and gives 5; a stored 9 is not, and FirstOrDefault yields
            // 0.
            _numberOfPolynomialTermsToUse = AvailableNumberPolynomialTermsToSelect.FirstOrDefault(x => x == numberPolynomials);

            // The field is set directly so the setter does not rewrite zone comments or refit, and
            // the change is announced by hand.
            RaisePropertyChanged("NumberOfPolynomialTermsToUse");
        }

        /// <summary>
        /// Reacts only when the changed property name equals the RoomTemperature calibration type
        /// name. The room temperature response is copied into the results only while no calibration
        /// is applied, and the zones are refit in either case.
        /// </summary>
        private void Cortex_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var type = CalibrationTypes.RoomTemperature;

            if (e.PropertyName == type.ToString())
            {
                if (!CalIsApplied)
                {
                    ((ResultsFileRuboTGACalAnalysis) AnalysisDocument.Results).RoomTemperatureResponse = (TGACmdGetRoomTemperatureResponse) InstrumentService.Cortex.Calibrations.FirstOrDefault(x => x.Key == CalibrationTypes.RoomTemperature).Value;
                }
                RefreshZones();
            }
        }

        /// <summary>
        /// Only point edits, insertions or removals, judged by the first event argument, refit the
        /// curves. The bindable coefficients are then rebuilt from the response so the page shows
        /// its current values.
        /// </summary>
        private void ResultsMatrix_MatrixChanged(object sender, MultipleEventArgs e)
        {
            if (e[0] is ModifiedPointValuesEventArgs || e[0] is InsertedPointsEventArgs ||
                e[0] is RemovedPointsEventArgs)
            {
                RuboPolynomialHelper.SetPolynomialFits(
                    (ResultsFileRuboTGACalAnalysis) AnalysisDocument.Results,
                    (RuboCmdGetTemperatureCalibrationPolynomialResponse) CurieCalSummary.InstrumentResponse);

                SetBindablePolynomialFromResponse(
                    (RuboCmdGetTemperatureCalibrationPolynomialResponse) CurieCalSummary.InstrumentResponse);
            }
        }

        /// <summary>
        /// Any property change on any input file re-averages the files and refits every zone.
        /// </summary>
        private void File_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateAverage();

            RefreshZones();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// A non-null summary rebuilds the bindable coefficients from its response at once; in the
        /// constructor this happens before the input files are collected.
        /// </summary>
        public IRuboTempCalData CurieCalSummary
        {
            get
            {
                return _curieCalSummary;
            }
            set
            {
                _curieCalSummary = value;
                RaisePropertyChanged("CurieCalSummary");

                if (_curieCalSummary != null)
                {
                    SetBindablePolynomialFromResponse((RuboCmdGetTemperatureCalibrationPolynomialResponse) CurieCalSummary.InstrumentResponse);
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary with one wrapper list per CalibrationValues entry, keyed by that
        /// entry's Pressure; Dictionary.Add throws ArgumentException if two entries share a
        /// pressure. Assigning through the property moves the event subscriptions and writes the
        /// values back.
        /// </summary>
        private void SetBindablePolynomialFromResponse(RuboCmdGetTemperatureCalibrationPolynomialResponse polynomials)
        {
            Dictionary<float, List<FloatPropertyChangeWrapper>> bindablePolynomials = new Dictionary<float, List<FloatPropertyChangeWrapper>>();

            foreach (var pressure in polynomials.CalibrationValues)
            {
                List<FloatPropertyChangeWrapper> bindablePolynomial = new List<FloatPropertyChangeWrapper>();

                foreach (var polynomial in pressure.PolynomialCoeff)
                {
                    bindablePolynomial.Add(new FloatPropertyChangeWrapper() { Float = polynomial });
                }

                bindablePolynomials.Add(pressure.Pressure, bindablePolynomial);
            }

            BindablePolynomials = bindablePolynomials;
        }

        public bool ShowSummary
        {
            get { return _showSummary; }
            set
            {
                _showSummary = value;
                // Flags are refreshed before the change is raised, so bindings that react to
                // ShowSummary already see the updated HasTempCal.
                UpdateHasFlags();
                RaisePropertyChanged("ShowSummary");
            }
        }

        public IMercuryInstrument InstrumentService
        {
            get
            {
                return _instrumentService;
            }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService");
            }
        }

        public List<TempCalRuboAnalysis> AllInputFilesList
        {
            get { return _allInputFilesList; }
            set
            {
                _allInputFilesList = value;
                RaisePropertyChanged("AllInputFilesList");
            }
        }

        public List<TempCalRuboAnalysis> SelectedInputFilesTempAverageList
        {
            get { return _selectedInputFilesTempAverageList; }
            set
            {
                _selectedInputFilesTempAverageList = value;
                RaisePropertyChanged("SelectedInputFilesTempAverageList");
            }
        }

        public DelegateCommand<object> ShowSummaryCommand { get; set; }
        public DelegateCommand<object> ShowDetailsCommand { get; set; }

        public override string PrintString
        {
            get { return Resources.TemperatureCalTemplate; }
        }

        private string GetTempTableToString()
        {
            return new System.Text.StringBuilder().ToString();
        }

        /// <summary>
        /// True when any input file has ApplyCurieOffset set; both PushCalibration and CanApply
        /// depend on it.
        /// </summary>
        public bool HasTempCal
        {
            get { return _hasTempCal; }
            set
            {
                _hasTempCal = value;
                RaisePropertyChanged("HasTempCal");
            }
        }

        public List<float> Pressures
        {
            get { return _pressures; }
            private set
            {
                _pressures = value;
                RaisePropertyChanged("Pressures");
            }
        }

        /// <summary>
        /// Old wrappers are unsubscribed first so a replaced dictionary no longer writes into the
        /// response. New wrappers are then subscribed, and the handler is called once with nulls so
        /// that every coefficient is pushed into the response right away. Assigning null only
        /// unsubscribes, which Dispose relies on.
        /// </summary>
        public Dictionary<float, List<FloatPropertyChangeWrapper>> BindablePolynomials
        {
            get
            {
                return _bindablePolynomials;
            }
            set
            {
                if (_bindablePolynomials != null)
                {
                    foreach (KeyValuePair<float, List<FloatPropertyChangeWrapper>> pressure in _bindablePolynomials)
                    {
                        foreach (FloatPropertyChangeWrapper coefficient in _bindablePolynomials[pressure.Key])
                        {
                            coefficient.PropertyChanged -= Polynomial_PropertyChanged;
                        }
                    }
                }

                _bindablePolynomials = value;

                RaisePropertyChanged("BindablePolynomials");

                if (_bindablePolynomials != null)
                {
                    foreach (KeyValuePair<float, List<FloatPropertyChangeWrapper>> pressure in _bindablePolynomials)
                    {
                        foreach (FloatPropertyChangeWrapper coefficient in _bindablePolynomials[pressure.Key])
                        {
                            coefficient.PropertyChanged += Polynomial_PropertyChanged;
                        }
                    }

                    Polynomial_PropertyChanged(null, null);
                }
            }
        }

        public List<int> AvailableNumberPolynomialTermsToSelect
        {
            get
            {
                return _availableNumberPolynomialTermsToSelect;
            }
            set
            {
                _availableNumberPolynomialTermsToSelect = value;
                RaisePropertyChanged("AvailableNumberPolynomialTermsToSelect");
            }
        }

        /// <summary>
        /// Writes "Polynomial,n" into every zone with invariant culture, replacing an existing
        /// comment or appending one, then refits. For example, choosing 4 stores "Polynomial,4",
        /// which the constructor later reads back.
        /// </summary>
        public int NumberOfPolynomialTermsToUse
        {
            get
            {
                return _numberOfPolynomialTermsToUse;
            }
            set
            {
                _numberOfPolynomialTermsToUse = value;

                foreach (var zone in AnalysisDocument.Results)
                {
                    int index = zone.GetComments().FindIndex(x => x.Contains("Polynomial"));

                    if (index != -1)
                    {
                        zone.SetComment(index, $"Polynomial,{_numberOfPolynomialTermsToUse.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                    }
                    else
                    {
                        zone.AddComment($"Polynomial,{_numberOfPolynomialTermsToUse.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                    }
                }

                RefreshZones();

                RaisePropertyChanged("NumberOfPolynomialTermsToUse");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sender and arguments are not used, which is why the BindablePolynomials setter can call
        /// this with nulls. For each pressure key, the response entry with the same Pressure gets
        /// its coefficient list replaced by the wrapper values, in order.
        /// </summary>
        private void Polynomial_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            foreach (var pressure in BindablePolynomials)
            {
                ((RuboCmdGetTemperatureCalibrationPolynomialResponse)CurieCalSummary.InstrumentResponse).CalibrationValues.FirstOrDefault(x => x.Pressure == pressure.Key).PolynomialCoeff = (from m in pressure.Value select m.Float).ToList();
            }

            // Raised so that views bound to the summary pick up the changed coefficients.
            RaisePropertyChanged("CurieCalSummary");
        }

        /// <summary>
        /// Replaces the averaged list with a fresh FillResponseWithAverageApplied result from the
        /// summary.
        /// </summary>
        private void UpdateAverage()
        {
            if (InstrumentService != null && InstrumentService.IsConnected && InstrumentService is RuboTgaInstrument)
            {
                SelectedInputFilesTempAverageList = CurieCalSummary.FillResponseWithAverageApplied();
            }
            else
            {
                SelectedInputFilesTempAverageList = CurieCalSummary.FillResponseWithAverageApplied();
            }
        }

        /// <summary>
        /// The matrix handlers are detached while offsets are populated and fits are set, so
        /// changes made by these helper calls do not trigger ResultsMatrix_MatrixChanged. Detaching
        /// before attaching also keeps exactly one subscription per zone across repeated refreshes.
        /// </summary>
        private void RefreshZones()
        {
            //detach this information from the zone transformations
            foreach (var zone in AnalysisDocument.Results)
            {
                zone.Matrix.Events.OnChanged -= ResultsMatrix_MatrixChanged;
            }

            RuboPolynomialHelper.PopulateOffsetPoints(SelectedInputFilesTempAverageList,
                (ResultsFileRuboTGACalAnalysis) AnalysisDocument.Results);

            RuboPolynomialHelper.SetPolynomialFits(
                (ResultsFileRuboTGACalAnalysis) AnalysisDocument.Results,
                (RuboCmdGetTemperatureCalibrationPolynomialResponse) CurieCalSummary.InstrumentResponse);

            // The bindable copy is rebuilt after fitting so it mirrors whatever the response holds
            // now.
            SetBindablePolynomialFromResponse((RuboCmdGetTemperatureCalibrationPolynomialResponse) CurieCalSummary.InstrumentResponse);

            foreach (var zone in AnalysisDocument.Results)
            {
                zone.Matrix.Events.OnChanged += ResultsMatrix_MatrixChanged;
            }
        }

        private void UpdateHasFlags()
        {
            // Any() on an empty file list gives false, so a calibration with no inputs has no
            // temperature calibration.
            HasTempCal = AllInputFilesList.Any(x => x.ApplyCurieOffset);
        }

        /// <summary>
        /// Without any applied Curie offset, the Temperature summary is taken out of
        /// CalibrationSummaries before the base push runs. The success message appears only when
        /// the base push returns true.
        /// </summary>
        public override bool PushCalibration()
        {
            if (!HasTempCal)
            {
                if (CalibrationSummaries.Any(x => ((IMercuryCalibration) x.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature))
                {
                    CalibrationSummaries.Remove(CalibrationSummaries.First(x => ((IMercuryCalibration) x.InstrumentResponse).CalibrationType ==
                                                                                CalibrationTypes.Temperature));
                }
            }

            if (base.PushCalibration())
            {
                TAMessageBox.Show(Resources.CalibrationSuccessfullyApplied,
                    "CalroVex TRIOS", MessageBoxIcon.Information, "");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base check runs first. A missing temperature calibration sets NoCalData and appends
        /// its text to any base reason, for example "base text" followed by the no-data text. A
        /// non-finite Curie measurement in any averaged file then overrides the error with
        /// BadRequestData and returns false at once.
        /// </summary>
        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            bool baseApplicable = base.CanApply(out error, out reason);

            if (!HasTempCal)
            {
                error = MercuryTransformationErrors.NoCalData;
                reason = baseApplicable ? Resources.CalibrationNoData : $"{reason} {Resources.CalibrationNoData}";
                baseApplicable = false;
            }

            foreach (var file in SelectedInputFilesTempAverageList)
            {
                if (file.PressureSettingToMeasuredCurie.Select(x => x.Value.CurieMeasurement).Any(floatValue => float.IsNaN(floatValue.Float)
                                                                                  || float.IsInfinity(floatValue.Float)
                                                                                  || float.IsNegativeInfinity(floatValue.Float)
                                                                                  || float.IsPositiveInfinity(floatValue.Float)))
                {
                    error = MercuryTransformationErrors.BadRequestData;
                    reason = Resources.BadAnalysis;

                    HasBadValues = true;

                    return false;
                }
            }

            // HasBadValues is cleared only when every averaged measurement is finite.
            HasBadValues = false;

            return baseApplicable;
        }

        /// <summary>
        /// The argument is either an object array holding a file and a pressure, or a
        /// pressure-to-coefficients pair from the polynomial table. In the first case the open
        /// results document whose "procedureGUID" metadata matches the file's procedure GUID is
        /// found, and the Curie experiment for that pressure's zone is shown.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            if (arg is object[])
            {
                TempCalRuboAnalysis file = ((object[])arg)[0] as TempCalRuboAnalysis;

                float pressureKey = (float)((object[])arg)[1];

                var app = MainApp.App as IDocViewApp;
                IAppDoc document = null;

                if (app != null)
                {
                    foreach (IResultsDoc doc in app.DocumentManager.GetDocuments())
                    {
                        if (doc.Metadata.ContainsKey("procedureGUID"))
                        {
                            if (doc.Metadata["procedureGUID"] == file.ResultFileProcedureGuid.ToString())
                            {
                                document = doc;
                                break;
                            }
                        }
                    }
                }

                if (document != null)
                {
                    if (!(document is IResultsDoc))
                    {
                        MainAppNotify.NotifyDialogDebug(
                            "Input file is not open, please open the file used to generate this calibration");
                        return;
                    }

                    // The zone comes from the AssociatedZoneId of the measurement stored under the
                    // requested pressure.
                    IResultsZone zone = (document as IResultsDoc).GetZone(file.PressureSettingToMeasuredCurie[pressureKey].AssociatedZoneId);

                    if (zone == null)
                    {
                        MainAppNotify.NotifyNoDialogDebug("ZONE IS NULL IN RESULTS DOC IN ONGOTO CURIE ANALYSIS IN RUBOCURIE CAL VIEW MODEL");
                        return;
                    }

                    // A comment such as "Curie,100,200,1" splits into start limit 100, end limit
                    // 200 and sampling rate 1 at positions 1 to 3; OnCalibrationAnalysisChng
                    // writes it in the same order.
                    string[] param = zone.GetComments().Find(x => x.Contains("Curie")).Split(',');

                    // When the zone lacks the second required Curie signal, the experiment is
                    // shown against RegularWeight instead.
                    if (!zone.Matrix.ContainsVariable(RuboTempCalSetTransformationTga.RequiredSignalsCurie[1]))
                    {
                        double startLimit, endLimit, samplingRate;
                        if (ValidateLimits(param[1], param[2], param[3], out startLimit, out endLimit, out samplingRate))
                        {
                            ShowExperiment(RuboTempCalSetTransformationTga.RequiredSignalsCurie[0],
                               RuboTempCalSetTransformationTga.RegularWeight,
                                zone.Id, startLimit, endLimit, samplingRate, document as IResultsDoc);
                        }
                    }
                    else
                    {
                        double startLimit, endLimit, samplingRate;
                        if (ValidateLimits(param[1], param[2], param[3], out startLimit, out endLimit, out samplingRate))
                        {
                            ShowExperiment(RuboTempCalSetTransformationTga.RequiredSignalsCurie[0],
                                RuboTempCalSetTransformationTga.RequiredSignalsCurie[1], zone.Id, startLimit,
                                endLimit, samplingRate, document as IResultsDoc);
                        }
                    }
                }
                else
                {
                    MainAppNotify.NotifyNoDialogDebug("FOUND DOCUMENT IS NULL IN ONGOTO CURIE ANALYSIS IN RUBOCURIE CAL VIEW MODEL");
                    return;
                }
            }
            else
            {
                KeyValuePair<float, List<FloatPropertyChangeWrapper>> pressure = (KeyValuePair<float, List<FloatPropertyChangeWrapper>>)arg;

                // The pressure's position in Pressures is taken as the zone index; for example,
                // with Pressures [0.1, 1.0] the key 1.0 opens Results[1]. IndexOf compares floats
                // exactly.
                int zoneNumber = Pressures.IndexOf(pressure.Key);

                ShowPolynomialExperiment(VariableConstants.TemperatureRawSignal, VariableConstants.Temperature, AnalysisDocument.Results[zoneNumber]);
            }
        }

        /// <summary>
        /// Only analyses in the Finished state are handled. A finished polynomial replaces that
        /// pressure's coefficients, and a finished endset replaces a Curie measurement and its
        /// stored limits.
        /// </summary>
        protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            if (e.Model is PolynomialModel)
            {
                PolynomialModel polynomialModel = e.Model as PolynomialModel;

                if (polynomialModel != null && polynomialModel.State == AnalysisStepState.Finished)
                {
                    IResultsZone zone = AnalysisDocument.GetZone(polynomialModel.InputZoneId);

                    // The pressure is read from the zone's "RuboCuriePressure,p" comment, the
                    // value after the comma.
                    float pressureKey = float.Parse(zone.GetComments().Find(x => x.Contains("RuboCuriePressure")).Split(',')[1]);

                    int numberOfPolynomials = ((PolynomialStep) polynomialModel.Step).NumberOfTerms;

                    List<FloatPropertyChangeWrapper> polynomials = new List<FloatPropertyChangeWrapper>();

                    for (int i = 0; i < numberOfPolynomials; i++)
                    {
                        // The first NumberOfTerms parameter outputs become the new coefficients,
                        // narrowed from double to float.
                        polynomials.Add(new FloatPropertyChangeWrapper() { Float = (float)((PolynomialStep)polynomialModel.Step).Parameters[i].OutputValue });
                    }

                    // A new dictionary is built so that the BindablePolynomials setter sees a
                    // replacement: it moves the subscriptions and writes every pressure back into
                    // the response.
                    var bindablePolynomials = new Dictionary<float, List<FloatPropertyChangeWrapper>>(BindablePolynomials);

                    bindablePolynomials[pressureKey] = polynomials;

                    BindablePolynomials = bindablePolynomials;

                    var comments = zone.GetComments();

                    int index = comments.FindIndex(x => x.Contains("Polynomial"));

                    // An existing "Polynomial" comment is replaced; otherwise one is added.
                    if (index != -1)
                    {
                        // The stored term count follows the fit just taken; for example, a 3-term
                        // fit writes "Polynomial,3".
                        zone.SetComment(index, $"Polynomial,{polynomials.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                    }
                    else
                    {
                        zone.AddComment($"Polynomial,{polynomials.Count.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
                    }

                    if (InstrumentService != null && InstrumentService.IsConnected)
                    {
                        // Marks the new values as not yet applied, but only while an instrument is
                        // connected.
                        AppliedPressed = false;
                    }
                }
            }

            if (e.Model is Endset2Model)
            {
                Endset2Model endset2Model = e.Model as Endset2Model;

                if (endset2Model != null && endset2Model.State == AnalysisStepState.Finished)
                {
                    double endSetX = 0;

                    KeyValuePair<float, CurieTransitionInfo> modifiedKeyValuePair = new KeyValuePair<float, CurieTransitionInfo>();

                    IResultsZone zone = AnalysisDocument.GetZone(endset2Model.InputZoneId);

                    bool found = false;

                    // Finds the measurement whose AssociatedZoneId is the analysed zone; once
                    // found is set, the remaining files are skipped.
                    foreach (var file in AllInputFilesList)
                    {
                        if (!found)
                        {
                            foreach (var kvp in file.PressureSettingToMeasuredCurie)
                            {
                                if (kvp.Value.AssociatedZoneId == zone.Id)
                                {
                                    modifiedKeyValuePair = kvp;

                                    found = true;

                                    break;
                                }
                            }
                        }
                    }

                    // The found flag tells whether a matching entry exists for the zone.
                    if (!found)
                    {
                        MainAppNotify.NotifyNoDialogDebug("Failed to find the analysis item for the modified zone in RuboCurieCalViewModel.OnCalibrationAnalysisChanged");
                        return;
                    }

                    // The value of the EndsetX output is taken; when several match, the last one
                    // wins, and endSetX stays 0 when none match.
                    foreach (var endSet in endset2Model.OutputParameters)
                    {
                        if (endSet.Scalar.Id == AnalysisScalarIds.EndsetX)
                        {
                            endSetX = endSet.Value;
                        }
                    }

                    modifiedKeyValuePair.Value.CurieMeasurement.Float = Convert.ToSingle(endSetX);

                    List<string> comments = zone.GetComments();

                    int index = comments.FindIndex(x => x.Contains("Curie"));

                    // Limit parameters 0, 2 and 3 are saved as "Curie,start,end,rate", the layout
                    // OnGoToCommand parses when it reopens the experiment.
                    zone.SetComment(index, String.Format("{0},{1},{2},{3}", "Curie",
                                                          endset2Model.LimitParameters[0].Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                          endset2Model.LimitParameters[2].Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                          endset2Model.LimitParameters[3].Value.ToString(System.Globalization.CultureInfo.InvariantCulture)));

                    // The averages are recomputed so the edited measurement takes part in the
                    // averaged list.
                    UpdateAverage();

                    if (InstrumentService != null && InstrumentService.IsConnected)
                    {
                        AppliedPressed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the subscriptions made in the constructor and RefreshZones. Setting
        /// BindablePolynomials to null unsubscribes every wrapper without writing values back,
        /// because the setter calls the handler only for a non-null dictionary.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (InstrumentService != null)
                InstrumentService.Cortex.PropertyChanged -= Cortex_PropertyChanged;

            foreach (var zone in AnalysisDocument.Results)
            {
                zone.Matrix.Events.OnChanged -= ResultsMatrix_MatrixChanged;
            }

            foreach (var key in CurieCalSummary.TemperatureKCellInputAnalysis.Keys)
            {
                foreach (var file in CurieCalSummary.TemperatureKCellInputAnalysis[key])
                {
                    file.PropertyChanged -= File_PropertyChanged;
                }
            }

            BindablePolynomials = null;
        }

        #endregion Methods
    }
}
