/*
 * Backs the humidity verification results view. The constructor resolves the Mercury instrument,
 * from the results document when offline or from the app's instrument when online. It then takes
 * the first calibration summary and checks the first analysis's absolute error against the
 * humidity window of the first source file. A pass or fail notification is posted from a
 * background task. InputFile always holds one row. A GoTo on that row opens a weight-percent
 * against humidity-setting graph of the row's zone and runs a SignalMax analysis between limits
 * read from a zone comment. When the analysis finishes, the measured deliquescence point and error
 * are recomputed and written back to the zone's "Error" comment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentTriosSa;
using CalroVex.InstrumentTriosSa.CalibrationSummarySa;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using System.Text;

namespace CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration
{
    /// <summary>
    /// Implemented by HumidityCalViewModel, whose setters raise PropertyChanged for each of these
    /// properties.
    /// </summary>
    public interface IHumidityCalViewModel
    {
        IHumidityVerifyData HumidityCalSummary { get; set; }
        IMercuryInstrument InstrumentService { get; set; }
        bool ShowSummary { get; set; }
        bool HasHumidityCal { get; set; }
        List<HumidityVerifyAnalysis> InputFile { get; set; }
    }

    public class HumidityCalViewModel : CalibrationAnalysisBaseViewModel, IHumidityCalViewModel
    {
        /// <summary>
        /// Static, so every instance shares it and each new view model overwrites it.
        /// </summary>
        private static float VerificationWindow;
        private IHumidityVerifyData _humidityCalSummary;
        private IMercuryInstrument _instrumentService;
        private List<HumidityVerifyAnalysis> _inputFile;
        private bool _hasHumidityCal;
        /// <summary>
        /// Starts true, so the summary is shown until a binding changes it.
        /// </summary>
        private bool _showSummary = true;

        public HumidityCalViewModel(IAppDoc doc)
            : base(doc)
        {
            Title = Resources.HumidityVerification;
            // InstrumentService stays null when the app has no instrument, or when neither cast
            // below matches.
            var instruRefHolder = MainApp.App as IHasInstrument;
            if (instruRefHolder != null)
            {
                var instruRef = instruRefHolder.Instrument;
                // When offline, the instrument is taken from the results document. When online, it
                // comes from the app's live instrument, and the "as SAInstrument" cast leaves it
                // null for any other Mercury instrument type.
                if (!instruRef.IsOnline)
                {
                    var resultsDoc = doc as IResultsDoc;
                    if (resultsDoc != null)
                    {
                        var instru = resultsDoc.Instrument as TriosSaInstrument;
                        if (instru != null)
                        {
                            InstrumentService =  instru.TheMercuryInstrument;
                        }
                    }

                }
                else
                {
                    var instru = instruRef as TriosMercuryCommonInstrument;
                    if (instru != null)
                    {
                       InstrumentService =  instru.TheMercuryInstrument as SAInstrument;
                    }
                }
                                
            }
            // Requires at least one calibration summary that is an IHumidityVerifyData, and a
            // first source file that is an ISaTest. Otherwise the cast or the member access
            // throws.
            HumidityCalSummary = (IHumidityVerifyData)CalibrationSummaries[0];
            VerificationWindow = (HumidityCalSummary.SourceFiles[0] as CalroVex.MercurySATestService.ISaTest).VerificationCriteriaHumidity;
            // Copied into a local so the notification lambdas capture this instance's value rather
            // than the static field, which a later view model may overwrite.
            var verificationWindow = VerificationWindow;
            var errorMeasured = 0f;
            var inputAnalysis = HumidityCalSummary.HumidityVerInputAnalysis;
            HumidityVerifyAnalysis first;
            // Only the first entry decides the result. For example, an ErrorMeasured of -0.6 with
            // a window of 0.5 gives 0.6 > 0.5, so the check fails. An error equal to the window
            // passes.
            if (inputAnalysis.Count > 0)
            {
                first = inputAnalysis.First().Value;
                // A null first entry is replaced by an empty analysis while errorMeasured stays 0,
                // so the pass message is shown.
                if (first != null)
                {
                    errorMeasured = Math.Abs(first.ErrorMeasured);
                }
                else
                {
                    first = new HumidityVerifyAnalysis();
                }
                if (errorMeasured > verificationWindow )
                {
                    // Started on a task so the constructor does not wait on the dialog. Both
                    // messages format the values to three decimals.
                    Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(
                        NotificationLevel.Critical, 10919,
                        string.Format(Resources.HumidityVerificationResultFail, errorMeasured.ToString("0.000"),
                            verificationWindow.ToString("0.000")), null, false, false));
                }
                else
                {
                    Task.Factory.StartNew(() => MainAppNotify.NotifyDialog(NotificationLevel.Message, 10919,
                        string.Format(Resources.HumidityVerificationResultPass, errorMeasured.ToString("0.000"),
                            verificationWindow.ToString("0.000")), null, false, false));
                }
            }
            else
            {
                first = new HumidityVerifyAnalysis();
            }
            // Always exactly one entry, which OnCalibrationAnalysisChng later reads and updates as
            // InputFile[0].
            InputFile = new List<HumidityVerifyAnalysis>();
            InputFile.Add(first);
        }

        public IHumidityVerifyData HumidityCalSummary
        {
            get { return _humidityCalSummary; }
            set
            {
                _humidityCalSummary = value;
                RaisePropertyChanged("HumidityCalSummary");
            }
        }

        public bool ShowSummary
        {
            get { return _showSummary; }
            set
            {
                _showSummary = value;
                RaisePropertyChanged("ShowSummary");
            }
        }

        public IMercuryInstrument InstrumentService
        {
            get { return _instrumentService; }
            set
            {
                _instrumentService = value;
                RaisePropertyChanged("InstrumentService"); 
            }
        }
        public List<HumidityVerifyAnalysis> InputFile
        {
            get { return _inputFile; }
            set
            {
                _inputFile = value;
                RaisePropertyChanged("InputFile");
            }
        }
        public DelegateCommand<object> ShowSummaryCommand { get; set; }
        public DelegateCommand<object> ShowDetailsCommand { get; set; }
        /// <summary>
        /// Fills the template placeholders from the summary. The heating rate uses the current
        /// culture followed by the degrees-per-minute unit string, and the gas type goes through
        /// its localized name.
        /// </summary>
        public override string PrintString
        {
            get
            {               
                return Resources.TemperatureCalTemplate.Replace("<NAME>", HumidityCalSummary.Name)
                    .Replace("<DESC>", HumidityCalSummary.Description)
                    .Replace("<SERIAL>", HumidityCalSummary.InstrumentSerial)
                    .Replace("<HRATE>", HumidityCalSummary.HeatingRate.ToString(CultureInfo.CurrentCulture) + " " + Resources.StringDegreeCperMin)
                    .Replace("<PGAS>", CalroVex.Thermal.Mercury.InstrumentSupport.LocalizedEnums.GasSourceTypeToUserString(HumidityCalSummary.GasType))
                    .Replace("<TABLE>", this.GetTempTableToString());
            }
        }

        /// <summary>
        /// Emits one numbered block per analysis, counting from 1: standard name, user point,
        /// measured point and error. For example, a user point of 75.0 and a measured point of 75.3
        /// print an error of about 0.3, since the subtraction is done in float. All numbers use the
        /// current culture.
        /// </summary>
        private string GetTempTableToString()
        {
            StringBuilder stb = new StringBuilder();
            var verAnalysis = HumidityCalSummary.HumidityVerInputAnalysis;
            var count = 1;
            foreach (var element in verAnalysis)
            {
                stb.AppendLine(string.Format(Resources.TableRowDescriptorForPrint, count++));
                stb.Append(Resources.Standard).Append(" : ").AppendLine(element.Value.Standard.UserName);
                stb.Append("User Deliq Pt").Append(" : ").AppendLine(element.Value.Standard.UserDeliquescencePoint.ToString(CultureInfo.CurrentCulture));
                stb.Append("Measured Deliq Pt").Append(" : ").AppendLine(element.Value.MeasuredDeliqPt.ToString(CultureInfo.CurrentCulture));
                // The printed error is measured minus user, the same sign as ErrorMeasured set
                // after a rerun.
                stb.Append("Error Measured").Append(" : ").AppendLine((element.Value.MeasuredDeliqPt - element.Value.Standard.UserDeliquescencePoint).ToString(CultureInfo.CurrentCulture));
            }
            return stb.ToString();
        }

        public bool HasHumidityCal
        {
            get { return _hasHumidityCal; }
            set
            {
                _hasHumidityCal = value;
                RaisePropertyChanged("HasHumidityCal");
            }
          }
        /// <summary>
        /// Does nothing unless the argument is a HumidityVerifyAnalysis and the document's
        /// instrument is a TriosSaInstrument whose Mercury instrument is an SAInstrument. The
        /// document must implement IHasInstrument, otherwise the cast throws.
        /// </summary>
        protected override void OnGoToCommand(object arg)
        {
            if (!(arg is HumidityVerifyAnalysis))
            {
                return;
            }
            var humidCalData = arg as HumidityVerifyAnalysis;
            var instru =(AnalysisDocument as IHasInstrument).Instrument as TriosSaInstrument;
              if (instru == null)
              {
                  return;
              }
            var saInstrument = instru.TheMercuryInstrument as SAInstrument;
            if (saInstrument == null)
            {
                return;
            }
            // The zone is looked up through the row's procedure guid, so the graph and the comment
            // lookup use the zone that produced this row.
            var zone = (AnalysisDocument.Results as IResultsFileEx).GetZoneFromProcedureId(humidCalData.ResultFileProcedureGuid);
            var yVariable = ThermalVariableConstants.WeightPercent;
            var xVariable = ThermalVariableConstants.IdHumiditySetting_PercentRH;

            // Expects a zone comment holding "Humidity" with at least three comma fields, the
            // second and third being the left and right limits; a missing comment or a short list
            // throws. Parsing uses the invariant culture.
            var startAndEnd =(zone.GetComments().Find((x) => x.Contains("Humidity"))).Split(new char[] { ',' });
            // For example, the comment "Humidity,40,80" gives a left limit of 40 and a right limit
            // of 80.
            ShowSignalMaxExperiment(xVariable , yVariable, humidCalData.ResultFileProcedureGuid, Double.Parse(startAndEnd[1], CultureInfo.InvariantCulture), Double.Parse(startAndEnd[2], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds a graph view for the zone, with X on axis slot 0 and Y on slot 2. It assumes that
        /// view is now the last physical view of the document, then configures and runs a SignalMax
        /// analysis on it. If the app is not an IDocViewApp, no view is added and the last existing
        /// view is used instead.
        /// </summary>
        private void ShowSignalMaxExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit)
        {
            if(AnalysisDocument!=null)
            {
                var variableIdX = xVariable;
                var variableIdY = yVariable;

                if(AnalysisDocument!=null)
                {
                    var zone = (AnalysisDocument.Results as IResultsFileEx).GetZoneFromProcedureId(fileProcedureId);
                    var axes = new GraphAxisDefaultsCollection();
                    axes.AddVariable(0, variableIdX);
                    axes.AddVariable(2, variableIdY);
                    var app = MainApp.App as IDocViewApp;
                    if(app!=null)
                    {
                        app.AddGraphView(AnalysisDocument, new List<Guid>() { zone.Id }, axes);
                    }
                    var view = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;

                    if(view!=null)
                    {
                        AnalysisVariables analysisVariables = new AnalysisVariables(AnalysisAxesType.XY);
                        analysisVariables[0] = xVariable;
                        analysisVariables[1] = yVariable;
                        // The analysis is run once here on the current thread with the two limits.
                        // It runs only when its step is a SignalMaxStep, and the run happens
                        // before the view takes the model.
                        var analysis = AnalysisManager.Instance.Create(AnalysisModels.SignalMax) as SignalMaxModel;
                        analysis.SetInputData(null, zone, null, null, analysisVariables);
                        var step = analysis.Step as SignalMaxStep;
                        if (step != null)
                        {
                            step.LimitParameters[0].Value = leftLimit;
                            step.LimitParameters[1].Value = rightLimit;
                            analysis.Start(AnalysisModelThreading.Current);
                            var maxX = step.OutputParameters[1].Value;
                        }

                        // The view builds its own model from the configured analysis. All labels
                        // except OutputParameter1 are hidden on that model.
                        AnalysisModel makeAnalysis = view.CreateAndInitializeAnalysis(analysis);
                        makeAnalysis.Step.LabelVisibility.SetAllVisibility(false);
                        makeAnalysis.Step.LabelVisibility.SetVisibility("OutputParameter1", true);
                        view.UseUIThreadForNextAnalysis = true;
                        view.AcceptAnalysis();

                        // The result is either locked against editing or opened straight into edit
                        // mode, depending on the base class's rule.
                        if (ShouldDisableCalibrationEditAfterGoTo())
                        {
                            makeAnalysis.EditingDisabled = true;
                        }
                        else
                        {
                            view.ExecuteCommand("AnalysisEdit", null);
                        }
                        if (makeAnalysis != null)
                        {
                            // The handler is attached to each model created by a GoTo, so every
                            // such analysis feeds back into InputFile[0].
                            makeAnalysis.StateChanged += OnCalibrationAnalysisChng;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only when a SignalMax model reaches Finished. It writes the model's SignalMaxX
        /// output into InputFile[0] whichever row was chosen. For example, with SignalMaxX at 75.3
        /// and a user point of 75.0, MeasuredDeliqPt becomes 75.3 and ErrorMeasured becomes about
        /// 0.3. If no SignalMaxX output is present, adjustValue stays 0.
        /// </summary>
        protected override void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            double adjustValue = 0;
            if (e.Model is SignalMaxModel)
            {
                var analyzer = e.Model as SignalMaxModel;
                if (analyzer != null && analyzer.State == AnalysisStepState.Finished)
                {
                    var zone = (AnalysisDocument as IResultsDocEx).GetZone(analyzer.InputZoneId);
                    HumidityVerifyAnalysis data = InputFile[0];
                    foreach (var op in analyzer.OutputParameters)
                    {
                        if (op.Scalar.Id == AnalysisScalarIds.SignalMaxX)
                        {
                            adjustValue = op.Value;
                        }
                    }
                    data.MeasuredDeliqPt = (float)adjustValue;
                    data.ErrorMeasured = (float)adjustValue - InputFile[0].Standard.UserDeliquescencePoint;
                    // Only the first comment containing "Error" is replaced, with the error in
                    // invariant culture, for example "Error,0.3". If no such comment exists, none
                    // is added.
                    int errorIndex = zone.GetComments().FindIndex((x) => x.Contains("Error"));
                    if (errorIndex >= 0)
                    {
                        zone.SetComment(errorIndex, string.Format("{0},{1}", "Error", data.ErrorMeasured.ToString(CultureInfo.InvariantCulture))); 
                    }
                    // AppliedPressed is reset only when an instrument service exists and is
                    // connected.
                    if (InstrumentService != null && InstrumentService.IsConnected)
                    {
                        AppliedPressed = false;
                    }
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
