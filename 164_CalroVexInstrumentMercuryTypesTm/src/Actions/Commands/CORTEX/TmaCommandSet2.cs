using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
    /// <summary>
    /// TMA MCA Cooler set Command
    /// 
    /// 
    /// </summary>
    public class TmaCmdSetMCACoolerCommand : MercuryCommand
    {
       
        /// <summary>
        /// Sent to the instrument as a 4-byte unsigned value, after the base header.
        /// </summary>
        public uint McaCoolerState { get; set; }

        public TmaCmdSetMCACoolerCommand(IMercuryCalibration response = null)
           : base(TMACommsSubCommandId.TmaCmdSetMCACoolerCommand,
               InstrumentCommandType.Action,
               "TmaCmdSetMCACoolerCommand")
        {
            // The cooler state defaults to zero until a caller sets it.
            McaCoolerState = 0;
        }

        /// <summary>
        /// Write the object in binary format, assumes writer not null
        /// Must set Response Type, SubCommand Code, Command Request Bit before Writing request.
        /// </summary>
        /// <param name="writer">Binary Writer</param>
        /// <param name="instrumentVersion">instrument version on Instrument</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The payload must follow the base header, so this write has to stay after the base
            // call.
            writer.Write(McaCoolerState);
        }

        public override string ToString()
        {
            return $"{nameof(TmaCmdSetMCACoolerCommand)}";
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // The null and type checks run after base.CopyFrom, so base copying has already
            // happened by the time a wrong argument is rejected.
            CheckParameter.ForNull(o);
            var other = o as TmaCmdSetMCACoolerCommand;
            CheckParameter.ForAsFailure(other);
            // Only the cooler state is specific to this type. Everything else comes from
            // base.CopyFrom.
            McaCoolerState = other.McaCoolerState;
        }

        /// <summary>
        /// Clone
        /// A new object is created with the same property values as this object.
        /// </summary>
        /// <returns>Clone object</returns>
        public override object Clone()
        {
            var temp = new TmaCmdSetMCACoolerCommand();
            temp.CopyFrom(this);
            return temp;
        }
    }


    /// <summary>
    /// TmaCmdGetMCACoolerCommand
    /// </summary>
    public class TmaCmdGetMCACoolerCommand : MercuryCommand
    {
        public int StatusCode { get; set; }

        public TmaCmdGetMCACoolerCommand() : base(
            TMACommsSubCommandId.TmaCmdGetMCACoolerCommand,
            InstrumentCommandType.GetProperty,
            "TmaCmdGetMCACoolerCommand")
        {
        }


        public override string ToString()
        {
            return $"{nameof(TmaCmdGetMCACoolerCommand)}";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>cloned object</returns>
        public override object Clone()
        {
            var temp = new TmaCmdGetMCACoolerCommand();
            // Guards against copying between different command types before CopyFrom runs.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
    }



    /// <summary>
    /// TmaCmdGetMCACoolerCommand response
    /// </summary>
    public class TmaCmdGetMCACoolerCommandResponse : MercuryResponse
    {
        public uint McaCoolerState { get; set; }

        #region overrides
        /// <summary>
        /// Read the response from binary
        /// </summary>
        /// <param name="reader">Binary Reader</param>
        /// <param name="instrumentVersion">instrument version on Instrument</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The response payload is read as a 4-byte unsigned value into the uint
            // property.
            McaCoolerState = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"Room Temperature Response: McaCoolerState {McaCoolerState} ";
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as TmaCmdGetMCACoolerCommandResponse;
            CheckParameter.ForAsFailure(other);
            // Copies only the cooler state; the base fields are copied by base.CopyFrom above.
            McaCoolerState = other.McaCoolerState;
        }

        /// <summary>
        /// Clone
        /// A new object is created with the same property values as this object.
        /// </summary>
        /// <returns>Clone object</returns>
        public override object Clone()
        {
            var temp = new TmaCmdGetMCACoolerCommandResponse();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
