/*
 * Handles REST operations that read and set the application's UI-enabled flag, call ShowTrios or
 * HideTrios on the app proxy, and start or stop instrument control. Each public method catches
 * exceptions and returns the base handler's error response instead of throwing. UI changes are
 * passed to App.InvokeForUI with a proxy from GetAppProxy. Start and stop follow one pattern: take
 * a lock on the shared instrument command root, open a modal-command scope around DoCommand, and
 * return 409 Conflict if the scope reports a rejection. Start also does an optional readiness wait
 * first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using CalroVex.Common.PyThunk;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.TriosRestApi.Middleware;
using CalroVex.CommonComponents.ApplicationSupport;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    internal class ApplicationOperationsHandler : BaseApiHandler
    {
        /// <summary>
        /// Copies the dialog warnings collected by a modal scope into wire objects for the
        /// response. Null or empty input gives an empty list, not null, so the Warnings field built
        /// from it is never null.
        /// </summary>
        private static List<RestApiDialogWarningWire> MapDialogWarnings(
            IReadOnlyList<RestApiDialogWarning> source)
        {
            if (source == null || source.Count == 0)
            {
                return new List<RestApiDialogWarningWire>();
            }

            var result = new List<RestApiDialogWarningWire>(source.Count);
            foreach (var warning in source)
            {
                result.Add(new RestApiDialogWarningWire
                {
                    Code = warning.Code,
                    Message = warning.Message,
                });
            }

            return result;
        }

        public string GetUIEnabled(RequestContext context)
        {
            try
            {
                var appProxy = GetAppProxy();
                bool enabled = appProxy.IsUIEnabled;
                return CreateSuccessResponse(enabled);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        public string SetUIEnabled(RequestContext context, string requestBody)
        {
            try
            {
                // A missing or whitespace body is rejected before parsing and becomes an
                // ArgumentException error response.
                if (string.IsNullOrWhiteSpace(requestBody))
                {
                    return CreateErrorResponse(context, new ArgumentException("Request body is required."));
                }

                SetUIEnabledRequest request;
                // Only JSON errors are rewrapped with a readable message. Other failures fall
                // through to the outer catch.
                try
                {
                    request = RestApiJsonSerializer.Deserialize<SetUIEnabledRequest>(requestBody);
                }
                catch (JsonException ex)
                {
                    return CreateErrorResponse(context, new ArgumentException("Invalid JSON format in request body.", ex));
                }

                var appProxy = GetAppProxy();
                // The setter is run through App.InvokeForUI. The response reports true once that
                // call returns.
                App.InvokeForUI(new Action(() => appProxy.SetUIEnabled(request.Enabled)));
                return CreateSuccessResponse(true);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        public string ShowTrios(RequestContext context)
        {
            try
            {
                var appProxy = GetAppProxy();
                App.InvokeForUI(new Action(() => appProxy.ShowTrios()));
                return CreateSuccessResponse(true);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        public string HideTrios(RequestContext context)
        {
            try
            {
                var appProxy = GetAppProxy();
                App.InvokeForUI(new Action(() => appProxy.HideTrios()));
                return CreateSuccessResponse(true);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        public string ControlStart(RequestContext context)
        {
            try
            {
                // By default the handler waits for readiness and gives up after 120 seconds. A
                // zero or negative value, for example timeout=-5, is reset to 120 and is not
                // treated as no wait.
                var waitForReady = QueryStringHelper.ParseQueryBool(context, "waitForReady", true);
                var timeout = QueryStringHelper.ParseQueryInt(context, "timeout", 120);
                if (timeout <= 0) timeout = 120;

                // The readiness check applies only when the app exposes an instrument that
                // implements IInstrumentActivity. Otherwise the command is issued straight away.
                if (App is IHasInstrument iHasInstrument
                    && iHasInstrument.Instrument is IInstrumentActivity activity)
                {
                    var deadline = DateTime.UtcNow.AddSeconds(timeout);
                    // Polls CanStartRun every 500 ms on the request thread until it is true or the
                    // deadline passes. For example, timeout=10 allows about 20 polls before the
                    // 409, and waitForReady=false fails on the first pass. The wait happens before
                    // the lock is taken.
                    while (!activity.CanStartRun)
                    {
                        if (!waitForReady || DateTime.UtcNow >= deadline)
                        {
                            context.ResponseStatusCode = (int)HttpStatusCode.Conflict;
                            // This rejection always has CanForce=false. Force is read only after
                            // this check, so it cannot skip the readiness wait.
                            return RestApiJsonSerializer.Serialize(new ErrorResponse
                            {
                                Success = false,
                                Error = new ErrorDetail
                                {
                                    Code = "INSTRUMENT_NOT_READY",
                                    Message = "Instrument is not ready to start. Wait for furnace/probe to finish or for test to complete.",
                                    CanForce = false
                                }
                            });
                        }

                        Thread.Sleep(500);
                    }
                }

                var force = QueryStringHelper.ParseQueryBool(context, "force", false);
                var appProxy = GetAppProxy();
                // With no registered factory, the code falls back to
                // NullRestApiModalCommandScope.Instance, so the calls below need no null checks.
                var scopeFactory = RestApiModalCommandInterop.CreateModalCommandScope
                    ?? (_ => NullRestApiModalCommandScope.Instance);

                // The shared sync root stops this command from interleaving with other code that
                // locks InstrumentCommandSyncRoot. The scope is opened and disposed entirely
                // inside the lock.
                lock (RestApiModalCommandInterop.InstrumentCommandSyncRoot)
                {
                    using (var modalScope = scopeFactory(force))
                    {
                        appProxy.DoCommand("ControlStart");
                        // Rejection is checked after DoCommand returns, so the scope has to stay
                        // open for the whole command. Its code, message and CanForce go to the
                        // client with status 409.
                        if (modalScope.WasRejected)
                        {
                            context.ResponseStatusCode = (int)HttpStatusCode.Conflict;
                            return RestApiJsonSerializer.Serialize(new ErrorResponse
                            {
                                Success = false,
                                Error = new ErrorDetail
                                {
                                    Code = modalScope.RejectionCode,
                                    Message = modalScope.RejectionMessage,
                                    CanForce = modalScope.RejectionCanForce
                                }
                            });
                        }

                        return RestApiJsonSerializer.Serialize(new ControlCommandSuccessResponse
                        {
                            Warnings = MapDialogWarnings(modalScope.Warnings)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }

        /// <summary>
        /// Same flow as ControlStart but with no readiness wait: force goes to the scope factory,
        /// and a rejected scope yields 409 with the scope's details.
        /// </summary>
        public string ControlStop(RequestContext context)
        {
            try
            {
                var force = QueryStringHelper.ParseQueryBool(context, "force", false);
                var appProxy = GetAppProxy();
                var scopeFactory = RestApiModalCommandInterop.CreateModalCommandScope
                    ?? (_ => NullRestApiModalCommandScope.Instance);
                lock (RestApiModalCommandInterop.InstrumentCommandSyncRoot)
                {
                    using (var modalScope = scopeFactory(force))
                    {
                        appProxy.DoCommand("ControlStop");
                        if (modalScope.WasRejected)
                        {
                            context.ResponseStatusCode = (int)HttpStatusCode.Conflict;
                            return RestApiJsonSerializer.Serialize(new ErrorResponse
                            {
                                Success = false,
                                Error = new ErrorDetail
                                {
                                    Code = modalScope.RejectionCode,
                                    Message = modalScope.RejectionMessage,
                                    CanForce = modalScope.RejectionCanForce
                                }
                            });
                        }

                        return RestApiJsonSerializer.Serialize(new ControlCommandSuccessResponse
                        {
                            Warnings = MapDialogWarnings(modalScope.Warnings)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(context, ex);
            }
        }
    }
}
