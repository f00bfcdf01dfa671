/*
 * Handles a start-method request from the touchscreen link: it checks the arguments, gets the
 * instrument, looks up the method by id, finds the procedure for the method's name and asks the
 * start service to run it. A failed step returns an error response through
 * TouchscreenLinkNotificationHandler and stops there; only a full pass builds a success response
 * stamped with the current UTC time. Cancel reaches a running call through a shared trigger that
 * cancels a token linked to the caller's.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Trios.Bqr.TouchscreenLink.Shared;
using EmptyType = CalroVex.Common.General.EmptyType;

namespace Trios.Bqr.TouchscreenLink.Handlers.StartMethod
{
    public sealed class StartMethodRequestHandler : IStartMethodRequestHandler
    {
        #region Fields
        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly ITouchscreenLink _touchscreenLink;
        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        private readonly IStartMethod _startMethod;
        public int TimeoutMs { get; private set; }

        /// <summary>
        /// Volatile so that Cancel on another thread sees the trigger set by the latest
        /// ActionAsync; each call replaces it, so Cancel reaches only the most recent call.
        /// </summary>
        private volatile TaskCompletionSource<EmptyType> _cancelTrigger;

        #endregion Fields
        public StartMethodRequestHandler(IInstrumentArFactory instrumentArFactory, 
                                         ITouchscreenLink touchscreenLink, 
                                         IMethodProvider methodProvider, 
                                         IProcedureProvider procedureProvider, 
                                         IStartMethod startMethod, 
                                         int timeoutMs)
        {
            // Only the factory and the link go through ThrowIfNull; the two providers and the
            // start service are stored as given.
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _touchscreenLink = touchscreenLink.ThrowIfNull(nameof(touchscreenLink));
            _methodProvider = methodProvider;
            _procedureProvider = procedureProvider;
            _startMethod = startMethod;
            TimeoutMs = timeoutMs;
        }

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                // Created before any check, so a Cancel during this call completes this trigger
                // and not one left from an earlier call.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();

                // Cast and validate arguments
                if (!(arguments is StartMethodArguments startMethodArgs))
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                        RequestCommands.StartMethod.ToString(), ErrorCodes.InvalidArgument); 
                }

                // The linked source cancels when either the caller's token or this handler's
                // trigger fires; its token is passed to the method lookup and to the start call.
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                // The continuation is not awaited; if Cancel fires after the using block ends, the
                // disposed source's ObjectDisposedException is caught.
                _cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                Guid methodId = startMethodArgs.MethodId;
                
                // Get the instrument first before accessing procedures
                var instrument = _instrumentArFactory.GetInstrumentAr();
                if (instrument == null)
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                        RequestCommands.StartMethod.ToString(), ErrorCodes.InstrumentCreationFailedError);
                }
                // An OperationCanceledException thrown here after cancellation is caught below and
                // turned into a Cancelled response.
                var method = await _methodProvider.GetMethodByIdAsync(methodId, cts.Token)
                                                           .ConfigureAwait(continueOnCapturedContext: false);
                
                if (method == null)
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                                RequestCommands.StartMethod.ToString(), ErrorCodes.MethodNotFound,$" Method Id: {methodId}");
                }

                string methodName = method.Name;
                // The procedure is found by method name, not id; on failure the provider's
                // errorCodeDetails is passed on unchanged.
                var (ok, selectedProcedure, errorCodeDetails) = _procedureProvider.GetProcedureOfSelectedMethod(methodName);
                
                if (!ok)
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartMethod.ToString(), errorCodeDetails,$" Method Name: {methodName}");
                }

                // Start Method
                var (methodRunStarted, errorCodeDetailsMethodRun) = await _startMethod.StartMethodAsync(instrument, selectedProcedure, 
                                          startMethodArgs,method.ResultsFileNameTemplate, timeoutMs, cts.Token)
                                          .ConfigureAwait(continueOnCapturedContext: false);

                if (!methodRunStarted)
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.StartMethod.ToString(), errorCodeDetailsMethodRun,$" Method Name: {methodName}");
                }

                // The start time is taken after StartMethodAsync returns, not when the request
                // arrived.
                return new StartMethodActionResponse(new StartMethodActionModel(new StartMethodDTO(true, DateTime.UtcNow)));
            }
            catch (System.IO.DirectoryNotFoundException dirEx)
            {
                // Both file-system exceptions are caught ahead of the general handler so they map
                // to their own error codes.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.StartMethod.ToString(), ErrorCodes.DirectoryAccessError,exception: dirEx);
            }
            catch (System.IO.FileNotFoundException fileEx)
            {
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.StartMethod.ToString(), ErrorCodes.FileNotFound,exception: fileEx);
            }
            catch (OperationCanceledException)
            {
                // Cancellation, including TaskCanceledException, returns the Cancelled code
                // directly without going through the notification handler the other failures use.
                return new RequestActionResponse(ErrorCodes.Cancelled);
            }
            catch (Exception ex)
            {
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.StartMethod.ToString(), ErrorCodes.UnExpectedException,exception: ex);
            }
        }

        public void Cancel()
        {
            // Before the first ActionAsync this does nothing; TrySetResult makes repeated calls,
            // or a call after the trigger already completed, do nothing further.
            _cancelTrigger?.TrySetResult(default);
        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            // Decodes the buffer as UTF-8 JSON into StartMethodArguments and wraps the result for
            // the request pipeline.
            StartMethodArguments data = StartMethodArguments.Deserialize(buffer);
            return new DeserializeRequestArgumentResponse(data);
        }

    }
}
