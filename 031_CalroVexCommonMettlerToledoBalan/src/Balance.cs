using Channels;
using Immutable2;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Text;
using System.IO;
using CalroVex.Common.BalanceContracts;
using CalroVex.Common.General;
using System.Collections.Generic;
using EnumerableExtensions;
using System.Globalization;
using NullType = Immutable2.Specification.NullType;

namespace CalroVex.Common.MettlerToledoBalance
{
    /// <summary>
    /// An instrument driver for balances that conform to the Mettler Toledo standard serial communication protocol as specified in https://global.mt.com/content/dam/mt/global/downloadsquicklinks/Instruments/Balances/Manuals/d-x-xm_e_interface_manual.pdf
    /// </summary>
    internal sealed partial class Balance : IBalance
    {
        /// <summary>
        /// The index of a task within an array that can be used to determine if the timer for prompting should be finished.
        /// </summary>
        private const int PromptTimerTaskIndex = 0;
        /// <summary>
        /// The index of a task within an array that can be used to determine if the timer for the next repeat command should be finished.
        /// </summary>
        private const int CommandToRepeatTimerTaskIndex = 1;
        /// <summary>
        /// The string to use when defining a space character.
        /// </summary>
        private const string Space = " ";

        /// <summary>
        /// The channel of incoming commands.
        /// </summary>
        private readonly IChannel<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)> m_commandChannel;
        /// <summary>
        /// The trigger that indicates that the communications manager should shutdown its communications and exit its state machine loop.
        /// </summary>
        private readonly TaskCompletionSource<NullType> m_shutdownTrigger;
        /// <summary>
        /// The shutdown completion trigger that becomes Set when the <see cref="m_shutdownTrigger"/> is Set and all of the communications were successfully shutdown.
        /// </summary>
        private readonly TaskCompletionSource<NullType> m_shutdownCompleted;

