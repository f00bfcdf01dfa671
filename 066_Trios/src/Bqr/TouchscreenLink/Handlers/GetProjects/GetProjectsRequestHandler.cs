/*
 * Answers a get-projects request by asking the injected project provider for all projects. The
 * returned string list is wrapped in a GetProjectsActionModel inside a RequestActionResponse. Each
 * ActionAsync call creates a fresh cancel trigger stored in a shared field. Cancel completes that
 * trigger, which cancels the linked token handed to the provider. Provider failures are turned
 * into error responses through TouchscreenLinkNotificationHandler instead of being thrown to the
 * caller.
 */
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

namespace Trios.Bqr.TouchscreenLink.Handlers.GetProjects
{
    #region Using Directives

    #endregion

    /// <summary>
    /// Handles client request to get the projects available.
    /// </summary>
    public sealed class GetProjectsRequestHandler : IGetProjectsRequestHandler
    {
        #region Fields

        private readonly IProjectProvider _projectProvider;
        /// <summary>
        /// Replaced on every ActionAsync call, so with overlapping calls Cancel only reaches the
        /// most recent one. It stays null until the first call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;

        #endregion

        #region Constructors

        public GetProjectsRequestHandler(
            IProjectProvider projectProvider,
            int timeoutMs)
        {
            _projectProvider = projectProvider;
            TimeoutMs = timeoutMs;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the constructor value. ActionAsync uses its own timeoutMs argument instead.
        /// </summary>
        public int TimeoutMs { get; private set; }

        #endregion

        #region Public Methods

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                _cancelTrigger = new TaskCompletionSource<EmptyType>();
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(new[] { cancellationToken }))
                {
                    // Bridges Cancel() to the token the provider sees, without being awaited. A
                    // Cancel after the using block ends hits a disposed source, which is why
                    // ObjectDisposedException is swallowed.
                    _cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                    var projects = await _projectProvider.GetAllProjectsAsync(timeoutMs, cts.Token).ConfigureAwait(false);
                    return new RequestActionResponse(new GetProjectsActionModel(projects));
                }
            }
            catch (FileNotFoundException fileEx)
            {
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetProjects.ToString(),
                    ErrorCodes.FileNotFound,
                    null,
                    fileEx);
            }
            catch (Exception ex)
            {
                // Every other failure lands here, including any OperationCanceledException from
                // the provider, so a cancelled request is reported as UnExpectedException.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(
                    RequestCommands.GetProjects.ToString(),
                    ErrorCodes.UnExpectedException,
                    null,
                    ex);
            }
        }

        public void Cancel()
        {
            // The null-conditional makes Cancel before any ActionAsync a no-op. TrySetResult makes
            // repeated calls harmless.
            _cancelTrigger?.TrySetResult(default);
        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            // The buffer is not read. The response carries a null arguments value, and ActionAsync
            // does not inspect its arguments.
            return new DeserializeRequestArgumentResponse(default(ICommandArguments));
        }

        #endregion
    }
}
