/*
 * Holds a T-zero calibration reply read from the instrument: an identifier, the time it was
 * applied, seven Delta-T coefficient sets and a table of per-temperature capacitance and
 * resistance coefficients. ReadFromBinary parses the reply in a fixed order and passes the table
 * to SetTzeroCoefficientsTable. That method stores the table and range-checks its rows to set
 * IsValid, ResValuesValid, CapValuesValid and the offending values. Write emits the same data
 * through an IWriter, with one child entity per calibration point, and WriteToBinary sends binary
 * output through that same Write. CopyFrom and Clone duplicate a response and re-run the table
 * validation on the copy.
 */
using System;
using System.Collections.Generic;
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
    public class DSCCmdGetMultiTZeroResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// Backing store for the table. Only SetTzeroCoefficientsTable assigns it, so the validity
        /// flags are recomputed whenever it is replaced.
        /// </summary>
        private List<TZeroMultiCoefficients> _tzeroCoefficientsTable;
        /// <summary>
        /// Holds the last out-of-range capacitance value found in the first failing row. It is NaN
        /// when no capacitance check failed during the latest validation of a non-empty table.
        /// </summary>
        public float BadCapValue { get; private set; } = float.NaN;
        public float BadResValue { get; private set; } = float.NaN;

        public DSCCmdGetMultiTZeroResponse()
        {
            // Starting with an empty table leaves IsValid, ResValuesValid and CapValuesValid false
            // until a populated table is set.
            SetTzeroCoefficientsTable(new List<TZeroMultiCoefficients>());

            // All seven Delta-T sets are created up front because ReadFromBinary fills them in
            // place, and Write and CopyFrom dereference them.
            DeltaTuVA = new DeltaTCoefficients();
            DeltaTuVB = new DeltaTCoefficients();
            DeltaTuVC = new DeltaTCoefficients();
            DeltaT0uVR = new DeltaTCoefficients();
            DeltaT0uVA = new DeltaTCoefficients();
            DeltaT0uVB = new DeltaTCoefficients();
            DeltaT0uVC = new DeltaTCoefficients();

            this.Version = 8;
        }

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Tzero; }
        }

        public Guid GUID { get; set; }

        #region Time
        public DateTime TimeApplied { get; set; }
        #endregion

        public DeltaTCoefficients DeltaTuVA { get; set; }

        public DeltaTCoefficients DeltaTuVB { get; set; }

        public DeltaTCoefficients DeltaTuVC { get; set; }

        public DeltaTCoefficients DeltaT0uVR { get; set; }

        public DeltaTCoefficients DeltaT0uVA { get; set; }

        public DeltaTCoefficients DeltaT0uVB { get; set; }

        public DeltaTCoefficients DeltaT0uVC { get; set; }

        /// <summary>
        /// Number of points to read or write. SetTzeroCoefficientsTable does not change it, so
        /// whoever replaces the table must keep this no larger than the table's Count, or Write
        /// will index past the end.
        /// </summary>
        public int NumberOfCalibrationPoint { get; set; }
        public List<TZeroMultiCoefficients> TZeroCoefficientsTable
        {
            get
            {
                // Returns the result of Clone on the stored list rather than the field itself.
                return _tzeroCoefficientsTable.Clone() as List<TZeroMultiCoefficients>;
            }
        }

        public void SetTzeroCoefficientsTable(List<TZeroMultiCoefficients> table)
        {
            _tzeroCoefficientsTable = table;
            // Null or empty input marks everything invalid. It returns before BadCapValue and
            // BadResValue are reset, so they keep whatever an earlier call left.
            if (table == null || table.Count == 0)
            {
                IsValid = false;
                ResValuesValid = false;
                CapValuesValid = false;
                return;
            }

            // Despite the names, resiValidS carries the capacitance result and capValidS the
            // resistance result. The assignments after the loop route each one to the matching
            // property.
            bool resiValidS = true;
            bool capValidS = true;
            BadCapValue = float.NaN;
            BadResValue = float.NaN;
            foreach (var coeffs in table)
            {
                // Once a row fails, later rows are skipped for that check. All four fields of the
                // failing row are still tested, so the last bad one in that row wins. Example: CrR
                // 0.0005 and CsB 0.2 in the first row give a BadCapValue of 0.2.
                if (resiValidS)
                {
                    if (!checkCapacitanceRange(coeffs.CrR)) { resiValidS = false; this.BadCapValue = coeffs.CrR; }
                    if (!checkCapacitanceRange(coeffs.CsA)) { resiValidS = false; this.BadCapValue = coeffs.CsA; }
                    if (!checkCapacitanceRange(coeffs.CsB)) { resiValidS = false; this.BadCapValue = coeffs.CsB; }
                    if (!checkCapacitanceRange(coeffs.GarvaNex)) { resiValidS = false; this.BadCapValue = coeffs.GarvaNex; }
                }
                if (capValidS)
                {
                    if (!checkResistanceRange(coeffs.RrR)) { capValidS = false; this.BadResValue = coeffs.RrR; }
                    if (!checkResistanceRange(coeffs.RsA)) { capValidS = false; this.BadResValue = coeffs.RsA; }
                    if (!checkResistanceRange(coeffs.RsB)) { capValidS = false; this.BadResValue = coeffs.RsB; }
                    if (!checkResistanceRange(coeffs.RsC)) { capValidS = false; this.BadResValue = coeffs.RsC; }
                }
            }
            ResValuesValid = capValidS;
            CapValuesValid = resiValidS;
            // The table is valid only when every row passes both the capacitance and the
            // resistance checks.
            IsValid = ResValuesValid && CapValuesValid;
        }


        public bool IsValid { get; private set; }
        public bool ResValuesValid { get; private set; }
        public bool CapValuesValid { get; private set; }

        /// <summary>
        /// Accepts capacitance between the two bounds, both inclusive. For example, 0.05 passes,
        /// while 0.2 and 0.0005 fail.
        /// </summary>
        bool checkCapacitanceRange(float value)
        {
            if (value < 0.001 || value > 0.1) return false;
            return true;
        }

        bool checkResistanceRange(float value)
        {
            // Accepts resistance from 1 to 150 inclusive. For example, 150 passes, while 150.5 and
            // 0.5 fail.
            if (value < 1f || value > 150f) return false;
            return true;
        }





        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Reset the stored table and its point count; a reply with points replaces both below.
            SetTzeroCoefficientsTable(new List<TZeroMultiCoefficients>());
            NumberOfCalibrationPoint = 0;
            // Tests the whole stream length rather than the remaining bytes, so only a completely
            // empty stream takes this path.
            if (reader.BaseStream.Length == 0)
            {
                this.GUID = Guid.Empty;
                return;
            }

            this.GUID = new Guid(reader.ReadBytes(16));
            // When the identifier equals Guid.Empty, reading stops. The table stays empty, and the
            // Delta-T sets and TimeApplied keep their earlier values.
            if (this.GUID == Guid.Empty)
            {
                return;
            }

            
            // DateTime.FromBinary decodes the 64-bit value, so it restores the Kind as well as the
            // ticks.
            DateTime timeStamp = DateTime.FromBinary(reader.ReadInt64());
            
            TimeApplied = timeStamp;

            DeltaTuVA.ReadFromBinary(reader, instrumentVersion);
            DeltaTuVB.ReadFromBinary(reader, instrumentVersion);
            DeltaTuVC.ReadFromBinary(reader, instrumentVersion);
            DeltaT0uVR.ReadFromBinary(reader, instrumentVersion);
            DeltaT0uVA.ReadFromBinary(reader, instrumentVersion);
            DeltaT0uVB.ReadFromBinary(reader, instrumentVersion);
            DeltaT0uVC.ReadFromBinary(reader, instrumentVersion);
            // Each point after this count takes nine singles, or 36 bytes, so three points occupy
            // 108 bytes.
            NumberOfCalibrationPoint = (int)reader.ReadUInt32();
            List<TZeroMultiCoefficients> newTable = new List<TZeroMultiCoefficients>();
            for (int i = 0; i < NumberOfCalibrationPoint; i++)
            {
                // Field order must match the instrument format: Temp, then CrR/RrR, CsA/RsA,
                // CsB/RsB, GarvaNex/RsC as capacitance/resistance pairs.
                TZeroMultiCoefficients coefficients = new TZeroMultiCoefficients
                {
                    Temp = reader.ReadSingle(),
                    CrR = reader.ReadSingle(),
                    RrR = reader.ReadSingle(),
                    CsA = reader.ReadSingle(),
                    RsA = reader.ReadSingle(),
                    CsB = reader.ReadSingle(),
                    RsB = reader.ReadSingle(),
                    GarvaNex = reader.ReadSingle(),
                    RsC = reader.ReadSingle()
                };
                newTable.Add(coefficients);
            }

            // Setting the table through this method validates the freshly read rows.
            SetTzeroCoefficientsTable(newTable);
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default, Keyword elementKeyword = null)
        {
            

            var entityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, entityId);

            // Fields go out in the same order ReadFromBinary consumes them: identifier, timestamp,
            // the seven Delta-T sets, the point count, then the points.
            writer.WriteField(entityId, Fields.MessageId, this.GUID);
            writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied);

            // Each Delta-T set is written as its own entity first, and the parent then records
            // that entity's returned id in the named field.
            var da = DeltaTuVA.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaTuVA, da);
            var db = DeltaTuVB.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaTuVB, db);
            var dc = DeltaTuVC.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaTuVC, dc);
            var dra = DeltaT0uVR.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaT0uVR, dra);
            var dab = DeltaT0uVA.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaT0uVA, dab);
            var dbb = DeltaT0uVB.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaT0uVB, dbb);
            var dcb = DeltaT0uVC.Write(writer, null);
            writer.WriteField(entityId, Fields.DeltaT0uVC, dcb);

            int numPoints = NumberOfCalibrationPoint;
            // The point count is written only to the legacy format. The new format instead gets a
            // PositionInParent field on each child.
            writer.WriteLegacyFormatOnly(numPoints);
            // The table is fetched once before the loop rather than once per point.
            var coeffsList = this.TZeroCoefficientsTable;

            // Each point becomes a child entity holding its nine values. The parent gets one
            // TZeroCoefficientsEntity field per point, which links the children in index order.
            for (int i = 0; i < numPoints; ++i)
            {
                var cs = coeffsList[i];
                var calEntityId = writer.GetNextEntityId();

                writer.WriteField(calEntityId, Fields.TemperatureSingle, cs.Temp);
                writer.WriteField(calEntityId, Fields.CrRCoefficient, cs.CrR);
                writer.WriteField(calEntityId, Fields.RrRCoefficient, cs.RrR);
                writer.WriteField(calEntityId, Fields.CsACoefficient, cs.CsA);
                writer.WriteField(calEntityId, Fields.RsACoefficient, cs.RsA);
                writer.WriteField(calEntityId, Fields.CsBCoefficient, cs.CsB);
                writer.WriteField(calEntityId, Fields.RsBCoefficient, cs.RsB);
                writer.WriteField(calEntityId, Fields.GarvaNexCoefficient, cs.GarvaNex);
                writer.WriteField(calEntityId, Fields.RsCCoefficient, cs.RsC);
                writer.WriteField(calEntityId, Fields.PositionInParent, i, TargetFormatFlags.NewFormat);
                writer.WriteField(entityId, Fields.TZeroCoefficientsEntity, calEntityId);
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
            return string.Format("DSCCmdGetMultiTZeroResponse");
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            var other = o as DSCCmdGetMultiTZeroResponse;
            CheckParameter.ForAsFailure(other);

            this.GUID = new Guid(other.GUID.ToByteArray());
            
            this.TimeApplied = other.TimeApplied;
            // Delta-T objects are duplicated, not shared by reference with the source.
            this.DeltaTuVA = other.DeltaTuVA.Clone() as DeltaTCoefficients;
            this.DeltaTuVB = other.DeltaTuVB.Clone() as DeltaTCoefficients;
            this.DeltaTuVC = other.DeltaTuVC.Clone() as DeltaTCoefficients;
            this.DeltaT0uVR = other.DeltaT0uVR.Clone() as DeltaTCoefficients;
            this.DeltaT0uVA = other.DeltaT0uVA.Clone() as DeltaTCoefficients;
            this.DeltaT0uVB = other.DeltaT0uVB.Clone() as DeltaTCoefficients;
            this.DeltaT0uVC = other.DeltaT0uVC.Clone() as DeltaTCoefficients;

            // The count is copied together with the table, so Write stays within the copied rows.
            this.NumberOfCalibrationPoint = other.NumberOfCalibrationPoint;
            // Going through SetTzeroCoefficientsTable re-runs validation, so the copy's flags and
            // bad values are recomputed from its own table.
            this.SetTzeroCoefficientsTable(other.TZeroCoefficientsTable.Clone() as List<TZeroMultiCoefficients>);
        }

        public override object Clone()
        {
            var clone = new DSCCmdGetMultiTZeroResponse();
            // CopyFrom overwrites the fields that the constructor gave the new instance.
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