        internal Balance(
            IChannel<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)> commandChannel,
            TaskCompletionSource<NullType> shutdownTrigger,
            TaskCompletionSource<NullType> shutdownCompleted)
        {
            m_commandChannel = commandChannel;
            m_shutdownTrigger = shutdownTrigger;
            m_shutdownCompleted = shutdownCompleted;
        }

        /// <summary>
        /// Disposes the given instance.
        /// </summary>
        /// <returns>
        /// A <see cref="ValueTask"/> that represents the asynchronous dispose operation.
        /// </returns>
        public ValueTask DisposeAsync()
        {
            // TrySetResult makes repeated disposal harmless. The returned task completes only
            // after the state machine's finally block has drained the queue and reported Offline.
            m_shutdownTrigger.TrySetResult(default);
            return new ValueTask(m_shutdownCompleted.Task);
        }

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <param name="command">
        /// The command to execute.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token that indicates when the command should be cancelled.
        /// </param>
        /// <returns>
        /// A <see cref="ValueTask{IImmutableDictionary}"/> that returns the response of the command.
        /// </returns>
        /// <remarks>
        /// If the command is cancelled, then the command will return the well known response of 
        /// <code>
        /// { Balance.Error: "Cancelled" }
        /// </code>
        /// </remarks>
        public async ValueTask<IImmutableDictionary> ExecuteCommandAsync(IImmutableDictionary command, CancellationToken cancellationToken)
        {
            var resultTcs = new TaskCompletionSource<IImmutableDictionary>();
            // Cancellation while waiting for room in the channel is reported as a result rather
            // than an exception, so the caller never sees OperationCanceledException from this
            // method.
            var (cancelled, result) = await m_commandChannel.WriteAsync((command, resultTcs), cancellationToken).DisableCancellationThrow().ConfigureAwait(false);
            if (cancelled)
            {
                return WellKnownResponses.Cancelled;
            }
            // A closed channel means the state machine has begun shutting down, so the command is
            // never run.
            if (result == ChannelOperationResult.ChannelClosed)
            {
                return WellKnownResponses.CommunicationShutdown;
            }

            // A cancellation that fires after the command was queued completes the caller with the
            // Cancelled response. The state machine may still run the command, and its later
            // TrySetResult is then ignored.
            using (cancellationToken.Register(() => resultTcs.TrySetResult(WellKnownResponses.Cancelled)))
            {
                return await resultTcs.Task.ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Executes the state machine for communicating with the balance.
        /// </summary>
        internal static async void ExecuteStateMachineAsync(
            Func<Stream> createBalanceComms,
            Action<string, Exception> logError,
            IChannel<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)> commandChannel,
            IChannel<Keyword> statusChannel,
            TaskCompletionSource<NullType> shutdownTrigger,
            TaskCompletionSource<NullType> shutdownCompleted,
            int connectionRetryDelayInMs,
            IImmutableDictionary additionalCommandInputs,
            MassUnit massUnitToUse,
            IChannel<string> rawInputMessageChannel,
            IChannel<string> rawOutputMessageChannel
        )
        {
            // The token source is disposed when this method exits, and the continuation that
            // cancels it may still run later. Reaching the shutdown trigger first is what keeps
            // that late Cancel call from running.
            using (var cts = new CancellationTokenSource())
            {
                // ExecuteSynchronously closes the channel before cancelling, so no new command can
                // be queued once the loops start to unwind. The continuation runs on the thread
                // that completes the shutdown trigger.
                _ = shutdownTrigger.Task.ContinueWith(_ =>
                {
                    commandChannel.Close();
                    cts.Cancel();
                }, TaskContinuationOptions.ExecuteSynchronously);

                try
                {
                    var cancellationToken = cts.Token;
                    await UpdateStatusAsync(statusChannel, Statuses.Offline).ConfigureAwait(false);
                    while (true)
                    {
                        var (balanceComms, readMessageAsync, writeMessageAsync) = await TryConnectAsync(
                            createBalanceComms,
                            logError,
                            commandChannel,
                            statusChannel,
                            connectionRetryDelayInMs,
                            massUnitToUse,
                            rawInputMessageChannel,
                            rawOutputMessageChannel,
                            cancellationToken
                        ).ConfigureAwait(false);
                        // A null stream from TryConnectAsync means cancellation happened while
                        // waiting to retry, which is a requested shutdown rather than a failure.
                        if (null == balanceComms)
                        {
                            return;
                        }
                        using (balanceComms)
                        {
                            // A true result leaves the using block, which disposes the stream, and
                            // loops back to reconnect. The display reset is attempted only on a
                            // clean shutdown.
                            if (!await ProcessCommandsAsync(
                                readMessageAsync!,
                                writeMessageAsync!,
                                commandChannel,
                                statusChannel,
                                additionalCommandInputs,
                                cancellationToken
                            ).ConfigureAwait(false))
                            {
                                // This runs inside the using block so the reset is written before
                                // the stream is disposed. It has its own two-second timeout
                                // because the main token is already cancelled at this point.
                                await ShutdownBalanceCommunicationsAsync(readMessageAsync!, writeMessageAsync!).ConfigureAwait(false);
                                return;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    commandChannel.Close();
                    shutdownTrigger.TrySetResult(default);
                    logError("Unexpected exception received in balance state machine loop", ex);
                }
                finally
                {
                    // This order reports Offline first, then fails every queued command, and only
                    // then releases DisposeAsync waiters. Callers therefore never wait on an
                    // unanswered command after disposal completes.
                    await UpdateStatusAsync(statusChannel, Statuses.Offline).ConfigureAwait(false);
                    EmptyCommandChannel(commandChannel, WellKnownResponses.CommunicationShutdown);
                    shutdownCompleted.TrySetResult(default);
                }
            }
        }

        /// <summary>
        /// Shuts down any active balance communications.
        /// </summary>
        /// <param name="readMessageAsync">
        /// The delegate for reading a message from the balance.
        /// </param>
        /// <param name="writeMessageAsync">
        /// The delegate for writing a message to the balance, including the line-feed and carriage-return character.
        /// </param>
        private static async ValueTask ShutdownBalanceCommunicationsAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync
        )
        {
            using (var cts = new CancellationTokenSource(millisecondsDelay: 2000))
            {
                var cancellationToken = cts.Token;
                await TryResetBalanceStateAsync(readMessageAsync, writeMessageAsync, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Attempts to reset the state of the balance local display back to a plain slate.
        /// </summary>
        /// <param name="readMessageAsync">
        /// The delegate for reading a message from the balance.
        /// </param>
        /// <param name="writeMessageAsync">
        /// The delegate for writing a message to the balance, including the line-feed and carriage-return character.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token that indicates when the reset operation has timed out.
        /// </param>
        private static async ValueTask<IImmutableDictionary?> TryResetBalanceStateAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            CancellationToken cancellationToken
        )
        {
            var result = await TryAbortAsync(readMessageAsync, writeMessageAsync, cancellationToken).ConfigureAwait(false);
            if (result is { })
            {
                return result;
            }

            result = await writeMessageAsync(CreateDisplayTextCommandForString(string.Empty), cancellationToken).ConfigureAwait(false);
            if (result is { })
            {
                return result;
            }

            var (displayResponseMsg, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
            if (readError is { })
            {
                return readError;
            }

            if (CheckIfDisplayTextResponseIsSuccess(displayResponseMsg!))
            {
                return null;
            }
            return CreateUnexpectedResponseError(displayResponseMsg!);
        }

        /// <summary>
        /// Empties the given command channel and sets the given responses on each entry.
        /// </summary>
        /// <param name="commandChannel">
        /// The command channel to empty.
        /// </param>
        /// <param name="responseToProvide">
        /// The response to provide in each of the command TCS's.
        /// </param>
        private static void EmptyCommandChannel(IChannel<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)> commandChannel, IImmutableDictionary responseToProvide)
        {
            // Each pending caller gets the same response instance, and TrySetResult leaves any
            // caller already completed by cancellation untouched.
            while (commandChannel.TryRead() is var (readResult, (_, resultTcs)) && readResult == ChannelOperationResult.Succeeded)
            {
                resultTcs.TrySetResult(responseToProvide);
            }
        }

        /// <summary>
        /// Processes the commands received on the command channel until cancelled or until the communications must be restarted.
        /// </summary>
        /// <returns>
        /// A <see cref="ValueTask{Boolean}"/> that returns <c>true</c> if the state machine should be restarted after running the command.
        /// If the processing of commands should not be restarted, then this delegate will return <c>false</c>.
        /// </returns>
        internal static async ValueTask<bool> ProcessCommandsAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IChannel<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)> commandChannel,
            IChannel<Keyword> statusChannel,
            IImmutableDictionary additionalCommandInputs,
            CancellationToken cancellationToken
        )
        {
            while (true)
            {
                var (cancelled, readCommandResult) = await commandChannel.ReadAsync(cancellationToken).DisableCancellationThrow().ConfigureAwait(false);
                if (cancelled)
                {
                    return false;
                }
                // A non-success read on a still-open channel is retried. Closing the channel on
                // shutdown also cancels the token, and that is what ends this loop.
                if (readCommandResult is not (ChannelOperationResult.Succeeded, var command))
                {
                    continue;
                }

                var (commandToProcess, resultTcs) = command;
                try
                {
                    var commandType = CommandFields.Type.Get(commandToProcess);
                    Func<
                        Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>>,
                        Func<string, CancellationToken, ValueTask<IImmutableDictionary?>>,
                        IImmutableDictionary,
                        CancellationToken,
                        ValueTask<IImmutableDictionary>>? processCommandAsync = null;
                    if (s_processCommandByCommandType.TryGet(commandType, out processCommandAsync))
                    {
                        // The status that matches the command is published before the command
                        // runs. Idle is published again only after a successful reset.
                        await UpdateStatusAsync(statusChannel, s_statusByCommandType.Get<Keyword>(commandType)).ConfigureAwait(false);
                        var result = await
                        (
                            processCommandAsync!(
                                readMessageAsync,
                                writeMessageAsync,
                                commandToProcess.Associate(additionalCommandInputs),
                                cancellationToken
                            )
                        ).ConfigureAwait(false);
                        // The caller is answered before the display reset, so the reset time does
                        // not add to the command's latency.
                        resultTcs.TrySetResult(result);
                        var exitReason = TryGetExitProcessCommandsResultFromPotentialFailureResponse(result);
                        if (exitReason is { } exitResult)
                        {
                            return exitResult;
                        }

                        // The display is reset after every supported command, even a failed one. A
                        // communication failure during the reset still forces a reconnect.
                        var resetResult = await TryResetBalanceStateAsync(readMessageAsync, writeMessageAsync, cancellationToken).ConfigureAwait(false);
                        // A reset that fails with an unexpected-response error returns null here,
                        // so processing goes on with the next command.
                        exitReason = resetResult is { } ? TryGetExitProcessCommandsResultFromPotentialFailureResponse(resetResult) : null;
                        if (exitReason is { } resetExitResult)
                        {
                            return resetExitResult;
                        }
                        await UpdateStatusAsync(statusChannel, Statuses.Idle).ConfigureAwait(false);
                    }
                    else
                    {
                        // Unrecognized command
                        resultTcs.TrySetResult(WellKnownResponses.UnsupportedCommand);
                    }
                }
                catch
                {
                    // The waiting caller is answered before the exception escapes, so it is not
                    // left hanging.
                    resultTcs.TrySetResult(WellKnownResponses.UnexpectedError);
                    // Rethrowing ends the state machine through its catch block, not through a
                    // reconnect.
                    throw;
                }
            }
        }

        /// <summary>
        /// Attempts to check if the potential failure response should exit processing commands.
        /// </summary>
        private static bool? TryGetExitProcessCommandsResultFromPotentialFailureResponse(IImmutableDictionary potentialFailureResponse)
        {
            // A true result means tear down and reconnect, and false means stop for good. Null
            // means the error, if any, belongs to the command alone and processing continues. Any
            // error key other than these three, including an unexpected response, falls through to
            // null.
            if (CommandResponseFields.Error.TryGet(potentialFailureResponse, out var error))
            {
                if (WellKnownErrors.CommunicationFailure == error || WellKnownErrors.ProtocolError == error)
                {
                    return true;
                }
                if (WellKnownErrors.CommunicationShutdown == error)
                {
                    return false;
                }
            }
            return null;
        }

        /// <summary>
        /// Attempts to connect to and initialize the balance.
        /// </summary>
        /// <returns>
        /// A <see cref="ValueTask{Stream}"/> that returns the <see cref="Stream"/> for communicating with the balance, returning <c>null</c> if shutdown was requested.
        /// </returns>
        internal static async ValueTask<(
            Stream? balanceComms,
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>>? readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>>? writeMessageAsync
        )> TryConnectAsync(
            Func<Stream> createBalanceComms,
            Action<string, Exception> logError,
            IChannel<(IImmutableDictionary Command, TaskCompletionSource<IImmutableDictionary> ResultTcs)> commandChannel,
            IChannel<Keyword> statusChannel,
            int connectionRetryDelayInMs,
            MassUnit massUnitToUse,
            IChannel<string> rawInputMessageChannel,
            IChannel<string> rawOutputMessageChannel,
            CancellationToken cancellationToken
        )
        {
            while (true)
            {
                await UpdateStatusAsync(statusChannel, Statuses.Connecting).ConfigureAwait(false);

                Stream? innerStream = null;
                Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>>? readMessageAsync = null;
                Func<string, CancellationToken, ValueTask<IImmutableDictionary?>>? writeMessageAsync = null;
                try
                {
                    innerStream = createBalanceComms();
                    // The read and write delegates capture this exact stream, so they must not
                    // outlive it. They are returned together with the stream for that reason.
                    readMessageAsync = ct => ReadMessageAsync(innerStream, rawInputMessageChannel, logError, ct);
                    writeMessageAsync = (msg, ct) => WriteMessageAsync(innerStream, msg, rawOutputMessageChannel, logError, ct);

                    // Initialize the balance comms
                    if (!await InitializeCommsAsync(readMessageAsync, writeMessageAsync, massUnitToUse, cancellationToken).ConfigureAwait(false))
                    {
                        // When initialization fails without an exception, the stream is dropped
                        // and this attempt is treated as a failure, the same as when it throws.
                        innerStream.Dispose();
                        innerStream = null;
                    }
                }
                catch (Exception ex)
                {
                    if (null != innerStream)
                    {
                        innerStream.Dispose();
                        innerStream = null;
                    }
                    logError("Failed to connect or initialize balance communication", ex);
                }

                if (null != innerStream)
                {
                    await UpdateStatusAsync(statusChannel, Statuses.Idle).ConfigureAwait(false);

                    return (innerStream, readMessageAsync, writeMessageAsync);
                }

                // Commands queued while disconnected are failed at once rather than left waiting
                // through the retry delay.
                EmptyCommandChannel(commandChannel, WellKnownResponses.CommunicationFailure);
                await UpdateStatusAsync(statusChannel, Statuses.WaitingToRetryConnecting).ConfigureAwait(false);
                // The delay returns true only when it was cancelled. Cancellation here is the
                // shutdown request, and the default tuple makes the caller exit.
                if (await Task.Delay(connectionRetryDelayInMs, cancellationToken).DisableCancellationThrow().ConfigureAwait(false))
                {
                    return default;
                }

                // If we got to this point, we could not connect - loop around.
            }
        }

        private static async ValueTask UpdateStatusAsync(IChannel<Keyword> statusChannel, Keyword status)
        {
            // Status writes ignore the shutdown token so the final Offline status is still
            // delivered after cancellation.
            await statusChannel.WriteAsync(status, CancellationToken.None).ConfigureAwait(false);
        }

        internal static async ValueTask<IImmutableDictionary> ProcessDisplayTextAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IImmutableDictionary command,
            CancellationToken cancellationToken
        )
        {
            if (await writeMessageAsync
            (
                CreateDisplayTextCommandForString(CommandFields.Text.Get(command)),
                cancellationToken
            ).ConfigureAwait(false) is var result and not null)
            {
                return result;
            }
            var (displayResponseMsg, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
            // A null message always comes with a read error from ReadMessageAsync, which justifies
            // the null-forgiving operator.
            if (null == displayResponseMsg)
            {
                return readError!;
            }
            if (CheckIfDisplayTextResponseIsSuccess(displayResponseMsg))
            {
                return ImmutableDictionary.Empty;
            }
            return CreateUnexpectedResponseError(displayResponseMsg);
        }

        private static bool CheckIfDisplayTextResponseIsSuccess(string response)
        {
            // Success is only the exact reply "D A". Any other "D" reply is turned into an
            // unexpected-response error.
            return response.Equals("D A", StringComparison.Ordinal);
        }

        /// <summary>
        /// Reads messages from the given delegate until a message is received for which the <paramref name="checkIfMessageShouldBeReturned"/> returns <c>true</c>.
        /// </summary>
        /// <param name="readMessageAsync">
        /// The delegate for reading messages from a balance.
        /// </param>
        /// <param name="checkIfMessageShouldBeReturned">
        /// The delegate to check if a message should be returned.  Any messages that the delegate returns <c>false</c> for are skipped.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token that indicates when to exit early from the read operation.
        /// </param>
        /// <returns>
        /// A ValueTask to await with the first message that should be returned, or the read error if no message could be read.
        /// </returns>
        private static async ValueTask<(string? Response, IImmutableDictionary? ReadError)> SkipResponseMessagesUntilAsync(
            Func<CancellationToken, ValueTask<(string? Response, IImmutableDictionary? ReadError)>> readMessageAsync,
            Func<string, bool> checkIfMessageShouldBeReturned,
            CancellationToken cancellationToken
        )
        {
            string? responseMessage;
            IImmutableDictionary? readError;
            do
            {
                (responseMessage, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
                if (null == responseMessage)
                {
                    return (responseMessage, readError);
                }
            }
            while (!checkIfMessageShouldBeReturned(responseMessage));
            return (responseMessage, readError);
        }

        private static bool CheckIfResponseMessageIsKeyPressOrRelease(string responseMessage)
        {
            return responseMessage.StartsWith("K R ", StringComparison.Ordinal) || responseMessage.StartsWith("K C ", StringComparison.Ordinal);
        }

        /// <summary>
        /// Waits for the given key to be pressed while writing each mass read from the balance to the given channel.
        /// </summary>
        /// <param name="readMessageAsync">
        /// The delegate to read a response message and error (if any) from the balance.
        /// </param>
        /// <param name="writeMessageAsync">
        /// The delegate to write a message to the balance and receive any errors that occurred.
        /// </param>
        /// <param name="keyId">
        /// The keyId of the key to wait for a press on.
        /// </param>
        /// <param name="massUnitToUse">
        /// The expected unit of mass within the mass responses.
        /// </param>
        /// <param name="realTimeMassChannel">
        /// The channel to write each received mass to.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token that indicates when to stop waiting.
        /// </param>
        /// <returns>
        /// A <see cref="ValueTask{IImmutableDictionary}"/> that returns the error that occurred, or <c>null</c> if the key was pressed.
        /// </returns>
        private static async ValueTask<IImmutableDictionary?> WaitForKeyPressOrErrorWhileCollectingCurrentMassAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            string keyId,
            string massUnitToUse,
            IChannel<double> realTimeMassChannel,
            CancellationToken cancellationToken
        )
        {
            // Key control mode "3" is set before polling, and mode "1" is restored only when the
            // stop condition is met. An early return because of an error leaves the balance in
            // mode "3".
            var initialError = await ChangeKeyControlModeAsync(readMessageAsync, writeMessageAsync, "3", cancellationToken).ConfigureAwait(false);
            if (null != initialError)
            {
                return initialError;
            }

            while (true)
            {
                var commandResponses = await WriteMessageAndCollectResponsesAsync
                (
                    readMessageAsync,
                    writeMessageAsync,
                    "SI",
                    msg => msg.StartsWith("S ", StringComparison.Ordinal),
                    cancellationToken
                ).ConfigureAwait(false);

                // A single SI request can bring back key messages before the "S" reply. Every
                // message collected is examined in order, so a key press is not lost.
                foreach (var (responseMessage, potentialError) in commandResponses)
                {
                    if (null != potentialError)
                    {
                        return potentialError;
                    }

                    // An unstable reading parses as a mass response with a null value and is not
                    // forwarded.
                    if (TryParseResponseMessageAsMass(responseMessage!, massUnitToUse, out var currentMass) && currentMass.HasValue)
                    {
                        // TryWrite does not wait, so a full mass channel drops that reading rather
                        // than delaying polling.
                        realTimeMassChannel.TryWrite(currentMass.Value);
                    }
                    else if (CheckIfMessageIsKeysControlMessageToStopOn(responseMessage!, keyId))
                    {
                        // Return back to default key mode
                        return await ChangeKeyControlModeAsync(readMessageAsync, writeMessageAsync, "1", cancellationToken).ConfigureAwait(false);
                    }
                }
                // This delay is not tied to the cancellation token, so cancellation takes effect
                // only at the next read or write.
                await Task.Delay(500).ConfigureAwait(false);
            }
        }

        private static bool CheckIfMessageIsKeysControlMessageToStopOn(string message, string keyId)
        {
            // Any "K I" or "K L" reply ends the wait no matter which key it names. Only "K R" and
            // "K C" replies are matched against keyId.
            return message.StartsWith("K I", StringComparison.Ordinal)
                || message.StartsWith("K L", StringComparison.Ordinal)
                || message.Equals($"K R {keyId}", StringComparison.Ordinal)
                || message.Equals($"K C {keyId}", StringComparison.Ordinal);
        }

        /// <summary>
        /// Attempts to parse the given message as a valid mass.
        /// </summary>
        /// <param name="msg">
        /// The response message to check if it is valid.
        /// </param>
        /// <param name="massUnitToUse">
        /// The unit of mass to check the response is in.
        /// </param>
        /// <param name="minimumMassToTriggerMassDisplay">
        /// The minimum mass that must be displayed before enabling determining of valid mass.
        /// </param>
        /// <returns>
        /// The tuple indicating if the response message was valid and the initial mass that was displayed if any.
        /// </returns>
        private static (bool IsValid, double? Mass) CheckIfResponseMessageIsValidMassBeyondThreshold
        (
            string msg,
            string massUnitToUse,
            double minimumMassToTriggerMassDisplay
        )
        {
            // A message starting "S " always counts as a mass response. An unparsable one gives a
            // valid result with a null mass, which lets unstable readings through while the
            // threshold applies only to parsed masses. For example, with a threshold of 1.0, "S S
            // 0.5 g" returns (false, null), while "S S 2.0 g" returns (true, 2.0).
            if (TryParseResponseMessageAsMass(msg, massUnitToUse, out var currentMass))
            {
                if (null != currentMass)
                {
                    if (currentMass >= minimumMassToTriggerMassDisplay)
                    {
                        // Valid and above minimum - it is valid
                        return (true, currentMass);
                    }
                    else
                    {
                        // Valid but not above the minimum - so it is not valid
                        return default;
                    }
                }
                else
                {
                    // Valid but no mass found - it is valid
                    return (true, currentMass);
                }
            }
            else
            {
                // Not valid
                return default;
            }
        }

        /// <summary>
        /// Attempts to parse the given response mesage to get a mass.
        /// </summary>
        /// <param name="msg">
        /// The message to parse.
        /// </param>
        /// <param name="massUnitToUse">
        /// The expected unit of mass within the message.
        /// </param>
        /// <param name="massOrError">
        /// The output parameter for the mass received on success.  Will be <c>null</c> if the balance is unstable.
        /// </param>
        /// <returns>
        /// A boolean indicating if the message was parsed as a response; if the message did not apppear to be a response to a mass query then this will return <c>false</c>.
        /// </returns>
        private static bool TryParseResponseMessageAsMass(string msg, string massUnitToUse, out double? massOrError)
        {
            // This uses a culture-sensitive StartsWith, unlike the ordinal checks elsewhere.
            if (!msg.StartsWith("S "))
            {
                massOrError = default;
                return false;
            }
            if (TryParseGetMassResponseMessage(msg, massUnitToUse, out var initialMass))
            {
                massOrError = initialMass;
                return true;
            }

            // True with a null mass covers any "S" reply that does not match the four-part layout,
            // such as a different unit or a status code in place of a number.
            massOrError = default;
            return true;
        }

        private static bool TryParseGetMassResponseMessage(string message, string massUnitToUse, out double mass)
        {
            // RemoveEmptyEntries collapses the padding spaces the balance puts between fields. For
            // example, "S S     12.345 g" splits into four parts and yields 12.345 when the unit
            // is "g".
            var parts = message.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The second field must be "D" or "S", and the unit must match exactly. A reading in
            // any other unit is rejected rather than converted.
            if (parts.Length == 4 && parts[0] == "S" && (parts[1] == "D" || parts[1] == "S") && parts[3] == massUnitToUse &&
                double.TryParse(
                    parts[2],
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out mass
                ))
            {
                return true;
            }
            mass = 0d;
            return false;
        }

        private static bool TryParseTareResponseMessage(string message, string massUnitToUse, out double mass)
        {
            var parts = message.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Only a "T S" reply with the expected unit parses.
            if (parts.Length == 4 && parts[0] == "T" && parts[1] == "S" && parts[3] == massUnitToUse &&
                double.TryParse(
                    parts[2],
                    NumberStyles.Float,
                    CultureInfo.InvariantCulture,
                    out mass
                ))
            {
                return true;
            }
            mass = 0d;
            return false;
        }

        private static async Task<(string? responseMessage, TValue value, IImmutableDictionary? potentialError)> RepeatCommandWithPromptUntilAsync<TValue>(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IImmutableList prompts,
            string commandToRepeat,
            int delayBetweenRepeatsInMs,
            int delayBetweenPromptsInMs,
            Func<string, (bool Valid, TValue Value)> checkIfIsDesiredResponseMessage,
            CancellationToken cancellationToken
        )
        {
            using (var displayTextCommandEnumerator = CreatePromptCommandEnumerator(prompts))
            {
                // The slots are read by the index constants. Completed tasks in both slots make
                // the first step send a prompt at once, because the prompt slot is checked first.
                var tasksToWaitFor = new Task[]
                {
                    Task.CompletedTask,
                    Task.CompletedTask,
                };

                while (true)
                {
                    var msg = await GetNextCommandToWriteInPromptLoopAsync(commandToRepeat, displayTextCommandEnumerator, tasksToWaitFor).ConfigureAwait(false);
                    var potentialError = await writeMessageAsync(msg, cancellationToken).ConfigureAwait(false);
                    if (null != potentialError)
                    {
                        // default! fills the value slot on error, so a TValue value type gets its
                        // default and a reference type gets null.
                        return (default, default!, potentialError);
                    }

                    var (responseMessage, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
                    if (null == responseMessage)
                    {
                        return (default, default!, readError);
                    }

                    if (responseMessage.StartsWith("D "))
                    {
                        // display response
                        tasksToWaitFor[PromptTimerTaskIndex] = Task.Delay(delayBetweenPromptsInMs);
                    }
                    else
                    {
                        var (isExpected, desiredValue) = checkIfIsDesiredResponseMessage(responseMessage);
                        if (isExpected)
                        {
                            return (responseMessage, desiredValue, default);
                        }
                        // A reply that is not wanted only restarts the repeat timer. The reply
                        // itself is discarded.
                        tasksToWaitFor[CommandToRepeatTimerTaskIndex] = Task.Delay(delayBetweenRepeatsInMs);
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to prompt for key-presses from the user for the specified keys to continue waiting for.
        /// </summary>
        /// <param name="readMessageAsync">
        /// The delegate to read a response message and error (if any) from the balance.
        /// </param>
        /// <param name="writeMessageAsync">
        /// The delegate to write a message to the balance and receive any errors that occurred.
        /// </param>
        /// <param name="prompts">
        /// The list of prompts to display while prompting the user to press a key.
        /// </param>
        /// <param name="delayBetweenRepeatCommandsInMs">
        /// The delay (in ms) to add between repeat commands to check mass on the balance.
        /// </param>
        /// <param name="delayBetweenPromptsInMs">
        /// The delay (in ms) to add between cycles of prompts.
        /// </param>
        /// <param name="keyIdToWaitFor">
        /// The keyId of the key to wait for a press on.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token that indicates when to stop prompting.
        /// </param>
        /// <returns>
        /// A <see cref="Task{ValueTuple}"/> that returns the message of the key that was pressed along with any errors that occurred.
        /// </returns>
        private static async Task<(string? responseMessage, IImmutableDictionary? potentialError)> PromptForKeyPressAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IImmutableList prompts,
            int delayBetweenRepeatCommandsInMs,
            int delayBetweenPromptsInMs,
            string keyIdToWaitFor,
            CancellationToken cancellationToken
        )
        {
            var initialError = await ChangeKeyControlModeAsync(readMessageAsync, writeMessageAsync, "3", cancellationToken).ConfigureAwait(false);
            if (null != initialError)
            {
                return (null, initialError);
            }

            using (var displayTextCommandEnumerator = CreatePromptCommandEnumerator(prompts))
            {
                // The repeat slot starts as a running delay, so the first SI waits one repeat
                // interval while the first prompt is sent at once.
                var tasksToWaitFor = new Task[]
                {
                    Task.CompletedTask,
                    Task.Delay(delayBetweenRepeatCommandsInMs),
                };
                while (true)
                {
                    var msg = await GetNextCommandToWriteInPromptLoopAsync("SI", displayTextCommandEnumerator, tasksToWaitFor).ConfigureAwait(false);
                    var commandResponses = await WriteMessageAndCollectResponsesAsync
                    (
                        readMessageAsync,
                        writeMessageAsync,
                        msg,
                        msg => msg.StartsWith("S ", StringComparison.Ordinal) || msg.StartsWith("D ", StringComparison.Ordinal),
                        cancellationToken
                    ).ConfigureAwait(false);

                    foreach (var (responseMessage, potentialError) in commandResponses)
                    {
                        if (null != potentialError)
                        {
                            return (null, potentialError);
                        }

                        // Mass values are ignored here. An "S" reply only re-arms the polling
                        // timer.
                        if (responseMessage!.StartsWith("S ", StringComparison.Ordinal))
                        {
                            // process the mass response - try adjusting the timer for the repeat command
                            tasksToWaitFor[CommandToRepeatTimerTaskIndex] = Task.Delay(delayBetweenRepeatCommandsInMs);
                        }
                        else if (responseMessage.StartsWith("D ", StringComparison.Ordinal))
                        {
                            // process the display response - try adjusting the timer for the prompt
                            tasksToWaitFor[PromptTimerTaskIndex] = Task.Delay(delayBetweenPromptsInMs);
                        }
                        else if (CheckIfMessageIsKeysControlMessageToStopOn(responseMessage, keyIdToWaitFor))
                        {
                            // Return back to default key mode
                            var returnToDefaultKeyError = await ChangeKeyControlModeAsync(readMessageAsync, writeMessageAsync, "1", cancellationToken).ConfigureAwait(false);
                            // A key press counts only once the default key mode has been restored.
                            // If restoring fails, that error is returned and the key message is
                            // dropped.
                            return returnToDefaultKeyError is null
                                ? (responseMessage, null)
                                : (null, returnToDefaultKeyError);
                        }
                    }
                }
            }
        }

        private static async ValueTask<IImmutableDictionary?> ChangeKeyControlModeAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            string keyControlMode,
            CancellationToken cancellationToken
        )
        {
            if (await writeMessageAsync($"K {keyControlMode}", cancellationToken).ConfigureAwait(false) is var writeError && null != writeError)
            {
                return writeError;
            }
            // Other replies, such as stray "S" or "D" answers still in flight, are skipped until a
            // "K" acknowledgement or refusal arrives.
            var (responseMessage, readError) = await SkipResponseMessagesUntilAsync
            (
                readMessageAsync,
                msg => msg.StartsWith("K A", StringComparison.Ordinal) || msg.StartsWith("K I", StringComparison.Ordinal) || msg.StartsWith("K L", StringComparison.Ordinal),
                cancellationToken
            ).ConfigureAwait(false);
            if (null != readError)
            {
                return readError;
            }
            // A "K I" or "K L" reply ends the skipping but is reported as an unexpected response,
            // because only "K A" counts as success.
            if (!responseMessage!.Equals("K A"))
            {
                return CreateUnexpectedResponseError(responseMessage);
            }
            return null;
        }

        private static async ValueTask<(string? responseMessage, IImmutableDictionary? potentialError)[]> WriteMessageAndCollectResponsesAsync
        (
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            string message,
            Func<string, bool> checkIfIsExpectedResponse,
            CancellationToken cancellationToken
        )
        {
            // A write error is returned as a one-element array, so callers handle write and read
            // failures with the same loop.
            if (await writeMessageAsync(message, cancellationToken).ConfigureAwait(false) is var writeError and not null)
            {
                return new[] { ((string?)null, (IImmutableDictionary?)writeError) };
            }

            var responses = new List<(string?, IImmutableDictionary?)>();
            string? responseMessage;
            IImmutableDictionary? readError;
            do
            {
                (responseMessage, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
                responses.Add((responseMessage, readError));
            }
            while (null == readError && !checkIfIsExpectedResponse(responseMessage!));
            return responses.ToArray();
        }

        private static IEnumerator<string> CreatePromptCommandEnumerator(IImmutableList prompts)
        {
            // The prompts are copied to an array and cycled without end, so MoveNext always
            // succeeds when there is at least one prompt. An empty prompt list has nothing to
            // cycle.
            return prompts.Cast<string>().Select(CreateDisplayTextCommandForString).ToArray().Cycle().GetEnumerator();
        }

        private static string CreateDisplayTextCommandForString(string value)
        {
            // Embedded double quotes are escaped with a backslash. For example, ab"c becomes D
            // "ab\"c".
            return $"D \"{value.Replace("\"", "\\\"")}\"";
        }

        private static async ValueTask<string> GetNextCommandToWriteInPromptLoopAsync(string commandToRepeat, IEnumerator<string> displayTextCommandEnumerator, Task[] tasksToWaitFor)
        {
            while (true)
            {
                // The prompt timer is checked first, so when both timers have elapsed the display
                // update wins over the repeat command.
                if (tasksToWaitFor[PromptTimerTaskIndex].IsCompleted)
                {
                    displayTextCommandEnumerator.MoveNext();
                    return displayTextCommandEnumerator.Current;
                }
                else if (tasksToWaitFor[CommandToRepeatTimerTaskIndex].IsCompleted)
                {
                    return commandToRepeat;
                }
                // WhenAny on two already-completed tasks returns at once, but one of the checks
                // above always returns before that can happen.
                await Task.WhenAny(tasksToWaitFor).ConfigureAwait(false);
            }
        }

        internal static async ValueTask<IImmutableDictionary> ProcessPromptForTareAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IImmutableDictionary command,
            CancellationToken cancellationToken
        )
        {
            // The prompts cycle until the tare key is pressed, then the balance is tared.
            var (keyMessage, keyError) = await PromptForKeyPressAsync(
                readMessageAsync,
                writeMessageAsync,
                CommandFields.Prompts.Get(command),
                InternalCommandFields.DelayBetweenRepeatCommandsInMs.Get(command),
                InternalCommandFields.DelayBetweenPromptsInMs.Get(command),
                BalanceInputMessagePartNames.TareKeyId,
                cancellationToken
            ).ConfigureAwait(false);
            if (null != keyError)
            {
                return keyError;
            }
            if (!CheckIfResponseMessageIsKeyPressOrRelease(keyMessage!))
            {
                return CreateUnexpectedResponseError(keyMessage!);
            }
            if (await writeMessageAsync(BalanceCommandNames.TareBalance, cancellationToken).ConfigureAwait(false) is var writeError and not null)
            {
                return writeError;
            }
            var (tareResponse, readError) = await SkipResponseMessagesUntilAsync
            (
                readMessageAsync,
                msg => msg.StartsWith("T ", StringComparison.Ordinal) || msg.StartsWith("ES", StringComparison.Ordinal),
                cancellationToken
            ).ConfigureAwait(false);
            if (null == tareResponse)
            {
                return readError!;
            }
            return TryParseTareResponseMessage(tareResponse, InternalCommandFields.MassUnitToUse.Get(command), out _)
                ? ImmutableDictionary.Empty
                : CreateUnexpectedResponseError(tareResponse);
        }

        internal static async ValueTask<IImmutableDictionary> ProcessPromptForMassAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IImmutableDictionary command,
            CancellationToken cancellationToken
        )
        {
            var massUnitToUse = InternalCommandFields.MassUnitToUse.Get(command);
            var minimumMass = CommandFields.MinimumMassToTriggerMassDisplay.Get(command);
            // The prompts cycle while SI is repeated until the mass reaches the minimum.
            var (_, _, promptError) = await RepeatCommandWithPromptUntilAsync<double?>(
                readMessageAsync,
                writeMessageAsync,
                CommandFields.Prompts.Get(command),
                BalanceCommandNames.GetMassImmediately,
                InternalCommandFields.DelayBetweenRepeatCommandsInMs.Get(command),
                InternalCommandFields.DelayBetweenPromptsInMs.Get(command),
                msg => CheckIfResponseMessageIsValidMassBeyondThreshold(msg, massUnitToUse, minimumMass),
                cancellationToken
            ).ConfigureAwait(false);
            if (null != promptError)
            {
                return promptError;
            }
            if (!CommandFields.RealTimeMassChannel.TryGet(command, out IChannel<double> realTimeMassChannel))
            {
                realTimeMassChannel = Channel.CreateBuffered<double>(1, BufferFullBehavior.DropOldest);
                realTimeMassChannel.Close();
            }
            // The masses are published until the add-result key is pressed.
            var keyError = await WaitForKeyPressOrErrorWhileCollectingCurrentMassAsync(
                readMessageAsync,
                writeMessageAsync,
                BalanceInputMessagePartNames.AddResultKeyId,
                massUnitToUse,
                realTimeMassChannel,
                cancellationToken
            ).ConfigureAwait(false);
            if (null != keyError)
            {
                return keyError;
            }
            // The stable mass is read once the key is pressed.
            if (await writeMessageAsync(BalanceCommandNames.GetStableMass, cancellationToken).ConfigureAwait(false) is var writeError and not null)
            {
                return writeError;
            }
            var (massResponse, readError) = await SkipResponseMessagesUntilAsync
            (
                readMessageAsync,
                msg => msg.StartsWith("S ", StringComparison.Ordinal) || msg.StartsWith("ES", StringComparison.Ordinal),
                cancellationToken
            ).ConfigureAwait(false);
            if (null == massResponse)
            {
                return readError!;
            }
            return TryParseGetMassResponseMessage(massResponse, massUnitToUse, out var mass)
                ? ImmutableDictionary.Create(CommandResponseFields.Mass.CreateEntry(mass))
                : CreateUnexpectedResponseError(massResponse);
        }

        internal static async ValueTask<IImmutableDictionary> ProcessSetTareValueAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            IImmutableDictionary command,
            CancellationToken cancellationToken
        )
        {
            var tareValue = CommandFields.TareValue.Get(command);
            // https://global.mt.com/content/dam/mt/global/downloadsquicklinks/Instruments/Balances/Manuals/d-x-xm_e_interface_manual.pdf
            // section 3.1.22
            var potentialError = await writeMessageAsync($"T {tareValue.Value}", cancellationToken).ConfigureAwait(false);
            if (null != potentialError)
            {
                return potentialError;
            }
            var (responseMessage, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
            if (null != readError)
            {
                return readError;
            }
            if (responseMessage == null)
            {
                return WellKnownResponses.UnexpectedError;
            }
            // Any reply starting with "T A" counts as success, and the echoed value is not
            // checked.
            return responseMessage.StartsWith("T A")
                ? ImmutableDictionary.Empty // command success
                : CreateUnexpectedResponseError(responseMessage);
        }

        public static IImmutableDictionary CreateUnexpectedResponseError(string response)
        {
            // Spaces are replaced with underscores so the raw reply can be stored in a keyword
            // name. For example, "ES" stays "ES" and "T I" becomes "T_I".
            return ImmutableDictionary.Create(CommandResponseFields.Error.CreateEntry(new Keyword("MettlerToledoBalance.UnexpectedResponse", response.Replace(" ", "_"))));
        }

        /// <summary>
        /// Keys must match those in s_statusByCommandType. A command type found here but missing
        /// there would fail when its status is looked up.
        /// </summary>
        private static readonly IImmutableDictionary s_processCommandByCommandType = ImmutableDictionary.Create
        (
            CommandTypes.DisplayText, ConstrainDelegateType(ProcessDisplayTextAsync),
            CommandTypes.SetTareValue, ConstrainDelegateType(ProcessSetTareValueAsync),
            CommandTypes.PromptForTare, ConstrainDelegateType(ProcessPromptForTareAsync),
            CommandTypes.PromptForMass, ConstrainDelegateType(ProcessPromptForMassAsync)
        );

        /// <summary>
        /// This is an identity function. It only gives each method group a single delegate type so
        /// they can be stored in one dictionary.
        /// </summary>
        private static Func<
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>>,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>>,
            IImmutableDictionary,
            CancellationToken,
            ValueTask<IImmutableDictionary>> ConstrainDelegateType
        (
            Func<
                Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>>,
                Func<string, CancellationToken, ValueTask<IImmutableDictionary?>>,
                IImmutableDictionary,
                CancellationToken,
                ValueTask<IImmutableDictionary>> processCommandAsync
        ) => processCommandAsync;

        private static readonly IImmutableDictionary s_statusByCommandType = ImmutableDictionary.Create
        (
            CommandTypes.DisplayText, Statuses.DisplayingText,
            CommandTypes.SetTareValue, Statuses.SettingTareValue,
            CommandTypes.PromptForTare, Statuses.PromptingForTare,
            CommandTypes.PromptForMass, Statuses.PromptingForWeight
        );

        internal static async ValueTask<bool> InitializeCommsAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            MassUnit massUnitToUse,
            CancellationToken cancellationToken
        )
        {
            // The abort is sent first to clear whatever state the balance was left in, so the unit
            // commands start from a known state.
            if (await TryAbortAsync(readMessageAsync, writeMessageAsync, cancellationToken).ConfigureAwait(false) is not null)
            {
                return false;
            }

            // The unit is sent as its invariant string form, the same form expected in the unit
            // field of mass replies.
            var massUnitToUseAsString = massUnitToUse.Value.ToString(CultureInfo.InvariantCulture);
            // Assign the first channel to the specified mass unit
            if (!await TrySetChannelUnitAsync(readMessageAsync, writeMessageAsync, "0", massUnitToUseAsString, cancellationToken).ConfigureAwait(false))
            {
                return false;
            }
            // Assign the second channel to the specified mass unit
            if (!await TrySetChannelUnitAsync(readMessageAsync, writeMessageAsync, "1", massUnitToUseAsString, cancellationToken).ConfigureAwait(false))
            {
                return false;
            }

            // Clear the display
            if (await writeMessageAsync(CreateDisplayTextCommandForString(string.Empty), cancellationToken).ConfigureAwait(false) is not null)
            {
                return false;
            }
            var (initializeResponseMsg, initializeReadError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
            if (null == initializeResponseMsg)
            {
                return false;
            }
            return CheckIfDisplayTextResponseIsSuccess(initializeResponseMsg);
        }

        private static async ValueTask<bool> TrySetChannelUnitAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            string channelId,
            string massUnit,
            CancellationToken cancellationToken
        )
        {
            if (await writeMessageAsync($"M21 {channelId} {massUnit}", cancellationToken).ConfigureAwait(false) is not null)
            {
                return false;
            }
            // https://global.mt.com/content/dam/mt/global/downloadsquicklinks/Instruments/Balances/Manuals/d-x-xm_e_interface_manual.pdf
            // section 3.2.32
            var (assignChannelResponse, readError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
            if (null == assignChannelResponse)
            {
                return false;
            }
            // Success is only the exact reply "M21 A". Anything else fails initialization and
            // leads to a retry.
            return assignChannelResponse.Equals("M21 A", StringComparison.Ordinal);
        }

        private static async ValueTask<IImmutableDictionary?> TryAbortAsync(
            Func<CancellationToken, ValueTask<(string? response, IImmutableDictionary? readError)>> readMessageAsync,
            Func<string, CancellationToken, ValueTask<IImmutableDictionary?>> writeMessageAsync,
            CancellationToken cancellationToken
        )
        {
            if (await writeMessageAsync("@", cancellationToken).ConfigureAwait(false) is var abortWriteError and not null)
            {
                return abortWriteError;
            }

            // https://global.mt.com/content/dam/mt/global/downloadsquicklinks/Instruments/Balances/Manuals/d-x-xm_e_interface_manual.pdf
            // section 3.1.2
            var (abortResponseMsg, abortReadError) = await readMessageAsync(cancellationToken).ConfigureAwait(false);
            if (null == abortResponseMsg)
            {
                return abortReadError;
            }
            // Only the "I4 A " prefix is checked, and the rest of the reply is ignored.
            if (!abortResponseMsg.StartsWith("I4 A ", StringComparison.Ordinal))
            {
                return CreateUnexpectedResponseError(abortResponseMsg);
            }
            return null;
        }

        internal static async ValueTask<IImmutableDictionary?> WriteMessageAsync(Stream balanceComms, string message, IChannel<string> rawOutputMessageChannel, Action<string, Exception> logError, CancellationToken cancellationToken)
        {
            try
            {
                // Encoding.ASCII replaces any character outside ASCII with '?'.
                var bytes = Encoding.ASCII.GetBytes(message);
                // The message and the CR LF terminator go out as two separate writes. Cancellation
                // between them can leave a partial line on the stream.
                if (await balanceComms.WriteAsync(bytes, 0, bytes.Length, cancellationToken).DisableCancellationThrow().ConfigureAwait(false))
                {
                    return WellKnownResponses.CommunicationShutdown;
                }
                if (await balanceComms.WriteAsync(s_carriageReturnLineFeed, 0, s_carriageReturnLineFeed.Length, cancellationToken).DisableCancellationThrow().ConfigureAwait(false))
                {
                    return WellKnownResponses.CommunicationShutdown;
                }
                // Messages are logged to the raw channel only after both writes succeed, so failed
                // writes never show up there.
                _ = await rawOutputMessageChannel.WriteAsync(message, CancellationToken.None).DisableCancellationThrow().ConfigureAwait(false);
                return null;
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                logError("Exception received during write to balance", ex);
                return WellKnownResponses.CommunicationFailure;
            }
        }

        internal static async ValueTask<(string? response, IImmutableDictionary? readError)> ReadMessageAsync(Stream balanceComms, IChannel<string> rawInputMessageChannel, Action<string, Exception> logError, CancellationToken cancellationToken)
        {
            try
            {
                var encoding = Encoding.ASCII;
                var sb = new StringBuilder();
                // Reading one byte at a time means bytes after the line terminator are never
                // consumed, so the next call starts exactly at the next message.
                var byteBuffer = new byte[1];
                var charBuffer = new char[1];
                var lastCharIsCarriageReturn = false;
                while (true)
                {
                    var (cancelled, numRead) = await balanceComms.ReadAsync(byteBuffer, 0, 1, cancellationToken).DisableCancellationThrow().ConfigureAwait(false);
                    if (cancelled)
                    {
                        return (null, WellKnownResponses.CommunicationShutdown);
                    }
                    else if (numRead == 0)
                    {
                        // Zero bytes read means the stream has ended, and this is reported as a
                        // protocol error, which leads to a reconnect.
                        return (null, WellKnownResponses.ProtocolError);
                    }
                    encoding.GetChars(byteBuffer, 0, numRead, charBuffer, 0);
                    var ch = charBuffer[0];
                    if (lastCharIsCarriageReturn)
                    {
                        // A CR must be followed directly by LF. A bare CR is treated as a protocol
                        // error, not as text.
                        if (ch == '\n')
                        {
                            var message = sb.ToString();
                            _ = await rawInputMessageChannel.WriteAsync(message, CancellationToken.None).DisableCancellationThrow().ConfigureAwait(false);
                            // The returned message leaves out the CR LF terminator. For example,
                            // the bytes "D A\r\n" give "D A".
                            return (message, null);
                        }
                        else
                        {
                            return (null, WellKnownResponses.ProtocolError);
                        }
                    }
                    else if (ch == '\r')
                    {
                        lastCharIsCarriageReturn = true;
                        continue;
                    }
                    lastCharIsCarriageReturn = false;
                    sb.Append(ch);
                }
            }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                logError("Exception received during read from balance", ex);
                return (null, WellKnownResponses.CommunicationFailure);
            }
        }

        /// <summary>
        /// These are the CR and LF bytes appended after every outgoing message.
        /// </summary>
        private static readonly byte[] s_carriageReturnLineFeed = new byte[] { 0x0d, 0x0a };
    }
}
