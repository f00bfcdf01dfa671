/*
 * Holds a multi-sample reversing heat-capacity calibration that reports its kind as RevCp. It has
 * the same row shape and byte layout as the multi-sample direct response: GUID, an unconditional
 * timestamp, a 32-bit row count, then four floats per row. ReadFromBinary fills the table only
 * when the stream is non-empty and the GUID is not empty. Write emits the GUID and timestamp, then
 * one child entity per row holding temperature, CpA, CpB, CpC and its index, each linked back to
 * the parent. Clone hands all copying to CopyFrom.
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
    public class DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        #region Constructors

        public DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse()
            : base()
        {
            // Starting from an empty list keeps Clear in ReadFromBinary and TrueForAll in IsValid
            // from hitting null; the row count starts at 0.
            HeatCapacityTable = new List<MultiSampleHeatCapacityValues>();
            Version = 10;
        }

        #endregion

        #region IMercuryCalibrationWriteable

        public CalibrationTypes CalibrationType
        {
            // RevCp is what sets this response apart from the otherwise identical multi-sample
            // direct response, which reports DirectCp.
            get { return CalibrationTypes.RevCp; }
        }

        #endregion

        #region Properties
        public Guid GUID { get; set; }
        public List<MultiSampleHeatCapacityValues> HeatCapacityTable { get; set; }
        /// <summary>
        /// Write trusts this count over the list length; a count larger than
        /// HeatCapacityTable.Count makes the indexing throw ArgumentOutOfRangeException.
        /// </summary>
        public int HeatCapacityTableRows { get; set; }
        #endregion
        #region IMercuryReadableWritable
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // A zero-length stream resets only the GUID and leaves the table, count and
            // TimeApplied unchanged.
            if (reader.BaseStream.Length == 0)
            {
                this.GUID = Guid.Empty;
            }
            else
            {
                this.GUID = new Guid(reader.ReadBytes(16));
                // The return comes before the timestamp read and before Clear, so earlier rows and
                // time survive a reply with no calibration.
                if (this.GUID == Guid.Empty)
                {
                    // No data, return
                    return;
                }
                // The timestamp always comes right after the GUID here, whatever the instrument
                // version.
                var timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;

                HeatCapacityTable.Clear();
                // Cast from unsigned; counts above int.MaxValue go negative and skip the loop.
                // Every row consumes 16 bytes as Temp, CpA, CpB, CpC floats, so 4 rows need 64
                // bytes.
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

            // context is ignored, since this layout has no version-dependent fields.
            EntityId res = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, res);

            writer.WriteField(res, Fields.MessageId, this.GUID, TargetFormatFlags.Both);
            // Written before the table so the order matches ReadFromBinary, which reads the
            // timestamp before the row count.
            writer.WriteFieldAsBinary(res, Fields.LocalTimestamp, this.TimeApplied, TargetFormatFlags.Both);
            {
                int LocalHeatCapacityTableRows = HeatCapacityTableRows;
                // The count appears only in the legacy format; in entity data each row instead
                // carries its index in PositionInParent.
                writer.WriteLegacyFormatOnly(LocalHeatCapacityTableRows);

                var LocalHeatCapacityTable = HeatCapacityTable;
                for (int i = 0; i < LocalHeatCapacityTableRows; ++i)
                {
                    var currentHeatCapacityRow = LocalHeatCapacityTable[i];
                    EntityId curHeatCapacityTableEntityId = writer.GetNextEntityId();
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.TemperatureSingle, currentHeatCapacityRow.Temp, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.CapacityA, currentHeatCapacityRow.CpA, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.CapacityB, currentHeatCapacityRow.CpB, TargetFormatFlags.Both);
                    writer.WriteField(curHeatCapacityTableEntityId, Fields.CapacityC, currentHeatCapacityRow.CpC, TargetFormatFlags.Both);

                    writer.WriteField(curHeatCapacityTableEntityId, Fields.PositionInParent, i, TargetFormatFlags.EntityDataOnly);

                    // Appends this row's entity id to the parent's HeatCapacityEntity references,
                    // one per row, in row order.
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
            // Returns the name of this response type.
            return "DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse";
        }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse response = o as DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse;
            CheckParameter.ForAsFailure(response, null);
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
            // Because of the as cast, HeatCapacityTable becomes null if the cloned object is not a
            // List<MultiSampleHeatCapacityValues>.
            HeatCapacityTable = response.HeatCapacityTable.Clone() as List<MultiSampleHeatCapacityValues>;
            HeatCapacityTableRows = response.HeatCapacityTableRows;
        }
        /// <summary>
        /// Relies entirely on CopyFrom, so new state must be copied there or clones silently drop
        /// it.
        /// </summary>
        public override object Clone()
        {
            var cls = new DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse();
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
        /// An empty table passes, because TrueForAll is true when there are no rows; otherwise
        /// every row must be valid.
        /// </summary>
        public bool IsValid { get { return this.HeatCapacityTable.TrueForAll(x => x.IsValid); } }
    }
}
