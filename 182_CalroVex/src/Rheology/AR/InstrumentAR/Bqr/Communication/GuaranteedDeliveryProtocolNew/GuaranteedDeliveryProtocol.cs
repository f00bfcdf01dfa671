/*
 * Runs a request/response transport over two channels and tracks whether the remote end is
 * reachable by pinging it. Data arriving unsolicited on the incoming channel is queued by the
 * channel's callback and raised as BytesReceived by a separate worker task. SendAsync sends on the
 * outgoing channel and waits for the one reply that comes back on that same channel. RespondAsync
 * answers the remote side on the incoming channel. A monitor task pings the outgoing channel in a
 * loop, and each change of the connection state sets how long it waits between pings. The
 * last-send time, the connection flag and the ping interval are shared between these threads, and
 * each is guarded by its own lock.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew
{
    /// <svc>
    /// <name>
    /// GuaranteedDeliveryProtocol
    /// </name>
    /// <description>
    /// Implements support for basic data transport based on send/respond,
    /// where the state of the connection with the remote endpoint is
    /// tracked via a regular polling of the connection.
    /// </description>
    /// <namespace>
    /// CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew
    /// </namespace>
    /// </svc>
    public sealed class GuaranteedDeliveryProtocol : global::CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces.IGuaranteedDeliveryProtocol
    {
        /// <summary>
        /// Checks every dependency for null, then builds the locks and the queue before registering
        /// the incoming handler, because the handler uses the queue as soon as data arrives. Both
        /// background tasks are started last, and the monitor gets CancellationToken.None, so it
        /// runs for the life of the process.
        /// </summary>
        public GuaranteedDeliveryProtocol(
            IGuaranteedDeliveryChannel outgoingChannel, 
            IGuaranteedDeliveryChannel incomingChannel, 
            ITimeProvider timeProvider, 
            ITimeoutHelperFactory timeoutHelperFactory,
            IDcrLogger dcrLogger)
        {
            this._outgoingChannel = outgoingChannel.ThrowIfNull(nameof(outgoingChannel));
            this._incomingChannel = incomingChannel.ThrowIfNull(nameof(incomingChannel));
            this._timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));
            this._timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
            this._dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));

            // Each semaphore has a count of one, so at most one SendAsync and one RespondAsync are
            // in progress at a time. The two are independent, so a send and a respond can overlap.
            this._sendSemaphore = new Semaphore(1, 1);
            this._respondSemaphore = new Semaphore(1, 1);
            this._pingRefreshRateLock = new object();
            this._isConnectedLock = new object();

            this._lastSendTimeMSHigh = 0;
            this._lastSendTimeMSLow = 0;
            this._lastSendTimeMSLock = new object();

            // Bounded to MAX_ACKNOWLEDGE_QUEUE_SIZE items. Once 1024 blocks are waiting, Add
            // blocks the channel's callback thread until the worker takes one.
            this._incomingEventQueue = new BlockingCollection<IImmutableList<byte>>(GuaranteedDeliveryProtocol.MAX_ACKNOWLEDGE_QUEUE_SIZE);

            // Runs on the channel's thread and only timestamps and queues the data. Subscribers
            // are called later by EventProcessingWorker, so a slow subscriber does not hold up the
            // channel's callback.
            this._incomingChannel.RegisterDataReceivedHandler(
                delegate (IImmutableList<byte> bytesReceived)
                {
                    try
                    {
                        _dcrLogger.Info(() => $"Entering, {nameof(bytesReceived)}: {bytesReceived.ToHex()}");
                        // Incoming data also counts as activity, so the last-send time moves
                        // forward on receives as well as on successful sends.
                        this.SetLastSendTimeMS(this._timeProvider.MilliSeconds);
                        _incomingEventQueue.Add(bytesReceived);
                        _dcrLogger.Info(() => $"{nameof(bytesReceived)}: has been queued.");
                    }
                    catch (Exception ex)
                    {
                        // An exception from Add or the logging is only logged, and the received
                        // block is then not delivered.
                        dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}");
                    }
                    finally
                    {
                        _dcrLogger.Info(() => $"Exiting");
                    }
                });

            // The event is passed as a getter rather than as its current value, so subscribers
            // added after construction are still seen each time a block is taken.
            Task.Run(()=> EventProcessingWorker(_incomingEventQueue, () => this.BytesReceived, this, this._dcrLogger));

            Task.Run(
                () => this.VirtualConnectionMonitor(
                    this._outgoingChannel, () => PingRefreshRate, () => this.GetLastSendTimeMS(), (bool isConnected) => this.IsConnected = isConnected, PING_TIMEOUT_MS, this._dcrLogger, CancellationToken.None)
                    );
        }
        
        /// <summary>
        /// The ping timeout is passed to every PingAsync call. The fast rate is used while
        /// disconnected. The slow rate of Int32.MaxValue ms, about 24.8 days, is used while
        /// connected.
        /// </summary>
        public static readonly int PING_TIMEOUT_MS = 10000;
        public static readonly int PING_FAST_REFRESH_RATE_MS = 5000;
        public static readonly int PING_SLOW_REFRESH_RATE_MS = Int32.MaxValue;
        public static readonly long MAX_MS_FROM_LAST_SEND_MAX = Int32.MaxValue;
        /// <summary>
        /// Capacity of _incomingEventQueue. See its construction for what happens when it is full.
        /// </summary>
        public static readonly int MAX_ACKNOWLEDGE_QUEUE_SIZE = 1024;

        /// <summary>
        /// These three events are raised by the IsConnected setter on whichever thread changes the
        /// state, which for the monitor is its task thread.
        /// </summary>
        public event EventHandler<object> Connected;
        public event EventHandler<object> Disconnected;
        public event EventHandler<bool> IsConnectedChanged;
        /// <summary>
        /// Raised only from EventProcessingWorker, one block at a time in arrival order.
        /// </summary>
        public event EventHandler<IImmutableList<byte>> BytesReceived;

        public bool IsConnected
        {
            get
            {
                lock (this._isConnectedLock)
                {
                    return this._isConnected;
                }
            }
            // The compare-and-set happens under the lock, so concurrent writers of the same value
            // raise no events. The events are raised after the lock is released, so a handler that
            // reads IsConnected does not deadlock. The order is: set the ping rate, raise
            // Connected or Disconnected, then raise IsConnectedChanged.
            private set
            {
                lock (this._isConnectedLock)
                {
                    // Writing the current value again is a no-op, so repeated successful pings
                    // raise Connected only once.
                    if (this._isConnected == value) return;
                    this._isConnected = value;
                }
                if (value)
                {
                    // The monitor reads the rate only when it starts its next delay, so this
                    // change takes effect after the delay already running has finished.
                    this.PingRefreshRate = PING_SLOW_REFRESH_RATE_MS;
                    this.Connected?.Invoke(this, null);
                }
                else
                {
                    this.PingRefreshRate = PING_FAST_REFRESH_RATE_MS;
                    this.Disconnected?.Invoke(this, null);
                }
                this.IsConnectedChanged?.Invoke(this, value);
            }
        }

        private readonly IGuaranteedDeliveryChannel _outgoingChannel;
        private readonly IGuaranteedDeliveryChannel _incomingChannel;
        private readonly ITimeProvider _timeProvider;
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;
        private readonly IDcrLogger _dcrLogger;

        private readonly Semaphore _sendSemaphore;
        private readonly Semaphore _respondSemaphore;
        /// <summary>
        /// This field starts at 0, so the monitor's first Task.Delay ends at once and the first
        /// ping is sent right away. After that it changes only when IsConnected changes.
        /// </summary>
        private volatile int _pingRefreshRate;
        private readonly object _pingRefreshRateLock;
        private int PingRefreshRate
        {
            get
            {
                lock (_pingRefreshRateLock) {
                    return this._pingRefreshRate; 
                }
            }
            set 
            {
                lock (_pingRefreshRateLock) 
                {
                    _pingRefreshRate = value;
                }
            }
        }
        private volatile bool _isConnected;
        private readonly object _isConnectedLock;

        /// <summary>
        /// A long is stored as two 32-bit halves and always read and written under
        /// _lastSendTimeMSLock, so a reader never sees half of an old value and half of a new one.
        /// </summary>
        private volatile int _lastSendTimeMSHigh;
        private volatile int _lastSendTimeMSLow;
        private readonly object _lastSendTimeMSLock;

        private readonly BlockingCollection<IImmutableList<byte>> _incomingEventQueue;

        /// <summary>
        /// Declared async void, so no caller can await it or see its exceptions. Both try levels
        /// catch everything so that failures end up in the log.
        /// </summary>
        private async void VirtualConnectionMonitor(
            IGuaranteedDeliveryChannel outgoingChannel, 
            Func<int> getRefreshRate,
            Func<long> getLastSendTimeMS,
            Action<bool> connectionStateCallback,
            int pingTimeoutMS,
            IDcrLogger dcrLogger,
            CancellationToken cancellationToken)
        {
            try
            {
                dcrLogger.Info(() => $"Entering");
                // With CancellationToken.None this loop has no exit condition. It ends only if an
                // exception escapes the inner catch.
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // getRefreshRate is read fresh on each pass. That is how the
                        // state-dependent rate set by the IsConnected setter reaches this loop.
                        await Task.Delay(getRefreshRate(), cancellationToken);
                        
                        if (cancellationToken.IsCancellationRequested) continue;

                        GuaranteedDeliveryErrorResponse pingResponse =
                            await outgoingChannel.PingAsync(pingTimeoutMS, cancellationToken);

                        // A ping that returns reports true or false from Ok. A ping that throws is
                        // caught below and leaves the connection state unchanged.
                        connectionStateCallback(pingResponse.Ok);
                    }
                    catch (Exception ex)
                    {
                        // Errors on one pass are logged at Info level, and the loop continues with
                        // the next delay and ping.
                        dcrLogger.Info(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}");
                    }
                }
            }
            catch (Exception ex)
            {
                dcrLogger.Info(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}");
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting");
            }
        }


        /// <summary>
        /// The low half is cast to uint so it is not sign-extended. For example, 0x1_8000_0000 is
        /// stored as high 1 and low int -2147483648. The uint cast gives 0x80000000, and OR-ing
        /// with 1&lt;&lt;32 gives 0x1_8000_0000 again. Without the cast, the sign-extended low half
        /// would set all upper bits and the result would be -2147483648.
        /// </summary>
        private long GetLastSendTimeMS()
        {
            lock (this._lastSendTimeMSLock)
            {
                return ((long)this._lastSendTimeMSHigh << 32) | (uint)this._lastSendTimeMSLow;
            }
        }

        /// <summary>
        /// Each half is masked to 32 bits before the cast to int. This is the inverse of
        /// GetLastSendTimeMS, so a value written here reads back unchanged.
        /// </summary>
        private void SetLastSendTimeMS(long lastTimeMS)
        {
            lock (this._lastSendTimeMSLock)
            {
                this._lastSendTimeMSHigh = (int) ((lastTimeMS >> 32) & 0x0FFFFFFFF);
                this._lastSendTimeMSLow  = (int) (lastTimeMS & 0x0FFFFFFFF);
            }
        }

        /// <summary>
        /// Runs forever on one task and delivers queued blocks one at a time. The one thread keeps
        /// subscribers seeing blocks in the order the incoming channel queued them.
        /// </summary>
        public static void EventProcessingWorker(
            BlockingCollection<IImmutableList<byte>> incomingEventQueue,
            Func<EventHandler<IImmutableList<byte>>> getBytesReceivedEvent,
            global::CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.Interfaces.IGuaranteedDeliveryProtocol source,
            IDcrLogger dcrLogger)
        {
            IImmutableList<byte> bytesReceived;
            while (true)
            {
                try
                {
                    dcrLogger.Info(() => $"Waiting for {nameof(bytesReceived)}");
                    // Blocks the worker thread until the incoming handler adds a block.
                    bytesReceived = incomingEventQueue.Take();
                    dcrLogger.Info(() => $"Received {nameof(bytesReceived)}: {bytesReceived.ToHex()}");

                    EventHandler<IImmutableList<byte>> bytesReceivedEvent = getBytesReceivedEvent();
                    // The log shows -1 when no handler is subscribed. In that case the block is
                    // taken from the queue and dropped.
                    dcrLogger.Info(() => $"{nameof(bytesReceivedEvent)} has {bytesReceivedEvent?.GetInvocationList()?.Length ?? -1} listeners.");
                    bytesReceivedEvent?.Invoke(source, bytesReceived);
                    dcrLogger.Info(() => $"Notified listener that a block of {bytesReceived?.Count ?? -1} bytes has been received.");
                }
                catch (Exception ex)
                {
                    // An exception thrown by a subscriber is logged, and the loop goes on to the
                    // next block, so one failing handler does not stop delivery.
                    dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}");
                }
            }
        }

        /// <summary>
        /// Wraps the static overload with this instance's outgoing channel and send semaphore. Only
        /// a successful round trip updates the last-send time. Any exception is turned into an
        /// Exception error response, so callers get a response object rather than a throw.
        /// </summary>
        public async Task<GuaranteedDeliveryProtocolSendResponse> SendAsync(IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
        {
            this._dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {buffer.ToHex()}");
            try
            {
                GuaranteedDeliveryProtocolSendResponse sendResponse =
                    await SendAsync(
                        this._outgoingChannel, 
                        this._timeoutHelperFactory, 
                        this._sendSemaphore, 
                        buffer, 
                        this._dcrLogger, 
                        timeoutMS, 
                        cancellationToken);
                this._dcrLogger.Info(() => $"{nameof(sendResponse)}: {sendResponse}");

                if (sendResponse.Ok)
                {
                    SetLastSendTimeMS(this._timeProvider.MilliSeconds);
                }

                return sendResponse;
            }
            catch (Exception ex)
            {
                GuaranteedDeliveryProtocolSendResponse errorResponse =
                    new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Exception, ExceptionFormatHelper.Format(ex));
                this._dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }
            finally
            {
                this._dcrLogger.Info(() => $"Exiting");
            }
        }

        /// <summary>
        /// The stages are acquiring the semaphore, sending on the channel and waiting for the
        /// reply. Each takes its limit from the one timeout helper created from timeoutMS, not from
        /// timeoutMS itself. It uses a Semaphore, which has no thread affinity, so it can be
        /// released after the await resumes on a different thread.
        /// </summary>
        public static async Task<GuaranteedDeliveryProtocolSendResponse> SendAsync(
            IGuaranteedDeliveryChannel outgoingChannel,
            ITimeoutHelperFactory timeoutHelperFactory,
            Semaphore sendSemaphore,
            IImmutableList<byte> buffer,
            IDcrLogger dcrLogger,
            int timeoutMS,
            CancellationToken cancellationToken)
        {
            dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {buffer.ToHex()}");
            ITimeoutHelper sendTimeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {

                dcrLogger.Info(() => $"Attempting to acquired {nameof(sendSemaphore)}");
                // WaitOne blocks the calling thread rather than yielding. If the wait times out,
                // the method returns before the inner try, so Release is not called for a
                // semaphore that was never acquired.
                if (!sendSemaphore.WaitOne(sendTimeoutHelper.GetRemainingTime()))
                {
                    GuaranteedDeliveryProtocolSendResponse errorResponse0 =
                        new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Timeout, $"Could not acquire the {nameof(sendSemaphore)} in {timeoutMS} milliseconds.");
                    dcrLogger.Error(() => $"{nameof(errorResponse0)}: {errorResponse0}");
                    return errorResponse0;
                }
                dcrLogger.Info(() => $"Acquired {nameof(sendSemaphore)}");
                try
                {
                    using (AutoResetEvent responseReceivedEvt = new AutoResetEvent(false))
                    {
                        IImmutableList<byte> responseBytes = null;
                        // The reply handler is registered before sending so that a reply arriving
                        // right after the send is not missed. It replaces whatever handler the
                        // outgoing channel had, which is why sends are serialized by the
                        // semaphore.
                        outgoingChannel.RegisterDataReceivedHandler(
                            delegate(IImmutableList<byte> data)
                            {
                                dcrLogger.Info(() => $"Entering, {nameof(data)}: {data.ToHex()}");
                                try
                                {
                                    // The bytes are stored before the event is set. Once WaitOne
                                    // returns, responseBytes already holds this reply.
                                    responseBytes = data;
                                    responseReceivedEvt.Set();
                                }
                                catch (Exception ex)
                                {
                                    dcrLogger.Error(() => ex);
                                }
                                finally
                                {
                                    dcrLogger.Info(() => $"Exiting");
                                }
                            });
                        try
                        {
                            int sendTimeoutMS = sendTimeoutHelper.GetRemainingTime();
                            dcrLogger.Info(()=>$"{nameof(sendTimeoutMS)}: {sendTimeoutMS}");

                            GuaranteedDeliveryErrorResponse sendResponse = 
                                await outgoingChannel.SendAsync(buffer, sendTimeoutMS, cancellationToken);
                            dcrLogger.Info(() => $"{nameof(sendResponse)}: {sendResponse}");
                            if (!sendResponse.Ok)
                            {
                                GuaranteedDeliveryProtocolSendResponse errorResponse =
                                    new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Channel, $"Code: {sendResponse.Error?.Code.ToString() ?? "n/a"}, Detail: '{sendResponse.Error?.Detail ?? "n/a"}'");
                                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                                return errorResponse;
                            }
                            
                            int waitForResponseTimeoutMS = sendTimeoutHelper.GetRemainingTime();
                            dcrLogger.Info(() => $"{nameof(waitForResponseTimeoutMS)}: {waitForResponseTimeoutMS}");

                            // Waits only for the time left after the send. The timeout message
                            // still reports the full timeoutMS.
                            if (!responseReceivedEvt.WaitOne(waitForResponseTimeoutMS))
                            {
                                GuaranteedDeliveryProtocolSendResponse timeoutResponse =
                                    new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Timeout, $"No response received in {timeoutMS} milliseconds.");
                                dcrLogger.Error(() => $"{nameof(timeoutResponse)}: {timeoutResponse}");
                                return timeoutResponse;
                            }

                            dcrLogger.Info(() => $"Response received {nameof(responseBytes)}: {responseBytes.ToHex()}");

                            // Returns the first reply that arrives. A second reply before
                            // deregistration overwrites responseBytes, and the AutoResetEvent is
                            // set again.
                            return new GuaranteedDeliveryProtocolSendResponse(responseBytes);
                        }
                        finally
                        {
                            // Deregistration happens in this inner finally, which runs before the
                            // using block disposes the event. After that, data on the outgoing
                            // channel no longer reaches this call's handler or its disposed event.
                            outgoingChannel.RegisterDataReceivedHandler(null);
                            dcrLogger.Info(() => $"Deregistered outgoingChannel.registerDataReceivedHandler");
                        }
                    }
                }
                finally
                {
                    // Released on every path after a successful WaitOne, including channel errors,
                    // timeouts and exceptions, so the next SendAsync can acquire it.
                    sendSemaphore.Release();
                    dcrLogger.Info(()=>$"Released {nameof(sendSemaphore)}");
                }
            }
            catch (Exception ex)
            {
                GuaranteedDeliveryProtocolSendResponse errorResponse =
                    new GuaranteedDeliveryProtocolSendResponse(GuaranteedDeliverySendErrorCodes.Exception, ex.ToString());
                dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting");
            }
        }

        /// <summary>
        /// Wraps the static overload with this instance's incoming channel and respond semaphore.
        /// Unlike SendAsync, it does not update the last-send time. Exceptions become an Exception
        /// error response.
        /// </summary>
        public async Task<GuaranteedDeliveryProtocolRespondResponse> RespondAsync(
            IImmutableList<byte> buffer, int timeoutMS, CancellationToken cancellationToken)
        {
            this._dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(buffer)}: {buffer.ToHex()}");
            try
            {
                GuaranteedDeliveryProtocolRespondResponse respondResponse =
                    await RespondAsync(
                        this._incomingChannel, 
                        this._timeoutHelperFactory, 
                        this._respondSemaphore, 
                        buffer, 
                        this._dcrLogger, 
                        timeoutMS, 
                        cancellationToken);
                this._dcrLogger.Info(() => $"{nameof(respondResponse)}: {respondResponse}");
                return respondResponse;
            }
            catch (Exception ex)
            {
                GuaranteedDeliveryProtocolRespondResponse errorResponse = new GuaranteedDeliveryProtocolRespondResponse(GuaranteedDeliveryRespondErrorCodes.Exception, ex.ToString());
                this._dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }
            finally
            {
                this._dcrLogger.Info(() => $"Exiting");
            }
        }

        /// <summary>
        /// Sends the response back on the incoming channel, which is the channel requests arrive
        /// on. Unlike the send path, it does not wait for any reply from the remote side.
        /// </summary>
        public static async Task<GuaranteedDeliveryProtocolRespondResponse> RespondAsync(
            IGuaranteedDeliveryChannel incomingChannel,
            ITimeoutHelperFactory timeoutHelperFactory,
            Semaphore respondSemaphore,
            IImmutableList<byte> responseBuffer,
            IDcrLogger dcrLogger,
            int timeoutMS,
            CancellationToken cancellationToken)
        {
            dcrLogger.Info(() => $"Entering, {nameof(timeoutMS)}: {timeoutMS}, {nameof(responseBuffer)}: {responseBuffer.ToHex()}");
            ITimeoutHelper timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMS);
            try
            {
                dcrLogger.Info(() => $"Attempting to acquired {nameof(respondSemaphore)}");
                // Like SendAsync, a timeout here returns before the inner try, so the semaphore is
                // released only if it was acquired.
                if (!respondSemaphore.WaitOne(timeoutHelper.GetRemainingTime()))
                {
                    GuaranteedDeliveryProtocolRespondResponse errorResponse1 =
                        new GuaranteedDeliveryProtocolRespondResponse(GuaranteedDeliveryRespondErrorCodes.Timeout, $"Could not acquire the {nameof(respondSemaphore)} in {timeoutMS} milliseconds.");
                    dcrLogger.Error(() => $"{nameof(errorResponse1)}: {errorResponse1}");
                    return errorResponse1;
                }
                dcrLogger.Info(() => $"Acquired {nameof(respondSemaphore)}");
                try
                {
                    // Measured before the pause below, so the channel gets this value even though
                    // 100 ms have passed. With timeoutMS 1000 and no wait for the semaphore, the
                    // channel still gets about 1000 ms, and the call can take about 1100 ms.
                    int remainingTime = timeoutHelper.GetRemainingTime();
                    dcrLogger.Info(() => $"{nameof(remainingTime)}: {remainingTime}");

                    // Blocks the current thread for 100 ms while holding the respond semaphore, so
                    // a concurrent RespondAsync waits at least that long too.
                    Thread.Sleep(100);
                    GuaranteedDeliveryErrorResponse respondResponse = 
                        await incomingChannel.SendAsync(responseBuffer, remainingTime, cancellationToken);
                    dcrLogger.Info(()=>$"{nameof(respondResponse)}: {respondResponse}");
                    if (!respondResponse.Ok)
                    {
                        GuaranteedDeliveryProtocolRespondResponse errorResponse =
                            new GuaranteedDeliveryProtocolRespondResponse(GuaranteedDeliveryRespondErrorCodes.Channel, $"Code: {respondResponse.Error?.Code.ToString() ?? "n/a"}, Detail: '{respondResponse.Error?.Detail ?? "n/a"}'");
                        dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                        return errorResponse;
                    }

                    // A response built with no arguments is the success result. The reply carries
                    // no data.
                    return new GuaranteedDeliveryProtocolRespondResponse();
                }
                finally
                {
                    // Released on success, channel error and exception alike, once the semaphore
                    // has been acquired.
                    respondSemaphore.Release();
                    dcrLogger.Info(() => $"Released {nameof(respondSemaphore)}");
                }
            }
            catch (Exception ex)
            {
                GuaranteedDeliveryProtocolRespondResponse errorResponse2 =
                    new GuaranteedDeliveryProtocolRespondResponse(GuaranteedDeliveryRespondErrorCodes.Exception, ex.ToString());
                dcrLogger.Error(() => $"{nameof(errorResponse2)}: {errorResponse2}");
                return errorResponse2;
            }
            finally
            {
                dcrLogger.Info(() => $"Exiting");
            }
        }
    }
}
