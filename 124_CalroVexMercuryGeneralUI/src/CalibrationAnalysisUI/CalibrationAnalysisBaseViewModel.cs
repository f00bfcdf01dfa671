/*
 * Drives the view model behind a Mercury calibration analysis page. It loads the calibration
 * summaries held in a calibration results document and shows experiments as graph views with a
 * preset analysis: endset, peak integration, onset, signal min or polynomial. It also applies the
 * calibration to the connected instrument. Applying runs CanApply and then PushCalibration, which
 * sends the summaries to the instrument plugin, marks the results file as applied and saves it to
 * a per-instrument folder that BuildCalibrationFile works out. The Apply command's enabled state
 * comes from CalIsApplied, AppliedPressed and the instrument connection, and is re-queried through
 * AssertCanExecuteChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

using Prism.Commands;

using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Common.General;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using ICommand = System.Windows.Input.ICommand;

namespace CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI
{
    /// <summary>
    /// Base for calibration analysis view models: a derived class chooses which experiment to show
    /// and reacts to analysis changes, while this class owns the apply and save sequence. If the
    /// constructor is not given a results document holding calibration analysis results,
    /// ApplyCommand, CalibrationSummaries and TriosMercuryCommonPlugin stay null. Members such as
    /// BuildCalibrationFile and CanApply use them without null checks, so they expect that
    /// document.
    /// </summary>
    public abstract class CalibrationAnalysisBaseViewModel : ICalibrationAnalysisBaseViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Relative folder for saved calibration files: {0} is the instrument type's user string
        /// and {1} the serial number with invalid file name characters removed.
        /// BuildCalibrationFile joins it under the common application data folder.
        /// </summary>
        private const string CalDirTemplate = @"CalroVex\TRIOS\{0}\CalibrationDocs\{1}";

        #region – Construction

        /// <summary>
        /// This constructor should be used when loading up a calibration results file.
        /// </summary>
        /// <param name="doc">Results file for calibration results.</param>
        protected CalibrationAnalysisBaseViewModel(IAppDoc doc)
        {
            // A document that is not a results document leaves AnalysisDocument null, and then
            // only GoToCommand is set up.
            AnalysisDocument = doc as IResultsDoc;
            // GoToCommand is created in every case and routes to OnGoToCommand, which derived
            // classes override.
            GoToCommand = new StrongDelegateCommand<object>(OnGoToCommand);

            // Everything below needs calibration analysis results; other result types leave
            // ApplyCommand and CalibrationSummaries null.
            if (AnalysisDocument != null && AnalysisDocument.Results is ResultsFileMercuryCalAnalysis)
            {
                var resultsDoc = doc as IResultsDoc;
                if (resultsDoc != null)
                {
                    // The plugin becomes null if the instrument is not a
                    // TriosMercuryCommonInstrument; ApplicationService then stays unset and
                    // EnableDisableApply returns false.
                    TriosMercuryCommonPlugin = resultsDoc.Instrument as TriosMercuryCommonInstrument;
                }
                else
                {
                    throw new Exception("Common Instrument not found in result file inside the calibration analysis base class");
                }

                if (TriosMercuryCommonPlugin != null)
                {
                    ApplicationService = TriosMercuryCommonPlugin.TheApplicationService;
                }

                // EnableDisableApply is the command's can-execute test, so Apply is greyed out
                // once applied, while pressed, or while the instrument is absent or disconnected.
                ApplyCommand = new StrongDelegateCommand<object>(OnApply, EnableDisableApply);

                // The summaries go into a new list, so adding to or removing from this list does
                // not change the results file's own collection.
                CalibrationSummaries = new List<ICalibrationSummaryBase>();
                CalibrationSummaries.AddRange(((ResultsFileMercuryCalAnalysis)this.AnalysisDocument.Results).AnalysisSummaries);
                // Reads the applied flag saved in the results file, so a file whose calibration
                // was pushed earlier opens with Apply disabled.
                CalIsApplied = ((ResultsFileMercuryCalAnalysis)AnalysisDocument.Results).CalIsApplied;

                // when loading a result file, we want to save the calibration summary in the result file again with updated Result Name
                // as we will apply the cal and we want the cal to have the name of the result file (user may have changed the file name manually)
                if (!CalIsApplied)
                {
                    foreach (ICalibrationSummaryBase summary in this.CalibrationSummaries)
                    {
                        // FileName may carry a full path; BuildCalibrationFile later trims it to
                        // the last segment.
                        summary.Name = this.AnalysisDocument.FileName;
                    }
                }


                // Refreshes Apply's enabled state now that CalIsApplied and the plugin are known.
                AssertCanExecuteChanges();
            }
        }

        #endregion

        #region – Methods
        /// <summary>
        /// Works out where the calibration file goes: the first summary's name, trimmed to a file
        /// name and checked for invalid file name characters, is combined with the per-instrument
        /// calibration folder, which is created if missing. Returns false with fullPathName empty
        /// when the name is rejected. Returns false with the path filled in when the combined path
        /// holds an invalid path character.
        /// </summary>
        public bool BuildCalibrationFile(out string fullPathName)
        {
            fullPathName = "";

            // The file name is taken from the first summary only, so the list must hold at least
            // one entry. When a result file is loaded and the calibration is not yet applied, the
            // constructor sets that name to the document's full file name, so only the part after
            // the last folder or drive separator is kept and the file is saved in the calibration
            // folder.
            var fileName = CalibrationSummaries[0].Name; //get from cal page
            // LastIndexOfAny finds the last directory or volume separator; for C:\Data\Indium.tri
            // it finds the last backslash and keeps Indium.tri. With no separator it returns -1,
            // so the substring starts at 0 and the whole name is kept.
            fileName = fileName.Substring(fileName.LastIndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar }) + 1);

            //check if it has bad characters

            string noGoodChars = new string(Path.GetInvalidFileNameChars());
            // The name is rejected when any single invalid file name character is present.
            if (fileName.IndexOfAny(noGoodChars.ToCharArray()) >= 0)
            {
                return false;
            }

            // CommonApplicationData is the machine-wide application data folder, shared by all
            // users rather than per user.
            var special = Environment.SpecialFolder.CommonApplicationData;
            var folder = Environment.GetFolderPath(special);

            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Characters that cannot appear in a file name are dropped from the serial so it can
            // serve as a folder name; a '/' in the serial, for example, is removed.
            var instrSerial = new string(TriosMercuryCommonPlugin.SerialNumber.Where(x => !invalidChars.Contains(x)).ToArray());
            var path = string.Format(CalDirTemplate, TriosMercuryCommonPlugin.TheMercuryInstrument.GetInstrumentTypeUserString, instrSerial);

            folder = System.IO.Path.Combine(folder, path);
            // CreateDirectory builds every missing level and does nothing when the folder already
            // exists, so it can run on every save.
            Directory.CreateDirectory(folder);

            fullPathName = System.IO.Path.Combine(folder, fileName);

            noGoodChars = new string(Path.GetInvalidPathChars());
            // The combined path is rejected when any single invalid path character is present.
            return fullPathName.IndexOfAny(noGoodChars.ToCharArray()) < 0;
        }

        /// <summary>
        /// Saves the results document itself as the calibration file. The path from
        /// BuildCalibrationFile gets a .tri extension and becomes the document's file name, so the
        /// open document now points at the calibration folder. Success is reported as an
        /// information notice without a dialog. A failed save or a rejected name shows an error
        /// dialog. Returns whether the save succeeded.
        /// </summary>
        public bool SaveCalibrationFile(IMercuryInstrument _mercuryInstrument, string fileNameNew, IResultsDoc doc, string calTypeStr)
        {
            string fullPathName;
            bool isSaveOk = false;
            if (BuildCalibrationFile(out fullPathName))
            {
                // ChangeExtension replaces or adds the extension: Indium and Indium.txt both
                // become Indium.tri.
                fullPathName = Path.ChangeExtension(fullPathName, "tri");
                // The file name is changed before Save so the save writes into the calibration
                // folder; it stays changed even if the save fails.
                doc.FileName = fullPathName; // with full path

                if (doc.Save(null))
                {
                    var message = string.Format(Resources.CalFactory_SaveOk, calTypeStr, fullPathName);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information, (ushort)AutoDiagnosticMessageId.NotifyUser, message);
                    isSaveOk = true;
                }
                else
                {
                    var message = string.Format(Resources.CalFactory_SaveFailed, calTypeStr, fullPathName);
                    MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)AutoDiagnosticMessageId.PromptUser, message);
                }
            }
            else
            {
                // Reached when the name or the path was rejected, so this message carries only the
                // calibration type and no file name.
                var message = string.Format(Resources.CalFactory_SaveException, calTypeStr);
                MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)AutoDiagnosticMessageId.PromptUser, message);
            }

            return isSaveOk;
        }

        #endregion

        #region – Properties
        /// <summary>
        /// Auto-calibration mode, stored as an integer scalar in the results file's main bucket.
        /// Reading falls back to Skip when there is no document or the scalar is missing. Writing
        /// indexes the bucket directly, without a Contains check.
        /// </summary>
        public AutoCalAction AnalysisMode
        {
            get
            {
                if (AnalysisDocument != null)
                {
                    var scalarBucket = AnalysisDocument.Results.ScalarPool.MainBucket;
                    if (scalarBucket.Contains(ThermalScalarIds.AutoAnalysisMode))
                    {
                        // The stored int is cast straight to AutoCalAction.
                        return (AutoCalAction) scalarBucket[ThermalScalarIds.AutoAnalysisMode].GetInt();
                    }
                }

                return AutoCalAction.Skip;
            }
            set
            {
                if (AnalysisDocument != null)
                {
                    // Writes the enum as its int value; with no document the value is dropped.
                    AnalysisDocument.Results.ScalarPool.MainBucket[ThermalScalarIds.AutoAnalysisMode].SetValue((int)value);
                }
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        private string _title;
        /// <summary>
        /// Raises change notification on every set, even when the value is unchanged.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Sends the calibration summaries to the instrument plugin. Only if the plugin accepts
        /// them does it refresh the run date scalar, mark the calibration applied here and in the
        /// results file, and save the file to the calibration folder. Returns true once the plugin
        /// accepted the calibration, whatever the outcome of the save; the save reports its own
        /// result to the user.
        /// </summary>
        public virtual bool PushCalibration()
        {
            // A refused push returns false before anything is changed or saved.
            if (!TriosMercuryCommonPlugin.ApplyCalibration(CalibrationSummaries, true))
                return false;

            //give Temp service a chance to run (if not yet). Push cal may have invalidated the T0 scalars
            if (!AnalysisDocument.Results.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
            {
                // The scalar is added if missing, so the SetValue below has an entry to write to.
                AnalysisDocument.Results.ScalarPool.MainBucket.Add(ScalarIds.RunDateTime);
            }
            //at this point we activate Temp service functionality (SDC temp service will run if there are scalars dependent on T0 that aren't yet calculated)
            AnalysisDocument.Results.ScalarPool.MainBucket[ScalarIds.RunDateTime].SetValue(DateTime.Now); //validate!

            // The local flag alone makes EnableDisableApply return false; the copy written to the
            // results file is what CanApply and the constructor read back.
            CalIsApplied = true;

            // we will save this calibration result file to cal folder
            // before we save, we need to set the DATA_ts calibration flag to tru, so the result file will not be saved again 
            // this gets the flag put into the results file so the next time it is loaded, the saving will be disabled.
            ((ResultsFileMercuryCalAnalysis)AnalysisDocument.Results).CalIsApplied = CalIsApplied;


            // The first summary's LocalizedType names the calibration kind in the save messages,
            // so the list must hold at least one entry here.
            SaveCalibrationFile(TriosMercuryCommonPlugin.TheMercuryInstrument, "", AnalysisDocument, CalibrationSummaries[0].LocalizedType); 
            return true;
        }

        /// <summary>
        /// Handler for ApplyCommand. It marks the button pressed first, which disables Apply while
        /// the checks and any prompt run, then asks CanApply. Hard errors stop with a message and
        /// re-enable Apply; any other error asks the user whether to apply anyway. Finally
        /// AppliedPressed takes the result of PushCalibration, so a refused push re-enables the
        /// button.
        /// </summary>
        public void OnApply(object arg)
        {
            AppliedPressed = true;
            // AppliedPressed's setter already re-evaluates the command; this explicit call repeats
            // that.
            AssertCanExecuteChanges();

            MercuryTransformationErrors error;
            string applyIssueMessage;
            bool callLocalCanApply = CanApply(out error, out applyIssueMessage);
            // On CalAlreadyApplied the method returns with AppliedPressed still true, so Apply
            // stays disabled.
            if (!callLocalCanApply)
            {
                // Never allow calibration if it's been previously applied
                if (error == MercuryTransformationErrors.CalAlreadyApplied)
                {
                    // exit without pushing cal
                    return;
                }
                else if (error == MercuryTransformationErrors.NoData    // icky error message
                      || error == MercuryTransformationErrors.NoOffset) // nicer error message
                {
                    // NoData and NoOffset share one bad-data warning; Apply is re-enabled so the
                    // user can try again.
                    TAMessageBox.Show(Resources.CalibrationContainsBadData, Resources.CalibrationWarning, MessageBoxIcon.Exclamation, "");
                    AppliedPressed = false;
                    AssertCanExecuteChanges();
                    return;
                }
                else if (error == MercuryTransformationErrors.FailedAnalysis)
                {
                    // The dialog is raised on a separate task, so OnApply goes on to re-enable
                    // Apply without waiting for the dialog to close.
                    Task.Factory.StartNew(() =>
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Severe, (ushort)AutoDiagnosticMessageId.PromptUserCriticalDialog, applyIssueMessage);
                    });
                    AppliedPressed = false;
                    AssertCanExecuteChanges();
                    return;
                }
                else if (error == MercuryTransformationErrors.ValueOutOfRange)
                {
                    // Same handling as a failed analysis, with the reason from CanApply as the
                    // dialog text.
                    Task.Factory.StartNew(() =>
                    {
                        MainAppNotify.NotifyDialog(NotificationLevel.Severe, (ushort)AutoDiagnosticMessageId.PromptUserCriticalDialog, applyIssueMessage);
                    });
                    AppliedPressed = false;
                    AssertCanExecuteChanges();
                    return;
                }
                else    // if not that error, just ask the user if they want to proceed with the bad calibration
                {
                    // Any other error, such as the serial number mismatch from the base CanApply,
                    // gets a Yes/No prompt that shows the reason. The lambda is handed to the
                    // message box and returns the result that the registered default-result
                    // provider gives for this prompt. Only Yes continues to the push.
                    DialogResult result = TAMessageBox.Show(Resources.CalibrationWarning, Resources.ApplyCalibrationQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, () =>
                    {
                        return CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonContainerUI_ModalDialogDefaultResultProvider>().Mercury_GeneralUI_CalibrationAnalysisUI_CalibrationAnalysisBaseViewModel_PostCalibrationWarning();
                    }, applyIssueMessage);

                    if (result != DialogResult.Yes)
                    {
                        AppliedPressed = false;
                        AssertCanExecuteChanges();
                        return;
                    }
                }
            }

            // A false result means the plugin refused the calibration; AppliedPressed then goes
            // back to false and Apply is enabled again.
            bool result1 = PushCalibration();
            AppliedPressed = result1;
            AssertCanExecuteChanges();
        }

        /// <summary>
        /// Can-execute test for ApplyCommand. The checks run in order and the first one that fails
        /// disables Apply. The null check on the plugin comes before IsConnected, so a missing
        /// instrument does not throw.
        /// </summary>
        public bool EnableDisableApply(object arg)
        {
            if (CalIsApplied)
            {
                return false;
            }

            // Never allow apply if we've already pressed the button
            if (AppliedPressed)
            {
                return false;
            }

            // Never allow apply if the instrument is disconnected
            if (TriosMercuryCommonPlugin == null || !TriosMercuryCommonPlugin.TheMercuryInstrument.IsConnected)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// True once the calibration is applied or Apply has been pressed; the Show methods then
        /// lock the analysis against edits instead of opening it for editing.
        /// </summary>
        protected bool ShouldDisableCalibrationEditAfterGoTo()
        {
            return (CalIsApplied || AppliedPressed);
        }


        /// <summary>
        /// Applies the calibration without user interaction for automatic modes. For Skip or an
        /// already applied calibration it returns false without any message. Unlike OnApply, any
        /// CanApply error stops the apply, including ones OnApply lets the user override, and is
        /// reported in a severe dialog on a separate task. Otherwise returns whether
        /// PushCalibration succeeded.
        /// </summary>
        public bool DoAutoCal(AutoCalAction autoMode)
        {
            string errors;
            if (autoMode == AutoCalAction.Skip)
                return false;
            if (CalIsApplied)
                return false;

            MercuryTransformationErrors theErrorMaybe;
            if (!CanApply(out theErrorMaybe, out errors))
            {
                Task.Factory.StartNew(() =>
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Severe, (ushort)AutoDiagnosticMessageId.PromptUserCriticalAutoCalRes, errors);
                });
                return false;
            }

            // Writes a banner with the mode to the trace listeners.
            System.Diagnostics.Trace.WriteLine("  ************************ DoAutoCal( " + autoMode.ToString() + " ) ************************ ");

            // Setting AppliedPressed before the push disables Apply while PushCalibration runs;
            // the result of the push then replaces it.
            AppliedPressed = true;
            AssertCanExecuteChanges();

            AppliedPressed = PushCalibration();
            AssertCanExecuteChanges();

            return AppliedPressed;
        }
        #endregion

        #region – Properties
        private List<ICalibrationSummaryBase> _calibrationSummary;
        /// <summary>
        /// The first entry supplies the file name, the placeholder values and the type string, so
        /// saving and printing need at least one summary.
        /// </summary>
        public List<ICalibrationSummaryBase> CalibrationSummaries
        {
            get
            {
                return _calibrationSummary;
            }
            set
            {
                _calibrationSummary = value;
                RaisePropertyChanged("CalibrationSummaries");
            }
        }

        private TriosMercuryCommonInstrument _triosMercuryCommonPlugin;
        public TriosMercuryCommonInstrument TriosMercuryCommonPlugin
        {
            get
            {
                return _triosMercuryCommonPlugin;
            }

            set
            {
                _triosMercuryCommonPlugin = value;
                RaisePropertyChanged("TriosMercuryCommonPlugin");
            }
        }

        private IResultsDoc _analysisDocument;
        public IResultsDoc AnalysisDocument
        {
            get
            {
                return _analysisDocument;
            }
            set
            {
                _analysisDocument = value;
                RaisePropertyChanged("AnalysisDocument");
            }
        }
        private IApplicationService _applicationService;
        public IApplicationService ApplicationService
        {
            get
            {
                return _applicationService;
            }
            set
            {
                _applicationService = value;
                RaisePropertyChanged("ApplicationService");
            }
        }
        #endregion

        #region – Properties
        /// <summary>
        /// Set only by the constructor for calibration results; it stays null for other documents.
        /// </summary>
        public ICommand ApplyCommand
        {
            get;
            set;
        }
        #endregion

        #region – Methods
        /// <summary>
        /// Base checks before applying: first the applied flag stored in the results file, then the
        /// instrument's serial number against the transducer serial scalar recorded in the file.
        /// The first failure sets error and a localized reason and returns false. On success, error
        /// is None and reason is empty. OnApply also handles NoData, NoOffset, FailedAnalysis and
        /// ValueOutOfRange, which this base version never sets.
        /// </summary>
        public virtual bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            error = MercuryTransformationErrors.None;
            reason = string.Empty;


            if (((ResultsFileMercuryCalAnalysis)AnalysisDocument.Results).CalIsApplied)
            {
                error = MercuryTransformationErrors.CalAlreadyApplied;
                reason = Resources.CalibrationAlreadyApplied;
                return false;
            }

            // Newlines are stripped from the instrument's serial before an exact, case-sensitive
            // comparison: an instrument serial of ABC123 followed by a newline matches a stored
            // ABC123, but abc123 does not.
            if (TriosMercuryCommonPlugin.TheMercuryInstrument.SerialNumber.Replace("\n", "") != AnalysisDocument.Results.ScalarPool.MainBucket[ThermalScalarIds.TransducerSerialNumber].GetString())
            {
                error = MercuryTransformationErrors.SerialNumberMismatch;
                reason = Resources.SerialNumberOnInstrumentDoesNotMatchDataFile2;
                return false;
            }

            return true;

        }

        #endregion

        #region  – Properties

        /// <summary>
        /// Created in the constructor and bound to OnGoToCommand; the private setter keeps outside
        /// code from replacing it.
        /// </summary>
        public ICommand GoToCommand { get; private set; }

        #endregion

        #region  - AapliedPressed

        /// <summary>
        /// BInding property to enable form closing and update the close reason
        /// </summary>
        private bool _appliedPressed = false;
        /// <summary>
        /// True from the moment Apply is pressed until a check or the push fails. While it is true,
        /// EnableDisableApply returns false and the Show methods lock analyses. The setter raises
        /// change notification and re-evaluates Apply on every set.
        /// </summary>
        public bool AppliedPressed
        {
            get
            {
                return _appliedPressed;
            }
            set
            {
                _appliedPressed = value;
                RaisePropertyChanged("AppliedPressed");
                AssertCanExecuteChanges();
            }
        }
        #endregion

        private bool _hasBadValues;
        /// <summary>
        /// Only a real change raises notification; setting the same value again is ignored.
        /// </summary>
        public bool HasBadValues
        {
            get
            {
                return _hasBadValues;
            }

            set
            {
                if (_hasBadValues == value)
                {
                    return;
                }

                _hasBadValues = value;
                RaisePropertyChanged("HasBadValues");
            }
        }
        /// <summary>
        /// Asks ApplyCommand to re-query EnableDisableApply using the dispatcher of the calling
        /// thread. Dispatcher.CurrentDispatcher creates one for a thread that has none, so a call
        /// made off the UI thread uses that thread's own dispatcher.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(ApplyCommand, Dispatcher.CurrentDispatcher);
        }
        /// <summary>
        /// Opens a graph of the given x and y variables for one zone and attaches an Endset2
        /// analysis bounded by leftLimit, rightLimit and rightLimit2. With fileToSendFrom, that
        /// document is made active and fileProcedureId is looked up as a zone id. Otherwise it is
        /// looked up as a procedure id in AnalysisDocument. The analysis is accepted, then locked
        /// or opened for editing according to ShouldDisableCalibrationEditAfterGoTo.
        /// </summary>
        public virtual void ShowExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit, double rightLimit2, IResultsDoc fileToSendFrom = null)
        {
            if (AnalysisDocument != null || fileToSendFrom != null)
            {
                var analysisFile = fileToSendFrom ?? AnalysisDocument;
                var tempXVariable = xVariable;

                var tempYVariable = yVariable;


                IResultsZone mainZone;
                var app = MainApp.App as IDocViewApp;


                if (fileToSendFrom != null)
                {
                    mainZone = analysisFile.Results.GetZone(fileProcedureId);
                    app.ActiveDoc = fileToSendFrom;
                }
                else
                {
                    mainZone = analysisFile.Results.GetZoneFromProcedureId(fileProcedureId);
                }

                // The graph's axis slots are 0 for x and 2 for y, the same layout every Show
                // method uses.
                GraphAxisDefaultsCollection collection = new GraphAxisDefaultsCollection();
                collection.AddVariable(0, tempXVariable);
                collection.AddVariable(2, tempYVariable);
                if (app != null)
                    app.AddGraphView(analysisFile, new List<Guid>() { mainZone.Id }, collection);

                // The last physical view is taken to be the graph just added, so this must come
                // after AddGraphView; if it is not an analyseable view, nothing more happens.
                IAnalyseableView analyseableView = analysisFile.PhysicalViews.Last() as IAnalyseableView;

                if (analyseableView != null)
                {
                    var analysisModel = AnalysisManager.Instance.Create(AnalysisModels.Endset2);

                    if (analysisModel != null)
                    {
                        Endset2Step loadingStep = analysisModel.Step as Endset2Step;

                        if (loadingStep != null)
                        {
                            // Endset limit slots 0, 2 and 3 receive the three limits; slot 1 is
                            // left as created.
                            loadingStep.TransitionTangentType = TangentType.IntersectionWithCustomLine;
                            loadingStep.EndsetTangentType = TangentType.IntersectionWithExtrapolatedLine;

                            loadingStep.LimitParameters[0].Value = leftLimit;
                            loadingStep.LimitParameters[2].Value = rightLimit;
                            loadingStep.LimitParameters[3].Value = rightLimit2;
                        }

                        var curve = analyseableView.CreateAndInitializeAnalysis(analysisModel);
                        // The flag is set right before AcceptAnalysis, the call it applies to.
                        analyseableView.UseUIThreadForNextAnalysis = true;
                        analyseableView.AcceptAnalysis();

                        // for sinlge or forced CAL, we should disable edit on the curve.
                        if (ShouldDisableCalibrationEditAfterGoTo())
                        {
                            // A null analysis is skipped here, as it is below.
                            if (curve != null)
                                curve.EditingDisabled = true;
                        }
                        else
                        {
                            // The AnalysisEdit command opens the accepted analysis for editing, so
                            // its limits can be adjusted on the graph.
                            analyseableView.ExecuteCommand("AnalysisEdit", null);
                        }

                        if (curve != null)
                        {
                            // Each shown analysis reports its state changes to the derived class
                            // through this subscription.
                            curve.StateChanged += OnCalibrationAnalysisChng;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shorthand for a peak integration with an individual baseline.
        /// </summary>
        protected void ShowExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit)
        {
            ShowExperiment(xVariable, yVariable, fileProcedureId, leftLimit, rightLimit, PeakIntegrationBaseline.Individual);
        }
        /// <summary>
        /// Opens a graph for the procedure's zone and attaches a peak integration with the given
        /// baseline type, a lowest-peak-point linear baseline and onset calculation. leftLimit goes
        /// to limit slot 0 and rightLimit to slot 5. Unlike the endset path, accepting, locking and
        /// the change subscription happen only when CreateAndInitializeAnalysis returns an
        /// analysis.
        /// </summary>
        protected void ShowExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit, PeakIntegrationBaseline baselineType)
        {
            if (AnalysisDocument != null)
            {
                var tempXVariable = xVariable;
                var tempYVariable = yVariable;

                if (AnalysisDocument != null)
                {
                    var scanZone = AnalysisDocument.Results.GetZoneFromProcedureId(fileProcedureId);
                    GraphAxisDefaultsCollection collection = new GraphAxisDefaultsCollection();
                    collection.AddVariable(0, tempXVariable);
                    collection.AddVariable(2, tempYVariable);
                    var app = MainApp.App as IDocViewApp;
                    if (app != null)
                        app.AddGraphView(AnalysisDocument, new List<Guid>() { scanZone.Id }, collection);

                    IAnalyseableView analyseableView = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;

                    if (analyseableView != null)
                    {
                        var analysisModel = AnalysisManager.Instance.Create(AnalysisModels.PeakIntegration) as PeakIntegrationModel;
                        AnalysisModel analysis;
                        if (analysisModel != null)
                        {
                            var minStep = analysisModel.Step as PeakIntegrationStep;
                            if (minStep != null)
                            {
                                minStep.BaselineType = baselineType;
                                minStep.LinearBaselineType = PeakIntegrationLinearBaseline.LowestPeakPoint;
                                minStep.CalculateOnset = true;
                                minStep.OnsetType = TangentType.IntersectionWithCustomLine;
                                minStep.LimitParameters[0].Value = leftLimit;
                                minStep.LimitParameters[5].Value = rightLimit;
                            }
                        }

                        analysis = analyseableView.CreateAndInitializeAnalysis(analysisModel);
                        if (analysis != null)
                        {
                            analyseableView.UseUIThreadForNextAnalysis = true;
                            analyseableView.AcceptAnalysis();

                            // for sinlge or forced CAL, we should disable edit on the curve.
                            if (ShouldDisableCalibrationEditAfterGoTo())
                            {
                                analysis.EditingDisabled = true;
                            }
                            else
                            {
                                analyseableView.ExecuteCommand("AnalysisEdit", null);
                            }

                            analysis.StateChanged += OnCalibrationAnalysisChng;
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Opens a graph and attaches an Onset2 analysis whose right limit is refined first. A
        /// SignalMin model (or a SignalMax model when useMinForRightLimit is false) runs over
        /// leftLimit to rightLimit, and its output parameter 1 replaces rightLimit. With limits 150
        /// and 160 and a min output of 157.2, for example, the onset runs from 150 to 157.2. If the
        /// step cast fails, the given rightLimit is kept.
        /// </summary>
        protected void ShowOnsetExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit, bool useMinForRightLimit = true)
        {
            if (AnalysisDocument != null)
            {
                var tempXVariable = xVariable;
                var tempYVariable = yVariable;

                if (AnalysisDocument != null)
                {
                    var scanZone = AnalysisDocument.Results.GetZoneFromProcedureId(fileProcedureId);
                    GraphAxisDefaultsCollection collection = new GraphAxisDefaultsCollection();
                    collection.AddVariable(0, tempXVariable);
                    collection.AddVariable(2, tempYVariable);
                    var app = MainApp.App as IDocViewApp;
                    if (app != null)
                        app.AddGraphView(AnalysisDocument, new List<Guid>() { scanZone.Id }, collection);

                    IAnalyseableView analyseableView = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;

                    if (analyseableView != null)
                    {
                        // Input variable slots are 0 for x and 1 for y, unlike the graph's axis
                        // slots 0 and 2.
                        AnalysisVariables inputAnalysisVariable = new AnalysisVariables(AnalysisAxesType.Default);
                        inputAnalysisVariable[(int)0] = xVariable;
                        inputAnalysisVariable[(int)1] = yVariable;

                        if (useMinForRightLimit)
                        {
                            // need to calculate the signal min
                            var minModel = AnalysisManager.Instance.Create(AnalysisModels.SignalMin) as SignalMinModel;
                            minModel.SetInputData(null, scanZone, null, null, inputAnalysisVariable);

                            var minStep = minModel.Step as SignalMinStep; //we know that's it's a signal min step and we can access the specific properties for this step
                            if (minStep != null)
                            {
                                minStep.LimitParameters[0].Value = leftLimit;
                                minStep.LimitParameters[1].Value = rightLimit;

                                // Start is followed at once by reading the output, so the result
                                // is expected to be ready when Start returns.
                                minModel.Start(AnalysisModelThreading.Current); //calculate signal min
                                rightLimit = minStep.OutputParameters[1].Value;
                            }
                        }
                        else
                        {
                            // need to calculate the signal max
                            var maxModel = AnalysisManager.Instance.Create(AnalysisModels.SignalMax) as SignalMaxModel;
                            maxModel.SetInputData(null, scanZone, null, null, inputAnalysisVariable);

                            var maxStep = maxModel.Step as SignalMaxStep;
                            if (maxStep != null)
                            {
                                maxStep.LimitParameters[0].Value = leftLimit;
                                maxStep.LimitParameters[1].Value = rightLimit;

                                maxModel.Start(AnalysisModelThreading.Current); //calculate signal max
                                rightLimit = maxStep.OutputParameters[1].Value;
                            }
                        }

                        var analysisModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2);

                        if (analysisModel != null)
                        {
                            // The onset model gets the same zone and variables as the min or max
                            // pre-step, so both work on the same data.
                            analysisModel.SetInputData(null, scanZone, null, null, inputAnalysisVariable);

                            Onset2Step onsetStep = analysisModel.Step as Onset2Step;
                            if (onsetStep != null)
                            {
                                // Onset limit slot 0 takes leftLimit and slot 3 the refined right
                                // limit.
                                onsetStep.TransitionTangentType = TangentType.IntersectionWithCustomLine;
                                onsetStep.OnsetTangentType = TangentType.Center;
                                onsetStep.LimitParameters[0].Value = leftLimit;
                                onsetStep.LimitParameters[3].Value = rightLimit;
                            }
                        }

                        var curve = analyseableView.CreateAndInitializeAnalysis(analysisModel);
                        analyseableView.UseUIThreadForNextAnalysis = true;
                        analyseableView.AcceptAnalysis();

                        // for sinlge or forced CAL, we should disable edit on the curve.
                        if (ShouldDisableCalibrationEditAfterGoTo())
                        {
                            if (curve != null)
                                curve.EditingDisabled = true;
                        }
                        else
                        {
                            analyseableView.ExecuteCommand("AnalysisEdit", null);
                        }

                        if (curve != null)
                        {
                            curve.StateChanged += OnCalibrationAnalysisChng;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Opens a graph and attaches a SignalMin analysis over leftLimit to rightLimit. The model
        /// is started once before it is handed to the view, so its outputs are already calculated
        /// at that point.
        /// </summary>
        protected void ShowSignalMinExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit)
        {
            if (AnalysisDocument != null)
            {
                var tempXVariable = xVariable;
                var tempYVariable = yVariable;
                if (AnalysisDocument != null)
                {
                    var scanZone = AnalysisDocument.Results.GetZoneFromProcedureId(fileProcedureId);
                    GraphAxisDefaultsCollection collection = new GraphAxisDefaultsCollection();
                    collection.AddVariable(0, tempXVariable);
                    collection.AddVariable(2, tempYVariable);

                    var app = MainApp.App as IDocViewApp;
                    if (app != null)
                        app.AddGraphView(AnalysisDocument, new List<Guid>() { scanZone.Id }, collection);

                    IAnalyseableView analyseableView = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;

                    if (analyseableView != null)
                    {
                        AnalysisVariables inputAnalysisVariable = new AnalysisVariables(AnalysisAxesType.Default);
                        inputAnalysisVariable[(int)0] = xVariable;
                        inputAnalysisVariable[(int)1] = yVariable;

                        var model = AnalysisManager.Instance.Create(AnalysisModels.SignalMin) as SignalMinModel; //we know that's it's a signal min step and we can access the specific properties for this step
                        model.SetInputData(null, scanZone, null, null, inputAnalysisVariable);

                        var loadingStep = model.Step as SignalMinStep;
                        if (loadingStep != null)
                        {
                            loadingStep.LimitParameters[0].Value = leftLimit;
                            loadingStep.LimitParameters[1].Value = rightLimit; //nextTemp

                            model.Start(AnalysisModelThreading.Current); //calculate loading peak

                            var maxValueTemp = loadingStep.OutputParameters[1].Value;
                        }

                        var curve = analyseableView.CreateAndInitializeAnalysis(model);
                        analyseableView.UseUIThreadForNextAnalysis = true;
                        analyseableView.AcceptAnalysis();

                        // for sinlge or forced CAL, we should disable edit on the curve.
                        if (ShouldDisableCalibrationEditAfterGoTo())
                        {
                            if (curve != null)
                                curve.EditingDisabled = true;
                        }
                        else
                        {
                            analyseableView.ExecuteCommand("AnalysisEdit", null);
                        }

                        if (curve != null)
                        {
                            curve.StateChanged += OnCalibrationAnalysisChng;
                        }

                    }
                }

            }
        }
        /// <summary>
        /// Same Onset2 set-up as ShowOnsetExperiment, but the given rightLimit goes straight to
        /// slot 3, with no min or max pre-step.
        /// </summary>
        protected void ShowTGAOnsetExperiment(Guid xVariable, Guid yVariable, Guid fileProcedureId, double leftLimit, double rightLimit)
        {
            if (AnalysisDocument != null)
            {
                var tempXVariable = xVariable;
                var tempYVariable = yVariable;

                if (AnalysisDocument != null)
                {
                    var scanZone = AnalysisDocument.Results.GetZoneFromProcedureId(fileProcedureId);
                    GraphAxisDefaultsCollection collection = new GraphAxisDefaultsCollection();
                    collection.AddVariable(0, tempXVariable);
                    collection.AddVariable(2, tempYVariable);
                    var app = MainApp.App as IDocViewApp;
                    if (app != null)
                        app.AddGraphView(AnalysisDocument, new List<Guid>() { scanZone.Id }, collection);



                    IAnalyseableView analyseableView = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;

                    if (analyseableView != null)
                    {

                        AnalysisVariables inputAnalysisVariable = new AnalysisVariables(AnalysisAxesType.Default);
                        inputAnalysisVariable[(int)0] = xVariable;
                        inputAnalysisVariable[(int)1] = yVariable;

                        var analysisModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2);

                        if (analysisModel != null)
                        {
                            analysisModel.SetInputData(null, scanZone, null, null, inputAnalysisVariable);

                            Onset2Step onsetStep = analysisModel.Step as Onset2Step;
                            if (onsetStep != null)
                            {
                                onsetStep.TransitionTangentType = TangentType.IntersectionWithCustomLine;
                                onsetStep.OnsetTangentType = TangentType.Center;
                                onsetStep.LimitParameters[0].Value = leftLimit;
                                onsetStep.LimitParameters[3].Value = rightLimit;
                            }
                        }

                        var curve = analyseableView.CreateAndInitializeAnalysis(analysisModel);
                        analyseableView.UseUIThreadForNextAnalysis = true;
                        analyseableView.AcceptAnalysis();

                        // for sinlge or forced CAL, we should disable edit on the curve.
                        if (ShouldDisableCalibrationEditAfterGoTo())
                        {
                            curve.EditingDisabled = true;
                        }
                        else
                        {
                            analyseableView.ExecuteCommand("AnalysisEdit", null);
                        }

                        if (curve != null)
                        {
                            curve.StateChanged += OnCalibrationAnalysisChng;
                        }
                    }

                }

            }
        }
        /// <summary>
        /// Opens a graph for a given zone, not a procedure id, and fits a polynomial over the
        /// zone's full x range. The number of terms comes from the zone's comments.
        /// </summary>
        protected void ShowPolynomialExperiment(Guid xVariable, Guid yVariable, IResultsZone zone)
        {
            if (AnalysisDocument != null)
            {
                var tempXVariable = xVariable;
                var tempYVariable = yVariable;

                if (AnalysisDocument != null)
                {
                    // Takes the first comment that contains Polynomial and parses its second
                    // comma-separated field: "Polynomial, 4" gives 4, since int.Parse allows
                    // surrounding spaces. If no comment matches, or the field is not an integer,
                    // this throws.
                    var numTerms = int.Parse(zone.GetComments().Find(x => x.Contains("Polynomial")).Split(',')[1]);

                    GraphAxisDefaultsCollection collection = new GraphAxisDefaultsCollection();
                    collection.AddVariable(0, tempXVariable);
                    collection.AddVariable(2, tempYVariable);
                    var app = MainApp.App as IDocViewApp;
                    if (app != null)
                        app.AddGraphView(AnalysisDocument, new List<Guid>() { zone.Id }, collection);

                    IAnalyseableView analyseableView = AnalysisDocument.PhysicalViews.Last() as IAnalyseableView;

                    if (analyseableView != null)
                    {

                        var inputAnalysisVariable = new AnalysisVariables(AnalysisAxesType.Default)
                        {
                            [0] = xVariable,
                            [1] = yVariable
                        };

                        var analysisModel = AnalysisManager.Instance.Create(AnalysisModels.Polynomial) as PolynomialModel;
                        analysisModel.SetInputData(null, zone, null, null, inputAnalysisVariable);
                        var polyStep = analysisModel.Step as PolynomialStep;
                        polyStep.NumberOfTerms = numTerms;
                        polyStep.LimitParameters[0].Value = zone.Matrix.GetDouble(xVariable, 0);
                        // PointCount - 1 is the index of the last point, so the limits span the x
                        // values of the first and last points.
                        polyStep.LimitParameters[1].Value = zone.Matrix.GetDouble(xVariable, zone.Matrix.PointCount - 1);

                        var curve = analyseableView.CreateAndInitializeAnalysis(analysisModel);
                        analyseableView.UseUIThreadForNextAnalysis = true;
                        analyseableView.AcceptAnalysis();

                        // for sinlge or forced CAL, we should disable edit on the curve.
                        if (ShouldDisableCalibrationEditAfterGoTo())
                        {
                            curve.EditingDisabled = true;
                        }
                        else
                        {
                            analyseableView.ExecuteCommand("AnalysisEdit", null);
                        }

                        if (curve != null)
                        {
                            curve.StateChanged += OnCalibrationAnalysisChng;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Called when an analysis state has changed.
        /// </summary>
        /// <param name="sender">the analysis model</param>
        /// <param name="e"></param>
        protected virtual void OnCalibrationAnalysisChng(object sender, AnalysisModelStateChangedEventArgs e)
        {
            // Every Show method subscribes this handler to its analysis's StateChanged, so without
            // an override the first state change throws.
            throw new NotImplementedException("No implementation for OnCalibrationAnalysisChng in derived class");
        }

        protected virtual void OnGoToCommand(object obj)
        {
            // GoToCommand runs this, so invoking the command without an override throws.
            throw new NotImplementedException("No implementation for OnGoToCommand in derived class");
        }

        #region - Methods

        /// <summary>
        /// Parses three limit strings with the invariant culture, so '.' is the decimal point and
        /// ',' is read as a thousands separator: "1,500.5" gives 1500.5, and "1,5" gives 15, not
        /// 1.5. Parsing stops at the first failure. All three outputs then become NaN, the bad-data
        /// warning is shown and false is returned.
        /// </summary>
        protected bool ValidateLimits(string limit1, string limit2, string limit3, out double limitValue1, out double limitValue2, out double limitValue3)
        {
            if (!(double.TryParse(limit1, NumberStyles.Any, CultureInfo.InvariantCulture, out limitValue1))
                || !(double.TryParse(limit2, NumberStyles.Any, CultureInfo.InvariantCulture, out limitValue2))
                || !(double.TryParse(limit3, NumberStyles.Any, CultureInfo.InvariantCulture, out limitValue3)))
            {
                limitValue1 = double.NaN;
                limitValue2 = double.NaN;
                limitValue3 = double.NaN;
                TAMessageBox.Show(Resources.CalibrationContainsBadData, Resources.CalibrationWarning, MessageBoxIcon.Exclamation, "");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Two-limit form with the same parsing rules and failure handling.
        /// </summary>
        protected bool ValidateLimits(string limit1, string limit2, out double limitValue1, out double limitValue2)
        {
            if (!(double.TryParse(limit1, NumberStyles.Any, CultureInfo.InvariantCulture, out limitValue1))
                || !(double.TryParse(limit2, NumberStyles.Any, CultureInfo.InvariantCulture, out limitValue2)))
            {
                limitValue1 = double.NaN;
                limitValue2 = double.NaN;
                TAMessageBox.Show(Resources.CalibrationContainsBadData, Resources.CalibrationWarning, MessageBoxIcon.Exclamation, "");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Localizable(false) marks the text as not for translation. The getter throws here, so
        /// derived classes must override it.
        /// </summary>
        [Localizable(false)]
        public virtual string PrintString
        {
            get { throw new NotImplementedException("Implementation not complete for derived classes PrintString"); }
        }

        /// <summary>
        /// The protected setter lets only this class and derived classes change the flag; setting
        /// it raises change notification but does not re-evaluate Apply.
        /// </summary>
        public bool CalIsApplied
        {
            get
            {
                return _calIsApplied;
            }

            protected set
            {
                _calIsApplied = value;
                RaisePropertyChanged("CalIsApplied");
            }
        }


        private bool _calIsApplied;

        /// <summary>
        /// Fills the shared placeholders of a print template from the first summary: name,
        /// description, serial, lower and upper temperature, heating rate, pan type and gas.
        /// Numbers use the current culture, so a heating rate of 10.5 prints as "10,5" under a
        /// culture with a decimal comma. Placeholders not listed here stay in the text for derived
        /// classes to replace.
        /// </summary>
        public virtual string CommonPrintStringReplace(string input)
        {
            return
                input.Replace("<NAME>", CalibrationSummaries[0].Name)
                    .Replace("<DESC>", CalibrationSummaries[0].Description)
                    .Replace("<SERIAL>", CalibrationSummaries[0].InstrumentSerial)
                    .Replace("<LTEMP>", CalibrationSummaries[0].LowerTemp.ToString(CultureInfo.CurrentCulture))
                    .Replace("<UTEMP>", CalibrationSummaries[0].UpperTemp.ToString(CultureInfo.CurrentCulture))
                    .Replace("<HRATE>", CalibrationSummaries[0].HeatingRate.ToString(CultureInfo.CurrentCulture))
                    // Translate Pan Type Enumeration
                    .Replace("<PTYPE>", MercuryPanTypes.GetName(CalibrationSummaries[0].PanType))
                    .Replace("<PGAS>", CalibrationSummaries[0].GasType.ToString())
                ;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; the setters in
        /// this class pass their names explicitly.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Does nothing in this class; derived classes may override it.
        /// </summary>
        public virtual void Dispose()
        {

        }
    }

}
