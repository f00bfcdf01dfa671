/*
 * Handles real-time signal data through four types: a status that decodes a stream of floats, a
 * command that sends a list of integer signal values, a request command with no fields of its own,
 * and a response that decodes integer values. The status and the response each size their read
 * loop from the stream length at four bytes per value. In every type with a list, CopyFrom copies
 * the contents into that object's own list, so copies never share one list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
   #region Status classes -------------------------------------------

   public class MercuryRealTimeSignalsStatus
      : MercuryStatus
   {
      /// <summary>
      /// Holds the decoded values; SignalList hands out this same list, so callers can change it
      /// directly.
      /// </summary>
      private List<float> _signalList = new List<float>();

      public List<float> SignalList
      {
         get { return _signalList; }
      }

      public MercuryRealTimeSignalsStatus()
         : base(131074u, "MercuryRealTimeSignalsStatus")
      {
      }

      #region Public Methods
      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         // The count comes from the whole stream length, not the bytes left: a 40-byte stream
         // gives 10 floats. Values are added to what the list already holds, since it is not
         // cleared first.
         var numberOfValues = (int)(reader.BaseStream.Length) / sizeof(float);
         for (var index = 0; index < numberOfValues; index++)
         {
            _signalList.Add(reader.ReadSingle());
         }
      }
      #region ToString
      public override string ToString()
      {
          // With the values 1.5 and 2, in a culture that uses a dot, the result is "::1.5:2": the
          // leading ":" plus ":1.5" and ":2".
          string str = ":";
          foreach (float flt in _signalList)
              str += string.Format(":{0}", flt);
          return str;
      }
      #endregion

      #endregion

      #region Object Overrides
      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
          CheckParameter.ForNull(o);
          MercuryRealTimeSignalsStatus other = o as MercuryRealTimeSignalsStatus;
          CheckParameter.ForAsFailure(other);
          // Clearing first makes the copy replace this object's values instead of appending to
          // them.
          this._signalList.Clear();
          this._signalList.AddRange(other.SignalList);
      }

      public override object Clone()
      {
         MercuryRealTimeSignalsStatus clone = new MercuryRealTimeSignalsStatus();
         clone.CopyFrom(this);
         return clone;
      }
      #endregion
   }

   #endregion Status classes ---------------------------------------

   #region Command Classes ------------------------------------------

   public class MercurySetRealTimeSignalsCommand
      : MercuryCommand
   {
      private List<int> _signalList = new List<int>();

      public MercurySetRealTimeSignalsCommand()
         : base(65546u, InstrumentCommandType.Unknown, "MercurySetRealTimeSignalsCommand")
      {
      }

      #region Public Methods

      /// <summary>
      /// Base content goes first, then each signal as its four BitConverter bytes in list order, in
      /// the machine's byte order; three signals add 12 bytes.
      /// </summary>
      public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         base.WriteToBinary(writer, instrumentVersion);
         _signalList.ForEach(signal => writer.Write(BitConverter.GetBytes(signal)));
      }

      /// <summary>
      /// Values are written in the order they are added, and duplicates are kept.
      /// </summary>
      public void Add(int signal)
      {
         _signalList.Add(signal);
      }

	  #endregion


   #region Object Overrides 

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         CheckParameter.ForNull(o);
         MercurySetRealTimeSignalsCommand other = o as MercurySetRealTimeSignalsCommand;
         CheckParameter.ForAsFailure(other);
         this._signalList.Clear();
         this._signalList.AddRange(other._signalList);
      }

      public override object Clone()
      {
         MercurySetRealTimeSignalsCommand clone = new MercurySetRealTimeSignalsCommand();
         clone.CopyFrom(this);
         return clone;
      }
      #endregion
   }

   public class MercuryGetRealTimeSignalsCommand
      : MercuryCommand
   {
      public MercuryGetRealTimeSignalsCommand()
         : base(8u, InstrumentCommandType.Parameter, "MercuryGetRealTimeSignalsCommand")
      {
      }

      #region Object Overrides

      public override object Clone()
      {
         // Only the base state is copied, since this type adds no fields of its own.
         MercuryGetRealTimeSignalsCommand clone = new MercuryGetRealTimeSignalsCommand();
         clone.CopyFrom(this);
         return clone;
      }

      #endregion Object Overrides

   }


   #endregion Command Classes ---------------------------------------

   #region Response classes -------------------------------------------

   public class MercuryGetRealTimeSignalsResponse
      : MercuryResponse
   {
      #region public properties
      public List<int> Signals { get; set; }
      #endregion

      #region Constructors
      public MercuryGetRealTimeSignalsResponse()
         : base()
      {
         Signals = new List<int>();
      }
      #endregion

      #region Public Methods

      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         base.ReadFromBinary(reader, instrumentVersion);
         // The base fields are read first; the count is then the full stream length divided by
         // four, so a 16-byte stream gives 4 integers, each appended to Signals.
         Int64 numberOfValues = reader.BaseStream.Length / sizeof(float);
         for (Int64 index = 0; index < numberOfValues; index++)
         {
            Signals.Add(reader.ReadInt32());
         }
      }
      #region ToString
      public override string ToString()
      {
          return "MercuryGetRealTimeSignalsResponse";
      }
      #endregion

      #endregion

      #region Object Overrides 

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
          CheckParameter.ForNull(o);
          MercuryGetRealTimeSignalsResponse other = o as MercuryGetRealTimeSignalsResponse;
          CheckParameter.ForAsFailure(other);
          // The contents are copied into this object's own Signals list, so the two responses
          // don't share one list afterwards.
          this.Signals.Clear();
          this.Signals.AddRange(other.Signals);
      }

      public override object Clone()
      {
          MercuryGetRealTimeSignalsResponse clone = new MercuryGetRealTimeSignalsResponse();
         CheckParameter.ForMismatchedType(clone, this);
         clone.CopyFrom(this);
         return clone;
      }
      #endregion
   }

   #endregion Response  classes ---------------------------------------
}
