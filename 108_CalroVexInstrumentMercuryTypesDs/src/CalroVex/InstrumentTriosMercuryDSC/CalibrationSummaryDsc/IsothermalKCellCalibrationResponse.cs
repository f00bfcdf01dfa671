/*
 * Holds the result of an isothermal K-cell calibration: an identifier, the time it was applied,
 * and a list of entries that each carry a temperature, a measured heat, an actual heat and a
 * K-cell value. ReadFromBinary reads the base response fields first and then this class's fields.
 * WriteToBinary writes only this class's fields, in the same order. Write wraps WriteToBinary in a
 * memory stream and passes the resulting bytes to the entity writer. Clone and CopyFrom produce a
 * copy whose entry list and entry objects are new.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalibrationTypes = CalroVex.Thermal.Mercury.InstrumentSupport.CalibrationTypes;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    /// <summary>
    /// One calibration point made of four doubles, stored in the binary layout in the order they
    /// are declared here.
    /// </summary>
    public class IsothermalKcellEntry
    {
        public double Temperature { get; set; }
        public double MeasuredHeat { get; set; }
        public double ActualHeat { get; set; }
        public double KCell { get; set; }
    }

    public class IsothermalKCellCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        public IsothermalKCellCalibrationResponse()
        {
            Entries = new List<IsothermalKcellEntry>();
        }

        public CalibrationTypes CalibrationType => CalibrationTypes.IsothermalKCell;

        public Guid GUID { get; set; }

        /// <summary>
        /// Valid only when at least one entry exists, so a new instance, or one read with a zero
        /// count, reports false.
        /// </summary>
        public bool IsValid => Entries.Count > 0;

        public DateTime TimeApplied { get; set; }

        public List<IsothermalKcellEntry> Entries { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base fields come first in the stream, so they must be consumed before the GUID
            // is read.
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads the 16 bytes in the same order that Guid.ToByteArray writes them in
            // WriteToBinary.
            GUID = new Guid(reader.ReadBytes(16));
            // ToBinary and FromBinary keep the DateTimeKind along with the ticks.
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            var numEntries = reader.ReadInt32();
            // A negative count is rejected before any entry is read; a count larger than the
            // remaining data makes ReadDouble throw at the end of the stream.
            if (numEntries < 0)
            {
                throw new InvalidDataException("Invalid isothermal K cell entry count: " + numEntries);
            }

            // The list is replaced rather than appended to, so a reused instance does not keep
            // earlier entries.
            Entries = new List<IsothermalKcellEntry>();

            for (var index = 0; index < numEntries; index++)
            {
                // Initializer assignments run in the order written, so each entry takes 32 bytes.
                // For example, 3 entries follow a 16-byte GUID, an 8-byte time and a 4-byte count,
                // which is 124 bytes after the base part.
                Entries.Add(new IsothermalKcellEntry
                {
                    Temperature = reader.ReadDouble(),
                    MeasuredHeat = reader.ReadDouble(),
                    ActualHeat = reader.ReadDouble(),
                    KCell = reader.ReadDouble()
                });
            }
        }

        /// <summary>
        /// instrumentVersion does not change what is written, and the base fields are not written
        /// here.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(Entries.Count);

            foreach (var entry in Entries)
            {
                writer.Write(entry.Temperature);
                writer.Write(entry.MeasuredHeat);
                writer.Write(entry.ActualHeat);
                writer.Write(entry.KCell);
            }
        }

        public EntityId? Write(IWriter writer, 
            object context, 
            EntityId? entityIdToUse = null, 
            Immutable2.Keyword elementKeyword = null)
        {
            // The id is taken before any serialization and is returned as the result.
            EntityId thisId = writer.GetNextEntityId(entityIdToUse);

            using (var memoryStream = new MemoryStream())
            {
                using (var binaryWriter = new BinaryWriter(memoryStream))
                {
                    this.WriteToBinary(binaryWriter, 0);
                    // The whole serialized record is passed as one byte array to the legacy-format
                    // writer.
                    writer.WriteLegacyFormatOnly(memoryStream.ToArray());
                }
            }

            return thisId;
        }

        public override object Clone()
        {
            var clone = new IsothermalKCellCalibrationResponse();

            // Clone relies on CopyFrom for all copying, so the two stay consistent.
            clone.CopyFrom(this);

            return clone;
        }

        public override void CopyFrom(object o)
        {
            // The base part is copied even when o is not of this type.
            base.CopyFrom(o);

            var copyFrom = o as IsothermalKCellCalibrationResponse;

            // If o is of another type, this class's own fields stay unchanged.
            if (copyFrom == null)
            {
                return;
            }

            GUID = copyFrom.GUID;
            TimeApplied = copyFrom.TimeApplied;
            // New entry objects are built so that the copy and the source share no mutable
            // entries.
            Entries = new List<IsothermalKcellEntry>(copyFrom.Entries.Count);

            foreach (var copy in copyFrom.Entries)
            {
                Entries.Add(new IsothermalKcellEntry
                {
                    Temperature = copy.Temperature,
                    MeasuredHeat = copy.MeasuredHeat,
                    ActualHeat = copy.ActualHeat,
                    KCell = copy.KCell
                });
            }
        }
    }
}
