using System;
using System.Threading;
using System.Threading.Tasks;
using Channels;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration;

namespace Trios.Bqr.TouchscreenLink.Handlers.PauseCalibration
{
    /// <inheritdoc />
    public sealed class PauseCalibrationRequestHandler : IPauseCalibrationsRequestHandler
    {
        /// <summary>
        /// Volatile so that ActionAsync, running on request threads, sees the latest delegate
        /// written by the channel reader loop without a lock. A null value means no calibration is
        /// currently running.
        /// </summary>
        private volatile Func<Task<GeometryCalibrationStatus>> _cancelCurrentCalibration;
        private readonly ITouchscreenLink _touchscreenLink;
        private readonly IDcrLogger _dcrLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="PauseCalibrationRequestHandler"/> class.
        /// </summary>
        /// <param name="touchscreenLink">touchscreenLink</param>
        /// <param name="cancelCurrentCalibrationChannel">cancelCurrentCalibrationChannel</param>
        /// <param name="timeoutMs">timeoutMs</param>
        /// <param name="dcrLogger">dcrLogger</param>
        public PauseCalibrationRequestHandler(ITouchscreenLink touchscreenLink , IChannel<Func<Task<GeometryCalibrationStatus>>> cancelCurrentCalibrationChannel, int timeoutMs, IDcrLogger dcrLogger)
        {
            // Kept only for the interface; ActionAsync does not use this value, nor the timeout
            // passed to it.
            TimeoutMs = timeoutMs;
            _touchscreenLink = touchscreenLink.ThrowIfNull(nameof(touchscreenLink));
            _dcrLogger = dcrLogger.ThrowIfNull(nameof(dcrLogger));
            // Starts a fire-and-forget reader loop from the constructor, so the handler begins
            // tracking the current calibration before any request arrives. The loop runs for the
            // life of the process.
            StartUpdateCancelCurrentCalibrationFunction(cancelCurrentCalibrationChannel);
        }
        /// <inheritdoc />
        public int TimeoutMs { get; private set; }

        /// <inheritdoc />
        public async Task<IRequestActionResponse> ActionAsync(ICommandArguments arguments, int timeoutMs, CancellationToken cancellationToken)
        {
            // Every failure is turned into an error response for the touchscreen rather than
            // propagated, so the request always gets a reply.
            try
            {
                _dcrLogger.Info(() => $"Entering {nameof(ActionAsync)}, {nameof(timeoutMs)}: {timeoutMs}, {nameof(arguments)}: {arguments}");
                // Copied to a local once so that a concurrent update from the channel loop cannot
                // change or null the delegate between the null check and the call.
                Func<Task<GeometryCalibrationStatus>> cancelCurrentCalibration = _cancelCurrentCalibration;
                if (cancelCurrentCalibration == null) // if no calibration in progress, just return success
                {
                    _dcrLogger.Info(() => $"No current calibration to cancel in {nameof(ActionAsync)}");
                    // Having no calibration to pause is not an error: the reply is Ok with
                    // IsCalibrationPaused false, which lets the touchscreen tell "nothing to
                    // pause" apart from a failure.
                    return new PauseCalibrationActionResponse(new PauseCalibrationActionModel(new PauseCalibrationDTO(false)));
                }
                // Awaits the cancellation itself, so the reply is sent only after the calibration
                // has reported its status. A null status is tolerated below and shown as Unknown.
                GeometryCalibrationStatus calibrationStatus = await cancelCurrentCalibration().ConfigureAwait(false);
                TouchscreenLinkNotificationHandler.NotifyInformation($" Pausing Calibration. Status: {calibrationStatus?.Status ?? CalibrationStatus.Unknown}.");
                _dcrLogger.Info(() => $"Calibration paused successfully in {nameof(ActionAsync)}, Status: {calibrationStatus?.Status ?? CalibrationStatus.Unknown}");
                // IsCalibrationPaused is true whatever status came back; only an exception
                // produces a failure reply.
                return new PauseCalibrationActionResponse(new PauseCalibrationActionModel(new PauseCalibrationDTO(true)));
            }
            catch(Exception ex)
            {
                _dcrLogger.Error(() => $"Unexpected exception in {nameof(ActionAsync)}: {ex}");
                // The error is both shown to the user and returned as the response, tagged with
                // the PauseCalibrationRequest command name.
                return TouchscreenLinkNotificationHandler.NotifyAndReturnError(RequestCommands.PauseCalibrationRequest.ToString(), ErrorCodes.UnExpectedException, null, ex);
            }
            finally
            {
                _dcrLogger.Info(() => $"Exiting {nameof(ActionAsync)}");
            }
        }
        
        /// <inheritdoc />
        public void Cancel()
        {
            //Do nothing
        }

