/*
 * Builds a guaranteed-delivery channel on top of the given multi-mailbox protocol for integration
 * tests. One CRC32-based checksum calculator is shared by the validator that checks packets and
 * the header factory that builds them. A timeout helper factory is driven by a time provider. Any
 * exception during construction is logged and then rethrown.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    internal static class GuaranteedDeliveryChannelFactory
    {
        public static IGuaranteedDeliveryChannel Create(IMultiMailboxProtocol multiMailboxProtocol, IDcrLogger dcrLogger)
        {
            try
            {
                ChecksumCrc32 checksum = new ChecksumCrc32();
                // The validator and the header factory both take this same calculator instance, so
                // the headers they build and the checks they make use one checksum scheme.
                GuaranteedDeliveryChecksumCalculator guaranteedDeliveryChecksumCalculator = new GuaranteedDeliveryChecksumCalculator(checksum);
                TimeProvider timeProvider = new TimeProvider();
                GuaranteedDeliveryValidator guaranteedDeliveryValidator = new GuaranteedDeliveryValidator(guaranteedDeliveryChecksumCalculator, dcrLogger);
                GuaranteedDeliveryHeaderFactory guaranteedDeliveryHeaderFactory = new GuaranteedDeliveryHeaderFactory(guaranteedDeliveryChecksumCalculator, dcrLogger);
                TimeoutHelperFactory timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);

                return new GuaranteedDeliveryChannel(
                    multiMailboxProtocol,
                    guaranteedDeliveryValidator,
                    guaranteedDeliveryHeaderFactory,
                    timeoutHelperFactory,
                    dcrLogger);
            }
            catch (Exception ex)
            {
                dcrLogger.Error(() => $"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}");
                // A bare throw rethrows the original exception with its stack trace intact after
                // it has been logged.
                throw;
            }
        }
    }
}
