using System;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

using CalroVex.Thermal.Mercury.InstrumentSupport;

using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;



namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
   #region Heartbeat classes -------------------------------------------

   /// <summary>
   /// Class for periodically received status from every Mercury node, describing and summarizing
   /// the node status.
   /// </summary>
   /// 
   /// <remarks>
   /// This was written to perform well as a singular heartbeat but it is worthwhile to see if we
   /// can not just read it one byte at a time for debugging (assuming there is no perf hit).
   /// </remarks>
   ///
   public class MercuryHeartbeatStatus
      : MercuryStatus
      , IMercuryHeartbeat
   {
      #region Public Properties

      /// <summary>
      /// Fixed when the object is built and never read from the wire, so a clone keeps the role
      /// passed to its constructor.
      /// </summary>
      public MercuryNodeRole Role { get; protected set; }

      /// <summary>
      /// True if any of the three error bits in ModeStatus is set; the diagnostic, boot loader and
      /// experiment bits do not count.
      /// </summary>
      public bool HasActiveErrors { get { return IsCriticalErrorActive || IsMajorErrorActive || IsMinorErrorActive; } }

      /// <summary>
      /// Starts false and changes only when a heartbeat is read or copied in.
      /// </summary>
      public bool IsOnline { get; protected set; }

      /// <summary>
      /// Indicates whether or the node is currently in diagnostic mode.
      /// </summary>
      /// 
      public bool IsDiagMode { get { return CheckFlag(ModeStatus, 0x80); } }

      /// <summary>
      /// Set when a critical error is active on this communications node, that
      /// requires the system to be immediately shut down (power-off mains voltage)
      /// to prevent possible damage or injury.
      /// </summary>
      /// 
      public bool IsCriticalErrorActive { get { return CheckFlag(ModeStatus, 0x40); } }

      /// <summary>
      /// Set when a major error is active on this communications node, requiring
      /// further study and correction to allow operation to proceed.
      /// </summary>
      /// 
      public bool IsMajorErrorActive { get { return CheckFlag(ModeStatus, 0x20); } }

      /// <summary>
      /// Set when a minor error is active on this communications node, but that does
      /// not preclude current operation of the system.
      /// </summary>
      /// 
      public bool IsMinorErrorActive { get { return CheckFlag(ModeStatus, 0x10); } }

      /// <summary>
      /// Set when an experiment is currently initializing or running.
      /// </summary>
      /// 
      public bool IsExperimentActive { get { return CheckFlag(ModeStatus, 0x08); } }

      /// <summary>
      /// Indicates whether or the node is currently in calibration mode.
      /// </summary>
      /// 
      public bool IsCalibrationMode { get { return CheckFlag(ModeStatus, 0x04); } }

      /// <summary>
      /// Set when the node is ready to start an experiment sequence or calibration action.
      /// </summary>
      /// 
      public bool IsReadyForExperiment { get { return CheckFlag(ModeStatus, 0x02); } }

      /// <summary>
      /// Set when the current operating firmware is actually resident in the communication
      /// node boot loader. This has limited capabilities and generally will only allow communications
      /// sufficient for pre-operational diagnostics and boot loader actions (e.g. reloading or testing
      /// operational firmware).
      /// </summary>
      /// 
      public bool IsBootLoader { get { return CheckFlag(ModeStatus, 0x01); } }

      /// <summary>
      /// Set when one more more active user messages are pending on this node.
      /// </summary>
      /// 
      public bool IsUserMsgActive { get { return CheckFlag(ActiveMsgStatus, 0x80); } }

      /// <summary>
      /// Set when one more more active debug messages are pending on this node.
      /// </summary>
      /// 
      public bool IsDbgMsgActive { get { return CheckFlag(ActiveMsgStatus, 0x40); } }

      public ushort BootStatus { get; protected set; }

      public ushort ModeStatus { get; protected set; }

      public ushort ActiveMsgStatus { get; protected set; }

      public ushort Reserved2 { get; protected set; }

      public ushort Reserved3 { get; protected set; }

      public ushort Reserved4 { get; protected set; }

      public ushort Reserved5 { get; protected set; }

      public ushort Reserved6 { get; protected set; }
      #endregion

      #region Protected Methods
      /// <summary>
      /// Requires every bit of the mask to be set, so a mask with several bits matches only when
      /// all of them are on.
      /// </summary>
      private bool CheckFlag(ushort bits, ushort which)
      {
         return (bits & which) == which;
      }
      #endregion

      #region Constructor

      /// <summary>
      /// Class to hold a heartbeat (periodic) status that is returned by every Mercury node.
      /// </summary>
      /// 
      public MercuryHeartbeatStatus(uint id, MercuryNodeRole role)
         : base(id, "MercuryHeartbeatStatus")
      {
         Role = role;
         // A node counts as offline until its first heartbeat arrives.
         IsOnline = false;
      }

      /// <summary>
      /// Class to hold a heartbeat (periodic) status that is returned by every Mercury node (DEBUG).
      /// </summary>
      /// 
      public MercuryHeartbeatStatus(uint id, MercuryNodeRole role, ushort r2, ushort r3, ushort r4, ushort r5, ushort r6)
         : base(id, "MercuryHeartbeatStatus")
      {
         // This overload seeds the reserved fields so a heartbeat can be built by hand without
         // reading it from the wire.
         Role = role;
         IsOnline = false;
         Reserved2 = r2;
         Reserved3 = r3;
         Reserved4 = r4;
         Reserved5 = r5;
         Reserved6 = r6;
      }

      #endregion


      #region Public Methods
	   /// <summary>
	   /// Wire layout is a 4-byte online value followed by eight single bytes, 12 bytes in all,
	   /// read in this fixed order.
	   /// </summary>
	   public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
         int online = reader.ReadInt32();
         // Any positive value counts as online; zero and negative values count as offline.
         IsOnline = online > 0;
         // We are only writing the low byte, and not sending the high byte (zero)
         BootStatus = reader.ReadByte();
         ModeStatus = reader.ReadByte();
         ActiveMsgStatus = reader.ReadByte();
         Reserved2 = reader.ReadByte();
         Reserved3 = reader.ReadByte();
         Reserved4 = reader.ReadByte();
         Reserved5 = reader.ReadByte();
         Reserved6 = reader.ReadByte();
      }

      /// <summary>
      /// Must mirror ReadFromBinary field for field. The casts drop the high byte of each ushort,
      /// so a value above 255 does not survive the trip.
      /// </summary>
      public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
         // We are only writing the low byte, and not sending the high byte (zero)
         writer.Write(IsOnline ? 1 : 0);
         // The online flag goes out as a 4-byte int (1 or 0), which matches the ReadInt32 on the
         // reading side.
         writer.Write((byte)BootStatus);
         writer.Write((byte)ModeStatus);
         writer.Write((byte)ActiveMsgStatus);
         writer.Write((byte)Reserved2);
         writer.Write((byte)Reserved3);
         writer.Write((byte)Reserved4);
         writer.Write((byte)Reserved5);
         writer.Write((byte)Reserved6);
      }

      #region ToString
      public override string ToString()
      {
         StringBuilder sb = new StringBuilder();
         sb.AppendFormat("{0}: {1} {2} {3} [R{4} {5} {6} {7} {8} {9}]", Role, IsOnline, BootStatus, ModeStatus,
            ActiveMsgStatus, Reserved2, Reserved3, Reserved4, Reserved5, Reserved6);
         return sb.ToString();
      }
      #endregion

      #endregion

      #region Object Overrides 

      public override object Clone()
      {
         // Id and Role go through the constructor because CopyFrom does not copy Role.
         MercuryHeartbeatStatus clone = new MercuryHeartbeatStatus(this.Id, this.Role);
         clone.CopyFrom(this);
         return clone;
      }

      public override void CopyFrom(object o)
      {
         base.CopyFrom(o);
         // Runs after base.CopyFrom, so the base class has already seen the argument before the
         // null check here.
         CheckParameter.ForNull(o);
         MercuryHeartbeatStatus other = o as MercuryHeartbeatStatus;
         CheckParameter.ForAsFailure(other);
         IsOnline = other.IsOnline;
         ModeStatus = other.ModeStatus;
         BootStatus = other.BootStatus;
         ActiveMsgStatus = other.ActiveMsgStatus;
         Reserved2 = other.Reserved2;
         Reserved3 = other.Reserved3;
         Reserved4 = other.Reserved4;
         Reserved5 = other.Reserved5;
         Reserved6 = other.Reserved6;
      }

      #endregion
   }


   /// <summary>
   /// This response packet contains the hearbeat status.
   /// </summary>
   /// 
   /// <remarks>
   /// This response was implemented last minute and this implementation of the
   /// response may not effectively use the inheritance.  Refactors will be necessary
   /// See the "Get" command for a note about MercuryGetHearbeatStatusResponse that was not
   /// inherited from MercuryGetStatusResponse
   /// </remarks>  
   /// 
   public class MercuryGetHeartbeatStatusResponse
      : MercuryResponse, CalroVex.Common.MercuryDeviceSupport.IInstrumentItemBinaryWritable
   {
	   public MercuryHeartbeatStatus MercuryHeartbeatStatus
	   {
		   get; private set;
	   }

      /// <summary>
      /// The response owns its own heartbeat, and ReadFromBinary fills that object in place.
      /// </summary>
      public MercuryGetHeartbeatStatusResponse(uint heartbeatStatusId, MercuryNodeRole role) : base()
      {
	     MercuryHeartbeatStatus = new MercuryHeartbeatStatus(heartbeatStatusId, role);
      }

	  public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
      {
	     base.ReadFromBinary(reader, instrumentVersion);
		 // The heartbeat bytes follow directly after the response header that the base class
		 // reads.
		 this.MercuryHeartbeatStatus.ReadFromBinary(reader, instrumentVersion);
	  }

      /// <summary>
      /// This hides the base WriteToBinary rather than overriding it, so a call through a
      /// MercuryResponse reference runs the base version. This one writes no header.
      /// </summary>
      public new void WriteToBinary(BinaryWriter writer, int instrumentVersion)
      {
	     this.MercuryHeartbeatStatus.WriteToBinary(writer, instrumentVersion);
      }

      public override object Clone()
      {
          MercuryGetHeartbeatStatusResponse response= new MercuryGetHeartbeatStatusResponse(this.MercuryHeartbeatStatus.Id, this.MercuryHeartbeatStatus.Role);
          // The clone has to have the same runtime type as this object before CopyFrom runs.
          CheckParameter.ForMismatchedType(response, this);
          response.CopyFrom(this);
          return response;
      }
   }

   #endregion Heartbeat classes ---------------------------------------
}
