/*
 * Drives one automatic calibration or verification run for a list of procedure ids. DoAutoCal
 * first makes sure each procedure has an open data file, loading any that lack one, then maps the
 * calibration type string to an analysis mode. It waits until every matching open results file
 * reports closed, then hands the list to AutoCalFactory, either as a verification with
 * instrument-specific targets or as a calibration. A failed result raises a warning dialog from a
 * background worker for verification types, or an error notification otherwise, and the method
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using System.ComponentModel;

namespace CalroVex.ThermalGeneral.Calibrations
{
    /// <summary>
    /// Keeps per-run state in instance fields that DoAutoCal overwrites on each call, while much of
    /// the run configuration is read from static members of iiAccessor.
    /// </summary>
    public class AutoCalManager
    {
        /// <summary>
        /// Rebuilt by each CheckFiles call; holds location-table paths for procedures that had no
        /// open results document.
        /// </summary>
        private List<String> unopenedDataFilePaths = new List<string>();
        
        private List<Guid> _procedureList = new List<Guid>();
        private string _testType = "";

        /// <summary>
        /// Returns true only when the analysis reports Success; procList is copied into
        /// _procedureList, so later changes to the caller's list do not reach this run.
        /// </summary>
        public bool DoAutoCal(string type, List<Guid> procList)
        {
            iiAccessor instAccessor = iiAccessor.GetInstAccessor(null);
            _procedureList = new List<Guid>(procList);
            _testType = type;
            // Runs first so that procedures lacking an open document have their data files loaded
            // before checkFileSaved queries the open documents.
            CheckFiles(procList);
            AutoCalResult autoCalResult = AutoCalResult.Success;
            AutoCalMode autoCalMode;
            // Both verification strings, the DSC temperature one and the TGA Curie point one, map
            // to DiscoDSCVerification, and the instrument type below tells them apart. An
            // unmatched string gives None, which is still passed to AutoCalFactory.DoAutoCal.
            switch (_testType)
            {
                case "DSC.CalibrationTypes.TZero":
                    autoCalMode = AutoCalMode.DiscoDSCTzero;
                    break;
                case "DSC.CalibrationTypes.Temperature":
                    autoCalMode = AutoCalMode.DiscoDSCTemperature;
                    break;
                case "DSC.CalibrationTypes.KCell":
                    autoCalMode = AutoCalMode.DiscoDSCKCell;
                    break;
                case "DSC.CalibrationTypes.StdHeatCapacity":
                    autoCalMode = AutoCalMode.DiscoDSCHeatCapacity;
                    break;
                case "DSC.ModulatedTypes.RevHeatCapacity":
                    autoCalMode = AutoCalMode.DiscoMDSCHeatCapacity;
                    break;
                case "DSC.StandardTypes.VerifyTemp":
                    autoCalMode = AutoCalMode.DiscoDSCVerification;
                    break;
                case "TGA.StandardTypes.CuriePoint":
                    autoCalMode = AutoCalMode.DiscoDSCVerification;
                    break;
                case "TGA.CalibrationTypes.CuriePoint":
                    autoCalMode = AutoCalMode.DiscoTGACurieCalibration;
                    break;
                default:
                    autoCalMode = AutoCalMode.None;
                    break;
            }

            // there may be some ongoing Calibration types which started as AUTO but then since actual curves were 
            // out of range it decided on it's own to change that to User
            // In these cases, those was code put in which clears the list so that another attempt in user mode would be 
            // different
            // need to do that here at the beginning of the calibration cycle to make sure it works properly
            iiAccessor.autoCalProcList.Clear();
            
            // Blocks for up to about two minutes while checkFileSaved polls; on timeout the run
            // stops before any analysis is started.
            if (!checkFileSaved(_procedureList))
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.ErrorTitle, Resources.AutoCalFail + Resources.AutoCalFailOpenFile, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            // send info to AutoCalFactory to do Analysis on provided procedure list
            if (autoCalMode == AutoCalMode.DiscoDSCVerification)
            {
                // The instrument type picks the verification targets: the DSC branch sends
                // temperature and enthalpy, the TGA branch only temperature.
                if (instAccessor.Startup.InstTypeName == "Discovery DSC")
                {
                    // The stored enthalpy is divided by 100 both in this log text and in the call,
                    // so the log shows the value actually passed.
                    MainAppNotify.NotifyNoDialogDebug("AutoCal Sent to Verify Analysis code with following parameters: " + autoCalMode.ToString() + "," + string.Join(",", _procedureList) + iiAccessor.autoCalVerificationTemperature.ToString() + " " + (iiAccessor.autoCalVerificationEnthalpy / 100).ToString(), null);
                    AutoCalFactory.DoVerification(autoCalMode, _procedureList, out autoCalResult, iiAccessor.autoCalVerificationTemperature, (iiAccessor.autoCalVerificationEnthalpy / 100));
                }
                else if (instAccessor.Startup.InstTypeName == "Discovery TGA")
                {
                    MainAppNotify.NotifyNoDialogDebug("AutoCal Sent to Verify Analysis code with following parameters: " + autoCalMode.ToString() + "," + string.Join(",", _procedureList) + iiAccessor.autoCalVerificationTemperature.ToString(), null);
                    // NaN fills the enthalpy slot because only a temperature target is sent for
                    // TGA.
                    AutoCalFactory.DoVerification(autoCalMode, _procedureList, out autoCalResult, iiAccessor.autoCalVerificationTemperature, double.NaN);

                }
            }
            else
            {
                MainAppNotify.NotifyNoDialogDebug("AutoCal Sent to Calibration Analysis code with following parameters: " + AutoCalAction.AutoWithoutAsk.ToString() + autoCalMode.ToString() + "," + string.Join(",", _procedureList), null);
                // AutoWithoutAsk is passed for every calibration mode; only the mode and the
                // procedure list vary between runs.
                AutoCalFactory.DoAutoCal(AutoCalAction.AutoWithoutAsk, autoCalMode, _procedureList, out autoCalResult);
            
            }
            if (autoCalResult != AutoCalResult.Success)
            {
                // Tests the static autoCalCurrentType rather than _testType, so the choice of
                // failure message follows whatever type iiAccessor currently holds.
                if (iiAccessor.autoCalCurrentType.Contains("StandardTypes.VerifyTemp") || iiAccessor.autoCalCurrentType.Contains("StandardTypes.CuriePoint"))
                {
                    // RunWorkerAsync returns at once, so the dialog raised inside the worker does
                    // not hold up the false return below.
                    BackgroundWorker backgrounWorker = new BackgroundWorker();
                    backgrounWorker.DoWork += new DoWorkEventHandler(backgrounWorker_DoWork);
                    backgrounWorker.RunWorkerAsync();

                }
                else
                {
                    // Non-verification failures get error notification 1171, with the result value
                    // formatted into the message.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1171, string.Format(Resources.AutoAnalysisFailed, autoCalResult), null);
                }
                MainAppNotify.NotifyNoDialogDebug("AutoCal Failure: " + autoCalResult.ToString(), null);
                return false;

            }

            return true;
        }
        /// <summary>
        /// Chooses between two messages per instrument, using the Calibrating variant when
        /// autoCalOnVerFailCalibration is set. Any instrument other than Discovery DSC falls to the
        /// Curie point messages and code 4009.
        /// </summary>
        void backgrounWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            String msg = "";
            iiAccessor instAccessor = iiAccessor.GetInstAccessor(null);

            if (instAccessor.Startup.InstTypeName == "Discovery DSC")
            {
                msg = (iiAccessor.autoCalOnVerFailCalibration) ? Resources.FailedTempVerificationCalibrating : Resources.FailedTempVerification;
                MainAppNotify.NotifyDialog(NotificationLevel.Warning, 2511, msg, null);
         
            }
            else
            {
                msg = (iiAccessor.autoCalOnVerFailCalibration) ? Resources.FailedCurieVerificationCalibrating : Resources.FailedCurieVerification;
                MainAppNotify.NotifyDialog(NotificationLevel.Warning, 4009, msg, null);
           
            }

        }

        /// <summary>
        /// Finds procedures that have no open results document and asks AutoCalThermalFactory to
        /// load their files, looked up by procedure id in the location table. With procedures A and
        /// B where only A is open, only B's path is collected and loaded.
        /// </summary>
        private void CheckFiles(List<Guid> procList)
        {
            unopenedDataFilePaths.Clear();
            // retrieve the results files associated with each procedure id, we need to use them to query for errors
            Dictionary<IResultsFile, Guid> resDict = GetResultsFiles(procList);
            foreach (Guid procID in procList)
            {
                bool isIT = false;
                // Procedure ids are the dictionary's values, so membership is checked by scanning
                // them linearly.
                foreach (Guid g in resDict.Values)
                {
                    if (g == procID)
                    {
                        isIT = true;
                        break;
                    }
                }
                if (!isIT)
                {
                    unopenedDataFilePaths.Add(ProcedureHistoryAccessor.GetPathFromLocationTable(procID.ToString()));
                }
            }
            if(unopenedDataFilePaths != null && unopenedDataFilePaths.Count > 0)
            {
                ///need to open this file first
                MainAppNotify.NotifyNoDialogDebug("Some Data files were not opened, opening them now.  Data files are: " + string.Join(",", unopenedDataFilePaths), null);
                AutoCalThermalFactory.loadFromFileName(unopenedDataFilePaths);
            }
        }

        /// <summary>
        /// Maps each open results file to its procedure id for documents whose id is in procList.
        /// Returns an empty dictionary when the app is not an IDocViewApp, which makes CheckFiles
        /// treat every procedure as unopened. Documents that are not IResults are skipped, and
        /// Dictionary.Add throws if two documents share one results file.
        /// </summary>
        private Dictionary<IResultsFile, Guid> GetResultsFiles(List<Guid> procList)
        {
            Dictionary<IResultsFile, Guid> fileDict = new Dictionary<IResultsFile, Guid>();
            // the files should be already opened since frmUserCalibrate requires as much to do an Auto Cal
            IDocViewApp app = MainApp.App as IDocViewApp;
            if (app != null)
            {
                IDocumentManager docManager = app.DocumentManager;
                List<IAppDoc> docList = docManager.GetDocuments();
                foreach (IAppDoc doc in docList.Where(doc => procList.Contains(AutoCalFactory.fetchProcId(doc))))
                {
                    IResults iresults = doc as IResults;
                    if (iresults != null)
                        fileDict.Add(iresults.Results, AutoCalFactory.fetchProcId(doc));
                }   
            }
            return fileDict;
        }

        /// <summary>
        /// Collects results files the same way as GetResultsFiles, then polls until none is open.
        /// If no file matched, it returns true after the first 200 ms sleep.
        /// </summary>
        private bool checkFileSaved(List<Guid> procList)
        {
            /// dont know if these are in sync or async mode, but i dont care for now, they will start in linear order
            Dictionary<IResultsFile, Guid> resDict = new Dictionary<IResultsFile,Guid>(); 
            IDocViewApp app = MainApp.App as IDocViewApp;
            if (app != null)
            {
                IDocumentManager docManager = app.DocumentManager;
                List<IAppDoc> docList = docManager.GetDocuments();
                foreach (IAppDoc doc in docList.Where(doc => procList.Contains(AutoCalFactory.fetchProcId(doc))))
                {
                    IResults iresults = doc as IResults;
                    if (iresults != null)
                        resDict.Add(iresults.Results, AutoCalFactory.fetchProcId(doc));
                }
            }
            // now wait for all to be closed/not query able
            bool done = false;
            int i = 0;
            // i runs from 0 through 600, so there are up to 601 passes, and each one sleeps before
            // it checks.
            while (i <= 600 && !done)
                {
                    done = true;
                    System.Threading.Thread.Sleep(200);
                    // Each pass builds a new NGDataFileInfoPeeker per file and reads its
                    // SampleTemplate and count while projecting; only DFI.IsClosed decides the
                    // filter, and any file still open clears done so another pass follows.
                    foreach (var dfp in resDict.Keys.Select(rf => new { rf, dfp = new NGDataFileInfoPeeker(rf) }).Select(c => new { c, c.dfp.SampleTemplate }).Select(c => new { c, lastIndex = ((IResultsFileMain)c.c.rf).Count - 1 }).Where(c => !c.c.c.dfp.DFI.IsClosed).Select(c => c.c.c.dfp))
                    {
                        done = false;
                    }
                i++;
            }
            // The wait succeeds only if every file closed within the polling passes, so the
            // ceiling is about 600 × 200 ms, roughly two minutes, before the user sees the
            // open-file error.
            bool retval = done;
            // False means at least one file was still open on the last pass.
            return retval;
        }

    }
}
