/*
 * Holds the dual weight calibration table of an instrument response, where each point is a
 * temperature with a sample weight and a reference weight. ReadFromBinary reads the base header, a
 * 16-byte GUID, a count, that many float triples and then an 8-byte timestamp. There is no fixed
 * 320-point layout or padding here. Write emits one entity per point, linked to the parent by
 * DualWeightEntity fields. WriteToBinary goes through
 * InstrumentItemBase.WriteToBinaryUsingIWriter, and Clone builds on CopyFrom.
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
    public class SDTCmdGetDualWeightCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable, ISupportTimeApplied
    {
        public SDTCmdGetDualWeightCalibrationResponse()
        {
            DualWeightList = new List<SDTDualWeightPoints>();
            Version = 4;
        }
        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.DualWeight; }
        }
        public Guid GUID { get; set; }
        public List<SDTDualWeightPoints> DualWeightList { get; set; }
        public int NumberofPoints { get; set; }
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            DualWeightList.Clear();
            // Resetting the count along with the list means an empty stream also leaves 0 points
            // rather than an earlier count.
            NumberofPoints = 0;
            base.ReadFromBinary(reader, instrumentVersion);
            if (reader.BaseStream.Length == 0)
            {
                GUID = Guid.Empty;
                return;
            }
            GUID = new Guid(reader.ReadBytes(16));
            // An all-zero GUID ends the read before the point count, so NumberofPoints stays 0.
            if (GUID == new Guid())
                return;
            NumberofPoints = reader.ReadInt32();
            // Each point takes 12 bytes, so a count of 10 consumes 120 bytes before the timestamp.
            for (var i = 0; i < NumberofPoints; i++)
            {
                var tp = new SDTDualWeightPoints
                {
                    Temperature = reader.ReadSingle(),
                    SampleWeight = reader.ReadSingle(),
                    ReferenceWeight = reader.ReadSingle(),
                };
                DualWeightList.Add(tp);
            }

            //If version >= 2 data was written with binary times and not raw ticks.  New 6.0.0.456
            if (Version >= 2){
                var dt=  DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = dt;
            }

        }
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // context must be a boxed int. It is unboxed into nPoints, which below only decides
            // whether the timestamp is written.
            var nPoints = (int)context;
            var me = writer.GetNextEntityId(entityIdToUse);

            var baseStructureEntity = CalroVex.MercuryDeviceSupport.InstrumentItemBase.Write(this, writer, me);

            writer.WriteField(me, Fields.MessageId, this.GUID);
            var pointsList = this.DualWeightList;
            writer.WriteLegacyFormatOnly(this.NumberofPoints);
            int i;
            // Writes the first NumberofPoints entries in order, so the list must hold at least
            // that many.
            for (i = 0; i < this.NumberofPoints; i++)
            {
                var thePointEntityId = writer.GetNextEntityId();
                var point = pointsList[i];

                writer.WriteField(thePointEntityId, Fields.TemperatureSingle, point.Temperature);
                writer.WriteField(thePointEntityId, Fields.SampleWeight, point.SampleWeight);
                writer.WriteField(thePointEntityId, Fields.ReferenceWeight, point.ReferenceWeight);
                writer.WriteField(thePointEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                writer.WriteField(me, Fields.DualWeightEntity, thePointEntityId);
            }

            // The timestamp goes out when the unboxed context value is 2 or more.
            if (nPoints >= 2)  // 6.0.0.456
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
            var sb = new System.Text.StringBuilder();
            foreach (var point in DualWeightList)
            {
                sb.Append(" Row: Temp = " + point.Temperature.ToString() + " SampleWeight=  " + point.SampleWeight.ToString() + " RefWeight= " + point.ReferenceWeight.ToString());
            }
            return "SDTCmdGetDualWeightCalibrationResponse:" + sb;
        }
        #region ICloneable Implementation

        /// <summary>
        /// NumberofPoints is copied along with the list of points.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            // Base fields are copied before the null and type checks run.
            var original = o as SDTCmdGetDualWeightCalibrationResponse;
            CheckParameter.ForAsFailure(original, null);

            GUID = new Guid(original.GUID.ToByteArray());
            DualWeightList = original.DualWeightList.Clone() as List<SDTDualWeightPoints>;
            NumberofPoints = original.NumberofPoints;
            TimeApplied = original.TimeApplied;
        }

        public override object Clone()
        {
            var clone = new SDTCmdGetDualWeightCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region ISupportTimeApplied Implementation

        public DateTime TimeApplied { get; set; }
        #endregion
        public bool IsValid { get { return true; } }
    }
}
