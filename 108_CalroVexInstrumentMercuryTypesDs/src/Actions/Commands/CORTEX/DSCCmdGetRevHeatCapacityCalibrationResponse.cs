/*
 * Holds a RevCp calibration reply: a GUID, a table of temperature and Cp rows, and, from
 * instrument version 7 on, a timestamp. ReadFromBinary decodes these from the reply's binary
 * layout after the base class has read its part. Write emits them through an IWriter to both the
 * legacy and the entity/attribute/value formats, and WriteToBinary reuses that path. The row-count
 * property, not the list length, drives reading and writing, so the two must stay in step.
 * CopyFrom and Clone build a separate instance, and IsValid checks every row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdGetRevHeatCapacityCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// Starts with an empty table so IsValid and Write work before any read, and sets Version
        /// to 10.
        /// </summary>
        public DSCCmdGetRevHeatCapacityCalibrationResponse()
            : base()
        {
            HeatCapacityTable = new List<HeatCapacityValues>();
            Version = 10;
        }

        public CalibrationTypes CalibrationType 
        { 
            get { return CalibrationTypes.RevCp; }
        }

        public System.Guid GUID
        {
            get;
            set;
        }

        public List<HeatCapacityValues> HeatCapacityTable
        {
            get;
            set;
        }

        public Int32 RevHeatCapacityTableRows
        {
            get;
            set;
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Clearing first means a reply that stops early leaves no rows from an earlier read on
            // this instance.
            HeatCapacityTable.Clear();
            RevHeatCapacityTableRows = 0;

            // The test is on the whole stream length, not on what remains after the base read; an
            // empty stream gives an empty GUID and no rows.
            if (reader.BaseStream.Length == 0)
                GUID = Guid.Empty;
            else
            {
                GUID = new Guid(reader.ReadBytes(16));
                // When the GUID is Guid.Empty, reading stops here with the table empty and the row
                // count zero.
                if (GUID == Guid.Empty)
                    return;

                // The count arrives as an unsigned 32-bit value; one above Int32.MaxValue turns
                // negative, and the loop below then reads no rows.
                RevHeatCapacityTableRows = (Int32)reader.ReadUInt32();
                HeatCapacityTable = new List<HeatCapacityValues>();
                for (int i = 0; i < RevHeatCapacityTableRows; i++)
                {
                    // Each row is 8 bytes, Temp then Cp as 4-byte floats; for example, 3 rows take
                    // 24 bytes after the count.
                    var hcv = new HeatCapacityValues
                    {
                        Temp = reader.ReadSingle(),
                        Cp = reader.ReadSingle()
                    };
                    HeatCapacityTable.Add(hcv);
                }

                // Only instrument version 7 and above carries the 8-byte timestamp, the same
                // cutoff Write uses.
                if (instrumentVersion > 6)
                {
                    long time = reader.ReadInt64();
                    DateTime dt = DateTime.MinValue;
                    try
                    {
                        // If FromBinary rejects the value, the trace line is written and
                        // TimeApplied gets DateTime.MinValue instead.
                        dt = DateTime.FromBinary(time);
                    }
                    catch 
                    {
                        Trace.WriteLine("FAILED TO CONVERT 8 BYTES TO THE DATE TIME OBJECT");
                    }
                    TimeApplied = dt;
                }
            }
        }

        /// <summary>
        /// Writes the parent entity's fields, then one child entity per row, and returns the
        /// parent's id. The context must be a boxed int holding the instrument version, or the cast
        /// throws.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            var version = (int)context;

            var entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);

            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.New | TargetFormatFlags.Legacy);

            // The loop is bounded by RevHeatCapacityTableRows, not by the list's Count, so that
            // value must not exceed HeatCapacityTable.Count.
            int count = RevHeatCapacityTableRows;
            writer.WriteLegacyFormatOnly(count);

            var values = HeatCapacityTable;
            for (int i = 0; i < count; i++)
            {
                var value = values[i];

                var childEntityId = writer.GetNextEntityId();
                writer.WriteField(childEntityId, Fields.TemperatureSingle, value.Temp, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                writer.WriteField(childEntityId, Fields.Capacity, value.Cp, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                // PositionInParent goes only to the entity/attribute/value format, where row order is carried
                // explicitly.
                writer.WriteField(childEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                // Links the row entity to the parent only after the row's own fields are written.
                writer.WriteField(entityId, Fields.HeatCapacityEntity, childEntityId);
            }

            //timestamp write
            if (version > 6)
                //legacy and new..converts DateTIem object to 8 byte[] 
                writer.WriteFieldAsBinary(entityId,  Fields.LocalTimestamp,  TimeApplied,  TargetFormatFlags.New | TargetFormatFlags.Legacy);


            return entityId;
        }
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // ok to use the IWritable Implementation when writing
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            return "DSCCmdGetRevHeatCapacityCalibrationResponse";
        }

        public override void CopyFrom(object o)
        {
            // Base fields are copied first; a null or non-matching argument is then rejected
            // through CheckParameter.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var source = o as DSCCmdGetRevHeatCapacityCalibrationResponse;
            CheckParameter.ForAsFailure(source, null);

            GUID = source.GUID;
            HeatCapacityTable = source.HeatCapacityTable.Clone() as List<HeatCapacityValues>;
            RevHeatCapacityTableRows = source.RevHeatCapacityTableRows;
            TimeApplied = source.TimeApplied;
        }

        public override object Clone()
        {
            var o = new DSCCmdGetRevHeatCapacityCalibrationResponse();
            o.CopyFrom(this);
            return o;
        }
        public DateTime TimeApplied { get; set; }

        public bool IsValid
        {
            // TrueForAll on an empty list returns true, so a reply with no rows counts as valid.
            get { return HeatCapacityTable.TrueForAll(x => x.IsValid); }
        }
    }
}
