/*
 * Collects the results files of one automatic calibration run, identified by Guid, and decides
 * when the derived class should run DoCalibration or DoValidation. The execution service calls
 * ContinueSequence before each test, which records the test and whether it is a validation test,
 * and then calls AddResults with that test's file. AddResults must follow ContinueSequence,
 * because it routes the file by IsValidation. Each file's document is held with DeferDispose until
 * the analysis that needs it has run. After that analysis the sequence is resumed or stopped,
 * depending on CanResume.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using IAutoCalInterface = CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface;

namespace CalroVex.Mercury.General.AutoCalClasses
{
    public abstract class AutoCal : IAutoCalInterface
    {
        protected bool CalibrationSuccess = false;
        public abstract void DoCalibration();
        public abstract bool DoValidation();
        /// <summary>
        /// Calibration files in arrival order; ContinueCalibration drops a file here when it has no
        /// last status or ended in error.
        /// </summary>
        private readonly List<IResultsFile> _resultFiles = new List<IResultsFile>();
        /// <summary>
        /// Validation files; ContinueCalibration only removes from _resultFiles, so entries here
        /// stay once added.
        /// </summary>
        private readonly List<IResultsFile> _validationFiles = new List<IResultsFile>();

        /// <summary>
        /// The logger is optional; every log call uses ?. so a null logger only disables messages.
        /// </summary>
        public AutoCal(IMercuryInstrument instrument, MercuryCommonExecutionService.IExecutionService executionService,
            Guid guid, CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService logger = null)
        {
            Guid = guid;
            ExecutionService = executionService;
            Instrument = instrument;
            NotificationService = logger;
        }

        public IMercuryInstrument Instrument { get; private set; }
        public MercuryCommonExecutionService.IExecutionService ExecutionService { get; private set; }

        public CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService NotificationService { get; private set; }
        /// <summary>
        /// When true, an errored test makes ContinueCalibration return false and AddResults stop
        /// the sequence; overriding it to false lets analysis go on with the remaining files.
        /// </summary>
        public virtual bool CancelOnError => true;

        /// <summary>
        /// Returns false while an analysis is running so the sequence waits; the stored flag
        /// decides which list the next AddResults fills.
        /// </summary>
        public virtual bool ContinueSequence(ITest test)
        {
            CurrentTest = test;
            IsValidation = IsValidationTest(test);
            return !IsCalibrating;
        }

        /// <summary>
        /// A file that is not a ResultsFileMercury, including null, is rejected without touching
        /// any list. A file with no last status, or one that ended in error, has its deferred
        /// disposal released and is dropped from _resultFiles. Example: an error end status with
        /// CancelOnError false logs the ended-in-error message, removes the file, and still returns
        /// true, so AddResults may run DoCalibration on the files that remain.
        /// </summary>
        public virtual bool ContinueCalibration(IResultsFile resultsFile)
        {
            if (!(resultsFile is ResultsFileMercury resultFileMercury))
            {
                NotificationService?.LogDebugMessage("Continue Calibration returned FALSE due to result file is NULL");
                return false;
            }
            var lastStatus = resultFileMercury.LastStatusInFile;
            if (lastStatus == null)
            {
                NotificationService?.LogDebugMessage("Continue Calibration returned FALSE due to resultFile.LastStatusInFile is NULL");
                if (resultsFile.Doc != null)
                    resultsFile.Doc.DeferDispose = false;
                _resultFiles.Remove(resultsFile);
                return false;
            }

            if (lastStatus.ErrorEndStatus)
            {
                if (CancelOnError)
                {
                    NotificationService?.LogInfoMessage((ushort)10835, string.Format(Resources.AutoCal_Canceled, GetType().Name));
                }
                else
                {
                    NotificationService?.LogInfoMessage((ushort)10836, string.Format(Resources.AutoCal_TestEndedInError, GetType().Name));
                }
                if (resultsFile.Doc != null)
                    resultsFile.Doc.DeferDispose = false;
                _resultFiles.Remove(resultsFile);
            }

            if (CancelOnError)
            {
                if (lastStatus.ErrorEndStatus && resultsFile.Doc != null)
                    resultsFile.Doc.DeferDispose = false;
                NotificationService?.LogDebugMessage($"Continue Calibration returned {!lastStatus.ErrorEndStatus} due to CancelOnError == true and lastStatus.ErrorEndStatus == {lastStatus.ErrorEndStatus}");
                return !lastStatus.ErrorEndStatus;
            }
            return true;
        }

        public virtual bool CanResume()
        {
            return true;
        }



        /// <summary>
        /// Deferring disposal first keeps the document alive while it waits in a list. In
        /// simulation mode the file is only collected, and no analysis, resume or stop happens.
        /// </summary>
        public void AddResults(IResultsFile resultsFile, bool simulationMode = false)
        {
            if (resultsFile.Doc != null)
                resultsFile.Doc.DeferDispose = true;
            if (IsValidation)
            {
                _validationFiles.Add(resultsFile);
                if (simulationMode)
                    return;

                if (ContinueCalibration(resultsFile))
                {
                    if (IsReadyToValidate)
                    {
                        // While this is true, ContinueSequence returns false, so the sequence
                        // cannot advance during DoValidation.
                        IsCalibrating = true;
                        DoValidation();
                        // Releases every collected validation file once validation is done; the
                        // files themselves stay in the list.
                        foreach (var file in _validationFiles)
                        {
                            if (file.Doc != null)
                                file.Doc.DeferDispose = false;
                        }
                        IsCalibrating = false;
                        if (CanResume())
                            ExecutionService.ResumeSequence(false);
                        else
                            ExecutionService.StopSequence(true);
                        
                    }
                }
                else
                {
                    // With CancelOnError false, a rejected file leaves the sequence as it is.
                    if (CancelOnError)
                        ExecutionService.StopSequence(true);
                }
            }
            else
            {
                _resultFiles.Add(resultsFile);
                if (simulationMode)
                    return;

                if (ContinueCalibration(resultsFile))
                {
                    if (IsReadyToAnalyze)
                    {
                        // Blocks ContinueSequence for the length of DoCalibration.
                        IsCalibrating = true;
                        DoCalibration();
                        foreach (var file in _resultFiles)
                        {
                            if (file.Doc != null)
                                file.Doc.DeferDispose = false;
                        }
                        IsCalibrating = false;
                        if (CanResume())
                            ExecutionService.ResumeSequence(false);
                        else
                            ExecutionService.StopSequence(true);
                    }
                }
                else
                {
                    if (CancelOnError)
                        ExecutionService.StopSequence(true);
                }
            }
        }

        public List<IResultsFile> ResultsFiles => _resultFiles;
        public List<IResultsFile> ValidationFiles => _validationFiles;

        public Guid Guid { get; private set; }
        public bool IsCalibrating { get; private set; }

        /// <summary>
        /// Peeks the next test. When there is no next test, or it belongs to another Guid, any
        /// collected file makes the run ready. When it shares this Guid, the run is ready only if
        /// that test is a validation test. Example: two calibration tests followed by a Rubo test
        /// with the same Guid; after the first file the next test is calibration, so false, and
        /// after the second it is Rubo, so true.
        /// </summary>
        public virtual bool IsReadyToAnalyze
        {
            get
            {
                MercuryCommonTestService.ITest nextTest = ExecutionService.PeekTest();
                if (nextTest == null)
                    return ResultsFiles.Count > 0; // External data so count shouldn't be zero
                else if (nextTest != null && nextTest.AutoCalibrationGuid != Guid)
                {
                    return _resultFiles.Count > 0;
                }
                return IsValidationTest(nextTest) && _resultFiles.Count > 0;
            }
        }

        /// <summary>
        /// Validation starts as soon as any validation file has been collected.
        /// </summary>
        public virtual bool IsReadyToValidate => _validationFiles.Count > 0;

        public bool IsValidation { get; set; }

        public MercuryCommonTestService.ITest CurrentTest { get; set; }

        /// <summary>
        /// A test from another run never counts. Only the five listed procedure types count as
        /// validation.
        /// </summary>
        public bool IsValidationTest(MercuryCommonTestService.ITest test)
        {
            if (test.AutoCalibrationGuid != Guid)
                return false;
            if (test.TestType == MercuryProcedureType.ThreePointTemperature ||
                test.TestType == MercuryProcedureType.OneHundredMicronCell ||
                test.TestType == MercuryProcedureType.TwoHundredFiftyMicronCell ||
                test.TestType == MercuryProcedureType.FiveHundredMicronCell ||
                test.TestType == MercuryProcedureType.Rubo)
            {
                return true;
            }
            return false;
        }
    }
}
