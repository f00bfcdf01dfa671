/*
 * Holds a T1 calibration reply: an identifier, a linear slope, offset and initial temperature,
 * plus quadratic terms and an applied time that depend on the instrument version. ReadFromBinary
 * and Write use the same version thresholds: quadratic terms from version 5, and the timestamp
 * above version 6. A reply read at one version is therefore written back with the same set of
 * fields. CopyFrom and Clone duplicate every field whatever the version.
 */
using System;
using System.IO;

using Immutable2;

using CalroVex;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdGetT1CalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {

        public DSCCmdGetT1CalibrationResponse()
        {
           this.Version = 8;
        }

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.T1; }
        }

        public Guid GUID { get; set; }

        public float Slope { get; set; }

        public float Offset { get; set; }

        public float InitTemp { get; set; }

        public float QuadraticA { get; set; }

        public float QuadraticB { get; set; }

        public float QuadraticC { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            this.GUID = new Guid(reader.ReadBytes(16));
            // When the identifier equals Guid.Empty, nothing more is read and the other properties
            // keep their earlier values.
            if (this.GUID == Guid.Empty)
            {
                return;
            }

            Slope = reader.ReadSingle();
            Offset = reader.ReadSingle();
            InitTemp = reader.ReadSingle();

            // Example: versions 5 and 6 read the three quadratic terms but no timestamp, version 7
            // and above read both, and version 4 reads neither.
            if (instrumentVersion >= 5)
            {
                QuadraticA = reader.ReadSingle();
                QuadraticB = reader.ReadSingle();
                QuadraticC = reader.ReadSingle();
            }

            if (instrumentVersion > 6)
            {
                DateTime timeStamp = DateTime.FromBinary(reader.ReadInt64());

                TimeApplied = timeStamp;
            }
        }


        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the version. The unboxing cast throws for
            // null or for any other type.
            int subVersion = (int)context;

            var entityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, entityId);

            writer.WriteField(entityId, Fields.MessageId, this.GUID);
            writer.WriteField(entityId, Fields.SlopeSingle, Slope);
            writer.WriteField(entityId, Fields.OffsetSingle, Offset);
            writer.WriteField(entityId, Fields.InitialTemperature, InitTemp);

            // These thresholds mirror ReadFromBinary, so the written fields match what was read at
            // the same version.
            if (subVersion >= 5)
            {
                writer.WriteField(entityId, Fields.QuadraticA, QuadraticA);
                writer.WriteField(entityId, Fields.QuadraticB, QuadraticB);
                writer.WriteField(entityId, Fields.QuadraticC, QuadraticC);
            }

            if (subVersion > 6)
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied);
            }

            return entityId;
        }


        #region ToBinary overrides
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        #endregion

        #region Validation Methods override and public methods
        public override string ToString()
        {
            return string.Format("DSCCmdGetT1CalibrationResponse");
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            var other = o as DSCCmdGetT1CalibrationResponse;
            CheckParameter.ForAsFailure(other);

            this.GUID = new Guid(other.GUID.ToByteArray());
            this.Slope = other.Slope;
            this.Offset = other.Offset;
            this.InitTemp = other.InitTemp;

            this.QuadraticA = other.QuadraticA;
            this.QuadraticB = other.QuadraticB;
            this.QuadraticC = other.QuadraticC;
            this.TimeApplied = other.TimeApplied;
        }

        /// <summary>
        /// ReadFromBinary fills this only above version 6. Otherwise it keeps its previous or
        /// default value.
        /// </summary>
        public System.DateTime TimeApplied { get; set; }

        public override object Clone()
        {
            var clone = new DSCCmdGetT1CalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// Always true, because T1 values get no range checks.
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }

        #endregion
    }
}
