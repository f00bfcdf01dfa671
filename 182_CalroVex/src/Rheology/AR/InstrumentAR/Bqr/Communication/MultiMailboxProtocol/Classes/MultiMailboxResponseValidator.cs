/*
 * Adapts the shared multi-mailbox validator for checking responses. It delegates the header and
 * payload checks, translates any inner error code into this validator's response code enum, and
 * fills the "{0}" placeholder in the inner detail text with the word that names the response side.
 * An inner success becomes an empty success response. The static map holds one entry for each of
 * the six inner codes, each paired with the response code of the same name, so the translation
 * depends on both enums staying in step.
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
   ///       The implementation of <see cref="IMultiMailboxResponseValidator" />
   ///       for the multi-mailbox protocol.
   ///    </para>
   /// </summary>
   public class MultiMailboxResponseValidator :
      IMultiMailboxResponseValidator
   {
      /// <summary>
      /// Translation table built once by the static constructor and read by every instance; it is
      /// never modified afterwards.
      /// </summary>
      private static readonly IImmutableDictionary<
         MultiMailboxValidatorValidateErrorCodes,
         MultiMailboxResponseValidatorValidateErrorCodes
      >
         _validateErrorCodesMap;

      private readonly IMultiMailboxValidator
         _multiMailboxValidator;

      static MultiMailboxResponseValidator()
      {
         // The arguments alternate between an inner code and its response code, so each pair of
         // lines is one mapping.
         _validateErrorCodesMap =
            ImmutableDictionary<
                  MultiMailboxValidatorValidateErrorCodes,
                  MultiMailboxResponseValidatorValidateErrorCodes
               >
               .Create
               (
                  MultiMailboxValidatorValidateErrorCodes.UnsupportedVersion,
                  MultiMailboxResponseValidatorValidateErrorCodes.UnsupportedVersion,
                  MultiMailboxValidatorValidateErrorCodes.PayloadSizeMismatch,
                  MultiMailboxResponseValidatorValidateErrorCodes.PayloadSizeMismatch,
                  MultiMailboxValidatorValidateErrorCodes.InvalidStatusCode,
                  MultiMailboxResponseValidatorValidateErrorCodes.InvalidStatusCode,
                  MultiMailboxValidatorValidateErrorCodes.InvalidTotalByteCount,
                  MultiMailboxResponseValidatorValidateErrorCodes.InvalidTotalByteCount,
                  MultiMailboxValidatorValidateErrorCodes.InvalidMailboxCount,
                  MultiMailboxResponseValidatorValidateErrorCodes.InvalidMailboxCount,
                  MultiMailboxValidatorValidateErrorCodes.ChecksumMismatch,
                  MultiMailboxResponseValidatorValidateErrorCodes.ChecksumMismatch
               );
      }

      /// <summary>
      ///    <para>
      ///       Constructs an instance of <see cref="MultiMailboxResponseValidator" />.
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
      public MultiMailboxResponseValidator(
         IMultiMailboxValidator multiMailboxValidator
         )
      {
         // The null check runs at construction, so a missing inner validator throws
         // ArgumentNullException here and not on the first Validate call.
         _multiMailboxValidator = multiMailboxValidator.ThrowIfNull( "multiMailboxValidator" );
      }

      /// <summary>
      ///    <para>
      ///       Validates a response.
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
      public MultiMailboxResponseValidatorValidateResponse Validate(
         MultiMailboxResponseHeader header,
         IImmutableList<byte> payload
         )
      {
         // Checked before delegation, so a null header is reported under this method's own
         // parameter name.
         header.ThrowIfNull( "header" );

         var innerResponse =
            _multiMailboxValidator
               .Validate( header, payload );

         // A passing inner result carries no detail worth keeping, so a parameterless success
         // response is returned.
         if( innerResponse.Ok )
         {
            return new MultiMailboxResponseValidatorValidateResponse();
         }

         // Only failures reach this point, and Error then holds both the inner code and its
         // message text.
         var errorCode =
            _validateErrorCodesMap.Get( innerResponse.Error.Code );

         var errorMessage =
            innerResponse.Error.Detail;

         // Only the checksum and version texts carry a "{0}" slot; every other code passes its
         // inner message through unchanged.
         switch( errorCode )
         {
            case MultiMailboxResponseValidatorValidateErrorCodes.ChecksumMismatch:
               // The checksum text becomes "The checksum calculated for the Response received does
               // not match ...", with each {0} filled the same way.
               errorMessage =
                  string.Format
                  (
                     errorMessage,
                     "Response"
                  );
               break;
            case MultiMailboxResponseValidatorValidateErrorCodes.UnsupportedVersion:
               // A rejected version 9 produces "Protocol version 9 is not supported by the
               // Sender."
               errorMessage =
                  string.Format
                  (
                     errorMessage,
                     "Sender"
                  );
               break;
         }

         // The failure response pairs the mapped code with the filled-in message.
         return new MultiMailboxResponseValidatorValidateResponse( errorCode, errorMessage );
      }
   }
}
