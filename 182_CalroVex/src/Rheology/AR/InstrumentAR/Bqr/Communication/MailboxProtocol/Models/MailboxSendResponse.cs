/*
 * Result of a mailbox send. An instance built without arguments means success. The other
 * constructor wraps an error code and an optional message in a DetailedError that is held by the
 * ErrorResponse base.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models
{
   public sealed class MailboxSendResponse :
      ErrorResponse<DetailedError<MailboxSendErrorCodes, string>>,
      IEquatable<MailboxSendResponse>
   {
      /// <summary>
      /// Shared success instance built with the parameterless constructor; the attribute silences
      /// the analyzer rule against static readonly fields of mutable reference type.
      /// </summary>
      [SuppressMessage( "Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes" )]
      public static readonly MailboxSendResponse SUCCESS = new MailboxSendResponse();

      public MailboxSendResponse()
      {
         // Success
      }

      public MailboxSendResponse(
         MailboxSendErrorCodes errorCode,
         string errorMessage = null
      ) : base(
         new DetailedError<MailboxSendErrorCodes, string>(
            errorCode,
            errorMessage
         )
      )
      {
         // Fail
      }

      public bool Equals(
         MailboxSendResponse other
      )
      {
         // Equality is decided entirely by the base class's comparison of the held error.
         return base.Equals( other );
      }
   }
}
