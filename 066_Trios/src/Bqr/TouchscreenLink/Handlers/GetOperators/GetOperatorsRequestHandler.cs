/*
 * Answers a get-operators request by asking the operator provider for all operators and wrapping
 * them in a response model. ActionAsync and Cancel share _cancelTrigger: each ActionAsync call
 * installs a fresh trigger, and Cancel completes it, which cancels the token handed to the
 * provider. Failures become error responses through the notification handler instead of being
 * thrown.
 */
namespace Trios.Bqr.TouchscreenLink.Handlers.GetOperators
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Immutable2;
    using CalroVex.Common.General;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
    using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
    using Trios.Bqr.TouchscreenLink.Shared;

    public sealed class GetOperatorsRequestHandler : IGetOperatorsRequestHandler
    {
        private readonly IOperatorProvider _operatorProvider;
        /// <summary>
        /// Replaced on every ActionAsync call, so Cancel reaches only the most recently started
        /// call; it stays null until the first call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;

        public GetOperatorsRequestHandler(IOperatorProvider operatorProvider, int timeoutMs)
        {
            this._operatorProvider = operatorProvider;
            this.TimeoutMs = timeoutMs;
        }

        public int TimeoutMs { get; private set; }

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                this._cancelTrigger = new TaskCompletionSource<EmptyType>();

                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // The continuation can run after the using block has disposed cts, so a late
                    // Cancel's ObjectDisposedException is ignored.
                    this._cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                    // Passes the timeoutMs argument, not the TimeoutMs property, and the linked
                    // token, so either the caller's token or Cancel can stop the lookup.
                    var operators = await this._operatorProvider.GetAllOperatorsAsync(timeoutMs, cts.Token).ConfigureAwait(false);

                    return new RequestActionResponse(new GetOperatorsActionModel(operators));
                }
            }
            catch (FileNotFoundException fileEx)
            {
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetOperatorsOnPc.ToString(), ErrorCodes.FileNotFound, null, fileEx);
            }
            catch (Exception ex)
            {
                // Any other failure, including an exception the provider throws on cancellation,
                // becomes an UnExpectedException error response.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.GetOperatorsOnPc.ToString(), ErrorCodes.UnExpectedException, null, ex);
            }
        }

        public void Cancel()
        {
            // TrySetResult makes repeated calls harmless, and the null check covers Cancel before
            // any ActionAsync.
            this._cancelTrigger?.TrySetResult(default(EmptyType));
        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            // The request takes no arguments, so the buffer is ignored and a null argument object
            // is returned.
            return new DeserializeRequestArgumentResponse((ICommandArguments)null);
        }
    }
}
