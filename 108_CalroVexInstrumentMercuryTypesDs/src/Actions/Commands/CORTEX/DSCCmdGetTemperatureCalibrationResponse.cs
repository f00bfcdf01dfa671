/*
 * Holds a DSC temperature calibration: a GUID, a list of measured and correct temperature pairs
 * and, for instrument versions above 6, the time it was applied. ReadFromBinary parses that layout
 * after the base response fields, while Write emits the same data through an IWriter as one entity
 * with a child entity per point, and WriteToBinary reuses that Write path. A FromDisk flag set at
 * construction changes only reading: when set, no padding pairs are skipped after short tables.
 * IsValid checks each point's correction size, and Clone and CopyFrom carry over the GUID, count,
 * time and list.
 */
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.MercuryDeviceSupport;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdGetTemperatureCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// Set only through the constructor and not copied by CopyFrom, so a clone always has it
        /// false.
        /// </summary>
        private readonly bool FromDisk;

        public DSCCmdGetTemperatureCalibrationResponse()
        {
            TemperatureTableList = new List<DSCTemperatureOffsetTable>();
            // Every new response starts with Version 8, whichever constructor is used.
            Version = 8;
        }

        public DSCCmdGetTemperatureCalibrationResponse(bool fromDisk) : this()
        {
            FromDisk = fromDisk;
        }

        #region ICalibration

        public CalibrationTypes CalibrationType { get { return CalibrationTypes.Temperature; } }

        public Guid GUID { get; set; }

        public uint NumberOfPoints { get; set; }

        public List<DSCTemperatureOffsetTable> TemperatureTableList { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reset first so a reused instance keeps no points from an earlier read, including
            // when the read stops early below.
            TemperatureTableList.Clear();
            NumberOfPoints = 0;

            base.ReadFromBinary(reader,instrumentVersion);

            // Checks total stream length, not remaining bytes; an empty stream leaves no
            // calibration, with the GUID cleared and the table empty.
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }

            GUID = new Guid(reader.ReadBytes(16));

            // A GUID equal to Guid.Empty ends the read here, leaving no points.
            if (GUID == Guid.Empty)
            {
                return;
            }

            // The count comes from the stream; each point is two floats, measured then correct, so
            // 3 points take 24 bytes.
            NumberOfPoints = reader.ReadUInt32();
            for (int i = 0; i < NumberOfPoints; i++)
            {
                var offset = new DSCTemperatureOffsetTable
                {
                    Measured = reader.ReadSingle(),
                    Correct = reader.ReadSingle(),
                };
                TemperatureTableList.Add(offset);
            }

            if (instrumentVersion > 6)
            {
                if (!FromDisk)
                {
                    // For versions above 6 the stream is expected to hold at least 5 point slots,
                    // so with fewer real points the unused pairs are read and discarded to reach
                    // the timestamp; for example 3 points means 2 pairs, 16 bytes, are skipped.
                    if (NumberOfPoints < 5)
                    {
                        for (int i = 0; i < (5 - NumberOfPoints); i++)
                        {
                            // ReSharper disable once UnusedVariable
                            float measuredTemperature = reader.ReadSingle();
                            // ReSharper disable once UnusedVariable
                            float correctTemperature = reader.ReadSingle();
                        }
                    }
                }
                // The time is stored as a 64-bit value in DateTime.ToBinary form.
                DateTime timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // The context must be a boxed int instrument version; any other context makes this
            // cast throw. It gates the timestamp below.
            var version = (int)context;

            var e = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write((IInstrumentItemWritable)this, writer, e);

            writer.WriteField(e, Fields.MessageId, GUID);
            var numberOfPoints = NumberOfPoints;
            // The point count goes to the legacy format only; the other format relies on the child
            // entities and their positions.
            writer.WriteLegacyFormatOnly(numberOfPoints);

            var temperatureTableList = TemperatureTableList;
            // Loops over NumberOfPoints, not the list length, so the list must hold at least that
            // many entries. No padding pairs are written, which matches reading with FromDisk set.
            for (int i = 0; i < numberOfPoints; i++)
            {
                var offset = temperatureTableList[i];
                var o = writer.GetNextEntityId();

                writer.WriteField(o, Fields.MeasuredTemperature, offset.Measured);
                writer.WriteField(o, Fields.CorrectTemperature, offset.Correct);
                // The position is written only in the entity/attribute/value format to keep the point order there.
                writer.WriteField(o, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                writer.WriteField(e, Fields.MeasuredTemperatureEntity, o);
            }

            if (version > 6)
            {
                writer.WriteFieldAsBinary(e, Fields.LocalTimestamp, TimeApplied);
            }
            return e;
        }
        #endregion ICalibration

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Produces binary output by routing through Write with an IWriter instead of writing
            // bytes here.
            InstrumentItemBase.WriteToBinaryUsingIWriter((IInstrumentItemWritable)this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            return "DSCCmdGetTemperatureCalibrationResponse";
        }

        #region Certification

        public DateTime TimeApplied { get; set; }

        public bool IsValid
        {
            get
            {
                if (TemperatureTableList == null)
                    return false;
                foreach (var point in TemperatureTableList)
                {
                    // A point fails when measured and correct differ by more than 20; measured 100
                    // and correct 125 differ by 25 and fail. An empty list counts as valid.
                    if (Math.Abs(point.Correct - point.Measured) > 20f)
                        return false;
                }
                return true;
            }
        }
        #endregion
        
        #region ICloneable

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "releasing object");
            var temperatureCalibrationResponse = o as DSCCmdGetTemperatureCalibrationResponse;
            CheckParameter.ForAsFailure(temperatureCalibrationResponse, "type should be set");

            // The GUID is rebuilt from its bytes, and the table list is replaced by the result of
            // Clone on the source's list.
            GUID = new Guid(temperatureCalibrationResponse.GUID.ToByteArray());
            NumberOfPoints = temperatureCalibrationResponse.NumberOfPoints;
            TimeApplied = temperatureCalibrationResponse.TimeApplied;
            TemperatureTableList.Clear();
            TemperatureTableList = temperatureCalibrationResponse.TemperatureTableList.Clone() as List<DSCTemperatureOffsetTable>;
        }

        public override object Clone()
        {
            var temperatureCalibrationResponse = new DSCCmdGetTemperatureCalibrationResponse();
            temperatureCalibrationResponse.CopyFrom(this);

            return temperatureCalibrationResponse;
        }
        #endregion ICloneable

    }
}
