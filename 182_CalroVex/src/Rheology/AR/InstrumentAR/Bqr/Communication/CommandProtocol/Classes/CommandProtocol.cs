/*
 * Frames commands to and from an instrument over a guaranteed-delivery link, using an 8-byte
 * header that holds the version, command id, payload length and status. Outgoing commands go
 * through SendCommandAsync and RawSendCommandAsync, which build the header and send one command at
 * a time under a semaphore. Incoming bytes are queued by BytesReceivedHandler from the link's
 * receive event and drained by a single background worker. The worker parses and validates the
 * header, maps the id to a Treceive value, runs the registered handler, and sends back either a
 * reply or a failure frame. Handlers must be registered before matching requests arrive, or the
 * worker answers with a failure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Classes {
	public class CommandProtocol<Tsend, Treceive> : ICommandProtocol<Tsend, Treceive> where Tsend : Enum where Treceive : Enum    {
		/// <summary>
		/// Bound of the incoming queue; once this many received payloads are waiting,
		/// BytesReceivedHandler blocks the caller of the receive event until the worker takes one.
		/// </summary>
		public static readonly int MAX_ACKNOWLEDGE_QUEUE_SIZE = 1024;
		private const int PROTOCOL_VERSION = 1;
		private const int STATUS_CODE_OK = 0;
		private const int STATUS_CODE_FAILURE = 1;
		/// <summary>
		/// Sent as the command id of failure replies that cannot be tied to a decoded command, and
		/// also passed as their timeout argument.
		/// </summary>
		private const short UNKNOWN_COMMAND = -1;
		private readonly IGuaranteedDeliveryProtocol _guaranteedDelivery;
		private readonly ITimeoutHelperFactory _timeoutHelperFactory;
		private readonly IDcrLogger _dcrLogger;
		/// <summary>
		/// Written by RegisterRequestHandler and read by the worker thread, so every access takes a
		/// lock on this dictionary.
		/// </summary>
		private readonly Dictionary<Treceive, IRequestHandler> _commandHandlers = new Dictionary<Treceive, IRequestHandler>();

		/// <summary>
		/// Static fields of a generic class exist once per closed type, so each Tsend/Treceive pair
		/// gets its own set of maps.
		/// </summary>
		private static readonly Dictionary<short, Treceive> _receiveEnumMap = new Dictionary<short, Treceive>();
		private static readonly Dictionary<Tsend, short> _sendEnumMap = new Dictionary<Tsend, short>();
		/// <summary>
		/// Lets a raw short id taken from a header be turned back into a Tsend value when reporting
		/// a send failure.
		/// </summary>
		private static readonly Dictionary<short, Tsend> _sendEnumReverseMap = new Dictionary<short, Tsend>();
		private readonly BlockingCollection<IImmutableList<byte>> _incomingEventQueue;
		private readonly Semaphore _sendSemaphore;

		/// <summary>
		/// Unboxing each value to short only succeeds when the enum's underlying type is short.
		/// Dictionary.Add throws on a repeated key, so two members that share a value would make
		/// type initialization fail.
		/// </summary>
		static CommandProtocol() {
			foreach (var commandId in Enum.GetValues(typeof(Treceive))) {
				_receiveEnumMap.Add((short)commandId, (Treceive)commandId);
			}

			foreach (var commandId in Enum.GetValues(typeof(Tsend))) {
				_sendEnumMap.Add((Tsend)commandId, (short)commandId);
				_sendEnumReverseMap.Add((short)commandId, (Tsend)commandId);
			}
		}

        public CommandProtocol(
			IGuaranteedDeliveryProtocol guaranteedDelivery,
			ITimeoutHelperFactory timeoutHelperFactory,
			IDcrLogger dcrLogger ) {
			_guaranteedDelivery = guaranteedDelivery.ThrowIfNull(nameof(guaranteedDelivery));
			_timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
			_dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
			// The queue is created with a bounded capacity, so Add waits rather than growing
			// without limit.
			_incomingEventQueue = new BlockingCollection<IImmutableList<byte>>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
			_sendSemaphore = new Semaphore(1, 1);
			// The worker is started before the receive event is subscribed, so a consumer exists
			// before the first payload can be queued; it runs with no cancellation for the
			// object's whole life.
			Task.Run(() => EventProcessingWorker(_incomingEventQueue, CancellationToken.None, _dcrLogger));
			// The lambda captures the queue and logger, so the static handler runs against this
			// instance's queue.
			_guaranteedDelivery.BytesReceived +=
				(_, args) => BytesReceivedHandler(_incomingEventQueue, args, _dcrLogger);
		}

		/// <summary>
		/// Sends a command, creates the header for the command protocol which will include the type of command and its length
		/// then it will send both the header and payload over to the instrument via the guaranteed delivery protocol
		/// </summary>
		/// <param name="commandIdentifier"></param>
		/// <param name="arguments"></param>
		/// <param name="timeoutInMs"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<CommandProtocolSendCommandResponse> SendCommandAsync(Tsend commandIdentifier, ICommandArguments arguments, int timeoutInMs, CancellationToken cancellationToken) {
            // A null argument object becomes an empty payload, so the header then carries a buffer
            // size of 0.
            var payload = arguments?.Serialize() ?? ImmutableList<byte>.Empty;
            var createHeaderResponse = CreateHeader(commandIdentifier, payload);
			if (!createHeaderResponse.Ok)
				return ProcessSendCommandFailure(commandIdentifier, CommandProtocolSendCommandErrorCodes.InvalidCommandIdentifier, $"Could not map {nameof(commandIdentifier)} {commandIdentifier} to a valid short value for the enum {typeof(Tsend).Name}");

			// CreateHeader has already set the header's buffer size to payload.Count, which keeps
			// the two consistent for the receiver's length check.
			return await RawSendCommandAsync(createHeaderResponse.Data, payload, timeoutInMs, cancellationToken);
		}

		protected async Task<CommandProtocolSendCommandResponse> RawSendCommandAsync(CommandProtocolHeader header, IImmutableList<byte> payload, int timeoutMS, CancellationToken cancellationToken) {
			try {
				_dcrLogger.Info(() => $"Entering {nameof(header)}: {header}, {nameof(payload)}: {payload.ToHex(100)}, {nameof(timeoutMS)}: {timeoutMS}");
				_dcrLogger.Info(() => $"Attempting to acquire {nameof(_sendSemaphore)}");
				// WaitOne blocks the calling thread for up to timeoutMS. The same timeoutMS is
				// then given again to SendAsync, so waiting plus sending can take up to about
				// twice that long.
				if (_sendSemaphore.WaitOne(timeoutMS)) {
					try {
						_dcrLogger.Info(() => $"Acquired {nameof(_sendSemaphore)}");
						// The 8 header bytes go first, immediately followed by the payload, as one
						// message.
						var sendResponse = await _guaranteedDelivery.SendAsync(header.Serialize().Add(payload), timeoutMS, cancellationToken).ConfigureAwait(false);
						_dcrLogger.Info(() => $"{nameof(sendResponse)}: {sendResponse}");

						// The link's error code and detail are wrapped into a small JSON-like
						// string that becomes this call's error message.
						if (!sendResponse.Ok) {
							var message = new StringBuilder();
							message.Append("{");
							message.Append($"\"{nameof(sendResponse.Error.Code)}\": \"{sendResponse.Error.Code}\",");
							message.Append("\"Detail\": \"" + sendResponse.Error.Detail + "\"");
							message.Append("}");
							return ProcessSendCommandFailure(header.CommandId, CommandProtocolSendCommandErrorCodes.GuaranteedDeliverySendError, message.ToString());
						}

						return new CommandProtocolSendCommandResponse(sendResponse.Data);
					}
					finally {
						// A System.Threading.Semaphore has no thread affinity, so releasing it
						// here is allowed even though the await may have resumed on a different
						// thread.
						_sendSemaphore.Release();
						_dcrLogger.Info(() => $"Released {nameof(_sendSemaphore)}");
					}
				} 
				else {
					// A timeout on the lock is returned directly rather than through
					// ProcessSendCommandFailure, so it is logged only once, here.
					var errorResponse = new CommandProtocolSendCommandResponse(CommandProtocolSendCommandErrorCodes.Timeout, $"Could not obtain the {nameof(_sendSemaphore)} lock in {timeoutMS} ms.");
					_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
					return errorResponse;
				}
			}
			catch (Exception ex) {
				// Any exception, including one from the link or from cancellation, becomes an
				// Exception error response instead of being rethrown to the caller.
				return ProcessSendCommandFailure(header.CommandId, CommandProtocolSendCommandErrorCodes.Exception, $"{ex}");
			}
			finally {
				_dcrLogger.Info(() => $"Exiting");
			}
		}

		/// <summary>
		/// Registers a request handler for incoming Received Commands
		/// </summary>
		/// <param name="commandHandler"></param>
		public CommandProtocolRegisterRequestHandlerResponse RegisterRequestHandler(Treceive commandIdentifier, IRequestHandler commandHandler) {
			lock (_commandHandlers) {
				// Dictionary.Add throws when the identifier already has a handler, so each command
				// can be registered only once per instance.
				_commandHandlers.Add(commandIdentifier, commandHandler);
			}
			return new CommandProtocolRegisterRequestHandlerResponse();
		}

		/// <summary>
		/// This is the entry point for all bytes that have been received by the internal/external guaranteed delivery
		/// it will put the value in a queue for asynchronous processing
		/// </summary>
		/// <param name="incomingEventQueue"></param>
		/// <param name="bytesReceived"></param>
		public static void BytesReceivedHandler(BlockingCollection<IImmutableList<byte>> incomingEventQueue, IImmutableList<byte> bytesReceived, IDcrLogger dcrLogger) {
			try {
				dcrLogger.Info(() => $"Entering, {nameof(bytesReceived)}: {bytesReceived.ToHex(100)}");

				// Blocks while the queue holds MAX_ACKNOWLEDGE_QUEUE_SIZE items.
				incomingEventQueue.Add(bytesReceived);
				dcrLogger.Info(() => $"{nameof(bytesReceived)}: has been queued.");
			} 
			catch (Exception ex) {
				// An exception here is logged and not rethrown, which means the payload is dropped
				// without any reply.
				dcrLogger.Error(() => ex);
			}
			finally {
				dcrLogger.Info(() => $"Exiting");
			}
		}

		/// <summary>
		/// The background thread that processes commands that it has received
		/// it pulls from the _incomingEventQueue and will deserialize the bytes
		/// and then send it to the appropriate commandHandler
		/// </summary>
		/// <param name="dcrLogger"></param>
		public async void EventProcessingWorker(BlockingCollection<IImmutableList<byte>> incomingEventQueue, CancellationToken cancellationToken, IDcrLogger dcrLogger) {
			IImmutableList<byte> bytesReceived;
			try {
				// The constructor passes CancellationToken.None, so in practice this loop only
				// stops if an exception escapes the inner try.
				while (!cancellationToken.IsCancellationRequested) {
					try {
						dcrLogger.Info(() => $"Waiting for {nameof(bytesReceived)}");
						// Blocks until a payload is available; each payload is handled to
						// completion, including its reply, before the next one is taken.
						bytesReceived = incomingEventQueue.Take(cancellationToken);
						dcrLogger.Info(() => $"Received {nameof(bytesReceived)}: {bytesReceived.ToHex(100)}");
						var parseBytesReceivedResults = ParseBytesReceived(bytesReceived);
                        dcrLogger.Info(() => $"{nameof(parseBytesReceivedResults)}: {parseBytesReceivedResults}");
                        if (!parseBytesReceivedResults.Ok) {
                            // Before the header is decoded there is no command to attribute the
                            // failure to, so the reply carries UNKNOWN_COMMAND.
                            await ProcessRequestFailureAsync(UNKNOWN_COMMAND, STATUS_CODE_FAILURE, $"{parseBytesReceivedResults.Error.Code}", parseBytesReceivedResults.Error.Detail ?? "", UNKNOWN_COMMAND, CancellationToken.None);
                            continue;
                        }
                        var header = parseBytesReceivedResults.Data.Header;
                        var argumentBytes = parseBytesReceivedResults.Data.ParameterBytes;
                        var validateHeaderResponse = ValidateHeader(header, bytesReceived.Count);
                        dcrLogger.Info(() => $"{nameof(validateHeaderResponse)}: {validateHeaderResponse}");
                        if (!validateHeaderResponse.Ok) {
                            await ProcessRequestFailureAsync(UNKNOWN_COMMAND, STATUS_CODE_FAILURE, $"{validateHeaderResponse.Error.Code}", validateHeaderResponse.Error.Detail ?? "", UNKNOWN_COMMAND, CancellationToken.None);
                            continue;
                        }
                        // ValidateHeader has already confirmed that the id is defined for
                        // Treceive, so this lookup normally succeeds; if it does not, the request
                        // is still answered with a failure.
                        if (!_receiveEnumMap.TryGetValue(header.CommandId, out Treceive commandId)) {
                            await ProcessRequestFailureAsync(UNKNOWN_COMMAND, STATUS_CODE_FAILURE, "FailedToMap", $"Could not map {nameof(header.CommandId)} {header.CommandId} to a valid enum value for the enum {typeof(Treceive).Name}", UNKNOWN_COMMAND, CancellationToken.None);
							continue;
						}

						IRequestHandler requestHandler;
						bool handlerFound;
						// The lock covers only the lookup, so the handler runs outside it and
						// other registrations are not held up by it.
						lock (_commandHandlers) {
							handlerFound = _commandHandlers.TryGetValue(commandId, out requestHandler);
						}
						if (!handlerFound) {
							await ProcessRequestFailureAsync(UNKNOWN_COMMAND, STATUS_CODE_FAILURE, "FailedToFind", $"No RequestHandler is registered for {nameof(commandId)} {commandId}", UNKNOWN_COMMAND, CancellationToken.None);
							continue;
						}

						// The timer starts before argument deserialization, so the handler's
						// TimeoutMs budget covers deserializing, acting and responding.
						var timeoutHelper = _timeoutHelperFactory.CreateNew(requestHandler.TimeoutMs);
						var deserializeArgumentsResponse = requestHandler.DeserializeArguments(argumentBytes);
						dcrLogger.Info(() => $"{nameof(deserializeArgumentsResponse)}: {{ {nameof(deserializeArgumentsResponse.Ok)}: {deserializeArgumentsResponse.Ok}, Arguments: tbd, ErrorMessage: {deserializeArgumentsResponse.ErrorMessage} }}");

						if (!deserializeArgumentsResponse.Ok) {
							await ProcessRequestFailureAsync(UNKNOWN_COMMAND, STATUS_CODE_FAILURE, "<none>", deserializeArgumentsResponse.ErrorMessage ?? "", UNKNOWN_COMMAND, CancellationToken.None);
							continue;
						}

						// The handler receives only the time that remains; for example, a 5000 ms
						// budget with 30 ms spent on deserializing leaves it about 4970 ms.
						var requestActionResponse = await requestHandler.ActionAsync(deserializeArgumentsResponse.Arguments, timeoutHelper.GetRemainingTime(), CancellationToken.None);
						dcrLogger.Info(() => $"{nameof(requestActionResponse)}: {{ {nameof(requestActionResponse.Ok)}: {requestActionResponse.Ok}, Data: TBD, Error: TBD }}");
						if (!requestActionResponse.Ok) {
							// This failure is the only one reported under the real command id,
							// since by this point the request has been fully decoded.
							await ProcessRequestFailureAsync(header.CommandId, STATUS_CODE_FAILURE, requestActionResponse.Error.ErrorCode.ToString(), requestActionResponse.Error.ErrorMessage, UNKNOWN_COMMAND, CancellationToken.None);
							continue;
						}

						// A null result from the handler is sent as an empty data section with a
						// buffer size of 0.
						var actionResultData = requestActionResponse.Data?.Serialize() ?? ImmutableList<byte>.Empty;
						dcrLogger.Info(() => $"{nameof(actionResultData)}: {actionResultData.ToHex(100)}");
						// The buffer size is taken from the same data that is appended, so the
						// reply's header length matches its payload.
						var replyBytes = SerializeResponse(PROTOCOL_VERSION, header.CommandId, actionResultData.Count, STATUS_CODE_OK, actionResultData);
						dcrLogger.Info(() => $"{nameof(replyBytes)}: {replyBytes.ToHex(100)}");
						// Send the response using the timeout helper from when we received the request
						// this means that the timeout will cover both the handling + sending the response back
						var respondResponse = await _guaranteedDelivery.RespondAsync(replyBytes, timeoutHelper.GetRemainingTime(), CancellationToken.None);
						dcrLogger.Info(() => $"{nameof(respondResponse)}: {respondResponse}");
						if (!respondResponse.Ok) {
							dcrLogger.Error(() => $"{nameof(respondResponse)}: {respondResponse}");
						}
					} catch (OperationCanceledException ex) {
						dcrLogger.Error(() => ex);
					} catch (Exception ex) {
						dcrLogger.Error(() => ex);
						// Any other exception is also reported to the remote side as a failure
						// frame.
						await ProcessRequestFailureAsync(UNKNOWN_COMMAND, STATUS_CODE_FAILURE, "Exception", $"{ex}", UNKNOWN_COMMAND, CancellationToken.None);
					}
				}
			}
			catch (Exception ex) {
                dcrLogger.Error(() => ex);
			}
			finally {
				dcrLogger.Info(() => $"Exiting");
			}
		}

		// Deserializes to build a command response
		public static CommandProtocolParseBytesReceivedResponse ParseBytesReceived(IImmutableList<byte> bytesReceived) {
			// ok, so we got some bytes, let's see if we can make sense of them.
			// Start with the header.
			//
			// We need just 8 bytes to determine the header, and after that we'll know how many bytes 
			// remain...

			if (bytesReceived.Count < 8) {
				// A short buffer is rejected before CommandProtocolHeader.Deserialize is called,
				// so the header is only ever read from at least 8 bytes.
				return new CommandProtocolParseBytesReceivedResponse(ParseBytesReceivedErrorCodes.BufferTooShort, $"{nameof(bytesReceived)} must be at least 8 bytes long, but was {bytesReceived.Count} bytes long.");
			}

			var header = CommandProtocolHeader.Deserialize(bytesReceived);
			// For example, an 11-byte message gives a header from bytes 0 to 7 and 3 argument
			// bytes; exactly 8 bytes give empty arguments.
			var arguments = bytesReceived.Count > 8 ? bytesReceived.Slice(8, bytesReceived.Count - 8) : ImmutableList<byte>.Empty;

			return new CommandProtocolParseBytesReceivedResponse(new ParseBytesReceivedModel(header, arguments));
		}

		// Ensures that the protocol header is valid according to the design docs.
		public static CommandProtocolValidateHeaderResponse ValidateHeader(CommandProtocolHeader header, int totalBytesReceived) {
			// Checks run in order, and the first one that fails decides the returned error code.
			if (header.ProtocolVersion != 0x1)
				return new CommandProtocolValidateHeaderResponse(CommandProtocolValidateCommandProtocolHeaderErrorCodes.UnsupportedProtocolVersion, $"Received {nameof(header.ProtocolVersion)} value of {header.ProtocolVersion}, currently only the value of 1 is supported.");
			if (header.StatusCode != 0x0)
				return new CommandProtocolValidateHeaderResponse(CommandProtocolValidateCommandProtocolHeaderErrorCodes.UnsupportedStatusCode, $"Received {nameof(header.StatusCode)} value of {header.StatusCode}, currently only the value of 0 is supported.");
			// This also has an implied check for the second of the two fields, because the second field should be remaining length and 
			// this should be the same value.
			if (header.BufferSize != totalBytesReceived - 8) 
				return new CommandProtocolValidateHeaderResponse(CommandProtocolValidateCommandProtocolHeaderErrorCodes.BufferSizeMismatch, $"Received {nameof(header.BufferSize)} value of {header.BufferSize}, however the buffer is {totalBytesReceived - 8} bytes long.");
			// Rejects ids that are not members of Treceive, so later enum mapping only sees ids
			// that are defined.
			if (!Enum.IsDefined(typeof(Treceive), header.CommandId)) // Only supporting the enum values
				return new CommandProtocolValidateHeaderResponse(CommandProtocolValidateCommandProtocolHeaderErrorCodes.UnsupportedCommandId, $"Received unsupported {nameof(header.CommandId)} value of {header.CommandId}.");

			return new CommandProtocolValidateHeaderResponse();
		}
		
		// As defined in the design docs.
		public static IImmutableList<byte> SerializeResponse(byte protocolVersion, short commandId, int bufferSize,
			byte statusCode, IImmutableList<byte> data) {
			// The layout is version (1 byte), command id (2 bytes), buffer size (4 bytes), status
			// (1 byte), then data, so the header is 8 bytes. BitConverter uses the machine's byte
			// order; on a little-endian machine, command id 5 with 3 data bytes gives 01 05 00 03
			// 00 00 00 00 followed by the data, 11 bytes in all.
			var bytes = new List<byte> { protocolVersion };
			bytes.AddRange(BitConverter.GetBytes(commandId));
			bytes.AddRange(BitConverter.GetBytes(bufferSize));
			bytes.Add(statusCode);

			bytes.AddRange(data);
			return ImmutableList<byte>.Create(bytes);
		}

		// As defined in the design docs.
		public static IImmutableList<byte> CreateFailureResponse(byte protocolVersion, short commandId, byte statusCode, string message) {
			// The buffer size is the UTF-8 byte count, not the character count; for example, "é"
			// counts as 2 bytes.
			var messageBytes = Encoding.UTF8.GetBytes(message);
			return SerializeResponse(protocolVersion, commandId, messageBytes.Length, statusCode, ImmutableList<byte>.Create(messageBytes));
		}

		public static CommandProtocolCreateHeaderResponse CreateHeader(Tsend commandIdentifier, IImmutableList<byte> payload) {
			// The map holds every declared Tsend value, so only a value cast from an undeclared
			// number is missing from it.
			if (!_sendEnumMap.TryGetValue(commandIdentifier, out short commandEnumValue)) {
                return new CommandProtocolCreateHeaderResponse(CommandProtocolCreateHeaderErrorCodes.InvalidCommandIdentifier, $"Could not map {nameof(commandIdentifier)} {commandIdentifier} to a valid short value for the enum {typeof(Tsend).Name}");
            }

            // Outgoing headers always carry protocol version 1 and status 0, the same values
            // ValidateHeader requires on incoming headers.
            return new CommandProtocolCreateHeaderResponse(new CommandProtocolHeader(PROTOCOL_VERSION, commandEnumValue, payload.Count, STATUS_CODE_OK));
		}
		
		/// <summary>
		/// Whenever a request fails it should log the error and then make a best case effort to return a failure
		/// back to the caller.
		/// </summary>
		/// <param name="commandId"></param>
		/// <param name="statusCode"></param>
		/// <param name="errorCode"> Intended for and only valid for CommandProtocolErrorCodes that will be searched in the respective error code files </param>
		/// <param name="errorMessage"></param>
		/// <param name="timeoutMs"></param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task ProcessRequestFailureAsync(short commandId, byte statusCode, string errorCode, string errorMessage, int timeoutMs, CancellationToken cancellationToken, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerMemberName] string methodName = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0) {
			try {
				var message = new StringBuilder();
				message.Append("{");
				message.Append($"\"{nameof(commandId)}\": \"{commandId}\",");
				message.Append($"\"{nameof(statusCode)}\": \"{statusCode}\",");
				message.Append("\"errorCode\": \"" + errorCode + "\",");
				message.Append("\"errorMessage\": \"" + errorMessage + "\",");
				message.Append($"\"{nameof(timeoutMs)}\": \"{timeoutMs}\",");
				message.Append("\"filePath\": \"" + filePath + "\",");
				message.Append("\"methodName\": \"" + methodName + "\",");
				message.Append($"\"{nameof(lineNumber)}\": \"{lineNumber}\"");
				message.Append("}");
				_dcrLogger.Error(() => $"{message}");

				var failureResponse = CreateFailureResponse(PROTOCOL_VERSION, commandId, statusCode, errorMessage);
				// Every exception from building, logging or sending the failure frame is
				// swallowed, so a failed report never stops the worker loop.
				await _guaranteedDelivery.RespondAsync(failureResponse, timeoutMs, cancellationToken);
			} catch {
				
			}
		}

		public CommandProtocolSendCommandResponse ProcessSendCommandFailure(short commandId, CommandProtocolSendCommandErrorCodes errorCode, string errorMessage, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerMemberName] string methodName = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0) {
			// Passing the caller information on explicitly keeps the log pointing at the original
			// caller rather than at this forwarding overload.
			return ProcessSendCommandFailure(_sendEnumReverseMap[commandId], errorCode, errorMessage, filePath, methodName, lineNumber);
		}

		public CommandProtocolSendCommandResponse ProcessSendCommandFailure(Tsend commandIdentifier, CommandProtocolSendCommandErrorCodes errorCode, string errorMessage, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerMemberName] string methodName = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0) {
			// Builds a JSON-like log entry that includes the caller's file, member and line. The
			// same error code and message are returned to the caller inside a failed response.
			var message = new StringBuilder();
			message.Append("{");
			message.Append($"\"{nameof(commandIdentifier)}\": \"{commandIdentifier}\",");
			message.Append($"\"{nameof(errorCode)}\": \"{errorCode}\",");
			message.Append("\"errorMessage\": \"" + errorMessage + "\",");
			message.Append("\"filePath\": \"" + filePath + "\",");
			message.Append("\"methodName\": \"" + methodName + "\",");
			message.Append($"\"{nameof(lineNumber)}\": \"{lineNumber}\"");
			message.Append("}");
			_dcrLogger.Error(() => $"{message}");

			return new CommandProtocolSendCommandResponse(errorCode, errorMessage);
		}
	}
}
