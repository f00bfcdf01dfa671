using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.AddOperator
{
    /// <summary>
    /// Handles requests to add an operator using the provided operator name.
    /// </summary>
    /// <remarks>This handler processes requests to adding the operator using command arguments of type <see cref="AddOperatorArguments"/>.
    /// It ensures proper error handling and notification for invalid arguments, file access issues, and unexpected exceptions. If
    /// some operation is cancelled using the provided cancellation token, the handler will properly respond.</remarks>
    public sealed class AddOperatorRequestHandler : IAddOperatorRequestHandler
    {
        private readonly IOperatorProvider _operatorProvider;
        private TaskCompletionSource<EmptyType> _cancelTrigger;

        public AddOperatorRequestHandler(IOperatorProvider operatorProvider, int timeoutMs)
        {
            _operatorProvider = operatorProvider.ThrowIfNull("operatorProvider");
            TimeoutMs = timeoutMs;
        }
        public int TimeoutMs { get; private set; }

        /// <summary>
        /// Executes the request asynchronously with the specified arguments, timeout, and cancellation token.
        /// </summary>
        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                // A fresh trigger is created per request, so only the latest request can be
                // cancelled by Cancel.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                if (arguments is not AddOperatorArguments argument)
                {
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.AddOperator.ToString(), ErrorCodes.InvalidArgument);
                }

                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // Completing the trigger cancels the linked token passed to the provider
                    // below.
                    _cancelTrigger.Task.ContinueWith(_ => cts.Cancel());

                    // Unlike GetMethodDetails, the provider here receives the linked token, so
                    // Cancel or the caller's token can abort the add.
                    var (ok, errorCodeDetails) = await _operatorProvider.AddOperatorAsync(argument.OperatorName, cts.Token).ConfigureAwait(false);
                    if (!ok)
                    {
                        return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.AddOperator.ToString(), errorCodeDetails, " Operator Name: " + argument.OperatorName);
                    }

                    // ok is always true at this point, so a successful response never carries
                    // false.
                    return new AddOperatorActionResponse(new AddOperatorActionModel(new AddOperatorDTO(ok)));
                }
            }
            catch (FileNotFoundException fileEx)
            {
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.AddOperator.ToString(), ErrorCodes.FileNotFound, default, fileEx);
            }
            catch (OperationCanceledException)
            {
                return new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models.RequestActionResponse(ErrorCodes.Cancelled);
            }
            catch (Exception ex)
            {
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.AddOperator.ToString(), ErrorCodes.UnExpectedException, default, ex);
            }
        }


        /// <summary>
        /// Cancels the asynchronous action.
        /// </summary>
        public void Cancel()
        {
            _cancelTrigger?.TrySetResult(default);
        }

        /// <summary>
        /// Deserializes command arguments from the provided buffer and returns the parsed arguments.
        /// </summary>
        public IDeserializeRequestArgumentResponse DeserializeArguments(Immutable2.IImmutableList<byte> buffer)
        {
            var arguments = AddOperatorArguments.Deserialize(buffer);
            return new CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models.DeserializeRequestArgumentResponse(arguments);
        }
    }
}
