/*
 * Pairs a mailbox id with the receive error reported for it and gives the pair value equality, so
 * equal error events compare and hash alike. The hash combines both values once and is cached for
 * later calls, and Equals checks that hash before comparing the error and the id.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models
{
   public sealed class MailboxErrorReceivedEventArgs : IEquatable<
      MailboxErrorReceivedEventArgs>
   {
      /// <summary>
      /// Cached lazily by GetHashCode, and valid because MailboxId and Error keep their constructor
      /// values.
      /// </summary>
      private int? _hashCode;

      public MailboxErrorReceivedEventArgs(
         int mailboxId,
         DetailedError<MailboxReceiveErrorCodes, string> error
      )
      {
         MailboxId = mailboxId;
         Error = error;
      }

      public int MailboxId { get; private set; }

      public DetailedError<MailboxReceiveErrorCodes, string> Error { get; private set; }

      public bool Equals(
         MailboxErrorReceivedEventArgs other
      )
      {
         // Two null errors count as equal. If only this Error is null, the null-conditional yields
         // null and ?? turns it into false. If only other.Error is null, the comparison is left to
         // Error.Equals.
         return
            other != null &&
            GetHashCode().Equals( other.GetHashCode() ) &&
            (
               ( Error == null && other.Error == null ) ||
               ( Error?.Equals( other.Error ) ?? false )
            ) &&
            MailboxId.Equals( other.MailboxId );
      }

      public override bool Equals(
         object obj
      )
      {
         return
            obj is MailboxErrorReceivedEventArgs other &&
            this.Equals( other );
      }

      public override int GetHashCode()
      {
         return
            ( _hashCode ??
               ( _hashCode =
                  HashCodeHelper.Combine(
                     MailboxId,
                     Error
                  )
               )
            ).Value;
      }
   }
}
