/*
 * Holds the DTA calibration table read back from the instrument: a GUID, a list of
 * temperature/baseline pairs and, for instrument version 1 or later, the time the calibration was
 * applied. ReadFromBinary fills these from the binary reply after the base response. Write emits
 * the same data through an IWriter as a parent entity with one child entity per table point.
 * WriteToBinary routes binary output through that same Write path, and the instrument version
 * travels as the context argument, so reading and writing include the timestamp under the same
 * condition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdGetDtaCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// Starts with an empty list so that ReadFromBinary and ToString can use it before any data
        /// has been read.
        /// </summary>
        public TGACmdGetDtaCalibrationResponse()
        {
            TemperatureTableList = new List<TGADtaTable>();
        }

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.CalibrationTgaDta; }
        }

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        private UInt32 NumberOfPoints { get; set; }
        public List<TGADtaTable> TemperatureTableList { get; set; }
        public float CalGain { get; set; }
        public float Gain { get; set; }
        public float Factor { get; set; }
        public float ReferenceResistor { get; set; }
        public float ReferenceResistorOffset { get; set; }

        public bool IsValid
        {
            get
            {
                // No checks for now.
                return true;
            }
        }

        /// <summary>
        /// After the base data the reply holds 16 GUID bytes and a 32-bit point count. That many
        /// pairs of 32-bit floats follow, temperature then baseline. For version 1 or later a
        /// 64-bit DateTime in binary form comes last.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Clear the list.
            TemperatureTableList.Clear();

            // Read the base response.
            base.ReadFromBinary(reader, instrumentVersion);

            // An empty stream means no calibration data, so the GUID is marked empty and nothing
            // more is read.
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }
            GUID = new Guid(reader.ReadBytes(16));
            if (GUID == Guid.Empty)
            {
                // If the GUID is an empty GUID, then no values exist.
                return;
            }

            // A count of 3, for example, consumes 24 further bytes for the three pairs.
            NumberOfPoints = reader.ReadUInt32();
            for (UInt32 i = 0; i < NumberOfPoints; ++i)
            {
                TGADtaTable calibrationPoint = new TGADtaTable();
                calibrationPoint.Temperature = reader.ReadSingle();
                calibrationPoint.Baseline = reader.ReadSingle();
                TemperatureTableList.Add(calibrationPoint);
            }
            if (instrumentVersion >= 1)
            {
                // DateTime.FromBinary restores both the ticks and the kind that were packed into
                // the 64-bit value.
                DateTime timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the instrument version; any other type makes
            // this cast throw.
            int instrumentVersion = (int)context;
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, entityId);
            writer.WriteField(entityId, Fields.MessageId, GUID);
            var temperatureTable = TemperatureTableList;
            //Writing the size of the list 
            var count = temperatureTable.Count;
            // The count goes only into the legacy format; in the entity format the points are the
            // child entities linked below.
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; ++i)
            {
                // Each point gets its own child entity, and the parent gets a TemperaturesEntity
                // field pointing to it after the child's values are written.
                var childEntityId = writer.GetNextEntityId();
                var item = temperatureTable[i];
                writer.WriteField(childEntityId, Fields.TemperatureSingle, item.Temperature);
                writer.WriteField(childEntityId, Fields.BaselineTemperature, item.Baseline);
                // PositionInParent keeps the table order in the entity/attribute/value format, since child entities are
                // linked to the parent one by one.
                writer.WriteField(childEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.TemperaturesEntity, childEntityId);
            }
            if (instrumentVersion >= 1)
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied);
            }

            return entityId;
        }
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Binary output is produced by the shared helper from the IWriter-based Write, so
            // field order changes belong in Write.
            CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (TGADtaTable tgaDta in TemperatureTableList)
            {
                // Time Applied is repeated once for each table point, and an empty list yields
                // just the prefix.
                sb.Append(" Temperature: " + tgaDta.Temperature + " Baseline: " + tgaDta.Baseline + " Time Applied: " + TimeApplied.ToString("F"));
            }
            return "TGACmdGetDtaCalibrationResponse:" + sb;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGACmdGetDtaCalibrationResponse rhs = o as TGACmdGetDtaCalibrationResponse;
            CheckParameter.ForAsFailure(rhs);
            GUID = new Guid(rhs.GUID.ToByteArray());
            TemperatureTableList = rhs.TemperatureTableList.Clone() as List<TGADtaTable>;
            TimeApplied = rhs.TimeApplied;
        }

        public override object Clone()
        {
            TGACmdGetDtaCalibrationResponse clone = new TGACmdGetDtaCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
