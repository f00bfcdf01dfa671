/*
 * Starts a method run on an instrument when the touchscreen asks for one, and reports the run's
 * outcome back to the touchscreen. StartMethodAsync builds a Sample and calls RunExperimentAsync.
 * That method creates a results document, validates it, may autosave it and starts the test, then
 * completes once the instrument signals that the experiment can be stopped. Early failures and
 * already-cancelled requests are reported at once with an empty Fail or Canceled results model.
 * Runs that complete are reported later by the end-run handler subscribed in the constructor,
 * which builds the model from the run's last error code and its analysis reports.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults;
using Trios.Bqr.TouchscreenLink.Handlers;
using StartMethodArguments = Trios.Bqr.TouchscreenLink.Handlers.StartMethod.StartMethodArguments;

namespace Trios.Bqr.TouchscreenLink.Shared
{
    public sealed class StartMethod : IStartMethod

    {
        private readonly ITouchscreenLink _touchscreenLink;
        /// <summary>
        /// Taken from the factory once and used only to decode the last error code of finished
        /// runs. The instrument that actually runs comes in as a parameter of StartMethodAsync.
        /// </summary>
        private readonly CalroVex.CommonComponents.InstrumentAR.IInstrumentAr _instrument;
        private readonly IValidateMethod _validateMethod;
        private readonly IMethodResultsDoc _methodResultsDoc;
        private readonly IMethodAnalysisReportsProvider _methodAnalysisReportsProvider;
        private readonly IWarningOptionsProviderFromFile _warningOptionsProvider;

        public StartMethod(ITouchscreenLink touchscreenLink,
            IInstrumentArFactory instrumentArFactory,
            IValidateMethod validateMethod,
            IMethodResultsDoc methodResultsDoc,
            IMethodAnalysisReportsProvider methodAnalysisReportsProvider,
            IWarningOptionsProviderFromFile warningOptionsProvider,
            int sendAnalysisResultsToTouchscreenTimeOutInMs)
        {
            // Only the touchscreen link is null-checked; the other dependencies are stored as
            // given.
            this._touchscreenLink = touchscreenLink.ThrowIfNull(nameof(touchscreenLink));
            this._instrument = instrumentArFactory.GetInstrumentAr();
            this._validateMethod = validateMethod;
            this._methodResultsDoc = methodResultsDoc;
            this._methodAnalysisReportsProvider = methodAnalysisReportsProvider;
            this._warningOptionsProvider = warningOptionsProvider;

            // The lambda captures the timeout, so every later end-of-run notification is sent with
            // this same limit.
            EuphylliaAppWrap.Instance.OnEndRunActionsCompleted += (s, e) => Instance_OnEndRunActionsCompleted(s, e, sendAnalysisResultsToTouchscreenTimeOutInMs);
        }

        public async ValueTask<(bool isMethodRunStarted, ErrorCodeDetails errorCodeDetails)> StartMethodAsync(
            CalroVex.CommonComponents.InstrumentAR.IInstrumentAr instrument,
            IProcedure procedure,
            StartMethodArguments sampleArguments,
            string sampleTemplate,
            int timeoutMs,
            CancellationToken token)
        {
            ErrorCodeDetails? errorCodeDetails = null;
            // The warning flag is read from file once per call and carried in whichever model is
            // sent from here.
            bool displayCleaningTemperatureWarning = this._warningOptionsProvider.CheckDisplayCleaningTemperatureWarningFromFile();

            // A request already cancelled never touches the instrument. The touchscreen is told
            // Canceled, and the call returns true with no error, so the caller treats it as
            // handled rather than failed.
            if (token.IsCancellationRequested)
            {
                MethodResultsModel methodResultsModelCanceled = new MethodResultsModel(MethodRunStatus.Canceled, string.Empty, Immutable2.ImmutableList<ResultModel>.Empty, displayCleaningTemperatureWarning);
                await this._touchscreenLink.NotifyMethodRunResultAsync(methodResultsModelCanceled, timeoutMs, token).ConfigureAwait(false);
                return (true, null);
            }

            Sample sampleInformation = CreateSampleInformation(sampleArguments, sampleTemplate);

            // This completes with true only after the instrument has reported that the experiment
            // can be stopped, not when the run ends.
            var (isMethodRunStarted, errorCodeDetailsRunExperiment) = await RunExperimentAsync(instrument, procedure, sampleInformation, timeoutMs, token).ConfigureAwait(false);

            // Only failures are sent from here. A started run's final results reach the
            // touchscreen through Instance_OnEndRunActionsCompleted.
            if (!isMethodRunStarted)
            {
                errorCodeDetails = errorCodeDetailsRunExperiment;
                MethodResultsModel methodResultsModel = new MethodResultsModel(MethodRunStatus.Fail, string.Empty, Immutable2.ImmutableList<ResultModel>.Empty, displayCleaningTemperatureWarning);
                await this._touchscreenLink.NotifyMethodRunResultAsync(methodResultsModel, timeoutMs, token).ConfigureAwait(false);
            }

            return (isMethodRunStarted, errorCodeDetails);
        }

        private async ValueTask<(bool success, ErrorCodeDetails errorCodeDetails)> RunExperimentAsync(CalroVex.CommonComponents.InstrumentAR.IInstrumentAr instrument, IProcedure procedure, Sample sampleInformation, int timeoutMs, CancellationToken token)
        {
            try
            {
                // Cancellation during setup, or while waiting for the stoppable signal, sets
                // UserAborted. The registration is disposed when the method returns, so later
                // cancellation of this token no longer affects the run.
                using (token.Register(() => instrument.UserAborted = true))
                {
                    // The checks run in order: CanRun, then run validation, then the save
                    // location. The first one that fails returns its error and the test is not
                    // started.
                    if (!instrument.CanRun)
                    {
                        return (false, ErrorCodes.InstrumentCreationFailedError);
                    }

                    var document = this._methodResultsDoc.CreateResultsDocument(instrument, procedure, sampleInformation);

                    var (isValid, errorCodeDetailsValidateRun) = this._validateMethod.ValidateRun(instrument, document);

                    if (!isValid)
                    {
                        return (isValid, errorCodeDetailsValidateRun);
                    }

                    var (success, errorCodeDetailsForCheckRun) = this._validateMethod.CheckRunFileLocation(document.SaveAsFileName);

                    if (!success)
                    {
                        return (success, errorCodeDetailsForCheckRun);
                    }

                    // With sample autosave on, the save-as prompt is cleared. The document is
                    // saved now only when the current user does not have file versioning enforced.
                    if (document.Results.Sample.SampleAutoSave)
                    {
                        document.MustSaveAs = false;
                        if (!EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.EnforceFileVersioning))
                        {
                            // Autosave document
                            bool cancel = false;
                            EuphylliaAppWrap.Instance.DocumentsManager.Save(document, ref cancel, CalroVex.Utils.SuppressSaveAs.Neither);
                        }
                    }

                    // The run is marked started before RunTest, so a false result from RunTest is
                    // recorded with RunFailed on the same document.
                    document.StartRun();

                    // The instrument completes this through the callback below. TrySetResult
                    // ignores any repeated calls.
                    TaskCompletionSource<EmptyType> experimentAbleToBeStoppedTrigger = new TaskCompletionSource<EmptyType>();

                    bool runTest = instrument.RunTest(
                        document,
                        () => experimentAbleToBeStoppedTrigger.TrySetResult(default));

                    if (!runTest)
                    {
                        document.RunFailed();
                        return (false, ErrorCodes.FailedToRunMethod);
                    }

                    // Suspends until the callback fires; only then is success returned to
                    // StartMethodAsync.
                    await experimentAbleToBeStoppedTrigger.Task.ConfigureAwait(false);
                    return (true, null);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown during setup, RunTest or the wait is reported and mapped to
                // UnExpectedException instead of propagating to the caller.
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.UnExpectedException, exception: ex);
                return (false, ErrorCodes.UnExpectedException);
            }
        }

        /// <summary>
        /// Raised for every end of run on the application wrapper, not only for runs started here.
        /// As an async void handler, it relies on its own try/catch to deal with failures.
        /// </summary>
        private async void Instance_OnEndRunActionsCompleted(object sender, EndRunActionsCompletedEventArgs e, int sendAnalysisResultsToTouchscreenTimeOutInMs)
        {
            IInstrument instrument = e?.ResultsDoc?.Instrument;

            // Returns without notifying when the event carries no results document or instrument,
            // and for master instruments.
            if (instrument == null || instrument.IsMaster)
            {
                return;
            }

            bool displayCleaningTemperatureWarning = this._warningOptionsProvider.CheckDisplayCleaningTemperatureWarningFromFile();

            try
            {
                MethodResultsModel methodResultsModel = CreateMethodResultsModel(e.ResultsDoc, displayCleaningTemperatureWarning, e.RunStateEventArgsInstrumentSpecificData);

                using CancellationTokenSource cancellation = new CancellationTokenSource(sendAnalysisResultsToTouchscreenTimeOutInMs);
                await this._touchscreenLink.NotifyMethodRunResultAsync(methodResultsModel, sendAnalysisResultsToTouchscreenTimeOutInMs, cancellation.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // When building or sending the results fails, the error is reported and a plain
                // Fail model is sent under a fresh timeout of its own.
                TouchscreenLinkNotificationHandler.NotifyError(ErrorCodes.UnExpectedException, exception: ex);

                using CancellationTokenSource cancellation = new CancellationTokenSource(sendAnalysisResultsToTouchscreenTimeOutInMs);
                await this._touchscreenLink.NotifyMethodRunResultAsync(new MethodResultsModel(MethodRunStatus.Fail, string.Empty, Immutable2.ImmutableList<ResultModel>.Empty, displayCleaningTemperatureWarning), sendAnalysisResultsToTouchscreenTimeOutInMs, cancellation.Token).ConfigureAwait(false);
            }
        }

        private MethodResultsModel CreateMethodResultsModel(IResultsDoc resultsDoc,
                                                            bool displayCleaningTemperatureWarning,
                                                            object runStateEventArgsInstrumentSpecificData)
        {
            // Decodes the error code from the instrument-specific data carried by the run-state
            // event.
            ArCommsErrorCode lastErrorCode = this._instrument.GetLastErrorCodeFromRunStateEventArgsInstrumentSpecificData(
            runStateEventArgsInstrumentSpecificData);

            // These two RPC failures are treated as a power outage rather than as an ordinary
            // error.
            bool isPowerOutageDetected = lastErrorCode == ArCommsErrorCode.StorCalcResultsFailedRpcError || lastErrorCode == ArCommsErrorCode.CheckAbortForPowerOutageRpcFailedError;

            // Success and TestAbortedByUser go on to analysis reports with the outage flag false.
            // A power-outage code also goes on, with the flag true. Any other code yields an empty
            // Fail model at once.
            switch (lastErrorCode)
            {
                case ArCommsErrorCode.Success:
                case ArCommsErrorCode.TestAbortedByUser:
                    break;
                default:
                    if (!isPowerOutageDetected)
                    {
                        return new MethodResultsModel(MethodRunStatus.Fail,
                                                      string.Empty,
                                                      Immutable2.ImmutableList<ResultModel>.Empty,
                                                      displayCleaningTemperatureWarning);
                    }
                    break;
            }

            // When the provider reports failure, its error is notified, but the model it returned
            // is still given back to be sent.
            var (success, methodResultsModelResult, errorCodeDetails) = this._methodAnalysisReportsProvider.GetAnalysisReports(resultsDoc, isPowerOutageDetected, displayCleaningTemperatureWarning);
            if (!success)
            {
                TouchscreenLinkNotificationHandler.NotifyError(errorCodeDetails);
            }

            return methodResultsModelResult;
        }

        /// <summary>
        /// Copies the sample name, operator and project from the touchscreen arguments, and takes
        /// the template string from the caller as given.
        /// </summary>
        private static Sample CreateSampleInformation(StartMethodArguments sampleInformation, string sampleTemplate)
        {
            return new Sample()
            {
                Name = sampleInformation.SampleName,
                Operator = sampleInformation.Operator,
                Project = sampleInformation.Project,
                SampleTemplate = sampleTemplate
            };
        }
    }
}
