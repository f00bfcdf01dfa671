/*
 * Holds a single-sample heat-capacity calibration table from the instrument, where each row pairs
 * a temperature with one Cp value. It converts that table between the instrument's binary reply
 * and the entity/field writer. ReadFromBinary reads the GUID, then the row count, then the rows,
 * and reads the TimeApplied timestamp only when the instrument version exceeds 6. Write emits the
 * same pieces in the same order and applies the same version test to the firmware version it
 * receives as context. An empty GUID marks a reply that carries no calibration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCCmdGetHeatCapacityCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        #region Constructors

        public DSCCmdGetHeatCapacityCalibrationResponse()
            : base()
        {
            // Starts with an empty list so ReadFromBinary can clear it and IsValid can run without
            // a null check; HeatCapacityTableRows stays 0 until a read or copy sets it.
            HeatCapacityTable = new List<HeatCapacityValues>();
            Version = 10;
        }

        #endregion

        #region IMercuryCalibrationWriteable

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.DirectCp; }
        }

        #endregion
        
        #region Properties

        public Guid GUID { get; set; }
        public List<HeatCapacityValues> HeatCapacityTable { get; set; }
        /// <summary>
        /// Write loops up to this count rather than the list length, so it must not exceed
        /// HeatCapacityTable.Count or the indexing throws ArgumentOutOfRangeException.
        /// </summary>
        public int HeatCapacityTableRows { get; set; }

        #endregion

        #region IMercuryReadableWritable
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // A zero-length stream only resets the GUID; the table, row count and timestamp keep
            // whatever values they held before.
            if (reader.BaseStream.Length == 0)
            {
                this.GUID = Guid.Empty;
            }
            else
            {
                this.GUID = new Guid(reader.ReadBytes(16));
                // The early return happens before the table is cleared, so rows from an earlier
                // read remain in place.
                if (this.GUID == Guid.Empty)
                {
                    // No data, return
                    return;
                }
                HeatCapacityTable.Clear();
                // The count is stored unsigned; a value above int.MaxValue turns negative after
                // the cast and no rows are read. Each row is two 32-bit floats, temperature then
                // Cp, so 3 rows take 24 bytes.
                HeatCapacityTableRows = (int)reader.ReadUInt32();
                for (int i = 0; i < HeatCapacityTableRows; i++)
                {
                    HeatCapacityValues hcValue = new HeatCapacityValues()
                    {
                        Temp = reader.ReadSingle(),
                        Cp = reader.ReadSingle(),
                    };
                    HeatCapacityTable.Add(hcValue);
                }

                // The timestamp comes after the table and is present only from version 7 up; Write
                // checks the same threshold, so both directions agree.
                if (instrumentVersion > 6)
                {
                    this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
                }
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // context must be a boxed int holding the firmware version, otherwise the unboxing
            // cast throws.
            int response_FirmwareVersion = (int)context;
            EntityId res = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, res);

            writer.WriteField(res, Fields.MessageId, this.GUID, TargetFormatFlags.Both);

            {
                int LocalHeatCapacityTableRows = HeatCapacityTableRows;
                // The row count goes to the legacy format only; entity data instead records each
                // row's index as PositionInParent below.
                writer.WriteLegacyFormatOnly(LocalHeatCapacityTableRows);

                var LocalHeatCapacityTable = HeatCapacityTable;
                for (int i = 0; i < LocalHeatCapacityTableRows; ++i)
                {
                    EntityId curHeatCapacityValuesEntityId = writer.GetNextEntityId();
                    var currentHeatCapacityValues = LocalHeatCapacityTable[i];
                    writer.WriteField(curHeatCapacityValuesEntityId, Fields.TemperatureSingle, currentHeatCapacityValues.Temp, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityValuesEntityId, Fields.Capacity, currentHeatCapacityValues.Cp, TargetFormatFlags.Both);

                    writer.WriteField(curHeatCapacityValuesEntityId, Fields.PositionInParent, i, TargetFormatFlags.EntityDataOnly);

                    // Adds one HeatCapacityEntity reference on the parent per row, in row order,
                    // which ties each child entity to this response.
                    writer.WriteField<Immutable2.Field<long>>(res, Fields.HeatCapacityEntity, curHeatCapacityValuesEntityId);
                }
            }// Simple do-block for local variables scope

            if (response_FirmwareVersion > 6)
            {
                writer.WriteFieldAsBinary(res, Fields.LocalTimestamp, this.TimeApplied, TargetFormatFlags.Both);
            }
            
            return res;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }
        #endregion
        #region ICloneable Members
        public override string ToString()
        {
            return "DSCCmdGetHeatCapacityCalibrationResponse";
        }
        /// <summary>
        /// TimeApplied is copied here along with the table.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            DSCCmdGetHeatCapacityCalibrationResponse response = o as DSCCmdGetHeatCapacityCalibrationResponse;
            CheckParameter.ForAsFailure(response, null);
            GUID = response.GUID;
            HeatCapacityTable = response.HeatCapacityTable.Clone() as List<HeatCapacityValues>;
            HeatCapacityTableRows = response.HeatCapacityTableRows;
            TimeApplied = response.TimeApplied;
        }
        /// <summary>
        /// Constructs a fresh instance and lets CopyFrom fill it, so any new state must also be
        /// copied in CopyFrom to survive cloning.
        /// </summary>
        public override object Clone()
        {
            var cls = new DSCCmdGetHeatCapacityCalibrationResponse();
            cls.CopyFrom(this);
            return cls;
        }
        #endregion
        #region ISupportTimeApplied

        public DateTime TimeApplied
        {
            get;set;
        }

        #endregion
        /// <summary>
        /// An empty table counts as valid, because TrueForAll holds on no elements; otherwise every
        /// row must report valid.
        /// </summary>
        public bool IsValid { get { return this.HeatCapacityTable.TrueForAll(x => x.IsValid); } }
    }
}
