using System;
using System.Collections.Generic;
using System.IO;

using Immutable2;

using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response carrying the temperature calibration table read from the instrument.
    /// </summary>
    public class TmaCmdGetTempCalResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// construct a default response
        /// use ReadFromBinary to populate this response
        /// </summary>
        public TmaCmdGetTempCalResponse()
        {
            // The list is created up front so that ReadFromBinary can call Clear on
            // it without a null check.
            TemperatureTableList = new List<TMATemperatureCalTable>();
        }

        public CalibrationTypes CalibrationType => CalibrationTypes.Temperature; public Guid GUID { get; set; }

        public uint NumberOfPoints { get; set; }

        public List<TMATemperatureCalTable> TemperatureTableList { get; set; }

        public DateTime TimeApplied { get; set; }

        #region Interface IMercuryCalibration implementation
        public bool IsValid { get { return true; } }
        #endregion

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Entries are cleared before reading, so a reused instance never keeps points from an
            // earlier read, even when the read returns early.
            TemperatureTableList.Clear();

            base.ReadFromBinary(reader, instrumentVersion);

            // instrument is ok to have empty responses
            if (reader.BaseStream.Length == 0)
            {
                // A zero-length stream counts as "no calibration": GUID becomes Empty,
                // NumberOfPoints becomes zero and TimeApplied keeps its earlier value. The check
                // uses the whole stream length, not the bytes remaining.
                GUID = Guid.Empty;
                NumberOfPoints = 0;
                return;
            }
            // The layout is an 8-byte TimeApplied, a 16-byte GUID, a 4-byte point count, then one
            // pair of floats per point. For example, 3 points take 8 + 16 + 4 + 3 × 8 = 52 bytes.
            // This is the same order that TmaCmdSetTempCal writes.
            var incomingTimeApplied = DateTime.FromBinary(reader.ReadInt64());
            TimeApplied = incomingTimeApplied;
            GUID = new Guid(reader.ReadBytes(16));
            // An empty GUID marks a stored calibration with no table. The count and points are
            // then not read, and NumberOfPoints is set to zero.
            if (GUID == Guid.Empty)
            {
                NumberOfPoints = 0;
                return;
            }
            NumberOfPoints = reader.ReadUInt32();
            // The count is not bounded. A count larger than the data present makes ReadSingle
            // throw EndOfStreamException partway through filling the list.
            for (var i = 0; i < NumberOfPoints; i++)
            {
                var table = new TMATemperatureCalTable();
                table.ObservedTemp = reader.ReadSingle();
                table.CorrectTemp = reader.ReadSingle();
                TemperatureTableList.Add(table);
            }
        }

        /// <summary>
        /// The header fields are written on this entity. Each point then becomes a child entity
        /// that is linked back through MeasuredTemperatureEntity.
        /// </summary>
        public new EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var thisEntityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, thisEntityId);
            writer.WriteFieldAsBinary(thisEntityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.Both);
            writer.WriteField(thisEntityId, Fields.MessageId, GUID);

            var myNumberOfPoints = NumberOfPoints;
            // The point count is written only in the legacy format. The new format records the
            // order through PositionInParent on each child instead.
            writer.WriteLegacyFormatOnly(myNumberOfPoints);
            var myTemperatureCalTableList = TemperatureTableList;
            // The loop runs to NumberOfPoints, not to the list count. The list must therefore hold
            // at least that many entries, or indexing throws ArgumentOutOfRangeException.
            for (int i = 0; i < myNumberOfPoints; i++)
            {
                var tableChildId = writer.GetNextEntityId();

                var calTableEntryItem = myTemperatureCalTableList[i];

                writer.WriteField(tableChildId, Fields.MeasuredTemperature, calTableEntryItem.ObservedTemp);
                writer.WriteField(tableChildId, Fields.CorrectTemperature, calTableEntryItem.CorrectTemp
                    );
                writer.WriteField(tableChildId, Fields.PositionInParent, i, TargetFormatFlags.NewFormat);
                writer.WriteField(thisEntityId, Fields.MeasuredTemperatureEntity, tableChildId);
            }
            return thisEntityId;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The binary form is produced through the IWriter path, not in the layout that
            // ReadFromBinary parses.
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            return $"{typeof(TmaCmdGetTempCalResponse).Name}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetTempCalResponse;
            CheckParameter.ForAsFailure(castedO);

            TimeApplied = castedO.TimeApplied;
            // A Guid is a value type, so building it from the bytes yields an equal value.
            GUID = new Guid(castedO.GUID.ToByteArray());
            NumberOfPoints = castedO.NumberOfPoints;
            // The list object held before is replaced, not emptied. Any other holder of that
            // same reference, such as a command built through InitWithCalibration, keeps its
            // entries.
            TemperatureTableList = castedO.TemperatureTableList.Clone() as List<TMATemperatureCalTable>;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetTempCalResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