        /// <inheritdoc />
        public IDeserializeRequestArgumentResponse DeserializeArguments(IImmutableList<byte> buffer)
        {
            _dcrLogger.Info(() => $"Entering {nameof(DeserializeArguments)}, {nameof(buffer)}: {buffer}");
            PauseCalibrationArguments arguments = PauseCalibrationArguments.Deserialize(buffer);
            IDeserializeRequestArgumentResponse response = new DeserializeRequestArgumentResponse(arguments);
            _dcrLogger.Info(() => $"Exiting {nameof(DeserializeArguments)} with response: {response}");
            return response;
        }
        /// <summary>
        /// async void: any exception thrown here cannot be observed by a caller. The loop never
        /// exits because it reads with CancellationToken.None.
        /// </summary>
        private async void StartUpdateCancelCurrentCalibrationFunction(IChannel<Func<Task<GeometryCalibrationStatus>>> cancelCurrentCalibrationChannel)
        {
            _dcrLogger.Info(() => $"Entering {nameof(StartUpdateCancelCurrentCalibrationFunction)}");
            while (true)
            {
                (ChannelOperationResult _, Func<Task<GeometryCalibrationStatus>> updateCancelCurrentCalibrationFunction) =  await cancelCurrentCalibrationChannel.ReadAsync(CancellationToken.None).ConfigureAwait(false);
                // Publishing null here marks the calibration as finished, and later pause requests
                // then reply with false.
                _cancelCurrentCalibration = updateCancelCurrentCalibrationFunction;
            }
        }
       
    }
    /// <summary>
    /// DTO for pausing the current active calibration
    /// </summary>
    public sealed class PauseCalibrationDTO : IEquatable<PauseCalibrationDTO>
    {
        /// <summary>
        /// Cached on first use; valid only while IsCalibrationPaused is never changed after
        /// construction.
        /// </summary>
        private int? _hashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="PauseCalibrationDTO"/>.
        /// </summary>
        /// <param name="isCalibrationPaused">IsCalibrationPaused</param>
        public PauseCalibrationDTO(bool isCalibrationPaused)
        {
            IsCalibrationPaused = isCalibrationPaused;
        }

        /// <summary>
        /// IsCalibrationPaused
        /// </summary>
        public bool IsCalibrationPaused { get; private set; }

