/*
 * Holds a Tzero calibration reply: a GUID, two triples of initial temperature, offset and slope,
 * and a table of per-temperature Rr, Rs, Cr and Cs coefficients. From instrument version 7 on, the
 * reply also carries a timestamp. ReadFromBinary decodes these after the base class reads its
 * part, and Write emits them through an IWriter to the legacy and entity/attribute/value formats,
 * which WriteToBinary reuses. Every table assignment goes through SetTzeroCoefficientsTable, which
 * also recomputes IsValid, ResValuesValid, CapValuesValid and the first bad capacitance and
 * resistance values. CopyFrom and Clone build a separate instance and recompute those flags the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdGetTZeroCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        /// <summary>
        /// Written only by SetTzeroCoefficientsTable, so the validity flags always describe the
        /// table stored here.
        /// </summary>
        private List<TzeroCoefficients> _tzeroCoefficientsTable;

        /// <summary>
        /// The first out-of-range capacitance and resistance found by SetTzeroCoefficientsTable;
        /// NaN until one is found.
        /// </summary>
        public float BadCapValue { get; private set; }
        public float BadResValue { get; private set; }

        public DSCCmdGetTZeroCalibrationResponse()
            : base()
        {
            // Going through the setter marks a new instance invalid, since an empty table fails
            // the validity check.
            SetTzeroCoefficientsTable(new List<TzeroCoefficients>());
            Version = 10;

            BadCapValue = float.NaN;
            BadResValue = float.NaN;
        }

        public CalibrationTypes CalibrationType 
        { 
            get { return CalibrationTypes.Tzero; }
        }

        public System.Guid GUID
        {
            get;
            set;
        }

        public float DeltaTuVInitialTemperature
        {
            get;
            set;
        }

        public float DeltaTuVOffset
        {
            get;
            set;
        }

        public float DeltaTuVSlope
        {
            get;
            set;
        }
        #region DeltaT0uV Change
        public float DeltaT0uVInitialTemperature
        {
            get;
            set;
        }

        public float DeltaT0uVOffset
        {
            get;
            set;
        }

        public float DeltaT0uVSlope
        {
            get;
            set;
        }
        #endregion
        public Int32 NumberOfCalibrationPoint
        {
            get;
            set;
        }


        public List<TzeroCoefficients> TZeroCoefficientsTable 
        { 
            get
            {
                // Each get returns the result of Clone on the stored list, not the field; changes
                // meant to stick go through SetTzeroCoefficientsTable.
                return _tzeroCoefficientsTable.Clone() as List<TzeroCoefficients>;
            }
        }
     
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reset the stored table and its point count; a reply with points replaces both below.
            SetTzeroCoefficientsTable(new List<TzeroCoefficients>());
            NumberOfCalibrationPoint = 0;

            // As with the heat-capacity reply, this tests the whole stream length; an empty stream
            // gives an empty GUID and no points.
            if (reader.BaseStream.Length == 0)
                GUID = Guid.Empty;
            else
            {
                GUID = new Guid(reader.ReadBytes(16));
                // When the GUID is Guid.Empty, reading stops here with an empty, invalid table and
                // a point count of zero.
                if (GUID == Guid.Empty)
                    return;

                // Six 4-byte floats follow the GUID in this order: the DeltaTuV triple, then the
                // DeltaT0uV triple.
                DeltaTuVInitialTemperature = reader.ReadSingle();
                DeltaTuVOffset = reader.ReadSingle();
                DeltaTuVSlope = reader.ReadSingle();
                #region DeltaT0uV Change
                DeltaT0uVInitialTemperature = reader.ReadSingle();
                DeltaT0uVOffset = reader.ReadSingle();
                DeltaT0uVSlope = reader.ReadSingle();
                #endregion
                // The count is unsigned and cast to Int32; a value above Int32.MaxValue becomes
                // negative, and no points are read.
                NumberOfCalibrationPoint = (Int32)reader.ReadUInt32();

                var tzeroTable = new List<TzeroCoefficients>();
                for (int i = 0; i < NumberOfCalibrationPoint; i++)
                {
                    // Each point is 20 bytes: Temp, Rr, Rs, Cr and Cs as 4-byte floats. For
                    // example, 4 points take 80 bytes after the count.
                    var tzero = new TzeroCoefficients
                    {
                        Temp = reader.ReadSingle(),
                        Rr = reader.ReadSingle(),
                        Rs = reader.ReadSingle(),
                        Cr = reader.ReadSingle(),
                        Cs = reader.ReadSingle()
                    };
                    tzeroTable.Add(tzero);
                }
                // The table is assigned only once it is fully read, so the validity flags cover
                // every point.
                SetTzeroCoefficientsTable(tzeroTable);

                // The timestamp is read only for instrument version 7 and above, the same cutoff
                // Write uses.
                if (instrumentVersion > 6)
                {
                    DateTime dt = DateTime.FromBinary(reader.ReadInt64());
                    TimeApplied = dt;
                }
            }
        }

        /// <summary>
        /// Writes the parent fields and one child entity per coefficient point, then returns the
        /// parent's id. The context must be a boxed int holding the instrument version, or the cast
        /// throws.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            var version = (int)context;

            var entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);

            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.DeltaTuVInitialTemperature, DeltaTuVInitialTemperature, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.DeltaTuVOffset, DeltaTuVOffset, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.DeltaTuVSlope, DeltaTuVSlope, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            #region DeltaT0uVChange
            writer.WriteField(entityId, Fields.DeltaT0uVInitialTemperature, DeltaT0uVInitialTemperature, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.DeltaT0uVOffset, DeltaT0uVOffset, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            writer.WriteField(entityId, Fields.DeltaT0uVSlope, DeltaT0uVSlope, TargetFormatFlags.New | TargetFormatFlags.Legacy);
            #endregion
            // The legacy count prefix comes from NumberOfCalibrationPoint, while the loop below
            // uses the table's Count. ReadFromBinary and CopyFrom set both together, and they must
            // match for the legacy layout to read back.
            writer.WriteLegacyFormatOnly(NumberOfCalibrationPoint);

            var tzeroCoefficients = TZeroCoefficientsTable;
            int count = tzeroCoefficients.Count;
            for (int i = 0; i < count; i++)
            {
                var value = tzeroCoefficients[i];

                var childEntityId = writer.GetNextEntityId();
                writer.WriteField(childEntityId, Fields.TemperatureSingle, value.Temp, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                writer.WriteField(childEntityId, Fields.RrCoefficient, value.Rr, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                writer.WriteField(childEntityId, Fields.RsCoefficient, value.Rs, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                writer.WriteField(childEntityId, Fields.CrCoefficient, value.Cr, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                writer.WriteField(childEntityId, Fields.CsCoefficient, value.Cs, TargetFormatFlags.New | TargetFormatFlags.Legacy);
                // Row order is stored explicitly only in the non-legacy format.
                writer.WriteField(childEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);

                writer.WriteField(entityId, Fields.TZeroCoefficientsEntity, childEntityId);
            }
            //timestamp write
            if (version > 6)
                //legacy and new..converts DateTIem object to 8 byte[] 
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.New | TargetFormatFlags.Legacy);

            return entityId;
        }
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // ok to use the IWritable Implementation when writing
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            return "DSCCmdGetTZeroCalibrationResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var source = o as DSCCmdGetTZeroCalibrationResponse;
            CheckParameter.ForAsFailure(source, null);

            GUID = new Guid(source.GUID.ToByteArray());
            DeltaTuVInitialTemperature = source.DeltaTuVInitialTemperature;
            DeltaTuVOffset = source.DeltaTuVOffset;
            DeltaTuVSlope = source.DeltaTuVSlope;
            #region DeltaT0uV Change
            DeltaT0uVInitialTemperature = source.DeltaT0uVInitialTemperature;
            DeltaT0uVOffset = source.DeltaT0uVOffset;
            DeltaT0uVSlope = source.DeltaT0uVSlope;
            #endregion
            NumberOfCalibrationPoint = source.NumberOfCalibrationPoint;
            // Passing the copy through the setter recomputes the validity flags and bad values for
            // this instance.
            SetTzeroCoefficientsTable(source.TZeroCoefficientsTable.Clone() as List<TzeroCoefficients>);
            TimeApplied = source.TimeApplied;
        }

        public override object Clone()
        {
            var o = new DSCCmdGetTZeroCalibrationResponse();
            o.CopyFrom(this);
            return o;
        }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Stores the table and derives the validity flags from it. A null or empty table sets all
        /// three flags false and returns before BadCapValue and BadResValue are reset, so those
        /// keep their earlier values.
        /// </summary>
        public void SetTzeroCoefficientsTable(List<TzeroCoefficients> table)
        {
            _tzeroCoefficientsTable = table;

            if (table == null || table.Count == 0)
            {
                IsValid = false;
                ResValuesValid = false;
                CapValuesValid = false;
                return;
            }
            bool capValid = true;
            bool resValid = true;
            BadCapValue = float.NaN;
            BadResValue = float.NaN;

            // Once a check fails, that kind is not checked again, so the bad value comes from the
            // first failing point; within that point, Cs overwrites Cr if both fail. Example:
            // points (Cr 0.05, Cs 0.2) then (Cr 0.5) give BadCapValue 0.2. Resistance works the
            // same way with Rr and Rs.
            foreach (TzeroCoefficients tz in table)
            {
                if (capValid)
                {
                    if (!checkCapacitanceRange(tz.Cr)) { capValid = false; BadCapValue = tz.Cr; }
                    if (!checkCapacitanceRange(tz.Cs)) { capValid = false; BadCapValue = tz.Cs; }
                }
                if (resValid)
                {
                    if (!checkResistanceRange(tz.Rr)) { resValid = false; BadResValue = tz.Rr; }
                    if (!checkResistanceRange(tz.Rs)) { resValid = false; BadResValue = tz.Rs; }
                }
            }

            ResValuesValid = resValid;
            CapValuesValid = capValid;
            // IsValid needs both kinds to be in range across every point.
            IsValid = ResValuesValid && CapValuesValid;
        }

        public bool IsValid { get; private set; }
        public bool ResValuesValid { get; private set; }
        public bool CapValuesValid { get; private set; }

        /// <summary>
        /// Accepts 0.001 to 0.1 inclusive, with the float widened to double for the comparison. A
        /// NaN passes, because both comparisons are false.
        /// </summary>
        private bool checkCapacitanceRange(float value)
        {
            if (value < 0.001 || value > 0.1)
                return false;

            return true;
        }

        /// <summary>
        /// Accepts 1 to 150 inclusive, so 0.5 or 151 fails; a NaN passes for the same reason as
        /// above.
        /// </summary>
        private bool checkResistanceRange(float value)
        {
            if (value < 1f || value > 150f)
                return false;

            return true;
        }

    }
}
