using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
   /// <summary>
   ///    <para>
   ///       The implementation of <see cref="IMultiMailboxValidator" /> which
   ///       is used for validating multi-mailbox integration messages.
   ///    </para>
   /// </summary>
   public class MultiMailboxValidator :
      IMultiMailboxValidator
   {
      /// <summary>
      /// Configuration fixed at construction. No relation between the minimum and the maximum
      /// mailbox counts is enforced, so a minimum above the maximum rejects every count.
      /// </summary>
      private readonly byte
         _highestSupportedProtocolVersion;

      private readonly byte
         _minimumMailboxCount;

      private readonly byte
         _maximumMailboxCount;

      private readonly short
         _maximumTotalByteCount;

      private readonly IMultiMailboxStatusCodeValidator
         _statusCodeValidator;

      private readonly IMultiMailboxChecksumCalculator
         _checksumCalculator;


      /// <summary>
      ///    <para>
      ///       Constructs a <see cref="MultiMailboxValidator" />.
      ///    </para>
      /// </summary>
      /// <param name="highestSupportedProtocolVersion">
      ///    <para>
      ///       The highest supported protocol version.
      ///    </para>
      /// </param>
      /// <param name="minimumMailboxCount">
      ///    <para>
      ///       The minimum mailbox count.
      ///    </para>
      /// </param>
      /// <param name="maximumMailboxCount">
      ///    <para>
      ///       The maximum mailbox count.
      ///    </para>
      /// </param>
      /// <param name="maximumTotalByteCount">
      ///    <para>
      ///       The maximum total byte count.
      ///    </para>
      /// </param>
      /// <param name="statusCodeValidator">
      ///    <para>
      ///       The status code validator.
      ///    </para>
      /// </param>
      /// <param name="checksumCalculator">
      ///    <para>
      ///       The checksum calculator.
      ///    </para>
      /// </param>
      /// <exception cref="ArgumentNullException">
      ///    <para>
      ///       <paramref name="statusCodeValidator" /> is null.
      ///    </para>
      ///    <para>
      ///       -- OR --
      ///    </para>
      ///    <para>
      ///       <paramref name="checksumCalculator" /> is null.
      ///    </para>
      /// </exception>
      public MultiMailboxValidator(
         byte highestSupportedProtocolVersion,
         byte minimumMailboxCount,
         byte maximumMailboxCount,
         short maximumTotalByteCount,
         IMultiMailboxStatusCodeValidator statusCodeValidator,
         IMultiMailboxChecksumCalculator checksumCalculator
      )
      {
         _highestSupportedProtocolVersion =
            highestSupportedProtocolVersion;

         _minimumMailboxCount =
            minimumMailboxCount;

         _maximumMailboxCount =
            maximumMailboxCount;

         _maximumTotalByteCount =
            maximumTotalByteCount;

         _statusCodeValidator =
            statusCodeValidator.ThrowIfNull( "statusCodeValidator" );

         _checksumCalculator =
            checksumCalculator.ThrowIfNull( "checksumCalculator" );
      }

      /// <summary>
      ///    <para>
      ///       Validate an integration protocol message.
      ///    </para>
      /// </summary>
      /// <param name="header">
      ///    <para>
      ///       The header.
      ///    </para>
      /// </param>
      /// <param name="payload">
      ///    <para>
      ///       The payload.
      ///    </para>
      /// </param>
      /// <returns>
      ///    <para>
      ///       The result of validating the message.
      ///    </para>
      /// </returns>
      /// <exception cref="ArgumentNullException">
      ///    <para>
      ///       <paramref name="header" /> is null.
      ///    </para>
      /// </exception>
      public MultiMailboxValidatorValidateResponse Validate(
         MultiMailboxHeader header,
         IImmutableList<byte> payload
         )
      {
         header.ThrowIfNull( "header" );

         // The checksum covers the header fields and the payload, but not the checksum field
         // itself.
         var calculatedChecksum =
            _checksumCalculator
               .CalculateChecksum
               (
                  header.ProtocolVersion,
                  header.MailboxCount,
                  header.TotalByteCount,
                  header.StatusCode,
                  payload
               );

         // The checksum is checked first. If it mismatches, no other field is trusted, and this
         // error hides any other fault in the header.
         if( header.Checksum != calculatedChecksum )
         {
            // The {0} placeholders are left in on purpose, while the checksum values are
            // interpolated now. Callers must string.Format the result with a noun such as
            // "Message" or "Response".
            var errorMessage =
               "The checksum calculated for the {0} received does not match the checksum " +
               "included in the header of the {0} sent. A " +
               $"checksum value of {header.Checksum} was sent, but a checksum " +
               $"value of {calculatedChecksum} was " +
               "calculated from the received {0}.";

            return
               new MultiMailboxValidatorValidateResponse
               (
                  MultiMailboxValidatorValidateErrorCodes.ChecksumMismatch,
                  errorMessage
               );
         }

         // Version 0 is always rejected, so the valid range is 1 to the highest supported version,
         // inclusive.
         if( header.ProtocolVersion == 0 ||
             header.ProtocolVersion > _highestSupportedProtocolVersion
             )
         {
            // {0} is filled by the caller with the side that lacks support, such as "Sender" or
            // "Receiver".
            var errorMessage =
               $"Protocol version {header.ProtocolVersion} is not supported " +
               "by the {0}.";

            return
               new MultiMailboxValidatorValidateResponse
               (
                  MultiMailboxValidatorValidateErrorCodes.UnsupportedVersion,
                  errorMessage
               );
         }

         else if( !_statusCodeValidator.Validate( header.StatusCode ) )
         {
            return
               new MultiMailboxValidatorValidateResponse
               (
                  MultiMailboxValidatorValidateErrorCodes.InvalidStatusCode,
                  $"Received a status code of {header.StatusCode}, which is not a valid value."
               );
         }

         else if( header.TotalByteCount > _maximumTotalByteCount )
         {
            return
               new MultiMailboxValidatorValidateResponse
               (
                  MultiMailboxValidatorValidateErrorCodes.InvalidTotalByteCount,
                  $"Received a total byte count of {header.TotalByteCount} " +
                  $"bytes. Must be between 0 and {_maximumTotalByteCount}, inclusive."
               );
         }

         else if( header.TotalByteCount != payload.Count )
         {
            return
               new MultiMailboxValidatorValidateResponse
               (
                  MultiMailboxValidatorValidateErrorCodes.PayloadSizeMismatch,
                  $"Received a total byte count of {header.TotalByteCount} bytes, " +
                  $"byte received {payload.Count} bytes."
               );
         }

         else if( header.MailboxCount < _minimumMailboxCount ||
              header.MailboxCount > _maximumMailboxCount
              )
         {
            return
               new MultiMailboxValidatorValidateResponse
               (
                  MultiMailboxValidatorValidateErrorCodes.InvalidMailboxCount,
                  $"Received a mailbox count of {header.MailboxCount}. It must be " +
                  $"between {_minimumMailboxCount} and {_maximumMailboxCount}, inclusive."
               );
         }

         return new MultiMailboxValidatorValidateResponse();
      }
   }
}
