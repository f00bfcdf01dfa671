using System;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal
{
    /// <summary>
    /// Command that reads the CTE cal constant from the FEP
    /// </summary>
    public class TmaCmdGetCTECalConstant : MercuryCommand
    {
        /// <summary>
        /// Message id 0x0600201D is a Get. The reply is TmaCmdGetCTECalConstantResponse.
        /// </summary>
        public TmaCmdGetCTECalConstant()
            : base(0x0600201D, InstrumentCommandType.GetProperty, "TmaCmdGetCTECalConstant")
        {
        }


        public override string ToString()
        {
            return "TmaCmdGetCTECalConstant";
        }


        public override object Clone()
        {

            TmaCmdGetCTECalConstant clone = new TmaCmdGetCTECalConstant();


            // Both objects must be of the same runtime type before CopyFrom is called.
            CheckParameter.ForMismatchedType(clone, this);


            clone.CopyFrom(this);


            return clone;
        }
    }

    /// <summary>
    /// This is the response for Set CTE cal - which is mostly the just the CTE cal constant
    /// </summary>
    public class TmaCmdGetCTECalConstantResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// Holds the CTE calibration as read from the instrument. It is written out through the
        /// IWriter path.
        /// </summary>
        public TmaCmdGetCTECalConstantResponse()
        {
        }

        public CalibrationTypes CalibrationType => CalibrationTypes.CTE;


        /// <summary>
        /// A GUID that uniquely identifies this particular instance of the calibration data.  A calibration command is 
        /// only valid if the GUID value specified in the command is the same as the calibration data stored by the 
        /// instrument.  We need this because TRIOS (mercury based) allows calibrations to be queued. Since we often run
        /// multiple calibrations in the same exp and these are all queued on the first pass, when we get to the second 
        /// cal, we need to know that the things we are calibrating are different than the instruments cal 
        /// (which from our POV hasn't been set yet).
        /// </summary>
        public Guid GUID { get; set; }


        /// <summary>
        /// This is the CTE Constant
        /// </summary>
        public double CTEConstant { get; set; }

        /// <summary>
        /// Time of the moment this calibration was taken.  
        /// </summary>
        public DateTime TimeApplied { get; set; }


        public bool IsValid => true;

        /// <summary>
        /// Layout after the base fields: 16-byte GUID, 8-byte DateTime, 8-byte double, 32 bytes in
        /// all.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The 16 bytes must match the write order used by TmaCmdSetCTECalConstant so that the
            // GUIDs compare equal.
            GUID = new Guid(reader.ReadBytes(sizeof(byte) * 16));

            DateTime ta = DateTime.FromBinary(reader.ReadInt64());
            TimeApplied = ta;

            CTEConstant = reader.ReadDouble();

        } // End ReadFromBinary method

        /// <summary>
        /// Writes the common item fields followed by the GUID, the time applied and the CTE constant.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // If entityIdToUse is given, it may be used in place of a newly allocated id.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            // Common item fields go under the same entity id before the calibration fields.
            InstrumentItemBase.Write(this, writer, entityId);

            // The GUID is stored under the MessageId field and the time under LocalTimestamp.
            // Readers must use these same field keys.
            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.All);
            writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.CTEConstant, CTEConstant, TargetFormatFlags.All);

            return entityId;
        } // End Write method

        /// <summary>
        /// Write the things that change to the writer.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The binary form is produced through the IWriter-based Write, not by writing the
            // bytes directly.
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        } // End WriteToBinary method


        public override string ToString()
        {
            return $"Set CTE Constant Response: " +
                   $"GUID: {GUID}, TimeApplied: {TimeApplied}, " +
                   $"CTEConstant: {CTEConstant}";
        }

        /// <summary>
        /// Does a deep copy of all the properties of this class
        /// </summary>
        public override void CopyFrom(object o)
        {

            // The base state is copied before the type check, and the three calibration fields
            // after it.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            TmaCmdGetCTECalConstantResponse other = o as TmaCmdGetCTECalConstantResponse;

            CheckParameter.ForAsFailure(other);


            // Guid and DateTime are value types, so plain assignment gives independent copies.
            GUID = other.GUID;
            TimeApplied = other.TimeApplied;
            CTEConstant = other.CTEConstant;
        }

        /// <summary>
        /// Clones
        /// </summary>
        public override object Clone()
        {

            TmaCmdGetCTECalConstantResponse c = new TmaCmdGetCTECalConstantResponse();


            c.CopyFrom(this);

            return c;
        }
    }

}
