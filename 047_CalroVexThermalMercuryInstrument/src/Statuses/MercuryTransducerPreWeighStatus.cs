/*
 * Decodes a transducer pre-weigh status, made of the state of 25 pans followed by four sequence
 * fields, and wraps it in a response that reads the base response first and then the status. Each
 * read rebuilds the pan list from scratch. The response's CopyFrom clones the inner status, so two
 * responses never share one status object.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;
using System.Text;


namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
   #region Status classes -------------------------------------------


   public class MercuryTransducerPreWeighStatus
      : MercuryStatus
   {
       #region Public Properties
       public Int32 CurrentPanPreWeighing { get; private set; }
       /// <summary>
       /// Holds one pan per slot, filled in stream order with tray numbers 1 to 25 after each read.
       /// </summary>
       public List<IPreWeighPan> PanData { get; private set; }
       public PreWeightState PreWeightState { get; private set; }
       public bool SequenceActive { get; private set; }
       public Int32 CyclesRemaining { get; private set; }
       #endregion Public Properties

       public MercuryTransducerPreWeighStatus()
          : base(50466826u, "MercuryTransducerPreWeighStatus")
      {
          PanData = new List<IPreWeighPan>();
      }

      #region Public Methods
      public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
          PanData.Clear();
          // Each pan takes 16 bytes: two 4-byte flags, where only the value 1 means true, and an
          // 8-byte weight. The 25 pans make 400 bytes, and the four trailing fields bring the
          // record to 416.
          for (int i = 0; i < 25; i++)
          {
            // C# evaluates arguments left to right, so the first flag read is the selection flag
            // and the second is availability; reordering the arguments would swap them.
            PanData.Add(new PreWeighPan(reader.ReadUInt32() == 1,reader.ReadUInt32() == 1,reader.ReadDouble(), i+1));
          };
          CurrentPanPreWeighing = reader.ReadInt32();
          PreWeightState = (PreWeightState)reader.ReadInt32();
          // As with the pan flags, any value other than 1 counts as not active.
          SequenceActive = reader.ReadUInt32() == 1;
          CyclesRemaining = (int)reader.ReadUInt32();
      }
      
      #region ToString
      /// <summary>
      /// The text reports only the four sequence fields; the pan data is left out.
      /// </summary>
      public override string ToString()
      {
          var builder = new StringBuilder();
          builder.AppendFormat(
              "CurrentPanPreWeighing:{0} PreWeightState:{1} SequenceActive:{2} CyclesRemaining:{3}",
              CurrentPanPreWeighing, PreWeightState, SequenceActive, CyclesRemaining);
          builder.AppendLine();
          return builder.ToString();
      }
      #endregion

      #endregion

      #region Object Overrides 

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         CheckParameter.ForNull(o);
         // Only the list is new; its pan objects are the source's, so changing a pan's properties
         // through one object shows in the other.
         var other = o as MercuryTransducerPreWeighStatus;
         CheckParameter.ForAsFailure(other);
          // The list is copied from the source, so a later read on either object replaces only
          // its own list and leaves the other's pans intact.
          PanData = new List<IPreWeighPan>(other.PanData);
          CurrentPanPreWeighing = other.CurrentPanPreWeighing;
         PreWeightState = other.PreWeightState;
         SequenceActive = other.SequenceActive;
         CyclesRemaining = other.CyclesRemaining;
      }

      public override object Clone()
      {
         var clone = new MercuryTransducerPreWeighStatus();
         clone.CopyFrom(this);
         return clone;
      }
      #endregion
   }

   #endregion Status classes ---------------------------------------

   #region Response classes -------------------------------------------

   /// <summary>
   /// This response packet contains transducer pre weight status.
   /// </summary>
   public class MercuryTransducerPreWeighStatusResponse
      : MercuryResponse
   {
       #region Public Properties
       public MercuryTransducerPreWeighStatus PreWeighStatus { get; private set; }
       #endregion Public Properties
       

       #region Public Methods

       public MercuryTransducerPreWeighStatusResponse() : base()
       {
           PreWeighStatus = new MercuryTransducerPreWeighStatus();
       }

	   public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
          base.ReadFromBinary(reader, instrumentVersion);
          // The base response fields come first in the stream, then the 416-byte status.
          PreWeighStatus.ReadFromBinary(reader, instrumentVersion);
	  }
         
      public override string ToString()
      {
          return PreWeighStatus.ToString();
      }

      #endregion

      #region Object Overrides 

       public override void CopyFrom(object o)
       {
           base.CopyFrom(o);
           CheckParameter.ForNull(o);
           var other = o as MercuryTransducerPreWeighStatusResponse;
           CheckParameter.ForAsFailure(other);
           // Cloning the inner status gives this response its own status and pan list, not a
           // reference to the source's.
           PreWeighStatus = other.PreWeighStatus.Clone() as MercuryTransducerPreWeighStatus;
       }

       public override object Clone()
       {
           var response = new MercuryTransducerPreWeighStatusResponse();
           CheckParameter.ForMismatchedType(response, this);
           response.CopyFrom(this);
           return response;
       }

      #endregion Object Overrides
   }

   #endregion Response classes ---------------------------------------

}
