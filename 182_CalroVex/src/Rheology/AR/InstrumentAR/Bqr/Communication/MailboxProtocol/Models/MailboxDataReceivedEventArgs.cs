/*
 * Carries the bytes received from one mailbox together with that mailbox's index, and gives the
 * pair value equality and a hex summary for logging. Equals compares the cached hash first as a
 * cheap reject, then the data and the index. ToString caps the hex dump at a fixed byte limit.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.Models
{
   public sealed class MailboxDataReceivedEventArgs : IEquatable<
      MailboxDataReceivedEventArgs>
   {
      /// <summary>
      /// Filled on the first GetHashCode call and reused afterwards; this stays correct because
      /// both properties are assigned only once, in the constructor.
      /// </summary>
      private int? _hashCode;

      public MailboxDataReceivedEventArgs(
         int mailboxIndex,
         IImmutableList<byte> data
      )
      {
         MailboxIndex = mailboxIndex;
         Data = data;
      }

      public int MailboxIndex { get; private set; }

      public IImmutableList<byte> Data { get; private set; }

      public bool Equals(
         MailboxDataReceivedEventArgs other
      )
      {
         // Comparing hash codes first lets most unequal pairs fail without comparing the byte
         // lists.
         return
            other != null &&
            GetHashCode().Equals( other.GetHashCode() ) &&
            Data.Equals( other.Data ) &&
            MailboxIndex.Equals( other.MailboxIndex );
      }

      public override bool Equals(
         object obj
      )
      {
         // The type test is false for null, so a null argument returns false before the cast is
         // reached.
         return
            ( obj is MailboxDataReceivedEventArgs ) &&
            Equals( ( MailboxDataReceivedEventArgs ) obj );
      }

      public override int GetHashCode()
      {
         return
            ( _hashCode ??
               ( _hashCode =
                  HashCodeHelper.Combine(
                     MailboxIndex,
                     Data
                  )
               )
            ).Value;
      }

      public override string ToString()
      {
         const int bytesToInclude = 100;

         var mailboxIndex = string.Format
         (
            @"{0}: '{1}', ",
            "MailboxIndex",
            MailboxIndex
         );

         var data =
            "Data: " +
            FormatHelper.ToHex(
               Data,
               bytesToInclude
            );

         // With MailboxIndex 3, the result is "{ MailboxIndex: '3', Data: " followed by the hex
         // text from FormatHelper and a closing brace.
         return $"{{ {mailboxIndex}{data}}}";
      }
   }
}
