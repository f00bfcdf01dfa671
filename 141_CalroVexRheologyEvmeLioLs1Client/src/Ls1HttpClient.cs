/*
 * Talks to the instrument's REST service over HTTP: it finds the running test, streams that test's
 * recorded bytes into a caller-supplied experiment context, and then asks the service to close the
 * test. PollForActiveExperimentAsync loops on GET "/" and, for each active test, passes the
 * context returned by its callback to RetrieveExperimentDataAsync. That method first reads in
 * ranges of at most 50 MB, then switches to open-ended range reads until the context reports
 * completion or a failure state ends the run. Every request goes through RetryWithBackoff, which
 * retries 500 responses and transport exceptions with doubling delays. Successive active-test
 * polls share one timestamp that keeps them at least one second apart, and all requests share one
 * HttpClient that lives until Dispose.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms
{
    /// <summary>
    /// Encapsulates the protocol by which applications communicate with the REST interface on the instrument.
    /// </summary>
    public class Ls1HttpClient : ILs1Client, IDisposable
    {
        /// <summary>
        /// We limit the initial data request by this length when requesting partial content from Ls1.
        /// ElectroForce 5500 supports this value to be between 8 KB and 128 KB. This value is 50 MB
        /// which means that callers should not expect to recieve a full 50 MB in any given update.
        /// </summary>
        public const long DataTransferLimitIndex = 50L * MB - 1;
        /// <summary>
        /// 1,048,576 bytes, so DataTransferLimitIndex is 52,428,799, and an inclusive range
        /// offset..offset+52,428,799 covers exactly 50 MB.
        /// </summary>
        private const long MB = 1024L * 1024;

        /// <summary>
        /// Shared by every request; it holds the base address and the per-request timeout, and is
        /// disposed only in Dispose.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly ILog _logger;
        /// <summary>
        /// Number of extra attempts RetryWithBackoff makes after the first one, so the total number
        /// of tries is retryLimit + 1.
        /// </summary>
        private readonly int _retryLimit;

        /// <summary>
        /// Creates a new <see cref="Ls1HttpClient"/> instance.
        /// </summary>
        /// <param name="logger">
        /// A logging instance.
        /// </param>
        /// <param name="baseUri">
        /// The address of the Ls1 REST service.
        /// </param>
        public Ls1HttpClient(ILog logger, Uri baseUri)
            : this(logger, baseUri, TimeSpan.FromMilliseconds(5_000), 3)
        {
        }

        /// <summary>
        /// Creates a new <see cref="Ls1HttpClient"/> instance.
        /// </summary>
        /// <param name="logger">
        /// A logging instance.
        /// </param>
        /// <param name="baseUri">
        /// The address of the Ls1 REST service.
        /// </param>
        /// <param name="timeout">
        /// The amount of time to wait for a
        /// response from the service.
        /// </param>
        /// <param name="retryLimit">
        /// How many times to retry failed requests.
        /// </param>
        public Ls1HttpClient(ILog logger, Uri baseUri, TimeSpan timeout, int retryLimit)
        {
            // Zero is allowed and means a single attempt with no retries; only negative values are
            // rejected.
            _retryLimit = retryLimit >= 0 ? retryLimit : throw new ArgumentOutOfRangeException(nameof(retryLimit));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Lets the handler transparently decompress gzip bodies, which matches the "gzip"
            // Accept-Encoding every request sends, so callers read plain bytes and Content-Length
            // checks run on decompressed data.
            HttpClientHandler httpClientHandler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip
            };
            // The timeout applies to each individual send; an expired timeout surfaces as
            // TaskCanceledException while the caller's token is still uncancelled, and
            // RetryWithBackoff relies on that to tell timeouts from cancellation.
            _httpClient = new HttpClient(httpClientHandler)
            {
                BaseAddress = baseUri,
                Timeout = timeout
            };
        }

        /// <summary>
        /// Minimum spacing between active-experiment polls; WaitForExperimentPollingInterval is its
        /// only user.
        /// </summary>
        private readonly TimeSpan _waitInterval = TimeSpan.FromSeconds(1);
        /// <summary>
        /// MinValue marks "no poll sent yet", so the very first poll goes out without waiting.
        /// </summary>
        private DateTime _lastRequestTime = DateTime.MinValue;

        /// <inheritdoc/>
        public async Task<DataRetrievalStatus> PollForActiveExperimentAsync(Func<long, Guid, IExperimentContext> onTestDiscovered, Action onRunCompleted, CancellationToken cancellationToken)
        {
            _logger.LogDebug(nameof(PollForActiveExperimentAsync) + ": looking for experiments.");

            // Each pass either returns a failure, skips when no test is active, or runs one full
            // data transfer; only cancellation ends the loop normally.
            while (!cancellationToken.IsCancellationRequested)
            {
                var (validResponse, active) = await TryGetActiveExperimentAsync(cancellationToken).ConfigureAwait(false);

                // A null response after all retries, or a non-200 status, stops polling entirely
                // rather than trying again.
                if (!validResponse)
                {
                    return DataRetrievalStatus.FailedToGetExperiment;
                }

                // No instrument activity or no active test reported. 
                if (active is null)
                {
                    // Looping straight back is not a busy spin, because the next active-experiment
                    // request waits out the one-second polling interval first.
                    continue;
                }

                var instrument = active.Instrument;
                var testId = active.ActiveTest;

                // The callback builds the context, including the starting offset that
                // RetrieveExperimentDataAsync resumes from.
                IExperimentContext experimentContext = onTestDiscovered((long)instrument, testId);
                var status = await RetrieveExperimentDataAsync(experimentContext, cancellationToken).ConfigureAwait(false);
                // Only a transfer failure ends polling. Succeeded, Missing and Canceled all fall
                // through to onRunCompleted, and a Canceled result then exits via the loop
                // condition.
                if (status == DataRetrievalStatus.FailedToTransferData)
                {
                    return DataRetrievalStatus.FailedToTransferData;
                }

                // if we have finished transferring data for an experiment, let the client
                // know that we need to tear down data structures for that experiment. We don't
                // wait for the experiment to be marked as complete, because clients should start to
                // see data as soon as it is transferred.
                onRunCompleted();
            }

            _logger.LogDebug(nameof(PollForActiveExperimentAsync) + ": finished looking for experiments.");

            // Reached only once the token is cancelled, so a cancelled poll never reports a
            // failure status from this point.
            return DataRetrievalStatus.Canceled;
        }

        /// <summary>
        /// Retrieves the data associated with the active experiment.
        /// </summary>
        /// <param name="experimentContext">
        /// A partially filled out experiment context.
        /// </param>
        /// <param name="cancellationToken">
        /// A mechanism for cancelling the request.
        /// </param>
        /// <returns>
        /// Status of the request to retrieve the experiment data.
        /// </returns>
        internal async Task<DataRetrievalStatus> RetrieveExperimentDataAsync(IExperimentContext experimentContext, CancellationToken cancellationToken)
        {
            // The id and offset come from the context; dataOffset is advanced locally and is not
            // written back to the context here.
            Guid experimentId = experimentContext.Id;
            long dataOffset = experimentContext.Offset;

            // Bounded phase: each request asks for at most 50 MB starting at dataOffset. A false
            // validResponse (416, a short read, retries exhausted or cancellation) breaks out to
            // the unbounded phase below.
            while (!cancellationToken.IsCancellationRequested)
            {
                var (validResponse, data) = await TryGetBoundedExperimentDataAsync(experimentId, dataOffset, cancellationToken).ConfigureAwait(false);

                if (!validResponse)
                {
                    break;
                }

                // Failure statuses end the transfer at once; HandleFailureStates chooses between
                // Missing and FailedToTransferData.
                if (data.Status is not ExperimentDataStatus.Success)
                {
                    return HandleFailureStates(experimentContext, experimentId, dataOffset, data.Status);
                }

                _logger.LogDebug($"{nameof(RetrieveExperimentDataAsync)}: found {data.Data.Length} data from offset {dataOffset}.");

                // The context consumes the stream and decides whether the experiment is complete;
                // this class never interprets the bytes.
                bool isComplete = experimentContext.ProcessData(data);
                // Advances by the stream Position after ProcessData, so only bytes the context
                // actually read count. For example, if 1,000 bytes arrive at offset 5,000 and all
                // are read, the next request starts at 6,000.
                dataOffset += data.Data.Position;
                if (isComplete)
                {
                    return await TryCompleteExperiment(experimentContext, experimentId, cancellationToken).ConfigureAwait(false);
                }
            }

            // Unbounded phase: requests "bytes=dataOffset-" and keeps going until the context
            // completes, a failure status arrives, or cancellation. If the token was cancelled
            // during the bounded phase, this loop is skipped and Cancel runs.
            while (!cancellationToken.IsCancellationRequested)
            {
                var (validResponse, data) = await TryGetExperimentDataAsync(experimentId, dataOffset, cancellationToken).ConfigureAwait(false);

                // Disposes the result, and with it its data stream, after each chunk is processed,
                // including when an early return leaves the block.
                using (data)
                {
                    if (!validResponse)
                    {
                        // A false result caused by cancellation is reported as Canceled rather
                        // than as a transfer failure.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        // Any other false result, such as exhausted retries or an unexpected
                        // status code, fails the context and ends polling upstream.
                        experimentContext.Fail();

                        return DataRetrievalStatus.FailedToTransferData;
                    }

                    if (data.Status is not ExperimentDataStatus.Success)
                    {
                        return HandleFailureStates(experimentContext, experimentId, dataOffset, data.Status);
                    }

                    _logger.LogDebug($"{nameof(RetrieveExperimentDataAsync)}: found {data.Data.Length} data from offset {dataOffset}.");

                    bool isComplete = experimentContext.ProcessData(data);
                    dataOffset += data.Data.Position;
                    if (isComplete)
                    {
                        return await TryCompleteExperiment(experimentContext, experimentId, cancellationToken).ConfigureAwait(false);
                    }
                }
            }

            // Reached only when the token is cancelled; the context is told to cancel before
            // returning.
            experimentContext.Cancel();
            return DataRetrievalStatus.Canceled;
        }

        /// <summary>
        /// Maps a non-success data status to the run's outcome and updates the context to match.
        /// </summary>
        private DataRetrievalStatus HandleFailureStates(IExperimentContext experimentContext, Guid experimentId, long dataOffset, ExperimentDataStatus status)
        {
            switch (status)
            {
                case ExperimentDataStatus.NoExperimentFound:
                    _logger.LogWarning(50010,
                        $"{nameof(RetrieveExperimentDataAsync)}: No experiment found for id {experimentId} at offset {dataOffset}.", null);
                    // Missing is returned rather than a failure, so PollForActiveExperimentAsync
                    // keeps polling for the next test.
                    experimentContext.MarkMissing();
                    return DataRetrievalStatus.Missing;
                case ExperimentDataStatus.InvalidResponse:
                    experimentContext.Fail();
                    return DataRetrievalStatus.FailedToTransferData;
                // Success never reaches here because both callers filter it out first; any status
                // not handled above throws.
                default:
                    throw new InvalidOperationException($"Could not handle unexpected {nameof(ExperimentDataStatus)} type {status}.");
            }
        }

        /// <summary>
        /// Sends the DELETE that closes the test, then calls Finish and returns Succeeded
        /// regardless of the DELETE outcome.
        /// </summary>
        private async Task<DataRetrievalStatus> TryCompleteExperiment(IExperimentContext experimentContext, Guid experimentId, CancellationToken cancellationToken)
        {
            await TryMarkExperimentCompleteAsync(experimentId, cancellationToken).ConfigureAwait(false);
            experimentContext.Finish();

            return DataRetrievalStatus.Succeeded;
        }

        /// <summary>
        /// This method checks to see if a test is running, and if so, returns information about
        /// the test that is running. If a future Ls1 implementation supports multiple experiments,
        /// this method will break.
        /// </summary>
        /// <returns>A pair that contains whether the request contained a valid response with respect to HTTP codes, and the active experiment endpoint payload deserialized into an object.</returns>
        private async Task<(bool, ActiveExperiment?)> TryGetActiveExperimentAsync(CancellationToken cancellationToken)
        {
            // RetryWithBackoff yields null when retries are exhausted or the token is cancelled;
            // the using disposes any response it does return.
            using (var response = await RetryWithBackoff(async ct =>
            {
                // A fresh request message is built on every attempt, because HttpClient does not
                // allow a request message to be sent twice.
                using (var request = new HttpRequestMessage(HttpMethod.Get, "/"))
                {
                    request.Headers.Accept.ParseAdd("application/json");
                    request.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));

                    // Placed inside the lambda so that retries are throttled by the polling
                    // interval too, in addition to the backoff delays.
                    await WaitForExperimentPollingInterval(ct).ConfigureAwait(false);

                    return await _httpClient.SendAsync(request, ct).ConfigureAwait(false);
                }
            }, cancellationToken).ConfigureAwait(false))
            {
                if (response is null)
                {
                    return (false, null);
                }

                // Only 200 carries the JSON payload. Every other status, including 404, counts as
                // an invalid response and stops polling upstream.
                if (response.StatusCode is HttpStatusCode.OK)
                {
                    string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var active = JsonConvert.DeserializeObject<ActiveExperiment>(content);

                    // An empty Guid means the instrument reports no running test; the call still
                    // counts as a valid response, so polling continues.
                    if (active.ActiveTest == Guid.Empty)
                    {
                        return (true, null);
                    }

                    _logger.LogDebug($"{nameof(TryGetActiveExperimentAsync)}: found active experiment payload - {content}");

                    return (true, active);
                }
                else
                {
                    LogUnexpectedResponse(response);

                    return (false, null);
                }
            }
        }

        /// <summary>
        /// This method attempts to get data starting at the specified offset up to the data transfer limit.
        /// </summary>
        internal async Task<(bool validResponse, ExperimentDataResult data)> TryGetExperimentDataAsync(Guid experimentId, long offset, CancellationToken cancellationToken)
        {
            // The service path uses the uppercase form of the test id, for example "/tests/"
            // followed by the Guid in capitals.
            string upperCaseExperimentId = experimentId.ToString().ToUpperInvariant();

            _logger.LogDebug($"{nameof(TryGetExperimentDataAsync)}: requesting experiment {upperCaseExperimentId} at offset {offset}.");

            // Starting delay for waits on stale data or a 416 without a length; each wait doubles
            // it up to 4,000 ms (500, 1000, 2000, 4000, 4000...).
            int delayMs = 500; // millisecond
            // A sentinel that is not 416, so the do-while repeats only when a branch sets
            // statusCode to RequestedRangeNotSatisfiable.
            HttpStatusCode statusCode = (HttpStatusCode)(-1);
            do
            {
                using (var response = await RetryWithBackoff(async ct =>
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, "/tests/" + upperCaseExperimentId))
                    {
                        request.Headers.Accept.ParseAdd("application/octet-stream");
                        request.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                        // A null upper bound produces an open-ended range "bytes=offset-", which
                        // asks for everything from offset to the current end.
                        request.Headers.Range = new RangeHeaderValue(offset, default);

                        return await _httpClient.SendAsync(request, ct).ConfigureAwait(false);
                    }
                }, cancellationToken).ConfigureAwait(false))
                {
                    if (response is null)
                    {
                        return (false, null);
                    }

                    // Kept outside the response scope because the loop condition reads it after
                    // the response has been disposed.
                    statusCode = response.StatusCode;

                    // Experiment hasn't started running yet. 
                    if (statusCode is HttpStatusCode.NotFound)
                    {
                        // A 404 on a data request means the test id is unknown to the service; the
                        // caller then marks the context missing.
                        return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.NoExperimentFound });
                    }

                    // Experiment is still running or has completed running
                    // and will return only the data available.
                    if (statusCode is HttpStatusCode.PartialContent)
                    {
                        var content = response.Content;
                        var contentRangeHeader = content.Headers.ContentRange;

                        // Partial data (i.e. Content-Range) should always be present in valid responses
                        if (contentRangeHeader is { HasRange: true, Unit: "bytes", From: not null } && contentRangeHeader.From.Value == offset && contentRangeHeader.To.HasValue)
                        {
                            // The header must use bytes, start exactly at the requested offset and
                            // carry an end; otherwise the else branch reports InvalidResponse.
                            var to = contentRangeHeader.To.Value;
                            var from = contentRangeHeader.From.Value;
                            // Content-Range bounds are inclusive. For example, from 100 to 149
                            // gives 149 - 100 + 1 = 50 bytes expected.
                            var expectedLength = to - from + 1;

                            // The instrument services allow the range value to be > content size. This could be a Content-Length validation failure
                            // if the server doesn't validate incoming range requests.
                            if (expectedLength <= 0)
                            {
                                _logger.LogError(
                                    50006,
                                    "Received response from instrument but header length was invalid."
                                    + "\r\n" + $"Header values received: To - {to}, From - {from}, Expected length - {expectedLength}"
                                );

                                return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.InvalidResponse });
                            }

                            // Fails when the body length differs from the header's length, and the
                            // code then waits and asks again from the same offset.
                            var (success, responseData) = await TryReadResponseData(content, expectedLength).ConfigureAwait(false);
                            if (success)
                            {
                                // TotalLength may be null when the Content-Range length is "*";
                                // StartOffset always equals the requested offset because of the
                                // check above.
                                var result = new ExperimentDataResult()
                                {
                                    Status = ExperimentDataStatus.Success,
                                    Data = responseData,
                                    StartOffset = contentRangeHeader.From,
                                    TotalLength = contentRangeHeader.Length,
                                };

                                return (true, result);
                            }

                            // we only get stale data and end up waiting for data transfers to be re-requested.
                            // This timeout can only make progress when we actually get data available from the
                            // experiment to transfer.
                            try
                            {
                                await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
                            }
                            catch (TaskCanceledException)
                            {
                                return (false, null);
                            }
                            // Doubles the wait for the next stale read, capped at 4,000 ms.
                            delayMs = Math.Min(4000, 2 * delayMs);
                            // Forces another iteration so the same offset is requested again.
                            statusCode = HttpStatusCode.RequestedRangeNotSatisfiable;
                        }
                        else
                        {
                            _logger.LogError(
                                50005,
                                "Received response from instrument but failed to validate partial content header."
                                + "\r\n" + $"Expected offset: {offset}"
                                + "\r\n" + $"Response message:" + "\r\n" + response.ToString()
                            );

                            return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.InvalidResponse });
                        }
                    }
                    // if the experiment has finished, we need to transfer the rest of the data, up to the max range of
                    // int64 with infinite retries. 0-8192 is a special case for this:
                    // if offset == content length, it's responded with parameter outside of range (416)
                    else if (statusCode is HttpStatusCode.RequestedRangeNotSatisfiable)
                    {
                        var header = response.Content.Headers.ContentRange;
                        if (header is null)
                        {
                            _logger.LogError(
                                50008,
                                $"The instrument responded with 416 (unsatisfiable range), but did not provide a content header."
                            );

                            return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.InvalidResponse });
                        }

                        if (header.HasLength)
                        {
                            var expectedLength = offset;

                            if (header.Length!.Value != expectedLength)
                            {
                                _logger.LogError(50006,
                                    $"The instrument responded with 416 (unsatisfiable range), but provided an unexpected length for a completed experiment."
                                    + $"\r\nLength received: {header.Length.Value}, Expected length - {expectedLength}"
                                );

                                return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.InvalidResponse });
                            }


                            // Reports success with an empty stream, so dataOffset does not move
                            // and the context decides whether the run is complete.
                            var result = new ExperimentDataResult()
                            {
                                Status = ExperimentDataStatus.Success,
                                Data = Stream.Null,
                                StartOffset = offset,
                                TotalLength = expectedLength,
                            };

                            return (true, result);
                        }
                        else
                        {
                            // A 416 without a length means no size is known yet, so the same
                            // open-ended request is repeated after a growing delay.
                            _logger.LogDebug($"Received Range Not Satisfiable. Retrying until data becomes available.");

                            try
                            {
                                await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
                            }
                            catch (TaskCanceledException)
                            {
                                return (false, null);
                            }
                            delayMs = Math.Min(4000, 2 * delayMs);

                            // This value is only valid for the duration of this iteration. Explicitly assure that
                            // it will loop again.
                            statusCode = HttpStatusCode.RequestedRangeNotSatisfiable;

                            continue;
                        }
                    }
                    else
                    {
                        // Any other status, such as 400 or 403, is logged and treated as a failed
                        // transfer by the caller unless the token was cancelled.
                        LogUnexpectedResponse(response);

                        return (false, null);
                    }
                }
            } while (statusCode is HttpStatusCode.RequestedRangeNotSatisfiable);

            return (false, null);
        }

        /// <summary>
        /// Buffers the body into a MemoryStream so the caller gets a stream it can read from the
        /// start and whose Position can be used to advance the offset.
        /// </summary>
        private async Task<(bool validResponse, Stream? data)> TryReadResponseData(HttpContent content, long expectedLength)
        {
            var responseData = new MemoryStream();
            // Reading Length requires a stream that knows its length; a null stream is replaced by
            // Stream.Null, whose length 0 fails the check unless 0 was expected.
            var data = await content.ReadAsStreamAsync().ConfigureAwait(false) ?? Stream.Null;
            // A length mismatch is treated as stale or incomplete data, not as an error; the
            // callers wait and re-request the same range.
            if (data.Length != expectedLength)
            {
                _logger.LogWarning(
                    50007,
                    "Received response from instrument but data length did not match length given in header.\r\n" +
                    $"Expected length: {expectedLength}. Length received: {data.Length}",
                    null
                );

                return (false, Stream.Null);
            }

            await data.CopyToAsync(responseData).ConfigureAwait(false);
            // Rewinds the buffer so ProcessData reads from the first byte and Position afterwards
            // counts only what it consumed.
            responseData.Position = 0;

            return (true, responseData);
        }

        /// <summary>
        /// Same protocol as TryGetExperimentDataAsync but with a closed range. Every outcome other
        /// than a read chunk, 404, a bad header or an unexpected status returns false, which tells
        /// RetrieveExperimentDataAsync to switch to unbounded reads.
        /// </summary>
        private async Task<(bool, ExperimentDataResult?)> TryGetBoundedExperimentDataAsync(Guid experimentId, long offset, CancellationToken cancellationToken)
        {
            string upperCaseExperimentId = experimentId.ToString().ToUpperInvariant();
            // Inclusive bound, so at most 50 MB is requested. For example, offset 0 asks for bytes
            // 0 to 52,428,799.
            long upperBound = offset + DataTransferLimitIndex;

            _logger.LogDebug($"{nameof(TryGetBoundedExperimentDataAsync)}: requesting experiment {upperCaseExperimentId} at offset {offset} with upper bound {upperBound}.");

            int delayMs = 500; //ms
            // The loop condition is the opposite of the unbounded version: setting statusCode to
            // 416 ends the loop instead of repeating it.
            HttpStatusCode statusCode = (HttpStatusCode)(-1);
            do
            {
                using (var response = await RetryWithBackoff(async ct =>
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, "/tests/" + upperCaseExperimentId))
                    {
                        request.Headers.Accept.ParseAdd("application/octet-stream");
                        request.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                        request.Headers.Range = new RangeHeaderValue(offset, upperBound);

                        return await _httpClient.SendAsync(request, ct).ConfigureAwait(false);
                    }
                }, cancellationToken).ConfigureAwait(false))
                {
                    if (response is null)
                    {
                        return (false, null);
                    }

                    // Kept outside the response scope because the loop condition reads it after
                    // the response has been disposed.
                    statusCode = response.StatusCode;

                    // Experiment is still running and will return only the data available.
                    if (statusCode is HttpStatusCode.PartialContent)
                    {
                        var content = response.Content;
                        var contentRangeHeader = content.Headers.ContentRange;

                        // Partial data (i.e. Content-Range) should always be present in valid responses
                        if (contentRangeHeader is { HasRange: true, Unit: "bytes", From: not null } && contentRangeHeader.From.Value == offset && contentRangeHeader.To.HasValue)
                        {
                            var to = contentRangeHeader.To.Value;
                            var from = contentRangeHeader.From.Value;
                            // Content-Range bounds are inclusive, so a range from 0 to 1,023 gives
                            // 1,024 bytes expected.
                            var expectedLength = to - from + 1;

                            // The instrument services allow the range value to be > content size. This could be a Content-Length validation failure
                            // if the server doesn't validate incoming range requests.
                            if (expectedLength <= 0)
                            {
                                _logger.LogError(
                                    50006,
                                    "Received response from instrument but header length was invalid."
                                    + "\r\n" + $"Header values received: To - {to}, From - {from}, Expected length - {expectedLength}"
                                );

                                return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.InvalidResponse });
                            }

                            // A short or over-long body leads to one delay followed by a false
                            // result, handing over to the unbounded phase.
                            var (success, responseData) = await TryReadResponseData(content, expectedLength).ConfigureAwait(false);
                            if (success)
                            {
                                var result = new ExperimentDataResult()
                                {
                                    Status = ExperimentDataStatus.Success,
                                    Data = responseData,
                                    StartOffset = contentRangeHeader.From.Value,
                                    TotalLength = contentRangeHeader.Length,
                                };

                                return (true, result);
                            }

                            // we only get stale data and end up waiting for data transfers to be re-requested.
                            // If we get too high a request rate, we can taper off the sampling until we are
                            // seeing and reporting appreciably new data.
                            try
                            {
                                await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
                            }
                            catch (TaskCanceledException)
                            {
                                return (false, null);
                            }
                            delayMs = Math.Min(4000, 2 * delayMs);
                            // Ends the do-while, so the method returns false after this single
                            // wait.
                            statusCode = HttpStatusCode.RequestedRangeNotSatisfiable;
                        }
                        else
                        {
                            _logger.LogError(
                                50005,
                                "Received response from instrument but failed to validate partial content header."
                                + "\r\n" + $"Expected offset: {offset}"
                                + "\r\n" + $"Response message:" + "\r\n" + response.ToString()
                            );

                            return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.InvalidResponse });
                        }
                    }
                    else if (statusCode is HttpStatusCode.NotFound)
                    {
                        // A 404 on a data request means the test id is unknown to the service; the
                        // caller then marks the context missing.
                        return (true, new ExperimentDataResult() { Status = ExperimentDataStatus.NoExperimentFound });
                    }
                    else if (statusCode is HttpStatusCode.RequestedRangeNotSatisfiable)
                    {
                        // Here a 416 means the bounded range could not be served, for example when
                        // the offset is at or beyond the current end of the data.
                        _logger.LogDebug($"Received Range Not Satisfiable. Retrying with unbounded requests until data becomes available.");

                        try
                        {
                            await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);

                            // continue jumps to the loop condition, which is false for 416, so
                            // after the delay the method returns false and the caller switches to
                            // the unbounded phase.
                            continue;
                        }
                        catch (TaskCanceledException)
                        {
                            return (false, null);
                        }
                    }
                    else
                    {
                        // Any other status, such as 400 or 403, is logged and returns false, which
                        // also moves the caller to the unbounded phase.
                        LogUnexpectedResponse(response);

                        return (false, null);
                    }
                }
            } while (statusCode is not HttpStatusCode.RequestedRangeNotSatisfiable);

            return (false, null);
        }

        /// <summary>
        /// Marks an experiment as completed.
        /// </summary>
        private async Task<(bool, CompletionStatus)> TryMarkExperimentCompleteAsync(Guid experimentId, CancellationToken cancellationToken)
        {
            string upperCaseExperimentId = experimentId.ToString().ToUpperInvariant();

            _logger.LogDebug(nameof(TryMarkExperimentCompleteAsync) + ": attempting to finish experiment " + upperCaseExperimentId + ".");

            // DELETE on the test path asks the service to close the test; it is retried like any
            // other request.
            using (var response = await RetryWithBackoff(ct =>
            {
                // DeleteAsync builds its own request message on every attempt, so the retry lambda
                // can call it repeatedly.
                return _httpClient.DeleteAsync("/tests/" + upperCaseExperimentId, ct);
            }, cancellationToken).ConfigureAwait(false))
            {
                if (response is null)
                {
                    return (false, CompletionStatus.Unknown);
                }

                // Each known status maps to a CompletionStatus; the bool is false only for no
                // response or an unrecognised status.
                switch (response.StatusCode)
                {
                    // 202 means the service accepted the completion.
                    case HttpStatusCode.Accepted:
                        _logger.LogDebug(nameof(TryMarkExperimentCompleteAsync) + ": successfully completed " + upperCaseExperimentId + ".");
                        return (true, CompletionStatus.Success);
                    // 409 means the service still considers the test running.
                    case HttpStatusCode.Conflict:
                        _logger.LogDebug(nameof(TryMarkExperimentCompleteAsync) + ": conflict while trying to complete test " + upperCaseExperimentId + ".");
                        // This result tells the client that we cannot mark the experiment as
                        // complete yet. It's safe to continue asking for data, in this case.
                        return (true, CompletionStatus.TestStillRunning);
                    // 404 means the service no longer knows the test id.
                    case HttpStatusCode.NotFound:
                        _logger.LogDebug(nameof(TryMarkExperimentCompleteAsync) + ": not found while trying to complete test " + upperCaseExperimentId + ".");
                        return (true, CompletionStatus.NoExperimentFound);
                    // Any other status is logged with the full response and reported as Unknown.
                    default:
                        LogUnexpectedResponse(response);
                        return (false, CompletionStatus.Unknown);
                }
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling method's name, so each log line names the request
        /// that got the response; ToString includes the status line and headers.
        /// </summary>
        private void LogUnexpectedResponse(HttpResponseMessage response, [CallerMemberName] string callerName = "")
        {
            _logger.LogError(
                50003,
                string.Format(CultureInfo.InvariantCulture, "{0}: Unexpected response: \r\n{1}", callerName, response.ToString()));
        }

        /// <summary>
        /// Makes one immediate attempt and then up to _retryLimit retries, with delays of 500,
        /// 1,000, 2,000 and then 4,000 ms. Any response other than 500, including 4xx, is returned
        /// for the caller to judge. Null means the token was cancelled or every attempt failed;
        /// with the default of 3 retries that is 4 attempts over about 3.5 s of delay.
        /// </summary>
        private async Task<HttpResponseMessage?> RetryWithBackoff(Func<CancellationToken, Task<HttpResponseMessage>> makeRequest, CancellationToken cancellationToken, [CallerMemberName] string caller = "")
        {
            // A token already cancelled makes no request at all.
            if (cancellationToken.IsCancellationRequested) { return null; }

            try
            {
                var response = await makeRequest(cancellationToken).ConfigureAwait(false);
                // A 500 response is disposed here, because the caller never sees it, and is
                // treated like a transport failure.
                if (response.StatusCode is HttpStatusCode.InternalServerError)
                {
                    using (response)
                    {
                        LogInternalServerError(caller);
                    }
                }
                else
                {
                    return response;
                }
            }
            catch (HttpRequestException hre)
            {
                // Transport failures such as a refused connection are logged and retried.
                LogRequestFailed(hre, caller);
            }
            catch (TaskCanceledException tce)
            {
                // TaskCanceledException is thrown both on cancellation and on an HttpClient
                // timeout; only the token separates the two, and only timeouts are retried.
                if (cancellationToken.IsCancellationRequested) { return null; }

                LogTimeout(tce, caller);
            }
            catch (NotSupportedException nse)
            {
                // These exceptions are logged as transient transfer failures and retried like the
                // others.
                LogTransientTransferFailure(nse, caller);
            }
            catch (InvalidOperationException ioe)
            {
                LogTransientTransferFailure(ioe, caller);
            }

            // Both the delay and the request observe the token; a cancellation during Task.Delay
            // raises TaskCanceledException, which the catch below turns into null.
            for (int delayMs = 500, i = 0; !cancellationToken.IsCancellationRequested && i < _retryLimit; i++)
            {
                try
                {
                    await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);

                    // The lambda is invoked again, so every retry builds and sends a fresh
                    // request.
                    var response = await makeRequest(cancellationToken).ConfigureAwait(false);
                    if (response.StatusCode is HttpStatusCode.InternalServerError)
                    {
                        using (response)
                        {
                            LogInternalServerError(caller);
                        }
                    }
                    else
                    {
                        return response;
                    }
                }
                catch (HttpRequestException hre)
                {
                    LogRequestFailed(hre, caller);
                }
                catch (TaskCanceledException tce)
                {
                    if (cancellationToken.IsCancellationRequested) { return null; }

                    LogTimeout(tce, caller);
                }
                catch (NotSupportedException nse)
                {
                    LogTransientTransferFailure(nse, caller);
                }
                catch (InvalidOperationException ioe)
                {
                    LogTransientTransferFailure(ioe, caller);
                }

                // perform back-off 500ms -> 1000ms -> 2000ms -> 4000ms -> ... Max 4000 ms.
                delayMs = Math.Min(4000, 2 * delayMs);
            }

            // We tried a bunch of times. We give up.
            return null;
        }

        /// <summary>
        /// Logged as a warning because RetryWithBackoff will usually try again.
        /// </summary>
        private void LogInternalServerError(string caller)
        {
            _logger.LogWarning(
                50000,
                string.Format(CultureInfo.InvariantCulture, "{0}: Instrument responded with internal server error.", caller),
                null
            );
        }

        /// <summary>
        /// Keeps the exception so the transport cause appears in the log.
        /// </summary>
        private void LogRequestFailed(HttpRequestException hre, string caller)
        {
            _logger.LogWarning(
                50001,
                string.Format(CultureInfo.InvariantCulture, "{0}: Request to instrument failed.", caller),
                hre
            );
        }

        /// <summary>
        /// Used only when the token is not cancelled, so these entries are genuine timeouts.
        /// </summary>
        private void LogTimeout(TaskCanceledException tce, string caller)
        {
            _logger.LogWarning(
                50002,
                string.Format(CultureInfo.InvariantCulture, "{0}: Request to instrument timed out.", caller),
                tce
            );
        }

        /// <summary>
        /// These are typically in response to a request where the instrument has
        /// not generated data in time for us to process it, and we observed a malformed
        /// request.
        /// </summary>
        private void LogTransientTransferFailure(Exception e, string caller)
        {
            _logger.LogWarning(
                50009,
                string.Format(CultureInfo.InvariantCulture, "{0}: Request to instrument failed to transfer data.", caller),
                e
            );
        }

        /// <summary>
        /// Throttles active-experiment polling to one request per _waitInterval by sleeping only
        /// the remaining part of the interval.
        /// </summary>
        private async Task WaitForExperimentPollingInterval(CancellationToken cancellationToken)
        {
            DateTime requestTime = DateTime.UtcNow;

            // The first call records the time and sends immediately; later calls measure against
            // the previous request.
            if (_lastRequestTime != DateTime.MinValue)
            {
                // For example, if 300 ms have passed since the last poll, elapsed is 300 ms and
                // the delay below lasts the remaining 700 ms.
                var elapsed = requestTime - _lastRequestTime;

                if (elapsed < _waitInterval)
                {
                    // A cancelled token makes this delay throw TaskCanceledException, which
                    // RetryWithBackoff catches and returns as null.
                    await Task.Delay(_waitInterval - elapsed, cancellationToken).ConfigureAwait(false);
                }

                // Records the time after any wait, so the next interval is measured from when this
                // request actually went out.
                _lastRequestTime = DateTime.UtcNow;
            }
            else
            {
                // Takes the first poll's timestamp so the second poll waits relative to it.
                _lastRequestTime = requestTime;
            }
        }

        /// <summary>
        /// Perform dispose-time clean-up.
        /// </summary>
        public void Dispose()
        {
            // Also disposes the handler it was built with, since HttpClient owns a handler passed
            // to its constructor by default; the client must not be used afterwards.
            _httpClient.Dispose();
        }
    }
}
