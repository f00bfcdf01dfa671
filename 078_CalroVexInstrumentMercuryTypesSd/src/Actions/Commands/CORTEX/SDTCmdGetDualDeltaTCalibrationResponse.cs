/*
 * Holds dual delta-T and delta-T baseline calibration tables for an instrument response. Each
 * class reads them from the instrument's binary stream and writes them back as an IWriter entity
 * graph. A read takes the base header through the base class, then a 16-byte GUID, a point count,
 * the points and, from version 2 on, a DateTime stored in ToBinary form. From version 4 on, a read
 * always consumes 320 points, and Write pads its output to 320 by repeating the last real point,
 * so both sides deal in 320 entries. WriteToBinary passes the object to
 * InstrumentItemBase.WriteToBinaryUsingIWriter together with the version, and Clone builds a new
 * instance and fills it with CopyFrom.
 */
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

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Reports CalibrationTypes.DualDeltaT and links each point to the parent with a
    /// DualDeltaTPointEntity field; IsValid always returns true.
    /// </summary>
    public class SDTCmdGetDualDeltaTCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable, ISupportTimeApplied
    {
        /// <summary>
        /// Starts with an empty point list and with the inherited Version set to 4, the layout that
        /// reads and writes 320 points.
        /// </summary>
        public SDTCmdGetDualDeltaTCalibrationResponse()
        {
            DualDeltaTList = new List<SDTDualDeltaTPoints>();
            Version = 4;
        }
        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.DualDeltaT; }
        }
        public Guid GUID { get; set; }
        public List<SDTDualDeltaTPoints> DualDeltaTList { get; set; }
        /// <summary>
        /// Count of meaningful points. After a version-4 read the list holds 320 entries while this
        /// keeps the count read from the stream, for example 5.
        /// </summary>
        public int NumberofPoints { get; set; }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Clearing first lets the same instance be read again without adding to the old
            // points.
            DualDeltaTList.Clear();
            base.ReadFromBinary(reader, instrumentVersion);
            // Tests the length of the whole stream, not the bytes left in it. An empty stream
            // leaves an empty GUID and no points.
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }
            GUID = new Guid(reader.ReadBytes(16));
            // An all-zero GUID ends the read before the count, the points and the timestamp.
            if (GUID == new Guid())
                return;
            NumberofPoints = reader.ReadInt32();
            // Older layouts hold exactly NumberofPoints triples of 4-byte floats, in the order
            // Temperature, SampleDeltaT, ReferenceDeltaT.
            if (instrumentVersion < 4)
            {
                for (var i = 0; i < NumberofPoints; i++)
                {
                    var tp = new SDTDualDeltaTPoints
                    {
                        Temperature = reader.ReadSingle(),
                        SampleDeltaT = reader.ReadSingle(),
                        ReferenceDeltaT = reader.ReadSingle(),
                    };
                    DualDeltaTList.Add(tp);
                }
            }
            // The count read above does not bound this loop: 320 triples, 3,840 bytes, are
            // consumed whatever NumberofPoints says.
            if (instrumentVersion >= 4)
            {
                //Fill to 320 pts.
                for (var i = 0; i < 320; i++)
                {
                    var tp = new SDTDualDeltaTPoints
                    {
                        Temperature = reader.ReadSingle(),
                        SampleDeltaT = reader.ReadSingle(),
                        ReferenceDeltaT = reader.ReadSingle(),
                    };
                    DualDeltaTList.Add(tp);
                }
            }

            //If version >= 2 data was written with binary times and not raw ticks.  New 6.0.0.456
            if (instrumentVersion >= 2)
            {
                // The 8 bytes are a DateTime.ToBinary value; FromBinary decodes them and also
                // restores the DateTimeKind.
                var dt = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = dt;
            }

        }
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // context must be a boxed int that carries the target version; any other object makes
            // this unboxing cast throw InvalidCastException.
            var version = (int)context;
            // Uses entityIdToUse when one is given, otherwise the writer's next id; every point
            // entity below is linked back to this id.
            var me = writer.GetNextEntityId(entityIdToUse);

            var baseStructureEntity = CalroVex.MercuryDeviceSupport.InstrumentItemBase.Write(this, writer, me);

            writer.WriteField(me, Fields.MessageId, this.GUID);
            var pointsList = this.DualDeltaTList;
            // The count is written only for the legacy format, while each point's index goes out
            // as PositionInParent only for non-legacy targets.
            writer.WriteLegacyFormatOnly(this.NumberofPoints);

            // pt is the last real point and is kept for padding. This index needs NumberofPoints
            // to be at least 1 and no larger than the list length.
            SDTDualDeltaTPoints pt = pointsList[NumberofPoints - 1];
            int i;
            for (i = 0; i < this.NumberofPoints; i++)
            {
                // Each point gets its own entity holding three floats and its position, and the
                // parent receives a field that points to it, in list order.
                var thePointEntityId = writer.GetNextEntityId();
                var point = pointsList[i];

                writer.WriteField(thePointEntityId, Fields.TemperatureSingle, point.Temperature);
                writer.WriteField(thePointEntityId, Fields.SampleDeltaT, point.SampleDeltaT);
                writer.WriteField(thePointEntityId, Fields.ReferenceDeltaT, point.ReferenceDeltaT);
                writer.WriteField(thePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                writer.WriteField(me, Fields.DualDeltaTPointEntity, thePointEntityId);
            }

            //allows the FW to read correctly
            if (version >= 4)
            {
                // Continues i from NumberofPoints. With 5 points, this writes 315 copies of point
                // 4 at positions 5 through 319, which makes 320 in all.
                for (i = NumberofPoints; i < 320; i++)
                {
                    var thePointEntityId = writer.GetNextEntityId();

                    writer.WriteField(thePointEntityId, Fields.TemperatureSingle, pt.Temperature);
                    writer.WriteField(thePointEntityId, Fields.SampleDeltaT, pt.SampleDeltaT);
                    writer.WriteField(thePointEntityId, Fields.ReferenceDeltaT, pt.ReferenceDeltaT);
                    writer.WriteField(thePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                    writer.WriteField(me, Fields.DualDeltaTPointEntity, thePointEntityId);
                }
            }

            // The timestamp goes through WriteFieldAsBinary only for version 2 and later, matching
            // the read.
            if (version >= 2)  // 6.0.0.456
                writer.WriteFieldAsBinary(me, Fields.LocalTimestamp, TimeApplied);

            // Done
            return me;
        }
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
             // No bytes are built here; the object and instrumentVersion are handed to
             // InstrumentItemBase.WriteToBinaryUsingIWriter.
             CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // Lists every entry in the list, including the padding entries that a version-4 read
            // adds.
            foreach (var point in DualDeltaTList)
            {
                sb.Append(" Row: Temp = " + point.Temperature.ToString() + " SampleDeltaT=  " + point.SampleDeltaT.ToString() + " RefDeltaT= " + point.ReferenceDeltaT.ToString());
            }
            return "SDTCmdGetDualWeightCalibrationResponse:" + sb;
        }
        #region ICloneable Implementation

        public override void CopyFrom(object o)
        {
            // Base fields are copied before o is checked for null or for the wrong type;
            // CheckParameter then deals with a failed cast.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var original = o as SDTCmdGetDualDeltaTCalibrationResponse;
            CheckParameter.ForAsFailure(original, null);

            // Rebuilding the GUID from its byte array gives a value equal to the original.
            GUID = new Guid(original.GUID.ToByteArray());
            NumberofPoints = original.NumberofPoints;
            // The list is replaced by the result of Clone, cast back to a List; the cast yields
            // null if Clone returns some other type.
            DualDeltaTList =original.DualDeltaTList.Clone() as List<SDTDualDeltaTPoints>;
            TimeApplied = original.TimeApplied;
        }

        public override object Clone()
        {
            var clone = new SDTCmdGetDualDeltaTCalibrationResponse();
            // Clone relies on CopyFrom, so a new field has to be copied there to survive cloning.
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region ISupportTimeApplied Implementation

        public DateTime TimeApplied { get; set; }
        #endregion
        public bool IsValid { get { return true; } }
    }
    /// <summary>
    /// Uses the same layout as the dual delta-T response, but each point is a Temp and Baseline
    /// pair reported as CalibrationTypes.Baseline and linked to the parent through CalibrationPoint
    /// fields.
    /// </summary>
    public class SDTCmdGetDeltaTBaselineCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable, ISupportTimeApplied
    {
        public SDTCmdGetDeltaTBaselineCalibrationResponse()
        {
            CalPoints = new List<SdtDeltaTBaselineValues>();
            Version = 4;  //We always save 320 points.
        }

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Baseline; }
        }
        public Guid GUID { get; set; }

        public int NumberofPoints { get; set; }
        public List<SdtDeltaTBaselineValues> CalPoints { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            CalPoints.Clear();
            base.ReadFromBinary(reader, instrumentVersion);
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }
            GUID = new Guid(reader.ReadBytes(16));
            if (GUID == new Guid())
                return;

            NumberofPoints = reader.ReadInt32();
            if (instrumentVersion < 4)
            {
                // Pre-version-4 data holds NumberofPoints pairs of 4-byte floats.
                for (var i = 0; i < NumberofPoints; i++)
                {
                    var tp = new SdtDeltaTBaselineValues
                    {
                        Temp = reader.ReadSingle(),
                        Baseline = reader.ReadSingle(),
                    };
                    CalPoints.Add(tp);
                }
            }
            // From version 4, 320 pairs, 2,560 bytes, are read whatever the count says.
            if (instrumentVersion >= 4)
            {
                //Fill to 320 pts.
                for (var i = 0; i < 320; i++)
                {
                    var tp = new SdtDeltaTBaselineValues
                    {
                        Temp = reader.ReadSingle(),
                        Baseline = reader.ReadSingle(),
                    };
                    CalPoints.Add(tp);
                }
            }

            //If version >= 2 data was written with binary times and not raw ticks.  New 6.0.0.456
            if (instrumentVersion >= 2)
            {
                var dt = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = dt;
            }

        }
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var version = (int)context;

            var me = writer.GetNextEntityId(entityIdToUse);

            var baseStructureEntity = CalroVex.MercuryDeviceSupport.InstrumentItemBase.Write(this, writer, me);

            writer.WriteField(me, Fields.MessageId, this.GUID);

            writer.WriteLegacyFormatOnly(this.NumberofPoints);

            var localList = this.CalPoints;
            // The last real point, reused to pad the output up to 320 entries; NumberofPoints must
            // be at least 1 here.
            SdtDeltaTBaselineValues pt = this.CalPoints[NumberofPoints - 1];

            int i;
            for (i = 0; i < this.NumberofPoints; i++)
            {
                var thePointEntityId = writer.GetNextEntityId();
                var point = localList[i];

                writer.WriteField(thePointEntityId, Fields.TemperatureSingle, point.Temp);
                writer.WriteField(thePointEntityId, Fields.BaselineTemperature, point.Baseline);
                writer.WriteField(thePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                writer.WriteField(me, Fields.CalibrationPoint, thePointEntityId);
            }

            //allows the FW to read correctly
            if (version >= 4)
            {
                // When NumberofPoints is already 320, this loop writes nothing.
                for (i = NumberofPoints; i < 320; i++)
                {
                    var thePointEntityId = writer.GetNextEntityId();

                    writer.WriteField(thePointEntityId, Fields.TemperatureSingle, pt.Temp);
                    writer.WriteField(thePointEntityId, Fields.BaselineTemperature, pt.Baseline);
                    writer.WriteField(thePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                    writer.WriteField(me, Fields.CalibrationPoint, thePointEntityId);
                }
            }
            if (version >= 2)  // 6.0.0.456
                writer.WriteFieldAsBinary(me, Fields.LocalTimestamp, TimeApplied);

            // Done
            return me;
        }
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
             CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }
        public override string ToString()
        {
            // Unlike the dual delta-T response, this text contains no point values.
            return "SDTCmdGetDeltaTBaselineCalibrationResponse";
        }
        #region ICloneable Implementation

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var original = o as SDTCmdGetDeltaTBaselineCalibrationResponse;
            CheckParameter.ForAsFailure(original, null);

            GUID = original.GUID;
            NumberofPoints = original.NumberofPoints;
            // The old list is emptied before it is replaced, so any other holder of that list sees
            // it empty.
            CalPoints.Clear();
            CalPoints = original.CalPoints.Clone() as List<SdtDeltaTBaselineValues>;
            TimeApplied = original.TimeApplied;

        }

        public override object Clone()
        {
            var clone = new SDTCmdGetDeltaTBaselineCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region ISupportTimeApplied Implementation

        public DateTime TimeApplied { get; set; }
        #endregion
        public bool IsValid { get { return true; } }
    }
    /// <summary>
    /// A single calibration row of three floats. CopyFrom copies each field after the null and type
    /// checks, and Clone returns a new instance filled by CopyFrom.
    /// </summary>
    public class SDTDualDeltaTPoints : ICloneable, IDeepCopyableFrom

    {
        public float Temperature { get; set; }
        public float SampleDeltaT { get; set; }
        public float ReferenceDeltaT { get; set; }


        #region ICloneable Members

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var from = o as SDTDualDeltaTPoints;
            CheckParameter.ForAsFailure(from, null);

            Temperature = from.Temperature;
            SampleDeltaT = from.SampleDeltaT;
            ReferenceDeltaT = from.ReferenceDeltaT;
        }

        public object Clone()
        {
            var copy = new SDTDualDeltaTPoints();
            copy.CopyFrom(this);
            return copy;
        }

        #endregion

    }
}
