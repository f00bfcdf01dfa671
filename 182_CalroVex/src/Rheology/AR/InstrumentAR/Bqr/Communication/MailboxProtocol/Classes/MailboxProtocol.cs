/*
 * Moves byte payloads between callers and a bank of ten mailboxes, numbered 331 to 340 on the wire
 * and 0 to 9 for callers. SendAsync sends an ExternalDisplay request through the shared
 * RequestCenter manager, using a per-mailbox command name built in the constructor and carrying
 * the bytes under the "Payload" key. Incoming payloads arrive at IncomingRheoGuideMailboxHandler,
 * which is registered with the same manager at construction; it checks the id and size, then
 * raises MailboxReceived or ErrorReceived. Two separate one-slot semaphores serialize sends and
 * receives, so a send and a receive can overlap.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using RequestCenter;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Classes
{
	public sealed class MailboxProtocol : IMailboxProtocol
	{
		/// <summary>
		/// Largest payload accepted on receive; a longer one raises PayloadTooBig instead of
		/// MailboxReceived.
		/// </summary>
		public const int MAX_PAYLOAD_SIZE = 992;
		public event EventHandler<MailboxDataReceivedEventArgs> MailboxReceived;
		public event EventHandler<MailboxErrorReceivedEventArgs> ErrorReceived;

		public const int MIN_MAILBOX_ID = 331;
		public const int MAX_MAILBOX_ID = 340;
		/// <summary>
		/// Ten mailboxes: 340 - 331 + 1.
		/// </summary>
		public const int MAILBOX_COUNT = MAX_MAILBOX_ID - MIN_MAILBOX_ID + 1;
		private readonly Immutable2.IImmutableList<string> _mercuryCommandNames;
		private readonly string _payloadName;
		public const int RECEIVE_SEMAPHORE_TIMEOUT_MS = 10000;
		private readonly ITimeoutHelperFactory _timeoutHelperFactory;
		private readonly IDcrLogger _dcrLogger;
		/// <summary>
		/// Both semaphores have one slot, so at most one send and one receive are in progress at a
		/// time.
		/// </summary>
		private readonly Semaphore _sendSemaphore;
		private readonly Semaphore _receiveSemaphore;

		public MailboxProtocol(IIncomingRheoGuideMailboxHandlerFactory incomingRheoGuideMailboxHandlerFactory, ITimeoutHelperFactory timeoutHelperFactory, IDcrLogger dcrLogger)
		{
			incomingRheoGuideMailboxHandlerFactory.ThrowIfNull(nameof(incomingRheoGuideMailboxHandlerFactory));
			_timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
			_dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
            // Each instance registers its own handler; the factory is used only here and is not
            // kept.
            RequestCenter.RequestCenter.Manager.RegisterHandler(incomingRheoGuideMailboxHandlerFactory.CreateIncomingRheoGuideMailboxHandler(IncomingRheoGuideMailboxHandler));
            _sendSemaphore = new Semaphore(1, 1);
			_receiveSemaphore = new Semaphore(1, 1);
			_payloadName = "Payload";
			// Entry i names mailbox 331 + i, so index 0 gives ArSetRheoGuideMailbox331Command and
			// index 9 gives ArSetRheoGuideMailbox340Command.
			_mercuryCommandNames = BuildMercuryCommandNames(MAILBOX_COUNT, MIN_MAILBOX_ID, "ArSetRheoGuideMailbox{0}Command");
		}

		public int MailboxSize => MAX_PAYLOAD_SIZE;

		public int MailboxCount => MAILBOX_COUNT;

		/// <summary>
		/// Runs synchronously on the caller's thread, blocking up to timeoutMS for the semaphore
		/// and then for the request itself, and returns an already completed ValueTask; failures
		/// come back as responses, not exceptions.
		/// </summary>
		public ValueTask<MailboxSendResponse> SendAsync(int mailboxIndex, IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
		{
            _dcrLogger.Info(() => $"Entering, {nameof(mailboxIndex)}: {mailboxIndex}, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {FormatHelper.ToHex(buffer, 100)}");

			try
			{

				if (_sendSemaphore.WaitOne(timeoutMS))
				{
					try
					{

                        _dcrLogger.Info(() => $"Acquired {nameof(_sendSemaphore)}");
                        _dcrLogger.Info(() => $"Acquired {nameof(_sendSemaphore)}");

                        // The delay happens while the semaphore is held, so consecutive sends are
                        // spaced at least 200 ms apart.
                        Thread.Sleep(200);

                        // mailboxIndex is a zero-based index into the command list; the request's
                        // result is only logged, and reaching the end of the method yields the
                        // shared SUCCESS response.
                        var result = RequestCenter.RequestCenter.Manager.HandleRequest(new RequestCenter.Request() { Facility = "ExternalDisplay", Command = _mercuryCommandNames[mailboxIndex], InfoEx = new System.Collections.Generic.Dictionary<string, object>() { { _payloadName, buffer } } });
                        _dcrLogger.Info(() => $"{nameof(result)}: {result}");

                    }
                    finally
                    {
                        _sendSemaphore.Release();
                        _dcrLogger.Info(() => $"Released {nameof(_sendSemaphore)}");
                    }
                }
                else
                {
                    // Reached when another send holds the semaphore for longer than timeoutMS.
                    var errorResponse = new MailboxSendResponse(MailboxSendErrorCodes.Timeout, $"Could not acquire the {nameof(_sendSemaphore)} in {timeoutMS} milliseconds.");
                    _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                    return new ValueTask<MailboxSendResponse>(Task.FromResult(errorResponse));
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while sending becomes an Exception-coded response; if it
                // came from inside the inner try, that try's finally has already released the
                // semaphore.
                var errorResponse = new MailboxSendResponse(MailboxSendErrorCodes.Exception, ExceptionFormatHelper.Format(ex));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return new ValueTask<MailboxSendResponse>(Task.FromResult(errorResponse));
            }
            finally
			{
				_dcrLogger.Info(() => $"Exiting");
			}

			return new ValueTask<MailboxSendResponse>(Task.FromResult(MailboxSendResponse.SUCCESS));
		}

		/// <summary>
		/// Receives raw mailbox ids, not zero-based indices; every outcome is reported through one
		/// of the two events rather than a return value.
		/// </summary>
		private void IncomingRheoGuideMailboxHandler(int mailboxId, IImmutableList<byte> payload)
		{
			_dcrLogger.Info(() => $"Entering, {nameof(mailboxId)}: {mailboxId}, {nameof(MIN_MAILBOX_ID)}: {MIN_MAILBOX_ID}, {nameof(MAX_MAILBOX_ID)}: {MAX_MAILBOX_ID}, {nameof(MAX_PAYLOAD_SIZE)}: {MAX_PAYLOAD_SIZE}, {nameof(payload)}: {FormatHelper.ToHex(payload, 100)}");
			try
			{
				if (_receiveSemaphore.WaitOne(RECEIVE_SEMAPHORE_TIMEOUT_MS))
				{
					try
					{
						_dcrLogger.Info(() => $"Acquired {nameof(_receiveSemaphore)}");
						// Out-of-range ids are rejected before the payload is looked at; the
						// message states the valid range as zero-based indices, 0 to 9.
						if (mailboxId < MIN_MAILBOX_ID)
						{
							var error = new DetailedError<MailboxReceiveErrorCodes, string>(MailboxReceiveErrorCodes.InvalidMailboxId, $"{nameof(mailboxId)} must be between {MIN_MAILBOX_ID - MIN_MAILBOX_ID} and {MAX_MAILBOX_ID - MIN_MAILBOX_ID}, was {mailboxId}");
							ErrorReceived?.Invoke(this, new MailboxErrorReceivedEventArgs(mailboxId, error));
							_dcrLogger.Error(() => $"{nameof(error)}: {error}");
							return;
						}

						if (mailboxId > MAX_MAILBOX_ID)
						{
							var error = new DetailedError<MailboxReceiveErrorCodes, string>(MailboxReceiveErrorCodes.InvalidMailboxId, $"{nameof(mailboxId)} must be between {MIN_MAILBOX_ID - MIN_MAILBOX_ID} and {MAX_MAILBOX_ID - MIN_MAILBOX_ID}, was {mailboxId}");
							ErrorReceived?.Invoke(this, new MailboxErrorReceivedEventArgs(mailboxId, error));
							_dcrLogger.Error(() => $"{nameof(error)}: {error}");
							return;
						}

						// A null payload makes the lifted comparison false, so it passes this
						// check and is replaced by an empty list below.
						if (payload?.Count > MAX_PAYLOAD_SIZE)
						{
							var error = new DetailedError<MailboxReceiveErrorCodes, string>(MailboxReceiveErrorCodes.PayloadTooBig, $"{nameof(payload)} must be {MAX_PAYLOAD_SIZE} bytes or less, was {payload?.Count ?? 0} bytes long.");
							ErrorReceived?.Invoke(this, new MailboxErrorReceivedEventArgs(mailboxId, error));
							_dcrLogger.Error(() => $"{nameof(error)}: {error}");
							return;
						}

						// Converts the id to a zero-based index, so id 335 is reported as mailbox
						// 4.
						var eventArgs = new MailboxDataReceivedEventArgs(mailboxId - MIN_MAILBOX_ID, payload ?? ImmutableList<byte>.Empty);

						_dcrLogger.Info(() => $"{nameof(eventArgs)}: {eventArgs}");

						// Subscribers run while the receive semaphore is held, so a slow handler
						// delays later incoming payloads, which give up after 10 s with a Timeout
						// error.
						MailboxReceived?.Invoke(this, eventArgs);
					}
					finally
					{
						_receiveSemaphore.Release();
						_dcrLogger.Info(() => $"Released {nameof(_receiveSemaphore)}");
					}

					return;
				}

				var error2 = new DetailedError<MailboxReceiveErrorCodes, string>(MailboxReceiveErrorCodes.Timeout, $"Could not acquire the {nameof(_receiveSemaphore)} in {RECEIVE_SEMAPHORE_TIMEOUT_MS} milliseconds.");
				ErrorReceived?.Invoke(this, new MailboxErrorReceivedEventArgs(mailboxId, error2));
				_dcrLogger.Error(() => $"{nameof(error2)}: {error2}");
			}
			catch (Exception ex)
			{
				// Exceptions here are only logged; no ErrorReceived event is raised for them.
				var errorResponse = new MailboxSendResponse(MailboxSendErrorCodes.Exception, $"{nameof(ex)}: {ex}");
				_dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
			}
			finally
			{
				_dcrLogger.Info(() => $"Exiting");
			}
		}

		/// <summary>
		/// Builds the names by formatting baseMercuryMailboxId + i into the pattern's {0}; the
		/// result of each Add is reassigned before the list is made persistent.
		/// </summary>
		public static IImmutableList<string> BuildMercuryCommandNames(int mailboxCount, int baseMercuryMailboxId, string baseMercuryCommandName)
		{
			var ret = Immutable2.ImmutableList<string>.Empty.CreateTransientCollection();

			for (int i = 0; i < mailboxCount; i++)
			{
				ret = ret.Add(string.Format(baseMercuryCommandName, baseMercuryMailboxId + i));
			}

			return ret.CreatePersistentCollection();
		}
	}
}