        /// <inheritdoc />
        public bool Equals(PauseCalibrationDTO other) =>
            other != null
            && GetHashCode().Equals(other.GetHashCode())
            && IsCalibrationPaused.Equals(other.IsCalibrationPaused);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is PauseCalibrationDTO dto
            && Equals(dto);

        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
                IsCalibrationPaused
            );

        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(PauseCalibrationDTO leftSide, PauseCalibrationDTO rightSide) => ReferenceEquals(leftSide, null)
            ? ReferenceEquals(rightSide, null)
            : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(PauseCalibrationDTO leftSide, PauseCalibrationDTO rightSide) => !(leftSide == rightSide);
    }
    /// <summary>
    /// Encapsulates all class members related to the response of the PauseCalibration request.
    /// </summary>
    public sealed class PauseCalibrationActionResponse : IRequestActionResponse, IEquatable<PauseCalibrationActionResponse>
    {
        private int? _hashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="PauseCalibrationActionResponse"/> class.
        /// There is no need to have a parameterless overload (single parameter)
        /// because request will not always have data to send depending on the SecondaryCode.
        /// </summary>
        /// <param name="data"></param>
        public PauseCalibrationActionResponse(IRequestActionModel data) : this(true, data, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PauseCalibrationActionResponse"/> class.
        /// </summary>
        /// <param name="error"></param>
        public PauseCalibrationActionResponse(IRequestActionError error) : this(false, null, error)
        {
        }

        /// <summary>
        /// Ok is tied to which public constructor was used: data means true and an error means
        /// false, so Ok and Error never disagree.
        /// </summary>
        private PauseCalibrationActionResponse(bool ok, IRequestActionModel data, IRequestActionError error)
        {
            Ok = ok;
            Data = data;
            Error = error;
        }

        /// <inheritdoc />
        public bool Ok
        {
            get;
            private set;
        }
        /// <inheritdoc />
        public IRequestActionModel Data
        {
            get;
            private set;
        }
        /// <inheritdoc />
        public IRequestActionError Error
        {
            get;
            private set;
        }


        /// <inheritdoc />
        public bool Equals(PauseCalibrationActionResponse other) => other != null
                                           && GetHashCode().Equals(other.GetHashCode())
                                           && Ok.Equals(other.Ok)
                                           && (Data == null && other.Data == null || Data?.Equals(other.Data) == true)
                                           && (Error == null && other.Error == null || Error?.Equals(other.Error) == true);


        /// <inheritdoc />
        public override bool Equals(object obj) => obj is PauseCalibrationActionResponse pauseCalibrationActionResponse
            && Equals(pauseCalibrationActionResponse);

        /// <inheritdoc />
        public bool Equals(IRequestActionResponse obj) => obj is PauseCalibrationActionResponse pauseCalibrationActionResponse
            && Equals(pauseCalibrationActionResponse);

        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
            Ok,
            Data,
            Error);

        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(
            PauseCalibrationActionResponse leftSide,
            PauseCalibrationActionResponse rightSide)
            => ReferenceEquals(leftSide, null)
                ? ReferenceEquals(rightSide, null)
                : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(
            PauseCalibrationActionResponse leftSide,
            PauseCalibrationActionResponse rightSide) => !(leftSide == rightSide);
    }
    /// <summary>
    /// Encapsulates all class members related to the data portion of the response of the PauseCalibration Request.
    /// </summary>
    public sealed class PauseCalibrationActionModel
        : IRequestActionModel
            , IEquatable<PauseCalibrationActionModel>
    {
        /// <summary>
        /// The cached hash uses Data's hash, which is itself cached, so the pair stays consistent
        /// only while both are unchanged.
        /// </summary>
        private int? _hashCode;
        /// <summary>
        /// Initializes a new instance of the <see cref="PauseCalibrationActionModel" /> class.
        /// </summary>
        /// <param name="data">data encapsulating the PauseCalibrationRequest</param>
        public PauseCalibrationActionModel(PauseCalibrationDTO data)
        {
            Data = data;
        }

        /// <summary>
        /// data encapsulating the result of PauseCalibrationRequest.
        /// </summary>
        public PauseCalibrationDTO Data { get; private set; }

        /// <inheritdoc />
        public bool Equals(PauseCalibrationActionModel other) =>
            other != null
            && GetHashCode().Equals(other.GetHashCode())
            && Data.Equals(other.Data);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is PauseCalibrationActionModel pauseCalibrationActionModel
                                             && Equals(pauseCalibrationActionModel);



        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
            Data
        );

        /// <inheritdoc />
        public IImmutableList<byte> Serialize() => ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Data)));

        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(
            PauseCalibrationActionModel leftSide,
            PauseCalibrationActionModel rightSide)
            => ReferenceEquals(leftSide, null)
                ? ReferenceEquals(rightSide, null)
                : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(
            PauseCalibrationActionModel leftSide,
            PauseCalibrationActionModel rightSide) => !(leftSide == rightSide);
    }
    /// <summary>
    /// Encapsulates all class members related to the arguments of the PauseCalibration Request
    /// </summary>
    public sealed class PauseCalibrationArguments : ICommandArguments, IEquatable<PauseCalibrationArguments>
    {
        private int? _hashCode;
        /// <summary>
        /// Initializes a new instance of the <see cref="PauseCalibrationArguments" /> class.
        /// </summary>
        /// <param name="methodId">methodId</param>
        public PauseCalibrationArguments(Guid methodId)
        {
            MethodId = methodId;
        }
        /// <summary>
        /// MethodId
        /// </summary>
        public Guid MethodId { get; private set; }

        /// <inheritdoc />
        public bool Equals(PauseCalibrationArguments other) =>
            other != null
            && GetHashCode().Equals(other.GetHashCode())
            && MethodId.Equals(other.MethodId);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is PauseCalibrationArguments pauseCalibrationArguments
                                                   && Equals(pauseCalibrationArguments);

        /// <inheritdoc />
        public override int GetHashCode() => _hashCode ??= HashCodeHelper.Combine(
            MethodId
        );

        /// <summary>
        /// Pre-defined equality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator ==(PauseCalibrationArguments leftSide, PauseCalibrationArguments rightSide) => ReferenceEquals(leftSide, null)
            ? ReferenceEquals(rightSide, null)
            : leftSide.Equals(rightSide);

        /// <summary>
        /// Pre-defined inequality operator
        /// </summary>
        /// <param name="leftSide"></param>
        /// <param name="rightSide"></param>
        /// <returns></returns>
        public static bool operator !=(PauseCalibrationArguments leftSide, PauseCalibrationArguments rightSide) => !(leftSide == rightSide);
        /// <summary>
        /// Deserializes the argument from a byte-sequence
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static PauseCalibrationArguments Deserialize(IImmutableList<byte> bytes)
        {
            // Expects the whole buffer to be UTF-8 JSON. An empty or "null" payload makes
            // DeserializeObject return null rather than throw.
            string str = System.Text.Encoding.UTF8.GetString(System.Linq.Enumerable.ToArray(bytes));
            // Newtonsoft.Json binds the "methodId" property to the constructor parameter by name,
            // because the setter is private.
            return JsonConvert.DeserializeObject<PauseCalibrationArguments>(str);
        }

        /// <inheritdoc />
        public IImmutableList<byte> Serialize()
        {
            // Serializes the whole object, so the JSON has the form {"MethodId":"..."} and
            // round-trips through Deserialize.
            return ImmutableList<byte>.Create(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
        }
    }
}
