/*
 * Holds a heat flow calibration: an identifier, an ordered list of temperature, ECurve and
 * baseline points and, for instrument version 2 and later, the time it was applied. ReadFromBinary
 * parses these in a fixed byte order after the base header. Write emits the same data as fields
 * through an IWriter, and WriteToBinary takes that IWriter path too. CopyFrom and Clone duplicate
 * the state, and the copy takes the result of the source list's Clone.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdGetHeatFlowCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        #region Constructors

        public SDTCmdGetHeatFlowCalibrationResponse() : base()
        {
            // The list starts empty so ReadFromBinary can append to it without a null check.
            ListOfCalibrationPoints = new List<MercuryHeatFlowCalibrationPoint>();
        }
        #endregion Constructors

        #region IBinaryReadWrite implmenetation

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The identifier is the first 16 bytes after the base data; the Guid constructor
            // throws if a short stream yields fewer bytes.
            GUID = new Guid(reader.ReadBytes(16));
            UInt32 numberOfPoints = reader.ReadUInt32();
            // Each point is three 32-bit floats (12 bytes), so a count of 3 consumes 36 bytes.
            // Points are appended, so any points already in the list are kept.
            for (int i = 0; i < numberOfPoints; i++)
            {
                ListOfCalibrationPoints.Add(new MercuryHeatFlowCalibrationPoint
                {
                    Temperature = reader.ReadSingle(),
                    ECurve = reader.ReadSingle(),
                    Baseline = reader.ReadSingle()
                });
            }

            // Versions below 2 carry no timestamp, and TimeApplied keeps its default DateTime.
            if (instrumentVersion >= 2)
            {
                // The 64-bit value is read in DateTime's binary form, which holds both the ticks
                // and the Kind.
                var time = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = time;
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the instrument version; any other object
            // makes this cast throw.
            var instrumentVersion = (int)context;
            var entityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, entityId);
            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.Both);

            var list = this.ListOfCalibrationPoints;
            int numberOfPoints = list.Count;
            // Only the legacy layout gets an explicit count; the other format gets one
            // CalibrationPoint link per point instead.
            writer.WriteLegacyFormatOnly(numberOfPoints);
            for (int i = 0; i != numberOfPoints; ++i)
            {
                // Each point gets its own entity id, which is then linked to the calibration
                // entity.
                var pointEntityId = writer.GetNextEntityId();
                var point = list[i];
                writer.WriteField(pointEntityId, Fields.TemperatureSingle, point.Temperature, TargetFormatFlags.Both);
                writer.WriteField(pointEntityId, Fields.ECurve, point.ECurve, TargetFormatFlags.Both);
                writer.WriteField(pointEntityId, Fields.BaselineTemperature, point.Baseline, TargetFormatFlags.Both);
                // The index is stored for the entity/attribute/value format so point order survives a round trip.
                writer.WriteField(pointEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.CalibrationPoint, pointEntityId);
            }

            // The timestamp is written under the same version test that ReadFromBinary uses.
            if (instrumentVersion >= 2)
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.Both);
            }

            return entityId;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Binary output goes through Write, so the field order and the version rule are kept
            // in one place.
            CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }
        #endregion IBinaryReadWrite implmenetation

        #region IMercuryCalibration implmeneation

        public override string ToString()
        {
            return "SDTCmdGetHeatFlowCalibrationResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            SDTCmdGetHeatFlowCalibrationResponse r = o as SDTCmdGetHeatFlowCalibrationResponse;
            CheckParameter.ForAsFailure(r);

            // The identifier is rebuilt from its bytes, which gives an equal Guid.
            GUID = new Guid(r.GUID.ToByteArray());
            ListOfCalibrationPoints.Clear();
            // If the list's Clone does not return a List of points, the `as` cast leaves this
            // property null.
            ListOfCalibrationPoints = r.ListOfCalibrationPoints.Clone() as List<MercuryHeatFlowCalibrationPoint>;
            TimeApplied = r.TimeApplied;

        }

        public override object Clone()
        {
            SDTCmdGetHeatFlowCalibrationResponse clone = new SDTCmdGetHeatFlowCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion IMercuryCalibration implmeneation

        /// <summary>
        /// This response always reports HeatFlow; the weight response reports Weight.
        /// </summary>
        public CalibrationTypes CalibrationType { get { return CalibrationTypes.HeatFlow; } }
        public Guid GUID { get; set; }
        public List<MercuryHeatFlowCalibrationPoint> ListOfCalibrationPoints { get; set; }
        public DateTime TimeApplied { get; set; }
        /// <summary>
        /// Always true; the points are not checked.
        /// </summary>
        public bool IsValid { get { return true; } }
    }
}
