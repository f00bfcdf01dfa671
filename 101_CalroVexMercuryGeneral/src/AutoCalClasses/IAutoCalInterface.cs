/*
 * Contract between the execution flow and an automatic calibration run. ContinueSequence is called
 * before each test and AddResults after each result. IsCalibrating, CancelOnError and CanResume
 * then decide whether the sequence waits, resumes or stops. AutoCal and EmptyAutoCal implement it.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.General.AutoCalClasses
{
    public interface IAutoCalInterface
    {
        List<IResultsFile> ResultsFiles { get; }
        Guid Guid { get; }
        bool CancelOnError { get; }
        bool IsReadyToAnalyze { get; }
        bool IsReadyToValidate { get; }
        bool IsCalibrating { get; }
        bool IsValidationTest(ITest test);
        IMercuryInstrument Instrument { get; }
        MercuryCommonExecutionService.IExecutionService ExecutionService { get; }
        CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService.INotificationService NotificationService { get; }
        bool IsValidation { get; set; }
        /// <summary>
        /// Read-only here, while IsValidation can also be set through the interface.
        /// </summary>
        ITest CurrentTest { get; }
        bool ContinueSequence(ITest test);
        bool ContinueCalibration(IResultsFile resultsFile);
        void AddResults(IResultsFile resultsFile, bool simulationMode = false);
        void DoCalibration();
        bool DoValidation();
        bool CanResume();
    }
}
