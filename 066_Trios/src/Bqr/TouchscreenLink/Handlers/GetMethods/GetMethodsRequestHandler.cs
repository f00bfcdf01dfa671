/*
 * Serves the touchscreen's request for the list of methods. ActionAsync checks the argument type,
 * fetches methods from the provider, converts each one into a MethodDTO with only its id and name,
 * and wraps the list in a success response. Failures become error responses through
 * TouchscreenLinkNotificationHandler. Cancel signals the call in progress through the shared
 * _cancelTrigger field, which each ActionAsync call replaces.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetMethods
{
    /// <summary>
    /// Represents the request handler for getting methods via Touchscreen Link.
    /// </summary>
    public sealed class GetMethodsRequestHandler : IGetMethodsRequestHandler
    {
        #region Fields
        private readonly IMethodProvider _methodProvider;
        private readonly IDcrLogger _dcrLogger;

        /// <summary>
        /// Replaced at the start of every ActionAsync call, so Cancel only reaches the most recent
        /// call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;
        #endregion

        #region IGetMethodsRequestHandler Members

        public int TimeoutMs { get; private set; }

        public GetMethodsRequestHandler(IMethodProvider methodProvider, int timeoutMs, IDcrLogger dcrLogger)
        {
            _methodProvider = methodProvider.ThrowIfNull(nameof(methodProvider));
            _dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
            TimeoutMs = timeoutMs;
        }

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(ActionAsync)}, {nameof(arguments)}: {arguments}, {nameof(timeoutMs)}: {timeoutMs}");

                // This is created before the argument check, so Cancel has a trigger to complete
                // even while an invalid request is being rejected.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();

                // Null arguments are accepted and take the same path as a valid
                // GetMethodsArguments; only a non-null argument of another type is rejected.
                if (arguments != null && !(arguments is GetMethodsArguments))
                {
                    _dcrLogger.Error(() => $"Invalid arguments provided in {nameof(ActionAsync)}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethods.ToString(), ErrorCodes.InvalidArgument);
                }

                //link local cts to cancellationToken & local cancellation trigger
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // The continuation can run after the using block has disposed cts, for example
                    // when Cancel is called after the fetch has finished, so
                    // ObjectDisposedException is swallowed there.
                    _cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                    _dcrLogger.Info(() => $"Fetching matching methods in {nameof(ActionAsync)}");
                    // The provider is queried with a filter whose SampleId is empty, and the
                    // cancellation comes from either the caller's token or Cancel.
                    var methods = await _methodProvider.GetMatchingMethodsAsync(new MethodFilterModel(string.Empty), cts.Token).ConfigureAwait(false);
                    // Starts empty, so a null or empty result still produces a successful response
                    // with an empty list rather than an error.
                    Immutable2.IImmutableList<MethodDTO> methodDtos = Immutable2.ImmutableList<MethodDTO>.Empty;

                    if (methods != null && methods.Count > 0)
                    {
                        methodDtos = Immutable2.ImmutableList<MethodDTO>.Create(methods.Select((x) => new MethodDTO(x)));
                        _dcrLogger.Info(() => $"{methodDtos.Count} methods found and sending to touchscreen in {nameof(ActionAsync)}");
                        TouchscreenLinkNotificationHandler.NotifyInformation($"{methodDtos.Count} Methods sending to touchscreen.");
                    }
                    else
                    {
                        _dcrLogger.Info(() => $"No methods found in {nameof(ActionAsync)}");
                    }

                    // The response is a RequestActionResponse whose data serializes to a JSON
                    // array of the DTOs.
                    return new RequestActionResponse(new GetMethodsActionModel(methodDtos));
                }

            }
            catch (DirectoryNotFoundException dirEx)
            {
                _dcrLogger.Error(() => $"Directory not found in {nameof(ActionAsync)}: {dirEx}");
                // A missing directory gets its own error code, DirectoryAccessError; any other
                // exception falls through to UnExpectedException below.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethods.ToString(), ErrorCodes.DirectoryAccessError, null, exception: dirEx);
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetMethods.ToString(), ErrorCodes.UnExpectedException, null, exception: ex);
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)}");
            }
        }

        public void Cancel()
        {
            // TrySetResult makes repeated calls harmless, and the null check makes a call before
            // any ActionAsync a no-op.
            _cancelTrigger?.TrySetResult(default(EmptyType));
        }

        #endregion

        #region IRequestHandler Members

        public IDeserializeRequestArgumentResponse DeserializeArguments(Immutable2.IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Entering {nameof(DeserializeArguments)}, {nameof(buffer)}: {buffer}");
            // Any JSON or decoding exception from here is not caught and reaches the caller.
            var arguments = GetMethodsArguments.Deserialize(buffer);
            var response = new DeserializeRequestArgumentResponse(arguments);
            _dcrLogger.Info(() => $"Exiting {nameof(DeserializeArguments)} with response: {response}");
            return response;
        }

        #endregion
    }
}
