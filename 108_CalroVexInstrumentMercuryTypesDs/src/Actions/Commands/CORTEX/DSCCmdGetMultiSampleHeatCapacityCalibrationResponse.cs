/*
 * Holds a multi-sample direct heat-capacity calibration table, where each row holds a temperature
 * and three Cp values, CpA, CpB and CpC. It moves that table between the instrument's binary reply
 * and the entity/field writer. Unlike the single-sample response, the TimeApplied timestamp
 * directly follows the GUID, before the row count and rows, and neither read nor write checks a
 * version for it. An empty GUID marks a reply with no calibration and stops the read early. Clone
 * builds a new instance and fills it through CopyFrom.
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
    public class DSCCmdGetMultiSampleHeatCapacityCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        #region Constructors

        public DSCCmdGetMultiSampleHeatCapacityCalibrationResponse()
            : base()
        {
            // An empty list lets ReadFromBinary clear it and IsValid evaluate without a null
            // check; the row count stays 0 until set.
            HeatCapacityTable = new List<MultiSampleHeatCapacityValues>();
            Version = 10;
        }

        #endregion

        #region IMercuryCalibrationWriteable

        public CalibrationTypes CalibrationType
        {
            // Reports DirectCp, the same kind as the single-sample response; only the row shape
            // differs.
            get { return CalibrationTypes.DirectCp; }
        }

        #endregion

        #region Properties
        public Guid GUID { get; set; }
        public List<MultiSampleHeatCapacityValues> HeatCapacityTable { get; set; }
        /// <summary>
        /// Write indexes the list up to this count, so it must not exceed HeatCapacityTable.Count
        /// or ArgumentOutOfRangeException is thrown.
        /// </summary>
        public int HeatCapacityTableRows { get; set; }
        #endregion
        #region IMercuryReadableWritable
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // With a zero-length stream only the GUID is reset; the table, row count and
            // TimeApplied keep their earlier values.
            if (reader.BaseStream.Length == 0)
            {
                this.GUID = Guid.Empty;
            }
            else
            {
                this.GUID = new Guid(reader.ReadBytes(16));
                // The return comes before the timestamp is read and the table is cleared, so both
                // keep their prior contents.
                if (this.GUID == Guid.Empty)
                {
                    // No data, return
                    return;
                }
                // Eight bytes decoded with DateTime.FromBinary, read for every instrument version,
                // unlike the single-sample response.
                var timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;
                HeatCapacityTable.Clear();
                // An unsigned count above int.MaxValue becomes negative after the cast, so no rows
                // are read. Each row is four 32-bit floats in the order Temp, CpA, CpB, CpC, so 2
                // rows span 32 bytes.
                HeatCapacityTableRows = (int)reader.ReadUInt32();
                for (int i = 0; i < HeatCapacityTableRows; i++)
                {
                    MultiSampleHeatCapacityValues hcValue = new MultiSampleHeatCapacityValues()
                    {
                        Temp = reader.ReadSingle(),
                        CpA = reader.ReadSingle(),
                        CpB = reader.ReadSingle(),
                        CpC = reader.ReadSingle()
                    };
                    HeatCapacityTable.Add(hcValue);
                }

            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // context is not used here, because nothing in this layout depends on the firmware
            // version.
            EntityId res = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, res);

            writer.WriteField(res, Fields.MessageId, this.GUID, TargetFormatFlags.Both);
            // Written straight after the GUID to match the read order, where the timestamp comes
            // before the row count.
            writer.WriteFieldAsBinary(res, Fields.LocalTimestamp, this.TimeApplied, TargetFormatFlags.Both);
            {
                int LocalHeatCapacityTableRows = HeatCapacityTableRows;
                // Only the legacy format carries the count; entity data relies on the per-row
                // PositionInParent index instead.
                writer.WriteLegacyFormatOnly(LocalHeatCapacityTableRows);

                var LocalHeatCapacityTable = HeatCapacityTable;
                for (int i = 0; i < LocalHeatCapacityTableRows; ++i)
                {
                    EntityId curHeatCapacityTableEntityId = writer.GetNextEntityId();
                    var currentHeatCapacityRow = LocalHeatCapacityTable[i];
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.TemperatureSingle, currentHeatCapacityRow.Temp, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.CapacityA, currentHeatCapacityRow.CpA, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.CapacityB, currentHeatCapacityRow.CpB, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.CapacityC, currentHeatCapacityRow.CpC, TargetFormatFlags.Both);

                    writer.WriteField(curHeatCapacityTableEntityId, Fields.PositionInParent, i, TargetFormatFlags.EntityDataOnly);

                    // Each row's entity id is added to the parent under HeatCapacityEntity, one
                    // reference per row, in the same order as the indexes.
                    writer.WriteField<Immutable2.Field<long>>(res, Fields.HeatCapacityEntity, curHeatCapacityTableEntityId);
                }
            }// Simple do-block for local variables scope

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
            return "DSCCmdGetMultiSampleHeatCapacityCalibrationResponse";
        }
        /// <summary>
        /// Copies GUID, TimeApplied and the heat-capacity table from another response.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            DSCCmdGetMultiSampleHeatCapacityCalibrationResponse response = o as DSCCmdGetMultiSampleHeatCapacityCalibrationResponse;
            CheckParameter.ForAsFailure(response, null);
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
            // The cloned list is cast with as, so HeatCapacityTable ends up null if Clone returns
            // anything other than a List<MultiSampleHeatCapacityValues>.
            HeatCapacityTable = response.HeatCapacityTable.Clone() as List<MultiSampleHeatCapacityValues>;
            HeatCapacityTableRows = response.HeatCapacityTableRows;
        }
        /// <summary>
        /// All state comes through CopyFrom, so a field added to this class must also be copied
        /// there or clones lose it.
        /// </summary>
        public override object Clone()
        {
            var cls = new DSCCmdGetMultiSampleHeatCapacityCalibrationResponse();
            cls.CopyFrom(this);
            return cls;
        }
        #endregion
        #region ISupportTimeApplied

        public DateTime TimeApplied
        {
            get; set;
        }

        #endregion
        /// <summary>
        /// True for an empty table, since TrueForAll holds vacuously; otherwise each row's own
        /// IsValid must be true.
        /// </summary>
        public bool IsValid { get { return this.HeatCapacityTable.TrueForAll(x => x.IsValid); } }
    }
}
