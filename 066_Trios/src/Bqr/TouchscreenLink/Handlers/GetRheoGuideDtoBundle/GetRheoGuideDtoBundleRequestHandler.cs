/*
 * Answers the GetRheoGuideDtoBundle request by loading methods and project names and pairing each
 * method with its procedure steps and geometry image. The result is returned as one bundle.
 * Failures are reported through TouchscreenLinkNotificationHandler and returned as error responses
 * instead of being thrown. Cancel works through _cancelTrigger: ActionAsync replaces it on each
 * call and links it to the caller's token. A Cancel made before the first call does nothing.
 */
using Immutable2;

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CalroVex.Common.General;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;

using Trios.Bqr.TouchscreenLink.Shared;

namespace Trios.Bqr.TouchscreenLink.Handlers.GetRheoGuideDtoBundle
{
    public sealed class GetRheoGuideDtoBundleRequestHandler : IGetRheoGuideDtoBundleRequestHandler
    {
        #region Instance Fields

        private readonly IMethodProvider _methodProvider;
        private readonly IProcedureProvider _procedureProvider;
        private readonly IDcrLogger _dcrLogger;
        private readonly IProjectProvider _projectProvider;
        /// <summary>
        /// Replaced at the start of every ActionAsync call, so Cancel targets the most recent call.
        /// </summary>
        private TaskCompletionSource<EmptyType> _cancelTrigger;

        #endregion Instance Fields

        #region Constructors

        public GetRheoGuideDtoBundleRequestHandler(IMethodProvider methodProvider, IProcedureProvider procedureProvider, IProjectProvider projectProvider, int timeoutMs, IDcrLogger dcrLogger)
        {
            _methodProvider = methodProvider.ThrowIfNull(nameof(methodProvider));
            _procedureProvider = procedureProvider.ThrowIfNull(nameof(procedureProvider));
            _projectProvider = projectProvider;
            _dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
            // Kept as TimeoutMs. ActionAsync uses its own timeoutMs parameter for the project
            // fetch.
            TimeoutMs = timeoutMs;
        }

        #endregion Constructors

        #region Instance Properties

        public int TimeoutMs { get; private set; }

        #endregion Instance Properties

        #region Instance Methods

        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(ActionAsync)}, {nameof(arguments)}: {arguments}, {nameof(timeoutMs)}: {timeoutMs}");

                // Created before the argument check, so a Cancel during this call reaches the new
                // trigger rather than a previous one.
                _cancelTrigger = new TaskCompletionSource<EmptyType>();

                // Null arguments pass. Any non-null object of another type returns an
                // InvalidArgument error without fetching anything.
                if (arguments != null && !(arguments is GetRheoGuideDtoBundleArguments))
                {
                    _dcrLogger.Error(() => $"Invalid arguments provided in {nameof(ActionAsync)}");
                    return TouchscreenLinkNotificationHandler.NotifyAndReturnError(nameof(RequestCommands.GetRheoGuideDtoBundle), ErrorCodes.InvalidArgument);
                }


                // The linked token cancels either when the caller's token fires or when Cancel
                // completes the trigger.
                using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // The continuation may run after the using block has disposed cts, for example
                    // when Cancel comes after the call ends. The ObjectDisposedException is
                    // swallowed for that case.
                    _ = _cancelTrigger.Task.ContinueWith(_ => { try { cts.Cancel(); } catch (ObjectDisposedException) { } });

                    _dcrLogger.Info(() => $"Fetching matching methods in {nameof(ActionAsync)}");
                    // Passes a filter built from an empty string.
                    IImmutableList<BqrMethodModel> methods = await _methodProvider.GetMatchingMethodsAsync(new Bqr.TouchscreenLink.Handlers.GetMethods.MethodFilterModel(string.Empty), cts.Token).ConfigureAwait(false);
                    IImmutableList<MethodDtoBundle> methodDtoBoundles = ImmutableList<MethodDtoBundle>.Empty;
                    // Loaded after methods and before bundling. Its exceptions fall into the catch
                    // blocks below.
                    IImmutableList<string> projects = await _projectProvider.GetAllProjectsAsync(timeoutMs, cts.Token).ConfigureAwait(false);

                    // A null or empty method list skips bundling. The call still succeeds with an
                    // empty bundle list plus the projects.
                    if (methods != null && methods.Count > 0)
                    {
                        // Create enumerates the lazy Select once. A method whose procedure lookup
                        // fails maps to null, and the Where drops it; its error details are not
                        // used. Example: 3 methods with one failed lookup give Count 2 in the log
                        // and notification.
                        methodDtoBoundles = ImmutableList<MethodDtoBundle>.Create(
                            methods.Select(x =>
                            {
                                (bool isProcedureStepInformationObtainedSuccessfully, IImmutableList<string> procedureSteps, ErrorCodeDetails errorCode) = _procedureProvider.GetProcedureStepsAssociatedToMethod(x.Name);

                                if (!isProcedureStepInformationObtainedSuccessfully)
                                {
                                    return null;
                                }
                                return new MethodDtoBundle(x, procedureSteps, BqrMethodWorkflowTemplates.GetGeometryImage(x.Geometry));
                            }).Where(x => x != null));
                        _dcrLogger.Info(() => $"{methodDtoBoundles.Count} methods found and sending to touchscreen in {nameof(ActionAsync)}");
                        TouchscreenLinkNotificationHandler.NotifyInformation($"{methodDtoBoundles.Count} Methods sending to touchscreen.");
                    }
                    else
                    {
                        _dcrLogger.Info(() => $"No methods found in {nameof(ActionAsync)}");
                    }

                    // Success is wrapped in RequestActionResponse, not
                    // GetRheoGuideDtoBundleActionResponse.
                    return new RequestActionResponse(new GetRheoGuideDtoBundleActionModel(new RheoGuideDtoBundle(methodDtoBoundles, projects)));
                }
            }
            catch (DirectoryNotFoundException dirEx)
            {
                _dcrLogger.Error(() => $"Directory not found in {nameof(ActionAsync)}: {dirEx}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(nameof(RequestCommands.GetRheoGuideDtoBundle), ErrorCodes.DirectoryAccessError, null, dirEx);
            }
            catch (Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(nameof(RequestCommands.GetRheoGuideDtoBundle), ErrorCodes.UnExpectedException, null, ex);
            }
            finally
            {
                // Logs the exit on every path, including the early InvalidArgument return and both
                // catch blocks.
                _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)}");
            }
        }

        public void Cancel()
        {
            // TrySetResult makes repeated calls harmless. The null-conditional covers calls made
            // before any ActionAsync.
            _ = _cancelTrigger?.TrySetResult(new EmptyType());
        }

        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Entering {nameof(DeserializeArguments)}, {nameof(buffer)}: {buffer}");
            // Has no catch, so decoding or JSON errors propagate to the caller of
            // DeserializeArguments.
            GetRheoGuideDtoBundleArguments arguments = GetRheoGuideDtoBundleArguments.Deserialize(buffer);
            var response = new DeserializeRequestArgumentResponse(arguments);
            _dcrLogger.Info(() => $"Exiting {nameof(DeserializeArguments)} with response: {response}");
            return response;
        }

        #endregion Instance Methods
    }
}
