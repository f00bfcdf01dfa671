/*
 * Implements a guaranteed-delivery layer on top of a multi-mailbox transport. Outgoing buffers are
 * split into header-prefixed blocks and sent, and the sender then waits for an acknowledgement;
 * incoming blocks are reassembled and answered with an ACK or a NAK. Raw bytes from the transport
 * callback go into a bounded queue, and EventProcessingWorker files each block in a shared block
 * map by the index in its header, signalling an auto-reset event. MulitMailboxMonitorWorker calls
 * GetGuaranteedDeliveryMessage to assemble complete messages and dispatches them by type, pushing
 * incoming acknowledgements to the queue that SendAndWait takes from. Three semaphores order the
 * work: one admits a single SendAsync/PingAsync exchange, one keeps block sequences whole on the
 * transport, and one guards block-map checks and assembly.
 */
using Immutable2;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using Newtonsoft.Json;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
	public sealed class GuaranteedDeliveryChannel : IGuaranteedDeliveryChannel
	{
		/// <summary>
		/// Passed to the monitor worker as its timeoutMS. It limits each receive-semaphore wait and
		/// each wait for a further block of a multi-block message, and it is the reply budget given
		/// to every incoming-message processor.
		/// </summary>
		private static readonly int WAIT_FOR_MULTIMAILBOXES_TIMEOUT_MS = 10000;
		/// <summary>
		/// Limit for the lock attempt made after each block-map signal in
		/// GetGuaranteedDeliveryMessage; failing it ends that receive with a Timeout response.
		/// </summary>
		private static readonly int RECEIVE_LOCK_TIMEOUT_MS = 10000;
		/// <summary>
		/// Bounded capacity of both the acknowledgement queue and the raw incoming queue. Once 1024
		/// items are waiting, Add blocks the calling thread, so a stalled consumer also stalls
		/// whoever is adding.
		/// </summary>
		private static readonly int MAX_ACKNOWLEDGE_QUEUE_SIZE = 1024;

		/// <summary>
		/// Byte values of every GuaranteedDeliveryMessageTypes member, filled once by the static
		/// constructor and handed to the header validator.
		/// </summary>
		private static readonly IImmutableList<byte> _validMessageTypes;
		/// <summary>
		/// Byte values of every GuaranteedDeliveryStatusCodes member, used the same way as the
		/// message-type list.
		/// </summary>
		private static readonly IImmutableList<byte> _validStatusCodes;

		private readonly Guid _uniqueid = Guid.NewGuid();

		/// <summary>
		/// Builds the two validator lookup lists from the enums. Unboxing each enum value straight
		/// to byte works only while both enums have byte as their underlying type. With a wider
		/// underlying type, this type initializer would throw and the class could not be used.
		/// </summary>
		static GuaranteedDeliveryChannel()
		{

			var validStatusCodes = ImmutableList<byte>
				.Empty
				.CreateTransientCollection();

			foreach (var statusCode in Enum.GetValues(typeof(GuaranteedDeliveryStatusCodes)))
			{
				validStatusCodes.Add((byte)statusCode);
			}

			_validStatusCodes = validStatusCodes.CreatePersistentCollection();


			var validMessageTypes = ImmutableList<byte>
				.Empty
				.CreateTransientCollection();

			foreach (var messageType in Enum.GetValues(typeof(GuaranteedDeliveryMessageTypes)))
			{
				validMessageTypes.Add((byte)messageType);
			}

			_validMessageTypes = validMessageTypes.CreatePersistentCollection();

		}

		/// <summary>
		/// Checks every dependency for null, creates the synchronisation objects and queues, hooks
		/// the transport's receive callback and starts both background workers. The workers start
		/// at once, so messages can arrive before any handler is registered. In that case a Send is
		/// still acknowledged but its data is delivered nowhere, and a Ping is acknowledged as Ok.
		/// </summary>
		public GuaranteedDeliveryChannel(
				IMultiMailboxProtocol multiMailboxProtocol,
				IGuaranteedDeliveryValidator guaranteedDeliveryValidator,
				IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
				ITimeoutHelperFactory timeoutHelperFactory,
				IDcrLogger dcrLogger)
		{
			_multiMailboxProtocol = multiMailboxProtocol.ThrowIfNull(nameof(multiMailboxProtocol));
			// Transport channel 0 maps to Channel1 and any other value maps to Channel2. The value
			// only labels log lines, both here and in the static helpers it is passed to.
			_channel = (int)_multiMailboxProtocol.Channel == 0 ? Channel.Channel1 : Channel.Channel2;

			_guaranteedDeliveryValidator = guaranteedDeliveryValidator.ThrowIfNull(nameof(guaranteedDeliveryValidator));
			_guaranteedDeliveryHeaderFactory = guaranteedDeliveryHeaderFactory.ThrowIfNull(nameof(guaranteedDeliveryHeaderFactory));
			_timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
			_dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));

			_interfaceSemaphore = new Semaphore(1, 1);
			_sendSemaphore = new Semaphore(1, 1);
			_receiveSemaphore = new Semaphore(1, 1);
			_receivedBlockMap = new ConcurrentDictionary<int, IImmutableList<byte>>();
			_entryAddedToReceivedBlockMap = new AutoResetEvent(false);
			_acknowledgementMessageQueue = new BlockingCollection<GuaranteedDeliveryHeaderBufferResponse>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
			_incomingEventQueue = new BlockingCollection<IImmutableList<byte>>(MAX_ACKNOWLEDGE_QUEUE_SIZE);

			// The callback only queues the raw bytes and returns, so header parsing and reassembly
			// stay off the transport's thread. If Add throws, the block is dropped and the
			// exception is only logged.
			_multiMailboxProtocol.RegisterDataReceivedHandler((bytesReceived) =>
			{
				try
				{
					_dcrLogger.Info(() => $"Received {nameof(bytesReceived)}: {bytesReceived.ToHex(100)}, {nameof(_channel)}: {_channel}");
					_incomingEventQueue.Add(bytesReceived);
					_dcrLogger.Info(() => $"{nameof(bytesReceived)}: has been queued, {nameof(_channel)}: {_channel}");
				}
				catch (Exception ex)
				{
					_dcrLogger.Info(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(_channel)}: {_channel}");
				}
			});

			_acknowledgementMessageQueue = _acknowledgementMessageQueue ?? new BlockingCollection<GuaranteedDeliveryHeaderBufferResponse>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
			_incomingEventQueue = _incomingEventQueue ?? new BlockingCollection<IImmutableList<byte>>(MAX_ACKNOWLEDGE_QUEUE_SIZE);
			_incomingMessageWorkerCancellationTokenSource = new CancellationTokenSource();

			// BuildProcessorMap is evaluated inside this lambda. A missing processor therefore
			// faults the worker task rather than the constructor, and incoming messages would then
			// never be dispatched.
			_receiveIcomingMessagesWorkerTask = Task.Run(() =>
				MulitMailboxMonitorWorker(
					_guaranteedDeliveryValidator,
					_guaranteedDeliveryHeaderFactory,
					_receivedBlockMap,
					_receiveSemaphore,
					_entryAddedToReceivedBlockMap,
					_validMessageTypes,
					_validStatusCodes,
					BuildProcessorMap(),
					ProcessIncomingError,
					_timeoutHelperFactory,
					_channel,
					_dcrLogger,
					WAIT_FOR_MULTIMAILBOXES_TIMEOUT_MS,
					_incomingMessageWorkerCancellationTokenSource.Token
				)
			);

			// This task is not stored and runs with CancellationToken.None, so the loop inside has
			// no way to be cancelled.
			Task.Run(() =>
				EventProcessingWorker(
					_incomingEventQueue,
					_receivedBlockMap,
					_entryAddedToReceivedBlockMap,
					_guaranteedDeliveryHeaderFactory,
					_channel,
					_dcrLogger,
					CancellationToken.None
				)
			);
		}

		/// <summary>
		/// Maps each message type to its handler. All handlers share the (response, timeoutMS,
		/// token) signature, so the monitor worker can call them uniformly. The checks after
		/// building force the key set to equal the enum's members, so adding a message type without
		/// a handler throws ArgumentException here.
		/// </summary>
		private IImmutableDictionary<GuaranteedDeliveryMessageTypes, Func<GuaranteedDeliveryHeaderBufferResponse, int, CancellationToken, GuaranteedDeliveryErrorResponse>> BuildProcessorMap()
		{

			var processorMap = ImmutableDictionary<GuaranteedDeliveryMessageTypes, Func<GuaranteedDeliveryHeaderBufferResponse, int, CancellationToken, GuaranteedDeliveryErrorResponse>>
				.Empty
				.CreateTransientCollection();

			processorMap = processorMap.Associate(GuaranteedDeliveryMessageTypes.Unknown, ProcessIncomingUnknown);
			processorMap = processorMap.Associate(GuaranteedDeliveryMessageTypes.Send, ProcessIncomingSend);
			processorMap = processorMap.Associate(GuaranteedDeliveryMessageTypes.Ping, ProcessIncomingPing);
			processorMap = processorMap.Associate(GuaranteedDeliveryMessageTypes.Acknowldege, ProcessIncomingAcknowledge);
			processorMap = processorMap.Associate(GuaranteedDeliveryMessageTypes.Reset, ProcessIncomingReset);

			var persistentMap = processorMap.CreatePersistentCollection();

			var enumValues = Enum.GetValues(typeof(GuaranteedDeliveryMessageTypes));

			if (enumValues.Length != persistentMap.Count)
			{
				throw new ArgumentException($"Count mismatch between {nameof(GuaranteedDeliveryMessageTypes)} ({enumValues.Length} entries) and {nameof(processorMap)} ({persistentMap.Count} entries)");
			}

			foreach (GuaranteedDeliveryMessageTypes enumValue in enumValues)
			{
				if (!persistentMap.ContainsKey(enumValue))
				{
					throw new ArgumentException($"Could not find enum value {nameof(enumValue)} in {nameof(processorMap)}");
				}
			}

			return persistentMap;
		}

		/// <summary>
		/// Answers a message whose type has no handler with an InvalidMessageType NAK. The NAK's
		/// detail is the whole response serialised to JSON, and SendAcknowledgement places it as
		/// UTF-8 in the acknowledgement payload, so the sender receives the offending header.
		/// </summary>
		private GuaranteedDeliveryErrorResponse ProcessIncomingUnknown(GuaranteedDeliveryHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_channel)}: {_channel}");

			try
			{
				var statusCode = GuaranteedDeliveryStatusCodes.InvalidMessageType;
				var errorDetail = JsonConvert.SerializeObject(response);

				_dcrLogger.Info(() => $"Sending NAK, {nameof(_channel)}: {_channel}");

				var sendNakResponse =
					SendAcknowledgement(
						statusCode,
						errorDetail,
						_multiMailboxProtocol,
						_guaranteedDeliveryHeaderFactory,
						_timeoutHelperFactory,
						_sendSemaphore,
						_channel,
						_dcrLogger,
						timeoutMS,
						cancellationToken
				);

				_dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, MultiMailboxChannel: {_multiMailboxProtocol.Channel}");

				if (!sendNakResponse.Ok)
				{
					_dcrLogger.Error(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, {nameof(_channel)}: {_channel}");
				}

				return sendNakResponse;
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Replies to a data message. The ACK goes out before the payload is handed to the
		/// registered data handler, and the handler is skipped if that ACK could not be sent. The
		/// handler runs synchronously on the monitor worker, so no further incoming message is
		/// processed until it returns.
		/// </summary>
		private GuaranteedDeliveryErrorResponse ProcessIncomingSend(GuaranteedDeliveryHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_channel)}: {_channel}");

			try
			{
				var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

				if (response.Ok)
				{
					_dcrLogger.Info(() => $"Sending ACK, {nameof(_channel)}: {_channel}");


					var sendAckResponse =
						SendAcknowledgement(
							GuaranteedDeliveryStatusCodes.Ok,
							"",
							_multiMailboxProtocol,
							_guaranteedDeliveryHeaderFactory,
							_timeoutHelperFactory,
							_sendSemaphore,
							_channel,
							_dcrLogger,
							timeoutMS,
							cancellationToken
					);

					_dcrLogger.Info(() => $"{nameof(sendAckResponse)}: {sendAckResponse}, {nameof(_channel)}: {_channel}");

					_dcrLogger.Info(() => $"{nameof(_dataReceivedHandler)}: {(_dataReceivedHandler == null ? "is null" : "is NOT null")}, {nameof(_channel)}: {_channel}");

					if (sendAckResponse.Ok)
					{
						// _dataReceivedHandler is read without a lock. RegisterDataReceivedHandler
						// may replace it from another thread, and the null-conditional call uses
						// whichever value is read at this point.
						_dataReceivedHandler?.Invoke((response.Data.Buffer));
					}

					return sendAckResponse;
				}
				else
				{
					_dcrLogger.Info(() => $"Sending NAK, {nameof(_channel)}: {_channel}");
					// A response that failed validation is NAKed with its own error code and
					// detail, which become the acknowledgement's status code and UTF-8 payload.
					var sendNakResponse =
						SendAcknowledgement(
							response.Error.Code,
							response.Error.Detail,
							_multiMailboxProtocol,
							_guaranteedDeliveryHeaderFactory,
							_timeoutHelperFactory,
							_sendSemaphore,
							_channel,
							_dcrLogger,
							timeoutMS,
							cancellationToken
					);

					_dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, MultiMailboxChannel: {_multiMailboxProtocol.Channel}");

					return sendNakResponse;
				}
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Replies to a ping. The registered ping handler is consulted first, and an ACK is sent
		/// only when both the incoming response and the handler report Ok. Otherwise the NAK
		/// carries the first failing code and detail, checking the incoming response before the
		/// handler.
		/// </summary>
		private GuaranteedDeliveryErrorResponse ProcessIncomingPing(GuaranteedDeliveryHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(_channel)}: {_channel}");
			try
			{
				var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

				// The handler is passed as a getter, so CallPingHandler reads whatever is
				// registered at the moment of the ping.
				var pingHandlerErrorResponse = CallPingHandler(response, () => _pingHandler, timeoutMS, cancellationToken);

				if (response.Ok && pingHandlerErrorResponse.Ok)
				{
					_dcrLogger.Info(() => $"Sending ACK, {nameof(_channel)}: {_channel}");

					var sendAckResponse =
						SendAcknowledgement(
							GuaranteedDeliveryStatusCodes.Ok,
							"",
							_multiMailboxProtocol,
							_guaranteedDeliveryHeaderFactory,
							_timeoutHelperFactory,
							_sendSemaphore,
							_channel,
							_dcrLogger,
							timeoutMS,
							cancellationToken
					);

					_dcrLogger.Info(() => $"{nameof(sendAckResponse)}: {sendAckResponse}, {nameof(_channel)}: {_channel}");

					return sendAckResponse;
				}
				else
				{
					// Example: if the response is Ok but the handler returned Timeout, the NAK
					// carries Timeout and the handler's timeout text.
					var statusCode = !response.Ok ? response.Error.Code : pingHandlerErrorResponse.Error.Code;
					var errorDetail = !response.Ok ? response.Error.Detail : pingHandlerErrorResponse.Error.Detail;

					_dcrLogger.Info(() => $"Sending NAK, {nameof(_channel)}: {_channel}");

					var sendNakResponse =
						SendAcknowledgement(
							statusCode,
							errorDetail,
							_multiMailboxProtocol,
							_guaranteedDeliveryHeaderFactory,
							_timeoutHelperFactory,
							_sendSemaphore,
							_channel,
							_dcrLogger,
							timeoutMS,
							cancellationToken
					);

					_dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, MultiMailboxChannel: {_multiMailboxProtocol.Channel}");

					return sendNakResponse;
				}
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Handles messages that failed reception or validation. A failed message whose header says
		/// Acknowledge is not answered. It is forwarded to the acknowledgement queue instead, so a
		/// waiting SendAndWait receives the error rather than waiting out its timeout. Every other
		/// failure is NAKed.
		/// </summary>
		private GuaranteedDeliveryErrorResponse ProcessIncomingError(
				GuaranteedDeliveryHeaderBufferResponse response,
				int timeoutMS,
				CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_channel)}: {_channel}");

			try
			{
				var messageType = response.Data?.Header?.MessageType;
				// MessageType is a nullable byte. When there is no data or header, the switch
				// value becomes -1, which matches no case and falls through to the NAK.
				switch(messageType ?? -1)
				{
					case (byte)GuaranteedDeliveryMessageTypes.Acknowldege:
					{
						_acknowledgementMessageQueue.Add(response);
						return GuaranteedDeliveryErrorResponse.SUCCESS;
					}
				}

				// Without an error object the NAK defaults to InvalidStatusCode with empty detail,
				// and an empty detail means the acknowledgement carries no payload.
				var statusCode = response.Error?.Code ?? GuaranteedDeliveryStatusCodes.InvalidStatusCode;
				var errorDetail = response.Error?.Detail ?? "";

				_dcrLogger.Info(() => $"Sending NAK, {nameof(_channel)}: {_channel}");

				var sendNakResponse =
					SendAcknowledgement(
						statusCode,
						errorDetail,
						_multiMailboxProtocol,
						_guaranteedDeliveryHeaderFactory,
						_timeoutHelperFactory,
						_sendSemaphore,
						_channel,
						_dcrLogger,
						timeoutMS,
						cancellationToken
				);

				_dcrLogger.Info(() => $"{nameof(sendNakResponse)}: {sendNakResponse}, {nameof(_channel)}: {_channel}");

				return sendNakResponse;
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Accepts a reset and returns success without touching the block map or the queues, and
		/// sends no acknowledgement back.
		/// </summary>
		private GuaranteedDeliveryErrorResponse ProcessIncomingReset(GuaranteedDeliveryHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_channel)}: {_channel}");

			var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

			try
			{
				return GuaranteedDeliveryErrorResponse.SUCCESS;
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Passes a well-formed acknowledgement to the queue read by SendAndWait. If that queue
		/// already holds 1024 items, Add blocks the monitor worker until one is taken.
		/// </summary>
		private GuaranteedDeliveryErrorResponse ProcessIncomingAcknowledge(GuaranteedDeliveryHeaderBufferResponse response, int timeoutMS, CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(response)}: {response}, {nameof(_channel)}: {_channel}");

			try
			{
				_acknowledgementMessageQueue.Add(response);

				return GuaranteedDeliveryErrorResponse.SUCCESS;
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Runs the ping handler on the thread pool and waits at most timeoutMS for it. A failed
		/// incoming response, or no registered handler, counts as success here, which leaves the
		/// caller to report the response's own error. On timeout the handler task keeps running. A
		/// cancelled token makes Wait throw, and that exception is returned as an Exception
		/// response, as is any exception thrown by the handler itself.
		/// </summary>
		private GuaranteedDeliveryErrorResponse CallPingHandler(
				GuaranteedDeliveryHeaderBufferResponse response,
				Func<Func<GuaranteedDeliveryErrorResponse>> getPingHandler,
				int timeoutMS,
				CancellationToken cancellationToken)
		{
			try
			{
				var pingHandler = getPingHandler();

				if (!response.Ok || pingHandler == null)
				{
					return GuaranteedDeliveryErrorResponse.SUCCESS;
				}

				var pingHandlerTask = Task.Run(() => pingHandler());

				if (!pingHandlerTask.Wait(timeoutMS, cancellationToken))
				{
					return new GuaranteedDeliveryErrorResponse(
						GuaranteedDeliveryStatusCodes.Timeout,
						$"{nameof(pingHandler)} did not respond in {timeoutMS} milliseconds."
					);
				}

				return pingHandlerTask.Result;
			}
			catch (Exception ex)
			{
				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);
			}
		}

		/// <summary>
		/// Replaces any earlier handler. With null, received data is no longer delivered, but ACKs
		/// are still sent.
		/// </summary>
		public void RegisterDataReceivedHandler(Action<IImmutableList<byte>> handler)
		{
			_dataReceivedHandler = handler;
		}

		/// <summary>
		/// Replaces any earlier handler. With null, every well-formed ping is acknowledged as Ok.
		/// </summary>
		public void RegisterPingHandler(Func<GuaranteedDeliveryErrorResponse> handler)
		{
			_pingHandler = handler;
		}

		/// <summary>
		/// Moves raw blocks from the incoming queue into the block map, keyed by the block index
		/// read from each block's header. A block whose header fails to deserialise, or whose index
		/// is negative, is logged and dropped. The whole raw block, header included, is stored;
		/// GetGuaranteedDeliveryMessage strips the header during assembly.
		/// </summary>
		public static void EventProcessingWorker(
			BlockingCollection<IImmutableList<byte>> incomingEventQueue,
			ConcurrentDictionary<int, IImmutableList<byte>> receivedBlockMap,
			AutoResetEvent entryAddedToReceivedBlockMap,
			IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
			Channel channel,
			IDcrLogger dcrLogger,
			CancellationToken cancellationToken)
		{
			IImmutableList<byte> bytesReceived;

			dcrLogger.Info(() => $"Entering, {nameof(channel)}: {channel}");

			try
			{
				while (true)
				{
					try
					{
						dcrLogger.Info(() => $"Waiting for {nameof(bytesReceived)}, {nameof(channel)}: {channel}");

						bytesReceived = incomingEventQueue.Take(cancellationToken);

						dcrLogger.Info(() => $"Received {nameof(bytesReceived)}, {nameof(channel)}: {channel}");

						var response = guaranteedDeliveryHeaderFactory.Deserialize(bytesReceived);

						dcrLogger.Info(() => $"{nameof(response)}: {response}, {nameof(channel)}: {channel}");

						if (!response.Ok)
						{
							dcrLogger.Error(() => $"{nameof(response)}: {response}, {nameof(channel)}: {channel}");
							continue;
						}

						var blockIndex = response.Data.BlockIndex;

						dcrLogger.Info(() => $"{nameof(blockIndex)}: {blockIndex}, {nameof(channel)}: {channel}");

						if (blockIndex < 0)
						{
							dcrLogger.Error(() => $"{nameof(blockIndex)} must be >= 0, but was {blockIndex}, {nameof(channel)}: {channel}");
							continue;
						}

						// If a block with the same index is already stored, the update function
						// keeps the stored bytes and discards the new ones. A repeated index
						// therefore cannot overwrite a partly assembled message, and a newer block
						// with an occupied index is lost until the receive side clears the map.
						receivedBlockMap.AddOrUpdate(blockIndex, bytesReceived, (key, value) => value);
						// Set after every store. An AutoResetEvent stays signalled until one
						// waiter consumes it, so several stores can collapse into a single
						// wake-up. For that reason the waiting loops re-check the map instead of
						// counting signals.
						entryAddedToReceivedBlockMap.Set();

						dcrLogger.Info(() => $"Added a block of {bytesReceived?.Count ?? -1} bytes with {nameof(blockIndex)} of {blockIndex} to the {nameof(receivedBlockMap)}, {nameof(channel)}: {channel}");
					}
					catch (Exception ex)
					{
						dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(channel)}: {channel}");
					}
				}
			}
			catch (Exception ex)
			{
				dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(channel)}: {channel}");
			}
			finally
			{
				dcrLogger.Info(() => $"Exiting, {nameof(channel)}: {channel}");
			}
		}

		/// <summary>
		/// The timeout budget starts before the wait for the interface semaphore. Time spent queued
		/// behind another SendAsync or PingAsync therefore reduces what is left for sending and for
		/// the ACK. The semaphore is released in the task's finally, after SendAndWait has
		/// returned.
		/// </summary>
		public async ValueTask<GuaranteedDeliveryErrorResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {buffer.ToHex(100)}, {nameof(_channel)}: {_channel}");

			var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMS);

			_dcrLogger.Info(() => $"Attempting to acquire {nameof(_interfaceSemaphore)}, {nameof(_channel)}: {_channel}");

			if (_interfaceSemaphore.WaitOne(timeoutHelper.GetRemainingTime()))
			{
				_dcrLogger.Info(() => $"Acquired {nameof(_interfaceSemaphore)}, {nameof(_channel)}: {_channel}");

				// SendAndWait blocks, so it runs on a pool thread. Exceptions inside it are turned
				// into an Exception response rather than propagated to the awaiting caller.
				return await Task.Run<GuaranteedDeliveryErrorResponse>(() =>
				{
					try
					{
						return
							SendAndWait(
								buffer,
								GuaranteedDeliveryMessageTypes.Send,
								_multiMailboxProtocol,
								_guaranteedDeliveryHeaderFactory,
								_timeoutHelperFactory,
								_sendSemaphore,
								_acknowledgementMessageQueue,
								_channel,
								_dcrLogger,
								timeoutHelper.GetRemainingTime(),
								cancellationToken
							);
					}
					catch (Exception ex)
					{
						_dcrLogger.Error(() => $"{nameof(ex)}, {ExceptionFormatHelper.Format(ex)}, {nameof(_channel)}: {_channel}");

						return new GuaranteedDeliveryErrorResponse(
							GuaranteedDeliveryStatusCodes.Exception,
							ExceptionFormatHelper.Format(ex)
						);
					}
					finally
					{
						_interfaceSemaphore.Release();

						_dcrLogger.Info(() => $"Released {nameof(_interfaceSemaphore)}, {nameof(_channel)}: {_channel}");

						_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
					}
				});
			}
			else
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Timeout,
					$"Could not obtain the {nameof(_interfaceSemaphore)} lock in {timeoutMS} ms."
				);

				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(_channel)}: {_channel}");

				return errorResponse;
			}
		}

		/// <summary>
		/// Behaves like SendAsync apart from the extra logging. A response goes out as an ordinary
		/// Send message and waits for its ACK like any other.
		/// </summary>
		public async ValueTask<GuaranteedDeliveryErrorResponse> RespondAsync(
			IImmutableList<byte> buffer,
			int timeoutMS,
			CancellationToken cancellationToken)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(buffer)}: {buffer.ToHex(100)}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(_channel)}: {_channel}");

			try
			{
				return await SendAsync(buffer, timeoutMS, cancellationToken)
							.ConfigureAwait(false);
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
			}
		}

		/// <summary>
		/// Sends one message and waits for the peer's acknowledgement. The result is Ok only when
		/// an acknowledgement arrives in time, is itself valid and carries status Ok. Otherwise the
		/// method returns the acknowledgement's error, its status code with the UTF-8 payload as
		/// detail, or a Timeout.
		/// </summary>
		public static GuaranteedDeliveryErrorResponse SendAndWait(

			IImmutableList<byte> buffer,
			GuaranteedDeliveryMessageTypes messageType,
			IMultiMailboxProtocol multiMailboxProtocol,
			IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
			ITimeoutHelperFactory timeoutHelperFactory,
			Semaphore sendSemaphore,
			BlockingCollection<GuaranteedDeliveryHeaderBufferResponse> acknowledgementMessageQueue,
			Channel channel,
			IDcrLogger dcrLogger,
			int timeoutMS,
			CancellationToken cancellationToken)
		{
			dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}. {nameof(buffer)}: {buffer.ToHex(100)}, {nameof(channel)}: {channel}");

			var timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);

			try
			{
				// Acknowledgements left over from an earlier exchange are drained first, so that
				// the Take below is meant for the reply to this message.
				while (acknowledgementMessageQueue.Count > 0)
				{
					acknowledgementMessageQueue.Take();
				}

				var sendOnlyResponse = SendOnly(buffer,
					messageType,
					GuaranteedDeliveryStatusCodes.Ok,
					multiMailboxProtocol,
					guaranteedDeliveryHeaderFactory,
					timeoutHelperFactory,
					sendSemaphore,
					channel,
					dcrLogger,
					timeoutHelper.GetRemainingTime(),
					cancellationToken
				);

				dcrLogger.Info(() => $"{nameof(sendOnlyResponse)}: {sendOnlyResponse}, {nameof(channel)}: {channel}");

				if (!sendOnlyResponse.Ok)
				{
					dcrLogger.Error(() => $"{nameof(sendOnlyResponse)}: {sendOnlyResponse}, {nameof(channel)}: {channel}");

					return sendOnlyResponse;
				}

				var responseRemainingTime = timeoutHelper.GetRemainingTime();

				dcrLogger.Info(() => $"{nameof(responseRemainingTime)}: {responseRemainingTime}, {nameof(channel)}: {channel}");

				dcrLogger.Info(() => $"Waiting for ACK/NAK, {nameof(channel)}: {channel}");

				// TimedTake returns null when nothing arrives within the remaining time, and that
				// null is turned into a Timeout response below.
				var acknowledgeResponse = BlockingCollectionHelper.TimedTake(
					acknowledgementMessageQueue,
					responseRemainingTime,
					cancellationToken
				);

				dcrLogger.Info(() => $"{nameof(acknowledgeResponse)}: {acknowledgeResponse}, {nameof(channel)}: {channel}");

				if (acknowledgeResponse == null)
				{
					var errorResponse = new GuaranteedDeliveryErrorResponse(
						GuaranteedDeliveryStatusCodes.Timeout,
						$"Timeout waiting for acknowledge message. {nameof(responseRemainingTime)}: {responseRemainingTime}ms"
					);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

					return errorResponse;
				}

				if (!acknowledgeResponse.Ok)
				{
					var errorResponse = new GuaranteedDeliveryErrorResponse(
						acknowledgeResponse.Error.Code,
						acknowledgeResponse.Error.Detail
					);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

					return errorResponse;
				}

				// A structurally valid acknowledgement can still be a NAK. Its header status code
				// carries the peer's error, and its payload, if any, holds the detail text written
				// by SendAcknowledgement.
				if (acknowledgeResponse.Data.Header.StatusCode != (byte)GuaranteedDeliveryStatusCodes.Ok)
				{
					var statusCode = (GuaranteedDeliveryStatusCodes)acknowledgeResponse.Data.Header.StatusCode;
					var dataBuffer = acknowledgeResponse.Data.Buffer;
					var errorDetail = dataBuffer?.Count > 0 ? System.Text.Encoding.UTF8.GetString(dataBuffer.ToArray()) : "";

					var errorResponse = new GuaranteedDeliveryErrorResponse(statusCode, errorDetail);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

					return errorResponse;
				}

				return GuaranteedDeliveryErrorResponse.SUCCESS;
			}
			catch (Exception ex)
			{
				dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(channel)}: {channel}");

				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);
			}
			finally
			{
				dcrLogger.Info(() => $"Exiting, {nameof(channel)}: {channel}");
			}
		}

		/// <summary>
		/// Builds an ACK or NAK and sends it through SendOnly without waiting for any reply. Only a
		/// non-Ok status with non-blank detail gets a payload, with the detail encoded as UTF-8. An
		/// Ok ACK, or a NAK with empty or whitespace detail, goes out with an empty payload.
		/// </summary>
		public static GuaranteedDeliveryErrorResponse SendAcknowledgement(
			GuaranteedDeliveryStatusCodes statusCode,
			string errorDetail,
			IMultiMailboxProtocol multiMailboxProtocol,
			IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
			ITimeoutHelperFactory timeoutHelperFactory,
			Semaphore sendSemaphore,
			Channel channel,
			IDcrLogger dcrLogger,
			int timeoutMS,
			CancellationToken cancellationToken)
		{
			dcrLogger.Info(() => $"Entering, {nameof(statusCode)}: {statusCode}, {nameof(errorDetail)}: '{errorDetail}', {nameof(timeoutMS)}: {timeoutMS}, {nameof(channel)}: {channel}");

			var timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);

			try
			{

				var bufferBytes = (statusCode != GuaranteedDeliveryStatusCodes.Ok) && (errorDetail != null) && !string.IsNullOrWhiteSpace(errorDetail)
					? ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(errorDetail))
					: ImmutableList<byte>.Empty;

				// HACK: THERE IS AN ANIMOSITY BETWEEN THE TWO MULTIMAILBOX CHANNELS SOMEWHERE AND THIS IS THE QUICKEST FIX AROUND IT
				Thread.Sleep(100);

				return
					SendOnly(
						bufferBytes,
						GuaranteedDeliveryMessageTypes.Acknowldege,
						statusCode,
						multiMailboxProtocol,
						guaranteedDeliveryHeaderFactory,
						timeoutHelperFactory,
						sendSemaphore,
						channel,
						dcrLogger,
						timeoutHelper.GetRemainingTime(),
						cancellationToken
					);
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

				return errorResponse;
			}
			finally
			{
				dcrLogger.Info(() => $"Exiting, {nameof(channel)}: {channel}");
			}
		}

		/// <summary>
		/// Splits the buffer into blocks that each fit the transport's MaxBufferSize with a header
		/// in front, and sends them in order while holding the send semaphore. Blocks of concurrent
		/// acknowledgements and messages sent through this method therefore never interleave. The
		/// method stops at the first failing header creation, serialisation or transport send and
		/// returns that error; blocks already sent are not recalled.
		/// </summary>
		public static GuaranteedDeliveryErrorResponse SendOnly(

			IImmutableList<byte> buffer,
			GuaranteedDeliveryMessageTypes messageType,
			GuaranteedDeliveryStatusCodes statusCode,
			IMultiMailboxProtocol multiMailboxProtocol,
			IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
			ITimeoutHelperFactory timeoutHelperFactory,
			Semaphore sendSemaphore,
			Channel channel,
			IDcrLogger dcrLogger,
			int timeoutMS,
			CancellationToken cancellationToken)
		{
			dcrLogger.Info(() => $"Entering {nameof(messageType)}: {messageType}, {nameof(statusCode)}: {statusCode}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {buffer.ToHex(100)}, {nameof(channel)}: {channel}");

			var timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);

			try
			{
				dcrLogger.Info(() => $"Attempting to acquire {nameof(sendSemaphore)}, {nameof(channel)}: {channel}");

				// Waits the full timeoutMS for the lock, while the per-block sends below get only
				// the time left on timeoutHelper, so a long lock wait shortens the sending budget.
				if (sendSemaphore.WaitOne(timeoutMS))
				{
					try
					{
						dcrLogger.Info(() => $"Acquired {nameof(sendSemaphore)}, {nameof(channel)}: {channel}");

						// The factory decides how many blocks the payload needs, given the header
						// size and the transport limit; the loop below sends exactly that many.
						var blockCountResponse = guaranteedDeliveryHeaderFactory.CalculateBlockCount(
							buffer,
							GuaranteedDeliveryHeader.SIZE_IN_BYTES,
							multiMailboxProtocol.MaxBufferSize
						);

						dcrLogger.Info(() => $"{nameof(blockCountResponse)}: {blockCountResponse}, {nameof(channel)}: {channel}");

						if (!blockCountResponse.Ok)
						{
							var errorResponse = new GuaranteedDeliveryErrorResponse(blockCountResponse.Error.Code, blockCountResponse.Error.Detail);

							dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

							return errorResponse;
						}

						var blockCount = blockCountResponse.Data;

						dcrLogger.Info(() => $"{nameof(blockCount)}: {blockCount}, {nameof(channel)}: {channel}");

						var bufferStartIndex = 0;
						var remainingBufferCount = buffer.Count;

						for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
						{
							// Each header is built from the whole buffer plus the block count and
							// this block's index. The receiver files the block by its index and
							// reads the count from block 0 to know when the message is complete.
							var headerResponse = guaranteedDeliveryHeaderFactory.Create(messageType, buffer, blockCount, blockIndex, statusCode);

							dcrLogger.Info(() => $"{nameof(headerResponse)}: {headerResponse}, {nameof(channel)}: {channel}");

							if (!headerResponse.Ok)
							{
								var errorResponse = new GuaranteedDeliveryErrorResponse(headerResponse.Error.Code, headerResponse.Error.Detail);

								dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

								return errorResponse;
							}

							var header = headerResponse.Data;

							var serializeResponse = guaranteedDeliveryHeaderFactory.Serialize(header);

							if (!serializeResponse.Ok)
							{
								var errorResponse = new GuaranteedDeliveryErrorResponse(serializeResponse.Error.Code, serializeResponse.Error.Detail);

								dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

								return errorResponse;
							}

							var serializedHeader = serializeResponse.Data;

							dcrLogger.Info(() => $"{nameof(serializedHeader)}: {serializedHeader.ToHex(100)}, {nameof(channel)}: {channel}");

							// Joins the header to all payload bytes not yet sent; the slice below
							// then cuts this to one block, so only the front of the remaining
							// payload goes into this block.
							var headerAndPayload =
								ImmutableList<byte>.Empty
								.CreateTransientCollection()
								.Add(serializedHeader)
								.Add(buffer.Slice(
									bufferStartIndex,
									(buffer.Count - bufferStartIndex)
								))
								.CreatePersistentCollection();

							// Block size is the header plus the remaining payload, capped at
							// MaxBufferSize. Example with, say, an 8-byte header, MaxBufferSize 64
							// and a 100-byte buffer: block 0 is 64 bytes carrying payload 0..55,
							// leaving start at 56 and 44 bytes remaining. Block 1 is then 52 bytes
							// carrying payload 56..99, after which nothing remains.
							var thisBufferCount = ((remainingBufferCount + GuaranteedDeliveryHeader.SIZE_IN_BYTES) > multiMailboxProtocol.MaxBufferSize)
								? multiMailboxProtocol.MaxBufferSize
								: (remainingBufferCount + GuaranteedDeliveryHeader.SIZE_IN_BYTES);

							var headerAndPayloadSegment = headerAndPayload.Slice(0, thisBufferCount);

							var remainingTimeMS = timeoutHelper.GetRemainingTime();

							dcrLogger.Info(() => $"{nameof(remainingTimeMS)}: {remainingTimeMS}, {nameof(channel)}: {channel}");

							// The transport's async send is waited on synchronously with .Result.
							// Within this class, SendOnly is reached only from pool or worker
							// threads.
							var sendResponse = multiMailboxProtocol
								.SendAsync(
									headerAndPayloadSegment,
									remainingTimeMS,
									cancellationToken
								)
								.Result;

							dcrLogger.Info(() => $"{nameof(sendResponse)}: {sendResponse}, {nameof(channel)}: {channel}");

							if (!sendResponse.Ok)
							{
								var errorResponse = new GuaranteedDeliveryErrorResponse(
									GuaranteedDeliveryStatusCodes.Exception,
									$"{nameof(multiMailboxProtocol.SendAsync)}() returned error " +
										$"code: '{sendResponse.Error.Code}', detail: '{sendResponse.Error.Detail}'"
								);

								dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

								return errorResponse;
							}

							// Advances by the payload bytes just sent, which is the block size
							// minus the header.
							bufferStartIndex += thisBufferCount - GuaranteedDeliveryHeader.SIZE_IN_BYTES;
							remainingBufferCount -= thisBufferCount - GuaranteedDeliveryHeader.SIZE_IN_BYTES;
						}

						return GuaranteedDeliveryErrorResponse.SUCCESS;
					}
					finally
					{
						sendSemaphore.Release();

						dcrLogger.Info(() => $"Released {nameof(sendSemaphore)}, {nameof(channel)}: {channel}");
					}
				}
				else
				{
					var errorResponse = new GuaranteedDeliveryErrorResponse(
						GuaranteedDeliveryStatusCodes.Timeout,
						$"Could not obtain the {nameof(sendSemaphore)} lock in {timeoutMS} ms."
					);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

					return errorResponse;
				}
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

				return errorResponse;
			}
			finally
			{
				dcrLogger.Info(() => $"Exiting, {nameof(channel)}: {channel}");
			}
		}

		/// <summary>
		/// Waits for one complete incoming message and assembles it from the block map. It waits
		/// until block 0 exists, then deserialises and validates block 0's header. If BlockCount is
		/// above 1, it also waits until blocks 0 through BlockCount - 1 are all present. The
		/// payloads are then joined in index order with each block's header removed, the map is
		/// cleared, and the joined buffer is validated against the header. Any exception also
		/// clears the map, dropping any partly received message.
		/// </summary>
		public static GuaranteedDeliveryHeaderBufferResponse GetGuaranteedDeliveryMessage(
			IGuaranteedDeliveryValidator guaranteedDeliveryValidator,
			IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
			ConcurrentDictionary<int, IImmutableList<byte>> receivedBlockMap,
			Semaphore receiveSemaphore,
			AutoResetEvent entryAddedToReceivedBlockMap,
			IImmutableList<byte> validMessageTypes,
			IImmutableList<byte> validStatusCodes,
			ITimeoutHelperFactory timeoutHelperFactory,
			Channel channel,
			IDcrLogger dcrLogger,
			int timeoutMS,
			CancellationToken cancellationToken)
		{
			dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(channel)}: {channel}");

			try
			{
				GuaranteedDeliveryErrorResponse exclusiveExecuteResponse;

				// Counts wake-ups in which block 0 is still missing after a signal. After five
				// such wake-ups the map is emptied, so leftover blocks with other indexes do not
				// stay in it forever.
				var lockFailCount = 5;

				while (true)
				{
					if (IsResponseValidSafe(receivedBlockMap, 1, receiveSemaphore, channel, dcrLogger, timeoutMS))
					{
						break;
					}

					dcrLogger.Info(() => $"Waiting for {nameof(entryAddedToReceivedBlockMap)} or {nameof(cancellationToken)}, {nameof(channel)}: {channel}");

					// This first wait has no timeout. It returns only when a block is stored or
					// the token is cancelled, and cancellation produces a Timeout response.
					var index = WaitHandle.WaitAny(new WaitHandle[] { entryAddedToReceivedBlockMap, cancellationToken.WaitHandle });
					dcrLogger.Info(() => $"{nameof(index)}: {index}, received {(index == 0 ? nameof(entryAddedToReceivedBlockMap) : nameof(cancellationToken))}, {nameof(channel)}: {channel}");


					if (index != 0)
					{
						var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
							GuaranteedDeliveryStatusCodes.Timeout,
							""
						);

						dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

						return errorResponse;
					}

					dcrLogger.Info(() => $"Attempting to acquire {nameof(receiveSemaphore)}, {nameof(channel)}: {channel}");

					if (receiveSemaphore.WaitOne(RECEIVE_LOCK_TIMEOUT_MS))
					{
						try
						{
							dcrLogger.Info(() => $"Acquired {nameof(receiveSemaphore)}, {nameof(channel)}: {channel}");

							var isValid = IsResponseValidUnsafe(receivedBlockMap, 1);

							dcrLogger.Info(() => $"{nameof(isValid)}: {isValid}, {nameof(channel)}: {channel}");

							if (isValid)
							{
								break;
							}

							if (--lockFailCount < 1)
							{
								dcrLogger.Error(() => $"Too many invalid tries, clearing out the buffer, {nameof(channel)}: {channel}");

								receivedBlockMap.Clear();
								lockFailCount = 5;
							}
						}
						finally
						{
							receiveSemaphore.Release();

							dcrLogger.Info(() => $"Released {nameof(receiveSemaphore)}, {nameof(channel)}: {channel}");
						}
					}
					else
					{
						var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
							GuaranteedDeliveryStatusCodes.Timeout,
							$"Could not obtain {nameof(receiveSemaphore)} in {RECEIVE_LOCK_TIMEOUT_MS} ms."
						);

						dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

						return errorResponse;
					}
				}

				// Block 0's header describes the whole message, and its BlockCount says how many
				// blocks to wait for.
				var deserializeResponse = guaranteedDeliveryHeaderFactory.Deserialize(receivedBlockMap[0]);

				dcrLogger.Info(() => $"{nameof(deserializeResponse)}: {deserializeResponse}, {nameof(channel)}: {channel}");

				if (!deserializeResponse.Ok)
				{
					var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
						deserializeResponse.Error.Code,
						deserializeResponse.Error.Detail
					);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

					return errorResponse;
				}

				var header = deserializeResponse.Data;

				var headerValidationResponse = guaranteedDeliveryValidator.ValidateHeader(header, validMessageTypes, validStatusCodes);

				dcrLogger.Info(() => $"{nameof(headerValidationResponse)}: {headerValidationResponse}, {nameof(channel)}: {channel}");

				if (!headerValidationResponse.Ok)
				{
					var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
						header,
						headerValidationResponse.Error.Code,
						headerValidationResponse.Error.Detail
					);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

					return errorResponse;
				}

				if (header.BlockCount > 1)
				{
					while (true)
					{
						if (IsResponseValidSafe(receivedBlockMap, header.BlockCount, receiveSemaphore, channel, dcrLogger, timeoutMS))
						{
							break;
						}

						dcrLogger.Info(() => $"Waiting for {nameof(entryAddedToReceivedBlockMap)} to be set(), {nameof(channel)}: {channel}");

						// Each wait for a further block gets the full timeoutMS again, so there is
						// no overall limit for a message that arrives block by block. A gap longer
						// than timeoutMS clears the map and returns a Timeout response with the
						// header attached.
						if (!entryAddedToReceivedBlockMap.WaitOne(timeoutMS))
						{
							exclusiveExecuteResponse = ExclusiveExecute(
								receiveSemaphore,
								channel,
								dcrLogger,
								timeoutMS,
								() =>
								{
									receivedBlockMap.Clear();
								}
							);

							dcrLogger.Info(() => $"{nameof(exclusiveExecuteResponse)}: {exclusiveExecuteResponse}, {nameof(channel)}: {channel}");

							var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
								header,
								GuaranteedDeliveryStatusCodes.Timeout,
								$"Timed out waiting for additional multimailbox messages, {nameof(timeoutMS)}: {timeoutMS}"
							);

							dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

							return errorResponse;
						}

						if (IsResponseValidSafe(receivedBlockMap, header.BlockCount, receiveSemaphore, channel, dcrLogger, timeoutMS))
						{
							break;
						}
					}
				}

				var transientList = ImmutableList<byte>
					.Empty
					.CreateTransientCollection();

				dcrLogger.Info(() => $"{nameof(header)}.{nameof(header.BlockCount)}: {header.BlockCount}, {nameof(channel)}: {channel}");

				// Assembly and clearing run while holding the receive semaphore, the same lock the
				// completeness checks take. The result of this call is only logged.
				exclusiveExecuteResponse = ExclusiveExecute(
					receiveSemaphore,
						channel,
					dcrLogger,
					timeoutMS,
					() =>
					{
						for (var i = 0; i < header.BlockCount; i++)
						{
							// Example with, say, an 8-byte header: a stored 64-byte block
							// contributes bytes 8..63, which are its 56 payload bytes.
							var block = receivedBlockMap[i].Slice(GuaranteedDeliveryHeader.SIZE_IN_BYTES, receivedBlockMap[i].Count - GuaranteedDeliveryHeader.SIZE_IN_BYTES);
							transientList.Add(block);
						}

						receivedBlockMap.Clear();
					}
				);

				dcrLogger.Info(() => $"{nameof(exclusiveExecuteResponse)}: {exclusiveExecuteResponse}, {nameof(channel)}: {channel}");

				var buffer = transientList.CreatePersistentCollection();

				dcrLogger.Info(() => $"{nameof(buffer)}: {buffer.ToHex(100)}, {nameof(channel)}: {channel}");

				// The validator checks the joined payload against the header. On a mismatch the
				// map is cleared again, and the error response carries both the header and the
				// buffer.
				var bufferValidationResponse = guaranteedDeliveryValidator.ValidateBuffer(header, buffer);

				dcrLogger.Info(() => $"{nameof(bufferValidationResponse)}: {bufferValidationResponse}, {nameof(channel)}: {channel}");

				if (!bufferValidationResponse.Ok)
				{
					var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
						header,
						buffer,
						bufferValidationResponse.Error.Code,
						bufferValidationResponse.Error.Detail
					);

					dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

					receivedBlockMap.Clear();

					return errorResponse;
				}

				return new GuaranteedDeliveryHeaderBufferResponse(

					new GuaranteedDeliveryHeaderBufferModel(
						header,
						buffer
					)
				);
			}
			catch (Exception ex)
			{
				var errorResponse = new GuaranteedDeliveryHeaderBufferResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);

				dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}, {nameof(channel)}: {channel}");

				receivedBlockMap.Clear();

				return errorResponse;
			}
			finally
			{
				dcrLogger.Info(() => $"Exiting, {nameof(channel)}: {channel}");
			}
		}

		/// <summary>
		/// Runs IsResponseValidUnsafe while holding the receive semaphore. Unlike the
		/// ExclusiveExecute helpers, it throws TimeoutException when the lock is not obtained.
		/// GetGuaranteedDeliveryMessage turns that exception into an Exception response and a
		/// cleared map.
		/// </summary>
		public static bool IsResponseValidSafe(
			ConcurrentDictionary<int, IImmutableList<byte>> responseBufferMap,
			int expectedResponseCount,
			Semaphore receiveSemaphore,
			Channel channel,
			IDcrLogger dcrLogger,
			int timeoutMS)
		{
			dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(expectedResponseCount)}: {expectedResponseCount}, {nameof(responseBufferMap)}.{nameof(responseBufferMap.Count)}: {responseBufferMap.Count}, {nameof(channel)}: {channel}");

			try
			{
				dcrLogger.Info(() => $"Attempting to acquire {nameof(receiveSemaphore)}, {nameof(channel)}: {channel}");

				if (receiveSemaphore.WaitOne(timeoutMS))
				{
					try
					{
						dcrLogger.Info(() => $"Acquired {nameof(receiveSemaphore)}, {nameof(channel)}: {channel}");

						return IsResponseValidUnsafe(responseBufferMap, expectedResponseCount);

					}
					finally
					{
						receiveSemaphore.Release();

						dcrLogger.Info(() => $"Released {nameof(receiveSemaphore)}, {nameof(channel)}: {channel}");
					}
				}
				else
				{
					throw new TimeoutException(
							$"Could not acquire the {nameof(receiveSemaphore)} in {timeoutMS} milliseconds.");
				}
			}
			finally
			{
				dcrLogger.Info(() => $"Exiting, {nameof(channel)}: {channel}");
			}
		}

		/// <summary>
		/// Returns true when the map is non-empty and holds keys 0 through expectedResponseCount -
		/// 1; any extra keys are ignored. Example: keys {0, 1, 3} pass for a count of 2 but fail
		/// for 4, because key 2 is missing. The method takes no lock itself.
		/// </summary>
		public static bool IsResponseValidUnsafe(
			ConcurrentDictionary<int, IImmutableList<byte>> receivedBlockMap,
			int expectedResponseCount)
		{
			if (receivedBlockMap == null || receivedBlockMap.IsEmpty)
			{
				return false;
			}

			for (int i = 0; i < expectedResponseCount; i++)
			{
				if (!receivedBlockMap.ContainsKey(i))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs an endless loop that receives one assembled message per iteration. Valid messages
		/// go to the processor for their type, and types with no entry in the map go to the Unknown
		/// handler. Failed receptions go to processError. Exceptions are only logged, so the loop
		/// continues with the next message.
		/// </summary>
		public static void MulitMailboxMonitorWorker(
				IGuaranteedDeliveryValidator guaranteedDeliveryValidator,
				IGuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory,
				ConcurrentDictionary<int, IImmutableList<byte>> receivedBlockMap,
				Semaphore receiveSemaphore,
				AutoResetEvent entryAddedToReceivedBlockMap,
				IImmutableList<byte> validMessageTypes,
				IImmutableList<byte> validStatusCodes,
				IImmutableDictionary<GuaranteedDeliveryMessageTypes, Func<GuaranteedDeliveryHeaderBufferResponse, int, CancellationToken, GuaranteedDeliveryErrorResponse>> processorMap,
				Func<GuaranteedDeliveryHeaderBufferResponse, int, CancellationToken, GuaranteedDeliveryErrorResponse> processError,
				ITimeoutHelperFactory timeoutHelperFactory,
				Channel channel,
				IDcrLogger dcrLogger,
				int timeoutMS,
				CancellationToken cancellationToken)
		{
			while (true)
			{
				try
				{
					var response = GetGuaranteedDeliveryMessage(
							guaranteedDeliveryValidator,
							guaranteedDeliveryHeaderFactory,
							receivedBlockMap,
							receiveSemaphore,
							entryAddedToReceivedBlockMap,
							validMessageTypes,
							validStatusCodes,
							timeoutHelperFactory,
							channel,
							dcrLogger,
							timeoutMS,
							cancellationToken);

					dcrLogger.Info(() => $"{nameof(response)}: {response}, {nameof(channel)}: {channel}");

					if (response.Ok)
					{
						var messageType = (GuaranteedDeliveryMessageTypes)response.Data.Header.MessageType;

						// USE THE INVALID MESSAGE TYPE IF WE DO NOT KNOW HOW TO HANDLE THIS MESSAGE TYPE
						messageType = (processorMap.ContainsKey(messageType))
							? messageType
							: GuaranteedDeliveryMessageTypes.Unknown;

						var processorFunction = processorMap.Get(messageType);

						var incomingErrorResponse = processorFunction(response, timeoutMS, cancellationToken);
					}
					else
					{
						var errorResponse = processError(response, timeoutMS, cancellationToken);
					}
				}
				catch (Exception ex)
				{
					dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}, {nameof(channel)}: {channel}");
				}
			}

		}

		/// <summary>
		/// Runs the callback while holding the semaphore and returns the callback's result. A lock
		/// not obtained within timeoutMS gives a Timeout response, and an exception from the
		/// callback gives an Exception response; the semaphore is released in both cases once it
		/// has been acquired.
		/// </summary>
		public static GuaranteedDeliveryErrorResponse ExclusiveExecute(
			Semaphore semaphore,
			Channel channel,
			IDcrLogger dcrLogger,
			int timeoutMS,
			Func<GuaranteedDeliveryErrorResponse> callback)
		{
			try
			{
				dcrLogger.Info(() => $"Attempting to acquire {nameof(semaphore)} in {timeoutMS} ms, {nameof(channel)}: {channel}");

				if (semaphore.WaitOne(timeoutMS))
				{
					try
					{
						dcrLogger.Info(() => $"Acquired {nameof(semaphore)}, {nameof(channel)}: {channel}");

						return callback();

					}
					finally
					{
						semaphore.Release();

						dcrLogger.Info(() => $"Released {nameof(semaphore)}, {nameof(channel)}: {channel}");
					}
				}

				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Timeout,
					$"Could not acquire {nameof(semaphore)} in {timeoutMS} milliseconds."
				);
			}
			catch (Exception ex)
			{
				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);
			}
		}

		/// <summary>
		/// Same as the overload above but for callbacks with no result; a completed callback yields
		/// SUCCESS. The statement-bodied lambdas in GetGuaranteedDeliveryMessage bind to this
		/// overload.
		/// </summary>
		public static GuaranteedDeliveryErrorResponse ExclusiveExecute(
				Semaphore semaphore,
				Channel channel,
				IDcrLogger dcrLogger,
				int timeoutMS,
				Action callback)
		{
			try
			{
				dcrLogger.Info(() => $"Attempting to acquire {nameof(semaphore)} in {timeoutMS} ms, {nameof(channel)}: {channel}");

				if (semaphore.WaitOne(timeoutMS))
				{
					try
					{
						dcrLogger.Info(() => $"Acquired {nameof(semaphore)}, {nameof(channel)}: {channel}");

						callback();

						return GuaranteedDeliveryErrorResponse.SUCCESS;

					}
					finally
					{
						semaphore.Release();

						dcrLogger.Info(() => $"Released {nameof(semaphore)}, {nameof(channel)}: {channel}");
					}
				}

				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Timeout,
					$"Could not acquire {nameof(semaphore)} in {timeoutMS} milliseconds."
				);
			}
			catch (Exception ex)
			{
				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);
			}
		}
		/// <summary>
		/// Sends an empty Ping and waits for its acknowledgement. If a SendAsync or another ping
		/// already holds the interface semaphore, the ping is skipped and reported as success at
		/// once instead of waiting. Because no time is spent waiting for the lock, the full
		/// timeoutMS goes to SendAndWait.
		/// </summary>
		public async ValueTask<GuaranteedDeliveryErrorResponse> PingAsync(
				int timeoutMS,
				CancellationToken cancellationToken)
		{
			try
			{
				_dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(_channel)}: {_channel}");

				if (!_interfaceSemaphore.WaitOne(0))
				{
					_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");

					return GuaranteedDeliveryErrorResponse.SUCCESS;
				}

				return await Task.Run<GuaranteedDeliveryErrorResponse>(() =>
				{
					try
					{
						return
							SendAndWait(
								ImmutableList<byte>.Empty,
								GuaranteedDeliveryMessageTypes.Ping,
								_multiMailboxProtocol,
								_guaranteedDeliveryHeaderFactory,
								_timeoutHelperFactory,
								_sendSemaphore,
								_acknowledgementMessageQueue,
								_channel,
								_dcrLogger,
								timeoutMS,
								cancellationToken
							);
					}
					finally
					{
						_interfaceSemaphore.Release();

						_dcrLogger.Info(() => $"Exiting, {nameof(_channel)}: {_channel}");
					}
				});
			}
			catch (Exception ex)
			{
				return new GuaranteedDeliveryErrorResponse(
					GuaranteedDeliveryStatusCodes.Exception,
					ExceptionFormatHelper.Format(ex)
				);
			}
		}

		private readonly IMultiMailboxProtocol _multiMailboxProtocol;
		private readonly IGuaranteedDeliveryHeaderFactory _guaranteedDeliveryHeaderFactory;
		private readonly IGuaranteedDeliveryValidator _guaranteedDeliveryValidator;
		private readonly ITimeoutHelperFactory _timeoutHelperFactory;
		private readonly IDcrLogger _dcrLogger;
		private readonly Channel _channel;

		/// <summary>
		/// Set by RegisterDataReceivedHandler and read on the monitor worker thread without
		/// synchronisation.
		/// </summary>
		private Action<IImmutableList<byte>> _dataReceivedHandler;
		/// <summary>
		/// Set by RegisterPingHandler and read through the getter passed to CallPingHandler on each
		/// incoming ping.
		/// </summary>
		private Func<GuaranteedDeliveryErrorResponse> _pingHandler;

		/// <summary>
		/// Admits one SendAsync or PingAsync exchange at a time, so each acknowledgement taken from
		/// the queue belongs to the only message currently waiting for one.
		/// </summary>
		private readonly Semaphore _interfaceSemaphore;
		/// <summary>
		/// Held for the whole block sequence of one outgoing message or acknowledgement. It is
		/// shared by callers' sends and the monitor worker's ACK/NAK replies.
		/// </summary>
		private readonly Semaphore _sendSemaphore;
		/// <summary>
		/// Guards the completeness checks and assembly of _receivedBlockMap; the event worker
		/// writes to the map without taking it.
		/// </summary>
		private readonly Semaphore _receiveSemaphore;
		/// <summary>
		/// Raw received blocks, header included, keyed by block index until assembly or a failure
		/// clears the map.
		/// </summary>
		private readonly ConcurrentDictionary<int, IImmutableList<byte>> _receivedBlockMap;
		private readonly AutoResetEvent _entryAddedToReceivedBlockMap;
		/// <summary>
		/// Filled by the monitor worker with incoming acknowledgements, whether valid or failed,
		/// and drained and read by SendAndWait.
		/// </summary>
		private readonly BlockingCollection<GuaranteedDeliveryHeaderBufferResponse> _acknowledgementMessageQueue;
		/// <summary>
		/// Raw transport payloads waiting for EventProcessingWorker.
		/// </summary>
		private readonly BlockingCollection<IImmutableList<byte>> _incomingEventQueue;

		private readonly Task _receiveIcomingMessagesWorkerTask;

		private readonly CancellationTokenSource _incomingMessageWorkerCancellationTokenSource;

		/// <summary>
		/// Labels which transport channel this instance sits on, using the mapping set in the
		/// constructor.
		/// </summary>
		public enum Channel
		{
			Channel1,
			Channel2
		}
	}
}
