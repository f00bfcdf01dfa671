// The SDT cortex temperature calibration get command, reply and set command named in the file
// name, written from their callers (SDTCortexNode, the SDT calibration summary and results file,
// the SDT temperature calibration view model). The get id 0x03000005 is the substatus the SDT
// results file reads the temperature calibration record from; the set id 0x03010005 pairs with it
// as the other SDT set ids pair with their get ids.
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// One row of the temperature calibration table: the measured temperature and its correct (known) value.
    /// </summary>
    public class SdtTemperatureOffsetTable : ICloneable, IDeepCopyableFrom
    {
        /// <summary>
        /// Correct is the known value and Measured the reading. Both travel as 4-byte floats,
        /// Correct first.
        /// </summary>
        public float Correct { get; set; }

        public float Measured { get; set; }

        /// <summary>
        /// Null or a different type goes to the CheckParameter checks before either value is read.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var from = o as SdtTemperatureOffsetTable;
            CheckParameter.ForAsFailure(from, null);

            Correct = from.Correct;
            Measured = from.Measured;
        }

        /// <summary>
        /// A new row filled by CopyFrom; both values are floats, so copy and original share no
        /// state.
        /// </summary>
        public object Clone()
        {
            var copy = new SdtTemperatureOffsetTable();
            copy.CopyFrom(this);
            return copy;
        }
    }

    /// <summary>
    /// Asks the instrument for the temperature calibration; the reply is SDTCmdGetTemperatureCalibrationResponse.
    /// </summary>
    public class SDTCmdGetTemperatureCalibrationCommand : MercuryCommand
    {
        public SDTCmdGetTemperatureCalibrationCommand() : base(0x03000005u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetTemperatureCalibrationCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetTemperatureCalibrationCommand);
        }

        /// <summary>
        /// The new command is checked against this one by CheckParameter.ForMismatchedType before
        /// CopyFrom. The get command has no fields of its own, so only base data is copied.
        /// </summary>
        public override object Clone()
        {
            SDTCmdGetTemperatureCalibrationCommand command = new SDTCmdGetTemperatureCalibrationCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// Temperature calibration: a GUID, a table of correct/measured pairs and, from version 2, the time applied.
    /// </summary>
    public class SDTCmdGetTemperatureCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable, ISupportTimeApplied
    {
        /// <summary>
        /// The table starts empty and non-null, so ToString, Write and CopyFrom work on zero rows
        /// for a reply that was never read.
        /// </summary>
        public SDTCmdGetTemperatureCalibrationResponse()
        {
            TemperatureTableList = new List<SdtTemperatureOffsetTable>();
        }

        /// <summary>
        /// Always Temperature, whatever the content.
        /// </summary>
        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Temperature; }
        }

        public Guid GUID { get; set; }

        public List<SdtTemperatureOffsetTable> TemperatureTableList { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Always true; no field is checked.
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the body the set command writes: 16 GUID bytes, a uint row count, Correct then
        /// Measured per row, and from version 2 an 8-byte DateTime.ToBinary value. Example: a
        /// version 2 reply with 2 rows takes 16 + 4 + 2 × 8 + 8 = 44 bytes after the header.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Clearing first means a reused reply keeps no rows from an earlier read, also on the
            // early returns below.
            TemperatureTableList.Clear();
            base.ReadFromBinary(reader, instrumentVersion);

            // An empty reply means no calibration is stored.
            if (reader.BaseStream.Length == 0)
            {
                // Only GUID is reset here; TimeApplied keeps the value it already had.
                GUID = Guid.Empty;
                return;
            }

            GUID = new Guid(reader.ReadBytes(16));
            // When the GUID read equals Guid.Empty, reading stops: no count, rows or time are
            // consumed and the table stays empty.
            if (GUID == Guid.Empty)
            {
                return;
            }

            // The count is read as sent and each row takes 8 bytes, so a count beyond the
            // remaining data makes ReadSingle throw EndOfStreamException.
            uint size = reader.ReadUInt32();
            for (uint i = 0; i < size; i++)
            {
                SdtTemperatureOffsetTable table = new SdtTemperatureOffsetTable();
                table.Correct = reader.ReadSingle();
                table.Measured = reader.ReadSingle();
                TemperatureTableList.Add(table);
            }

            if (instrumentVersion >= 2)
            {
                TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            }
        }

        /// <summary>
        /// context must be the instrument version as a boxed int. Any other type fails the cast
        /// with InvalidCastException, and null throws NullReferenceException. Each table row
        /// becomes its own entity, linked back to the response entity.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var instrumentVersion = (int)context;

            // Every response field below is written under this id, and the same id is returned.
            // entityIdToUse, when given, is passed on to GetNextEntityId.
            EntityId responseId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, responseId);

            writer.WriteField(responseId, Fields.MessageId, GUID, TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            var list = TemperatureTableList;
            var listCount = list.Count;

            // The row count goes only through WriteLegacyFormatOnly. Rows are joined to the
            // response through MeasuredTemperatureEntity, and PositionInParent, written with the
            // Modern flag, records each row's index from 0.
            writer.WriteLegacyFormatOnly((uint)listCount);
            for (int i = 0; i < listCount; i++)
            {
                var entryId = writer.GetNextEntityId();
                var entry = list[i];
                writer.WriteField(entryId, Fields.CorrectTemperature, entry.Correct);
                writer.WriteField(entryId, Fields.MeasuredTemperature, entry.Measured);
                writer.WriteField(entryId, Fields.PositionInParent, i, TargetFormatFlags.Modern);
                writer.WriteField(responseId, Fields.MeasuredTemperatureEntity, entryId);
            }

            // TimeApplied is written only from version 2, as in ReadFromBinary and the set
            // command.
            if (instrumentVersion >= 2)
            {
                writer.WriteFieldAsBinary(responseId, Fields.LocalTimestamp, TimeApplied);
            }

            return responseId;
        }

        /// <summary>
        /// The bytes come from InstrumentItemBase.WriteToBinaryUsingIWriter with this item, not
        /// from field-by-field writes as in the set command.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        /// <summary>
        /// One row with Measured 155.9 and Correct 156.6 gives
        /// "SDTCmdGetTemperatureCalibrationResponse: Measured: 155.9 Known: 156.6". An empty table
        /// gives the class name and a colon.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            foreach (SdtTemperatureOffsetTable t in TemperatureTableList)
            {
                sb.Append(" Measured: " + t.Measured + " Known: " + t.Correct);
            }
            return nameof(SDTCmdGetTemperatureCalibrationResponse) + ":" + sb;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var other = o as SDTCmdGetTemperatureCalibrationResponse;
            CheckParameter.ForAsFailure(other, null);

            // Rebuilding the GUID from its bytes gives an equal value.
            GUID = new Guid(other.GUID.ToByteArray());
            // The table comes from Clone on the other reply's list, cast with as. A result of any
            // other type leaves the table null.
            TemperatureTableList = other.TemperatureTableList.Clone() as List<SdtTemperatureOffsetTable>;
            TimeApplied = other.TimeApplied;
        }

        public override object Clone()
        {
            var clone = new SDTCmdGetTemperatureCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

    /// <summary>
    /// Sends a temperature calibration; its field order matches SDTCmdGetTemperatureCalibrationResponse.ReadFromBinary.
    /// </summary>
    public class SDTCmdSetTemperatureCalibrationCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// The table is created before InitWithCalibration, so it is non-null on both paths.
        /// Without a reply, the command has an empty table and a new GUID.
        /// </summary>
        public SDTCmdSetTemperatureCalibrationCommand(IMercuryCalibration response = null)
            : base(0x03010005u, InstrumentCommandType.Action, nameof(SDTCmdSetTemperatureCalibrationCommand))
        {
            TemperatureTableList = new List<SdtTemperatureOffsetTable>();
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }

        /// <summary>
        /// Only an SDTCmdGetTemperatureCalibrationResponse is accepted. Anything else, null
        /// included, throws ArgumentException before any field changes.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            SDTCmdGetTemperatureCalibrationResponse calResponse = response as SDTCmdGetTemperatureCalibrationResponse;
            if (calResponse == null)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetTemperatureCalibrationCommand COMMAND!");
            }

            // The list reference is taken, not copied, so rows later added to or changed in the
            // reply also show in this command, and the reverse.
            TemperatureTableList = calResponse.TemperatureTableList;
            GUID = calResponse.GUID;
            TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public List<SdtTemperatureOffsetTable> TemperatureTableList { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Writes field for field what the get reply reads: GUID bytes, the row count as uint,
        /// Correct then Measured per row, and the time from version 2. An empty table writes a
        /// count of 0 and no rows.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write((uint)TemperatureTableList.Count);
            foreach (SdtTemperatureOffsetTable t in TemperatureTableList)
            {
                writer.Write(t.Correct);
                writer.Write(t.Measured);
            }
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetTemperatureCalibrationCommand);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetTemperatureCalibrationCommand cmd = o as SDTCmdSetTemperatureCalibrationCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            // The rows come from Clone on the source command's list, not from its reference.
            TemperatureTableList = cmd.TemperatureTableList.Clone() as List<SdtTemperatureOffsetTable>;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            // The new GUID and empty table the parameterless constructor makes are both replaced
            // by CopyFrom.
            SDTCmdSetTemperatureCalibrationCommand clone = new SDTCmdSetTemperatureCalibrationCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
