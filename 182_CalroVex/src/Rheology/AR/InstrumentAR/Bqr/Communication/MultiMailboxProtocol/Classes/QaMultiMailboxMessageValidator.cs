/*
 * Test hook wrapped around a real message validator. While an error is set through
 * SetErrorToInject, Validate returns that error without consulting the inner validator.
 * ClearErrorToInject restores plain delegation.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
   public class QaMultiMailboxMessageValidator : IQaMultiMailboxMessageValidator, IMultiMailboxMessageValidator
   {
      private readonly IMultiMailboxMessageValidator
         _multiMailboxMessageValidator;

      /// <summary>
      /// Null means nothing is injected; otherwise it holds the response returned as it is by every
      /// Validate call until it is cleared.
      /// </summary>
      private MultiMailboxMessageValidatorValidateResponse
         _responseToInject = null;

      public QaMultiMailboxMessageValidator(
         IMultiMailboxMessageValidator multiMailboxMessageValidator
         )
      {
         _multiMailboxMessageValidator = multiMailboxMessageValidator.ThrowIfNull( "multiMailboxMessageValidator" );
      }

      public void SetErrorToInject(
         MultiMailboxMessageValidatorValidateErrorCodes errorCode,
         string errorMessage
         )
      {
         // Replaces any earlier injected error, and the same response object is handed out on each
         // later call.
         _responseToInject = new MultiMailboxMessageValidatorValidateResponse( errorCode, errorMessage );
      }

      public void ClearErrorToInject()
      {
         _responseToInject = null;
      }

      public MultiMailboxMessageValidatorValidateResponse Validate(
         MultiMailboxMessageHeader header,
         IImmutableList<byte> payload
         )
      {
         // The header is still null-checked while an error is injected, so a null header fails the
         // same way in both modes.
         header.ThrowIfNull( "header" );

         // If error response is set, return it
         if( _responseToInject != null )
         {
            return _responseToInject;
         }

         // With nothing injected, the call passes straight to the wrapped validator.
         return _multiMailboxMessageValidator.Validate( header, payload );
      }
   }
}
