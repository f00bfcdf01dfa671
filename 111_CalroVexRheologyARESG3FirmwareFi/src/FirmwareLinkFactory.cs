/*
 * Builds firmware links over a given transport and can connect them before returning them. Create
 * pairs the transport with a new SHA1 checksum calculator and the shared timeout helper factory.
 * CreateAndConnectAsync wraps Create, spends the timeout on ConnectAsync, and reports failures
 * through the response object instead of throwing.
 */
namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    using CommonComponents.General;
    using FirmwareTransport;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public sealed class FirmwareLinkFactory : IFirmwareLinkFactory
    {
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        public FirmwareLinkFactory(ITimeoutHelperFactory timeoutHelperFactory)
        {
            _timeoutHelperFactory = timeoutHelperFactory ?? throw new ArgumentNullException(nameof(timeoutHelperFactory));
        }

        public IFirmwareLink Create(IFirmwareTransport firmwareTransport)
        {
            firmwareTransport = firmwareTransport ?? throw new ArgumentNullException(nameof(firmwareTransport));

            // NOTE: If we have multiple versions of the FirmwareLink we can use the Strategy Pattern here to 
            //       select the best version given a firmware transport.
            return new FirmwareLinkVersion1(firmwareTransport, new SHA1ChecksumCalculator(), _timeoutHelperFactory);
        }

        public async Task<FirmwareLinkDataResponse<IFirmwareLink>> CreateAndConnectAsync(IFirmwareTransport firmwareTransport, int timeoutMs, CancellationToken cancellationToken)
        {
            // This check is outside the try block, so a null transport throws rather than becoming
            // an error response.
            firmwareTransport = firmwareTransport ?? throw new ArgumentNullException(nameof(firmwareTransport));

            try
            {
                var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);
                var firmwareLink = Create(firmwareTransport);
                var connectResponse = await firmwareLink.ConnectAsync(timeoutHelper.GetRemainingTime(cancellationToken), cancellationToken)
                                                        .ConfigureAwait(continueOnCapturedContext: false);
                // On a failed connect the link is discarded and only the connect error code and
                // detail are passed on.
                if (!connectResponse.Ok)
                {
                    return new FirmwareLinkDataResponse<IFirmwareLink>(connectResponse.Error.Code, connectResponse.Error.Detail);
                }

                return new FirmwareLinkDataResponse<IFirmwareLink>(firmwareLink);
            }
            catch (Exception e)
            {
                // Any exception, including one raised by cancellation, becomes an Exception-coded
                // response carrying the exception's full text.
                return new FirmwareLinkDataResponse<IFirmwareLink>(FirmwareLinkErrorCodes.Exception, $"{e}");
            }
        }
    }
}
