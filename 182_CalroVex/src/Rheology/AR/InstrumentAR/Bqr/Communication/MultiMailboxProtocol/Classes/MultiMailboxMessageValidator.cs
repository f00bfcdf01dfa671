/*
 * Adapts the shared multi-mailbox validator for checking incoming messages. It runs the inner
 * check, maps the inner error code to this validator's own code enum, and fills the "{0}"
 * placeholder in the inner detail text with the word that names the message side. A success from
 * the inner validator becomes an empty success response. The static map pairs each of the six
 * inner codes with the code of the same name here, so a code added to the inner enum has no
 * translation here unless an entry is added.
 */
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
   ///       The implementation of <see cref="IMultiMailboxMessageValidator" />
   ///       for the multi-mailbox protocol.
   ///    </para>
   /// </summary>
   public class MultiMailboxMessageValidator :
      IMultiMailboxMessageValidator
   {
      /// <summary>
      /// One-to-one table built once in the static constructor and shared by every instance; it is
      /// only read afterwards.
      /// </summary>
      private static readonly Immutable2.IImmutableDictionary<
         MultiMailboxValidatorValidateErrorCodes,
         MultiMailboxMessageValidatorValidateErrorCodes
      >
         _validateErrorCodesMap;

      private readonly IMultiMailboxValidator
         _multiMailboxValidator;

      static MultiMailboxMessageValidator()
      {
         // The arguments run in key, value order, so each pair of lines below is one mapping from
         // an inner code to a message code.
         _validateErrorCodesMap =
            ImmutableDictionary<
                  MultiMailboxValidatorValidateErrorCodes,
                  MultiMailboxMessageValidatorValidateErrorCodes
               >
               .Create
               (
                  MultiMailboxValidatorValidateErrorCodes.UnsupportedVersion,
                  MultiMailboxMessageValidatorValidateErrorCodes.UnsupportedVersion,
                  MultiMailboxValidatorValidateErrorCodes.PayloadSizeMismatch,
                  MultiMailboxMessageValidatorValidateErrorCodes.PayloadSizeMismatch,
                  MultiMailboxValidatorValidateErrorCodes.InvalidStatusCode,
                  MultiMailboxMessageValidatorValidateErrorCodes.InvalidStatusCode,
                  MultiMailboxValidatorValidateErrorCodes.InvalidTotalByteCount,
                  MultiMailboxMessageValidatorValidateErrorCodes.InvalidTotalByteCount,
                  MultiMailboxValidatorValidateErrorCodes.InvalidMailboxCount,
                  MultiMailboxMessageValidatorValidateErrorCodes.InvalidMailboxCount,
                  MultiMailboxValidatorValidateErrorCodes.ChecksumMismatch,
                  MultiMailboxMessageValidatorValidateErrorCodes.ChecksumMismatch
               );
      }

      /// <summary>
      ///    <para>
      ///       Constructs an instance of <see cref="MultiMailboxMessageValidator" />.
      ///    </para>
      /// </summary>
      /// <param name="multiMailboxValidator">
      ///    <para>
      ///       The multi-mailbox validator.
      ///    </para>
      /// </param>
      /// <exception cref="ArgumentNullException">
      ///    <para>
      ///       <paramref name="multiMailboxValidator" /> is null.
      ///    </para>
      /// </exception>
      public MultiMailboxMessageValidator(
         IMultiMailboxValidator multiMailboxValidator
      )
      {
         // The null check runs at construction, so a missing inner validator fails here and not on
         // the first Validate call.
         _multiMailboxValidator =
            multiMailboxValidator.ThrowIfNull( "multiMailboxValidator" );
      }

      /// <summary>
      ///    <para>
      ///       Validates a message.
      ///    </para>
      /// </summary>
      /// <param name="header">
      ///    <para>
      ///       The packet header.
      ///    </para>
      /// </param>
      /// <param name="payload">
      ///    <para>
      ///       The packet payload.
      ///    </para>
      /// </param>
      /// <returns>
      ///    <para>
      ///       A result indicating whether validation succeeded or failed.
      ///    </para>
      /// </returns>
      /// <exception cref="ArgumentNullException">
      ///    <para>
      ///       <paramref name="header" /> is null.
      ///    </para>
      /// </exception>
      public MultiMailboxMessageValidatorValidateResponse Validate(
         MultiMailboxMessageHeader header,
         IImmutableList<byte> payload
      )
      {
         // The header is checked before delegation, so a null header is reported under this
         // method's parameter name.
         header.ThrowIfNull( "header" );

         var innerResponse =
            _multiMailboxValidator
               .Validate( header, payload );

         // On success the inner detail is dropped, and a new parameterless response signals
         // success.
         if( innerResponse.Ok )
         {
            return new MultiMailboxMessageValidatorValidateResponse();
         }

         // Reached only on failure, where innerResponse.Error carries the inner code and its
         // detail text.
         var errorCode =
            _validateErrorCodesMap.Get( innerResponse.Error.Code );

         var errorMessage =
            innerResponse.Error.Detail;

         // Only the checksum and version messages contain the "{0}" slot; every other code keeps
         // the inner text unchanged.
         switch( errorCode )
         {
            case MultiMailboxMessageValidatorValidateErrorCodes.ChecksumMismatch:
               // For a checksum failure, "The checksum calculated for the {0} received ..."
               // becomes "The checksum calculated for the Message received ...", and every other
               // {0} in the text is replaced too.
               errorMessage =
                  string.Format
                  (
                     errorMessage,
                     "Message"
                  );
               break;
            case MultiMailboxMessageValidatorValidateErrorCodes.UnsupportedVersion:
               // For a rejected version 7, the text reads "Protocol version 7 is not supported by
               // the Receiver."
               errorMessage =
                  string.Format
                  (
                     errorMessage,
                     "Receiver"
                  );
               break;
         }

         // The two-argument constructor builds the failure response from the mapped code and the
         // filled-in message.
         return new MultiMailboxMessageValidatorValidateResponse
         (
            errorCode,
            errorMessage
         );
      }
   }
}
