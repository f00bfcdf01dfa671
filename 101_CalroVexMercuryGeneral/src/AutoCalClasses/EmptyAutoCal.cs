using System;
using System.Collections.Generic;
using System.Timers;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using IAutoCalInterface = CalroVex.Mercury.General.AutoCalClasses.IAutoCalInterface;

namespace CalroVex.Mercury.General.AutoCalClasses
{
    public class EmptyAutoCal : IAutoCalInterface
    {
        private readonly MercuryCommonExecutionService.IExecutionService _executionService;
        private readonly Timer _timer = new Timer();

        public EmptyAutoCal(MercuryCommonExecutionService.IExecutionService executionService, Guid guid)
        {
            _executionService = executionService;
            ExecutionService = executionService;
            Guid = guid;
            IsCalibrating = false;
            IsReadyToAnalyze = false;
            _timer.Interval = 120000; //Two minutes
            // System.Timers raises Elapsed on a thread-pool thread, so the resume call runs off
            // the caller's thread.
            _timer.Elapsed += (sender, args) => _executionService.ResumeSequence(false);

        }

        /// <summary>
        /// Null rather than an empty list.
        /// </summary>
        public List<IResultsFile> ValidationFiles => null;
        public bool IsValidationTest(ITest test)
        {
            return false; //no ability to be a validation test
        }

        public IMercuryInstrument Instrument => null;
        public MercuryCommonExecutionService.IExecutionService ExecutionService { get; private set; }

        public CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService NotificationService => null;
        public bool CancelOnError => true;
        public bool ContinueSequence(ITest test)
        {
            return true;
        }

        public bool ContinueCalibration(IResultsFile resultsFile)
        {
            return true;
        }

        public void DoCalibration()
        {
        }

        public bool DoValidation()
        {
            return false;
        }

        public bool CanResume()
        {
            return true;
        }



        /// <summary>
        /// Ignores the file and does not set DeferDispose on it, so nothing is held for disposal.
        /// </summary>
        public void AddResults(IResultsFile resultsFile, bool simulationMode = false)
        {
        }

        public List<IResultsFile> ResultsFiles => null;

        public Guid Guid { get; private set; }
        public bool IsCalibrating { get; private set; }
        public bool IsReadyToAnalyze { get; private set; }

        public bool IsReadyToValidate => false;
        public bool IsValidation { get; set; }

        public ITest CurrentTest { get; set; }

        /// <summary>
        /// Not a member of IAutoCalInterface; it does nothing.
        /// </summary>
        public void AddValidation(IResultsFile resultsFile)
        {
        }
    }
}
