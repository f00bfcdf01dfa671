/*
 * Assembles a MultiMailboxProtocol for one channel on top of a given mailbox protocol, wiring in a
 * CRC-32 based checksum calculator, a validator, a header factory and a timeout helper factory.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace Trios.Bqr.IntegrationTests.MultiMailbox
{
    internal static class MultiMailboxProtocolFactory
    {
        public static IMultiMailboxProtocol Create(
            IMailboxProtocol mailboxProtocol, MultiMailboxChannel multiMailboxChannel, IDcrLogger dcrLogger)
        {
            try
            {
                var checksumCalculator = new ChecksumCrc32();
                // One checksum calculator instance is shared by the validator and the header
                // factory.
                var multiMailboxChecksumCalculator =
                    new MultiMailboxChecksumCalculator(checksumCalculator);
                                
                var timeProvider = new TimeProvider();
                var multiMailboxValidator =
                    new MultiMailboxValidator(multiMailboxChecksumCalculator, dcrLogger);
                var multiMailboxHeaderFactory =
                    new MultiMailboxHeaderFactory(multiMailboxChecksumCalculator, dcrLogger);
                                
                // This factory makes its own TimeProvider and TimeoutHelperFactory rather than
                // reusing any that the caller holds.
                var timeoutHelperFactory = new TimeoutHelperFactory(timeProvider);
                var multiMailboxProtocol =
                    new MultiMailboxProtocol(
                        mailboxProtocol, multiMailboxValidator, multiMailboxHeaderFactory, multiMailboxChannel, timeoutHelperFactory, dcrLogger);
                return multiMailboxProtocol;
            }
            catch (System.Exception ex)
            {
                // Construction failures are logged with the formatted exception and then rethrown
                // with a bare throw, so the original stack trace is kept.
                dcrLogger.Error(() => $@"{nameof(ex)}: {ExceptionFormatHelper.Format(ex)}");
                throw;
            }
        }
    }
}
