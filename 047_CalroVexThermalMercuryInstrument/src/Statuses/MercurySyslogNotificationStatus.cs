using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

using BinaryReader = System.IO.BinaryReader;
using System.Collections;
using System.Diagnostics;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
   #region Status classes -------------------------------------------

   /// <summary>
   /// Decodes a 4-byte flag word into a system log entry by looking up its unique id in the
   /// instrument's message table.
   /// </summary>
   public class MercurySyslogNotificationStatus
      : MercuryStatus
   {
      List<MessageInfo> _allMessages;
      public bool ErrIgnore { get; set; }

      public bool ErrSet { get; set; }

      public bool ErrClr { get; set; }

      public SystemLogLevelEnum Level { get; set; }

      public InstrumentIdEnum InstrumentId { get; set; }

      public String GroupIdName { get; set; }

      public uint GroupIdNumber { get; set; }

      public String MessageIdName { get; set; }

      public uint MessageIdNumber { get; set; }

      public ushort UserNumber { get; set; }

      public String UniqueId { get; set; }

      public String FormattedMessage { get; set; }

      public String UnFormattedMessage { get; set; }

      public Guid UniqueMessageGuid { get; private set; }

      public IMercuryInstrument Instrument { get; set; }

      #region Constructors
      /// <summary>
      /// The first 4 bytes are read as a little-endian bit array. Bits 0–26 form the log id and
      /// bits 29–31 are the clear, set and ignore flags. Bits 27–28 are not read.
      /// </summary>
      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         BitArray flags = new BitArray(reader.ReadBytes(4));

         // Produces "0x" plus at least 7 hex digits, for example "0x000002A", to match
         // MessageInfo.UniqueId exactly.
         String uniqueLogId = String.Format("0x{0:X7}", ConvertBitsToUInt32(flags, 0, 27));

         /***NOTE*** 
         * Error ignored = user pressed the ignore button with no answer back from the user and/or the system/instrument
         * Error Clear = User pressed the clear button. 
         * Error set = An error is set. 
         * 
         * ErrClr code bit gets set continuously if the user does not respond and or clears the error. 
         * We will not show the error over again to the user.  Just keep continuously reading the code bits. 
         */
         ErrClr      = flags[29];
         ErrSet      = flags[30];
         ErrIgnore   = flags[31];

         //If _allmessages is not set. Somthing went wrong. Do not attempt to find and correct message. 
         if (_allMessages == null)
         {
            // With no message table there is nothing to look the id up in, so the entry is marked
            // unknown and keeps the id.
            SetUnknown(uniqueLogId);
            return;
         }

         //Check for the Unique Log ID
         Trace.WriteLine("Checking for message: " + DateTime.Now.ToString("hh.mm.ss.ffffff"));
         // The first entry with a matching id wins, and the match is case-sensitive.
         MessageInfo expectedMsg =  _allMessages.Find(i => i.UniqueId == uniqueLogId);
          
          MessageInfo clonedExpectedMsg;
          if(null == expectedMsg)
         {
            SetUnknown(uniqueLogId);
            return;
         }
         else
         {
            // A copy is taken so later work never changes the shared table entry.
            clonedExpectedMsg = (MessageInfo)expectedMsg.Clone();
         }

         /*Now we should have a valid message, fill in the correct fields.
           Step 1. Fill in the easy fields.
         */

         String modifiedMessage;

         //Do we have any special parameters to. 
         if (0 < clonedExpectedMsg.MessageParameters.Count)
         {
             /*
              * Only read data if the error has not been cleared.
              * If the user pressed ignore reader is no longer initialized.
              */
            if (!ErrClr)
            {
               /*     This code reads the unique data that goes with the message that has been posted. 
                *     At the moment if the data type is wrong we will just read whatever is there.
                *     it will surely give a bad message but at that point the system will be already reporting
                *     wrong data.  This should not happen because Mercury only changes messages with the Mercury version
                *     number.
                *     Start reading from the messagestart postion.
               */

               List<string> args = new List<string>();
               foreach (string item in clonedExpectedMsg.MessageParameters)
               {
                  try
                  {
                     // Once the stream runs out, the remaining parameters add no argument, so
                     // String.Format below may throw and fall back to the raw text.
                     if (reader.BaseStream.Position < reader.BaseStream.Length)
                     {
                        if (item == "int") { args.Add(reader.ReadInt32().ToString()); }
                        else if (item == "float") { args.Add(reader.ReadSingle().ToString()); }
                        else if (item == "double") { args.Add(reader.ReadDouble().ToString()); }
                        else if (item == "uint") { args.Add(reader.ReadUInt32().ToString()); }
                        //If we have an unknown type we will just read whatever is there. Hopefully this should rarely happen.
                        else
                        {
                           // An unknown type name still consumes 4 bytes to keep the stream
                           // aligned; an 8-byte parameter would throw that alignment off.
                           reader.ReadSingle();
                           args.Add(Resources.UnknownDataType);
                        }
                     }
                  }
                  catch (Exception)
                  {
                     // Any read failure puts a placeholder in that slot, so one bad value does not
                     // drop the whole message.
                     args.Add(Resources.FailedConvertDataToValues);
                  }
               };

               // A format string that asks for more arguments than were read throws a
               // FormatException, and the catch then falls back to the text without arguments.
               try { modifiedMessage = String.Format(clonedExpectedMsg.FormattedMessage, args.ToArray()); }

               catch (Exception e)
               {
                  // Instrument must not be null here or this handler throws too. A FormatException
                  // usually has no inner exception, so this log line may show only the prefix.
                  Instrument.Log.Debug("Exception caught in mercury syslog read from binary: " + e.InnerException, false);
                  modifiedMessage = clonedExpectedMsg.FormattedMessage;
               }
            }
            else
            {
               modifiedMessage = clonedExpectedMsg.FormattedMessage;                
            }
         }
         else
         {
            modifiedMessage = clonedExpectedMsg.FormattedMessage;                    
         }

         //SetFrom
         Level                = clonedExpectedMsg.Level;
         InstrumentId         = clonedExpectedMsg.InstrumentId;
         GroupIdName          = clonedExpectedMsg.GroupIdName;
         GroupIdNumber        = clonedExpectedMsg.GroupIdNumber;
         MessageIdName        = clonedExpectedMsg.MessageIdName;
         MessageIdNumber      = clonedExpectedMsg.MessageIdNumber;
         UserNumber           = clonedExpectedMsg.UserNumber;
         UniqueId             = clonedExpectedMsg.UniqueId;
         FormattedMessage     = modifiedMessage;
         UnFormattedMessage   = clonedExpectedMsg.UnFormattedMessage;

         //Make a new guid for differentiation
         UniqueMessageGuid = Guid.NewGuid();
      }
      /// <summary>
      /// Copies bits [arrayStart, arrayEnd) into the low bits of a zeroed 4-byte word. For example,
      /// bits 0–26 give a value below 0x8000000, which always fits in 7 hex digits.
      /// </summary>
      private static String ConvertBitsToUInt32(BitArray array, int arrayStart, int arrayEnd)
      {
         BitArray bits = new BitArray(new byte[4]);

         int j = 0;
         for (int i = arrayStart; i < arrayEnd; i++)
         {
            bits[j] = array[i];
            j++;
         }

         byte[] tmpArray = new byte[4];

         bits.CopyTo(tmpArray, 0);

         return String.Format("{0:X7}", BitConverter.ToUInt32(tmpArray, 0));
      }

      /// <summary>
      /// Instrument must not be null, since its message table is read here.
      /// </summary>
      public MercurySyslogNotificationStatus(IMercuryInstrument instrument)
         : base(131072u, "MercuryRealTimeSignalsStatus")
      {
         this.Instrument = instrument;
         _allMessages    = instrument.SystemLogMessages;
      }
      #endregion

      #region Object Overrides
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         CheckParameter.ForNull(o);
         MercurySyslogNotificationStatus other = o as MercurySyslogNotificationStatus;
         CheckParameter.ForAsFailure(other);

         this.ErrIgnore          = other.ErrIgnore;
         this.ErrSet             = other.ErrSet;
         this.ErrClr             = other.ErrClr;
         this.Level              = other.Level;
         this.InstrumentId       = other.InstrumentId;
         this.GroupIdName         = other.GroupIdName;
         this.GroupIdNumber       = other.GroupIdNumber;
         this.MessageIdName       = other.MessageIdName;
         this.MessageIdNumber     = other.MessageIdNumber;
         this.UserNumber          = other.UserNumber;
         this.UniqueId            = other.UniqueId;
         this.FormattedMessage    = other.FormattedMessage;
         this.UnFormattedMessage  = other.UnFormattedMessage;
         // The GUID is copied, so a clone counts as the same notification as its source.
         this.UniqueMessageGuid   = other.UniqueMessageGuid;
      }

      public override object Clone()
      {
         MercurySyslogNotificationStatus clone = new MercurySyslogNotificationStatus(this.Instrument);
         clone.CopyFrom(this);
         return clone;
      }
      #endregion

      /// <summary>
      /// Only some fields are reset: the flags, UnFormattedMessage and UniqueMessageGuid keep their
      /// earlier values, and no new GUID is made on this path.
      /// </summary>
      private void SetUnknown(String uniqueLogId)
      {
         Level             = SystemLogLevelEnum.SysLog_Unknown;
         InstrumentId      = InstrumentIdEnum.Instrument_ID_Current;
         GroupIdName       = "";
         GroupIdNumber     = 0;
         MessageIdName     = "";
         MessageIdNumber   = 0;
         // Marks the entry as having no matching user message number.
         UserNumber        = 2000;
         UniqueId          = uniqueLogId;
         FormattedMessage = String.Format(Resources.UnknownMessage + UniqueId);
      }
   }
   #endregion Status classes ---------------------------------------
}
